/*
 * Drives the three view buttons for the main tower, the wards and the bird's-eye view, plus the
 * wards purchase. Each view button fires a camera animator trigger and records the new view in
 * currentWardView. CheckWhichButtonToEnable reads that field to restyle the buttons: the current
 * view's button is disabled and shows its tapped sprite and location icon, while the others are
 * enabled. The bird's-eye view also needs a rank 5 security room with two guards. Until wards are
 * bought, none of the three buttons can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BitBenderGames;

public enum WardUIState
{
    None,
    MiniHospital,
    Wards,
    BirdsEye
}

public class WardsMenuControlHandler : MonoBehaviour
{
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private GameObject buyPatientsWardLandConfirmationCanvas;
    [SerializeField] private GameObject patientsWardLandObtainedCanvas;
    [SerializeField] private GameObject mainCameraHolder;
    [SerializeField] private Button miniHospitalButton;
    [SerializeField] private Parallaxing parallaxing;
    [SerializeField] private PopupCanvasManager popupCanvasManager;

    [Header("Wards Button")]
    [SerializeField] private Button wardsButton;
    [SerializeField] private GameObject wardsDetails;
    [SerializeField] private GameObject buyWardsButton;

    [Header("Birds Eye Button")]
    [SerializeField] private Button birdsEyeButton;
    [SerializeField] private GameObject birdsEyeInfoButton;

    [Header("Button Sprite")]
    [SerializeField] private Sprite mainTowerButtonSprite;
    [SerializeField] private Sprite mainTowerButtonTapped;
    [SerializeField] private Sprite wardsButtonSprite;
    [SerializeField] private Sprite wardsButtonTapped;
    [SerializeField] private Sprite wardsButtonLocked;
    [SerializeField] private Sprite birdsEyeSprite;
    [SerializeField] private Sprite birdsEyeTapped;
    [SerializeField] private Sprite birdsEyeLocked;


    /// <summary>
    /// Starts at MiniHospital and is changed only by the three view buttons.
    /// </summary>
    private WardUIState currentWardView = WardUIState.MiniHospital;

    public void CheckWhichButtonToEnable()
    {
        // Every location icon is cleared first so that only the current view's icon is switched
        // back on below; otherwise an icon from an earlier view would stay visible.
        DisableAllCurrentLocationIcon();

        if (saveLoadData.playerData.wardsBought)
        {
            buyWardsButton.SetActive(false);

            // Example: after WardsButton, currentWardView is Wards, so the tower and bird's-eye
            // buttons are enabled and the wards button shows its tapped sprite and icon. None
            // matches no branch and leaves the buttons as they were, apart from the cleared icons.
            if (currentWardView == WardUIState.MiniHospital)
            {
                DisableMiniHospitalButton();
                EnableWardButton();
                EnableBirdsEyeButton();
            }
            else if (currentWardView == WardUIState.Wards)
            {
                EnableMiniHospitalButton();
                DisableWardButton(true);
                EnableBirdsEyeButton();
            }
            else if (currentWardView == WardUIState.BirdsEye)
            {
                EnableMiniHospitalButton();
                EnableWardButton();
                DisableBirdsEyeButton(true);
            }
        }
        else
        {
            // Before purchase, the tower button still looks like the current view, while wards and
            // bird's-eye get their locked sprites and the wards details are hidden.
            DisableMiniHospitalButton();
            DisableWardButton(false);
            DisableBirdsEyeButton(false);
        }
    }

    private void DisableAllCurrentLocationIcon()
    {
        //Setting all the locaiton icons to be disabled first before checking which one to enable
        miniHospitalButton.transform.GetChild(0).gameObject.SetActive(false);
        wardsButton.transform.GetChild(0).gameObject.SetActive(false);
        birdsEyeButton.transform.GetChild(0).gameObject.SetActive(false);
    }

    private void DisableMiniHospitalButton()
    {
        miniHospitalButton.transform.GetChild(0).gameObject.SetActive(true);
        miniHospitalButton.interactable = false;
        miniHospitalButton.GetComponent<Image>().sprite = mainTowerButtonTapped;
    }

    private void EnableMiniHospitalButton()
    {
        miniHospitalButton.interactable = true;
        miniHospitalButton.GetComponent<Image>().sprite = mainTowerButtonSprite;
    }

    private void DisableWardButton(bool isPurchased)
    {
        wardsButton.interactable = false;

        if (isPurchased)
        {
            wardsButton.GetComponent<Image>().sprite = wardsButtonTapped;
            wardsButton.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (!isPurchased)
        {
            wardsButton.GetComponent<Image>().sprite = wardsButtonLocked;
            wardsDetails.SetActive(false);
        }
    }

    private void EnableWardButton()
    {
        wardsButton.interactable = true;
        wardsButton.GetComponent<Image>().sprite = wardsButtonSprite;
        wardsDetails.SetActive(true);
    }

    private void EnableBirdsEyeButton()
    {
        // Each call to this check also shows or hides birdsEyeInfoButton as a side effect.
        if (CheckIfSecurityRoomAndGuardIsPurchasedAndAssigned())
        {
            // Child 0 of each view button is its current-location icon, hidden here because this
            // is not the current view.
            birdsEyeButton.transform.GetChild(0).gameObject.SetActive(false);
            birdsEyeButton.GetComponent<Image>().sprite = birdsEyeSprite;
            birdsEyeButton.interactable = true;
        }
        else if (!CheckIfSecurityRoomAndGuardIsPurchasedAndAssigned())
        {
            DisableBirdsEyeButton(false);
        }
    }

    private void DisableBirdsEyeButton(bool isPurchased)
    {
        birdsEyeButton.interactable = false;

        if (isPurchased)
        {
            // The tapped look is applied only if the security room requirement still holds;
            // otherwise the button stays non-interactive and keeps its previous sprite.
            if (CheckIfSecurityRoomAndGuardIsPurchasedAndAssigned())
            {
                birdsEyeButton.transform.GetChild(0).gameObject.SetActive(true);
                birdsEyeButton.GetComponent<Image>().sprite = birdsEyeTapped;
            }
        }
        else if (!isPurchased)
        {
            birdsEyeButton.GetComponent<Image>().sprite = birdsEyeLocked;
        }
    }

    // Only return true when security is built, 2 guards assigned and is level 5 
    public bool CheckIfSecurityRoomAndGuardIsPurchasedAndAssigned()
    {
        // Returns true at the first floor named Security Room that is rank 5 and has non-zero IDs
        // in its first two staff slots, so staffID needs at least two entries. The info button is
        // hidden only when wards are also bought, and shown whenever no floor qualifies.
        List<Floor> floors = saveLoadData.playerData.floors;

        for (int i = 0; i < floors.Count; i++)
        {
            if (floors[i].room.roomName == "Security Room")
            {
                int[] guardUniqueID = floors[i].room.staffID;

                if (floors[i].room.rank == 5 && guardUniqueID[0] != 0 && guardUniqueID[1] != 0)
                {
                    if (saveLoadData.playerData.wardsBought)
                    {
                        birdsEyeInfoButton.SetActive(false);
                    }

                    return true;
                }
            }
        }

        birdsEyeInfoButton.SetActive(true);
        return false;
    }

    public void CloseBuyPatientsWardCanvas()
    {
        buyPatientsWardLandConfirmationCanvas.SetActive(false);
    }

    public void MiniHospitalButton()
    {
        parallaxing.ResetBackgroundTransform();
        parallaxing.ZerorizePreviousCameraPosition(Vector3.zero);

        // Coming from bird's-eye fires a different trigger than coming from the other view;
        // trigger names must match the Animator's parameters.
        if (currentWardView == WardUIState.BirdsEye)
        {
            mainCameraHolder.GetComponent<Animator>().SetTrigger("MoveToMiniHospitalFromAllWards");
        }
        else
        {
            mainCameraHolder.GetComponent<Animator>().SetTrigger("MoveToMiniHospital");
        }

        RectTransform mainMenuPositionAndRotation = mainCameraHolder.transform.GetChild(0).GetComponent<RectTransform>();

        // The camera holder's first child is placed at y 0 and z -10, taking x from its world
        // position; for example, a world x of 12 gives local position (12, 0, -10).
        mainMenuPositionAndRotation.localPosition = new Vector3(mainMenuPositionAndRotation.transform.position.x, 0, -10);
        currentWardView = WardUIState.MiniHospital;
        overallMenuControlHandler.OpenOrCloseTowerCanvasButton();
    }

    public void WardsButton()
    {
        parallaxing.ResetBackgroundTransform();
        parallaxing.ZerorizePreviousCameraPosition(Vector3.zero);

        if (currentWardView == WardUIState.BirdsEye)
        {
            mainCameraHolder.GetComponent<Animator>().SetTrigger("MoveToPatientWardFromAllWards");
        }
        else
        {
            mainCameraHolder.GetComponent<Animator>().SetTrigger("MoveToPatientWard");
        }

        RectTransform mainMenuPositionAndRotation = mainCameraHolder.transform.GetChild(0).GetComponent<RectTransform>();

        mainMenuPositionAndRotation.localPosition = new Vector3(mainMenuPositionAndRotation.transform.position.x, 0, -10);
        currentWardView = WardUIState.Wards;
        overallMenuControlHandler.OpenOrCloseTowerCanvasButton();
    }

    public void BirdsEyeButton()
    {
        // Unlike the other two view buttons, this one does not reset the parallax or the menu
        // child's position.
        mainCameraHolder.GetComponent<Animator>().SetTrigger("MoveToAllWards");
        currentWardView = WardUIState.BirdsEye;
        overallMenuControlHandler.OpenOrCloseTowerCanvasButton();
    }

    public void BuyWardsButton()
    {
        // Opens the confirmation only at 100000 money or more. For example, 99999 shows the error
        // and changes nothing else.
        if (saveLoadData.playerData.money >= 100000)
        {
            buyPatientsWardLandConfirmationCanvas.SetActive(true);
        }
        else
        {
            popupCanvasManager.ActivatePopupError("You need $100,000 to buy wards");
        }
    }

    public void BirdsEyeInfoButton()
    {
        // The messages follow which requirements are still missing: wards only, both, or the
        // security room only. Once wards are bought, the security message shows without the room
        // being checked.
        if (!saveLoadData.playerData.wardsBought)
        {
            if (CheckIfSecurityRoomAndGuardIsPurchasedAndAssigned())
            {
                popupCanvasManager.ActivatePopupError("Need to purchase Wards");
            }
            else if (!CheckIfSecurityRoomAndGuardIsPurchasedAndAssigned())
            {
                popupCanvasManager.ActivatePopupError("Require Lvl 5 Security room with 2 guards && Purchase Wards");
            }
        }
        else if (saveLoadData.playerData.wardsBought)
        {
            popupCanvasManager.ActivatePopupError("Require Lvl 5 Security room with 2 guards");
        }
    }

    public void ConfirmBuyPatientsWardButton()
    {
        // The bought flag is set before the refresh so that CheckWhichButtonToEnable takes the
        // bought branch. Funds were checked in BuyWardsButton before this confirmation could open.
        patientsWardLandObtainedCanvas.SetActive(true);
        saveLoadData.playerData.wardsBought = true;
        currencyManager.DeductMoney(100000);
        buyPatientsWardLandConfirmationCanvas.SetActive(false);
        CheckWhichButtonToEnable();
    }

    public void ClosePatientsWardLandObtainedCanvas()
    {
        patientsWardLandObtainedCanvas.SetActive(false);
    }

    public WardUIState GetWardUIState()
    {
        return currentWardView;
    }
}

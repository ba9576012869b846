/*
 * Keeps the top bar in step with saved player data and routes its buttons. Counters are rewritten
 * from saveLoadData.playerData on request, while fame animates from the cached fameScore to the
 * saved value over duration seconds. Tooltip and menu buttons toggle their canvases together with
 * the static TouchInputController.isInMenu flag. The shop shortcuts act only outside the Lift and
 * Shop menus and after the basic tutorial. Booster and reception warning visibility follows the
 * saved counters and the reception room's staff, and Start runs these refreshes once on load.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using BitBenderGames;

public class TopMenuControlHandler : MonoBehaviour
{
    [SerializeField]
    private MilestoneSaveLoadData milestoneSaveLoadData;

    [SerializeField]
    private PopupCanvasManager popupCanvasManager;

    [SerializeField]
    private TextMeshProUGUI moneyText;

    [SerializeField]
    private TextMeshProUGUI gemText;

    [SerializeField]
    private TextMeshProUGUI staffTicketText;

    [SerializeField]
    private TextMeshProUGUI blueprintText;

    [SerializeField]
    private TextMeshProUGUI vipCardText;

    [SerializeField]
    private TextMeshProUGUI fameText;

    [SerializeField]
    private GameObject receptionWarningButton;

    /// <summary>
    /// Last fame value written by the counting animation; CountTo starts counting from it.
    /// </summary>
    private int fameScore;

    [SerializeField]
    private float duration = 0.5f;

    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;

    [SerializeField]
    private ShopMenuControlHandler shopMenuControlHandler;

    [SerializeField]
    private BuildRoomMenuControlHandler buildRoomMenuControlHandler;

    [SerializeField]
    private MailControlHandler mailControlHandler;

    [SerializeField]
    private GameObject patients2XCanvas;

    [SerializeField]
    private TextMeshProUGUI patients2XCounterText;
    
    [SerializeField]
    private GameObject marketingBoosterCanvas;

    [SerializeField]
    private TextMeshProUGUI marketingBoosterCounterText;

    [SerializeField]
    private FloorDataHandler floorDataHandler;

    [SerializeField]
    private GameObject fameTooltipCanvas;

    [SerializeField]
    private GameObject vipcardTooltipCanvas;

    [SerializeField]
    private GameObject ticketsTooltipCanvas;

    [SerializeField]
    private SoundManager soundManager;

    [SerializeField]
    private SaveLoadData saveLoadData;

    [SerializeField]
    private GameObject topMenuCanvas;

    [SerializeField]
    private Camera gameCamera;

    private void Start()
    {
        // Update resource stats
        UpdateTopUIValueText();

        EnableOrDisableReceptionWarningButton();

        EnableOrDisablePatientBoosterCanvas();

        EnableOrDisableMarketingBoosterCanvas();
    }

    public void UpdateTopUIValueText()
    {
        // Update resource stats
        moneyText.text = FormatNumber(saveLoadData.playerData.money);
        // Gems are written unformatted, unlike money, which goes through FormatNumber.
        gemText.text = saveLoadData.playerData.gem.ToString();
        UpdateStaffTicketTopUI();
        UpdateBlueprintTicketTopUI();
        UpdateVipCardTopUI();

        // Only the cached value changes here. fameText is written solely by CountTo, which starts
        // from this value.
        fameScore = saveLoadData.playerData.miniHospitalFame;
    }

    public void UpdateFameTopUI()
    {
        // Update resource stats
        int target = saveLoadData.playerData.miniHospitalFame;
        StartCoroutine(CountTo(target, fameText));
    }

    public void OpenMoneyShopShortcutButton()
    {
        // Does nothing while the bottom menu is Lift or Shop. Otherwise it requires
        // isAtFinalSpeechBasicTutorial, opens the shop and closes the build room menu.
        if (overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Lift && overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Shop)
        {
            if (milestoneSaveLoadData.milestoneData.isAtFinalSpeechBasicTutorial)
            {
                if (overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Shop)
                {
                    overallMenuControlHandler.OpenShopCanvasButton();
                }
                else if (overallMenuControlHandler.GetBottomMenuState() == BottomMenuState.Shop)
                {
                    shopMenuControlHandler.MoneyTabButton();
                }

                buildRoomMenuControlHandler.CloseBuildRoomMenuCanvas();
            }
            else
            {
                popupCanvasManager.ActivatePopupErrorBoxCanvas("Please complete the tutorial.");
            }
        }
    }

    public void OpenGemShopShortcutButton()
    {
        if (overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Lift && overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Shop)
        {
            if (milestoneSaveLoadData.milestoneData.isAtFinalSpeechBasicTutorial)
            {
                if (overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Shop)
                {
                    // The gem tab is selected right after the shop opens, so the shortcut lands on
                    // gems.
                    overallMenuControlHandler.OpenShopCanvasButton();
                    shopMenuControlHandler.GemTabButton();
                }
                else if (overallMenuControlHandler.GetBottomMenuState() == BottomMenuState.Shop)
                {
                    shopMenuControlHandler.GemTabButton();
                }

                buildRoomMenuControlHandler.CloseBuildRoomMenuCanvas();
            }
            else
            {
                popupCanvasManager.ActivatePopupErrorBoxCanvas("Please complete the tutorial.");
            }
        }
    }

    public void UpdateStaffTicketTopUI()
    {
        staffTicketText.text = saveLoadData.playerData.staffTicket.ToString();
    }

    public void UpdateBlueprintTicketTopUI()
    {
        blueprintText.text = saveLoadData.playerData.blueprintTicket.ToString();
    }

    public void UpdateVipCardTopUI()
    {
        vipCardText.text = saveLoadData.playerData.vipCard.ToString();
    }

    public void OpenTopMenuCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        // The isInMenu flag is static and shared by every caller, so whichever open or close runs
        // last decides its value.
        TouchInputController.isInMenu = true;
        topMenuCanvas.SetActive(true);
    }

    public void CloseTopMenuCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        topMenuCanvas.SetActive(false);
        // While the Lift bottom menu is open the flag stays set, so closing the top menu does not
        // re-enable touch input there.
        if (overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Lift)
        {
            TouchInputController.isInMenu = false;
        }
        
    }

    public void OpenFameCanvasButton()
    {
        // The fame tooltip does not open while the Lift bottom menu is open; the VIP card and
        // tickets tooltips have no such check.
        if (overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Lift)
        {
            soundManager.PlaySelectMenuSFX();
            TouchInputController.isInMenu = true;
            fameTooltipCanvas.SetActive(true);
        }
    }

    public void CloseFameCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        TouchInputController.isInMenu = false;
        fameTooltipCanvas.SetActive(false);
    }

    public void OpenVIPCardTooltipCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        TouchInputController.isInMenu = true;
        vipcardTooltipCanvas.SetActive(true);
    }

    public void CloseVIPCardTooltipCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        TouchInputController.isInMenu = false;
        vipcardTooltipCanvas.SetActive(false);
    }

    public void OpenTicketsTooltipCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        TouchInputController.isInMenu = true;

        ticketsTooltipCanvas.SetActive(true);
    }

    public void CloseTicketsTooltipCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        TouchInputController.isInMenu = false;

        ticketsTooltipCanvas.SetActive(false);
    }

    public void EnableOrDisablePatientBoosterCanvas()
    {
        // The canvas shows whenever the saved counter is positive and displays its current value;
        // zero or below hides it.
        if (saveLoadData.playerData.patientBoosterCounter > 0)
        {
            patients2XCanvas.SetActive(true);
            patients2XCounterText.text = saveLoadData.playerData.patientBoosterCounter.ToString();
        }
        else
        {
            patients2XCanvas.SetActive(false);
        }
    }

    public void DisablePatientBoosterCanvas()
    {
        patients2XCanvas.SetActive(false);
    }

    public void UpdatePatientBoosterCanvasCounter()
    {
        int patientBoosterHourLeft = saveLoadData.playerData.patientBoosterCounter;
        patients2XCounterText.text = patientBoosterHourLeft.ToString();

        // Only exactly 0 hides the canvas here; a negative counter leaves it shown with that
        // number.
        if (patientBoosterHourLeft == 0)
        {
            patients2XCanvas.SetActive(false);
        }
    }

    public void EnableOrDisableMarketingBoosterCanvas()
    {
        if (saveLoadData.playerData.marketingBoosterCounter > 0)
        {
            marketingBoosterCanvas.SetActive(true);
            marketingBoosterCounterText.text = saveLoadData.playerData.marketingBoosterCounter.ToString();
        }
        else
        {
            // With no marketing booster left, fame stats are recalculated through floorDataHandler
            // before the canvas is hidden.
            floorDataHandler.AdjustFameStats();
            marketingBoosterCanvas.SetActive(false);
        }
    }

    public void DisableMarketingBoosterCanvas()
    {
        marketingBoosterCanvas.SetActive(false);
    }

    public void UpdateMarketingBoosterCanvasCounter()
    {
        int marketingBoosterHourLeft = saveLoadData.playerData.marketingBoosterCounter;
        marketingBoosterCounterText.text = marketingBoosterHourLeft.ToString();

        // When the counter reaches 0 the canvas hides and fame stats are recalculated; the patient
        // booster counter has no such follow-up.
        if (marketingBoosterHourLeft == 0)
        {
            marketingBoosterCanvas.SetActive(false);
            floorDataHandler.AdjustFameStats();
        }
    }

    /// <summary>
    /// Each frame sets fameScore to a truncated Lerp between the start and target. For 100 to 200
    /// over 0.5 s, a timer of 0.25 shows 150. The loop exits before progress reaches 1, so the
    /// final lines set the exact target; with duration 0 or less, the target is set at once.
    /// </summary>
    IEnumerator CountTo(int target, TextMeshProUGUI scoreText)
    {
        int start = fameScore;
        for (float timer = 0; timer < duration; timer += Time.deltaTime)
        {
            float progress = timer / duration;
            fameScore = (int)Mathf.Lerp(start, target, progress);
            scoreText.text = fameScore.ToString();

            yield return null;
        }
        fameScore = target;
        scoreText.text = fameScore.ToString();
    }

    IEnumerator MoveCameraToInitial()
    {
        Vector3 startPosition = gameCamera.transform.position;
        Vector3 endPosition = new Vector3(0f, -2f, -10f);
        // This local duration hides the serialized field of the same name and applies only to the
        // camera move.
        float duration = 5f;

        float lerp = 0f;
        float smoothLerp = 0f;
        float elapsedTime = 0f;

        while (lerp < 1f && duration > 0f)
        {
            // Mathf.Lerp clamps to 0–1, so lerp becomes exactly 1 once elapsedTime passes
            // duration, which ends the loop. SmoothStep eases the start and end of the move.
            lerp = Mathf.Lerp(0f, 1f, (elapsedTime / duration));
            smoothLerp = Mathf.SmoothStep(0f, 1f, lerp);
            gameCamera.transform.position = Vector3.Lerp(startPosition, endPosition, smoothLerp);
            // Time advances twenty times faster than real time, so the 5 second duration finishes
            // in about 0.25 s, roughly 15 frames at 60 frames per second.
            elapsedTime += Time.deltaTime * 20f;
            yield return null;
        }

        // Snaps to the fixed end position so the camera never stops short after the last partial
        // step.
        gameCamera.transform.position = endPosition;
    }

    public void WarningReceptionButton()
    {
        // Play SFX
        soundManager.PlaySelectMenuSFX();

        StartCoroutine(MoveCameraToInitial());
    }

    public void EnableOrDisableReceptionWarningButton()
    {
        // The first floor's room is treated as the reception, and both staff slots at 0 means it
        // has no staff. floors must hold at least one entry.
        Room room = saveLoadData.playerData.floors[0].room;
        if (room.staffID[0] == 0 && room.staffID[1] == 0)
        {
            // Reception room doesn't have any staff, display warning button
            if (overallMenuControlHandler.GetBottomMenuState() == BottomMenuState.None && mailControlHandler.GetMailMenuState() == MailMenuState.None)
            {
                // Even with no reception staff, the warning shows only while neither a bottom menu
                // nor the mail menu is open.
                receptionWarningButton.SetActive(true);
            }
            else
            {
                receptionWarningButton.SetActive(false);
            }
        }
        else
        {
            // Reception already has a staff, remove warning button
            receptionWarningButton.SetActive(false);
        }
    }

    public void DisableReceptionWarningButton()
    {
        receptionWarningButton.SetActive(false);
    }

    // Private methods

    string FormatNumber(int num)
    {
        // From 100,000 up, the value shows as whole thousands with a K, so 250,900 becomes 250K.
        // Smaller values keep their current-culture group separators.
        if (num >= 100000)
        {
            return (num / 1000).ToString("#,0") + "K";
        }
        else
        {
            return num.ToString("#,0");
        }
    }
}

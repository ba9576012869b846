/*
 * Runs the build-ward menu. A ward button stores the chosen room name and type and moves the
 * highlight with its droplet sprite. The build button then looks that name up in the saved
 * blueprint list, spends blueprints if enough are held, saves, closes the menu and asks
 * WardBuilderHandler to build. BuildRoomButton depends on a ward button having set the selection
 * first. Closing the menu also hands input back to the camera and the touch controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildWardRoomMenuControlHandler : MonoBehaviour
{
    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] GameObject buildWardCanvas;
    [SerializeField] GameObject bottomMenuCanvas;
    [SerializeField] GameObject blueprintSelectedButton;
    [SerializeField] WardBuilderHandler wardBuilderHandler;
    [SerializeField] GameObject blueprintPanelSlots;
    [SerializeField] PopupCanvasManager popupCanvasManager;
    [SerializeField] GameObject blueprintTicketCanvas;
    [Header("MailAndQuest")]
    [SerializeField] MailControlHandler mailControlHandler;
    [SerializeField] GameObject mailIcons;
    [SerializeField] GameObject questIcons;
    [SerializeField] GameObject blueprintTicketIcon;
    [Header("Droplet")]
    [SerializeField] Image dropletIcon;
    [SerializeField] Sprite bronzeDroplet;
    [SerializeField] Sprite silverDroplet;
    [SerializeField] Sprite goldDroplet;

    /// <summary>
    /// Set by the ward buttons and matched against blueprintName when building.
    /// </summary>
    string roomNameSelected;
    RoomType roomType;

    /// <summary>
    /// Each opening hides the highlight until a ward is picked and refreshes the blueprint counts
    /// from saved data.
    /// </summary>
    private void OnEnable()
    {
        blueprintTicketCanvas.SetActive(true);
        blueprintSelectedButton.SetActive(false);
        UpdateBlueprintAmountUI();
    }

    public void CloseWardCanvas()
    {
        blueprintTicketIcon.SetActive(false);
        buildWardCanvas.SetActive(false);
        // Both menu flags are cleared so camera and touch input respond again.
        CameraHandler.isInMenu = false;
        BitBenderGames.TouchInputController.isInMenu = false;
        bottomMenuCanvas.SetActive(true);
        mailControlHandler.EnableOrDisableMailButton();
        questIcons.SetActive(true);
    }

    public void MaleWardButton()
    {
        MoveBlueprintSelectedButton(new Vector2(-210, 1636), bronzeDroplet);
        roomNameSelected = "Male Ward";
        roomType = RoomType.WardRoom;
    }

    public void FemaleWardButton()
    {
        MoveBlueprintSelectedButton(new Vector2(10, 1636), bronzeDroplet);
        roomNameSelected = "Female Ward";
        roomType = RoomType.WardRoom;
    }

    public void BuildRoomButton()
    {
        List<RoomBlueprint> roomBlueprint = saveLoadData.playerData.roomBlueprint;

        for (int i = 0; i < roomBlueprint.Count; i++)
        {
            if(roomNameSelected == roomBlueprint[i].blueprintName)
            {
                // Spends costToBuild, saves, then builds; for example 3 held with a cost of 2
                // leaves 1. The break stops the search after the first matching entry that could
                // be paid for.
                if(roomBlueprint[i].blueprintAmount >= roomBlueprint[i].costToBuild)
                {
                    roomBlueprint[i].blueprintAmount -= roomBlueprint[i].costToBuild;
                    saveLoadData.SaveData();
                    BuildRoom(roomNameSelected, roomType, true);
                    break;
                }
                else
                {
                    popupCanvasManager.ActivatePopupError("Not enough " + roomBlueprint[i].blueprintName + " blueprint.");
                }
            }
        }

    }

    void BuildRoom(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        CloseWardCanvas();
        wardBuilderHandler.BuildRoom(newRoomName, newRoomType, newIsOccupied);
    }

    void MoveBlueprintSelectedButton(Vector2 newVector2, Sprite newDropletSprite)
    {
        // Turning the highlight off and on again makes its components run OnEnable anew before it
        // is moved.
        blueprintSelectedButton.SetActive(false);
        blueprintSelectedButton.SetActive(true);
        blueprintSelectedButton.GetComponent<RectTransform>().localPosition = newVector2;

        dropletIcon.sprite = newDropletSprite;
    }

    void UpdateBlueprintAmountUI()
    {
        List<RoomBlueprint> roomBlueprint = saveLoadData.playerData.roomBlueprint;

        // Stops before the last child slot. Each slot is matched by its object name, and its third
        // child holds the text, written as held/cost, for example 1/2.
        for (int i = 0; i < blueprintPanelSlots.transform.childCount - 1; i++)
        {
            for (int j = 0; j < roomBlueprint.Count; j++)
            {
                if(blueprintPanelSlots.transform.GetChild(i).name == roomBlueprint[j].blueprintName)
                {
                    blueprintPanelSlots.transform.GetChild(i).GetChild(2).GetComponent<TMPro.TextMeshProUGUI>().text = roomBlueprint[j].blueprintAmount + "/" + roomBlueprint[j].costToBuild.ToString();
                }
                
            }
            
        }
    }
}

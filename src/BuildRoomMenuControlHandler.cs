using System.Collections.Generic;
using BitBenderGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build room menu of an empty hospital floor: one slot per room blueprint (wards excluded),
/// the blueprints owned against the cost to build, and the build button. Sits on the menu canvas,
/// so opening the canvas refreshes the amounts.
/// </summary>
public class BuildRoomMenuControlHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private FloorBuilderHandler floorBuilderHandler;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private EventMenuControlHandler eventMenuControlHandler;
    [SerializeField] private GameObject blueprintSlotHolder;
    [SerializeField] private GameObject blueprintSelectedButton;
    [SerializeField] private GameObject buildRoomButtonTutorial;
    [SerializeField] private List<GameObject> blueprintPanelSlots = new List<GameObject>();

    [Header("MailAndQuest")]
    [SerializeField] private MailControlHandler mailControlHandler;
    [SerializeField] private GameObject questIcons;

    private string roomNameSelected;
    private RoomType roomTypeSelected;

    private void OnEnable()
    {
        roomNameSelected = null;
        blueprintSelectedButton.SetActive(false);
        UpdateBlueprintAmountUI();
    }

    /// <summary>
    /// Builds the slots once at start-up, in blueprint order; each slot is named after its room.
    /// </summary>
    public void InitializeBlueprintPanelSlots()
    {
        List<RoomBlueprint> roomBlueprint = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < roomBlueprint.Count; i++)
        {
            if (roomBlueprint[i].roomType == RoomType.WardRoom)
            {
                continue;
            }
            GameObject blueprintSlot = blueprintSlotHolder.transform.GetChild(blueprintPanelSlots.Count).gameObject;
            blueprintSlot.name = roomBlueprint[i].blueprintName;
            blueprintSlot.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = roomBlueprint[i].blueprintName;
            blueprintPanelSlots.Add(blueprintSlot);
            // Copies the index so each listener keeps its own blueprint.
            int blueprintIndex = i;
            blueprintSlot.GetComponent<Button>().onClick.AddListener(() => BlueprintTaskOnClick(blueprintIndex));
        }
    }

    private void BlueprintTaskOnClick(int i)
    {
        soundManager.PlaySelectMenuSFX();
        RoomBlueprint blueprint = saveLoadData.playerData.roomBlueprint[i];
        roomNameSelected = blueprint.blueprintName;
        roomTypeSelected = blueprint.roomType;
        blueprintSelectedButton.SetActive(true);
        blueprintSelectedButton.transform.position = blueprintSlotHolder.transform.Find(roomNameSelected).position;
    }

    /// <summary>
    /// Building takes costToBuild blueprints of the chosen room; with no room chosen nothing
    /// happens.
    /// </summary>
    public void BuildRoomButton()
    {
        List<RoomBlueprint> roomBlueprint = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < roomBlueprint.Count; i++)
        {
            if (roomNameSelected == roomBlueprint[i].blueprintName)
            {
                if (roomBlueprint[i].blueprintAmount >= roomBlueprint[i].costToBuild)
                {
                    roomBlueprint[i].blueprintAmount -= roomBlueprint[i].costToBuild;
                    saveLoadData.SaveData();
                    soundManager.PlayBuildRoomSFX();
                    CloseBuildRoomMenuCanvas();
                    floorBuilderHandler.BuildRoom(roomNameSelected, roomTypeSelected, true);
                }
                else
                {
                    popupCanvasManager.ActivatePopupError("Not enough " + roomBlueprint[i].blueprintName + " blueprint.");
                }
                break;
            }
        }
    }

    public void CloseBuildRoomMenuCanvas()
    {
        gameObject.SetActive(false);
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        floorBuilderHandler.bottomMenuCanvas.SetActive(true);
        mailControlHandler.EnableOrDisableMailButton();
        questIcons.SetActive(true);
        eventMenuControlHandler.EnableOrDisableEventButton();
    }

    public bool GetIsInBuildRoomMenu()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// The hint on the build button shows only during the basic tutorial.
    /// </summary>
    public void EnableOrDisableBuildRoomButtonTutorial()
    {
        buildRoomButtonTutorial.SetActive(!milestoneSaveLoadData.milestoneData.isBasicTutorialDone);
    }

    private void UpdateBlueprintAmountUI()
    {
        List<RoomBlueprint> roomBlueprint = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < blueprintPanelSlots.Count; i++)
        {
            for (int j = 0; j < roomBlueprint.Count; j++)
            {
                if (blueprintPanelSlots[i].name == roomBlueprint[j].blueprintName)
                {
                    blueprintPanelSlots[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = roomBlueprint[j].blueprintAmount + "/" + roomBlueprint[j].costToBuild;
                }
            }
        }
    }
}

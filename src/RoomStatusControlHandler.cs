/*
 * Drives the room status panel for the selected floor: it fills in the current and next rank
 * stats, the upgrade cost, the quest slot images and the maintenance checkbox, and it runs the
 * upgrade, room info and stamina refill flows. The selection is shared through the static
 * FloorDataHandler.currentFloorSelected and currentHospitalTypeSelected, which pick either a ward
 * record from wardSaveLoadData or a floor's room from saveLoadData. An upgrade takes two steps:
 * UpgradeRoomButton checks money and blueprints and opens a confirmation canvas, then
 * ConfirmUpgradeRoomButton pays, raises the rank, saves and closes the panel. A stamina refill
 * also takes two steps: CheckIfAllowedToRefillStamina stores a staff slot in
 * leftOrRightStaminaStaffIndex, and ConfirmRefillStamina later reads that slot to refill the staff
 * member for 10 gems.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RoomStatusControlHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private WardSaveLoadData wardSaveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private Variables variables;
    [SerializeField] private SOCacheLoader soCacheLoader;

    [SerializeField] private GameObject questItemSelectedButton;

    [SerializeField] private PopupCanvasManager popupCanvasManager;

    [SerializeField] private TextMeshProUGUI upgradeRoomInstructionText;

    [SerializeField] private GameObject upgradeRoomCanvas;
    [SerializeField] private GameObject roomStatusCanvas;

    [SerializeField] private GameObject refillStaffStaminaCanvas;

    [SerializeField] private StaffDisplayControlHandler staffDisplayControlHandler;

    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private MilestoneDataHandler milestoneDataHandler;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private RoomUpgradeHandler roomUpgradeHandler;
    [SerializeField] private TutorialControlHandler tutorialControlHandler;
    [SerializeField] private StaffDataHandler staffDataHandler;

    [SerializeField] private GameObject roomStatusXButton;
    [SerializeField] private GameObject roomMaintenanceCheckbox;

    [SerializeField] private GameObject leftQuestGO;
    [SerializeField] private GameObject rightQuestGO;

    [Header("Room Info")]
    [SerializeField] private GameObject roomInfoCanvas;
    [SerializeField] private ScrollRect roomInfoScrollRect;
    [SerializeField] private MasterPatientSpawnerHandler masterPatientSpawnerHandler;
    [SerializeField] private GameObject incomeCanvas;
    [SerializeField] private TextMeshProUGUI staff0IncomeTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff0IncomeText_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1IncomeTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1IncomeText_roomInfo;
    [SerializeField] private TextMeshProUGUI roomIncomeTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI roomIncomeText_roomInfo;
    [SerializeField] private TextMeshProUGUI roomIncomeBonusText_roomInfo;
    [SerializeField] private TextMeshProUGUI enhancementIncomeText_roomInfo;
    [SerializeField] private TextMeshProUGUI miniHospitalIncomeText_roomInfo;
    [SerializeField] private TextMeshProUGUI averageRoomIncome_roomInfo;
    [SerializeField] private GameObject fameCanvas;
    [SerializeField] private TextMeshProUGUI staff0FameTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff0FameText_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1FameTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1FameText_roomInfo;
    [SerializeField] private TextMeshProUGUI staff0ReceptionFameTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff0ReceptionFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1ReceptionFameTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1ReceptionFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI roomFameNameText_roomInfo;
    [SerializeField] private TextMeshProUGUI roomFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI miniHospitalFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI enhancementFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI totalFameText_roomInfo;
    [SerializeField] private GameObject descriptionCanvas;
    [SerializeField] private TextMeshProUGUI descriptionText_roomInfo;

    [Header("Room Stats")]
    [SerializeField] private GameObject roomStatsCanvas;
    [SerializeField] private GameObject currentCanvas;
    [SerializeField] private GameObject roomUpgradeCanvas;

    [Header("Sprites")]
    [SerializeField] private Sprite roomMaintainenceCheckboxSprite;
    [SerializeField] private Sprite roomMaintainenceCheckboxTickedSprite;
    [SerializeField] private Sprite questItemBoxSprite;
    [SerializeField] private Sprite questItemSelectedBoxSprite;

    /// <summary>
    /// Staff slot (0 for the left button, 1 for the right) that CheckIfAllowedToRefillStamina
    /// stores when it opens the refill canvas, and that ConfirmRefillStamina reads afterwards. It
    /// keeps its last value until the next allowed refill request.
    /// </summary>
    int leftOrRightStaminaStaffIndex = 0;

    /// <summary>
    /// Redraws the whole status panel from saved data. For a ward, roomStats stays null, and
    /// ProcessCurrentRoomStatsValue only dereferences it inside its own MiniHospital branch. Rank 5
    /// or more hides the upgrade column. Below 5 the upgrade cost is floor price × current rank: a
    /// floor price of 2,000 at rank 3 shows "$6,000" and "3 X ".
    /// </summary>
    public void UpdateRoomStatusRoomUI()
    {
        EnableRoomStatusUI();

        RoomStats roomStats = null;
        int roomRank = GetSelectedRoomRank();
        string roomName = GetSelectedRoomName();

        // A ward shows its rank and upgrade; the quest slots and stats lines are a hospital room's.
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            roomStats = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomStats;
            EnableOrDisableRoomMaintenanceChecbox();
            UpdateQuestSlotImageRoomStatus();
        }
        ProcessCurrentRoomStatsValue(roomStats, roomRank);
        // Rank 5 is the last rank handled here, so the current column is moved and no upgrade
        // column is shown.
        if(roomRank >= 5)
        {
            currentCanvas.GetComponent<RectTransform>().localPosition = new Vector2(68, -5);
            roomUpgradeCanvas.SetActive(false);
        }
        else if(roomRank < 5)
        {
            currentCanvas.GetComponent<RectTransform>().localPosition = new Vector2(0, -5);
            roomUpgradeCanvas.SetActive(true);

            // The cost texts are found by sibling position: child 6 of the upgrade canvas, then
            // its children 0 and 1. Reordering that hierarchy in the scene changes which objects
            // these lookups return.
            TextMeshProUGUI upgradeCostText = roomUpgradeCanvas.transform.GetChild(6).transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI upgradeCostMultiplierText = roomUpgradeCanvas.transform.GetChild(6).transform.GetChild(1).GetComponent<TextMeshProUGUI>();

            upgradeCostText.text = "$" + FormatNumber(variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * roomRank);
            upgradeCostMultiplierText.text = roomRank + " X ";

            // Fills the next-rank column, which is labelled roomRank + 1.
            ProcessUpgradeRoomStatsValue(roomRank, roomName);
        }
    }

    /// <summary>
    /// Resets both quest slots to the empty box and hides the selected button, then marks each slot
    /// whose questID is nonzero, since 0 means no quest. It reads the hospital floor's room
    /// directly, so it only fits a MiniHospital selection, which is the only case where
    /// UpdateRoomStatusRoomUI calls it.
    /// </summary>
    public void UpdateQuestSlotImageRoomStatus()
    {
        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

        leftQuestGO.GetComponent<Image>().sprite = questItemBoxSprite;
        rightQuestGO.GetComponent<Image>().sprite = questItemBoxSprite;
        questItemSelectedButton.SetActive(false);

        if (room.questID[0] != 0)
        {
            leftQuestGO.GetComponent<Image>().sprite = questItemSelectedBoxSprite;
        }

        if (room.questID[1] != 0)
        {
            rightQuestGO.GetComponent<Image>().sprite = questItemSelectedBoxSprite;
        }
    }

    /// <summary>
    /// Also runs from EnableRoomStatusUI, so closing the room info canvas applies the same show or
    /// hide rule again instead of simply showing the checkbox.
    /// </summary>
    private void EnableOrDisableRoomMaintenanceChecbox()
    {
        // A ward has no maintenance slot.
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            roomMaintenanceCheckbox.SetActive(false);
            return;
        }
        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

        if(room.roomType == RoomType.UtilityRoom)
        {
            roomMaintenanceCheckbox.SetActive(false);
        }
        else
        {
            roomMaintenanceCheckbox.SetActive(true);
            // A nonzero staffID_MaintenanceRoom means a maintenance staff member is assigned, so
            // the ticked sprite is shown.
            if (room.staffID_MaintenanceRoom != 0)
            {
                roomMaintenanceCheckbox.GetComponent<Image>().sprite = roomMaintainenceCheckboxTickedSprite;
            }
            else
            {
                roomMaintenanceCheckbox.GetComponent<Image>().sprite = roomMaintainenceCheckboxSprite;
            }
        }

    }

    /// <summary>
    /// Writes the current rank into child 1 of currentCanvas, and the caption and fame into
    /// children 3 and 4. The caption is picked in order: income comes first, then fixed room names.
    /// For a ward only the rank text changes, and the caption and fame texts keep whatever they
    /// held before.
    /// </summary>
    private void ProcessCurrentRoomStatsValue(RoomStats roomStats, int roomRank)
    {
        TextMeshProUGUI roomRankText = currentCanvas.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI roomRankInfoText = currentCanvas.transform.GetChild(3).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI roomRankFameText = currentCanvas.transform.GetChild(4).GetComponent<TextMeshProUGUI>();

        roomRankText.text = roomRank.ToString();

        if(FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            Room currentRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

            // Both bounds must be nonzero. The shown income is their integer average: min 15 and
            // max 20 give (35)/2 = 17, shown as "Income $17/p". If either bound is zero, the name
            // checks below decide the caption.
            if (roomStats.minIncome != 0 && roomStats.maxIncome != 0)
            {
                roomRankInfoText.text = "Income $" + FormatNumber((roomStats.minIncome + roomStats.maxIncome) / 2) + "/p";
            }
            else if(currentRoom.roomName == "Meeting Room")
            {
                roomRankInfoText.text = "Fame Enhancer";
            }
            else if(currentRoom.roomName == "Break Room" || currentRoom.roomName == "Nurse Station" || currentRoom.roomName == "Doctors Lounge")
            {
                roomRankInfoText.text = "+1 stamina /" + roomStats.plusStaminaCounter + "s";
            }
            else if(currentRoom.roomName == "Janitors Room" || currentRoom.roomName == "Accounting Room" || currentRoom.roomName == "Security Room" || currentRoom.roomName == "Laundry Room")
            {
                // At rank 1 the maintenance caption reads "room" in the singular, and at higher
                // ranks "rooms".
                if(roomRank == 1)
                {
                    roomRankInfoText.text = "Maintain " + roomRank + " room";
                }
                else
                {
                    roomRankInfoText.text = "Maintain " + roomRank + " rooms";
                }
            }
            else if(currentRoom.roomName == "Teaching Room" || currentRoom.roomName == "Teaching Room 2" || currentRoom.roomName == "Library")
            {
                roomRankInfoText.text = roomStats.caseRequired.ToString() + " books required";
            }
            else
            {
                // Names not listed above get a blank caption.
                roomRankInfoText.text = string.Empty;
            }

            // A fame of 0 leaves the fame line blank instead of showing "Fame +0".
            if(roomStats.fame != 0)
            {
                roomRankFameText.text = "Fame +" + roomStats.fame;
            }
            else
            {
                roomRankFameText.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Finds the cached RoomSO whose name equals roomName and reads roomStats[roomRank], which the
    /// panel labels as rank roomRank + 1. So entry i is shown as the stats of rank i + 1, and the
    /// array needs more than roomRank entries. The loop does not stop at a match, so a later
    /// duplicate name overwrites an earlier one. With no match, the caption and fame texts keep
    /// their old values while the rank label still updates.
    /// </summary>
    private void ProcessUpgradeRoomStatsValue(int roomRank, string roomName)
    {
        TextMeshProUGUI roomRankText = roomUpgradeCanvas.transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI roomRankInfoText = roomUpgradeCanvas.transform.GetChild(4).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI roomRankFameText = roomUpgradeCanvas.transform.GetChild(5).GetComponent<TextMeshProUGUI>();

        for(int i = 0; i < soCacheLoader.roomSoCache.Length; i++)
        {
            if(soCacheLoader.roomSoCache[i].name == roomName)
            {
                RoomStats roomStats = soCacheLoader.roomSoCache[i].roomStats[roomRank];
                if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
                {
                    Room currentRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

                    if (roomStats.minIncome != 0 && roomStats.maxIncome != 0)
                    {
                        roomRankInfoText.text = "Income $" + FormatNumber((roomStats.minIncome + roomStats.maxIncome) / 2) + "/p";
                    }
                    else if (currentRoom.roomName == "Meeting Room")
                    {
                        roomRankInfoText.text = "Fame Enhancer";
                    }
                    else if (currentRoom.roomName == "Break Room" || currentRoom.roomName == "Nurse Station" || currentRoom.roomName == "Doctors Lounge")
                    {
                        roomRankInfoText.text = "+1 stamina /" + roomStats.plusStaminaCounter + "s";
                    }
                    else if (currentRoom.roomName == "Janitors Room" || currentRoom.roomName == "Accounting Room" || currentRoom.roomName == "Security Room" || currentRoom.roomName == "Laundry Room")
                    {
                        // The count shown is the next rank. Any current rank of 1 or more gives at
                        // least 2, so this branch always uses the plural.
                        int newRoomRankValue = roomRank + 1;
                        roomRankInfoText.text = "Maintain " + newRoomRankValue + " rooms";
                    }
                    else if (currentRoom.roomName == "Teaching Room" || currentRoom.roomName == "Teaching Room 2" || currentRoom.roomName == "Library")
                    {
                        roomRankInfoText.text = roomStats.caseRequired.ToString() + " books required";
                    }
                    else
                    {
                        roomRankInfoText.text = string.Empty;
                    }

                    if (roomStats.fame != 0)
                    {
                        roomRankFameText.text = "Fame +" + roomStats.fame;
                    }
                    else
                    {
                        roomRankFameText.text = string.Empty;
                    }
                }
            }
        }

        // Set after the loop, so the label updates even when no cached entry matched.
        roomRankText.text = (roomRank + 1).ToString();
    }

    /// <summary>
    /// Checks the cost before opening the confirmation canvas. Money needed is floor price ×
    /// current rank, and blueprints needed equal the current rank: at rank 2 with a floor price of
    /// 1,000, that is $2,000 and 2 blueprints. Nothing is deducted here. When the check fails, a
    /// shortfall of both is reported first, then a blueprint-only shortfall, then a money-only
    /// shortfall.
    /// </summary>
    public void UpgradeRoomButton()
    {
        soundManager.PlaySelectMenuSFX();

        int currentRoomRank = GetSelectedRoomRank();

        int floorPrice = variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * currentRoomRank;
        int blueprintRequired = currentRoomRank;
        string roomName = GetSelectedRoomName();
        bool roomBlueprintConfirmation = CheckBlueprintAmount(blueprintRequired);

        if (saveLoadData.playerData.money >= floorPrice && roomBlueprintConfirmation)
        {
            // One blueprint at rank 1 uses the singular word, and larger counts use "blueprints".
            if(currentRoomRank == 1)
            {
                upgradeRoomInstructionText.text = "Upgrade room for $" + FormatNumber(floorPrice) + " and " + currentRoomRank + " " + roomName + " blueprint?";
            }
            else
            {
                upgradeRoomInstructionText.text = "Upgrade room for $" + FormatNumber(floorPrice) + " and " + currentRoomRank + " " + roomName + " blueprints?";
            }

            upgradeRoomCanvas.SetActive(true);
            roomStatusCanvas.SetActive(false);

            // While the basic tutorial is unfinished, a finger tap hint is shown at a fixed
            // position on the confirmation canvas.
            if(milestoneSaveLoadData.milestoneData.isBasicTutorialDone == false)
            {
                tutorialControlHandler.EnableFingerTapUI(new Vector2(116, -152));
            }
        }
        else if (saveLoadData.playerData.money < floorPrice && roomBlueprintConfirmation == false)
        {
            popupCanvasManager.ActivatePopupError("$" + FormatNumber(floorPrice) + " and " + blueprintRequired + " " + roomName + " blueprint needed");
        }
        else if (roomBlueprintConfirmation == false)
        {
            popupCanvasManager.ActivatePopupError(blueprintRequired + " " + roomName + " blueprint needed");
        }
        else if(saveLoadData.playerData.money < floorPrice)
        {
            popupCanvasManager.ActivatePopupError("$" + FormatNumber(floorPrice) + " needed");
        }
    }

    /// <summary>
    /// Performs the upgrade unless the name is one of the placeholder names "EmptyFloor" or
    /// "Construction". The rank is read again afterwards, so a room that has just reached rank 5
    /// has its upgrade column hidden. The confirmation canvas closes and the room status panel is
    /// closed in both cases.
    /// </summary>
    public void ConfirmUpgradeRoomButton()
    {
        soundManager.PlayUpgradeRoomSFX();

        string roomName = GetSelectedRoomName();
        if(roomName == "EmptyFloor" || roomName == "Construction")
        {
            //ignore
        }
        else
        {
            UpgradeRoom(roomName);
        }

        int roomRank = GetSelectedRoomRank();
        if(roomRank >= 5)
        {
            roomUpgradeCanvas.SetActive(false);
        }
        upgradeRoomCanvas.SetActive(false);
        overallMenuControlHandler.CloseRoomStatusButton();
    }

    /// <summary>
    /// Returns from the confirmation to the status canvas without changing any data, and restores
    /// the tutorial hint for the tapped room.
    /// </summary>
    public void CancelUpgradeRoomButton()
    {
        soundManager.PlayCancelMenuSFX();
        upgradeRoomCanvas.SetActive(false);
        roomStatusCanvas.SetActive(true);

        tutorialControlHandler.EnableFingerTapBasedOnRoomTapped();
    }

    /// <summary>
    /// Applies the upgrade in this order: deduct money and refresh the top bar, deduct blueprints,
    /// raise the level through roomUpgradeHandler, and, for a hospital floor, refresh the room's
    /// stats through its RoomDataHandler. After that it redraws this panel and saves. The money and
    /// blueprint amounts repeat the formulas in UpgradeRoomButton and must stay in step with them.
    /// </summary>
    private void UpgradeRoom(string roomName)
    {
        int currentRoomRank = GetSelectedRoomRank();
        int floorPrice = variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * currentRoomRank;
        int blueprintRequired = currentRoomRank;

        if (saveLoadData.playerData.money >= variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected))
        {
            saveLoadData.playerData.money -= floorPrice;
            popupCanvasManager.ActivateDeductMoneyPopup(floorPrice);
            topMenuControlHandler.UpdateTopUIValueText();
            MinusBlueprintAmountFromSaveData(roomName, blueprintRequired);
            roomUpgradeHandler.UpgradeRoomLevel();
            if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
            {
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().UpdateRoomStatsData(FloorDataHandler.currentFloorSelected, roomName);
            }
            // Runs after the level and stats updates, so the redraw reads the new rank.
            UpdateRoomStatusRoomUI();
            saveLoadData.SaveData();
            overallMenuControlHandler.CloseRoomStatusButton();

            // The "Improvement" milestone is only processed while the player level is 0.
            if (milestoneSaveLoadData.milestoneData.playerLevel == 0)
            {
                milestoneDataHandler.ProcessMilestone("Improvement");
            }

            tutorialControlHandler.EnableFingerTapBasedOnMilestoneForRoomBuilt();
            floorDataHandler.AdjustFameStats();

            // Runs after the rank change, so staff maintenance data is recomputed against the
            // upgraded room.
            staffDataHandler.UpdateStaffFloorMaintainedDataForRoomUpgrade();
        }
        else
        {
            // Only logs. No money, blueprint or rank changes when this branch runs.
            print("Not enough money");
        }
    }

    /// <summary>
    /// Subtracts from the first blueprint entry whose name matches, then stops. A missing name
    /// changes nothing. There is no lower bound here, because the sufficiency check happens earlier
    /// in UpgradeRoomButton.
    /// </summary>
    private void MinusBlueprintAmountFromSaveData(string newRoomName, int blueprintAmount)
    {
        var blueprintList = saveLoadData.playerData.roomBlueprint;

        for (int i = 0; i < blueprintList.Count; i++)
        {
            if (newRoomName == blueprintList[i].blueprintName)
            {
                blueprintList[i].blueprintAmount -= blueprintAmount;

                break;
            }
        }
    }

    /// <summary>
    /// Returns true only when the first entry named after the selected room holds at least
    /// blueprintRequired: 3 held against 2 required gives true. A smaller amount, or no entry with
    /// that name, gives false.
    /// </summary>
    private bool CheckBlueprintAmount(int blueprintRequired)
    {
        string roomName = GetSelectedRoomName();

        var blueprintList = saveLoadData.playerData.roomBlueprint;

        for (int i = 0; i < blueprintList.Count; i++)
        {
            if (roomName == blueprintList[i].blueprintName)
            {
                if (blueprintList[i].blueprintAmount >= blueprintRequired)
                {
                    return true;
                }
                break;
            }
        }

        return false;
    }

    /// <summary>
    /// The selected room's rank and name: a ward's while a ward is selected, else the hospital
    /// floor's.
    /// </summary>
    private int GetSelectedRoomRank()
    {
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            return wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].rank;
        }
        return saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank;
    }

    private string GetSelectedRoomName()
    {
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            return wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].roomName;
        }
        return saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;
    }

    /// <summary>
    /// Hides the info canvas and brings back the X button and, where the selection allows it, the
    /// maintenance checkbox.
    /// </summary>
    public void CloseRoomInfoCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        roomInfoCanvas.SetActive(false);
        EnableRoomStatusUI();
    }

    /// <summary>
    /// Builds the income and fame breakdown for the selected hospital floor. Total income = room
    /// average + knowledge of up to two floor staff + half of that subtotal when two staff are
    /// present + maintenance staff knowledge + mini hospital income. Example: a room with min 10
    /// and max 20 gives 15. Staff knowledge 8 and 12 brings the subtotal to 35, the bonus adds 17
    /// for 52, maintenance 5 gives 57, and mini hospital income 100 gives 157.
    /// </summary>
    public void OpenRoomInfoCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        DisableRoomStatusUI();

        var staffList = staffSaveLoadData.staffData.staff;
        Room currentRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        int currentFloorSelected = FloorDataHandler.currentFloorSelected;
        int staffCurrentFloorCount = 0;
        int staffReceptionCount = 0;
        int totalIncome = 0;

        // Clears every row first, so staff or a description from a previously opened room never
        // carry over.
        ResetRoomInfoUIValue();

        // Rooms missing either income bound leave the room income row empty and add nothing to the
        // total.
        if (currentRoom.roomStats.minIncome != 0 && currentRoom.roomStats.maxIncome != 0)
        {
            roomIncomeTextName_roomInfo.text = currentRoom.roomName;
            int roomIncome = (currentRoom.roomStats.minIncome + currentRoom.roomStats.maxIncome) / 2;
            roomIncomeText_roomInfo.text = roomIncome.ToString();
            totalIncome += roomIncome;
        }

        // Staff on floor 0 are reception assistants and fill up to two reception fame rows. Floor
        // 0 itself shows no fame, so these rows stay unfilled there. A ward's staff share its
        // floor numbers, so only hospital staff count here.
        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].floorNumber == 0 && staffList[i].hospitalType == HospitalType.MiniHospital)
            {
                // The slot 1 check comes before the slot 0 check, so one staff member fills at
                // most one row per loop pass: after slot 0 is filled the count becomes 1, but the
                // slot 1 test has already run. Any reception staff beyond the second are ignored.
                if (staffReceptionCount == 1 && currentFloorSelected != 0)
                {
                    staff1ReceptionFameTextName_roomInfo.text = staffList[i].staffName + " - Assistant";
                    staff1ReceptionFameText_roomInfo.text = staffList[i].staffStats.fame.ToString();
                    staffReceptionCount++;
                }
                if (staffReceptionCount == 0 && currentFloorSelected != 0)
                {
                    staff0ReceptionFameTextName_roomInfo.text = staffList[i].staffName + " - Assistant";
                    staff0ReceptionFameText_roomInfo.text = staffList[i].staffStats.fame.ToString();
                    staffReceptionCount++;
                }
            }

            // Uses the same ordering trick for the two floor staff rows, and any third staff
            // member on the floor is ignored. When floor 0 is selected, reception staff match here
            // too, so they fill the income rows but not the fame rows.
            if (staffList[i].floorNumber == FloorDataHandler.currentFloorSelected && staffList[i].hospitalType == HospitalType.MiniHospital)
            {
                if (staffCurrentFloorCount == 1)
                {
                    staff1IncomeTextName_roomInfo.text = staffList[i].staffName;
                    // A staff member's income contribution is their knowledge stat.
                    int income = staffList[i].staffStats.knowledge;
                    staff1IncomeText_roomInfo.text = income.ToString();
                    totalIncome += income;

                    if (currentFloorSelected != 0)
                    {
                        staff1FameTextName_roomInfo.text = staffList[i].staffName;
                        staff1FameText_roomInfo.text = staffList[i].staffStats.fame.ToString();
                    }

                    staffCurrentFloorCount++;
                }

                if (staffCurrentFloorCount == 0)
                {
                    staff0IncomeTextName_roomInfo.text = staffList[i].staffName;
                    int income = staffList[i].staffStats.knowledge;
                    staff0IncomeText_roomInfo.text = income.ToString();
                    totalIncome += income;

                    if (currentFloorSelected != 0)
                    {
                        staff0FameTextName_roomInfo.text = staffList[i].staffName;
                        staff0FameText_roomInfo.text = staffList[i].staffStats.fame.ToString();
                    }

                    staffCurrentFloorCount++;
                }
            }
        }

        // The bonus is half the subtotal so far, with integer division done before RoundToInt: 35
        // / 2 gives 17, not 18.
        if(staffCurrentFloorCount == 2)
        {
            int roomIncomeBonus = Mathf.RoundToInt(totalIncome / 2);
            roomIncomeBonusText_roomInfo.text = roomIncomeBonus.ToString();
            totalIncome += roomIncomeBonus;
        }

        // Both calls find the same staff member, so the displayed value equals the amount added to
        // the total.
        enhancementIncomeText_roomInfo.text = GetMaintenanceStaffIncome().ToString();
        totalIncome += GetMaintenanceStaffIncome();

        totalIncome += saveLoadData.playerData.miniHospitalIncome;
        miniHospitalIncomeText_roomInfo.text = saveLoadData.playerData.miniHospitalIncome.ToString();
        averageRoomIncome_roomInfo.text = FormatNumber(totalIncome);


        roomFameNameText_roomInfo.text = currentRoom.roomName;
        roomFameText_roomInfo.text = currentRoom.roomStats.fame.ToString();
        miniHospitalFameText_roomInfo.text = saveLoadData.playerData.miniHospitalFame.ToString();
        enhancementFameText_roomInfo.text = masterPatientSpawnerHandler.CalculateEnhancementRoomFame(currentFloorSelected).ToString();
        // The total fame row shows the value that CalculateTotalVIPSpawnPercentage returns for
        // this floor.
        totalFameText_roomInfo.text = masterPatientSpawnerHandler.CalculateTotalVIPSpawnPercentage(currentFloorSelected).ToString();

        staffCurrentFloorCount = 0;
        staffReceptionCount = 0;

        // Floor 0 shows no fame section, and with the shorter content the scrolling is turned off.
        if (currentFloorSelected == 0)
        {
            fameCanvas.SetActive(false);
            roomInfoScrollRect.vertical = false;
        }

        // Utility rooms swap the income and fame sections for a text description.
        if(currentRoom.roomType == RoomType.UtilityRoom)
        {
            fameCanvas.SetActive(false);
            incomeCanvas.SetActive(false);

            descriptionCanvas.SetActive(true);
            roomInfoScrollRect.vertical = false;

            if (currentRoom.roomType == RoomType.UtilityRoom)
            {
                // Loads the RoomSO from Resources by the fixed folder path plus the room name, so
                // an asset with exactly that name must exist. Every occurrence of the first hex
                // string in the description is replaced with the second before it is shown.
                RoomSO roomSo = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + currentRoom.roomName);
                string description = roomSo.description;
                description = description.Replace("7FFF00FF", "006400");
                descriptionText_roomInfo.text = description;

            }
        }

        // The canvas is shown last, after all of its texts have been filled in.
        roomInfoCanvas.SetActive(true);
    }

    /// <summary>
    /// Sets every breakdown field to its "no data" default and re-enables the income and fame
    /// canvases and the scrolling, which the previous open may have turned off.
    /// </summary>
    private void ResetRoomInfoUIValue()
    {
        incomeCanvas.SetActive(true);
        roomInfoScrollRect.vertical = true;
        staff0IncomeTextName_roomInfo.text = "(No Staff)";
        staff0IncomeText_roomInfo.text = "0";
        staff1IncomeTextName_roomInfo.text = "(No Staff)";
        staff1IncomeText_roomInfo.text = "0";
        roomIncomeTextName_roomInfo.text = string.Empty;
        roomIncomeText_roomInfo.text = string.Empty;
        roomIncomeBonusText_roomInfo.text = "0";
        enhancementIncomeText_roomInfo.text = "0";
        miniHospitalIncomeText_roomInfo.text = "0";
        averageRoomIncome_roomInfo.text = string.Empty;

        fameCanvas.SetActive(true);
        staff0FameTextName_roomInfo.text = "(No Staff)";
        staff0FameText_roomInfo.text = "0";
        staff1FameTextName_roomInfo.text = "(No Staff)";
        staff1FameText_roomInfo.text = "0";
        staff0ReceptionFameTextName_roomInfo.text = "(No Staff)(Assistant)";
        staff0ReceptionFameText_roomInfo.text = "0";
        staff1ReceptionFameTextName_roomInfo.text = "(No Staff)(Assistant)";
        staff1ReceptionFameText_roomInfo.text = "0";
        // Room fame, mini hospital fame and total fame are not reset here, because
        // OpenRoomInfoCanvasButton always overwrites them.
        enhancementFameText_roomInfo.text = "0";

        descriptionText_roomInfo.text = string.Empty;
        descriptionCanvas.SetActive(false);
    }

    /// <summary>
    /// Returns the knowledge of the first staff member whose ID equals the room's
    /// staffID_MaintenanceRoom, or 0 if none matches. It adds to OpenRoomInfoCanvasButton's total
    /// as the maintenance income.
    /// </summary>
    private int GetMaintenanceStaffIncome()
    {
        var staffList = staffSaveLoadData.staffData.staff;
        Room maintainRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

        for(int i = 0; i < staffList.Count; i++)
        {
            if(staffList[i].staffID == maintainRoom.staffID_MaintenanceRoom)
            {
                return staffList[i].staffStats.knowledge;
            }
        }

        return 0;
    }

    public void LeftStaffStaminaButton()
    {
        // Slot 0 of the array from GetSelectedStaffID belongs to the left staff button.
        CheckIfAllowedToRefillStamina(0);
    }

    public void RightStaffStaminaButton()
    {
        // Slot 1 of the same array belongs to the right staff button.
        CheckIfAllowedToRefillStamina(1);
    }

    /// <summary>
    /// Finds the slot's staff member by ID and flags them when their stamina equals their max
    /// stamina. The refill canvas opens only with at least 10 gems and stamina below max, and the
    /// slot is stored for ConfirmRefillStamina. A gem shortage is reported before full stamina. If
    /// no staff member matches the ID, the flag stays false and the canvas can still open.
    /// </summary>
    private void CheckIfAllowedToRefillStamina(int staffSlotIndex)
    {
        int staffID = staffDisplayControlHandler.GetSelectedStaffID()[staffSlotIndex];
        var staffList = staffSaveLoadData.staffData.staff;
        bool staminaCheck = false;

        for (int i = 0; i < staffList.Count; i++)
        {
            if(staffList[i].staffID == staffID)
            {
                if(staffList[i].stamina == staffList[i].staffStats.maxStamina)
                {
                    staminaCheck = true;
                }
                break;
            }
        }

        if(saveLoadData.playerData.gem >= 10 && staminaCheck == false)
        {
            soundManager.PlaySelectMenuSFX();
            leftOrRightStaminaStaffIndex = staffSlotIndex;
            refillStaffStaminaCanvas.SetActive(true);
        }
        else if(saveLoadData.playerData.gem < 10)
        {
            popupCanvasManager.ActivatePopupError("Not enough gems");
        }
        else if(staminaCheck == true)
        {
            popupCanvasManager.ActivatePopupError("Staff Stamina is full");
        }
    }

    /// <summary>
    /// Relies on leftOrRightStaminaStaffIndex having been set by an earlier allowed
    /// CheckIfAllowedToRefillStamina call. The gem cost is paid inside RefillStaffStamina.
    /// </summary>
    public void ConfirmRefillStamina()
    {
        soundManager.PlaySelectMenuSFX();
        RefillStaffStamina(leftOrRightStaminaStaffIndex);
        refillStaffStaminaCanvas.SetActive(false);
    }

    public void CancelRefillStamina()
    {
        soundManager.PlayCancelMenuSFX();
        refillStaffStaminaCanvas.SetActive(false);
    }

    /// <summary>
    /// Refills the first staff member with a matching ID to max stamina, saves the staff data,
    /// redraws the staff display and deducts 10 gems. If no ID matches, nothing changes and no gems
    /// are taken. The gem amount here must match the 10-gem threshold used in
    /// CheckIfAllowedToRefillStamina.
    /// </summary>
    private void RefillStaffStamina(int staffSlotIndex)
    {
        string roomName = GetSelectedRoomName();

        int staffID = staffDisplayControlHandler.GetSelectedStaffID()[staffSlotIndex];
        var staffList = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].staffID == staffID)
            {
                staffList[i].stamina = staffList[i].staffStats.maxStamina;

                staffSaveLoadData.SaveEmployeeData();
                staffDisplayControlHandler.UpdateRoomStatusStaffUI(false);
                currencyManager.DeductGem(10);

                // Resting rooms keep their own stamina counter, which must be told about the
                // refill. A ward's name is never a resting room's.
                if (roomName == "Break Room"
                    || roomName == "Nurse Station" || roomName == "Doctors Lounge")
                {
                    floorDataHandler.rooms[FloorDataHandler.currentFloorSelected]
                        .GetComponent<RoomStaminaCounterHandler>().AddStaffStaminaInARestingRoom();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Values of 100,000 or more are shown in thousands with one "K". For example, 1,234,567
    /// becomes "1,234K", 99,999 stays "99,999", and 150,000,000 becomes "150,000K".
    /// </summary>
    private string FormatNumber(int num)
    {
        if (num >= 100000)
        {
            // Integer division drops the remainder, so 100,999 becomes "100K". The "#,0" format
            // inserts the current culture's group separator.
            return (num / 1000).ToString("#,0") + "K";
        }

        return num.ToString("#,0");
    }

    /// <summary>
    /// Called while the room info canvas is open, so the status panel's X button and checkbox are
    /// hidden behind it.
    /// </summary>
    public void DisableRoomStatusUI()
    {
        roomStatusXButton.SetActive(false);
        roomMaintenanceCheckbox.SetActive(false);
    }

    /// <summary>
    /// Shows the X button, but applies the ward and utility room rules to the checkbox instead of
    /// showing it in every case.
    /// </summary>
    public void EnableRoomStatusUI()
    {
        roomStatusXButton.SetActive(true);
        EnableOrDisableRoomMaintenanceChecbox();
    }
}

/*
 * Moves the staff member whose ID is in the static StaffIDSelected into a hospital floor room or a
 * patients' ward. CheckFloorOccupancy shows one button per built room and greys out the rooms the
 * staff can't join. A button press writes the static FloorDataHandler selection and opens a
 * confirmation popup, and YesButton reads that selection back. Assignment clears the staff's old
 * slot first. It then fills the new slot, updates the staff record, saves room, ward and staff
 * data, moves the spawned staff object, and refreshes lights and staff icons on both the old and
 * the new floor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System;

public class FloorSelectionMenuHandler : MonoBehaviour
{
    [SerializeField]
    private StaffSaveLoadData staffSaveLoadData;
    [SerializeField]
    private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField]
    private StaffDataHandler staffDataHandler;
    [SerializeField]
    private List<Button> floorButtons;
    [SerializeField]
    private GameObject floorSelectionHolder;
    [SerializeField]
    private ScrollRect floorScrollRect;
    [SerializeField]
    private GameObject scrollBar;
    [SerializeField]
    private SaveLoadData saveLoadData;
    [SerializeField]
    private WardSaveLoadData wardSaveLoadData;
    [SerializeField]
    private GameObject floorSelectionCanvas;
    [SerializeField]
    private GameObject staffStatusCanvas;
    [SerializeField]
    private FloorDataHandler floorDataHandler;
    [SerializeField]
    private WardDataHandler wardDataHandler;
    [SerializeField]
    private MasterPatientSpawnerHandler masterPatientSpawnerHandler;
    [SerializeField]
    private SoundManager soundManager;
    [SerializeField]
    private MilestoneDataHandler milestoneDataHandler;
    [SerializeField]
    private GameObject receptionWarningButton;
    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField]
    private TopMenuControlHandler topMenuControlHandler;
    [SerializeField]
    private TutorialControlHandler tutorialControlHandler;
    [SerializeField]
    private RoomStatusControlHandler roomStatusControlHandler;

    [Header("Confirmation Popup")]
    [SerializeField]
    private GameObject confirmationPopupCanvas;
    [SerializeField]
    private TextMeshProUGUI roomNameText;
    [SerializeField]
    private TextMeshProUGUI confirmationPopupText;
    [SerializeField]
    private Image roomImage;

    [Header("Error Status")]
    [SerializeField]
    private PopupCanvasManager popupCanvasManager;
    [SerializeField]
    private GameObject errorStatusCanvas;
    [SerializeField]
    private TextMeshProUGUI errorText;

    [Header("Floor")]
    [SerializeField]
    private StaffSelectionControlHandler staffSelectionControlHandler;
    [SerializeField]
    private StaffDisplayControlHandler staffDisplayControlHandler;
    [SerializeField]
    private GameObject floors;
    [SerializeField]
    private GameObject patientWardFloors;
    [SerializeField]
    private Sprite staffOn;
    [SerializeField]
    private Sprite staffOff;
    /// <summary>
    /// The staff being assigned, set outside this class before the floor buttons are built or
    /// pressed. A 0 in a room's or ward's staffID array marks an empty slot, so a real staff ID
    /// must be non-zero for the checks here to hold.
    /// </summary>
    public static int StaffIDSelected;
    [Header("Staff Icon")]
    [SerializeField]
    private Sprite doctorIcon;
    [SerializeField]
    private Sprite nurseIcon;
    [SerializeField]
    private Sprite surgeonIcon;
    [SerializeField]
    private Sprite receptionIcon;

    private int floorNumberSelected;
    /// <summary>
    /// Spawner of the floor or ward last assigned to, taken from child 2 of that floor's object;
    /// each assign method sets it before use.
    /// </summary>
    private StaffSpawnerHandler staffSpawnerHandler;

    /// <summary>
    /// A hospital floor or a ward, by the selected hospital type. The tutorial finger-tap updates
    /// below still run for any hospital type, including when the assignment failed or returned
    /// early.
    /// </summary>
    public void YesButton()
    {
        soundManager.PlaySelectMenuSFX();
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            AssignStaffToFloorMiniHospital();
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            // The old slot is cleared first, and the floor left and the ward refreshed after, as
            // for a hospital floor.
            int oldFloorNumber = 0;
            // This is read before the assignment overwrites the staff's hospitalType, so it names
            // the place the staff is leaving. ClearStaffOldSlot and the old-floor refresh below
            // both rely on that.
            HospitalType staffLocation = CheckStaffWardLocation();
            // This is false when the staff still cares for a ward patient, and then nothing is
            // assigned or refreshed.
            if (ClearStaffOldSlot(staffLocation, ref oldFloorNumber))
            {
                List<Staff> staffData = staffSaveLoadData.staffData.staff;
                for (int i = 0; i < staffData.Count; i++)
                {
                    if (staffData[i].staffID == StaffIDSelected)
                    {
                        // The ward index equals the selected floor number; AssignStaffToWardFloor
                        // takes the slot from RoomStatusStaffControlHandler.RoomStatusStaffIndex.
                        AssignStaffToWardFloor(wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected], staffData[i], FloorDataHandler.currentFloorSelected);
                        break;
                    }
                }
                // oldFloorNumber stays 0 when no old slot held the ID, so floor or ward 0 is
                // refreshed in that case; with location None, neither side is refreshed.
                if (staffLocation == HospitalType.MiniHospital)
                {
                    floorDataHandler.CheckRoomOccupancyForLightingSwitches(oldFloorNumber);
                    floorDataHandler.rooms[oldFloorNumber].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
                }
                else if (staffLocation == HospitalType.PatientsWard)
                {
                    wardDataHandler.CheckRoomOccupancyForLightingSwitches(oldFloorNumber);
                    wardDataHandler.rooms[oldFloorNumber].GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
                }
                wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
                staffDisplayControlHandler.UpdateRoomStatusStaffUI(false);
            }
        }

        tutorialControlHandler.EnableFingerTapBasedOnMilestoneForRoomBuilt();
        tutorialControlHandler.DisableFingerTapUI();
        // Floor 1 also points the tutorial finger at a room tap.
        if (FloorDataHandler.currentFloorSelected == 1)
        {
            tutorialControlHandler.EnableFingerTapBasedOnRoomTapped();
        }
    }

    private void AssignStaffToFloorMiniHospital()
    {
        // The room status UI opens before any check, so it stays open after the full-room error or
        // an early return.
        roomStatusControlHandler.EnableRoomStatusUI();
        int[] newStaffIDs = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.staffID;
        HospitalType staffLocation = CheckStaffWardLocation();
        // At least one slot must be empty: {5, 0} goes on, while {5, 7} shows the full-room error.
        // A staff already in this room also counts toward full, because its old slot is cleared
        // only afterwards.
        if (newStaffIDs[0] == 0 || newStaffIDs[1] == 0)
        {
            int floorNumberToSet = 0;
            if (!ClearStaffOldSlot(staffLocation, ref floorNumberToSet))
            {
                return;
            }
            Room roomData = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            List<Staff> staffData = staffSaveLoadData.staffData.staff;
            // Position of the staff in the staff list, passed later to
            // ResetStaffFloorMaintainedData; it stays 0 if the ID is not found.
            int index = 0;

            for (int i = 0; i < staffData.Count; i++)
            {
                if (staffData[i].staffID == StaffIDSelected)
                {
                    AssignStaffToFloor(roomData, staffData[i], FloorDataHandler.currentFloorSelected);
                    index = i;

                    // Milestones fire by staff level and floor together: level 0 on floor 0 gives
                    // New Hire, and level 1 on floor 1 gives The Doctor.
                    if (milestoneSaveLoadData.milestoneData.staffLevel == 0 && FloorDataHandler.currentFloorSelected == 0)
                    {
                        milestoneDataHandler.ProcessMilestone("New Hire");
                    }

                    else if (milestoneSaveLoadData.milestoneData.staffLevel == 1 && FloorDataHandler.currentFloorSelected == 1)
                    {
                        milestoneDataHandler.ProcessMilestone("The Doctor");
                    }
                    break;
                }
            }

            // floorNumberToSet is a floor or a ward index, depending on where the staff came from,
            // so both sides are refreshed at that index. The Count checks keep the ward index in
            // range: with an old floor 4 and 3 wards, only the floor is refreshed.
            floorDataHandler.CheckRoomOccupancyForLightingSwitches(floorNumberToSet);
            if(floorNumberToSet < wardSaveLoadData.wardData.wards.Count)
            {
                wardDataHandler.CheckRoomOccupancyForLightingSwitches(floorNumberToSet);

            }

            floorDataHandler.rooms[floorNumberToSet].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
            if (floorNumberToSet < wardSaveLoadData.wardData.wards.Count)
            {
                wardDataHandler.rooms[floorNumberToSet].GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
            }

            // Next come the icons of the newly filled room, on both sides and with the same bound
            // check.
            floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
            if (FloorDataHandler.currentFloorSelected < wardSaveLoadData.wardData.wards.Count)
            {
                wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
            }
            staffDisplayControlHandler.UpdateRoomStatusStaffUI(false);

            // Names must match exactly. Rest rooms restart their stamina counter and teaching
            // rooms their case timer once the staff arrives.
            if (roomData.roomName == "Break Room" || roomData.roomName == "Nurse Station" || roomData.roomName == "Doctors Lounge")
            {
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomStaminaCounterHandler>().ResetRoomStaminaCounter();
            }
            else if (roomData.roomName == "Teaching Room" || roomData.roomName == "Teaching Room 2" ||
                roomData.roomName == "Library")
            {
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<TeachingRoomDataHandler>().ResetRoomCaseTimerCounter();
            }
            soundManager.PlayCloseStaffSelectionSFX();
            if (roomData.roomName == "Accounting Room" || roomData.roomName == "Janitors Room" ||
               roomData.roomName == "Laundry Room" || roomData.roomName == "Security Room")
            {
                // These rooms affect fame, so fame is recomputed, and the staff's maintained data
                // is reset by list index and room rank.
                floorDataHandler.AdjustFameStats();

                staffDataHandler.ResetStaffFloorMaintainedData(index, roomData.rank);
            }
        }
        else
        {
            errorStatusCanvas.SetActive(true);
            errorText.text = "Room is full. Please unassign staff working on the floor and reassign.";
        }
    }

    /// <summary>
    /// Clears and saves every slot that holds StaffIDSelected, on the floors or on the wards by
    /// where the staff works; floorNumberToSet gets the floor it was cleared from. False, with a
    /// popup, while the staff takes care of a ward's patients.
    /// </summary>
    private bool ClearStaffOldSlot(HospitalType staffLocation, ref int floorNumberToSet)
    {
        if (staffLocation == HospitalType.MiniHospital)
        {
            // Every floor and slot is scanned, so duplicate entries are all cleared.
            // floorNumberToSet ends at the last match and keeps its incoming value when nothing
            // matches.
            for (int i = 0; i < saveLoadData.playerData.floors.Count; i++)
            {
                for (int j = 0; j < saveLoadData.playerData.floors[i].room.staffID.Length; j++)
                {
                    if (StaffIDSelected == saveLoadData.playerData.floors[i].room.staffID[j])
                    {
                        saveLoadData.playerData.floors[i].room.staffID[j] = 0;
                        floorNumberToSet = i;
                    }
                }
            }
            // Saves even when nothing matched.
            saveLoadData.SaveData();
        }
        else if (staffLocation == HospitalType.PatientsWard)
        {
            List<Ward> wardList = wardSaveLoadData.wardData.wards;

            for (int i = 0; i < wardList.Count; i++)
            {
                for (int j = 0; j < wardList[i].staffID.Length; j++)
                {
                    if (StaffIDSelected == wardList[i].staffID[j])
                    {
                        // A ward slot is cleared only while both of that ward's patient slots are
                        // empty.
                        if (wardList[i].patientID[0] == 0 && wardList[i].patientID[1] == 0)
                        {
                            wardList[i].staffID[j] = 0;
                            floorNumberToSet = i;
                        }
                        else
                        {
                            popupCanvasManager.ActivatePopupError("Staff is currently taking care of patient in floor " +
                                i + " Patients' ward");
                            // Returns at the first ward where the staff has a patient, before
                            // SaveWardData runs.
                            return false;
                        }
                    }
                }
            }
            wardSaveLoadData.SaveWardData();
        }
        // Location None clears nothing and still returns true.
        return true;
    }

    private HospitalType CheckStaffWardLocation()
    {
        List<Staff> staffDataList = staffSaveLoadData.staffData.staff;

        // Takes the first record with the ID that is hospital or ward staff. No match, or any
        // other hospitalType, gives None, which the callers treat as having no old slot to clear
        // and no staff object to remove.
        for (int i = 0; i < staffDataList.Count; i++)
        {
            if (staffDataList[i].staffID == StaffIDSelected)
            {
                if (staffDataList[i].hospitalType == HospitalType.MiniHospital)
                {
                    return HospitalType.MiniHospital;
                }
                else if (staffDataList[i].hospitalType == HospitalType.PatientsWard)
                {
                    return HospitalType.PatientsWard;
                }
            }
        }
        return HospitalType.None;
    }

    public void NoButton()
    {
        soundManager.PlayCancelMenuSFX();
        confirmationPopupCanvas.SetActive(false);
        // After a cancel, the tutorial finger goes back to the floor list.
        tutorialControlHandler.EnableFingerTapBasedOnStaffSlectionFloorNumberTapped();
    }

    public void CloseFloorSelectionCanvasButton()
    {
        floorSelectionCanvas.SetActive(false);
    }

    /// <summary>
    /// Button i stands for floor i. Only floors with a built room are shown and set up here; the
    /// other buttons are left as they are.
    /// </summary>
    internal void CheckFloorOccupancy()
    {
        List<Floor> floorList = saveLoadData.playerData.floors;
        int occupiedCount = 0;

        for (int i = 0; i < floorList.Count; i++)
        {
            if (floorList[i].room.isOccupied)
            {
                EnableOccupiedFloorSelectionButton(i);
                // An assignable room gets an interactive button; any other room gets the overlay
                // on child 4 and loses interaction.
                if (IsStaffAssignable(i))
                {
                    UpdateFloorSelectionUI(i);
                }
                else if (!IsStaffAssignable(i))
                {
                    DisableFloorSelectionButton(floorList, i);
                }
                EnableOrDisableStaffIcon(i);
                occupiedCount++;
            }
        }

        //Only enable scroll bar when 6 or more rooms are built
        if (occupiedCount >= 6)
        {
            floorScrollRect.enabled = true;
            scrollBar.SetActive(true);
        }
    }
    
    private void AssignStaffToWardFloor(Ward wardData, Staff staffData, int newFloorNumber)
    {
        // Only the slot picked in the room status view is used; unlike the floor path, there is no
        // fallback to the other slot.
        if(wardData.staffID[RoomStatusStaffControlHandler.RoomStatusStaffIndex] == 0)
        {
            staffSpawnerHandler = patientWardFloors.transform.GetChild(newFloorNumber).GetChild(2).GetComponent<StaffSpawnerHandler>();
            // This is checked before hospitalType and floorNumber are overwritten below, so the
            // old location and floor number still lead to the staff object to remove.
            HospitalType staffLocation = CheckStaffWardLocation();
            if (staffLocation == HospitalType.PatientsWard)
            {
                staffSpawnerHandler.RemoveEmployeeOnFloor(StaffIDSelected);
            }
            else if (staffLocation == HospitalType.MiniHospital)
            {
                var staffInstantiateHolder = floors.transform.GetChild(staffData.floorNumber).GetChild(2).GetComponent<StaffSpawnerHandler>();
                staffInstantiateHolder.RemoveEmployeeOnFloor(StaffIDSelected);
            }

            // Ward data is saved before the staff record, and the new staff object spawns only
            // after both saves and after the popups close.
            wardData.staffID[RoomStatusStaffControlHandler.RoomStatusStaffIndex] = StaffIDSelected;
            wardSaveLoadData.SaveWardData();
            staffData.floorNumber = newFloorNumber;
            staffData.roomName = wardSaveLoadData.wardData.wards[newFloorNumber].roomName;
            staffData.hospitalType = HospitalType.PatientsWard;
            staffSaveLoadData.SaveEmployeeData();
            soundManager.ProcessAmbientSoundEffect();
            confirmationPopupCanvas.SetActive(false);

            floorSelectionCanvas.SetActive(false);
            staffStatusCanvas.SetActive(false);
            staffSpawnerHandler.InstantiateStaffOnPatientWardFloor(staffData.staffID);
            wardDataHandler.CheckRoomOccupancyForLightingSwitches(newFloorNumber);
        }
        else
        {
            // A taken slot changes nothing and the popups close; a log line is printed when the
            // slot already holds this staff.
            if (staffData.staffID == wardData.staffID[RoomStatusStaffControlHandler.RoomStatusStaffIndex])
            {
                print("Employee already working on current floor");
                confirmationPopupCanvas.SetActive(false);
                staffStatusCanvas.SetActive(false);
            }
            else
            {
                confirmationPopupCanvas.SetActive(false);
                staffStatusCanvas.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the left or right slot chosen in staffSelectionControlHandler, or the other one when
    /// it is taken: the floor selection chooses no slot, and the caller has found one free. Saved
    /// data is written before the staff is respawned on the new floor.
    /// </summary>
    private void AssignStaffToFloor(Room roomData, Staff staffData, int newFloorNumber)
    {
        // 1 - slotIndex flips between 0 and 1, so when the chosen left slot is taken, the right
        // one is tried.
        int slotIndex = staffSelectionControlHandler.GetLeftOrRightStaffIndex();
        if (roomData.staffID[slotIndex] != 0)
        {
            slotIndex = 1 - slotIndex;
        }

        if (roomData.staffID[slotIndex] == 0)
        {
            staffSpawnerHandler = floors.transform.GetChild(newFloorNumber).GetChild(2).GetComponent<StaffSpawnerHandler>();
            // As in the ward path, the location and staffData.floorNumber are read before they are
            // overwritten, so the old staff object can be found and removed.
            HospitalType staffLocation = CheckStaffWardLocation();

            if (staffLocation == HospitalType.MiniHospital)
            {
                staffSpawnerHandler.RemoveEmployeeOnFloor(StaffIDSelected);
            }
            else if (staffLocation == HospitalType.PatientsWard)
            {
                var staffInstantiateHolder = patientWardFloors.transform.GetChild(staffData.floorNumber).GetChild(2).GetComponent<StaffSpawnerHandler>();
                staffInstantiateHolder.RemoveEmployeeOnFloor(StaffIDSelected);
            }

            roomData.staffID[slotIndex] = StaffIDSelected;
            saveLoadData.SaveData();
            staffData.floorNumber = newFloorNumber;
            staffData.roomName = saveLoadData.playerData.floors[newFloorNumber].room.roomName;
            // The staff's case amount is taken from the new room's caseRequired.
            staffData.caseAmount = saveLoadData.playerData.floors[newFloorNumber].room.roomStats.caseRequired;
            staffData.hospitalType = HospitalType.MiniHospital;
            staffSaveLoadData.SaveEmployeeData();
            soundManager.ProcessAmbientSoundEffect();
            confirmationPopupCanvas.SetActive(false);
            staffStatusCanvas.SetActive(false);
            staffSpawnerHandler.InstantiateStaffOnFloor(staffData.staffID);
            floorDataHandler.CheckRoomOccupancyForLightingSwitches(newFloorNumber);
            // Patient spawners recheck staff availability now that this room has gained staff.
            masterPatientSpawnerHandler.CheckStaffAvailabilityAtPatientRoom();
            // Floor 0 simply hides the reception warning, while other floors let the top menu
            // decide whether it shows.
            if (newFloorNumber == 0)
            {
                receptionWarningButton.SetActive(false);
            }
            else
            {
                topMenuControlHandler.EnableOrDisableReceptionWarningButton();
            }
        }
        else
        {
            if (staffData.staffID == roomData.staffID[slotIndex])
            {
                print("Employee already working on current floor");
                confirmationPopupCanvas.SetActive(false);
                staffStatusCanvas.SetActive(false);
            }
            else
            {
                confirmationPopupCanvas.SetActive(false);
                staffStatusCanvas.SetActive(false);
            }
        }
    }

    private void DisableFloorSelectionButton(List<Floor> floors, int i)
    {
        // Child 4 is the blocked overlay, and UpdateFloorSelectionUI hides it again.
        GameObject button = floorSelectionHolder.transform.GetChild(i).gameObject;
        button.transform.GetChild(4).gameObject.SetActive(true);
        button.GetComponent<Button>().interactable = false;
    }

    private void EnableOccupiedFloorSelectionButton(int i)
    {
        GameObject button = floorSelectionHolder.transform.GetChild(i).gameObject;
        button.SetActive(true);
        // Each floor button gets its listener once, the first time it is shown.
        if (!floorButtons.Contains(button.GetComponent<Button>()))
        {
            floorButtons.Add(button.GetComponent<Button>());
            // The lambda captures this call's own i, so each button keeps its floor index.
            button.GetComponent<Button>().onClick.AddListener(() => FloorButtonTaskOnClick(i));
        }
        List<Floor> floorList = saveLoadData.playerData.floors;
        // Child 0 shows the room name and child 1 the floor number.
        button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = floorList[i].room.roomName;
        button.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = i.ToString();
    }

    private void UpdateFloorSelectionUI(int i)
    {
        GameObject button = floorSelectionHolder.transform.GetChild(i).gameObject;
        button.GetComponent<Button>().interactable = true;
        button.transform.GetChild(4).gameObject.SetActive(false);
    }

    private void EnableOrDisableStaffIcon(int floorIndex)
    {
        JobTitle[] roomJobTitle = floorDataHandler.rooms[floorIndex].GetComponent<RoomDataHandler>().staffRequired;
        List<Floor> floorList = saveLoadData.playerData.floors;

        Image leftStaffIcon = floorSelectionHolder.transform.GetChild(floorIndex).gameObject.transform.GetChild(2).GetComponent<Image>();
        Image rightStaffIcon = floorSelectionHolder.transform.GetChild(floorIndex).gameObject.transform.GetChild(3).GetComponent<Image>();

        // Grey marks an unfilled role and white a filled one, and both icons start grey.
        leftStaffIcon.color = new Color(0.75f, 0.75f, 0.75f);
        rightStaffIcon.color = new Color(0.75f, 0.75f, 0.75f);

        //Change icon for staff required
        if (roomJobTitle[0] == JobTitle.Doctors)
        {
            // Only the doctor, assistant and nurse titles set a sprite on either side; any other
            // title keeps the sprite the icon already had.
            leftStaffIcon.sprite = doctorIcon;
        }
        else if (roomJobTitle[0] == JobTitle.Assistants)
        {
            leftStaffIcon.sprite = receptionIcon;
        }
        else if (roomJobTitle[0] == JobTitle.Nurses)
        {
            leftStaffIcon.sprite = nurseIcon;
        }

        if (roomJobTitle[1] == JobTitle.Doctors)
        {
            rightStaffIcon.sprite = doctorIcon;
        }
        else if (roomJobTitle[1] == JobTitle.Assistants)
        {
            rightStaffIcon.sprite = receptionIcon;
        }
        else if (roomJobTitle[1] == JobTitle.Nurses)
        {
            rightStaffIcon.sprite = nurseIcon;
        }

        //Check staff id at floor
        if (roomJobTitle[0] == roomJobTitle[1])
        {
            // A same-role room reads its slot IDs, so {4, 0} lights only the left icon.
            int[] staffID = floorList[floorIndex].room.staffID;
            if (staffID[0] != 0)
            {
                leftStaffIcon.color = new Color(1f, 1f, 1f);
            }
            if (staffID[1] != 0)
            {
                rightStaffIcon.color = new Color(1f, 1f, 1f);
            }
        }
        else
        {
            List<Staff> staffSaveList = staffSaveLoadData.staffData.staff;

            // A mixed room matches staff records by floor and job title: in a Doctors and Nurses
            // room, a nurse on this floor lights the right icon.
            for (int i = 0; i < staffSaveList.Count; i++)
            {
                // A ward's staff share its floor numbers, so only hospital staff count.
                if (staffSaveList[i].floorNumber == floorIndex && staffSaveList[i].hospitalType == HospitalType.MiniHospital)
                {
                    JobTitle staffJobTitle = staffSaveList[i].jobTitle;

                    if (staffJobTitle == roomJobTitle[0])
                    {
                        leftStaffIcon.color = new Color(1f, 1f, 1f);
                    }
                    else if (staffJobTitle == roomJobTitle[1])
                    {
                        rightStaffIcon.color = new Color(1f, 1f, 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A floor button selects its hospital floor and asks for confirmation.
    /// </summary>
    private void FloorButtonTaskOnClick(int i)
    {
        FloorDataHandler.currentFloorSelected = i;
        FloorDataHandler.currentHospitalTypeSelected = HospitalType.MiniHospital;
        ActivateConfirmationAndSetPopupText(HospitalType.MiniHospital);
    }

    public void ActivateConfirmationAndSetPopupText(HospitalType newHospitalType)
    {
        confirmationPopupCanvas.SetActive(true);
        // The text always names the selected floor number. The room name and picture are set only
        // for hospital floors, so for a ward they keep their last values.
        confirmationPopupText.text = "Assign to floor " + FloorDataHandler.currentFloorSelected.ToString() + "?";

        if (newHospitalType == HospitalType.MiniHospital)
        {
            Room floorRoomHolder = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            roomNameText.text = floorRoomHolder.roomName;
            roomImage.sprite = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().room.roomPotrait;
        }
    }

    /// <summary>
    /// Returns false for a full same-role room, or when a hospital staff member with the selected
    /// person's job title is already on this mixed-role floor. Otherwise the job title must match
    /// one of the required roles. If the selected ID isn't found, staffJobTitle stays None.
    /// </summary>
    private bool IsStaffAssignable(int floorIndex)
    {
        JobTitle[] roomJobTitle = floorDataHandler.rooms[floorIndex].GetComponent<RoomDataHandler>().staffRequired;
        JobTitle staffJobTitle = JobTitle.None;
        List<Staff> staffSaveList = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffSaveList.Count; i++)
        {
            if (staffSaveList[i].staffID == StaffIDSelected)
            {
                staffJobTitle = staffSaveList[i].jobTitle;
            }
        }

        // With Doctors and Doctors and slots {3, 0}, a doctor is accepted; with slots {3, 8}, no
        // one is.
        if (roomJobTitle[1] == roomJobTitle[0])
        {
            int[] staffID = saveLoadData.playerData.floors[floorIndex].room.staffID;

            if (staffID[0] != 0 && staffID[1] != 0)
            {
                return false;
            }
            else if (staffJobTitle == roomJobTitle[0] || staffJobTitle == roomJobTitle[1])
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (roomJobTitle[1] != roomJobTitle[0])
        {
            // The selected staff's own record counts here too, so in a mixed room a staff member
            // already on this floor can't be assigned to it again.
            for (int i = 0; i < staffSaveList.Count; i++)
            {
                if (staffSaveList[i].floorNumber == floorIndex && staffSaveList[i].hospitalType == HospitalType.MiniHospital)
                {
                    if (staffSaveList[i].jobTitle == staffJobTitle)
                    {
                        return false;
                    }
                }
            }

            if (staffJobTitle == roomJobTitle[0] || staffJobTitle == roomJobTitle[1])
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }
}

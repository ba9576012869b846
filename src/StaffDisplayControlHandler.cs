/*
 * Shows and clears the two staff slots of whichever floor or ward is currently selected, going by
 * FloorDataHandler's static selection. GetSelectedStaffID picks the slot array from either the
 * ward save data or the player's floor data, and FindStaff looks up each ID in the staff roster,
 * where ID 0 means an empty slot. RemoveStaff takes a staff member off the room through the
 * floor's StaffSpawnerHandler, refreshes that room's staff icons and redraws both slots. The
 * selection statics must be set before any of these methods runs.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The staff part of the room status: who works in each of the selected room's two slots, with
/// their stamina, and the buttons that take them off the room.
/// </summary>
public class StaffDisplayControlHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private WardSaveLoadData wardSaveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private WardDataHandler wardDataHandler;
    [SerializeField] private SoundManager soundManager;

    [Header("Left slot")]
    [SerializeField] private TextMeshProUGUI leftStaffNameText;
    [SerializeField] private TextMeshProUGUI leftStaffStaminaText;
    [SerializeField] private Image leftStaffImage;
    [SerializeField] private GameObject leftRemoveStaffButton;
    [SerializeField] private GameObject leftStaminaButton;

    [Header("Right slot")]
    [SerializeField] private TextMeshProUGUI rightStaffNameText;
    [SerializeField] private TextMeshProUGUI rightStaffStaminaText;
    [SerializeField] private Image rightStaffImage;
    [SerializeField] private GameObject rightRemoveStaffButton;
    [SerializeField] private GameObject rightStaminaButton;

    /// <summary>
    /// An empty slot shows "Empty" with no buttons; hideStaminaButtons keeps the refill buttons
    /// hidden for filled slots too.
    /// </summary>
    public void UpdateRoomStatusStaffUI(bool hideStaminaButtons)
    {
        // This is the saved array itself, with index 0 for the left slot and 1 for the right; the
        // widget arrays below follow the same order so one loop can fill both slots.
        int[] staffID = GetSelectedStaffID();
        TextMeshProUGUI[] staffNameTexts = { leftStaffNameText, rightStaffNameText };
        TextMeshProUGUI[] staffStaminaTexts = { leftStaffStaminaText, rightStaffStaminaText };
        Image[] staffImages = { leftStaffImage, rightStaffImage };
        GameObject[] removeStaffButtons = { leftRemoveStaffButton, rightRemoveStaffButton };
        GameObject[] staminaButtons = { leftStaminaButton, rightStaminaButton };

        for (int slot = 0; slot < 2; slot++)
        {
            Staff staff = FindStaff(staffID[slot]);
            removeStaffButtons[slot].SetActive(staff != null);
            staminaButtons[slot].SetActive(staff != null && !hideStaminaButtons);
            if (staff == null)
            {
                staffNameTexts[slot].text = "Empty";
                staffStaminaTexts[slot].text = string.Empty;
                staffImages[slot].sprite = null;
            }
            else
            {
                staffNameTexts[slot].text = staff.staffName;
                // Uses staffStats rather than staffMainStats, so equipped passives are counted in
                // the maximum, e.g. "40 / 110" when a passive adds 10 to a base of 100.
                staffStaminaTexts[slot].text = staff.stamina + " / " + staff.staffStats.maxStamina;
                // The portrait is loaded from the job folder by staff name, so the name must match
                // an asset file name in that folder.
                StaffSO staffSO = Resources.Load<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/" + staff.jobType + "/" + staff.staffName);
                staffImages[slot].sprite = staffSO.sprite;
            }
        }
    }

    public void RemoveLeftStaffButton()
    {
        RemoveStaff(0);
    }

    public void RemoveRightStaffButton()
    {
        RemoveStaff(1);
    }

    /// <summary>
    /// The sprite goes first, while the staff member still knows their floor; then the roster and
    /// the room slot are cleared.
    /// </summary>
    private void RemoveStaff(int slot)
    {
        // The ID is read before anything changes, because the calls below clear the slot it comes
        // from.
        int staffID = GetSelectedStaffID()[slot];
        soundManager.PlayCancelMenuSFX();
        GameObject floor = GetSelectedFloor();
        // Expects the floor object's third child to hold the StaffSpawnerHandler, so reordering
        // the floor's children breaks this lookup.
        StaffSpawnerHandler staffSpawnerHandler = floor.transform.GetChild(2).GetComponent<StaffSpawnerHandler>();
        staffSpawnerHandler.RemoveEmployeeOnFloor(staffID);
        staffSpawnerHandler.ProcessPlayerDataAndStaffData(staffID, slot, FloorDataHandler.currentFloorSelected, true);

        // This branch tests for MiniHospital and sends every other type to the ward handler, while
        // the lookups below test for PatientsWard.
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            floor.GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
        }
        else
        {
            floor.GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
        }
        // Redraws with refill buttons allowed, so the slot that is still filled gets its stamina
        // button back.
        UpdateRoomStatusStaffUI(false);
    }

    /// <summary>
    /// The selected room's two staff slots: a ward's while a ward is selected.
    /// </summary>
    public int[] GetSelectedStaffID()
    {
        // Floors and wards share the same selected index; for example, with PatientsWard selected
        // and index 1 the slots come from wards[1], and otherwise from floors[1].room.
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            return wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].staffID;
        }
        return saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.staffID;
    }

    private GameObject GetSelectedFloor()
    {
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            return wardDataHandler.rooms[FloorDataHandler.currentFloorSelected];
        }
        return floorDataHandler.rooms[FloorDataHandler.currentFloorSelected];
    }

    /// <summary>
    /// A linear search of the roster that returns the first match; ID 0 never matches, so an empty
    /// slot gives null and is shown as "Empty".
    /// </summary>
    private Staff FindStaff(int staffID)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffID != 0 && staffList[i].staffID == staffID)
            {
                return staffList[i];
            }
        }
        return null;
    }
}

using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The maintenance canvas: one slot per floor, showing the floor's room and the maintenance staff
/// member looking after it. Sits on the canvas, so opening it refreshes the slots.
/// </summary>
public class StaffMaintenanceRoomHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private GameObject roomSlotHolder;

    private List<GameObject> roomSlots = new List<GameObject>();

    private void OnEnable()
    {
        UpdateRoomSlots();
    }

    /// <summary>
    /// Builds one slot per saved floor, once at start-up.
    /// </summary>
    public void InitializeRoomSlots()
    {
        for (int i = 0; i < saveLoadData.playerData.floors.Count; i++)
        {
            AddStaffMaintenanceRoomSlotPanel();
        }
    }

    /// <summary>
    /// Adds the slot of the newest floor.
    /// </summary>
    public void AddStaffMaintenanceRoomSlotPanel()
    {
        GameObject roomSlot = roomSlotHolder.transform.GetChild(roomSlots.Count).gameObject;
        roomSlot.name = roomSlots.Count.ToString();
        roomSlots.Add(roomSlot);
        UpdateRoomSlots();
    }

    private void UpdateRoomSlots()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        for (int i = 0; i < roomSlots.Count; i++)
        {
            Room room = floors[i].room;
            roomSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Floor " + i + ": " + room.roomName;
            roomSlots[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = GetStaffName(room.staffID_MaintenanceRoom);
        }
    }

    private string GetStaffName(int staffID)
    {
        foreach (Staff staff in staffSaveLoadData.staffData.staff)
        {
            if (staffID != 0 && staff.staffID == staffID)
            {
                return staff.staffName;
            }
        }
        return "-";
    }
}

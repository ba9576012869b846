using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a resting room's floor (Break Room, Nurse Station, Doctors Lounge). Every
/// roomStats.plusStaminaCounter seconds each staff member resting there gains one stamina, up to
/// their max.
/// </summary>
public class RoomStaminaCounterHandler : MonoBehaviour
{
    private float staminaCounter;

    private void Update()
    {
        Room room = GetRoom();
        if (room.roomStats == null)
        {
            return;
        }

        staminaCounter += Time.deltaTime;
        if (staminaCounter >= room.roomStats.plusStaminaCounter)
        {
            AddStaffStaminaInARestingRoom();
        }
    }

    public void ResetRoomStaminaCounter()
    {
        staminaCounter = 0;
    }

    /// <summary>
    /// Gives each resting staff member one stamina, capped at their max, saves the roster and
    /// starts the count again.
    /// </summary>
    public void AddStaffStaminaInARestingRoom()
    {
        StaffSaveLoadData staffSaveLoadData = GetComponentInParent<FloorDataHandler>().staffSaveLoadData;
        List<Staff> staffList = staffSaveLoadData.staffData.staff;
        int[] staffID = GetRoom().staffID;

        for (int i = 0; i < staffList.Count; i++)
        {
            bool isResting = staffList[i].staffID != 0 && (staffList[i].staffID == staffID[0] || staffList[i].staffID == staffID[1]);
            if (isResting && staffList[i].stamina < staffList[i].staffStats.maxStamina)
            {
                staffList[i].stamina++;
            }
        }
        staffSaveLoadData.SaveEmployeeData();
        ResetRoomStaminaCounter();
    }

    private Room GetRoom()
    {
        return GetComponentInParent<FloorDataHandler>().saveLoadData.playerData.floors[int.Parse(gameObject.name)].room;
    }
}

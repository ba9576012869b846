using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a training room's floor (Teaching Room, Teaching Room 2, Library). Every
/// secondsPerCase seconds each staff member learning there finishes one case (book); after
/// caseAmount cases they learn a new passive, while their passive slots allow it.
/// </summary>
public class TeachingRoomDataHandler : MonoBehaviour
{
    [SerializeField] private float secondsPerCase = 10f;

    private float caseTimerCounter;

    private void Update()
    {
        caseTimerCounter += Time.deltaTime;
        if (caseTimerCounter >= secondsPerCase)
        {
            ResetRoomCaseTimerCounter();
            FinishOneCase();
        }
    }

    public void ResetRoomCaseTimerCounter()
    {
        caseTimerCounter = 0;
    }

    private void FinishOneCase()
    {
        FloorDataHandler floorDataHandler = GetComponentInParent<FloorDataHandler>();
        Room room = floorDataHandler.saveLoadData.playerData.floors[int.Parse(gameObject.name)].room;
        List<Staff> staffList = floorDataHandler.staffSaveLoadData.staffData.staff;
        StaffPassiveController staffPassiveController = FindObjectOfType<StaffPassiveController>();
        StaffDataHandler staffDataHandler = FindObjectOfType<StaffDataHandler>();
        bool isChanged = false;

        for (int i = 0; i < staffList.Count; i++)
        {
            Staff staff = staffList[i];
            if (staff.staffID == 0 || (staff.staffID != room.staffID[0] && staff.staffID != room.staffID[1]))
            {
                continue;
            }
            // A staff member holds at most two passives more than their star rating.
            if (staff.staffPassives.Count >= staffDataHandler.GetStaffStar(staff) + 2)
            {
                continue;
            }
            staff.caseAmount--;
            if (staff.caseAmount <= 0)
            {
                staff.staffPassives.Add(staffPassiveController.GenerateStaffPassive());
                staff.caseAmount = room.roomStats.caseRequired;
            }
            isChanged = true;
        }

        if (isChanged)
        {
            floorDataHandler.staffSaveLoadData.SaveEmployeeData();
            staffPassiveController.CheckForUnequipPassive();
        }
    }
}

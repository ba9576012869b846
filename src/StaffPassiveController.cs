/*
 * Rolls random passive bonuses for staff and drives the staff notification icon from saved
 * passives. GenerateStaffPassive picks a category, then a helper fills in one stat on a fresh
 * StaffPassive with a random value. CheckForUnequipPassive scans the roster held by
 * StaffSaveLoadData and, through OverallMenuControlHandler, shows the icon when some staff member
 * has fewer equipped passives than stars and at least one unequipped passive; otherwise it hides
 * it. It runs at Start and can be called again after passives change.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaffPassiveController : MonoBehaviour
{
    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField]
    private StaffSaveLoadData staffSaveLoadData;
    [SerializeField]
    private StaffDataHandler staffDataHandler;

    private void Start()
    {
        CheckForUnequipPassive();
    }
    public StaffPassive GenerateStaffPassive()
    {
        // Integer Random.Range excludes its upper bound, so this yields 0 or 1 with equal odds: 0
        // gives a percentage passive, 1 a raw-stat passive.
        int random = UnityEngine.Random.Range(0, 2);

        StaffPassive newStaffPassive = new StaffPassive();

        switch (random)
        {
            case 0:
                return GenerateRandomStatsPercentage(newStaffPassive);
                
            case 1:
                return GenerateRandomRawStats(newStaffPassive);

            case 2:
                return GenerateRandomRoomTypePercentage();

            default: return null;
        }
    }

    private StaffPassive GenerateRandomStatsPercentage(StaffPassive newStaffPassive)
    {
        // Picks one of three stats with equal odds and rolls knowledge 5–10, fame 10–29 or max
        // stamina 5–10 into the percentage block, upper bounds excluded.
        switch(UnityEngine.Random.Range(0, 3))
        {
            case 0: //knowledge
                newStaffPassive.staffStatsPercentage.knowledge = UnityEngine.Random.Range(5, 11);
                return newStaffPassive;

            case 1: //fame
                newStaffPassive.staffStatsPercentage.fame = UnityEngine.Random.Range(10, 30);
                return newStaffPassive;

            case 2: //stamina
                newStaffPassive.staffStatsPercentage.maxStamina = UnityEngine.Random.Range(5, 11);
                return newStaffPassive;

            default: return newStaffPassive;
        }
    }

    private StaffPassive GenerateRandomRawStats(StaffPassive newStaffPassive)
    {
        // Same stat pick as the percentage version, but rolls knowledge 5–10, fame 2–5 or max
        // stamina 5–10 into the raw-amount block.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0: //knowledge
                newStaffPassive.staffStatsRawAmount.knowledge = UnityEngine.Random.Range(5, 11);
                return newStaffPassive;

            case 1: //fame
                newStaffPassive.staffStatsRawAmount.fame = UnityEngine.Random.Range(2, 6);
                return newStaffPassive;

            case 2: //stamina
                newStaffPassive.staffStatsRawAmount.maxStamina = UnityEngine.Random.Range(5, 11);
                return newStaffPassive;

            default: return newStaffPassive;
        }
    }

    private StaffPassive GenerateRandomRoomTypePercentage()
    {
        StaffPassive newStaffPassive = new StaffPassive();

        return newStaffPassive;
    }

    public void CheckForUnequipPassive()
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for(int i = 0; i < staffList.Count; i++)
        {
            List<StaffPassive> totalStaffPassiveList = staffList[i].staffPassives;
            int equippedPassiveCount = 0;
            int unequipPassiveCount = 0;

            for(int j = 0; j < totalStaffPassiveList.Count; j++)
            {
                if (totalStaffPassiveList[j].isEquipped)
                {
                    equippedPassiveCount++;
                    continue;
                }
                else if (!totalStaffPassiveList[j].isEquipped)
                {
                    unequipPassiveCount++;
                }
            }

            // Star count is compared with equipped passives: 3 stars with 2 equipped and 1
            // unequipped turns the icon on; 3 stars with 3 equipped, or 2 equipped and none
            // unequipped, does not.
            int staffStar = staffDataHandler.GetStaffStar(staffList[i]);

            if (staffStar > equippedPassiveCount && unequipPassiveCount > 0)
            {
                overallMenuControlHandler.EnableStaffNotificationIcon();
                // Returns at the first qualifying staff member, so the disable call below runs
                // only when none qualify, including on an empty roster.
                return;
            }
        }

        overallMenuControlHandler.DisableStaffNotification();
    }
}

/*
 * Builds the hospital statistics panel from the saved player and staff data, unlocking more
 * sections as the best staffed Accounting Room ranks higher. UpdateStats is the public entry: it
 * resets every panel, reads the rank once, then fills each unlocked section. Each section counts
 * over the floor and staff lists in place. Nothing is cached or written back, so every call
 * recomputes from saveLoadData and staffSaveLoadData.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MiniHospitalStatsControlHandler : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;

    [SerializeField]
    private StaffSaveLoadData staffSaveLoadData;

    [SerializeField]
    private GameObject noAccountingRoomText;

    [SerializeField]
    private GameObject cubicleBG;

    [SerializeField]
    private GameObject floorStats;

    [SerializeField]
    private TextMeshProUGUI totalFloors;

    [SerializeField]
    private TextMeshProUGUI totalFame;

    [SerializeField]
    private GameObject roomStats;

    [SerializeField]
    private TextMeshProUGUI medicalFacility;

    [SerializeField]
    private TextMeshProUGUI consumerRoom;

    [SerializeField]
    private TextMeshProUGUI utilityRoom;

    [SerializeField]
    private GameObject staffStats;

    [SerializeField]
    private TextMeshProUGUI totalStaff;

    [SerializeField]
    private TextMeshProUGUI staffIdle;

    [SerializeField]
    private TextMeshProUGUI staffWorking;

    [SerializeField]
    private TextMeshProUGUI totalDoctors;

    [SerializeField]
    private TextMeshProUGUI totalNurses;

    [SerializeField]
    private TextMeshProUGUI totalSurgeons;

    [SerializeField]
    private GameObject resourcesStats;

    [SerializeField]
    private TextMeshProUGUI staffTickets;

    [SerializeField]
    private TextMeshProUGUI blueprintTickets;

    [SerializeField]
    private TextMeshProUGUI gems;

    [SerializeField]
    private TextMeshProUGUI vipCards;

    [SerializeField]
    private GameObject financesStats;

    [SerializeField]
    private TextMeshProUGUI averageIncome;

    [SerializeField]
    private TextMeshProUGUI cashBalance;

    /// <summary>
    /// ResetStatsCanvas hides every panel first; each rank of the best staffed Accounting Room
    /// then shows one more section, in this order. Without one, only the notice shows.
    /// </summary>
    public void UpdateStats()
    {
        ResetStatsCanvas();
        // Sections are cumulative because only lower bounds are checked: a rank of 3 shows floor,
        // room and staff stats, and any rank above 5 shows all five.
        int accountingRoomRank = GetAccountingRoomRank();

        if (accountingRoomRank == 0)
        {
            noAccountingRoomText.SetActive(true);
        }
        if (accountingRoomRank >= 1)
        {
            UpdateFloorStats();
        }
        if (accountingRoomRank >= 2)
        {
            UpdateRoomStats();
        }
        if (accountingRoomRank >= 3)
        {
            UpdateStaffStats();
        }
        if (accountingRoomRank >= 4)
        {
            UpdateResourcesStats();
        }
        if (accountingRoomRank >= 5)
        {
            UpdateFinancesStats();
        }
    }

    /// <summary>
    /// Returns the highest rank among rooms named "Accounting Room" whose first two staff slots are
    /// both nonzero, or 0 when none qualify. Starting at 0 means a room with rank 0 or less never
    /// counts. Each room's staffID needs at least two entries.
    /// </summary>
    int GetAccountingRoomRank()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        int accountingRoomRank = 0;
        for (int i = 0; i < floors.Count; i++)
        {
            if (floors[i].room.roomName == "Accounting Room" && floors[i].room.staffID[0] != 0 && floors[i].room.staffID[1] != 0)
            {
                if (floors[i].room.rank > accountingRoomRank)
                {
                    accountingRoomRank = floors[i].room.rank;
                }
            }
        }

        return accountingRoomRank;
    }

    void ResetStatsCanvas()
    {
        noAccountingRoomText.SetActive(false);
        // Puts the cubicle background back at a fixed local position on each refresh, before any
        // section is turned on.
        cubicleBG.GetComponent<RectTransform>().localPosition = new Vector2(0f, 140f);
        floorStats.SetActive(false);
        roomStats.SetActive(false);
        staffStats.SetActive(false);
        resourcesStats.SetActive(false);
        financesStats.SetActive(false);
    }

    void UpdateFloorStats()
    {
        List<Floor> floors = saveLoadData.playerData.floors;

        floorStats.SetActive(true);
        totalFloors.text = "Total floors: " + floors.Count;
        totalFame.text = "Hospital fame: " + saveLoadData.playerData.miniHospitalFame;
    }

    void UpdateRoomStats()
    {           
        roomStats.SetActive(true);
        medicalFacility.text = "Medical: " + GetRoomTypeCount(RoomType.MedicalFacility);
        consumerRoom.text = "Consumer: " + GetRoomTypeCount(RoomType.ConsumerRoom);
        utilityRoom.text = "Utility: " + GetRoomTypeCount(RoomType.UtilityRoom);
    }

    void UpdateStaffStats()
    {
        List<Staff> staff = staffSaveLoadData.staffData.staff;

        staffStats.SetActive(true);
        totalStaff.text = "Total staff: " + staff.Count;
        staffIdle.text = "Staff idle: " + GetStaffIdleOrWorkingCount(false);
        staffWorking.text = "Staff working: " + GetStaffIdleOrWorkingCount(true);
        totalDoctors.text = "Doctors: " + GetStaffTypeCount(JobTitle.Doctors);
        totalNurses.text = "Nurses: " + GetStaffTypeCount(JobTitle.Nurses);
        totalSurgeons.text = "Surgeons: " + GetStaffTypeCount(JobTitle.Surgeons);
    }

    void UpdateResourcesStats()
    {
        PlayerData playerData = saveLoadData.playerData;

        resourcesStats.SetActive(true);
        staffTickets.text = "Staff tickets: " + playerData.staffTicket;
        blueprintTickets.text = "Blueprint tickets: " + playerData.blueprintTicket;
        gems.text = "Gems: " + FormatNumber(playerData.gem);
        vipCards.text = "VIP cards: " + playerData.vipCard;
    }

    void UpdateFinancesStats()
    {
        PlayerData playerData = saveLoadData.playerData;

        financesStats.SetActive(true);
        // The shown average adds the per-room estimate from GetHospitalAverageIncome to the saved
        // miniHospitalIncome, then shortens the sum with FormatNumber.
        int avgIncome = GetHospitalAverageIncome() + saveLoadData.playerData.miniHospitalIncome; 
        averageIncome.text = "Avg. income: $" + FormatNumber(avgIncome) + "/p";
        cashBalance.text = "Cash balance: $" + FormatNumber(playerData.money);
    }

    /// <summary>
    /// Sums one estimated income per room: the midpoint of its min and max income, raised by half
    /// when both staff slots are filled, and nothing when both are empty.
    /// </summary>
    int GetHospitalAverageIncome()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        int totalIncome = 0;

        for (int i = 0; i < floors.Count; i++)
        {
            int[] staffIDArray= floors[i].room.staffID;
            // 2 staff
            if (staffIDArray[0] != 0 && staffIDArray[1] != 0)
            {
                // The midpoint uses integer division before the multiply, so min 10 and max 15
                // give 12, then 18. Mathf.RoundToInt rounds halves to the even number, so a
                // midpoint of 7 gives 10.5 and adds 10.
                float incomePerPatient = ((floors[i].room.roomStats.minIncome + floors[i].room.roomStats.maxIncome) / 2) * 1.5f;
                totalIncome += Mathf.RoundToInt(incomePerPatient);
            }
            // 1 staff
            else if (staffIDArray[0] != 0 || staffIDArray[1] != 0)
            {
                // With only one of the two slots filled, the plain integer midpoint is added; for
                // min 10 and max 15 that is 12.
                totalIncome += (floors[i].room.roomStats.minIncome + floors[i].room.roomStats.maxIncome) / 2;
            }
        }

        return totalIncome;
    }

    /// <summary>
    /// Staff whose floorNumber is 999 are counted as idle and any other value counts as working, so
    /// the idle and working results always add up to the total staff count.
    /// </summary>
    int GetStaffIdleOrWorkingCount(bool isWorking)
    {
        List<Staff> staff = staffSaveLoadData.staffData.staff;
        int staffIdleCount = 0;

        for (int i = 0; i < staff.Count; i++)
        {
            if (isWorking == false)
            {
                if (staff[i].floorNumber == 999)
                {
                    staffIdleCount++;
                }
            }
            else if (isWorking == true)
            {
                if (staff[i].floorNumber != 999)
                {
                    staffIdleCount++;
                }
            }
        }

        return staffIdleCount;
    }

    /// <summary>
    /// Counts staff with an exactly matching jobTitle. Staff whose title is none of the three
    /// passed from UpdateStaffStats appear only in the total.
    /// </summary>
    int GetStaffTypeCount(JobTitle jobTitle)
    {
        List<Staff> staff = staffSaveLoadData.staffData.staff;
        int count = 0;

        for (int i = 0; i < staff.Count; i++)
        {
            if (staff[i].jobTitle == jobTitle)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Counts rooms by roomType, reading the single room each floor holds.
    /// </summary>
    int GetRoomTypeCount(RoomType roomType)
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        int count = 0;

        for (int i = 0; i < floors.Count; i++)
        {
            if (floors[i].room.roomType == roomType)
            {
                count++;
            }
        }

        return count;
    }

    // Private methods
    string FormatNumber(int num)
    {
        // From 100,000 up, the value is divided by 1,000 with integer truncation and suffixed with
        // K, so 1,234,567 shows as 1,234K. Smaller and negative values show in full, with group
        // separators from the current culture.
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

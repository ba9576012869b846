using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Staff rules: hiring (generating) staff, star ratings and stat rarity, stamina spent at work, and
/// the floors a maintenance room's staff look after.
/// </summary>
public class StaffDataHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private StaffCollectionSaveLoadData staffCollectionSaveLoadData;
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private HireStaffAnimationController hireStaffAnimationController;

    [Header("Stars")]
    public Sprite oneStar;
    public Sprite twoStar;
    public Sprite threeStar;

    [Header("Rare stats")]
    [SerializeField] private int rareKnowledge = 20;
    [SerializeField] private int rareFame = 15;
    [SerializeField] private int rareMaxStamina = 150;
    [SerializeField] private Color rareStatColor = new Color(1f, 0.75f, 0f);
    [SerializeField] private Color commonStatColor = new Color(1f, 1f, 1f);

    #region Hiring
    /// <summary>
    /// Hires one random staff member; cost is taken in the named currency ("Money" or "Gem"). A
    /// higher roll gives better stats.
    /// </summary>
    public void GenerateStaff(int cost, string currency, int roll)
    {
        if (currency == "Money")
        {
            currencyManager.DeductMoney(cost);
        }
        else if (currency == "Gem")
        {
            currencyManager.DeductGem(cost);
        }
        HireStaff(new List<Staff> { CreateStaff(PickStaffSO(soCacheLoader.allSoCache), roll) });
    }

    /// <summary>
    /// Hires one staff member of the chosen job for staff tickets.
    /// </summary>
    public void GenerateSpecificStaff(SoCacheloader jobType, int cost, int roll)
    {
        currencyManager.DeductStaffTicket(cost);
        HireStaff(new List<Staff> { CreateStaff(PickStaffSO(GetJobCache(jobType)), roll) });
    }

    public void Generate9Staff(int cost)
    {
        currencyManager.DeductGem(cost);
        List<Staff> hired = new List<Staff>();
        for (int i = 0; i < 9; i++)
        {
            hired.Add(CreateStaff(PickStaffSO(soCacheLoader.allSoCache), Random.Range(0, 101)));
        }
        HireStaff(hired);
    }

    /// <summary>
    /// Adds one security guard to the roster at no cost.
    /// </summary>
    public void GenerateSecurityGuard()
    {
        List<StaffSO> guards = new List<StaffSO>();
        foreach (StaffSO staffSO in soCacheLoader.miscSoCache)
        {
            if (staffSO.jobTitle == JobTitle.Securities)
            {
                guards.Add(staffSO);
            }
        }
        HireStaff(new List<Staff> { CreateStaff(PickStaffSO(guards.ToArray()), Random.Range(0, 50)) });
    }

    private StaffSO[] GetJobCache(SoCacheloader jobType)
    {
        switch (jobType)
        {
            case SoCacheloader.Doctor:
                return soCacheLoader.doctorSOCache;

            case SoCacheloader.Surgeon:
                return soCacheLoader.surgeonSOCache;

            case SoCacheloader.Nurse:
                return soCacheLoader.nurseSOCache;

            case SoCacheloader.Misc:
                return soCacheLoader.miscSoCache;

            default:
                return soCacheLoader.allSoCache;
        }
    }

    private StaffSO PickStaffSO(StaffSO[] staffSOs)
    {
        return staffSOs[Random.Range(0, staffSOs.Length)];
    }

    /// <summary>
    /// The asset's stats plus a bonus that grows with the roll; a new staff member starts rested
    /// and unplaced, with the next free ID.
    /// </summary>
    private Staff CreateStaff(StaffSO staffSO, int roll)
    {
        StaffStats baseStats = staffSO.employeeStats;
        StaffStats mainStats = new StaffStats(
            baseStats.knowledge + Random.Range(0, roll / 4 + 1),
            baseStats.fame + Random.Range(0, roll / 5 + 1),
            baseStats.maxStamina + Random.Range(0, roll + 1));

        Staff staff = new Staff(staffSO.staffName, staffSO.jobType, staffSO.jobTitle, new StaffStats(mainStats.knowledge, mainStats.fame, mainStats.maxStamina));
        staff.staffMainStats = mainStats;
        staff.stamina = mainStats.maxStamina;
        staff.roomName = string.Empty;

        int highestID = 0;
        foreach (Staff other in staffSaveLoadData.staffData.staff)
        {
            if (other.staffID > highestID)
            {
                highestID = other.staffID;
            }
        }
        staff.staffID = highestID + 1;
        staffSaveLoadData.staffData.staff.Add(staff);
        return staff;
    }

    /// <summary>
    /// Saves the roster, unlocks each hire's collection entry and plays the reveal.
    /// </summary>
    private void HireStaff(List<Staff> hired)
    {
        staffSaveLoadData.SaveEmployeeData();
        foreach (Staff staff in hired)
        {
            foreach (StaffCollection staffCollection in staffCollectionSaveLoadData.staffCollectionData.staffCollections)
            {
                if (staffCollection.staffName == staff.staffName)
                {
                    staffCollection.isUnlocked = true;
                }
            }
        }
        staffCollectionSaveLoadData.SaveStaffCollectionData();
        hireStaffAnimationController.PlayHireAnimation(hired);
    }
    #endregion

    #region Stars and stats
    /// <summary>
    /// One star, plus one for each rare main stat, up to three.
    /// </summary>
    public int GetStaffStar(Staff staff)
    {
        int star = 1;
        if (GetStaffStatsRarity(staff.staffMainStats.knowledge, StaffStatsType.Knowledge))
        {
            star++;
        }
        if (GetStaffStatsRarity(staff.staffMainStats.fame, StaffStatsType.Fame))
        {
            star++;
        }
        if (GetStaffStatsRarity(staff.staffMainStats.maxStamina, StaffStatsType.MaxStamina))
        {
            star++;
        }
        return star > 3 ? 3 : star;
    }

    public bool GetStaffStatsRarity(int value, StaffStatsType statsType)
    {
        switch (statsType)
        {
            case StaffStatsType.Knowledge:
                return value >= rareKnowledge;

            case StaffStatsType.Fame:
                return value >= rareFame;

            case StaffStatsType.MaxStamina:
                return value >= rareMaxStamina;

            default:
                return false;
        }
    }

    /// <summary>
    /// Rare stats are drawn in the rare colour when isMainStats is set; other values in white.
    /// </summary>
    public Color ChangeStaffStatsTextColor(int value, StaffStatsType statsType, bool isMainStats)
    {
        return isMainStats && GetStaffStatsRarity(value, statsType) ? rareStatColor : commonStatColor;
    }
    #endregion

    #region Stamina
    /// <summary>
    /// Each staff member working on the floor spends one stamina, never going below 0.
    /// </summary>
    public void ProcessStaffStamina(int floorNumber)
    {
        Room room = saveLoadData.playerData.floors[floorNumber].room;
        foreach (Staff staff in staffSaveLoadData.staffData.staff)
        {
            if (staff.staffID != 0 && (staff.staffID == room.staffID[0] || staff.staffID == room.staffID[1]) && staff.stamina > 0)
            {
                staff.stamina--;
            }
        }
        staffSaveLoadData.SaveEmployeeData();
    }
    #endregion

    #region Maintenance
    /// <summary>
    /// A maintenance room's staff member looks after as many built rooms as the room's rank,
    /// nearest floors first, skipping utility rooms and rooms someone else looks after.
    /// </summary>
    public void ResetStaffFloorMaintainedData(int staffIndex, int roomRank)
    {
        Staff staff = staffSaveLoadData.staffData.staff[staffIndex];
        List<Floor> floors = saveLoadData.playerData.floors;

        foreach (Floor floor in floors)
        {
            if (floor.room.staffID_MaintenanceRoom == staff.staffID)
            {
                floor.room.staffID_MaintenanceRoom = 0;
            }
        }
        staff.floorMaintained.Clear();

        for (int distance = 1; distance < floors.Count && staff.floorMaintained.Count < roomRank; distance++)
        {
            MaintainFloor(staff, staff.floorNumber - distance, roomRank);
            MaintainFloor(staff, staff.floorNumber + distance, roomRank);
        }

        saveLoadData.SaveData();
        staffSaveLoadData.SaveEmployeeData();
    }

    private void MaintainFloor(Staff staff, int floorIndex, int roomRank)
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        if (floorIndex < 0 || floorIndex >= floors.Count || staff.floorMaintained.Count >= roomRank)
        {
            return;
        }
        Room room = floors[floorIndex].room;
        if (room.isOccupied && room.roomType != RoomType.UtilityRoom && room.staffID_MaintenanceRoom == 0)
        {
            room.staffID_MaintenanceRoom = staff.staffID;
            staff.floorMaintained.Add(floorIndex);
        }
    }

    /// <summary>
    /// After an upgrade each maintenance staff member in the hospital looks after as many rooms as
    /// their room's new rank.
    /// </summary>
    public void UpdateStaffFloorMaintainedDataForRoomUpgrade()
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffList.Count; i++)
        {
            string roomName = staffList[i].roomName;
            if (staffList[i].hospitalType == HospitalType.MiniHospital && (roomName == "Janitors Room" || roomName == "Accounting Room" || roomName == "Security Room" || roomName == "Laundry Room"))
            {
                ResetStaffFloorMaintainedData(i, saveLoadData.playerData.floors[staffList[i].floorNumber].room.rank);
            }
        }
    }
    #endregion
}

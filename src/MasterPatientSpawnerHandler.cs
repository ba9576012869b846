/*
 * Spawns patients at reception on a timer and works out how likely each one is to be a VIP. Start
 * takes the save stores from the FloorDataHandler on the same object. Update counts down only
 * while reception and some medical floor are both staffed; other code must call
 * CheckStaffAvailabilityAtPatientRoom again to refresh those two flags. Each spawn creates a
 * Patient, saves it to the patient list and a reception slot, hands it to the reception spawner
 * and drains reception staff stamina. The fame methods also give previews of the VIP chance.
 */
using System.Collections.Generic;
using UnityEngine;


public class MasterPatientSpawnerHandler : MonoBehaviour
{
    private SaveLoadData saveLoadData;
    private StaffSaveLoadData staffSaveLoadData;

    private PatientSaveLoadData patientSaveLoadData;
    private float timer;

    [SerializeField]
    private PatientSpawnerHandler patientSpawnerOnReception;
    [SerializeField]
    private MilestoneDataHandler milestoneDataHandler;
    [SerializeField]

    private SOCacheLoader soCacheLoader;
    [SerializeField]
    private CurrencyManager moneyManager;
    [SerializeField]
    private Variables variables;
    [SerializeField]

    private TopMenuControlHandler topMenuControlHandler;

    #region Staff
    public StaffDataHandler staffDataHandler;
    #endregion

    /// <summary>
    /// These two flags gate the spawn timer, and only CheckStaffAvailabilityAtPatientRoom sets
    /// them.
    /// </summary>
    private bool isStaffAvailableAtPatientRoom;
    private bool isStaffAvailable_floor_0;

    private void Start()
    {
        saveLoadData = GetComponent<FloorDataHandler>().saveLoadData;
        staffSaveLoadData = GetComponent<FloorDataHandler>().staffSaveLoadData;
        patientSaveLoadData = GetComponent<FloorDataHandler>().patientSaveLoadData;

        // The first patient waits the full maximum delay, and later ones wait a random time
        // between the minimum and the maximum.
        timer = variables.patientEnterHospitalTimeMax;

        CheckStaffAvailabilityAtPatientRoom();
    }

    void Update()
    {
        if (isStaffAvailable_floor_0 && isStaffAvailableAtPatientRoom)
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                GeneratePatient();
                timer = Random.Range(variables.patientEnterHospitalTimeMin, variables.patientEnterHospitalTimeMax);
            }
        }
    }

    public void CheckStaffAvailabilityAtPatientRoom()
    {
        int[] receptionStaffIDs = saveLoadData.playerData.floors[0].room.staffID;
        // A staff slot counts as filled when its ID is nonzero, and either of the two reception
        // slots is enough.
        if (receptionStaffIDs[0] != 0 || receptionStaffIDs[1] != 0)
        {
            isStaffAvailable_floor_0 = true;
        }
        else
        {
            isStaffAvailable_floor_0 = false;
        }

        List<Floor> floors = GetComponent<FloorDataHandler>().saveLoadData.playerData.floors;

        // Floor 0 is reception, so the scan starts at 1 and stops at the first staffed medical
        // facility. An unstaffed facility sets the flag false, but a later staffed one still sets
        // it true. With no medical facility at all, the flag keeps its earlier value.
        for (int i = 1; i < floors.Count; i++)
        {
            if (floors[i].room.roomType == RoomType.MedicalFacility)
            {
                if (floors[i].room.staffID[0] != 0 || floors[i].room.staffID[1] != 0)
                {
                    isStaffAvailableAtPatientRoom = true;

                    return;
                }
                else
                {
                    isStaffAvailableAtPatientRoom = false;
                }
            }
        }
    }

    void GeneratePatient()
    {
        int[] receptionPatientIDs = saveLoadData.playerData.floors[0].room.patientID;
        bool isOccupied = saveLoadData.playerData.floors[0].room.isOccupied;

        // Only the first empty reception slot (ID 0) is filled, and only while the room is
        // occupied. When all slots are full, no patient is made but the timer still resets.
        for (int i = 0; i < receptionPatientIDs.Length; i++)
        {
            if (receptionPatientIDs[i] == 0 && isOccupied)
            {
                GenerateRandomPatientFromCaches(i);
                patientSaveLoadData.SavePatientData();
                return;
            }
        }
    }

    void GenerateRandomPatientFromCaches(int patientIndex)
    {
        PatientSO[] patientSO = soCacheLoader.patientSOCache;
        int randomIndex = Random.Range(0, patientSO.Length);

        Patient newPatient = new Patient(patientSO[randomIndex].patientName);

        GenerateAndSetPatientID(newPatient);
        patientSaveLoadData.patientData.patients.Add(newPatient);

        newPatient.floorNumber = 0;
        AssignFloorToGo(newPatient);

        DetermineIsPatientVIP(newPatient);

        AddPatientToPlayerSaveLoadData(patientIndex, newPatient.patientID);

        patientSpawnerOnReception.InstantiatePatientOnFloor(newPatient.patientID, newPatient.patientName, newPatient.goingToFloorNumber,
           newPatient.isVIP, false);

        staffDataHandler.ProcessStaffStamina(0);
    }

    void AddPatientToPlayerSaveLoadData(int index, int patientID)
    {
        saveLoadData.playerData.floors[0].room.patientID[index] = patientID;
        saveLoadData.SaveData();
    }

    void GenerateAndSetPatientID(Patient newPatient)
    {
        // IDs run from 1 to 9999, because the integer maximum is exclusive, so 0 stays free to
        // mean an empty slot. On a clash with an existing ID the method draws again by recursion.
        int randomID = Random.Range(1, 10000);
        List<Patient> patients = patientSaveLoadData.patientData.patients;

        for (int i = 0; i < patients.Count; i++)
        {
            if (patients[i].patientID == randomID)
            {
                GenerateAndSetPatientID(newPatient);
                return;
            }
        }
        newPatient.patientID = randomID;
    }

    void AssignFloorToGo(Patient newPatient)
    {
        List<Floor> floors = saveLoadData.playerData.floors;

        // Any floor can be drawn, reception included, but it is accepted only if it is an
        // occupied, staffed medical facility not named Reception. Otherwise the method draws
        // again, so at least one such floor must exist.
        int randomIndex = Random.Range(0, floors.Count);

        if (floors[randomIndex].room.roomName != "Reception" &&
            floors[randomIndex].room.isOccupied &&
            floors[randomIndex].room.roomType == RoomType.MedicalFacility)
        {
            if (floors[randomIndex].room.staffID[0] != 0 || floors[randomIndex].room.staffID[1] != 0)
            {
                newPatient.goingToFloorName = floors[randomIndex].room.roomName;
                newPatient.goingToFloorNumber = randomIndex;
                return;
            }
        }
        AssignFloorToGo(newPatient);
    }

    void DetermineIsPatientVIP(Patient newPatient)
    {
        // Passing false lets the fame search drain stamina from meeting-room staff below the
        // target floor.
        float roomFame = SearchRoomFame(newPatient.goingToFloorNumber, false);
        roomFame /= 100;

        // The integer overload of Random.Range gives 0 to 99, so a chance of 0 never and a chance
        // of 100 or more always makes a VIP.
        float randomNumber = Random.Range(0, 100);

        // Fame is scaled to percentage points. With chanceToSpawnVIP 5 and 1,200 fame the chance
        // is 5 + 12 = 17, so 17 of the 100 possible draws make a VIP.
        float vipPossibility = variables.chanceToSpawnVIP + roomFame;

        int marketingBooster = saveLoadData.playerData.marketingBoosterCounter;

        // Each spawn uses up one booster charge and adds 30 points. Fame was read before the
        // decrement, so its 3,000 booster fame (30 points) also applies, giving 60 extra points.
        if (marketingBooster > 0)
        {
            marketingBooster -= 1;
            saveLoadData.playerData.marketingBoosterCounter = marketingBooster;
            saveLoadData.SaveData();
            vipPossibility += 30;
            topMenuControlHandler.UpdateMarketingBoosterCanvasCounter();
        }

        if (randomNumber < vipPossibility)
        {
            newPatient.isVIP = true;
        }
    }

    float SearchRoomFame(int goingToFloorNumber, bool justSearching)
    {
        float totalFame = 0;

        PlayerData playerData = saveLoadData.playerData;
        List<Floor> floors = playerData.floors;

        // The total adds up reception staff, target-floor staff, the room's own fame, meeting-room
        // staff directly above or below, hospital fame, the room's maintenance staff and the
        // booster.
        totalFame += SearchStaffFameOn(0);
        totalFame += SearchStaffFameOn(goingToFloorNumber);
        totalFame += floors[goingToFloorNumber].room.roomStats.fame;

        int floorAbove = goingToFloorNumber + 1;

        // Both neighbours are indexed directly, so the target floor needs one floor listed above
        // it and one below it.
        if (floors[floorAbove].room.roomName == "Meeting Room")
        {
            totalFame += SearchStaffFameOn(floorAbove);
        }

        int floorBelow = goingToFloorNumber - 1;

        if (floors[floorBelow].room.roomName == "Meeting Room")
        {
            totalFame += SearchStaffFameOn(floorBelow);
            if (!justSearching)
            {
                // Only the meeting room below loses stamina; the one above counts at no cost.
                staffDataHandler.ProcessStaffStamina(floorBelow);
            }
        }

        totalFame += playerData.miniHospitalFame;

        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffs.Count; i++)
        {
            // Only the first staff member whose ID matches the room's maintenance slot is counted.
            if (staffs[i].staffID == floors[goingToFloorNumber].room.staffID_MaintenanceRoom)
            {
                totalFame += staffs[i].staffStats.fame;
                break;
            }
        }

        if (playerData.marketingBoosterCounter > 0)
        {
            totalFame += 3000;
        }

        return totalFame;
    }

    float SearchStaffFameOn(int floorNumber)
    {
        float totalFame = 0;

        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffs.Count; i++)
        {
            // A ward's staff share its floor numbers, so only hospital staff count.
            if (staffs[i].floorNumber == floorNumber && staffs[i].hospitalType == HospitalType.MiniHospital)
            {
                totalFame += staffs[i].staffStats.fame;
            }
        }

        return totalFame;
    }

    /// <summary>
    /// Only the meeting-room neighbours, the room's maintenance staff and the booster count here.
    /// Floor 0 skips the neighbours, and room, reception and hospital fame are left out.
    /// </summary>
    public float CalculateEnhancementRoomFame(int floorNumber)
    {
        float totalFame = 0;

        PlayerData playerData = saveLoadData.playerData;
        List<Floor> floors = playerData.floors;

        if (floorNumber != 0)
        {
            int floorAbove = floorNumber + 1;

            if (floors[floorAbove].room.roomName == "Meeting Room")
            {
                totalFame += SearchStaffFameOn(floorAbove);
            }

            int floorBelow = floorNumber - 1;

            if (floors[floorBelow].room.roomName == "Meeting Room")
            {
                totalFame += SearchStaffFameOn(floorBelow);
            }
        }

        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffs.Count; i++)
        {
            if (staffs[i].staffID == floors[floorNumber].room.staffID_MaintenanceRoom)
            {
                totalFame += staffs[i].staffStats.fame;
                break;
            }
        }

        if (playerData.marketingBoosterCounter > 0)
        {
            totalFame += 3000;
        }

        return totalFame;
    }

    /// <summary>
    /// This is a preview: no stamina is drained, no booster charge is used, and reception returns
    /// 0. The flat 30 that DetermineIsPatientVIP adds per booster charge is not included.
    /// </summary>
    public float CalculateTotalVIPSpawnPercentage(int floorNumber)
    {
        if (floorNumber != 0)
        {
            float roomFame = SearchRoomFame(floorNumber, true);
            roomFame /= 100;

            return variables.chanceToSpawnVIP + roomFame;
        }
        return 0;

    }
}

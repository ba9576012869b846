/*
 * Spawns, removes and unassigns staff for the one floor or ward this object sits under. Start
 * checks the grandparent for a FloorDataHandler (mini hospital) or else a WardDataHandler
 * (patients ward), reads the saved slot array of staff IDs for the floor whose index is the
 * parent's name, and spawns one prefab per non-zero ID. Each spawned object is named with its
 * staff ID, which RemoveEmployeeOnFloor later uses to find and destroy it.
 * ProcessPlayerDataAndStaffData unassigns a staff member in the roster, clears their slot in floor
 * or ward data, saves both, then refreshes lighting and patient spawning.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaffSpawnerHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject employeePrefab;
    [SerializeField]
    private GameObject hoomanSpawnPoint;
    [SerializeField]
    private GameObject staffHolder;

    private StaffSaveLoadData staffSaveLoadData;

    private void Start()
    {
        // Cached roster source for the ward spawn path and all lookups below; it is an active
        // StaffSaveLoadData found in the scene.
        staffSaveLoadData = FindObjectOfType<StaffSaveLoadData>();

        // A grandparent with a FloorDataHandler wins; the ward path is tried only without one, and
        // with neither nothing spawns.
        if (transform.parent.parent.GetComponent<FloorDataHandler>() != null)
        {
            InstantiateStaffUponStartingGame();
        }
        else if (transform.parent.parent.GetComponent<WardDataHandler>() != null)
        {
            InstantiateStaffForPatientsWardUponStartingGame();
        }
    }

    private void InstantiateStaffUponStartingGame()
    {
        List<Floor> floorList = transform.parent.parent.GetComponent<FloorDataHandler>().saveLoadData.playerData.floors;
        // The parent object's name must be a plain integer, for example "2" selects floors[2]; any
        // other name makes int.Parse throw.
        int floorNumber = int.Parse(transform.parent.name);

        for (int i = 0; i < floorList[floorNumber].room.staffID.Length; i++)
        {
            // Zero marks an empty slot, so slots {0, 14, 0, 7} spawn staff 14 and 7 only.
            if (floorList[floorNumber].room.staffID[i] != 0)
            {
                int staffID = floorList[floorNumber].room.staffID[i];
                InstantiateStaffOnFloor(staffID);
            }
        }
    }

    private void InstantiateStaffForPatientsWardUponStartingGame()
    {
        List<Ward> wardDataList = transform.parent.parent.GetComponent<WardDataHandler>().wardSaveLoadData.wardData.wards;
        int floorNumber = int.Parse(transform.parent.name);

        for (int i = 0; i < wardDataList[floorNumber].staffID.Length; i++)
        {
            if (wardDataList[floorNumber].staffID[i] != 0)
            {
                int staffID = wardDataList[floorNumber].staffID[i];
                InstantiateStaffOnPatientWardFloor(staffID);
            }
        }
    }

    public void InstantiateStaffOnFloor(int staffID)
    {
        // This path reads the roster through the FloorDataHandler found from the grandparent
        // upward, not the cached field; StaffJobType still uses the cached one.
        List<Staff> staffList = transform.parent.parent.GetComponentInParent<FloorDataHandler>().staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].staffID == staffID)
            {
                // Float Random.Range includes both ends, so with the spawn point at x = 1 the
                // staff lands between x = 0.36 and 3.36 at the spawn point's height.
                float randomXPosition = Random.Range(-0.64f, 2.36f);

                Vector2 newSpawnPosition = new Vector2(hoomanSpawnPoint.transform.position.x + randomXPosition, hoomanSpawnPoint.transform.position.y);
                GameObject newStaff = Instantiate(employeePrefab, newSpawnPosition, Quaternion.identity);
                newStaff.GetComponent<StaffDataHolder>().staffHospitalType = HospitalType.MiniHospital;
                newStaff.GetComponent<StaffDataHolder>().LoadScriptableObjectIntoStaff(newStaff, staffList[i].staffName, StaffJobType(staffID));
                newStaff.transform.parent = staffHolder.transform;
                // The ID as name is the key RemoveEmployeeOnFloor searches for with Find.
                newStaff.name = staffList[i].staffID.ToString();

                // Resets every child's sorting order to its sibling index, so the most recently
                // added staff draws on top; every child of staffHolder needs a SpriteRenderer or
                // this throws.
                for(int j = 0; j < staffHolder.transform.childCount; j++)
                {
                    staffHolder.transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder = j;
                }
            }
        }
    }

    /// <summary>
    /// Same spawn as the floor version, but tags the staff as patients ward and reads the roster
    /// from the cached StaffSaveLoadData.
    /// </summary>
    public void InstantiateStaffOnPatientWardFloor(int staffID)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for(int i = 0; i < staffList.Count; i++)
        {
            if(staffList[i].staffID == staffID)
            {
                float randomXPosition = Random.Range(-0.64f, 2.36f);

                Vector2 newSpawnPosition = new Vector2(hoomanSpawnPoint.transform.position.x + randomXPosition, hoomanSpawnPoint.transform.position.y);
                GameObject newStaff = Instantiate(employeePrefab, newSpawnPosition, Quaternion.identity);
                newStaff.GetComponent<StaffDataHolder>().staffHospitalType = HospitalType.PatientsWard;
                newStaff.GetComponent<StaffDataHolder>().LoadScriptableObjectIntoStaff(newStaff, staffList[i].staffName, StaffJobType(staffID));
                newStaff.transform.parent = staffHolder.transform;
                newStaff.name = staffList[i].staffID.ToString();

                for (int j = 0; j < staffHolder.transform.childCount; j++)
                {
                    staffHolder.transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder = j;
                }
            }
        }
    }

    /// <summary>
    /// Returns the job type of the first roster entry with this ID, or SoCacheloader.None if there
    /// is none.
    /// </summary>
    private SoCacheloader StaffJobType(int newEmployeeID)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for(int i = 0; i < staffList.Count; i++)
        {
            if(staffList[i].staffID == newEmployeeID)
            {
                return staffList[i].jobType;
            }
        }

        return SoCacheloader.None;
    }

    /// <summary>
    /// Destroys the spawned object for a staff ID using the floor number and hospital type stored
    /// in the roster. An unknown ID yields floor 0 and HospitalType.None, so neither branch runs;
    /// 999, the value written when a staff member is unassigned, skips removal too.
    /// </summary>
    public void RemoveEmployeeOnFloor(int employeeID)
    {
        int employeeFloorNumber = SearchFloorNumberEmployeeActiveIn(employeeID);
        HospitalType staffHospitalType = CheckStaffHospitalType(employeeID);

        if (employeeFloorNumber != 999)
        {
            if (staffHospitalType == HospitalType.MiniHospital)
            {
                // The roster floor number indexes this handler's rooms list; the staff object is
                // looked up by name under the room's first child.
                GameObject currentRoom = transform.parent.parent.GetComponent<FloorDataHandler>().rooms[employeeFloorNumber];
                try
                {
                    // If the room has no child or no object with that name, the resulting
                    // exception is swallowed and nothing is destroyed.
                    Destroy(currentRoom.transform.GetChild(0).Find(employeeID.ToString()).gameObject);
                }
                catch
                {

                }
            }
            else if (staffHospitalType == HospitalType.PatientsWard)
            {
                GameObject currentRoom = transform.parent.parent.GetComponent<WardDataHandler>().rooms[employeeFloorNumber];
                try
                {
                    Destroy(currentRoom.transform.GetChild(0).Find(employeeID.ToString()).gameObject);
                }
                catch
                {

                }
            }
        }
    }

    private HospitalType CheckStaffHospitalType(int employeeID)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for (int j = 0; j < staffList.Count; j++)
        {
            if (employeeID == staffList[j].staffID)
            {
                return staffList[j].hospitalType;
            }
        }

        return HospitalType.None;
    }

    /// <summary>
    /// Unassigns one staff member: staffID picks the roster entry, while newStaffIndex and
    /// floorNumber locate the slot to clear. isFloorSelected decides whether the static
    /// FloorDataHandler.currentHospitalTypeSelected or the staff member's former hospital type
    /// chooses floor or ward data.
    /// </summary>
    public void ProcessPlayerDataAndStaffData(int staffID, int newStaffIndex, int floorNumber, bool isFloorSelected)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;
        HospitalType staffHospitalType = HospitalType.None;

        for (int j = 0; j < staffList.Count; j++)
        {
            if (staffList[j].staffID == staffID)
            {
                // Captured before the reset below sets it to None, because the not-selected
                // branches depend on the old value.
                staffHospitalType = staffList[j].hospitalType;

                staffList[j].roomName = string.Empty;
                // 999 is the unassigned floor marker that RemoveEmployeeOnFloor checks for.
                staffList[j].floorNumber = 999;
                staffList[j].hospitalType = HospitalType.None;
                staffList[j].floorMaintained.Clear();

                break;
            }
        }

        // Saved even when no entry matched; then the type stays None, so with isFloorSelected
        // false no slot is cleared and no lighting is refreshed.
        staffSaveLoadData.SaveEmployeeData();

        if (isFloorSelected)
        {
            if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
            {
                ProcessFloorPlayerData(newStaffIndex, floorNumber);
            }
            else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
            {
                ProcessWardData(newStaffIndex, floorNumber);
            }
        }
        else if (!isFloorSelected)
        {
            if (staffHospitalType == HospitalType.MiniHospital)
            {
                ProcessFloorPlayerData(newStaffIndex, floorNumber);
            }
            else if (staffHospitalType == HospitalType.PatientsWard)
            {
                ProcessWardData(newStaffIndex, floorNumber);
            }
        }

        ProcessCurrentFloorLightingAndPatientSpawner(floorNumber, isFloorSelected, staffHospitalType);
    }

    private void ProcessWardData(int newStaffIndex, int floorNumber)
    {
        WardSaveLoadData wardSaveLoadData = transform.parent.parent.GetComponentInParent<WardDataHandler>().wardSaveLoadData;

        // Writing 0 empties the slot, matching the zero check used when spawning.
        wardSaveLoadData.wardData.wards[floorNumber].staffID[newStaffIndex] = 0;

        wardSaveLoadData.SaveWardData();

        transform.parent.parent.GetComponent<WardDataHandler>().ProcessAmbientSound();
    }

    private void ProcessFloorPlayerData(int newStaffIndex, int floorNumber)
    {
        SaveLoadData saveLoadData = transform.parent.parent.GetComponentInParent<FloorDataHandler>().saveLoadData;

        saveLoadData.playerData.floors[floorNumber].room.staffID[newStaffIndex] = 0;

        saveLoadData.SaveData();

        transform.parent.parent.GetComponentInParent<FloorDataHandler>().ProcessAmbientSound();
    }

    /// <summary>
    /// Mini-hospital changes refresh room lighting and the patient spawner's staff check; ward
    /// changes refresh lighting only, with the type chosen as in ProcessPlayerDataAndStaffData.
    /// </summary>
    private void ProcessCurrentFloorLightingAndPatientSpawner(int newFloorNumber, bool isFloorSelected, HospitalType newHospitalType)
    {
        if (isFloorSelected)
        {
            if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
            {
                transform.parent.parent.GetComponentInParent<FloorDataHandler>().CheckRoomOccupancyForLightingSwitches(newFloorNumber);
                transform.parent.parent.GetComponentInParent<MasterPatientSpawnerHandler>().CheckStaffAvailabilityAtPatientRoom();
            }
            else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
            {
                transform.parent.parent.GetComponent<WardDataHandler>().CheckRoomOccupancyForLightingSwitches(newFloorNumber);
            }
        }
        else if (!isFloorSelected)
        {
            if (newHospitalType == HospitalType.MiniHospital)
            {
                transform.parent.parent.GetComponentInParent<FloorDataHandler>().CheckRoomOccupancyForLightingSwitches(newFloorNumber);
                transform.parent.parent.GetComponentInParent<MasterPatientSpawnerHandler>().CheckStaffAvailabilityAtPatientRoom();
            }
            else if (newHospitalType == HospitalType.PatientsWard)
            {
                transform.parent.parent.GetComponent<WardDataHandler>().CheckRoomOccupancyForLightingSwitches(newFloorNumber);
            }
        }
    }

    /// <summary>
    /// Returns the stored floor number of the first matching entry, or 0 when the ID is not in the
    /// roster.
    /// </summary>
    private int SearchFloorNumberEmployeeActiveIn(int employeeID)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for (int j = 0; j < staffList.Count; j++)
        {
            if (employeeID == staffList[j].staffID)
            {
                return staffList[j].floorNumber;
            }
        }

        return 0;
    }
}

/*
 * Moves waiting patients from reception (floor 0) to a floor whose room matches where they are
 * going. Each frame, Update checks the first three entries of patientData.patients one by one. An
 * entry runs down its own timer only when its floor has space and no patient under TBD is still
 * named "TBD", and it is handed off when the timer reaches zero. CheckFloorAvailability stores the
 * chosen floor in floorNumberAvailable, which MovePatientToFloorNumberAssigned reads right after,
 * so the check must run in the same frame before the move. The handoff renames and reparents the
 * patient object, removes the patient from the list and saves both patient and player data.
 */
using UnityEngine;

public class AssignPatientFloorHandler : MonoBehaviour
{
    /// <summary>
    /// Holds patients in transit: children named "TBD" are still walking out, and children named by
    /// a floor number count toward that floor's room.
    /// </summary>
    [SerializeField] private GameObject TBD;
    private Variables variables;
    private SaveLoadData saveLoadData;
    private PatientData patientData;

    /// <summary>
    /// Per-slot countdowns; after each assignment the slot's timer is rerolled between
    /// assignPatientTimeMin and assignPatientTimeMax.
    /// </summary>
    private float patient0Timer;
    private float patient1Timer;
    private float patient2Timer;

    /// <summary>
    /// Written by MakeSureRoomIsNotFullWithPatients and read by MovePatientToFloorNumberAssigned
    /// within the same frame.
    /// </summary>
    private int floorNumberAvailable;
    private int patientIndex;

    void Start()
    {
        saveLoadData = GetComponent<FloorDataHandler>().saveLoadData;
        patientData = GetComponent<FloorDataHandler>().patientSaveLoadData.patientData;
        variables = GetComponent<FloorDataHandler>().variables;
        // Patient 0 first waits the minimum time and patient 1 the maximum, so their first
        // assignments are spread apart.
        patient0Timer = variables.assignPatientTimeMin;
        patient1Timer = variables.assignPatientTimeMax;
    }

    // Update is called once per frame
    void Update()
    {
        // While any child is still named "TBD", no slot's timer runs, so patients are handed off
        // one at a time.
        bool patient0ExistInPatientData = CheckForPatientInPatientData(0);
        if (patient0ExistInPatientData)
        {
            bool floorIsAvailable = CheckFloorAvailability(0);
            bool TBDIsOnScreen = CheckForTBDGO();

            if (floorIsAvailable && !TBDIsOnScreen)
            {
                patient0Timer -= Time.deltaTime;
                if (patient0Timer <= 0f)
                {
                    AssignPatient(0);
                    patient0Timer = Random.Range(variables.assignPatientTimeMin, variables.assignPatientTimeMax);
                }
            }
        }

        bool patient1ExistInPatientData = CheckForPatientInPatientData(1);
        if (patient1ExistInPatientData)
        {
            bool floorIsAvailable = CheckFloorAvailability(1);
            bool TBDIsOnScreen = CheckForTBDGO();

            if (floorIsAvailable && !TBDIsOnScreen)
            {
                patient1Timer -= Time.deltaTime;
                if (patient1Timer <= 0f)
                {
                    AssignPatient(1);
                    patient1Timer = Random.Range(variables.assignPatientTimeMin, variables.assignPatientTimeMax);
                }
            }
        }

        bool patient2ExistInPatientData = CheckForPatientInPatientData(2);
        if (patient2ExistInPatientData)
        {
            bool floorIsAvailable = CheckFloorAvailability(2);
            bool TBDIsOnScreen = CheckForTBDGO();

            if (floorIsAvailable && !TBDIsOnScreen)
            {
                patient2Timer -= Time.deltaTime;
                if (patient2Timer <= 0f)
                {
                    AssignPatient(2);
                    patient2Timer = Random.Range(variables.assignPatientTimeMin, variables.assignPatientTimeMax);
                }
            }
        }
    }

    private bool CheckForTBDGO()
    {
        for (int i = 0; i < TBD.transform.childCount; i++)
        {
            if (TBD.transform.GetChild(i).name == "TBD")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An index past the end of the list throws, and the catch turns that into false, as does a
    /// null entry.
    /// </summary>
    private bool CheckForPatientInPatientData(int index)
    {
        try
        {
            if (patientData.patients[index] != null)
            {
                return true;
            }
        }
        catch
        {
            return false;
        }
        return false;
    }

    private bool CheckFloorAvailability(int patientIndex)
    {
        int goingForFloorNumber = patientData.patients[patientIndex].goingToFloorNumber;
        string goingForRoomName = patientData.patients[patientIndex].goingToFloorName;

        // A destination floor of 999 never counts as available.
        if (goingForFloorNumber == 999)
        {
            return false;
        }

        // The floor's room must be occupied and carry the patient's target room name before its
        // capacity is counted.
        if (saveLoadData.playerData.floors[goingForFloorNumber].room.isOccupied)
        {
            if (saveLoadData.playerData.floors[goingForFloorNumber].room.roomName == goingForRoomName)
                return MakeSureRoomIsNotFullWithPatients(goingForFloorNumber, saveLoadData.playerData.floors);
        }

        return false;

    }

    private bool MakeSureRoomIsNotFullWithPatients(int floorNumber, System.Collections.Generic.List<Floor> floors)
    {

        int patientInRoom = 0;
        // Counts TBD children named after the floor, a name PatientMovementController gives once
        // the patient reaches the spawn point; with maxNumberOfPatientInFloor 3 and three children
        // named "2", floor 2 is full.
        for (int i = 0; i < TBD.transform.childCount; i++)
        {
            if (TBD.transform.GetChild(i).name == floorNumber.ToString())
            {
                patientInRoom++;
            }
        }

        if (patientInRoom < variables.maxNumberOfPatientInFloor)
        {
            floorNumberAvailable = floorNumber;
            return true;
        }

        return false;
    }



    /// <summary>
    /// Any exception from the move is caught and reported with print, so Update keeps running.
    /// </summary>
    private void AssignPatient(int patientIndex)
    {
        try
        {
            MovePatientToFloorNumberAssigned(patientIndex);
        }
        catch
        {
            print("No patient available");
        }
        
    }

    private void MovePatientToFloorNumberAssigned(int index)
    {

        var receptionPatientIDs = saveLoadData.playerData.floors[0].room.patientID;
        // Searches reception's patientID slots for the patient's ID; if none match, nothing
        // changes.
        for(int j = 0; j < receptionPatientIDs.Length; j++)
        {
            Patient patient = patientData.patients[index];
            if (receptionPatientIDs[j] == patient.patientID)
            {
                // The scene object is found by name under the fourth child of the first room, so
                // patient objects must be named after their IDs.
                Transform patientTransform = GetComponent<FloorDataHandler>().rooms[0].transform.GetChild(3).Find(receptionPatientIDs[j].ToString());
                PatientMovementController patientController = patientTransform.GetComponent<PatientMovementController>();
                // The name "TBD" pauses every slot's timer in Update until the patient reaches the
                // spawn point and is renamed to its floor number.
                patientTransform.name = "TBD";
                patientController.patientMovingToExit = true;
                patientController.floorToMove = floorNumberAvailable;
                patientTransform.transform.SetParent(TBD.transform);
                // Sorting order follows the new sibling index, so later arrivals draw over earlier
                // ones.
                patientTransform.GetComponent<SpriteRenderer>().sortingOrder = patientTransform.GetSiblingIndex();
                patientController.toExitHospitalCounter = variables.toExitHospitalCounter;
                patientController.roomName = saveLoadData.playerData.floors[floorNumberAvailable].room.roomName;
                // RemoveAt shifts later patients down one index, so a later slot checked in the
                // same Update sees the next patient.
                patientData.patients.RemoveAt(index);
                GetComponent<FloorDataHandler>().patientSaveLoadData.SavePatientData();
                // Zero marks this reception slot as empty before the player data is saved.
                receptionPatientIDs[j] = 0;
                saveLoadData.SaveData();
                break;
            }
        }

        
        



    }
}

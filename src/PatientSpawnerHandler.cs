/*
 * Spawns patient objects on one floor. At start it reads the floor index from its parent's name
 * and recreates each patient whose ID is saved in that floor's room, with the saved target floor
 * and VIP flag. The master spawner also calls InstantiatePatientOnFloor for new arrivals. It
 * builds the object, fills its PatientDataHolder, adds a VIP tag, restacks sorting orders and, for
 * new arrivals, pays money and shows bonuses.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatientSpawnerHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject patientPrefab;
    [SerializeField]
    private GameObject hoomanSpawnPoint;
    [SerializeField]
    private GameObject patientHolder;

    [SerializeField]
    private PatientSaveLoadData patientSaveLoadData;
    [SerializeField]
    private SaveLoadData saveLoadData;
    [SerializeField]
    private CurrencyManager moneyManager;

    [SerializeField]
    private GameObject vipTag;

    /// <summary>
    /// This is the next sorting order given out, and it cycles from 4 to 9 across calls.
    /// </summary>
    private int patientLayerCounter = 4;

    private void Start()
    {
        InstantiatePatientUponStartingGame();
    }

    void InstantiatePatientUponStartingGame()
    {
        List<Floor> floors = transform.parent.parent.GetComponentInParent<FloorDataHandler>().saveLoadData.playerData.floors;

        // The parent's name must parse as an integer, or int.Parse throws.
        int floorIndex = int.Parse(transform.parent.name);

        for (int i = 0; i < floors[floorIndex].room.patientID.Length; i++)
        {
            if (floors[floorIndex].room.patientID[i] != 0)
            {
                int patientID = floors[floorIndex].room.patientID[i];
                string patientName = GetPatientName(patientID);

                // Each saved patient with a matching ID is spawned, so a duplicated ID would spawn
                // twice.
                for (int j = 0; j < patientSaveLoadData.patientData.patients.Count; j++)
                {
                    Patient newPatient = patientSaveLoadData.patientData.patients[j];

                    if (newPatient.patientID == patientID)
                    {
                        InstantiatePatientOnFloor(patientID, patientName, newPatient.goingToFloorNumber,
                            newPatient.isVIP, true);
                    }
                }
            }
        }
    }

    string GetPatientName(int patientID)
    {
        List<Patient> patientListFromJson = transform.parent.parent.GetComponent<FloorDataHandler>().patientSaveLoadData.patientData.patients;
        for (int i = 0; i < patientListFromJson.Count; i++)
        {
            if (patientID == patientListFromJson[i].patientID)
            {
                return patientListFromJson[i].patientName;
            }
        }

        // This is returned when no saved patient has the ID, and it then becomes the asset name to
        // load.
        return "NoName";
    }

    public void InstantiatePatientOnFloor(int newPatientID, string patientName, int newGoingToFloorNumber,
        bool newIsVIP, bool isInitial)
    {
        Vector2 spawnPoint = hoomanSpawnPoint.transform.position;
        if (isInitial)
        {
            // Restored patients are spread between 0.64 left and 2.36 right of the spawn point,
            // while new arrivals start exactly on it.
            float randomXOffSet = Random.Range(-.64f, 2.36f);
            spawnPoint = new Vector2(hoomanSpawnPoint.transform.position.x + randomXOffSet, hoomanSpawnPoint.transform.position.y);
        }
        else if (!isInitial)
        {
            spawnPoint = hoomanSpawnPoint.transform.position;
        }

        GameObject newPatient = Instantiate(patientPrefab, spawnPoint, Quaternion.identity);

        newPatient.GetComponent<PatientDataHolder>().LoadScriptableObjectIntoPatient(newPatient, patientName);
        newPatient.GetComponent<PatientDataHolder>().goingToFloorNumber = newGoingToFloorNumber;
        newPatient.GetComponent<PatientDataHolder>().patientID = newPatientID;
        newPatient.GetComponent<PatientDataHolder>().isVIP = newIsVIP;

        if (newIsVIP)
        {
            Vector2 tagVIPPosition = new Vector2(newPatient.transform.position.x, newPatient.transform.position.y + 0.5f);
            GameObject newTagVIP = Instantiate(vipTag, tagVIPPosition, Quaternion.identity);
            newTagVIP.GetComponent<SpriteRenderer>().sortingOrder = newPatient.GetComponent<SpriteRenderer>().sortingOrder + 10;
            newTagVIP.name = "VIPTag";

            newTagVIP.transform.parent = newPatient.transform;
        }

        newPatient.transform.parent = patientHolder.transform;
        newPatient.name = newPatientID.ToString();

        try
        {
            // The floor's fourth child is taken as the patient area. Orders continue from the last
            // call and wrap, so 4, 5, 6, 7, 8, 9 is followed by 4 again. Any exception here, such
            // as a missing child or SpriteRenderer, is caught and ignored.
            Transform patientHolderArea = transform.parent.GetChild(3).transform;

            for (int i = 0; i < patientHolderArea.childCount; i++)
            {
                patientHolderArea.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sortingOrder = patientLayerCounter;
                patientLayerCounter += 1;
                if (patientLayerCounter == 10)
                {
                    patientLayerCounter = 4;
                }
            }
        }
        catch
        {

        }

        if (!isInitial)
        {
            PatientDataHolder patientDataHolder = newPatient.GetComponent<PatientDataHolder>();

            // Floor 0 visit money is credited here using the VIP flag, and the returned amount is
            // shown on the money icon.
            int moneyAmount = moneyManager.AddMoneyAfterVisitng(0, patientDataHolder.isVIP);

            int[] staffIDs = saveLoadData.playerData.floors[0].room.staffID;

            // Both reception slots must be filled for the two-staff bonus.
            if (staffIDs[0] != 0 && staffIDs[1] != 0)
            {
                patientDataHolder.isBothStaffWorking = true;
            }
            patientDataHolder.SpawnBonusIcon(moneyAmount);
        }
    }
}

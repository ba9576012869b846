/*
 * Keeps a rolling queue of generated ward patients, drains their health over time, and spawns a
 * patient's figure in the selected floor's room on admission. Update runs two ten-second timers
 * over the list held by AdmittedPatientSaveLoadData. One timer adds a randomized patient while the
 * list is below its slot limit, and the other lowers waiting patients' health and removes any at
 * zero. Each change is written back to disk at once. New patients take their template name and
 * gender from the inpatient cache filled by SOCacheLoader, which must hold at least one template.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdmittedPatientDataHandler : MonoBehaviour
{
    [SerializeField] AdmittedPatientSaveLoadData admittedPatientSaveLoadData;
    [SerializeField] SOCacheLoader soCacheLoader;

    [SerializeField] GameObject patientPrefab;

    [SerializeField] WardDataHandler wardDataHandler;

    float patientToAdmitSpawnCounter = 10;
    float inPatientNotAdmittedCounter = 10;

    /// <summary>
    /// Static so other code can pause generation while a patient is being chosen; the health timer
    /// keeps running regardless.
    /// </summary>
    public static bool inPatientSelectionMenu;

    void Start()
    {
    }

    private void Update()
    {
        if (!inPatientSelectionMenu)
        {
            patientToAdmitSpawnCounter -= Time.deltaTime;
        }         

        int patientsOnWaitingCount = admittedPatientSaveLoadData.admittedPatientData.patients.Count;

        // Generates when a slot is free and the timer has expired, or at once whenever the list is
        // empty, even while the menu is open. Example: with 10 slots, 4 waiting and the timer at
        // -0.01, a patient is generated.
        if ((patientsOnWaitingCount < admittedPatientSaveLoadData.admittedPatientData.admittedPatientSlots && patientToAdmitSpawnCounter <= 0) || patientsOnWaitingCount == 0)
        {
            GeneratePatientToAdmit();
            patientToAdmitSpawnCounter = 10;
        }

        // A patient left waiting loses 1 health every 10 seconds.
        inPatientNotAdmittedCounter -= Time.deltaTime;
        if (inPatientNotAdmittedCounter <= 0)
        {
            MinusPatientHealthWhoAreNotAdmitted();
            inPatientNotAdmittedCounter = 10;
        }
    }

    void MinusPatientHealthWhoAreNotAdmitted()
    {
        List<AdmittedPatient> patients = admittedPatientSaveLoadData.admittedPatientData.patients;

        List<int> patientsToRemove = new List<int>();

        // Only waiting patients lose health, but any patient at or below zero is marked, admitted
        // ones included. Indices are gathered first so the list is not changed in the middle of
        // the loop.
        for (int i = 0; i < patients.Count; i++)
        {
            if (!patients[i].isAdmitted)
            {
                patients[i].health -= 1;
            }

            if (patients[i].health <= 0)
            {
                patientsToRemove.Add(i);
            }
        }

        // Removing from the highest index down keeps the lower stored indices valid: marks [1, 3]
        // remove 3, then 1.
        for (int i = patientsToRemove.Count - 1; i >= 0; i--)
        {
            patients.RemoveAt(patientsToRemove[i]);
        }

        admittedPatientSaveLoadData.SaveAdmittedPatientData();
    }

    public void GeneratePatientToAdmit()
    {
        List<AdmittedPatient> patients = admittedPatientSaveLoadData.admittedPatientData.patients;

        // The template's patientName becomes patientSOName, the key later used to look up gender
        // and to load the figure.
        int randomPatientNumIndex = Random.Range(0, soCacheLoader.inPatientSOCache.Length);
        PatientSO randomPatientSO = soCacheLoader.inPatientSOCache[randomPatientNumIndex];
        AdmittedPatient newPatient = new AdmittedPatient(randomPatientSO.patientName);

        //Set Patient ID
        GenerateAndSetPatientID(newPatient);

        //Set Patient nick name
        GeneratePatientNickName(newPatient);

        //Set Max Health
        GenerateMaxHealth(newPatient);

        //Set Knowledge Required
        GenerateKnowledgeRequired(newPatient);

        GenerateAge(newPatient);

        // Must run after the constructor has set patientSOName, since gender is looked up by that
        // name.
        SetPatientGender(newPatient);

        patients.Add(newPatient);

        //Save patient into PatientList
        admittedPatientSaveLoadData.SaveAdmittedPatientData();
    }

    void GenerateAge(AdmittedPatient newPatient)
    {
        // Random.Range on ints excludes the upper bound, so ages run from 15 to 89.
        int age = Random.Range(15, 90);
        
        newPatient.age = age;
    }

    void GenerateAndSetPatientID(AdmittedPatient newPatient)
    {
        // IDs fall in 1 to 9999. On a clash the method calls itself for a fresh draw and returns,
        // so only a non-clashing value is stored.
        int randPatientID = Random.Range(1, 10000);

        List<int> idList = new List<int>();
        List<AdmittedPatient> patients = admittedPatientSaveLoadData.admittedPatientData.patients;

        for (int i = 0; i < patients.Count; i++)
        {
            idList.Add(patients[i].patientID);
        }

        for (int i = 0; i < idList.Count; i++)
        {
            if (idList[i] == randPatientID)
            {
                GenerateAndSetPatientID(newPatient);
                return;
            }
        }

        newPatient.patientID = randPatientID;
    }

    void SetPatientGender(AdmittedPatient newPatient)
    {
        // The scan does not stop at a match, so the last template with this name sets the gender;
        // if none matches, the default stays.
        for (int i = 0; i < soCacheLoader.inPatientSOCache.Length; i++)
        {
            if (soCacheLoader.inPatientSOCache[i].patientName == newPatient.patientSOName)
            {
                newPatient.patientGender = soCacheLoader.inPatientSOCache[i].patientGender;
            }
        }
    }

    void GeneratePatientNickName(AdmittedPatient newPatient)
    {
        List<string> nickNames = new List<string>
        {
            "Vanda Buckalew",
            "Jolynn Vacca",
            "Delfina Mcney",
            "Olivia Lamas",
            "Jina Reichert",
            "Genny Bisiano",
            "Cheryle Mullin",
            "Contessa Texeira",
            "Christin Natera",
            "Kassandra Rodrick",
            "Sheba Firkins",
            "Angelique Balla",
            "Nydia Melin",
            "Cristy Ziegler",
            "Faustino Rouse",
            "Candra Doyel",
            "Bettie Dever",
            "Essie Hirth",
            "Cathern Goring",
            "Robin Yee",
            "Rivka Ritzman",
            "Eula Regina",
            "Joslyn Magrath",
            "Salvador Cumbo",
            "Loni Mcfadin",
            "Tama Milian",
            "Misha Mcdougal",
            "Albertina Honda",
            "Wilburn Morneau",
            "Leonore Gandhi",
            "Rutha Corprew",
            "Gale Brasch",
            "Jene Crites",
            "Patria Mcwell",
            "Sheree Bryd",
            "Latina Janusz",
            "Tia Wein",
            "Era Riche",
            "Sandee Trimble",
            "Carmelina Cash",
            "Audrea Gregor",
            "Shani Vaughn",
            "Jae Tober",
            "Cherry Sievert",
            "Juan Stice",
            "Talisha Caudillo",
            "Toya Quiros",
            "Herbito Pinero",
            "Douglass Tramer",
            "Maurice Mulican"
        };

        // Indices 0 to 49 cover all 50 names evenly, and names may repeat across patients.
        int randIndex = Random.Range(0, nickNames.Count);

        newPatient.patietnNickName = nickNames[randIndex];
    }

    void GenerateMaxHealth(AdmittedPatient newPatient)
    {
        // Max health is 20 to 99 and starting health is 5 to max - 11, so no patient starts at
        // full health. Example: max 20 gives 5 to 9, and max 99 gives 5 to 88.
        int randMaxHealth = Random.Range(20, 100);
        int randHealth = Random.Range(5, (randMaxHealth - 10));

        newPatient.maxHealth = randMaxHealth;
        newPatient.health = randHealth;
    }

    void GenerateKnowledgeRequired(AdmittedPatient newPatient)
    {
        int randKnowledgeRequired = Random.Range(20, 100);

        newPatient.knowledgeRequired = randKnowledgeRequired;
    }

    /// <summary>
    /// Health of 5 or less is Red, 6 to 15 is Yellow, and above 15 is Green; for example, 15 is
    /// Yellow and 16 is Green.
    /// </summary>
    public string checkPatientTag(AdmittedPatient patientData)
    {
        if (patientData.health <= 5)
        {
            return "Red";
        }
        else if (patientData.health > 5 & patientData.health <= 15)
        {
            return "Yellow";
        }
        else if (patientData.health > 15)
        {
            return "Green";
        }
        else
        {
            return "No_Tag";
        }
    }

    //When admitting a patient
    public void InstantiatePatientOnFloor(AdmittedPatient patientData)
    {
        float randXPos = Random.Range(-0.64f, 2.36f); //The max and minimum range of waiting area
        // The room is expected to hold seats under child 2 and patient figures under child 3; the
        // first seat fixes the spawn height and the base x.
        Transform firstSeatPos = wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].transform.GetChild(2).transform.GetChild(0);
        Vector2 instantiatePos = new Vector2(firstSeatPos.transform.position.x + randXPos, firstSeatPos.transform.position.y);

        GameObject newPatient = Instantiate(patientPrefab, instantiatePos, Quaternion.identity);

        newPatient.GetComponent<AdmittedPatientDataHolder>().LoadScriptableObjectIntoPatient(newPatient, patientData.patientSOName);

        Transform parent = wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].transform.GetChild(3);
        newPatient.transform.parent = parent.transform;
        newPatient.name = patientData.patientID.ToString();

        //Change Prefab SprLayering
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            // Setting the parent appends the figure as the last child, so ordering by sibling
            // index draws it on top. Every child and its first child need a SpriteRenderer.
            parent.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = i;
            parent.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = i;
        }
    }
}

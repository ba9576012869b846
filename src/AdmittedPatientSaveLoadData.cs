/*
 * Keeps the admitted-patient data in memory and mirrors it to a JSON file whose location depends
 * on the static mobile flag. On enable it loads the file, or writes a fresh one with 10 slots if
 * none exists. Later changes are persisted only when callers invoke SaveAdmittedPatientData, which
 * rewrites the whole file.
 */
using System.IO;
using UnityEngine;

public class AdmittedPatientSaveLoadData : MonoBehaviour
{
    string path;
    string fileName = "AdmittedPatient.json";
    public AdmittedPatientData admittedPatientData = new AdmittedPatientData();

    void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
        }


        if (!File.Exists(path))
        {
            CreateNewAdmittedPatientSaveFile();
        }
        else
        {
            LoadAdmittedPatientData();
        }
    }

    void CreateNewAdmittedPatientSaveFile()
    {
        admittedPatientData.admittedPatientSlots = 10;

        SaveAdmittedPatientData();
    }

    public void SaveAdmittedPatientData()
    {
        //Json things
        AdmittedPatientJsonWrapper jsonWrapper = new AdmittedPatientJsonWrapper();
        jsonWrapper.admittedPatientData = admittedPatientData;
        // The wrapper nests the data under one admittedPatientData key at the file's top level,
        // and true pretty-prints the output.
        string json = JsonUtility.ToJson(jsonWrapper, true);
        File.WriteAllText(path, json);
    }

    public void LoadAdmittedPatientData()
    {
        try
        {
            if (File.Exists(path))
            {
                string json = File.ReadAllText(path);
                AdmittedPatientJsonWrapper jsonWrapper = JsonUtility.FromJson<AdmittedPatientJsonWrapper>(json);
                admittedPatientData = jsonWrapper.admittedPatientData;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
}

[System.Serializable]
public class AdmittedPatientJsonWrapper
{
    public AdmittedPatientData admittedPatientData;
}

/*
 * Stores the patient list as indented JSON. On enable it picks a path, under persistent data on
 * mobile or under a binaries folder in the data path otherwise. It then writes a new file if none
 * exists, or else loads the existing one.
 */
using System.IO;

using UnityEngine;

public class PatientSaveLoadData : MonoBehaviour
{
    private string path;
    private readonly string fileName = "Patient.json";

    public PatientData patientData = new PatientData();

    private void OnEnable()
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
            CreateNewPatientSaveFile();
        }
        else
        {
            LoadPatientData();
        }
    }

    private void CreateNewPatientSaveFile()
    {
        SavePatientData();
    }

    public void SavePatientData()
    {
        PatientJsonWrapper patientJsonWrapper = new PatientJsonWrapper()
        {
            patientData = this.patientData
        };

        string json = JsonUtility.ToJson(patientJsonWrapper, true);
        // Each save rewrites the whole file with the current list.
        File.WriteAllText(path, json);
    }

    public void LoadPatientData()
    {
        try
        {
            if (File.Exists(path))
            {
                string json = File.ReadAllText(path);
                PatientJsonWrapper patientJsonWrapper = JsonUtility.FromJson<PatientJsonWrapper>(json);

                // If a read or parse throws, it is only logged and the previous patientData is
                // kept.
                patientData = patientJsonWrapper.patientData;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}

/*
 * Persists the staff roster as pretty-printed JSON wrapped in StaffJsonWrapper. OnEnable picks the
 * file location by platform, then writes a file from the empty default roster if none exists, or
 * loads it otherwise. SaveEmployeeData overwrites the whole file with the current staffData, so
 * path must be set before it is called.
 */
using System.IO;
using UnityEngine;

public class StaffSaveLoadData : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;

    private string path;
    private string fileName = "Staff.json";

    public StaffData staffData = new StaffData();

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
        }
        else if (!SystemDistributionController.isMobile)
        {
            // Desktop builds write under the data folder; File.WriteAllText throws if the
            // zBinaries folder does not already exist.
            path = Application.dataPath + "/zBinaries/" + fileName;
        }

        if (!File.Exists(path))
        {
            CreateNewStaffSaveFile();
        }
        else
        {
            LoadStaffData();
        }
    }

    private void CreateNewStaffSaveFile()
    {
        SaveEmployeeData();
    }

    public void SaveEmployeeData()
    {
        StaffJsonWrapper staffJsonWrapper = new StaffJsonWrapper
        {
            staffData = staffData
        };

        string jsonText = JsonUtility.ToJson(staffJsonWrapper, true);

        File.WriteAllText(path, jsonText);
    }

    public void LoadStaffData()
    {
        // On a read or parse failure the error is logged and staffData keeps whatever roster it
        // held before the call.
        try
        {
            if (File.Exists(path))
            {
                string jsonText = File.ReadAllText(path);
                StaffJsonWrapper staffJsonWrapper = JsonUtility.FromJson<StaffJsonWrapper>(jsonText);

                staffData = staffJsonWrapper.staffData;
            }
        }
        catch(System.Exception e)
        {
            Debug.Log(e.Message);
            // The next save writes the default roster over the file, so a copy of it is kept beside.
            File.Copy(path, path + ".bak", true);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Owns the staff collection (which staff the player has hired at least once) and keeps it in a
/// JSON file, loaded or created when the component is enabled.
/// </summary>
public class StaffCollectionSaveLoadData : MonoBehaviour
{
    private string path;
    private string fileName = "StaffCollection.json";
    public StaffCollectionData staffCollectionData = new StaffCollectionData();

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
            CreateNewSaveFile();
        }
        else
        {
            LoadStaffCollectionData();
        }
    }

    /// <summary>
    /// A new collection lists every staff asset, all locked.
    /// </summary>
    private void CreateNewSaveFile()
    {
        staffCollectionData.staffCollections = new List<StaffCollection>();
        StaffSO[] staffSOs = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee);
        for (int i = 0; i < staffSOs.Length; i++)
        {
            staffCollectionData.staffCollections.Add(new StaffCollection(staffSOs[i].staffName));
        }
        SaveStaffCollectionData();
    }

    public void SaveStaffCollectionData()
    {
        StaffCollectionJsonWrapper wrapper = new StaffCollectionJsonWrapper { staffCollectionData = staffCollectionData };
        File.WriteAllText(path, JsonUtility.ToJson(wrapper, true));
    }

    /// <summary>
    /// A read or parse failure is only logged, and the collection keeps its defaults.
    /// </summary>
    private void LoadStaffCollectionData()
    {
        try
        {
            StaffCollectionJsonWrapper wrapper = JsonUtility.FromJson<StaffCollectionJsonWrapper>(File.ReadAllText(path));
            staffCollectionData = wrapper.staffCollectionData;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}

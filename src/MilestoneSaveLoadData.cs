using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Owns the tutorial and milestone progress and keeps it in a JSON file, loaded or created when the
/// component is enabled.
/// </summary>
public class MilestoneSaveLoadData : MonoBehaviour
{
    private string path;
    private string fileName = "Milestone.json";
    public MilestoneData milestoneData = new MilestoneData();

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
            LoadMilestoneData();
        }
    }

    /// <summary>
    /// A new save lists every milestone asset, player, room, staff and patient in that order, none
    /// achieved.
    /// </summary>
    private void CreateNewSaveFile()
    {
        AddMilestones("/Player");
        AddMilestones("/Room");
        AddMilestones("/Staff");
        AddMilestones("/Patient");
        SaveMilestoneData();
    }

    private void AddMilestones(string folder)
    {
        MilestoneSO[] milestoneSOs = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + folder);

        for (int i = 0; i < milestoneSOs.Length; i++)
        {
            milestoneData.milestones.Add(new Milestone(milestoneSOs[i].milestoneName));
        }
    }

    public void SaveMilestoneData()
    {
        MilestoneJsonWrapper wrapper = new MilestoneJsonWrapper { milestoneData = milestoneData };
        string json = JsonUtility.ToJson(wrapper, true);
        File.WriteAllText(path, json);
    }

    /// <summary>
    /// A read or parse failure is only logged, and milestoneData keeps its defaults.
    /// </summary>
    private void LoadMilestoneData()
    {
        try
        {
            string json = File.ReadAllText(path);
            MilestoneJsonWrapper wrapper = JsonUtility.FromJson<MilestoneJsonWrapper>(json);
            milestoneData = wrapper.milestoneData;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}

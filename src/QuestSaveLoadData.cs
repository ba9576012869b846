/*
 * Keeps quest progress in a single indented JSON file. OnEnable chooses the path, the persistent
 * data folder on mobile or a zBinaries folder under the data path otherwise, and then either
 * writes the default QuestData or loads the existing file. SaveQuestData overwrites the whole file
 * each time.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class QuestJsonWrapper
{
    public QuestData questData;
}

public class QuestSaveLoadData : MonoBehaviour
{
    private string path;
    public QuestData questData = new QuestData();
    string fileName = "Quest.json";

    void OnEnable()
    {
        if (SystemDistributionController.isMobile == true)
        {
            path = Application.persistentDataPath + "/" + fileName;
        }
        else if (SystemDistributionController.isMobile == false)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
        }
        
        // On first run the default QuestData is written, so a file exists before any later save.
        if (!File.Exists(path))
        {
            CreateNewQuestSaveFile();
        } else
        {
            LoadQuestData();
        }
    }

    void CreateNewQuestSaveFile()
    {
        SaveQuestData();
    }

    public void SaveQuestData()
    {
        // The data is written as the questData field of a wrapper object, which LoadQuestData
        // reads back the same way.
        QuestJsonWrapper wrapper = new QuestJsonWrapper { questData = questData };

        string json = JsonUtility.ToJson(wrapper, true);
        File.WriteAllText(path, json);
    }

    void LoadQuestData()
    {
        try
        {
            if (File.Exists(path))
            {
                string json = File.ReadAllText(path);
                QuestJsonWrapper wrapper = JsonUtility.FromJson<QuestJsonWrapper>(json);
                questData = wrapper.questData;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}

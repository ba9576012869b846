using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Owns the blueprint collection (which blueprint kinds the player has drawn at least once) and
/// keeps it in a JSON file, loaded or created when the component is enabled. Entries share the
/// order of playerData.roomBlueprint, because the library reads both lists with one slot index.
/// </summary>
public class BlueprintCollectionSaveLoadData : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;

    private string path;
    private string fileName = "BlueprintCollection.json";
    public BlueprintCollectionData blueprintCollectionData = new BlueprintCollectionData();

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
            LoadBlueprintCollectionData();
        }
    }

    /// <summary>
    /// One locked entry per saved blueprint; Reception, which the player starts with, is unlocked.
    /// </summary>
    private void CreateNewSaveFile()
    {
        List<RoomBlueprint> roomBlueprint = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < roomBlueprint.Count; i++)
        {
            blueprintCollectionData.blueprintCollections.Add(new BlueprintCollection(roomBlueprint[i].blueprintName, roomBlueprint[i].blueprintAmount > 0));
        }
        SaveBlueprintCollectionData();
    }

    public void SaveBlueprintCollectionData()
    {
        BlueprintCollectionJsonWrapper wrapper = new BlueprintCollectionJsonWrapper { blueprintCollectionData = blueprintCollectionData };
        File.WriteAllText(path, JsonUtility.ToJson(wrapper, true));
    }

    /// <summary>
    /// A read or parse failure is only logged, and the collection keeps its defaults.
    /// </summary>
    private void LoadBlueprintCollectionData()
    {
        try
        {
            BlueprintCollectionJsonWrapper wrapper = JsonUtility.FromJson<BlueprintCollectionJsonWrapper>(File.ReadAllText(path));
            blueprintCollectionData = wrapper.blueprintCollectionData;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}

[Serializable]
public class BlueprintCollectionData
{
    public List<BlueprintCollection> blueprintCollections = new List<BlueprintCollection>();
}

[Serializable]
public class BlueprintCollection
{
    public string blueprintName;
    public bool isUnlocked;

    public BlueprintCollection()
    {

    }

    public BlueprintCollection(string newBlueprintName, bool newIsUnlocked)
    {
        blueprintName = newBlueprintName;
        isUnlocked = newIsUnlocked;
    }
}

[Serializable]
public class BlueprintCollectionJsonWrapper
{
    public BlueprintCollectionData blueprintCollectionData;
}

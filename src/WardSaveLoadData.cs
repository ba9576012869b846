/*
 * Keeps the ward save data in memory and mirrors it to a JSON file. On enable it picks a path,
 * then either writes a fresh file with two wards or loads the existing one. Callers change
 * wardData and then call SaveWardData, which rewrites the whole file each time.
 */
using UnityEngine;
using System.IO;
using System;

public class WardSaveLoadData : MonoBehaviour
{
    private string path;
    private string fileName = "Ward.json";
    public WardData wardData = new WardData();

    private void OnEnable()
    {
        // Mobile builds write under the persistent data folder. Other builds write to a zBinaries
        // folder under the project data path, and File.WriteAllText throws if that folder does not
        // exist.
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
            LoadWardData();
        }
    }

    private void CreateNewSaveFile()
    {
        // A new save starts with exactly two unoccupied entries, an empty floor and one under
        // construction; the tap handler opens the build popup for the entry named Construction.
        Ward ward1 = new Ward("EmptyFloor", RoomType.None, false);
        Ward ward2 = new Ward("Construction", RoomType.None, false);

        wardData.wards.Add(ward1);
        wardData.wards.Add(ward2);

        wardData.floorPrice = 10000;

        SaveWardData();
    }

    public void SaveWardData()
    {
        WardJsonWrapper wardJsonWrapper = new WardJsonWrapper();
        wardJsonWrapper.wardData = wardData;

        string json = JsonUtility.ToJson(wardJsonWrapper, true);

        File.WriteAllText(path, json);
    }

    public void SaveWardData(int floorIndexSelected, string newRoomName , RoomType newRoomType , bool newIsOccupied)
    {
        wardData.wards[floorIndexSelected].roomName = newRoomName;
        wardData.wards[floorIndexSelected].roomType = newRoomType;
        wardData.wards[floorIndexSelected].isOccupied = newIsOccupied;

        SaveWardData();
    }

    public void LoadWardData()
    {
        try
        {
            if (File.Exists(path))
            {
                string json = File.ReadAllText(path);

                //Deserialize Class
                WardJsonWrapper wardJsonWrapper = JsonUtility.FromJson<WardJsonWrapper>(json);

                wardData = wardJsonWrapper.wardData;
            }
        }
        catch (Exception e)
        {
            // A failed read or parse is only logged, and wardData keeps whatever it held before
            // the call.
            Debug.Log(e.Message);
        }
    }
}

/// <summary>
/// JsonUtility serializes objects rather than bare fields, so the ward data is wrapped in a root
/// object.
/// </summary>
[System.Serializable]
public class WardJsonWrapper
{
    public WardData wardData;
}

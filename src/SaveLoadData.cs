/*
 * Owns the player's save: on enable it picks a file path by platform, then either builds a fresh
 * save or reads the existing JSON into playerData. Other components change the public playerData
 * directly and call SaveData, which rewrites the whole file and refreshes
 * ConstVariable._totalFloor for the camera's scroll limit. A fresh save gets three starting floors
 * and a blueprint list with Reception first, then one zero-count entry for each other room asset,
 * grouped by type and rarity.
 */
using System;
using System.IO;
using UnityEngine;

public class SaveLoadData : MonoBehaviour
{
    private string path;
    private string fileName = "PlayerData.json";
    public PlayerData playerData = new PlayerData();

    /// <summary>
    /// Desktop builds keep the save in a zBinaries folder under the data path; Awake runs before
    /// OnEnable, so the folder exists before the path is used.
    /// </summary>
    private void Awake()
    {
        if (!SystemDistributionController.isMobile)
        {
            Directory.CreateDirectory(Application.dataPath + "/zBinaries");
        }
    }

    /// <summary>
    /// Runs on every enable, so re-enabling reads the file again and replaces playerData.
    /// </summary>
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
            LoadData();
        }
    }

    private void CreateNewSaveFile()
    {
        //Create default floors
        Floor groundFloor = new Floor(Floor.level, new Room("EmptyFloor", RoomType.None, false));
        // Each constructor stores the passed Floor.level and then advances it, so starting from 0
        // the counter reads 3 after these three calls.
        Floor secondFloor = new Floor(Floor.level, new Room("EmptyFloor", RoomType.None, false));
        Floor constructionSite = new Floor(Floor.level, new Room("Construction", RoomType.None, false));

        playerData.floors.Add(groundFloor);
        playerData.floors.Add(secondFloor);
        playerData.floors.Add(constructionSite);
        playerData.floorPrice = 10000;
        playerData.money = 0;
        playerData.gem = 0;
        playerData.staffTicket = 0;
        playerData.blueprintTicket = 0;
        playerData.staffSlots = 52;
        playerData.sfxVolume = 1f;
        playerData.bgmVolume = 1f;

        InitializeBlueprintData(playerData);
        // Saving here also sets _totalFloor to 3 for the camera.
        SaveData();
    }

    private void InitializeBlueprintData(PlayerData playerData)
    {
        // Reception comes first with 3 owned and cost 3; the draw loops start at index 1, so it is
        // never drawn.
        playerData.roomBlueprint.Add(new RoomBlueprint("Reception", RoomRarity.Bronze, RoomType.MedicalFacility, 3, 3));

        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.MedicalFacility, RoomRarity.Bronze);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.MedicalFacility, RoomRarity.Silver);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.MedicalFacility, RoomRarity.Gold);

        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.ConsumerRoom, RoomRarity.Bronze);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.ConsumerRoom, RoomRarity.Silver);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.ConsumerRoom, RoomRarity.Gold);

        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.UtilityRoom, RoomRarity.Bronze);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.UtilityRoom, RoomRarity.Silver);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.UtilityRoom, RoomRarity.Gold);

        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.WardRoom, RoomRarity.Bronze);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.WardRoom, RoomRarity.Silver);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.WardRoom, RoomRarity.Gold);
    }

    private void LoopThroughBlueprintResourceAndAddToPlayerData(RoomType newRoomType, RoomRarity newRoomRarity)
    {
        // Loads every room asset on each call, for twelve calls on a new save.
        RoomSO[] roomSOs = Resources.LoadAll<RoomSO>(ConstVariable._scriptableObjectPathForRoom);

        for (int index = 0; index < roomSOs.Length; index++)
        {
            if(roomSOs[index].roomType == newRoomType)
            {
                if (roomSOs[index].roomRarity == newRoomRarity)
                {
                    // Skipped because Reception was already added with its starting count.
                    if (roomSOs[index].roomName == "Reception")
                    {
                        continue;
                    }
                    playerData.roomBlueprint.Add(new RoomBlueprint(roomSOs[index].roomName, roomSOs[index].roomRarity, roomSOs[index].roomType, 0, roomSOs[index].costToBuild));
                }
            }
        }
    }

    public void SaveData()
    {
        PlayerJsonWrapper wrapper = new PlayerJsonWrapper
        {
            playerData = playerData
        };

        // Pretty-printed JSON; the file is overwritten whole on every save.
        string json = JsonUtility.ToJson(wrapper, true);

        File.WriteAllText(path, json);

        // Kept in step with the floor list; the camera clamps its scroll height with it.
        ConstVariable._totalFloor = playerData.floors.Count;
    }

    /// <summary>
    /// Sets the chosen floor's room name, type and occupancy, then saves; the index must be within
    /// the floor list.
    /// </summary>
    public void SaveData(int floorIndexSelected, string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        playerData.floors[floorIndexSelected].room.roomName = newRoomName;
        playerData.floors[floorIndexSelected].room.roomType = newRoomType;
        playerData.floors[floorIndexSelected].room.isOccupied = newIsOccupied;
        SaveData();
    }

    private void LoadData()
    {
        try
        {
            if (File.Exists(path))
            {
                string json = File.ReadAllText(path);
                PlayerJsonWrapper wrapper = JsonUtility.FromJson<PlayerJsonWrapper>(json);
                playerData = wrapper.playerData;
                ConstVariable._totalFloor = playerData.floors.Count;
            }
        }
        catch (Exception e)
        {
            // A failed read or parse is only logged, and playerData keeps its previous value.
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Returns the live object, so changes made through it are written by the next SaveData.
    /// </summary>
    public PlayerData GetPlayerData()
    {
        return playerData;
    }
}

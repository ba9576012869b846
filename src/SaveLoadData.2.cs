using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Owns the player's save file, using the same path rules as WardSaveLoadData, and creates default
/// data when no file exists.
/// </summary>
public class SaveLoadData : MonoBehaviour
{
    private string path;
    private string fileName = "PlayerHospital.json";
    public PlayerData playerData = new PlayerData();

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
            LoadPlayerData();
        }
    }

    #region Create New Save File

    private void CreateNewSaveFile()
    {
        Debug.Log("File not Found");

        // The new player starts with 100000 money, which is exactly the wards price, so wards can
        // be bought right away.
        playerData = new PlayerData("Pelralix#123", 100000, 2000, true, false, false, false);
        List<int> unlockedSkin = new List<int>();
        unlockedSkin.Add(0);
        unlockedSkin.Add(1);
        unlockedSkin.Add(8);
        unlockedSkin.Add(9);
        playerData.skinList = new SkinType[] { SkinType.Escalator, SkinType.Roof, SkinType.Lift };
        playerData.unlockedSkin = unlockedSkin;
        playerData.unlockedSong = new List<int>() { 0, 1 };
        // Sorting keeps the unlocked skin IDs in ascending order; the IDs added above are already
        // in that order.
        playerData.unlockedSkin.Sort();

        playerData.floors = new List<Floor>();

        // Fifteen floors are created as EmptyFloor, then a few indexes are overwritten. Index 5 is
        // the Security Room that the birds-eye unlock looks for, and it starts at the default
        // rank.
        for (int i = 0; i < 15; i++)
        {
            Room newRoom = new Room("EmptyFloor", RoomRarity.None, RoomType.None, false);
            Floor newFloor = new Floor();
            newFloor.room = newRoom;
            playerData.floors.Add(newFloor);
        }

        playerData.floors[0].room.roomName = "Reception";
        playerData.floors[0].room.roomRarity = RoomRarity.Gold;
        playerData.floors[0].room.roomType = RoomType.UtilityRoom;
        playerData.floors[0].room.isOccupied = true;
        playerData.floors[4].room.roomName = "Medical Office";
        playerData.floors[4].room.roomRarity = RoomRarity.Bronze;
        playerData.floors[4].room.roomType = RoomType.MedicalFacility;
        playerData.floors[4].room.isOccupied = true;
        playerData.floors[5].room.roomName = "Security Room";
        playerData.floors[5].room.roomRarity = RoomRarity.Bronze;
        playerData.floors[5].room.roomType = RoomType.UtilityRoom;
        playerData.floors[5].room.isOccupied = true;
        playerData.floors[6].room.roomName = "Construction";
        playerData.floors[6].room.roomRarity = RoomRarity.None;
        playerData.floors[6].room.roomType = RoomType.None;
        playerData.floors[6].room.isOccupied = false;
        playerData.floorPrice = 5000;

        Prescription newPrescription = new Prescription(-2, "Medicine a to cure cold", 50, "Cures the patient");
        Patient newPatient = new Patient(-2, "Dan", "Iron Man", "Give Prescription", newPrescription, 1, 2500000, PatientGender.Male);
        newPatient.isPatient = true;
        newPatient.speechTextPatient = "test";
        playerData.patientList.Add(newPatient);

        Mail newMail = new Mail("Super Welcomes You", "Rowan", "Pelralix", DateTime.Now, "Hey Doc, welcome back to running your own hospital!");
        playerData.UnreadMail = 1;
        playerData.AddNewMail(newMail);

        AchievementDataHandler.SetStaffCount(playerData);

        // The patient cooldown starts at creation time.
        playerData.patientCooldown = DateTime.Now;
        SaveGameData();
    }
    #endregion

    #region Save Section
    public void SaveGameData()
    {
        PlayerJsonWrapper newPlayerData = new PlayerJsonWrapper();
        newPlayerData.playerData = playerData;

        string json = JsonUtility.ToJson(newPlayerData, true);

        File.WriteAllText(path, json);
    }
    #endregion

    #region Load Section
    /// <summary>
    /// On a read or parse failure the error is logged and playerData keeps its earlier value, which
    /// on first enable is a fresh PlayerData.
    /// </summary>
    public void LoadPlayerData()
    {
        try
        {
            if (File.Exists(path))
            {
                string playerSettings = File.ReadAllText(path);
                PlayerJsonWrapper playerSaveLoadData = JsonUtility.FromJson<PlayerJsonWrapper>(playerSettings);

                playerData = playerSaveLoadData.playerData;

                Debug.Log("Player Save File Loaded Sucessfully!");
            }
            else
            {
                Debug.Log("Save Data File Could Not Be Found");
            }
        }
        catch (Exception message)
        {
            Debug.Log(message.Message);
        }
    }
    #endregion
}

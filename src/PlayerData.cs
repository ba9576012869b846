/*
 * Everything kept in the player's save file: currencies, booster counters, settings, per-blueprint
 * counts and the floor list; PlayerJsonWrapper wraps it so JsonUtility writes it as one object.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData
{
    public string playerName;
    public string date = string.Empty;
    public string time = string.Empty;
    public bool isNewGame = true;
    public int staffSlots;
    public int patientBoosterCounter;
    public int marketingBoosterCounter;
    public int money;
    public int gem;
    public int staffTicket;
    public int blueprintTicket;
    public int vipCard;
    public int floorPrice;
    public int miniHospitalIncome;
    public int miniHospitalFame;
    public bool mailNotification = true;
    public bool wardsBought;
    public float sfxVolume;
    public float bgmVolume;
    /// <summary>
    /// On a new save index 0 is Reception, which the blueprint draws skip by starting at 1.
    /// </summary>
    public List<RoomBlueprint> roomBlueprint = new List<RoomBlueprint>();
    public List<Floor> floors = new List<Floor>();
}

[System.Serializable]
public class PlayerJsonWrapper
{
    public PlayerData playerData;
}

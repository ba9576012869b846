/*
 * Serializable record of one ward room: name, type, rank, occupancy, two-slot staff, patient and
 * quest ID arrays, three furniture entries and stats.
 */
using UnityEngine;

[System.Serializable]
public class Ward
{
    public string roomName = "EmptyFloor";
    public RoomType roomType;
    public int rank;

    public bool isOccupied;

    public int[] staffID;
    public int[] patientID;
    public int[] questID;

    public Furniture[] furnitures;

    public RoomStats roomStats;

    /// <summary>
    /// Leaves every array and roomStats unset and roomName at EmptyFloor.
    /// </summary>
    public Ward()
    {
       
    }

    /// <summary>
    /// Same as the three-argument form, except that isOccupied stays false; neither constructor
    /// sets roomStats.
    /// </summary>
    public Ward(string newName, RoomType newType)
    {
        roomName = newName;
        rank = 1;
        roomType = newType;
        staffID = new int[2] { 0, 0 };
        patientID = new int[2] { 0, 0 };
        questID = new int[2] { 0, 0 };
        furnitures = new Furniture[3] { new Furniture(), new Furniture(), new Furniture()};
    }

    public Ward(string newName, RoomType newType, bool newIsOccupied)
    {
        roomName = newName;
        rank = 1;
        roomType = newType;
        isOccupied = newIsOccupied;
        staffID = new int[2] { 0, 0 };
        questID = new int[2] { 0, 0 };
        patientID = new int[2] { 0, 0 };
        furnitures = new Furniture[3] { new Furniture(), new Furniture(), new Furniture() };
    }
}

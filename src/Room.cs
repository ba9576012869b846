/// <summary>
/// Saved state of one floor's room: type, rank, occupancy, staff, patient and quest IDs, furniture
/// slots and current stats.
/// </summary>
[System.Serializable]
public class Room
{
    public string roomName = "EmptyFloor";
    public RoomType roomType;
    public int rank;
    public bool isOccupied;
    public int staffID_MaintenanceRoom;
    /// <summary>
    /// Two staff slots; the income code treats ID 0 as an empty slot.
    /// </summary>
    public int[] staffID;
    public int[] patientID;
    public int[] questID;
    public Furniture[] furnitures;
    public RoomStats roomStats;

    public Room()
    {

    }

    /// <summary>
    /// Both filling constructors start at rank 1 with two staff, three patient and two quest slots
    /// and four unbuilt furniture entries; the empty constructor leaves these arrays unset.
    /// </summary>
    public Room(string newName, RoomType newType)
    {
        roomName = newName;
        rank = 1;
        roomType = newType;
        staffID_MaintenanceRoom = 0;

        staffID = new int[2];
        patientID = new int[3];
        questID = new int[2];
        furnitures = new[] { new Furniture(), new Furniture(), new Furniture(), new Furniture() };
    }

    public Room(string newName, RoomType newType, bool newIsOccupied)
    {
        roomName = newName;
        rank = 1;
        roomType = newType;
        isOccupied = newIsOccupied;
        staffID_MaintenanceRoom = 0;

        staffID = new int[2];
        questID = new int[2];
        patientID = new int[3];
        furnitures = new[] { new Furniture(), new Furniture(), new Furniture(), new Furniture() };
    }
}

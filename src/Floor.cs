/// <summary>
/// Saved floor holding one room; each constructor call advances the shared static level counter.
/// </summary>
[System.Serializable]
public class Floor
{
    public static int level = 0;
    public Room room;
    public Floor()
    {

    }

    public Floor(int newLevel, Room newRoom)
    {
        level = newLevel;
        room = newRoom;
        level++;
    }
}

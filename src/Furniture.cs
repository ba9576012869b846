/// <summary>
/// Saved build state of one furniture slot in a room.
/// </summary>
[System.Serializable]
public class Furniture
{
    public bool isBuild;
    public Furniture()
    {

    }
}

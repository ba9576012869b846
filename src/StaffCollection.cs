/// <summary>
/// Serializable entry pairing a staff name with whether it is unlocked.
/// </summary>
[System.Serializable]
public class StaffCollection
{
    public string staffName;
    public bool isUnlocked;

    public StaffCollection()
    {

    }
    public StaffCollection(string newName)
    {
        staffName = newName;

        isUnlocked = false;
    }
}

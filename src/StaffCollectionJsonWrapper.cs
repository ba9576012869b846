/// <summary>
/// Root object that wraps the staff collection data for JsonUtility.
/// </summary>
[System.Serializable]
public class StaffCollectionJsonWrapper 
{
    public StaffCollectionData staffCollectionData;
}

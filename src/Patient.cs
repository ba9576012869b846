/// <summary>
/// Serializable record of one patient: its unique ID, its name, its current and target floors, and
/// its VIP flag.
/// </summary>
[System.Serializable]
public class Patient 
{
    public int patientID;
    public string patientName;
    public int floorNumber = 999; //999 means it's not in any floor yet.

    public string goingToFloorName;
    public int goingToFloorNumber;
    public bool isVIP;

    public Patient()
    {

    }

    public Patient(string newPatientName)
    {
        patientName = newPatientName;
    }
}

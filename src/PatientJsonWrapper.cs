/// <summary>
/// Root object that wraps the patient data for JsonUtility.
/// </summary>
[System.Serializable]
public class PatientJsonWrapper 
{
    public PatientData patientData;
}

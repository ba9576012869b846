/*
 * Serializable list holding every saved patient record for JSON saving.
 */
using System.Collections.Generic;

[System.Serializable]
public class PatientData 
{   
    public List<Patient> patients = new List<Patient>();
}

/*
 * Serializable records for patients who are waiting for, or have been given, a ward bed. They are
 * kept as one list plus a slot count that caps how many waiting patients get generated, and
 * JsonUtility writes these public fields as they are.
 */
using System.Collections.Generic;

[System.Serializable]
public class AdmittedPatient
{
    public int patientID;
    public string patietnNickName;
    public PatientGender patientGender;
    public int health;
    public int maxHealth;
    public int knowledgeRequired;
    public string patientSOName;
    public int age;
    public string roomName;
    public bool isVIP;
    public bool isAdmitted;
    public int floorNumber = 999;

    public AdmittedPatient() { }
    public AdmittedPatient(string newPatientSOName)
    {
        patientSOName = newPatientSOName;
    }
}


[System.Serializable]
public class AdmittedPatientData
{
    public int admittedPatientSlots;

    public List<AdmittedPatient> patients = new List<AdmittedPatient>();
}

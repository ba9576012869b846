using UnityEngine;

/// <summary>
/// Per-instance data of a patient admitted onto a ward; the ward counterpart of PatientDataHolder.
/// </summary>
public class AdmittedPatientDataHolder : MonoBehaviour
{
    public PatientSO patientSO;

    /// <summary>
    /// Loads the in-patient asset by name, so the name must match an asset file name in that folder.
    /// </summary>
    public void LoadScriptableObjectIntoPatient(GameObject newPatient, string patientSOName)
    {
        patientSO = Resources.Load<PatientSO>(ConstVariable._scriptableObjectPathForInPatient + "/" + patientSOName);
        newPatient.GetComponent<SpriteRenderer>().sprite = patientSO.sprite;
    }
}

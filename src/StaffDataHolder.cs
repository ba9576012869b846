using UnityEngine;

/// <summary>
/// Per-instance data of a staff sprite walking on a floor or ward; the staff counterpart of
/// PatientDataHolder.
/// </summary>
public class StaffDataHolder : MonoBehaviour
{
    public StaffSO staffSO;
    public HospitalType staffHospitalType;

    /// <summary>
    /// Loads the asset by the staff member's name from their job's folder, so the name must match an
    /// asset file name there.
    /// </summary>
    public void LoadScriptableObjectIntoStaff(GameObject newStaff, string staffName, SoCacheloader jobType)
    {
        staffSO = Resources.Load<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/" + jobType + "/" + staffName);
    }
}

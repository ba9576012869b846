/*
 * Loads the game's ScriptableObject templates and lift sprites from Resources folders into public
 * arrays that other components read, such as the inpatient templates used for generated patients.
 * Loading happens in Awake, so the arrays are filled before any Start or Update in the scene reads
 * them.
 */
using UnityEngine;

public class SOCacheLoader : MonoBehaviour
{
    /// <summary>
    /// StaffSO arrays for the whole employee folder and for its Doctor, Surgeon, Nurse and Misc
    /// subfolders, each loaded by its own path.
    /// </summary>
    public StaffSO[] allSoCache;
    public StaffSO[] doctorSOCache;
    public StaffSO[] surgeonSOCache;
    public StaffSO[] nurseSOCache;
    public StaffSO[] miscSoCache;

    public PatientSO[] patientSOCache;
    public PatientSO[] inPatientSOCache;
    public RoomSO[] roomSoCache;
    public QuestSO[] questSoCache;

    public MilestoneSO[] playerMilestoneSoCache;
    public MilestoneSO[] roomMilestoneSoCache;
    public MilestoneSO[] staffMilestoneSoCache;
    public MilestoneSO[] patientMilestoneSoCache;

    public SkinSO[] skinsSoCache;
    public LetterSO[] letterSoCache;

    public Sprite[] patientLiftSprites;

    void Awake()
    {
        // Paths are relative to a Resources folder; a path with no matching assets yields an empty
        // array rather than null.
        allSoCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee);
        doctorSOCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/Doctor");
        surgeonSOCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/Surgeon");
        nurseSOCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/Nurse");
        miscSoCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/Misc");

        patientSOCache = Resources.LoadAll<PatientSO>(ConstVariable._scriptableObjectPathForPatient);
        // Inpatient templates come from their own path, separate from the general patient
        // templates.
        inPatientSOCache = Resources.LoadAll<PatientSO>(ConstVariable._scriptableObjectPathForInPatient);

        roomSoCache = Resources.LoadAll<RoomSO>(ConstVariable._scriptableObjectPathForRoom);

        questSoCache = Resources.LoadAll<QuestSO>(ConstVariable._scriptableObjectPathForQuest);

        // Milestone templates are split by subfolder of one base path, with one array per
        // milestone kind.
        playerMilestoneSoCache = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + "/Player");
        roomMilestoneSoCache = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + "/Room");
        staffMilestoneSoCache = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + "/Staff");
        patientMilestoneSoCache = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + "/Patient");

        letterSoCache = Resources.LoadAll<LetterSO>(ConstVariable._scriptableObjectPathForLetter);

        patientLiftSprites = Resources.LoadAll<Sprite>(ConstVariable._spritePathForLiftPatient);

        skinsSoCache = Resources.LoadAll<SkinSO>(ConstVariable._scriptableObjectPathForSkin);
    }
}

/*
 * Asset describing one patient kind: its name, description, type, gender and sprites.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Patient", menuName = "Patient")]
public class PatientSO : ScriptableObject
{
    public HoomanType hoomanType;
    public PatientGender patientGender;

    public string patientName;
    public string description;

    public Sprite sprite;
    public Sprite[] walkingSprite;
}

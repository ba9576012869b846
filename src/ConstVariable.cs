/*
 * Holds shared static values: a mutable floor total that Variables reads to price floors, fixed
 * asset path strings, and layout numbers for new floors.
 */
using UnityEngine;

public class ConstVariable
{

    public static int _totalFloor;

    public static readonly string _scriptableObjectPathForEmployee = "ScriptableObjects/Staff";
    public static readonly string _scriptableObjectPathForPatient = "ScriptableObjects/Patient";
    public static readonly string _scriptableObjectPathForInPatient = "ScriptableObjects/InPatient";
    public static readonly string _scriptableObjectPathForRoom = "ScriptableObjects/Rooms";
    public static readonly string _scriptableObjectPathForQuest = "ScriptableObjects/Quest";
    public static readonly string _scriptableObjectPathForMilestone = "ScriptableObjects/Milestones";
    public static readonly string _scriptableObjectPathForLetter = "ScriptableObjects/Letter";
    public static readonly string _scriptableObjectPathForSkin = "ScriptableObjects/Skins";
    public static readonly string _spritePathForLiftPatient = "Sprites/LiftPatient";
    /// <summary>
    /// Vertical spacing between floors; WardBuilderHandler places floor n at y = 1.6875 × n − 3, so
    /// floor 2 sits at 0.375.
    /// </summary>
    public static readonly float _newFloorYOffset = 1.6875f;
    public static readonly float _newFloorXCoord = -0.15f;
}

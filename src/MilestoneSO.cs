using UnityEngine;

/// <summary>
/// Milestone definition asset. milestoneName must match the saved Milestone's name, because the
/// library looks the description and reward up by it.
/// </summary>
[CreateAssetMenu(fileName = "New Milestone", menuName = "Milestone")]
public class MilestoneSO : ScriptableObject
{
    public string milestoneName;
    [TextArea(15, 20)]
    public string milestoneDescription;
    public Reward reward;
}

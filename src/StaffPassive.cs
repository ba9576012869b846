using UnityEngine;

/// <summary>
/// A passive bonus a staff member can equip: percentage and flat bonuses on knowledge, fame and
/// max stamina. Only equipped passives count, and the star rating limits how many are equipped.
/// </summary>
[System.Serializable]
public class StaffPassive
{
    public bool isEquipped;

    /// <summary>
    /// Both stat holders exist from the start, because a rolled passive writes into one of them
    /// right after it is created.
    /// </summary>
    public StaffStats staffStatsPercentage = new StaffStats();
    public StaffStats staffStatsRawAmount = new StaffStats();
}

using System.Collections.Generic;

/// <summary>
/// Saved tutorial and milestone progress, written to Milestone.json by MilestoneSaveLoadData.
/// </summary>
[System.Serializable]
public class MilestoneData
{
    public bool isBasicTutorialDone;
    public bool isAtFinalSpeechBasicTutorial;
    public bool isFirstQuest;
    public bool isStaffShopVisited;
    public bool isBlueprintShopVisited;

    /// <summary>
    /// Raised by one for each player or staff milestone achieved.
    /// </summary>
    public int playerLevel;
    public int staffLevel;

    /// <summary>
    /// One entry per milestone asset, in the order of the library's milestone slots.
    /// </summary>
    public List<Milestone> milestones = new List<Milestone>();
}

[System.Serializable]
public class Milestone
{
    public string milestoneName;
    public bool isAchieved;

    public Milestone()
    {

    }

    public Milestone(string newMilestoneName)
    {
        milestoneName = newMilestoneName;
    }
}

[System.Serializable]
public class MilestoneJsonWrapper
{
    public MilestoneData milestoneData;
}

/// <summary>
/// Saved quest progress, written to Quest.json by QuestSaveLoadData.
/// </summary>
[System.Serializable]
public class QuestData
{
}

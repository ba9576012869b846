using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quest UI: the accepted quest list, the quest button badge and the quest items in the room
/// status. A room's questID holds 1 + the index of its quest in the quest cache; 0 means none.
/// </summary>
public class QuestDataHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private GameObject acceptedQuestListHolder;
    [SerializeField] private GameObject questNotificationIcon;
    [SerializeField] private Image leftQuestItemIcon;
    [SerializeField] private Image rightQuestItemIcon;

    /// <summary>
    /// One line per accepted quest: its name and the floor that holds it.
    /// </summary>
    public void UpdateAcceptedQuestList()
    {
        int line = 0;
        for (int floor = 0; floor < saveLoadData.playerData.floors.Count; floor++)
        {
            foreach (int questID in saveLoadData.playerData.floors[floor].room.questID)
            {
                QuestSO quest = GetQuest(questID);
                if (quest == null)
                {
                    continue;
                }
                Transform questLine = acceptedQuestListHolder.transform.GetChild(line);
                questLine.gameObject.SetActive(true);
                questLine.GetComponent<TextMeshProUGUI>().text = quest.questName + " - floor " + floor;
                line++;
            }
        }
        for (int i = line; i < acceptedQuestListHolder.transform.childCount; i++)
        {
            acceptedQuestListHolder.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The badge shows while any room holds a quest.
    /// </summary>
    public void ProcessQuestBottomButtonNotificationIcon()
    {
        bool hasQuest = false;
        foreach (Floor floor in saveLoadData.playerData.floors)
        {
            foreach (int questID in floor.room.questID)
            {
                hasQuest |= GetQuest(questID) != null;
            }
        }
        questNotificationIcon.SetActive(hasQuest);
    }

    public void UpdateQuestItemIconRoomStatus()
    {
        int[] questID = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.questID;
        QuestSO leftQuest = GetQuest(questID[0]);
        QuestSO rightQuest = GetQuest(questID[1]);

        leftQuestItemIcon.gameObject.SetActive(leftQuest != null);
        rightQuestItemIcon.gameObject.SetActive(rightQuest != null);
        if (leftQuest != null)
        {
            leftQuestItemIcon.sprite = leftQuest.questItem;
        }
        if (rightQuest != null)
        {
            rightQuestItemIcon.sprite = rightQuest.questItem;
        }
    }

    private QuestSO GetQuest(int questID)
    {
        if (questID <= 0)
        {
            return null;
        }
        return soCacheLoader.questSoCache[questID - 1];
    }
}

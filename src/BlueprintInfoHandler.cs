/*
 * Fills a room blueprint's info panel from the RoomSO asset loaded by name from Resources: the
 * name, portrait, description, the figures in the knowledge and fame lists, and the sprites of the
 * two required staff roles. UpdateBlueprintInfoCanvas is the only public entry point; it passes
 * the stats array to UpdateRoomStats and each required role through GetStaffRequiredSprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlueprintInfoHandler : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI roomName;
    [SerializeField]
    private Image blueprintIcon;
    [SerializeField]
    private SOCacheLoader soCacheLoader;
    [SerializeField]
    private TextMeshProUGUI roomDescription;
    [SerializeField]
    private Image leftStaffIcon;
    [SerializeField]
    private Image rightStaffIcon;
    [SerializeField]
    private GameObject knowledgeList;
    [SerializeField]
    private GameObject fameList;

    [Header("Sprite")]
    [SerializeField]
    private Sprite assistantSprite;
    [SerializeField]
    private Sprite doctorSprite;
    [SerializeField]
    private Sprite nurseSprite;
    [SerializeField]
    private Sprite surgeonSprite;
    [SerializeField]
    private Sprite chefSprite;
    [SerializeField]
    private Sprite janitorSprite;
    [SerializeField]
    private Sprite securitySprite;
    [SerializeField]
    private Sprite allStaffSprite;

    public void UpdateBlueprintInfoCanvas(string newRoomName)
    {
        string path = ConstVariable._scriptableObjectPathForRoom + "/" + newRoomName;
        // The name must match an asset under this folder, because Resources.Load returns null
        // otherwise and the lines below read fields from the result.
        RoomSO room = Resources.Load<RoomSO>(path);

        roomName.text = newRoomName;
        blueprintIcon.sprite = room.blueprintPotrait;
        roomDescription.text = room.description;
        UpdateRoomStats(room.roomStats);

        // staffRequired needs at least two entries: index 0 feeds the left icon and index 1 the
        // right.
        leftStaffIcon.sprite = GetStaffRequiredSprite(room.staffRequired[0]);
        rightStaffIcon.sprite = GetStaffRequiredSprite(room.staffRequired[1]);
    }

    private void UpdateRoomStats(RoomStats[] roomStats)
    {
        // The row count comes from the children of knowledgeList, so roomStats and fameList each
        // need at least that many entries.
        for (int j = 0; j < knowledgeList.transform.childCount; j++)
        {
            // Shows the midpoint of the income range, so incomes of 10 and 15 show as 12.
            int value = Mathf.RoundToInt((roomStats[j].minIncome + roomStats[j].maxIncome) / 2);
            knowledgeList.transform.GetChild(j).GetComponent<TextMeshProUGUI>().text = value.ToString();
            fameList.transform.GetChild(j).GetComponent<TextMeshProUGUI>().text = roomStats[j].fame.ToString();
        }
    }

    private Sprite GetStaffRequiredSprite(JobTitle newJobTitle)
    {
        switch (newJobTitle)
        {
            case JobTitle.Assistants:
                return assistantSprite;

            case JobTitle.Doctors:
                return doctorSprite;

            case JobTitle.Nurses:
                return nurseSprite;

            case JobTitle.Surgeons:
                return surgeonSprite;

            case JobTitle.Securities:
                return securitySprite;

            case JobTitle.Chefs:
                return chefSprite;

            case JobTitle.Janitors:
                return janitorSprite;

            case JobTitle.Any:
                return allStaffSprite;

            default:
                // Any other title, such as None, gives null, which clears the icon's sprite.
                return null;
        }
    }
}

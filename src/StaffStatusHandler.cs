/*
 * Fills the staff detail canvas for a slot clicked in the staff list. UpdateEmployeeStatusUI turns
 * the slot's filtered index into an index in the saved staff list. UpdateStaffUI then shows the
 * name, main stats with color and rarity star, the star rating, the passive buttons and the buff
 * totals. The selected staffID is written to the static staffIDSelectedInStaffCanvas and to
 * FloorSelectionMenuHandler.StaffIDSelected. StaffDataHandler, fetched from this same GameObject,
 * supplies star ratings, stat colors, rarity checks and star sprites.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StaffStatusHandler : MonoBehaviour
{
    [SerializeField]
    private StaffSaveLoadData staffSaveLoadData;
    [SerializeField]
    private SaveLoadData saveLoadData;
    /// <summary>
    /// Static, so the last staff shown is shared by every instance and can be read without a
    /// reference; UpdateStaffUI sets it each time it runs.
    /// </summary>
    public static int staffIDSelectedInStaffCanvas;

    [Header("Staff Status Canvas")]
    public GameObject staffStatusCanvas;
    [SerializeField]
    private Image staffStatusIcon;
    [SerializeField]
    private TextMeshProUGUI staffStatusNameText;
    /// <summary>
    /// Needs at least as many entries as the highest star rating and the most equipped passives a
    /// staff can have, since both index it directly.
    /// </summary>
    [SerializeField]
    private List<GameObject> staffPassiveButtons;
    [SerializeField]
    private Sprite staffPassiveButtonSprite;
    [SerializeField]
    private Sprite staffPassiveButtonPressedSprite;
    [SerializeField]
    private Sprite staffPassiveEquippedButtonSprite;
    [SerializeField]
    private Sprite staffPassiveEquippedButtonPressedSprite;

    [Header("Stats")]
    [SerializeField]
    private TextMeshProUGUI knowledegeText;
    [SerializeField]
    private TextMeshProUGUI fameText;
    [SerializeField]
    private TextMeshProUGUI maxStaminaText;

    [SerializeField]
    private TextMeshProUGUI knowledgeBuffText;
    [SerializeField]
    private TextMeshProUGUI fameBuffText;
    [SerializeField]
    private TextMeshProUGUI maxStaminaBuffText;

    [SerializeField]
    private GameObject knowledgeStar;
    [SerializeField]
    private GameObject fameStar;
    [SerializeField]
    private GameObject maxStaminaStar;

    [SerializeField]
    private Image starHolder;

    /// <summary>
    /// staffIndex is the slot's position in the filtered list. The portrait is copied from the
    /// slot's first child rather than looked up again.
    /// </summary>
    public void UpdateEmployeeStatusUI(int staffIndex, List<GameObject> staffSlots, SoCacheloader jobType)
    {
        staffStatusCanvas.SetActive(true);
        List<Staff> newStaffDataList = staffSaveLoadData.staffData.staff;
        staffStatusIcon.sprite = staffSlots[staffIndex].transform.GetChild(0).GetComponent<Image>().sprite;

        switch (jobType)
        {
            case SoCacheloader.Doctor:
                LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(staffIndex, newStaffDataList, SoCacheloader.Doctor);
                break;

            case SoCacheloader.Surgeon:
                LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(staffIndex, newStaffDataList, SoCacheloader.Surgeon);
                break;

            case SoCacheloader.Nurse:
                LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(staffIndex, newStaffDataList, SoCacheloader.Nurse);
                break;

            case SoCacheloader.Misc:
                LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(staffIndex, newStaffDataList, SoCacheloader.Misc);
                break;

            // The All tab passes None, and its list holds every saved staff in order, so the slot
            // index is already the saved index.
            default:
                UpdateStaffUI(staffIndex);
                FloorSelectionMenuHandler.StaffIDSelected = newStaffDataList[staffIndex].staffID;
                break;
        }
    }
    /// <summary>
    /// Maps a filtered index back to the saved list by counting the non-matching entries seen so
    /// far as staffIndexOffset. Example: saved [Nurse, Doctor, Nurse, Doctor], Doctor tab, slot 1.
    /// The two nurses push the offset to 2, and at i 3 the check 3 == 1 + 2 selects saved entry 3.
    /// Matching here uses jobType while StaffPanelHandler filters by jobTitle, so the mapping holds
    /// only when each staff's jobType corresponds to the tab that listed it.
    /// </summary>
    private void LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(int staffIndex, List<Staff> staffData, SoCacheloader jobType)
    {
        int staffIndexOffset = 0;
        for (int i = 0; i < staffData.Count; i++)
        {
            if (staffData[i].jobType == jobType)
            {
                if (i == staffIndex + staffIndexOffset)
                {
                    UpdateStaffUI(staffIndex + staffIndexOffset);
                    FloorSelectionMenuHandler.StaffIDSelected = staffData[staffIndex + staffIndexOffset].staffID;
                    // Stops at the first hit; if no entry matches, the text fields keep their
                    // previous contents.
                    break;
                }
            }
            else if (staffData[i].jobType != jobType)
            {
                staffIndexOffset++;
            }
        }
    }

    private void UpdateStaffUI(int staffIndex)
    {
        // staffIndex here indexes the full saved list, not the filtered one.
        List<Staff> staffDataFromFile = staffSaveLoadData.staffData.staff;
        List<Floor> floorsFromFile = saveLoadData.playerData.floors;

        staffStatusNameText.text = staffDataFromFile[staffIndex].staffName;
        staffIDSelectedInStaffCanvas = staffDataFromFile[staffIndex].staffID;

        StaffStats staffMainStats = staffDataFromFile[staffIndex].staffMainStats;

        // Requires StaffDataHandler on this GameObject; GetComponent returns null otherwise.
        StaffDataHandler staffDataHandler = GetComponent<StaffDataHandler>();

        knowledegeText.text = staffMainStats.knowledge.ToString();
        // Color and rarity star both come from StaffDataHandler for the stat's raw value. Each
        // star is set explicitly, so a previous staff's star never lingers.
        knowledegeText.color = staffDataHandler.ChangeStaffStatsTextColor(staffMainStats.knowledge, StaffStatsType.Knowledge, true);
        if (staffDataHandler.GetStaffStatsRarity(staffMainStats.knowledge, StaffStatsType.Knowledge))
        {
            knowledgeStar.SetActive(true);
        }
        else
        {
            knowledgeStar.SetActive(false);
        }

        fameText.text = staffMainStats.fame.ToString();
        fameText.color = staffDataHandler.ChangeStaffStatsTextColor(staffMainStats.fame, StaffStatsType.Fame, true);
        if (staffDataHandler.GetStaffStatsRarity(staffMainStats.fame, StaffStatsType.Fame))
        {
            fameStar.SetActive(true);
        }
        else
        {
            fameStar.SetActive(false);
        }

        // Shown as current over max, e.g. "40 / 60", while the color and star depend on max
        // stamina only.
        maxStaminaText.text = staffDataFromFile[staffIndex].stamina.ToString() + " / " + staffMainStats.maxStamina.ToString();
        maxStaminaText.color = staffDataHandler.ChangeStaffStatsTextColor(staffMainStats.maxStamina, StaffStatsType.MaxStamina, true);
        if (staffDataHandler.GetStaffStatsRarity(staffMainStats.maxStamina, StaffStatsType.MaxStamina))
        {
            maxStaminaStar.SetActive(true);
        }
        else
        {
            maxStaminaStar.SetActive(false);
        }

        UpdateBuffStatsUI(staffDataFromFile[staffIndex]);

        // A rating outside 1 to 3 leaves the previous staff's star sprite in place.
        if (GetComponent<StaffDataHandler>().GetStaffStar(staffDataFromFile[staffIndex]) == 3)
        {
            starHolder.sprite = GetComponent<StaffDataHandler>().threeStar;
        }
        else if (GetComponent<StaffDataHandler>().GetStaffStar(staffDataFromFile[staffIndex]) == 2)
        {
            starHolder.sprite = GetComponent<StaffDataHandler>().twoStar;
        }
        else if (GetComponent<StaffDataHandler>().GetStaffStar(staffDataFromFile[staffIndex]) == 1)
        {
            starHolder.sprite = GetComponent<StaffDataHandler>().oneStar;

        }

        UpdatePassiveEquippedTextAndButtonUI(staffDataFromFile[staffIndex]);
    }

    /// <summary>
    /// Resets every button to hidden, with the unequipped sprites and empty text. It then shows one
    /// button per star and writes equipped passives into consecutive buttons from 0, in passive
    /// order. Example: 3 stars and passives [unequipped, equipped, equipped] show three buttons,
    /// with buttons 0 and 1 labeled and button 2 left blank.
    /// </summary>
    private void UpdatePassiveEquippedTextAndButtonUI(Staff staffData)
    {
        for (int i = 0; i < staffPassiveButtons.Count; i++)
        {
            staffPassiveButtons[i].SetActive(false);
            staffPassiveButtons[i].GetComponent<Image>().sprite = staffPassiveButtonSprite;
            staffPassiveButtons[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty;
            // SpriteState is a struct, so the copy is edited and then assigned back to the Button.
            SpriteState spriteState = staffPassiveButtons[i].GetComponent<Button>().spriteState;
            spriteState.pressedSprite = staffPassiveButtonPressedSprite;
            staffPassiveButtons[i].GetComponent<Button>().spriteState = spriteState;
        }

        int staffStar = GetComponent<StaffDataHandler>().GetStaffStar(staffData);
        for (int i = 0; i < staffStar; i++)
        {
            staffPassiveButtons[i].SetActive(true);
        }

        int currentIndex = 0;
        for (int i = 0; i < staffData.staffPassives.Count; i++)
        {
            if (staffData.staffPassives[i].isEquipped == true)
            {
                staffPassiveButtons[currentIndex].GetComponent<Image>().sprite = staffPassiveEquippedButtonSprite;
                staffPassiveButtons[currentIndex].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = CheckForStaffPassive(staffData.staffPassives[i]);
                currentIndex++;
                // currentIndex has already been advanced, so currentIndex - 1 is the button just
                // labeled.
                SpriteState spriteState = staffPassiveButtons[currentIndex - 1].GetComponent<Button>().spriteState;
                spriteState.pressedSprite = staffPassiveEquippedButtonPressedSprite;
                staffPassiveButtons[currentIndex - 1].GetComponent<Button>().spriteState = spriteState;
            }
        }
    }

    /// <summary>
    /// Returns a label for the first nonzero field in this order: percentage knowledge, fame and
    /// max stamina, then raw knowledge, fame and max stamina. A passive with several nonzero fields
    /// is labeled by the first only, and one with none gets an empty string.
    /// </summary>
    private string CheckForStaffPassive(StaffPassive newStaffPassives)
    {
        if (newStaffPassives.staffStatsPercentage.knowledge != 0)
        {
            return "Knowledge + " + newStaffPassives.staffStatsPercentage.knowledge + " %";
        }
        else if (newStaffPassives.staffStatsPercentage.fame != 0)
        {
            return "Fame + " + newStaffPassives.staffStatsPercentage.fame + " %";
        }
        else if (newStaffPassives.staffStatsPercentage.maxStamina != 0)
        {
            return "Max stamina + " + newStaffPassives.staffStatsPercentage.maxStamina + " %";
        }
        else if (newStaffPassives.staffStatsRawAmount.knowledge != 0)
        {
            return "Knowledge + " + newStaffPassives.staffStatsRawAmount.knowledge;
        }
        else if (newStaffPassives.staffStatsRawAmount.fame != 0)
        {
            return "Fame + " + newStaffPassives.staffStatsRawAmount.fame;
        }
        else if (newStaffPassives.staffStatsRawAmount.maxStamina != 0)
        {
            return "Max stamina + " + newStaffPassives.staffStatsRawAmount.maxStamina;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Sums equipped passives per stat. Within the percentage fields only the first nonzero one
    /// counts, and the same holds within the raw fields, but one passive may add to both groups.
    /// Each buff is round(main stat × percent / 100) plus raw. For example, knowledge 120 with 10%
    /// and 5% equipped and raw 4 gives 18 + 4 = 22, shown as "+22". A total of zero or less leaves
    /// the text empty.
    /// </summary>
    public void UpdateBuffStatsUI(Staff newStaffData)
    {
        UpdatePassiveEquippedTextAndButtonUI(newStaffData);

        // Cleared first so a stat with no buff does not keep the previous staff's value.
        knowledgeBuffText.text = string.Empty;
        fameBuffText.text = string.Empty;
        maxStaminaBuffText.text = string.Empty;

        float percentageKnowledgePassiveCount = 0;
        float percentageFamePassiveCount = 0;
        float percentageMaxStaminaPassiveCount = 0;

        int rawKnowledgePassiveCount = 0;
        int rawFamePassiveCount = 0;
        int rawMaxStaminaPassiveCount = 0;

        for (int i = 0; i < newStaffData.staffPassives.Count; i++)
        {
            StaffPassive currentStaffPassive = newStaffData.staffPassives[i];

            if (currentStaffPassive.isEquipped)
            {
                if (currentStaffPassive.staffStatsPercentage.knowledge != 0)
                {
                    percentageKnowledgePassiveCount += currentStaffPassive.staffStatsPercentage.knowledge;
                }
                else if (currentStaffPassive.staffStatsPercentage.fame != 0)
                {
                    percentageFamePassiveCount += currentStaffPassive.staffStatsPercentage.fame;
                }
                else if (currentStaffPassive.staffStatsPercentage.maxStamina != 0)
                {
                    percentageMaxStaminaPassiveCount += currentStaffPassive.staffStatsPercentage.maxStamina;
                }

                if (currentStaffPassive.staffStatsRawAmount.knowledge != 0)
                {
                    rawKnowledgePassiveCount += currentStaffPassive.staffStatsRawAmount.knowledge;
                }
                else if (currentStaffPassive.staffStatsRawAmount.fame != 0)
                {
                    rawFamePassiveCount += currentStaffPassive.staffStatsRawAmount.fame;
                }
                else if (currentStaffPassive.staffStatsRawAmount.maxStamina != 0)
                {
                    rawMaxStaminaPassiveCount += currentStaffPassive.staffStatsRawAmount.maxStamina;
                }
            }
        }

        // Mathf.Round sends halves to the even integer, so 2.5 becomes 2 and 3.5 becomes 4.
        int knowledgeBuffAmount = (int)(Mathf.Round(newStaffData.staffMainStats.knowledge * (percentageKnowledgePassiveCount / 100)));
        knowledgeBuffAmount += rawKnowledgePassiveCount;
        if (knowledgeBuffAmount > 0)
        {
            knowledgeBuffText.text = "+" + knowledgeBuffAmount;
        }

        int fameBuffAmount = (int)(Mathf.Round(newStaffData.staffMainStats.fame * (percentageFamePassiveCount / 100)));
        fameBuffAmount += rawFamePassiveCount;
        if (fameBuffAmount > 0)
        {
            fameBuffText.text = "+" + fameBuffAmount;
        }

        int maxStaminaBuffAmount = (int)(Mathf.Round(newStaffData.staffMainStats.maxStamina * (percentageMaxStaminaPassiveCount / 100)));
        maxStaminaBuffAmount += rawMaxStaminaPassiveCount;
        if (maxStaminaBuffAmount > 0)
        {
            maxStaminaBuffText.text = "+" + maxStaminaBuffAmount;
        }
    }
}

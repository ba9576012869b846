/*
 * Builds the staff list page. InitializeStaffPanelSlots gathers the prebuilt slot objects, and
 * each tab button sets a job filter, recolors the page and calls UpdateStaffSlot. That method
 * rebuilds staffDataList from the saved staff, filtered by tab. UpdateStaffSlotUI then fills the
 * first slots in order with portrait, assignment, star rating and passive notification, and hands
 * the count to StaffPanelRectHandler for scrolling. A slot click passes its position in the
 * filtered list and the tab's cache type to StaffStatusHandler, which maps it back to the saved
 * staff entry. Buying extra staff slots for gems is also handled here.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StaffPanelHandler : MonoBehaviour
{
    [SerializeField]
    private StaffDataHandler staffDataHandler;
    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField]
    private SaveLoadData saveLoadData;
    [SerializeField]
    private StaffSaveLoadData staffSaveLoadData;
    [SerializeField]
    private GameObject staffSlotHolder;
    [SerializeField]
    private SOCacheLoader soCacheLoader;
    [SerializeField]
    private StaffStatusHandler staffStatusHandler;
    [SerializeField]
    private GameObject staffPageBG;
    [SerializeField]
    private StaffPanelRectHandler staffPanelRectHandler;
    [SerializeField]
    private GameObject staffStatusCanvas;
    [SerializeField]
    private CurrencyManager currencyManager;
    [SerializeField]
    private PopupCanvasManager popupCanvasManager;
    [SerializeField]
    private SoundManager soundManager;
    /// <summary>
    /// Filled by InitializeStaffPanelSlots in child order. Its length caps how many staff can be
    /// shown and how high staffSlots may grow.
    /// </summary>
    public List<GameObject> staffPanelSlots;
    /// <summary>
    /// The staff shown under the current tab, in saved order; entry i is drawn into slot i of
    /// staffPanelSlots.
    /// </summary>
    private List<Staff> staffDataList = new List<Staff>();

    [Header("Staff slots")]
    [SerializeField]
    private GameObject addStaffSlotCanvas;
    [SerializeField]
    private TextMeshProUGUI staffSlotCountText;

    [Header("Buttons")]
    [SerializeField]
    private GameObject doctorTabButton;
    [SerializeField]
    private GameObject nurseTabButton;
    [SerializeField]
    private GameObject surgeonTabButton;
    [SerializeField]
    private GameObject miscTabButton;

    [Header("Sprites")]
    [SerializeField]
    private Sprite staffSlotSprite;
    [SerializeField]
    private Sprite staffSlotWorkingSprite;
    [SerializeField]
    private Sprite oneStarSprite;
    [SerializeField]
    private Sprite twoStarsSprite;
    [SerializeField]
    private Sprite threeStarsSprite;
    /// <summary>
    /// The current tab filter read by UpdateStaffSlot; each tab button sets it together with
    /// staffCacheType.
    /// </summary>
    private StaffPanelType staffPanelType;
    /// <summary>
    /// Passed to StaffStatusHandler on a slot click so it can turn a filtered slot index back into
    /// an index into the full staff list. The All tab uses None.
    /// </summary>
    private SoCacheloader staffCacheType;


    /// <summary>
    /// Takes the slots from the holder's first child. Each call appends to staffPanelSlots and adds
    /// a listener, so it must run before any refresh indexes the list. A repeated call would list
    /// every slot twice.
    /// </summary>
    public void InitializeStaffPanelSlots()
    {
        Transform staffSlotsTransform = staffSlotHolder.transform.GetChild(0);
        for (int i = 0; i < staffSlotsTransform.childCount; i++)
        {
            GameObject staffSlot = staffSlotsTransform.GetChild(i).gameObject;
            staffPanelSlots.Add(staffSlot);
            // Copied so each lambda captures its own index; capturing i directly would give every
            // listener the shared loop variable's final value.
            int slotIndex = i;
            staffPanelSlots[i].GetComponent<Button>().onClick.AddListener(() => TaskOnClick(slotIndex));
            // Slot objects are renamed to their index, so the third child becomes "2".
            staffPanelSlots[i].name = i.ToString();
        }
    }

    /// <summary>
    /// i is the slot's position in the filtered list, not in the saved staff list.
    /// </summary>
    private void TaskOnClick(int i)
    {
        staffStatusHandler.UpdateEmployeeStatusUI(i, staffPanelSlots, staffCacheType);
        soundManager.PlaySelectMenuSFX();
    }

    /// <summary>
    /// Order matters: ResetStaffSlot clears staffDataList and hides every slot first. The filter
    /// loop therefore starts from empty, and slots left over from a longer previous list stay
    /// hidden.
    /// </summary>
    public void UpdateStaffSlot()
    {
        ResetStaffSlot();

        UpdateStaffSlotCountUI();

        // The loop walks the saved list in order, so the filtered list keeps the saved relative
        // order, which StaffStatusHandler relies on when it maps indexes back.
        List<Staff> staffDataListFromFile = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffDataListFromFile.Count; i++)
        {
            switch (staffPanelType)
            {
                case StaffPanelType.All:
                    staffDataList.Add(staffDataListFromFile[i]);
                    break;
                case StaffPanelType.Doctor:
                    if (staffDataListFromFile[i].jobTitle == JobTitle.Doctors)
                    {
                        staffDataList.Add(staffDataListFromFile[i]);
                    }
                    break;
                case StaffPanelType.Nurse:
                    if (staffDataListFromFile[i].jobTitle == JobTitle.Nurses)
                    {
                        staffDataList.Add(staffDataListFromFile[i]);
                    }
                    break;
                case StaffPanelType.Surgeon:
                    if (staffDataListFromFile[i].jobTitle == JobTitle.Surgeons)
                    {
                        staffDataList.Add(staffDataListFromFile[i]);
                    }
                    break;
                // Misc groups four job titles; any other title appears only under the All tab.
                case StaffPanelType.Misc:
                    if (staffDataListFromFile[i].jobTitle == JobTitle.Assistants
                    || staffDataListFromFile[i].jobTitle == JobTitle.Chefs
                    || staffDataListFromFile[i].jobTitle == JobTitle.Janitors
                    || staffDataListFromFile[i].jobTitle == JobTitle.Securities)
                    {
                        staffDataList.Add(staffDataListFromFile[i]);
                    }
                    break;
            }
        }
        UpdateStaffSlotUI();
    }

    private void UpdateStaffSlotCountUI()
    {
        // Shows the total saved staff against owned slots, e.g. "12/20", whichever tab is active.
        staffSlotCountText.text = staffSaveLoadData.staffData.staff.Count + "/" + saveLoadData.playerData.staffSlots;
    }

    private void ResetStaffSlot()
    {
        staffDataList = new List<Staff>();

        for (int i = 0; i < staffPanelSlots.Count; i++)
        {
            staffPanelSlots[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Needs staffDataList.Count to be no larger than staffPanelSlots.Count, since slot i is
    /// indexed directly.
    /// </summary>
    private void UpdateStaffSlotUI()
    {
        RectTransform staffSlotHolderRectTransform = staffSlotHolder.GetComponent<RectTransform>();

        // The holder shifts from x -7 to x -14 once there are more than 16 staff.
        // StaffPanelRectHandler turns on vertical scrolling at the same threshold.
        if (staffDataList.Count <= 16)
        {
            staffSlotHolderRectTransform.localPosition = new Vector2(-7f, staffSlotHolder.transform.localPosition.y);
        }
        else
        {
            staffSlotHolderRectTransform.localPosition = new Vector2(-14f, staffSlotHolder.transform.localPosition.y);
        }

        for (int i = 0; i < staffDataList.Count; i++)
        {
            staffPanelSlots[i].gameObject.SetActive(true);

            // staff image set
            staffPanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = GetStaffSprite(staffDataList[i].jobTitle, staffDataList[i].staffName);

            // status image
            // if not assigned to any floor yet
            if (staffDataList[i].floorNumber == 999)
            {
                staffPanelSlots[i].GetComponent<Image>().sprite = staffSlotSprite;
                staffPanelSlots[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
            }
            else if (staffDataList[i].floorNumber != 999)
            {
                // Any floorNumber other than 999 counts as assigned, so the working frame and
                // roomName are shown.
                staffPanelSlots[i].GetComponent<Image>().sprite = staffSlotWorkingSprite;
                staffPanelSlots[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = staffDataList[i].roomName;
            }

            // staff star
            switch (staffDataHandler.GetStaffStar(staffDataList[i]))
            {
                // A star value outside 1 to 3 leaves whatever sprite the slot had from its
                // previous use.
                case 1:
                    staffPanelSlots[i].transform.GetChild(2).GetComponent<Image>().sprite = oneStarSprite;
                    break;
                case 2:
                    staffPanelSlots[i].transform.GetChild(2).GetComponent<Image>().sprite = twoStarsSprite;
                    break;
                case 3:
                    staffPanelSlots[i].transform.GetChild(2).GetComponent<Image>().sprite = threeStarsSprite;
                    break;
            }

            // bubble notif
            EnableOrDisableStaffPssiveNotif(staffDataList[i]);
        }

        // Runs after the loop, so the scroll rect is set for the final count; with zero staff it
        // still resets the panel position.
        staffPanelRectHandler.UpdateStaffPanelRect(staffDataList.Count);
    }
    /// <summary>
    /// Looks up the portrait by exact staffName match within the cache for the job's category and
    /// returns the first match. An unknown name or job title yields null.
    /// </summary>
    private Sprite GetStaffSprite(JobTitle newJobTitle, string staffName)
    {
        switch (newJobTitle)
        {
            case JobTitle.Doctors:
                for (int i = 0; i < soCacheLoader.doctorSOCache.Length; i++)
                {
                    if (staffName == soCacheLoader.doctorSOCache[i].staffName)
                    {
                        return soCacheLoader.doctorSOCache[i].sprite;
                    }
                }
                return null;
            case JobTitle.Surgeons:
                for (int i = 0; i < soCacheLoader.surgeonSOCache.Length; i++)
                {
                    if (staffName == soCacheLoader.surgeonSOCache[i].staffName)
                    {
                        return soCacheLoader.surgeonSOCache[i].sprite;
                    }
                }
                return null;
            case JobTitle.Nurses:
                for (int i = 0; i < soCacheLoader.nurseSOCache.Length; i++)
                {
                    if (staffName == soCacheLoader.nurseSOCache[i].staffName)
                    {
                        return soCacheLoader.nurseSOCache[i].sprite;
                    }
                }
                return null;
            // These four titles share the misc cache, matching the Misc tab's grouping.
            case JobTitle.Assistants:
            case JobTitle.Securities:
            case JobTitle.Chefs:
            case JobTitle.Janitors:
                for (int i = 0; i < soCacheLoader.miscSoCache.Length; i++)
                {
                    if (staffName == soCacheLoader.miscSoCache[i].staffName)
                    {
                        return soCacheLoader.miscSoCache[i].sprite;
                    }
                }
                return null;
        }
        return null;
    }

    /// <summary>
    /// Shows the slot's notification bubble (child 3) only when the star rating exceeds the number
    /// of equipped passives and at least one passive is unequipped. For example, 3 stars with 1
    /// equipped and 2 unequipped shows it, while 2 stars with 2 equipped hides it.
    /// </summary>
    public void EnableOrDisableStaffPssiveNotif(Staff staffData)
    {
        List<StaffPassive> staffPassive = staffData.staffPassives;
        int equippedPassiveCount = 0;
        int unequippedPassiveCount = 0;
        for (int j = 0; j < staffPassive.Count; j++)
        {
            if (staffPassive[j].isEquipped)
            {
                equippedPassiveCount++;
            }
            else if (!staffPassive[j].isEquipped)
            {
                unequippedPassiveCount++;
            }
        }

        // The slot is found by staffID in the current filtered list; with no match, currentIndex
        // stays 0.
        int currentIndex = 0;
        for (int j = 0; j < staffDataList.Count; j++)
        {
            if (staffDataList[j].staffID == staffData.staffID)
            {
                currentIndex = j;
                break;
            }
        }

        int staffStar = staffDataHandler.GetStaffStar(staffData);
        if (staffStar > equippedPassiveCount)
        {
            if (unequippedPassiveCount > 0)
            {
                staffPanelSlots[currentIndex].transform.GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                staffPanelSlots[currentIndex].transform.GetChild(3).gameObject.SetActive(false);
            }
        }
        else
        {
            staffPanelSlots[currentIndex].transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    #region Event Click Buttons

    public void AllStaffButton()
    {
        soundManager.PlaySelectMenuSFX();
        // Calls ResetStaffTabButton directly, so no category tab is raised.
        staffPanelType = StaffPanelType.All;
        staffCacheType = SoCacheloader.None;
        staffPageBG.GetComponent<Image>().color = new Color(1f, 0.89f, 0.713725f);
        ResetStaffTabButton();
        UpdateStaffSlot();
    }

    public void DoctorButton()
    {
        soundManager.PlaySelectMenuSFX();
        staffPanelType = StaffPanelType.Doctor;
        staffCacheType = SoCacheloader.Doctor;
        staffPageBG.GetComponent<Image>().color = new Color(0.52157f, 0.69412f, 0.7333f);
        UpdateStaffTabButton(doctorTabButton);
        UpdateStaffSlot();
    }

    public void SurgeonButton()
    {
        soundManager.PlaySelectMenuSFX();
        staffPanelType = StaffPanelType.Surgeon;
        staffCacheType = SoCacheloader.Surgeon;
        staffPageBG.GetComponent<Image>().color = new Color(0.8745f, 0.8235f, 0.5686f);
        UpdateStaffTabButton(surgeonTabButton);
        UpdateStaffSlot();
    }

    public void NurseButton()
    {
        soundManager.PlaySelectMenuSFX();
        staffPanelType = StaffPanelType.Nurse;
        staffCacheType = SoCacheloader.Nurse;
        staffPageBG.GetComponent<Image>().color = new Color(0.886f, 0.4784f, 0.3882f);
        UpdateStaffTabButton(nurseTabButton);
        UpdateStaffSlot();
    }

    public void MiscButton()
    {
        soundManager.PlaySelectMenuSFX();
        staffPanelType = StaffPanelType.Misc;
        staffCacheType = SoCacheloader.Misc;
        staffPageBG.GetComponent<Image>().color = new Color(0.9255f, 0.651f, 0.706f);
        UpdateStaffTabButton(miscTabButton);
        UpdateStaffSlot();
    }

    /// <summary>
    /// Only opens the confirmation canvas; the purchase happens in ConfirmAddStaffSlotButton.
    /// </summary>
    public void AddStaffSlotButton()
    {
        soundManager.PlaySelectMenuSFX();
        addStaffSlotCanvas.SetActive(true);
    }

    /// <summary>
    /// Costs 100 gems for 5 more slots, checked in that order, so a player short of gems sees the
    /// gem error even when at the slot limit. The slots never pass the panel's slot count.
    /// </summary>
    public void ConfirmAddStaffSlotButton()
    {
        if (saveLoadData.playerData.gem < 100)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems");
        }
        else if (saveLoadData.playerData.staffSlots + 5 > staffPanelSlots.Count)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("You have reached maximum number of staff slots");
        }
        else
        {
            // Slots are raised before the 100 gems are deducted, and then the count text is
            // refreshed. The filtered list is not rebuilt, since only the slot total changed.
            saveLoadData.playerData.staffSlots += 5;
            currencyManager.DeductGem(100);
            UpdateStaffSlotCountUI();
            popupCanvasManager.ActivateInfoCanvas("Staff Slot", "Staff slot increased by 5 slots");
        }

        // The sound and the closing of the canvas run on every branch, success or error.
        soundManager.PlaySelectMenuSFX();
        addStaffSlotCanvas.SetActive(false);
    }

    public void CancelAddStaffSlotButotn()
    {
        soundManager.PlayCancelMenuSFX();
        addStaffSlotCanvas.SetActive(false);
    }


    #endregion

    /// <summary>
    /// Besides lowering every tab's label and hiding each tab's second child, this hides the staff
    /// status canvas, so switching tabs closes any open staff detail.
    /// </summary>
    private void ResetStaffTabButton()
    {
        staffStatusCanvas.SetActive(false);
        doctorTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(2, -1);
        nurseTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, -1);
        surgeonTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, -1);
        miscTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, -1);

        doctorTabButton.transform.GetChild(1).gameObject.SetActive(false);
        nurseTabButton.transform.GetChild(1).gameObject.SetActive(false);
        surgeonTabButton.transform.GetChild(1).gameObject.SetActive(false);
        miscTabButton.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets all tabs first, so only the given tab ends up raised (label at y 16) with its second
    /// child shown.
    /// </summary>
    private void UpdateStaffTabButton(GameObject tabButton)
    {
        ResetStaffTabButton();
        tabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, 16);
        tabButton.transform.GetChild(1).gameObject.SetActive(true);
    }
}

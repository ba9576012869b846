/*
 * Runs the library menu, which switches among three pages (staff, blueprints, milestones) and
 * keeps their panels in step with saved player data. Start wires up the blueprint slot buttons
 * once, and the tab buttons then show one page, restyle the tab strip and, for blueprints, refresh
 * the owned/needed counts. Clicking an unlocked blueprint slot records its index in
 * blueprintSlotSelectedIndex, which the info, sell and confirm handlers all read. Selling turns a
 * chosen number of copies into blueprint tickets by rarity and saves. Staff and milestone panels
 * are filled by public initialize and update calls, and a milestone click shows its description
 * and reward from the cached milestone assets.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LibraryMenuControlHandler : MonoBehaviour
{
    [SerializeField] SOCacheLoader soCacheLoader;
    [SerializeField] GameObject blueprintSelectedButton;
    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] GameObject blueprintTicketCanvas;
    [SerializeField] PopupCanvasManager popupCanvasManager;
    [SerializeField] CurrencyManager currencyManager;
    [SerializeField] SoundManager soundManager;
    
    [Header("Blueprint")]
    [SerializeField] BlueprintCollectionSaveLoadData blueprintCollectionSaveLoadData;
    [SerializeField] GameObject blueprintPage;
    [SerializeField] Button blueprintButton;
    [SerializeField] RectTransform blueprintTab;
    [SerializeField] ScrollRect blueprintHolder;
    public GameObject blueprintInfoCanvas;
    [SerializeField] BlueprintInfoHandler blueprintInfoHandler;
    /// <summary>
    /// Index of the last clicked unlocked blueprint slot; starts at 0 and is used to index both the
    /// panel list and the player's roomBlueprint list, so those lists must share the same order.
    /// </summary>
    int blueprintSlotSelectedIndex;
    
    [Header("Staff")]
    [SerializeField] StaffCollectionSaveLoadData staffCollectionSaveLoadData;
    [SerializeField] GameObject staffPage;
    [SerializeField] Button staffButton;
    [SerializeField] RectTransform staffTab;
    [SerializeField] TextMeshProUGUI staffTitle;
    [SerializeField] GameObject allStaffPage;

    [Header("Milestone")]
    [SerializeField] MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] GameObject milestoneHolder;
    [SerializeField] GameObject milestonePage;
    [SerializeField] Button milestoneButton;
    [SerializeField] RectTransform milestoneTab;
    [SerializeField] GameObject milestoneInfoCanvas;
    [SerializeField] GameObject milestoneInfoBG;
    [SerializeField] GameObject milestoneInfoAchievedIcon;
    [SerializeField] GameObject milestoneInfoAchievedStar;
    [SerializeField] TextMeshProUGUI milestoneInfoTitle;
    [SerializeField] TextMeshProUGUI milestoneDescText;
    [SerializeField] TextMeshProUGUI milestoneRewardText;
    public List<GameObject> milestonePanelSlots;

    [Header("Sell Blueprint")]
    [SerializeField] GameObject sellBlueprintCanvas;
    [SerializeField] Image blueprintToSellIcon;
    [SerializeField] Image blueprintToSellRarityIcon;
    [SerializeField] TextMeshProUGUI blueprintToSellAmount;
    [SerializeField] TextMeshProUGUI blueprintToSellNameText;
    /// <summary>
    /// Number of copies chosen in the sell dialog; the arrow buttons keep it between 1 and the
    /// owned amount, and it is reset to 1 whenever the dialog opens.
    /// </summary>
    int amountBlueprintToSell = 1;

    [Header("Sprite")]
    [SerializeField] Sprite milestoneAchievedBGSprite;
    [SerializeField] Sprite milestoneNotAchievedBGSprite;
    [SerializeField] Sprite milestoneAchievedIconSprite;
    [SerializeField] Sprite milestoneNotAchievedIconSprite;
    [SerializeField] Sprite buttonTapSprite;
    [SerializeField] Sprite buttonNotTapSprite;
    [SerializeField] Sprite bronzeDroplet;
    [SerializeField] Sprite silverDroplet;
    [SerializeField] Sprite goldDroplet;


    string blueprintSelectedName;

    /// <summary>
    /// Filled by InitializeBlueprintPage in the sibling order of the holder's first child; list
    /// position i is the slot index passed to the click handler.
    /// </summary>
    public List<GameObject> blueprintPanelSlots;

    /// <summary>
    /// Only the blueprint page is built here; the staff and milestone pages are built only when
    /// their public initialize methods are called.
    /// </summary>
    private void Start()
    {
        InitializeBlueprintPage();
    }

    /// <summary>
    /// Puts the menu back to its default state, the staff page with its tab raised, without playing
    /// a sound; otherwise it matches StaffTabButton.
    /// </summary>
    public void ResetLibraryPage()
    {
        staffPage.SetActive(true);
        blueprintPage.SetActive(false);
        milestonePage.SetActive(false);

        // The reset must run before the play call, since it lowers and un-highlights every tab,
        // including the one about to be raised.
        ResetButtonTabAnimation();

        blueprintSelectedButton.SetActive(false);
        milestoneInfoCanvas.SetActive(false);

        PlayButtonTabAnimation(staffTab,staffButton);
    }

    #region TABS

    public void StaffTabButton()
    {
        soundManager.PlaySelectMenuSFX();
        blueprintPage.SetActive(false);
        staffPage.SetActive(true);
        milestonePage.SetActive(false);

        ResetButtonTabAnimation();

        PlayButtonTabAnimation(staffTab,staffButton);
        blueprintSelectedButton.SetActive(false);

        milestoneInfoCanvas.SetActive(false);
    }

    /// <summary>
    /// Unlike the other two tabs, this one leaves the selection marker as it is, so a previously
    /// chosen slot stays marked when the page is shown again.
    /// </summary>
    public void BlueprintTabButton()
    {
        soundManager.PlaySelectMenuSFX();
        blueprintPage.SetActive(true);
        staffPage.SetActive(false);
        milestonePage.SetActive(false);
        ResetButtonTabAnimation(); 
        PlayButtonTabAnimation(blueprintTab,blueprintButton);

        // Counts are rebuilt on every visit so the slots reflect the current saved amounts.
        UpdateLibraryBlueprintPanel();

        milestoneInfoCanvas.SetActive(false);
    }
    public void MilestoneTabButton()
    {
        soundManager.PlaySelectMenuSFX();
        milestonePage.SetActive(true);
        blueprintPage.SetActive(false);
        staffPage.SetActive(false);
        
        ResetButtonTabAnimation();
        PlayButtonTabAnimation(milestoneTab,milestoneButton);
        
        blueprintSelectedButton.SetActive(false);

        milestoneInfoCanvas.SetActive(false);
    }

    /// <summary>
    /// Raises the given tab 14 units above its resting local position and gives its button the
    /// tapped sprite; ResetButtonTabAnimation undoes both for all three tabs.
    /// </summary>
    void PlayButtonTabAnimation(RectTransform buttonRect, Button buttonImage)
    {
        buttonRect.localPosition = new Vector2(0,14);
        buttonImage.GetComponent<Image>().sprite = buttonTapSprite;
    }

    void ResetButtonTabAnimation()
    {
        blueprintButton.GetComponent<Image>().sprite = buttonNotTapSprite;
        staffButton.GetComponent<Image>().sprite = buttonNotTapSprite;
        milestoneButton.GetComponent<Image>().sprite = buttonNotTapSprite;

        blueprintTab.localPosition = new Vector2(0,0);
        // Vector3(0,0) gives z = 0, the same result as the Vector2 used for the blueprint tab.
        staffTab.localPosition = new Vector3(0,0);
        milestoneTab.localPosition = new Vector3(0,0);
    }
    #endregion

    #region STAFF
    /// <summary>
    /// Child i of the staff panel container takes its sprite and name from allSoCache[i], so the
    /// cache needs at least as many entries as there are panels, in display order. The names
    /// written here are the keys UpdateStaffPage matches against, so this must run first.
    /// </summary>
    public void InitiateStaffPageLibrary()
    {
        // find all staff page panel
        Transform StaffPagePanel = allStaffPage.transform.GetChild(0);
        for (int i = 0; i < StaffPagePanel.childCount; i++)
        {
            // set the image panel staff to the all staff image
            StaffPagePanel.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().sprite 
                = soCacheLoader.allSoCache[i].sprite;
            
            StaffPagePanel.transform.GetChild(i).name = soCacheLoader.allSoCache[i].staffName;
        }
    }

    /// <summary>
    /// Compares each panel's name with every saved staff entry; a match tints the panel's first
    /// child image white if unlocked or grey (0.4) if locked. Panels with no matching name keep
    /// their current colour, and if the save holds duplicate names each match applies, the last one
    /// winning.
    /// </summary>
    public void UpdateStaffPage()
    {
        // find all staff game object
        Transform StaffPagePanel = allStaffPage.transform.GetChild(0);
        
        // get the staff collection in the saveloader
        List<StaffCollection> staffCollections = staffCollectionSaveLoadData.staffCollectionData.staffCollections;

        for (int i = 0; i < StaffPagePanel.childCount; i++)
        {
            for (int j = 0; j < staffCollections.Count; j++)
            {
                // if the panel name == staff name of the collection
                if (StaffPagePanel.GetChild(i).name == staffCollections[j].staffName)
                {
                    // if staff is unlocked then the image button shows full colour and locked shows grey
                    if (staffCollections[j].isUnlocked)
                    {
                        StaffPagePanel.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1);
                    }
                    else if(!staffCollections[j].isUnlocked)
                    {
                        StaffPagePanel.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                    }
                }
            }
        }
    }
    #endregion

    #region BLUEPRINT
    // this is for library blueprint slot panel
    private void InitializeBlueprintPage()
    {
        // Slots are the children of the scroll holder's first child, taken in sibling order.
        Transform togglePanels = blueprintHolder.transform.GetChild(0);
        for (int i = 0; i < togglePanels.childCount; i++)
        {
            GameObject togglePanelBlueprintObject = togglePanels.GetChild(i).gameObject;
            blueprintPanelSlots.Add(togglePanelBlueprintObject);
            // Copying i into a per-iteration local gives each listener its own index; a lambda
            // capturing the loop variable itself would see its final value.
            int j = i;
            // add listener to each blueprint panel button
            blueprintPanelSlots[i].GetComponent<Button>().onClick
                .AddListener(() => BlueprintTaskOnClick(j));
            // Index names remain only on slots beyond the player's blueprint list; the next loop
            // overwrites the rest with blueprint names, which OpenBlueprintInfoButton later passes
            // on.
            blueprintPanelSlots[i].name = i.ToString();
        }
        
        // The loop below indexes blueprintPanelSlots by blueprint position, so the player list
        // must not have more entries than there are slots.
        List<RoomBlueprint> saveLoadBlueprint = saveLoadData.playerData.roomBlueprint;

        // this is for room blueprints in player data, input info
        for (int i = 0; i < saveLoadBlueprint.Count; i++)
        {
            blueprintPanelSlots[i].name = saveLoadBlueprint[i].blueprintName;
            
            // The RoomSO asset is loaded from Resources by the blueprint name under the room path,
            // so the saved name must match the asset name exactly.
            blueprintPanelSlots[i].GetComponent<Image>().sprite =
                Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom +"/"+ saveLoadBlueprint[i].blueprintName).blueprintCountPotrait;
            
            blueprintPanelSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = 
                saveLoadBlueprint[i].blueprintName;

            // Only the label is respelled; the panel name keeps the saved spelling so lookups by
            // name still match.
            if(saveLoadBlueprint[i].blueprintName == "Doctors Lounge")
            {
                blueprintPanelSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
                    "Doctor's Lounge";
            }

            if (saveLoadBlueprint[i].blueprintName == "XRay Room")
            {
                blueprintPanelSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
                    "X-Ray\nRoom";
            }
            
            // The third child shows the droplet chosen from the blueprint's build cost.
            blueprintPanelSlots[i].transform.GetChild(2).GetComponent<Image>().sprite =
                GetBlueprintDroplet(saveLoadBlueprint[i].costToBuild);
        }
    }

    /// <summary>
    /// Maps build cost to a droplet tier: 3 is bronze, 4 silver, 5 gold; any other cost returns
    /// null, leaving the image without a sprite.
    /// </summary>
    Sprite GetBlueprintDroplet(int costToBuild)
    {
        switch (costToBuild)
        {
            case 3:
                return bronzeDroplet;
            case 4:
                return silverDroplet;
            case 5:
                return goldDroplet;
            default:
                return null;
        }
    }
    
    // button for all layout reference
    void BlueprintTaskOnClick(int i)
    {
        // The sound plays for any slot, but only an unlocked entry at the same index in the
        // collection moves the marker and changes the selection; clicking a locked slot keeps the
        // previous selection.
        soundManager.PlaySelectMenuSFX();
        List<BlueprintCollection> blueprintCollections = blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;
        if (blueprintCollections[i].isUnlocked)
        {
            MoveBlueprintSelectedButton(i);
            blueprintSlotSelectedIndex = i;
        }
        else
        {
            return;
        }
    }

    void MoveBlueprintSelectedButton(int slotPanelIndex)
    {
        // Reparenting to the slot container puts the marker in the same local space as the slots,
        // so a slot's localPosition can be reused; a slot at (120, 300) places the marker at (121,
        // 260).
        blueprintSelectedButton.transform.parent = blueprintHolder.transform.GetChild(0);
        Vector3 posSlotPanel = blueprintPanelSlots[slotPanelIndex].GetComponent<RectTransform>().localPosition;
        blueprintSelectedButton.GetComponent<RectTransform>().localPosition = new Vector2(posSlotPanel.x+1,posSlotPanel.y-40);
        // Toggling off then on fires the marker's OnDisable and OnEnable even when it was already
        // showing, restarting any enable-driven behaviour.
        blueprintSelectedButton.SetActive(false);
        blueprintSelectedButton.SetActive(true);
    }

    private void UpdateLibraryBlueprintPanel()
    {
        /*1. get all the blueprint that player currently have and the blueprint collection
         *2. check if blueprint collection unlocked or not for display locked sprite
         *3. if unlocked then update number of blueprint in slot
         */
        
        List<RoomBlueprint> roomBlueprints =  saveLoadData.playerData.roomBlueprint;
        // Both lists are read by the same index i, so they must be in the same order, and
        // roomBlueprints must be at least as long as the collection list.
        List<BlueprintCollection> blueprintCollections =
            blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;

        for (int i = 0; i < blueprintCollections.Count; i++)
        {
            if (blueprintCollections[i].isUnlocked)
            {
                // Child 3 is hidden for unlocked entries and is never shown again by this method.
                blueprintPanelSlots[i].transform.GetChild(3).gameObject.SetActive(false);
            }
            // The label reads owned over cost, so 2 owned of a 5-cost blueprint gives "2/5"; it is
            // written whether or not the slot is unlocked.
            blueprintPanelSlots[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                $"{roomBlueprints[i].blueprintAmount}/{roomBlueprints[i].costToBuild}";
        }
    }

    
    // blueprint info canvas
    public void OpenBlueprintInfoButton()
    {
        soundManager.PlaySelectMenuSFX();
        // Passes the slot's name, which is the blueprint name set during initialization, to the
        // info handler before showing the canvas.
        blueprintInfoHandler.UpdateBlueprintInfoCanvas(blueprintPanelSlots[blueprintSlotSelectedIndex].name);
        blueprintInfoCanvas.SetActive(true);
    }
    public void CloseBlueprintInfoButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprintInfoCanvas.SetActive(false);
    }
    
    // selling blueprint
    public void OpenSellBlueprintButton()
    {
        RoomBlueprint newBlueprint = saveLoadData.playerData.roomBlueprint[blueprintSlotSelectedIndex];
        // With zero copies owned the dialog stays closed and an error popup appears instead.
        if (newBlueprint.blueprintAmount != 0)
        {
            soundManager.PlaySelectMenuSFX();
            sellBlueprintCanvas.SetActive(true);
            blueprintToSellNameText.text = newBlueprint.blueprintName;
            blueprintToSellIcon.sprite = 
                Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom +"/"+ newBlueprint.blueprintName).blueprintPotrait;
            // Resetting to 1 stops a count left from a previous blueprint from exceeding this
            // one's owned amount.
            amountBlueprintToSell = 1;
            blueprintToSellAmount.text = amountBlueprintToSell.ToString();
            // None leaves the rarity icon showing whatever sprite it had from the last opening.
            switch (newBlueprint.roomRarity)
            {
                case RoomRarity.None:
                    break;
                case RoomRarity.Bronze:
                    blueprintToSellRarityIcon.sprite = bronzeDroplet;
                    break;
                case RoomRarity.Silver:
                    blueprintToSellRarityIcon.sprite = silverDroplet;
                    break;
                case RoomRarity.Gold:
                    blueprintToSellRarityIcon.sprite = goldDroplet;
                    break;
            }
            
        }
        else
        {
            popupCanvasManager.ActivatePopupError("Not enough blueprint");
        }
    }
    public void CloseSellBlueprintButton()
    {
        soundManager.PlayCancelMenuSFX();
        sellBlueprintCanvas.SetActive(false);
    }
    public void LeftSellBlueprintButton()
    {
        // The lower bound is 1; pressing at 1 does nothing.
        if (amountBlueprintToSell > 1)
        {
            amountBlueprintToSell--;
            blueprintToSellAmount.text = amountBlueprintToSell.ToString();
        }
    }

    public void RightSellBlueprintButton()
    {
        RoomBlueprint blueprintData = saveLoadData.playerData.roomBlueprint[blueprintSlotSelectedIndex];
        // The upper bound is the owned count, read fresh on each press.
        if (amountBlueprintToSell < blueprintData.blueprintAmount)
        {
            amountBlueprintToSell++;
            blueprintToSellAmount.text = amountBlueprintToSell.ToString();
        }
    }

    // convert blueprint into blueprint tickets
    public void ConfirmSellBlueprintButton()
    {
        // Subtracts the chosen count, saves, updates the slot's "owned/cost" label, then grants
        // tickets: one per copy for bronze, two for silver, three for gold, none for None. Selling
        // 4 silver copies gives 8 tickets and the popup "8 blueprint tickets".
        soundManager.PlaySelectMenuSFX();
        RoomBlueprint blueprintData = saveLoadData.playerData.roomBlueprint[blueprintSlotSelectedIndex];
        // The arrow buttons keep the count within the owned amount, so the subtraction leaves zero
        // or more.
        blueprintData.blueprintAmount -= amountBlueprintToSell;
        saveLoadData.SaveData();
        blueprintPanelSlots[blueprintSlotSelectedIndex].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text=
            $"{blueprintData.blueprintAmount}/{blueprintData.costToBuild}";
        
        int blueprintTicketReceived = 0;
        
        switch (blueprintData.roomRarity)
        {
            case RoomRarity.None:
                break;
            case RoomRarity.Bronze:
                blueprintTicketReceived = amountBlueprintToSell;
                break;
            case RoomRarity.Silver:
                blueprintTicketReceived = amountBlueprintToSell*2;
                break;
            case RoomRarity.Gold:
                blueprintTicketReceived = amountBlueprintToSell*3;
                break;
        }
        currencyManager.AddBlueprintTicket(blueprintTicketReceived);

        sellBlueprintCanvas.SetActive(false);
        
        string message = string.Empty;
        // The singular form is used only for exactly 1; a None-rarity sale reads "0 blueprint
        // tickets".
        if (blueprintTicketReceived == 1)
        {
            message = blueprintTicketReceived + " blueprint ticket";
        }
        else
        {
            message = blueprintTicketReceived + " blueprint tickets";
        }
        popupCanvasManager.ActivateCurrencyReceivedPopup(message,CurrencyType.BlueprintTicket);

    }
    #endregion

    #region MILESTONE
    /// <summary>
    /// Appends each milestone panel to milestonePanelSlots and wires its click, then paints icons
    /// and names; each call appends the panels and adds listeners again.
    /// </summary>
    public void InitializeMilestonePage()
    {
        Transform milestonePanels = milestoneHolder.transform.GetChild(0);
        for (int i = 0; i < milestonePanels.childCount; i++)
        {
            GameObject milestonePanelObject = milestonePanels.GetChild(i).gameObject;
            milestonePanelSlots.Add(milestonePanelObject);
            int j = i;
            // add listener to each milestone panel button
            milestonePanelSlots[i].GetComponent<Button>().onClick
                .AddListener(() => MilestoneTaskOnClick(j));
        }
        UpdateMilestoneAchievementIcon();
    }
    private void MilestoneTaskOnClick(int i)
    {
        // Index i is the panel's position and indexes the saved milestone list directly, matching
        // the order UpdateMilestoneAchievementIcon relies on.
        soundManager.PlaySelectMenuSFX();
        List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;
        milestoneInfoCanvas.SetActive(true);
        
        //if isachieved then show achieved icon & star
        if (milestones[i].isAchieved)
        {
            milestoneInfoBG.GetComponent<Image>().sprite = milestoneAchievedBGSprite;
            // Alpha 1 or 0 shows or hides the achieved icon and star while their objects stay
            // active.
            milestoneInfoAchievedIcon.GetComponent<Image>().color = new Color(1,1,1,1);
            milestoneInfoAchievedStar.GetComponent<Image>().color = new Color(1,1,1,1);
        }
        //if not then dont show
        else if (!milestones[i].isAchieved)
        {
            milestoneInfoBG.GetComponent<Image>().sprite = milestoneNotAchievedBGSprite;
            milestoneInfoAchievedIcon.GetComponent<Image>().color = new Color(1,1,1,0);
            milestoneInfoAchievedStar.GetComponent<Image>().color = new Color(1,1,1,0);
        }
        
        milestoneInfoTitle.text = milestones[i].milestoneName;
        SetMilestoneDescriptionText(milestones[i].milestoneName);
    }

    /// <summary>
    /// Looks up the name in the player, room, staff and patient milestone caches, in that order,
    /// and stops at the first match; if no cache holds the name, the description and reward keep
    /// their previous text.
    /// </summary>
    void SetMilestoneDescriptionText(string newMilestoneName)
    {
        for (int i = 0; i < soCacheLoader.playerMilestoneSoCache.Length; i++)
        {
            if (soCacheLoader.playerMilestoneSoCache[i].milestoneName == newMilestoneName)
            {
                milestoneDescText.text = soCacheLoader.playerMilestoneSoCache[i].milestoneDescription;
                SetMilestoneRewards(soCacheLoader.playerMilestoneSoCache[i]);
                return;
            }
        }

        for (int i = 0; i < soCacheLoader.roomMilestoneSoCache.Length; i++)
        {
            if (soCacheLoader.roomMilestoneSoCache[i].milestoneName == newMilestoneName)
            {
                milestoneDescText.text = soCacheLoader.roomMilestoneSoCache[i].milestoneDescription;
                SetMilestoneRewards(soCacheLoader.roomMilestoneSoCache[i]);
                return;
            }
        }

        for (int i = 0; i < soCacheLoader.staffMilestoneSoCache.Length; i++)
        {
            if (soCacheLoader.staffMilestoneSoCache[i].milestoneName == newMilestoneName)
            {
                milestoneDescText.text = soCacheLoader.staffMilestoneSoCache[i].milestoneDescription;
                SetMilestoneRewards(soCacheLoader.staffMilestoneSoCache[i]);
                return;
            }
        }

        for (int i = 0; i < soCacheLoader.patientMilestoneSoCache.Length; i++)
        {
            if (soCacheLoader.patientMilestoneSoCache[i].milestoneName == newMilestoneName)
            {
                milestoneDescText.text = soCacheLoader.patientMilestoneSoCache[i].milestoneDescription;
                SetMilestoneRewards(soCacheLoader.patientMilestoneSoCache[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Shows only the first non-zero reward in the order blueprint, blueprint ticket, staff ticket,
    /// money, gem; if all are zero the text is left unchanged. With 0 blueprints and 3 blueprint
    /// tickets the text becomes "Reward: 3x blueprint tickets".
    /// </summary>
    void SetMilestoneRewards(MilestoneSO newMilestoneData)
    {
        // cycle through the reward, if the amount is != 0 then set the display
        Reward rewardData = newMilestoneData.reward;

        if (rewardData.blueprint.blueprintAmount != 0)
        {
            milestoneRewardText.text = $"Reward: {rewardData.blueprint.blueprintAmount}x {rewardData.blueprint.blueprintName} blueprint";
        }
        
        else if (rewardData.blueprintTicket != 0)
        {
            milestoneRewardText.text = $"Reward: {rewardData.blueprintTicket}x blueprint tickets";
        }
        else if (rewardData.staffTicket != 0)
        {
            milestoneRewardText.text = $"Reward: {rewardData.staffTicket}x staff tickets";
        }
        else if (rewardData.money != 0)
        {
            milestoneRewardText.text = "Reward: $"+ FormatNumber(rewardData.money);
        }
        else if (rewardData.gem != 0)
        {
            milestoneRewardText.text = "Reward: " + FormatNumber(rewardData.gem) + " gems";
        }     
    }

    /// <summary>
    /// Walks the saved milestones by index, so milestonePanelSlots must already hold at least as
    /// many panels in the same order; each panel is renamed to its milestone's name.
    /// </summary>
    public void UpdateMilestoneAchievementIcon()
    {
        List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;
        for (int i = 0; i < milestones.Count; i++)
        {
            if (milestones[i].isAchieved)
            {
                milestonePanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = milestoneAchievedIconSprite;
            }
            else
            {
                milestonePanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = milestoneNotAchievedIconSprite;
            }

            milestonePanelSlots[i].name = milestones[i].milestoneName;
        }
    }

    public void CloseMilestoneInfoCanvas()
    {
        soundManager.PlayCancelMenuSFX();
        milestoneInfoCanvas.SetActive(false);
    }
    
    private void UpdateMilestoneInfoCanvas(string milestoneName, string milestoneDescription, string rewardText)
    {
        
    }

    public void AGoodStart()
    {
        UpdateMilestoneInfoCanvas("A good start","Construct a floor","5 Break room blueprints");
    }
    #endregion

    /// <summary>
    /// Below 100000 the number only gets digit grouping, so 99999 gives "99,999"; from 100000 up,
    /// integer division truncates, so 250999 shows "250K". The group separator follows the current
    /// culture.
    /// </summary>
    private string FormatNumber(int num)
    {
        if (num >= 100000)
        {
            // Shows the value in thousands with one "K". Example: 250000 -> "250K"; 123456789 ->
            // "123,456K".
            return (num / 1000).ToString("#,0") + "K";
        }
        return num.ToString("#,0");
    }
}

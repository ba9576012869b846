/*
 * Runs the shop screen. It switches between three sections (shop, VIP deals, skins) and, inside
 * the shop section, between four item tabs (money, gems, staff, blueprints). Most offers follow a
 * three-step flow: a Buy or Purchase handler opens a confirmation canvas, sometimes after a
 * balance check, and a Cancel handler closes it. In-game offers are paid on Confirm through
 * CurrencyManager, and a shared reward popup is shown by UpdateMoneyGemReceivedUI. Real-money
 * offers instead show a loading overlay and call IAPManager; their Complete methods grant the
 * reward. Staff-ticket and blueprint-ticket purchases store the chosen type when the player picks
 * it, so the pick must come before its confirmation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// All collaborators and canvases are serialized references set in the inspector. No method checks
/// them for null, so an unassigned reference throws when its handler runs.
/// </summary>
public class ShopMenuControlHandler : MonoBehaviour
{
    #region Inspector Variables
    #region Shop Canvas
    /// <summary>
    /// Holds the isStaffShopVisited and isBlueprintShopVisited flags.
    /// EnableOrDisableTutorialPopupBox reads them, and the staff and blueprint tab handlers set and
    /// save them.
    /// </summary>
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    /// <summary>
    /// Sprites swapped onto the four item tab buttons by PlayButtonAnimation: buttonPressed for the
    /// selected tab and buttonNotPressed for the rest.
    /// </summary>
    [SerializeField] private Sprite buttonNotPressed;
    [SerializeField] private Sprite buttonPressed;
    [SerializeField] private SoundManager soundManager;

    /// <summary>
    /// The three section canvases. EnableShopCanvas keeps exactly one of them active.
    /// </summary>
    [SerializeField] private GameObject shopCanvas;
    [SerializeField] private GameObject vipDealCanvas;
    [SerializeField] private GameObject skinsCanvas;
    /// <summary>
    /// Its Animator receives one of the triggers ShopPop, VIPPop or SkinsPop when a section button
    /// is pressed.
    /// </summary>
    [SerializeField] private GameObject shopButtonTabAnimator;

    /// <summary>
    /// The three section buttons. ResetButtonSettings makes the selected one non-interactable, and
    /// InitializeShopMenu restyles all three.
    /// </summary>
    [SerializeField] private GameObject vipDealsButton;
    [SerializeField] private GameObject shopButton;
    [SerializeField] private GameObject skinsButton;
    [SerializeField] private SkinsControlHandler skinsControlHandler;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private FloorDataHandler floorDataHandler;
    /// <summary>
    /// Tutorial pointers to the staff tab and the blueprint tab. At most one is shown at a time,
    /// and only while the shop section is open.
    /// </summary>
    [SerializeField] private GameObject staffTutorialPopupBox;
    [SerializeField] private GameObject blueprintTutorialPopupBox;
    /// <summary>
    /// Overlay activated before every IAPManager purchase call; this class only ever turns it on.
    /// </summary>
    [SerializeField] private GameObject iapLoadingBG;
    /// <summary>
    /// Job type picked by ProcessStaffTicket and consumed later by Confirm1StaffTicketButton. It
    /// keeps the last picked value between the two calls.
    /// </summary>
    private SoCacheloader ticketJobType;

    [Header("Top Menu")]
    [SerializeField] private GameObject staffTicketCanvas;
    [SerializeField] private GameObject blueprintTicketCanvas;

    [Header("Data")]
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private StaffDataHandler staffDataHandler;

    [Header("VIP Deals")]
    [SerializeField] private GameObject purchase500MoneyConfirmationCanvas_VIPCard;
    [SerializeField] private GameObject purchase28KMoneyConfirmationCanvas_VIPCard;
    [SerializeField] private GameObject purchase1StaffTicketConfirmationCanvas_VIPCard;
    [SerializeField] private GameObject purchase1BlueprintTicketConfirmationCanvas_VIPCard;
    [SerializeField] private GameObject purchase10GemsConfirmationCanvas_VIPCard;
    [SerializeField] private GameObject purchase100GemsConfirmationCanvas_VIPCard;

    [Header("Money")]
    [SerializeField] private GameObject moneyItemsCanvas;
    [SerializeField] private GameObject moneyTabButton;
    [SerializeField] private GameObject moneyTabText;

    [SerializeField] private GameObject purchase5kMoneyConfirmationCanvas;
    [SerializeField] private GameObject purchase10kMoneyConfirmationCanvas;
    [SerializeField] private GameObject purchase110kMoneyConfirmationCanvas;
    [SerializeField] private GameObject purchase1200kMoneyConfirmationCanvas;
    [SerializeField] private GameObject purchase12kMoneyConfirmationCanvas;
    
    /// <summary>
    /// Confirmation canvases for the three real-money booster offers, plus the info canvases opened
    /// from their info buttons.
    /// </summary>
    [SerializeField] private GameObject purchase2XIncomePatientsConfirmationCanvas;
    [SerializeField] private GameObject purchaseMarketingBoosterConfirmationCanvas;
    [SerializeField] private GameObject purchaseComboPackConfirmationCanvas;
    [SerializeField] private GameObject patientBoosterInfoCanvas;
    [SerializeField] private GameObject marketingBoosterInfoCanvas;
    [SerializeField] private GameObject ComboPackInfoCanvas;

    [Header("Gem")]
    [SerializeField] private GameObject gemItemsCanvas;
    [SerializeField] private GameObject gemTabButton;
    [SerializeField] private GameObject gemTabText;

    [SerializeField] private GameObject purchase100GemsConfirmationCanvas;
    [SerializeField] private GameObject purchase500GemsConfirmationCanvas;
    [SerializeField] private GameObject purchase6KGemsConfirmationCanvas;
    [SerializeField] private GameObject purchase15KGemsConfirmationCanvas;

    [Header("Staff")]
    [SerializeField] private GameObject staffItemCanvas;
    [SerializeField] private GameObject staffTabButton;
    [SerializeField] private GameObject staffTabText;

    /// <summary>
    /// Confirmation canvases for hiring staff with money, gems, tickets, or nine at once with gems.
    /// </summary>
    [SerializeField] private GameObject hireStaffMoneyPopupConfirmationCanvas;
    [SerializeField] private GameObject hireStaffGemPopupConfirmationCanvas;
    [SerializeField] private GameObject hire9StaffGemPopupConfirmationCanvas;
    [SerializeField] private GameObject hireStaffTicketPopupConfirmationCanvas;

    [Header("Blueprint")]
    [SerializeField] private BlueprintDataHandler blueprintDataHandler;
    [SerializeField] private GameObject blueprintTicketPopupConfirmationCanvas;
    [SerializeField] private GameObject blueprint500GemsPopupConfirmationCanvas;

    [SerializeField] private GameObject blueprintItemCanvas;
    [SerializeField] private GameObject blueprintTabButton;
    [SerializeField] private GameObject blueprintTabText;

    [SerializeField] private GameObject blueprint9ObtainedCanvas;
    [SerializeField] private GameObject blueprint9GemPopupConfirmationCanvas;
    [SerializeField] private GameObject blueprintPopupConfirmationCanvas;

    [Header("ItemObtained")]
    public GameObject staffObtainedCanvas;

    [Header("Daily Deal")]
    [SerializeField] private GameObject dailyDealConfirmationCanvas;
    [SerializeField] private GameObject dailyDealReceivedCanvas;

    [Header("Rewards")]
    [SerializeField] private GameObject moneyGemPopupConfirmationCanvas;
    [SerializeField] private Image moneyGemIcon;
    [SerializeField] private TextMeshProUGUI moneyGemText;

    [SerializeField] private Sprite moneyReceivedIcon;
    [SerializeField] private Sprite gemReceivedIcon;
    [SerializeField] private Sprite staffTicketIcon;
    [SerializeField] private Sprite blueprintTicketIcon;
    [SerializeField] private Sprite gemIcon;

  [Header("Sprites")]
    [SerializeField] private Sprite shopButtonPressedSprite;
    [SerializeField] private Sprite vipDealButtonSprite;
    [SerializeField] private Sprite skinsButtonSprite;
    #endregion
    #endregion

    #region Shop Canvas Methods
    /// <summary>
    /// Puts the screen in its default state: the shop section is open and the shop button is styled
    /// as selected. The tutorial pointer is refreshed first so it matches the saved milestones.
    /// </summary>
    public void InitializeShopMenu()
    {
        EnableOrDisableTutorialPopupBox();

        ResetButtonSettings(shopButton);
		EnableShopCanvas(shopCanvas);

        // The selected section button is drawn larger, 124x46, than the two others at 109x34.
        shopButton.GetComponent<Image>().sprite = shopButtonPressedSprite;
        shopButton.GetComponent<RectTransform>().sizeDelta = new Vector2(124, 46);

        vipDealsButton.GetComponent<Image>().sprite = vipDealButtonSprite;
        vipDealsButton.GetComponent<RectTransform>().sizeDelta = new Vector2(109, 34);

        skinsButton.GetComponent<Image>().sprite = skinsButtonSprite;
        skinsButton.GetComponent<RectTransform>().sizeDelta = new Vector2(109, 34);

        // Also resets the skins section through its own handler, so that section starts fresh even
        // though it is hidden.
        skinsControlHandler.InitializeSkinShopMenu();
    }

    /// <summary>
    /// Opens the shop section. Unlike the VIP and skins handlers, it re-evaluates the tutorial
    /// pointers, because they belong to this section.
    /// </summary>
    public void ShopButton()
    {
        soundManager.PlaySelectMenuSFX();

        ResetButtonSettings(shopButton);
		// Plays the tab animation without changing sprites or sizes. Only InitializeShopMenu
		// restyles the section buttons.
		shopButtonTabAnimator.GetComponent<Animator>().SetTrigger("ShopPop");
		EnableShopCanvas(shopCanvas);
        EnableOrDisableTutorialPopupBox();
    }

    /// <summary>
    /// Opens the VIP deals section and hides both tutorial pointers, which only apply inside the
    /// shop section.
    /// </summary>
    public void VipDealButton()
    {
        soundManager.PlaySelectMenuSFX();

        ResetButtonSettings(vipDealsButton);
		shopButtonTabAnimator.GetComponent<Animator>().SetTrigger("VIPPop");
		EnableShopCanvas(vipDealCanvas);

        staffTutorialPopupBox.SetActive(false);
        blueprintTutorialPopupBox.SetActive(false);
    }

    /// <summary>
    /// Opens the skins section and hides both tutorial pointers for the same reason.
    /// </summary>
    public void SkinsButton()
    {
        soundManager.PlaySelectMenuSFX();

        ResetButtonSettings(skinsButton);
		shopButtonTabAnimator.GetComponent<Animator>().SetTrigger("SkinsPop");
		EnableShopCanvas(skinsCanvas);

        staffTutorialPopupBox.SetActive(false);
        blueprintTutorialPopupBox.SetActive(false);
    }

    #region Shop Enable or Disable
    /// <summary>
    /// Turns all three sections off before turning the chosen one on. Reversing the order would
    /// switch the chosen canvas off again. Passing one of the three leaves exactly one active.
    /// </summary>
    private void EnableShopCanvas(GameObject newCanvas)
    {
        shopCanvas.SetActive(false);
        vipDealCanvas.SetActive(false);
        skinsCanvas.SetActive(false);

        newCanvas.SetActive(true);
    }

    /// <summary>
    /// Walks the player through the tutorial in order. With neither tab visited, the staff pointer
    /// shows; with only the staff tab visited, the blueprint pointer shows; with both visited,
    /// neither shows. With only the blueprint tab visited, no branch matches and both pointers keep
    /// their current state.
    /// </summary>
    private void EnableOrDisableTutorialPopupBox()
    {
        MilestoneData shopMilestoneData = milestoneSaveLoadData.milestoneData;

        if (!shopMilestoneData.isStaffShopVisited && !shopMilestoneData.isBlueprintShopVisited)
        {
            staffTutorialPopupBox.SetActive(true);
            blueprintTutorialPopupBox.SetActive(false);
        }

        else if (shopMilestoneData.isStaffShopVisited && !shopMilestoneData.isBlueprintShopVisited)
        {
            staffTutorialPopupBox.SetActive(false);
            blueprintTutorialPopupBox.SetActive(true);
        }

        else if (shopMilestoneData.isStaffShopVisited && shopMilestoneData.isBlueprintShopVisited)
        {
            staffTutorialPopupBox.SetActive(false);
            blueprintTutorialPopupBox.SetActive(false);
        }
    }
    #endregion

    #region Button
    /// <summary>
    /// Re-enables all three section buttons, then disables the chosen one so the open section
    /// cannot be pressed again.
    /// </summary>
    private void ResetButtonSettings(GameObject newButton)
    {
        shopButton.GetComponent<Button>().interactable = true;
        vipDealsButton.GetComponent<Button>().interactable = true;
        skinsButton.GetComponent<Button>().interactable = true;

        newButton.GetComponent<Button>().interactable = false;

        // Index 2 puts the chosen button after its lower-indexed siblings, and Unity UI draws
        // later siblings on top, so it overlaps the other buttons.
        newButton.transform.SetSiblingIndex(2);
    }
    #endregion
    #endregion

    #region Item Button Methods
    /// <summary>
    /// Each tab handler shows its own item canvas, marks its tab button as pressed, and plays the
    /// select sound.
    /// </summary>
    public void MoneyTabButton()
    {
        ProcessTabItemCanvas(true, false, false, false);
        PlayButtonAnimation(moneyTabButton, moneyTabText);
        soundManager.PlaySelectMenuSFX();
    }

    public void GemTabButton()
    {
        ProcessTabItemCanvas(false, true, false, false);
        PlayButtonAnimation(gemTabButton, gemTabText);
        soundManager.PlaySelectMenuSFX();
    }

    public void StaffTabButton()
    {
        ProcessTabItemCanvas(false, false, true, false);
        PlayButtonAnimation(staffTabButton, staffTabText);
        soundManager.PlaySelectMenuSFX();

        // The flag is written and saved only on the first visit, so later visits cause no save.
        if (!milestoneSaveLoadData.milestoneData.isStaffShopVisited)
        {
            milestoneSaveLoadData.milestoneData.isStaffShopVisited = true;
            milestoneSaveLoadData.SaveMilestoneData();
        } 

        // Refreshing right after the flag changes moves the tutorial forward at once. For example,
        // a first staff-tab visit hides the staff pointer and shows the blueprint pointer.
        EnableOrDisableTutorialPopupBox();
    }

    public void BlueprintTabButton()
    {
        ProcessTabItemCanvas(false, false, false, true);
        PlayButtonAnimation(blueprintTabButton, blueprintTabText);
        soundManager.PlaySelectMenuSFX();

        // Same one-time save as the staff tab. Once both flags are set, both pointers stay hidden.
        if (!milestoneSaveLoadData.milestoneData.isBlueprintShopVisited)
        {
            milestoneSaveLoadData.milestoneData.isBlueprintShopVisited = true;
            milestoneSaveLoadData.SaveMilestoneData();
        }

        EnableOrDisableTutorialPopupBox();
    }

    #region Process Tab Item Canvas
    /// <summary>
    /// Applies each flag to its canvas. Callers pass exactly one true, so one item canvas is
    /// visible.
    /// </summary>
    private void ProcessTabItemCanvas(bool isMoneyItem, bool isGemItem, bool isStaffItem, bool isBlueprintItem)
    {
        moneyItemsCanvas.SetActive(isMoneyItem);
        gemItemsCanvas.SetActive(isGemItem);
        staffItemCanvas.SetActive(isStaffItem);
        blueprintItemCanvas.SetActive(isBlueprintItem);
    }
    #endregion

    #region Play Button Animation
    /// <summary>
    /// Resets all four tabs first: unpressed sprite, first child at y=-2, label hidden. It then
    /// raises the chosen tab's first child to y=16, gives it the pressed sprite and shows its
    /// label. Each tab button needs at least one child with a RectTransform.
    /// </summary>
    private void PlayButtonAnimation(GameObject newButton, GameObject newTextGO)
    {
        moneyTabButton.GetComponent<Image>().sprite = buttonNotPressed;
        gemTabButton.GetComponent<Image>().sprite = buttonNotPressed;
        staffTabButton.GetComponent<Image>().sprite = buttonNotPressed;
        blueprintTabButton.GetComponent<Image>().sprite = buttonNotPressed;

        moneyTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, -2f);
        gemTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, -2f);
        staffTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, -2f);
        blueprintTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, -2f);

        moneyTabText.SetActive(false);
        gemTabText.SetActive(false);
        staffTabText.SetActive(false);
        blueprintTabText.SetActive(false);

        newButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, 16f);
        newButton.GetComponent<Image>().sprite = buttonPressed;
        newTextGO.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Returns the shop to the money tab without a sound and scrolls the staff and blueprint lists
    /// back to their start.
    /// </summary>
    public void ResetShopTabCanvas()
    {
        ProcessTabItemCanvas(true, false, false, false);
        PlayButtonAnimation(moneyTabButton, moneyTabText);

        // A horizontalNormalizedPosition of 0 is the left edge of the ScrollRect. Each item canvas
        // must have a ScrollRect on its first child.
        staffItemCanvas.transform.GetChild(0).GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
        blueprintItemCanvas.transform.GetChild(0).GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
    }
    #endregion

    #region Daily Deal Button Methods
    /// <summary>
    /// Opens the daily-deal confirmation. No cost is checked here or in ConfirmDailyDeal.
    /// </summary>
    public void DailyDealButton()
    {
        dailyDealConfirmationCanvas.SetActive(true);
    }

    /// <summary>
    /// Grants the deal: two security guards from StaffDataHandler, plus 15 blueprints for every
    /// room blueprint entry named exactly "Security Room".
    /// </summary>
    public void ConfirmDailyDeal()
    {
        dailyDealConfirmationCanvas.SetActive(false);
        dailyDealReceivedCanvas.SetActive(true);

        staffDataHandler.GenerateSecurityGuard();
        staffDataHandler.GenerateSecurityGuard();

        List<RoomBlueprint> roomBlueprints = saveLoadData.playerData.roomBlueprint;

        for (int i = 0; i < roomBlueprints.Count; i++)
        {
            // The match is an exact, case-sensitive string comparison. Two matching entries would
            // each get 15, and with no match the guards are still generated.
            if (roomBlueprints[i].blueprintName == "Security Room")
            {
                roomBlueprints[i].blueprintAmount += 15;
            }
        }

        // Saves player data so the blueprint counts raised above are persisted.
        saveLoadData.SaveData();
    }

    public void CloseDailyDealConfimration()
    {
        dailyDealConfirmationCanvas.SetActive(false);
    }

    public void CloseDailyDealReceivedCanvas()
    {
        dailyDealReceivedCanvas.SetActive(false);
    }
    #endregion

    #region Purchase VIP Deals
    /// <summary>
    /// Each VIP offer follows the same pattern. The Button handler opens its canvas. Confirm checks
    /// the VIP-card balance, then deducts the cards and grants the reward, or shows an error;
    /// either way the canvas closes. Cancel closes the canvas with the cancel sound.
    /// </summary>
    public void Purchase500MoneyVIPCardButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase500MoneyConfirmationCanvas_VIPCard.SetActive(true);
    }

    public void ConfirmPurchase500MoneyVIPCard()
    {
        soundManager.PlaySelectMenuSFX();

        // Costs 1 VIP card for $500. With 0 cards the else branch runs and nothing is deducted.
        if (saveLoadData.playerData.vipCard >= 1)
        {
            currencyManager.DeductVIPCard(1);
            currencyManager.AddMoney(500);
            purchase500MoneyConfirmationCanvas_VIPCard.SetActive(false);
            // The money icon is sized 96x37 in the shared reward popup.
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$500", new Vector2(96, 37));
        }

        else
        {
            purchase500MoneyConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP card(s)");
        }
    }

    public void CancelPurchase500MoneyVIPCard()
    {
        soundManager.PlayCancelMenuSFX();
        purchase500MoneyConfirmationCanvas_VIPCard.SetActive(false);
    }

    public void Purchase28KMoneyVIPCardButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase28KMoneyConfirmationCanvas_VIPCard.SetActive(true);
    }

    public void ConfirmPurchase28KMoneyVIPCard()
    {
        soundManager.PlaySelectMenuSFX();

        // Costs 50 VIP cards for $28,000. For example, with 49 cards the check fails and the error
        // popup appears.
        if (saveLoadData.playerData.vipCard >= 50)
        {
            currencyManager.DeductVIPCard(50);
            currencyManager.AddMoney(28000);
            purchase28KMoneyConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$28,000", new Vector2(96, 37));
        }

        else
        {
            purchase28KMoneyConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP card(s)");
        }
    }

    public void CancelPurchase28KMoneyVIPCard()
    {
        soundManager.PlayCancelMenuSFX();
        purchase28KMoneyConfirmationCanvas_VIPCard.SetActive(false);
    }

    public void Purchase1StaffTicketVIPCardButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase1StaffTicketConfirmationCanvas_VIPCard.SetActive(true);
    }

    public void ConfirmPurchase1StaffTicketVIPCard()
    {
        soundManager.PlaySelectMenuSFX();

        // Costs 10 VIP cards for one staff ticket. The ticket icon is shown at 198x198.
        if (saveLoadData.playerData.vipCard >= 10)
        {
            currencyManager.DeductVIPCard(10);
            currencyManager.AddStaffTicket(1);
            purchase1StaffTicketConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(staffTicketIcon, "1 Staff ticket", new Vector2(198, 198));
        }

        else
        {
            purchase1StaffTicketConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP card(s)");
        }
    }

    public void CancelPurchase1StaffTicketVIPCard()
    {
        soundManager.PlayCancelMenuSFX();
        purchase1StaffTicketConfirmationCanvas_VIPCard.SetActive(false);
    }

    public void Purchase1BlueprintTicketVIPCardButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase1BlueprintTicketConfirmationCanvas_VIPCard.SetActive(true);
    }

    public void ConfirmPurchase1BlueprintTicketVIPCard()
    {
        soundManager.PlaySelectMenuSFX();

        // Costs 10 VIP cards for one blueprint ticket, with the same 198x198 icon size.
        if (saveLoadData.playerData.vipCard >= 10)
        {
            currencyManager.DeductVIPCard(10);
            currencyManager.AddBlueprintTicket(1);
            purchase1BlueprintTicketConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(blueprintTicketIcon, "1 Blueprint ticket", new Vector2(198, 198));
        }

        else
        {
            purchase1BlueprintTicketConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP card(s)");
        }
    }

    public void CancelPurchase1BlueprintTicketVIPCard()
    {
        soundManager.PlayCancelMenuSFX();
        purchase1BlueprintTicketConfirmationCanvas_VIPCard.SetActive(false);
    }

    public void Purchase10GemsVIPCardButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase10GemsConfirmationCanvas_VIPCard.SetActive(true);
    }

    public void ConfirmPurchase10GemsVIPCard()
    {
        soundManager.PlaySelectMenuSFX();

        // Costs 10 VIP cards for 10 gems. The gem icon is shown at 46x40.
        if (saveLoadData.playerData.vipCard >= 10)
        {
            currencyManager.DeductVIPCard(10);
            currencyManager.AddGem(10);
            purchase10GemsConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(gemIcon, "10 gems", new Vector2(46, 40));
        }

        else
        {
            purchase10GemsConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP cards");
        }
    }

    public void CancelPurchase10GemsVIPCard()
    {
        soundManager.PlayCancelMenuSFX();
        purchase10GemsConfirmationCanvas_VIPCard.SetActive(false);
    }

    public void Purchase100GemsVIPCardButton()
    {
        purchase100GemsConfirmationCanvas_VIPCard.SetActive(true);
    }

    /// <summary>
    /// Costs 100 VIP cards for 100 gems. These three handlers play no sound, so only the reward
    /// popup's sound is heard.
    /// </summary>
    public void ConfirmPurchase100GemsVIPCard()
    {
        if (saveLoadData.playerData.vipCard >= 100)
        {
            currencyManager.DeductVIPCard(100);
            currencyManager.AddGem(100);
            purchase100GemsConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(gemIcon, "100 gems", new Vector2(46, 40));
        }

        else
        {
            purchase100GemsConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP cards");
        }
    }

    public void CancelPurchase100GemsVIPCard()
    {
        purchase100GemsConfirmationCanvas_VIPCard.SetActive(false);
    }
    #endregion

    #region Purchase Money
    /// <summary>
    /// Gem-for-money offers. The Button handler opens the canvas, and Confirm checks the gem
    /// balance before spending. Each rate is 100 money per gem, except the larger packs.
    /// </summary>
    public void Purchase5KMoneyButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase5kMoneyConfirmationCanvas.SetActive(true);
    }

    public void ConfirmPurchase5kMoney()
    {
        // Costs 50 gems for $5,000. For example, 75 gems passes the check and leaves 25; 40 gems
        // shows the error instead.
        if (saveLoadData.playerData.gem >= 50)
        {
            currencyManager.DeductGem(50);
            currencyManager.AddMoney(5000);
			purchase5kMoneyConfirmationCanvas.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$5,000", new Vector2(96, 37));
        }

        else
        {
            purchase5kMoneyConfirmationCanvas.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gem to purchase money.");
        }
    }

    public void CancelPurchase5KMoney()
    {
        soundManager.PlayCancelMenuSFX();
        purchase5kMoneyConfirmationCanvas.SetActive(false);
    }

    public void Purchase10KMoneyButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase10kMoneyConfirmationCanvas.SetActive(true);
    }

    public void ConfirmPurchase10KMoney()
    {
        // Costs 100 gems for $10,000.
        if (saveLoadData.playerData.gem >= 100)
        {
            currencyManager.DeductGem(100);
            currencyManager.AddMoney(10000);
            purchase10kMoneyConfirmationCanvas.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$10,000", new Vector2(96, 37));
        }

        else
        {
            purchase10kMoneyConfirmationCanvas.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gem to purchase money.");
        }
    }

    public void CancelPurchase10KMoney()
    {
        soundManager.PlayCancelMenuSFX();
        purchase10kMoneyConfirmationCanvas.SetActive(false);
    }

    public void Purchase110KMoneyButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase110kMoneyConfirmationCanvas.SetActive(true);
    }

    public void ConfirmPurchase110KMoney()
    {
        // Costs 1,000 gems for $110,000, which is 110 money per gem.
        if (saveLoadData.playerData.gem >= 1000)
        {
            currencyManager.DeductGem(1000);
            currencyManager.AddMoney(110000);
            purchase110kMoneyConfirmationCanvas.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$110,000", new Vector2(96, 37));
        }

        else
        {
            purchase110kMoneyConfirmationCanvas.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gem to purchase money.");
        }
    }

    public void CancelPurchase110KMoney()
    {
        soundManager.PlayCancelMenuSFX();
        purchase110kMoneyConfirmationCanvas.SetActive(false);
    }

    public void Purchase1200KMoneyButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase1200kMoneyConfirmationCanvas.SetActive(true);
    }

    public void ConfirmPurchase1200KMoney()
    {
        // Costs 10,000 gems for $1,200,000, which is 120 money per gem.
        if (saveLoadData.playerData.gem >= 10000)
        {
            currencyManager.DeductGem(10000);
            currencyManager.AddMoney(1200000);
            purchase1200kMoneyConfirmationCanvas.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$1,200,000", new Vector2(96, 37));
        }

        else
        {
            purchase1200kMoneyConfirmationCanvas.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gem to purchase money.");
        }
    }

    public void CancelPurchase1200KMoney()
    {
        soundManager.PlayCancelMenuSFX();
        purchase1200kMoneyConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Real-money patient booster. The confirmation canvas stays open through the IAP call and is
    /// closed by CompletePurchasePatientBooster.
    /// </summary>
    public void PurchasePatientsBooster()
    {
        purchase2XIncomePatientsConfirmationCanvas.SetActive(true);
        soundManager.PlaySelectMenuSFX();
    }

    /// <summary>
    /// Shows the loading overlay before handing the purchase to IAPManager. No reward is granted
    /// here.
    /// </summary>
    public void ConfirmPurchasePatientBooster()
    {
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.BuyPatientBooster();
    }

    public void CancelPurchasePatientBooster()
    {
        soundManager.PlayCancelMenuSFX();
        purchase2XIncomePatientsConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Grants the purchase: adds 100 to the patient booster counter, saves, then refreshes the
    /// counter shown in the top menu.
    /// </summary>
    public void CompletePurchasePatientBooster()
    {
        purchase2XIncomePatientsConfirmationCanvas.SetActive(false);
        saveLoadData.playerData.patientBoosterCounter += 100;
        saveLoadData.SaveData();
        topMenuControlHandler.UpdatePatientBoosterCanvasCounter();
        popupCanvasManager.ActivateInfoCanvas("Patient Booster", "Patient Booster Purchased");
    }

    public void PatientBoosterInfoCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        patientBoosterInfoCanvas.SetActive(true);
    }

    public void ClosePatientBoosterInfoCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        patientBoosterInfoCanvas.SetActive(false);
    }

    public void PurchaseMarketingBoosterButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchaseMarketingBoosterConfirmationCanvas.SetActive(true);
    }

    /// <summary>
    /// Starts the marketing booster IAP in the same way as the patient booster.
    /// </summary>
    public void ConfirmPurchaseMarketingBooster()
    {
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.BuyMarketingBooster();
    }

    public void CancelPurchaseMarketingBooster()
    {
        soundManager.PlayCancelMenuSFX();
        purchaseMarketingBoosterConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Adds 100 to the marketing booster counter and saves. Fame stats are adjusted only after the
    /// counter has been raised and saved.
    /// </summary>
    public void CompletePurchaseMarketingBooster()
    {
        purchaseMarketingBoosterConfirmationCanvas.SetActive(false);
        saveLoadData.playerData.marketingBoosterCounter += 100;
        saveLoadData.SaveData();
        topMenuControlHandler.UpdateMarketingBoosterCanvasCounter();
        popupCanvasManager.ActivateInfoCanvas("Marketing Booster", "Marketing Boost Purchased");
        floorDataHandler.AdjustFameStats();
    }

    public void MarketingBoosterInfoCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        marketingBoosterInfoCanvas.SetActive(true);
    }

    public void CloseMarketingBoosterInfoCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        marketingBoosterInfoCanvas.SetActive(false);
    }

    public void PurchaseComboPackButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchaseComboPackConfirmationCanvas.SetActive(true);
    }

    /// <summary>
    /// Starts the combo pack IAP. Its canvas stays open until CompleteComboPack.
    /// </summary>
    public void ConfirmPurchaseComboPack()
    {
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.BuyComboPack();
    }

    public void CancelPurchaseComboPack()
    {
        soundManager.PlayCancelMenuSFX();
        purchaseComboPackConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Grants 300 to both the marketing and patient booster counters and saves once. It refreshes
    /// both top-menu counters, then adjusts fame stats.
    /// </summary>
    public void CompleteComboPack()
    {
        purchaseComboPackConfirmationCanvas.SetActive(false);
        saveLoadData.playerData.marketingBoosterCounter += 300;
        saveLoadData.playerData.patientBoosterCounter += 300;
        saveLoadData.SaveData();
        topMenuControlHandler.UpdateMarketingBoosterCanvasCounter();
        topMenuControlHandler.UpdatePatientBoosterCanvasCounter();
        popupCanvasManager.ActivateInfoCanvas("Combo Pack", "Combo Pack Purchased");
        floorDataHandler.AdjustFameStats();
    }

    public void ComboPackInfoCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        ComboPackInfoCanvas.SetActive(true);
    }

    public void CloseComboPackInfoCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        ComboPackInfoCanvas.SetActive(false);
    }
    #endregion

    #region Purchase Gem
    public void Purchase100GemsButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase100GemsConfirmationCanvas.SetActive(true);
    }

    /// <summary>
    /// Real-money gem packs work differently from the boosters: Confirm closes the confirmation
    /// canvas right after starting the IAP call. The matching Complete method adds the gems.
    /// </summary>
    public void ConfirmPurchase100Gems()
    {
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.Buy100Gems();
        purchase100GemsConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Adds 100 gems and shows them with gemReceivedIcon at 74x40. Closing the confirmation canvas
    /// again has no effect if it is already closed.
    /// </summary>
    public void CompletePurchase100Gems()
    {
        currencyManager.AddGem(100);
        purchase100GemsConfirmationCanvas.SetActive(false);
        UpdateMoneyGemReceivedUI(gemReceivedIcon, "100 gems", new Vector2(74, 40));
    }

    public void CancelPurchase100Gems()
    {
        soundManager.PlayCancelMenuSFX();
        purchase100GemsConfirmationCanvas.SetActive(false);
    }

    public void Purchase500GemsButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase500GemsConfirmationCanvas.SetActive(true);
    }

    public void ConfirmPurchase500Gems()
    {
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.Buy500Gems();
        purchase500GemsConfirmationCanvas.SetActive(false);
    }

    public void CompletePurchase500Gems()
    {
        // Grants 500 gems.
        currencyManager.AddGem(500);
        purchase500GemsConfirmationCanvas.SetActive(false);
        UpdateMoneyGemReceivedUI(gemReceivedIcon, "500 gems", new Vector2(74, 40));
    }

    public void CancelPurchase500Gems()
    {
        soundManager.PlayCancelMenuSFX();
        purchase500GemsConfirmationCanvas.SetActive(false);
    }

    public void Purchase6KGemsButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase6KGemsConfirmationCanvas.SetActive(true);
    }

    public void ConfirmPurchase6KGems()
    {
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.Buy6000Gems();
        purchase6KGemsConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Grants 6,000 gems.
    /// </summary>
    public void CompletePurchase6000Gems()
    {
        currencyManager.AddGem(6000);
        purchase6KGemsConfirmationCanvas.SetActive(false);
        UpdateMoneyGemReceivedUI(gemReceivedIcon, "6,000 gems", new Vector2(74, 40));
    }

    public void CancelPurchase6KGems()
    {
        soundManager.PlayCancelMenuSFX();
        purchase6KGemsConfirmationCanvas.SetActive(false);
    }

    public void Purchase15KGemsButton()
    {
        soundManager.PlaySelectMenuSFX();
        purchase15KGemsConfirmationCanvas.SetActive(true);
    }

    public void ConfirmPurchase15KGems()
    {
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.Buy15000Gems();
        purchase15KGemsConfirmationCanvas.SetActive(false);
    }

    public void CompletePurchase15000Gems()
    {
        // Grants 15,000 gems.
        currencyManager.AddGem(15000);
        purchase15KGemsConfirmationCanvas.SetActive(false);
        UpdateMoneyGemReceivedUI(gemReceivedIcon, "15,000 gems", new Vector2(74, 40));
    }

    public void CancelPurchase15KGems()
    {
        soundManager.PlayCancelMenuSFX();
        purchase15KGemsConfirmationCanvas.SetActive(false);
    }
    #endregion

    #region Buy Staff Methods
    #region Money
    /// <summary>
    /// Hiring with money opens the confirmation only when money is at least 10,000. Otherwise it
    /// shows an error.
    /// </summary>
    public void Buy1StaffMoneyButton()
    {
        soundManager.PlaySelectMenuSFX();

        if (saveLoadData.playerData.money >= 10000)
        {
            hireStaffMoneyPopupConfirmationCanvas.SetActive(true);
        }

        else if (saveLoadData.playerData.money < 10000)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough money to hire a staff!");
        }
    }

    public void Confirm1StaffMoneyButton()
    {
        soundManager.PlaySelectMenuSFX();
        hireStaffMoneyPopupConfirmationCanvas.SetActive(false);
        // This class deducts nothing itself; it passes the price 10000 and the currency label
        // "Money" to GenerateStaff. The int overload of Random.Range excludes its maximum, so the
        // third argument is 0 to 49. The balance is not re-checked at confirm time.
        staffDataHandler.GenerateStaff(10000, "Money", Random.Range(0, 50)); //random
    }

    public void Cancel1StaffMoneyButton()
    {
        soundManager.PlayCancelMenuSFX();
        hireStaffMoneyPopupConfirmationCanvas.SetActive(false);
    }
    #endregion

    #region Gem
    public void Buy1StaffGemButton()
    {
        soundManager.PlaySelectMenuSFX();

        // Hiring with gems needs at least 100 gems before the confirmation opens.
        if (saveLoadData.playerData.gem >= 100)
        {
            hireStaffGemPopupConfirmationCanvas.SetActive(true);
        }

        else if (saveLoadData.playerData.gem < 100)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems to hire a staff!");
        }
    }

    public void Confirm1StaffGemButton()
    {
        soundManager.PlaySelectMenuSFX();
        hireStaffGemPopupConfirmationCanvas.SetActive(false);
        // Passes the price 100 and "Gem". The random argument is 0 to 100, because Random.Range's
        // int maximum 101 is exclusive.
        staffDataHandler.GenerateStaff(100, "Gem", Random.Range(0, 101)); //random
    }

    public void Cancel1StaffGemButton()
    {
        soundManager.PlayCancelMenuSFX();
        hireStaffGemPopupConfirmationCanvas.SetActive(false);
    }        
    #endregion

    #region Doctor
    /// <summary>
    /// The four job-type buttons share ProcessStaffTicket and differ only in the SoCacheloader
    /// value they pass.
    /// </summary>
    public void Buy1DoctorTicketButton()
    {
        ProcessStaffTicket(SoCacheloader.Doctor);
    }
    #endregion

    #region Nurse
    public void Buy1NurseTicketButton()
    {
        ProcessStaffTicket(SoCacheloader.Nurse);
    }
    #endregion

    #region Surgeon
    public void Buy1SurgeonTicketButton()
    {
        ProcessStaffTicket(SoCacheloader.Surgeon);
    }
    #endregion

    #region Misc
    public void Buy1MiscTicketButton()
    {
        ProcessStaffTicket(SoCacheloader.Misc);
    }
    #endregion

    public void Confirm1StaffTicketButton()
    {
        soundManager.PlaySelectMenuSFX();
        hireStaffTicketPopupConfirmationCanvas.SetActive(false);
        // Uses whichever job type ProcessStaffTicket last stored, and passes a ticket price of 5.
        // The random argument is 0 to 89.
        staffDataHandler.GenerateSpecificStaff(ticketJobType, 5, Random.Range(0, 90));
    }

    public void Cancel1StaffTicketButton()
    {
        soundManager.PlayCancelMenuSFX();
        hireStaffTicketPopupConfirmationCanvas.SetActive(false);
    }

    #region Staff Ticket Condition
    /// <summary>
    /// Needs at least 5 staff tickets. Only then is the job type stored and the confirmation
    /// opened. With fewer tickets, the previously stored type is kept but cannot be confirmed from
    /// this path.
    /// </summary>
    private void ProcessStaffTicket(SoCacheloader jobType)
    {
        soundManager.PlaySelectMenuSFX();

        if (saveLoadData.playerData.staffTicket >= 5)
        {
            hireStaffTicketPopupConfirmationCanvas.SetActive(true);
            ticketJobType = jobType;
        }

        else
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough tickets to hire a staff!");
        }
    }
    #endregion

    #region 9 staff
    public void Buy9StaffGemsButton()
    {
        soundManager.PlaySelectMenuSFX();

        // The nine-staff batch needs at least 1,000 gems before its confirmation opens.
        if (saveLoadData.playerData.gem >= 1000)
        {
            hire9StaffGemPopupConfirmationCanvas.SetActive(true);
        }

        else if (saveLoadData.playerData.gem < 1000)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems to hire staff!");
        }
    }

    public void Confirm9StaffGemsButton()
    {
        soundManager.PlaySelectMenuSFX();
        // Passes the batch price 1000 to Generate9Staff, then closes the confirmation.
        staffDataHandler.Generate9Staff(1000);
        hire9StaffGemPopupConfirmationCanvas.SetActive(false);
    }

    public void Cancel9StaffGemsButton()
    {
        soundManager.PlayCancelMenuSFX();
        hire9StaffGemPopupConfirmationCanvas.SetActive(false);
    }
    #endregion
    #endregion

    #region Buy Blueprints Method
    #region Money
    public void Buy1BlueprintMoneyButton()
    {
        soundManager.PlaySelectMenuSFX();

        // A money blueprint needs at least 10,000 money before blueprintPopupConfirmationCanvas
        // opens.
        if (saveLoadData.playerData.money >= 10000)
        {
            blueprintPopupConfirmationCanvas.SetActive(true);
        }

        else if (saveLoadData.playerData.money < 10000)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough money to purchase a blueprint!");
        }
    }
    #endregion

    #region Gem
    public void Buy1BlueprintGemButton()
    {
        soundManager.PlaySelectMenuSFX();

        // A gem blueprint is gated at 100 gems before its confirmation canvas opens.
        if (saveLoadData.playerData.gem >= 100)
        {
            blueprint500GemsPopupConfirmationCanvas.SetActive(true);
        }

        else if (saveLoadData.playerData.gem < 100)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems to purchase a blueprint!");
        }
    }
    #endregion

    #region 9 blueprint
    public void Buy9BlueprintButton()
    {
        soundManager.PlaySelectMenuSFX();

        // The nine-blueprint batch needs at least 1,000 gems.
        if (saveLoadData.playerData.gem >= 1000)
        {
            blueprint9GemPopupConfirmationCanvas.SetActive(true);
        }

        else if (saveLoadData.playerData.gem < 1000)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems to purchase blueprints!");
        }
    }

    public void Confirm9BlueprintGemsButton()
    {
        soundManager.PlaySelectMenuSFX();
        // Passes the batch price 1000 to Generate9Blueprint, then closes the confirmation.
        blueprintDataHandler.Generate9Blueprint(1000);
        blueprint9GemPopupConfirmationCanvas.SetActive(false);
    }

    public void Cancel9BlueprintGemsButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprint9GemPopupConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Closes the nine-blueprint result canvas. This class only closes it.
    /// </summary>
    public void Close9BlueprintReceivedCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprint9ObtainedCanvas.SetActive(false);
    }
    #endregion

    #region Blueprint Rooms
    /// <summary>
    /// Each room button passes a room category to ProcessBlueprintTicket. Only the maintenance
    /// button adds a special type, and the rest pass None.
    /// </summary>
    public void Buy1PatientRoomTicketButton()
    {
        ProcessBlueprintTicket(RoomType.MedicalFacility, SpecialRoomType.None);
    }

    public void Buy1ConsumerRoomTicketButton()
    {
        ProcessBlueprintTicket(RoomType.ConsumerRoom, SpecialRoomType.None);
    }

    public void Buy1UtilityRoomTicketButton()
    {
        ProcessBlueprintTicket(RoomType.UtilityRoom, SpecialRoomType.None);
    }

    public void Buy1MaintenanceRoomTicketButton()
    {
        // Maintenance rooms are a UtilityRoom combined with the special type MaintenanceRoom,
        // unlike the plain utility button.
        ProcessBlueprintTicket(RoomType.UtilityRoom, SpecialRoomType.MaintenanceRoom);
    }
    #endregion    

    #region Ticket
    /// <summary>
    /// Needs at least 5 blueprint tickets. It then opens the ticket confirmation and records both
    /// room types on blueprintDataHandler. Nothing is spent in this step. With fewer tickets, only
    /// the error popup appears and the stored types are left unchanged.
    /// </summary>
    private void ProcessBlueprintTicket(RoomType newRoomType, SpecialRoomType newSpecialRoomType)
    {
        soundManager.PlaySelectMenuSFX();

        if (saveLoadData.playerData.blueprintTicket >= 5)
        {
            blueprintTicketPopupConfirmationCanvas.SetActive(true);
            blueprintDataHandler.SetRoomType(newRoomType);
            blueprintDataHandler.SetSpecialRoomType(newSpecialRoomType);
        }

        else
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough tickets to purchase a blueprint!");
        }
    }
    #endregion
    #endregion

    #region Update or Set Money Gem Received UI
    /// <summary>
    /// Shared reward display for in-game purchases and the gem IAP completions. It plays the
    /// completion sound, shows the popup, sizes the icon for the given sprite and sets the
    /// preformatted amount text, such as "$5,000".
    /// </summary>
    private void UpdateMoneyGemReceivedUI(Sprite newMoneyIcon, string newAmount, Vector2 newSize)
    {
        soundManager.PlayCompleteQuestSFX();

        moneyGemPopupConfirmationCanvas.SetActive(true);
        moneyGemIcon.GetComponent<RectTransform>().sizeDelta = newSize;
        moneyGemIcon.sprite = newMoneyIcon;

        moneyGemText.text = newAmount;
    }

    /// <summary>
    /// Dismisses the shared reward popup with the cancel sound.
    /// </summary>
    public void ConfirmMoneyGemItem()
    {
        soundManager.PlayCancelMenuSFX();
        moneyGemPopupConfirmationCanvas.SetActive(false);
    }
    #endregion
}

/*
 * Runs the event shop, where event currency is exchanged for rewards, plus the start-up event
 * banner. Start builds the item slots from EventSaveLoadData and hooks each slot's button to a
 * click handler that checks stock and balance before opening a confirmation dialog. Confirming
 * deducts the cost and one unit of stock, saves, then grants the reward through CurrencyManager.
 * The selected slot index is state shared by the click, dialog and confirm steps. Opening the shop
 * or the banner sets the static isInMenu flags on camera and touch input, and closing clears them.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using BitBenderGames;

public class EventMenuControlHandler : MonoBehaviour
{
    [SerializeField] MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] EventSaveLoadData eventSaveLoadData;
    [SerializeField] OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] PopupCanvasManager popupCanvasManager;

    [SerializeField] GameObject eventItemsSlotPanel;
    [SerializeField] GameObject eventCanvas;
    [SerializeField] TextMeshProUGUI eventCurrencyText;

    [SerializeField] GameObject eventItemConfirmationCanvas;

    [SerializeField] CurrencyManager currencyManager;
    [SerializeField] BuildRoomMenuControlHandler buildRoomMenuControlHandler;
    [SerializeField] SoundManager soundManager;

    /// <summary>
    /// Filled in Start with each slot's button in slot order; because it is indexed by i there, the
    /// list must start empty.
    /// </summary>
    public List<GameObject> eventItemPanelSlots;
    /// <summary>
    /// Set on each item click and read by the dialog and confirm steps, so those steps act on the
    /// last slot clicked.
    /// </summary>
    int eventItemSlotIndexSelected;

    [SerializeField] GameObject eventButton;

    [Header("Event Banner")]
    [SerializeField] GameObject eventBanner;
    [SerializeField] GameObject eventBannerButton;

    [Header("Sprites")]
    [SerializeField] Sprite gemSprite;
    [SerializeField] Sprite moneySprite;
    [SerializeField] Sprite staffTicketSprite;
    [SerializeField] Sprite blueprintTicketSprite;
    [SerializeField] Sprite blueprintIconSprite;
    [SerializeField] Sprite vipCardSprite;
    [SerializeField] Sprite eventBannerNotifButton;
    [SerializeField] Sprite eventBannerNotifButtonTicked;

    /// <summary>
    /// Mirrors the saved notification flag and is flipped by the banner's tick button.
    /// </summary>
    bool isBannerOn;


    void Start()
    {
        bool isBasicTutorialDone = milestoneSaveLoadData.milestoneData.isBasicTutorialDone;

        // The event button appears only once the basic tutorial is done.
        if(isBasicTutorialDone)
        {
            eventButton.SetActive(true);
        }
        else
        {
            eventButton.SetActive(false);
        }

        InitializeEventBanner();
        InitializeEventMenu();
        InitializeRoofShopMenu();
        
    }

    void InitializeEventBanner()
    {
        isBannerOn = eventSaveLoadData.eventData.enableEventNotification;
        if (eventSaveLoadData.eventData.enableEventNotification)
        {
            // With notifications on, the banner opens at start and the input flags are set, so
            // camera and touch input stay locked until the banner is closed.
            CameraHandler.isInMenu = true;
            TouchInputController.isInMenu = true;
            eventBanner.SetActive(true);
        }
        else
        {
            CameraHandler.isInMenu = false;
            TouchInputController.isInMenu = false;
            eventBanner.SetActive(false);
        }
    }

    void InitializeEventMenu()
    {
        // Every slot is hidden first, then one slot is shown per item, so surplus slots stay
        // hidden. The panel needs at least as many children as there are items.
        for (int i = 0; i < eventItemsSlotPanel.transform.childCount; i++)
        {
            eventItemsSlotPanel.transform.GetChild(i).gameObject.SetActive(false);
        }

        List<EventItem> eventItems = eventSaveLoadData.eventData.eventItems;
        for (int i = 0; i < eventItems.Count; i++)
        {
            eventItemsSlotPanel.transform.GetChild(i).gameObject.SetActive(true);

            // Only the first non-zero reward picks the icon, checked money first as the confirm
            // dialog and the grant do.
            if (eventItems[i].money != 0)
            {
                eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(2).GetComponent<Image>().sprite = moneySprite;
            }
            else if(eventItems[i].gem != 0)
            {
                eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(2).GetComponent<Image>().sprite = gemSprite;
            }
            else if (eventItems[i].staffTicket != 0)
            {
                eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(2).GetComponent<Image>().sprite = staffTicketSprite;
            }
            else if (eventItems[i].blueprintTicket != 0)
            {
                eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(2).GetComponent<Image>().sprite = blueprintTicketSprite;
            }
            else if (eventItems[i].vipCard != 0)
            {
                eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(2).GetComponent<Image>().sprite = vipCardSprite;
            }
            // Slot layout by child index: 1 is the name, 2 the icon, 3 the stock text, 5 the cost
            // and 6 the button.
            eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = eventItems[i].itemName;
            eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = eventItems[i].itemCost.ToString();

            // Example: quantity 8 shows "Stock: 8", and quantity 0 shows "Out of stock".
            if (eventItems[i].itemQuantity == 0)
            {
                eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "Out of stock";
            }
            else
            {
                eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "Stock: " + eventItems[i].itemQuantity;
            }
        }
    }

    void InitializeRoofShopMenu()
    {
        for (int i = 0; i < eventItemsSlotPanel.transform.childCount; i++)
        {
            GameObject itemButton = eventItemsSlotPanel.transform.GetChild(i).transform.GetChild(6).gameObject;

            eventItemPanelSlots.Add(itemButton);

            // A per-iteration copy is captured because the C# for-loop variable is shared across
            // iterations; capturing i would give every button the final count.
            int slotIndex = i;
            eventItemPanelSlots[i].GetComponent<Button>().onClick.AddListener(() => EventItemTaskOnClick(slotIndex));
        }
    }

    void EventItemTaskOnClick(int i)
    {
        soundManager.PlaySelectMenuSFX();

        List<EventItem> eventItems = eventSaveLoadData.eventData.eventItems;
        // Stored before the checks, but only a click that passes them opens the dialog that reads
        // it.
        eventItemSlotIndexSelected = i;

        // Stock is checked before price, so an empty item reports out of stock even if it is also
        // unaffordable. Example: cost 10 with a balance of 7 gives "Not enough candies", while a
        // balance of exactly 10 passes.
        if (eventItems[i].itemQuantity == 0)
        {
            popupCanvasManager.ActivatePopupError("Item out of stock");
        }
        else if (eventItems[i].itemCost > eventSaveLoadData.eventData.eventCurrency)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough candies");
        }
        else
        {
            OpenExchangeEventItemCanvas();
        }

    }

    public void OpenEventCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
        eventCanvas.SetActive(true);
        // Refreshes the balance text so it is current whenever the shop opens.
        UpdateEventCurrencyUI();
    }

    public void CloseEventCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        eventCanvas.SetActive(false);
    }

    void OpenExchangeEventItemCanvas()
    {
        eventItemConfirmationCanvas.SetActive(true);

        EventItem eventItem = eventSaveLoadData.eventData.eventItems[eventItemSlotIndexSelected];


        // Uses the same icon order as the slot: only the first non-zero reward field sets the
        // sprite, and an item with none leaves the image's sprite unchanged.
        if (eventItem.money != 0)
        {
            eventItemConfirmationCanvas.transform.GetChild(5).GetComponent<Image>().sprite = moneySprite;
        }
        else if (eventItem.gem != 0)
        {
            eventItemConfirmationCanvas.transform.GetChild(5).GetComponent<Image>().sprite = gemSprite;
        }
        else if (eventItem.staffTicket != 0)
        {
            eventItemConfirmationCanvas.transform.GetChild(5).GetComponent<Image>().sprite = staffTicketSprite;
        }
        else if (eventItem.blueprintTicket != 0)
        {
            eventItemConfirmationCanvas.transform.GetChild(5).GetComponent<Image>().sprite = blueprintTicketSprite;
        }
        else if (eventItem.vipCard != 0)
        {
            eventItemConfirmationCanvas.transform.GetChild(5).GetComponent<Image>().sprite = vipCardSprite;
        }

        // Example: "Exchange 100 Gems with 10 Candy?"
        eventItemConfirmationCanvas.transform.GetChild(6).GetComponent<TextMeshProUGUI>().text = "Exchange " + eventItem.itemName + " with " + eventItem.itemCost +" Candy?";
    }

    public void ConfirmExchangeEventItem()
    {
        soundManager.PlaySelectMenuSFX();
        eventItemConfirmationCanvas.SetActive(false);

        EventItem eventItem = eventSaveLoadData.eventData.eventItems[eventItemSlotIndexSelected];

        //Reduce candy and stock from the item
        eventSaveLoadData.eventData.eventCurrency -= eventItem.itemCost;
        eventItem.itemQuantity -= 1;
        eventSaveLoadData.SaveEventData();

        CurrencyType currencyType = CurrencyType.None;
        //Add new currency based on the item
        if (eventItem.money != 0)
        {
            currencyType = CurrencyType.Money;
            currencyManager.AddMoney(eventItem.money);
        }
        else if (eventItem.gem != 0)
        {
            currencyType = CurrencyType.Gem;
            currencyManager.AddGem(eventItem.gem);
        }
        else if (eventItem.staffTicket != 0)
        {
            currencyType = CurrencyType.StaffTicket;
            currencyManager.AddStaffTicket(eventItem.staffTicket);
        }
        else if (eventItem.blueprintTicket != 0)
        {
            currencyType = CurrencyType.BlueprintTicket;
            currencyManager.AddBlueprintTicket(eventItem.blueprintTicket);
        }
        else if (eventItem.vipCard != 0)
        {
            currencyType = CurrencyType.VIPCard;
            currencyManager.AddVIPCard(eventItem.vipCard);
        }

        popupCanvasManager.ActivateCurrencyReceivedPopup(eventItem.itemName, currencyType);

        //Update the UI
        if (eventItem.itemQuantity != 0)
        {
            eventItemsSlotPanel.transform.GetChild(eventItemSlotIndexSelected).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "Stock: " + eventItem.itemQuantity;
        }
        else
        {
            eventItemsSlotPanel.transform.GetChild(eventItemSlotIndexSelected).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "Out of stock";
        }

        UpdateEventCurrencyUI();

    }

    public void CancelExchangeEventItem()
    {
        soundManager.PlayCancelMenuSFX();
        eventItemConfirmationCanvas.SetActive(false);
    }

    public void UpdateEventCurrencyUI()
    {
        eventCurrencyText.text = eventSaveLoadData.eventData.eventCurrency.ToString();
    }

    public void EnableOrDisableEventButton()
    {
        // The button hides while any bottom menu or the build-room menu is open; otherwise the
        // same tutorial rule as in Start applies.
        if(overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.None || buildRoomMenuControlHandler.GetIsInBuildRoomMenu())
        {
            eventButton.SetActive(false);
        }
        else
        {
            bool isBasicTutorialDone = milestoneSaveLoadData.milestoneData.isBasicTutorialDone;

            if (isBasicTutorialDone)
            {
                eventButton.SetActive(true);
            }
            else
            {
                eventButton.SetActive(false);
            }
        }

    }

    public void EnableOrDisableEventBannerNotifButton()
    {
        // Turning notifications off shows the ticked sprite, and turning them on shows the plain
        // one. The saved flag decides whether the banner opens at the next start.
        if (isBannerOn)
        {
            isBannerOn = false;

            eventBannerButton.GetComponent<Image>().sprite = eventBannerNotifButtonTicked;
            eventSaveLoadData.eventData.enableEventNotification = isBannerOn;
        }
        else if (!isBannerOn)
        {
            isBannerOn = true;

            eventBannerButton.GetComponent<Image>().sprite = eventBannerNotifButton;
            eventSaveLoadData.eventData.enableEventNotification = isBannerOn;
        }

        eventSaveLoadData.SaveEventData();
    }

    public void CloseEventBanner()
    {
        // Clears the input locks that InitializeEventBanner set.
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        eventBanner.SetActive(false);
    }

}

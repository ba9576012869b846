/*
 * Drives a fresh game through the Play runner's text commands (click, tap, set, show, wait) and
 * checks two things: the text those commands report, and the save-data components found in the
 * scene. Every test starts with new Play().ToGame(). Some tests seed an earlier game with Restart,
 * which takes a save file name and a change applied to that file's deserialized wrapper. Several
 * tests read a file back through Save to prove a change reached the serialized JSON. A run with
 * several show commands returns one line per command, so assertions strip carriage returns and
 * stay independent of the platform newline.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Finds the SaveLoadData component anew on each call instead of keeping a reference, so values
    /// read after a Restart or Boot come from whichever component is live at that moment.
    /// </summary>
    static PlayerData Player()
    {
        return Object.FindObjectOfType<SaveLoadData>().playerData;
    }

    [Fact]
    public void BottomPagesOpenOneAtATimeAndCloseAll()
    {
        Play play = new Play().ToGame();
        // The tower button alone must bring up the tower page, and the handler must record Tower
        // as the bottom menu state.
        Assert.Equal("True", play.Run("click OverallMenuControlHandler.OpenOrCloseTowerCanvasButton", "show OverallMenuControlHandler.towerPageCanvas"));
        Assert.Equal(BottomMenuState.Tower, Object.FindObjectOfType<OverallMenuControlHandler>().GetBottomMenuState());
        // Opening the library must hide the tower page, which shows that only one bottom page is
        // open at a time.
        Assert.Equal("False\nTrue", play.Run("click OverallMenuControlHandler.OpenLibraryCanvasButton", "show OverallMenuControlHandler.towerPageCanvas",
            "show OverallMenuControlHandler.libraryPageCanvas").Replace("\r", ""));
        // The touch controller's static menu flag stays raised while any bottom page is open, and
        // the CloseAll check below expects it lowered again.
        Assert.True(BitBenderGames.TouchInputController.isInMenu);
        // Opening the shop is the "Shopping Spree" milestone, once.
        play.Run("click OverallMenuControlHandler.OpenShopCanvasButton", "click OverallMenuControlHandler.OpenShopCanvasButton", "click OverallMenuControlHandler.OpenShopCanvasButton");
        // A fresh game starts with no gems (the purchase test asserts 0 before paying), so 50
        // means the milestone reward was granted on the first click only; three grants would give
        // 150.
        Assert.Equal(50, Player().gem);
        // The mail button reports hidden while the shop page is open.
        Assert.Equal("False", play.Run("show MailControlHandler.mailButton"));
        // Closing all hides the shop page and leaves the mail notification showing.
        Assert.Equal("False\nTrue", play.Run("click OverallMenuControlHandler.CloseAllCanvasButton", "show OverallMenuControlHandler.shopPageCanvas", "show OverallMenuControlHandler.mailNotification").Replace("\r", ""));
        Assert.Equal(BottomMenuState.None, Object.FindObjectOfType<OverallMenuControlHandler>().GetBottomMenuState());
        Assert.False(BitBenderGames.TouchInputController.isInMenu);
        // The lift button opens a canvas that belongs to FloorLiftHandler rather than to the menu
        // handler, so this checks the hand-off between the two.
        Assert.Equal("True", play.Run("click OverallMenuControlHandler.OpenOrCloseLiftCanvasButton", "show FloorLiftHandler.liftMenuCanvas"));
    }

    [Fact]
    public void QuestPageListsTheQuestsRoomsHold()
    {
        // An earlier game left a quest on floor 1.
        Play play = new Play().ToGame().Restart<PlayerJsonWrapper>("PlayerData.json", saved => saved.playerData.floors[1].room.questID[0] = 1);
        // The first entry in the accepted-quest list joins the quest name with its floor, so quest
        // id 1 saved on floor 1 must read exactly this text.
        Assert.Equal("Hot Meal - floor 1", play.Run("click OverallMenuControlHandler.OpenQuestCanvasButton", "show acceptedQuestListHolder.transform.children[0].gameObject.TextMeshProUGUI.text"));
        // After every page closes, the quest notification icon is still shown for the pending
        // quest.
        Assert.Equal("True", play.Run("click OverallMenuControlHandler.CloseAllCanvasButton", "show QuestDataHandler.questNotificationIcon"));
    }

    [Fact]
    public void TowerStatisticsShowASectionForEachRankOfTheStaffedAccountingRoom()
    {
        Play play = new Play().ToGame();
        // Funds the building and hiring below through the debugger, since a fresh game has no
        // money, blueprints or tickets.
        play.Run("click DebuggerManager.Add10MButton", "click DebuggerManager.Add100Blueprints", "click DebuggerManager.Add1000StaffTickets");
        play.BuildRoom(0, "Reception");
        const string tower = "click OverallMenuControlHandler.OpenOrCloseTowerCanvasButton";
        // Without a staffed Accounting Room only the notice shows.
        Assert.Equal("True\nFalse", play.Run(tower, "show MiniHospitalStatsControlHandler.noAccountingRoomText", "show MiniHospitalStatsControlHandler.floorStats").Replace("\r", ""));

        play.Run("click OverallMenuControlHandler.CloseAllCanvasButton");
        play.BuildRoom(1, "Accounting Room");
        // A misc ticket hires a guard, a chef, an assistant or a janitor: hire until two assistants come.
        System.Collections.Generic.List<Staff> roster = Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff;
        // Hiring is random, so the loop buys, confirms and dismisses one misc ticket at a time.
        // The 1.1 s wait lets the hire canvas appear before it is tapped away. The loop ends once
        // the roster, which Find calls return by reference, holds two assistants.
        while (roster.FindAll(s => s.jobTitle == JobTitle.Assistants).Count < 2)
        {
            play.Run("click ShopMenuControlHandler.Buy1MiscTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton", "wait 1.1", "tap HireStaffCanvas");
        }
        // Fills the left and right staff slots of floor 1's room from the first two selection
        // slots, closes the status page, reopens it and upgrades the room once.
        play.Run("tap Floors/1", "click RoomStatusStaffControlHandler.LeftStaffSlotButton", "tap staffSelectionSlotHolder/Slots/Slot 0", "click FloorSelectionMenuHandler.YesButton",
            "click RoomStatusStaffControlHandler.RightStaffSlotButton", "tap staffSelectionSlotHolder/Slots/Slot 1", "click FloorSelectionMenuHandler.YesButton",
            "click OverallMenuControlHandler.CloseRoomStatusButton", "tap Floors/1", "click RoomStatusControlHandler.UpgradeRoomButton", "click RoomStatusControlHandler.ConfirmUpgradeRoomButton");
        // Rank 2: floors and rooms, not yet staff.
        string stats = play.Run(tower, "show MiniHospitalStatsControlHandler.noAccountingRoomText", "show MiniHospitalStatsControlHandler.totalFloors",
            "show MiniHospitalStatsControlHandler.medicalFacility", "show MiniHospitalStatsControlHandler.roomStats", "show MiniHospitalStatsControlHandler.staffStats");
        // In order: notice hidden, floor count, medical count, room section shown, staff section
        // hidden. The upgraded rank opens some sections but not the staff one.
        Assert.Equal("False\nTotal floors: 3\nMedical: 1\nTrue\nFalse", stats.Replace("\r", ""));
    }

    [Fact]
    public void TopBarShortcutsWaitForTheTutorial()
    {
        Play play = new Play().ToGame();
        // Before the tutorial ends, the shortcut only raises this error popup and opens no shop.
        Assert.Equal("Please complete the tutorial.", play.Run("click TopMenuControlHandler.OpenMoneyShopShortcutButton", "show PopupCanvasManager.popupErrorBoxText"));
        // Sends the observer the final-speech message, which ends the basic tutorial and unlocks
        // the shortcuts.
        play.Run("click TutorialAnimationObserver.TutorialAlertObserver Final basic tutorial speech done");
        Assert.Equal("True", play.Run("click TopMenuControlHandler.OpenGemShopShortcutButton", "show OverallMenuControlHandler.shopPageCanvas"));
        Assert.Equal("True", play.Run("click TopMenuControlHandler.OpenFameCanvasButton", "show TopMenuControlHandler.fameTooltipCanvas"));
        // Restarts with three patient-booster charges saved, so the counter text below must read
        // them back from the loaded data.
        play.Restart<PlayerJsonWrapper>("PlayerData.json", saved => saved.playerData.patientBoosterCounter = 3);
        Assert.Equal("3", play.Run("click TopMenuControlHandler.EnableOrDisablePatientBoosterCanvas", "show TopMenuControlHandler.patients2XCounterText"));
    }

    [Fact]
    public void ShopTabsMarkTheFirstVisit()
    {
        Play play = new Play().ToGame();
        play.Run("click OverallMenuControlHandler.OpenShopCanvasButton", "click ShopMenuControlHandler.StaffTabButton", "click ShopMenuControlHandler.BlueprintTabButton");
        // Save returns the file's JSON, which the serializer writes with a space after each colon,
        // so the search string must keep that space.
        Assert.Contains("\"isStaffShopVisited\": true", play.Save("Milestone.json"));
        Assert.Contains("\"isBlueprintShopVisited\": true", play.Save("Milestone.json"));
        // The skins tab has a slot per skin asset.
        Assert.Equal("Classic Escalator", play.Run("show skinSlotHolder.transform.children[0].name"));
    }

    [Fact]
    public void GemsBuyMoneyAndVipCardsBuyDeals()
    {
        Play play = new Play().ToGame();
        // With the fresh game's zero gems, confirming the 5k money purchase stops at this error.
        Assert.Equal("Not enough gem to purchase money.", play.Run("click ShopMenuControlHandler.ConfirmPurchase5kMoney", "show PopupCanvasManager.popupErrorBoxText"));
        Assert.Equal("Not enough VIP card(s)", play.Run("click ShopMenuControlHandler.ConfirmPurchase500MoneyVIPCard", "show PopupCanvasManager.popupErrorBoxText"));
        // Opens and confirms each dialog in turn after funding, so both purchases go through with
        // real balances.
        play.Run("click DebuggerManager.Add100KGems", "click DebuggerManager.AddVIPCard",
            "click ShopMenuControlHandler.Purchase5KMoneyButton", "click ShopMenuControlHandler.ConfirmPurchase5kMoney",
            "click ShopMenuControlHandler.Purchase500MoneyVIPCardButton", "click ShopMenuControlHandler.ConfirmPurchase500MoneyVIPCard");
        // A fresh game holds no money: 5,000 comes from the gem deal and 500 from the VIP-card
        // deal.
        Assert.Equal(5000 + 500, Player().money);
        // The 5k money deal costs 50 gems, taken from the 100,000 the debugger added.
        Assert.Equal(100000 - 50, Player().gem);
        // The debugger's VIP-card button evidently adds 100,000 cards here, and the 500 money deal
        // spends one of them.
        Assert.Equal(100000 - 1, Player().vipCard);
    }

    [Fact]
    public void DailyDealGivesGuardsAndSecurityBlueprints()
    {
        Play play = new Play().ToGame();
        play.Run("click ShopMenuControlHandler.DailyDealButton", "click ShopMenuControlHandler.ConfirmDailyDeal");
        // The daily deal adds two security staff to a roster that starts empty.
        Assert.Equal(2, Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff.FindAll(s => s.jobTitle == JobTitle.Securities).Count);
        Assert.Equal(15, Player().roomBlueprint.Find(b => b.blueprintName == "Security Room").blueprintAmount);
    }

    [Fact]
    public void BlueprintsAreBoughtAndUnlockTheirCollectionEntries()
    {
        Play play = new Play().ToGame();
        // With no money and no tickets, both buy buttons end at their own error text.
        Assert.Equal("Not enough money to purchase a blueprint!", play.Run("click ShopMenuControlHandler.Buy1BlueprintMoneyButton", "show PopupCanvasManager.popupErrorBoxText"));
        Assert.Equal("Not enough tickets to purchase a blueprint!", play.Run("click ShopMenuControlHandler.Buy1UtilityRoomTicketButton", "show PopupCanvasManager.popupErrorBoxText"));
        play.Run("click DebuggerManager.Add10MButton", "click DebuggerManager.Add100KGems", "click DebuggerManager.Add1000BlueprintTickets");
        // The dialog the shop opens is the one the blueprint handler closes, on cancel and on confirm.
        foreach (string[] dialog in new[] {
            new[] { "ShopMenuControlHandler.Buy1BlueprintMoneyButton", "BlueprintDataHandler.Cancel1BlueprintMoneyButton", "BlueprintDataHandler.Confirm1BlueprintMoneyButton", "ShopMenuControlHandler.blueprintPopupConfirmationCanvas" },
            new[] { "ShopMenuControlHandler.Buy1BlueprintGemButton", "BlueprintDataHandler.Cancel100GemsBlueprintButton", "BlueprintDataHandler.Confirm100GemsBlueprintButton", "ShopMenuControlHandler.blueprint500GemsPopupConfirmationCanvas" },
            new[] { "ShopMenuControlHandler.Buy1UtilityRoomTicketButton", "BlueprintDataHandler.Cancel1BlueprintTicketButton", "BlueprintDataHandler.Confirm1BlueprintTicketButton", "ShopMenuControlHandler.blueprintTicketPopupConfirmationCanvas" } })
        {
            // Per row: the dialog opens, cancel hides it, and after reopening, confirm hides it as
            // well. Each single-blueprint buy is therefore made exactly once.
            Assert.Equal("True\nFalse\nFalse", play.Run("click " + dialog[0], "show " + dialog[3], "click " + dialog[1], "show " + dialog[3],
                "click " + dialog[0], "click " + dialog[2], "show " + dialog[3]).Replace("\r", ""));
        }
        // The nine-blueprint deal shows its obtained canvas, and closing it leaves the handler's
        // received canvas hidden.
        Assert.Equal("True\nFalse", play.Run("click ShopMenuControlHandler.Buy9BlueprintButton", "click ShopMenuControlHandler.Confirm9BlueprintGemsButton",
            "show ShopMenuControlHandler.blueprint9ObtainedCanvas", "click ShopMenuControlHandler.Close9BlueprintReceivedCanvasButton", "show BlueprintDataHandler.blueprint9ReceivedCanvas").Replace("\r", ""));
        // One money blueprint costs 10,000 of the 10,000,000 the debugger added.
        Assert.Equal(10000000 - 10000, Player().money);
        // 100 gems for the single gem blueprint and 1,000 for the nine-pack, from 100,000.
        Assert.Equal(100000 - 100 - 1000, Player().gem);
        // The single ticket blueprint costs 5 of the 1,000 tickets.
        Assert.Equal(1000 - 5, Player().blueprintTicket);
        int owned = 0;
        // Sums every blueprint entry except index 0.
        for (int i = 1; i < Player().roomBlueprint.Count; i++) owned += Player().roomBlueprint[i].blueprintAmount;
        // One bought with money, one with gems, nine from the pack and one with tickets: 12 in
        // all.
        Assert.Equal(1 + 1 + 9 + 1, owned);
        BlueprintCollectionData collection = JsonUtility.FromJson<BlueprintCollectionJsonWrapper>(play.Save("BlueprintCollection.json")).blueprintCollectionData;
        // Every blueprint the player owns must be unlocked in the saved collection. A missing
        // collection entry makes Find return null, which fails the test.
        Assert.All(Player().roomBlueprint.FindAll(b => b.blueprintAmount > 0), b => Assert.True(collection.blueprintCollections.Find(c => c.blueprintName == b.blueprintName).isUnlocked));
    }

    [Fact]
    public void InAppPurchasesAnswerUnpaidUntilTheStorePays()
    {
        Play play = new Play().ToGame();
        // Offline the purchase stops before the store.
        Assert.Equal("Please check your connection.", play.Run("click ShopMenuControlHandler.Purchase100GemsButton", "click ShopMenuControlHandler.ConfirmPurchase100Gems", "show PopupCanvasManager.popupErrorBoxText"));
        Assert.Equal(0, Player().gem);
        // A tap cannot reach the grants, nor set saved data.
        Assert.Equal("Cannot run 'click ShopMenuControlHandler.CompletePurchase100Gems': the store's part, not a player's tap\nCannot run 'click IAPManager.Buy100Gems': the store's part, not a player's tap",
            play.Run("click ShopMenuControlHandler.CompletePurchase100Gems", "click IAPManager.Buy100Gems").Replace("\r", ""));
        // Setting saved fields directly is refused as well, which keeps the gem balance at 0.
        Assert.StartsWith("Cannot run 'set SaveLoadData.playerData.gem 5000'", play.Run("set SaveLoadData.playerData.gem 5000"));
        Assert.Equal(0, Player().gem);
        // The store stand-in pays only when a test says so; then the grant happens.
        Assert.Equal(PurchaseProcessingResult.Complete, StandInStore.Current.PayForTest(IAPManager.PRODUCT_100Gems));
        Assert.Equal(100, Player().gem);
        // The combo pack adds 300 charges to each booster and posts its info message.
        StandInStore.Current.PayForTest(IAPManager.PRODUCT_COMBOPACK);
        Assert.Equal(300, Player().patientBoosterCounter);
        Assert.Equal(300, Player().marketingBoosterCounter);
        Assert.Equal("Combo Pack Purchased", play.Run("show PopupCanvasManager.infoMessageText"));
    }

    [Fact]
    public void EventShopSellsItemsForCandy()
    {
        Play play = new Play().ToGame();
        // A fresh game has no candies, so the first slot refuses the exchange.
        Assert.Equal("Not enough candies", play.Run("tap EventMenuControlHandler.eventItemPanelSlots[0]", "show PopupCanvasManager.popupErrorBoxText"));
        // An earlier game left 12 candies and no VIP card in stock.
        play.Restart<EventJsonWrapper>("Event.json", saved => { saved.eventData.eventCurrency = 12; saved.eventData.eventItems[7].itemQuantity = 0; });
        play.Run("tap EventMenuControlHandler.eventItemPanelSlots[0]", "click EventMenuControlHandler.ConfirmExchangeEventItem");
        EventData events = Object.FindObjectOfType<EventSaveLoadData>().eventData;
        // 12 candies minus the 10 that item 0 costs leaves 2.
        Assert.Equal(2, events.eventCurrency);
        // The exchanged item's stock is reduced to 7.
        Assert.Equal(7, events.eventItems[0].itemQuantity);
        Assert.Equal(100, Player().gem);
        Assert.Equal("100 Gems", play.Run("show PopupCanvasManager.currencyReceivedText"));
        // The slot emptied by the seed refuses with the out-of-stock text on a different popup
        // field.
        Assert.Equal("Item out of stock", play.Run("tap EventMenuControlHandler.eventItemPanelSlots[7]", "show PopupCanvasManager.popupErrorText"));

        // Reads the current flag first, so the check holds whichever value a fresh game starts
        // with.
        bool notifying = events.enableEventNotification;
        play.Run("click EventMenuControlHandler.EnableOrDisableEventBannerNotifButton");
        // The toggle must reach the saved file as the opposite value.
        Assert.Equal(!notifying, JsonUtility.FromJson<EventJsonWrapper>(play.Save("Event.json")).eventData.enableEventNotification);
    }

    [Fact]
    public void LibrarySellsBlueprintsForTickets()
    {
        Play play = new Play().ToGame();
        // With 100 of each blueprint added, the sell dialog's right button raises the quantity to
        // sell to two before confirming.
        play.Run("click DebuggerManager.Add100Blueprints", "click OverallMenuControlHandler.OpenLibraryCanvasButton", "click LibraryMenuControlHandler.BlueprintTabButton",
            "tap blueprintHolder/Slots/XRay Room", "click LibraryMenuControlHandler.OpenSellBlueprintButton", "click LibraryMenuControlHandler.RightSellBlueprintButton",
            "click LibraryMenuControlHandler.ConfirmSellBlueprintButton");
        // Selling two takes XRay Room from 100 to 98.
        Assert.Equal(98, Player().roomBlueprint.Find(b => b.blueprintName == "XRay Room").blueprintAmount);
        // Silver blueprints sell for two tickets each.
        Assert.Equal(4, Player().blueprintTicket);
        // The popup reports the same ticket total the balance gained.
        Assert.Equal("4 blueprint tickets", play.Run("show PopupCanvasManager.currencyReceivedText"));
        Assert.Equal("XRay Room", play.Run("click LibraryMenuControlHandler.OpenBlueprintInfoButton", "show BlueprintInfoHandler.roomName"));
        // Reception's five ranks: the middle of each income range, and the fame.
        play.Run("click LibraryMenuControlHandler.CloseBlueprintInfoButton", "tap blueprintHolder/Slots/Reception", "click LibraryMenuControlHandler.OpenBlueprintInfoButton");
        for (int rank = 0; rank < 5; rank++)
        {
            // Rank r expects knowledge 15·(r+1) and fame 5·(r+1): "15 5" for rank 0 and "75 25"
            // for rank 4. Both values are joined so a mismatch shows the pair.
            Assert.Equal((15 * (rank + 1)) + " " + (5 * (rank + 1)), play.Run("show knowledgeList.transform.children[" + rank + "].gameObject.TextMeshProUGUI.text") + " " +
                play.Run("show fameList.transform.children[" + rank + "].gameObject.TextMeshProUGUI.text"));
        }
    }

    [Fact]
    public void LibraryShowsStaffAndMilestones()
    {
        Play play = new Play().ToGame();
        // The roster starts empty, so the single surgeon hired here is staff[0].
        play.Run("click DebuggerManager.Add1000StaffTickets", "click ShopMenuControlHandler.Buy1SurgeonTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton");
        string surgeon = Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff[0].staffName;
        play.Run("click OverallMenuControlHandler.OpenLibraryCanvasButton");
        // Hired staff show in full colour on the staff page, the rest greyed.
        Transform panels = EngineHost.LiveObjects().Find(go => go.name == "allStaffPage").transform.GetChild(0);
        // A hired member's image keeps full red.
        Assert.Equal(1f, panels.Find(surgeon).GetChild(0).GetComponent<UnityEngine.UI.Image>().color.r);
        // The other surgeon panel is picked by elimination, and its red must be 0.4 to three
        // decimals, the greyed tint.
        Assert.Equal(0.4f, panels.Find(surgeon == "Cole" ? "Dana" : "Cole").GetChild(0).GetComponent<UnityEngine.UI.Image>().color.r, 3);
        // Milestone slots carry their milestone's name; an achieved one shows its reward line.
        play.Run("click OverallMenuControlHandler.OpenShopCanvasButton", "click OverallMenuControlHandler.OpenLibraryCanvasButton", "click LibraryMenuControlHandler.MilestoneTabButton");
        // Milestone slot 1 is named after the shop milestone.
        Assert.Equal("Shopping Spree", play.Run("show LibraryMenuControlHandler.milestonePanelSlots[1].name"));
    }

    [Fact]
    public void SettingsMailAndServicesAnswer()
    {
        Play play = new Play().ToGame();
        // The slider value is stored when the settings canvas closes.
        play.Run("click SystemMenuControlHandler.SettingsButton", "set SystemMenuControlHandler.bgmSlider 0.25", "click SystemMenuControlHandler.CloseSettingsCanvasButton");
        Assert.Equal(0.25f, Player().bgmVolume);
        // The background music player takes the same volume as the saved value.
        Assert.Equal("0.25", play.Run("show SoundManager.BGMPlayer.volume"));
        play.Run("click SystemMenuControlHandler.OpenMailCanvasButton", "click SystemMenuControlHandler.ToggleMailNotificationButton");
        // The mail toggle is saved into the player data file as false.
        Assert.Contains("\"mailNotification\": false", play.Save("PlayerData.json"));
        Assert.Equal(MailMenuState.Mail, Object.FindObjectOfType<MailControlHandler>().GetMailMenuState());
        // The leaderboard answers with an unavailable-service popup instead of opening.
        Assert.Equal("Service not available", play.Run("click SystemMenuControlHandler.OpenLeaderboardCanvasButton", "show PopupCanvasManager.popupErrorBoxText"));
        Assert.Equal("True", play.Run("click SystemMenuControlHandler.QuestGuide", "show TutorialControlHandler.questTutorialCanvas"));
    }

    [Fact]
    public void TheDebuggerNeedsItsPassword()
    {
        Play play = new Play().ToGame();
        // A wrong password ends at the access-denied popup.
        Assert.Equal("Access denied", play.Run("set SystemMenuControlHandler.passwordInputField wrong", "click SystemMenuControlHandler.ConfirmDebuggerPasswordButton", "show PopupCanvasManager.popupErrorBoxText"));
        // The runner clicks the debugger button directly, and it reports the grant it made.
        Assert.Equal("$10,000,000 added!", play.Run("click DebuggerManager.Add10MButton", "show PopupCanvasManager.debuggerMessageText"));
        // A fresh game's zero money plus the grant gives exactly ten million.
        Assert.Equal(10000000, Player().money);
    }

    [Fact]
    public void FinalTutorialSpeechEndsTheBasicTutorialAndHandsOverToTheMailTutorial()
    {
        Play play = new Play().ToGame();
        // The tower button border's interactable flag stands for the locked bottom-menu buttons.
        const string locks = "show OverallMenuControlHandler.TowerButtonBorder.interactable";
        // Any speech other than the final one leaves both the tower border and the event button
        // locked.
        Assert.Equal("False\nFalse", play.Run("click TutorialAnimationObserver.TutorialAlertObserver Another speech", locks, "show EventMenuControlHandler.eventButton").Replace("\r", ""));
        play.Run("click TutorialAnimationObserver.TutorialAlertObserver Final basic tutorial speech done");
        Assert.Equal("True\nTrue", play.Run(locks, "show EventMenuControlHandler.eventButton").Replace("\r", ""));
        // The final speech triggers the shop button's jump animation, opens the mail tutorial, and
        // deactivates the observer object.
        Assert.Equal("ShopButtonJump\nTrue\nFalse", play.Run("show TutorialAnimationObserver.shopButtonAnim.lastTrigger", "show TutorialControlHandler.mailTutorialCanvas",
            "show TutorialAnimationObserver.gameObject.activeSelf").Replace("\r", ""));
        Assert.Equal("False", play.Run("click BetaTestControlHandler.CloseBetaLetterCanvasButton", "show BetaTestControlHandler.betaLetterCanvas"));
        // Unlocked for good: the next start keeps it.
        play.Boot();
        play.ToGame();
        Assert.Equal("True\nTrue", play.Run(locks, "show EventMenuControlHandler.eventButton").Replace("\r", ""));
    }
}

/*
 * Debug-menu actions that grant large amounts of money, gems, tickets, VIP cards and blueprints,
 * and confirm each one with a message in the debugger popup. Currency grants go through
 * CurrencyManager. Blueprint grants edit the loaded save data directly and then persist it through
 * the two save objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebuggerManager : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;
    [SerializeField]
    private BlueprintCollectionSaveLoadData blueprintCollectionSaveLoadData;
    [SerializeField]
    private CurrencyManager currencyManager;
    [SerializeField]
    private PopupCanvasManager popupCanvasManager;
    [SerializeField]
    private SpriteRenderer sceneryBG;

    [Header("Sprites")]
    [SerializeField]
    private Sprite dayBG;
    [SerializeField]
    private Sprite nightBG;
    [SerializeField]
    private Sprite dayBGX;
    [SerializeField]
    private Sprite nightBGX;


    /// <summary>
    /// The popup text is fixed, so changing the amount here also means changing the message.
    /// </summary>
    public void Add10MButton()
    {
        currencyManager.AddMoney(10000000);
        popupCanvasManager.ActivateDebuggerCanvas("$10,000,000 added!");
    }

    public void Add100KGems()
    {
        currencyManager.AddGem(100000);
        popupCanvasManager.ActivateDebuggerCanvas("100K gems added!");
    }

    /// <summary>
    /// Edits the in-memory player data and blueprint collection data directly rather than through a
    /// manager, so the two save calls are what persist the change. The player save runs before the
    /// collections are touched, so the popup appears before the collections are unlocked and saved.
    /// </summary>
    public void Add100Blueprints()
    {
        List<RoomBlueprint> currentRoomBlueprint = saveLoadData.playerData.roomBlueprint;
        for (int i = 1; i < currentRoomBlueprint.Count; i++)
        {
            currentRoomBlueprint[i].blueprintAmount += 100;
        }
        saveLoadData.SaveData();
        popupCanvasManager.ActivateDebuggerCanvas("100 blueprints added!");

        List<BlueprintCollection> blueprintCollections = blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;
        // Every collection is marked unlocked, whatever its current state.
        for (int i = 0; i < blueprintCollections.Count; i++)
        {
            blueprintCollections[i].isUnlocked = true;
        }
        blueprintCollectionSaveLoadData.SaveBlueprintCollectionData();
    }

    public void Add1000BlueprintTickets()
    {
        currencyManager.AddBlueprintTicket(1000);
        popupCanvasManager.ActivateDebuggerCanvas("1000 blueprint tickets added!");
    }

    public void Add1000StaffTickets()
    {
        currencyManager.AddStaffTicket(1000);
        popupCanvasManager.ActivateDebuggerCanvas("1000 staff tickets added!");
    }

    public void AddVIPCard()
    {
        currencyManager.AddVIPCard(100000);
        popupCanvasManager.ActivateDebuggerCanvas("100,000 VIP cards added!");
    }

    public void ChangeDayBG()
    {
        popupCanvasManager.ActivateDebuggerCanvas("day scenery changed");
    }

    public void ChangeNightBG()
    {
        popupCanvasManager.ActivateDebuggerCanvas("night scenery changed");
    }
}

/*
 * Serializable event-shop state: the event currency balance, whether the event banner opens at
 * start, and the list of exchangeable items, nested in a wrapper for JsonUtility.
 */
using System.Collections.Generic;

[System.Serializable]
public class EventData
{
    public int eventCurrency;
    public bool enableEventNotification;
    public List<EventItem> eventItems = new List<EventItem>();
}

[System.Serializable]
public class EventItem
{
    public int eventItemID;
    public string itemName;
    /// <summary>
    /// Remaining stock; 0 is shown as out of stock and blocks the exchange.
    /// </summary>
    public int itemQuantity;
    public int itemCost;
    public int gem;
    public int money;
    public int staffTicket;
    public int blueprintTicket;
    public string blueprintName;
    public int blueprintAmount;
    public int vipCard;

    /// <summary>
    /// The parameters take gem before money, while the fields are listed in another order. For
    /// example, passing 100 as the fifth argument sets gem, not money.
    /// </summary>
    public EventItem(int newItemID, string newItemName, int newItemQuantity, int newItemCost, int newGem, int newMoney, int newStaffTicket, int newBlueprintTicket, string newBlueprintName, int newBlueprintAmount, int newVipCard)
    {
        eventItemID = newItemID;
        itemName = newItemName;
        itemQuantity = newItemQuantity;
        itemCost = newItemCost;
        money = newMoney;
        gem = newGem;
        staffTicket = newStaffTicket;
        blueprintTicket = newBlueprintTicket;
        blueprintName = newBlueprintName;
        blueprintAmount = newBlueprintAmount;
        vipCard = newVipCard;
    }
}

[System.Serializable]
public class EventJsonWrapper
{
    public EventData eventData;
}

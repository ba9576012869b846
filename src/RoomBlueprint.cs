/*
 * One entry in the player's blueprint list: how many of a room's blueprints are owned, plus its
 * rarity, type and build cost, which the draw code reads as the tier (3, 4 or 5).
 */
using UnityEngine;

[System.Serializable]
public class RoomBlueprint
{
    public string blueprintName;
    public RoomRarity roomRarity;
    public RoomType roomType;
    public int blueprintAmount;
    public int costToBuild;

    public RoomBlueprint()
    {

    }

    public RoomBlueprint(string newBlueprintName, RoomRarity newRoomRarity, RoomType newRoomType, int newBlueprintAmount, int newCostToBuild)
    {
        blueprintName = newBlueprintName;
        roomRarity = newRoomRarity;
        roomType = newRoomType;
        blueprintAmount = newBlueprintAmount;
        costToBuild = newCostToBuild;
    }
}

/*
 * Asset describing a buildable room: texts, cost, rarity, type, sprites, furniture layout,
 * required staff and, by default, five RoomStats entries. Blueprint code finds these assets by
 * asset name and then shows roomName.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Room", menuName = "Room")]
public class RoomSO : ScriptableObject
{
    public string roomName;
    [TextArea(15, 20)]
    public string description;
    public int costToBuild;
    public RoomRarity roomRarity;

    public RoomType roomType;

    [Header("Graphics")]
    public Sprite sprite;
    public Sprite roomPotrait;
    public Sprite blueprintPotrait;
    public Sprite blueprintCountPotrait;
    public Sprite lightSprite;

    [Header("Furnitures")]
    public FurnitureSO[] furnitures;

    [Header("Staff")]
    public JobTitle[] staffRequired;

    [Header("RoomStats")]
    public RoomStats[] roomStats = new RoomStats[5];
}

using UnityEngine;

/// <summary>
/// Raises the selected ward's rank by one and places the furniture piece that belongs to the new
/// rank. Works on the ward at FloorDataHandler.currentFloorSelected, so that must be set before
/// UpgradeRoomLevel is called.
/// </summary>
public class WardRoomUpgradeHandler : MonoBehaviour
{
    private WardFurnitureBuilderHandler wardFurnitureBuilderHandler;
    private WardDataHandler wardDataHandler;
    [SerializeField] private WardSaveLoadData wardSaveLoadData;

    private void Start()
    {
        wardFurnitureBuilderHandler = GetComponent<WardFurnitureBuilderHandler>();
        wardDataHandler = GetComponent<WardDataHandler>();
    }

    public void UpgradeRoomLevel()
    {
        UpgradeRoomLevelAndBuildFurniture();
    }

    private void UpgradeRoomLevelAndBuildFurniture()
    {
        int roomLevelFromSaveFile = IncreaseOneRoomLevel();

        // Rank maps to furniture slot: 2 places First, 3 Second, 4 Third; a ward has three slots, so
        // rank 5 places none. Any other result, such as 1 or 6, changes nothing and is not saved,
        // so rank stays capped at 5.
        switch (roomLevelFromSaveFile)
        {
            case 2:
                BuildFurnitureAndUpgradeRoomRank(FurniturePosition.First, roomLevelFromSaveFile);
                break;

            case 3:
                BuildFurnitureAndUpgradeRoomRank(FurniturePosition.Second, roomLevelFromSaveFile);
                break;

            case 4:
                BuildFurnitureAndUpgradeRoomRank(FurniturePosition.Third, roomLevelFromSaveFile);
                break;

            case 5:
                BuildFurnitureAndUpgradeRoomRank(FurniturePosition.None, roomLevelFromSaveFile);
                break;

            default:
                break;
        }
    }

    private void BuildFurnitureAndUpgradeRoomRank(FurniturePosition newFurniturePosition, int newRoomRank)
    {
        // None is skipped so a rank change can be saved without placing furniture, as at rank 5.
        if(newFurniturePosition != FurniturePosition.None)
        {
            BuildFurniture(newFurniturePosition);
        }

        // Saving comes before the star icon refresh, so the icon reads the new rank.
        UpdateRoomLevelTextAndSaveFile(newRoomRank);
        wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().EnableOrDisableStarIcon();
    }

    private void UpdateRoomLevelTextAndSaveFile(int roomLevelFromSaveFile)
    {
        wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].rank = roomLevelFromSaveFile;
        wardSaveLoadData.SaveWardData();
    }

    /// <summary>
    /// Reads the saved rank and returns it plus one without writing it back; the write happens only
    /// in UpdateRoomLevelTextAndSaveFile.
    /// </summary>
    private int IncreaseOneRoomLevel()
    {
        int currentLevelFromSaveFile = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].rank;
        currentLevelFromSaveFile++;

        return currentLevelFromSaveFile;
    }

    private void BuildFurniture(FurniturePosition newFurniturePosition)
    {
        CallFurnitureBuilderHandlerToDeployFurniture(newFurniturePosition, (int) newFurniturePosition);
    }

    private void CallFurnitureBuilderHandlerToDeployFurniture(FurniturePosition newFurniturePosition, int name)
    {
        int currentFloorSelected = FloorDataHandler.currentFloorSelected;
        GameObject roomGameObject = wardDataHandler.rooms[currentFloorSelected];

        // The enum's integer value is the index into the room's furniture list, so that list needs
        // the three entries First to Third, in that order.
        Vector2 spawnPoint = roomGameObject.GetComponent<WardRoomDataHandler>().room.furnitures[(int)newFurniturePosition].spawnPoint;
        Sprite furnitureSprite = roomGameObject.GetComponent<WardRoomDataHandler>().room.furnitures[(int)newFurniturePosition].furnitureSprite;

        wardFurnitureBuilderHandler.PlaceFurnitureGOPlaceholder(name, spawnPoint, furnitureSprite, newFurniturePosition, roomGameObject);

        //Set is built to be true after we are done building the furniture
        Furniture furniture = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].furnitures[(int)newFurniturePosition];
        // This flag changes only the in-memory ward data; it reaches disk on the next
        // SaveWardData, which UpdateRoomLevelTextAndSaveFile calls right after this method
        // returns.
        furniture.isBuild = true;
    }
}

using UnityEngine;

/// <summary>
/// Raises the selected hospital room's rank by one and sends the furniture piece that belongs to the
/// new rank; the hospital twin of WardRoomUpgradeHandler. Works on the floor at
/// FloorDataHandler.currentFloorSelected; the caller saves.
/// </summary>
public class RoomUpgradeHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private WardFurnitureBuilderHandler furnitureBuilderHandler;
    [SerializeField] private WardRoomUpgradeHandler wardRoomUpgradeHandler;

    /// <summary>
    /// A ward selected in the room status is upgraded by its own handler.
    /// </summary>
    public void UpgradeRoomLevel()
    {
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            wardRoomUpgradeHandler.UpgradeRoomLevel();
            return;
        }

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        int newRank = room.rank + 1;

        // Rank maps to furniture slot: 2 places First, 3 Second, 4 Third, 5 Fourth. Any other rank
        // changes nothing, so rank stays capped at 5.
        if (newRank < 2 || newRank > 5)
        {
            return;
        }

        FurniturePosition newFurniturePosition = (FurniturePosition)(newRank - 2);
        GameObject roomGameObject = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected];
        FurnitureSO furnitureSO = roomGameObject.GetComponent<RoomDataHandler>().room.furnitures[(int)newFurniturePosition];

        furnitureBuilderHandler.PlaceFurnitureGOPlaceholder((int)newFurniturePosition, furnitureSO.spawnPoint, furnitureSO.furnitureSprite, newFurniturePosition, roomGameObject);
        room.furnitures[(int)newFurniturePosition].isBuild = true;
        room.rank = newRank;
    }
}

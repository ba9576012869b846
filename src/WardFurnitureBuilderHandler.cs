using UnityEngine;

/// <summary>
/// Places a furniture piece in a room, hidden until its box arrives, and sends a delivery man from
/// the floor's spawn point to carry the box there. Works for wards and for hospital floors: the
/// room's parent tells which.
/// </summary>
public class WardFurnitureBuilderHandler : MonoBehaviour
{
    [SerializeField] private GameObject furniturePrefab;
    [SerializeField] private GameObject deliveryManPrefab;
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private WardSaveLoadData wardSaveLoadData;
    [SerializeField] private FloorDataHandler floorDataHandler;

    /// <summary>
    /// The furniture goes under the room's furniture holder (child 1), named by its position; the
    /// spawn point is relative to the room.
    /// </summary>
    public void PlaceFurnitureGOPlaceholder(int name, Vector2 spawnPoint, Sprite furnitureSprite, FurniturePosition furniturePosition, GameObject roomGameObject)
    {
        Vector2 furniturePlace = new Vector2(roomGameObject.transform.position.x + spawnPoint.x, roomGameObject.transform.position.y + spawnPoint.y);
        GameObject furniture = Instantiate(furniturePrefab, furniturePlace, Quaternion.identity);
        furniture.name = name.ToString();
        furniture.transform.SetParent(roomGameObject.transform.GetChild(1));
        SpriteRenderer furnitureRenderer = furniture.GetComponent<SpriteRenderer>();
        furnitureRenderer.sprite = furnitureSprite;
        // Hidden until the delivery box triggers its spawn animation.
        furnitureRenderer.color = new Color(1f, 1f, 1f, 0f);

        SendDeliveryMan(furniture, furniturePlace, roomGameObject);
    }

    private void SendDeliveryMan(GameObject furniture, Vector2 furniturePlace, GameObject roomGameObject)
    {
        Transform spawnPoint = roomGameObject.transform.Find("HoomanSpawnPoint");
        GameObject deliveryMan = Instantiate(deliveryManPrefab, spawnPoint.position, Quaternion.identity);
        // Named by floor, so destroying the room finds its deliveries.
        deliveryMan.name = roomGameObject.name;
        deliveryMan.transform.SetParent(floorDataHandler.TBDDeliveryManHolder.transform);

        DeliveryManMovementController delivery = deliveryMan.GetComponent<DeliveryManMovementController>();
        delivery.furniturePosition = furniturePlace;
        delivery.furnitureGO = furniture;
        delivery.spawnPosition = spawnPoint.position;
        delivery.floorToDeliver = int.Parse(roomGameObject.name);
        delivery.saveLoadData = saveLoadData;
        delivery.wardSaveLoadData = wardSaveLoadData;
        delivery.deliveryManHolder = floorDataHandler.TBDDeliveryManHolder;
        delivery.SetHopsitalType(roomGameObject.transform.parent.GetComponent<WardDataHandler>() != null ? HospitalType.PatientsWard : HospitalType.MiniHospital);
    }
}

/*
 * Builds rooms on the ward floors held by a WardDataHandler on the same object. BuildRoom updates
 * the room at the currently selected floor index. Extending first resets that floor to an empty,
 * unoccupied one and then adds a new construction floor after the existing ones.
 */
using UnityEngine;

public class WardBuilderHandler : MonoBehaviour
{
    WardDataHandler wardDataHandler;

    // Start is called before the first frame update
    void Start()
    {
        wardDataHandler = GetComponent<WardDataHandler>();
    }

    public void BuildRoom(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        var currentFloorSelected = FloorDataHandler.currentFloorSelected;
        WardRoomDataHandler currentWardRoomDataHandlerSelected = GetComponent<WardDataHandler>().rooms[currentFloorSelected].GetComponent<WardRoomDataHandler>();

        currentWardRoomDataHandlerSelected.UpdateRoomDataDuringGameRunning(newRoomName, newRoomType, newIsOccupied);
    }

    public void ExtendAndBuildEmptyFloor()
    {
        BuildRoom("EmptyFloor", RoomType.None, false);
        CreateNewConstructionFloorAndAssignToRoomsList();
    }

    public void CreateNewConstructionFloorAndAssignToRoomsList()
    {
        GameObject newFloor = InstantiateAndAssignNewFloorToParent();

        wardDataHandler.rooms.Add(newFloor);

        wardDataHandler.CreateNewFloor();
        newFloor.GetComponent<WardRoomDataHandler>().UpdateFloorUIValue("Construction");
    }

    GameObject InstantiateAndAssignNewFloorToParent()
    {
        // Uses the count before the new floor is added, so with 2 rooms the new one is named "2"
        // and sits at y = 0.375; the Add must come after this call.
        Vector3 position = new Vector3(-4.86f, ConstVariable._newFloorYOffset * (wardDataHandler.rooms.Count) - 3.0f, 0);
        var floor = Instantiate(wardDataHandler.GetConstructionFloorPrefab(), position, Quaternion.identity);
        floor.name = (wardDataHandler.rooms.Count).ToString();
        floor.transform.parent = this.gameObject.transform;

        return floor;
    }
}

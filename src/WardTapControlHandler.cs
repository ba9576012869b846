/*
 * Turns a tap on a ward floor into the matching menu, ignoring taps made while dragging or before
 * wards are bought.
 */
using BitBenderGames;
using UnityEngine;
using UnityEngine.EventSystems;

public class WardTapControlHandler : MonoBehaviour, IPointerClickHandler
{
    private WardDataHandler wardDataHandler;

    private void Start()
    {
        wardDataHandler = GetComponentInParent<WardDataHandler>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!TouchInputController.isDragging && wardDataHandler.saveLoadData.playerData.wardsBought)
        {
            ExtendWardFloorOrOpenRoomMenuCanvas();
        }
    }

    private void ExtendWardFloorOrOpenRoomMenuCanvas()
    {
        // The floor object's name must be its integer index, since int.Parse throws on any other
        // name. The index is stored in shared static state for the menus opened next.
        FloorDataHandler.currentFloorSelected = int.Parse(this.gameObject.name);
        FloorDataHandler.currentHospitalTypeSelected = HospitalType.PatientsWard;

        Ward selectedWardData = wardDataHandler.wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected];
        bool isOccupied = selectedWardData.isOccupied;

        // Checked first, so a floor under construction opens the build popup whatever its occupied
        // flag says.
        if (selectedWardData.roomName == "Construction")
        {
            wardDataHandler.OpenBuildFloorPopupCanvas();
        }
        else if (isOccupied)
        {
            GetComponentInParent<WardDataHandler>().floorBuilderHandler.OpenRoomStatusMenuCanvas(selectedWardData.roomName, selectedWardData.rank);
        }
        else
        {
            wardDataHandler.OpenBuildWardCanvas();
        }
    }
}

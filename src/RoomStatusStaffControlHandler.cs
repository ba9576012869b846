using UnityEngine;

/// <summary>
/// The two staff slot buttons of the room status. The slot picked is kept in RoomStatusStaffIndex
/// (0 left, 1 right) for the assignment that follows, then the staff selection opens for it.
/// </summary>
public class RoomStatusStaffControlHandler : MonoBehaviour
{
    public static int RoomStatusStaffIndex;

    [SerializeField] private StaffSelectionControlHandler staffSelectionControlHandler;

    public void LeftStaffSlotButton()
    {
        RoomStatusStaffIndex = 0;
        staffSelectionControlHandler.LeftStaffButton();
    }

    public void RightStaffSlotButton()
    {
        RoomStatusStaffIndex = 1;
        staffSelectionControlHandler.RighStaffButton();
    }
}

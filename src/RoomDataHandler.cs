using BitBenderGames;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One main hospital floor: its room asset, the jobs its two staff slots take, its look (room
/// sprite, light, stars, staff icons) and the tap on it. The object's name is its floor index, and
/// its parent holds the FloorDataHandler.
/// </summary>
public class RoomDataHandler : MonoBehaviour, IPointerClickHandler
{
    public RoomSO room;
    /// <summary>
    /// One required job per staff slot; element 0 belongs to the left slot.
    /// </summary>
    public JobTitle[] staffRequired = new JobTitle[2];

    public GameObject floorLight;
    [SerializeField] private SpriteRenderer roomSprite;
    [SerializeField] private Sprite emptyFloorSprite;
    [SerializeField] private Sprite constructionSprite;
    [SerializeField] private GameObject leftStaffIcon;
    [SerializeField] private GameObject rightStaffIcon;

    /// <summary>
    /// Read when used rather than in Start, because a new floor is set up right after it is made.
    /// </summary>
    private FloorDataHandler GetFloorDataHandler()
    {
        return GetComponentInParent<FloorDataHandler>();
    }

    private int GetFloorNumber()
    {
        return int.Parse(gameObject.name);
    }

    private void Start()
    {
        Room savedRoom = GetFloorDataHandler().saveLoadData.playerData.floors[GetFloorNumber()].room;
        UpdateFloorUIValue(savedRoom.roomName);
        AddRoomComponent(savedRoom.roomName);
        if (room != null)
        {
            savedRoom.roomStats = room.roomStats[savedRoom.rank - 1];
        }
        EnableOrDisableStaffIcon();
        GetFloorDataHandler().CheckRoomOccupancyForLightingSwitches(GetFloorNumber());
    }

    /// <summary>
    /// Taps that end a drag are ignored. A construction floor offers a new floor, a built room
    /// opens its status and an empty floor opens the build room menu.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (TouchInputController.isDragging)
        {
            return;
        }

        FloorDataHandler.currentFloorSelected = GetFloorNumber();
        FloorDataHandler.currentHospitalTypeSelected = HospitalType.MiniHospital;
        Room savedRoom = GetFloorDataHandler().saveLoadData.playerData.floors[GetFloorNumber()].room;

        if (savedRoom.roomName == "Construction")
        {
            GetFloorDataHandler().OpenBuildFloorPopupCanvas();
        }
        else if (savedRoom.isOccupied)
        {
            GetFloorDataHandler().GetComponent<FloorBuilderHandler>().OpenRoomStatusMenuCanvas(savedRoom.roomName, savedRoom.rank);
        }
        else
        {
            GetFloorDataHandler().GetComponent<FloorBuilderHandler>().OpenBuildRoomMenuCanvas();
        }
    }

    /// <summary>
    /// Shows the floor as the named room, an empty floor or a construction site.
    /// </summary>
    public void UpdateFloorUIValue(string roomName)
    {
        room = roomName == "EmptyFloor" || roomName == "Construction" ? null : Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomName);

        if (room != null)
        {
            roomSprite.sprite = room.sprite;
            floorLight.GetComponent<SpriteRenderer>().sprite = room.lightSprite;
            staffRequired = room.staffRequired;
        }
        else
        {
            roomSprite.sprite = roomName == "Construction" ? constructionSprite : emptyFloorSprite;
            staffRequired = new JobTitle[2];
        }
        EnableOrDisableStarIcon();
    }

    /// <summary>
    /// Saves the floor's new room, gives it the stats of its rank and the component its kind of
    /// room needs, then refreshes the look and the light.
    /// </summary>
    public void UpdateRoomDataDuringGameRunning(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        UpdateFloorUIValue(newRoomName);
        Room savedRoom = GetFloorDataHandler().saveLoadData.playerData.floors[GetFloorNumber()].room;
        savedRoom.roomStats = room != null ? room.roomStats[savedRoom.rank - 1] : null;
        GetFloorDataHandler().saveLoadData.SaveData(GetFloorNumber(), newRoomName, newRoomType, newIsOccupied);
        AddRoomComponent(newRoomName);
        EnableOrDisableStaffIcon();
        GetFloorDataHandler().CheckRoomOccupancyForLightingSwitches(GetFloorNumber());
    }

    /// <summary>
    /// Takes the stats of the room's current rank; the caller saves.
    /// </summary>
    public void UpdateRoomStatsData(int floorIndex, string roomName)
    {
        Room savedRoom = GetFloorDataHandler().saveLoadData.playerData.floors[floorIndex].room;
        room = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomName);
        savedRoom.roomStats = room.roomStats[savedRoom.rank - 1];
        EnableOrDisableStarIcon();
    }

    /// <summary>
    /// A built room shows an icon on each empty staff slot.
    /// </summary>
    public void EnableOrDisableStaffIcon()
    {
        Room savedRoom = GetFloorDataHandler().saveLoadData.playerData.floors[GetFloorNumber()].room;
        leftStaffIcon.SetActive(savedRoom.isOccupied && savedRoom.staffID[0] == 0);
        rightStaffIcon.SetActive(savedRoom.isOccupied && savedRoom.staffID[1] == 0);
    }

    /// <summary>
    /// One star per rank; an empty floor or construction site shows none.
    /// </summary>
    private void EnableOrDisableStarIcon()
    {
        Transform stars = transform.GetChild(4).GetChild(1);
        int rank = room == null ? 0 : GetFloorDataHandler().saveLoadData.playerData.floors[GetFloorNumber()].room.rank;
        for (int i = 0; i < 5; i++)
        {
            stars.GetChild(i).gameObject.SetActive(i < rank);
        }
    }

    /// <summary>
    /// Resting rooms count stamina and training rooms count cases; DestroyRoomOnFloor removes
    /// the component again.
    /// </summary>
    private void AddRoomComponent(string roomName)
    {
        if ((roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge") && GetComponent<RoomStaminaCounterHandler>() == null)
        {
            gameObject.AddComponent<RoomStaminaCounterHandler>();
        }
        else if ((roomName == "Teaching Room" || roomName == "Teaching Room 2" || roomName == "Library") && GetComponent<TeachingRoomDataHandler>() == null)
        {
            gameObject.AddComponent<TeachingRoomDataHandler>();
        }
    }
}

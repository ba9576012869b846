using UnityEngine;

/// <summary>
/// One ward floor: its room asset and its look (room sprite, light, stars, staff icons); the ward
/// twin of RoomDataHandler. The object's name is its ward index, and its parent holds the
/// WardDataHandler.
/// </summary>
public class WardRoomDataHandler : MonoBehaviour
{
    public RoomSO room;

    public GameObject floorLight;
    [SerializeField] private SpriteRenderer roomSprite;
    [SerializeField] private Sprite emptyFloorSprite;
    [SerializeField] private Sprite constructionSprite;
    [SerializeField] private GameObject leftStaffIcon;
    [SerializeField] private GameObject rightStaffIcon;

    /// <summary>
    /// Read when used rather than in Start, because a new ward is set up right after it is made.
    /// </summary>
    private WardDataHandler GetWardDataHandler()
    {
        return GetComponentInParent<WardDataHandler>();
    }

    private int GetFloorNumber()
    {
        return int.Parse(gameObject.name);
    }

    private void Start()
    {
        Ward ward = GetWard();
        UpdateFloorUIValue(ward.roomName);
        if (room != null)
        {
            ward.roomStats = room.roomStats[ward.rank - 1];
        }
        EnableOrDisableStaffIcon();
        GetWardDataHandler().CheckRoomOccupancyForLightingSwitches(GetFloorNumber());
    }

    /// <summary>
    /// Shows the ward as the named room, an empty ward or a construction site.
    /// </summary>
    public void UpdateFloorUIValue(string roomName)
    {
        room = roomName == "EmptyFloor" || roomName == "Construction" ? null : Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomName);

        if (room != null)
        {
            roomSprite.sprite = room.sprite;
            floorLight.GetComponent<SpriteRenderer>().sprite = room.lightSprite;
        }
        else
        {
            roomSprite.sprite = roomName == "Construction" ? constructionSprite : emptyFloorSprite;
        }
        EnableOrDisableStarIcon();
    }

    /// <summary>
    /// Saves the ward's new room with the stats of its rank, then refreshes the look and the light.
    /// </summary>
    public void UpdateRoomDataDuringGameRunning(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        UpdateFloorUIValue(newRoomName);
        Ward ward = GetWard();
        ward.roomStats = room != null ? room.roomStats[ward.rank - 1] : null;
        GetWardDataHandler().wardSaveLoadData.SaveWardData(GetFloorNumber(), newRoomName, newRoomType, newIsOccupied);
        EnableOrDisableStaffIcon();
        GetWardDataHandler().CheckRoomOccupancyForLightingSwitches(GetFloorNumber());
    }

    /// <summary>
    /// A built ward shows an icon on each empty staff slot.
    /// </summary>
    public void EnableOrDisableStaffIcon()
    {
        Ward ward = GetWard();
        leftStaffIcon.SetActive(ward.isOccupied && ward.staffID[0] == 0);
        rightStaffIcon.SetActive(ward.isOccupied && ward.staffID[1] == 0);
    }

    /// <summary>
    /// One star per rank; an empty ward or construction site shows none.
    /// </summary>
    public void EnableOrDisableStarIcon()
    {
        Transform stars = transform.GetChild(4).GetChild(1);
        int rank = room == null ? 0 : GetWard().rank;
        for (int i = 0; i < 5; i++)
        {
            stars.GetChild(i).gameObject.SetActive(i < rank);
        }
    }

    private Ward GetWard()
    {
        return GetWardDataHandler().wardSaveLoadData.wardData.wards[GetFloorNumber()];
    }
}

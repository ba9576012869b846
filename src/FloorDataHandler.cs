using System.Collections.Generic;
using BitBenderGames;
using TMPro;
using UnityEngine;

/// <summary>
/// The main hospital's floors: one floor object per saved floor, made from the construction-floor
/// prefab and named by its index, the selected floor and hospital type, and the floor-wide
/// operations (new floors, lights, ambient sound, fame). Sits on the parent of the floor objects.
/// </summary>
public class FloorDataHandler : MonoBehaviour
{
    /// <summary>
    /// The floor the player is acting on, an index into rooms and playerData.floors (or into the
    /// wards when currentHospitalTypeSelected is PatientsWard).
    /// </summary>
    public static int currentFloorSelected;
    public static HospitalType currentHospitalTypeSelected;

    public SaveLoadData saveLoadData;
    public StaffSaveLoadData staffSaveLoadData;
    public PatientSaveLoadData patientSaveLoadData;
    public Variables variables;
    public List<GameObject> rooms = new List<GameObject>();

    [Header("To be destroyed")]
    public GameObject TBDPatientHolder;
    public GameObject TBDDeliveryManHolder;
    public GameObject TBDConsumerHolder;

    [SerializeField] private GameObject constructionFloorPrefab;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private ConstructorHandler constructorHandler;

    [Header("Build floor popup")]
    [SerializeField] private GameObject buildFloorPopupCanvas;
    [SerializeField] private TextMeshProUGUI buildFloorPriceText;

    [Header("Visitors")]
    [SerializeField] private GameObject consumerPrefab;
    [SerializeField] private SOCacheLoader soCacheLoader;
    private float consumerEnterHospitalTimer;

    /// <summary>
    /// The floors are made before the first Update, so the spawners and movers see every floor. The
    /// reception floor is part of the scene, because the patient spawner refers to it; the rest
    /// come from the prefab.
    /// </summary>
    private void Start()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        for (int i = 0; i < floors.Count; i++)
        {
            Transform sceneFloor = transform.Find(i.ToString());
            GameObject floor = sceneFloor != null ? sceneFloor.gameObject : Instantiate(constructionFloorPrefab, new Vector3(ConstVariable._newFloorXCoord, (ConstVariable._newFloorYOffset * i) - 3, 0), Quaternion.identity);
            floor.name = i.ToString();
            floor.transform.parent = transform;
            rooms.Add(floor);
        }
        consumerEnterHospitalTimer = variables.consumerEnterHospitalTimeMax;
    }

    /// <summary>
    /// Every consumerEnterHospitalTimeMin to Max seconds a visitor comes to a random staffed
    /// consumer room; it is named after its floor and kept under TBDConsumerHolder.
    /// </summary>
    private void Update()
    {
        consumerEnterHospitalTimer -= Time.deltaTime;
        if (consumerEnterHospitalTimer > 0)
        {
            return;
        }
        consumerEnterHospitalTimer = Random.Range(variables.consumerEnterHospitalTimeMin, variables.consumerEnterHospitalTimeMax);

        List<int> openFloors = new List<int>();
        List<Floor> floors = saveLoadData.playerData.floors;
        for (int i = 0; i < floors.Count; i++)
        {
            Room room = floors[i].room;
            if (room.roomType == RoomType.ConsumerRoom && room.isOccupied && (room.staffID[0] != 0 || room.staffID[1] != 0))
            {
                openFloors.Add(i);
            }
        }
        if (openFloors.Count == 0)
        {
            return;
        }

        int floorNumber = openFloors[Random.Range(0, openFloors.Count)];
        Transform spawnPoint = rooms[floorNumber].transform.Find("HoomanSpawnPoint");
        GameObject consumer = Instantiate(consumerPrefab, new Vector2(spawnPoint.position.x + Random.Range(0f, 2f), spawnPoint.position.y), Quaternion.identity);
        consumer.name = floorNumber.ToString();
        consumer.transform.parent = TBDConsumerHolder.transform;

        ConsumerDataHolder consumerDataHolder = consumer.GetComponent<ConsumerDataHolder>();
        consumerDataHolder.consumerSO = soCacheLoader.patientSOCache[Random.Range(0, soCacheLoader.patientSOCache.Length)];
        consumerDataHolder.isVIP = Random.Range(0, 100) < variables.chanceToSpawnVIP;
        ConsumerMovementController consumerMovementController = consumer.GetComponent<ConsumerMovementController>();
        consumerMovementController.floorNumber = floorNumber;
        consumerMovementController.roomName = floors[floorNumber].room.roomName;
    }

    public GameObject GetConstructionFloorPrefab()
    {
        return constructionFloorPrefab;
    }

    public SoundManager GetSoundManager()
    {
        return soundManager;
    }

    /// <summary>
    /// Saves a new construction floor on top; the floor object itself is made by
    /// FloorBuilderHandler.
    /// </summary>
    public void CreateNewFloor()
    {
        saveLoadData.playerData.floors.Add(new Floor(Floor.level, new Room("Construction", RoomType.None, false)));
        saveLoadData.SaveData();
    }

    #region Build floor popup
    /// <summary>
    /// Tapping the construction floor asks whether to build a new floor at the saved floor price.
    /// </summary>
    public void OpenBuildFloorPopupCanvas()
    {
        soundManager.PlaySelectMenuSFX();
        buildFloorPriceText.text = "Build a new floor for $" + saveLoadData.playerData.floorPrice.ToString("#,0") + "?";
        buildFloorPopupCanvas.SetActive(true);
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
    }

    /// <summary>
    /// The construction floor becomes an empty floor, a new construction floor goes on top, the
    /// next price is set and the construction markers move up one floor.
    /// </summary>
    public void ConfirmBuildFloorButton()
    {
        int floorPrice = saveLoadData.playerData.floorPrice;
        CloseBuildFloorPopupCanvas();

        if (saveLoadData.playerData.money < floorPrice)
        {
            popupCanvasManager.ActivatePopupError("$" + floorPrice.ToString("#,0") + " needed");
            return;
        }

        currencyManager.DeductMoney(floorPrice);
        popupCanvasManager.ActivateDeductMoneyPopup(floorPrice);
        soundManager.PlayExtendFloorSFX();
        GetComponent<FloorBuilderHandler>().ExtendAndBuildEmptyFloor();
        variables.SetNewFloorPrice();
        constructorHandler.UpdateAllConstructorPositionDuringGameScene();
        topMenuControlHandler.UpdateTopUIValueText();
    }

    public void CloseBuildFloorPopupCanvas()
    {
        buildFloorPopupCanvas.SetActive(false);
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
    }
    #endregion

    #region Lights and sound
    /// <summary>
    /// A floor is lit while its room is built and at least one staff slot is filled.
    /// </summary>
    public void CheckRoomOccupancyForLightingSwitches(int floorNumber)
    {
        Room room = saveLoadData.playerData.floors[floorNumber].room;
        bool isStaffed = room.staffID[0] != 0 || room.staffID[1] != 0;
        TurnOnOrOffFloorLight(floorNumber, !(room.isOccupied && isStaffed));
    }

    /// <summary>
    /// true turns the floor's light off, false turns it on.
    /// </summary>
    public void TurnOnOrOffFloorLight(int floorNumber, bool isLightOff)
    {
        rooms[floorNumber].GetComponent<RoomDataHandler>().floorLight.SetActive(!isLightOff);
    }

    public void ProcessAmbientSound()
    {
        soundManager.ProcessAmbientSoundEffect();
    }
    #endregion

    /// <summary>
    /// Hospital fame is the fame of every built room plus the fame of the staff working in
    /// maintenance rooms, which look after the rest of the hospital.
    /// </summary>
    public void AdjustFameStats()
    {
        PlayerData playerData = saveLoadData.playerData;
        int fame = 0;

        foreach (Floor floor in playerData.floors)
        {
            if (floor.room.isOccupied && floor.room.roomStats != null)
            {
                fame += floor.room.roomStats.fame;
            }
        }
        foreach (Staff staff in staffSaveLoadData.staffData.staff)
        {
            if (staff.hospitalType == HospitalType.MiniHospital && IsMaintenanceRoom(staff.roomName))
            {
                fame += staff.staffStats.fame;
            }
        }

        playerData.miniHospitalFame = fame;
        saveLoadData.SaveData();
        topMenuControlHandler.UpdateFameTopUI();
    }

    private static bool IsMaintenanceRoom(string roomName)
    {
        return roomName == "Janitors Room" || roomName == "Accounting Room" || roomName == "Security Room" || roomName == "Laundry Room";
    }
}

/*
 * Adds, converts and clears hospital floors, and opens the build and room status menus. New floors
 * are instantiated from the construction prefab and appended to FloorDataHandler.rooms, so a
 * floor's list index, its object name and its y position all derive from the list count. Every
 * floor-specific method reads the static FloorDataHandler.currentFloorSelected instead of taking a
 * floor argument. Destroying a room resets its furniture and save data, returns the floor to
 * "EmptyFloor", and purges patients, delivery and consumer objects bound to that floor from the
 * scene and the save data. Opening a menu sets the static isInMenu flags on CameraHandler and
 * TouchInputController.
 */
using BitBenderGames;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class FloorBuilderHandler : MonoBehaviour
{
    // References
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private GameObject buildRoomMenuCanvas;
    [SerializeField] private BuildRoomMenuControlHandler buildRoomMenuControlHandler;
    [SerializeField] private GameObject tutorialCanvas;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private TutorialControlHandler tutorialControlHandler;
    [SerializeField] private GameObject roomBuildingGO;
    [SerializeField] private GameObject roomBuildingHolder;
    [SerializeField] private StaffMaintenanceRoomHandler staffMaintenanceRoomHandler;
    [SerializeField] private EventMenuControlHandler eventMenuControlHandler;

    private FloorDataHandler floorDataHandler;
    public GameObject bottomMenuCanvas;

    #region ROOM STATUS
    [Header("RoomStatus")]
    [SerializeField] private GameObject roomStatusCanvas;
    [SerializeField] private GameObject staffConfirmationCanvas;
    [SerializeField] private TextMeshProUGUI roomText;
    [SerializeField] private TextMeshProUGUI roomInfoRoomText;
    [SerializeField] private RoomStatusStaffControlHandler roomStatusStaffControlHandler;
    [SerializeField] private RoomStatusControlHandler roomStatusControlHandler;
    [SerializeField] private StaffDisplayControlHandler staffDisplayControlHandler;
    [SerializeField] private PatientSelectionControlHandler patientSelectionControlHandler;
    [SerializeField] private SoundManager soundManager;

    [Header("MailAndQuest")]
    [SerializeField] private QuestDataHandler questDataHandler;
    [SerializeField] private GameObject mailIcons;
    [SerializeField] private GameObject questIcons;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // Every floor method dereferences floorDataHandler, so this lookup on the same GameObject
        // must happen before any of them is called.
        floorDataHandler = GetComponent<FloorDataHandler>();
        ExtendCameraHeight();
    }

    private void ExtendCameraHeight()
    {
        // With three floors the limit stays at 5, and each floor above three raises it by one
        // _newFloorYOffset; with two floors it drops below 5.
        float cameraPos = 5f + ((ConstVariable._totalFloor - 3) * ConstVariable._newFloorYOffset);
        MobileTouchCamera.SetCamPosMax(cameraPos);
    }

    /// <summary>
    /// BuildRoom acts on FloorDataHandler.currentFloorSelected, not on the floor just created, so
    /// that index must point at the new floor for it to become an empty floor.
    /// </summary>
    public void ExtendAndBuildEmptyFloor()
    {
        CreateNewConstructionFloorAndAssignToRoomsList();
        BuildRoom("EmptyFloor", RoomType.None, false);
        // Called again after building so the camera limit is recomputed from whatever _totalFloor
        // holds at that point.
        ExtendCameraHeight();
    }

    public void CreateNewConstructionFloorAndAssignToRoomsList()
    {
        // Instantiate room on floorDataHandler
        GameObject newFloorHolder = InstantiateAndAssignNewFloorToParent();
        // Added only after instantiation, because InstantiateAndAssignNewFloorToParent uses the
        // pre-add Count as the new floor's index.
        floorDataHandler.rooms.Add(newFloorHolder);

        // Save room and room data on saveLoadData
        floorDataHandler.CreateNewFloor();

        // Update newly created floor with UI and array list (need to be on specific sequence)
        newFloorHolder.GetComponent<RoomDataHandler>().UpdateFloorUIValue("Construction");
        // Adds one staff maintenance slot panel for each floor created.
        staffMaintenanceRoomHandler.AddStaffMaintenanceRoomSlotPanel();
    }

    private GameObject InstantiateAndAssignNewFloorToParent()
    {
        // The y position is _newFloorYOffset times the new index, minus 3; with two existing
        // floors the new one sits at 2 * _newFloorYOffset - 3.
        Vector3 posOffset = new Vector3(ConstVariable._newFloorXCoord, (ConstVariable._newFloorYOffset * (floorDataHandler.rooms.Count))-3, 0);
        GameObject newFloorHolder = Instantiate(floorDataHandler.GetConstructionFloorPrefab(), posOffset, Quaternion.identity);
        // Naming the object after its index keeps the name equal to its position in rooms once it
        // is added.
        newFloorHolder.name = floorDataHandler.rooms.Count.ToString();
        newFloorHolder.transform.parent = gameObject.transform;
        return newFloorHolder;
    }

    public void BuildRoom(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        SearchListAndChangeRoomData(newRoomName, newRoomType, newIsOccupied);
    }

    private void SearchListAndChangeRoomData(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        int currentFloor = FloorDataHandler.currentFloorSelected;        
        // currentFloor must be a valid index into rooms, or this lookup throws.
        RoomDataHandler roomData = floorDataHandler.rooms[currentFloor].GetComponent<RoomDataHandler>();

        // Change from construction state to new room name/state        
        roomData.UpdateRoomDataDuringGameRunning(newRoomName, newRoomType, newIsOccupied);

        // "EmptyFloor" is used both for new floors and for destroyed rooms, so only a real room
        // gets the building animation.
        if (newRoomName != "EmptyFloor")
        {
            InstantiateRoomBuildingAnimation();
        }
    }

    private void InstantiateRoomBuildingAnimation()
    {
        // Uses the same formula as InstantiateAndAssignNewFloorToParent, so the animation lands
        // exactly on the selected floor.
        Vector3 posOffset = new Vector3(ConstVariable._newFloorXCoord, (ConstVariable._newFloorYOffset * (FloorDataHandler.currentFloorSelected)) - 3, 0);
        GameObject newRoomBuilding = Instantiate(roomBuildingGO, posOffset, Quaternion.identity);
        // Named after the floor index, matching the naming of the floor holders.
        newRoomBuilding.name = FloorDataHandler.currentFloorSelected.ToString();
        newRoomBuilding.transform.parent = roomBuildingHolder.transform;        
    }

    public GameObject GetRoomBuildingHolder()
    {
        return roomBuildingHolder;
    }

    #region OPEN BUILD MENU    
    public void OpenBuildRoomMenuCanvas()
    {
        soundManager.PlaySelectMenuSFX();

        // The tutorial state of the build button is updated before the canvas is shown.
        buildRoomMenuControlHandler.EnableOrDisableBuildRoomButtonTutorial();

        buildRoomMenuCanvas.SetActive(true);
        eventMenuControlHandler.EnableOrDisableEventButton();
        // These static flags tell the camera and the touch input that a menu is open.
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
        // Mail and quest icons stay hidden while the build menu is open.
        mailIcons.SetActive(false);
        questIcons.SetActive(false);
    }
    #endregion
    #region DESTROY ROOM
    /// <summary>
    /// Clears the selected floor in a fixed order. First come furniture data and objects, room rank
    /// and maintenance staff. The floor then goes back to the empty construction state, its room
    /// components and light are updated, every patient heading to the floor is removed from the
    /// scene, patient save data, receptionist slots and the queue, and finally the floor's delivery
    /// and consumer objects are destroyed.
    /// </summary>
    public void DestroyRoomOnFloor()
    {
        int currentFloor = FloorDataHandler.currentFloorSelected;

        // Room
        Room roomData = saveLoadData.playerData.floors[currentFloor].room;
        ResetFurnitureDataToFalse(roomData);
        RemoveFurnitureGOOn(currentFloor);
        // The room goes back to rank 1 for whatever is built on the floor next.
        roomData.rank = 1;
        roomData.staffID_MaintenanceRoom = 0; //Update to remove the staff assigned to maintenance room on floor chosen

        // Room: Change from room state to construction state
        BuildRoom("EmptyFloor", RoomType.None, false);

        // Destroy Component Data on Room
        if (floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomStaminaCounterHandler>() != null)
        {
            Destroy(floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomStaminaCounterHandler>());
        }
        else if (floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<TeachingRoomDataHandler>() != null)
        {
            Destroy(floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<TeachingRoomDataHandler>());
        }

        // Turn off light
        floorDataHandler.TurnOnOrOffFloorLight(FloorDataHandler.currentFloorSelected, true);

        // Patient GO in TBD Hospital
        List<Patient> patientsList = floorDataHandler.patientSaveLoadData.patientData.patients;
        // Collects the IDs of patients in save data who are heading to this floor;
        // RemoveAllPatientInTBDOn then appends the IDs of matching scene patients, so the later
        // loops cover both sets.
        List<int> patientIDRemovedList = new List<int>();

        // create list of patient id needed to be remove today
        for (int i = 0; i < patientsList.Count; i++)
        {
            if (patientsList[i].goingToFloorNumber == currentFloor)
            {
                patientIDRemovedList.Add(patientsList[i].patientID);
            }
        }

        RemoveAllPatientInTBDOn(currentFloor, patientIDRemovedList);

        // Patient Save Data
        for (int i = 0; i < patientIDRemovedList.Count; i++)
        {
            // Patients are matched by ID, and the patient file is saved after each removal.
            for (int j = 0; j < patientsList.Count; j++)
            {
                if (patientIDRemovedList[i] == patientsList[j].patientID)
                {
                    // remove player data
                    patientsList.RemoveAt(j);
                    floorDataHandler.patientSaveLoadData.SavePatientData();
                }
            }
        }

        // Receptionist room data
        Room receptionistRoomData = floorDataHandler.saveLoadData.playerData.floors[0].room;

        for (int i = 0; i < patientIDRemovedList.Count; i++)
        {
            for (int j = 0; j < receptionistRoomData.patientID.Length; j++)
            {
                if (patientIDRemovedList[i] == receptionistRoomData.patientID[j])
                {
                    receptionistRoomData.patientID[j] = 0;
                    floorDataHandler.saveLoadData.SaveData();
                }
            }
        }

        // remove patient GO from queue in room
        Transform patientQueueHolder = floorDataHandler.rooms[0].transform.GetChild(3);

        for (int i = 0; i < patientQueueHolder.childCount; i++)
        {
            if (patientQueueHolder.transform.GetChild(i).gameObject.GetComponent<PatientDataHolder>().goingToFloorNumber == currentFloor)
            {
                Destroy(patientQueueHolder.transform.GetChild(i).gameObject);
            }
        }

        // Destroy Delivery Man 
        RemoveAllDeliveryManAndBoxInTBDOn(currentFloor);

        // Destroy consumer 
        RemoveAllConsumerOn(currentFloor);
    }

    private void RemoveFurnitureGOOn(int floorIndex)
    {
        // Child 1 of a floor holds its furniture objects. Destroy only takes effect after the
        // current frame's updates, so childCount stays the same while this loop runs.
        for (int i = 0; i < floorDataHandler.rooms[floorIndex].transform.GetChild(1).childCount; i++)
        {
            Destroy(floorDataHandler.rooms[floorIndex].transform.GetChild(1).transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Static and data-only: marks every furniture entry of the room as not built, leaving any
    /// scene objects untouched.
    /// </summary>
    private static void ResetFurnitureDataToFalse(Room roomData)
    {
        Furniture[] furnitures = roomData.furnitures;

        for (int j = 0; j < furnitures.Length; j++)
        {            
            furnitures[j].isBuild = false;
        }
    }

    /// <summary>
    /// Scene patients are matched by their PatientDataHolder.goingToFloorNumber, and each match's
    /// ID is appended to the caller's list before its object is destroyed.
    /// </summary>
    private void RemoveAllPatientInTBDOn(int floorIndex, List<int> patientIDRemovedList)
    {
        for (int i = 0; i < floorDataHandler.TBDPatientHolder.transform.childCount; i++)
        {
            if (floorDataHandler.TBDPatientHolder.transform.GetChild(i).gameObject.GetComponent<PatientDataHolder>().goingToFloorNumber == floorIndex)
            {
                // Any exception while reading or destroying the child is caught and only printed,
                // so the loop continues.
                try
                {
                    patientIDRemovedList.Add(floorDataHandler.TBDPatientHolder.transform.GetChild(i).gameObject.GetComponent<PatientDataHolder>().patientID);
                    Destroy(floorDataHandler.TBDPatientHolder.transform.GetChild(i).gameObject);
                }
                catch
                {
                    print("Patient GO already been removed from game");
                }
            }
        }
    }   

    /// <summary>
    /// Delivery objects are matched by name, which must equal the floor index as text; for floor 4
    /// only children named "4" are destroyed.
    /// </summary>
    private void RemoveAllDeliveryManAndBoxInTBDOn(int floorIndex)
    {
        for (int i = 0; i < floorDataHandler.TBDDeliveryManHolder.transform.childCount; i++)
        {
            if (floorDataHandler.TBDDeliveryManHolder.transform.GetChild(i).name == floorIndex.ToString())
            {
                try
                {
                    Destroy(floorDataHandler.TBDDeliveryManHolder.transform.GetChild(i).gameObject);
                }
                catch
                {
                    print("Delivery GO already been removed from game");
                }
            }
        }
    }

    /// <summary>
    /// Consumers use the same name-equals-floor-index rule as delivery objects.
    /// </summary>
    private void RemoveAllConsumerOn(int floorIndex)
    {
        for (int i = 0; i < floorDataHandler.TBDConsumerHolder.transform.childCount; i++)
        {
            if (floorDataHandler.TBDConsumerHolder.transform.GetChild(i).name == floorIndex.ToString())
            {
                try
                {
                    Destroy(floorDataHandler.TBDConsumerHolder.transform.GetChild(i).gameObject);
                }
                catch
                {
                    print("Delivery GO already been removed from game");
                }
            }
        }
    }

    #endregion
    #region OPEN ROOM STATUS    
    public void OpenRoomStatusMenuCanvas(string roomName, int roomLevel)
    {
        // Until the basic tutorial's final speech flag is set, both canvases are shifted 75 units
        // down; after that they are centred.
        if (!milestoneSaveLoadData.milestoneData.isAtFinalSpeechBasicTutorial)
        {
            roomStatusCanvas.GetComponentInParent<RectTransform>().localPosition = new Vector2(0f, -75f);
            staffConfirmationCanvas.GetComponent<RectTransform>().localPosition = new Vector2(0f, -75f);
        }
        else
        {
            roomStatusCanvas.GetComponentInParent<RectTransform>().localPosition = new Vector2(0f, 0f);
            staffConfirmationCanvas.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0f);
        }

        soundManager.PlayTapRoomSFX();
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
        roomStatusCanvas.SetActive(true);

        // "Ultrasound Scan Room" is shown under the shorter label "Ultrasound Room" in both text
        // fields.
        if(roomName == "Ultrasound Scan Room")
        {
            roomText.text = "Ultrasound Room";
            roomInfoRoomText.text = "Ultrasound Room";
        }
        else
        {
            roomText.text = roomName;
            roomInfoRoomText.text = roomName;
        }

        // Staff and room panels are refreshed for a ward too; the quest item panel only for the
        // mini hospital.
        staffDisplayControlHandler.UpdateRoomStatusStaffUI(false);
        roomStatusControlHandler.UpdateRoomStatusRoomUI();
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            // Quest Item
            questDataHandler.UpdateQuestItemIconRoomStatus();
        }

        // The tutorial finger hint is updated after all status panels are refreshed.
        tutorialControlHandler.EnableFingerTapBasedOnRoomTapped();
    }
    #endregion
}

/*
 * Builds each scene by hand. GameStart.Boot installs Build as the engine host's scene builder. For
 * an index of 0, 1 or 2, Build creates game objects, adds components in a set order and wires
 * their serialized references. Most wiring goes through Set, which writes a named field by
 * reflection, public or private, as an editor would. Shared, Holder and SlotHolder build on Set:
 * Shared hands one object to several fields, while the holders make named root objects with
 * numbered slot children. Prefabs are assembled from children and components and passed through
 * EngineHost.MakeAsset.
 */
using UnityEngine;

/// <summary>
/// The three scenes, as the objects and components they hold (build index 0: connection check,
/// 1: title and name, 2: the game). Serialized references are filled by the engine stand-in when
/// the scene loads; the settings, shared objects and prefabs the code counts on are declared here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Called with the build index of the scene being loaded; objects are created in call order, so
    /// the order of Add calls below is the order the components are made.
    /// </summary>
    public static void Build(int index)
    {
        // There is no default case, so an index outside 0 to 2 adds nothing and leaves an empty
        // scene.
        switch (index)
        {
            // Scene 0 is the one GameStart.Boot loads first: just the settings and the version
            // check.
            case 0:
                Add<GameSettings>();
                Add<VersionControlHandler>();
                break;
            case 1:
                // First, so isMobile is set before the save loader's OnEnable picks the save path.
                Set(Add<SystemDistributionController>(), "versionControl", "v1.0");
                // Added right after the distribution controller, so its OnEnable sees isMobile
                // already set.
                Add<SaveLoadData>();
                Add<InitialSetupHandler>();
                Add<LoadFilterAnimation>();
                Add<TouchScreenClickController>();
                break;
            case 2:
                BuildGameScene();
                break;
        }
    }

    /// <summary>
    /// Save loaders first, so their data is loaded before the other components wake.
    /// </summary>
    static void BuildGameScene()
    {
        // The cache loader comes before every save loader.
        Add<SOCacheLoader>();
        Add<SaveLoadData>();
        Add<StaffSaveLoadData>();
        Add<PatientSaveLoadData>();
        Add<EventSaveLoadData>();
        Add<AdmittedPatientSaveLoadData>();
        Add<WardSaveLoadData>();
        Add<QuestSaveLoadData>();
        Add<MilestoneSaveLoadData>();
        Add<StaffCollectionSaveLoadData>();
        Add<BlueprintCollectionSaveLoadData>();
        Add<MailSaveLoadData>();
        // Variables exposes these tuning values as public fields, so they are set directly rather
        // than through the reflective Set.
        Variables variables = Add<Variables>();
        variables.maxNumberOfPatientInFloor = 3;
        variables.chanceToSpawnVIP = 10;
        variables.patientEnterHospitalTimeMin = 5;
        variables.patientEnterHospitalTimeMax = 10;
        variables.consumerEnterHospitalTimeMin = 10;
        variables.consumerEnterHospitalTimeMax = 20;
        variables.assignPatientTimeMin = 3;
        variables.assignPatientTimeMax = 6;
        variables.toExitHospitalCounter = 10;
        variables.gemOnEscalator = 5;

        // The hospital tower: the floors are made at start from the construction-floor prefab.
        GameObject floors = new GameObject("Floors");
        // A single floor prefab serves twice: as the FloorDataHandler's construction prefab and as
        // the template for the reception floor instantiated below.
        GameObject floorPrefab = FloorPrefab(false);
        Set(floors.AddComponent<FloorDataHandler>(), "constructionFloorPrefab", floorPrefab);
        // Set returns its component, so the already-added FloorDataHandler is fetched again with
        // GetComponent for each further field.
        Set(floors.GetComponent<FloorDataHandler>(), "consumerPrefab", WalkerPrefab("Consumer", typeof(ConsumerDataHolder), typeof(ConsumerMovementController)));
        FloorBuilderHandler floorBuilderHandler = floors.AddComponent<FloorBuilderHandler>();
        Set(floorBuilderHandler, "roomBuildingGO", RoomBuildingPrefab());
        // The reception floor is in the scene, where the patient spawner can refer to it.
        GameObject receptionFloor = Object.Instantiate(floorPrefab, new Vector3(ConstVariable._newFloorXCoord, -3, 0), Quaternion.identity);
        // Named "0" as the ground floor, so it can be reached as Floors/0 by the tap command's
        // root/child path. It also matches the escalator riders, which are named by floor.
        receptionFloor.name = "0";
        // SetParent keeps the world position by default, so the floor stays at x =
        // _newFloorXCoord, y = -3 under the Floors root at the origin.
        receptionFloor.transform.SetParent(floors.transform);
        // Child index 2 follows FloorPrefab's creation order: StaffHolder 0, FurnitureHolder 1,
        // Spawners 2. So this is the Spawners object, which carries the PatientSpawnerHandler on
        // non-ward floors.
        Set(floors.AddComponent<MasterPatientSpawnerHandler>(), "patientSpawnerOnReception", receptionFloor.transform.GetChild(2).GetComponent<PatientSpawnerHandler>());
        floors.AddComponent<RoomUpgradeHandler>();
        // A separate root object named roomBuildingHolder, not a child of Floors.
        Holder(floorBuilderHandler, "roomBuildingHolder");
        // Walkers leaving reception, delivery men and visitors are kept apart, matched by name.
        GameObject patientsInTransit = new GameObject("TBDPatients");
        Set(floors.GetComponent<FloorDataHandler>(), "TBDPatientHolder", patientsInTransit);
        // The same TBDPatients object is the FloorDataHandler's TBDPatientHolder and the
        // AssignPatientFloorHandler's TBD, so both work on one set of walkers.
        Set(floors.AddComponent<AssignPatientFloorHandler>(), "TBD", patientsInTransit);
        Set(floors.GetComponent<FloorDataHandler>(), "TBDDeliveryManHolder", new GameObject("TBDDeliveries"));
        Set(floors.GetComponent<FloorDataHandler>(), "TBDConsumerHolder", new GameObject("TBDConsumers"));

        // The patients' wards beside it, and the one furniture builder both use.
        GameObject wards = new GameObject("Wards");
        // Wards get their own prefab, built with isWard true: seats, a tap handler and a
        // WardRoomDataHandler in place of the patient spawner and RoomDataHandler.
        Set(wards.AddComponent<WardDataHandler>(), "constructionFloorPrefab", FloorPrefab(true));
        wards.AddComponent<WardBuilderHandler>();
        wards.AddComponent<WardRoomUpgradeHandler>();
        WardFurnitureBuilderHandler furnitureBuilder = wards.AddComponent<WardFurnitureBuilderHandler>();
        Set(furnitureBuilder, "furniturePrefab", Prefab("Furniture", typeof(SpriteRenderer), typeof(Animator)));
        Set(furnitureBuilder, "deliveryManPrefab", DeliveryManPrefab());

        // Menus that sit on their own canvas, which opening the canvas wakes.
        BuildRoomMenuControlHandler buildRoomMenu = Add<BuildRoomMenuControlHandler>("BuildRoomMenuCanvas", false);
        Holder(buildRoomMenu, "blueprintSlotHolder");
        Set(floorBuilderHandler, "buildRoomMenuCanvas", buildRoomMenu.gameObject);
        StaffMaintenanceRoomHandler maintenance = Add<StaffMaintenanceRoomHandler>("StaffMaintenanceCanvas", false);
        Holder(maintenance, "roomSlotHolder");
        BuildWardRoomMenuControlHandler buildWardMenu = Add<BuildWardRoomMenuControlHandler>("BuildWardCanvas", false);
        // The ward menu's buildWardCanvas field points at its own game object.
        Set(buildWardMenu, "buildWardCanvas", buildWardMenu.gameObject);
        // One inactive HireStaffCanvas is shared: the hire-staff animation gets it here, and the
        // shop gets it as staffObtainedCanvas below.
        TapToDisableGamobject hireStaffCanvas = Add<TapToDisableGamobject>("HireStaffCanvas", false);
        HireStaffAnimationController hireStaffAnimation = Add<HireStaffAnimationController>();
        Set(hireStaffAnimation, "hireStaffCanvas", hireStaffCanvas.gameObject);
        Holder(hireStaffAnimation, "staffCardHolder");

        OverallMenuControlHandler overallMenu = Add<OverallMenuControlHandler>();
        Set(overallMenu, "staffMaintenanceCanvas", maintenance.gameObject);
        TopMenuControlHandler topMenu = Add<TopMenuControlHandler>();
        // Eight slot children, Slot 0 to Slot 7, under a root named eventItemsSlotPanel.
        Holder(Add<EventMenuControlHandler>(), "eventItemsSlotPanel", 8);
        ShopMenuControlHandler shop = Add<ShopMenuControlHandler>();
        Set(shop, "staffObtainedCanvas", hireStaffCanvas.gameObject);
        LibraryMenuControlHandler library = Add<LibraryMenuControlHandler>();
        SlotHolder(library, "allStaffPage", 10);
        SlotHolder(library, "blueprintHolder", 18);
        SlotHolder(library, "milestoneHolder", 4);
        SystemMenuControlHandler systemMenu = Add<SystemMenuControlHandler>();
        MailControlHandler mail = Add<MailControlHandler>();
        // The hidden MailButton object is handed to four fields under three names: the overall
        // menu's mailNotification, the mail handler's mailButton and both builders' mailIcons.
        Shared(Hidden("MailButton"), (overallMenu, "mailNotification"), (mail, "mailButton"), (floorBuilderHandler, "mailIcons"), (buildWardMenu, "mailIcons"));
        Shared(new GameObject("QuestIcons"), (overallMenu, "questNotifications"), (floorBuilderHandler, "questIcons"), (buildRoomMenu, "questIcons"), (buildWardMenu, "questIcons"));
        Shared(Hidden("MailCanvas"), (systemMenu, "mailCanvas"), (mail, "mailCanvas"));
        Add<WardsMenuControlHandler>();
        Add<MiniHospitalStatsControlHandler>();
        Add<RoomStatusControlHandler>();
        Add<RoomStatusStaffControlHandler>();
        Add<StaffDisplayControlHandler>();
        // One line per waiting in-patient slot.
        Holder(Add<PatientSelectionControlHandler>(), "patientListHolder", 10);
        FloorSelectionMenuHandler floorSelection = Add<FloorSelectionMenuHandler>();
        Holder(floorSelection, "floorSelectionHolder");
        Set(floorSelection, "floors", floors);
        Set(floorSelection, "patientWardFloors", wards);
        // The holder's object is named staffSelectionSlotHolder. That keeps it apart from the
        // StaffPanelHandler's root of the same field name made next, since name lookups take the
        // first match.
        SlotHolder(Add<StaffSelectionControlHandler>(), "staffSlotHolder", 60, "staffSelectionSlotHolder");
        StaffPanelHandler staffPanel = Add<StaffPanelHandler>();
        SlotHolder(staffPanel, "staffSlotHolder", 60);
        staffPanel.gameObject.AddComponent<StaffPanelRectHandler>();
        // StaffStatusHandler expects StaffDataHandler on the same object.
        StaffStatusHandler staffStatus = Add<StaffStatusHandler>();
        staffStatus.gameObject.AddComponent<StaffDataHandler>();
        // One passive button per star a staff member can have.
        Set(staffStatus, "staffPassiveButtons", new System.Collections.Generic.List<GameObject> { new GameObject("Passive 1"), new GameObject("Passive 2"), new GameObject("Passive 3") });
        Add<StaffPassiveController>();
        Add<StaffInformationHandler>();
        BlueprintDataHandler blueprintData = Add<BlueprintDataHandler>();
        // Each confirmation canvas is one hidden object known to the shop and to the blueprint
        // handler under different field names. For example, the shop's
        // blueprint500GemsPopupConfirmationCanvas is the blueprint handler's
        // blueprint250GemsConfirmationCanvas.
        Shared(Hidden("BlueprintMoneyConfirmationCanvas"), (shop, "blueprintPopupConfirmationCanvas"), (blueprintData, "blueprintMoneyConfirmationCanvas"));
        Shared(Hidden("BlueprintGemsConfirmationCanvas"), (shop, "blueprint500GemsPopupConfirmationCanvas"), (blueprintData, "blueprint250GemsConfirmationCanvas"));
        Shared(Hidden("BlueprintTicketConfirmationCanvas"), (shop, "blueprintTicketPopupConfirmationCanvas"), (blueprintData, "blueprintTicketConfirmationCanvas"));
        Shared(Hidden("Blueprint9ReceivedCanvas"), (shop, "blueprint9ObtainedCanvas"), (blueprintData, "blueprint9ReceivedCanvas"));
        // The income and fame tables: one row a rank.
        BlueprintInfoHandler blueprintInfo = Add<BlueprintInfoHandler>();
        Holder(blueprintInfo, "knowledgeList", 5);
        Holder(blueprintInfo, "fameList", 5);
        Add<DebuggerManager>();
        Add<PopupCanvasManager>();
        Add<TutorialControlHandler>();
        Add<TutorialAnimationObserver>();
        Add<MilestoneDataHandler>();
        QuestDataHandler quest = Add<QuestDataHandler>();
        Holder(quest, "acceptedQuestListHolder");
        // One badge object: the overall menu holds its Image component, while the quest handler
        // holds its game object.
        UnityEngine.UI.Image questBadge = new GameObject("QuestButtonNotificationIcon").AddComponent<UnityEngine.UI.Image>();
        Set(overallMenu, "questButtonNotificationIcon", questBadge);
        Set(quest, "questNotificationIcon", questBadge.gameObject);
        Holder(Add<SkinsControlHandler>(), "skinSlotHolder");
        // GameStart's click command refuses every method of this component, so its grants are
        // never driven from input.
        Add<IAPManager>();
        CurrencyManager currencyManager = Add<CurrencyManager>();
        // One text component is the CurrencyManager's ticketText and the top menu's
        // staffTicketText, so either one writing it changes what the other shows.
        Shared(new GameObject("StaffTicketText").AddComponent<TMPro.TextMeshProUGUI>(), (currencyManager, "ticketText"), (topMenu, "staffTicketText"));
        // Three blank clips named BGM 1, BGM 2 and BGM 3.
        Set(Add<SoundManager>(), "BGMTracks", Placeholders<AudioClip>("BGM", 3));
        ConstructorHandler constructors = Add<ConstructorHandler>();
        // Both constructor transforms are children of the ConstructorHandler's own object,
        // starting at its origin.
        Set(constructors, "constructors", new[] { Child(constructors.gameObject, "Constructor 1").transform, Child(constructors.gameObject, "Constructor 2").transform });
        CameraHandler cameraHandler = Add<CameraHandler>();
        cameraHandler.cameraSpeed = 5;
        // The camera looks at the tower from z -10, where CameraHandler keeps it.
        cameraHandler.transform.position = new Vector3(0, 0, -10);
        // newPosition starts equal to the camera's position, (0, 0, -10).
        cameraHandler.newPosition = cameraHandler.transform.position;
        // The Camera is added to the CameraHandler's object, so the camera the top menu uses is
        // the one CameraHandler moves.
        Set(topMenu, "gameCamera", cameraHandler.gameObject.AddComponent<Camera>());
        // Parallaxing is given the same transform, so it reads the camera handler's position.
        Set(Add<Parallaxing>(), "cameraTransform", cameraHandler.transform);
        Add<BackgroundSceneHandler>();
        Add<BetaTestControlHandler>();
        Add<FeedbackControlHandler>();
        Add<ScreenResolutionHandler>();
        Add<TouchScreenClickController>();
        Add<ReceptionFingerTapHandler>();
        GameObject inPatient = Prefab("InPatient", typeof(SpriteRenderer), typeof(AdmittedPatientDataHolder));
        // The shadow is a child with its own SpriteRenderer, at the patient's origin.
        Child(inPatient, "Shadow").AddComponent<SpriteRenderer>();
        Set(Add<AdmittedPatientDataHandler>(), "patientPrefab", inPatient);

        // The lift, its animation events and the stretcher patients it carries.
        FloorLiftHandler lift = Add<FloorLiftHandler>();
        // The animation observer lives on an object named Lift, which also carries the reskin
        // component. The lift handler and the observer both reference that object.
        AnimationObserver liftAnimation = Add<AnimationObserver>("Lift");
        liftAnimation.gameObject.AddComponent<LiftReSkinAnimation>();
        Set(lift, "lift", liftAnimation.gameObject);
        Set(liftAnimation, "lift", liftAnimation.gameObject);
        Shared(Hidden("LiftPageCanvas"), (overallMenu, "LiftPageCanvas"), (lift, "liftMenuCanvas"));
        GameObject stretcher = new GameObject("ParamedicStretcher");
        // Alpha 0, so the stretcher starts invisible.
        stretcher.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        // The spawner gets the stretcher's SpriteRenderer, and the lift animation gets the
        // Animator on that same object.
        Set(Add<MasterLiftPatientSpawnerHandler>(), "paramedicStretcher", stretcher.GetComponent<SpriteRenderer>());
        Set(liftAnimation, "paramedicStretcherAnimator", stretcher.AddComponent<Animator>());

        // The escalator, its riders and the gem a player can tap on it.
        EscalatorHoomanMaster escalator = Add<EscalatorHoomanMaster>("Escalator");
        // Two riders: i = 0 rides up from y -3.55 and i = 1 rides down from y -1.15, both at x
        // -1.9 under the escalator.
        for (int i = 0; i < 2; i++)
        {
            // Named by the floor whose escalator they ride; the reset puts them at its foot.
            GameObject rider = Child(escalator.gameObject, "0");
            rider.AddComponent<SpriteRenderer>();
            rider.AddComponent<Collider2D>();
            rider.AddComponent<EscalatorMovementController>().isUp = i == 0;
            rider.transform.localPosition = new Vector3(-1.9f, i == 0 ? -3.55f : -1.15f, 0);
        }
        // The exit point is tagged EscalatorExitPoint and given a 0.1 by 0.1 collider at (-3.1,
        // -2.35).
        GameObject escalatorExit = Child(escalator.gameObject, "EscalatorExitPoint");
        escalatorExit.tag = "EscalatorExitPoint";
        escalatorExit.transform.localPosition = new Vector3(-3.1f, -2.35f, 0);
        escalatorExit.AddComponent<Collider2D>().size = new Vector2(0.1f, 0.1f);
        // The gem's object is named EscalatorGem, the name GameStart's tap command looks up.
        Add<GemTapHandler>("EscalatorGem");
    }

    #region Prefabs
    /// <summary>
    /// A floor (or ward): staff holder, furniture holder, spawners (ward seats), patients, star
    /// holder with five stars, light, and the spawn point walkers start from.
    /// </summary>
    static GameObject FloorPrefab(bool isWard)
    {
        // Children are made in a fixed order that other code indexes into; the reception floor's
        // GetChild(2) relies on Spawners being third.
        GameObject floor = new GameObject(isWard ? "WardFloor" : "ConstructionFloor");
        SpriteRenderer roomSprite = floor.AddComponent<SpriteRenderer>();
        GameObject staffHolder = Child(floor, "StaffHolder");
        Child(floor, "FurnitureHolder");
        GameObject spawners = Child(floor, isWard ? "Seats" : "Spawners");
        GameObject patients = Child(floor, "Patients");
        GameObject starHolder = Child(floor, "StarHolder");
        Child(starHolder, "Frame");
        GameObject stars = Child(starHolder, "Stars");
        // Five children, Star 1 to Star 5, under StarHolder/Stars.
        for (int i = 0; i < 5; i++) Child(stars, "Star " + (i + 1));
        GameObject light = Child(floor, "Light");
        light.AddComponent<SpriteRenderer>();
        // The spawn point sits on the walkers' path to the exit, at x = -1.
        GameObject spawnPoint = Child(floor, "HoomanSpawnPoint");
        spawnPoint.tag = "HoomanSpawnPoint";
        // An instance at x = _newFloorXCoord puts the point at _newFloorXCoord + (-1 -
        // _newFloorXCoord) = -1 in world x. With the reception floor at y -3, its world y is -3.3.
        spawnPoint.transform.localPosition = new Vector3(-1f - ConstVariable._newFloorXCoord, -0.3f, 0);
        spawnPoint.AddComponent<Collider2D>().size = new Vector2(0.2f, 1f);
        GameObject leftStaffIcon = Child(floor, "LeftStaffIcon");
        GameObject rightStaffIcon = Child(floor, "RightStaffIcon");

        // Both kinds of floor get a staff spawner on the Spawners (or Seats) child, wired to the
        // floor's own spawn point and staff holder.
        StaffSpawnerHandler staffSpawner = spawners.AddComponent<StaffSpawnerHandler>();
        Set(staffSpawner, "employeePrefab", StaffPrefab());
        Set(staffSpawner, "hoomanSpawnPoint", spawnPoint);
        Set(staffSpawner, "staffHolder", staffHolder);
        if (isWard)
        {
            // A ward's Seats object gets a First Seat child before the ward components are added.
            Child(spawners, "First Seat");
            floor.AddComponent<WardTapControlHandler>();
            Set(floor.AddComponent<WardRoomDataHandler>(), "roomSprite", roomSprite);
            Set(floor.GetComponent<WardRoomDataHandler>(), "floorLight", light);
            Set(floor.GetComponent<WardRoomDataHandler>(), "leftStaffIcon", leftStaffIcon);
            Set(floor.GetComponent<WardRoomDataHandler>(), "rightStaffIcon", rightStaffIcon);
        }
        else
        {
            PatientSpawnerHandler patientSpawner = spawners.AddComponent<PatientSpawnerHandler>();
            Set(patientSpawner, "hoomanSpawnPoint", spawnPoint);
            // Each floor prefab made here gets its own patient prefab and VIP tag prefab.
            Set(patientSpawner, "patientPrefab", WalkerPrefab("Patient", typeof(PatientDataHolder)));
            Set(patientSpawner, "vipTag", Prefab("VIPTag", typeof(SpriteRenderer)));
            Set(patientSpawner, "patientHolder", patients);
            RoomDataHandler room = floor.AddComponent<RoomDataHandler>();
            Set(room, "roomSprite", roomSprite);
            Set(room, "floorLight", light);
            Set(room, "leftStaffIcon", leftStaffIcon);
            Set(room, "rightStaffIcon", rightStaffIcon);
        }
        return EngineHost.MakeAsset(floor);
    }

    /// <summary>
    /// A patient or visitor, with the bonus icons and text box it shows. The icons are dropped
    /// already faded: their animations are not played here.
    /// </summary>
    static GameObject WalkerPrefab(string name, params System.Type[] components)
    {
        GameObject walker = Prefab(name, typeof(SpriteRenderer), typeof(Collider2D));
        foreach (System.Type component in components) walker.AddComponent(component);
        // The speed is set only when ConsumerMovementController was among the given components, as
        // for the consumer prefab.
        if (walker.GetComponent<ConsumerMovementController>() != null) walker.GetComponent<ConsumerMovementController>().movementSpeed = 0.3f;

        GameObject moneyIcon = Prefab("MoneyIcon", typeof(SpriteRenderer));
        // The money icon's label sits at MoneyIcon/Canvas/Text.
        Child(Child(moneyIcon, "Canvas"), "Text").AddComponent<TMPro.TextMeshProUGUI>();
        GameObject textBox = Prefab("TextBox");
        Child(textBox, "Bubble").AddComponent<SpriteRenderer>();
        Child(Child(textBox, "Canvas"), "Text").AddComponent<TMPro.TextMeshProUGUI>();
        // Each icon and the text box are separate prefabs referenced through the holder's fields.
        PatientDataHolder holder = walker.GetComponent<PatientDataHolder>();
        Set(holder, "moneyGO", moneyIcon);
        Set(holder, "staff2Bonus", Prefab("Staff2Bonus", typeof(SpriteRenderer)));
        Set(holder, "vipBonus", Prefab("VIPBonus", typeof(SpriteRenderer)));
        Set(holder, "vipCard", Prefab("VIPCardIcon", typeof(SpriteRenderer)));
        Set(holder, "eventGO", Prefab("EventIcon", typeof(SpriteRenderer)));
        Set(holder, "textBox", textBox);
        // Every icon named here was made with a SpriteRenderer, so the GetComponent below finds
        // one for each.
        foreach (string icon in new[] { "moneyGO", "staff2Bonus", "vipBonus", "vipCard", "eventGO" })
        {
            // The fields are read back through private reflection on PatientDataHolder.
            GameObject iconPrefab = (GameObject)typeof(PatientDataHolder).GetField(icon, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(holder);
            iconPrefab.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
        return walker;
    }

    static GameObject StaffPrefab()
    {
        GameObject staff = Prefab("Staff", typeof(SpriteRenderer), typeof(Animator), typeof(StaffDataHolder), typeof(StaffMovementController));
        staff.GetComponent<StaffMovementController>().movementSpeed = 0.3f;
        return staff;
    }

    static GameObject RoomBuildingPrefab()
    {
        // A single call builds the building prefab with its renderer, animator and animation
        // observer.
        return Prefab("RoomBuilding", typeof(SpriteRenderer), typeof(Animator), typeof(RoomBuildingAnimObserver));
    }

    /// <summary>
    /// The box is dropped already faded: its fade-out animation is not played here.
    /// </summary>
    static GameObject DeliveryManPrefab()
    {
        GameObject box = Prefab("DeliveryBox", typeof(SpriteRenderer), typeof(DeliveryBoxHandler));
        box.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        GameObject deliveryMan = Prefab("DeliveryMan", typeof(SpriteRenderer), typeof(Animator), typeof(DeliveryManMovementController));
        // Slow enough that one frame's step (speed / 60) never jumps the 0.01 drop window.
        Set(deliveryMan.GetComponent<DeliveryManMovementController>(), "movementSpeed", 0.5f);
        // The delivery man carries a reference to the faded box prefab.
        Set(deliveryMan.GetComponent<DeliveryManMovementController>(), "deliveryBox", box);
        return deliveryMan;
    }

    static GameObject Prefab(string name, params System.Type[] components)
    {
        GameObject prefab = new GameObject(name);
        foreach (System.Type component in components) prefab.AddComponent(component);
        // All components are added before MakeAsset is called.
        return EngineHost.MakeAsset(prefab);
    }
    #endregion

    static T Add<T>(string name = null, bool active = true) where T : Component
    {
        // With no name, the object takes the component's type name, which is how GameStart's
        // FindComponent and root-name lookups reach it.
        GameObject go = new GameObject(name ?? typeof(T).Name);
        // The object is deactivated before the component is added, so an inactive menu's component
        // is added to an object that is already inactive.
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        // Local position is reset to zero, so a child sits at its parent's origin unless moved
        // afterwards.
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    /// <summary>
    /// A visible object of its own that the code fills with spawned objects or slots.
    /// </summary>
    static GameObject Holder(Component owner, string field, int slots = 0)
    {
        // The holder is a root object, not a child of its owner. With slots 3 it gets Slot 0, Slot
        // 1 and Slot 2.
        GameObject holder = new GameObject(field);
        for (int i = 0; i < slots; i++) Child(holder, "Slot " + i);
        Set(owner, field, holder);
        return holder;
    }

    /// <summary>
    /// A holder whose first child holds the slots that the code turns into lists (one per staff,
    /// blueprint or milestone asset).
    /// </summary>
    static GameObject SlotHolder(Component owner, string field, int count, string name = null)
    {
        // With count 10 this gives holder/Slots/Slot 0 through Slot 9.
        GameObject holder = new GameObject(name ?? field);
        GameObject slots = Child(holder, "Slots");
        for (int i = 0; i < count; i++) Child(slots, "Slot " + i);
        // Unlike Set, the field is looked up only on the owner's own type, not its base types.
        System.Type type = owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).FieldType;
        // A GameObject field gets the holder itself. Any other field type is added to the holder
        // as a component, and that component is assigned.
        Set(owner, field, type == typeof(GameObject) ? (object)holder : holder.AddComponent(type));
        return holder;
    }

    /// <summary>Blank placeholders named after the field, for arrays the code counts on.</summary>
    static T[] Placeholders<T>(string name, int count) where T : Object, new()
    {
        T[] made = new T[count];
        // Names run from 1: Placeholders("BGM", 3) gives BGM 1, BGM 2 and BGM 3.
        for (int i = 0; i < count; i++) made[i] = new T { name = name + " " + (i + 1) };
        return made;
    }

    static GameObject Hidden(string name)
    {
        GameObject go = new GameObject(name);
        // Hidden objects are inactive roots; the code that references them decides when to show
        // them.
        go.SetActive(false);
        return go;
    }

    /// <summary>One object of the scene that several scripts name differently.</summary>
    static void Shared(object part, params (Component owner, string field)[] fields)
    {
        // Every pair gets the same reference, so changes to the object are seen through each
        // field.
        foreach ((Component owner, string field) in fields) Set(owner, field, part);
    }

    static T Set<T>(T component, string field, object value)
    {
        System.Type type = component.GetType();
        while (type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) == null) type = type.BaseType;
        type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
        // The component is returned so calls can chain, as in Set(Add<T>(), ...).
        return component;
    }
}

/*
 * Exercises the patients' wards: buying the wards land, moving the camera between the hospital and
 * the wards, building ward rooms from blueprints, adding floors, upgrading, admitting waiting
 * in-patients, and moving staff between hospital rooms and wards. Each fact starts a game with
 * Play, sends it clicks, taps and waits, and checks both the live data found through the scene's
 * save-load components and the JSON files the game writes. Restart takes a saved file and a change
 * to its contents, standing for the state an earlier game left behind.
 */
using UnityEngine;
using Xunit;

public class WardTests
{
    /// <summary>
    /// The data is looked up afresh on each call, so a fact never holds it across a Restart.
    /// </summary>
    static WardData Wards()
    {
        return Object.FindObjectOfType<WardSaveLoadData>().wardData;
    }

    /// <summary>
    /// The player data is looked up afresh on each call, as the ward data is.
    /// </summary>
    static PlayerData Player()
    {
        return Object.FindObjectOfType<SaveLoadData>().playerData;
    }

    /// <summary>A new game with money and blueprints, the wards land bought and a Male Ward on ward 0.</summary>
    static Play WithMaleWard()
    {
        // The order matters. The land must be bought before a ward tap opens the build menu, and
        // the blueprints must be added before the Male Ward is built.
        Play play = new Play().ToGame();
        play.Run("click DebuggerManager.Add10MButton", "click DebuggerManager.Add100Blueprints",
            "click WardsMenuControlHandler.BuyWardsButton", "click WardsMenuControlHandler.ConfirmBuyPatientsWardButton",
            "tap Wards/0", "click BuildWardRoomMenuControlHandler.MaleWardButton", "click BuildWardRoomMenuControlHandler.BuildRoomButton");
        return play;
    }

    [Fact]
    public void WardsLandCostsAHundredThousand()
    {
        Play play = new Play().ToGame();
        // With no money added yet, the purchase is refused and the popup names the price.
        Assert.Equal("You need $100,000 to buy wards", play.Run("click WardsMenuControlHandler.BuyWardsButton", "show PopupCanvasManager.popupErrorText"));
        play.Run("click DebuggerManager.Add10MButton", "click WardsMenuControlHandler.BuyWardsButton", "click WardsMenuControlHandler.ConfirmBuyPatientsWardButton");
        Assert.True(Player().wardsBought);
        Assert.Equal(10000000 - 100000, Player().money);
        Assert.Contains("\"wardsBought\": true", play.Save("PlayerData.json"));
    }

    [Fact]
    public void ViewSwitchesAndBirdsEyeLocks()
    {
        Play play = new Play().ToGame();
        // Before the wards are bought, the bird's-eye popup lists both conditions; once they are
        // bought, only the security one is left.
        Assert.Equal("Require Lvl 5 Security room with 2 guards && Purchase Wards", play.Run("click WardsMenuControlHandler.BirdsEyeInfoButton", "show PopupCanvasManager.popupErrorText"));
        play.Run("click DebuggerManager.Add10MButton", "click WardsMenuControlHandler.BuyWardsButton", "click WardsMenuControlHandler.ConfirmBuyPatientsWardButton");
        Assert.Equal("Require Lvl 5 Security room with 2 guards", play.Run("click WardsMenuControlHandler.BirdsEyeInfoButton", "show PopupCanvasManager.popupErrorText"));
        // Each camera move is checked through the last trigger sent to the camera holder's
        // animator.
        Assert.Equal("MoveToPatientWard", play.Run("click WardsMenuControlHandler.WardsButton", "show WardsMenuControlHandler.mainCameraHolder.Animator.lastTrigger"));
        Assert.Equal("MoveToMiniHospital", play.Run("click WardsMenuControlHandler.MiniHospitalButton", "show WardsMenuControlHandler.mainCameraHolder.Animator.lastTrigger"));
    }

    [Fact]
    public void WardTapsOpenTheRightMenuOnceTheLandIsBought()
    {
        Play play = new Play().ToGame();
        play.Run("tap Wards/0");
        // Without the land, tapping a ward opens no build canvas.
        Assert.Equal("False", play.Run("show BuildWardCanvas.activeSelf"));

        play = WithMaleWard();
        // Ward 1 is not built yet, so the tap offers a floor purchase and marks floor 1 of
        // PatientsWard as selected.
        Assert.Equal("Build a new ward floor for $10,000?", play.Run("tap Wards/1", "show WardDataHandler.buildFloorPriceText"));
        Assert.Equal(1, FloorDataHandler.currentFloorSelected);
        Assert.Equal(HospitalType.PatientsWard, FloorDataHandler.currentHospitalTypeSelected);
        // Run joins the shown values with newlines, and removing "\r" lets the check hold with
        // either line ending.
        Assert.Equal("True\nMale Ward", play.Run("click WardDataHandler.CloseBuildFloorPopupCanvas", "tap Wards/0", "show RoomStatusControlHandler.roomStatusCanvas", "show FloorBuilderHandler.roomText").Replace("\r", ""));
    }

    [Fact]
    public void AWardIsBuiltFromItsBlueprints()
    {
        Play play = new Play().ToGame();
        play.Run("click DebuggerManager.Add10MButton", "click WardsMenuControlHandler.BuyWardsButton", "click WardsMenuControlHandler.ConfirmBuyPatientsWardButton");
        // No blueprints were added in this game, so the Female Ward build fails and ward 0 stays
        // EmptyFloor.
        Assert.Equal("Not enough Female Ward blueprint.", play.Run("tap Wards/0", "click BuildWardRoomMenuControlHandler.FemaleWardButton",
            "click BuildWardRoomMenuControlHandler.BuildRoomButton", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal("EmptyFloor", Wards().wards[0].roomName);

        play = WithMaleWard();
        Assert.Equal("Male Ward", Wards().wards[0].roomName);
        Assert.True(Wards().wards[0].isOccupied);
        // Building the Male Ward took 3 of its 100 blueprints.
        Assert.Equal(100 - 3, Player().roomBlueprint.Find(b => b.blueprintName == "Male Ward").blueprintAmount);
        Assert.Contains("\"roomName\": \"Male Ward\"", play.Save("Ward.json"));
    }

    [Fact]
    public void ANewWardFloorIsPaidForAndAddedOnTop()
    {
        Play play = WithMaleWard();
        play.Run("tap Wards/1", "click WardDataHandler.ConfirmBuildFloorButton", "wait 0.1");
        // Buying ward 1 turns it into EmptyFloor and adds a new Construction entry on top, so the
        // list grows to three.
        Assert.Equal(new[] { "Male Ward", "EmptyFloor", "Construction" }, Wards().wards.ConvertAll(w => w.roomName));
        Assert.Equal(10000000 - 100000 - 10000, Player().money);
        // With the first floor paid for at 10,000, the next price is asserted as 45,000.
        Assert.Equal(5000 * 9, Wards().floorPrice);
        // The new room object is named after its index.
        Assert.Equal("2", Object.FindObjectOfType<WardDataHandler>().rooms[2].name);
    }

    [Fact]
    public void UpgradingAWardSpendsItsOwnBlueprintsAndPlacesItsThreeFurnitures()
    {
        Play play = WithMaleWard();
        // The first upgrade, from rank 1 to rank 2, asks for $5,000 and 1 blueprint.
        Assert.Equal("Upgrade room for $5,000 and 1 Male Ward blueprint?", play.Run("tap Wards/0", "click RoomStatusControlHandler.UpgradeRoomButton", "show RoomStatusControlHandler.upgradeRoomInstructionText"));
        play.Run("click RoomStatusControlHandler.ConfirmUpgradeRoomButton");
        // Three more upgrades take the ward from rank 2 to rank 5.
        for (int i = 0; i < 3; i++) play.Run("tap Wards/0", "click RoomStatusControlHandler.UpgradeRoomButton", "click RoomStatusControlHandler.ConfirmUpgradeRoomButton");
        Ward ward = Wards().wards[0];
        Assert.Equal(5, ward.rank);
        // Ranks 1 to 4 each cost 5,000 and as many Male Ward blueprints as the rank.
        Assert.Equal(100 - 3 - 10, Player().roomBlueprint.Find(b => b.blueprintName == "Male Ward").blueprintAmount);
        Assert.Equal(10000000 - 100000 - 5000 * 10, Player().money);
        Assert.All(ward.furnitures, f => Assert.True(f.isBuild));
        // Once all the furnitures are built, the room's fifth child holds a child with 5 children
        // of its own.
        Assert.Equal(5, Object.FindObjectOfType<WardDataHandler>().rooms[0].transform.GetChild(4).GetChild(1).childCount);
        play.Run("wait 8");
        // Eight seconds later, the furniture object's animator has received SpawnFurniture.
        Assert.Equal("SpawnFurniture", play.Run("show WardDataHandler.rooms[0].transform.children[1].transform.children[2].gameObject.Animator.lastTrigger"));
        // At the top rank the upgrade is hidden, as it is for a hospital room.
        play.BuildRoom(0, "Reception");
        // Reception's upgrade canvas shows True, while the rank-5 ward's shows False.
        Assert.Equal("True\nFalse", play.Run("tap Floors/0", "show RoomStatusControlHandler.roomUpgradeCanvas", "click OverallMenuControlHandler.CloseRoomStatusButton",
            "tap Wards/0", "show RoomStatusControlHandler.roomUpgradeCanvas").Replace("\r", ""));

        // An earlier game left too little money and no Male Ward blueprint: refused, nothing spent.
        play.Restart<PlayerJsonWrapper>("PlayerData.json", saved => { saved.playerData.money = 4000; saved.playerData.roomBlueprint.Find(b => b.blueprintName == "Male Ward").blueprintAmount = 0; });
        // The ward is set back to rank 1, so an upgrade could run again and only the money and the
        // blueprints stop it.
        play.Restart<WardJsonWrapper>("Ward.json", saved => saved.wardData.wards[0].rank = 1);
        // The popup names both needs together, and neither rank nor money changes.
        Assert.Equal("$5,000 and 1 Male Ward blueprint needed", play.Run("tap Wards/0", "click RoomStatusControlHandler.UpgradeRoomButton", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal(1, Wards().wards[0].rank);
        Assert.Equal(4000, Player().money);
    }

    [Fact]
    public void InPatientsWaitAndAreAdmittedOntoAWard()
    {
        Play play = WithMaleWard();
        AdmittedPatientData waiting = Object.FindObjectOfType<AdmittedPatientSaveLoadData>().admittedPatientData;
        // A single patient waits at the start, and 10.1 s later a second one has arrived.
        Assert.Single(waiting.patients);
        play.Run("wait 10.1");
        Assert.Equal(2, waiting.patients.Count);

        // Admitting patient 0 puts their ID into the ward's first patient slot and marks them as
        // admitted.
        play.Run("tap Wards/0", "click PatientSelectionControlHandler.ActivatePatientSelectionCanvas", "click PatientSelectionControlHandler.AdmitPatientButton 0", "wait 0.1");
        Assert.Equal(waiting.patients[0].patientID, Wards().wards[0].patientID[0]);
        Assert.True(waiting.patients[0].isAdmitted);
        // The patient's object under the room's fourth child is named by their ID.
        Assert.Equal(waiting.patients[0].patientID.ToString(), play.Run("show WardDataHandler.rooms[0].transform.children[3].transform.children[0].name"));
        Assert.Contains("\"isAdmitted\": true", play.Save("AdmittedPatient.json"));

        // Every 10 s each patient still waiting loses 1 health; the admitted one keeps it.
        AdmittedPatient admitted = waiting.patients[0];
        int admittedHealth = admitted.health;
        int waitingHealth = waiting.patients[1].health;
        play.Run("wait 30");
        // Thirty seconds make three ticks of 1 health each for the waiting patient.
        Assert.Equal(waitingHealth - 3, waiting.patients[1].health);
        Assert.Equal(admittedHealth, admitted.health);
        // One left with 1 health by an earlier game is gone 10 s later.
        int leaving = waiting.patients[1].patientID;
        // Once the saved health is set to 1, the next 10-second tick removes the patient.
        play.Restart<AdmittedPatientJsonWrapper>("AdmittedPatient.json", saved => saved.admittedPatientData.patients[1].health = 1);
        play.Run("wait 10");
        // The trailing comma stops a longer ID from matching, so 12 is not mistaken for 1.
        Assert.DoesNotContain("\"patientID\": " + leaving + ",", play.Save("AdmittedPatient.json"));
    }

    [Fact]
    public void AWardsStaffLeaveTheHospitalFloorOfItsNumberFree()
    {
        Play play = WithMaleWard();
        play.BuildRoom(0, "Reception");
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        // Moves the first nurse from Reception onto ward 0, then buys a second nurse ticket; the
        // wait and the tap finish that hire.
        play.Run("tap Wards/0", "click RoomStatusStaffControlHandler.RightStaffSlotButton", "tap staffSelectionSlotHolder/Slots/Slot 0", "click FloorSelectionMenuHandler.YesButton",
            "click StaffSelectionControlHandler.CloseStaffSelectionCanvasButton", "click OverallMenuControlHandler.CloseRoomStatusButton",
            "click ShopMenuControlHandler.Buy1NurseTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton", "wait 1.1", "tap HireStaffCanvas");
        // Reception's nurse slot is free for a second nurse, and its icon shows it empty.
        Assert.Equal("True\n0.75", play.Run("click OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "click StaffPanelHandler.NurseButton", "tap staffSlotHolder/Slots/1",
            "click OverallMenuControlHandler.OpenFloorSelectionCanvasButton", "show FloorSelectionMenuHandler.floorSelectionHolder.transform.children[0].gameObject.Button.interactable",
            "show FloorSelectionMenuHandler.floorSelectionHolder.transform.children[0].transform.children[3].gameObject.Image.color.r").Replace("\r", ""));
        // Nor does Reception's income count her.
        Assert.Equal("(No Staff)", play.Run("click OverallMenuControlHandler.CloseAllCanvasButton", "tap Floors/0", "click RoomStatusControlHandler.OpenRoomInfoCanvasButton",
            "show RoomStatusControlHandler.staff0IncomeTextName_roomInfo"));
    }

    [Fact]
    public void StaffArePutOnAWardFromItsSlotAndTakenOffAgain()
    {
        // Ward 3 has no hospital floor of its number: the hospital has three.
        Play play = WithMaleWard();
        // Each floor bought makes the ward above it tappable, so floors 1 to 3 are bought one at a
        // time.
        for (int floor = 1; floor <= 3; floor++) play.Run("tap Wards/" + floor, "click WardDataHandler.ConfirmBuildFloorButton", "wait 0.1");
        // Ward 3 gets a Male Ward, so it has a room but no hospital floor of its number.
        play.Run("tap Wards/3", "click BuildWardRoomMenuControlHandler.MaleWardButton", "click BuildWardRoomMenuControlHandler.BuildRoomButton");
        play.BuildRoom(0, "Reception");
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        Staff nurse = Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff[0];
        // The new ward shows its upgrade canvas but no maintenance checkbox.
        Assert.Equal("True\nFalse", play.Run("tap Wards/3", "show RoomStatusControlHandler.roomUpgradeCanvas", "show RoomStatusControlHandler.roomMaintenanceCheckbox").Replace("\r", ""));
        // The ward's right slot takes nurses; the one at Reception moves over.
        Assert.Equal("Nurses\nAssign to floor 3?", play.Run("click RoomStatusStaffControlHandler.RightStaffSlotButton", "show StaffSelectionControlHandler.staffTypeTitle",
            "tap staffSelectionSlotHolder/Slots/Slot 0", "show FloorSelectionMenuHandler.confirmationPopupText").Replace("\r", ""));
        play.Run("click FloorSelectionMenuHandler.YesButton", "wait 0.1");
        // The right slot is index 1 of the ward's staffID, and both of Reception's slots are now
        // cleared.
        Assert.Equal(nurse.staffID, Wards().wards[3].staffID[1]);
        Assert.Equal(new[] { 0, 0 }, Player().floors[0].room.staffID);
        Assert.Equal(HospitalType.PatientsWard, nurse.hospitalType);
        Assert.Equal("Male Ward", nurse.roomName);
        // The saved Ward.json holds the same nurse in ward 3's right slot.
        Assert.Equal(nurse.staffID, JsonUtility.FromJson<WardJsonWrapper>(play.Save("Ward.json")).wardData.wards[3].staffID[1]);
        // Reception, left, is dark and shows its empty slot; the ward's filled slot shows none.
        Assert.Equal(nurse.staffName + "\nFalse\nTrue\nFalse", play.Run("show StaffDisplayControlHandler.rightStaffNameText", "show FloorDataHandler.rooms[0].RoomDataHandler.floorLight",
            "show FloorDataHandler.rooms[0].RoomDataHandler.rightStaffIcon", "show WardDataHandler.rooms[3].WardRoomDataHandler.rightStaffIcon").Replace("\r", ""));
        // After the canvases close, the ward's first child holds one object and its light is on.
        Assert.Equal("1\nTrue", play.Run("click StaffSelectionControlHandler.CloseStaffSelectionCanvasButton", "click OverallMenuControlHandler.CloseRoomStatusButton",
            "show WardDataHandler.rooms[3].transform.children[0].transform.childCount", "show WardDataHandler.rooms[3].WardRoomDataHandler.floorLight").Replace("\r", ""));
        // A hospital room's list shows her under the ward's room.
        Assert.Equal("Male Ward", play.Run("tap Floors/0", "click RoomStatusStaffControlHandler.RightStaffSlotButton",
            "show StaffSelectionControlHandler.staffSlotHolder.transform.children[0].transform.children[0].transform.children[7].transform.children[0].gameObject.TextMeshProUGUI"));

        // An earlier game left her tired: the ward's status refills her.
        play.Restart<StaffJsonWrapper>("Staff.json", saved => saved.staffData.staff[0].stamina = 3);
        // The gems are added first, since the refill is paid for in gems.
        play.Run("click DebuggerManager.Add100KGems", "tap Wards/3", "click RoomStatusControlHandler.RightStaffStaminaButton", "click RoomStatusControlHandler.ConfirmRefillStamina");
        nurse = Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff[0];
        Assert.Equal(nurse.staffStats.maxStamina, nurse.stamina);
        // Refilling her stamina to its maximum cost 10 gems.
        Assert.Equal(100000 - 10, Player().gem);

        // A taken ward slot answers as a taken hospital slot does.
        Assert.Equal("Remove staff on this slot", play.Run("click RoomStatusStaffControlHandler.RightStaffSlotButton", "tap staffSelectionSlotHolder/Slots/Slot 0",
            "show PopupCanvasManager.popupErrorText"));
        // Removing her clears both of the ward's slots and sets her floorNumber to 999.
        play.Run("click StaffSelectionControlHandler.CloseStaffSelectionCanvasButton", "click StaffDisplayControlHandler.RemoveRightStaffButton");
        Assert.Equal(new[] { 0, 0 }, Wards().wards[3].staffID);
        Assert.Equal(999, Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff[0].floorNumber);
        // The right slot's name text then reads Empty.
        Assert.Equal("Empty", play.Run("show StaffDisplayControlHandler.rightStaffNameText"));
    }
}

using UnityEngine;
using Xunit;

public class WardTests
{
    static WardData Wards()
    {
        return Object.FindObjectOfType<WardSaveLoadData>().wardData;
    }

    static PlayerData Player()
    {
        return Object.FindObjectOfType<SaveLoadData>().playerData;
    }

    /// <summary>A new game with money and blueprints, the wards land bought and a Male Ward on ward 0.</summary>
    static Play WithMaleWard()
    {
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
        Assert.Equal("Require Lvl 5 Security room with 2 guards && Purchase Wards", play.Run("click WardsMenuControlHandler.BirdsEyeInfoButton", "show PopupCanvasManager.popupErrorText"));
        play.Run("click DebuggerManager.Add10MButton", "click WardsMenuControlHandler.BuyWardsButton", "click WardsMenuControlHandler.ConfirmBuyPatientsWardButton");
        Assert.Equal("Require Lvl 5 Security room with 2 guards", play.Run("click WardsMenuControlHandler.BirdsEyeInfoButton", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal("MoveToPatientWard", play.Run("click WardsMenuControlHandler.WardsButton", "show WardsMenuControlHandler.mainCameraHolder.Animator.lastTrigger"));
        Assert.Equal("MoveToMiniHospital", play.Run("click WardsMenuControlHandler.MiniHospitalButton", "show WardsMenuControlHandler.mainCameraHolder.Animator.lastTrigger"));
    }

    [Fact]
    public void WardTapsOpenTheRightMenuOnceTheLandIsBought()
    {
        Play play = new Play().ToGame();
        play.Run("tap Wards/0");
        Assert.Equal("False", play.Run("show BuildWardCanvas.activeSelf"));

        play = WithMaleWard();
        Assert.Equal("Build a new ward floor for $10,000?", play.Run("tap Wards/1", "show WardDataHandler.buildFloorPriceText"));
        Assert.Equal(1, FloorDataHandler.currentFloorSelected);
        Assert.Equal(HospitalType.PatientsWard, FloorDataHandler.currentHospitalTypeSelected);
        Assert.Equal("True\nMale Ward", play.Run("click WardDataHandler.CloseBuildFloorPopupCanvas", "tap Wards/0", "show RoomStatusControlHandler.roomStatusCanvas", "show FloorBuilderHandler.roomText").Replace("\r", ""));
    }

    [Fact]
    public void AWardIsBuiltFromItsBlueprints()
    {
        Play play = new Play().ToGame();
        play.Run("click DebuggerManager.Add10MButton", "click WardsMenuControlHandler.BuyWardsButton", "click WardsMenuControlHandler.ConfirmBuyPatientsWardButton");
        Assert.Equal("Not enough Female Ward blueprint.", play.Run("tap Wards/0", "click BuildWardRoomMenuControlHandler.FemaleWardButton",
            "click BuildWardRoomMenuControlHandler.BuildRoomButton", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal("EmptyFloor", Wards().wards[0].roomName);

        play = WithMaleWard();
        Assert.Equal("Male Ward", Wards().wards[0].roomName);
        Assert.True(Wards().wards[0].isOccupied);
        Assert.Equal(100 - 3, Player().roomBlueprint.Find(b => b.blueprintName == "Male Ward").blueprintAmount);
        Assert.Contains("\"roomName\": \"Male Ward\"", play.Save("Ward.json"));
    }

    [Fact]
    public void ANewWardFloorIsPaidForAndAddedOnTop()
    {
        Play play = WithMaleWard();
        play.Run("tap Wards/1", "click WardDataHandler.ConfirmBuildFloorButton", "wait 0.1");
        Assert.Equal(new[] { "Male Ward", "EmptyFloor", "Construction" }, Wards().wards.ConvertAll(w => w.roomName));
        Assert.Equal(10000000 - 100000 - 10000, Player().money);
        Assert.Equal(5000 * 9, Wards().floorPrice);
        Assert.Equal("2", Object.FindObjectOfType<WardDataHandler>().rooms[2].name);
    }

    [Fact]
    public void UpgradingAWardPlacesItsThreeFurnitures()
    {
        Play play = WithMaleWard();
        // The room status prices an upgrade from the hospital floor of the same index.
        play.BuildRoom(0, "Reception");
        Player().roomBlueprint[0].blueprintAmount = 10;
        for (int i = 0; i < 4; i++) play.Run("tap Wards/0", "click RoomStatusControlHandler.UpgradeRoomButton", "click RoomStatusControlHandler.ConfirmUpgradeRoomButton");
        Ward ward = Wards().wards[0];
        Assert.Equal(5, ward.rank);
        Assert.All(ward.furnitures, f => Assert.True(f.isBuild));
        Assert.Equal(5, Object.FindObjectOfType<WardDataHandler>().rooms[0].transform.GetChild(4).GetChild(1).childCount);
        play.Run("wait 8");
        Assert.Equal("SpawnFurniture", play.Run("show WardDataHandler.rooms[0].transform.children[1].transform.children[2].gameObject.Animator.lastTrigger"));
    }

    [Fact]
    public void InPatientsWaitAndAreAdmittedOntoAWard()
    {
        Play play = WithMaleWard();
        AdmittedPatientData waiting = Object.FindObjectOfType<AdmittedPatientSaveLoadData>().admittedPatientData;
        Assert.Single(waiting.patients);
        play.Run("wait 10.1");
        Assert.Equal(2, waiting.patients.Count);

        play.Run("tap Wards/0", "click PatientSelectionControlHandler.ActivatePatientSelectionCanvas", "click PatientSelectionControlHandler.AdmitPatientButton 0", "wait 0.1");
        Assert.Equal(waiting.patients[0].patientID, Wards().wards[0].patientID[0]);
        Assert.True(waiting.patients[0].isAdmitted);
        Assert.Equal(waiting.patients[0].patientID.ToString(), play.Run("show WardDataHandler.rooms[0].transform.children[3].transform.children[0].name"));
        Assert.Contains("\"isAdmitted\": true", play.Save("AdmittedPatient.json"));
    }

    [Fact]
    public void StaffArePutOnAWardFromTheStaffPage()
    {
        Play play = WithMaleWard();
        play.Run("click DebuggerManager.Add1000StaffTickets", "click ShopMenuControlHandler.Buy1NurseTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton", "wait 1.1", "tap HireStaffCanvas",
            "click OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "tap staffSlotHolder/Slots/0", "click OverallMenuControlHandler.CloseAllCanvasButton",
            "tap Wards/0", "click RoomStatusStaffControlHandler.RightStaffSlotButton", "click FloorSelectionMenuHandler.YesButton", "wait 0.1");
        Staff nurse = Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff[0];
        Assert.Equal(nurse.staffID, Wards().wards[0].staffID[1]);
        Assert.Equal(HospitalType.PatientsWard, nurse.hospitalType);
        Assert.Equal("Male Ward", nurse.roomName);
        Assert.Equal("1\nTrue", play.Run("show WardDataHandler.rooms[0].transform.children[0].transform.childCount", "show WardDataHandler.rooms[0].WardRoomDataHandler.floorLight").Replace("\r", ""));
    }
}

/*
 * Advances game time with the Play runner's wait command and checks patients, visitors, escalator
 * riders, the lift and touch feedback against live save-data components and the saved files.
 * StaffedHospital builds the smallest setup that draws patients, because a staffed reception on
 * its own draws none. HireAndAssign takes a shop ticket button, a floor and a staff slot side.
 * Boot followed by ToGame reloads the game from saved data.
 */
using UnityEngine;
using Xunit;

public class PatientTests
{
    /// <summary>A new game with a nurse at reception and a doctor in an ultrasound room on floor 1.</summary>
    static Play StaffedHospital()
    {
        Play play = new Play().ToGame();
        play.Run("click DebuggerManager.Add100Blueprints");
        play.BuildRoom(0, "Reception");
        play.BuildRoom(1, "Ultrasound Scan Room");
        // Reception on floor 0 takes the nurse in its right slot, and the doctor goes in the left
        // slot of floor 1's room.
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        play.HireAndAssign("Buy1DoctorTicketButton", 1, "Left");
        return play;
    }

    static PlayerData Player()
    {
        return Object.FindObjectOfType<SaveLoadData>().playerData;
    }

    [Fact]
    public void PatientsArriveAreTreatedAndPay()
    {
        Play play = StaffedHospital();
        int money = Player().money;
        // The first patient arrives after patientEnterHospitalTimeMax and pays at reception.
        play.Run("wait 10.5");
        int arrival = Player().money - money;
        // Reception must pay at least 10 for the first arrival.
        Assert.True(arrival >= 10, "reception income " + arrival);
        // The arriving patient's id fills reception's first slot.
        Assert.NotEqual(0, Player().floors[0].room.patientID[0]);
        Assert.Single(Object.FindObjectOfType<PatientSaveLoadData>().patientData.patients);
        // The saved money must equal the live balance right after the arrival.
        Assert.Equal(Player().money, JsonUtility.FromJson<PlayerJsonWrapper>(play.Save("PlayerData.json")).playerData.money);

        // Sent to floor 1, treated, and paid for on the way out, with a candy for the event shop.
        play.Run("wait 40");
        // The later gain exceeds the arrival fee plus 10, so the treatment paid as well.
        Assert.True(Player().money - money > arrival + 10);
        Assert.True(Object.FindObjectOfType<EventSaveLoadData>().eventData.eventCurrency > 0);
        // The candy count must reach Event.json too.
        Assert.Contains("\"eventCurrency\": " + Object.FindObjectOfType<EventSaveLoadData>().eventData.eventCurrency, play.Save("Event.json"));
        Staff receptionist = Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff[0];
        // Working a patient costs the receptionist stamina.
        Assert.True(receptionist.stamina < receptionist.staffStats.maxStamina);
    }

    [Fact]
    public void NoPatientComesWithoutAStaffedMedicalRoom()
    {
        Play play = new Play().ToGame();
        play.BuildRoom(0, "Reception");
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        play.Run("wait 20");
        // Twenty seconds is about twice the first arrival time, yet all three reception slots stay
        // empty.
        Assert.Equal(new[] { 0, 0, 0 }, Player().floors[0].room.patientID);
    }

    [Fact]
    public void WaitingPatientsComeBackOnTheNextStart()
    {
        Play play = StaffedHospital();
        play.Run("wait 10.5");
        int waiting = Player().floors[0].room.patientID[0];
        Assert.NotEqual(0, waiting);
        play.Boot();
        play.ToGame();
        // After the reload, reception's fourth child holds exactly one patient object, named after
        // the saved id.
        Assert.Equal("1", play.Run("show FloorDataHandler.rooms[0].transform.children[3].transform.childCount"));
        Assert.Equal(waiting.ToString(), play.Run("show FloorDataHandler.rooms[0].transform.children[3].transform.children[0].name"));
    }

    [Fact]
    public void TheMarketingBoosterSpendsAChargePerArrival()
    {
        Play play = StaffedHospital().Restart<PlayerJsonWrapper>("PlayerData.json", saved => saved.playerData.marketingBoosterCounter = 5);
        play.Run("wait 10.5");
        // One arrival spends one of the five seeded charges, leaving 4.
        Assert.Equal(4, Player().marketingBoosterCounter);
        // With the booster the VIP chance passes 30 points on top of the base chance.
        Assert.True(Object.FindObjectOfType<MasterPatientSpawnerHandler>().CalculateTotalVIPSpawnPercentage(1) >= 10 + 30);
    }

    [Fact]
    public void ThePatientBoosterDoublesWhatReachesTheBalance()
    {
        Play play = StaffedHospital();
        play.Restart<PlayerJsonWrapper>("PlayerData.json", saved => saved.playerData.patientBoosterCounter = 1);
        int before = Player().money;
        CurrencyManager currency = Object.FindObjectOfType<CurrencyManager>();
        // Calls the income method directly. Its return value is the amount shown, which the next
        // assertion compares with the real change in balance.
        int shown = currency.AddMoneyAfterVisitng(1, false);
        Assert.Equal(shown, Player().money - before);
        // The single seeded charge is spent, leaving 0.
        Assert.Equal(0, Player().patientBoosterCounter);
        // Doubled income is at least twice the floor-1 room's minimum.
        Assert.True(shown >= 2 * Player().floors[1].room.roomStats.minIncome);
    }

    [Fact]
    public void VisitorsUseAConsumerRoomAndPayOnLeaving()
    {
        Play play = new Play().ToGame();
        play.Run("click DebuggerManager.Add100Blueprints");
        play.BuildRoom(1, "Cafeteria");
        // A misc hire fills the cafeteria's right slot.
        play.HireAndAssign("Buy1MiscTicketButton", 1, "Right");
        int money = Player().money;
        play.Run("wait 21");
        // One visitor, named "1", waits under the consumer holder.
        Assert.Equal("1", play.Run("show TBDConsumers.transform.childCount"));
        Assert.Equal("1", play.Run("show TBDConsumers.transform.children[0].name"));
        play.Run("wait 35");
        Assert.True(Player().money > money);
    }

    [Fact]
    public void TappingTheEscalatorGemAddsItsGems()
    {
        Play play = new Play().ToGame();
        // Tapping the gem reports how many it added, and the fresh balance of 0 becomes exactly
        // that amount.
        Assert.Equal("5 Gem added", play.Run("tap EscalatorGem"));
        Assert.Equal(5, Player().gem);
        Assert.Equal("False", play.Run("show EscalatorGem.activeSelf"));
    }

    [Fact]
    public void EscalatorRidersResetAtTheExit()
    {
        Play play = new Play().ToGame();
        // Tracks the first rider under the escalator master.
        Transform rider = GameObject.FindObjectOfType<EscalatorHoomanMaster>().transform.GetChild(0);
        play.Run("wait 45");
        // Each ride ends at the exit point and the rider is put back at the foot of the escalator.
        Assert.InRange(rider.localPosition.x, -3.2f, -1.89f);
        Assert.NotNull(rider.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void TheLiftCarriesEachStretcherPatientAndFreesItsPage()
    {
        Play play = new Play().ToGame();
        Transform lift = Object.FindObjectOfType<AnimationObserver>().transform;
        // Sends the lift to floor 1, then floor 2, from the ground each time.
        for (int send = 1; send <= 2; send++)
        {
            // A stretcher patient arrives every minute while none waits.
            Assert.Equal("True", play.Run("wait 60", "click OverallMenuControlHandler.OpenOrCloseLiftCanvasButton", "show OverallMenuControlHandler.LiftPageCanvas"));
            play.Run("click FloorLiftHandler.SendLiftToFloorButton " + send);
            // Open for the stretcher, close and move, open to let it out, close and reset.
            Assert.Equal("LiftOpen\n1\nLiftClose", play.Run("show Lift.Animator.lastTrigger", "click AnimationObserver.AlertObservers LiftOpenDone", "wait 1.1",
                "show MasterLiftPatientSpawnerHandler.paramedicStretcher.color.a", "show Lift.Animator.lastTrigger").Replace("\r", ""));
            play.Run("click AnimationObserver.AlertObservers LiftCloseDone");
            // Once closed at the floor, the lift sits send floors up: 2 × the floor offset on the
            // second round.
            Assert.Equal(send * ConstVariable._newFloorYOffset, lift.position.y, 3);
            // The stretcher is let out, so its alpha is 0 when the doors close again.
            Assert.Equal("0\nLiftClose", play.Run("click AnimationObserver.AlertObservers LiftOpenDone", "wait 1.1",
                "show MasterLiftPatientSpawnerHandler.paramedicStretcher.color.a", "show Lift.Animator.lastTrigger").Replace("\r", ""));
            play.Run("click AnimationObserver.AlertObservers LiftCloseDone");
            // Back on the ground floor, the lift page has closed and the menu state has cleared.
            Assert.Equal(0, lift.position.y, 3);
            Assert.Equal("False", play.Run("show OverallMenuControlHandler.LiftPageCanvas"));
            Assert.Equal(BottomMenuState.None, Object.FindObjectOfType<OverallMenuControlHandler>().GetBottomMenuState());
        }
        // The reskin animation component ends up disabled.
        Assert.False(lift.GetComponent<LiftReSkinAnimation>().enabled);
    }

    [Fact]
    public void TapRippleFadeAndReceptionFinger()
    {
        // Stays on the start screen, without ToGame, to see the load filter.
        Play play = new Play();
        // Closes the version error box, then waits for the white filter to fade.
        play.Run("wait 1", "click VersionControlHandler.CloseErroBox", "wait 1.2");
        Assert.Equal("False", play.Run("show LoadFilterAnimation.loadFilterWhite"));
        play.ToGame();
        play.Run("tap EscalatorGem");
        Assert.Equal("TapClick", play.Run("show TouchScreenClickController.gameObject.Animator.lastTrigger"));
        play.Run("tap Floors/0");
        // Tapping the reception floor hides the pointing finger (alpha 0).
        Assert.Equal("0", play.Run("show ReceptionFingerTapHandler.gameObject.Image.color.a"));
        // The reception warning brings the camera down to the tower, from where it keeps looking.
        Assert.Equal("-10", play.Run("click OverallMenuControlHandler.CloseRoomStatusButton", "click TopMenuControlHandler.WarningReceptionButton", "wait 0.5",
            "show TopMenuControlHandler.gameCamera.transform.position.z"));
        // The wheel moves the camera a floor's worth, up to the clamp three floors allow.
        Assert.Equal(3 * ConstVariable._newFloorYOffset - 3.25f, float.Parse(play.Run("scroll 1", "wait 2", "scroll 1", "wait 2", "show TopMenuControlHandler.gameCamera.transform.position.y"), System.Globalization.CultureInfo.InvariantCulture), 3);
        // One step back returns the camera handler to y = 0.
        Assert.Equal(0, float.Parse(play.Run("scroll -1", "wait 3", "show CameraHandler.transform.position.y"), System.Globalization.CultureInfo.InvariantCulture), 3);
    }
}

/*
 * Tests of hiring, assigning, sorting and unassigning staff, staff slots and trained passives.
 * Each test builds a fresh Play and usually builds a room and hires through Play.BuildRoom and
 * Play.HireAndAssign. Roster gives the live staff list the game holds, and several tests compare
 * it with the room's staffID pair in PlayerData. Some tests use Play.Restart to load staff values
 * that an earlier game would have saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StaffTests
{
    /// <summary>
    /// Roster looks the list up again on each call, so a call after Restart sees the list loaded by
    /// the new boot.
    /// </summary>
    static List<Staff> Roster()
    {
        return Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff;
    }

    [Fact]
    public void HiringIsRefusedWhenShortAndPaidOtherwise()
    {
        Play play = new Play().ToGame();
        // Money, gems and tickets start at 0, so each shop button is refused. These refusals use
        // popupErrorBoxText, not popupErrorText.
        Assert.Equal("Not enough money to hire a staff!", play.Run("click ShopMenuControlHandler.Buy1StaffMoneyButton", "show PopupCanvasManager.popupErrorBoxText"));
        Assert.Equal("Not enough gems to hire a staff!", play.Run("click ShopMenuControlHandler.Buy1StaffGemButton", "show PopupCanvasManager.popupErrorBoxText"));
        Assert.Equal("Not enough gems to hire staff!", play.Run("click ShopMenuControlHandler.Buy9StaffGemsButton", "show PopupCanvasManager.popupErrorBoxText"));
        Assert.Empty(Roster());

        // One hire with money, one with gems, and nine with gems.
        play.Run("click DebuggerManager.Add10MButton", "click DebuggerManager.Add100KGems",
            "click ShopMenuControlHandler.Buy1StaffMoneyButton", "click ShopMenuControlHandler.Confirm1StaffMoneyButton",
            "click ShopMenuControlHandler.Buy1StaffGemButton", "click ShopMenuControlHandler.Confirm1StaffGemButton",
            "click ShopMenuControlHandler.Buy9StaffGemsButton", "click ShopMenuControlHandler.Confirm9StaffGemsButton");
        PlayerData data = Object.FindObjectOfType<SaveLoadData>().playerData;
        // One money hire cost 10,000 of the 10,000,000 added.
        Assert.Equal(10000000 - 10000, data.money);
        // The single gem hire cost 100 and the nine cost 1,000.
        Assert.Equal(100000 - 100 - 1000, data.gem);
        // The 1 + 1 + 9 hires give 11 staff, each with a distinct ID, each at full stamina, and
        // all of them saved.
        Assert.Equal(11, Roster().Count);
        Assert.Equal(11, new HashSet<int>(Roster().ConvertAll(s => s.staffID)).Count);
        Assert.All(Roster(), s => Assert.Equal(s.staffMainStats.maxStamina, s.stamina));
        Assert.Equal(11, UnityEngine.JsonUtility.FromJson<StaffJsonWrapper>(play.Save("Staff.json")).staffData.staff.Count);
        // Each hire unlocks its entry in the staff collection.
        StaffCollectionData collection = UnityEngine.JsonUtility.FromJson<StaffCollectionJsonWrapper>(play.Save("StaffCollection.json")).staffCollectionData;
        Assert.True(collection.staffCollections.Find(c => c.staffName == Roster()[0].staffName).isUnlocked);
    }

    [Fact]
    public void TicketsHireTheChosenJobAndTheRevealIsDismissedByATap()
    {
        Play play = new Play().ToGame();
        // Tickets start at 0, so the surgeon ticket is refused.
        Assert.Equal("Not enough tickets to hire a staff!", play.Run("click ShopMenuControlHandler.Buy1SurgeonTicketButton", "show PopupCanvasManager.popupErrorBoxText"));
        play.Run("click DebuggerManager.Add1000StaffTickets", "click ShopMenuControlHandler.Buy1SurgeonTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton");
        Assert.Equal(JobTitle.Surgeons, Roster()[0].jobTitle);
        // 1,000 tickets added, minus 5 for the surgeon ticket, leaves 995.
        Assert.Equal(995, Object.FindObjectOfType<SaveLoadData>().playerData.staffTicket);
        // The top bar has one staff ticket counter, whichever script writes it.
        Assert.Equal("995\n995", play.Run("show CurrencyManager.ticketText", "show TopMenuControlHandler.staffTicketText").Replace("\r", ""));
        // A tap closes the reveal only once it has played.
        Assert.Equal("True", play.Run("tap HireStaffCanvas", "show HireStaffCanvas.activeSelf"));
        // After 1.1 s the reveal has played, and the tap closes it.
        Assert.Equal("False", play.Run("wait 1.1", "tap HireStaffCanvas", "show HireStaffCanvas.activeSelf"));
    }

    [Fact]
    public void AssigningToARoomSlotPlacesTheStaffAndAwardsTheMilestone()
    {
        Play play = new Play().ToGame();
        play.BuildRoom(0, "Reception");
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        Staff nurse = Roster()[0];
        // staffID holds the left and right slots, with 0 for an empty slot; the nurse took the
        // right one.
        Assert.Equal(new[] { 0, nurse.staffID }, Object.FindObjectOfType<SaveLoadData>().playerData.floors[0].room.staffID);
        Assert.Equal(0, nurse.floorNumber);
        Assert.Equal("Reception", nurse.roomName);
        Assert.Equal(HospitalType.MiniHospital, nurse.hospitalType);
        // The room's first child gets one staff object, and the floor light comes on.
        Assert.Equal("1\nTrue", play.Run("show FloorDataHandler.rooms[0].transform.children[0].transform.childCount", "show FloorDataHandler.rooms[0].RoomDataHandler.floorLight").Replace("\r", ""));
        // "New Hire" is the first staff milestone: achieved once, with its five staff tickets.
        Assert.Equal(1, Object.FindObjectOfType<MilestoneSaveLoadData>().milestoneData.staffLevel);
        // The hire took 5 tickets and the milestone gave 5 back, so 1,000 remains.
        Assert.Equal(1000 - 5 + 5, Object.FindObjectOfType<SaveLoadData>().playerData.staffTicket);
        // The library shows it achieved in the same session.
        Assert.Equal("New Hire\nmilestoneAchievedIconSprite", play.Run("show LibraryMenuControlHandler.milestonePanelSlots[2].name",
            "show LibraryMenuControlHandler.milestonePanelSlots[2].transform.children[0].gameObject.Image.sprite").Replace("\r", ""));
    }

    [Fact]
    public void AssignmentRefusals()
    {
        Play play = new Play().ToGame();
        play.BuildRoom(0, "Reception");
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        // A second nurse is hired but not assigned.
        play.Run("click ShopMenuControlHandler.Buy1NurseTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton", "wait 1.1", "tap HireStaffCanvas");
        // An earlier game left the second nurse worn out.
        play.Restart<StaffJsonWrapper>("Staff.json", saved => saved.staffData.staff[1].stamina = 0);
        // Slot 1 is the worn-out second nurse and is refused.
        Assert.Equal("Staff is tired. Assign staff to rest", play.Run("tap Floors/0", "click RoomStatusStaffControlHandler.RightStaffSlotButton",
            "tap staffSelectionSlotHolder/Slots/Slot 1", "show PopupCanvasManager.popupErrorText"));
        // Slot 0 is the nurse already in this slot and is refused too. The slot keeps the first
        // nurse.
        Assert.Equal("Remove staff on this slot", play.Run("tap staffSelectionSlotHolder/Slots/Slot 0", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal(Roster()[0].staffID, Object.FindObjectOfType<SaveLoadData>().playerData.floors[0].room.staffID[1]);
    }

    [Fact]
    public void SortingFiltersTheSelectionList()
    {
        Play play = new Play().ToGame();
        play.Run("click DebuggerManager.Add100Blueprints");
        play.BuildRoom(1, "Meeting Room");
        play.Run("click DebuggerManager.Add1000StaffTickets", "click ShopMenuControlHandler.Buy1NurseTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton",
            "click ShopMenuControlHandler.Buy1DoctorTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton", "wait 1.1", "tap HireStaffCanvas");
        // Both the nurse and the doctor are listed for the meeting room's left slot before any
        // sort.
        Assert.Equal("2", play.Run("tap Floors/1", "click RoomStatusStaffControlHandler.LeftStaffSlotButton", "show StaffSelectionControlHandler.staffDataList.Count"));
        // Sorting by doctors leaves one entry, the doctor.
        Assert.Equal("1\nDoctors", play.Run("click StaffSelectionControlHandler.DoctorButton", "click StaffSelectionControlHandler.ConfirmStaffSortButton",
            "show StaffSelectionControlHandler.staffDataList.Count", "show StaffSelectionControlHandler.staffDataList[0].jobTitle").Replace("\r", ""));

        // In a resting room's doctor slot, sorting by nurses lists no nurse. An earlier game left both tired.
        play.Run("click StaffSelectionControlHandler.CloseStaffSelectionCanvasButton", "click OverallMenuControlHandler.CloseRoomStatusButton");
        play.BuildRoom(0, "Doctors Lounge");
        // Both staff are loaded with stamina 3.
        play.Restart<StaffJsonWrapper>("Staff.json", saved => saved.staffData.staff.ForEach(s => s.stamina = 3));
        // The lounge's left slot is titled "Doctors", and the nurse sort lists nobody.
        Assert.Equal("Doctors\n0", play.Run("tap Floors/0", "click RoomStatusStaffControlHandler.LeftStaffSlotButton", "show StaffSelectionControlHandler.staffTypeTitle",
            "click StaffSelectionControlHandler.NurseButton", "click StaffSelectionControlHandler.ConfirmStaffSortButton", "show StaffSelectionControlHandler.staffDataList.Count").Replace("\r", ""));
    }

    [Fact]
    public void StaffPageBrowsesAndAssignsToAFloor()
    {
        Play play = new Play().ToGame();
        play.BuildRoom(0, "Reception");
        play.Run("click DebuggerManager.Add1000StaffTickets", "click ShopMenuControlHandler.Buy1DoctorTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton",
            "click ShopMenuControlHandler.Buy1NurseTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton", "wait 1.1", "tap HireStaffCanvas");
        // Roster keeps hire order: the doctor is [0] and the nurse is [1].
        Staff nurse = Roster()[1];
        play.Run("click OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "click StaffPanelHandler.NurseButton");
        // The nurse filter leaves her at slot 0 of the staff page.
        Assert.Equal(nurse.staffName, play.Run("tap staffSlotHolder/Slots/0", "show StaffStatusHandler.staffStatusNameText"));
        // Tapping her on the staff page sets the static StaffIDSelected that the floor selection
        // uses.
        Assert.Equal(nurse.staffID, FloorSelectionMenuHandler.StaffIDSelected);

        // floorSelectionHolder/GameObject is floor 0 here, and she goes into its left slot.
        play.Run("click OverallMenuControlHandler.OpenFloorSelectionCanvasButton", "tap floorSelectionHolder/GameObject", "click FloorSelectionMenuHandler.YesButton");
        Assert.Equal(nurse.staffID, Object.FindObjectOfType<SaveLoadData>().playerData.floors[0].room.staffID[0]);
        Assert.Equal(0, nurse.floorNumber);

        // The staff page chooses no slot: the one last chosen, on floor 1, holds the doctor, so she
        // takes the free one.
        play.Run("click OverallMenuControlHandler.CloseAllCanvasButton", "click DebuggerManager.Add100Blueprints");
        play.BuildRoom(1, "XRay Room");
        Staff doctor = Roster()[0];
        // The doctor takes floor 1's left slot. The nurse is then sent to floor 1 from the staff
        // page, the second entry under floorSelectionHolder.
        play.Run("tap Floors/1", "click RoomStatusStaffControlHandler.LeftStaffSlotButton", "tap staffSelectionSlotHolder/Slots/Slot 0", "click FloorSelectionMenuHandler.YesButton",
            "click OverallMenuControlHandler.CloseRoomStatusButton", "click OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "click StaffPanelHandler.NurseButton",
            "tap staffSlotHolder/Slots/0", "click OverallMenuControlHandler.OpenFloorSelectionCanvasButton", "tap FloorSelectionMenuHandler.floorSelectionHolder.transform.children[1]",
            "click FloorSelectionMenuHandler.YesButton");
        // Floor 1 holds the doctor and then the nurse, and floor 0 is emptied, so moving her frees
        // her old slot.
        Assert.Equal(new[] { doctor.staffID, nurse.staffID }, Object.FindObjectOfType<SaveLoadData>().playerData.floors[1].room.staffID);
        Assert.Equal(new[] { 0, 0 }, Object.FindObjectOfType<SaveLoadData>().playerData.floors[0].room.staffID);
        Assert.Equal(1, nurse.floorNumber);
    }

    [Fact]
    public void UnassigningFreesTheSlot()
    {
        Play play = new Play().ToGame();
        play.BuildRoom(0, "Reception");
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        // Showing the room first lets the remove button act on floor 0's right slot.
        play.Run("tap Floors/0", "click StaffDisplayControlHandler.RemoveRightStaffButton", "wait 0.1");
        Assert.Equal(new[] { 0, 0 }, Object.FindObjectOfType<SaveLoadData>().playerData.floors[0].room.staffID);
        // An unassigned staff member gets floorNumber 999 and HospitalType.None.
        Assert.Equal(999, Roster()[0].floorNumber);
        Assert.Equal(HospitalType.None, Roster()[0].hospitalType);
        // The staff object leaves the room, and the slot's name reads "Empty".
        Assert.Equal("0\nEmpty", play.Run("show FloorDataHandler.rooms[0].transform.children[0].transform.childCount", "show StaffDisplayControlHandler.rightStaffNameText").Replace("\r", ""));
    }

    [Fact]
    public void StaffWalkOnTheirFloorAndTheAmbientSoundFollows()
    {
        Play play = new Play().ToGame();
        play.BuildRoom(0, "Reception");
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        // With one nurse working, the two ambient volumes read 0.45 and 0.05.
        Assert.Equal("0.45\n0.05", play.Run("show SoundManager.airAmbientSound.volume", "show SoundManager.hospitalAmbientSound.volume").Replace("\r", ""));
        // The walker is the first staff object under the room's first child, where the assigned
        // nurse appears.
        Transform walker = Object.FindObjectOfType<FloorDataHandler>().rooms[0].transform.GetChild(0).GetChild(0);
        float before = walker.position.x;
        play.Run("wait 5");
        // Her x position differs after 5 s, so she moved along the floor.
        Assert.NotEqual(before, walker.position.x);
    }

    [Fact]
    public void StaffSlotsCostGemsUpToThePanelCount()
    {
        Play play = new Play().ToGame();
        // With no gems the slot purchase is refused.
        Assert.Equal("Not enough gems", play.Run("click StaffPanelHandler.ConfirmAddStaffSlotButton", "show PopupCanvasManager.popupErrorBoxText"));
        play.Run("click DebuggerManager.Add100KGems", "click StaffPanelHandler.ConfirmAddStaffSlotButton");
        // One purchase adds 5 slots, ending at 57, and costs 100 gems.
        Assert.Equal(57, Object.FindObjectOfType<SaveLoadData>().playerData.staffSlots);
        Assert.Equal("Staff slot increased by 5 slots", play.Run("show PopupCanvasManager.infoMessageText"));
        // Five more would pass the panel's 60 slots.
        Assert.Equal("You have reached maximum number of staff slots", play.Run("click StaffPanelHandler.ConfirmAddStaffSlotButton", "show PopupCanvasManager.popupErrorBoxText"));
        Assert.Equal(57, Object.FindObjectOfType<SaveLoadData>().playerData.staffSlots);
        Assert.Equal(100000 - 100, Object.FindObjectOfType<SaveLoadData>().playerData.gem);
    }

    [Fact]
    public void ATrainedPassiveRaisesTheNotificationAndCanBeEquipped()
    {
        Play play = new Play().ToGame();
        play.Run("click DebuggerManager.Add100Blueprints");
        play.BuildRoom(1, "Teaching Room");
        play.HireAndAssign("Buy1DoctorTicketButton", 1, "Left");
        // An earlier game left the doctor one case short of a new passive.
        play.Restart<StaffJsonWrapper>("Staff.json", saved => saved.staffData.staff[0].caseAmount = 1);
        // The doctor is taken after Restart, so the object checked is the one loaded from the
        // edited save.
        Staff doctor = Roster()[0];
        // After 10.1 s of work the doctor has exactly one passive, and the staff notification
        // shows.
        play.Run("wait 10.1");
        Assert.Single(doctor.staffPassives);
        Assert.Equal("True", play.Run("show OverallMenuControlHandler.staffNotificationIcon"));

        // The doctor is the only staff member, so slot 0 is her; the argument 0 equips her first
        // passive.
        play.Run("click OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "tap staffSlotHolder/Slots/0", "click StaffInformationHandler.EquipPassiveButton 0");
        Assert.True(doctor.staffPassives[0].isEquipped);
        // Equipping raises her current knowledge, fame and max stamina, summed, above her main
        // stats.
        Assert.True(doctor.staffStats.knowledge + doctor.staffStats.fame + doctor.staffStats.maxStamina > doctor.staffMainStats.knowledge + doctor.staffMainStats.fame + doctor.staffMainStats.maxStamina);
        Assert.Equal("False", play.Run("show OverallMenuControlHandler.staffNotificationIcon"));
    }
}

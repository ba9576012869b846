/*
 * Tests of floors and rooms. Each test starts a fresh Play, with its own temporary data folder and
 * seed 7, and drives it with text commands; "show" prints one value per line. Checks come from
 * three places: what Run printed, live scene objects found with Object.FindObjectOfType, and the
 * JSON save read back through Play.Save. Results with several lines are compared after removing
 * carriage returns, so the lines joined with "\n" match whatever line ending the output uses.
 * Several tests build a room with Play.BuildRoom before testing what depends on it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoomTests
{
    [Fact]
    public void GameSceneStartBuildsTheFloorsAndMenusFromTheSave()
    {
        // ToGame gets past the offline connection error and the name prompt, so the floors from
        // the default save exist before the first check.
        Play play = new Play().ToGame();
        FloorDataHandler floors = Object.FindObjectOfType<FloorDataHandler>();
        // Floor objects are named by their index: three of them, matching the three floor entries
        // the default PlayerData.json holds.
        Assert.Equal(new[] { "0", "1", "2" }, floors.rooms.ConvertAll(f => f.name));
        // Four "show" commands print four lines, read in order: 16 blueprint slots, 3 maintenance
        // room slots, a staff button that is not interactable, and an active game fader.
        Assert.Equal("16\n3\nFalse\nTrue", play.Run("show BuildRoomMenuControlHandler.blueprintPanelSlots.Count", "show StaffMaintenanceRoomHandler.roomSlots.Count",
            "show OverallMenuControlHandler.staffButtonBorder.interactable", "show OverallMenuControlHandler.gameFader").Replace("\r", ""));
        // With three floors the camera's upper limit is 5; the third argument compares to three
        // decimal places. A new floor raises it by one _newFloorYOffset, as the floor-building
        // test checks.
        Assert.Equal(5f, BitBenderGames.MobileTouchCamera.camPosMax, 3);
        // Each music track plays twice, a clip's length each time, before the next one.
        string track = play.Run("show SoundManager.BGMPlayer.clip.name");
        // Ten checks 11.5 s apart keep the same track through 115 s. The next check, 10 s later at
        // 125 s, sees a different one.
        for (int i = 0; i < 10; i++) Assert.Equal(track, play.Run("wait 11.5", "show SoundManager.BGMPlayer.clip.name"));
        Assert.NotEqual(track, play.Run("wait 10", "show SoundManager.BGMPlayer.clip.name"));
    }

    [Fact]
    public void TapOnAFloorSelectsItAndOpensItsMenu()
    {
        Play play = new Play().ToGame();
        play.Run("tap Floors/1");
        // The tap writes the selection into statics, so it is read without finding an instance.
        Assert.Equal(1, FloorDataHandler.currentFloorSelected);
        Assert.Equal(HospitalType.MiniHospital, FloorDataHandler.currentHospitalTypeSelected);
        // Showing a game object prints its active state, so "True" means the build menu opened.
        Assert.Equal("True", play.Run("show BuildRoomMenuControlHandler.gameObject"));
        // The build menu hides the top bar's quest icons and mail button, and closing shows them.
        Assert.Equal("False\nFalse", play.Run("click BuildRoomMenuControlHandler.CloseBuildRoomMenuCanvas", "tap Floors/1",
            "show OverallMenuControlHandler.questNotifications", "show MailControlHandler.mailButton").Replace("\r", ""));
        // Tapping floor 1 again above reopened the build menu, so this close shows that closing
        // puts the icons back each time, not only the first time.
        Assert.Equal("True\nTrue", play.Run("click BuildRoomMenuControlHandler.CloseBuildRoomMenuCanvas",
            "show OverallMenuControlHandler.questNotifications", "show MailControlHandler.mailButton").Replace("\r", ""));
        play.Run("tap Floors/2");
        // Floor 2 is the Construction entry, so a tap offers a new floor at the saved floorPrice
        // of 10,000 instead of opening a room menu.
        Assert.Equal("Build a new floor for $10,000?", play.Run("show FloorDataHandler.buildFloorPriceText"));
        play.Run("click FloorDataHandler.CloseBuildFloorPopupCanvas");
        // Once floor 0 holds a room, a tap opens the room status canvas with the room's name
        // instead of the build menu.
        play.BuildRoom(0, "Reception");
        Assert.Equal("True\nReception", play.Run("tap Floors/0", "show RoomStatusControlHandler.roomStatusCanvas", "show FloorBuilderHandler.roomText").Replace("\r", ""));
    }

    [Fact]
    public void ANewFloorIsPaidForAndAddedOnTop()
    {
        Play play = new Play().ToGame();
        // Money starts at 0, so the purchase is refused with the price in the message and the
        // floor count stays at 3.
        Assert.Equal("$10,000 needed", play.Run("tap Floors/2", "click FloorDataHandler.ConfirmBuildFloorButton", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal(3, Object.FindObjectOfType<FloorDataHandler>().rooms.Count);

        // The debug button adds 10,000,000, which covers the 10,000 price.
        play.Run("click DebuggerManager.Add10MButton", "tap Floors/2", "click FloorDataHandler.ConfirmBuildFloorButton", "wait 0.1");
        PlayerData data = Object.FindObjectOfType<SaveLoadData>().playerData;
        // The old Construction entry becomes an empty floor, and a new Construction entry is added
        // at the end, giving four entries.
        Assert.Equal(new[] { "EmptyFloor", "EmptyFloor", "EmptyFloor", "Construction" }, data.floors.ConvertAll(f => f.room.roomName));
        // 10,000,000 added minus the 10,000 floor price leaves 9,990,000.
        Assert.Equal(10000000 - 10000, data.money);
        Assert.Equal("3", Object.FindObjectOfType<FloorDataHandler>().rooms[3].name);
        // The save file is rewritten at once and indented, hence the space after the colon in the
        // matched text.
        Assert.Contains("\"roomName\": \"Construction\"", play.Save("PlayerData.json"));
        // The maintenance room gets a fourth slot, index 3, for the new floor.
        Assert.Equal("True", play.Run("show StaffMaintenanceRoomHandler.roomSlots[3].activeSelf"));
        Assert.Equal(5f + ConstVariable._newFloorYOffset, BitBenderGames.MobileTouchCamera.camPosMax, 3);
        // The construction markers sat above floor 2 and moved up one floor.
        Assert.Equal(-3.4f + 3 * ConstVariable._newFloorYOffset, Object.FindObjectOfType<ConstructorHandler>().GetComponent<Transform>().GetChild(0).position.y, 3);
    }

    [Fact]
    public void ARoomIsBuiltFromBlueprintsAndRefusedWithoutThem()
    {
        Play play = new Play().ToGame();
        // No FinishBuilding here, so the saved room and its stars can be checked before the
        // animation ends.
        play.Run("tap Floors/0", "tap blueprintSlotHolder/Reception", "click BuildRoomMenuControlHandler.BuildRoomButton");
        Room room = Object.FindObjectOfType<SaveLoadData>().playerData.floors[0].room;
        Assert.Equal("Reception", room.roomName);
        Assert.True(room.isOccupied);
        Assert.Equal(10, room.roomStats.minIncome);
        // The default save gives 3 Reception blueprints, and one build leaves 0.
        Assert.Equal(0, Object.FindObjectOfType<SaveLoadData>().playerData.roomBlueprint[0].blueprintAmount);
        // The stars show when the building animation finishes.
        Assert.Equal("False", play.Run("show FloorDataHandler.rooms[0].transform.children[4].transform.children[1].gameObject.activeSelf"));
        play.Run("click RoomBuildingAnimObserver.FinishBuilding Finish building room", "wait 0.1");
        Assert.Equal("True", play.Run("show FloorDataHandler.rooms[0].transform.children[4].transform.children[1].gameObject.activeSelf"));

        // No blueprints were added for the X-ray room, so the build is refused by name and floor 1
        // stays empty.
        Assert.Equal("Not enough XRay Room blueprint.", play.Run("tap Floors/1", "tap blueprintSlotHolder/XRay Room", "click BuildRoomMenuControlHandler.BuildRoomButton", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal("EmptyFloor", Object.FindObjectOfType<SaveLoadData>().playerData.floors[1].room.roomName);
    }

    [Fact]
    public void DestroyingARoomEmptiesTheFloor()
    {
        Play play = new Play().ToGame();
        // A nurse is assigned first, so the destroy runs on a staffed room.
        play.BuildRoom(0, "Reception");
        play.HireAndAssign("Buy1NurseTicketButton", 0, "Right");
        play.Run("tap Floors/0", "click FloorBuilderHandler.DestroyRoomOnFloor");
        Room room = Object.FindObjectOfType<SaveLoadData>().playerData.floors[0].room;
        Assert.Equal("EmptyFloor", room.roomName);
        Assert.False(room.isOccupied);
        // The floor light is off once the room is gone.
        Assert.Equal("False", play.Run("show FloorDataHandler.rooms[0].RoomDataHandler.floorLight"));
    }

    [Fact]
    public void UpgradingARoomCostsMoneyAndBlueprintsAndDeliversFurniture()
    {
        Play play = new Play().ToGame();
        // X-ray blueprints come only from this debug button. Two presses in this test give 200,
        // and the build takes 4 of them.
        play.Run("click DebuggerManager.Add100Blueprints");
        play.BuildRoom(1, "XRay Room");
        // The blueprints suffice, but money is still 0, so only the money is named as missing.
        Assert.Equal("$5,000 needed", play.Run("tap Floors/1", "click RoomStatusControlHandler.UpgradeRoomButton", "show PopupCanvasManager.popupErrorText"));
        play.Run("click DebuggerManager.Add10MButton", "click DebuggerManager.Add100Blueprints");
        // The prompt names both costs: $5,000 and one blueprint.
        Assert.Equal("Upgrade room for $5,000 and 1 XRay Room blueprint?", play.Run("click RoomStatusControlHandler.UpgradeRoomButton", "show RoomStatusControlHandler.upgradeRoomInstructionText"));
        play.Run("click RoomStatusControlHandler.ConfirmUpgradeRoomButton");

        PlayerData data = Object.FindObjectOfType<SaveLoadData>().playerData;
        Assert.Equal(2, data.floors[1].room.rank);
        Assert.Equal(40, data.floors[1].room.roomStats.minIncome);
        Assert.True(data.floors[1].room.furnitures[0].isBuild);
        Assert.Equal(10000000 - 5000, data.money);
        // 200 blueprints, minus 4 for the build and 1 for the upgrade, leaves 195.
        Assert.Equal(200 - 4 - 1, data.roomBlueprint.Find(b => b.blueprintName == "XRay Room").blueprintAmount);
        // The deducted amount is shown with a minus sign.
        Assert.Equal("-$5,000", play.Run("show PopupCanvasManager.deductMoneyText"));

        // The delivery man carries the box to the furniture, which then appears.
        Assert.Equal("1", play.Run("show TBDDeliveries.transform.childCount"));
        // At first one delivery object sits under TBDDeliveries. After 8 s it is gone and the
        // room's first furniture piece has received the SpawnFurniture trigger.
        play.Run("wait 8");
        Assert.Equal("0\nSpawnFurniture", play.Run("show TBDDeliveries.transform.childCount", "show FloorDataHandler.rooms[1].transform.children[1].transform.children[0].gameObject.Animator.lastTrigger").Replace("\r", ""));
    }

    [Fact]
    public void UpgradeRefusalsNameWhatIsShort()
    {
        Play play = new Play().ToGame();
        play.BuildRoom(0, "Reception");
        // Money 0 and no Reception blueprints left after the build: the message names both
        // shortfalls, joined with "and".
        Assert.Equal("$5,000 and 1 Reception blueprint needed", play.Run("tap Floors/0", "click RoomStatusControlHandler.UpgradeRoomButton", "show PopupCanvasManager.popupErrorText"));
        // With money added, only the blueprint is named. The refused upgrades leave the rank at 1.
        Assert.Equal("1 Reception blueprint needed", play.Run("click DebuggerManager.Add10MButton", "click RoomStatusControlHandler.UpgradeRoomButton", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal(1, Object.FindObjectOfType<SaveLoadData>().playerData.floors[0].room.rank);
    }

    [Fact]
    public void RoomInfoShowsIncomeAndFame()
    {
        Play play = new Play().ToGame();
        play.BuildRoom(0, "Reception");
        // The info canvas prints income and fame as two lines.
        Assert.Equal("15\n5", play.Run("tap Floors/0", "click RoomStatusControlHandler.OpenRoomInfoCanvasButton",
            "show RoomStatusControlHandler.roomIncomeText_roomInfo", "show RoomStatusControlHandler.roomFameText_roomInfo").Replace("\r", ""));
        // Floor 0's short info does not scroll; the next room's longer one does again.
        play.Run("click DebuggerManager.Add100Blueprints");
        play.BuildRoom(1, "XRay Room");
        // The room info is closed before floor 1's is opened, so the scroll flag is set afresh for
        // each room.
        Assert.Equal("False\nTrue", play.Run("tap Floors/0", "click RoomStatusControlHandler.OpenRoomInfoCanvasButton", "show RoomStatusControlHandler.roomInfoScrollRect.vertical",
            "click RoomStatusControlHandler.CloseRoomInfoCanvasButton", "tap Floors/1", "click RoomStatusControlHandler.OpenRoomInfoCanvasButton",
            "show RoomStatusControlHandler.roomInfoScrollRect.vertical").Replace("\r", ""));
    }

    [Fact]
    public void StaminaRefillCostsTenGems()
    {
        Play play = new Play().ToGame();
        play.Run("click DebuggerManager.Add100Blueprints", "click DebuggerManager.Add1000StaffTickets");
        // The Janitors Room goes on floor 1; floor 0 stays empty.
        play.BuildRoom(1, "Janitors Room");
        // A misc ticket hires a guard, a chef, an assistant or a janitor: hire until a janitor comes.
        List<Staff> roster = Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff;
        // GAME_SEED is fixed at 7, so the same draws, and the same number of hires, come up on
        // every run. Each pass hires one misc staff member and dismisses the reveal.
        while (!roster.Exists(s => s.jobTitle == JobTitle.Janitors))
        {
            play.Run("click ShopMenuControlHandler.Buy1MiscTicketButton", "click ShopMenuControlHandler.Confirm1StaffTicketButton", "wait 1.1", "tap HireStaffCanvas");
        }
        // The janitor is Slot 0, the first staff member listed for the slot, and takes the room's
        // left slot.
        play.Run("tap Floors/1", "click RoomStatusStaffControlHandler.LeftStaffSlotButton", "tap staffSelectionSlotHolder/Slots/Slot 0", "click FloorSelectionMenuHandler.YesButton");
        // With no gems and full stamina the gem message wins, so gems are checked before stamina.
        Assert.Equal("Not enough gems", play.Run("click RoomStatusControlHandler.LeftStaffStaminaButton", "show PopupCanvasManager.popupErrorText"));
        Assert.Equal("Staff Stamina is full", play.Run("click DebuggerManager.Add100KGems", "click RoomStatusControlHandler.LeftStaffStaminaButton", "show PopupCanvasManager.popupErrorText"));

        // An earlier game left the janitor tired.
        int janitorID = Object.FindObjectOfType<SaveLoadData>().playerData.floors[1].room.staffID[0];
        // Restart rewrites Staff.json with stamina 3 and boots again, so the tired janitor is what
        // the game loads.
        play.Restart<StaffJsonWrapper>("Staff.json", saved => saved.staffData.staff.Find(s => s.staffID == janitorID).stamina = 3);
        // Confirming the refill closes the refill canvas.
        Assert.Equal("False", play.Run("tap Floors/1", "click RoomStatusControlHandler.LeftStaffStaminaButton", "click RoomStatusControlHandler.ConfirmRefillStamina",
            "show RoomStatusControlHandler.refillStaffStaminaCanvas"));
        // The janitor is looked up again after Restart, because the boot loaded new staff objects.
        Staff janitor = Object.FindObjectOfType<StaffSaveLoadData>().staffData.staff.Find(s => s.staffID == janitorID);
        Assert.Equal(janitor.staffStats.maxStamina, janitor.stamina);
        // 100,000 gems added, minus the 10 the refill cost.
        Assert.Equal(100000 - 10, Object.FindObjectOfType<SaveLoadData>().playerData.gem);
        // The refill is saved at once.
        Assert.Contains("\"stamina\": " + janitor.stamina, play.Save("Staff.json"));
    }
}

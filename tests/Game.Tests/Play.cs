using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game through the start's own code in a fresh data folder with a fixed seed, and runs
/// the start's commands, returning what they print.
/// </summary>
public sealed class Play
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();

    /// <summary>What the way to the game scene printed.</summary>
    public string Printed;

    public Play()
    {
        Environment.SetEnvironmentVariable("GAME_SEED", "7");
        Boot();
    }

    /// <summary>Starts the game again on the same data folder.</summary>
    public void Boot()
    {
        // A new process starts without a store connection; the game keeps it in statics.
        typeof(IAPManager).GetField("m_StoreController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        EngineHost.Out = output;
        GameStart.Boot(Folder);
    }

    /// <summary>Runs each command and returns the lines they printed.</summary>
    public string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands) GameStart.Run(command);
        return output.ToString().Trim();
    }

    /// <summary>The connection check (offline here), the title scene and a name: the game scene is loaded.</summary>
    public Play ToGame(string name = "Tester")
    {
        Printed = Run("wait 1", "click VersionControlHandler.CloseErroBox", "set InitialSetupHandler.nameText " + name,
            "click InitialSetupHandler.ConfimrNameButton", "wait 0.1");
        return this;
    }

    /// <summary>Picks the room on the floor's build menu and builds it; the building animation finishes.</summary>
    public string BuildRoom(int floor, string room)
    {
        return Run("tap Floors/" + floor, "tap blueprintSlotHolder/" + room, "click BuildRoomMenuControlHandler.BuildRoomButton",
            "click RoomBuildingAnimObserver.FinishBuilding Finish building room");
    }

    /// <summary>Hires one staff member of the job with staff tickets and puts them in the floor's left or right slot.</summary>
    public string HireAndAssign(string jobButton, int floor, string slot)
    {
        return Run("click DebuggerManager.Add1000StaffTickets", "click ShopMenuControlHandler." + jobButton, "click ShopMenuControlHandler.Confirm1StaffTicketButton",
            "wait 1.1", "tap HireStaffCanvas", "tap Floors/" + floor, "click RoomStatusStaffControlHandler." + slot + "StaffSlotButton",
            "tap staffSelectionSlotHolder/Slots/Slot 0", "click FloorSelectionMenuHandler.YesButton", "click OverallMenuControlHandler.CloseRoomStatusButton");
    }

    /// <summary>
    /// Quits, leaves the save file as an earlier game would have left it, and starts again up to the
    /// game scene.
    /// </summary>
    public Play Restart<T>(string file, Action<T> change)
    {
        T saved = JsonUtility.FromJson<T>(Save(file));
        change(saved);
        File.WriteAllText(Path.Combine(Folder, file), JsonUtility.ToJson(saved, true));
        Boot();
        return ToGame();
    }

    public string Save(string file)
    {
        return File.ReadAllText(Path.Combine(Folder, file));
    }
}

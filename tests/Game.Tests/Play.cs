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

    public string Save(string file)
    {
        return File.ReadAllText(Path.Combine(Folder, file));
    }
}

/*
 * Drives the game's start scene through a Play session under xUnit: the version check's dotted
 * text, the failing request that raises an error box, the device frame settings with the mobile
 * flag and version text, and naming the player. Naming moves the game on to scene 2 and writes the
 * name into the saved player file.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void ConnectionCheckOfflineShowsTheErrorAndGoesOnToTheTitle()
    {
        Play play = new Play();
        Assert.Equal("Checking version.", play.Run("show VersionControlHandler.versionCheckerText"));
        // The text gains one dot every half second: one dot at the start, two after 0.5 s and
        // three after 1 s.
        Assert.Equal("Checking version..", play.Run("wait 0.5", "show VersionControlHandler.versionCheckerText"));
        Assert.Equal("False", play.Run("show VersionControlHandler.errorPopupBox"));
        Assert.Equal("Checking version...", play.Run("wait 0.5", "show VersionControlHandler.versionCheckerText"));
        // The request fails in real time while the frames go on.
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (play.Run("wait 0.1", "show VersionControlHandler.errorPopupBox") != "True" && clock.Elapsed.TotalSeconds < 20) System.Threading.Thread.Sleep(50);
        Assert.Equal("True", play.Run("show VersionControlHandler.errorPopupBox"));
        // While the error box is shown, scene 0 stays loaded, and only closing the box moves the
        // game on to scene 1.
        Assert.Equal(0, EngineHost.CurrentScene);
        play.Run("click VersionControlHandler.CloseErroBox");
        Assert.Equal(1, EngineHost.CurrentScene);
    }

    [Fact]
    public void DeviceSettingsMobileFlagAndVersionText()
    {
        Play play = new Play();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        // The mobile flag and the version text are read only after the error box has been closed.
        play.Run("wait 1", "click VersionControlHandler.CloseErroBox", "wait 0.1");
        Assert.True(SystemDistributionController.isMobile);
        Assert.Equal("v1.0", play.Run("show SystemDistributionController.versionControlText"));
    }

    [Fact]
    public void NamingThePlayerSavesItAndLoadsTheGame()
    {
        Play play = new Play().ToGame("Dr. Ada");
        Assert.Equal(2, EngineHost.CurrentScene);
        Assert.Contains("\"playerName\": \"Dr. Ada\"", play.Save("PlayerData.json"));
    }
}

using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void ConnectionCheckOfflineShowsTheErrorAndGoesOnToTheTitle()
    {
        Play play = new Play();
        Assert.Equal("Checking version.", play.Run("show VersionControlHandler.versionCheckerText"));
        Assert.Equal("Checking version..", play.Run("wait 0.5", "show VersionControlHandler.versionCheckerText"));
        Assert.Equal("False", play.Run("show VersionControlHandler.errorPopupBox"));
        Assert.Equal("Checking version...\nTrue", play.Run("wait 0.5", "show VersionControlHandler.versionCheckerText", "show VersionControlHandler.errorPopupBox").Replace("\r", ""));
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
        play.Run("wait 1", "click VersionControlHandler.CloseErroBox", "wait 0.1");
        Assert.True(SystemDistributionController.isMobile);
        Assert.Equal("v1.0", play.Run("show SystemDistributionController.versionControlText"));
        // GameSettings outlives the scene it was loaded with.
        Assert.Contains(EngineHost.LiveObjects(), go => go.name == "GameSettings");
    }

    [Fact]
    public void NamingThePlayerSavesItAndLoadsTheGame()
    {
        Play play = new Play().ToGame("Dr. Ada");
        Assert.Equal(2, EngineHost.CurrentScene);
        Assert.Contains("\"playerName\": \"Dr. Ada\"", play.Save("PlayerData.json"));

        Play empty = new Play().ToGame("");
        Assert.Equal(2, EngineHost.CurrentScene);
        Assert.Contains("\"playerName\": \"\"", empty.Save("PlayerData.json"));
    }

    [Fact]
    public void FirstStartWritesThePlayerSaveAndTheNextLoadsIt()
    {
        Play play = new Play().ToGame();
        PlayerData data = JsonUtility.FromJson<PlayerJsonWrapper>(play.Save("PlayerData.json")).playerData;
        Assert.Equal(new[] { "EmptyFloor", "EmptyFloor", "Construction" }, data.floors.ConvertAll(f => f.room.roomName));
        Assert.Equal(10000, data.floorPrice);
        Assert.Equal("Reception", data.roomBlueprint[0].blueprintName);
        Assert.Equal(3, data.roomBlueprint[0].blueprintAmount);
        // Every room asset once, grouped by type and then rarity, the wards included.
        Assert.Equal(18, data.roomBlueprint.Count);
        Assert.Contains(data.roomBlueprint, b => b.blueprintName == "Mammogram Room" && b.costToBuild == 5);
        Assert.Equal(RoomType.WardRoom, data.roomBlueprint[17].roomType);
        Assert.Contains(data.roomBlueprint, b => b.blueprintName == "Male Ward");

        System.IO.File.WriteAllText(System.IO.Path.Combine(play.Folder, "PlayerData.json"), play.Save("PlayerData.json").Replace("\"money\": 0", "\"money\": 4321"));
        play.Boot();
        play.ToGame();
        Assert.Equal("4321", play.Run("show SaveLoadData.playerData.money"));
    }
}

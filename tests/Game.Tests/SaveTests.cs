/*
 * Checks the JSON save files in Play's data folder. On the first start each file is written with
 * its defaults. On a second boot in the same folder the values are read back, and an unreadable
 * file leaves that save's defaults in memory. Files are parsed with UnityEngine.JsonUtility into
 * their wrapper types or matched as indented text. A last test checks the asset caches loaded at
 * start.
 */
using System.IO;
using Xunit;

public class SaveTests
{
    [Fact]
    public void FirstStartWritesEverySaveWithItsDefaults()
    {
        Play play = new Play().ToGame();
        PlayerData data = UnityEngine.JsonUtility.FromJson<PlayerJsonWrapper>(play.Save("PlayerData.json")).playerData;
        // Two empty floors and a Construction entry at the end; a new floor costs 10,000.
        Assert.Equal(new[] { "EmptyFloor", "EmptyFloor", "Construction" }, data.floors.ConvertAll(f => f.room.roomName));
        Assert.Equal(10000, data.floorPrice);
        Assert.Equal("Reception", data.roomBlueprint[0].blueprintName);
        Assert.Equal(3, data.roomBlueprint[0].blueprintAmount);
        // Every room asset once, grouped by type and then rarity, the wards included.
        Assert.Equal(18, data.roomBlueprint.Count);
        Assert.Contains(data.roomBlueprint, b => b.blueprintName == "Mammogram Room" && b.costToBuild == 5);
        Assert.Equal(RoomType.WardRoom, data.roomBlueprint[17].roomType);

        Assert.Contains("\"staff\": []", play.Save("Staff.json"));
        Assert.Contains("\"patients\": []", play.Save("Patient.json"));
        // Quest.json is only checked to exist.
        Assert.True(File.Exists(Path.Combine(play.Folder, "Quest.json")));

        WardData wards = UnityEngine.JsonUtility.FromJson<WardJsonWrapper>(play.Save("Ward.json")).wardData;
        Assert.Equal(10000, wards.floorPrice);
        // The wards keep their own floor list and price, separate from PlayerData.
        Assert.Equal(new[] { "EmptyFloor", "Construction" }, wards.wards.ConvertAll(w => w.roomName));

        EventData events = UnityEngine.JsonUtility.FromJson<EventJsonWrapper>(play.Save("Event.json")).eventData;
        Assert.Equal(8, events.eventItems.Count);
        Assert.Equal("VIP card", events.eventItems[7].itemName);

        Assert.Contains("\"admittedPatientSlots\": 10", play.Save("AdmittedPatient.json"));
    }

    [Fact]
    public void SecondStartLoadsTheSavesAndABrokenOneKeepsTheDefaults()
    {
        Play play = new Play().ToGame();
        // Edit first asserts each default text is present, so these lines also check the defaults:
        // money 0, ward price 10000, event currency 0, 10 admitted patient slots, and empty staff
        // and patient lists.
        Edit(play, "PlayerData.json", "\"money\": 0", "\"money\": 4321");
        Edit(play, "Ward.json", "\"floorPrice\": 10000", "\"floorPrice\": 20000");
        Edit(play, "Event.json", "\"eventCurrency\": 0", "\"eventCurrency\": 42");
        Edit(play, "AdmittedPatient.json", "\"admittedPatientSlots\": 10", "\"admittedPatientSlots\": 12");
        Edit(play, "Staff.json", "\"staff\": []", "\"staff\": [{\"staffID\": 77, \"staffName\": \"Amir\"}]");
        Edit(play, "Patient.json", "\"patients\": []", "\"patients\": [{\"patientID\": 5, \"patientName\": \"Boy\"}]");
        // The quest save is replaced with text that cannot be parsed.
        File.WriteAllText(Path.Combine(play.Folder, "Quest.json"), "{ not json");
        // Boot runs the start again on the same folder, reading the edited files.
        play.Boot();
        play.ToGame();
        // The parse error of the quest save appears in what the way to the game scene printed.
        Assert.Contains("Invalid character", play.Printed);
        string printed = play.Run("show SaveLoadData.playerData.money", "show WardSaveLoadData.wardData.floorPrice", "show EventSaveLoadData.eventData.eventCurrency",
            "show AdmittedPatientSaveLoadData.admittedPatientData.admittedPatientSlots", "show StaffSaveLoadData.staffData.staff[0].staffName",
            "show PatientSaveLoadData.patientData.patients[0].patientID", "show QuestSaveLoadData.questData");
        // The six edited values come back; the quest data prints as {}.
        Assert.Equal("4321\n20000\n42\n12\nAmir\n5\n{}", printed.Replace("\r", ""));
        // The broken quest save is only logged, and the file is left as it was.
        Assert.Equal("{ not json", play.Save("Quest.json"));
    }

    [Fact]
    public void AssetCachesHoldEachFolder()
    {
        new Play().ToGame();
        SOCacheLoader caches = UnityEngine.Object.FindObjectOfType<SOCacheLoader>();
        // The staff root holds its four subfolders.
        Assert.Equal(caches.doctorSOCache.Length + caches.surgeonSOCache.Length + caches.nurseSOCache.Length + caches.miscSoCache.Length, caches.allSoCache.Length);
        Assert.All(caches.doctorSOCache, s => Assert.Equal(SoCacheloader.Doctor, s.jobType));
        Assert.Contains(caches.miscSoCache, s => s.jobTitle == JobTitle.Securities);
        Assert.Contains(caches.roomSoCache, r => r.name == "Male Ward" && r.roomType == RoomType.WardRoom);
        Assert.NotEmpty(caches.patientSOCache);
        Assert.NotEmpty(caches.inPatientSOCache);
        Assert.NotEmpty(caches.questSoCache);
        Assert.NotEmpty(caches.letterSoCache);
        Assert.NotEmpty(caches.skinsSoCache);
        Assert.NotEmpty(caches.patientLiftSprites);
    }

    /// <summary>
    /// Assert.Contains fails the test when the expected text is missing. Without it, Replace would
    /// change nothing and the test would go on with the file as it was.
    /// </summary>
    static void Edit(Play play, string file, string from, string to)
    {
        string text = play.Save(file);
        Assert.Contains(from, text);
        File.WriteAllText(Path.Combine(play.Folder, file), text.Replace(from, to));
    }
}

using System.IO;
using Xunit;

public class SaveTests
{
    [Fact]
    public void FirstStartWritesEverySaveWithItsDefaults()
    {
        Play play = new Play().ToGame();
        Assert.Contains("\"staff\": []", play.Save("Staff.json"));
        Assert.Contains("\"patients\": []", play.Save("Patient.json"));
        Assert.True(File.Exists(Path.Combine(play.Folder, "Quest.json")));

        WardData wards = UnityEngine.JsonUtility.FromJson<WardJsonWrapper>(play.Save("Ward.json")).wardData;
        Assert.Equal(10000, wards.floorPrice);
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
        Edit(play, "Ward.json", "\"floorPrice\": 10000", "\"floorPrice\": 20000");
        Edit(play, "Event.json", "\"eventCurrency\": 0", "\"eventCurrency\": 42");
        Edit(play, "AdmittedPatient.json", "\"admittedPatientSlots\": 10", "\"admittedPatientSlots\": 12");
        Edit(play, "Staff.json", "\"staff\": []", "\"staff\": [{\"staffID\": 77, \"staffName\": \"Amir\"}]");
        Edit(play, "Patient.json", "\"patients\": []", "\"patients\": [{\"patientID\": 5, \"patientName\": \"Boy\"}]");
        File.WriteAllText(Path.Combine(play.Folder, "Quest.json"), "{ not json");
        play.Boot();
        play.ToGame();
        Assert.Contains("Invalid character", play.Printed);
        string printed = play.Run("show WardSaveLoadData.wardData.floorPrice", "show EventSaveLoadData.eventData.eventCurrency",
            "show AdmittedPatientSaveLoadData.admittedPatientData.admittedPatientSlots", "show StaffSaveLoadData.staffData.staff[0].staffName",
            "show PatientSaveLoadData.patientData.patients[0].patientID", "show QuestSaveLoadData.questData");
        Assert.Equal("20000\n42\n12\nAmir\n5\n{}", printed.Replace("\r", ""));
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
        Assert.Contains(caches.staffMilestoneSoCache, m => m.milestoneName == "New Hire" && m.reward.staffTicket == 5);
        Assert.NotEmpty(caches.patientSOCache);
        Assert.NotEmpty(caches.inPatientSOCache);
        Assert.NotEmpty(caches.questSoCache);
        Assert.NotEmpty(caches.letterSoCache);
        Assert.NotEmpty(caches.skinsSoCache);
        Assert.NotEmpty(caches.patientLiftSprites);
        // No patient milestone exists: the cache is empty, not null.
        Assert.Empty(caches.patientMilestoneSoCache);
    }

    static void Edit(Play play, string file, string from, string to)
    {
        string text = play.Save(file);
        Assert.Contains(from, text);
        File.WriteAllText(Path.Combine(play.Folder, file), text.Replace(from, to));
    }
}

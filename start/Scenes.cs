using UnityEngine;

/// <summary>
/// The three scenes, as the objects and components they hold (build index 0: connection check,
/// 1: title and name, 2: the game). Serialized references are filled by the engine stand-in when
/// the scene loads; the settings and prefabs the code counts on are declared here.
/// </summary>
public static class Scenes
{
    public static void Build(int index)
    {
        switch (index)
        {
            case 0:
                Add<GameSettings>();
                Add<VersionControlHandler>();
                break;
            case 1:
                // First, so isMobile is set before the save loader's OnEnable picks the save path.
                Set(Add<SystemDistributionController>(), "versionControl", "v1.0");
                Add<SaveLoadData>();
                Add<InitialSetupHandler>();
                Add<LoadFilterAnimation>();
                Add<TouchScreenClickController>();
                break;
            case 2:
                Add<SOCacheLoader>();
                Add<SaveLoadData>();
                Add<StaffSaveLoadData>();
                Add<PatientSaveLoadData>();
                Add<EventSaveLoadData>();
                Add<AdmittedPatientSaveLoadData>();
                Add<WardSaveLoadData>();
                Add<QuestSaveLoadData>();
                Variables variables = Add<Variables>();
                variables.maxNumberOfPatientInFloor = 3;
                variables.chanceToSpawnVIP = 10;
                variables.patientEnterHospitalTimeMin = 5;
                variables.patientEnterHospitalTimeMax = 10;
                variables.consumerEnterHospitalTimeMin = 10;
                variables.consumerEnterHospitalTimeMax = 20;
                variables.assignPatientTimeMin = 3;
                variables.assignPatientTimeMax = 6;
                variables.toExitHospitalCounter = 10;
                variables.gemOnEscalator = 5;
                Add<BlueprintInfoHandler>();
                Set(Add<SoundManager>(), "BGMTracks", Placeholders<AudioClip>("BGM", 3));
                Add<ConstructorHandler>();
                Add<CameraHandler>();
                Add<BackgroundSceneHandler>();
                Add<BetaTestControlHandler>();
                Add<MiniHospitalStatsControlHandler>();
                Add<FeedbackControlHandler>();
                Add<ScreenResolutionHandler>();
                Add<TouchScreenClickController>();
                break;
        }
    }

    static T Add<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    /// <summary>Blank placeholders named after the field, for arrays the code counts on.</summary>
    static T[] Placeholders<T>(string name, int count) where T : Object, new()
    {
        T[] made = new T[count];
        for (int i = 0; i < count; i++) made[i] = new T { name = name + " " + (i + 1) };
        return made;
    }

    static T Set<T>(T component, string field, object value)
    {
        typeof(T).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }
}

/*
 * Holds tunable gameplay values and computes floor prices, writing them into saved data and
 * saving.
 */
using UnityEngine;

public class Variables : MonoBehaviour
{
    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] WardSaveLoadData wardSaveLoadData;

    public int maxNumberOfPatientInFloor;
    [Range(0, 100)] public int chanceToSpawnVIP;

    [Header("TimeCounter")]
    public float patientEnterHospitalTimeMin;
    public float patientEnterHospitalTimeMax;
    public float consumerEnterHospitalTimeMin;
    public float consumerEnterHospitalTimeMax;
    public float assignPatientTimeMin;
    public float assignPatientTimeMax;
    public float toExitHospitalCounter;

    [Header("Gems")]
    public int gemOnEscalator;
    
    public void SetNewFloorPrice()
    {
        int totalFloor = ConstVariable._totalFloor;

        // Below ten floors the stored price is left unchanged, but the data is still saved.
        if(totalFloor > 9)
        {
            saveLoadData.playerData.floorPrice = CheckFloorPrice(totalFloor);
        }

        saveLoadData.SaveData();
    }

    public int CheckFloorPrice(int newFloor)
    {
        if(newFloor > 9)
        {
            // Pow returns a float, so the halving keeps fractions: 10 gives 13000, 11 gives 31500,
            // 12 gives 51000.
            return Mathf.RoundToInt((Mathf.Pow(newFloor, 2) / 2 + (8 * newFloor - 117)) * 1000);
        }
        else
        {
            return 5000;
        }
    }

    public void SetNewFloorPriceForPatientsWard()
    {
        int wardCount = wardSaveLoadData.wardData.wards.Count;

        // The price grows with the square of the ward count: 3 wards give 45000, and none gives 0.
        wardSaveLoadData.wardData.floorPrice = Mathf.RoundToInt(5000 * Mathf.Pow(wardCount, 2));
        wardSaveLoadData.SaveWardData();
    }
}

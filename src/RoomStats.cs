/// <summary>
/// Numbers for one room level: income range, fame, bonuses and cases required.
/// </summary>
[System.Serializable]
public class RoomStats
{
    public int minIncome;
    public int maxIncome;
    public int fame;
    public int percentageIncome;
    public int plusStaminaCounter;
    public int plusHealthCounter;
    public int caseRequired;

    public RoomStats()
    {

    }
}

/*
 * Keeps the player's money, gems, tickets and VIP cards in the shared save data, saving after
 * every change and refreshing the matching counter text. Money and gem texts count to the new
 * value over duration seconds through coroutines that track the shown value in moneyScore and
 * gemScore. AddMoneyAfterVisitng turns a room visit into income from the room's stats, the
 * assigned staff's knowledge, the floor's maintenance staff, the mini hospital income and the
 * patient booster, and adds it at once.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CurrencyManager : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private TextMeshProUGUI moneyText;
    [SerializeField] private TextMeshProUGUI gemText;
    [SerializeField] private TextMeshProUGUI ticketText;
    [SerializeField] private TextMeshProUGUI blueprintText;
    [SerializeField] private TextMeshProUGUI vipCardText;
    [SerializeField] private Variables variables;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] float duration = 1f;
    /// <summary>
    /// Value currently shown, not the saved balance; each count starts from it.
    /// </summary>
    private int moneyScore;
    private int gemScore;

    private void Start()
    {
        moneyScore = saveLoadData.playerData.money;
        StartCoroutine(CountToMoney(moneyScore, moneyText));

        gemScore = saveLoadData.playerData.gem;
        StartCoroutine(CountToGem(gemScore, gemText));
    }

    //External Class 
    public int AddMoneyAfterVisitng(int floorNumber, bool isVIP)
    {
        // floorNumber must be a valid index into the floor list.
        Room newRoom = saveLoadData.playerData.floors[floorNumber].room;
        RoomStats roomStats = newRoom.roomStats;
        List<Staff> staff = staffSaveLoadData.staffData.staff;
        float totalIncomeMultiplier = 0;

        //Execution for 2x Staff
        if (newRoom.staffID[0] != 0 && newRoom.staffID[1] != 0)
        {
            // Caps the sum at two staff entries even if the staff list holds more matches.
            int staffCounterHolder = 0;

            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].staffID == newRoom.staffID[0] || staff[i].staffID == newRoom.staffID[1])
                {
                    if (staffCounterHolder < 2)
                    {
                        totalIncomeMultiplier += staff[i].staffStats.knowledge;

                        staffCounterHolder++;
                    }
                }
            }

            // Two staff: the knowledge sum is multiplied by 4 for VIPs or 1.5 otherwise. For
            // knowledge 10 and 7, the sum 17 becomes 68 or 25.5, and Mathf.RoundToInt rounds that
            // half to the even 26.
            if (isVIP)
            {
                totalIncomeMultiplier *= 4f;
            }
            else
            {
                totalIncomeMultiplier *= 1.5f;
            }

            int totalIncomeStaffToAdd = Mathf.RoundToInt(totalIncomeMultiplier);
            // The bonus shifts both ends of the room's range: min 100 and max 150 with a bonus of
            // 30 roll between 130 and 180.
            totalIncomeStaffToAdd += GetStaffMaintainedIncome(floorNumber);

            // The booster doubles the money added to the balance as well as the amount returned.
            return AddMoneyEarnedFromHooman(roomStats.minIncome + totalIncomeStaffToAdd, roomStats.maxIncome + totalIncomeStaffToAdd, MultiplyPatients2XIncome(newRoom.roomType, floorNumber));
        }
        else //Execution for 1x Staff
        {
            // One staff: slot 0 is used when set and slot 1 only when slot 0 is empty; knowledge
            // doubles for VIPs and gets no 1.5 factor otherwise.
            if (newRoom.staffID[0] != 0)
            {
                for (int i = 0; i < staff.Count; i++)
                {
                    if (staff[i].staffID == newRoom.staffID[0])
                    {
                        totalIncomeMultiplier += staff[i].staffStats.knowledge;

                        if (isVIP)
                        {
                            totalIncomeMultiplier *= 2;
                        }

                        int totalIncomeStaffToAdd = Mathf.RoundToInt(totalIncomeMultiplier);
                        //Add staff maintained income
                        totalIncomeStaffToAdd += GetStaffMaintainedIncome(floorNumber);

                        return AddMoneyEarnedFromHooman(roomStats.minIncome + totalIncomeStaffToAdd, roomStats.maxIncome + totalIncomeStaffToAdd, MultiplyPatients2XIncome(newRoom.roomType, floorNumber));
                    }
                }
            }
            else if (newRoom.staffID[1] != 0)
            {
                for (int i = 0; i < staff.Count; i++)
                {
                    if (staff[i].staffID == newRoom.staffID[1])
                    {
                        totalIncomeMultiplier += staff[i].staffStats.knowledge;

                        if (isVIP)
                        {
                            totalIncomeMultiplier *= 2;
                        }

                        int totalIncomeStaffToAdd = Mathf.RoundToInt(totalIncomeMultiplier);
                        totalIncomeStaffToAdd += GetStaffMaintainedIncome(floorNumber);

                        return AddMoneyEarnedFromHooman(roomStats.minIncome + totalIncomeStaffToAdd, roomStats.maxIncome + totalIncomeStaffToAdd, MultiplyPatients2XIncome(newRoom.roomType, floorNumber));
                    }
                }
            }
        }

        // Reached with no staff assigned or when an assigned ID is not in the staff list; no money
        // is added then.
        return 0;
    }

    private int AddMoneyEarnedFromHooman(int min, int max, int multiplier)
    {
        //Execution for Normal Patients
        // The integer Range leaves out its upper bound, so max + 1 lets the room's max be paid.
        int moneyToAdd = UnityEngine.Random.Range(min, max + 1);
        // Mini hospital income is added before the multiplier, so the booster doubles it too: a
        // roll of 140 with 20 mini income and multiplier 2 adds 320.
        moneyToAdd += saveLoadData.playerData.miniHospitalIncome;
        moneyToAdd *= multiplier;
        saveLoadData.playerData.money += moneyToAdd;
        UpdateMoneyUIAndSaveGame();
        return moneyToAdd;
    }

    private int MultiplyPatients2XIncome(RoomType newRoomType, int newFloorNumber)
    {
        // Only medical facilities above floor 0 use the booster, and each boosted visit spends one
        // charge and saves.
        if (newRoomType == RoomType.MedicalFacility && newFloorNumber != 0 && saveLoadData.playerData.patientBoosterCounter > 0)
        {
            saveLoadData.playerData.patientBoosterCounter--;
            saveLoadData.SaveData();
            topMenuControlHandler.UpdatePatientBoosterCanvasCounter();
            return 2;
        }

        return 1;
    }

    /// <summary>
    /// Returns the knowledge of the staff whose ID equals the floor's maintenance staff ID, or 0
    /// when none does.
    /// </summary>
    private int GetStaffMaintainedIncome(int newFloorNumber)
    {
        List<Staff> newStaffList = staffSaveLoadData.staffData.staff;
        Room newRoom = saveLoadData.playerData.floors[newFloorNumber].room;

        for (int i = 0; i < newStaffList.Count; ++i)
        {
            if (newStaffList[i].staffID == newRoom.staffID_MaintenanceRoom)
            {
                return newStaffList[i].staffStats.knowledge;
            }
        }

        return 0;
    }

    public void AddMoneyCheat(int amount)
    {
        saveLoadData.playerData.money += amount;
        UpdateMoneyUIAndSaveGame();
    }

    public void AddGem(int amount)
    {
        saveLoadData.playerData.gem += amount;
        UpdateMoneyUIAndSaveGame();
    }

    //Inside Class
    public void AddMoney(int moneyToAdd)
    {
        saveLoadData.playerData.money += moneyToAdd;
        UpdateMoneyUIAndSaveGame();
    }

    public void DeductMoney(int cost)
    {
        saveLoadData.playerData.money -= cost;
        UpdateMoneyUIAndSaveGame();
    }

    public void DeductGem(int cost)
    {
        saveLoadData.playerData.gem -= cost;
        UpdateMoneyUIAndSaveGame();
    }

    //Tickets
    public void DeductStaffTicket(int cost)
    {
        saveLoadData.playerData.staffTicket -= cost;
        UpdateStaffTicketUIAndSaveGame();
    }

    public void DeductBlueprintTicket(int cost)
    {
        saveLoadData.playerData.blueprintTicket -= cost;
        UpdateBlueprintTicketUIAndSaveGame();
    }

    public void AddBlueprintTicket(int blueprintTicketToAdd)
    {
        saveLoadData.playerData.blueprintTicket += blueprintTicketToAdd;
        UpdateBlueprintTicketUIAndSaveGame();
    }

    public void AddStaffTicket(int staffTicketToAdd)
    {
        saveLoadData.playerData.staffTicket += staffTicketToAdd;
        UpdateStaffTicketUIAndSaveGame();
    }

    //VIP Cards
    public void AddVIPCard(int vipCardToAdd)
    {
        // Ticket and VIP texts are set directly, with no counting animation.
        saveLoadData.playerData.vipCard += vipCardToAdd;
        saveLoadData.SaveData();
        vipCardText.text = saveLoadData.playerData.vipCard.ToString();
    }

    public void DeductVIPCard(int vipCardToDeduct)
    {
        saveLoadData.playerData.vipCard -= vipCardToDeduct;
        saveLoadData.SaveData();
        vipCardText.text = saveLoadData.playerData.vipCard.ToString();
    }

    //Methods
    private void UpdateMoneyUIAndSaveGame()
    {
        // Saves first, then restarts both counters even when only one currency changed.
        saveLoadData.SaveData();
        int currentCurrency = saveLoadData.playerData.money;
        int currentGem = saveLoadData.playerData.gem;
        StartCoroutine(CountToMoney(currentCurrency, moneyText));
        StartCoroutine(CountToGem(currentGem, gemText));
    }

    private void UpdateStaffTicketUIAndSaveGame()
    {
        saveLoadData.SaveData();
        ticketText.text = saveLoadData.playerData.staffTicket.ToString();
    }

    private void UpdateBlueprintTicketUIAndSaveGame()
    {
        saveLoadData.SaveData();
        blueprintText.text = saveLoadData.playerData.blueprintTicket.ToString();
    }

    private IEnumerator CountToMoney(int target, TextMeshProUGUI scoreText)
    {
        int start = moneyScore;
        float timer = 0f;

        while (timer < duration)
        {
            // Linear over duration seconds: from 1000 to 3000 with duration 1 the text reads about
            // 2000 after half a second; with duration 0 the loop is skipped.
            float progress = timer / duration;
            moneyScore = (int)Mathf.Lerp(start, target, progress);
            scoreText.text = FormatNumber(moneyScore);

            yield return null;
            timer += Time.deltaTime;
        }

        // Ends on the exact target, since the last frame's progress stays below 1.
        moneyScore = target;
        scoreText.text = FormatNumber(moneyScore);
    }

    private IEnumerator CountToGem(int target, TextMeshProUGUI scoreText)
    {
        int start = gemScore;
        float timer = 0f;

        while (timer < duration)
        {
            float progress = timer / duration;
            gemScore = (int)Mathf.Lerp(start, target, progress);
            scoreText.text = FormatGemNumber(gemScore);

            yield return null;
            timer += Time.deltaTime;
        }

        gemScore = target;
        scoreText.text = FormatGemNumber(gemScore);
    }

    private string FormatNumber(int num)
    {
        // From 100000 up, whole thousands are shown with a K and the rest dropped: 123456 shows as
        // 123K.
        if (num >= 100000)
        {
            return ((num / 1000).ToString("#,0") + "K");
        }
        else
        {
            return num.ToString("#,0");
        }
    }

    private string FormatGemNumber(int num)
    {
        return num.ToString("#,0");
    }
}

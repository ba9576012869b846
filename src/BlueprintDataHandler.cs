/*
 * Hands out room blueprints bought with money, gems or blueprint tickets and shows the result.
 * Each purchase button charges through CurrencyManager, then a draw picks a tier from a number
 * roll, chooses a random blueprint of that tier from the save's blueprint list, adds one to its
 * count, saves and unlocks its collection entry. The chosen name is then looked up among the
 * cached room assets to fill either the single-result canvas or one of nine slots in the batch
 * canvas. The ticket draw instead uses the types stored through SetRoomType and
 * SetSpecialRoomType, so those must be set before the ticket confirm button is pressed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlueprintDataHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private BlueprintCollectionSaveLoadData blueprintCollectionSaveLoadData;
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private SoundManager soundManager;
    /// <summary>
    /// Both types are stored by the setters below and read only when a ticket purchase is
    /// confirmed.
    /// </summary>
    private RoomType shopRoomType;
    private SpecialRoomType _specialRoomType;

    [Header("Blueprint UI")]
    [SerializeField] private Sprite bronzeIcon;
    [SerializeField] private Sprite silverIcon;
    [SerializeField] private Sprite goldIcon;
    [SerializeField] private GameObject blueprint9AnimCanvas;
    [SerializeField] private GameObject blueprintMoneyConfirmationCanvas;
    [SerializeField] private GameObject blueprint250GemsConfirmationCanvas;
    [SerializeField] private GameObject blueprintReceivedCanvas;
    [SerializeField] private GameObject blueprintTicketConfirmationCanvas;
    [SerializeField] private Image bpIcon;
    [SerializeField] private TextMeshProUGUI bpNameText;
    [SerializeField] private Image dropletIcon;

    [Header("Blueprint Obtained Canvas")]
    [SerializeField] private GameObject blueprint9ReceivedCanvas;
    [SerializeField] private GameObject blueprint9ReceivedList;

    [Header("Sprite")]
    [SerializeField] private Sprite bronzeDroplet;
    [SerializeField] private Sprite silverDroplet;
    [SerializeField] private Sprite goldDroplet;

    //Buttons
    //Blueprint MONEY
    public void Confirm1BlueprintMoneyButton()
    {
        // Charges 10000 money and shows its popup before the draw; the received canvas opens only
        // after the draw has filled its icon and name.
        soundManager.PlaySelectMenuSFX();
        currencyManager.DeductMoney(10000);
        popupCanvasManager.ActivateDeductMoneyPopup(10000);
        GenerateBlueprint();
        blueprintMoneyConfirmationCanvas.SetActive(false);
        blueprintReceivedCanvas.SetActive(true);
    }

    public void ConfirmBlueprintReceivedButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprintReceivedCanvas.SetActive(false);
    }

    public void Cancel1BlueprintMoneyButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprintMoneyConfirmationCanvas.SetActive(false);
    }

    //Blueprint 100 Gems
    public void Confirm100GemsBlueprintButton()
    {
        soundManager.PlaySelectMenuSFX();
        blueprint250GemsConfirmationCanvas.SetActive(false);
        Generate100GemsBlueprint();
    }

    public void Cancel100GemsBlueprintButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprint250GemsConfirmationCanvas.SetActive(false);
    }

    //Methods
    private void Generate100GemsBlueprint()
    {
        // Charges 100 gems before drawing.
        currencyManager.DeductGem(100);
        // The integer Range excludes 149, so rolls run 0 to 148: 50 of them give bronze, 40 silver
        // and 59 gold; a roll of 95, for example, lands in the gold band.
        int rarityRoll = Random.Range(0, 149);
        string blueprintName = ProcessBlueprintGeneration(rarityRoll);
        DisplayBlueprintUIConfirmedCanvas(blueprintName);
        blueprintReceivedCanvas.SetActive(true);
    }

    /// <summary>
    /// Draws nine blueprints for gemCost gems, writing each into its slot of the batch list before
    /// opening the batch canvas. The roll is a running total, so later draws lean toward higher
    /// tiers.
    /// </summary>
    public void Generate9Blueprint(int gemCost)
    {
        blueprint9AnimCanvas.SetActive(true);
        currencyManager.DeductGem(gemCost);

        int rarityRoll = 0;

        for (int i = 0; i < 9; i++)
        {
            // Each draw adds 5 to 19 to the running roll; steps of 15, 12, 18 and 17 give rolls
            // 15, 27, 45 and 62, the first three bronze and the fourth silver.
            rarityRoll += Random.Range(5, 20);

            if (i == 8)
            {
                // The ninth draw is fixed at 90, the lowest gold roll, so every batch ends with a
                // gold blueprint.
                rarityRoll = 90;
            }

            string blueprintName = ProcessBlueprintGeneration(rarityRoll);
            RoomSO[] roomSoCache = soCacheLoader.roomSoCache;

            for (int x = 0; x < roomSoCache.Length; x++)
            {
                // Matches on the asset name; draw i fills the list's i-th child, so slot order
                // follows draw order.
                if (roomSoCache[x].name == blueprintName)
                {
                    Transform blueprintHolder = blueprint9ReceivedList.transform.GetChild(i);
                    blueprintHolder.transform.GetChild(0).GetComponent<Image>().sprite = roomSoCache[x].blueprintPotrait;
                    AdjustBlueprintFontProperties(blueprintName, blueprintHolder.transform.GetChild(1));
                    // A rarity outside the three tiers leaves the slot's earlier icon in place.
                    if (roomSoCache[x].roomRarity == RoomRarity.Bronze)
                    {
                        blueprintHolder.transform.GetChild(2).GetComponent<Image>().sprite = bronzeIcon;
                    }
                    else if (roomSoCache[x].roomRarity == RoomRarity.Silver)
                    {
                        blueprintHolder.transform.GetChild(2).GetComponent<Image>().sprite = silverIcon;
                    }
                    else if (roomSoCache[x].roomRarity == RoomRarity.Gold)
                    {
                        blueprintHolder.transform.GetChild(2).GetComponent<Image>().sprite = goldIcon;
                    }
                }
            }
        }

        blueprint9ReceivedCanvas.SetActive(true);
    }

    private void AdjustBlueprintFontProperties(string newBlueprintName, Transform blueprintText)
    {
        // Long names are shortened or shrunk to fit the slot; every name not shrunk resets to size
        // 14, because the slots are reused between batches.
        if (newBlueprintName == "Physiotherapy")
        {
            newBlueprintName = "Physio";
            blueprintText.GetComponent<TextMeshProUGUI>().fontSize = 14;
        }
        else if (newBlueprintName == "Orthopaedic")
        {
            newBlueprintName = "Ortho";
            blueprintText.GetComponent<TextMeshProUGUI>().fontSize = 14;
        }
        else if (newBlueprintName == "Mammogram Room")
        {
            blueprintText.GetComponent<TextMeshProUGUI>().fontSize = 13;
        }
        else if (newBlueprintName == "Ophthalmology")
        {
            newBlueprintName = "Ophthal";
            blueprintText.GetComponent<TextMeshProUGUI>().fontSize = 14;
        }
        else if (newBlueprintName == "Gynaecology")
        {
            blueprintText.GetComponent<TextMeshProUGUI>().fontSize = 13;
        }
        else
        {
            blueprintText.GetComponent<TextMeshProUGUI>().fontSize = 14;
        }

        // Only the label gets the shortened name; the save keeps the full one.
        blueprintText.GetComponent<TextMeshProUGUI>().text = newBlueprintName;
    }

    /// <summary>
    /// Stores the room type for the next ticket draw.
    /// </summary>
    public void SetRoomType(RoomType newRoomType)
    {
        shopRoomType = newRoomType;
    }

    public void SetSpecialRoomType(SpecialRoomType newSpecialRoomType)
    {
        _specialRoomType = newSpecialRoomType;
    }

    //Blueprint BP Ticket
    public void Confirm1BlueprintTicketButton()
    {
        // Charges 5 blueprint tickets, then draws from the stored types; the draw fills the
        // received canvas before it opens.
        soundManager.PlaySelectMenuSFX();
        currencyManager.DeductBlueprintTicket(5);
        GenerateSpecificBlueprintWithRoomType(shopRoomType, _specialRoomType);
        blueprintTicketConfirmationCanvas.SetActive(false);
        blueprintReceivedCanvas.SetActive(true);
    }

    public void Cancel1BlueprintTicketButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprintTicketConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// With no special type it picks evenly among non-gold blueprints of the given room type, and
    /// with the maintenance special type among four fixed names. The pick is then found in the save
    /// list, counted, shown and unlocked, and the save is written whether or not a match was found.
    /// </summary>
    private void GenerateSpecificBlueprintWithRoomType(RoomType newRoomType, SpecialRoomType newSpecialRoomType)
    {
        List<RoomBlueprint> newBlueprintList = saveLoadData.playerData.roomBlueprint;
        string newBlueprintName = string.Empty;

        if (newSpecialRoomType == SpecialRoomType.None)
        {
            List<int> matchingIndices = new List<int>();

            //Shuffle and get a blueprint
            for (int y = 1; y < newBlueprintList.Count; y++)
            {
                // Index 0 is skipped; a new save puts Reception there. Cost 5 is the gold tier, so
                // this branch leaves gold out.
                if (newBlueprintList[y].roomType == newRoomType && newBlueprintList[y].costToBuild != 5)
                {
                    matchingIndices.Add(y);
                }
            }

            // If no blueprint matches, matchingIndices is empty and the index below throws.
            int randomIndex = Random.Range(0, matchingIndices.Count);

            //Replace new name
            newBlueprintName = newBlueprintList[matchingIndices[randomIndex]].blueprintName;

        }
        else if (newSpecialRoomType == SpecialRoomType.MaintenanceRoom)
        {
            // Each name has an equal chance; a name yields a blueprint only if it appears in the
            // save list.
            string[] specialRoom = { "Janitors Room", "Accounting Room", "Security Room", "Laundry Room" };
            newBlueprintName = specialRoom[Random.Range(0, specialRoom.Length)];
        }

        //Update Blueprint Amount
        for (int x = 1; x < newBlueprintList.Count; x++)
        {
            // Only the first entry with the chosen name is counted, and display and unlock happen
            // only on a match.
            if (newBlueprintList[x].blueprintName == newBlueprintName)
            {
                newBlueprintList[x].blueprintAmount += 1;
                DisplayBlueprintUIConfirmedCanvas(newBlueprintName);
                UpdateBlueprintCollection(newBlueprintList[x].blueprintName);
                break;
            }
        }

        saveLoadData.SaveData();
    }

    private void GenerateBlueprint()
    {
        // Range excludes 49, so rolls run 0 to 48, all under the bronze cut-off of 50: a money
        // purchase always yields a bronze-tier blueprint.
        int rarityRoll = Random.Range(0, 49);
        string blueprintName = ProcessBlueprintGeneration(rarityRoll);
        DisplayBlueprintUIConfirmedCanvas(blueprintName);
    }

    /// <summary>
    /// Picks a random blueprint of the rarity tier given by rarityRoll, adds one to its amount,
    /// saves, and returns its name.
    /// </summary>
    private string ProcessBlueprintGeneration(int rarityRoll)
    {
        // Tiers are read from costToBuild: 3 is bronze, 4 silver and 5 gold.
        List<RoomBlueprint> blueprintList = saveLoadData.playerData.roomBlueprint;

        //Create a list and get all blueprints that are bronze, silver and gold
        List<int> tierList = new List<int>();

        //Bronze Range
        if (rarityRoll < 50) //49 is the cut off
        {
            // Starts at 1 to leave out index 0, the Reception entry on a new save.
            for (int i = 1; i < blueprintList.Count; i++)
            {
                if (blueprintList[i].costToBuild == 3)
                {
                    tierList.Add(i);
                }
            }
        }
        else if (rarityRoll >= 50 && rarityRoll < 90) //50-89 is silver
        {
            //Silver Range
            for (int i = 1; i < blueprintList.Count; i++)
            {
                if (blueprintList[i].costToBuild == 4)
                {
                    tierList.Add(i);
                }
            }
        }
        else if (rarityRoll >= 90 && rarityRoll < 150) //90 -149 is gold
        {
            //Gold Range
            for (int i = 1; i < blueprintList.Count; i++)
            {
                if (blueprintList[i].costToBuild == 5)
                {
                    tierList.Add(i);
                }
            }
        }

        //Shuffle and get a blueprint
        int randomIndex = Random.Range(0, tierList.Count);
        string blueprintName = blueprintList[tierList[randomIndex]].blueprintName;

        //Update Blueprint Amount
        for (int j = 1; j < blueprintList.Count; j++)
        {
            // Searches by name from index 1, so with duplicate names the first such entry gets the
            // count rather than the drawn index.
            if (blueprintList[j].blueprintName == blueprintList[tierList[randomIndex]].blueprintName)
            {
                blueprintList[j].blueprintAmount += 1;
                break;
            }
        }

        // The player save is written before the collection unlock, which saves through its own
        // component.
        saveLoadData.SaveData();
        UpdateBlueprintCollection(blueprintName);
        return blueprintName;
    }

    /// <summary>
    /// Marks the collection entry with this name as unlocked the first time it is drawn; it saves
    /// only on that change, and a name missing from the collection does nothing.
    /// </summary>
    private void UpdateBlueprintCollection(string newName)
    {
        List<BlueprintCollection> newBlueprintCollection = blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;

        for (int i = 0; i < newBlueprintCollection.Count; ++i)
        {
            if (newBlueprintCollection[i].blueprintName == newName)
            {
                if (newBlueprintCollection[i].isUnlocked == true)
                {
                    return;
                }
                else if (newBlueprintCollection[i].isUnlocked == false)
                {
                    newBlueprintCollection[i].isUnlocked = true;
                    blueprintCollectionSaveLoadData.SaveBlueprintCollectionData();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns the owned count of the first blueprint with this name, or 0 when none matches;
    /// unlike the draws it also checks index 0.
    /// </summary>
    private int FindBlueprintAmount(string blueprintName)
    {
        List<RoomBlueprint> blueprintList = saveLoadData.playerData.roomBlueprint;

        for (int i = 0; i < blueprintList.Count; i++)
        {
            if (blueprintList[i].blueprintName == blueprintName)
            {
                return blueprintList[i].blueprintAmount;
            }
        }

        return 0;
    }

    /// <summary>
    /// Fills the single-result canvas from the first room asset whose asset name equals the
    /// blueprint name, showing its roomName as the label; with no match the canvas keeps its
    /// previous contents.
    /// </summary>
    private void DisplayBlueprintUIConfirmedCanvas(string blueprintName)
    {
        for (int i = 0; i < soCacheLoader.roomSoCache.Length; i++)
        {
            if (soCacheLoader.roomSoCache[i].name == blueprintName)
            {
                bpIcon.sprite = soCacheLoader.roomSoCache[i].blueprintPotrait;
                bpNameText.text = soCacheLoader.roomSoCache[i].roomName;
                dropletIcon.sprite = GetDropletSprite(soCacheLoader.roomSoCache[i].roomRarity);
                break;
            }
        }
    }

    /// <summary>
    /// None and any unlisted rarity give a null sprite.
    /// </summary>
    private Sprite GetDropletSprite(RoomRarity newRoomRarity)
    {
        switch (newRoomRarity)
        {
            case RoomRarity.None:
                return null;

            case RoomRarity.Bronze:
                return bronzeDroplet;

            case RoomRarity.Silver:
                return silverDroplet;

            case RoomRarity.Gold:
                return goldDroplet;

            default:
                return null;
        }
    }
}

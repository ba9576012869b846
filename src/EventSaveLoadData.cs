/*
 * Holds the event-shop data and mirrors it to a JSON file, choosing the location from the static
 * mobile flag. On enable it loads an existing file, or builds the default stock, enables the
 * banner and writes a new file. SaveEventData rewrites the whole file each time it is called.
 */
using System.IO;
using UnityEngine;

public class EventSaveLoadData : MonoBehaviour
{
    string path;
    string fileName = "Event.json";
    public EventData eventData = new EventData();

    void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
        }

        if (!File.Exists(path))
        {
            CreateNewEventSaveFile();
        }
        else
        {
            LoadEventData();
        }
    }

    void CreateNewEventSaveFile()
    {
        InitializeEventItems();

        SaveEventData();
    }

    void InitializeEventItems()
    {
        // A new save starts with the banner on and the currency at the int default of 0.
        eventData.enableEventNotification = true;
        // The arguments are ID, name, stock, cost, then gem, money, staff ticket, blueprint
        // ticket, blueprint name, blueprint amount and VIP card. Example: this item sells 8 times
        // for 10 currency each, granting 100 gems per exchange.
        eventData.eventItems.Add(new EventItem(0, "100 Gems", 8, 10, 100, 0, 0, 0, string.Empty, 0, 0));
        eventData.eventItems.Add(new EventItem(1, "100 Gems", 6, 10, 100, 0, 0, 0, string.Empty, 0, 0));
        eventData.eventItems.Add(new EventItem(2, "100 Gems", 6, 10, 100, 0, 0, 0, string.Empty, 0, 0));
        eventData.eventItems.Add(new EventItem(3, "Staff Ticket", 20, 5, 0, 0, 1, 0, string.Empty, 0, 0));
        eventData.eventItems.Add(new EventItem(4, "Staff Ticket", 10, 5, 0, 0, 1, 0, string.Empty, 0, 0));
        eventData.eventItems.Add(new EventItem(5, "Blueprint Ticket", 20, 5, 0, 0, 0, 1, string.Empty, 0, 0));
        eventData.eventItems.Add(new EventItem(6, "Blueprint Ticket", 20, 5, 0, 0, 0, 1, string.Empty, 0, 0));
        eventData.eventItems.Add(new EventItem(7, "VIP card", 50, 1, 0, 0, 0, 0, string.Empty, 0, 1));
    }

    public void SaveEventData()
    {
        //Json things
        EventJsonWrapper jsonWrapper = new EventJsonWrapper();
        jsonWrapper.eventData = eventData;
        string json = JsonUtility.ToJson(jsonWrapper, true);
        File.WriteAllText(path, json);
    }

    void LoadEventData()
    {
        try
        {
            if (File.Exists(path))
            {
                string json = File.ReadAllText(path);
                EventJsonWrapper jsonWrapper = JsonUtility.FromJson<EventJsonWrapper>(json);
                eventData = jsonWrapper.eventData;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
}

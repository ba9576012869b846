/*
 * Component on a spawned patient object. It holds the ID, target floor and flags set by the
 * spawner, loads the patient's PatientSO by name and adds a movement controller with a random
 * speed. Its spawn methods create reward icons, a speech box or event currency as children, and
 * notify the currency manager or event menu.
 */
using UnityEngine;

using TMPro;

public class PatientDataHolder : MonoBehaviour
{
    public PatientSO patientSO;

    public string patientName;
    public int patientID;
    public int goingToFloorNumber;
    public bool isBothStaffWorking;
    public bool isVIP;
    public bool textBoxSpawned;

    [SerializeField]
    private GameObject moneyGO;
    [SerializeField]
    private GameObject staff2Bonus;
    [SerializeField]
    private GameObject vipBonus;
    [SerializeField]
    private GameObject vipCard;
    [SerializeField]
    private GameObject textBox;
    [SerializeField]
    private GameObject eventGO;

    public void LoadScriptableObjectIntoPatient(GameObject newPatient, string patientName)
    {
        // Resources.Load returns null when no asset under the patient folder has this name.
        patientSO = Resources.Load<PatientSO>(ConstVariable._scriptableObjectPathForPatient + "/" + patientName);
        newPatient.AddComponent<PatientMovementController>();
        newPatient.GetComponent<PatientMovementController>().movementSpeed = Random.Range(.25f, .35f);
    }

    public void SpawnBonusIcon(int moneyReceive)
    {
        InstantiateMoneyGO(moneyReceive);

        // The money icon always appears, and the two-staff and VIP icons are added separately, so
        // a VIP served by two staff shows all three.
        if (isBothStaffWorking && !isVIP)
        {
            Spawn2StaffBonus();
        }
        else if (isBothStaffWorking && isVIP)
        {
            Spawn2StaffBonus();
            SpawnVipBonus();
        }
        else if (!isBothStaffWorking && isVIP)
        {
            SpawnVipBonus();
        }
    }

    void InstantiateMoneyGO(int moneyReceive)
    {
        GameObject moneyIcon = Instantiate(moneyGO);
        moneyIcon.transform.parent = gameObject.transform;

        moneyIcon.transform.position = gameObject.transform.position;
        // The amount label is read from the first grandchild of the money prefab and gets a
        // leading dollar sign.
        moneyIcon.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "$" + moneyReceive;
    }

    void Spawn2StaffBonus()
    {
        GameObject staff = Instantiate(staff2Bonus);
        staff.transform.parent = gameObject.transform;
        
    }

    void SpawnVipBonus()
    {
        GameObject vip = Instantiate(vipBonus);
        vip.transform.parent = gameObject.transform;

        GameObject vipCardIcon = Instantiate(vipCard);
        vipCardIcon.transform.parent = gameObject.transform;


        // Every VIP icon shown also credits one VIP card.
        FindObjectOfType<CurrencyManager>().AddVIPCard(1);

    }

    public void SpawnTextBox(string message)
    {
        // This keeps each patient to one speech box, since nothing in this class clears the flag.
        if (!textBoxSpawned)
        {
            GameObject text = Instantiate(textBox);
            text.name = "TextBox";
            text.transform.parent = gameObject.transform;
            text.transform.position = new Vector2(transform.position.x, transform.position.y + 0.55f);

            // The bubble takes the patient's sorting order and its canvas sits one above, so the
            // text draws over the bubble.
            text.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = transform.GetComponent<SpriteRenderer>().sortingOrder;

            text.transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = message;
            text.transform.GetChild(1).GetComponent<Canvas>().sortingOrder = transform.GetComponent<SpriteRenderer>().sortingOrder + 1;

            textBoxSpawned = true;
        }
    }

    public void SpawnEventBonus()
    {
        GameObject eventCurrency = Instantiate(eventGO);
        eventCurrency.transform.parent = gameObject.transform;

        FindObjectOfType<EventMenuControlHandler>().UpdateEventCurrencyUI();
    }
}

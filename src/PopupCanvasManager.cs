using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the game's message popups. Each popup is a canvas with its own text; the canvases are
/// closed by their own buttons, which switch them off.
/// </summary>
public class PopupCanvasManager : MonoBehaviour
{
    [Header("Error")]
    [SerializeField] private GameObject popupErrorCanvas;
    [SerializeField] private TextMeshProUGUI popupErrorText;
    [SerializeField] private GameObject popupErrorBoxCanvas;
    [SerializeField] private TextMeshProUGUI popupErrorBoxText;

    [Header("Info")]
    [SerializeField] private GameObject infoCanvas;
    [SerializeField] private TextMeshProUGUI infoTitleText;
    [SerializeField] private TextMeshProUGUI infoMessageText;

    [Header("Currency")]
    [SerializeField] private GameObject currencyReceivedCanvas;
    [SerializeField] private TextMeshProUGUI currencyReceivedText;
    [SerializeField] private Image currencyReceivedIcon;
    [SerializeField] private Sprite moneySprite;
    [SerializeField] private Sprite gemSprite;
    [SerializeField] private Sprite blueprintTicketSprite;
    [SerializeField] private Sprite staffTicketSprite;
    [SerializeField] private Sprite blueprintSprite;
    [SerializeField] private Sprite vipCardSprite;
    [SerializeField] private GameObject deductMoneyCanvas;
    [SerializeField] private TextMeshProUGUI deductMoneyText;

    [Header("Debugger")]
    [SerializeField] private GameObject debuggerMessageCanvas;
    [SerializeField] private TextMeshProUGUI debuggerMessageText;

    /// <summary>
    /// Short error shown over the current menu, e.g. "Not enough gems".
    /// </summary>
    public void ActivatePopupError(string message)
    {
        popupErrorText.text = message;
        popupErrorCanvas.SetActive(true);
    }

    /// <summary>
    /// The error box, a separate canvas from the short error popup.
    /// </summary>
    public void ActivatePopupErrorBoxCanvas(string message)
    {
        popupErrorBoxText.text = message;
        popupErrorBoxCanvas.SetActive(true);
    }

    public void ActivateInfoCanvas(string title, string message)
    {
        infoTitleText.text = title;
        infoMessageText.text = message;
        infoCanvas.SetActive(true);
    }

    /// <summary>
    /// The currency type only picks the icon; the text says what was received.
    /// </summary>
    public void ActivateCurrencyReceivedPopup(string message, CurrencyType currencyType)
    {
        currencyReceivedText.text = message;
        switch (currencyType)
        {
            case CurrencyType.Money:
                currencyReceivedIcon.sprite = moneySprite;
                break;
            case CurrencyType.Gem:
                currencyReceivedIcon.sprite = gemSprite;
                break;
            case CurrencyType.BlueprintTicket:
                currencyReceivedIcon.sprite = blueprintTicketSprite;
                break;
            case CurrencyType.StaffTicket:
                currencyReceivedIcon.sprite = staffTicketSprite;
                break;
            case CurrencyType.Blueprint:
                currencyReceivedIcon.sprite = blueprintSprite;
                break;
            case CurrencyType.VIPCard:
                currencyReceivedIcon.sprite = vipCardSprite;
                break;
        }
        currencyReceivedCanvas.SetActive(true);
    }

    /// <summary>
    /// Only shows the amount; the caller has already taken the money.
    /// </summary>
    public void ActivateDeductMoneyPopup(int amount)
    {
        deductMoneyText.text = "-$" + amount.ToString("#,0");
        deductMoneyCanvas.SetActive(true);
    }

    public void ActivateDebuggerCanvas(string message)
    {
        debuggerMessageText.text = message;
        debuggerMessageCanvas.SetActive(true);
    }
}

using UnityEngine;

/// <summary>
/// Shows the mail button while no bottom page is open, and reports whether the mail canvas is open.
/// </summary>
public class MailControlHandler : MonoBehaviour
{
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private GameObject mailButton;
    [SerializeField] private GameObject mailCanvas;

    public void EnableOrDisableMailButton()
    {
        mailButton.SetActive(overallMenuControlHandler.GetBottomMenuState() == BottomMenuState.None);
    }

    public MailMenuState GetMailMenuState()
    {
        return mailCanvas.activeSelf ? MailMenuState.Mail : MailMenuState.None;
    }
}

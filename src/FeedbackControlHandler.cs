using System.Net.Mail;
using System.Net;
using UnityEngine;
using TMPro;

public class FeedbackControlHandler : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI subjectText;

    [SerializeField]
    private TextMeshProUGUI messageText;

    [SerializeField]
    private TextMeshProUGUI titleText;

    [SerializeField]
    private GameObject mailSentCanvas;

    [Header("Mail server")]
    [SerializeField]
    private string smtpHost = "smtp.gmail.com";

    [SerializeField]
    private int smtpPort = 587;

    /// <summary>
    /// Shows the sent confirmation before sending. SendAsync returns at once, so the canvas never
    /// reflects whether delivery worked.
    /// </summary>
    public void SendMail()
    {
        // Enable mail sent canvas
        mailSentCanvas.SetActive(true);

        // Email
        MailMessage mail = new MailMessage
        {
            From = new MailAddress("feedback@studio.example"),
            Subject = "[" + subjectText.text + "] " + titleText.text,
            Body = messageText.text,
        };

        // You can modify the email id in below code.
        mail.To.Add("feedback@studio.example");

        SmtpClient smtpServer = new SmtpClient(smtpHost)
        {
            Port = smtpPort,
            Credentials = new NetworkCredential("feedback@studio.example", "SMTP_PASSWORD_PLACEHOLDER"),
            EnableSsl = true,
        };

        // This callback is process-wide. It applies to every ServicePointManager connection, not
        // just this client, and accepts a certificate only when there are no policy errors.
        ServicePointManager.ServerCertificateValidationCallback =
            delegate (object s, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
        smtpServer.SendAsync(mail, null);
    }

    public void CloseMailSentCanvas()
    {
        mailSentCanvas.SetActive(false);
    }
}

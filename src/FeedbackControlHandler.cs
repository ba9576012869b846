using System.Collections;
using System.Net.Mail;
using System.Net;
using System.Threading.Tasks;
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
    /// Sends without holding up the frame; the sent confirmation shows once the server has taken
    /// the mail, and not when it fails.
    /// </summary>
    public void SendMail()
    {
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
        StartCoroutine(ShowMailSentWhenDelivered(smtpServer.SendMailAsync(mail), smtpServer, mail));
    }

    /// <summary>
    /// Waits for the send, enables the mail sent canvas only if it succeeded, then releases the
    /// client and the message.
    /// </summary>
    IEnumerator ShowMailSentWhenDelivered(Task sending, SmtpClient smtpServer, MailMessage mail)
    {
        while (!sending.IsCompleted)
        {
            yield return null;
        }

        if (sending.Status == TaskStatus.RanToCompletion)
        {
            // Enable mail sent canvas
            mailSentCanvas.SetActive(true);
        }
        mail.Dispose();
        smtpServer.Dispose();
    }

    public void CloseMailSentCanvas()
    {
        mailSentCanvas.SetActive(false);
    }
}

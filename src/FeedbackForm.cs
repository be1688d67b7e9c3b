using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackForm : BaseWindowUI
{
    public InputField userMailField;
    public InputField userMessageField;

    public GameObject sentMessage;

    public string smtpHost = "smtp.gmail.com";
    public int smtpPort = 587;

    private bool isSending;

    private bool mailSentFlag;

    private void OnEnable()
    {
        isSending = false;
        mailSentFlag = false;
        sentMessage.SetActive(false);
    }

    public void SendForm()
    {
        // Guards against repeated clicks; the flag resets only on OnEnable.
        if (isSending)
        {
            return;
        }

        string mail = userMailField.text;

        MailMessage mailMessage = new MailMessage();
        // The address typed by the player becomes both the sender and the credential user name.
        // An empty or invalid address throws here, before the form is locked.
        mailMessage.From = new System.Net.Mail.MailAddress(mail);
        this.isSending = true;
        mailMessage.To.Add("feedback@studio-mail.example"); //<== Sends email to this address
        mailMessage.Subject = "Email de feedback do MMC";
        mailMessage.Body = userMessageField.text;

        SmtpClient smtp = new SmtpClient(smtpHost);//<=== Server name
        smtp.Port = smtpPort;
        smtp.Credentials = new NetworkCredential(mail, "Password_of_from_email");
        smtp.EnableSsl = true;

        // A process-wide callback that accepts only a certificate without policy errors.
        ServicePointManager.ServerCertificateValidationCallback = 
            delegate
            (object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            };
        // Send is synchronous and blocks the frame until the server responds or throws, so the
        // form is marked as sent only when the server took the mail.
        smtp.Send(mailMessage);
        this.mailSentFlag = true;
    }

    private void Update()
    {
        // The result is shown from Update, on the frame after the send.
        if(isSending && mailSentFlag)
        {
            ShowHappyResult();
        }
    }

    private void ShowHappyResult()
    {
        sentMessage.SetActive(true);
    }
}

/*
 * Sends the feedback form through a real SMTP exchange. The test makes a throwaway self-signed
 * certificate for localhost and starts an aiosmtpd server on a free loopback port with it. It
 * points the form at that server and reads the delivered message back from the server's Maildir.
 * The helpers run in order: FreePort picks the port, the server starts, and WaitForPort blocks
 * until it accepts connections.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The feedback form against a local SMTP server (Debian's python3-aiosmtpd, installed by .ci/run) with STARTTLS.
// Its certificate joins the trusted roots of this test process (read once, at the first TLS use).
public class FeedbackTests : World
{
    /// <summary>
    /// Native setenv; the overwrite flag of 1 replaces any value already set.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    [Fact]
    public void FeedbackFormMailsTheTypedMessageToTheConfiguredServer()
    {
        int port = FreePort();
        string maildir = Path.Combine(dataPath, "maildir");
        using (var rsa = RSA.Create(2048))
        {
            // The subject alternative name of localhost matches the host name the form connects
            // to. The validity from a day ago to a day ahead keeps the certificate current for the
            // whole test.
            var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var san = new SubjectAlternativeNameBuilder();
            san.AddDnsName("localhost");
            request.CertificateExtensions.Add(san.Build());
            using (var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
            {
                File.WriteAllText(Path.Combine(dataPath, "cert.pem"), cert.ExportCertificatePem());
                // Key and certificate are written into dataPath, the server's working directory,
                // so the server command can name them by bare file name.
                File.WriteAllText(Path.Combine(dataPath, "key.pem"), rsa.ExportRSAPrivateKeyPem());
                string roots = Path.Combine(dataPath, "roots.pem");
                // The roots file is the system CA bundle followed by this certificate, so the
                // usual roots still validate alongside it.
                File.WriteAllText(roots, File.ReadAllText("/etc/ssl/certs/ca-certificates.crt") + cert.ExportCertificatePem());
                setenv("SSL_CERT_FILE", roots, 1);
                // The Mailbox handler stores each received message as a file in a Maildir at
                // maildir, read back below from its new folder.
                Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l localhost:" + port
                    + " --tlscert cert.pem --tlskey key.pem -c aiosmtpd.handlers.Mailbox " + maildir) { WorkingDirectory = dataPath });
                try
                {
                    WaitForPort(port);
                    FeedbackForm form = null;
                    Host.Build(() =>
                    {
                        form = new GameObject("FeedbackForm").AddComponent<FeedbackForm>();
                        form.userMailField = new GameObject("Mail").AddComponent<InputField>();
                        form.userMessageField = new GameObject("Message").AddComponent<InputField>();
                        form.sentMessage = new GameObject("Sent");
                        form.smtpHost = "localhost";
                        form.smtpPort = port;
                    });
                    Frames(1);
                    // A mistyped address is refused without locking the form, so the corrected one goes out.
                    form.userMailField.text = "player.example.org";
                    Assert.Throws<FormatException>(() => form.SendForm());
                    form.userMailField.text = "player@example.org";
                    form.userMessageField.text = "The elevator music is great";
                    form.SendForm();
                    // One frame lets the send finish and the sent notice show. The read then takes
                    // the first file in maildir/new.
                    Frames(1);
                    Assert.True(form.sentMessage.activeSelf);
                    string received = File.ReadAllText(Directory.GetFiles(Path.Combine(maildir, "new"))[0]);
                    Assert.Contains("From: player@example.org", received);
                    Assert.Contains("The elevator music is great", received);
                }
                finally
                {
                    // Killing the server in finally stops it from outliving a failed assertion.
                    server.Kill();
                }
            }
        }
    }

    /// <summary>
    /// Binding port 0 lets the OS choose a free loopback port. The listener is stopped so the
    /// server can bind that port.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Polls up to 100 times, 100 ms apart, for about ten seconds. It returns on the first
    /// successful connection, and if none succeeds it returns without throwing.
    /// </summary>
    static void WaitForPort(int port)
    {
        for (int i = 0; i < 100; i++)
        {
            try
            {
                using (new TcpClient("localhost", port))
                {
                    return;
                }
            }
            catch (SocketException)
            {
                System.Threading.Thread.Sleep(100);
            }
        }
    }
}

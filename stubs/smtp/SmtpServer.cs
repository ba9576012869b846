// Stand-in for the feedback mail server: an SMTP server on this machine that offers STARTTLS with a
// certificate for localhost from a local certificate authority it makes at start (written as PEM
// to the CA file, which SSL_CERT_FILE names to the game), accepts any login, and writes each
// message it receives to a file in the mail folder. Not a real mail service; nothing is relayed.
//   dotnet run --project stubs/smtp -- <port> <mail folder> <CA file>
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

public static class SmtpServer
{
    static void Main(string[] args)
    {
        TcpListener listener = Start(int.Parse(args[0]), args[1], args[2]);
        Console.WriteLine("SMTP server on localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", CA in " + args[2]);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on the loopback port (0 picks a free one) until the process ends.</summary>
    public static TcpListener Start(int port, string mailFolder, string caFile)
    {
        Directory.CreateDirectory(mailFolder);
        X509Certificate2 certificate = MakeCertificate(caFile);
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread accept = new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    // A client that gives up, as one refusing the certificate does, ends only its
                    // own conversation.
                    try
                    {
                        Converse(client, certificate, mailFolder);
                    }
                    catch (IOException e)
                    {
                        Console.WriteLine("Connection ended: " + e.Message);
                    }
                });
            }
        });
        accept.IsBackground = true;
        accept.Start();
        return listener;
    }

    /// <summary>A certificate authority, and a server certificate for localhost signed by it.</summary>
    static X509Certificate2 MakeCertificate(string caFile)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        using RSA caKey = RSA.Create(2048);
        CertificateRequest caRequest = new CertificateRequest("CN=Local Mail Test CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
        using X509Certificate2 ca = caRequest.CreateSelfSigned(now.AddDays(-1), now.AddYears(1));
        File.WriteAllText(caFile, ca.ExportCertificatePem());

        RSA key = RSA.Create(2048);
        CertificateRequest request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("localhost");
        names.AddIpAddress(IPAddress.Loopback);
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
        request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        using X509Certificate2 signed = request.Create(ca, now.AddDays(-1), now.AddMonths(6), Guid.NewGuid().ToByteArray());
        return X509CertificateLoader.LoadPkcs12(signed.CopyWithPrivateKey(key).Export(X509ContentType.Pfx), null);
    }

    /// <summary>One client: greeting, EHLO, STARTTLS, EHLO again, any login, then messages until QUIT.</summary>
    static void Converse(TcpClient client, X509Certificate2 certificate, string mailFolder)
    {
        using (client)
        {
            Stream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            Reply(stream, "220 localhost ESMTP ready");
            StringBuilder message = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (message != null)
                {
                    if (line != ".")
                    {
                        message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        continue;
                    }
                    File.WriteAllText(Path.Combine(mailFolder, DateTime.UtcNow.Ticks + ".eml"), message.ToString());
                    message = null;
                    Reply(stream, "250 OK message received");
                    continue;
                }
                string command = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                switch (command)
                {
                    case "EHLO":
                    case "HELO":
                        Reply(stream, stream is SslStream ? "250-localhost\r\n250 AUTH LOGIN PLAIN" : "250-localhost\r\n250 STARTTLS");
                        break;
                    case "STAR":
                        Reply(stream, "220 Ready to start TLS");
                        SslStream secure = new SslStream(stream);
                        secure.AuthenticateAsServer(certificate);
                        stream = secure;
                        reader = new StreamReader(stream, Encoding.ASCII);
                        break;
                    case "AUTH":
                        // Any account is accepted: the login's answers are read and not checked.
                        if (line.ToUpperInvariant().StartsWith("AUTH LOGIN"))
                        {
                            if (line.Trim().Length == "AUTH LOGIN".Length)
                            {
                                Reply(stream, "334 VXNlcm5hbWU6");
                                reader.ReadLine();
                            }
                            Reply(stream, "334 UGFzc3dvcmQ6");
                            reader.ReadLine();
                        }
                        Reply(stream, "235 Authentication successful");
                        break;
                    case "DATA":
                        message = new StringBuilder();
                        Reply(stream, "354 End data with <CR><LF>.<CR><LF>");
                        break;
                    case "QUIT":
                        Reply(stream, "221 Bye");
                        return;
                    default:
                        Reply(stream, "250 OK");
                        break;
                }
            }
        }
    }

    static void Reply(Stream stream, string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text + "\r\n");
        stream.Write(bytes, 0, bytes.Length);
        stream.Flush();
    }
}

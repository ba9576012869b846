using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The jobs that reach outside the machine, against the stand-in servers in stubs/. The game runs
/// as its own process, as the README starts it, so the proxy and certificate settings it reads at
/// start are its own.
/// </summary>
public class ServerTests
{
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-server-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Runs the game. Each step writes its commands, then, as the answers of a server come in real
    /// time, repeats "wait 0.1" and its check every 0.1 s until the check prints the wanted text
    /// (at most the step's seconds). Returns what the game printed.
    /// </summary>
    static string RunGame(Dictionary<string, string> environment, params (string commands, string check, string wanted, int seconds)[] steps)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["GAME_DATA"] = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
        start.Environment["GAME_SEED"] = "7";
        foreach (KeyValuePair<string, string> pair in environment) start.Environment[pair.Key] = pair.Value;
        using Process game = Process.Start(start);
        StringBuilder printed = new StringBuilder();
        game.OutputDataReceived += (sender, e) => { lock (printed) printed.Append(e.Data).Append('\n'); };
        game.BeginOutputReadLine();
        foreach ((string commands, string check, string wanted, int seconds) in steps)
        {
            game.StandardInput.Write(commands.Replace("\r", ""));
            game.StandardInput.Flush();
            Stopwatch clock = Stopwatch.StartNew();
            while (check != null && clock.Elapsed < TimeSpan.FromSeconds(seconds))
            {
                lock (printed) if (printed.ToString().TrimEnd().EndsWith(wanted)) break;
                game.StandardInput.Write("wait 0.1\n" + check + "\n");
                game.StandardInput.Flush();
                Thread.Sleep(100);
            }
        }
        game.StandardInput.Close();
        // A game held up by a request that never ends is stopped.
        if (!game.WaitForExit(10000)) game.Kill(true);
        game.WaitForExit();
        lock (printed) return printed.ToString();
    }

    static Dictionary<string, string> Proxy()
    {
        int port = ((IPEndPoint)PageServer.Start(0).LocalEndpoint).Port;
        return new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + port } };
    }

    /// <summary>A proxy on this machine that answers each request with the page, or never when it is null.</summary>
    static Dictionary<string, string> ProxyAnswering(string page)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        List<TcpClient> held = new List<TcpClient>();
        Thread accept = new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                held.Add(client);
                if (page == null) continue;
                NetworkStream stream = client.GetStream();
                stream.Read(new byte[4096], 0, 4096);
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + page.Length + "\r\nConnection: close\r\n\r\n" + page);
                stream.Write(reply, 0, reply.Length);
                client.Close();
            }
        });
        accept.IsBackground = true;
        accept.Start();
        return new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port } };
    }

    const string Title = "show SystemDistributionController.versionControlText";

    [Fact]
    public void OnlineTheConnectionCheckGoesStraightToTheTitle()
    {
        string printed = RunGame(Proxy(), ("", Title, "v1.0", 20));
        Assert.EndsWith("v1.0", printed.Trim());
    }

    [Fact]
    public void TheConnectionCheckWaitsWithoutFreezingAndRefusesAPageThatIsNotTheOneAskedFor()
    {
        // The frames go on while a request gets no answer.
        string printed = RunGame(ProxyAnswering(null), ("wait 1.1\nshow VersionControlHandler.versionCheckerText\nshow VersionControlHandler.errorPopupBox\n", null, null, 0));
        Assert.EndsWith("Checking version...\nFalse", printed.Trim());
        // A login portal answers in Google's place: no connection.
        printed = RunGame(ProxyAnswering("<html><head><title>Sign in to the network</title></head><body>Log in to go online</body></html>"),
            ("", "show VersionControlHandler.errorPopupBox", "True", 20));
        Assert.EndsWith("True", printed.Trim());
    }

    [Fact]
    public void OnlineAPurchaseReachesTheStoreWhichAnswersUnpaid()
    {
        string printed = RunGame(Proxy(), ("", Title, "v1.0", 20), ("set InitialSetupHandler.nameText Ada\nclick InitialSetupHandler.ConfimrNameButton\nwait 0.2\n" +
            "click ShopMenuControlHandler.Purchase100GemsButton\nclick ShopMenuControlHandler.ConfirmPurchase100Gems\n" +
            "show SaveLoadData.playerData.gem\nshow ShopMenuControlHandler.iapLoadingBG\n", null, null, 0));
        Assert.Contains("Purchasing product asychronously: '" + IAPManager.PRODUCT_100Gems + "'", printed);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + IAPManager.PRODUCT_100Gems + "', PurchaseFailureReason: PaymentDeclined", printed);
        Assert.EndsWith("0\nFalse", printed.Replace("\r", "").Trim());
    }

    [Fact]
    public void FeedbackMailIsSentThroughTheMailServer()
    {
        string mailFolder = Path.Combine(Folder, "mail");
        string caFile = Path.Combine(Folder, "ca.pem");
        int port = ((IPEndPoint)SmtpServer.Start(0, mailFolder, caFile).LocalEndpoint).Port;
        string commands = "wait 1\nclick VersionControlHandler.CloseErroBox\nset InitialSetupHandler.nameText Ada\nclick InitialSetupHandler.ConfimrNameButton\nwait 0.2\n" +
            "set FeedbackControlHandler.smtpHost localhost\nset FeedbackControlHandler.smtpPort {0}\n" +
            "set FeedbackControlHandler.subjectText Bug\nset FeedbackControlHandler.titleText Lift stuck\nset FeedbackControlHandler.messageText The lift stopped on floor 3.\n" +
            "click FeedbackControlHandler.SendMail\n";
        Dictionary<string, string> environment = new Dictionary<string, string> { { "SSL_CERT_FILE", caFile } };
        string printed = RunGame(environment, (string.Format(commands, port), "show FeedbackControlHandler.mailSentCanvas", "True", 20));
        Assert.EndsWith("True", printed.Trim());
        string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(mailFolder)));
        Assert.Contains("Subject: [Bug] Lift stuck", mail);
        Assert.Contains("The lift stopped on floor 3.", mail);

        // With no mail server on the port, nothing says it was sent.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int nobody = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        printed = RunGame(environment, (string.Format(commands, nobody), "show FeedbackControlHandler.mailSentCanvas", "True", 3));
        Assert.EndsWith("False", printed.Trim());
    }
}

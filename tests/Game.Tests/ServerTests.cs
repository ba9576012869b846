using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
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

    /// <summary>Runs the game on the commands, waits for done (at most 20 s) with the input still open, and returns what it printed.</summary>
    static string RunGame(string commands, Dictionary<string, string> environment, Func<bool> done = null)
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
        game.StandardInput.Write(commands.Replace("\r", ""));
        game.StandardInput.Flush();
        Stopwatch clock = Stopwatch.StartNew();
        while (done != null && !done() && clock.Elapsed < TimeSpan.FromSeconds(20)) Thread.Sleep(100);
        game.StandardInput.Close();
        string printed = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return printed;
    }

    static Dictionary<string, string> Proxy()
    {
        int port = ((IPEndPoint)PageServer.Start(0).LocalEndpoint).Port;
        return new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + port } };
    }

    [Fact]
    public void OnlineTheConnectionCheckGoesStraightToTheTitle()
    {
        string printed = RunGame("wait 1.1\nshow SystemDistributionController.versionControlText\n", Proxy());
        Assert.EndsWith("v1.0", printed.Trim());
    }

    [Fact]
    public void OnlineAPurchaseReachesTheStoreWhichAnswersUnpaid()
    {
        string printed = RunGame("wait 1.1\nset InitialSetupHandler.nameText Ada\nclick InitialSetupHandler.ConfimrNameButton\nwait 0.2\n" +
            "click ShopMenuControlHandler.Purchase100GemsButton\nclick ShopMenuControlHandler.ConfirmPurchase100Gems\n" +
            "show SaveLoadData.playerData.gem\nshow ShopMenuControlHandler.iapLoadingBG\n", Proxy());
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
            "set FeedbackControlHandler.smtpHost localhost\nset FeedbackControlHandler.smtpPort " + port + "\n" +
            "set FeedbackControlHandler.subjectText Bug\nset FeedbackControlHandler.titleText Lift stuck\nset FeedbackControlHandler.messageText The lift stopped on floor 3.\n" +
            "click FeedbackControlHandler.SendMail\nshow FeedbackControlHandler.mailSentCanvas\n";
        string printed = RunGame(commands, new Dictionary<string, string> { { "SSL_CERT_FILE", caFile } }, () => Directory.GetFiles(mailFolder).Length > 0);
        Assert.EndsWith("True", printed.Trim());
        string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(mailFolder)));
        Assert.Contains("Subject: [Bug] Lift stuck", mail);
        Assert.Contains("The lift stopped on floor 3.", mail);
    }
}

// Stand-in for the web that the game's connection checks reach (they fetch http://google.com):
// a page server on this machine that answers every request, sent to it as an HTTP proxy through
// the standard http_proxy variable, with a small page carrying the schema.org WebPage mark.
// Not the real site; no request leaves the machine.
//   dotnet run --project stubs/web -- <port>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class PageServer
{
    public const string Page = "<!doctype html><html itemscope=\"\" itemtype=\"http://schema.org/WebPage\" lang=\"en\"><head><title>Online</title></head><body>Online</body></html>";

    static void Main(string[] args)
    {
        TcpListener listener = Start(int.Parse(args[0]));
        Console.WriteLine("Page server on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on the loopback port (0 picks a free one) until the process ends.</summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread accept = new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Answer(client));
            }
        });
        accept.IsBackground = true;
        accept.Start();
        return listener;
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
            {
            }
            byte[] body = Encoding.UTF8.GetBytes(Page);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}

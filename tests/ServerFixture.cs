// Test plumbing: the game server stand-in, run in-process on a free loopback port, and the game's
// settings file (the test output's Resources/Settings/Server.json) pointed at it.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using GameServer;

public static class ServerFixture
{
    private static Server server;

    public static int Port { get; private set; }

    /// <summary>Starts the server once and writes the settings file before the game's first request.</summary>
    public static void EnsureStarted()
    {
        if (server != null)
        {
            return;
        }
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = Server.Start(Port);

        string settings = Path.Combine(AppContext.BaseDirectory, "Resources/Settings/Server.json");
        Directory.CreateDirectory(Path.GetDirectoryName(settings));
        File.WriteAllText(settings, "{\"url\":\"http://127.0.0.1:" + Port + "\"}");
    }

    /// <summary>A fresh player on the server: not registered, nothing played.</summary>
    public static void ResetPlayer()
    {
        EnsureStarted();
        server.Reset();
    }

    /// <summary>Stops the server, so requests fail as with no network.</summary>
    public static void Stop()
    {
        EnsureStarted();
        server.Stop();
    }

    /// <summary>Starts it again on the same port, with a fresh player.</summary>
    public static void Restart()
    {
        server = Server.Start(Port);
    }

    /// <summary>A call made straight to the server, as another session of the same player would.</summary>
    public static string Post(string path)
    {
        using (HttpClient client = new HttpClient())
        {
            HttpResponseMessage answer = client.PostAsync("http://127.0.0.1:" + Port + "/" + path, new StringContent("")).Result;
            return answer.Content.ReadAsStringAsync().Result;
        }
    }
}

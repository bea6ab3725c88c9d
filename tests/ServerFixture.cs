// Test plumbing: the game server stand-in, run in-process on a free loopback port with its players
// file in the temp folder, and the game's settings file (the test output's
// Resources/Settings/Server.json) pointed at it.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using GameServer;
using UnityEngine;

public static class ServerFixture
{
    private static Server server;
    private static string store;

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
        store = Path.Combine(Path.GetTempPath(), "gameserver-test-" + Guid.NewGuid().ToString("N") + ".json");
        server = Server.Start(Port, store);

        string settings = Path.Combine(AppContext.BaseDirectory, "Resources/Settings/Server.json");
        Directory.CreateDirectory(Path.GetDirectoryName(settings));
        File.WriteAllText(settings, "{\"url\":\"http://127.0.0.1:" + Port + "\"}");
    }

    /// <summary>No players on the server: nobody registered, nothing played.</summary>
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

    /// <summary>Starts it again on the same port, with the players kept in its file.</summary>
    public static void Restart()
    {
        server = Server.Start(Port, store);
    }

    /// <summary>
    /// A call made straight to the server as this device's player (its user name, the device id),
    /// as another session of the same player would; fields are the call's other JSON fields.
    /// </summary>
    public static string Post(string path, string fields = null)
    {
        string device = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<string>("GetAndroidID");
        string data = "{\"userName\":\"" + device + "\"" + (fields == null ? "" : "," + fields) + "}";
        using (HttpClient client = new HttpClient())
        {
            client.DefaultRequestHeaders.Add("X-Request-Data", Convert.ToBase64String(Encoding.UTF8.GetBytes(data)));
            HttpResponseMessage answer = client.PostAsync("http://127.0.0.1:" + Port + "/" + path, new StringContent("")).Result;
            return answer.Content.ReadAsStringAsync().Result;
        }
    }
}

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes and types its commands, as a player would.</summary>
static class Play
{
    /// <summary>The status that web requests get: they reach a listener of the tests' own on
    /// 127.0.0.1 through the proxy setting, never past this machine.</summary>
    public static int WebStatus = 200;

    static Play()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://" + listener.LocalEndpoint);
        Environment.SetEnvironmentVariable("no_proxy", "");
        new Thread(() =>
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + WebStatus + " Test\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                }
            }
        }) { IsBackground = true }.Start();
    }

    public static void Launch(int scene, bool fresh = true)
    {
        WebStatus = 200;
        if (fresh)
            PlayerPrefs.DeleteAll();
        Program.Launch(scene);
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Program.Run(c);
    }

    /// <summary>What the commands print.</summary>
    public static string Said(params string[] commands)
    {
        StringWriter said = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(said);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return said.ToString();
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name);
    }

    public static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}

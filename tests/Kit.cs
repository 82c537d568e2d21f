using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

// The test classes each start servers and hosts on the same few CPUs: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The stand-in game server, started on a free loopback port for one test.</summary>
public sealed class Server : IDisposable
{
    public readonly int Port;
    readonly Process process;

    public Server(params string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        process = Kit.Start(Kit.Dll("stubs/GameServer", "GameServer"), new[] { "--port", Port.ToString() }.Concat(args));
        var ready = new ManualResetEventSlim();
        process.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("listening on")) ready.Set(); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        if (!ready.Wait(TimeSpan.FromSeconds(60))) throw new Exception("server did not start");
    }

    public void Dispose()
    {
        try { process.Kill(true); } catch (InvalidOperationException) { }
        process.WaitForExit();
    }
}

/// <summary>Runs the game's start (host/) the way a player would: typed commands on standard input.</summary>
public static class Kit
{
    public static readonly string Root = FindRoot();
    /// <summary>The stand-in server's CA, which the started game trusts through SSL_CERT_FILE.</summary>
    public static readonly string CaFile = Path.Combine(Root, "stubs/GameServer/ca.pem");

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "stubs/GameServer/ca.pem"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public static string Dll(string project, string name) =>
        Directory.GetFiles(Path.Combine(Root, project, "bin"), name + ".dll", SearchOption.AllDirectories)
            .OrderByDescending(File.GetLastWriteTimeUtc).First();

    public static Process Start(string dll, System.Collections.Generic.IEnumerable<string> args, string prefs = null, string server = null)
    {
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = Root, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(dll);
        foreach (var a in args) info.ArgumentList.Add(a);
        info.Environment["SSL_CERT_FILE"] = CaFile;
        info.Environment["PING_ADDRESS"] = "127.0.0.1";
        if (prefs != null) info.Environment["PLAYERPREFS_FILE"] = prefs;
        if (server != null) info.Environment["GAME_SERVER"] = server;
        return Process.Start(info);
    }

    /// <summary>A fresh PlayerPrefs file: a new player on a new install.</summary>
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "pp-" + Guid.NewGuid().ToString("N") + ".json");

    /// <summary>A returning player's PlayerPrefs file, with these ints and strings as JSON members.</summary>
    public static string Prefs(string ints, string strings)
    {
        var path = NewPrefs();
        File.WriteAllText(path, "{\"ints\":{" + ints + "},\"floats\":{},\"strings\":{" + strings + "}}");
        return path;
    }

    /// <summary>
    /// Plays the script (one command a line) and returns everything the host printed. With a delay,
    /// every connection to the server is held that many seconds first (a slow network).
    /// </summary>
    public static string Play(Server server, string script, string prefs = null, double delay = 0)
    {
        using var relay = delay > 0 ? new Relay(server.Port, TimeSpan.FromSeconds(delay)) : null;
        var p = Start(Dll("host", "Host"), Array.Empty<string>(), prefs ?? NewPrefs(), "127.0.0.1:" + (relay?.Port ?? server.Port));
        var output = p.StandardOutput.ReadToEndAsync();
        var errors = p.StandardError.ReadToEndAsync();
        p.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
        p.StandardInput.Close();
        if (!p.WaitForExit(180_000)) { p.Kill(true); throw new Exception("host did not quit:\n" + output.Result); }
        return output.Result + errors.Result;
    }
}

/// <summary>A loopback TCP relay to the server that holds each new connection for a while.</summary>
sealed class Relay : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public Relay(int target, TimeSpan delay)
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
                _ = Task.Run(async () =>
                {
                    using var c = client;
                    using var server = new TcpClient();
                    await Task.Delay(delay);
                    await server.ConnectAsync(IPAddress.Loopback, target);
                    NetworkStream a = c.GetStream(), b = server.GetStream();
                    await Task.WhenAny(a.CopyToAsync(b), b.CopyToAsync(a));
                });
            }
        });
    }

    public void Dispose() => listener.Stop();
}

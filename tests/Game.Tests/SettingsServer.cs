/*
 * Runs Python's http.server as a child process over the repository's stubs/Servers folder on a
 * free loopback port, and exposes its base URL. The constructor walks up from the test binaries to
 * the folder holding Game.slnx, starts the server, then polls the port until a TCP connect
 * succeeds. Dispose ends the process and waits for it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>The settings servers as the README runs them: a static file server over stubs/Servers on 127.0.0.1.</summary>
public sealed class SettingsServer : IDisposable
{
    readonly Process process;

    public string Url { get; private set; }

    public SettingsServer()
    {
        Url = "http://127.0.0.1:" + FreePort() + "/";
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
        process = Process.Start(new ProcessStartInfo("python3", "-m http.server " + new Uri(Url).Port + " --bind 127.0.0.1 --directory " + Path.Combine(dir, "stubs", "Servers"))
        {
            UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
        });
        // Polls up to 100 times, 50 ms apart (about five seconds), and returns even if the server
        // never answers.
        for (int i = 0; i < 100 && !Answers(); i++) System.Threading.Thread.Sleep(50);
    }

    /// <summary>An address on this machine where nothing answers.</summary>
    public static string Down { get { return "http://127.0.0.1:" + FreePort() + "/"; } }

    static int FreePort()
    {
        // Port 0 lets the OS pick an unused port, and stopping the listener releases it for the
        // server to bind.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    bool Answers()
    {
        try { using (var c = new TcpClient()) { c.Connect("127.0.0.1", new Uri(Url).Port); return true; } }
        catch (SocketException) { return false; }
    }

    public void Dispose()
    {
        // Kills the process only if it is still running; WaitForExit then waits for it to end
        // before its handle is disposed.
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
        process.Dispose();
    }
}

// The game server's stand-in for a test: python3's http.server serving stubs/weekly-challenge on a
// free loopback port, stopped when the test ends.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class Server : IDisposable
{
    public readonly string url;
    readonly Process process;

    public Server()
    {
        // Binding port 0 makes the OS pick a free loopback port, which is read back and released
        // for python3 to bind.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string folder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/weekly-challenge"));
        process = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory \"" + folder + "\"")
        {
            UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
        });
        // Empty handlers with asynchronous reads drain the redirected output and error pipes, so
        // the child does not block on a full pipe.
        process.OutputDataReceived += (s, e) => { };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        url = "http://127.0.0.1:" + port;
        // Polls every 100 ms until a connection succeeds, so the constructor returns only once the
        // server accepts connections; after 100 failed tries the filter stops matching and the
        // SocketException escapes.
        for (int tries = 0; ; tries++)
            try { using (new TcpClient("127.0.0.1", port)) return; }
            catch (SocketException) when (tries < 100) { Thread.Sleep(100); }
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}

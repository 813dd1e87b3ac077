// Starts the game server stand-in (stubs/GameServer) on a free port of this machine, with its own
// data folder; the game reaches it through GAME_SERVER_URL, set before AppInfo is first read.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Game.Tests
{
    public sealed class GameServerProcess : IDisposable
    {
        /// <summary>
        /// FreePort runs once, when the type is first used. Every server started in the run and the
        /// URL set below share that one port.
        /// </summary>
        static readonly int Port = FreePort();

        /// <summary>
        /// A module initializer runs before any other code in this test assembly. Reading Port here
        /// is what picks the port.
        /// </summary>
        [ModuleInitializer]
        internal static void PointTheGameAtTheTestServer()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port);
        }

        readonly Process process;

        public GameServerProcess(string dataDir)
        {
            // The path climbs five folders from the test output to the repository and then takes
            // the configuration name from the output's parent. For example, …/bin/Debug/net10.0/
            // gives stubs/GameServer/bin/Debug/net10.0/GameServer.dll.
            string dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/GameServer/bin",
                new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0/GameServer.dll"));
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(dll);
            info.ArgumentList.Add(Port.ToString());
            info.ArgumentList.Add(dataDir);
            process = Process.Start(info);
            // Output lines arrive on another thread, so Log is locked. A null line marks the end
            // of the stream and is not stored.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Log) Log.Add(e.Data); };
            process.BeginOutputReadLine();
            // Polls for a TCP connection up to 100 times, 100 ms apart (about 10 seconds). The
            // constructor returns even if the server never listens.
            for (int i = 0; i < 100 && !Listening(); i++) Thread.Sleep(100);
        }

        public readonly System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();

        static bool Listening()
        {
            try { using (TcpClient c = new TcpClient()) { c.Connect(IPAddress.Loopback, Port); return true; } }
            catch (SocketException) { return false; }
        }

        static int FreePort()
        {
            // Binding to port 0 lets the system choose a free port, which is read back and
            // released.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already gone. That case
            // is ignored, so Dispose never fails for it.
            try { process.Kill(); process.WaitForExit(); } catch (InvalidOperationException) { }
        }
    }
}

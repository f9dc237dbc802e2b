using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LordeLor.Tests
{
    /// <summary>
    /// Starts the already built stand-in server (ZentefenServer.exe, next to the tests or in
    /// stubs/ZentefenServer/bin/*/net48 of the repository) with mono on a free loopback port and
    /// a data folder of the tests (dati/, or the folder a derived fixture passes), and stops it on
    /// Dispose.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly int Porta;
        private readonly Process server;
        private readonly StringBuilder uscita = new StringBuilder();

        public ServerFixture() : this("dati")
        {
        }

        protected ServerFixture(string cartellaDati)
        {
            string exe = Trova("ZentefenServer.exe", Path.Combine("stubs", "ZentefenServer", "bin", "Debug", "net48"),
                Path.Combine("stubs", "ZentefenServer", "bin", "Release", "net48"));
            string dati = Trova(cartellaDati, Path.Combine("tests", "LordeLor.Tests"));
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            ProcessStartInfo psi = new ProcessStartInfo(windows ? exe : "mono",
                (windows ? "" : "\"" + exe + "\" ") + "\"" + dati + "\" " + Porta);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            server = Process.Start(psi);
            server.OutputDataReceived += (s, e) => { lock (uscita) uscita.AppendLine(e.Data); };
            server.ErrorDataReceived += (s, e) => { lock (uscita) uscita.AppendLine(e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            for (DateTime fine = DateTime.Now.AddSeconds(20); ; Thread.Sleep(100))
            {
                try
                {
                    using (TcpClient c = new TcpClient())
                        c.Connect(IPAddress.Loopback, Porta);
                    return;
                }
                catch (SocketException)
                {
                    if (server.HasExited || DateTime.Now > fine)
                    {
                        Dispose();
                        lock (uscita)
                            throw new InvalidOperationException("Il server non risponde sulla porta " + Porta + ": " + uscita);
                    }
                }
            }
        }

        /// <summary>
        /// The file or folder next to the test assembly, or under one of the relative folders of
        /// the first parent that has it.
        /// </summary>
        private static string Trova(string nome, params string[] cartelle)
        {
            // The tests may run from a shadow copy, so the folder is the application base.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (File.Exists(Path.Combine(dir, nome)) || Directory.Exists(Path.Combine(dir, nome)))
                return Path.Combine(dir, nome);
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                foreach (string c in cartelle)
                {
                    string p = Path.Combine(d.FullName, c, nome);
                    if (File.Exists(p) || Directory.Exists(p))
                        return p;
                }
            }
            throw new FileNotFoundException("Non trovato: " + nome + " (costruire stubs/ZentefenServer prima dei test)");
        }

        public virtual void Dispose()
        {
            try
            {
                if (!server.HasExited)
                {
                    server.Kill();
                    server.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException) { }
            server.Dispose();
        }
    }
}

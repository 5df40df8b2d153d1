/*
 * Runs AeosServer.exe under mono as a child process on a port taken from FreePort, with its
 * standard input and output redirected. An output event handler queues each stdout line, and
 * WaitFor takes lines from that queue until one starts with the wanted prefix. Lines passed over
 * while waiting are dropped. The constructor blocks until the server reports its naming context,
 * so Port is usable once construction returns. Send writes one command line and then waits the
 * same way. Dispose closes standard input, waits up to 10 s and kills the process if it is still
 * running.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Security.Tests
{
    /// <summary>The AEOS server stand-in run as its own process on a free port; commands go to its standard input.</summary>
    public sealed class AeosServerProcess : IDisposable
    {
        private readonly Process m_process;
        /// <summary>
        /// The output-reader thread fills this queue and WaitFor empties it, so lines are read in
        /// arrival order.
        /// </summary>
        private readonly BlockingCollection<string> m_lines = new BlockingCollection<string>();
        /// <summary>
        /// A field initialiser, so the port is chosen before the constructor builds the command
        /// line.
        /// </summary>
        public readonly int Port = FreePort();

        public AeosServerProcess()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AeosServer.exe");
            m_process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --port " + Port)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            // A null Data marks the end of the output stream and is not queued.
            m_process.OutputDataReceived += (s, e) => { if (e.Data != null) m_lines.Add(e.Data); };
            m_process.BeginOutputReadLine();
            WaitFor("naming context at");
        }

        /// <summary>Sends a command and returns the first line after it that starts with the prefix.</summary>
        public string Send(string command, string prefix, int seconds = 60)
        {
            m_process.StandardInput.WriteLine(command);
            return WaitFor(prefix, seconds);
        }

        public string WaitFor(string prefix, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            string line;
            // The wait is recomputed from the deadline on each pass; Math.Max keeps it at zero or
            // more. Once the deadline passes, TryTake still returns lines that are already queued,
            // and gives false only when the queue is empty.
            while (m_lines.TryTake(out line, (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds)))
                if (line.StartsWith(prefix))
                    return line;
            throw new TimeoutException("no line starting with " + prefix);
        }

        public static int FreePort()
        {
            // Port 0 makes the OS pick a free loopback port; the listener is stopped again so the
            // caller can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Closing standard input ends the command stream; a process still running after 10000
            // ms is killed.
            m_process.StandardInput.Close();
            if (!m_process.WaitForExit(10000))
                m_process.Kill();
            m_process.Dispose();
        }
    }
}

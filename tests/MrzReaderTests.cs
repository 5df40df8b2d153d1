/*
 * Runs a library's MRZ example program against serial ports that socat creates. Socat makes a
 * pseudo-terminal at a path and joins it to a command: first a reader program fed a three-line MRZ
 * file, then plain sleep, which never answers. Example runs the program on that path with a
 * preloaded library and returns its exit code and output, and Stop ends socat in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using Xunit;

namespace Security.Tests
{
    public class MrzReaderTests
    {
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        static Process Socat(string tty, string answer)
        {
            var p = Process.Start(new ProcessStartInfo("socat", $"PTY,link={tty},raw,echo=0 \"EXEC:{answer}\"") { UseShellExecute = false });
            // Polls up to 100 × 50 ms, five seconds, for socat's link and returns even if it never
            // appears.
            for (int i = 0; i < 100 && !File.Exists(tty); i++)
                System.Threading.Thread.Sleep(50);
            return p;
        }

        static void Stop(Process p)
        {
            // SIGTERM, which socat hands on to the program behind the pty
            Process.Start("kill", p.Id.ToString()).WaitForExit();
            // Waits at most five seconds; no kill follows.
            p.WaitForExit(5000);
        }

        // the library's example, with the modem-line ioctls let through on the stand-in's pty
        static (int code, string output) Example(string tty)
        {
            var psi = new ProcessStartInfo("mono", $"\"{Path.Combine(Bin, "RalreLia.Samples.Mrz.Example.exe")}\" {tty}")
            { UseShellExecute = false, RedirectStandardOutput = true };
            psi.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(Bin, "libptyioctl.so");
            using (Process p = Process.Start(psi))
            {
                // Output is read to the end before WaitForExit so a full pipe cannot stall the
                // child.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output);
            }
        }

        [Fact]
        public void ExampleListsPortsAndReadsMrzFromReaderOrTimesOut()
        {
            string dir = TestKey.TempDir(), mrzFile = Path.Combine(dir, "mrz.txt");
            File.WriteAllLines(mrzFile, new[] { "IDARE0123456789<<<<<<<<<<<<<<<", "8001014M3001019ARE<<<<<<<<<<<6", "AHMED<<ALI<<<<<<<<<<<<<<<<<<<<" });
            Process reader = Socat(Path.Combine(dir, "ttyIDBox"), $"mono {Path.Combine(Bin, "IDBoxOne.exe")} {mrzFile}");
            try
            {
                var (code, output) = Example(Path.Combine(dir, "ttyIDBox"));
                Assert.Equal(0, code);
                Assert.Contains("Serial ports: " + string.Join(" ", SerialPort.GetPortNames()), output);
                // The three lines must come back in order, each ended by CR LF.
                Assert.Contains("IDARE0123456789<<<<<<<<<<<<<<<\r\n8001014M3001019ARE<<<<<<<<<<<6\r\nAHMED<<ALI<<<<<<<<<<<<<<<<<<<<\r\n", output);
            }
            finally { Stop(reader); }

            // Nothing is ever written behind this pty, so the example must give up by itself,
            // exiting with 1.
            Process silent = Socat(Path.Combine(dir, "ttySilent"), "sleep 30");
            try
            {
                var (code, output) = Example(Path.Combine(dir, "ttySilent"));
                Assert.Equal(1, code);
                Assert.Contains("No MRZ read", output);
            }
            finally { Stop(silent); }
        }
    }
}

/*
 * Starts the card printer program for a test as a separate process and stops it afterwards. The
 * constructor writes two registry keys as values.xml files under the run's folder. One holds the
 * driver class, layout folder, encode type and ports, and the other sends the driver's output to a
 * printed subfolder. It then launches the program through setsid and xvfb-run with
 * MONO_REGISTRY_PATH on that tree. Job reads back a job the driver wrote, and Dispose ends the
 * process group before the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Security.Tests
{
    /// <summary>The card printer program started as a user would, under Xvfb, with its registry settings
    /// in a folder of its own, bound at an AEOS server stand-in.</summary>
    public sealed class CardPrinterRun : IDisposable
    {
        public readonly AeosServerProcess Server = new AeosServerProcess();
        public readonly string Folder = TestKey.TempDir();
        private readonly Process m_process;

        public CardPrinterRun(string cardEncodeType = "")
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string registry = Path.Combine(Folder, "registry", "LocalMachine", "software");
            // HostPortNr points the program at this run's server, while PortNr gets a second free
            // port; the default empty cardEncodeType writes an empty value.
            WriteValues(Path.Combine(registry, "obrovan", "aeos_cardprinter"),
                "<value name=\"PrinterDriver\" type=\"string\">com.obrovan.aeos.cardprinter.IDVisionPrinterDriver</value>",
                "<value name=\"Name\" type=\"string\">Test</value>",
                "<value name=\"LayoutDirectory\" type=\"string\">" + Path.Combine(bin, "layouts") + "</value>",
                "<value name=\"CardEncodeType\" type=\"string\">" + cardEncodeType + "</value>",
                "<value name=\"HostPortNr\" type=\"int\">" + Server.Port + "</value>",
                "<value name=\"PortNr\" type=\"int\">" + AeosServerProcess.FreePort() + "</value>");
            WriteValues(Path.Combine(registry, "idware", "idvision2"),
                "<value name=\"OutputDirectory\" type=\"string\">" + Path.Combine(Folder, "printed") + "</value>");
            // setsid puts xvfb-run, Xvfb and the program in one process group, ended together.
            ProcessStartInfo start = new ProcessStartInfo("setsid", "xvfb-run -a mono \"" + Path.Combine(bin, "cardprinter.exe") + "\"")
            {
                UseShellExecute = false, WorkingDirectory = Folder
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Folder, "registry");
            m_process = Process.Start(start);
        }

        private static void WriteValues(string key, params string[] values)
        {
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values>" + string.Concat(values) + "</values>");
        }

        /// <summary>The lines of the one printed job of this kind.</summary>
        public string[] Job(string kind)
        {
            // Job folders end in -kind; Single throws unless exactly one folder matches.
            return File.ReadAllLines(Path.Combine(Directory.GetDirectories(Path.Combine(Folder, "printed"), "*-" + kind).Single(), "job.txt"));
        }

        public void Dispose()
        {
            // The negative id addresses the whole process group led by setsid, so every program in
            // it gets SIGTERM.
            using (Process kill = Process.Start("kill", "-TERM -- -" + m_process.Id))
                kill.WaitForExit();
            // Waits at most ten seconds, then disposal goes on even if the program still runs.
            m_process.WaitForExit(10000);
            m_process.Dispose();
            Server.Dispose();
        }
    }
}

/*
 * Runs the documentscan program end to end for tests. DocumentScanRun copies its built files into
 * a temp folder and rewrites two settings files with this run's server port, a client port and
 * options. It then starts the program in a setsid process group under xvfb-run with a tray, waits
 * for the binding and reads the display the shell recorded. Tests drive the program from two
 * sides: server commands such as captureDocument, and xdotool clicks on the dialog and tray menu
 * on that display. CaptureDocument runs on a task because its reply only comes once the dialog is
 * answered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Ch.Elca.Iiop;
using omg.org.CosNaming;
using Xunit;

namespace Security.Tests
{
    /// <summary>The documentscan program started as a user would, from a copy of its folder with its
    /// settings pointed at an AEOS server stand-in, under Xvfb with a system tray (trayer).</summary>
    public sealed class DocumentScanRun : IDisposable
    {
        public const string Name = "capturedoc_test";
        public readonly AeosServerProcess Server = new AeosServerProcess();
        public readonly string Folder = TestKey.TempDir();
        public readonly string Images = TestKey.TempDir();
        public readonly Process Process;
        private readonly string[] m_display;

        public DocumentScanRun(bool autoAccept = false, string titleCase = "0")
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The program's output folder is found four levels above the test's base directory,
            // using the name of that directory's parent as the configuration folder, then net48.
            string program = Path.Combine(bin, "..", "..", "..", "..", "005_com", "documentscan", "bin", new DirectoryInfo(bin).Parent.Name, "net48");
            foreach (string f in Directory.GetFiles(program))
                File.Copy(f, Path.Combine(Folder, Path.GetFileName(f)));
            Edit("documentscan.exe.config", "<setting name=\"{0}\"[^>]*>\\s*<value>", "CaptureName", "Test", "HostPortNr", Server.Port,
                "ClientPortNr", AeosServerProcess.FreePort(), "TitleCase", titleCase);
            // autoAccept is a bool, so it is written as True or False.
            Edit("property.xml", "<key>{0}</key><value>", "AutoAccept", autoAccept, "DocumentImageLocation", Images);
            // setsid puts xvfb-run, Xvfb, the tray and the program in one process group, ended together.
            Process = Process.Start(new ProcessStartInfo("setsid", "xvfb-run -a sh -c 'echo \"$DISPLAY $XAUTHORITY\" > display; exec > out.txt 2>&1; " +
                "trayer --edge top --align left --widthtype request & sleep 2; exec mono documentscan.exe'") { UseShellExecute = false, WorkingDirectory = Folder });
            // The shell saves DISPLAY and XAUTHORITY to the file display and sends all later
            // output to out.txt. It starts trayer in the background and gives it two seconds
            // before exec turns the shell into the program.
            try
            {
                // The shell writes display before the program starts, so once the name is bound
                // the file is there; any failure disposes the run, ending the group and the
                // server, before rethrowing.
                Server.WaitFor("bound " + Name);
                m_display = File.ReadAllText(Path.Combine(Folder, "display")).Trim().Split(' ');
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>Sets the values of a settings file, each found by the pattern with its name.</summary>
        private void Edit(string file, string pattern, params object[] values)
        {
            string path = Path.Combine(Folder, file), text = File.ReadAllText(path);
            // values alternate name and value: {0} in the pattern becomes the name, group 1 keeps
            // the match, and the text up to the next < becomes the value. With AutoAccept and
            // true, <value>false becomes <value>True. The braces in ${1} keep a value starting
            // with a digit, such as a port, from joining the group number.
            for (int i = 0; i < values.Length; i += 2)
                text = Regex.Replace(text, "(" + string.Format(pattern, values[i]) + ")[^<]*", "${1}" + values[i + 1]);
            File.WriteAllText(path, text);
        }

        public string XDoTool(string arguments)
        {
            // timeout ends xdotool after 120 seconds, so a search --sync for a window that never
            // shows cannot hang the test; output is read to the end before WaitForExit.
            ProcessStartInfo info = new ProcessStartInfo("timeout", "120 xdotool " + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["DISPLAY"] = m_display[0];
            info.EnvironmentVariables["XAUTHORITY"] = m_display[1];
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>Clicks a button of the capture dialog once it shows; each control's window bears its text.</summary>
        public void Click(string button)
        {
            // The name is anchored at both ends, so it must match the whole window text, and only
            // the first window id found is clicked, 20 pixels right and 10 down inside it.
            string window = XDoTool("search --sync --onlyvisible --name \"^" + button + "$\"").Split('\n')[0];
            XDoTool("mousemove --window " + window + " 20 10 click 1");
        }

        /// <summary>Exit on the tray icon's menu: the icon sits at the tray's top left, the menu opens at the click.</summary>
        public void ExitFromTray()
        {
            XDoTool("mousemove 13 13 click 3");
            Thread.Sleep(1000);
            XDoTool("mousemove 60 26 click 1");
        }

        /// <summary>Calls captureDocument from the server; the task ends with the map that comes back.</summary>
        public Task<Dictionary<string, string>> CaptureDocument()
        {
            return Task.Run(() =>
            {
                // Send gets a long limit, 300, as the reply arrives only after the dialog closes.
                string result = Server.Send("captureDocument " + Name, "result", 300);
                // result: 5 entries gives 5, and five more lines starting with two spaces are
                // read. Each is split at its first " = ", so a value may hold " = " itself, and a
                // repeated key makes ToDictionary throw.
                int count = int.Parse(Regex.Match(result, @"result: (\d+) entries").Groups[1].Value);
                return Enumerable.Range(0, count).Select(i => Server.WaitFor("  ").Trim().Split(new[] { " = " }, 2, StringSplitOptions.None))
                    .ToDictionary(kv => kv[0], kv => kv[1]);
            });
        }

        /// <summary>Waits until the dialog has saved this many document images.</summary>
        public string[] WaitForImages(int count)
        {
            // Up to 1200 polls at 100 ms, about two minutes; the files are returned even if fewer
            // than count, so callers check the length.
            for (int i = 0; i < 1200 && Directory.GetFiles(Images).Length < count; i++) Thread.Sleep(100);
            return Directory.GetFiles(Images);
        }

        public void Dispose()
        {
            using (Process kill = Process.Start("kill", "-TERM -- -" + Process.Id))
                kill.WaitForExit();
            Process.WaitForExit(10000);
            Process.Dispose();
            Server.Dispose();
        }
    }

    public class DocumentScanTests
    {
        [Fact]
        public void StartsBindsKeepsRebindingAndExitsFromTheTray()
        {
            using (DocumentScanRun run = new DocumentScanRun())
            {
                Assert.Equal("names: " + DocumentScanRun.Name, run.Server.Send("list", "names:"));
                // The binding lost at the server comes back with the next round of the service.
                IiopChannel channel = new IiopChannel(0);
                ChannelServices.RegisterChannel(channel, false);
                try
                {
                    NamingContext naming = (NamingContext)RemotingServices.Connect(typeof(NamingContext), "corbaloc::localhost:" + run.Server.Port + "/JBoss/Naming/root");
                    naming.unbind(new[] { new NameComponent(DocumentScanRun.Name, "") });
                }
                finally
                {
                    ChannelServices.UnregisterChannel(channel);
                }
                run.Server.WaitFor("unbound " + DocumentScanRun.Name);
                run.Server.WaitFor("bound " + DocumentScanRun.Name, 90);

                // Exit from the tray must unbind the name and end the process within 20 seconds.
                run.ExitFromTray();
                run.Server.WaitFor("unbound " + DocumentScanRun.Name);
                Assert.True(run.Process.WaitForExit(20000));
            }
        }

        [Fact]
        public void CaptureDocumentScansThePageAndReturnsTheFieldsAndImageOnOk()
        {
            // The page goes in before the run starts, as the program takes FRENGINE_SCAN_FOLDER
            // from the environment it inherits.
            DalvitraScannerTests.PassportInScanner();
            // With TitleCase 1 the names come back as Sharma and Ravi Kumar rather than the
            // scanner's SHARMA and RAVI KUMAR.
            using (DocumentScanRun run = new DocumentScanRun(titleCase: "1"))
            {
                Task<Dictionary<string, string>> capture = run.CaptureDocument();
                string[] images = run.WaitForImages(1);
                run.Click("&Ok");
                Dictionary<string, string> map = capture.Result;
                Assert.Equal("Sharma", map["Surname"]);
                Assert.Equal("Ravi Kumar", map["GivenName"]);
                Assert.Equal("Sharma,  Ravi Kumar", map["FullName"]);
                Assert.Equal("IND", map["NationalityCode"]);
                Assert.Equal("Z12345678", map["DocumentNumber"]);
                Assert.Equal("1", map["DocumentType"]);
                Assert.Equal(new DateTime(1985, 3, 15), DateTime.Parse(map["DateOfBirth"]));
                Assert.Equal("com.obrovan.aeos.capturedocument.ByteArrayContainerImpl", map["DocumentImage"]);
                Assert.Equal("com.obrovan.aeos.capturedocument.ByteArrayContainerImpl", map["Image"]);
                using (Image saved = Image.FromFile(Assert.Single(images)))
                    Assert.Equal(1500, saved.Width);
            }
        }

        [Fact]
        public void ClearAndScanReadAgainAndCancelReturnsAnEmptyMap()
        {
            DalvitraScannerTests.PassportInScanner();
            using (DocumentScanRun run = new DocumentScanRun())
            {
                Task<Dictionary<string, string>> capture = run.CaptureDocument();
                run.WaitForImages(1);
                run.Click("Clear");
                Thread.Sleep(1000); // the next image gets a name of another second
                run.Click("Scan");
                Assert.Equal(2, run.WaitForImages(2).Length);
                // Scan again without Clear: the new image is saved too.
                Thread.Sleep(1000);
                run.Click("Scan");
                Assert.Equal(3, run.WaitForImages(3).Length);
                run.Click("&Cancel");
                Assert.Empty(capture.Result);
            }
        }

        [Fact]
        public void CaptureDocumentReadsTheChipAndAcceptsByItself()
        {
            // A blank page keeps the scanner ready, since DeviceReady is false without a folder,
            // so the fields must come from the chip; the card and reader are up before the program
            // starts.
            DalvitraScannerTests.PageInScanner(100, 100, g => { });
            using (SimulatedCard card = new SimulatedCard(discover: false))
            using (new CardInReader())
            using (DocumentScanRun run = new DocumentScanRun(autoAccept: true))
            {
                Dictionary<string, string> map = run.CaptureDocument().Result;
                Assert.Equal(card.Value("FullName"), map["GivenName"]);
                Assert.Equal(card.Value("IdNumber"), map["DocumentID"]);
                Assert.Equal(card.Value("CardNumber"), map["CardNumber"]);
                Assert.Equal("3", map["DocumentType"]);
                Assert.Equal("com.obrovan.aeos.capturedocument.ByteArrayContainerImpl", map["Image"]);
            }
        }

        [Fact]
        public void AFailedReadStillAcceptsByItself()
        {
            DalvitraScannerTests.PageInScanner(1500, 1060, g => { });
            // A blank page reads nothing, yet with AutoAccept the call still returns, with no
            // entries.
            using (DocumentScanRun run = new DocumentScanRun(autoAccept: true))
                Assert.Empty(run.CaptureDocument().Result);
        }

        [Fact]
        public void AddRemoteAddsOnTheCaptureService()
        {
            using (DocumentScanRun run = new DocumentScanRun())
                Assert.Equal("result: 42", run.Server.Send("addRemote " + DocumentScanRun.Name + " 2 40", "result"));
        }
    }
}

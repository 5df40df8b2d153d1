/*
 * Runs the ShowCaptureDevices program from a temporary folder holding a copy of it, its config,
 * CaptureServer.dll and a three-line CaptureDevices.txt. It then checks that the program lists all
 * devices, followed by the devices of each kind. The program clears the screen and waits for a
 * key, so it is started inside script to get a terminal and fed one key once its prompt appears.
 * Its output is then split on the section headings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace Security.Tests
{
    public class ShowCaptureDevicesTests
    {
        [Fact]
        public void ListsAllThenVisiblePhotoSignatureBinaryDevicesAndEndsOnAKey()
        {
            string dir = TestKey.TempDir(), bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string f in new[] { "ShowCaptureDevices.exe", "ShowCaptureDevices.exe.config", "CaptureServer.dll" })
                File.Copy(Path.Combine(bin, f), Path.Combine(dir, f));
            // The last three fields of each line set visibility for the photo, signature and
            // binary lists, in that order. The assertions below expect this: only CAM1 and SCN1
            // are photo devices, only PAD1 is a signature device, and only SCN1 is a binary
            // device.
            File.WriteAllLines(Path.Combine(dir, "CaptureDevices.txt"), new[] {
                "Camera;CAM1;1.0;capture display;hidden;hidden",
                "Pad;PAD1;2.0;hidden;capture;hidden",
                "Scanner;SCN1;3.0;capture;hidden;capture display" });

            // the program clears the screen and waits for a key: run it on a terminal (script's pty)
            var psi = new ProcessStartInfo("script", "-qec \"mono ShowCaptureDevices.exe\" /dev/null")
            { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            psi.EnvironmentVariables["TERM"] = "xterm";
            var output = new StringBuilder();
            using (Process p = Process.Start(psi))
            {
                p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                p.BeginOutputReadLine();
                try
                {
                    // Polls for the prompt every 100 ms for at most 150 rounds, about 15 seconds.
                    for (int i = 0; i < 150 && !output.ToString().Contains("<Press any key>"); i++)
                        System.Threading.Thread.Sleep(100);
                    // The program must still be waiting for a key at this point.
                    Assert.False(p.HasExited);
                    p.StandardInput.Write("x");
                    p.StandardInput.Flush();
                    Assert.True(p.WaitForExit(10000));
                }
                finally
                {
                    // Kills the process if it has not exited, so a hung run cannot outlive the
                    // test.
                    if (!p.HasExited) p.Kill();
                }
            }
            string text = output.ToString();
            Assert.Contains("Number of devices : 3", text);
            // Splitting on the four headings yields five parts when each appears once: the text
            // before All devices, then the all, photo, signature and binary sections in order.
            string[] parts = text.Split(new[] { "All devices:", "PHOTO devices", "SIGNATURE devices", "BINARY devices" }, StringSplitOptions.None);
            Assert.Equal(5, parts.Length);
            Assert.Contains("Camera", parts[1]); Assert.Contains("Pad", parts[1]); Assert.Contains("Scanner", parts[1]);
            Assert.Contains("CAM1", parts[2]); Assert.Contains("SCN1", parts[2]); Assert.DoesNotContain("PAD1", parts[2]);
            Assert.Contains("PAD1", parts[3]); Assert.DoesNotContain("CAM1", parts[3]); Assert.DoesNotContain("SCN1", parts[3]);
            Assert.Contains("SCN1", parts[4]); Assert.DoesNotContain("PAD1", parts[4]); Assert.DoesNotContain("CAM1", parts[4]);
        }
    }
}

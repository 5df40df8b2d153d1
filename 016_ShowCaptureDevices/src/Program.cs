/*
 * Creates a capture server object, asks it for a device count, and prints four tables: every entry
 * from the photo script query, then only the non-hidden entries from the photo, signature and
 * binary script queries. All four loops use that one count as their index bound. They also reuse
 * the same name, id, version and flag variables by reference, so each row shows whatever the
 * latest call wrote. The program then waits for a key before exiting.
 */
using System;

namespace ShowCaptureDevices
{
    class Program
    {
        static void Main(string[] args)
        {
            CaptureServer.ICaptureServer2 captureserverobject = new CaptureServer.CaptureServerClass();
            int numDevices;
            // With a count of zero, every loop is skipped and only the headers print.
            captureserverobject.GetNumCaptureScripts(out numDevices);

            // These are passed by ref to every info call, and C# requires ref arguments to be
            // assigned before the call.
            string name = "";
            string id = "";
            string version = "";
            bool hidden = false;
            bool capture = false;
            bool display = false;
            string s = "";


            // For W-DM devices
            string header1 = " id                Description           Identifier    Hidden    Displ.";
            string header2 = "-----------------------------------------------------------------------";

            Console.Clear();

            Console.WriteLine("Number of devices : " + numDevices, Console.WindowWidth, Console.WindowHeight);
            Console.WriteLine("Number of devices : " + numDevices, Console.WindowWidth, Console.WindowHeight);
            Console.WriteLine("");

            Console.WriteLine("All devices:");
            Console.WriteLine(header1);
            Console.WriteLine(header2);

            for (int i = 0; i < numDevices; i++)
            {
                // Hidden entries are included here.
                captureserverobject.GetPhotoScriptInfo(i, ref name, ref id, ref version, ref capture, ref hidden, ref display);
                s = "  {0} {1} {2} {3} {4}";
                // PadLeft right-aligns without truncating, so a name "Cam" becomes 23 spaces plus
                // "Cam", while a 30-character name overflows its column. The booleans print as
                // True or False.
                s = string.Format(s, i, name.PadLeft(26, ' '), id.PadLeft(20, ' '), hidden.ToString().PadLeft(8, ' '), display.ToString().PadLeft(8, ' '));
                Console.WriteLine(s);
            }

            Console.WriteLine("");

            // Display only non-hidden PHOTO devices
            Console.WriteLine("PHOTO devices");
            Console.WriteLine(header1);
            Console.WriteLine(header2);

            for (int i = 0; i < numDevices; i++)
            {
                captureserverobject.GetPhotoScriptInfo(i, ref name, ref id, ref version, ref capture, ref hidden, ref display);
                // The printed index is still the server's index i, so skipped hidden entries leave
                // gaps in the numbering.
                if (!hidden)
                {
                    s = "  {0} {1} {2} {3} {4}";
                    s = string.Format(s, i, name.PadLeft(26, ' '), id.PadLeft(20, ' '), hidden.ToString().PadLeft(8, ' '), display.ToString().PadLeft(8, ' '));
                    Console.WriteLine(s);
                }
            }

            Console.WriteLine("");

            // Display only non-hidden SIGNATURE devices
            Console.WriteLine("SIGNATURE devices");
            Console.WriteLine(header1);
            Console.WriteLine(header2);

            for (int i = 0; i < numDevices; i++)
            {
                // Signature entries are looked up with the same index range as the count from
                // GetNumCaptureScripts.
                captureserverobject.GetSigScriptInfo(i, ref name, ref id, ref version, ref capture, ref hidden, ref display);
                if (!hidden)
                {
                    s = "  {0} {1} {2} {3} {4}";
                    s = string.Format(s, i, name.PadLeft(26, ' '), id.PadLeft(20, ' '), hidden.ToString().PadLeft(8, ' '), display.ToString().PadLeft(8, ' '));
                    Console.WriteLine(s);
                }
            }

            Console.WriteLine("");

            // Display only non-hidden BINARY devices
            Console.WriteLine("BINARY devices");
            Console.WriteLine(header1);
            Console.WriteLine(header2);

            for (int i = 0; i < numDevices; i++)
            {
                captureserverobject.GetBinaryScriptInfo(i, ref name, ref id, ref version, ref capture, ref hidden, ref display);
                if (!hidden)
                {
                    s = "  {0} {1} {2} {3} {4}";
                    s = string.Format(s, i, name.PadLeft(26, ' '), id.PadLeft(20, ' '), hidden.ToString().PadLeft(8, ' '), display.ToString().PadLeft(8, ' '));
                    Console.WriteLine(s);
                }
            }
            Console.WriteLine("");
            Console.WriteLine("<Press any key>");
            // The loop checks for a key once per second, so exit can lag a keypress by up to a
            // second. The key is never read, so it stays in the input buffer.
            while (!Console.KeyAvailable)
            {
                System.Threading.Thread.Sleep(1000);
            }
        }
    }
}

/*
 * Sets up one test card. It copies the files of the example folder into a fresh temporary folder
 * and optionally rewrites the text of its card.txt. It then points the process-wide card-file
 * environment variable at that copy and, unless told not to, discovers readers. Because the
 * variable is shared by the whole process, tests that use it rely on parallel runs being turned
 * off in TestKeys.
 */
using System;
using System.IO;
using RalreLia.AE.ReadersMgt;

namespace Security.Tests
{
    /// <summary>A fresh copy of the example card file for one test, with the readers discovered.</summary>
    public class SimulatedCard : IDisposable
    {
        /// <summary>
        /// The folder is four levels up from the test output folder; only its top-level files are
        /// copied, not subfolders.
        /// </summary>
        public static readonly string ExampleDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "..", "..", "..", "..", "stubs", "UAE_IDCardLib", "example");
        public readonly string Dir;
        public readonly string CardFile;
        public readonly ReaderManagement Readers = new ReaderManagement();

        public SimulatedCard(Func<string, string> edit = null, bool discover = true)
        {
            Dir = TestKey.TempDir();
            foreach (string f in Directory.GetFiles(ExampleDir))
                File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
            CardFile = Path.Combine(Dir, "card.txt");
            // The edit works on the whole file text, so a Replace that matches nothing leaves the
            // card unchanged.
            if (edit != null) File.WriteAllText(CardFile, edit(File.ReadAllText(CardFile)));
            Environment.SetEnvironmentVariable("UAE_IDCARD_FILE", CardFile);
            if (discover) Readers.DiscoverReaders();
        }

        /// <summary>
        /// Looks the reader up anew on each access.
        /// </summary>
        public PCSCReader Reader => Readers.SelectIDCardReader();

        /// <summary>
        /// Returns the text after the first line that starts with key followed by " = ", or null if
        /// there is none. The file is read on every call, so changes the card has written are seen.
        /// </summary>
        public string Value(string key)
        {
            foreach (string line in File.ReadAllLines(CardFile))
                if (line.StartsWith(key + " = ")) return line.Substring(key.Length + 3);
            return null;
        }

        public void Dispose()
        {
            Readers.DisconnectAllReaders();
            Readers.CloseContext();
        }
    }
}

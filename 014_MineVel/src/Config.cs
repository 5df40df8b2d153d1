using System;
using System.Collections.Generic;
using System.IO;

namespace MineVel
{
    /// <summary>
    /// The library's settings, read once from MineVel.settings beside the assembly: one
    /// "name=value" a line, lines starting with # are comments. A missing name gives null.
    /// </summary>
    class Config
    {
        static Dictionary<string, string> settings;

        static string get(string name)
        {
            if (settings == null)
            {
                var read = new Dictionary<string, string>();
                string file = Path.Combine(Path.GetDirectoryName(typeof(Config).Assembly.Location), "MineVel.settings");
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    if (!line.StartsWith("#") && eq > 0)
                        read[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
                settings = read;
            }
            string value;
            return settings.TryGetValue(name, out value) ? value : null;
        }

        public static string getAbbyLoaction() { return get("AbbyyLocation"); }

        public static int getScannervalue() { return Convert.ToInt32(get("Scanner") ?? "0"); }

        public static string getMode() { return get("Mode"); }

        public static string getSaudiMode() { return get("SaudiMode"); }
    }
}

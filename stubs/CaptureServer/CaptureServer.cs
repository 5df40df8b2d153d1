// Stand-in for the CaptureServer COM object, which fronts the capture devices (cameras, signature
// pads, scanners). Its device scripts are read from a plain file named by the setting
// "CaptureDevicesFile" of the program's configuration (relative paths from the program's folder):
// one device a line, "name;id;version;photo;signature;binary", where each of the last three fields
// holds the flags the device has for that kind of capture: capture, hidden, display.
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace CaptureServer
{
    public interface ICaptureServer2
    {
        void GetNumCaptureScripts(out int count);
        void GetPhotoScriptInfo(int index, ref string name, ref string id, ref string version, ref bool capture, ref bool hidden, ref bool display);
        void GetSigScriptInfo(int index, ref string name, ref string id, ref string version, ref bool capture, ref bool hidden, ref bool display);
        void GetBinaryScriptInfo(int index, ref string name, ref string id, ref string version, ref bool capture, ref bool hidden, ref bool display);
    }

    public class CaptureServerClass : ICaptureServer2
    {
        readonly string[][] scripts;

        public CaptureServerClass()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["CaptureDevicesFile"]);
            scripts = File.ReadAllLines(file)
                .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(';').Select(f => f.Trim()).ToArray())
                .ToArray();
        }

        public void GetNumCaptureScripts(out int count) => count = scripts.Length;

        public void GetPhotoScriptInfo(int index, ref string name, ref string id, ref string version, ref bool capture, ref bool hidden, ref bool display) =>
            Info(index, 3, ref name, ref id, ref version, ref capture, ref hidden, ref display);

        public void GetSigScriptInfo(int index, ref string name, ref string id, ref string version, ref bool capture, ref bool hidden, ref bool display) =>
            Info(index, 4, ref name, ref id, ref version, ref capture, ref hidden, ref display);

        public void GetBinaryScriptInfo(int index, ref string name, ref string id, ref string version, ref bool capture, ref bool hidden, ref bool display) =>
            Info(index, 5, ref name, ref id, ref version, ref capture, ref hidden, ref display);

        void Info(int index, int kind, ref string name, ref string id, ref string version, ref bool capture, ref bool hidden, ref bool display)
        {
            string[] script = scripts[index];
            name = script[0];
            id = script[1];
            version = script[2];
            string[] flags = script[kind].Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            capture = flags.Contains("capture");
            hidden = flags.Contains("hidden");
            display = flags.Contains("display");
        }
    }
}

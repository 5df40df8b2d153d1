/*
 * The capture driver that DocumentScan creates by name with its DebugMode and TitleCase settings.
 * captureDocument opens the capture dialog (Capture.CaptureData) on a thread of its own that can
 * show a form (STA), waits until the dialog closes and returns its data: with TitleCase "1" the
 * names title-cased, and each image's bytes in a ByteArrayContainerImpl for the server.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace com.obrovan.aeos.capturedocument
{
    public class StandardDriver : CaptureDriver
    {
        private static readonly string[] NAME_KEYS = { "Surname", "GivenName", "MiddleName", "FullName" };

        private readonly bool m_debug;
        private readonly bool m_titleCase;

        public StandardDriver(String debugMode, String titleCase)
        {
            m_debug = "1".Equals(debugMode);
            m_titleCase = "1".Equals(titleCase);
            Trace.WriteLine("StandardDriver(debug=" + debugMode + ", titleCase=" + titleCase + ")");
        }

        public override Hashtable captureDocument()
        {
            Trace.WriteLine("captureDocument()");
            Hashtable data = null;
            Thread dialog = new Thread(() =>
            {
                Capture.RemoteCaptureDocument capture = new Capture.CaptureData();
                data = capture.getData();
                capture.Dispose(true);
            });
            dialog.SetApartmentState(ApartmentState.STA);
            dialog.Start();
            dialog.Join();

            Hashtable result = new Hashtable();
            if (data != null)
            {
                foreach (DictionaryEntry entry in data)
                {
                    object value = entry.Value;
                    if (value is byte[])
                    {
                        value = new ByteArrayContainerImpl((byte[])value);
                    }
                    else if (m_titleCase && value is string && Array.IndexOf(NAME_KEYS, entry.Key) >= 0)
                    {
                        value = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(((string)value).ToLower());
                    }
                    if (m_debug) Trace.WriteLine("captureDocument(): " + entry.Key + " = " + value);
                    result[entry.Key] = value;
                }
            }
            Trace.WriteLine("captureDocument(): " + result.Count + " entries");
            return result;
        }

        public override int addRemote(int int_1, int int_2)
        {
            return int_1 + int_2;
        }

        public override void Dispose()
        {
            Trace.WriteLine("StandardDriver.Dispose()");
        }
    }
}

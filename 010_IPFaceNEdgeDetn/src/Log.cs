/*
 * Appends diagnostic text to a file named log.txt. SaveErrorFile writes a timestamped header with
 * the caller's label, then the exception's full text and a blank line. SaveLogFile writes one
 * timestamped status line. SaveErrorFile opens the file in the executable's directory, while
 * SaveLogFile and both fallback handlers use a relative name resolved against the current working
 * directory, so these can be different files.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace IPFaceNEdgeDetn
{
    class Log
    {
        //Create log file and update error to it
        public static void SaveErrorFile(object method, Exception exception)
        {
            try
            {
                using (StreamWriter SW = new StreamWriter(new FileStream(System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\log.txt", FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
                {
                    SW.WriteLine(String.Format(DateTime.Now.ToShortDateString() + " (" + DateTime.Now.ToShortTimeString()) + ") " + method.ToString());
                    SW.WriteLine(exception.ToString());
                    SW.WriteLine("");
                }
            }
            catch (IOException)
            {
                // On an IOException nothing is written and the entry is dropped; the handler only
                // creates an empty file if none exists at the relative path.
                if (File.Exists("log.txt") == false)
                {
                    File.Create("log.txt").Dispose();
                }
            }
        }

        //Create log file and update messages to it
        public static void SaveLogFile(string status)
        {
            try
            {
                using (StreamWriter SW = new StreamWriter(new FileStream("log.txt", FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
                {
                    SW.WriteLine(String.Format("{0} ({1}) - Method: {2}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), status));
                }
            }
            catch (IOException)
            {
                if (File.Exists("log.txt") == false)
                {
                    File.Create("log.txt").Dispose();
                }
            }
        }
    }
}

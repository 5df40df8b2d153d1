/*
 * Appends timestamped entries to one text file in the running executable's folder, and deletes
 * that file and starts it anew once today is past its creation date plus 30 days, so the log rolls over about
 * monthly. SaveErrorFile, SaveIntLogFile and SaveLogFile share one sequence: check the flag, run
 * clearLog, open the file for append, write, and close it when the using block ends. If an
 * IOException is thrown, the entry is dropped and the file is only created when it is absent.
 * clearLog reports a failed delete through SaveErrorFile once, not again from inside that report. testLog
 * writes to a fixed file under C:\Temp and never runs the age check.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;

namespace MineVel
{
    public class Log
    {
        /// <summary>
        /// Computed once when the class is first used, from the folder of the process's executable;
        /// every file name below is joined to it with a backslash.
        /// </summary>
        public static string log_path = Path.GetDirectoryName(Application.ExecutablePath);

        [ThreadStatic]
        private static bool reportingClearFailure;

        /// <summary>
        /// Writes a header line with date, time and method.ToString(), then the exception's full
        /// text (type, message and stack trace), then a blank line that separates entries. A string
        /// passed as method is written unchanged, because string.ToString returns the string
        /// itself.
        /// </summary>
        public static void SaveErrorFile(object method, Exception exception, bool log_flag)
        {
            if (log_flag == true)
            {
                // The age check runs before the file is opened. If the old file is deleted here,
                // a new empty one is started with the current creation time.
                clearLog(log_flag);
                try
                {
                    if (Directory.Exists(log_path))
                    {
                        // FileMode.Append creates the file when it is missing and writes at its
                        // end. FileShare.ReadWrite lets other handles read or write the file while
                        // this writer holds it.
                        using (StreamWriter writer = new StreamWriter(new FileStream(log_path + ("\\DalvitraInterface_log.txt"),
                                                                                       FileMode.Append,
                                                                                       FileAccess.Write,
                                                                                       FileShare.ReadWrite)))
                        {
                            writer.WriteLine(string.Format("{0} ({1}) {2}",
                                                           DateTime.Now.ToShortDateString(),
                                                           DateTime.Now.ToShortTimeString(), method.ToString()));

                            writer.WriteLine(exception.ToString());
                            writer.WriteLine("");
                        }
                    }
                }
                catch (IOException)
                {
                    // Only the file's existence is ensured here. The entry that failed to write is
                    // not retried.
                    if (!File.Exists(log_path + ("\\DalvitraInterface_log.txt")))
                    {
                        File.Create(log_path + ("\\DalvitraInterface_log.txt")).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the log once its creation time plus 30 days is earlier than the start of today.
        /// Example: a file created on the 1st at 10:00 gets a limit of the 31st at 10:00. On the
        /// 31st, Today is midnight, so Compare gives a negative result and the file is kept. On the
        /// next day the result is positive and the file is deleted.
        /// </summary>
        private static void clearLog(bool log_flag)
        {
            try
            {
                string path = log_path + "\\DalvitraInterface_log.txt";

                if (File.Exists(path))
                {
                    DateTime creationTime = File.GetCreationTime(path);
                    DateTime assignedTime = DateTime.Today;
                    TimeSpan ts1 = new System.TimeSpan(30, 0, 0, 0);

                    DateTime newTime = creationTime.AddDays(30);
                    int result = DateTime.Compare(assignedTime, newTime);
                    // A positive result means today is strictly later than the limit. An equal or
                    // earlier day keeps the file.
                    if (result > 0)
                    {
                        File.Delete(log_path + "\\DalvitraInterface_log.txt");
                        File.Create(path).Dispose();
                        File.SetCreationTime(path, DateTime.Now);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure in the check or the delete is logged under the same flag.
                if (!reportingClearFailure)
                {
                    reportingClearFailure = true;
                    try
                    {
                        SaveErrorFile("Not Able to delete File", exception, log_flag);
                    }
                    finally
                    {
                        reportingClearFailure = false;
                    }
                }
            }
        }

        /// <summary>
        /// Save log to the log file for the method, receiving a integer parameter
        /// </summary>
        /// <param name="status">Integer status parameter received</param>
        public static void SaveIntLogFile(int status, bool log_flag)
        {
            // The integer is written in the same "Method:" slot and line format that SaveLogFile
            // uses for text, with no blank separator line.
            if (log_flag == true)
            {
                clearLog(log_flag);
                try
                {
                    if (Directory.Exists(log_path))
                    {
                        using (StreamWriter writer = new StreamWriter(new FileStream(log_path + ("\\DalvitraInterface_log.txt"),
                                                                                       FileMode.Append,
                                                                                       FileAccess.Write,
                                                                                       FileShare.ReadWrite)))
                        {
                            writer.WriteLine(string.Format("{0} ({1}) - Method: {2}",
                                                           DateTime.Now.ToShortDateString(),
                                                           DateTime.Now.ToShortTimeString(), status));
                        }
                    }
                }
                catch (IOException)
                {
                    if (!File.Exists(log_path + ("\\DalvitraInterface_log.txt")))
                    {
                        File.Create(log_path + ("\\DalvitraInterface_log.txt")).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The logger used throughout the scanner class. Each call writes one line: short date,
        /// short time in brackets, then the status text.
        /// </summary>
        public static void SaveLogFile(string status, bool log_flag)
        {
            if (log_flag == true)
            {
                clearLog(log_flag);
                try
                {
                    if (Directory.Exists(log_path))
                    {
                        using (StreamWriter writer = new StreamWriter(new FileStream(log_path + ("\\DalvitraInterface_log.txt"),
                                                                                       FileMode.Append,
                                                                                       FileAccess.Write,
                                                                                       FileShare.ReadWrite)))
                        {
                            writer.WriteLine(string.Format("{0} ({1}) - Method: {2}",
                                                           DateTime.Now.ToShortDateString(),
                                                           DateTime.Now.ToShortTimeString(), status));
                        }
                    }
                }
                catch (IOException)
                {
                    if (!File.Exists(log_path + ("\\DalvitraInterface_log.txt")))
                    {
                        File.Create(log_path + ("\\DalvitraInterface_log.txt")).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Only the existence of log_path gates the write, and the entry goes to the fixed C:\Temp
        /// file. No rollover check runs here.
        /// </summary>
        public static void testLog(string status, bool log_flag)
        {
            if (log_flag == true)
            {
                try
                {
                    if (Directory.Exists(log_path))
                    {
                        using (StreamWriter writer = new StreamWriter(new FileStream("C:\\Temp\\DalvitraInterface_log.txt",
                                                                                       FileMode.Append,
                                                                                       FileAccess.Write,
                                                                                       FileShare.ReadWrite)))
                        {
                            writer.WriteLine(string.Format("{0} ({1}) - Method: {2}",
                                                           DateTime.Now.ToShortDateString(),
                                                           DateTime.Now.ToShortTimeString(), status));
                        }
                    }
                }
                catch (IOException)
                {
                    // As in the other writers, the failed entry is lost and only the file's
                    // existence is ensured.
                    if (!File.Exists("C:\\Temp\\DalvitraInterface_log.txt") && Directory.Exists("C:\\Temp"))
                    {
                        File.Create("C:\\Temp\\DalvitraInterface_log.txt").Dispose();
                    }
                }
            }
        }
    }
}

/*
 * Writes an exception's Message, or a plain string, to the console; stack traces and inner
 * exceptions are not written.
 */
using System;

namespace RalreLia.AE.Utils
{
    public class ErrorLogger
    {
        public static void Log(System.Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        public static void Log(string message)
        {
            Console.WriteLine(message);
        }
    }
}

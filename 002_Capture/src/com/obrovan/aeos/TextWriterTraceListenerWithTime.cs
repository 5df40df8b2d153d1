/*
 * Writes each trace line with the current local date and time in front of it. Every constructor
 * hands its arguments straight to the base listener, so output goes to the same stream, file or
 * writer it would get without the timestamp.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace com.obrovan.aeos
{
    /// <summary>
    /// A simple class to write the timestamp to the trace messages.
    /// </summary>
    /// <remarks>
    /// The write method of the class TextWriterTraceListener is not sealed, 
    /// so we can simply override it and add the desire functionality.
    /// </remarks>
    public class TextWriterTraceListenerWithTime : TextWriterTraceListener
    {
        public TextWriterTraceListenerWithTime() : base()
        {
        }

        public TextWriterTraceListenerWithTime(Stream stream) : base(stream)
        {
        }

        public TextWriterTraceListenerWithTime(string path) : base(path)
        {
        }

        public TextWriterTraceListenerWithTime(TextWriter writer) : base(writer)
        {
        }

        public TextWriterTraceListenerWithTime(Stream stream, string name) : base(stream, name)
        {
        }

        public TextWriterTraceListenerWithTime(string path, string name) : base(path, name)
        {
        }

        public TextWriterTraceListenerWithTime(TextWriter writer, string name) : base(writer, name)
        {
        }

        /// <summary>
        /// The timestamp and the space go through this listener's own Write before the message, so
        /// all three end up in the same output. Only WriteLine calls get a timestamp, since plain
        /// Write calls are not overridden. The time is formatted with the current culture.
        /// </summary>
        public override void WriteLine(string message)
        {
            Write(DateTime.Now.ToString());
            Write(" ");
            base.WriteLine(message);
        }
    }
}

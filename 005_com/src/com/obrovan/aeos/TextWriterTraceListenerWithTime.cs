/*
 * Stamps each WriteLine with the current local time, in the current culture's default format,
 * followed by a space and then the message. Write calls pass through without a stamp. The
 * constructors only forward their arguments to the base listener.
 */
using System;
using System.Diagnostics;

namespace com.obrovan.aeos {
	public class TextWriterTraceListenerWithTime : System.Diagnostics.TextWriterTraceListener
	{
		public TextWriterTraceListenerWithTime ()
		{
		}

		public TextWriterTraceListenerWithTime (System.IO.Stream stream) : base (stream)
		{
		}

		public TextWriterTraceListenerWithTime (string path) : base (path)
		{
		}

    public TextWriterTraceListenerWithTime (System.IO.TextWriter writer) : base (writer)
    {
    }

    public TextWriterTraceListenerWithTime (System.IO.Stream stream, string name) : base (stream, name)
    {
    }

    public TextWriterTraceListenerWithTime (string path, string name) : base (path, name)
    {
    }

    public TextWriterTraceListenerWithTime (System.IO.TextWriter writer, string name) : base (writer, name)
    {
    }

    public override void WriteLine(String message)
    {
      base.Write(DateTime.Now.ToString());
      base.Write(" ");
      base.WriteLine(message);
    }
  }
}

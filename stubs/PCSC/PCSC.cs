/*
 * Stand-in for the pcsc-sharp package (namespace PCSC), which no registry serves: only the members
 * that DalvitraScanner calls, each a P/Invoke to Debian's libpcsclite (the PC/SC middleware that
 * talks to pcscd). On Linux a DWORD or LONG of pcsclite is a native long, so it is passed as IntPtr.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PCSC
{
    public enum SCardScope { User = 0, Terminal = 1, System = 2 }
    public enum SCardShareMode { Exclusive = 1, Shared = 2, Direct = 3 }
    [Flags] public enum SCardProtocol { Unset = 0, T0 = 1, T1 = 2, Raw = 4, Any = T0 | T1 }
    public enum SCardReaderDisposition { Leave = 0, Reset = 1, Unpower = 2, Eject = 3 }

    public enum SCardError : uint
    {
        Success = 0,
        NoService = 0x8010001D,
        NoReadersAvailable = 0x8010002E,
        NoSmartcard = 0x8010000C,
    }

    public class PCSCException : Exception
    {
        /// <summary>
        /// Here the message is only the hex error code, while pcsc-sharp's PCSCException carries a
        /// readable description of the error, so message text differs between the two.
        /// </summary>
        public PCSCException(SCardError error) : base("PC/SC error 0x" + ((uint)error).ToString("X8")) { SCardError = error; }
        public SCardError SCardError { get; }
    }

    static class Native
    {
        const string Lib = "libpcsclite.so.1";

        [DllImport(Lib)] public static extern IntPtr SCardEstablishContext(IntPtr scope, IntPtr r1, IntPtr r2, out IntPtr context);
        [DllImport(Lib)] public static extern IntPtr SCardReleaseContext(IntPtr context);
        [DllImport(Lib)] public static extern IntPtr SCardListReaders(IntPtr context, string groups, byte[] readers, ref IntPtr length);
        [DllImport(Lib)] public static extern IntPtr SCardConnect(IntPtr context, string reader, IntPtr shareMode, IntPtr protocols, out IntPtr card, out IntPtr activeProtocol);
        [DllImport(Lib)] public static extern IntPtr SCardDisconnect(IntPtr card, IntPtr disposition);

        public static SCardError Code(IntPtr rc) { return (SCardError)(uint)rc.ToInt64(); }
    }

    public class SCardContext : IDisposable
    {
        internal IntPtr Handle;

        public void Establish(SCardScope scope)
        {
            SCardError rc = Native.Code(Native.SCardEstablishContext((IntPtr)scope, IntPtr.Zero, IntPtr.Zero, out Handle));
            if (rc != SCardError.Success)
                throw new PCSCException(rc);
        }

        /// <summary>The names of the connected readers; empty when there is none.</summary>
        public string[] GetReaders()
        {
            IntPtr length = IntPtr.Zero;
            SCardError rc = Native.Code(Native.SCardListReaders(Handle, null, null, ref length));
            if (rc == SCardError.NoReadersAvailable)
                return new string[0];
            if (rc != SCardError.Success)
                throw new PCSCException(rc);
            var buffer = new byte[length.ToInt64()];
            rc = Native.Code(Native.SCardListReaders(Handle, null, buffer, ref length));
            if (rc != SCardError.Success)
                throw new PCSCException(rc);
            return Encoding.UTF8.GetString(buffer).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
                Native.SCardReleaseContext(Handle);
            Handle = IntPtr.Zero;
        }
    }

    public class SCardReader : IDisposable
    {
        readonly SCardContext context;
        IntPtr card;

        public SCardReader(SCardContext context) { this.context = context; }

        public SCardError Connect(string readerName, SCardShareMode mode, SCardProtocol protocols)
        {
            // The active protocol that pcsclite reports is dropped and the reader name is not
            // kept, while pcsc-sharp's SCardReader stores both after connecting, in ActiveProtocol
            // and ReaderName.
            return Native.Code(Native.SCardConnect(context.Handle, readerName, (IntPtr)mode, (IntPtr)protocols, out card, out IntPtr active));
        }

        public SCardError Disconnect(SCardReaderDisposition disposition)
        {
            if (card == IntPtr.Zero)
                return SCardError.Success;
            SCardError rc = Native.Code(Native.SCardDisconnect(card, (IntPtr)disposition));
            card = IntPtr.Zero;
            return rc;
        }

        public void Dispose() { Disconnect(SCardReaderDisposition.Leave); }
    }
}

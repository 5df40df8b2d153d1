/*
 * Pairs a native pointer with a length in a sequentially laid out struct for interop, so field
 * order matters; Empty returns a zero pointer and zero length.
 */
using System;
using System.Runtime.InteropServices;

namespace RalreLia.AE
{
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi), Serializable]
    internal struct WrappedByteArray
    {
        internal IntPtr Value;
        internal int Length;

        public static WrappedByteArray Empty
        {
            get
            {
                WrappedByteArray tInst = new WrappedByteArray();
                tInst.Length = 0;
                tInst.Value = IntPtr.Zero;
                return tInst;
            }
        }
    }
}

/*
 * Declares the managed view of a COM image-capture control. It covers a coclass whose extern
 * methods are dispatched through IDispatch by DispId, the dispatch interface that coclass exposes,
 * and its outgoing event interface. When the control raises CaptureStart, CaptureEnd or
 * CaptureCancel, the call lands on a sink object that implements _DIDCapt2XEvents and invokes the
 * delegate stored in the matching field. Parameters are keyed by strings: GetParam and SetParam
 * carry VARIANT values, while GetStrParam and SetStrParam carry BSTR strings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDCAPT2XLib
{
	/// <summary>
	/// The delegate takes no parameters, so subscribers learn only that a cancel happened and get
	/// no capture data; ComVisible(false) keeps it out of COM exports, as with the other two
	/// delegates.
	/// </summary>
	[ComVisible(false)]
	public delegate void _DIDCapt2XEvents_CaptureCancelEventHandler();

	[ComVisible(false)]
	public delegate void _DIDCapt2XEvents_CaptureEndEventHandler();

	[ComVisible(false)]
	public delegate void _DIDCapt2XEvents_CaptureStartEventHandler();

	/// <summary>
	/// Each handler field is public and starts null, and a null field makes the matching event a
	/// no-op, so code can attach or replace a handler by assigning the field directly.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DIDCapt2XEvents_SinkHelper : _DIDCapt2XEvents
	{
		// Fields
		public _DIDCapt2XEvents_CaptureCancelEventHandler m_CaptureCancelDelegate;
		public _DIDCapt2XEvents_CaptureEndEventHandler m_CaptureEndDelegate;
		public _DIDCapt2XEvents_CaptureStartEventHandler m_CaptureStartDelegate;
		/// <summary>
		/// The constructor sets this to zero, and nothing in this file assigns any other value.
		/// </summary>
		public int m_dwCookie;

		// Methods
		public void CaptureCancel()
		{
			// Checking for null first keeps an event with no subscriber from throwing a
			// NullReferenceException inside the COM callback.
			if (this.m_CaptureCancelDelegate != null)
			{
				this.m_CaptureCancelDelegate();
			}
		}

		public void CaptureEnd()
		{
			if (this.m_CaptureEndDelegate != null)
			{
				this.m_CaptureEndDelegate();
			}
		}

		public void CaptureStart()
		{
			if (this.m_CaptureStartDelegate != null)
			{
				this.m_CaptureStartDelegate();
			}
		}

		/// <summary>
		/// Being internal, this constructor lets only code in this assembly create sinks. It resets
		/// the cookie and all three delegates explicitly, although these are already the field
		/// defaults.
		/// </summary>
		internal _DIDCapt2XEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_CaptureStartDelegate = null;
			this.m_CaptureEndDelegate = null;
			this.m_CaptureCancelDelegate = null;
		}
	}

    /// <summary>
    /// Because the class is ComImport and its methods have no bodies, new creates the object
    /// through COM from this Guid, and every call is forwarded to the control. ComSourceInterfaces
    /// takes a list ended by two nulls, here naming only _DIDCapt2XEvents as the event source. The
    /// flags mark the class as creatable, licensed and a control.
    /// </summary>
    [Guid("0ABCCAF8-2281-11D5-9660-0050DA3805D7"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("IDCAPT2XLib._DIDCapt2XEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed | TypeLibTypeFlags.FControl), ComImport()]
    public class IDCapt2XClass : _DIDCapt2X, IDCapt2X, _DIDCapt2XEvents_Event
    {
        // Methods
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void AboutBox();
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void CaptureDialog();
        [DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void CaptureImageClear();
        [DispId(0x0a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void CaptureImageRefresh();
        /// <summary>
        /// The result is marshaled as a VARIANT, so its runtime type depends on what the control
        /// returns; SetParam passes its value the same way.
        /// </summary>
        [DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetParam([MarshalAs(UnmanagedType.BStr)] string strDesc);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetStrParam([MarshalAs(UnmanagedType.BStr)] string strDesc);
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool SetParam([MarshalAs(UnmanagedType.BStr)] string strDesc, [MarshalAs(UnmanagedType.Struct)] object varValue);
        [DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool SetStrParam([MarshalAs(UnmanagedType.BStr)] string strDesc, [MarshalAs(UnmanagedType.BStr)] string strValue);
        [DispId(12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void SetupDialog(short sUserLevel);
    }

	/// <summary>
	/// Because this interface is dispatch-only, calls resolve by DispId at run time. These numbers
	/// must therefore match the ones on IDCapt2XClass, which repeats them member by member.
	/// </summary>
	[ComImport(), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), Guid("0ABCCAF6-2281-11D5-9660-0050DA3805D7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DIDCapt2X
    {
        // Methods
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AboutBox();
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CaptureDialog();
        [DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CaptureImageClear();
        [DispId(0x0a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CaptureImageRefresh();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(14)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetParam([MarshalAs(UnmanagedType.BStr)] string strDesc);
        [DispId(0x10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetStrParam([MarshalAs(UnmanagedType.BStr)] string strDesc);
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SetParam([MarshalAs(UnmanagedType.BStr)] string strDesc, [MarshalAs(UnmanagedType.Struct)] object varValue);
        [DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SetStrParam([MarshalAs(UnmanagedType.BStr)] string strDesc, [MarshalAs(UnmanagedType.BStr)] string strValue);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(12)]
        void SetupDialog(short sUserLevel);
    }

	/// <summary>
	/// The control calls this outgoing interface, with DispIds 1, 2 and 3 mapping to CaptureStart,
	/// CaptureEnd and CaptureCancel; the sink helper implements it.
	/// </summary>
	[ComImport(), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0ABCCAF7-2281-11D5-9660-0050DA3805D7")]
    public interface _DIDCapt2XEvents
    {
        // Methods
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CaptureCancel();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void CaptureEnd();
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CaptureStart();
    }

	/// <summary>
	/// The members take the implicit values 0 and 1 in declaration order, so inserting or
	/// reordering members changes the numbers they carry.
	/// </summary>
	public enum enumImageMedia
	{
		EXT_FILE,
		MEMORY
	}

	/// <summary>
	/// The same implicit numbering applies here: PHOTO is 0 and SIGNATURE is 1.
	/// </summary>
	public enum enumObjectType
	{
		PHOTO,
		SIGNATURE
	}
}

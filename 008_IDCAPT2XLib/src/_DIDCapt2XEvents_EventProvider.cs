/*
 * Lets managed handlers receive start, end and cancel events from a COM object that exposes
 * connection points. The connection point is looked up on the first add, and each handler gets its
 * own sink helper registered with Advise. Removing a handler unregisters its helper by cookie.
 * After the last helper is removed, the connection point is released and the provider returns to
 * its unconnected state, so a later add connects again.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace IDCAPT2XLib
{
	#region _DIDCapt2XEvents_EventProvider Class
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed partial class _DIDCapt2XEvents_EventProvider : _DIDCapt2XEvents_Event, IDisposable
	{
		/// <summary>
		/// Set by the constructor and kept for the provider's lifetime, so Init can find the
		/// connection point again after a full release.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per added handler across all three events; it is null before the
		/// first add and after the last removal.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// A null value means not connected, and each add tests it to decide whether Init must run.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;



		#region Constructor
		public _DIDCapt2XEvents_EventProvider(Object objSource)
		{
			// The cast throws if the source lacks IConnectionPointContainer; no COM connection is
			// made until a handler is added.
			m_ConnectionPointContainer = (IConnectionPointContainer)objSource;
		}
		#endregion

		#region Initialization of the _DIDCapt2XEvents_EventProvider
		private void Init()
		{
			IConnectionPoint pConnectionPoint = null;
			Guid _DIDCapt2XEvents_Guid = new Guid("0abccaf7-2281-11d5-9660-0050da3805d7");
			// Looks up the connection point for the event interface identified by this GUID.
			m_ConnectionPointContainer.FindConnectionPoint(ref _DIDCapt2XEvents_Guid, out pConnectionPoint);

			m_ConnectionPoint = (IConnectionPoint)pConnectionPoint;
			// A fresh list replaces any earlier one, which is already null after the final
			// removal.
			m_aEventSinkHelpers = new ArrayList();
		}
		#endregion

		#region _DIDCapt2XEvents_Event Implementation

		#region CaptureStart member
		public void add_CaptureStart(_DIDCapt2XEvents_CaptureStartEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DIDCapt2XEvents_SinkHelper helper = new _DIDCapt2XEvents_SinkHelper();
				int cookie;
				// Each handler is advised separately, so adding the same handler twice produces
				// two registrations and two callbacks.
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_CaptureStartDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		public void remove_CaptureStart(_DIDCapt2XEvents_CaptureStartEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				// The count is read before RemoveAt, and the break that follows stops the loop
				// from indexing past the shortened list.
				int count = m_aEventSinkHelpers.Count;
				for (int index = 0 ; index < count ; ++index)
				{
					_DIDCapt2XEvents_SinkHelper helper = (_DIDCapt2XEvents_SinkHelper)m_aEventSinkHelpers[index];
					// Only helpers whose CaptureStart delegate is set can match, and only the
					// first match is removed.
					if (helper.m_CaptureStartDelegate != null && helper.m_CaptureStartDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						// Because count was taken before removal, a value of 1 means the list is
						// now empty.
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}

						break;
					}
				}
			}
		}
		#endregion

		#region CaptureEnd member
		public void add_CaptureEnd(_DIDCapt2XEvents_CaptureEndEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DIDCapt2XEvents_SinkHelper helper = new _DIDCapt2XEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_CaptureEndDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		public void remove_CaptureEnd(_DIDCapt2XEvents_CaptureEndEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int count = m_aEventSinkHelpers.Count;
				for (int index = 0 ; index < count ; ++index)
				{
					_DIDCapt2XEvents_SinkHelper helper = (_DIDCapt2XEvents_SinkHelper)m_aEventSinkHelpers[index];
					// Matching works as for CaptureStart: only the first helper holding an equal
					// CaptureEnd delegate is removed.
					if (helper.m_CaptureEndDelegate != null && helper.m_CaptureEndDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}

						break;
					}
				}
			}
		}
		#endregion

		#region CaptureCancel member
		public void add_CaptureCancel(_DIDCapt2XEvents_CaptureCancelEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DIDCapt2XEvents_SinkHelper helper = new _DIDCapt2XEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_CaptureCancelDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		public void remove_CaptureCancel(_DIDCapt2XEvents_CaptureCancelEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int count = m_aEventSinkHelpers.Count;
				for (int index = 0 ; index < count ; ++index)
				{
					_DIDCapt2XEvents_SinkHelper helper = (_DIDCapt2XEvents_SinkHelper)m_aEventSinkHelpers[index];
					// Matching works as for CaptureStart, but against the CaptureCancel delegate.
					if (helper.m_CaptureCancelDelegate != null && helper.m_CaptureCancelDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}

						break;
					}
				}
			}
		}
		#endregion

		#endregion

		#region IDisposable Implementation
		public void Dispose()
		{
			Finalize();
			// Finalization is suppressed only after the cleanup has run.
			GC.SuppressFinalize(this);
		}
		#endregion
	}
	#endregion
}

/*
 * Declares the COM interop surface for a converter object, including its outgoing NotifyChanged
 * event and the managed wiring for subscribing to it. A subscription goes through the event
 * provider. On the first add, the provider looks up the container's connection point. Each handler
 * is wrapped in a sink helper that is advised to that connection point, and the cookie it gets
 * back is stored. The sink forwards each COM NotifyChanged call to its handler. Removing a handler
 * unadvises its sink, and removing the last one releases the connection point so a later add
 * starts fresh.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace VCIIMSCBConverterLib
{
	/// <summary>
	/// Outgoing dispatch interface that the COM object calls on advised sinks. Both NotifyChanged
	/// arguments are passed by reference, so a handler can write values back to the caller.
	/// </summary>
	[ComImport, Guid("0A6248A1-677E-11D4-B8D8-00104B88648D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType((short)((TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible) | TypeLibTypeFlags.FDispatchable))]
	public interface __cVCIIMSCBConverter
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
		void NotifyChanged([In, Out, MarshalAs(UnmanagedType.Struct)] ref object io_pvChangeType, [In, Out] ref int io_plError);
	}

	/// <summary>
	/// ClassInterfaceType.None means COM sees only the implemented event interface on the object
	/// passed to Advise.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class __cVCIIMSCBConverter_SinkHelper : __cVCIIMSCBConverter
	{
		/// <summary>
		/// While this is null, incoming notifications are silently ignored.
		/// </summary>
		public __cVCIIMSCBConverter_NotifyChangedEventHandler m_NotifyChangedDelegate;
		/// <summary>
		/// Holds the value returned by Advise, which Unadvise needs to detach exactly this sink.
		/// </summary>
		public int m_dwCookie;

		internal __cVCIIMSCBConverter_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_NotifyChangedDelegate = null;
		}

		public void NotifyChanged(ref object io_pvChangeType, ref int io_plError)
		{
			if (this.m_NotifyChangedDelegate == null)
			{
				return;
			}
			else
			{
				// The refs are passed through, so any changes the handler makes reach the COM
				// caller.
				this.m_NotifyChangedDelegate(ref io_pvChangeType, ref io_plError);
				return;
			}
		}
	}

	[ComVisible(false)]
	public delegate void __cVCIIMSCBConverter_NotifyChangedEventHandler([In, Out, MarshalAs(UnmanagedType.Struct)] ref object io_pvChangeType, [In, Out] ref int io_plError);

	[ComImport, Guid("0A62489F-677E-11D4-B8D8-00104B88648D"), TypeLibType((short)(((TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual) | TypeLibTypeFlags.FNonExtensible) | TypeLibTypeFlags.FDispatchable))]
	public interface _cVCIIMSCBConverter
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809345)]
		void PostInitialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref CIMSBaseLib.IIMSCBCallerDisp in_rtIMSCBCaller);
	}

	internal sealed partial class __cVCIIMSCBConverter_EventProvider : __cVCIIMSCBConverter_Event, IDisposable
	{
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one helper per add call. It is null before the first add and again after the last
		/// helper is removed.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		private UCOMIConnectionPoint m_ConnectionPoint;

		public __cVCIIMSCBConverter_EventProvider(object container)
		{
			this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer)container;
		}

		/// <summary>
		/// Called under the lock from add_NotifyChanged whenever no connection point is held. It
		/// also creates an empty helper list.
		/// </summary>
		private void Init()
		{
			UCOMIConnectionPoint connectionPoint = null;
			Guid eventsGuid = new Guid(new byte[] { 0xa1, 0x48, 0x62, 10, 0x7e, 0x67, 0xd4, 0x11, 0xb8, 0xd8, 0, 0x10, 0x4b, 0x88, 100, 0x8d });
			this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
			this.m_ConnectionPoint = (UCOMIConnectionPoint)connectionPoint;
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each call advises a new sink, even for a handler already added. Adding the same handler
		/// twice gives two notifications, and each remove call detaches only one of them.
		/// </summary>
		public void add_NotifyChanged(__cVCIIMSCBConverter_NotifyChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				__cVCIIMSCBConverter_SinkHelper sinkHelper = new __cVCIIMSCBConverter_SinkHelper();
				int cookie = 0;
				// Advise runs before the delegate is stored, so a notification arriving in between
				// hits a null delegate and is dropped.
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_NotifyChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
		}

		public void remove_NotifyChanged(__cVCIIMSCBConverter_NotifyChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers == null)
				{
					return;
				}
				// The count is read before removal, so the check below sees the old size. For
				// example, with one helper, count is 1, and removing it releases the connection
				// point.
				int count = this.m_aEventSinkHelpers.Count;
				int index = 0;
				if (index >= count)
				{
					return;
				}
				else
				{
					do
					{
						__cVCIIMSCBConverter_SinkHelper sinkHelper = (__cVCIIMSCBConverter_SinkHelper)this.m_aEventSinkHelpers[index];
						// Delegate equality compares target and method, so a separately created
						// delegate for the same method and target still matches.
						if (sinkHelper.m_NotifyChangedDelegate != null && sinkHelper.m_NotifyChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(index);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count <= 1)
							{
								// Clearing both fields makes the next add_NotifyChanged call Init
								// again.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
						index++;
					} while (index < count);
				}
			}
		}

		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0A6248A1-677E-11D4-B8D8-00104B88648D"), TypeLibType((short)0x1050), ComVisible(false)]
	public interface __cVCIIMSCBConverter_Event
	{
		void add_NotifyChanged(__cVCIIMSCBConverter_NotifyChangedEventHandler in_handler);
		void remove_NotifyChanged(__cVCIIMSCBConverter_NotifyChangedEventHandler in_handler);
	}

	[Guid("0A6248A0-677E-11D4-B8D8-00104B88648D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface cVCIIMSCBConverter : _cVCIIMSCBConverter
	{
	}

	/// <summary>
	/// The COM coclass, with ComSourceInterfaces naming the outgoing NotifyChanged interface.
	/// PostInitialize takes the caller object by reference.
	/// </summary>
	[ComImport, ClassInterface(ClassInterfaceType.None), Guid("0A6248A0-677E-11D4-B8D8-00104B88648D"), TypeLibType((short)2), ComSourceInterfaces("VCIIMSCBConverterLib.__cVCIIMSCBConverter\0\0")]
	public class cVCIIMSCBConverterClass : _cVCIIMSCBConverter, cVCIIMSCBConverter, __cVCIIMSCBConverter_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809345)]
		public virtual extern void PostInitialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref CIMSBaseLib.IIMSCBCallerDisp in_rtIMSCBCaller);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void add_NotifyChanged(__cVCIIMSCBConverter_NotifyChangedEventHandler in_handler);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void remove_NotifyChanged(__cVCIIMSCBConverter_NotifyChangedEventHandler in_handler);
	}
}

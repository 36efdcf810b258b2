/*
 * Wraps a COM telnet control for .NET. CTelnetClass and the _CTelnet interface forward property
 * accessors and the connect, close, send and receive calls to the native object by dispatch ID.
 * The event provider links managed NotifyError handlers to the object's connection point. Each
 * added handler gets its own sink helper, which is registered with Advise and kept with its
 * cookie; removing a handler finds that sink, calls Unadvise, and releases the connection point
 * when the last sink goes. Adding and removing lock on the provider instance, and the connection
 * point is looked up lazily on the first add.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace TelnetCtrl0101 {
    /// <summary>
    /// Receives NotifyError calls from the COM object and forwards them to one managed handler,
    /// keeping the Advise cookie so this exact sink can later be detached.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class __CTelnet_SinkHelper : __CTelnet {
        /// <summary>
        /// All six arguments pass straight through, so changes the handler makes to b, d or e flow
        /// back to the caller; with no handler set, the call does nothing.
        /// </summary>
        public void NotifyError(int a, ref string b, int c, ref string d, ref string e, int f) {
            if (m_NotifyErrorDelegate != null) {
                m_NotifyErrorDelegate(a, ref b, c, ref d, ref e, f);
                return;
            }
        }

        /// <summary>
        /// Cookie and delegate start empty; add_NotifyError fills both in after Advise returns.
        /// </summary>
        internal __CTelnet_SinkHelper() {
            m_dwCookie = 0;
            m_NotifyErrorDelegate = null;
        }

        /// <summary>
        /// remove_NotifyError compares this field with Equals to find which sink belongs to a given
        /// handler.
        /// </summary>
        public __CTelnet_NotifyErrorEventHandler m_NotifyErrorDelegate;

        /// <summary>
        /// Cookie returned by Advise, passed back to Unadvise to detach this sink.
        /// </summary>
        public int m_dwCookie;
    }

    internal sealed partial class __CTelnet_EventProvider : __CTelnet_Event, IDisposable {
        /// <summary>
        /// Asks the container for the connection point of the event interface identified by the
        /// GUID below, then starts an empty sink list. It is reached only from add_NotifyError,
        /// under the lock, when no connection point is held.
        /// </summary>
        private void Init() {
            IConnectionPoint connectionPoint = null;
            Guid interfaceId = new Guid(new byte[] {241, 105, 250, 103, 156, 250, 70, 66, 152, 254, 135, 236, 232, 55, 98, 191});
            m_ConnectionPointContainer.FindConnectionPoint(ref interfaceId, out connectionPoint);
            m_ConnectionPoint = (IConnectionPoint)connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Every call registers a fresh sink, even for a handler already added, so adding one
        /// handler twice leaves two sinks and needs two removes.
        /// </summary>
        public void add_NotifyError(__CTelnet_NotifyErrorEventHandler handler) {
            __CTelnet_SinkHelper sinkHelper;
            int cookie;
            bool lockTaken = false;
            try {
                // The lockTaken overload ensures the finally block exits only a lock that was
                // actually acquired.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null) {
                    Init();
                }
                sinkHelper = new __CTelnet_SinkHelper();
                cookie = 0;
                // Advise runs before the handler is stored, so if it throws, the sink never enters
                // the list; an event arriving before the delegate is set finds it null and is
                // ignored.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_NotifyErrorDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes only the first sink whose handler equals the given one; an unknown handler, or a
        /// provider with no sinks, leaves everything unchanged.
        /// </summary>
        public void remove_NotifyError(__CTelnet_NotifyErrorEventHandler handler) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                int index = 0;
                if (m_aEventSinkHelpers != null) {
                    // The count is read before any removal, so count <= 1 below means the sink
                    // just removed was the last. Example: with two sinks, removing one keeps the
                    // connection point; removing the other sees count 1 and releases it.
                    int count = m_aEventSinkHelpers.Count;
                    index = 0;
                    if (index < count) {
                        do {
                            __CTelnet_SinkHelper sinkHelper = (__CTelnet_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_NotifyErrorDelegate != default(__CTelnet_NotifyErrorEventHandler) && sinkHelper.m_NotifyErrorDelegate.Equals(handler)) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1) {
                                    // Clearing both the connection point and the list makes the
                                    // next add_NotifyError run Init again.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                                break;
                            }
                            index = index + 1;
                        } while (index < count);
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object lacks IConnectionPointContainer;
        /// nothing is connected until the first handler is added.
        /// </summary>
        public __CTelnet_EventProvider(object container) {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Invokes Finalize through reflection, which dispatches to this instance's override, then
        /// suppresses finalization so that cleanup does not run a second time.
        /// </summary>
        public void Dispose() {
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }

        private IConnectionPointContainer m_ConnectionPointContainer;

        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null until the first add and again after the last remove; add_NotifyError checks it to
        /// decide whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
    }

    [Guid("9EE8AE68-FC96-4C42-B99A-97D2BE8DA789")]
    [ClassInterface((short)0)]
    [TypeLibType((short)2)]
    [ComSourceInterfaces("TelnetCtrl0101.__CTelnet\0\0")]
    [ComImport]
    public partial class CTelnetClass : _CTelnet, CTelnet, __CTelnet_Event {
        /// <summary>
        /// These extern InternalCall members have no managed body; the runtime forwards each call
        /// to the COM object by its DispId, and a property's getter and setter share one DispId.
        /// </summary>
        [DispId(1745027075)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_IP();
        
        [DispId(1745027075)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_IP([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string p0);
        
        [DispId(1745027074)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_LoginUser();
        
        [DispId(1745027074)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_LoginUser([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string p0);
        
        [DispId(1745027073)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_LoginPassword();
        
        [DispId(1745027073)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_LoginPassword([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string p0);
        
        [DispId(1745027072)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_LogFileName();
        
        [DispId(1745027072)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_LogFileName([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string p0);
        
        [DispId(1610809348)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Connect();
        
        [DispId(1610809349)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CloseConnection();
        
        /// <summary>
        /// Both arguments are in/out, so the native call may overwrite the data string and the
        /// error integer the caller passes.
        /// </summary>
        [DispId(1610809350)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SendData([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string in_rbsData, [In][Out] ref int out_rlError);
        
        /// <summary>
        /// Received text comes back through out_rbsData, replacing whatever value the caller's
        /// variable held.
        /// </summary>
        [DispId(1610809351)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetData([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string out_rbsData, [In][Out] ref int out_rlError);
    }

    /// <summary>
    /// Declares the same members and DispIds as CTelnetClass; the class implements this interface,
    /// so calls through either one reach the same COM methods.
    /// </summary>
    [Guid("281623D5-5F8E-4074-9571-C3BC33D32B4E")]
    [TypeLibType((short)4304)]
    [ComImport]
    public interface _CTelnet {
        [DispId(1745027075)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_IP();
        
        [DispId(1745027075)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_IP([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string p0);
        
        [DispId(1745027074)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_LoginUser();
        
        [DispId(1745027074)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_LoginUser([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string p0);
        
        [DispId(1745027073)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_LoginPassword();
        
        [DispId(1745027073)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_LoginPassword([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string p0);
        
        [DispId(1745027072)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_LogFileName();
        
        [DispId(1745027072)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_LogFileName([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string p0);
        
        [DispId(1610809348)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Connect();
        
        [DispId(1610809349)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CloseConnection();
        
        [DispId(1610809350)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SendData([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string in_rbsData, [In][Out] ref int out_rlError);
        
        /// <summary>
        /// Like SendData, both arguments are passed by reference and are filled on return.
        /// </summary>
        [DispId(1610809351)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetData([MarshalAs(UnmanagedType.BStr)] [In][Out] ref string out_rbsData, [In][Out] ref int out_rlError);
    }
}

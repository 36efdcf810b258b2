/*
 * Lets COM clients subscribe to IAutomationEvents. FindConnectionPoint creates one
 * AutomationEventsConnectionPoint on the first request and returns that same object on every later
 * request. Advise stores each sink under a new cookie, and Unadvise drops it by that cookie.
 * RaiseEvent copies the current sinks and invokes the given call on each one in turn.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace INDICOMAUTOMATIONLib {
    /// <summary>
    /// The connection point of the automation events, as the COM server offers it: a client
    /// advises its IAutomationEvents sink here, and the simulator calls the sink when a job it
    /// was asked for is done.
    /// </summary>
    public partial class AutomationInterface : IConnectionPointContainer {
        AutomationEventsConnectionPoint eventsPoint;

        void IConnectionPointContainer.EnumConnectionPoints(out IEnumConnectionPoints ppEnum) {
            throw new NotImplementedException();
        }

        void IConnectionPointContainer.FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) {
            // Any interface ID other than IAutomationEvents gets a COMException carrying that
            // HRESULT.
            if (riid != typeof(IAutomationEvents).GUID)
                throw new COMException("No connection point for this interface", unchecked((int)0x80040200)); // CONNECT_E_NOCONNECTION
            if (eventsPoint == null)
                eventsPoint = new AutomationEventsConnectionPoint(this);
            ppCP = eventsPoint;
        }

        /// <summary>
        /// Calls every advised sink.
        /// </summary>
        void RaiseEvent(Action<IAutomationEvents> raise) {
            // If no client has asked for the connection point, there is nothing to call.
            if (eventsPoint == null)
                return;
            foreach (IAutomationEvents sink in eventsPoint.Sinks())
                raise(sink);
        }
    }

    class AutomationEventsConnectionPoint : IConnectionPoint {
        readonly IConnectionPointContainer container;
        readonly Dictionary<int, IAutomationEvents> sinks = new Dictionary<int, IAutomationEvents>();
        int nextCookie = 1;

        public AutomationEventsConnectionPoint(IConnectionPointContainer container) {
            this.container = container;
        }

        public List<IAutomationEvents> Sinks() {
            // The copy is made under the lock, so sinks added or removed while an event is being
            // raised do not change the list being enumerated.
            lock (sinks) return new List<IAutomationEvents>(sinks.Values);
        }

        public void GetConnectionInterface(out Guid pIID) {
            pIID = typeof(IAutomationEvents).GUID;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) {
            ppCPC = container;
        }

        public void Advise(object pUnkSink, out int pdwCookie) {
            lock (sinks) {
                // Cookies start at 1 and only grow, so 0 is never handed out. The first two Advise
                // calls get 1 and 2.
                pdwCookie = nextCookie++;
                // The cast throws InvalidCastException for a sink that does not implement
                // IAutomationEvents. The cookie number has already been used by then.
                sinks[pdwCookie] = (IAutomationEvents)pUnkSink;
            }
        }

        public void Unadvise(int dwCookie) {
            // Removing a cookie that is not present does nothing and raises no error.
            lock (sinks) sinks.Remove(dwCookie);
        }

        public void EnumConnections(out IEnumConnections ppEnum) {
            throw new NotImplementedException();
        }
    }
}

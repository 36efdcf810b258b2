using System.Net;
using System.Collections.Generic;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANMonitor
{
    /// <summary>
    /// CAN Monitor Client
    /// </summary>
    public class CANMonitor
    {
        private ClientController client;        //!< Client Controller
        private EventCanUpdateParam eventCanUpdateParam;    //!< Event Callback for Getting Update Parameter Index

        /// <summary>
        /// Constructor
        /// </summary>
        public CANMonitor()
        {
            client = new ClientController();
            eventCanUpdateParam = new EventCanUpdateParam();
        }

        /// <summary>
        /// start processing of CAN Monitor by TcNgi.Server
        /// and register event callback
        /// </summary>
        /// <param name="ipAddress">IP Address of TcNgi.Server</param>
        /// <param name="updateParamHandler">callback of event</param>
        /// <returns>0:success, 0 != :error</returns>
        public int Regist(
            IPAddress ipAddress,
            UpdateParamOnReceiveEvent updateParamHandler)
        {
            // Register Event
            eventCanUpdateParam.UpdateParamOnReceiveEventHandler += updateParamHandler;

            // Connect TCP/IP
            client.Connect(ipAddress);

            // Register EventController
            client.EvtController.Regist(eventCanUpdateParam);

            // Start processing
            // The return value is the result of SetMonitorEnable; any failure of
            // Connect or Regist is not reported through it.
            return SetMonitorEnable(true);
        }

        /// <summary>
        /// Stop processing of CAN Monitor by TcNgi.Server
        /// and release event callback
        /// </summary>
        /// <param name="updateParamHandler">callback of event</param>
        /// <returns>0:success, 0 != :error</returns>
        public int Release(
            UpdateParamOnReceiveEvent updateParamHandler)
        {
            // Monitoring is switched off before the event is released and the socket closed,
            // because the enable command needs the connection still open.
            SetMonitorEnable(false);

            // Remove Event
            eventCanUpdateParam.UpdateParamOnReceiveEventHandler -= updateParamHandler;
            // After the handler is removed the event object is unregistered, so no further
            // parameter updates reach the caller.
            client.EvtController.Release(eventCanUpdateParam);

            // Disconnect the socket when client comunication use completed
            client.DisConnect();
            return 0;
        }

        /// <summary>
        /// Gets the latest CanTx value for the specified Update Parameter Index.
        /// </summary>
        /// <param name="monitorValues">Monitor Information Structure Array</param>
        /// <returns>0:success, 0 != :error</returns>
        public int GetMonitorValues(
            MonitorInfo [] monitorValues)
        {
            int retVal = 0;
            try
            {
                // Get Monitor Information
                CommandGetMonitorValues getInstance = new CommandGetMonitorValues(monitorValues);
                // Exec sends the request and fills the command's own copy of the array; the
                // caller's array only changes when that copy is copied back.
                client.ComController.Exec(getInstance);
                // Store reference parameters
                getInstance.MonitorValues.CopyTo(monitorValues, 0);
                // Any exception from Exec or the copy is mapped to -1 below, so callers see a
                // single error code rather than an exception.
                retVal = getInstance.Error;
            }
            catch
            {
                retVal = -1;
            }

            // finish
            return retVal;
        }

        #region Start Monitoring
		/// <summary>
        /// Start or stop processing of CAN Monitor
        /// </summary>
        /// <returns>0:success, 0 != :error</returns>
        private int SetMonitorEnable(bool enable)
        {
            int retVal = 0;
            try
            {
                // Start Monitoring
                CommandSetMonitorEnable setInstance = new CommandSetMonitorEnable(enable);
                client.ComController.Exec(setInstance);
                // Error is 0 only when the server acknowledged with AckId 1; an exception during
                // Exec is turned into -1.
                retVal = setInstance.Error;
            }
            catch
            {
                retVal = -1;
            }

            // finish
            return retVal;
        }
        #endregion
    }

    /// <summary>
    /// Update CanTx Parameter on Receive Event Delegate
    /// </summary>
    /// <param name="prmIndex">CanTx Parameter Index</param>
    public delegate void UpdateParamOnReceiveEvent(int prmIndex, double prmValue);

    /// <summary>
    /// Monitor Information
    /// </summary>
    public struct MonitorInfo
    {
        public int      index;  //!< CanTx Parameter Index
        public double   value;  //!< CanTx Parameter Data
    }
}

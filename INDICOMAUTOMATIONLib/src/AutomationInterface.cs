using System;

namespace INDICOMAUTOMATIONLib {
    public partial class AutomationInterface : IAutomationInterface, IIAutomationInterface, IAutomationEvents_Event, IMeasurement, IApplicationSystem, ITestbed {

        /// <summary>
        /// Channel names. This array, units and values are parallel: index i of each describes the
        /// same channel, so all three must keep the same length and order when a channel is added
        /// or removed.
        /// </summary>
        string[] measurements = { "RPM01", "IMEP01", "CYCLE", "SYNC_CYL1", "~WATCHDOG~" };
        /// <summary>
        /// Units by channel index. An empty string marks a channel with no unit, and callers
        /// receive it as a real entry, not as null.
        /// </summary>
        string[] units = { "rpm", "psi", "", "ms", "-" };
        /// <summary>
        /// Starting values. Every read through ITestbed.GetResultValuesDuringMeas raises them, so
        /// they are not constant for the life of the instance.
        /// </summary>
        double[] values = { 1.0, 2.0, 3.0, 4.0, 5.0 };

        #region IAutomationEvents_Event Members
        /// <summary>
        /// Every event accessor here discards the handler. Subscribing and unsubscribing succeed
        /// but no handler is ever stored or called; the events reach the sinks advised at the
        /// connection point (AutomationInterface.ConnectionPoint.cs).
        /// </summary>
        event IAutomationEvents_IsClientAliveEventHandler IAutomationEvents_Event.IsClientAlive {
            add { }
            remove { }
        }

        event IAutomationEvents_ResultNamesChangedEventHandler IAutomationEvents_Event.ResultNamesChanged {
            add { }
            remove { }
        }

        event IAutomationEvents_Recalculate2ndStepDoneEventHandler IAutomationEvents_Event.Recalculate2ndStepDone {
            add { }
            remove { }
        }

        event IAutomationEvents_RecalculateDoneEventHandler IAutomationEvents_Event.RecalculateDone {
            add { }
            remove { }
        }

        event IAutomationEvents_ExecuteScriptDoneEventHandler IAutomationEvents_Event.ExecuteScriptDone {
            add { }
            remove { }
        }

        event IAutomationEvents_SetParameterDoneEventHandler IAutomationEvents_Event.SetParameterDone {
            add { }
            remove { }
        }

        event IAutomationEvents_LoadParFileDoneEventHandler IAutomationEvents_Event.LoadParFileDone {
            add { }
            remove { }
        }

        event IAutomationEvents_BreakDoneEventHandler IAutomationEvents_Event.BreakDone {
            add { }
            remove { }
        }

        event IAutomationEvents_ErrorEventHandler IAutomationEvents_Event.Error {
            add { }
            remove { }
        }

        event IAutomationEvents_ShutDownEventHandler IAutomationEvents_Event.ShutDown {
            add { }
            remove { }
        }

        event IAutomationEvents_RemoteOffEventHandler IAutomationEvents_Event.RemoteOff {
            add { }
            remove { }
        }

        event IAutomationEvents_SaveFileDoneEventHandler IAutomationEvents_Event.SaveFileDone {
            add { }
            remove { }
        }

        event IAutomationEvents_FinalCalculationDoneEventHandler IAutomationEvents_Event.FinalCalculationDone {
            add { }
            remove { }
        }

        event IAutomationEvents_MeasurementStoppedEventHandler IAutomationEvents_Event.MeasurementStopped {
            add { }
            remove { }
        }

        event IAutomationEvents_MeasurementStartedEventHandler IAutomationEvents_Event.MeasurementStarted {
            add { }
            remove { }
        }

        event IAutomationEvents_ReadyForMeasurementEventHandler IAutomationEvents_Event.ReadyForMeasurement {
            add { }
            remove { }
        }

        event IAutomationEvents_AverageDataDoneEventHandler IAutomationEvents_Event.AverageDataDone {
            add { }
            remove { }
        }

        event IAutomationEvents_StopMeasurementSeriesDoneEventHandler IAutomationEvents_Event.StopMeasurementSeriesDone {
            add { }
            remove { }
        }
        #endregion

        #region IIAutomationInterface Members (dispid: 20000, relevant dispids: )
        /// <summary>
        /// Returns true for any non-empty string and false for an empty one. A null argument throws
        /// at sTemp.Length before the comparison, and the catch turns that into false. The line is
        /// written to standard output first, except when the argument is null.
        /// </summary>
        public bool SetString(string sTemp) {
            try {
                Console.WriteLine("This string '{0}' has a length of {1}", sTemp, sTemp.Length);
                if (sTemp == "") return false; else return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Public no-op. IAutomationInterface.StartSession below is a separate explicit
        /// implementation, so changing this one does not change calls made through the interface.
        /// </summary>
        public void StartSession(string indiComPC, double timeoutTime) {
        }

        public void EndSession() {
        }


        /// <summary>
        /// Public no-op, shadowed for interface callers by IAutomationInterface.StartRemote below.
        /// </summary>
        public void StartRemote(bool lockGUI) {
        }
        #endregion

        #region IIAutomationInterface Members        

        /// <summary>
        /// ENDREMOTE method documentation
        /// </summary>
        public void EndRemote() {
        }

        /// <summary>
        /// LOCKUSERINTERFACE method documentation
        /// </summary>
        public void LockUserInterface() {
        }

        /// <summary>
        /// UNLOCKUSERINTERFACE method documentation
        /// </summary>
        public void UnlockUserInterface() {
        }

        /// <summary>
        /// LOCKINDICOMFORIP method documentation
        /// </summary>
        /// <param name="strIPAddress">string parameter</param>
        /// <param name="strRetVal">string parameter</param>
        /// <returns>System.Void return type</returns>
        public void LockIndiComForIP(string strIPAddress, out string strRetVal) {
            // Always reports the lock as granted, whatever address is passed.
            strRetVal = "OK";
        }
        /// <summary>
        /// GETLASTERROR method documentation
        /// </summary>
        public string GetLastError() {
            // Returns "OK" rather than an empty string, so callers that treat any non-empty text
            // as an error will see one.
            return "OK";
        }
        /// <summary>
        /// GETVERSION method documentation
        /// </summary>
        /// <param name="plMainVers">int parameter</param>
        /// <param name="plSubVers">int parameter</param>
        /// <param name="plBuildNr">int parameter</param>
        /// <returns>System.Void return type</returns>
        public void GetVersion(out int plMainVers, out int plSubVers, out int plBuildNr) {
            // Reports version 0.0.0, so version checks in callers must accept zero.
            plMainVers = plSubVers = plBuildNr = 0;
        }

        /// <summary>
        /// GETOPTIONSTRING method documentation
        /// </summary>
        public string GetOptionString() {
            return "OK";
        }
        /// <summary>
        /// SHOWINDICOM method documentation
        /// </summary>
        /// <param name="nCmdShow">int parameter</param>
        /// <returns>System.Void return type</returns>
        public void ShowIndiCom(int nCmdShow) {
        }
        /// <summary>
        /// GETCURRENTTIMEMS method documentation
        /// </summary>
        public int GetCurrentTimeMS() {
            // Time never advances, so elapsed-time or timeout logic based on this value sees zero
            // forever.
            return 0;
        }

        /// <summary>
        /// LOADPARFILE method documentation
        /// </summary>
        /// <param name="strFilePath">string parameter</param>
        /// <returns>System.Void return type</returns>
        public void LoadParFile(string strFilePath) {
            RaiseEvent(s => s.LoadParFileDone());
        }

        /// <summary>
        /// EXECUTESCRIPT method documentation
        /// </summary>
        /// <param name="strScriptPath">string parameter</param>
        /// <returns>System.Void return type</returns>
        public void ExecuteScript(string strScriptPath) {
            RaiseEvent(s => s.ExecuteScriptDone());
        }

        /// <summary>
        /// SETPARAMETER method documentation
        /// </summary>
        /// <param name="strKey">string parameter</param>
        /// <param name="strContent">string parameter</param>
        /// <returns>System.Void return type</returns>
        public void SetParameter(string strKey, string strContent) {
            RaiseEvent(s => s.SetParameterDone());
        }

        /// <summary>
        /// Returns "OK" for every key, whether or not it was set through SetParameter.
        /// </summary>
        public string GetParameter(string strKey) {
            return "OK";
        }

        public void TransmitFile(string strPathSrc, string strPathDest) {
        }

        public void ReceiveFile(string strPathSrc, string strPathDest) {
        }
        #endregion
        #region IIMeasurement Members (dispid: 20900, relevant dispids: )
        /// <summary>
        /// STARTMEASUREMENT method documentation
        /// </summary>
        /// <param name="timeStamp">double parameter</param>
        /// <returns>System.Void return type</returns>
        public void StartMeasurement(double timeStamp) {
            RaiseEvent(s => s.MeasurementStarted());
        }

        /// <summary>
        /// STARTCONTINUOUSMEASUREMENT method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        public void StartContinuousMeasurement() {
            RaiseEvent(s => s.MeasurementStarted());
        }

        /// <summary>
        /// STOPMEASUREMENT method documentation
        /// </summary>
        /// <param name="timeStamp">double parameter</param>
        /// <returns>System.Void return type</returns>
        public void StopMeasurement(double timeStamp) {
            RaiseEvent(s => s.MeasurementStopped());
        }

        /// <summary>
        /// STOPACQUISITION method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        public void StopAcquisition() {
        }

        /// <summary>
        /// BREAK method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        public void Break() {
            RaiseEvent(s => s.BreakDone());
        }

        /// <summary>
        /// SAVEFILE method documentation
        /// </summary>
        /// <param name="strFilePath">string parameter</param>
        /// <returns>System.Void return type</returns>
        public void SaveFile(string strFilePath) {
            RaiseEvent(s => s.SaveFileDone());
        }

        /// <summary>
        /// GETLASTFILEPATH method documentation
        /// </summary>
        public string GetLastFilePath() {
            return "OK";
        }

        /// <summary>
        /// AVERAGEDATA method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        public void AverageData() {
            RaiseEvent(s => s.AverageDataDone());
        }
        #endregion
        #region IIApplicationSystem Members (dispid: 22000, relevant dispids: )
        /// <summary>
        /// GETAVAILABLESPEEDCLASSES method documentation
        /// </summary>
        public object GetAvailableSpeedClasses() {
            // Three fixed class names, independent of any session or measurement state.
            return new string[] { "*", "**", "***" };
        }
        #endregion
        #region IIApplicationSystem Members (dispid: 22000, relevant dispids: )
        /// <summary>
        /// GETRESULTNAMESINSPEEDCLASS method documentation
        /// </summary>
        /// <param name="speedClass">string parameter</param>
        public object GetResultNamesInSpeedClass(string speedClass) {
            // Public version returns null. Callers through IApplicationSystem reach the explicit
            // implementation below, which returns the channel names.
            return null;
        }

        /// <summary>
        /// RELEASEALLRINGBUFFERS method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        public void ReleaseAllRingBuffers() {
        }

        /// <summary>
        /// REQUESTRINGBUFFER method documentation
        /// </summary>
        /// <param name="speedClass">string parameter</param>
        public int RequestRingBuffer(string speedClass) {
            // Every request gets index 0, so several requests share one index.
            return 0;
        }

        /// <summary>
        /// INITIALIZERINGBUFFERS method documentation
        /// </summary>
        /// <param name="startTime">double parameter</param>
        /// <returns>System.Void return type</returns>
        public void InitializeRingBuffers(double startTime) {
        }

        /// <summary>
        /// TRANSFERNEXTAVAILABLECYCLES method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        public void TransferNextAvailableCycles() {
        }
        #endregion
        #region IIApplicationSystem Members (dispid: 22000, relevant dispids: 
        /// <summary>
        /// Always null, for any index, so callers must handle a null cycle block.
        /// </summary>
        public object GetNextAvailableCycles(int ringBufferIndex) {
            return null;
        }
        #endregion
        #region IITestbed Members (dispid: 21000, relevant dispids: )
        /// <summary>
        /// GETRESULTNAMESDURINGMEAS method documentation
        /// </summary>
        public object GetResultNamesDuringMeas() {
            // Public version returns null. ITestbed callers get the explicit implementation
            // further down instead.
            return null;
        }

        /// <summary>
        /// GETRESULTVALUESDURINGMEAS method documentation
        /// </summary>
        public object GetResultValuesDuringMeas() {
            // Public version returns null and does not advance the values. Only the explicit
            // ITestbed implementation changes them.
            return null;
        }

        /// <summary>
        /// GETRESULTUNITSDURINGMEAS method documentation
        /// </summary>
        public object GetResultUnitsDuringMeas() {
            return null;

        }
        #endregion
        #region IIApplicationSystem2 Members (dispid: 22100, relevant dispids: 22000)
        /// <summary>
        /// RECALCULATE2NDSTEP method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        public void Recalculate2ndStep() {
            RaiseEvent(s => s.Recalculate2ndStepDone());
        }

        /// <summary>
        /// RECALCULATE method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        public void Recalculate() {
            RaiseEvent(s => s.RecalculateDone());
        }
        #endregion

        /// <summary>
        /// Returns the live names array itself, not a copy, so a caller that writes into it changes
        /// what every later call returns.
        /// </summary>
        public object GetResultNamesAfterMeas() {
            return measurements;
        }

        /// <summary>
        /// Null through a class reference. The ITestbed implementation below returns the unit
        /// array.
        /// </summary>
        public object GetResultUnitsAfterMeas() {
            return null;
        }

        /// <summary>
        /// Null through a class reference. The ITestbed implementation below returns the value
        /// array.
        /// </summary>
        public object GetResultValuesAfterMeas() {
            return null;
        }

        /// <summary>
        /// The 2ndStep getters here return null. Their ITestbed counterparts return the same arrays
        /// as the after-measurement getters.
        /// </summary>
        public object GetResultNames2ndStep() {
            return null;
        }

        public object GetResultValues2ndStep() {
            return null;
        }

        public object GetResultUnits2ndStep() {
            return null;
        }

        /// <summary>
        /// Explicit implementation chosen by callers holding an IAutomationInterface reference. It
        /// is a no-op like the public method.
        /// </summary>
        void IAutomationInterface.StartSession(string indiComPC, double timeoutTime) {
        }

        void IAutomationInterface.EndSession() {
        }

        void IAutomationInterface.StartRemote(bool lockGUI) {
        }

        /// <summary>
        /// Ignores speedClass: every class, including unknown or null ones, yields the same channel
        /// list.
        /// </summary>
        object IApplicationSystem.GetResultNamesInSpeedClass(string speedClass) {
            return measurements;
        }

        /// <summary>
        /// Same array as the other name getters, so names match the order of values and units.
        /// </summary>
        object ITestbed.GetResultNamesDuringMeas() {
            return measurements;
        }

        /// <summary>
        /// Each call adds 0.001 to every channel before returning, so consecutive reads differ. For
        /// example, after three calls values[0] is about 1.003, but binary floating-point steps
        /// make it not exactly equal.
        /// </summary>
        object ITestbed.GetResultValuesDuringMeas() {
            for (int i = 0; i < values.Length; i++) {
                values[i] += 0.001;
            }
            // The live field is returned, so the array a caller holds keeps changing on later
            // reads, and the after-measurement and 2ndStep getters show the same incremented
            // numbers.
            return values;
        }

        object ITestbed.GetResultUnitsDuringMeas() {
            return units;
        }

        object ITestbed.GetResultNamesAfterMeas() {
            return measurements;
        }

        object ITestbed.GetResultUnitsAfterMeas() {
            return units;
        }

        /// <summary>
        /// Does not increment. It returns whatever the during-measurement reads have accumulated so
        /// far.
        /// </summary>
        object ITestbed.GetResultValuesAfterMeas() {
            return values;
        }

        object ITestbed.GetResultNames2ndStep() {
            return measurements;
        }

        /// <summary>
        /// Same shared array as the after-measurement values, so the two results are always
        /// identical.
        /// </summary>
        object ITestbed.GetResultValues2ndStep() {
            return values;
        }

        object ITestbed.GetResultUnits2ndStep() {
            return units;
        }

        /// <summary>
        /// Reports the 2nd step done at once. ITestbed.Recalculate is satisfied by the public
        /// Recalculate method.
        /// </summary>
        void ITestbed.Recalculate2ndStep() {
            Recalculate2ndStep();
        }
    }
}

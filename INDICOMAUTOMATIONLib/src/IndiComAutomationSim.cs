using System;

namespace INDICOMAUTOMATIONLib {
    /// provideable events of IndiAutomation
    public interface IAutomationEvents {

        /// <summary>
        /// ISCLIENTALIVE eventarguments documentation.
        /// </summary>
        void IsClientAlive();
        /// <summary>
        /// RESULTNAMESCHANGED eventarguments documentation.
        /// </summary>
        void ResultNamesChanged();
        /// <summary>
        /// RECALCULATE2NDSTEPDONE eventarguments documentation.
        /// </summary>
        void Recalculate2ndStepDone();
        /// <summary>
        /// RECALCULATEDONE eventarguments documentation.
        /// </summary>
        void RecalculateDone();
        /// <summary>
        /// EXECUTESCRIPTDONE eventarguments documentation.
        /// </summary>
        void ExecuteScriptDone();
        /// <summary>
        /// SETPARAMETERDONE eventarguments documentation.
        /// </summary>
        void SetParameterDone();
        /// <summary>
        /// LOADPARFILEDONE eventarguments documentation.
        /// </summary>
        void LoadParFileDone();
        /// <summary>
        /// BREAKDONE eventarguments documentation.
        /// </summary>
        void BreakDone();
        /// <summary>
        /// ERROR eventarguments documentation.
        /// </summary>
        /// <param name="err">int parameter</param>
        void Error(int err, string errorMessage);
        /// <summary>
        /// SHUTDOWN eventarguments documentation.
        /// </summary>
        void ShutDown();
        /// <summary>
        /// REMOTEOFF eventarguments documentation.
        /// </summary>
        void RemoteOff();
        /// <summary>
        /// SAVEFILEDONE eventarguments documentation.
        /// </summary>
        void SaveFileDone();
        /// <summary>
        /// FINALCALCULATIONDONE eventarguments documentation.
        /// </summary>
        void FinalCalculationDone();
        /// <summary>
        /// MEASUREMENTSTOPPED eventarguments documentation.
        /// </summary>
        void MeasurementStopped();
        /// <summary>
        /// MEASUREMnetSTARTED eventarguments documentation.
        /// </summary>
        void MeasurementStarted();
        /// <summary>
        /// READYFORMEASUREMENT eventarguments documentation.
        /// </summary>
        void ReadyForMeasurement();
        /// <summary>
        /// AVERAGEDATADONE eventarguments documentation.
        /// </summary>
        void AverageDataDone();
        /// <summary>
        /// STOPAVERAGINGDONE eventarguments documentation.
        /// </summary>
        void StopMeasurementSeriesDone(int fileCount, string errorMessage);
    }


    /// <summary>
    /// Delegates for the event interface. None of them take parameters, so handlers attached
    /// through these types cannot receive arguments.
    /// </summary>
    public delegate void IAutomationEvents_IsClientAliveEventHandler();

    public delegate void IAutomationEvents_ResultNamesChangedEventHandler();

    public delegate void IAutomationEvents_Recalculate2ndStepDoneEventHandler();

    public delegate void IAutomationEvents_RecalculateDoneEventHandler();

    public delegate void IAutomationEvents_ExecuteScriptDoneEventHandler();

    public delegate void IAutomationEvents_SetParameterDoneEventHandler();

    public delegate void IAutomationEvents_LoadParFileDoneEventHandler();

    public delegate void IAutomationEvents_BreakDoneEventHandler();

    /// <summary>
    /// Takes no parameters, unlike IAutomationEvents.Error(int, string). Handlers of this type
    /// cannot receive the error code or message.
    /// </summary>
    public delegate void IAutomationEvents_ErrorEventHandler();

    public delegate void IAutomationEvents_ShutDownEventHandler();

    public delegate void IAutomationEvents_RemoteOffEventHandler();

    public delegate void IAutomationEvents_SaveFileDoneEventHandler();

    public delegate void IAutomationEvents_FinalCalculationDoneEventHandler();

    public delegate void IAutomationEvents_MeasurementStoppedEventHandler();

    public delegate void IAutomationEvents_MeasurementStartedEventHandler();

    public delegate void IAutomationEvents_ReadyForMeasurementEventHandler();

    public delegate void IAutomationEvents_AverageDataDoneEventHandler();

    /// <summary>
    /// Takes no parameters, unlike the callback method, which has fileCount and errorMessage. That
    /// data has no way to reach handlers through this delegate.
    /// </summary>
    public delegate void IAutomationEvents_StopMeasurementSeriesDoneEventHandler();

    /// <summary>
    /// Event-based form of the callbacks. Every event uses one of the parameterless delegates
    /// above, and the simulator accepts the subscriptions but never raises any of them.
    /// </summary>
    public interface IAutomationEvents_Event {
        event IAutomationEvents_IsClientAliveEventHandler IsClientAlive;
        event IAutomationEvents_ResultNamesChangedEventHandler ResultNamesChanged;
        event IAutomationEvents_Recalculate2ndStepDoneEventHandler Recalculate2ndStepDone;
        event IAutomationEvents_RecalculateDoneEventHandler RecalculateDone;
        event IAutomationEvents_ExecuteScriptDoneEventHandler ExecuteScriptDone;
        event IAutomationEvents_SetParameterDoneEventHandler SetParameterDone;
        event IAutomationEvents_LoadParFileDoneEventHandler LoadParFileDone;
        event IAutomationEvents_BreakDoneEventHandler BreakDone;
        event IAutomationEvents_ErrorEventHandler Error;
        event IAutomationEvents_ShutDownEventHandler ShutDown;
        event IAutomationEvents_RemoteOffEventHandler RemoteOff;
        event IAutomationEvents_SaveFileDoneEventHandler SaveFileDone;
        event IAutomationEvents_FinalCalculationDoneEventHandler FinalCalculationDone;
        event IAutomationEvents_MeasurementStoppedEventHandler MeasurementStopped;
        event IAutomationEvents_MeasurementStartedEventHandler MeasurementStarted;
        event IAutomationEvents_ReadyForMeasurementEventHandler ReadyForMeasurement;
        event IAutomationEvents_AverageDataDoneEventHandler AverageDataDone;
        event IAutomationEvents_StopMeasurementSeriesDoneEventHandler StopMeasurementSeriesDone;
    }

    /// <summary>
    /// Session, remote-control, parameter and file commands. The simulator implements each one as a
    /// no-op or with a fixed result.
    /// </summary>
    public interface IAutomationInterface {
        void StartSession(string indiComPC, double timeoutTime);
        /// <summary>
        /// ENDSESSION method documentation
        /// </summary>
        void EndSession();


        /// <summary>
        /// STARTREMOTE method documentation
        /// </summary>
        /// <param name="lockGUI">bool parameter</param>
        /// <returns>System.Void return type</returns>
        void StartRemote(bool lockGUI);
        /// <summary>
        /// ENDREMOTE method documentation
        /// </summary>
        void EndRemote();

        /// <summary>
        /// LOCKUSERINTERFACE method documentation
        /// </summary>
        void LockUserInterface();

        /// <summary>
        /// UNLOCKUSERINTERFACE method documentation
        /// </summary>
        void UnlockUserInterface();

        /// <summary>
        /// LOCKINDICOMFORIP method documentation
        /// </summary>
        /// <param name="strIPAddress">string parameter</param>
        /// <param name="strRetVal">string parameter</param>
        /// <returns>System.Void return type</returns>
        void LockIndiComForIP(string strIPAddress, out string strRetVal);

        /// <summary>
        /// GETLASTERROR method documentation
        /// </summary>
        string GetLastError();

        /// <summary>
        /// GETVERSION method documentation
        /// </summary>
        /// <param name="plMainVers">int parameter</param>
        /// <param name="plSubVers">int parameter</param>
        /// <param name="plBuildNr">int parameter</param>
        /// <returns>System.Void return type</returns>
        void GetVersion(out int plMainVers, out int plSubVers, out int plBuildNr);

        /// <summary>
        /// GETOPTIONSTRING method documentation
        /// </summary>
        string GetOptionString();
        /// <summary>
        /// SHOWINDICOM method documentation
        /// </summary>
        /// <param name="nCmdShow">int parameter</param>
        /// <returns>System.Void return type</returns>
        void ShowIndiCom(int nCmdShow);
        /// <summary>
        /// GETCURRENTTIMEMS method documentation
        /// </summary>
        int GetCurrentTimeMS();

        /// <summary>
        /// LOADPARFILE method documentation
        /// </summary>
        /// <param name="strFilePath">string parameter</param>
        /// <returns>System.Void return type</returns>
        void LoadParFile(string strFilePath);

        /// <summary>
        /// EXECUTESCRIPT method documentation
        /// </summary>
        /// <param name="strScriptPath">string parameter</param>
        /// <returns>System.Void return type</returns>
        void ExecuteScript(string strScriptPath);

        /// <summary>
        /// SETPARAMETER method documentation
        /// </summary>
        /// <param name="strKey">string parameter</param>
        /// <param name="strContent">string parameter</param>
        /// <returns>System.Void return type</returns>
        void SetParameter(string strKey, string strContent);

        /// <summary>
        /// GETPARAMETER method documentation
        /// </summary>
        /// <param name="strKey">string parameter</param>
        string GetParameter(string strKey);

        /// <summary>
        /// TRANSMITFILE method documentation
        /// </summary>
        /// <param name="strPathSrc">string parameter</param>
        /// <param name="strPathDest">string parameter</param>
        /// <returns>System.Void return type</returns>
        void TransmitFile(string strPathSrc, string strPathDest);

        /// <summary>
        /// RECEIVEFILE method documentation
        /// </summary>
        /// <param name="strPathSrc">string parameter</param>
        /// <param name="strPathDest">string parameter</param>
        /// <returns>System.Void return type</returns>
        void ReceiveFile(string strPathSrc, string strPathDest);
    }

    /// <summary>
    /// Measurement commands. The simulator accepts all of them as no-ops in any order, so no
    /// start-before-stop sequence is enforced.
    /// </summary>
    public interface IMeasurement {
        /// <summary>
        /// STARTMEASUREMENT method documentation
        /// </summary>
        /// <param name="timeStamp">double parameter</param>
        /// <returns>System.Void return type</returns>
        void StartMeasurement(double timeStamp);
        /// <summary>
        /// STARTCONTINUOUSMEASUREMENT method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        void StartContinuousMeasurement();


        /// <summary>
        /// STOPMEASUREMENT method documentation
        /// </summary>
        /// <param name="timeStamp">double parameter</param>
        /// <returns>System.Void return type</returns>
        void StopMeasurement(double timeStamp);
        /// <summary>
        /// STOPACQUISITION method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        void StopAcquisition();

        void Break();


        /// <summary>
        /// SAVEFILE method documentation
        /// </summary>
        /// <param name="strFilePath">string parameter</param>
        /// <returns>System.Void return type</returns>
        void SaveFile(string strFilePath);

        /// <summary>
        /// GETLASTFILEPATH method documentation
        /// </summary>
        string GetLastFilePath();
        /// <summary>
        /// AVERAGEDATA method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        void AverageData();

    }

    /// <summary>
    /// Speed classes and ring buffers. The simulator keeps no buffer state, so calls to request,
    /// initialize, transfer or release can come in any order.
    /// </summary>
    public interface IApplicationSystem {

        /// <summary>
        /// The simulator returns a string array boxed as object, so callers must cast it.
        /// </summary>
        object GetAvailableSpeedClasses();

        /// <summary>
        /// GETRESULTNAMESINSPEEDCLASS method documentation
        /// </summary>
        /// <param name="speedClass">string parameter</param>
        object GetResultNamesInSpeedClass(string speedClass);

        /// <summary>
        /// RELEASEALLRINGBUFFERS method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        void ReleaseAllRingBuffers();

        /// <summary>
        /// REQUESTRINGBUFFER method documentation
        /// </summary>
        /// <param name="speedClass">string parameter</param>
        int RequestRingBuffer(string speedClass);

        /// <summary>
        /// INITIALIZERINGBUFFERS method documentation
        /// </summary>
        /// <param name="startTime">double parameter</param>
        /// <returns>System.Void return type</returns>
        void InitializeRingBuffers(double startTime);

        /// <summary>
        /// TRANSFERNEXTAVAILABLECYCLES method documentation
        /// </summary>
        /// <returns>System.Void return type</returns>
        void TransferNextAvailableCycles();
        /// <summary>
        /// Read by ring buffer index. The simulator returns null for every index.
        /// </summary>
        object GetNextAvailableCycles(int ringBufferIndex);
    }

    /// <summary>
    /// Result names, values and units. The three arrays returned for each phase line up by index.
    /// </summary>
    public interface ITestbed {
        /// <summary>
        /// GETRESULTNAMESDURINGMEAS method documentation
        /// </summary>
        object GetResultNamesDuringMeas();

        /// <summary>
        /// GETRESULTVALUESDURINGMEAS method documentation
        /// </summary>
        object GetResultValuesDuringMeas();

        /// <summary>
        /// GETRESULTUNITSDURINGMEAS method documentation
        /// </summary>
        object GetResultUnitsDuringMeas();

        /// <summary>
        /// The 2ndStep getters appear to depend on Recalculate2ndStep having run, but the simulator
        /// returns data whether or not it was called.
        /// </summary>
        object GetResultNamesAfterMeas();
        object GetResultUnitsAfterMeas();
        object GetResultValuesAfterMeas();
        object GetResultNames2ndStep();
        object GetResultValues2ndStep();
        object GetResultUnits2ndStep();
        void Recalculate2ndStep();
        /// <summary>
        /// The simulator implements this implicitly through its public Recalculate method rather
        /// than explicitly.
        /// </summary>
        void Recalculate();
    }
}

/*
 * Bridges an IndiCom automation server, reached through COM, and the RDB channel store:
 * measurement results are pulled from IndiCom and written into RDB channels, and text commands
 * read from a mailslot become IndiCom calls. MainLoop runs MainFunc, which opens the mailslot,
 * connects to the RDB, waits for the CLOCK_TIME channel to change and caches channel handles. It
 * then loops, connecting to the remote server and polling the mailslot once a second until
 * m_bRunning turns false. While connected, a periodic timer tick refreshes result names when
 * flagged and reads the during values, guarded by a lock shared with MainFunc. IndiCom reports
 * progress through the IAutomationEvents callbacks near the end of the class, which set flags read
 * by the polling code and mirror state into event channels through PushEventToRdb.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Model;

namespace ZenreLor
{
    /// <summary>
    /// Implementing IAutomationEvents is what lets ConnectRemote pass this instance to
    /// IConnectionPoint.Advise, so IndiCom calls the callback methods in the remote_control_events
    /// region on this object.
    /// </summary>
    public class MainThread : INDICOMAUTOMATIONLib.IAutomationEvents
    {
        private int g_iReportedNullReferenceException = 0;   // set to non-zero if we've already reported an error related to a NullReferanceException (we don't want to sit and spew out an error message every time the problem re-appears, just once per run of the automation)

        /// <summary>
        /// Pause between attempts to connect to the RDB in MainFunc; the mailslot is polled before
        /// each pause so a DIE command can still end the retry loop.
        /// </summary>
        private const int RECONNECT_DELAY_MS = 1000;
        /// <summary>
        /// Pause between CLOCK_TIME reads in WaitForClockChange, so with a value of 1000 the clock
        /// channel is sampled about once a second.
        /// </summary>
        private const int MAIN_LOOP_SLEEP_MS = 1000;
        /// <summary>
        /// Passed to SetMailslotTimeout right after the mailslot is opened; ProcessMailslots
        /// returns early whenever the read buffer comes back empty.
        /// </summary>
        private const int MAILSLOT_TIMEOUT_MS = 0;
        private const string RDB_MACHINE_NAME = ".";

        /// <summary>
        /// Capacity of both StringBuilder buffers that ProcessMailslots hands to CheckMailslot, one
        /// for the message text and one for the sender id.
        /// </summary>
        private const int STRING_CAPACITY = 1024;

        // The minimum time between updates of the during values on the display, in ticks (100 ns each)
        const long DISPLAY_UPDATE_MIN_TICKS = (5 * 1000 * 1000);


        /// <summary>
        /// RDB field names passed to m_remotedb.GetHandle; the channel type read through this field
        /// decides which value field GetHandle picks for a channel.
        /// </summary>
        private const string RDB_CHANNEL_TYPE_FIELD = "Channel Type";
        /// <summary>
        /// Read by the GetRdbHandles methods to fill MapInfo.Precision, with 2 used whenever the
        /// read fails.
        /// </summary>
        private const string RDB_DECIMAL_POINT_FIELD = "Decimal Point";

        /// <summary>
        /// MainFunc does not proceed to caching handles until this channel has been read twice with
        /// different values.
        /// </summary>
        private const string CLOCK_TIME_CHANNEL_NAME = "CLOCK_TIME";

        /// <summary>
        /// Cleared by the DIE mailslot command or the Running setter; every wait and retry loop in
        /// the class checks it so the thread can leave promptly.
        /// </summary>
        private bool m_bRunning = true;
        /// <summary>
        /// Every channel handle lookup, read and write in the class goes through this object;
        /// MainFunc connects it and the finally block of MainFunc disconnects it.
        /// </summary>
        private quatetra.remotedbVXIn m_remotedb = new quatetra.remotedbVXIn();
        // Multimedia.Timer, since the original timer eventually locked up during a test
        private Multimedia.Timer m_timerMain = new Multimedia.Timer();

        /// <summary>
        /// Filled by OpenMailslot in MainFunc and passed by reference to each CheckMailslot call in
        /// ProcessMailslots.
        /// </summary>
        private IntPtr m_mailslotHandleRemote = IntPtr.Zero;
        public MainForm m_form;
        public Configuration m_config;
        /// <summary>
        /// Same object as m_config; most methods reach the configuration through this property
        /// while the names mapping code uses the field directly.
        /// </summary>
        public Configuration Config	// property
        {
            get { return m_config; }
            set	{ m_config = value;	}
        }

        /// <summary>
        /// Set by MainFunc from the result of ConnectRemote and cleared by DisconnectRemote; the
        /// timer tick does nothing unless it is true.
        /// </summary>
        private bool m_bRemoteConnected = false;

        /// <summary>
        /// Tick count of the last m_form.UpdateDuring call from ReadDuring; starting at 0 means the
        /// first successful read always refreshes the display.
        /// </summary>
        long m_lastUpdateDuringTicks = 0;   // Last update time for the Display

        /// <summary>
        /// Lock taken both by timerMain_Tick and by MainFunc when it flips m_bRunEvent and starts
        /// or stops the timer, so a tick body never interleaves with that switch.
        /// </summary>
        private object m_runEventObject = new object();
        /// <summary>
        /// True only between the point MainFunc starts the timer and the point it stops it; the
        /// tick checks it together with m_bRemoteConnected and m_bRunning.
        /// </summary>
        private bool m_bRunEvent = false;

        public bool Running	// property
        {
            get	{ return m_bRunning; }
            set	{ m_bRunning = value; }
        }

// 'Remote control'
        public bool m_bDoInitialLoadMap = false;   // set to true if we need to get the data channel names/count ready for use in normal operation

        /// <summary>
        /// All four references point at the one COM object created in ConnectRemote, cast to each
        /// interface it exposes; DisconnectRemote nulls only pIIndiCom.
        /// </summary>
        public  INDICOMAUTOMATIONLib.IAutomationInterface pIIndiCom = null;
        public  INDICOMAUTOMATIONLib.IMeasurement pIMeasurement = null;
        public  INDICOMAUTOMATIONLib.IApplicationSystem pIApplicationSystem = null;
        public  INDICOMAUTOMATIONLib.ITestbed pITestbed = null;

        /// <summary>
        /// Cookie returned by Advise in ConnectRemote; DisconnectRemote hands it back to Unadvise
        /// to stop the event callbacks.
        /// </summary>
        private int m_eventCookie = -1;

        /// <summary>
        /// Set by StartRemote and cleared by EndRemote; while false every value read
        /// (GetAfterValues, GetSecondValues, ReadDuring, ReadAfter, ReadSecond) returns true
        /// without touching IndiCom.
        /// </summary>
        private bool m_RemoteOn = true;

        /// <summary>
        /// Set by the Error callback and written to the error event channel; GetSecondValues zeroes
        /// it before recalculating and stops waiting once it becomes non-zero.
        /// </summary>
        private float m_ErrorCode = 0;
        /// <summary>
        /// Set by the SaveFileDone callback and cleared by the next timer tick, which then fetches
        /// the last file path.
        /// </summary>
        private bool m_SaveFileDone = false;
        /// <summary>
        /// Set by the Recalculate2ndStepDone callback; GetSecondValues clears it before requesting
        /// the recalculation and polls until it turns true.
        /// </summary>
        private bool m_recalculate2ndStepDone = false;
        /// <summary>
        /// When true the next timer tick reloads during, after and second-step result names; set on
        /// connect, on map load, on RESTART and by the ResultNamesChanged callback.
        /// </summary>
        private bool m_bResultNamesChanged = false;

        // for ping monitor
        private bool m_pictureActivityState = false;
        private long m_ClientAliveCount = 0;

        // Declare as classwide vars distinct variables for Indicom data names and units
        // for during, after and second step
        private string[] duringNames;
        /// <summary>
        /// Filled by GetDuringNames, GetAfterNames and GetSecondNames; the value readers index
        /// these arrays alongside the value arrays IndiCom returns, so both are expected to have
        /// matching lengths.
        /// </summary>
        private string[] duringUnits;
        private string[] afterNames;
        private string[] afterUnits;
        private string[] secondNames;
        private string[] secondUnits;


        /// <summary>
        /// Circular buffer entry points of remotedb.dll, declared with the Cdecl convention; the
        /// remaining RDB access in this class goes through the m_remotedb wrapper instead.
        /// </summary>
        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBReleaseCircBuffer(int iInstance);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBDefineCircBuffer(string psInstanceName, string psChannelNames, int iSeconds, int iMaxRateHz);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBWriteFullCircBuffer(int iInstance, int ulTimeSecs, Int16 usTimeMSecs, IntPtr pdVal);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBWriteIncrementalCircBuffer(int iInstance, int ulTimeSecs, Int16 usTimeMSecs, IntPtr piChannels, IntPtr pdVal);


        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBReleaseCircBufferEx();

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBWriteFullCircBufferEx(int ulTimeSecs, Int16 usTimeMSecs, IntPtr pdVal);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBWriteIncrementalCircBufferEx(int ulTimeSecs, Int16 usTimeMSecs, IntPtr piChannels, IntPtr pdVal);


        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBCircBufferConnect(string psInstanceName);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBGetCircBufferHandle(int iInstance, string psInstanceName);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBGetCircBufferSince(int lChanHandle, int ulTimeSecs, Int16 usTimeMSecs, int iMaxSamples, ref int piFoundSamples, IntPtr pDestBuffer);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBGetCircBufferAll(int lChanHandle, int iMaxSamples, ref int piFoundSamples, IntPtr pDestBuffer);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBGetManyCircBufferSince(int iCount, IntPtr lChanHandles, int ulTimeSecs, Int16 usTimeMSecs, int iMaxSamples, ref int piFoundSamples, IntPtr pDestBuffer);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RDBGetManyCircBufferAll(int iCount, IntPtr lChanHandles, int iMaxSamples, ref int piFoundSamples, IntPtr pDestBuffer);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int16 RDBListStrings(string FieldName, System.Text.StringBuilder Return, ref Int16 lenReturn, ref Int16 countReturn, Int16 maxSize, Char Delimeter);

        /// <summary>
        /// RDBGetNumChannels and RDBGetChanField let EmptyMap walk every RDB channel by index and
        /// read its name and hardware configuration fields as raw pointers.
        /// </summary>
        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int RDBGetNumChannels();

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr RDBGetChanField(int index, string FieldName, out int pFieldType, out int pFieldSize);

        /// <summary>
        /// Windows INI file API: GetMapChCount reads the [Data] count and entry_N keys of a map
        /// file with these, and EmptyMap uses WritePrivateProfileString to patch the count after
        /// writing the file.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileString")]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName,
                string lpDefault, System.Text.StringBuilder lpReturnedString, uint nSize, string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileInt")]
        public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileString")]
        static extern bool WritePrivateProfileString(string section, string key, string value, string filePath);




        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="form"></param>
        public MainThread(MainForm form)
        {
            // The Configuration receives this instance so it can call back into the thread object;
            // m_config exists before the form reference is stored.
            m_config = new Configuration(this);
            m_form = form;
        }




        /// <summary>
        /// Reads the channel's Channel Type field as a float and casts it to RDBChannelType; a
        /// failed read leaves -1, which matches no named case and so falls to the default branch in
        /// GetHandle.
        /// </summary>
        private RDBChannelType GetChannelType(string statusChannel)
        {
            int handle = -1;
            short fieldType = -1;
            float retValueF = -1;
            
            m_remotedb.GetHandle(statusChannel, RDB_CHANNEL_TYPE_FIELD, ref handle, ref fieldType);
            string sRetTmp = "";
            if(-1 == m_remotedb.Read(handle, fieldType, ref retValueF, ref sRetTmp))
            {
                retValueF = -1;
            }


            // The float holds a whole-number type code, so the cast picks the enum member with
            // that numeric value.
            return (RDBChannelType)retValueF;
        
        }

        /// <summary>
        /// Chooses which RDB field to open for a channel based on its type and the requested
        /// direction, then returns the handle and field type through the ref parameters; both stay
        /// -1 when the lookup fails.
        /// </summary>
        public void GetHandle(string statusChannel, RDBSelector rdbSelector, ref int handle, ref short fieldType)
        {
            handle = -1;
            fieldType = -1;
            
            
            string fieldName = "";

            // get the channel type
            RDBChannelType channelType = GetChannelType(statusChannel);
            // Status and control channels expose their value in dedicated exchange fields
            // regardless of direction, and virtual strings keep theirs in String Value.
            switch(channelType)
            {
                case RDBChannelType.AnalogInput: // This is a status channel in DSM
                    fieldName = "Kernel To Exec";
                    break;
                case RDBChannelType.AnalogOutput: // This is a control channel in DSM
                    fieldName = "Exec To Kernel";
                    break;
                case RDBChannelType.VirtualString:
                    fieldName = "String Value";
                    break;

                // All other non-status and non-control channels
                default:
                    // Any selector other than Read, including ReadWrite, opens Pending EU, so for
                    // ordinary channels the cached write handle targets the pending value rather
                    // than EU.
                    if (rdbSelector == RDBSelector.Read)
                        fieldName = "EU";
                    else
                        fieldName = "Pending EU";
                    break;
            }

            m_remotedb.GetHandle(statusChannel, fieldName, ref handle, ref fieldType);

        }

        /// <summary>
        /// Publishes the driver state in two places: the configured status channel, when its name
        /// is non-empty, and the form.
        /// </summary>
        public void SetDriverStatus(MainForm.DriverStatus driverStatus)
        {
            // If we have a status channel
            if(Config.StatusChannel.Length > 0)
            {
                    // Get a handle to it and write out our driver status value
                    short fieldType = -1;
                    int handle = -1;

                    GetHandle(Config.StatusChannel, RDBSelector.Write, ref handle, ref fieldType);
                    // The enum's integer value is written as a float because the status channel is
                    // written through the float overload of Write.
                    float valueF = (int)driverStatus;
                    m_remotedb.Write(handle, fieldType, valueF);
            }

            // Update the GUI as well
            m_form.SetDriverStatus(driverStatus);
        }

        // Remote specific things start here -------------------------------------

        /// <summary>
        /// Get Result Names using Auto Start Function
        /// </summary>
        /// <returns>bool</returns>
        private bool GetDuringNames()
        {
            // Fetches IndiCom's during-measurement names and units, records in each matching
            // MappingDuring entry the position of its name in that array as RemoteIndex, and logs
            // both matched and unmatched names; any exception is logged and reported as false.
            try
            {
                // get result names
                duringNames = (string[])pITestbed.GetResultNamesDuringMeas();
                duringUnits = (string[])pITestbed.GetResultUnitsDuringMeas();


                // let's log the channel names
                LogMessage(Log.LogLevel.Information1, "");

                LogMessage(Log.LogLevel.Information1, "Number of during channels mapped in calneNix: " + m_config.MappingDuring.Count.ToString());
                LogMessage(Log.LogLevel.Information1, "Number of during measurements from indicom: " + duringNames.Length.ToString());

                // map the Mapping.During to the Indicom name and value
                for (int i = 0; i < duringNames.Length; ++i)
                {
                    string name = duringNames[i];
                    bool bFoundMatch = false;

                    // in our mapping list, set the used bit
                    for (int j=0; j<m_config.MappingDuring.Count; j++)
                    {
                        // Names are compared exactly and case-sensitively against the Indicom name
                        // stored in the map entry.
                        if (m_config.MappingDuring[j].Name == name)
                        {
                            bFoundMatch = true;
                            // RemoteIndex is the position in the arrays IndiCom returns, so
                            // ReadDuring later reads valuesDuring[RemoteIndex] for this entry.
                            m_config.MappingDuring[j].RemoteIndex = i;
                            LogMessage(Log.LogLevel.Information1, string.Format("during {0} name: {1,-15} unit: {2,-10} channel: {3}", i.ToString(), duringNames[i], duringUnits[i], m_config.MappingDuring[j].ChannelName));
                            // Only the first mapping entry with this name receives the index;
                            // later duplicates keep whatever RemoteIndex they already had.
                            break;
                        }
                    }

                    if (!bFoundMatch)
                    {
                        // if we didn't find a match, just log the values without a channel name
                        LogMessage(Log.LogLevel.Information1, string.Format("during {0} name: {1,-15} unit: {2,-10} channel:", i.ToString(), duringNames[i], duringUnits[i]));
                    }

                }

                // go through our mapping list and see if there are any that didn't get a match from Indicom
                for (int j=0; j<m_config.MappingDuring.Count; j++)
                {
                    // An entry still at -1 after the loop had no name in IndiCom's list; it is
                    // only logged here, and the value readers give it -9999.0.
                    if (m_config.MappingDuring[j].RemoteIndex == -1)
                    {
                        LogMessage(Log.LogLevel.Information1, "calneNix Channel " + m_config.MappingDuring[j].ChannelName + " is not mapped to an Indicom parameter. Could not find: " + m_config.MappingDuring[j].Name);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "GetResultNamesDuringMeas: Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Get Result Names using Auto Start Function
        /// </summary>
        /// <returns>bool</returns>
        private bool GetAfterNames()
        {
            // Same as GetDuringNames for the after-measurement results, except that the inner loop
            // has no break, so every mapping entry sharing a name receives the same RemoteIndex.
            try
            {
                // get result names
                afterNames = (string[])pITestbed.GetResultNamesAfterMeas();
                afterUnits = (string[])pITestbed.GetResultUnitsAfterMeas();

                // let's log the channel names
                LogMessage(Log.LogLevel.Information1, "");

                LogMessage(Log.LogLevel.Information1, "Number of after channels mapped in calneNix: " + m_config.MappingAfter.Count.ToString());
                LogMessage(Log.LogLevel.Information1, "Number of after measurements from indicom: " + afterNames.Length.ToString());

                // map the Mapping.After to the Indicom name and value
                for (int i = 0; i < afterNames.Length; ++i)
                {
                    string name = afterNames[i];
                    bool bFoundMatch = false;

                    // in our mapping list, set the used bit
                    for (int j=0; j<m_config.MappingAfter.Count; j++)
                    {
                        if (m_config.MappingAfter[j].Name == name)
                        {
                            bFoundMatch = true;
                            m_config.MappingAfter[j].RemoteIndex = i;
                            LogMessage(Log.LogLevel.Information1, string.Format("after {0} name: {1,-15} unit: {2,-10} channel: {3}", i.ToString(), afterNames[i], afterUnits[i], m_config.MappingAfter[j].ChannelName));
                        }

                    }
                    
                    if (!bFoundMatch)
                    {
                        // if we didn't find a match, just log the values without a channel name
                        LogMessage(Log.LogLevel.Information1, string.Format("after {0} name: {1,-15} unit: {2,-10} channel:", i.ToString(), afterNames[i], afterUnits[i]));
                    }
                }

                // go through our mapping list and see if there are any that didn't get a match from Indicom
                for (int j=0; j<m_config.MappingAfter.Count; j++)
                {
                    if (m_config.MappingAfter[j].RemoteIndex == -1)
                    {
                        LogMessage(Log.LogLevel.Information1, "calneNix Channel " + m_config.MappingAfter[j].ChannelName + " is not mapped to an Indicom parameter. Could not find: " + m_config.MappingAfter[j].Name);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "GetResultNamesAfterMeas: Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Get Result Values
        /// </summary>
        /// <returns>bool</returns>
        private bool GetAfterValues()
        {
            // Fetches the after-measurement values, logs each one with its name and unit, and
            // copies into each MappingAfter entry the value at its RemoteIndex; it writes nothing
            // to the RDB, which ReadAfter does.
            try
            {
                // read nothing while the remote is off
                if (!m_RemoteOn)
                {
                    // True is returned so callers treat a switched-off remote as a normal, empty
                    // read.
                    return true;
                }

                // get result values
                double[] values = (double[])pITestbed.GetResultValuesAfterMeas();

                // The logging loop below runs over afterNames, so it expects at least as many
                // values as names fetched by GetAfterNames.
                LogMessage(Log.LogLevel.Information1, values.Length.ToString() + " after values");

                for (int i = 0; i < afterNames.Length; ++i)
                {
                    string name = afterNames[i];
                    string value = values[i].ToString();
                    LogMessage(Log.LogLevel.Information1, name + " = " + value + " " + afterUnits[i]);
                }


                // map the after array to the channel values.
                for (int i=0; i<m_config.MappingAfter.Count; i++)
                {
                    // For example, with RemoteIndex 3 the entry takes values[3], the fourth result
                    // IndiCom returned, regardless of the entry's own position i.
                    int imap = m_config.MappingAfter[i].RemoteIndex;

                    if (imap != -1)
                    {
                        double test = values[i];
                        string str = test.ToString(); // debug value

                        m_config.MappingAfter[i].DoubleValue = values[imap];
                    }
                    else
                    {
                        // Marker for entries that GetAfterNames could not match, so they carry a
                        // recognisable value instead of a stale one.
                        m_config.MappingAfter[i].DoubleValue = -9999.0;   // If this results in an error this value can be changed
                    }
                }

                // A successful read counts as a sign of life, so the watchdog channel is written
                // back to 0.
                ResetWatchdog();  // If we've successfully read after values then reset the watchdog counter
                return true;
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "GetResultValuesAfterMeas: Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Get Result Names using Auto Start Function
        /// </summary>
        /// <returns>bool</returns>
        private bool GetSecondNames()
        {
            // Same as GetAfterNames for the second-step results, filling secondNames and
            // secondUnits and setting RemoteIndex on MappingSecond; every entry sharing a name
            // gets the same index.
            try
            {
                // get result names
                secondNames = (string[])pITestbed.GetResultNames2ndStep();
                secondUnits = (string[])pITestbed.GetResultUnits2ndStep();

                // let's log the channel names
                LogMessage(Log.LogLevel.Information1, "");

                LogMessage(Log.LogLevel.Information1, "Number of 2nd step channels mapped in calneNix: " + m_config.MappingSecond.Count.ToString());
                LogMessage(Log.LogLevel.Information1, "Number of 2nd step measurements from indicom : " + secondNames.Length.ToString());

                // map the Mapping.Second to the Indicom name and value
                for (int i = 0; i < secondNames.Length; ++i)
                {
                    string name = secondNames[i];
                    bool bFoundMatch = false;

                    // in our mapping list, set the used bit
                    for (int j=0; j<m_config.MappingSecond.Count; j++)
                    {
                        if (m_config.MappingSecond[j].Name == name)
                        {
                            bFoundMatch = true;
                            m_config.MappingSecond[j].RemoteIndex = i;
                            LogMessage(Log.LogLevel.Information1, string.Format("second {0} name: {1,-15} unit: {2,-10} channel: {3}", i.ToString(), secondNames[i], secondUnits[i], m_config.MappingSecond[j].ChannelName));
                        }

                    }
                    
                    if (!bFoundMatch)
                    {
                        // if we didn't find a match, just log the values without a channel name
                        LogMessage(Log.LogLevel.Information1, string.Format("second {0} name: {1,-15} unit: {2,-10} channel:", i.ToString(), secondNames[i], secondUnits[i]));
                    }
                }

                // go through our mapping list and see if there are any that didn't get a match from Indicom
                for (int j=0; j<m_config.MappingSecond.Count; j++)
                {
                    if (m_config.MappingSecond[j].RemoteIndex == -1)
                    {
                        LogMessage(Log.LogLevel.Information1, "calneNix Channel " + m_config.MappingSecond[j].ChannelName + " is not mapped to an Indicom parameter. Could not find: " + m_config.MappingSecond[j].Name);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "GetResultNames2ndStep: Exception: " + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Get Result Values
        /// </summary>
        /// <returns>bool</returns>
        private bool GetSecondValues()
        {
            // Requests a second-step recalculation, waits for IndiCom to report completion or an
            // error, copies the results into MappingSecond and then writes them into the RDB; it
            // returns false on an exception or when the values array runs out while being written.
            double[] values;
            try
            {
                // read nothing while the remote is off
                if (!m_RemoteOn)
                {
                    return true;
                }

                LogMessage(Log.LogLevel.Information1, "Recalculate2ndStep");
                // Both flags are reset before the request so the wait below only reacts to
                // callbacks caused by this recalculation.
                m_recalculate2ndStepDone = false;
                m_ErrorCode = 0;
				pITestbed.Recalculate2ndStep(); // changed for V2021 compat
                // The COM callbacks Recalculate2ndStepDone and Error set these fields from
                // elsewhere; the loop polls every 10 ms and keeps waiting until one of them
                // changes.
                while (m_recalculate2ndStepDone == false && m_ErrorCode == 0)
                {
                    Thread.Sleep(10);
                }

                LogMessage(Log.LogLevel.Information1, "GetResultValues2ndStep");
                // get result values
                values = (double[])pITestbed.GetResultValues2ndStep();

                // From here on the mapping mirrors GetAfterValues: entries with a RemoteIndex take
                // values[RemoteIndex], unmatched ones get -9999.0.
                LogMessage(Log.LogLevel.Information1, values.Length.ToString() + " second values");

                for (int i = 0; i < secondNames.Length; ++i)
                {
                    string name = secondNames[i];
                    string value = values[i].ToString();
                    LogMessage(Log.LogLevel.Information1, name + " = " + value + " " + secondUnits[i]);
                }

                // map the after array to the channel values.
                for (int i=0; i<m_config.MappingSecond.Count; i++)
                {
                    int imap = m_config.MappingSecond[i].RemoteIndex;

                    if (imap != -1)
                    {
                        double test = values[i];
                        string str = test.ToString(); // debug value

                        m_config.MappingSecond[i].DoubleValue = values[imap];
                    }
                    else
                    {
                        m_config.MappingSecond[i].DoubleValue = -9999.0;
                    }
                }


                ResetWatchdog();
            }      
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "GetResultValues2ndStep: Exception: " + ex.Message);

                return false;
            }


            // Communication was successful!
            SetDriverStatus(MainForm.DriverStatus.DeviceOK);

            // Update the Second values in the RDB
            int index = 0;
            // The values array is consumed in mapping order through index: a string or array entry
            // takes info.Length consecutive slots, a scalar takes one, and reaching the end early
            // returns false.
            try
            {
                foreach (MapInfo info in Config.MappingSecond)
                {
                    switch (info.RDBChannelType)
                    {
                        // A virtual string arrives as one character code per slot; for example
                        // Length 2 over the values 65.0 and 66.0 builds "AB", and the whole string
                        // is written once it is complete.
                        case RDBChannelType.VirtualString:
                            info.StringValue = "";
                            for (int i = 0; i < info.Length; i++)
                            {
                                if (index >= values.Length)
                                    return false;
                                // The double is truncated to a UTF-16 code unit, so any fractional
                                // part is dropped.
                                char c = (char)Convert.ToDouble(values.GetValue(index));
                                info.StringValue = info.StringValue + c;
                                index++;
                            }
                            m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, info.StringValue);
                            break;
                        case RDBChannelType.AnalogOutputArray:
                        case RDBChannelType.AnalogInputArray:
                            // The float buffer is reused between calls and only reallocated when
                            // its size no longer matches info.Length.
                            if (info.ArrayValues == null || info.ArrayValues.Length != info.Length)
                                info.ArrayValues = new float[info.Length];
                            for (int i = 0; i < info.Length; i++)
                            {
                                if (index >= values.Length)
                                    return false;
                                double d = Convert.ToDouble(values.GetValue(index));
                                info.ArrayValues[i] = (float)d;
                                index++;
                            }
                            float[] fltArray = info.ArrayValues;
                            m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, ref fltArray, info.ArrayValues.Length);
                                
                            break;
                        // Scalars write the DoubleValue mapped above through RemoteIndex, narrowed
                        // to float; index only advances here to keep the bounds check in step with
                        // the other cases.
                        default:
                            if (index >= values.Length)
                                return false;
                            m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)info.DoubleValue);
                            LogMessage(Log.LogLevel.Information1, info.ChannelName + " = " + info.DoubleValue.ToString()); // 2018/12 added for more informative logging
                            index++;
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "GetResultValues2ndStep: Exception: " + ex.Message);

                return false;
            }


            return true;
        }



        /// <summary>
        /// Connect Remote System
        /// </summary>
        /// <returns>bool</returns>
        private bool StartRemote()
        {
            // Marks the remote as on and publishes the RemoteOn event before asking IndiCom to
            // enter remote mode, so the value readers resume; returns false if any of it throws.
            try
            {
                LogMessage(Log.LogLevel.Information1, "StartRemote");

                m_RemoteOn = true;
                PushEventToRdb(eEvent.eEventRemoteOn);

                // start remote
                pIIndiCom.StartRemote(true);

                return true;
            }
            catch(Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "StartRemote: Exception: " + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Disconnect Remote System
        /// </summary>
        /// <returns>bool</returns>
        private bool EndRemote()
        {
            // Counterpart of StartRemote: clears m_RemoteOn and publishes RemoteOff before telling
            // IndiCom to leave remote mode, so value reads stop even if EndRemote throws.
            try
            {
                LogMessage(Log.LogLevel.Information1, "EndRemote()");

                m_RemoteOn = false;
                PushEventToRdb(eEvent.eEventRemoteOff);

                // stop remote
                pIIndiCom.EndRemote();
                return true;
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "EndRemote: Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Connect Remote System
        /// </summary>
        /// <returns>bool</returns>
        private bool ConnectRemote()
        {
            // Creates the IndiCom COM object when needed, subscribes this instance to its events,
            // starts a session on Config.RemoteServer and switches remote mode on; returns true
            // only when all of that succeeds.
            bool rval = false;

            try
            {
                LogMessage(Log.LogLevel.Information1, "Attempting to connect to: " + Config.RemoteServer);

                try
                {
                    // The object survives reconnects; only DisconnectRemote clears pIIndiCom,
                    // which makes the next call create a fresh one.
                    if (pIIndiCom == null)
                    {
                        pIIndiCom = new INDICOMAUTOMATIONLib.AutomationInterface();
                        pIMeasurement = (INDICOMAUTOMATIONLib.IMeasurement)pIIndiCom;
                        pIApplicationSystem = (INDICOMAUTOMATIONLib.IApplicationSystem)pIIndiCom;
                        pITestbed = (INDICOMAUTOMATIONLib.ITestbed)pIIndiCom;
                    }

                    // get the connection point of the event interface
                    System.Runtime.InteropServices.ComTypes.IConnectionPointContainer icpc = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pIIndiCom;
                    // The GUID of the events interface identifies which connection point of the
                    // server this object subscribes to.
                    Guid mIID = typeof(INDICOMAUTOMATIONLib.IAutomationEvents).GUID;

                    System.Runtime.InteropServices.ComTypes.IConnectionPoint icp;
                    // Advise on the connection point found here registers this instance, after
                    // which IndiCom calls methods such as MeasurementStarted and Error; the cookie
                    // kept in m_eventCookie is needed to undo it.
                    icpc.FindConnectionPoint(ref mIID, out icp);

                    // connect our event handler
                    icp.Advise(this, out m_eventCookie);
                }
                catch (Exception ex)
                {
                    LogMessage(Log.LogLevel.Error, "Exception: " + ex.Message);

                    // In simulation mode a failure to create or subscribe is logged and the
                    // connection attempt carries on to the session start.
                    if(!Config.m_bSimulation)
                        return false;   // If we are just simulating , go on
                }


                // Start Remote System
                try
                {
                    m_form.NetworkActivityStart();

                    // The second argument is passed as 60 in place of the library's smaller
                    // default.
                    pIIndiCom.StartSession(Config.RemoteServer, 60);      // Default seems to be 20...was timing out every couple minutes...

                    LogMessage(Log.LogLevel.Information1, "[MainThread]:pIIndiCom.StartSession");

                    // Session start and remote mode must both succeed; any exception in this block
                    // sets DeviceError and reports failure.
                    if (StartRemote())
                    {
                        SetDriverStatus(MainForm.DriverStatus.DeviceOK);

                        rval = true;
                    }
                    else
                    {
                        // We failed to start the remote (CH) driver
                        // Don't bother trying to connect
                        SetDriverStatus(MainForm.DriverStatus.DeviceError);
                        return false;
                    }


                }
                catch (Exception)
                {
                    SetDriverStatus(MainForm.DriverStatus.DeviceError);
                    return false;
                }

                // Setting m_bResultNamesChanged after this makes the first timer tick fetch result
                // names before reading any values.
                LogMessage(Log.LogLevel.Information1, "Successfully connected to remote system: " + m_config.RemoteServer);


                // force channel name reset
                m_bResultNamesChanged = true;


                m_form.NetworkActivityStop();


            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "ConnectRemote: Exception: " + ex.Message);

                rval = false;
            }

            return rval;
        }

        /// <summary>
        /// Disconnect Remote System
        /// </summary>
        private void DisconnectRemote()
        {
            // Reverses ConnectRemote: stops event delivery, leaves remote mode, ends the session
            // and drops the COM reference; failures are logged, and m_bRemoteConnected ends false
            // either way.
            try
            {
                LogMessage(Log.LogLevel.Information1, "Disconnecting from remote system");
                m_form.NetworkActivityStart();

                try
                {
                    System.Runtime.InteropServices.ComTypes.IConnectionPointContainer icpc = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pIIndiCom;
                    Guid mIID = typeof(INDICOMAUTOMATIONLib.IAutomationEvents).GUID;

                    System.Runtime.InteropServices.ComTypes.IConnectionPoint icp;
                    icpc.FindConnectionPoint(ref mIID, out icp);
                    // Unadvise has to run while pIIndiCom is still set, since the connection point
                    // is looked up through it.
                    icp.Unadvise(m_eventCookie);

                    pIIndiCom.EndRemote();
                    pIIndiCom.EndSession();
                    // Clearing the reference makes the next ConnectRemote create a new automation
                    // object instead of reusing the old one.
                    pIIndiCom = null;


                    SetDriverStatus(MainForm.DriverStatus.Connection);
                }
                catch (Exception ex)
                {
                    LogMessage(Log.LogLevel.Error, "Exception while disconnecting from remote system: " + ex.Message);
                }

                m_form.NetworkActivityStop();
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Exception while disconnecting from remote system: " + ex.Message);
            }

            // MainFunc's reconnect loop keys on this flag, so leaving it false here starts another
            // connection cycle.
            m_bRemoteConnected = false;
        }

        private void SetExecuteMode(ExecuteMode executeMode)
        {

        }

        private void GetRdbHandlesEvent()
        {
            // Caches channel type, precision and write handle for each event mapping entry, using
            // the same steps as GetRdbHandlesDuring; PushEventToRdb and GetLastFilePath write
            // through the handles stored here.
            foreach (MapInfo info in Config.MappingEvent)
            {
                // The condition looks only at the first event entry's channel name, so either
                // every entry is processed or none is.
                if (Config.MappingEvent[0].ChannelName.Length != 0)
                {
                    int handle = -1;
                    short fieldType = -1;
                    float retValueF = -1;
                    string retValueS = "";

                    // Query Channel Type
                    m_remotedb.GetHandle(info.ChannelName, RDB_CHANNEL_TYPE_FIELD, ref handle, ref fieldType);
                    if (-1 == m_remotedb.Read(handle, fieldType, ref retValueF, ref retValueS))
                    {
                        retValueF = -1;
                    }
                    info.RDBChannelType = (RDBChannelType)retValueF;

                    // Cache read
                    // Have to have special behaviour for virtual strings
                    if (fieldType == (short)RDBFieldType.String)
                    {
                        // Cache readwrite
                        short changeHandlesFieldType = -1;
                        GetHandle(info.ChannelName, RDBSelector.ReadWrite, ref handle, ref changeHandlesFieldType);
                        info.RDBWriteHandle = handle;
                        info.RDBFieldType = changeHandlesFieldType;
                    }

                    // Cache write
                    // Query decimal point
                    else
                    {
                        float fltPrecision = 2; // default value				
                        m_remotedb.GetHandle(info.ChannelName, RDB_DECIMAL_POINT_FIELD, ref handle, ref fieldType);
                        if (-1 == m_remotedb.Read(handle, fieldType, ref fltPrecision, ref retValueS))
                        {
                            fltPrecision = 2;   // default value
                        }
                        info.Precision = (int)fltPrecision;

                        // Write handle
                        short changeHandlesFieldType2 = -1;
                        GetHandle(info.ChannelName, RDBSelector.Write, ref handle, ref changeHandlesFieldType2);
                        info.RDBWriteHandle = handle;
                        info.RDBFieldType = changeHandlesFieldType2;
                    }
                }
            }

        }

        private void EmptyMap(string filePath)
        {
            //create map file
            try
            {
                // The support directory comes from the $SUPPORTDIR setting read through INIRead,
                // and the map file is created in its RemoteMaps subfolder.
                StringBuilder stb = new StringBuilder(512);
                Model.ImportedAPI.INIRead(null, null, "$SUPPORTDIR", stb, stb.Capacity, null);
                // The full path of the map folder is computed once so the target path can be
                // checked against it below.
                string mapDir = Path.GetFullPath((stb.ToString() + "RemoteMaps\\").TrimStart());
                string Address = stb.ToString() + "RemoteMaps\\" +  filePath;
                Address = Address.Trim();
                // A name shorter than four characters makes Substring throw, which the catch below
                // logs; otherwise ".map" is added when missing.
                if (Address.Substring(Address.Length - 4, 4) != ".map")
                {
                    Address = Address + ".map";
                }

                // Resolving the full path folds any ".." segments, so a name that would land
                // outside RemoteMaps is refused before the file is opened.
                if (!Path.GetFullPath(Address).StartsWith(mapDir, StringComparison.OrdinalIgnoreCase))
                {
                    LogMessage(Log.LogLevel.Error, "Could write empty map file : map file must be inside " + mapDir);
                    return;
                }

                int entryCounter = 0;
                // The StreamWriter creates or overwrites the file; the using block closes it
                // before the count is patched with the INI API.
                using (StreamWriter writer = new StreamWriter(Address))
                {
                    writer.WriteLine("[MapType]");
                    writer.WriteLine("Type=ASAP");
                    writer.WriteLine();
                    writer.WriteLine("[Data]");
                    writer.WriteLine("header=local,remote,type,rate");
                    // The count cannot be known until every channel has been checked, so 0 is
                    // written first and replaced after the file is closed.
                    writer.WriteLine("count=" + 0);   //  Initially Set to zero when empty
                    for (var i = 0; i < RDBGetNumChannels(); i++)
                    {
                        // Get Name
                        string ChannelName;
                        int pFieldType = -1;
                        int pFieldSize;
                        // The field pointer is read as an ANSI string to obtain the channel's
                        // name.
                        ChannelName = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(
                                    RDBGetChanField(i, "Channel Name", out pFieldType, out pFieldSize));

                        // Get Id
                        float deviceId;
                        pFieldType = -1;
                        pFieldSize = -1;
                        IntPtr prop = RDBGetChanField(i, "Hardware Configuration", out pFieldSize, out pFieldType);
                        // The Hardware Configuration field is read as a single float and compared
                        // with the configured DeviceId to select this device's channels.
                        deviceId = (float)System.Runtime.InteropServices.Marshal.PtrToStructure(prop, typeof(float));

                        // Each matching channel becomes entry_N=Name,,get,500 with an empty remote
                        // name; LoadMap skips entries whose remote name is empty, so such a file
                        // loads no mappings until it is edited.
                        if(deviceId == this.m_config.DeviceId)
                        {
                            entryCounter++;
                            string entry = string.Format("entry_{0}={1},,get,500", entryCounter, ChannelName);
                            writer.WriteLine(entry);
                        }
                    }
                }
                // For example, three matching channels rewrite count=0 to count=3, so
                // GetMapChCount will look for entry_1 to entry_3.
                WritePrivateProfileString("Data", "count", entryCounter.ToString(), Address);
            }
            catch (Exception ex)
            {
                // Invalid MAP file - write error and return
                LogMessage(Log.LogLevel.Error, "Could write empty map file : " + ex.Message);
            }
        }

        private void GetRdbHandlesDuring()
        {
            // For each during entry: reads the channel type into info.RDBChannelType, then caches
            // the handle and field type that ReadDuring later writes to; non-string channels also
            // get their precision.
            foreach (MapInfo info in Config.MappingDuring)
            {
                int handle = -1;
                short fieldType = -1;
                float retValueF = -1;
                string retValueS = "";

                // Query Channel Type
                m_remotedb.GetHandle(info.ChannelName, RDB_CHANNEL_TYPE_FIELD, ref handle, ref fieldType);
                if (-1 == m_remotedb.Read(handle, fieldType, ref retValueF, ref retValueS))
                {
                    retValueF = -1;
                }
                // The type read here selects the write strategy in ReadDuring's switch (string,
                // array or scalar).
                info.RDBChannelType = (RDBChannelType)retValueF;

                // Cache read
                // Have to have special behaviour for virtual strings
                if (fieldType == (short)RDBFieldType.String)
                {
                    // Cache readwrite
                    short changeHandlesFieldType = -1;
                    // ReadWrite falls to the same fields as Write in GetHandle, so a string
                    // channel ends up with its String Value field or, for other types, Pending EU.
                    GetHandle(info.ChannelName, RDBSelector.ReadWrite, ref handle, ref changeHandlesFieldType);
                    info.RDBWriteHandle = handle;
                    info.RDBFieldType = changeHandlesFieldType;
                }

                // Query decimal point
                else
                {
                    // Precision starts at 2 and falls back to 2 when the Decimal Point field
                    // cannot be read; the float is truncated when stored as an int.
                    float fltPrecision = 2; // default value				
                    m_remotedb.GetHandle(info.ChannelName, RDB_DECIMAL_POINT_FIELD, ref handle, ref fieldType);
                    if (-1 == m_remotedb.Read(handle, fieldType, ref fltPrecision, ref retValueS))
                    {
                        fltPrecision = 2;   // default value
                    }
                    info.Precision = (int)fltPrecision;

                    // Write handle
                    short changeHandlesFieldType2 = -1;
                    // This handle and field type are what every RDB write for this entry uses.
                    GetHandle(info.ChannelName, RDBSelector.Write, ref handle, ref changeHandlesFieldType2);
                    info.RDBWriteHandle = handle;
                    info.RDBFieldType = changeHandlesFieldType2;
                }
            }
        }

        /// <summary>
        /// Pulls the latest during values from IndiCom, stores each mapped value in its
        /// MappingDuring entry, writes them into the RDB and refreshes the display at most every
        /// half second; returns false on a communication error or when values run out.
        /// </summary>
        private bool ReadDuring()
        {
            LogMessage(Log.LogLevel.Information2, "ReadDuring");

            // An empty mapping returns before the activity indicator is started, so no IndiCom
            // call is made.
            if (Config.MappingDuring.Count <= 0)
                return true;        // nothing to read

            m_form.NetworkActivityStart();

            double[] valuesDuring;

            // Get during measurements from Indicom
            try
            {
                // read nothing while the remote is off
                if (!m_RemoteOn)
                {
                    return true;     // just behave as normal
                }

                // Get sampled measurements
                valuesDuring = (double[])pITestbed.GetResultValuesDuringMeas();

                // if no values 
                LogMessage(Log.LogLevel.Information2, "valuesDuring = " + valuesDuring.Length.ToString());

                // An empty array is treated as nothing new to report rather than as an error.
                if (valuesDuring.Length == 0)
                {
                    return true;        // just behave as normal
                }

                // Logged at Information2 because this runs on every timer tick.
                for (int i = 0; i < duringNames.Length; ++i)
                {
                    string name = duringNames[i];
                    string value = valuesDuring[i].ToString();
                    LogMessage(Log.LogLevel.Information2, name + " = " + value + " " + duringUnits[i]);
                }

                
				// map the during array to the channel values.
                for (int i=0; i<m_config.MappingDuring.Count; i++)
                {
                    // Same RemoteIndex lookup as GetAfterValues; an entry with RemoteIndex 2 takes
                    // valuesDuring[2] whatever its own position.
                    int imap = m_config.MappingDuring[i].RemoteIndex;

                    if (imap != -1)
                    {
                        double test = valuesDuring[i];
                        string str = test.ToString();   // debug value
                        m_config.MappingDuring[i].DoubleValue = valuesDuring[imap];
                    }
                    else
                    {
                        m_config.MappingDuring[i].DoubleValue = -9999.0;   // If this results in an error this value can be changed
                    }
                }       

                ResetWatchdog();        // Success!
            }
            catch (NullReferenceException ex)
            {
                // A NullReferenceException, such as one raised while pITestbed or duringNames is
                // still null, is logged once per run so the timer does not flood the log;
                // DeviceError is still set every time.
                if (g_iReportedNullReferenceException == 0)          // report the error
                {
                    LogMessage(Log.LogLevel.Error, "[ReadDuring] Error getting during values from remote system (this will only reported once): " + ex.Message);
                    g_iReportedNullReferenceException = 1;          // don't re-report the error
                }

                // Unlike ReadAfter and ReadSecond, errors here are reported through the return
                // value instead of being rethrown, since timerMain_Tick calls this on every tick.
                SetDriverStatus(MainForm.DriverStatus.DeviceError);

                return false;
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "[ReadDuring] Error getting during values from remote system: " + ex.Message);

                // Communication error so try and reconnect
                SetDriverStatus(MainForm.DriverStatus.DeviceError);

                 return false;
            }
            finally
            {
                m_form.NetworkActivityStop();
            }

            // Communication was successful!
            SetDriverStatus(MainForm.DriverStatus.DeviceOK);

            // Update the sampled values into the RDB

            int index = 0;
            
            // Slots are consumed in mapping order exactly as in GetSecondValues, writing strings,
            // arrays and scalars through the handles cached by GetRdbHandlesDuring.
            foreach (MapInfo info in Config.MappingDuring)
            {
                switch (info.RDBChannelType)
                {
                    case RDBChannelType.VirtualString:
                        info.StringValue = "";
                        for (int i = 0; i < info.Length; i++)
                        {
                            if (index >= valuesDuring.Length)
                                return false;
                            char c = (char)Convert.ToDouble(valuesDuring.GetValue(index));
                            info.StringValue = info.StringValue + c;
                            index++;
                        }
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, info.StringValue);
                        break;
                    case RDBChannelType.AnalogOutputArray:
                    case RDBChannelType.AnalogInputArray:
                        if (info.ArrayValues == null || info.ArrayValues.Length != info.Length)
                            info.ArrayValues = new float[info.Length];
                        for (int i = 0; i < info.Length; i++)
                        {
                            if (index >= valuesDuring.Length)
                                return false;
                            double d = Convert.ToDouble(valuesDuring.GetValue(index));
                            info.ArrayValues[i] = (float)d;
                            index++;
                        }
                        float[] fltArray = info.ArrayValues;
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, ref fltArray, info.ArrayValues.Length);
                        break;
                    default:
                        if (index >= valuesDuring.Length)
                            return false;                        
                        
                        // NOTE!! There appears to be a bug in the RDB interface where if you write more than
                        //        4 bytes at a time (e.g., a 'double') the RDB breaks.
                        //        Per the example at the end of section 8.5 of the RDB Technical Reference Manual
                        //        writing 'double's is considered valid for Analog channels.
                        //        Also, it has been confirmed that at the moment the data types are
                        //        limited to floats. Hence we cast to a float before sending to the RDB.
                        //        Keep in mind if this problem comes back out in the future we may want to revisit
                        //        this - check the Indicom datatypes vs what the RDB supports, and also see if there
                        //        is a 'newer' version of the RDB that fixes this...
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)info.DoubleValue);
                        index++;
                        
                        break;
                }
            }

            // DateTime ticks are 100 ns, so DISPLAY_UPDATE_MIN_TICKS of 5,000,000 is 0.5 s; reads
            // every 100 ms would refresh the form on roughly every fifth call.
            if ( (DateTime.Now.Ticks - m_lastUpdateDuringTicks) > DISPLAY_UPDATE_MIN_TICKS )
            {
                m_form.UpdateDuring();
                m_lastUpdateDuringTicks = DateTime.Now.Ticks;
            }

            return true;
        }

        private void GetRdbHandlesAfter()
        {
            // Same handle caching as GetRdbHandlesDuring, applied to the MappingAfter entries used
            // by ReadAfter.
            foreach (MapInfo info in Config.MappingAfter)
            {
                int handle = -1;
                short fieldType = -1;
                float retValueF = -1;
                m_remotedb.GetHandle(info.ChannelName, RDB_CHANNEL_TYPE_FIELD, ref handle, ref fieldType);
                string retValueS = "";
                if (-1 == m_remotedb.Read(handle, fieldType, ref retValueF, ref retValueS))
                {
                    retValueF = -1;
                }
                info.RDBChannelType = (RDBChannelType)retValueF;

                // Cache read
                // Have to have special behaviour for virtual strings
                if (fieldType == (short)RDBFieldType.String)
                {
                    // Cache readwrite
                    short changeHandlesFieldType = -1;
                    GetHandle(info.ChannelName, RDBSelector.ReadWrite, ref handle, ref changeHandlesFieldType);
                    info.RDBWriteHandle = handle;
                    info.RDBFieldType = changeHandlesFieldType;
                }

                // Query decimal point
                else
                {
                    float fltPrecision = 2; // default value				
                    m_remotedb.GetHandle(info.ChannelName, RDB_DECIMAL_POINT_FIELD, ref handle, ref fieldType);
                    if (-1 == m_remotedb.Read(handle, fieldType, ref fltPrecision, ref retValueS))
                    {
                        fltPrecision = 2;   // default value
                    }
                    info.Precision = (int)fltPrecision;

                    // Write handle
                    short changeHandlesFieldType2 = -1;
                    GetHandle(info.ChannelName, RDBSelector.Write, ref handle, ref changeHandlesFieldType2);
                    info.RDBWriteHandle = handle;
                    info.RDBFieldType = changeHandlesFieldType2;
                }
            }
        }

        /// <summary>
        /// Like ReadDuring for the after-measurement values, but it always refreshes the after
        /// display and rethrows communication errors to its caller instead of returning false.
        /// </summary>
        private bool ReadAfter()
        {
            LogMessage(Log.LogLevel.Information2, "ReadAfter");

            if (Config.MappingAfter.Count <= 0)
                return true;        // nothing to read

            m_form.NetworkActivityStart();

            double[] valuesAfter;

            try
            {
                // read nothing while the remote is off
                if (!m_RemoteOn)
                {
                    return true;
                }

                // Read in the after measurements now
                valuesAfter = (double[])pITestbed.GetResultValuesAfterMeas();

                LogMessage(Log.LogLevel.Information2, "valuesAfter = " + valuesAfter.Length.ToString());

                if (valuesAfter.Length == 0)
                {
                    return true;        // just behave as normal
                }

                for (int i = 0; i < afterNames.Length; ++i)
                {
                    string name = afterNames[i];
                    string value = valuesAfter[i].ToString();
                    LogMessage(Log.LogLevel.Information2, name + " = " + value + " " + afterUnits[i]);
                }

                
                // The loop uses afterNames[i] and valuesAfter[i] only for logging, so it expects
                // at least as many names and values as there are mapping entries.
                for (int i=0; i<m_config.MappingAfter.Count; i++)
                {
                    string name = afterNames[i];
                    string value = valuesAfter[i].ToString();
                    int imap = m_config.MappingAfter[i].RemoteIndex;
                   
                    if (imap != -1)
                    {
                        m_config.MappingAfter[i].DoubleValue = valuesAfter[imap];
                    }
                    else
                    {
                        m_config.MappingAfter[i].DoubleValue = -9999.0;
                    }
                    
                    LogMessage(Log.LogLevel.Information2, name + " " + imap.ToString() + " " + value);
                }

                ResetWatchdog();    // if we're able to read after measurements from Indicom then let's reset the watchdog
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "[ReadAfter] Error getting signals from remote system: " + ex.Message);
                LogMessage(Log.LogLevel.Error, ex.StackTrace);

                // Communication error so try and reconnect
                SetDriverStatus(MainForm.DriverStatus.DeviceError);

                // Rethrowing hands the error to the caller; from the GET_AFTER mailslot command it
                // reaches ProcessMailslots' catch, which logs it and sets DeviceError again.
                throw ex;
            }
            finally
            {
                m_form.NetworkActivityStop();
            }

            // Communication was successful!
            SetDriverStatus(MainForm.DriverStatus.DeviceOK);

            // Update the accepted values into the RDB

            int index = 0;
            foreach (MapInfo info in Config.MappingAfter)
            {
                switch (info.RDBChannelType)
                {
                    case RDBChannelType.VirtualString:
                        info.StringValue = "";
                        for (int i = 0; i < info.Length; i++)
                        {
                            if (index >= valuesAfter.Length)
                                return false;
                            char c = (char)Convert.ToDouble(valuesAfter.GetValue(index));
                            info.StringValue = info.StringValue + c;
                            index++;
                        }
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, info.StringValue);
                        break;
                    case RDBChannelType.AnalogOutputArray:
                    case RDBChannelType.AnalogInputArray:
                        if (info.ArrayValues == null || info.ArrayValues.Length != info.Length)
                            info.ArrayValues = new float[info.Length];
                        for (int i = 0; i < info.Length; i++)
                        {
                            if (index >= valuesAfter.Length)
                                return false;
                            double d = Convert.ToDouble(valuesAfter.GetValue(index));
                            info.ArrayValues[i] = (float)d;
                            index++;
                        }
                        float[] fltArray = info.ArrayValues;
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, ref fltArray, info.ArrayValues.Length);
                        break;
                    default:
                        if (index >= valuesAfter.Length)
                        {
                            LogMessage(Log.LogLevel.Information2, "ReadAfter(): 8.2");
                            return false;
                        }
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)info.DoubleValue);
                        index++;
                        break;
                }
            }

            // Reached only when every mapping entry was written, so the display never shows a
            // partly written set.
            m_form.UpdateAfter();

            return true;
        }

        /// <summary>
        /// Cache the RDB handles for all the MAP entries as defined in the configuration block for second-step measurements.
        /// 
        /// Note - there are other ways this could be done (by using arrays instead of looping), but this seems to work
        ///        decently and is 'good enough' for the effort involved.
        /// </summary>
        private void GetRdbHandlesSecond()
        {
            // cache read/write handles for all the channels we're controlling (i.e., the ones defined in the .map file)

            int handle = -1;
            short fieldType = -1;
            float retValueF = -1;

            // Same handle caching as GetRdbHandlesDuring for MappingSecond; handle, fieldType and
            // retValueF are declared outside the loop here and so carry over from one entry to the
            // next.
            foreach (MapInfo info in Config.MappingSecond)
            {
                m_remotedb.GetHandle(info.ChannelName, RDB_CHANNEL_TYPE_FIELD, ref handle, ref fieldType);
                string retValueS = "";
                if (-1 == m_remotedb.Read(handle, fieldType, ref retValueF, ref retValueS))
                {
                    retValueF = -1;
                }
                info.RDBChannelType = (RDBChannelType)retValueF;

                // Cache read
                // Have to have special behaviour for virtual strings
                if (fieldType == (short)RDBFieldType.String)
                {
                    // Cache readwrite
                    short changeHandlesFieldType = -1;
                    GetHandle(info.ChannelName, RDBSelector.ReadWrite, ref handle, ref changeHandlesFieldType);
                    info.RDBWriteHandle = handle;
                    info.RDBFieldType = changeHandlesFieldType;
                }

                // Query decimal point
                else
                {
                    float fltPrecision = 2; // default value				
                    m_remotedb.GetHandle(info.ChannelName, RDB_DECIMAL_POINT_FIELD, ref handle, ref fieldType);
                    if (-1 == m_remotedb.Read(handle, fieldType, ref fltPrecision, ref retValueS))
                    {
                        fltPrecision = 2;   // default value
                    }
                    info.Precision = (int)fltPrecision;

                    // Write handle
                    short changeHandlesFieldType2 = -1;
                    GetHandle(info.ChannelName, RDBSelector.Write, ref handle, ref changeHandlesFieldType2);
                    info.RDBWriteHandle = handle;
                    info.RDBFieldType = changeHandlesFieldType2;
                }
            }
        }


        /// <summary>
        /// Reads second-step measurmenets from Indicom and updates the configured RDB handles
        /// </summary>
        /// <returns></returns>
        private bool ReadSecond()
        {
            // Reads the current second-step values without requesting a recalculation, stores and
            // writes them like ReadAfter, and rethrows communication errors.
            LogMessage(Log.LogLevel.Information2, "ReadSecond");

            if (Config.MappingSecond.Count <= 0)
                return true;        // nothing to read

            m_form.NetworkActivityStart();

            double[] valuesSecond;

            try
            {
                // read nothing while the remote is off
                if (!m_RemoteOn)
                {
                    return true;
                }

                // Read in the second-step measurements now
                valuesSecond = (double[])pITestbed.GetResultValues2ndStep();

                LogMessage(Log.LogLevel.Information2, "valuesSecond = " + valuesSecond.Length.ToString());

                if (valuesSecond.Length == 0)
                {
                    return true;        // just behave as normal
                }

                for (int i = 0; i < secondNames.Length; ++i)
                {
                    string name = secondNames[i];
                    string value = valuesSecond[i].ToString();
                    LogMessage(Log.LogLevel.Information2, name + " = " + value + " " + secondUnits[i]);
                }

                
				
                for (int i=0; i < m_config.MappingSecond.Count; i++)
                {
                    string name = secondNames[i];
                    string value = valuesSecond[i].ToString();  // note - for debugging only!
                    int imap = m_config.MappingSecond[i].RemoteIndex;
                    // Unlike the during and after readers, an entry without a RemoteIndex keeps
                    // whatever DoubleValue it already had instead of receiving -9999.0.
                    if (imap != -1)
                    {
                        m_config.MappingSecond[i].DoubleValue = valuesSecond[imap];
                    }
                    
                    LogMessage(Log.LogLevel.Information2, name + " " + imap.ToString() + " " + value);
                }
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "[ReadSecond] Error getting signals from remote system: " + ex.Message);

                // Communication error so try and reconnect
                SetDriverStatus(MainForm.DriverStatus.DeviceError);

                // Reaches ProcessMailslots' catch when called from the GET_SECOND command.
                throw ex;
            }
            finally
            {
                m_form.NetworkActivityStop();
            }

            // Communication was successful!
            SetDriverStatus(MainForm.DriverStatus.DeviceOK);

            // Update the accepted values into the RDB


            int index = 0;
            // Slots are consumed in mapping order as in ReadAfter, writing through the handles
            // cached by GetRdbHandlesSecond.
            foreach (MapInfo info in Config.MappingSecond)
            {
                switch (info.RDBChannelType)
                {
                    case RDBChannelType.VirtualString:
                        info.StringValue = "";
                        for (int i = 0; i < info.Length; i++)
                        {
                            if (index >= valuesSecond.Length)
                                return false;
                            char c = (char)Convert.ToDouble(valuesSecond.GetValue(index));
                            info.StringValue = info.StringValue + c;
                            index++;
                        }
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, info.StringValue);
                        break;
                    case RDBChannelType.AnalogOutputArray:
                    case RDBChannelType.AnalogInputArray:
                        if (info.ArrayValues == null || info.ArrayValues.Length != info.Length)
                            info.ArrayValues = new float[info.Length];
                        for (int i = 0; i < info.Length; i++)
                        {
                            if (index >= valuesSecond.Length)
                                return false;
                            double d = Convert.ToDouble(valuesSecond.GetValue(index));
                            info.ArrayValues[i] = (float)d;
                            index++;
                        }
                        float[] fltArray = info.ArrayValues;
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, ref fltArray, info.ArrayValues.Length);
                        break;
                    default:
                        if (index >= valuesSecond.Length)
                        {
                            LogMessage(Log.LogLevel.Information2, "ReadSecond(): 8.2");
                            return false;
                        }
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)info.DoubleValue);
                        index++;
                        break;
                }
            }

            m_form.UpdateSecond();

            return true;
        }

        // this is still used
        private bool ReadClockTime(out float fltValue)
        {
            // Reads CLOCK_TIME through its Read field (EU for ordinary channels); true means
            // m_remotedb.Read returned 0, and fltValue then holds the clock value.
            int handle = -1;
            short fieldType = -1;

            GetHandle(CLOCK_TIME_CHANNEL_NAME, RDBSelector.Read, ref handle, ref fieldType);
            fltValue = -1;
            string retValueS = "";
            // Any non-zero status from Read, not just -1, counts as failure here.
            if (0 != m_remotedb.Read(handle, fieldType, ref fltValue, ref retValueS))
                return false;

            return true;
        }


        /// <summary>
        /// Look for Clock_Time to Change Variable
        /// </summary>
        private bool WaitForClockChange()
        {
            // Blocks until CLOCK_TIME can be read and has then changed once, keeping the mailslot
            // serviced so DIE still works; returns false only when m_bRunning turned false.
            float fltClockTime1;
            float fltClockTime2;
            bool bRet;

            // First phase: retry once per MAIN_LOOP_SLEEP_MS until a read succeeds, which fixes
            // the reference value.
            while (true)
            {
                bRet = ReadClockTime(out fltClockTime1);
                ProcessMailslots();
                if (!m_bRunning)
                    break;
                if (bRet)
                    break;
                Thread.Sleep(MAIN_LOOP_SLEEP_MS);
            }

            if (!m_bRunning)
                return false;

            // Second phase: keep reading until a successful read differs from the reference; for
            // example a first value of 100.0 holds the loop until something like 101.0 is read.
            while (true)
            {
                bRet = ReadClockTime(out fltClockTime2);
                ProcessMailslots();
                if (!m_bRunning)
                    break;
                if (bRet)
                {
                    if (fltClockTime2 != fltClockTime1)
                        break;
                }
                Thread.Sleep(MAIN_LOOP_SLEEP_MS);
            }

            if (!m_bRunning)
                return false;

            return true;
        }

        private void StartContinuousMeasurement()
        {
            try
            {
                // Failures of this and the other measurement commands are only logged; the
                // mailslot sender gets no reply.
                pIMeasurement.StartContinuousMeasurement();
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Could not start measurement : " + ex.Message);
            }
        }

        private void StopAcquisition()
        {
            try
            {
                pIMeasurement.StopAcquisition();
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Could not stop acquisition : " + ex.Message);
            }
        }

        private void StartMeasurement()
        {
            try
            {
                // Every event channel is cleared before the measurement starts, so flags left by
                // an earlier run cannot be mistaken for this one.
                PushEventToRdb(eEvent.eEventResetAll);
                pIMeasurement.StartMeasurement(-1);
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Could not start measurement : " + ex.Message);
            }
        }

        private void StopMeasurement()
        {
            try
            {
                pIMeasurement.StopMeasurement(-1);
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Could not stop measurement : " + ex.Message);
            }
        }

        private void LoadParamFile(string strPath)
        {
            try
            {
                // The LoadFileDone flag is cleared first so that the LoadParFileDone callback
                // setting it again marks this load.
                PushEventToRdb(eEvent.eEventResetLoadFileDone);
                pIIndiCom.LoadParFile(strPath);
            }

            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Could not load file : " + ex.Message);
            }
        }

        private void SaveFile(string strPath)
        {
            try
            {
                // Same handshake as LoadParamFile: clear FileSaveDone, then let the SaveFileDone
                // callback set it.
                PushEventToRdb(eEvent.eEventResetFileSaveDone);
                pIMeasurement.SaveFile(strPath);
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Could not save file : " + ex.Message);
            }
        }

        private void GetLastFilePath()
        {
            string strPath = "";

            try
            {
                // Called by the timer tick after SaveFileDone; the path goes to the channel cached
                // for the LastFilePath event entry, when that entry has a handle.
                strPath = pIMeasurement.GetLastFilePath();
                LogMessage(Log.LogLevel.Information1, "Last file path : " + strPath);

                MapInfo info = m_config.MappingEvent[(int)eEvent.eEventLastFilePath];
                if (info.RDBWriteHandle != -1)
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, strPath);
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Could not get file path : " + ex.Message);
            }
        }

        private void GetLastFilePath(string strChannelName)
        {
            string strPath = "";

            try
            {
                strPath = pIMeasurement.GetLastFilePath();
                LogMessage(Log.LogLevel.Information1, "Last file path : " + strPath);
                // The mailslot variant also requires the LastFilePath event entry to have a
                // handle, but writes the path to the channel named in the command instead.
                MapInfo info = m_config.MappingEvent[(int)eEvent.eEventLastFilePath];
                if (info.RDBWriteHandle != -1)
                {
                    int handle = -1;
                    short fieldType = -1;
                    GetHandle(strChannelName, RDBSelector.Write, ref handle, ref fieldType);
                    if(handle == -1)
                    {
                        LogMessage(Log.LogLevel.Error, "GetLastFilePath: Could not get handle to channel : " + strChannelName);
                        return;
                    }

                    m_remotedb.Write(handle, fieldType, strPath);
                }
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "GetLastFilePath: Could not get file path : " + ex.Message);
            }
        }

        private void GetParameter(string strArg)
        {
            // The argument is "parameter,channel"; for example "Speed,CH1" splits at the first
            // comma into parameter "Speed" and channel "CH1", so only the channel part may contain
            // further commas.
            int pos = strArg.IndexOf(',');
            if (pos > 0)
            {
                string strChannelName = strArg.Substring(pos + 1);
                string strParam = strArg.Remove(pos, strChannelName.Length + 1);
                try
                {
                    string strValue = pIIndiCom.GetParameter(strParam);
                    {
                        LogMessage(Log.LogLevel.Information1, "GetParameter " + strParam + " = " + strValue);
                        int handle = -1;
                        short fieldType = -1;
                        GetHandle(strChannelName, RDBSelector.Write, ref handle, ref fieldType);
                        if (handle != -1)
                        {
                            // A return of -1 from the string write is logged as the channel not
                            // being a virtual string.
                            if (m_remotedb.Write(handle, fieldType, strValue) == -1)
                            {
                                string sError = "GetParameter: '";
                                sError += strChannelName;
                                sError += "' must be of type virtual string";
                                LogMessage(Log.LogLevel.Error, sError);
                            }
                        }
                        else
                        {
                            string sError = "GetParameter: Could not find '";
                            sError += strChannelName;
                            sError += "' in the calneNix database";
                            LogMessage(Log.LogLevel.Error, sError);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogMessage(Log.LogLevel.Error, "GetParameter failed: " + ex.Message);
                }
            }
            else
            {
                LogMessage(Log.LogLevel.Error, "GetParameter: Bad argument string '" + strArg + "'");
            }
        }

        private void SetParameter(string strArg)
        {
            // Uses the same "parameter,channel" format as GetParameter, reading the channel's
            // string value and sending it to IndiCom as the parameter's value.
            int pos = strArg.IndexOf(',');
            if (pos > 0)
            {
                string strChannelName = strArg.Substring(pos + 1);
                string strParam = strArg.Remove(pos, strChannelName.Length + 1);
                try
                {
                    int handle = -1;
                    short fieldType = -1;
                    float retValueF = 0;
                    string retValueS = "";
                    GetHandle(strChannelName, RDBSelector.Read, ref handle, ref fieldType);
                    if (handle != -1)
                    {
                        m_remotedb.Read(handle, fieldType, ref retValueF, ref retValueS);
                    }
                    else
                    {
                        string sError = "GetParameter: Could not find '";
                        sError += strChannelName;
                        sError += "' in the calneNix database";
                        LogMessage(Log.LogLevel.Error, sError);
                    }
                    // When the channel cannot be found retValueS stays empty, and the empty string
                    // is still passed to SetParameter.
                    pIIndiCom.SetParameter(strParam, retValueS);
                    LogMessage(Log.LogLevel.Information1, "SetParam " + strParam + " = " + retValueS);

                }
                catch (Exception ex)
                {
                    LogMessage(Log.LogLevel.Error, "GetParameter failed: " + ex.Message);
                }
            }
            else
            {
                LogMessage(Log.LogLevel.Error, "GetParameter: Bad argument string '" + strArg + "'");
            }
        }

        private void LockUI()
        {
            LogMessage(Log.LogLevel.Information1, "LockUserInterface");
            // There is no try block, so a COM failure here propagates to ProcessMailslots, which
            // logs it and sets DeviceError.
            pIIndiCom.LockUserInterface();
        }

        private void UnLockUI()
        {
            LogMessage(Log.LogLevel.Information1, "UnLockUserInterface");
            pIIndiCom.UnlockUserInterface();
        }

        private void LoadMap(string strPath)
        {
            // Rebuilds the during, after and second-step mappings from a map file, caches their
            // RDB handles and refreshes the display; the initial-load flag is cleared first so the
            // timer tick does not call this again even if loading fails.
            m_bDoInitialLoadMap = false;
            try
            {
                LogMessage(Log.LogLevel.Information1, "Load map : " + strPath);

                // The lists are cleared before the file is read, so a file with no entries leaves
                // all three empty.
                m_config.MappingDuring.Clear();
                m_config.MappingAfter.Clear();
                m_config.MappingSecond.Clear();

                string mapFilePath; // store the full path to the .MAP file

                // read in the map file
                ArrayList straMapEntries = new ArrayList();
                StringBuilder stb = new StringBuilder(512);
                Model.ImportedAPI.INIRead(null, null, "$SUPPORTDIR", stb, stb.Capacity, null);
                // Paths are relative to the RemoteMaps folder under $SUPPORTDIR, and ".map" is
                // appended when the name lacks it.
                mapFilePath = stb.ToString() + "\\" + "RemoteMaps\\" + strPath;
                mapFilePath = mapFilePath.Trim();
                if (mapFilePath.Substring(mapFilePath.Length - 4, 4) != ".map")
                {
                    mapFilePath = mapFilePath + ".map";
                }

                // prevent the automation from shutting down due to having an empty map...now
                int retrys = GetMapChCount(mapFilePath, ref straMapEntries);

                // With no entries the mappings stay empty and handles are not re-cached, but the
                // next tick still refreshes result names.
                if(retrys == 0)
                {
                    this.m_bResultNamesChanged = true;

                    return;
                }

                LogMessage(Log.LogLevel.Information1, "Mapping mode = " + (int)m_config.MappingMode);
                { 
                    // simple mapping supported
                    MapInfo.eMeasType measType = new MapInfo.eMeasType();
                    int m_index = 0;
                    bool m_used = false;

                    for (int i = 0; i < retrys; i++)
                    {
                        String strTmp = straMapEntries[i].ToString();
                        if(strTmp.Length == 0)
                        continue;

                        // An entry reads "local,remote,type,..."; for example
                        // "SPEED,n_eng,get,500" maps RDB channel SPEED to the IndiCom result n_eng
                        // as a during value.
                        string[] arrEntry = strTmp.Split(',');
                        string channelName = arrEntry[0];
                        string channelParam = arrEntry[1];

                        // An entry whose remote name is empty, as written by EmptyMap, is skipped
                        // without a log line.
                        if (channelParam.Length != 0)
                        {
                            // The third field sorts the entry: "get" goes to MappingDuring, "mean"
                            // to MappingAfter, "second" to MappingSecond, and anything else is
                            // logged as a failed mapping.
                            if (arrEntry[2] == "get")
                            {
                                measType = MapInfo.eMeasType.During;

		                        MapInfo mapInfo = new MapInfo(new Model.Map(channelName, channelParam, (Map.eRemoteType)measType, -1, m_index, m_used, Map.MapStatusEnum.OK));
                                m_config.MappingDuring.Add(mapInfo);
                                LogMessage(Log.LogLevel.Information1, channelName + " - '" + channelParam + "'" );
                            }
                            else if (arrEntry[2] == "mean")
                            {
                                measType = MapInfo.eMeasType.After;

                                MapInfo mapInfo = new MapInfo(new Model.Map(channelName, channelParam, (Map.eRemoteType)measType, -1, m_index, m_used, Map.MapStatusEnum.OK));                               
                                m_config.MappingAfter.Add(mapInfo);
                                LogMessage(Log.LogLevel.Information1, channelName + " - '" + channelParam + "'");
                            }
                            else if (arrEntry[2] == "second")
                            {
                                measType = MapInfo.eMeasType.SecondStep;

                                MapInfo mapInfo = new MapInfo(new Model.Map(channelName, channelParam, (Map.eRemoteType)measType, -1, m_index, m_used, Map.MapStatusEnum.OK));
                                m_config.MappingSecond.Add(mapInfo);
                                LogMessage(Log.LogLevel.Information1, channelName + " - '" + channelParam + "'");
                            }
                            else
                            {
                                LogMessage(Log.LogLevel.Error, "Channel mapping failed : " + channelName + " - '" + channelParam + "'");
                            }
                        }
                    }
                }

            // Handles are cached only after all three lists are built, since each GetRdbHandles
            // method walks its whole list.
            GetRdbHandlesDuring();
            GetRdbHandlesAfter();
            GetRdbHandlesSecond();

            m_form.UpdateDuring();
            m_form.UpdateAfter();
            m_form.UpdateSecond();

            // force channel name reset
            m_bResultNamesChanged = true;

                // map file label update
                // as long as this is running standalone
                // we get a neat little status line that tells the user
                // their current state
                this.m_form.MappingMode.Text = "Using mapping mode with map file: " + mapFilePath;
            }
            catch(Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Could not load map : " + ex.Message);
            }
        }


        /// <summary>
        /// Reads the [Data] count of a map file and collects entry_1 to entry_count into
        /// straMapEntries; returns how many were actually found, which is below count whenever an
        /// entry is missing or empty.
        /// </summary>
        private int GetMapChCount(string strMapName, ref ArrayList straMapEntries)
        {
            // Retrieve count of channels to map
            int cnt = (int)GetPrivateProfileInt("Data", "count", 0, strMapName);

            // No map entries found
            if(cnt == 0)
            {
                LogMessage(Log.LogLevel.Warning, "No map entries found in " + strMapName + ". Map will not be applied.");
                return cnt;
            }

            // Retrieve channel mapping information
            for (int i = 0; i < cnt; i++)
            {
                StringBuilder sb = new StringBuilder(512);
                string strKey = "entry_" + (i + 1).ToString();
                // Keys are numbered from 1, so count=3 reads entry_1, entry_2 and entry_3; an
                // absent key yields the empty default and is reported as missing.
                GetPrivateProfileString("Data", strKey, "",	sb, 256, strMapName);
                if (sb.Length != 0)
                {
                    straMapEntries.Add(sb);
                }
                else
                {
                    LogMessage(Log.LogLevel.Warning, "Could not find required entry " + strKey + "check Map file.");
                }
            }

            // LoadMap loops over this count, so skipped entries shift the remaining ones down
            // without leaving gaps.
            return straMapEntries.Count;
        }

        /// <summary>
        /// Takes one pending mailslot message, splits it into a command and an optional argument
        /// after the first comma, and dispatches it; any exception is logged and sets DeviceError.
        /// </summary>
        private void ProcessMailslots()
        {
            try
            {

                // remote command
                // remote event : need this when we run as LIB

                const int capacity = STRING_CAPACITY;
                StringBuilder BufferRemote = new StringBuilder(capacity);
                int remoteSize = BufferRemote.Capacity;
                StringBuilder BufferRemote_Id = new StringBuilder(capacity);
                int remoteId_Size = BufferRemote_Id.Capacity;
                int NumOfMessages = 0;

                // m_mailslotHandleRemote is passed by reference; the message text lands in
                // BufferRemote and an empty result means nothing was waiting.
                Model.ImportedAPI.CheckMailslot(ref m_mailslotHandleRemote, BufferRemote_Id, ref remoteId_Size, BufferRemote, ref remoteSize, ref NumOfMessages);
                string strRemoteMsg = BufferRemote.ToString();
                if (strRemoteMsg.Length == 0)
                    return;

                LogMessage(Log.LogLevel.Information1, "Mailslot: " + strRemoteMsg);

                // Anything following "RESTART " is discarded, so the command is handled as a bare
                // RESTART.
                if(strRemoteMsg.StartsWith("RESTART "))
                {
                // From calneNix
                strRemoteMsg = "RESTART";
                }

                string strArg = "";
                strRemoteMsg = strRemoteMsg.Trim();
                // For example "LOAD_PAR_FILE,C:\x.par" gives strArg "C:\x.par" and leaves
                // "LOAD_PAR_FILE" as the command; a message with no comma has an empty argument.
                int pos = strRemoteMsg.IndexOf(',');
                if (pos > 0)
                {
                    strArg = strRemoteMsg.Substring(pos + 1);
                    strRemoteMsg = strRemoteMsg.Remove(pos, strArg.Length + 1);
                }
                // Command names are matched exactly and case-sensitively after trimming.
                switch (strRemoteMsg)
                {
                    case "DIE":
                        m_bRunning = false;
                        break;
                    case "HIDE":
                        // The window commands use Invoke so the form is changed on the thread that
                        // owns it.
                        m_form.Invoke(new MethodInvoker(() =>
                        {
                            m_form.Hide();
                        }));
                        break;
                    case "SHOW":
                        m_form.Invoke(new MethodInvoker(() =>
                        {
                            m_form.Show();
                        }));
                        break;
                    case "MINIMIZE":
                        m_form.Invoke(new MethodInvoker(() =>
                        {
                            m_form.SetWindowState(FormWindowState.Minimized);
                        }));
                        break;
                    case "RESTORE":
                        m_form.Invoke(new MethodInvoker(() =>
                        {
                            m_form.SetWindowState(FormWindowState.Normal);
                        }));
                        break;
                    case "START_CONTINUOUS_MEASUREMENT":
                        StartContinuousMeasurement();
                        break;
                    case "STOP_ACQUISITION":
                        StopAcquisition();
                        break;
                    case "START_REMOTE":
                        StartRemote();
                        break;
                    case "END_REMOTE":
                        EndRemote();
                        break;
                    case "START_MEASUREMENT":
                        StartMeasurement();
                        break;
                    case "STOP_MEASUREMENT":
                        StopMeasurement();
                        break;
                    case "LOAD_PAR_FILE":
                        LoadParamFile(strArg);
                        break;
                    case "SAVE_FILE":
                        SaveFile(strArg);
                        break;
                    case "GET_LAST_FILE_PATH":
                        GetLastFilePath(strArg);
                        break;
                    // GetAfterValues stores and logs the values, then ReadAfter fetches them
                    // again, writes them into the RDB and refreshes the display.
                    case "GET_AFTER":
                        GetAfterValues();
                        ReadAfter();
                        break;
                    // GetSecondValues triggers a recalculation and writes the results, then
                    // ReadSecond fetches them again and refreshes the second-step display.
                    case "GET_SECOND":
                        GetSecondValues();
                        ReadSecond();
                        break;
                    case "GET_PARAMETER":
                        GetParameter(strArg);
                        break;
                    case "SET_PARAMETER":
                        SetParameter(strArg);
                        break;
                    case "LOCK_USER_INTERFACE":
                        LockUI();
                        break;
                    case "UNLOCK_USER_INTERFACE":
                        UnLockUI();
                        break;
                    case "LOAD_MAP":
                        LoadMap(strArg);
                        break;
					case "EMPTY_MAP":
                        EmptyMap(strArg);
                        break;

                    // Reloads the configured map file when one is set; the names flag is raised
                    // first so result names are refetched even without a map.
                    case "RESTART":
                        //calneNix restart - reload everything for mapping
                        m_bResultNamesChanged = true;

                        if(m_config.m_MapFile.Length > 0)
                        {
                            LoadMap(m_config.m_MapFile);
                        }
                        break;

                    default:
                        LogMessage(Log.LogLevel.Error, "Unknown mailslot message '" + strRemoteMsg + "'");
                        break;
                }

            }
            catch (Exception ex)
            {
                // An exception from any command, including those rethrown by ReadAfter and
                // ReadSecond, ends here.
                LogMessage(Log.LogLevel.Error, "Error processing mailslots: " + ex.Message);
                SetDriverStatus(MainForm.DriverStatus.DeviceError);
            }

        }

        /// <summary>
        /// Logs a message via the form
        /// </summary>
        /// <param name="logLevels"></param>
        /// <param name="message"></param>
        public void LogMessage(Log.LogLevel logLevels, string message)
        {
            // Every log line in the class goes through the form's logger.
            m_form.LogMessage(logLevels, message);
        }

        /// <summary>
        /// Writes 0 to the configured watchdog channel when one is named; called after each
        /// successful read from IndiCom and from IsClientAlive.
        /// </summary>
        public void ResetWatchdog()
        {
            if (Config.Watchdog.Length > 0)
            {
                RDBSelector rdbSelector;
                short fieldType = -1;
                int handle = -1;

                rdbSelector = RDBSelector.Write;

                GetHandle(Config.Watchdog, rdbSelector, ref handle, ref fieldType);
                Single valueF = 0;
                m_remotedb.Write(handle, fieldType, valueF);
            }
        }


        /// <summary>
        /// Mirrors an IndiCom event into the event channels, using the enum value as the index into
        /// Config.MappingEvent, so the list must hold entries at those positions; "done" flags are
        /// set to 1 and related flags cleared to 0.
        /// </summary>
        private void PushEventToRdb(eEvent e)
        {
            switch (e)
            {
                // The error channel carries the numeric error code from the last Error callback
                // rather than 1.
                case eEvent.eEventError:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, m_ErrorCode);
                    SetDriverStatus(MainForm.DriverStatus.DeviceError);
                    break;
                }
                // A start clears the stopped and ready flags, so at most one of these measurement
                // phase flags reads 1 after each event.
                case eEvent.eEventMeasStarted:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);
                    // reset other event channels
                        info = m_config.MappingEvent[(int)eEvent.eEventMeasStopped];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                        info = m_config.MappingEvent[(int)eEvent.eEventMeasReady];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    break;
                }
                case eEvent.eEventMeasStopped:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);
                    // reset other event channels
                        info = m_config.MappingEvent[(int)eEvent.eEventMeasStarted];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    break;
                }
                case eEvent.eEventFinalCalcDone:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);
                    // reset other event channels
                        info = m_config.MappingEvent[(int)eEvent.eEventMeasStarted];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                        info = m_config.MappingEvent[(int)eEvent.eEventMeasStopped];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    break;
                }
                case eEvent.eEventFileSaveDone:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);
                    break;
                }
                // Reset events have no channel of their own; they clear the flag of the matching
                // done event.
                case eEvent.eEventResetFileSaveDone:
                {
                    MapInfo info = m_config.MappingEvent[(int)eEvent.eEventFileSaveDone];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    break;
                }
                case eEvent.eEventMeasReady:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);
                    // reset other event channels
                        info = m_config.MappingEvent[(int)eEvent.eEventMeasStarted];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);

                        info = m_config.MappingEvent[(int)eEvent.eEventMeasStopped];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);

                        info = m_config.MappingEvent[(int)eEvent.eEventFinalCalcDone];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    break;
                }
                case eEvent.eEventLoadFileDone:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);
                    break;
                }
                case eEvent.eEventResetLoadFileDone:
                {
                    MapInfo info = m_config.MappingEvent[(int)eEvent.eEventLoadFileDone];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    break;
                }
                case eEvent.eEventSecondStepDone:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);
                    break;
                }
                // RemoteOn and RemoteOff are written as a pair, one set to 1 and the other to 0,
                // so the two channels never both read 1 after either event.
                case eEvent.eEventRemoteOn:

                    {
                        MapInfo info = m_config.MappingEvent[(int)e];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);

                        info = m_config.MappingEvent[(int)eEvent.eEventRemoteOff];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);

                    }
                    break;
			
                case eEvent.eEventRemoteOff:

                    {
                        MapInfo info = m_config.MappingEvent[(int)e];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);

                        info = m_config.MappingEvent[(int)eEvent.eEventRemoteOn];
                        m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    }
                    break;

                case eEvent.eEventSetParameterDone:
                {
                    MapInfo info = m_config.MappingEvent[(int)e];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)1.0);
                    break;
                }

                // Clears every event flag, including the error channel; MainFunc calls this at
                // startup and StartMeasurement before each run.
                case eEvent.eEventResetAll:
                {
                    MapInfo info = m_config.MappingEvent[(int)eEvent.eEventError];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventMeasStarted];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventMeasStopped];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventFinalCalcDone];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventFileSaveDone];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventMeasReady];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventLoadFileDone];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventSecondStepDone];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventRemoteOn];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventRemoteOff];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    info = m_config.MappingEvent[(int)eEvent.eEventSetParameterDone];
                    m_remotedb.Write(info.RDBWriteHandle, info.RDBFieldType, (float)0.0);
                    break;
                }
            }
        }

        #region Person Configuration/Control

        /// <summary>
        /// IsClientAlive
        /// </summary>
        public void IsClientAlive()
        {
            // Each call toggles the activity indicator between its two states and resets the
            // watchdog.
            m_ClientAliveCount++;

            // Just toggle the state - two states are active/idle. Why not...
            if (m_pictureActivityState)
            {
                m_pictureActivityState = false;
                m_form.NetworkActivityStop();
            }
            else
            {
                m_pictureActivityState = true;
                m_form.NetworkActivityStart();
            }

            // Reset the watchdog channel if we have one
            ResetWatchdog();
        }
        #endregion



        #region remote_control_events

        /// <summary>
        /// The methods in this region are the IAutomationEvents callbacks delivered by IndiCom
        /// after Advise; those that matter log the event and either set a flag for the polling code
        /// or publish it through PushEventToRdb.
        /// </summary>
        public void StartUpComplete()
        {
            LogMessage(Log.LogLevel.Information1, "StartUpComplete");
        }

        public void ReadyForMeasurement()
        {
            LogMessage(Log.LogLevel.Information1, "ReadyForMeasurement");
            PushEventToRdb(eEvent.eEventMeasReady);
        }

        public void MeasurementStarted()
        {
            LogMessage(Log.LogLevel.Information1, "MeasurementStarted");
            PushEventToRdb(eEvent.eEventMeasStarted);
        }

        public void MeasurementStopped()
        {
            LogMessage(Log.LogLevel.Information1, "MeasurementStopped");
            PushEventToRdb(eEvent.eEventMeasStopped);
        }

        public void FinalCalculationDone()
        {
            LogMessage(Log.LogLevel.Information1, "FinalCalculationDone");
            PushEventToRdb(eEvent.eEventFinalCalcDone);
        }

        /// <summary>
        /// The flag lets the next timer tick fetch and publish the saved file's path.
        /// </summary>
        public void SaveFileDone()
        {
            LogMessage(Log.LogLevel.Information1, "SaveFileDone");
            m_SaveFileDone = true;
            PushEventToRdb(eEvent.eEventFileSaveDone);
        }

        /// <summary>
        /// A remote-off notification is shown as DeviceError, though the connection loop in
        /// MainFunc keeps running.
        /// </summary>
        public void RemoteOff()
        {
            LogMessage(Log.LogLevel.Information1, "RemoteOff");
            SetDriverStatus(MainForm.DriverStatus.DeviceError);
        }

        public void ShutDown()
        {
            LogMessage(Log.LogLevel.Information1, "ShutDown");
            SetDriverStatus(MainForm.DriverStatus.DeviceError);
        }

        /// <summary>
        /// The code is stored before the event is pushed because PushEventToRdb writes m_ErrorCode
        /// to the error channel, and a non-zero value also ends the wait in GetSecondValues.
        /// </summary>
        public void Error(int errorCode, string errorMessage)
        {
            LogMessage(Log.LogLevel.Information1, "Error: " + errorCode.ToString() + " - " + errorMessage);
            m_ErrorCode = errorCode;
            PushEventToRdb(eEvent.eEventError);
        }

        public void BreakDone()
        {
            LogMessage(Log.LogLevel.Information1, "BreakDone");
        }

        public void LoadParFileDone()
        {
            LogMessage(Log.LogLevel.Information1, "LoadParFileDone");
            PushEventToRdb(eEvent.eEventLoadFileDone);
        }

        public void SetParameterDone()
        {
            LogMessage(Log.LogLevel.Information1, "SetParameterDone");
            PushEventToRdb(eEvent.eEventSetParameterDone);  
        }

        public void ExecuteScriptDone()
        {
            LogMessage(Log.LogLevel.Information1, "ExecuteScriptDone");
        }

        public void AverageDataDone()
        {
            LogMessage(Log.LogLevel.Information1, "AverageDataDone");
        }

        /// <summary>
        /// Setting the flag releases the polling loop in GetSecondValues.
        /// </summary>
        public void Recalculate2ndStepDone()
        {
            LogMessage(Log.LogLevel.Information1, "Recalculate2ndStepDone");
            m_recalculate2ndStepDone = true;
            PushEventToRdb(eEvent.eEventSecondStepDone);
        }

        public void RecalculateDone()
        {
            LogMessage(Log.LogLevel.Information1, "RecalculateDone");
        }

        /// <summary>
        /// The names are not fetched here; the flag defers that to the next timer tick.
        /// </summary>
        public void ResultNamesChanged()
        {
            LogMessage(Log.LogLevel.Information1, "ResultNamesChanged");
            m_bResultNamesChanged = true;
        }

        public void StopMeasurementSeriesDone(int count, string error)
        {
            LogMessage(Log.LogLevel.Information1, "StopMeasurementSeriesDone");
        }

        #endregion
        #region Form Control Buttons

        /// <summary>
        /// Periodic work while connected: load the initial map when requested, refresh result names
        /// when flagged, publish the last saved file path, then read during values; any exception
        /// is swallowed so one bad tick does not stop the timer.
        /// </summary>
        void timerMain_Tick(Object sender, System.EventArgs e)
        {
            try
            {
                // Holding the same lock as MainFunc means a tick never runs while the timer is
                // being started or stopped.
                lock (m_runEventObject)
                {
                    if (m_bRunEvent && m_bRemoteConnected && m_bRunning)
                    {
                        if(!m_bRunning) // in this case, we're shutting down
                        {
                            LogMessage(Log.LogLevel.Information2, "timerMain_Tick() - Not running so don't do anything more...");
                            return;
                        }

                        // m_bDoInitialLoadMap is cleared inside LoadMap, so the load runs on one
                        // tick only.
                        if (m_bDoInitialLoadMap)
                        {
                            LoadMap(m_config.m_MapFile);
                        }

                        // The flag is cleared before fetching, so a ResultNamesChanged callback
                        // arriving during the fetch schedules another refresh instead of being
                        // lost.
                        if (m_bResultNamesChanged)
                        {
                            m_bResultNamesChanged = false;
                            GetDuringNames();
                            m_form.UpdateDuring();

                            GetAfterNames();
                            m_form.UpdateAfter();
                            GetSecondNames();
                            m_form.UpdateSecond();
                        }

						// after IndiCom saved a file, read its path
                        if (m_SaveFileDone)
                        {
                            // Cleared before the path is fetched so a later save during the call
                            // is picked up on the next tick.
                            m_SaveFileDone = false;
                            GetLastFilePath();
                        }

                        // Runs on every tick, after any name refresh, so RemoteIndex values are
                        // current when the values are mapped.
                        ReadDuring();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion



        /// <summary>
        /// 
        /// </summary>
        private void MainFunc()
        {
            // Sets up the mailslot, the RDB connection and the cached handles, then alternates
            // between connecting to the remote server and serving mailslot commands until
            // m_bRunning turns false; the finally block always reports Terminated and releases
            // both connections.
            try
            {
                SetDriverStatus(MainForm.DriverStatus.DriverNotStarted);

                m_bRemoteConnected = false;

                // Every event channel starts at 0 for this run.
                PushEventToRdb(eEvent.eEventResetAll);

                 // Create mailslot to receive commands
                if (Model.ImportedAPI.OpenMailslot(Config.MailslotNameRemote, ref m_mailslotHandleRemote) != 0)
                {
                    // Failing to open the mailslot is treated as a second instance; answering Yes
                    // sends SHOW to the existing instance's mailslot before this one exits.
                    DialogResult dialogResult = MessageBox.Show("Could not open mailslot: " + Config.MailslotNameRemote + " probably because ZenreLor.exe is already running. Do you want to send SHOW to the previous instance?\nThis application will exit after you answer.", "Confirmation", MessageBoxButtons.YesNo);
                    if (dialogResult == DialogResult.Yes)
                    {
                        Model.ImportedAPI.SendToMailSlot(Config.MailslotNameRemote, Config.MailslotNameRemote, "SHOW");
                    }

                    Application.Exit();
                    return;
                }

                Model.ImportedAPI.SetMailslotTimeout(ref m_mailslotHandleRemote, MAILSLOT_TIMEOUT_MS);
                string strMsg = "RUNNING@" + Config.MailslotNameRemote;
                // Announces this instance to the loader mailslot as RUNNING@ followed by its own
                // mailslot name.
                Model.ImportedAPI.SendToMailSlot(Config.MailslotNameRemote, "\\\\.\\mailslot\\loader", strMsg);


                // connect the RDB
                // need to do this BEFORE we report our specifci 'status', otherwise the status channel we write to isn't connected yet...
                short err = m_remotedb.Connect(RDB_MACHINE_NAME);
                // The RDB is retried every RECONNECT_DELAY_MS until it connects or m_bRunning
                // turns false; it must be connected before the status channel can be written.
                while (err != 0 && m_bRunning)
                {
                    // This is advisable because EM might not be fully running when we are first launched
                    LogMessage(Log.LogLevel.Error, "Error connecting to the RDB");

                    SetDriverStatus(MainForm.DriverStatus.DeviceError);
  
                    // this call is here to prevent a hang on shutdown while this loop is active and continuously trying to connect
                    ProcessMailslots();
                    if (!m_bRunning)
                        return;

                    Thread.Sleep(RECONNECT_DELAY_MS);
                    err = m_remotedb.Connect(RDB_MACHINE_NAME);
                }

                if (err == 0)
                {
                    LogMessage(Log.LogLevel.Information1, "Connected to the RDB");

                    SetDriverStatus(MainForm.DriverStatus.DriverStarted);

                }

                // Wait for clock to change
                LogMessage(Log.LogLevel.Information1, "Waiting for the channel: " +
                    CLOCK_TIME_CHANNEL_NAME + " to change value...");
                // Waiting for CLOCK_TIME to change shows that the RDB is being updated before any
                // handles are cached.
                if (!WaitForClockChange() && m_bRunning)
                {
                    LogMessage(Log.LogLevel.Error, "Error waiting for " + CLOCK_TIME_CHANNEL_NAME + " channel to change value");
                    throw new Exception("Unknown error while waiting for the clock to change");
                }
                LogMessage(Log.LogLevel.Information1, "Verified the channel: " + CLOCK_TIME_CHANNEL_NAME + " changed value");

                // Get handles for all RDB channels
                GetRdbHandlesSecond();
                // Second-step and event handles are cached here; during and after handles are
                // cached when LoadMap runs.
                GetRdbHandlesEvent();

                // Set up the main timer - it is started once the remote connection succeeded
                m_timerMain.Mode = Multimedia.TimerMode.Periodic;
                // The tick period comes from Config.PollingIntervalMs; the timer is only
                // configured here and starts once the remote connection succeeds.
                m_timerMain.Period = Config.PollingIntervalMs;
                m_timerMain.Resolution = 1;
                // Giving the timer the form as its synchronizing object is meant to route tick
                // handling onto the form's thread.
                m_timerMain.SynchronizingObject = m_form;
                m_timerMain.Tick += new System.EventHandler(this.timerMain_Tick);

                // remote Connect
                SetDriverStatus(MainForm.DriverStatus.Connection);

                // Each pass connects, serves commands while connected and then disconnects; an
                // exception ends the pass and the loop tries again.
                while (m_bRunning)
                {
                    try
                    {
                        // Starting at 0 makes the first attempt of each pass run at once, since
                        // the elapsed time since tick 0 far exceeds the retry interval.
                        long rdbConnectCheckTime = 0;

                        while(m_bRemoteConnected == false)
                        { 
                            DateTime now = DateTime.Now;
                            // Ticks divided by 10,000 give milliseconds; with
                            // ReconnectRetryIntervalSeconds 5 and 2,700 ms elapsed, timeToRda is
                            // 2,300.
                            long elapsedTime = (now.Ticks - rdbConnectCheckTime) / 10000;
                            long timeToRda = (Config.ReconnectRetryIntervalSeconds * 1000) - elapsedTime;

                            // The remaining wait is slept in steps of at most one second, for
                            // example 1000, 1000 and 300 ms, with the mailslot serviced after each
                            // so DIE stays responsive.
                            while (timeToRda > 0) // changed to delay the reconnect to ensure terminating the app when loosing the connection and waiting for reconnect is possible
                            {
                                if (m_bRunning == false)
                                    return;
                                if (timeToRda < 1000)
                                    Thread.Sleep((int)timeToRda);
                                else
                                    Thread.Sleep(1000);

                                now = DateTime.Now;
                                elapsedTime = (now.Ticks - rdbConnectCheckTime) / 10000;
                                timeToRda = (Config.ReconnectRetryIntervalSeconds * 1000) - elapsedTime;
                                ProcessMailslots();
                            }

                            now = DateTime.Now;
                            // The attempt time is recorded before connecting, so the retry
                            // interval is measured from the start of the previous attempt.
                            rdbConnectCheckTime = now.Ticks;

                            //connect;
                            m_bRemoteConnected = ConnectRemote();
                        }

                        // Connected ok and waiting for exec
                        SetDriverStatus(MainForm.DriverStatus.DeviceOK);

                        // Setting m_bRunEvent and starting the timer under the lock lets ticks run
                        // only once both are in place.
                        lock(m_runEventObject)
                        {
                            m_bRunEvent = true;

                            m_timerMain.Start();
                        }

                        // check mailslots for events as long as we are connected to remote system
                        while (m_bRemoteConnected && m_bRunning)
                        {
                            // Nothing inside this loop clears m_bRemoteConnected, so it runs until
                            // m_bRunning turns false through DIE or the Running property.
                            Thread.Sleep(1000);
                            ProcessMailslots();
                        }

                        // The timer is stopped under the lock before DisconnectRemote so no tick
                        // uses the COM object while it is being released.
                        lock(m_runEventObject)
                        {
                            m_bRunEvent = false;

                            m_timerMain.Stop();
                        }
                    
                        DisconnectRemote();
                    }
                    catch (Exception ex)
                    {
                        // log error
                        LogMessage(Log.LogLevel.Error, "Exception: " + ex.Message);
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns for a duplicate instance or a
                // DIE during startup; DisconnectRemote catches its own errors even when no session
                // exists.
                SetDriverStatus(MainForm.DriverStatus.Terminated);

                DisconnectRemote();
                m_remotedb.Disconnect(); 
            }
        }

        /// <summary>
        /// Entry point of the worker: runs MainFunc, logs whatever ends it, and always closes the
        /// form afterwards.
        /// </summary>
        public void MainLoop()
        {
            try
            {
                MainFunc();
            }
            catch (ThreadAbortException ex)
            {
                LogMessage(Log.LogLevel.Error, "Aborting main loop..." + ex.Message);
                // ResetAbort cancels the automatic rethrow of ThreadAbortException, so the finally
                // block can close the form and the method can return normally.
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                LogMessage(Log.LogLevel.Error, "Error: " + ex.Message);
            }
            finally
            {
                // Closing the form in finally ties the application's lifetime to this loop whether
                // it ended normally or through an exception.
                m_form.CloseForm();
            }
        }

    }
}

/*
 * Reads driver settings from a config.drv file and builds the lists that tie remote-database
 * channels to During, After, SecondStep and Event results. The constructor connects the remotedb
 * client and sets the simulation flag from the executable path. Load must run next: it reads each
 * setting for DriverName from ConfigDrvPath with a fallback value, seeds twelve Event entries in a
 * fixed order, then calls LoadMapping. LoadMapping lists every channel name, keeps those whose
 * hardware configuration equals DeviceId, and sorts them by the prefix of their device options
 * text. The MainThread given to the constructor is shared for logging, write-handle lookup and the
 * initial map-load flag.
 */
using Model;
using quatetra;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace ZenreLor
{
    public class Configuration
    {
        private const string rdb_name = "remotedb.dll";

        private string m_infoName = "";

        // remote map 
        private List<MapInfo> _MappingDuring = new List<MapInfo>();
        /// <summary>
        /// Filled by LoadMapping with channels whose device options start with AFTER, (any case);
        /// _MappingDuring and _MappingSecond are filled the same way for DURING, and SECOND,.
        /// </summary>
        private List<MapInfo> _MappingAfter = new List<MapInfo>();
        private List<MapInfo> _MappingSecond = new List<MapInfo>();
        /// <summary>
        /// Load appends twelve entries here in a fixed order, and LoadMapping addresses them by
        /// index 0 to 11. Adding, removing or reordering an entry in Load must be matched by the
        /// indices in LoadMapping.
        /// </summary>
        private List<MapInfo> _MappingEvent = new List<MapInfo>();

        public string InfoName
        {
            get { return m_infoName; }
            set { m_infoName = value; }
        }

        /// <summary>
        /// Set by Load from MAP_FILE; any non-empty value makes Load raise the main thread's
        /// m_bDoInitialLoadMap flag.
        /// </summary>
        public string m_MapFile = "";

        private string m_moduleName = "";
        private string m_mailslotNameRemote = "";
        private string m_mailslotNameLocal = "";
        private string m_remoteServer = "";
        private string m_configDrvPath = "";
        /// <summary>
        /// Every DrvRead in Load passes this as its first argument, and the default mailslot name
        /// is built from it. A different DriverName must therefore be set before Load runs.
        /// </summary>
        private string m_driverName = "ZenreLor";
        /// <summary>
        /// LoadMapping compares this with each channel's hardware configuration value, read as a
        /// float. Only equal values are mapped: 2 matches 2.0, but 2 does not match 2.5.
        /// </summary>
        private int m_deviceId = 0;
        /// <summary>
        /// Load passes "10" as the default text to DrvRead, and it restores 10 when the text read
        /// cannot be parsed.
        /// </summary>
        private int m_pollingIntervalMs = 10;
        /// <summary>
        /// Load turns this into "TRUE" or "FALSE" as the default text for ADXPRTS_AUTO_RECONNECT
        /// before reading the key.
        /// </summary>
        private bool m_autoReconnect = true;
        private int m_reconnectNumberTries = -1;
        private int m_reconnectRetryIntervalSeconds = 60;
        /// <summary>
        /// Set once in the constructor from the executable path.
        /// </summary>
        public bool m_bSimulation = false;

        private string m_watchdog = "";
        private string m_statusChannel = "";
        private string m_localChannelNameDataLogSeconds = "";
        private string m_localChannelNameDataLogUs = "";

        private const string RDB_DEVICE_OPTIONS_FIELD = "Device Options";
        private const string RDB_DEVICE_ID_FIELD = "Hardware Configuration";

        /// <summary>
        /// Connected in the constructor. LoadMapping uses it to look up handles and read the
        /// hardware configuration and device options fields of each channel.
        /// </summary>
        private remotedbVXIn m_remotedb = new remotedbVXIn();

        /// <summary>
        /// Must be non-null by the time Load runs, because Load and LoadMapping call LogMessage and
        /// GetHandle on it and set its map-load flag.
        /// </summary>
        private MainThread m_mainThread = null;
        /// <summary>
        /// Machine name handed to Connect in the constructor.
        /// </summary>
        private const string RDB_MACHINE_NAME = ".";

        /// <summary>
        /// With no CharSet given, the strings are marshalled as ANSI. The caller sizes the
        /// StringBuilder, and the native side receives maxSize as the limit.
        /// </summary>
        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBListStrings(string FieldName, StringBuilder Return, ref short lenReturn,
          ref short countReturn, short maxSize, char Delimeter);


        public Configuration(MainThread mainThread)
        {
            // The connection is opened before anything else is stored. If Connect throws, no
            // Configuration is created.
            m_remotedb.Connect(RDB_MACHINE_NAME);

            m_mainThread = mainThread;

            string filepath = Application.ExecutablePath.ToLower();

            // Because the path was lowercased, the check ignores case: a path ending in SYRARA.EXE
            // also sets simulation mode.
            m_bSimulation = filepath.Contains("syrara.exe");
        }

        /// <summary>
        /// Load appends to _MappingEvent without clearing it. The index-based updates in
        /// LoadMapping therefore assume Load runs once per instance.
        /// </summary>
        public void Load()
        {
            // Only when no path was assigned beforehand is the config.drv location read through
            // INIRead into a 512-character buffer. A path set on ConfigDrvPath before Load is used
            // as is.
            if (this.ConfigDrvPath.Length <= 0)
            {
                StringBuilder def = new StringBuilder(512);
                ImportedAPI.INIRead(null, null, "$SUPPORTDIR\\config.drv", def, def.Capacity, null);
                this.ConfigDrvPath = def.ToString();
            }

            // One 512-character buffer is reused for every read below. Each value is copied out
            // with ToString before the next DrvRead uses the buffer again.
            StringBuilder drvParam = new StringBuilder(512);

            // DEVICE_ID is read as a number, with the current DeviceId (0 unless set earlier) as
            // the default.
            m_deviceId = ImportedAPI.DrvReadLong(this.m_driverName, "DEVICE_ID", m_deviceId, this.ConfigDrvPath);
            ImportedAPI.DrvRead(this.m_driverName, "MAP_FILE", "", drvParam, drvParam.Capacity, this.ConfigDrvPath);
            m_MapFile = drvParam.ToString();
            // MAP_FILE defaults to an empty string, so the flag is raised only when the key holds
            // a value.
            if (m_MapFile.Length > 0)
            {
                m_mainThread.m_bDoInitialLoadMap = true;
            }

            //Values from drv file:
            //ETHERNET_INET=127.0.0.1
            //MAILSLOT_NAME=\\.\mailslot\indicommailslot
            //POLLING_INTERVAL_MS=10
            //ADXPRTS_AUTO_RECONNECT=TRUE
            //ADXPRTS_RECONNECT_NUMBER_TRIES=-1 => Unlimited number of retries
            //ADXPRTS_RECONNECT_SECONDS=60 => Retry once every 60 seconds

            ImportedAPI.DrvRead(this.m_driverName, "ETHERNET_INET", m_remoteServer, drvParam, drvParam.Capacity, this.ConfigDrvPath);
            // A RemoteServer value set before Load acts as the default if ETHERNET_INET is absent.
            m_remoteServer = drvParam.ToString();

            // The default passed to DrvRead is built from the driver name, e.g.
            // \\.\mailslot\ZenreLor while the name is unchanged.
            m_mailslotNameRemote = @"\\.\mailslot\" + this.m_driverName;
            ImportedAPI.DrvRead(this.m_driverName, "MAILSLOT_NAME", m_mailslotNameRemote, drvParam, drvParam.Capacity, this.ConfigDrvPath);
            m_mailslotNameRemote = drvParam.ToString();

            // The local mailslot is always the remote name plus "Test", e.g.
            // \\.\mailslot\ZenreLorTest. It follows whatever MAILSLOT_NAME resolved to.
            m_mailslotNameLocal = m_mailslotNameRemote + "Test";

            // The text is parsed with Int32.Parse. A value such as "fast", or an empty one,
            // throws; the error is logged and the interval falls back to 10.
            ImportedAPI.DrvRead(this.m_driverName, "POLLING_INTERVAL_MS", "10", drvParam, drvParam.Capacity, this.ConfigDrvPath);
            try
            {
                m_pollingIntervalMs = Int32.Parse(drvParam.ToString());
            }
            catch (Exception e)
            {
                m_mainThread.LogMessage(Log.LogLevel.Error, "Exception: " + e.Message);
                m_pollingIntervalMs = 10;
            }

            // The comparison is made on a lowercased copy, and anything other than "false" enables
            // reconnecting. For example, "FALSE" gives false, while "no" or "0" give true.
            ImportedAPI.DrvRead(this.m_driverName, "ADXPRTS_AUTO_RECONNECT", m_autoReconnect ? "TRUE" : "FALSE", drvParam, drvParam.Capacity, this.ConfigDrvPath);
            string autoReconnect = drvParam.ToString().ToLower();
            m_autoReconnect = autoReconnect != "false";

            // The current value, -1 unless changed, is both the default text and the value
            // restored when parsing fails.
            ImportedAPI.DrvRead(this.m_driverName, "ADXPRTS_RECONNECT_NUMBER_TRIES", m_reconnectNumberTries.ToString(), drvParam, drvParam.Capacity, this.ConfigDrvPath);
            try
            {
                m_reconnectNumberTries = Int32.Parse(drvParam.ToString());
            }
            catch (Exception e)
            {
                m_mainThread.LogMessage(Log.LogLevel.Error, "Exception: " + e.Message);
                m_reconnectNumberTries = -1;
            }

            // A non-numeric value is logged as an error and the interval is reset to 60 seconds.
            ImportedAPI.DrvRead(this.m_driverName, "ADXPRTS_RECONNECT_SECONDS", m_reconnectRetryIntervalSeconds.ToString(), drvParam, drvParam.Capacity, this.ConfigDrvPath);
            try
            {
                m_reconnectRetryIntervalSeconds = Int32.Parse(drvParam.ToString());
            }
            catch (Exception e)
            {
                m_mainThread.LogMessage(Log.LogLevel.Error, "Exception: " + e.Message);
                m_reconnectRetryIntervalSeconds = 60;
            }


            // WATCHDOG and STATUS are kept as raw strings with empty defaults. They are exposed
            // read-only through Watchdog and StatusChannel.
            ImportedAPI.DrvRead(this.m_driverName, "WATCHDOG", m_watchdog, drvParam, drvParam.Capacity, this.ConfigDrvPath);
            m_watchdog = drvParam.ToString();

            ImportedAPI.DrvRead(this.m_driverName, "STATUS", m_statusChannel, drvParam, drvParam.Capacity, this.ConfigDrvPath);
            m_statusChannel = drvParam.ToString();

            // Each Event entry below gets the same arguments: remoteStartingIndex -1 (from
            // Precision), remoteLength 0 (from offset), timeHistory false, status NOT_CHECKED and
            // type Event. Only the remote name differs, and the local name starts empty.
            int offset = 0;

            bool bSimple = false;

            Map.MapStatusEnum mapStatus = Map.MapStatusEnum.NOT_CHECKED;
            int Precision = -1;

            MapInfo.eMeasType mapSource = MapInfo.eMeasType.Event;

            var temp = "ERROR_CODE";

            // ERROR_CODE becomes index 0. Each later Add takes the next index, up to
            // SET_PARAMETER_DONE at index 11.
            var addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);

            temp = "MEAS_STARTED";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);

            temp = "MEAS_STOPPED";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);



            temp = "FINAL_CALC_DONE";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);



            temp = "FILE_SAVE_DONE";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);


            temp = "MEAS_READY";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);

            temp = "LOAD_FILE_DONE";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);

            temp = "SECOND_STEP_DONE";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);

            temp = "LAST_FILE_PATH";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);


            // REMOTE_ON is index 9 and REMOTE_OFF is index 10. Testing REMOTE_ON first in
            // LoadMapping still works, because REMOTE_OFF does not start with REMOTE_ON.
            temp = "REMOTE_ON";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);


            temp = "REMOTE_OFF";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);

            temp = "SET_PARAMETER_DONE";

            addrow = new MapInfo("", temp, mapSource, Precision, offset, bSimple, mapStatus);

            _MappingEvent.Add(addrow);


            // LoadMapping runs only after all twelve Event entries exist, because it writes into
            // them by index.
            LoadMapping();


        }

        /// <summary>
        /// Any exception during the scan is caught at the end and shown in a message box. The lists
        /// keep whatever was added before the failure, and Load returns normally.
        /// </summary>
        private void LoadMapping()
        {
            try
            {
                // first prepare map

                //read "Channel Name" from remotedb.rdn

                string[] no_channels;

                // The buffer must hold all channel names joined by ';'. Its capacity, limited to
                // the short range, is also passed as a short maxSize.
                StringBuilder SName = new StringBuilder(300000);

                short lenReturn = -99;

                short countReturn = -99;

                // Math.Min(300000, 32767) gives 32767, the largest value the short parameter can
                // carry.
                int retrc = RDBListStrings("Channel Name", SName, ref lenReturn, ref countReturn, (short)Math.Min(SName.Capacity, short.MaxValue), ';');

                if (retrc == 0) /*ok*/
                {

                    // The result is one string of names joined by ';'.
                    string Fn_Txt = Convert.ToString(SName);
                    //
                    // Convert Fn_Txt of RDBListStrings to channel names:
                    // 
                    no_channels = Fn_Txt.Split(';');
                }
                else
                {
                    // This one-element array holds null, so the loop below runs once with a null
                    // channel name.
                    no_channels = new string[1];
                }
                // enumerate in list of channels provided by indicom
                foreach (string channelname in no_channels)
                {

                    // create list of relevant channels to indimon GUI

                    //First read the hardware configuration of the channels to determine, which device it belongs to
                    int deviceHandle = -1;
                    short deviceType = -1;
                    // A channel is mapped only if this read succeeds (does not return -1) and the
                    // value equals DeviceId; otherwise it is skipped entirely.
                    m_remotedb.GetHandle(channelname, RDB_DEVICE_ID_FIELD, ref deviceHandle, ref deviceType);

                    float hwConfig = -1.0F;
                    string Dummy = "";
                    if (m_remotedb.Read(deviceHandle, deviceType, ref hwConfig, ref Dummy) != -1 &&
                        hwConfig == m_deviceId)
                    {
                        int handle1 = -1;
                        short type1 = -1;
                        // The device options field supplies text such as "During,Torque". Its
                        // prefix decides which list the channel joins, and a read returning -1
                        // skips the channel.
                        m_remotedb.GetHandle(channelname, RDB_DEVICE_OPTIONS_FIELD, ref handle1, ref type1);

                        float Dummy1 = -1.0F;
                        string DeviceString = "";
                        if (m_remotedb.Read(handle1, type1, ref Dummy1, ref DeviceString) != -1)
                        {

                            // Every channel of this device is logged with its options text,
                            // including ones that match no prefix.
                            m_mainThread.LogMessage(Log.LogLevel.Information1, channelname + " - '" + DeviceString + "'");

                            string name;
                            int offset = 0;

                            bool bSimple = false;

                            // An empty options string maps nothing. Prefixes are tested on an
                            // uppercased copy, so "during," matches as well.
                            if (DeviceString.Length > 0)
                            {
                                var deviceStringUp = DeviceString.ToUpper();
                                if (deviceStringUp.StartsWith("DURING,"))
                                {
                                    var measType = MapInfo.eMeasType.During;
                                    // Substring(7) drops the seven characters of "DURING," and
                                    // keeps the rest in its original case: "During,Torque" gives
                                    // "Torque".
                                    name = DeviceString.Substring(7);

                                    // MapStatus =1  INDIWRONLY
                                    var addrow = new MapInfo(new Model.Map(channelname, name, (Map.eRemoteType)measType, -1, offset, bSimple, Map.MapStatusEnum.INDIWRONLY, ""));

                                    int handle2 = -1;
                                    short type2 = -1;
                                    // MainThread.GetHandle supplies the write handle and field
                                    // type for this channel name, and both are stored on the entry
                                    // before it is added.
                                    m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                    addrow.RDBWriteHandle = handle2;
                                    addrow.RDBFieldType = type2;
                                    

                                    this._MappingDuring.Add(addrow);
                                }
                                else if (deviceStringUp.StartsWith("AFTER,"))
                                {
                                    var measType = MapInfo.eMeasType.After;
                                    // "AFTER," is six characters, hence Substring(6):
                                    // "After,Speed" gives "Speed" and the entry is typed After
                                    // (2).
                                    name = DeviceString.Substring(6);

                                    var addrow = new MapInfo(new Model.Map(channelname, name, (Map.eRemoteType)measType, -1, offset, bSimple, Map.MapStatusEnum.INDIWRONLY, ""));

                                    int handle2 = -1;
                                    short type2 = -1;
                                    m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                    addrow.RDBWriteHandle = handle2;
                                    addrow.RDBFieldType = type2;



                                    this._MappingAfter.Add(addrow);

                                }


                                // This starts a new if chain. An options string can start with
                                // only one of these prefixes, so at most one branch runs per
                                // channel.
                                if (deviceStringUp.StartsWith("SECOND,"))
                                {
                                    var measType = MapInfo.eMeasType.SecondStep;
                                    // "SECOND," is seven characters: "Second,Flow" gives "Flow",
                                    // typed SecondStep (3).
                                    name = DeviceString.Substring(7);

                                    var addrow = new MapInfo(new Model.Map(channelname, name, (Map.eRemoteType)measType, -1, offset, bSimple, Map.MapStatusEnum.INDIWRONLY, ""));

                                    int handle2 = -1;
                                    short type2 = -1;
                                    m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                    addrow.RDBWriteHandle = handle2;
                                    addrow.RDBFieldType = type2;


                                    this._MappingSecond.Add(addrow);

                                }
                                else if (deviceStringUp.StartsWith("EVENT,"))
                                {
                                    // Unlike the other kinds, the event name is taken from the
                                    // uppercased copy, so "event,meas_ready" matches MEAS_READY at
                                    // index 5.
                                    name = deviceStringUp.Substring(6);

                                    // StartsWith lets trailing text through, so "ERROR_CODE_1"
                                    // still selects index 0. If two channels name the same event,
                                    // the later channel overwrites the earlier ChannelName and
                                    // handles.
                                    if (name.StartsWith("ERROR_CODE"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        // Event channels only update the entry that Load created;
                                        // no entry is added here.
                                        this._MappingEvent[0].ChannelName = channelname;
                                        this._MappingEvent[0].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[0].RDBWriteHandle = handle2;
                                        this._MappingEvent[0].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("MEAS_STARTED"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        this._MappingEvent[1].ChannelName = channelname;
                                        this._MappingEvent[1].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[1].RDBWriteHandle = handle2;
                                        this._MappingEvent[1].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("MEAS_STOPPED"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        this._MappingEvent[2].ChannelName = channelname;
                                        this._MappingEvent[2].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[2].RDBWriteHandle = handle2;
                                        this._MappingEvent[2].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("FINAL_CALC_DONE"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        this._MappingEvent[3].ChannelName = channelname;
                                        this._MappingEvent[3].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[3].RDBWriteHandle = handle2;
                                        this._MappingEvent[3].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("FILE_SAVE_DONE"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        this._MappingEvent[4].ChannelName = channelname;
                                        this._MappingEvent[4].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[4].RDBWriteHandle = handle2;
                                        this._MappingEvent[4].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("MEAS_READY"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        this._MappingEvent[5].ChannelName = channelname;
                                        this._MappingEvent[5].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[5].RDBWriteHandle = handle2;
                                        this._MappingEvent[5].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("LOAD_FILE_DONE"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        this._MappingEvent[6].ChannelName = channelname;
                                        this._MappingEvent[6].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[6].RDBWriteHandle = handle2;
                                        this._MappingEvent[6].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("SECOND_STEP_DONE"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        this._MappingEvent[7].ChannelName = channelname;
                                        this._MappingEvent[7].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[7].RDBWriteHandle = handle2;
                                        this._MappingEvent[7].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("LAST_FILE_PATH"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;
                                        this._MappingEvent[8].ChannelName = channelname;
                                        this._MappingEvent[8].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[8].RDBWriteHandle = handle2;
                                        this._MappingEvent[8].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("REMOTE_ON"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;

                                        this._MappingEvent[9].ChannelName = channelname;
                                        this._MappingEvent[9].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[9].RDBWriteHandle = handle2;
                                        this._MappingEvent[9].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("REMOTE_OFF"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;

                                        this._MappingEvent[10].ChannelName = channelname;
                                        this._MappingEvent[10].MapStatus = Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[10].RDBWriteHandle = handle2;
                                        this._MappingEvent[10].RDBFieldType = type2;
                                    }
                                    else if (name.StartsWith("SET_PARAMETER_DONE"))
                                    {
                                        int handle2 = -1;
                                        short type2 = -1;

                                        this._MappingEvent[11].ChannelName = channelname;
                                        this._MappingEvent[11].MapStatus= Map.MapStatusEnum.NOT_CHECKED;
                                        m_mainThread.GetHandle(channelname, ZenreLor.RDBSelector.Write, ref handle2, ref type2);
                                        this._MappingEvent[11].RDBWriteHandle = handle2;
                                        this._MappingEvent[11].RDBFieldType = type2;
                                    }


                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Show blocks the calling thread until the user closes the box.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Load overwrites this with ETHERNET_INET; a value set earlier serves only as the default.
        /// </summary>
        public string RemoteServer
        {
            get { return m_remoteServer; }
            set { m_remoteServer = value; }
        }

        public string ModuleName
        {
            get { return m_moduleName; }
            set { m_moduleName = value; }
        }

        /// <summary>
        /// Load reassigns this from DriverName and MAILSLOT_NAME, so a value set before Load is
        /// discarded.
        /// </summary>
        public string MailslotNameRemote
        {
            get { return m_mailslotNameRemote; }
            set { m_mailslotNameRemote = value; }
        }

        /// <summary>
        /// Load recomputes this from MailslotNameRemote, replacing any value set before.
        /// </summary>
        public string MailslotNameLocal
        {
            get { return m_mailslotNameLocal; }
            set { m_mailslotNameLocal = value; }
        }

        /// <summary>
        /// When this is empty at Load time, Load fills it via INIRead.
        /// </summary>
        public string ConfigDrvPath
        {
            get { return m_configDrvPath; }
            set { m_configDrvPath = value; }
        }

        /// <summary>
        /// Changing this after Load does not reread anything; the new name takes effect only on the
        /// next Load.
        /// </summary>
        public string DriverName
        {
            get { return m_driverName; }
            set { m_driverName = value; }
        }

        /// <summary>
        /// Each list getter returns the list itself, so callers that add or remove entries change
        /// this configuration's state.
        /// </summary>
        public List<MapInfo> MappingDuring
        {
            get { return _MappingDuring; }
        }

        public List<MapInfo> MappingAfter
        {
            get { return _MappingAfter; }
        }

        public List<MapInfo> MappingSecond
        {
            get { return _MappingSecond; }
        }

        /// <summary>
        /// Holds the twelve Load entries by index, including events no channel declared; those keep
        /// their initial empty first name.
        /// </summary>
        public List<MapInfo> MappingEvent
        {
            get { return _MappingEvent; }
        }

        /// <summary>
        /// Setting this after Load does not re-filter channels, because LoadMapping reads it only
        /// during Load.
        /// </summary>
        public int DeviceId
        {
            get { return m_deviceId; }
            set { m_deviceId = value; }
        }

        /// <summary>
        /// Adds up the Length of every During entry rather than counting entries; an empty list
        /// gives 0.
        /// </summary>
        public int MappedDuringCount
        {
            get 
            {
                int nAmount = 0;
                foreach (MapInfo map in MappingDuring)
                {
                    nAmount += map.Length;
                }
                return nAmount;
            }
        }

        public int MappedAfterCount
        {
            get
            {
                int nAmount = 0;
                foreach (MapInfo map in MappingAfter)
                {
                    nAmount += map.Length;
                }
                return nAmount;
            }
        }

        /// <summary>
        /// The same Length sum over MappingSecond; MappedAfterCount does this for MappingAfter.
        /// </summary>
        public int MappedSecondCount
        {
            get
            {
                int nAmount = 0;
                foreach (MapInfo map in MappingSecond)
                {
                    nAmount += map.Length;
                }
                return nAmount;
            }
        }

        /// <summary>
        /// Empty until Load reads WATCHDOG.
        /// </summary>
        public string Watchdog
        {
            get { return m_watchdog; }
        }

        public string StatusChannel
        {
            get { return m_statusChannel; }
        }

        /// <summary>
        /// Only simple mapping (one IndiCom result to one channel) is supported.
        /// </summary>
        public enum eMappingMode
        {
            Simple = 0
        }

        /// <summary>
        /// Fixed to Simple whatever the settings say.
        /// </summary>
        public eMappingMode MappingMode
        {
            get { return eMappingMode.Simple; }
        }

        public int PollingIntervalMs
        {
            get { return m_pollingIntervalMs; }
        }

        /// <summary>
        /// Fixed at 0; no setting changes it.
        /// </summary>
        public int NumReserveChannels
        {
            get { return 0; }
        }

        /// <summary>
        /// False only when ADXPRTS_AUTO_RECONNECT read as "false" in any case.
        /// </summary>
        public bool AutoReconnect
        {
            get { return m_autoReconnect; }
        }

        /// <summary>
        /// Holds the parsed ADXPRTS_RECONNECT_NUMBER_TRIES, or -1 when it was missing or
        /// unparsable.
        /// </summary>
        public int ReconnectNumberTries
        {
            get { return m_reconnectNumberTries; }
        }

        /// <summary>
        /// Holds the parsed ADXPRTS_RECONNECT_SECONDS, or 60 when it was missing or unparsable.
        /// </summary>
        public int ReconnectRetryIntervalSeconds
        {
            get { return m_reconnectRetryIntervalSeconds; }
        }

        public string LocalChannelNameDataLogSeconds
        {
            get { return m_localChannelNameDataLogSeconds; }
        }

        public string LocalChannelNameDataLogUs
        {
            get { return m_localChannelNameDataLogUs; }
        }
    }
}

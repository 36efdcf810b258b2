/*
 * Holds the settings of one driver and fills them from a driver configuration file.
 * LoadConfiguration reads each key through Model.ImportedAPI, passing the setting's current value
 * along with the key, then parses the returned text into typed properties. On unreadable text some
 * keys keep their old value, some reset to a fixed default, and a few throw. The step-start type
 * and the two error-process types are stored as raw strings and interpreted by their getters.
 * THMonitorInterval is clamped on assignment, and the decimation count is raised to keep a minimum
 * interval.
 */
using TorveVia.Interface.Enum.MAPort;
using TorveVia.Interface.MAPort;
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace TorveVia.calneNixCommon
{
    public class CalneNixConfiguration : IADXConfiguration
    {
        public string ModuleID { get; protected set; } = string.Empty;
        public string DriverName { get; protected set; } = string.Empty;

        public string ConfigDrvPath { get; protected set; } = string.Empty;
        public string LocalModelFolderPath { get; protected set; } = string.Empty;
        public string RTModuleName { get; protected set; } = string.Empty;

        public string RemoteServer { get; protected set; } = string.Empty;

        public bool IOConfigEnable { get; protected set; }
        public double SamplingInterval { get; set; } = 0.001;
        public TargetPortEnum PortNum { get; protected set; }

        public bool AutoReconnect { get; protected set; }
        public string LocalIOFolderPath { get; protected set; } = string.Empty;

        /// <summary>
        /// Kept as raw text so LoadConfiguration can store whatever the file holds. The getter maps
        /// REAR (case-insensitive) to REAR and any other text, including empty, to FRONT.
        /// </summary>
        private string _stepStartEventType = StepStartEventTypeEnum.FRONT.ToString();
        public StepStartEventTypeEnum StepStartEventType
        {
            get
            {
                if (!_stepStartEventType.Equals(StepStartEventTypeEnum.REAR.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    return StepStartEventTypeEnum.FRONT;
                }

                return StepStartEventTypeEnum.REAR;
            }
            set
            {
                _stepStartEventType = value.ToString();
            }
        }

        private long _monitorTHDataDecimationCount = 0;
        public long MonitorTHDataDecimationCount
        {
            get
            {
                return _monitorTHDataDecimationCount;
            }
            // Raises the count when SamplingInterval × (1 + count) falls below 1e-7, so the
            // product reaches about that minimum. With SamplingInterval 1e-8 and count 0, the
            // product 1e-8 is below 1e-7, so the count becomes 1e-7 / 1e-8 − 1 = 9 (rounded by
            // Convert.ToInt32). With the default 0.001, any count from 0 up is kept.
            // SamplingInterval must be set first, as LoadConfiguration does.
            set
            {
                _monitorTHDataDecimationCount = value;

                const double k_tH_MinInterval = 0.0000001;
                if ((SamplingInterval * (1 + _monitorTHDataDecimationCount)) < k_tH_MinInterval)
                {
                    _monitorTHDataDecimationCount = Convert.ToInt32(Math.Max(k_tH_MinInterval / SamplingInterval - 1, 0));
                }
            }
        }

        public bool IsADXSystem { get; protected set; }

        public bool Silent { get; protected set; }


        /// <summary>
        /// Stored as text read straight from the file. The getter parses it on every read with
        /// Enum.Parse, which is case-sensitive and throws ArgumentException when the text is
        /// neither a member name nor a number.
        /// </summary>
        private string _overrunErrorProcessType = ErrorProcessTypeEnum.AbnormalEnd.ToString();
        public ErrorProcessTypeEnum OverrunErrorProcessType
        {
            get
            {
                return (ErrorProcessTypeEnum)Enum.Parse(typeof(ErrorProcessTypeEnum), _overrunErrorProcessType);
            }
            set
            {
                _overrunErrorProcessType = value.ToString();
            }
        }


        /// <summary>
        /// Same text storage and parsing rule as OverrunErrorProcessType.
        /// </summary>
        private string _bufferOverrunErrorProcessType = ErrorProcessTypeEnum.AbnormalEnd.ToString();
        public ErrorProcessTypeEnum BufferOverrunErrorProcessType
        {
            get
            {
                return (ErrorProcessTypeEnum)Enum.Parse(typeof(ErrorProcessTypeEnum), _bufferOverrunErrorProcessType);
            }
            set
            {
                _bufferOverrunErrorProcessType = value.ToString();
            }
        }


        public long SamplingDecimationCount { get; set; }

        /// <summary>
        /// -1 is both the default and the value used when the file text is not an integer.
        /// </summary>
        public int ReconnectNumberTries { get; protected set; } = -1;
        public int ReconnectRetryIntervalSeconds { get; protected set; } = 60;

        private double _thMonitorInterval = 0.1;
        public double THMonitorInterval
        {
            get
            {
                return _thMonitorInterval;
            }
            // Clamps into 0.01–0.2: 0.005 is stored as 0.01, 0.5 as 0.2, and 0.1 is kept.
            set
            {
                const double k_TH_Interval_Min = 0.01;
                const double k_TH_Interval_Max = 0.2;

                double temp = value;
                if (temp < k_TH_Interval_Min)
                {
                    temp = k_TH_Interval_Min;
                }
                else if (temp > k_TH_Interval_Max)
                {
                    temp = k_TH_Interval_Max;
                }

                _thMonitorInterval = temp;
            }
        }

        public long MaxLogJournalLines { get; set; } = 10000;

        public bool IsVMOnly { get; protected set; }


        /// <summary>
        /// Returns false without reading anything when the file is missing, though ConfigDrvPath
        /// and DriverName are already updated. The read order matters: SamplingInterval comes
        /// before the decimation count, whose setter uses it, and ModuleID comes before
        /// LocalModelFolderPath and LocalIOFolderPath.
        /// </summary>
        public virtual bool LoadConfiguration(string configDrvPath, string driverName)
        {
            ConfigDrvPath = configDrvPath;
            DriverName = driverName;

            if (File.Exists(ConfigDrvPath) == false)
            {
                return false;
            }

            // The imported API's support directory is pointed at the file's folder, and is changed
            // only when it differs.
            if (Model.ImportedAPI.SUPPORTDIR.Equals(Path.GetDirectoryName(configDrvPath)) == false)
            {
                Model.ImportedAPI.SUPPORTDIR = Path.GetDirectoryName(configDrvPath);
            }

            // One 512-character buffer is reused for every string read, and its capacity is passed
            // as the size limit.
            StringBuilder retrunValue = new StringBuilder(512);
            Model.ImportedAPI.DrvReadEx(DriverName, "MODULE_ID", ModuleID, retrunValue, retrunValue.Capacity, ConfigDrvPath);
            ModuleID = retrunValue.ToString();

            Model.ImportedAPI.DrvReadEx(DriverName, "ETHERNET_INET", RemoteServer, retrunValue, retrunValue.Capacity, ConfigDrvPath);
            RemoteServer = retrunValue.ToString();

            Model.ImportedAPI.DrvReadEx(DriverName, "SYSCODEPARAM_SAMPINTERVAL", SamplingInterval.ToString(CultureInfo.InvariantCulture), retrunValue, retrunValue.Capacity, ConfigDrvPath);
            // Invariant-culture text such as 0.001 is tried first, then the current culture, e.g.
            // 0,001 under a comma-decimal culture. If both fail, SamplingInterval keeps its
            // previous value.
            if (double.TryParse(retrunValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var dbSamplingInterval)
                || double.TryParse(retrunValue.ToString(), out dbSamplingInterval))
            {
                SamplingInterval = dbSamplingInterval;
            }

            Model.ImportedAPI.DrvReadEx(DriverName, "ADXPRTS_AUTO_RECONNECT", AutoReconnect ? "TRUE" : "FALSE", retrunValue, retrunValue.Capacity, ConfigDrvPath);
            // bool.TryParse accepts only True or False in any case; any other text keeps the
            // previous AutoReconnect.
            if (bool.TryParse(retrunValue.ToString(), out var bAutoReconnect))
            {
                AutoReconnect = bAutoReconnect;
            }

            Model.ImportedAPI.DrvReadEx(DriverName, "ADXPRTS_RECONNECT_NUMBER_TRIES", ReconnectNumberTries.ToString(), retrunValue, retrunValue.Capacity, ConfigDrvPath);
            if (int.TryParse(retrunValue.ToString(), out var iNumberTries))
            {
                ReconnectNumberTries = iNumberTries;
            }
            else
            {
                ReconnectNumberTries = -1;
            }

            Model.ImportedAPI.DrvReadEx(DriverName, "ADXPRTS_RECONNECT_SECONDS", ReconnectRetryIntervalSeconds.ToString(), retrunValue, retrunValue.Capacity, ConfigDrvPath);
            if (int.TryParse(retrunValue.ToString(), out var iReconnectRetryInterval))
            {
                ReconnectRetryIntervalSeconds = iReconnectRetryInterval;
            }
            else
            {
                ReconnectRetryIntervalSeconds = 60;
            }

            Model.ImportedAPI.DrvReadEx(DriverName, "IOCONFIG_ENABLE", IOConfigEnable ? "TRUE" : "FALSE", retrunValue, retrunValue.Capacity, ConfigDrvPath);
            // Convert.ToBoolean throws FormatException for text other than True or False in any
            // case, and the exception leaves LoadConfiguration.
            IOConfigEnable = Convert.ToBoolean(retrunValue.ToString());

            Model.ImportedAPI.DrvReadEx(DriverName, "ISADXSYSTEM", IsADXSystem ? "TRUE" : "FALSE", retrunValue, retrunValue.Capacity, ConfigDrvPath);
            IsADXSystem = Convert.ToBoolean(retrunValue.ToString());

            Model.ImportedAPI.DrvReadEx(DriverName, "SILENT", Silent ? "TRUE" : "FALSE", retrunValue, retrunValue.Capacity, ConfigDrvPath);
            Silent = Convert.ToBoolean(retrunValue.ToString());

            Model.ImportedAPI.DrvReadEx(DriverName, "SYSCODEPARAM_STEPSTARTTYPE", _stepStartEventType, retrunValue, retrunValue.Capacity, ConfigDrvPath);
            // Any text is accepted here; the StepStartEventType getter decides between FRONT and
            // REAR.
            _stepStartEventType = retrunValue.ToString();

            // Assigned through the property so the minimum-interval rule in its setter applies.
            MonitorTHDataDecimationCount = Convert.ToInt64(Model.ImportedAPI.DrvReadLongEx(DriverName, "SYSCODEPARAM_MONTHDATADECICNT", Convert.ToInt32(MonitorTHDataDecimationCount), ConfigDrvPath));

            Model.ImportedAPI.DrvReadEx(DriverName, "SYSPARAM_OVRRUNERR", _overrunErrorProcessType, retrunValue, retrunValue.Capacity, ConfigDrvPath);
            _overrunErrorProcessType = retrunValue.ToString();

            Model.ImportedAPI.DrvReadEx(DriverName, "SYSPARAM_BUFOVRERR", _bufferOverrunErrorProcessType, retrunValue, retrunValue.Capacity, ConfigDrvPath);
            _bufferOverrunErrorProcessType = retrunValue.ToString();

            SamplingDecimationCount = Convert.ToInt64(Model.ImportedAPI.DrvReadLongEx(DriverName, "SYSPARAM_SMPDECICNT", Convert.ToInt32(SamplingDecimationCount), ConfigDrvPath));

            Model.ImportedAPI.DrvReadEx(DriverName, "SYSPARAM_THMONINTVL", THMonitorInterval.ToString(), retrunValue, retrunValue.Capacity, ConfigDrvPath);
            // Tries an invariant-culture parse first, then double.Parse in the current culture,
            // which throws FormatException when neither can read the text. The result passes
            // through the clamping setter.
            THMonitorInterval = double.TryParse(retrunValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var dbTHMonitorInterval)
                ? dbTHMonitorInterval : double.Parse(retrunValue.ToString());

            LocalModelFolderPath = Model.Core.GetLocalModelFolderPath(ModuleID, "");

            Model.ImportedAPI.DrvReadEx(DriverName, "RT_MODULE_PATH", string.Empty, retrunValue, retrunValue.Capacity, ConfigDrvPath);
            Model.ImportedAPI.INIReadEx(null, null, retrunValue.ToString(), retrunValue, retrunValue.Capacity, null);
            // Only the file-name part of the final text is kept, e.g. a path ending in /rt/model.o
            // gives model.o.
            RTModuleName = Path.GetFileName(retrunValue.ToString());

            // Built from LocalModelFolderPath, so the IO folder sits inside the model folder
            // derived from ModuleID.
            LocalIOFolderPath = Path.Combine(LocalModelFolderPath, "IO");

            MaxLogJournalLines = Convert.ToInt64(Model.ImportedAPI.DrvReadLongEx(DriverName, "MAX_LOGJOURNALCOUNT", Convert.ToInt32(MaxLogJournalLines), ConfigDrvPath));

            // VM Check
            if (Environment.Is64BitProcess == false)
            {
                // IsVMOnly is only ever set to true here, and only in a 32-bit process; a later
                // load never resets it.
                int nResult = -1;
                int nVMResult = -1;
                Console.Shared.SecurityKey.calneNixLicensed(false, ref nResult, ref nVMResult);
                if (nVMResult == 4123)
                {
                    IsVMOnly = true;
                }
            }

            return true;
        }

    }
}

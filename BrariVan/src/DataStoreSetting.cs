/*
 * Holds a set of data-store settings as properties: file format, log and header file paths, save
 * mode, file division, a time column, monitor buffering and channel names. Each property raises
 * PropertyChanged only when its stored value actually changes. Every setter first drops a value
 * equal to the current one. LogFilePath and HeaderFilePath also drop values that
 * FileUtility.IsInvalidFile flags, and DateSuffix and LogFilePath check each other so that a date
 * suffix and a path with a channel macro are never both set. The XmlIgnore booleans are views over
 * DataStoreFileFormat and SaveMode, so only those two backing properties are written to XML.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Model;

namespace BrariVan
{
    /// <summary>
    /// Setters reject values silently: a rejected assignment keeps the old value and raises no
    /// event, so a caller that needs to know the outcome must read the property back.
    /// </summary>
    public class DataStoreSetting : INotifyPropertyChanged
    {
        /// <summary>SaveMode that appends to an existing file.</summary>
        public const SaveMode Add = SaveMode.Append;

        private int _iD;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so each setter
        /// calls this with no argument; with no subscribers, the null-conditional invoke does
        /// nothing.
        /// </summary>
        private void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public int ID
        {
            get
            {
                return this._iD;
            }
            set
            {
                // The equality guard stops a repeated assignment of the same value from raising
                // another event; every setter below starts with the same guard.
                if (value == this._iD)
                {
                    return;
                }
                this._iD = value;
                this.RaisePropertyChanged();
            }
        }
        private DataStoreFileFormatEnum _dataStoreFileFormat;
        public DataStoreFileFormatEnum DataStoreFileFormat
        {
            get
            {
                return this._dataStoreFileFormat;
            }
            set
            {
                if (value == this._dataStoreFileFormat)
                {
                    return;
                }
                this._dataStoreFileFormat = value;
                this.RaisePropertyChanged();
            }
        }

        private bool _dateSuffix;
        public bool DateSuffix
        {
            get
            {
                return this._dateSuffix;
            }
            set
            {
                if (value == this._dateSuffix)
                {
                    return;
                }
                // Turning the suffix on is refused while the current LogFilePath contains a
                // channel macro; turning it off is never blocked. Together with the check in
                // LogFilePath, whichever is set first wins: if a macro path is set first, a later
                // DateSuffix = true leaves DateSuffix false.
                if (value == true && FileUtility.IsContainsChannelMacro(LogFilePath))
                {
                    return;
                }
                this._dateSuffix = value;
                this.RaisePropertyChanged();
            }
        }

        private string _logFilePath = string.Empty;
        public string LogFilePath
        {
            get
            {
                return this._logFilePath;
            }
            set
            {
                if (value == this._logFilePath)
                {
                    return;
                }
                // Values flagged by FileUtility.IsInvalidFile are dropped without an exception and
                // the field keeps its previous value. The initial string.Empty comes from the
                // field initializer and never passes through this check.
                if (FileUtility.IsInvalidFile(value))
                {
                    return;
                }
                // This mirrors the DateSuffix check: while DateSuffix is on, a path containing a
                // channel macro is refused, so these two setters can never produce both at once.
                if (DateSuffix && FileUtility.IsContainsChannelMacro(value))
                {
                    return;
                }
                this._logFilePath = value;
                this.RaisePropertyChanged();
            }
        }

        private bool _headerFlag;
        public bool HeaderFlag
        {
            get
            {
                return this._headerFlag;
            }
            set
            {
                if (value == this._headerFlag)
                {
                    return;
                }
                this._headerFlag = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The initial "&lt;default&gt;" is set by the initializer and, like LogFilePath's initial
        /// value, is not passed through FileUtility.IsInvalidFile.
        /// </summary>
        private string _headerFilePath = "<default>";
        public string HeaderFilePath
        {
            get
            {
                return this._headerFilePath;
            }
            set
            {
                if (value == this._headerFilePath)
                {
                    return;
                }
                // This is the same validity check as LogFilePath, but no DateSuffix rule applies
                // to the header path.
                if (FileUtility.IsInvalidFile(value))
                {
                    return;
                }
                this._headerFilePath = value;
                this.RaisePropertyChanged();
            }
        }

        private SaveMode _saveMode;
        public SaveMode SaveMode
        {
            get
            {
                return this._saveMode;
            }
            set
            {
                if (value == this._saveMode)
                {
                    return;
                }
                this._saveMode = value;
                this.RaisePropertyChanged();
            }
        }
        private bool _divisionFlag;
        public bool DivisionFlag
        {
            get
            {
                return this._divisionFlag;
            }
            set
            {
                if (value == this._divisionFlag)
                {
                    return;
                }
                this._divisionFlag = value;
                this.RaisePropertyChanged();
            }
        }
        /// <summary>
        /// XmlSerializer builds the object with the default constructor, so 100000 stays in place
        /// when the serialized form has no element for this property. Any uint, including 0, is
        /// accepted.
        /// </summary>
        private uint _divisionLineCount = 100000;
        public uint DivisionLineCount
        {
            get
            {
                return this._divisionLineCount;
            }
            set
            {
                if (value == this._divisionLineCount)
                {
                    return;
                }
                this._divisionLineCount = value;
                this.RaisePropertyChanged();
            }
        }

        private string _dataLabel = string.Empty;
        public string DataLabel
        {
            get
            {
                return this._dataLabel;
            }
            set
            {
                if (value == this._dataLabel)
                {
                    return;
                }
                this._dataLabel = value;
                this.RaisePropertyChanged();
            }
        }

        private int _dataLogTimeIndex;
        public int DataLogTimeIndex
        {
            get
            {
                return this._dataLogTimeIndex;
            }
            set
            {
                if (value == this._dataLogTimeIndex)
                {
                    return;
                }
                this._dataLogTimeIndex = value;
                this.RaisePropertyChanged();
            }
        }
        private float _dataLogTimeMultiplier = 1.0F;
        public float DataLogTimeMultiplier
        {
            get
            {
                return this._dataLogTimeMultiplier;
            }
            set
            {
                // Float comparison is exact, so assigning 1.0F twice raises nothing. NaN never
                // equals itself, so assigning NaN raises PropertyChanged on every assignment;
                // MonitorInterval behaves the same way.
                if (value == this._dataLogTimeMultiplier)
                {
                    return;
                }
                this._dataLogTimeMultiplier = value;
                this.RaisePropertyChanged();
            }
        }

        private bool _monitorFlag;
        public bool MonitorFlag
        {
            get
            {
                return this._monitorFlag;
            }
            set
            {
                if (value == this._monitorFlag)
                {
                    return;
                }
                this._monitorFlag = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The initializer gives 100 to new or deserialized objects that set no value. No range
        /// check is made, so zero or negative sizes are stored as given.
        /// </summary>
        private int _monitorBufferSize = 100;
        public int MonitorBufferSize
        {
            get
            {
                return this._monitorBufferSize;
            }
            set
            {
                if (value == this._monitorBufferSize)
                {
                    return;
                }
                this._monitorBufferSize = value;
                this.RaisePropertyChanged();
            }
        }

        private double _monitorInterval;
        public double MonitorInterval
        {
            get
            {
                return this._monitorInterval;
            }
            set
            {
                if (value == this._monitorInterval)
                {
                    return;
                }
                this._monitorInterval = value;
                this.RaisePropertyChanged();
            }
        }

        private string _channelNames = string.Empty;
        public string ChannelNames
        {
            get
            {
                return this._channelNames;
            }
            set
            {
                if (value == this._channelNames)
                {
                    return;
                }
                this._channelNames = value;
                this.RaisePropertyChanged();
            }
        }


        /// <summary>
        /// XmlIgnore keeps this view out of the XML; the format is stored only through
        /// DataStoreFileFormat.
        /// </summary>
        [XmlIgnore]
        public bool CSVFormat
        {
            get
            {
                return this.DataStoreFileFormat == DataStoreFileFormatEnum.Csv;
            }
            set
            {
                // Assigning false is ignored, so clearing one of these flags never changes the
                // format; only setting another flag to true does. The notification comes from
                // DataStoreFileFormat's setter and carries that name, not CSVFormat.
                if (value)
                {
                    this.DataStoreFileFormat = DataStoreFileFormatEnum.Csv;
                }
            }
        }

        [XmlIgnore]
        public bool NoneFormat
        {
            get
            {
                return this.DataStoreFileFormat == DataStoreFileFormatEnum.None;
            }
            set
            {
                // The same true-only rule applies here: NoneFormat = false leaves the format
                // unchanged.
                if (value)
                {
                    this.DataStoreFileFormat = DataStoreFileFormatEnum.None;
                }
            }
        }

        [XmlIgnore]
        public bool DATFormat
        {
            get
            {
                return this.DataStoreFileFormat == DataStoreFileFormatEnum.Dat;
            }
            set
            {
                // If the format is already Dat, DataStoreFileFormat's guard returns early and no
                // event is raised.
                if (value)
                {
                    this.DataStoreFileFormat = DataStoreFileFormatEnum.Dat;
                }
            }
        }

        [XmlIgnore]
        public bool BINFormat
        {
            get
            {
                return this.DataStoreFileFormat == DataStoreFileFormatEnum.Bin;
            }
            set
            {
                if (value)
                {
                    this.DataStoreFileFormat = DataStoreFileFormatEnum.Bin;
                }
            }
        }

        /// <summary>
        /// Reads true exactly when SaveMode is Append, the same value held by the Add constant.
        /// </summary>
        [XmlIgnore]
        public bool AppendMode
        {
            get
            {
                return this.SaveMode == SaveMode.Append;
            }
            set
            {
                if (value)
                {
                    this.SaveMode = SaveMode.Append;
                }
            }
        }

        [XmlIgnore]
        public bool OverwriteMode
        {
            get
            {
                return this.SaveMode == SaveMode.OverWrite;
            }
            set
            {
                // As with AppendMode, only true has an effect; if SaveMode is already OverWrite,
                // SaveMode's guard returns early and nothing is raised.
                if (value)
                {
                    this.SaveMode = SaveMode.OverWrite;
                }
            }
        }
    }
}

/*
 * Wraps a channel database file held in a native handle and keeps the runtime database (RDB) in
 * step with the channels of active files. Load creates the data definition and then the database
 * handle. Rows are then read and written through Console.Shared.DataBase, while ChannelInfo caches
 * each channel type's column layout so that field names can be turned into database column
 * indices. Edits go through Add, ModifyChan and DeleteChan, which mark the file dirty and mirror
 * selected fields into the RDB; the Undo classes replay those same calls. Static validators check
 * limits, EU ranges, names, limit actions, data quality handlers and the physical channel/slot
 * pairing, the last backed by a per-file map from a packed key to a channel name.
 */
using Console.Shared;
using DevExpress.XtraEditors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolutionData
{
    /// <summary>
    /// Wrapper class for a channel database file
    /// </summary>
    [Serializable]
    public class DBFile : SolutionFile
    {
        // Special column names (independent of language)
        public const string ALIAS = "Alias";

        /// <summary>
        /// These field-name constants are compared with names read from the data definition and
        /// used as ChannelValues keys. ModifyChan matches some of them with exact == and others
        /// case-insensitively, so their spelling and case must match the data definition's field
        /// names.
        /// </summary>
        public const string DATA_QUALITY_ACTIVE = "Data Quality Active";

        public const string DATA_QUALITY_DATA1 = "Data Quality Data1";

        public const string DATA_QUALITY_DATA2 = "Data Quality Data2";

        public const string DATA_QUALITY_HANDLER = "Data Quality Handler";

        public const string DATA_QUALITY_TYPE = "Data Quality Type";

        public const string DECIMAL_POINT = "Decimal Point";

        public const string DESCRIPTION = "Description";

        /// <summary>
        /// The channel name is column 0 of every row; GetChannelName reads it by that index rather
        /// than by this name.
        /// </summary>
        public const string CHANNEL_NAME = "Channel Name";

        /// <summary>
        /// GetRowChanType reads the type number from column 2 by index. This name is used for
        /// ChannelValues keys and RDB writes.
        /// </summary>
        public const string CHANNEL_TYPE = "Channel Type";

        public const string FILTER_TYPE = "Filter Type";

        public const string HARDWARE_CONFIGURATION = "Hardware Configuration";

        public const string HIGH_EU = "High EU";

        public const string HIGH_LIMIT = "High Limit";

        public const string HIGH_LIMIT_ACTION = "High Limit Action";

        public const string HIGH_LIMIT_IGNORE_TIME = "High Limit Ignore Time";

        public const string HIGH_WARNING = "High Warning";

        public const string HIGH_WARNING_ACTION = "High Warning Action";

        public const string HIGH_WARNING_IGNORE_TIME = "High Warning Ignore Time";

        /// <summary>
        /// A channel type has limits exactly when its layout has a field with this name (see
        /// ChannelInfo.HasLimits).
        /// </summary>
        public const string LIMITS_ACTIVE = "Limits Active";

        public const string LINEARIZATION = "Linearization";

        public const string LOW_EU = "Low EU";

        public const string LOW_LIMIT = "Low Limit";

        public const string LOW_LIMIT_ACTION = "Low Limit Action";

        public const string LOW_LIMIT_IGNORE_TIME = "Low Limit Ignore Time";

        public const string LOW_WARNING = "Low Warning";

        public const string LOW_WARNING_ACTION = "Low Warning Action";

        public const string LOW_WARNING_IGNORE_TIME = "Low Warning Ignore Time";

        public const string PERSISTENT_VALUE = "Persistent Value";

        public const string PHYSICAL_CHANNEL = "Physical Channel";

        public const string RANGE_SELECTION = "Range Selection";

        public const string SETPOINT = "Setpoint";

        public const string SLOPE_TOLERANCE = "Slope Tolerance";

        public const string STABILITY_TOLERANCE = "Stability Tolerance";

        public const string STATISTICS_AVAILABLE = "Statistics Available";

        public const string STATISTICAL_WINDOW = "Statistical Window";

        public const string STD_TOLERANCE = "Std Tolerance";

        public const string UNITS_LABEL = "Units Label";

        /// <summary>
        /// ModifyChan writes a blank or non-numeric scan rate to the RDB as 0.
        /// </summary>
        public const string SCAN_RATE = "Scan Rate";

        /// <summary>
        /// Unlike the flag fields, the data source is mirrored into the RDB as text, both by
        /// ModifyChan and by AddChannelToRDB.
        /// </summary>
        public const string DATA_SOURCE = "Data Source";

        /// <summary>
        /// Handler value that ValidateDataQualityHandler accepts at once, without reading the
        /// channel's data quality settings.
        /// </summary>
        public const string DQ_HANDLER_DEFAULT = "DQHandlerDefault";

        /// <summary>The field names of a channel, under the names the editors use.</summary>
        public static class CFields
        {
            /// <summary>
            /// Each alias equals the matching DBFile constant, so the two names can be used
            /// interchangeably as field keys.
            /// </summary>
            public const string Alias = ALIAS;
            public const string ChannelType = CHANNEL_TYPE;
            public const string DataQualityActive = DATA_QUALITY_ACTIVE;
            public const string DataSource = DATA_SOURCE;
            public const string DecimalPoint = DECIMAL_POINT;
            public const string Description = DESCRIPTION;
            public const string HardwareConfiguration = HARDWARE_CONFIGURATION;
            public const string HighEU = HIGH_EU;
            public const string HighLimit = HIGH_LIMIT;
            public const string HighWarning = HIGH_WARNING;
            public const string LimitsActive = LIMITS_ACTIVE;
            public const string Linearization = LINEARIZATION;
            public const string LowEU = LOW_EU;
            public const string LowLimit = LOW_LIMIT;
            public const string LowWarning = LOW_WARNING;
            /// <summary>
            /// Name is the channel-name field, not a record or type name.
            /// </summary>
            public const string Name = CHANNEL_NAME;
            public const string PhysicalChannel = PHYSICAL_CHANNEL;
            public const string RangeSelection = RANGE_SELECTION;
            public const string ScanRate = SCAN_RATE;
            public const string StatisticsAvailable = STATISTICS_AVAILABLE;
        }

        /// <summary>
        /// Created lazily by GetDataDef together with _hDataDef. GetChannelInfo reads this field
        /// directly, so GetDataDef must have run first; Load calls it before creating the handle.
        /// </summary>
        private Console.Shared.DataDef _DataDef;

        #region field type lookup

        /// <summary>
        /// Built on the first AreFieldsEqual call and shared by all instances. It maps numeric
        /// field names, case-insensitively, to their comparison type; names not in it are compared
        /// as strings.
        /// </summary>
        private static Dictionary<string, Console.Shared.RDB.FieldType> _FieldType;

        /// <summary>
        /// Built on the first LimitsFields access and shared by all instances.
        /// </summary>
        private static HashSet<string> _LimitsFields;

        /// <summary>
        /// Backing value of IsDBPreload. Set it through the property, so that the RDB is updated
        /// while the old Active value is still visible.
        /// </summary>
        private bool _IsDBPreload = false;

        #endregion field type lookup

        #region validators

        /// <summary>
        /// Static map from field name to validator, built on the first IsFieldValueValid call. Its
        /// keys use the default comparer, so lookups are case-sensitive.
        /// </summary>
        private static Dictionary<string, Func<DBFile, int, string, string, string>> _FieldValidators;

        /// <summary>
        /// Maps a packed (physical channel, slot) key to the channel that owns it.
        /// ValidatePhysChannelHWConfig fills it, and RemoveChannelFromPhysChanMap trims it. A pair
        /// already held under another name is reported as a conflict.
        /// </summary>
        private Dictionary<long, string> _mapDeviceChan;
        /// <summary>
        /// Maps a slot or device number to a device line. It is loaded once per file, from the
        /// native driver lines and DriverDB, on the first physical-channel validation.
        /// </summary>
        private Dictionary<int, string> _mapDeviceID;

        /// <summary>
        /// Native entry point, called after channels are added to or removed from the RDB.
        /// </summary>
        [DllImport("torsanor.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void RefreshIntelliSenseChannelList();

        #endregion validators

        /// <summary>
        /// Leaves the native handle and data definition unset; both are created on the first Load.
        /// </summary>
        public DBFile()
        {
        }

        /// <summary>
        /// Deserialization constructor. Only base data is restored, so the native handle starts as
        /// IntPtr.Zero and the file must be loaded again.
        /// </summary>
        public DBFile(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Native database handle; IntPtr.Zero means not loaded. This object owns it and releases
        /// it through DataBase.Delete, when unloading or after a failed Load.
        /// </summary>
        private IntPtr _Handle = IntPtr.Zero;

        /// <summary>
        /// Native data definition handle passed to DataBase.Create. Unloading keeps it, so a later
        /// Load reuses it.
        /// </summary>
        private IntPtr _hDataDef = IntPtr.Zero;

        /// <summary>
        /// Cache of column layouts per channel type, filled by GetChannelInfo and never cleared.
        /// </summary>
        private Dictionary<int, ChannelInfo> _ChannelInfo = new Dictionary<int, ChannelInfo>();

        #region SolutionData.SolutionFile Members

        /// <summary>
        /// returns true if pth file has been loaded into memory
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return _Handle != IntPtr.Zero;
            }
            // Setting true is ignored. Setting false releases the native handle; the data
            // definition and the ChannelInfo cache are kept.
            set
            {
                // Currently the only supported use of this property is to
                // unload the file to recover memory usage
                if (value)
                    return;
                if (!IsLoaded)
                    return;
                Console.Shared.DataBase.Delete(_Handle);
                _Handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// load the solution file
        /// </summary>
        /// <param name="NewFilePath">if not null, path to save file as</param>
        /// <returns>true for sucess</returns>
        public override bool Load(string NewFilePath)
        {
            // A file that is already loaded is not read again, even when NewFilePath names another
            // file.
            if (IsLoaded)
            {
                return true;
            }
            // The handle is created only once. When the native Load fails, the handle is released,
            // so IsLoaded stays false after a failed load.
            if (IntPtr.Zero == _Handle)
            {
                // The data definition must exist before the database handle, because Create takes
                // its handle.
                GetDataDef();
                _Handle = Console.Shared.DataBase.Create(_hDataDef);
            }
            // A null path means the file's own FilePath.
            if (NewFilePath == null)
            {
                NewFilePath = FilePath;
            }

            bool b = Console.Shared.DataBase.Load(_Handle, NewFilePath);
            if (!b)
            {
                Console.Shared.DataBase.Delete(_Handle);
                _Handle = IntPtr.Zero;
            }

            return b;
        }

        /// <summary>
        /// save the solution file
        /// </summary>
        /// <param name="NewFilePath">if not null, path to save file as</param>
        /// <returns>true for sucess</returns>
        public override bool Save(string NewFilePath)
        {
            // With no handle, nothing has been loaded into memory, so this reports success without
            // writing to disk.
            if (IntPtr.Zero == _Handle)
            {
                return true;
            }
            if (NewFilePath == null)
            {
                NewFilePath = FilePath;
            }

            // Saving under NewFilePath does not change FilePath here.
            bool b = Console.Shared.DataBase.Save(_Handle, NewFilePath);

            return b;
        }

        /// <summary>
        /// goes through Items list of DBFile objects, counts how many are Active
        /// </summary>
        /// <returns>number of active DBFile objects</returns>
        public int GetNumActiveDBFiles()
        {
            // Counts over every file in the owning collection, not only this one. Collection.Items
            // must enumerate as DBFile for this cast to give a sequence.
            var List = Collection.Items as IEnumerable<DBFile>;

            int iCount = 0;
            foreach (var item in List)
            {
                if (item.Active)
                {
                    iCount++;
                }
            }
            return iCount;
        }

        #endregion SolutionData.SolutionFile Members

        /// <summary>
        /// FindItem for the DBFile wrapper
        /// </summary>
        public class FindItem : SolutionData.FindItem
        {
            /// <summary>
            /// Zero based row number where the find occured
            /// </summary>
            public int Row;

            /// <summary>
            /// Field name where the find occured
            /// </summary>
            public string FieldName;
        }

        /// <summary>
        /// Searches every column value of every channel in the file.
        /// Replacing is not supported for this file type.
        /// </summary>
        /// <param name="Params">The search query</param>
        /// <param name="Found">Collection of items found</param>
        public override void Find(
            FindParams Params,
            List<SolutionData.FindItem> Found
            )
        {
            if (Params.IsReplacing)
            {
                // replace is currently not allowed in database preload file
                return;
            }
            // The file is loaded first so that its rows can be read through the handle.
            Load(null);

            StringBuilder sbValue = new StringBuilder(1024);
            int iRows = GetNumChannels();
            for (int iRow = 0; iRow < iRows; iRow++)
            {
                // The row's type selects the column layout, since different channel types have
                // different sets of fields.
                int iChanType = GetRowChanType(iRow, sbValue);

                ChannelInfo ci = GetChannelInfo(iChanType);
                // The name is fetched lazily, at most once per row, and only when some column
                // matches.
                string strName = null;
                // iCol is used both as the database field index and as the list index into ci. The
                // two agree because GetChannelInfo numbers DataBaseField in list order.
                for (int iCol = 0; iCol < ci.Count; iCol++)
                {
                    // get one column value
                    GetChannelValue(iRow, iCol, sbValue);

                    string strColValue = sbValue.ToString();

                    // check each search text option
                    foreach (string searchText in Params.SearchText)
                    {
                        // A non-null position list means this search text occurs in the column.
                        // Each matching search text adds its own FindItem, so one column can give
                        // several hits.
                        List<int> pos = FindHelper.FindChanInLine(
                            strColValue,
                            searchText,
                            Params.FindType
                            );

                        if (pos != null)
                        {
                            if (strName == null)
                            {
                                // This overwrites sbValue, but strColValue was already copied out,
                                // so the reported value is unaffected.
                                GetChannelName(iRow, sbValue);
                                strName = sbValue.ToString();
                            }

                            Found.Add(new FindItem {
                                Item = this,
                                Row = iRow,
                                FieldName = ci[iCol].FieldName,
                                Text = strColValue,
                                Description = string.Format(Resources.DBFILE_FIND, Name, strName, ci[iCol].FieldName)
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a channel by name and type name, ahead of the channel named by Before when one
        /// is given, and then registers its physical channel/slot pair. It returns the native
        /// insert result; the text returned by validation is discarded here.
        /// </summary>
        public bool Add(
            string ChannelName,
            string Type,
            string Before = null
            )
        {
            // must call in a PT Thread
            Load(null);
            bool bret = Console.Shared.DataBase.InsertChan(_Handle, ChannelName, Type, Before);

            if (bret)
            {
                IsDirty = true;

                //Force the validation process for physical channel and hardware configuration fields
                int nRow = GetChannelRow(ChannelName, new StringBuilder());
                if (nRow >= 0)
                {
                    // Validation uses the values stored in the new row, so their pair is entered
                    // into _mapDeviceChan. A conflict message does not reach the caller.
                    DBFile.ValidatePhysChannelHWConfig(this, nRow);
                }
            }
            return bret;
        }
        //this function must only call in a PT Thread
        public bool ModifyChan(
            string ChannelName,
            string FieldName,
            string Value
            )
        {
            // get the channel type if FieldName = CHANNEL_TYPE (before changed)
            short OldChannelType = (short)-1;
            // Writes one field of one channel through the native handle; on success it marks the
            // file dirty and mirrors RDB-backed fields. Mirroring does not check Active. The old
            // type has to be read from the RDB before the native edit, because the per-type
            // channel counts below move from that type to the new one.
            if (FieldName == DBFile.CHANNEL_TYPE)
            {
                Console.Shared.RDB.RDBGetHandleRead(ChannelName, FieldName, ref OldChannelType);
            }

            Load(null);
            bool bret = Console.Shared.DataBase.ModifyChan(_Handle, ChannelName, FieldName, Value);
            if (bret)
            {
                IsDirty = true;

                // check here if it's one of the database fields in the DAT_DB that is also an RDB field
                // for the DAT_LIMITS file
                if (FieldName == DBFile.LIMITS_ACTIVE ||
                        FieldName == DBFile.STATISTICS_AVAILABLE ||
                        FieldName == DBFile.DATA_QUALITY_ACTIVE ||
                        FieldName == DBFile.HARDWARE_CONFIGURATION)
                {
                    // These flag fields are mirrored into the RDB as floats. A non-numeric Value
                    // is not written to the RDB.
                    float fValue;
                    if (float.TryParse(Value, out fValue))
                    {
                        Console.Shared.RDB.RDBGetHandleWrite(ChannelName, FieldName, fValue);
                    }
                    return bret;
                }
                else if (FieldName == DBFile.SCAN_RATE)
                {
                    double SR = 0;

                    if (FieldName == DBFile.SCAN_RATE)
                    {
                        if (Value.Trim() == "" || !double.TryParse(Value, out SR))
                        {
                            Value = "0";
                        }
                    }
                    Console.Shared.RDB.RDBGetHandleWrite(ChannelName, FieldName, float.Parse(Value));

                    return bret;
                }
                else if (string.Compare(FieldName, DBFile.DATA_SOURCE, true) == 0)
                {
                    Console.Shared.RDB.RDBGetHandleWrite(ChannelName, FieldName, Value);

                    return bret;
                }
                else if (FieldName == DBFile.CHANNEL_TYPE) // special handler required to be able to update the new ChanType value
                {
                    // Value must be a numeric string in Int16 range, because Convert.ToInt16
                    // throws otherwise. When no old type was read, the counts are left unchanged
                    // and control falls through to the shared return.
                    Console.Shared.RDB.RDBGetHandleWrite(ChannelName, FieldName, Convert.ToInt16(Value));

                    if (OldChannelType != -1) // there will only be OldChannelType if original action was ChanType edit
                    {
                        // decreement the old ChanType channel count
                        Console.Shared.RDB.RDBUpdateChannelTypeCount(Convert.ToInt32(OldChannelType), -1);
                        // increment the new ChanType channel count
                        Console.Shared.RDB.RDBUpdateChannelTypeCount(Int32.Parse(Value), 1);

                        return bret;
                    }
                }
                else if (string.Compare(FieldName, DBFile.CHANNEL_NAME, true) == 0) // special handler required to update channel name
                {
                    // The RDB entry is renamed from the current name to Value rather than
                    // recreated.
                    Console.Shared.RDB.RDBRenameChannel(ChannelName, Value);

                    return bret;
                }
                else if (string.Compare(FieldName, DBFile.DESCRIPTION, true) == 0 ||
                    string.Compare(FieldName, DBFile.ALIAS, true) == 0
                    )
                {
                    // Description and Alias are written to the RDB as text; control then falls
                    // through to the shared return.
                    Console.Shared.RDB.RDBGetHandleWrite(ChannelName, FieldName, Value);
                }
            }
            return bret;
        }

        //this function must only call in a PT Thread
        public bool DeleteChan(string ChannelName)
        {
            Load(null);
            // This must run before the native delete. The map key is computed from the row's
            // stored physical channel and slot, which are gone afterwards.
            RemoveChannelFromPhysChanMap(ChannelName);
            bool bret = Console.Shared.DataBase.DeleteChan(_Handle, ChannelName);

            if (bret)
            {
                IsDirty = true;
            }
            return bret;
        }

        //this function must only call in a PT Thread
        public bool HasChannel(string ChannelName)
        {
            bool fHasChannel;

            if (!IsLoaded)
            {
                // load the minimal amount of info to find out whether the channel is here
                fHasChannel = FileHasChannel(FilePath, ChannelName);
            }
            else
            {
                fHasChannel = Console.Shared.DataBase.HasChannel(_Handle, ChannelName);
            }

            return fHasChannel;
        }

        //this function must only call in a PT Thread
        public int GetNumChannels()
        {
            return Console.Shared.DataBase.GetNumChannels(_Handle);
        }

        /// <summary>
        /// Raw native handle. It is IntPtr.Zero until Load succeeds, and again after unloading.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return _Handle;
            }
        }

        //this function must only call in a PT Thread
        public bool GetChannelName(
            int iRow,
            StringBuilder sb
            )
        {
            // Field 0 of a row is the channel name.
            return Console.Shared.DataBase.GetChannelValue(_Handle, iRow, 0, sb);
        }

        //this function must only call in a PT Thread
        public int GetChannelRow(
            string ChannelName,
            StringBuilder sb
            )
        {
            // Case-insensitive linear scan that returns the first matching row, or -1. sb is
            // scratch and ends up holding the last name read.
            for (int i = 0, l = GetNumChannels(); i < l; i++)
            {
                if (GetChannelName(i, sb) &&
                    string.Compare(
                        sb.ToString(),
                        ChannelName,
                        true) == 0
                    )
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Switches a row's record to another channel type in the native file. When this succeeds,
        /// UndoEditChan does not also write the Channel Type field through ModifyChan.
        /// </summary>
        public bool ChangeRowRecordType(int Row, int NewType)
        {
            return Console.Shared.DataBase.ChangeRowRecordType(Handle, Row, NewType);
        }

        //this function must only call in a PT Thread
        public bool GetChannelValue(
            int Row,
            int Field,
            StringBuilder sb
            )
        {
            // Field is a database field index (ColumnInfo.DataBaseField), which leaves out
            // run-time fields. It is not a data definition field index.
            return Console.Shared.DataBase.GetChannelValue(_Handle, Row, Field, sb);
        }

        //this function must only call in a PT Thread
        public Console.Shared.DataDef GetDataDef()
        {
            // Created once. Both the managed wrapper and its raw handle are kept, the handle for
            // DataBase.Create.
            if (_DataDef == null)
            {
                _hDataDef = Console.Shared.DataDef.Create();
                _DataDef = new Console.Shared.DataDef(_hDataDef);
            }

            return _DataDef;
        }

        //this function must only call in a PT Thread
        public string GetChannelTypeName(string ChannelType
            )
        {
            Console.Shared.DataDef DD = GetDataDef();

            // find the channel type index value
            int iChanType = -1;
            // Text that is not numeric, such as an empty string, gives an empty name.
            if (!int.TryParse(ChannelType, out iChanType))
            {
                return string.Empty;
            }

            // A numeric type the data definition does not know gives a negative index, and also an
            // empty name.
            int iChanTypeIndex = DD.GetChanTypeIndex(iChanType);
            if (iChanTypeIndex < 0)
            {
                return string.Empty;
            }

            // get the channel type name
            StringBuilder sb = new StringBuilder(128);
            // The record name returned here is what ChannelInfo scans for substrings and what
            // ValidatePhysChannelHWConfig tests for a "virtual" prefix.
            DD.GetRecordName(iChanTypeIndex, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Compares old and new field values by the field's kind: integer fields by truncated
        /// number, double fields by exact number, all others as case-insensitive text. A null
        /// OldValue is never equal.
        /// </summary>
        public static bool AreFieldsEqual(
            string FieldName,
            string OldValue,
            string NewValue)
        {
            if (OldValue == null)
            {
                return false;
            }

            // Lazy initialization
            if (_FieldType == null)
            {
                _FieldType = new Dictionary<string, Console.Shared.RDB.FieldType>(
                    StringComparer.OrdinalIgnoreCase);

                _FieldType = new Dictionary<string, Console.Shared.RDB.FieldType>(
                    StringComparer.OrdinalIgnoreCase);

                // Integer values
                _FieldType[DBFile.PHYSICAL_CHANNEL] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.HARDWARE_CONFIGURATION] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.CHANNEL_TYPE] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.DECIMAL_POINT] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.LIMITS_ACTIVE] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.STATISTICS_AVAILABLE] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.DATA_QUALITY_ACTIVE] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.PERSISTENT_VALUE] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.RANGE_SELECTION] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.FILTER_TYPE] = Console.Shared.RDB.FieldType.F_INT;
                _FieldType[DBFile.DATA_QUALITY_TYPE] = Console.Shared.RDB.FieldType.F_INT;

                // Double values
                _FieldType[DBFile.LOW_EU] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.HIGH_EU] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.LOW_LIMIT] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.LOW_WARNING] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.HIGH_WARNING] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.HIGH_LIMIT] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.LOW_LIMIT_IGNORE_TIME] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.HIGH_LIMIT_IGNORE_TIME] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.STATISTICAL_WINDOW] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.STABILITY_TOLERANCE] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.STD_TOLERANCE] = Console.Shared.RDB.FieldType.DOUBLE;
                _FieldType[DBFile.SLOPE_TOLERANCE] = Console.Shared.RDB.FieldType.DOUBLE;
            }

            Console.Shared.RDB.FieldType FType;

            // Field names missing from the table, including unknown ones, fall back to string
            // comparison.
            if (!_FieldType.TryGetValue(FieldName, out FType))
            {
                FType = Console.Shared.RDB.FieldType.STRING;
            }

            if (Console.Shared.RDB.FieldType.F_INT == FType ||
                    Console.Shared.RDB.FieldType.DOUBLE == FType)
            {
                double OldNum;
                // Numbers that fail to parse count as 0, so "" and "0" compare equal for numeric
                // fields.
                if (!double.TryParse(OldValue, out OldNum))
                {
                    OldNum = 0.0;
                }

                double NewNum;
                if (!double.TryParse(NewValue, out NewNum))
                {
                    NewNum = 0.0;
                }

                if (Console.Shared.RDB.FieldType.F_INT == FType)
                {
                    // Example: for Limits Active, "1.9" and "1" both truncate to 1 and are equal;
                    // "0.5" equals "0".
                    return ((int)OldNum) == ((int)NewNum);
                }
                else
                {
                    // Example: "1.50" and "1.5" are equal. The comparison is exact, with no
                    // tolerance.
                    return OldNum == NewNum;
                }
            }
            else
            {
                // Example: "ABC" and "abc" are equal. A null NewValue never equals a non-null
                // OldValue.
                return string.Compare(OldValue, NewValue, true) == 0;
            }
        }

        /// <summary>
        /// The eleven limit-related field names: four values, four actions, the low and high limit
        /// ignore times, and the active flag. They are matched case-insensitively. The two warning
        /// ignore times are not in the set.
        /// </summary>
        public static HashSet<string> LimitsFields
        {
            get 
            {
                if (null == _LimitsFields)
                {
                    _LimitsFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                    foreach (string Field in new string[]{
                        DBFile.LOW_LIMIT, 
                        DBFile.LOW_WARNING, 
                        DBFile.HIGH_LIMIT, 
                        DBFile.HIGH_WARNING,
                        DBFile.LOW_LIMIT_ACTION, 
                        DBFile.LOW_WARNING_ACTION, 
                        DBFile.HIGH_LIMIT_ACTION, 
                        DBFile.HIGH_WARNING_ACTION,
                        DBFile.LOW_LIMIT_IGNORE_TIME, 
                        DBFile.HIGH_LIMIT_IGNORE_TIME, 
                        DBFile.LIMITS_ACTIVE}
                    )
                    {
                        _LimitsFields.Add(Field);
                    }
                }

                return _LimitsFields;
            }
        }

        /// <summary>
        /// Case-insensitive, through the LimitsFields set.
        /// </summary>
        public static bool IsLimitsField(string Field)
        {
            return LimitsFields.Contains(Field);
        }

        /// <summary>
        /// Exact, case-sensitive comparison with the four limit value names, unlike IsLimitsField.
        /// </summary>
        public static bool IsLimitsValueField(string Field)
        {
            if (Field == DBFile.LOW_LIMIT || Field == DBFile.LOW_WARNING ||
                    Field == DBFile.HIGH_WARNING || Field == DBFile.HIGH_LIMIT){
                return true;
            }
            return false;
        }

        //this function must only call in a PT Thread
        int ValidateFieldLength(string Name, string Value)
        {
            // Returns 0 when Value fits, otherwise the maximum length to report. The limit is the
            // field's length in the digital channel record; it falls back to MAX_CHANNAME_CHARS
            // when that record or field is missing. Example: a limit of 40 and a 45-character
            // value give 40.
            int MaxLength = Console.Shared.calneNixLimits.MAX_CHANNAME_CHARS;

            // Instead of hard coding the valid length, get it from the datadef
            int iChanTypeIdx = GetDataDef().GetChanTypeIndex((int)Console.Shared.RDB.PTCHANNELTYPE.DIGITAL_CHANNEL);
            if (iChanTypeIdx >= 0)
            {
                int iFieldIdx = GetDataDef().FindField(iChanTypeIdx, Name);
                if (iFieldIdx >= 0)
                {
                    MaxLength = GetDataDef().GetFieldLength(iChanTypeIdx, iFieldIdx);
                }
            }

            if (Value.Length > MaxLength)
            {
                return MaxLength;
            }

            return 0;
        }

        public string ValidateAlias(string Value)
        {
            // The comma check comes first, so an alias that is both too long and has a comma
            // reports only the comma.
            if (Value.Contains(","))
            {
                return Resources.ERR_ALIAS_HAS_COMMA;
            }
            int MaxLength = ValidateFieldLength(DBFile.ALIAS, Value);
            if (MaxLength > 0)
            {
                return string.Format(Resources.ERR_ALIAS_TOO_LONG, MaxLength);
            }

            // An empty string means the alias is valid.
            return "";
        }

        public string ValidateDescription(string Value)
        {
            int MaxLength = ValidateFieldLength(DBFile.DESCRIPTION, Value);
            if (MaxLength > 0)
            {
                return string.Format(Resources.ERR_DESCRIPTION_TOO_LONG, MaxLength);
            }

            return "";
        }

        /// <summary>
        /// Whether this file's channels are preloaded into the RDB; this flag combines with
        /// DefaultDatabaseFile to form Active.
        /// </summary>
        public bool IsDBPreload
        {
            get
            {
                return _IsDBPreload;
            }
            // UpdateChannelsInRDB compares its argument with Active, which still reflects the old
            // flag at this point; assigning _IsDBPreload first would make it see no change. With
            // no handle the RDB is left alone and only the flag changes.
            set
            {
                if(_Handle != IntPtr.Zero){ 
                    UpdateChannelsInRDB(value || DefaultDatabaseFile); 
                }
                _IsDBPreload = value;
            }
        }

        /// <summary>
        /// A file takes part in the RDB when it is preloaded or is the default database file.
        /// </summary>
        public bool Active
        {
            get
            {
                return IsDBPreload || DefaultDatabaseFile;
            }
        }

        /// <summary>
        /// Changing this property alone does not update the RDB; only the IsDBPreload setter calls
        /// UpdateChannelsInRDB.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool DefaultDatabaseFile
        {
            get;
            set;
        }

        //this function must only call in a PT Thread
        public ChannelInfo GetChannelInfo(int ChanType)
        {
            // Layouts are cached per channel type for the lifetime of this object.
            ChannelInfo CInfo = null;

            if (!_ChannelInfo.TryGetValue(ChanType, out CInfo))
            {
                // Relies on _DataDef having been created by GetDataDef.
                int iRecord = _DataDef.GetChanTypeIndex(ChanType);
                int iNumFields = _DataDef.GetNumFields(iRecord);
                int iDBField = 0;
                int iField;
                StringBuilder sbName = new StringBuilder(1024);

                // sbName is reused: it first holds the record name for ChannelInfo, then each
                // field name in turn.
                _DataDef.GetRecordName(iRecord, sbName);

                CInfo = new ChannelInfo(ChanType, sbName.ToString());

                for (iField = 0; iField < iNumFields; iField++)
                {
                    // Run-time fields get no database column, so iDBField counts only the other
                    // fields. Example: data definition fields 0, 1 and 3 kept, with field 2
                    // run-time, give DataBaseField 0, 1, 2 and DataDefField 0, 1, 3.
                    if (!_DataDef.IsRunTimeField(iRecord, iField))
                    {
                        _DataDef.GetFieldName(iRecord, iField, sbName);

                        ColumnInfo CInfo2 = new ColumnInfo();

                        CInfo2.FieldName = sbName.ToString();
                        CInfo2.DataBaseField = iDBField;
                        CInfo2.DataDefField = iField;

                        CInfo.Add(CInfo2);

                        ++iDBField;
                    }
                }

                _ChannelInfo.Add(ChanType, CInfo);
            }
            return CInfo;
        }

        //this function must only call in a PT Thread
        public int GetRowChanType(
            int Row,
            StringBuilder sb
            )
        {
            // Stays -1 for a row out of range or a failed read. If column 2 is read but is not an
            // integer, int.TryParse sets 0 instead.
            int myChanType = -1;
            if (Row >= 0 && Row < GetNumChannels() &&
                    GetChannelValue(Row, 2, sb))
            {
                int.TryParse(sb.ToString(), out myChanType);
            }
            return myChanType;
        }

        //this function must only call in a PT Thread. db is required to call from db.GetChannelValue
        public void GetChannelValues(
            int Row,
            ChannelValues values,
            StringBuilder sb,
            HashSet<string> Fields = null
            )
        {
            // Fills values with each stored field of the row's type, or only with those named in
            // Fields; SetField trims them. sb is scratch and ends with the last field read.
            int ChanType = GetRowChanType(Row, sb);

            ChannelInfo CInfo = GetChannelInfo(ChanType);

            foreach (ColumnInfo CI in CInfo)
            {
                if (null == Fields || Fields.Contains(CI.FieldName))
                {
                    GetChannelValue(Row, CI.DataBaseField, sb);
                    values.SetField(CI.FieldName, sb.ToString());
                }
            }
        }

        /// <summary>
        /// Creates the limit group which the current channel belongs to, 
        /// or removes the channel from the limit group
        /// </summary>
        /// <param name="Add">true = add, false = remove</param>
        /// <param name="Undo">List of undo records to adding them to</param>
        public void UpdateLimitGroups(
            bool Add, 
            List<Console.Shared.IUndoItem> Undo
            )
        {
            // Get a list of channel names with active limits
            List<string> ActiveLimitNames = new List<string>();

            // Filled only when adding; removal needs the names alone.
            List<ChannelValues> ActiveLimitValues = new List<ChannelValues>();

            StringBuilder sb = new StringBuilder(4096);

            // Rows are skipped when their type has no Limits Active field, or when their flag
            // compares equal to 0; empty text counts as 0.
            for (int i = 0, l = GetNumChannels(); i < l; i++)
            {
                int ChanType = GetRowChanType(i, sb);

                ChannelInfo CInfo = GetChannelInfo(ChanType);

                if (null == CInfo)
                    continue;

                if (!CInfo.HasLimits)
                    continue;

                GetChannelValue(i, CInfo.LimitsActiveField, sb);

                if (AreFieldsEqual(DBFile.LIMITS_ACTIVE, "0", sb.ToString()))
                {
                    continue;
                }

                GetChannelName(i, sb);

                string ChannelName = sb.ToString();

                ActiveLimitNames.Add(ChannelName);

                if (Add)
                {
                    ChannelValues ChannelValues = new ChannelValues();

                    ChannelValues.SetField(DBFile.CHANNEL_NAME, ChannelName);

                    // Channel Name is set first, then only the LimitsFields of the row are copied
                    // in.
                    GetChannelValues(i, ChannelValues, sb, LimitsFields);

                    ActiveLimitValues.Add(ChannelValues);
                }
            }

            if (Add)
            {
                // All channels with active limits go to Solution.Limits in one call, and their
                // undo records are added to Undo.
                Solution.Limits.UpdateChannel(
                        ActiveLimitNames,
                        ActiveLimitValues, 
                        Undo,
                        true
                        );
            }
            else
            {
                Solution.Limits.RemoveChannel(
                        ActiveLimitNames, 
                        Undo,
                        true
                        );
            }
        }

        /// <summary>
        /// Opens the file without using the API or reading it into memory.
        /// It just looks for a channel name at the start of line
        /// </summary>
        private bool FileHasChannel(string FilePath, string ChannelName)
        {
            // The trailing tab forces a whole-name match. Searching for "T1" matches a line
            // starting "t1" plus a tab, but not "T10" plus a tab.
            string FindChannelName = ChannelName.Trim() + "\t";

            bool bFoundChannel = false;
            using (StreamReader sr = new StreamReader(FilePath, Encoding.Default))
            {
                // Reads line by line and stops at the first match, so the file is read only up to
                // that channel.
                while (!sr.EndOfStream)
                {
                    // start of channel name
                    if (sr.ReadLine().StartsWith(FindChannelName,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        bFoundChannel = true;
                        break;
                    }
                }
            }
            return bFoundChannel;
        }

        /// <summary>
        /// Call if the global setting changes for whether this file's channels should be in the history file
        /// </summary>
        /// <param name="bActive">true if the settings  implies that we've gone from false to true.</param>
        public void UpdateChannelsInRDB(
            bool bActive
            )
        {
            // Nothing to do if the active state does not change
            if (bActive == Active)
            {
                return;
            }

            StringBuilder SB = new StringBuilder(128);

            // Loop through each channel in the open file
            for (int iCurRow = 0; iCurRow < GetNumChannels(); iCurRow++)
            {
                // Each row is read back from the open handle, so the file must be loaded for any
                // channel to be processed.
                GetChannelName(iCurRow, SB);
                string ChannelName = SB.ToString();

                // GetRowChanType leaves the type text in SB, which is parsed again here; a type
                // that is not numeric becomes 0.
                GetRowChanType(iCurRow, SB);
                int ChanType = 0;
                int.TryParse(SB.ToString(), out ChanType);

                if (bActive)
                {
                    // Retrieve all of the potential RDB field values from the current channel
                    string Limits_Act = "";
                    string Stat_Act = "";
                    string DQ_Act = "";
                    string ScanRate = "";
                    string HWConfig = "";
                    string DataSource = "";

                    ChannelInfo CInfo = GetChannelInfo(ChanType);

                    if (null != CInfo)
                    {
                        // -1 means the channel type has no such field. The value then stays empty,
                        // and AddChannelToRDB skips it.
                        if (-1 != CInfo.LimitsActiveField)
                        {
                            GetChannelValue(iCurRow, CInfo.LimitsActiveField, SB);
                            Limits_Act = SB.ToString();
                        }

                        if (-1 != CInfo.StatisticActiveField)
                        {
                            GetChannelValue(iCurRow, CInfo.StatisticActiveField, SB);
                            Stat_Act = SB.ToString();
                        }

                        if (-1 != CInfo.DataQualityActiveField)
                        {
                            GetChannelValue(iCurRow, CInfo.DataQualityActiveField, SB);
                            DQ_Act = SB.ToString();
                        }

                        if (-1 != CInfo.ScanRateField)
                        {
                            GetChannelValue(iCurRow, CInfo.ScanRateField, SB);
                            ScanRate = SB.ToString();
                        }

                        if (-1 != CInfo.HardwareConfigField)
                        {
                            GetChannelValue(iCurRow, CInfo.HardwareConfigField, SB);
                            HWConfig = SB.ToString();
                        }

                        if (-1 != CInfo.DataSourceField)
                        {
                            GetChannelValue(iCurRow, CInfo.DataSourceField, SB);
                            DataSource = SB.ToString();
                        }
                    }

                    // Add the channel and channel properties to RDB
                    AddChannelToRDB(ChannelName, ChanType, Limits_Act, Stat_Act, DQ_Act, ScanRate, HWConfig, DataSource);
                }
                else
                {
                    // Remove all the references in RDB to this channel
                    Console.Shared.RDB.RDBRemoveChannel(ChannelName);

                    // Decrement the channel's type count
                    Console.Shared.RDB.RDBUpdateChannelTypeCount(ChanType, -1);
                }
            }
            //clear the cache of channel names after adding/removing channels from the RDB
            Console.Shared.RDB.ClearChannelNamesCache();
            // The names cache is cleared and this refresh runs once, after the whole loop, not for
            // each channel.
            DBFile.RefreshIntelliSenseChannelList();
        }

        /// <summary>
        /// Call when a channel has been added to the DBFile
        /// </summary>
        /// <param name="newValues">The values of the new channel</param>
        public void UpdateAddedChannelInRDB(
            ChannelValues newValues,
            string strNewName = ""
            )
        {
            // An inactive file keeps its channels out of the RDB, so nothing is added.
            if (!Active)
            {
                return;
            }

            // Get the name, type, and active state of the new channel
            string ChanName = strNewName;
            string ChanType = "";
            string Limits_Act = "";
            string Stat_Act = "";
            string DQ_Act = "";
            string ScanRate = "";
            string HWConfig = "";
            string DataSource = "";

            // When strNewName is given it overrides the stored name; UndoAddChan passes each
            // copy's generated name this way.
            if (ChanName == "")
                newValues.TryGetValue(DBFile.CHANNEL_NAME, out ChanName);

            newValues.TryGetValue(DBFile.CHANNEL_TYPE, out ChanType);
            // Channel Type must be present and numeric, because int.Parse throws otherwise. Other
            // missing fields come back null and are skipped by AddChannelToRDB.
            int iChanType = int.Parse(ChanType);

            newValues.TryGetValue(DBFile.LIMITS_ACTIVE, out Limits_Act);
            newValues.TryGetValue(DBFile.STATISTICS_AVAILABLE, out Stat_Act);
            newValues.TryGetValue(DBFile.DATA_QUALITY_ACTIVE, out DQ_Act);
            newValues.TryGetValue(DBFile.SCAN_RATE, out ScanRate);
            newValues.TryGetValue(DBFile.HARDWARE_CONFIGURATION, out HWConfig);
            newValues.TryGetValue(DBFile.DATA_SOURCE, out DataSource);

            // Add the channel and channel properties to RDB
            AddChannelToRDB(ChanName, iChanType, Limits_Act, Stat_Act, DQ_Act, ScanRate, HWConfig, DataSource);
        }

        /// <summary>
        /// Call when a channel has been deleted from DBFile
        /// </summary>
        /// <param name="chanValues">The values of the channel</param>
        public void UpdateDeletedChannelInRDB(
            ChannelValues chanValues,
            string strNewName = ""
            )
        {
            // An inactive file has no channels in the RDB, so there is nothing to remove.
            if (!Active)
            {
                return;
            }

            // Get the name and type of the channel
            string ChanName = strNewName;
            string ChanType = "";
            if (ChanName == "")
                chanValues.TryGetValue(DBFile.CHANNEL_NAME, out ChanName);

            chanValues.TryGetValue(DBFile.CHANNEL_TYPE, out ChanType);
            // As when adding, Channel Type must be present and numeric for int.Parse.
            int iChanType = int.Parse(ChanType);

            // Remove all the references to the channel
            Console.Shared.RDB.RDBRemoveChannel(ChanName);

            // Decrement the channel's type count
            Console.Shared.RDB.RDBUpdateChannelTypeCount(iChanType, -1);

            //clear the cache of channel names after adding/removing channels from the RDB
            Console.Shared.RDB.ClearChannelNamesCache();
        }

        /// <summary>
        /// Adds a channel to the RDB tables
        /// </summary>
        /// <param name="ChanName">Name of the channel to be added</param>
        /// <param name="iChanType">The type of the channel</param>
        /// <param name="LimitsActive">If limits are active or not</param>
        /// <param name="StatActive">If statistics are active or not</param>
        /// <param name="DQActive">If data quality is active or not</param>
        private void AddChannelToRDB(string ChanName, int iChanType, string LimitsActive, string StatActive, string DQActive, string ScanRate, string HWConfig, string DataSource)
        {
            // The RDB adds channels by type name, so the numeric type is first resolved through
            // the data definition.
            string ChanType = GetChannelTypeName(iChanType.ToString());

            // Add the channel to RDB
            int ret = Console.Shared.RDB.RDBAddChannelByType(ChanName, ChanType);
            //ret == 0 for sucessful
            if (ret != 0)
            {
                // On failure no field is written and the per-type count is not incremented.
                return;
            }
            // check here if its one of the database fields in the DAT_DB that is also an RDB field
            if (LimitsActive != null && LimitsActive.Length > 0)
            {
                // set the new value in the rdb
                Console.Shared.RDB.RDBGetHandleWrite(ChanName, DBFile.LIMITS_ACTIVE, float.Parse(LimitsActive));
            }

            // Each flag's text must parse as a float, because float.Parse throws otherwise;
            // ModifyChan, in contrast, skips flag text that is not numeric.
            if (StatActive != null && StatActive.Length > 0)
            {
                // set the new value in the rdb
                Console.Shared.RDB.RDBGetHandleWrite(ChanName, DBFile.STATISTICS_AVAILABLE, float.Parse(StatActive));
            }

            if (DQActive != null && DQActive.Length > 0)
            {
                // set the new value in the rdb
                Console.Shared.RDB.RDBGetHandleWrite(ChanName, DBFile.DATA_QUALITY_ACTIVE, float.Parse(DQActive));
            }

            if (ScanRate != null && ScanRate.Length > 0)
            {
                // set the new value in the rdb
                Console.Shared.RDB.RDBGetHandleWrite(ChanName, DBFile.SCAN_RATE, float.Parse(ScanRate));
            }

            if (HWConfig != null && HWConfig.Length > 0)
            {
                // set the new value in the rdb
                Console.Shared.RDB.RDBGetHandleWrite(ChanName, DBFile.HARDWARE_CONFIGURATION, float.Parse(HWConfig));
            }

            if (DataSource != null && DataSource.Length > 0)
            {
                // set the new value in the rdb
                Console.Shared.RDB.RDBGetHandleWrite(ChanName, DBFile.DATA_SOURCE, DataSource);
            }

            // Update the channel type count
            Console.Shared.RDB.RDBUpdateChannelTypeCount(iChanType, 1);
        }

        /// <summary>
        /// Runs the field specific validator, if there is one, for a field of a channel
        /// </summary>
        /// <param name="iRow">Row of the channel being checked. </param>
        /// <param name="strFieldName">Name of the field being checked. </param>
        /// <param name="strFieldValue">New contents of the channel's field being checked. </param>
        /// <returns>Descriptive error of why the value is invalid. Null or empty if valid.</returns>
        public string IsFieldValueValid(int iRow, string strFieldName, string strFieldValue)
        {
            // Built once and shared by all instances. Each validator receives the file, the row,
            // the field name and the candidate value.
            if (_FieldValidators == null)
            {
                // Initialize the map the first time
                _FieldValidators = new Dictionary<string, Func<DBFile, int, string, string, string>>();

                _FieldValidators.Add(DBFile.LOW_LIMIT, ValidateLimitField);
                _FieldValidators.Add(DBFile.LOW_WARNING, ValidateLimitField);
                _FieldValidators.Add(DBFile.HIGH_WARNING, ValidateLimitField);
                _FieldValidators.Add(DBFile.HIGH_LIMIT, ValidateLimitField);
                _FieldValidators.Add(DBFile.LOW_EU, ValidateLowHighEUField);
                _FieldValidators.Add(DBFile.HIGH_EU, ValidateLowHighEUField);
                _FieldValidators.Add(DBFile.CHANNEL_NAME, ValidateChannelName);
                _FieldValidators.Add(DBFile.LOW_LIMIT_ACTION, ValidateLimitAction);
                _FieldValidators.Add(DBFile.LOW_WARNING_ACTION, ValidateLimitAction);
                _FieldValidators.Add(DBFile.HIGH_WARNING_ACTION, ValidateLimitAction);
                _FieldValidators.Add(DBFile.HIGH_LIMIT_ACTION, ValidateLimitAction);
                _FieldValidators.Add(DBFile.PHYSICAL_CHANNEL, ValidatePhysChannelHWConfig);
                _FieldValidators.Add(DBFile.HARDWARE_CONFIGURATION, ValidatePhysChannelHWConfig);
                _FieldValidators.Add(DBFile.DATA_QUALITY_HANDLER, ValidateDataQualityHandler);
            }

            // Execute a field specific validator
            Func<DBFile, int, string, string, string> validator = null;

            // The lookup is case-sensitive, so field names must match the constants exactly.
            if (_FieldValidators.TryGetValue(strFieldName, out validator))
            {
                return validator(this, iRow, strFieldName, strFieldValue);
            }

            // A field without a validator is accepted. Null means valid here, and so does the
            // empty string that some validators return.
            return null;
        }

        /// <summary>
        /// Checks for valid channel name.
        /// </summary>
        /// <param name="strFieldValue">Name of channel that needs to be checked. </param>
        /// <returns>Descriptive error of why the channel name is invalid. Empty string if valid.</returns>
        static public string ValidateChannelName(
            DBFile db,
            int iRow, 
            string strFieldName, 
            string strFieldValue
            )
        {
            // If the name is already in this file it must belong to the channel being edited
            bool bCheckForCollision = true;
            // HasChannel is case-insensitive and, for a file that is not loaded, scans the file on
            // disk.
            if (db.HasChannel(strFieldValue))
            {
                StringBuilder sb = new StringBuilder(256);
                db.GetChannelValue(iRow, 0, sb);

                // The row's own name is compared case-sensitively, so the value counts as this
                // row's name only when it matches exactly; otherwise it is reported as in use.
                if (string.Compare(sb.ToString(), strFieldValue) != 0)
                {
                    return string.Format(Resources.ERR_CHANNEL_NAME_IN_USE, strFieldValue);
                }
                // The name already belongs to this row, so the RDB is not asked to treat it as a
                // collision.
                bCheckForCollision = false;
            }

            // The RDB applies the duplicate, first-character, character-set and length rules. Each
            // known result maps to its own message; any other result that is not OK maps to a
            // generic one.
            Console.Shared.RDB.ValidChanNameResult nRet = Console.Shared.RDB.IsValidChanName(
                strFieldValue,
                bCheckForCollision,
                null    // Ignore collision with this channel
                );
            if (Console.Shared.RDB.ValidChanNameResult.RDB_ERR_DUPLICATE_CHAN == nRet)
            {
                return string.Format(Resources.ERR_CHANNEL_NAME_IN_USE, strFieldValue);
            }
            else if (Console.Shared.RDB.ValidChanNameResult.RDB_ERR_NOT_ALPHABET == nRet)
            {
                return string.Format(Resources.ERR_CHANNEL_NAME_INVALID_FIRST_CHAR, strFieldValue);
            }
            else if (Console.Shared.RDB.ValidChanNameResult.RDB_ERR_ILLEGAL_CHAR == nRet)
            {
                return string.Format(Resources.ERR_CHANNEL_NAME_ILLEGAL_CHAR, strFieldValue);
            }
            else if (Console.Shared.RDB.ValidChanNameResult.RDB_ERR_MAX_LENGTH == nRet)
            {
                return string.Format(Resources.ERR_CHANNEL_NAME_TOO_LONG, strFieldValue);
            }
            else if (nRet != Console.Shared.RDB.ValidChanNameResult.RDB_OK)
            {
                return string.Format(Resources.ERR_CHANNEL_NAME_INVALID, strFieldValue);
            }
            else
                return "";
        }

        /// <summary>
        /// Returns the stored text of the row's four limit fields. Column indices come from the row
        /// type's ChannelInfo, which holds -1 for fields the type lacks.
        /// </summary>
        public void GetChannelLimitValues(
            int iRow,
            out string strLL,
            out string strLW,
            out string strHW,
            out string strHL
            )
        {
            StringBuilder sb = new StringBuilder(128);

            int ChanType = GetRowChanType(iRow, sb);

            ChannelInfo CInfo = GetChannelInfo(ChanType);

            GetChannelValue(iRow, CInfo.LowLimitField, sb);
            strLL = sb.ToString();

            GetChannelValue(iRow, CInfo.LowWarningField, sb);
            strLW = sb.ToString();

            GetChannelValue(iRow, CInfo.HighWarningField, sb);
            strHW = sb.ToString();

            GetChannelValue(iRow, CInfo.HighLimitField, sb);
            strHL = sb.ToString();
        }

        /// <summary>
        /// Limit actions must be limited to MAX_PROCEDURE_NAME_CHARS characters.
        /// </summary>
        /// <param name="strFieldValue">The current procedure name</param>
        /// <returns>Null if valid, else the error.</returns>
        static public string ValidateLimitAction(
            DBFile db,
            int iRow,
            string strFieldName,
            string strFieldValue)
        {
            // Example: if the maximum were 32, a 33-character procedure name would be rejected,
            // and the message would give the field, 33 and 32.
            int MaxLength = Console.Shared.calneNixLimits.MAX_PROCEDURE_NAME_CHARS;
            if (strFieldValue.Length > MaxLength)
            {
                return string.Format(Resources.ERR_LIMIT_ACTION_TOO_LONG,
                        strFieldName,
                        strFieldValue.Length,
                        MaxLength
                        );
            }
            return null;
        }

        /// <summary>
        /// Checks for valid limit field.
        /// </summary>
        /// <param name="strFieldName">The limit we wish to change. One of LL, LW, HW, HL</param>
        /// <param name="strFieldValue">The new value of the limit</param>
        /// <returns>Null if valid. The error to display otherwise.</returns>
        static public string ValidateLimitField(
            DBFile db,
            int iRow,
            string strFieldName,
            string strFieldValue
            )
        {
            string strLL = "", strLW = "", strHW = "", strHL = "";

            //Lookup the previous values so that we can check if the new value is valid when combined
            db.GetChannelLimitValues(iRow, out strLL, out strLW, out strHW, out strHL);

            // Verify that new limit is a number
            double dVal = 0;
            // An empty value is rejected here, although AreFourLimitValuesValid accepts all four
            // limits being empty.
            if (strFieldValue.Length == 0)
            {
                return string.Format(Resources.ERR_LIMIT_FIELD_EMPTY, strFieldName);
            }
            if (!double.TryParse(strFieldValue, out dVal))
            {
                return string.Format(Resources.ERR_LIMIT_NOT_NUMERIC_CHAN, strFieldName);
            }

            // Modify the corresponding limit
            if (strFieldName == DBFile.LOW_LIMIT)
            {
                strLL = strFieldValue;
            }
            else if (strFieldName == DBFile.LOW_WARNING)
            {
                strLW = strFieldValue;
            }
            else if (strFieldName == DBFile.HIGH_WARNING)
            {
                strHW = strFieldValue;
            }
            else if (strFieldName == DBFile.HIGH_LIMIT)
            {
                strHL = strFieldValue;
            }

            string strErr = null;

            // Example: stored LL=0, LW=10, HW=90, HL=100 with a new HW of 5 gives LW >= HW, so the
            // High Warning message is returned. The detailed strErr is not used; the message
            // depends only on which field was edited.
            if (!DBFile.AreFourLimitValuesValid(strLL, strLW, strHW, strHL,
                    out strErr))
            {
                if (strFieldName == DBFile.LOW_LIMIT)
                {
                    return Resources.ERR_LIMIT_LOW_LIMIT;
                }
                else if (strFieldName == DBFile.LOW_WARNING)
                {
                    return Resources.ERR_LIMIT_LOW_WARNING;
                }
                else if (strFieldName == DBFile.HIGH_WARNING)
                {
                    return Resources.ERR_LIMIT_HIGH_WARNING;
                }
                else if (strFieldName == DBFile.HIGH_LIMIT)
                {
                    return Resources.ERR_LIMIT_HIGH_LIMIT;
                }
            }

            return null;
        }

        //this function must only call in a PT Thread
        static public string ValidateDataQualityHandler(
            DBFile db,
            int iRow,
            string strFieldName,
            string strFieldValue
            )
        {
            //handles DQHandlerDefault without error messages
            if(strFieldValue == DQ_HANDLER_DEFAULT)
            {
                // An empty string means valid, as for the other validators.
                return "";
            }
            // get the support directory
            string strSupportDir = Console.Shared.INI.Read("", "$SUPPORTDIR", "");
            StringBuilder sbErrorMessage = new StringBuilder(128);
            StringBuilder sb = new StringBuilder(128);

            // The row type's layout locates the three data quality fields. A type lacking any of
            // them gives a null ColumnInfo, so this validator applies only to types that have data
            // quality fields.
            int ChanType = db.GetRowChanType(iRow, sb);
            ChannelInfo CInfo = db.GetChannelInfo(ChanType);

            ColumnInfo DQType = CInfo.GetColumnInfo(DATA_QUALITY_TYPE);
            ColumnInfo Data1 = CInfo.GetColumnInfo(DATA_QUALITY_DATA1);
            ColumnInfo Data2 = CInfo.GetColumnInfo(DATA_QUALITY_DATA2);

            db.GetChannelValue(iRow, DQType.DataBaseField, sb);

            double dDataQualityType = -1.0;
            // A type that does not parse is rejected before the handler is parsed. A fractional
            // type is truncated to an int.
            if (!double.TryParse(sb.ToString(), out dDataQualityType))
            {
                return "Invalid Data Quality Type";
            }

            int iDataQualityType = (int)dDataQualityType;

            db.GetChannelValue(iRow, Data1.DataBaseField, sb);

            string strData1 = sb.ToString();

            db.GetChannelValue(iRow, Data2.DataBaseField, sb);

            string strData2 = sb.ToString();

            // The native parser checks the handler against the type and both data fields, using
            // the two field names in its messages, and writes up to 128 characters of error text.
            if (!Console.Shared.DataQuality.ParseHandler(
                    strSupportDir,
                    iDataQualityType,
                    strFieldValue,
                    strData1,
                    strData2,
                    DBFile.DATA_QUALITY_DATA1,
                    DBFile.DATA_QUALITY_DATA2,
                    sbErrorMessage,
                    128))
            {
                string strErr = sbErrorMessage.ToString();

                return strErr;
            }
            return "";
        }
        /// <summary>
        /// Packs the physical channel into the upper 32 bits and the slot into the lower 32.
        /// Example: channel 3, slot 2 gives 3 * 2^32 + 2 = 12884901890. The slot is widened with
        /// sign extension, so a negative slot sets every upper bit.
        /// </summary>
        private static long GetPhysicalChannelValidationKey(int phsyicalChannel, int slot)
        {
            Int64 pc = (Int64)phsyicalChannel;
            Int64 sl = (Int64)slot;

            return pc << 32 | sl;
        }

        /// <summary>
        /// Adapter for the validator table. It routes the candidate value to the physical channel,
        /// the channel type or, for any other field name, the slot, and leaves the other two null
        /// so that the stored row values are used for them.
        /// </summary>
        public static string ValidatePhysChannelHWConfig(DBFile db, int row, string strFieldName, string strFieldValue)
        {
            String strPhysChanOverride = null;
            String strChanTypeOverride = null;
            String strHardConfigOverride = null;

            if (strFieldName == PHYSICAL_CHANNEL)
            {
                strPhysChanOverride = strFieldValue;
            }
            else if (strFieldName == CHANNEL_TYPE)
            {
                strChanTypeOverride = strFieldValue;
            }
            else
            {
                strHardConfigOverride = strFieldValue;
            }

            return ValidatePhysChannelHWConfig(db, row, strPhysChanOverride, strChanTypeOverride, strHardConfigOverride);
        }

        // if the physical channel and hardware configuration got change. validation process must occur to avoid wrong mapping of CHAN_0:CHAN_1.

        //this function must only call in a PT Thread
        public static string ValidatePhysChannelHWConfig(DBFile db
            , int row
            , String strPhysChan = null
            , String strChanType = null
            , String strSlot = null )
        {
            // Rows that do not exist, such as -1 from a failed name lookup, are not validated.
            if(row < 0)
            {
                return null;
            }   
            // Returns null when the pair is acceptable or needs no mapping, otherwise error text.
            // On success the row's pair is recorded, so another row that later claims the same
            // pair is reported.
            if(db._mapDeviceChan == null)
            {
                db._mapDeviceChan = new Dictionary<Int64, string>();
            }
            StringBuilder sb = new StringBuilder();
            
            if(db._mapDeviceID == null)
            {
                db._mapDeviceID = new Dictionary<int, string>();
                // Reads device lines into a 1024-character buffer. A positive result is taken as
                // the needed length, and the read is repeated with the buffer resized to it.
                sb = new StringBuilder(1024);
                int iLength = ConsoleNativeUtil.DriverDB_ReadDeviceLines(sb, sb.Capacity);
                if(iLength > 0)
                {
                    sb.Capacity = iLength + 1;
                    iLength = ConsoleNativeUtil.DriverDB_ReadDeviceLines(sb, sb.Capacity);
                }

                // The native lines are split on newlines and then merged with the DriverDB device
                // IDs.
                string[] strDrvDBdeviceKeys = sb.ToString().Split('\n');

                List<string> strDBdeviceKeys = new List<string>(strDrvDBdeviceKeys);
                
                DriverDB DB = new DriverDB();
                DB.Load();
                strDBdeviceKeys.AddRange(DB.GetDriverDeviceIDs());
                // The DriverDB instance is needed only to list device IDs and is deleted at once.
                DB.Delete();
                                                
                //driverDB.ini and driver.ini files both have "Associated DB Driver Name List" which list all the predefine devices in dat file.
                foreach (string deviceID in strDBdeviceKeys)
                {
                    // Entries with no ':' after at least one character are skipped; the number
                    // before ':' is the key.
                    Int32 pos = deviceID.IndexOf(':');
                    if (pos > 0)
                    {
                        //Remove the type after the Associated DB Driver Name
                        Int32 nType = 0;
                        Int32 pos2 = deviceID.LastIndexOf('\t');
                        if(pos2 >= 0)
                        {
                            Int32.TryParse(deviceID.Substring(pos2 + 1), out nType);
                        }

                        Int32 key = -1;
                        if (Int32.TryParse(deviceID.Substring(0, pos), out key))
                        {
                            if (!db._mapDeviceID.ContainsKey(key))
                            {
                                // The stored value drops everything from the last tab onward.
                                // Example: a line "7:ABC" plus a tab and "3" is stored under 7 as
                                // "7:ABC". For a repeated key, the first line wins.
                                db._mapDeviceID.Add(key, pos2 >= 0 ? deviceID.Substring(0, pos2) : deviceID);
                            }
                        }
                    }
                }
            }

            int ChanType = db.GetRowChanType(row, sb);

            ChannelInfo CInfo = db.GetChannelInfo(ChanType);

            // Get the values for the specified channel, determine if its eBloxx or not. if eBloxx get the number for the mapping map.
            ColumnInfo Name = CInfo.GetColumnInfo(CHANNEL_NAME);
            ColumnInfo PhysicalCh = CInfo.GetColumnInfo(PHYSICAL_CHANNEL);
            ColumnInfo ChannType = CInfo.GetColumnInfo(CHANNEL_TYPE);
            ColumnInfo HWConfig = CInfo.GetColumnInfo(HARDWARE_CONFIGURATION);

            // The row type must have all four of these fields, since GetColumnInfo returns null
            // for a missing one and the result is dereferenced here.
            db.GetChannelValue(row, Name.DataBaseField, sb);
            string strName = sb.ToString();

            db.GetChannelValue(row, PhysicalCh.DataBaseField, sb);
            string strPhysChanValue = sb.ToString();

            db.GetChannelValue(row, ChannType.DataBaseField, sb);
            string strChanTypeValue = sb.ToString();

            db.GetChannelValue(row, HWConfig.DataBaseField, sb);
            string strSlotValue = sb.ToString();

            // For validation of a new channel type, use the validation parameters
            if (string.IsNullOrEmpty(strPhysChan))
            {
                strPhysChan = strPhysChanValue;
            }

            if (string.IsNullOrEmpty(strChanType))
            {
                strChanType = strChanTypeValue;
            }
            if (string.IsNullOrEmpty(strSlot))
            {
                strSlot = strSlotValue;
            }

            double physical_chan = -1.0;
            // Only the physical channel must be numeric; a slot that does not parse is not an
            // error.
            if (!double.TryParse(strPhysChan, out physical_chan))
            {
                return string.Format(Resources.ERR_PHYSICAL_CHAN_NOT_NUMBER, strPhysChan);
            }

            double slot_num = -1.0;
            // double.TryParse sets slot_num to 0 on failure, so the -1 starting value does not
            // survive a slot that does not parse.
            double.TryParse(strSlot, out slot_num);

            string DbDriverName;
            // The slot number, truncated to int, selects the device; with no entry, DbDriverName
            // stays null.
            db._mapDeviceID.TryGetValue((int)slot_num, out DbDriverName);

            // No mapping is kept for a slot whose device is EBLOXX_NONE, for physical channel 0,
            // or for -1 when IgnoreNegativeOne is set. Any earlier pair of this row is dropped.
            if (Console.Shared.DataBase.GeteBloxxTypeFromDevice(DbDriverName) == (int)EBLOXX_TYPE.EBLOXX_NONE ||
                    physical_chan == 0 || (-1 == physical_chan && db.IgnoreNegativeOne)
                    )
            {
                // Remove the references to channel in the map
                db.RemoveChannelFromPhysChanMap(row);

                return null;
            }

            // Virtual types, found by a record name starting with "virtual", keep no physical
            // channel pair.
            if (db.GetChannelTypeName(strChanType).StartsWith("virtual", StringComparison.OrdinalIgnoreCase))
            {
                db.RemoveChannelFromPhysChanMap(row);
                return null;
            }

            // The remaining negative values are errors. With IgnoreNegativeOne the message uses
            // different wording and names the channel and the device.
            if (physical_chan < 0)
            {
                if(db.IgnoreNegativeOne)
                {
                    return string.Format(Resources.ERR_PHYSICAL_CHAN_INVALID_NUM_REMOVE_REFERENCE,
                        physical_chan,
                        strName,
                        DbDriverName);
                }
                else
                {
                    return string.Format(Resources.ERR_NEGATIVE_NUMBER, physical_chan);
                }
            }

            // Create key for the specified pair of physCh and hwConf
            Int64 lKey = DBFile.GetPhysicalChannelValidationKey((int)physical_chan, (int)slot_num);

            // Use HW configuration as the key since its the same as slot number.
            if (db._mapDeviceChan.ContainsKey(lKey))
            {
                // The same name, compared case-insensitively, means the row is validating its own
                // pair again. A different name means two channels would share one physical channel
                // on the same slot, and the map is left unchanged.
                string chanName;
                db._mapDeviceChan.TryGetValue(lKey, out chanName);

                if (strName.Equals(chanName, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                else
                {
                    if(db.IgnoreNegativeOne)
                    {
                        return string.Format(Resources.ERR_PHYSICAL_CHAN_REMOVE_REFERENCE,
                                            physical_chan,
                                            strName,
                                            DbDriverName);
                    }
                    else
                    {
                        return string.Format(Resources.ERR_PHYSICAL_CHAN_ASSIGNED,
                                                physical_chan,
                                                slot_num,
                                                chanName);
                    }
                }
            }
            else
            {
                // Remove last PhysicalCh and HardwareCfg
                db.RemoveChannelFromPhysChanMap(row);

                // Insert the new pair in the map
                db._mapDeviceChan.Add(lKey, strName);
            }

            return null;
        }

        //this function must only call in a PT Thread
        public bool RemoveChannelFromPhysChanMap(string channelName)
        {
            StringBuilder sb = new StringBuilder();

            // Returns -1 if not found. Goes through each row until strChannelName is found
            int row = GetChannelRow(channelName, sb);
            // A name not in the file gives row -1, and the int overload then returns false.
            return RemoveChannelFromPhysChanMap(row);
        }
        //this function must only call in a PT Thread
        public bool RemoveChannelFromPhysChanMap(int row)
        {
            if (row < 0)
            {
                return false;
            }
            StringBuilder sb = new StringBuilder();

            // The key is built from the values now stored in the row, not from pending edits. A
            // caller that validates before writing, such as UndoEditChan, therefore has the old
            // pair removed before the new one is added.
            int ChanType = GetRowChanType(row, sb);

            ChannelInfo CInfo = GetChannelInfo(ChanType);

            // Get the key for mapping of physical channel to hardware configuration using existing gChanType
            ColumnInfo PhysicalCh = CInfo.GetColumnInfo(PHYSICAL_CHANNEL);
            ColumnInfo HWConfig = CInfo.GetColumnInfo(HARDWARE_CONFIGURATION);

            GetChannelValue(row, PhysicalCh.DataBaseField, sb);
            string strPhysChan = sb.ToString();

            GetChannelValue(row, HWConfig.DataBaseField, sb);
            string strHardConfig = sb.ToString();

            double physical_chan;
            // Text that does not parse becomes 0, because TryParse sets its out value on failure.
            double.TryParse(strPhysChan, out physical_chan);

            double slot_num;
            double.TryParse(strHardConfig, out slot_num);

            long lKey = DBFile.GetPhysicalChannelValidationKey((int)physical_chan, (int)slot_num);

            // if the type of driver is not set yet, this scenario will occur.
            if (_mapDeviceChan == null)
            {
                return true;
            }
            // Now remove it from the map
            return _mapDeviceChan.Remove(lKey);
        }

        /// <summary>
        /// Takes 4 limit strings and validates that they are all valid with each other.
        /// </summary>
        /// <param name="strLL">Low Limit</param>
        /// <param name="strLW">Low Warning</param>
        /// <param name="strHW">High Warning</param>
        /// <param name="strHL">High Limit</param>
        /// <param name="strErr">Empty if valid. Reason it's not valid otherwise</param>
        /// <returns>True if valid. False otherwise</returns>
        static public bool AreFourLimitValuesValid(
            string strLL,
            string strLW,
            string strHW,
            string strHL,
            out string strErr
            )
        {
            double LL = 0.0;
            double LW = 0.0;
            double HW = 0.0;
            double HL = 0.0;

            strErr = "";

            // If limits were left blank, do not complain about invalid values
            if (strLL.Length == 0 && strLW.Length == 0 && strHW.Length == 0 && strHL.Length == 0)
            {
                return true;
            }

            // Verify that each limit is parseable as a number
            if (!(double.TryParse(strLL, out LL) && double.TryParse(strLW, out LW) &&
                    double.TryParse(strHW, out HW) && double.TryParse(strHL, out HL)))
            {
                // Partly blank limits fail here, because an empty string does not parse; strErr
                // stays empty in this case.
                return false;
            }

            // Verify that the Low Limit is less than or equal to the low warning
            if (LL > LW
            )
            {
                // LL equal to LW is allowed. Example: LL=5 and LW=3 fail, with the low limit
                // message followed by (LL=5, LW=3).
                strErr = Resources.ERR_LIMIT_LOW_LIMIT + "(LL=" + strLL + ", LW=" + strLW + ")";
                return false;
            }

            // Verify that the Low Warning is less than the High Warning
            // Histories will Crash if Low and High warnings are equal
            if (LW >= HW)
            {
                strErr = Resources.ERR_LIMIT_LOW_WARNING + "(LW=" + strLW + ", HW=" + strHW + ")";
                return false;
            }

            // Verify that the High Warning is less than or equal to the High Limit
            if (HW > HL)
            {
                // HW equal to HL is allowed, so the accepted order is LL <= LW < HW <= HL.
                // Example: 0, 10, 90, 100 passes.
                strErr = Resources.ERR_LIMIT_HIGH_WARNING + "(HW=" + strHW + ", HL=" + strHL + ")";
                return false;
            }
            // If all the above checks have passed, the valid is valid.
            return true;
        }

        /// <summary>
        /// Validates an edit to Low EU or High EU against the other of the pair stored in the row.
        /// </summary>
        static public string ValidateLowHighEUField(
            DBFile db,
            int iRow,
            string strFieldName,
            string strFieldValue
            )
        {
            StringBuilder sb = new StringBuilder(64);

            int ChanType = db.GetRowChanType(iRow, sb);

            DBFile.ChannelInfo CInfo = db.GetChannelInfo(ChanType);

            // get the values and make the new keypair that is being validated
            // apply this function to numerical cahannels only
            ChannelValues values = new ChannelValues();

            // Only the two EU fields are read; the field being edited is then overwritten with the
            // candidate value.
            db.GetChannelValues(iRow, values, sb, new HashSet<string> { DBFile.LOW_EU, DBFile.HIGH_EU });

            // add in the field and value that is being validated
            values.SetField(strFieldName, strFieldValue);

            // Fewer than two entries means neither the row type nor the edit supplies both values,
            // so nothing is compared.
            if (2 != values.Count)
            {
                return null;
            }

            // validate the keypair values
            return DBFile.AreLowHighEUValid(CInfo, values.GetField(DBFile.LOW_EU), values.GetField(DBFile.HIGH_EU));
        }

        /// <summary>
        /// Returns null when the range is valid or not checked, otherwise error text.
        /// </summary>
        static public string AreLowHighEUValid(
            ChannelInfo ci,
            string LowEU,
            string HighEU
            )
        {
            // Digital and string types, judged by their record name, have no EU range to check.
            if (ci.IsDigital || ci.IsString)
            {
                return null;
            }

            double dLowEU;
            if (!double.TryParse(LowEU.Trim(), out dLowEU))
            {
                return string.Format(Resources.ERR_FIELD_NOT_NUMBER, DBFile.LOW_EU);
            }

            double dHighEU;
            if (!double.TryParse(HighEU.Trim(), out dHighEU))
            {
                return string.Format(Resources.ERR_FIELD_NOT_NUMBER, DBFile.HIGH_EU);
            }
            // Low must be strictly below high. Example: Low 0 with High 100 passes; Low 100 with
            // High 100 fails.
            if (dLowEU >= dHighEU)
            {
                return Resources.ERR_LOW_HIGH_EU_INVALID;
            }
            return null;
        }

        /// <summary>
        /// Returns true if the preload state changes the limits or there is a pending limits undo record
        /// </summary>
        public bool HasLimitChanges()
        {
            // Active is IsDBPreload || DefaultDatabaseFile, so for the default file this test is
            // true exactly when IsDBPreload is false. Example: the default file, not preloaded,
            // gives true.
            if (DefaultDatabaseFile && IsDBPreload != Active)
            {
                return true;
            }

            // Otherwise the answer is whether the undo manager, if there is one, holds a record
            // for the default limits.
            Console.Shared.IUndoItem LimitsUndo = UndoManager?.GetUndoFor(Solution.Limits.Default, true);
            return LimitsUndo != null;
        }

        /// <summary>
        /// Read by ValidatePhysChannelHWConfig. When set, physical channel -1 clears the row's
        /// mapping instead of being an error, and the messages for negative values and conflicts
        /// use their reference-removal wording.
        /// </summary>
        public bool IgnoreNegativeOne
        {
            get;
            set;
        }

        /// <summary>
        /// Data quality types, numbered from 0 upward, each with a localized description from
        /// Resources.
        /// </summary>
        public enum DQType
        {
            [DescriptionLocalized(typeof(Resources), "DQ_BELOW")]
            Below = 0,
            [DescriptionLocalized(typeof(Resources), "DQ_ABOVE")]
            Above,
            [DescriptionLocalized(typeof(Resources), "DQ_HIGHLOW")]
            HighLow,
            [DescriptionLocalized(typeof(Resources), "DQ_TOLERANCEPERCENT")]
            TolerancePercent,
            [DescriptionLocalized(typeof(Resources), "DQ_TOLERANCE")]
            Tolerance,
            [DescriptionLocalized(typeof(Resources), "DQ_FORMULA")]
            Formula,
        };

        /// <summary>
        /// Device kinds as compared with the result of GeteBloxxTypeFromDevice;
        /// ValidatePhysChannelHWConfig compares only against EBLOXX_NONE.
        /// </summary>
        public enum EBLOXX_TYPE
        {
            EBLOXX_NONE = 0,
            EBLOXX_A1 = 1,
            EBLOXX_A2 = 2,
            EBLOXX_A3 = 3,
            EBLOXX_A4 = 4,
            EBLOXX_A4TC = 5,
            EBLOXX_A5 = 6,
            EBLOXX_A6 = 7,
            EBLOXX_A7 = 8,
            EBLOXX_A8 = 9,
            EBLOXX_A9 = 10,
            EBLOXX_D1 = 11,
            EBLOXX_D2 = 12,
            ICONNECT_TC = 13,
            ICONNECT_AI = 14,
            ICONNECT_RTD8_4WIRE = 15,
            ICONNECT_FI6 = 16,
            ICONNECT_DI8_DO8 = 17,
            ICONNECT_AO8_PWMO2 = 18,
            ICONNECT_AO8 = 19,
            ICONNECT_DO16 = 20,
            ICONNECT_RTD12_3WIRE = 21,
            ICONNECT_RTD9_3WIRE = 22,
            ICONNECT_AO16 = 23,
            QBLOXX_A101 = 24,
            QBLOXX_A103 = 25,
            QBLOXX_A104 = 26,
            QBLOXX_A107 = 27,
            QBLOXX_A108 = 28,
            QBLOXX_A109 = 29,
            QBLOXX_D101_8_8 = 30,
            QBLOXX_D101_4_8 = 31,
            QBLOXX_D101_8_4 = 32,
            QBLOXX_D101_4_4 = 33,
            QBLOXX_D101_CellMinder = 34,
            QBLOXX_D101_PWM = 35,
            QBLOXX_D101_Totalize = 36,
            QBLOXX_D102 = 37,
            QBLOXX_D104 = 38,
            QBLOXX_D105 = 39,
            QBLOXX_D107 = 40,
            QBLOXX_A123 = 41,
            QBLOXX_A124 = 42,
            QBLOXX_A128 = 43,
            FIELDIO_AI = 44,
            FIELDIO_TEMP = 45,
            FIELDIO_RTD = 46,
            FIELDIO_AO = 47,
            FIELDIO_CAO = 48,
            FIELDIO_DIO = 49,
            FIELDIO_DCDO = 50,
            FIELDIO_PWMIO = 51,
            FIELDIO_FREQ = 52,
            FIELDIO_QUAD = 53,
            FIELDIO_HPC = 54,
            FIELDIO_HPC_A = 55,
            ICONNECT_Q_TC16 = 56,
            ICONNECT_Q_TC32 = 57,
            ICONNECT_Q_AI16 = 58,
            ICONNECT_Q_AI32 = 59,
            ICONNECT_Q_AO16 = 60,
            ICONNECT_Q_DI4_DO4_F4 = 61,
            ICONNECT_Q_DI16_DO16 = 62,
            // names the channel editor uses for the module kinds it picks linearizations by
            A1 = EBLOXX_A1,
            /// <summary>
            /// These aliases share values with members above, so Enum.ToString on such a value may
            /// return either name.
            /// </summary>
            A2 = EBLOXX_A2,
            VTHERM = QBLOXX_A103,
            DCVoltInput = EBLOXX_A5,
            DCVoltRead = QBLOXX_A101,
            TcInput = QBLOXX_A104,
            DCVoltDigRead = QBLOXX_A108,
            DigSerialInput = QBLOXX_A107,
            Field1 = FIELDIO_TEMP,
            Field2 = FIELDIO_RTD,
        }

        /// <summary>
        /// Maps field names to text values, keyed case-insensitively. It is used for copy buffers,
        /// undo records and RDB updates.
        /// </summary>
        public class ChannelValues : Dictionary<string, string>
        {
            /// <summary>
            /// Default constructor
            /// </summary>
            public ChannelValues() : base(StringComparer.OrdinalIgnoreCase)
            {
            }

            /// <summary>
            /// A missing field reads as empty text, never null.
            /// </summary>
            public string GetField(string Name)
            {
                string Value = "";
                if (!GetField(Name, ref Value))
                {
                    Value = "";
                }
                return Value;
            }

            /// <summary>
            /// Leaves Value unchanged when the field is missing, so a caller can preset a default.
            /// </summary>
            public bool GetField(string Name, ref string Value)
            {
                string LValue = "";
                if (this.TryGetValue(Name, out LValue))
                {
                    Value = LValue;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Set a field in the collection
            /// </summary>
            /// <param name="Name">Name of the field</param>
            /// <param name="Value">Value of the field</param>
            public void SetField(string Name, string Value)
            {
                // Null becomes empty and the value is trimmed, so values stored here carry no
                // surrounding spaces. FromCopyData adds values directly and keeps their spaces.
                if (Value == null)
                {
                    Value = "";
                }
                Value = Value.Trim();
                if (this.ContainsKey(Name))
                {
                    this[Name] = Value;
                }
                else
                {
                    Add(Name, Value);
                }
            }

            /// <summary>
            /// A missing or zero flag means false. The F_INT comparison truncates, so "0.7" is also
            /// false while "1" is true.
            /// </summary>
            public bool LimitsActive
            {
                get
                {
                    string Active = "";
                    if (TryGetValue(DBFile.LIMITS_ACTIVE, out Active))
                    {
                        return !DBFile.AreFieldsEqual(DBFile.LIMITS_ACTIVE, "0", Active);
                    }
                    return false;
                }
            }

            /// <summary>
            /// Append field data to copy buffer
            /// </summary>
            /// <param name="sb">Buffer to append to</param>
            public void ToCopyData(StringBuilder sb)
            {
                // Writes name=value pairs joined by tabs and ending in a newline. Example: Channel
                // Name=T1, a tab, Channel Type=3, a newline. The order follows dictionary
                // enumeration.
                bool FirstField = true;
                foreach(KeyValuePair<string, string> Pair in this)
                {
                    if (!FirstField)
                    {
                        sb.Append("\t");
                    }
                    sb.Append(Pair.Key);
                    sb.Append("=");
                    sb.Append(Pair.Value);
                    FirstField = false;
                }
                sb.Append("\n");
            }

            /// <summary>
            /// Parse fields from copy buffer
            /// </summary>
            /// <param name="Text">buffer</param>
            /// <returns>true = at least a channel name and a channel type)</returns>
            public bool FromCopyData(string Text)
            {
                // parse the text in 3 steps: find a tab character, find an = character between
                // current position and the tab character, and store the name=value pair if name is not empty
                for (int i = 0; i < Text.Length; )
                {
                    // A segment runs up to the next tab or to the end of the text.
                    int NextField = Text.IndexOf('\t', i);
                    if (NextField < 0)
                    {
                        NextField = Text.Length;
                    }
                    // The first '=' after i must lie inside the segment, after at least one
                    // character; otherwise the segment is skipped. Later '=' signs stay in the
                    // value, so A=b=c gives A with value b=c.
                    int Equals = Text.IndexOf('=', i);
                    if (Equals > i && Equals < NextField && Equals - i > 0)
                    {
                        string sName = Text.Substring(i, Equals - i).Trim();
                        if (sName.Length > 0)
                        {
                            // Values are not trimmed, so a newline from ToCopyData stays on the
                            // last value.
                            string sValue = Text.Substring(Equals + 1, NextField - Equals - 1);
                            // A repeated name keeps its first value.
                            if (!this.ContainsKey(sName))
                            {
                                this.Add(sName, sValue);
                            }
                        }
                    }
                    i = NextField + 1;
                }
                // Success needs both the name and the type, the two fields that Add takes.
                return this.ContainsKey(DBFile.CHANNEL_NAME) && this.ContainsKey(DBFile.CHANNEL_TYPE);
            }
        }

        /// <summary>
        /// Describes one stored field of a channel type: its name, its index among the stored
        /// fields (DataBaseField) and its index in the data definition record (DataDefField).
        /// GetChannelInfo does not set Column.
        /// </summary>
        public class ColumnInfo    // Name, data base field and column as defined in this program
        {
            public string FieldName;

            public int DataBaseField;

            public int Column;

            public int DataDefField;
        }

        /// <summary>
        /// Ordered list of a channel type's stored columns, plus cached indices of well-known
        /// fields. A column's list position equals its DataBaseField.
        /// </summary>
        public class ChannelInfo : List<ColumnInfo>
        {
            string _Name;

            int _ChanType;

            /// <summary>
            /// The field indices below hold DataBaseField values, or -1 when the type lacks the
            /// field. CheckInfo fills them on first access.
            /// </summary>
            int _DecimalPointField = -1;

            int _LimitsActiveField = -1;

            int _LowLimitField = -1;

            int _LowWarningField = -1;

            int _HighWarningField = -1;

            int _HighLimitField = -1;

            int _ScanRateField = -1;

            int _HardwareConfigField = -1;

            int _DataSourceField = -1;

            bool _HasStatistics;

            int _StatisticActiveField = -1;

            bool _HasDataQuality;

            int _DataQualityActiveField = -1;

            bool _IsString;

            bool _IsArray;

            bool _IsDigital;

            bool _IsVirtual;

            bool _IsOutput;

            bool _Checked;

            Dictionary<string, ColumnInfo> _ColumnsByName = null;

            /// <summary>
            /// Type traits come from case-insensitive substrings of the record name; example: a
            /// record named "Digital Output" is both IsDigital and IsOutput. These traits do not
            /// need CheckInfo.
            /// </summary>
            public ChannelInfo(int ChanType, string Name)
            {
                _ChanType = ChanType;
                _Name = Name;
                _IsArray = _Name.IndexOf("Array",
                    StringComparison.OrdinalIgnoreCase) >= 0;
                _IsString = _Name.IndexOf(
                    "String",
                    StringComparison.OrdinalIgnoreCase) >= 0;
                _IsDigital = _Name.IndexOf(
                    "Digital",
                    StringComparison.OrdinalIgnoreCase) >= 0;
                _IsVirtual = _Name.IndexOf(
                    "Virtual",
                    StringComparison.OrdinalIgnoreCase) >= 0;
                _IsOutput = _Name.IndexOf(
                    "Output",
                    StringComparison.OrdinalIgnoreCase) >= 0;
            }

            public int ChanType
            {
                get
                {
                    return _ChanType;
                }
            }

            public string Name
            {
                get
                {
                    return _Name;
                }
            }

            public int DecimalPointField
            {
                get
                {
                    CheckInfo();
                    return _DecimalPointField;
                }
            }

            public int LimitsActiveField
            {
                get
                {
                    CheckInfo();
                    return _LimitsActiveField;
                }
            }

            public int LowLimitField
            {
                get
                {
                    CheckInfo();
                    return _LowLimitField;
                }
            }

            public int LowWarningField
            {
                get
                {
                    CheckInfo();
                    return _LowWarningField;
                }
            }

            public int HighWarningField
            {
                get
                {
                    CheckInfo();
                    return _HighWarningField;
                }
            }

            public int HighLimitField
            {
                get
                {
                    CheckInfo();
                    return _HighLimitField;
                }
            }

            public bool HasLimits
            {
                get
                {
                    CheckInfo();
                    return _LimitsActiveField >= 0;
                }
            }

            public bool HasStatistics
            {
                get
                {
                    CheckInfo();
                    return _HasStatistics;
                }
            }

            public int StatisticActiveField
            {
                get
                {
                    CheckInfo();
                    return _StatisticActiveField;
                }
            }

            public bool HasDataQuality
            {
                get
                {
                    CheckInfo();
                    return _HasDataQuality;
                }
            }

            public int DataQualityActiveField
            {
                get
                {
                    CheckInfo();
                    return _DataQualityActiveField;
                }
            }

            public int ScanRateField
            {
                get
                {
                    CheckInfo();
                    return _ScanRateField;
                }
            }

            public int HardwareConfigField
            {
                get
                {
                    CheckInfo();
                    return _HardwareConfigField;
                }
            }

            public int DataSourceField
            {
                get
                {
                    CheckInfo();
                    return _DataSourceField;
                }
            }

            public bool IsString
            {
                get
                {
                    return _IsString;
                }
            }

            public bool IsArray
            {
                get
                {
                    return _IsArray;
                }
            }

            public bool IsDigital
            {
                get
                {
                    return _IsDigital;
                }
            }

            public bool IsVirtual
            {
                get
                {
                    return _IsVirtual;
                }
            }

            public bool IsOutput
            {
                get
                {
                    return _IsOutput;
                }
            }

            /// <summary>
            /// Scans once and then sets _Checked, so columns added after the first indexed property
            /// read are not seen. A repeated field name keeps its last index.
            /// </summary>
            void CheckInfo()
            {
                if (_Checked)
                {
                    return;
                }

                for (int i = 0; i < Count; i++)
                {
                    ColumnInfo CI = this[i];

                    if (string.Compare(DBFile.DECIMAL_POINT, CI.FieldName, true) == 0)
                    {
                        _DecimalPointField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.LIMITS_ACTIVE, CI.FieldName, true) == 0)
                    {
                        _LimitsActiveField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.LOW_LIMIT, CI.FieldName, true) == 0)
                    {
                        _LowLimitField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.LOW_WARNING, CI.FieldName, true) == 0)
                    {
                        _LowWarningField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.HIGH_WARNING, CI.FieldName, true) == 0)
                    {
                        _HighWarningField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.HIGH_LIMIT, CI.FieldName, true) == 0)
                    {
                        _HighLimitField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.SCAN_RATE, CI.FieldName, true) == 0)
                    {
                        _ScanRateField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.HARDWARE_CONFIGURATION, CI.FieldName, true) == 0)
                    {
                        _HardwareConfigField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.DATA_SOURCE, CI.FieldName, true) == 0)
                    {
                        _DataSourceField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.STATISTICS_AVAILABLE, CI.FieldName, true) == 0)
                    {
                        _HasStatistics = true;
                        _StatisticActiveField = CI.DataBaseField;
                    }
                    else if (string.Compare(DBFile.DATA_QUALITY_ACTIVE, CI.FieldName, true) == 0)
                    {
                        _HasDataQuality = true;
                        _DataQualityActiveField = CI.DataBaseField;
                    }
                }
                _Checked = true;
            }

            /// <summary>
            /// Builds the name index on the first call with a case-sensitive comparer, unlike
            /// CheckInfo. A missing name returns null, and a repeated field name would make Add
            /// throw.
            /// </summary>
            public ColumnInfo GetColumnInfo(
                string sFieldName
                )
            {
                if (null == _ColumnsByName)
                {
                    _ColumnsByName = new Dictionary<string, ColumnInfo>(this.Count);

                    foreach (ColumnInfo CI in this)
                    {
                        _ColumnsByName.Add(CI.FieldName, CI);
                    }
                }

                ColumnInfo CI2 = null;
                _ColumnsByName.TryGetValue(sFieldName, out CI2);

                return CI2;
            }
        }

        /// <summary>
        /// Undo record for one field edit of one channel, replayed through ModifyChan.
        /// </summary>
        public class UndoModifyChan : Console.Shared.IUndoItem
        {
            public DBFile DBFile
            {
                get;
                set;
            }

            public string ChanName
            {
                get;
                set;
            }

            public string FieldName
            {
                get;
                set;
            }

            public string OldValue
            {
                get;
                set;
            }

            public string NewValue
            {
                get;
                set;
            }

            #region IUndoItem Members

            public bool UndoRedo(bool Undo)
            {
                string ChanName = "";
                // For a rename, the channel currently carries the name being undone from, so it is
                // looked up by that name. Example: renaming A to B undoes as ModifyChan(B, name,
                // A) and redoes as ModifyChan(A, name, B).
                if (DBFile.CHANNEL_NAME == FieldName)
                {
                    ChanName = Undo ? NewValue : OldValue;
                }
                else
                {
                    ChanName = this.ChanName;
                }

                // The result of ModifyChan is ignored; the record always reports success.
                DBFile.ModifyChan(ChanName, FieldName, Undo ? OldValue : NewValue);
                return true;
            }

            #endregion IUndoItem Members
        }

        /// <summary>
        /// Undo record for adding NumCopies channels with the same values. When StartIndex is set,
        /// the copies get numbered names.
        /// </summary>
        public class UndoAddChan : Console.Shared.IUndoItem
        {
            public DBFile DBFile
            {
                get;
                set;
            }

            public DBFile.ChannelValues NewValues
            {
                get;
                set;
            }

            public string InsertBefore
            {
                get;
                set;
            }

            public int NumCopies
            {
                get;
                set;
            }

            /// <summary>
            /// Cached base name. It is reset whenever StartIndex changes, because stripping
            /// trailing digits depends on Duplicate.
            /// </summary>
            int _StartIndex = -1;
            string _BaseChannelName = "";

            public int StartIndex
            {
                get
                {
                    return _StartIndex;
                }
                set
                {
                    _BaseChannelName = "";
                    _StartIndex = value;
                }
            }

            public bool Duplicate
            {
                get
                {
                    return StartIndex >= 0;
                }
            }

            /// <summary>
            /// Example: the name Temp12 with StartIndex 5 is stripped to Temp and gives Temp5,
            /// Temp6 and so on for i = 0, 1 and onward. Without a StartIndex, every i gives the
            /// name unchanged.
            /// </summary>
            public string GetChannelName(int i)
            {
                if (string.IsNullOrEmpty(_BaseChannelName))
                {
                    NewValues.GetField(DBFile.CHANNEL_NAME, ref _BaseChannelName);

                    if (Duplicate)
                    {
                        int i2 = _BaseChannelName.Length;

                        for (; i2 > 0; --i2)
                        {
                            if (!char.IsDigit(_BaseChannelName[i2 - 1]))
                            {
                                break;
                            }
                        }

                        if (i2 < _BaseChannelName.Length)
                        {
                            _BaseChannelName = _BaseChannelName.Substring(0, i2);
                        }
                    }
                }

                if (!Duplicate)
                {
                    return _BaseChannelName;
                }

                return _BaseChannelName + (StartIndex + i).ToString();
            }

            public UndoAddChan()
            {
                // One copy unless the creator sets another count.
                NumCopies = 1;
            }

            #region IUndoItem Members

            public bool UndoRedo(bool Undo)
            {
                // Undo deletes each generated name and, when the file is active, removes it from
                // the RDB.
                if (Undo)
                {
                    for (int i = 0; i < NumCopies; i++)
                    {
                        string ChanName = GetChannelName(i);
                        DBFile.DeleteChan(ChanName);
                        DBFile.UpdateDeletedChannelInRDB(NewValues, ChanName);
                    }
                }
                else
                {
                    string sChanType = "";
                    NewValues.GetField(DBFile.CHANNEL_TYPE, ref sChanType);

                    // Add takes a type name, so the numeric type is resolved once for all copies.
                    string sChanTypeName = DBFile.GetChannelTypeName(sChanType);

                        for (int i = 0; i < NumCopies; i++)
                    {
                        string ChanName = GetChannelName(i);
                        DBFile.Add(
                            ChanName,
                            sChanTypeName,
                            InsertBefore
                            );
                        // All other fields are applied one by one. Channel Name is skipped with a
                        // case-insensitive compare, Channel Type with a case-sensitive one.
                        foreach (KeyValuePair<string, string> Pair in NewValues)
                        {
                            if (string.Compare(Pair.Key, DBFile.CHANNEL_NAME, true) != 0 &&
                                string.Compare(Pair.Key, DBFile.CHANNEL_TYPE) != 0)
                            {
                                DBFile.ModifyChan(ChanName, Pair.Key, Pair.Value);
                            }
                        }
                        // The RDB receives the generated name, which overrides the name in
                        // NewValues.
                        DBFile.UpdateAddedChannelInRDB(NewValues, ChanName);
                        if (DBFile.Active)
                        {
                            Console.Shared.RDB.ClearChannelNamesCache();
                        }
                    }
                }

                if (DBFile.Active)
                {
                    DBFile.RefreshIntelliSenseChannelList();
                }

                return true;
            }

            #endregion IUndoItem Members
        }

        /// <summary>
        /// Undo record for deleting one channel. It keeps the channel's values and the name of the
        /// channel that followed it, so the channel can be put back in the same place.
        /// </summary>
        public class UndoDeleteChan : Console.Shared.IUndoItem
        {
            public DBFile DBFile
            {
                get
                {
                    return _DBFile;
                }
            }
            private DBFile _DBFile;

            DBFile.ChannelValues _OldValues;

            string _Before = "";

            public UndoDeleteChan(DBFile DBFile, DBFile.ChannelValues OldValues)
            {
                _DBFile = DBFile;
                _OldValues = OldValues;

                string ChannelName = OldValues.GetField(DBFile.CHANNEL_NAME);

                StringBuilder sb = new StringBuilder(1024);

                int i = 0;

                // Finds the deleted channel's row and steps one past it. If it is not found, or
                // was the last row, _Before stays empty.
                for (; i < _DBFile.GetNumChannels(); ++i)
                {
                    _DBFile.GetChannelName(i, sb);
                    if (string.Compare(sb.ToString(), ChannelName, true) == 0)
                    {
                        ++i;
                        break;
                    }
                }

                if (i < _DBFile.GetNumChannels())
                {
                    DBFile.GetChannelName(i, sb);
                    _Before = sb.ToString();
                }
            }

            #region IUndoItem Members

            /// <summary>
            /// Called on user Undo/Redo.
            /// </summary>
            /// <param name="Undo">true to restore the channel, false to delete it again</param>
            /// <returns>always true</returns>
            public bool UndoRedo(bool Undo)
            {
                string ChannelName = _OldValues.GetField(DBFile.CHANNEL_NAME);

                if (Undo)
                {
                    string ChanType = _OldValues.GetField(DBFile.CHANNEL_TYPE);
                    string ChanTypeName = _DBFile.GetChannelTypeName(ChanType);
                    // Reinserted ahead of the channel that followed it.
                    _DBFile.Add(ChannelName, ChanTypeName, _Before);

                    // Every stored field, including name and type, is written back through
                    // ModifyChan, which also updates the RDB for mirrored fields.
                    foreach (KeyValuePair<string, string> Pair in _OldValues)
                    {
                        _DBFile.ModifyChan(ChannelName, Pair.Key, Pair.Value);
                    }
                    _DBFile.UpdateAddedChannelInRDB(_OldValues);
                }
                else
                {
                    _DBFile.DeleteChan(ChannelName);
                    _DBFile.UpdateDeletedChannelInRDB(_OldValues);
                }

                // The refresh runs whether or not the file is active, unlike in UndoAddChan.
                DBFile.RefreshIntelliSenseChannelList();
                return true;
            }

            #endregion IUndoItem Members
        }

        /// <summary>
        /// Undo record for editing several fields of one channel at once, possibly including a
        /// rename and a change of channel type.
        /// </summary>
        public class UndoEditChan : Console.Shared.IUndoItem
        {
            public DBFile DBFile
            {
                get;
                set;
            }

            public string ChannelName
            {
                get;
                set;
            }

            public DBFile.ChannelValues OldValues
            {
                get;
                set;
            }

            public DBFile.ChannelValues NewValues
            {
                get;
                set;
            }

            #region IUndoItem Members

            public bool UndoRedo(bool Undo)
            {
                DBFile.ChannelValues NewValue = Undo ? OldValues : NewValues;
                DBFile.ChannelValues OldValue = Undo ? NewValues : OldValues;

                // A rename is assumed when both value sets carry Channel Name. The channel is then
                // found under the name it has before this step.
                bool bIsNameChanged = NewValue.ContainsKey(DBFile.CHANNEL_NAME) &&
                    OldValue.ContainsKey(DBFile.CHANNEL_NAME);

                string ChanName = "";
                string NewChanName = "";
                if (bIsNameChanged)
                {
                    ChanName = OldValue[DBFile.CHANNEL_NAME];
                    NewChanName = NewValue[DBFile.CHANNEL_NAME];
                }
                else
                {
                    ChanName = ChannelName;
                }

                // modify channel type if applies
                StringBuilder sb = new StringBuilder(256);

                // iRow may be -1 when the name is not found; the type switch is then skipped and
                // validation returns null.
                int iRow = DBFile.GetChannelRow(ChanName, sb);

                bool bIsChanTypeChanged = false;

                if (NewValue.ContainsKey(DBFile.CHANNEL_TYPE) && OldValue.ContainsKey(DBFile.CHANNEL_TYPE))
                {
                    int iNewType = -1;
                    int iOldType = -1;

                    // iOldType ends up holding the type from NewValue, the set being applied, and
                    // the row is switched to that type. Text that does not parse gives 0.
                    int.TryParse(OldValue[DBFile.CHANNEL_TYPE], out iNewType);
                    int.TryParse(NewValue[DBFile.CHANNEL_TYPE], out iOldType);

                    if (iNewType != iOldType)
                    {
                        // When the record type has been switched natively, the Channel Type field
                        // is not written again below.
                        if (iRow >= 0 && DBFile.ChangeRowRecordType(iRow, iOldType))
                        {
                            bIsChanTypeChanged = true;
                        }
                    }
                }

                const string sPhysicalCh = DBFile.PHYSICAL_CHANNEL;
                const string sHardwareCfg = DBFile.HARDWARE_CONFIGURATION;

                // If we are modifying physical channel or hardware configuration, the validation process will remove last reference to the channel and re-validate the new setting.
                if ((NewValue.ContainsKey(sPhysicalCh)) || bIsChanTypeChanged || NewValue.ContainsKey(sHardwareCfg))
                {
                    // Validation runs before any field is written, so RemoveChannelFromPhysChanMap
                    // still sees the old stored pair and drops it before the new pair is added.
                    // Empty overrides fall back to the stored values.
                    string strPhysChan = NewValue.GetField(sPhysicalCh);
                    string strChanType = NewValue.GetField(DBFile.CHANNEL_TYPE);
                    string strHardCfg = NewValue.GetField(sHardwareCfg);

                    DBFile.ValidatePhysChannelHWConfig(DBFile, iRow, strPhysChan, strChanType, strHardCfg);
                }

                foreach (KeyValuePair<string, string> Pair in NewValue)
                {
                    bool bSkip = bIsNameChanged && DBFile.CHANNEL_NAME == Pair.Key;
                    if (!bSkip)
                        bSkip = bIsChanTypeChanged && (DBFile.CHANNEL_TYPE == Pair.Key) ;

                    if (!bSkip)
                    {
                        // Each field is written to the file through ModifyChan and, as text, to
                        // the RDB. The rename is left until last, so these calls still find the
                        // channel under its current name.
                        DBFile.ModifyChan(ChanName, Pair.Key, Pair.Value);
                        //change values to an RDB fields if needed
                        Console.Shared.RDB.RDBGetHandleWriteUsingString(ChanName, Pair.Key, Pair.Value);
                    }
                }

                if (bIsNameChanged)
                {
                    DBFile.ModifyChan(ChanName, DBFile.CHANNEL_NAME, NewChanName);
                }

                return true;
            }

            #endregion IUndoItem Members
        }
    }
}

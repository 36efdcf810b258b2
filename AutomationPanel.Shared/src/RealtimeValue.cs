/*
 * Wraps one named channel of the realtime database (RDB) and caches its current value for display
 * and editing. Create trims the name and runs Init, which checks for a "String Value" field first
 * and otherwise sets up a numeric channel: its dEU handle, units label, decimal places, the global
 * LimitStatus channel, flags, and one reader slot for each RTField. Callers must then call
 * OnUpdateData, or OnUpdateDataBuffered, on every cycle. The accessors such as Value,
 * GetDisplayValue and GetFieldValue only read the values cached by that call. Display units come
 * from a linear gain and offset that UpdateUnits sets, and Write(double) inverts that mapping
 * before storing. WriteInput runs ValidateInput first, against LowEU/HighEU or a given ClipRange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Console.Shared
{
    public class RealtimeValue
    {
        /// <summary>
        /// The standard .NET fixed-point format letter; the Precision setter, UpdateDecimalPoints
        /// and Init append a digit count to it, giving strings such as "F2".
        /// </summary>
        public static char NumericFormatType = 'F';
        /// <summary>
        /// The exponential format letter, combined with the same digit count, such as "E2", and
        /// used when FormatScientific is on.
        /// </summary>
        public static char NumericFormatTypeSci = 'E';

        /// <summary>
        /// Read once, when the type is first used. When true, ValidateInput clamps an out-of-range
        /// value to the nearer bound and returns no message. When false, it leaves the value alone
        /// and returns an error text.
        /// </summary>
        public static bool ClipInputValue = INI.ReadBOOL("APClipInputValue", true);
        
        /// <summary>
        /// A single reader shared by every instance. Each instance registers its dEU handle and the
        /// global limit status handle with it and keeps the returned index for OnUpdateData.
        /// </summary>
        static RDBDoubleReader _SharedDoubleReader = new RDBDoubleReader();
        public static RDBDoubleReader SharedDoubleReader
        {
            get
            {
                // Returns null in design mode, so Init does not register numeric handles and the
                // index fields stay -1.
                return AppInfo.DesignMode ? null : _SharedDoubleReader;
            }
        }

        /// <summary>
        /// Sized from RDBGetMaxStrLength when the type initializes. Init registers string handles
        /// through this field directly, not through the property below.
        /// </summary>
        static RDBStringReader _SharedStringReader = new RDBStringReader(RDB.RDBGetMaxStrLength());
        public static RDBStringReader SharedStringReader
        {
            get
            {
                return AppInfo.DesignMode ? null : _SharedStringReader;
            }
        }
        
        //Field string value
        private string _StringValue;
        
        //Field value
        private double _dEU;
        
        //Min value
        private double _dEUmin = +1e30;
        
        //Max value
        private double _dEUmax = -1e30;

        /// <summary>
        /// Set by ResetMinMax and consumed by the next numeric OnUpdateData, which seeds both
        /// extremes with the current value. The min starts at +1e30 and the max at -1e30, so the
        /// first sample replaces both even without a reset.
        /// </summary>
        private bool _ResetMinMax;
        
        /// <summary>
        /// The dEU of the global "LimitStatus" channel, refreshed by OnUpdateData. LimitsActive is
        /// true only while this is above 0.5.
        /// </summary>
        private double _GlobalLimitStatus;

        /// <summary>
        /// The long-string capacity from Init. Any positive value switches OnUpdateData and
        /// Write(string) to the long-string read and write calls.
        /// </summary>
        private int _nLongStrMaxLen;

        //field units
        private double _UnitsGain = 1;
        /// <summary>
        /// This initial offset of 0 is only replaced once UpdateUnits succeeds. Until then,
        /// UnitsConvert adds nothing to any value.
        /// </summary>
        private double _UnitsOffset = 0;
        /// <summary>
        /// The channel's "Units Label" text, used as the source unit for every conversion in
        /// UpdateUnits.
        /// </summary>
        private string _UnitsDefault = "";
        /// <summary>
        /// The unit text after conversion, returned by Units. It stays empty until an UpdateUnits
        /// call succeeds.
        /// </summary>
        private string _UnitsDisplay = "";

        //Field Name
        private string _Name = "";
        /// <summary>
        /// Set only by UpdateLabel and returned by Label, so it stays empty if no label read has
        /// succeeded.
        /// </summary>
        private string _NameDisplay = "";

        //Field Precision
        private int _PrecisionDefault = 2;
        /// <summary>
        /// The digit count behind the current format strings, chosen by the Precision setter.
        /// </summary>
        int _PrecisionDisplay = 2;
        
        //Numeric format
        private string _NumericFormat = "F2";
        /// <summary>
        /// Kept in step with _NumericFormat. Both use the same digit count and differ only in the
        /// format letter.
        /// </summary>
        private string _NumericFormatSci = "E2";

        //Flags fo field attributes
        private RDB.Flags _Flags;
        
        /// <summary>
        /// Loaded from the channel's "Flags" field in Init, only on the numeric path, so a string
        /// channel keeps the zero default.
        /// </summary>
        public RDB.Flags Flags { get { return _Flags; } }

        /// <summary>
        /// The channel's own "Decimal Point" value, read in Init and UpdateDecimalPoints.
        /// </summary>
        internal int PrecisionDefault { get { return _PrecisionDefault; } }

        /// <summary>
        /// When either 64-bit flag is set, OnUpdateData also copies the exact integer into _uliEU
        /// or _liEU, and Value formats it through GetValueBigInt instead of as a double.
        /// </summary>
        public bool IsBigInt { get { return _Flags.HasFlag(RDB.Flags.UINT64) || _Flags.HasFlag(RDB.Flags.INT64); } }

        /// <summary>
        /// True once the GlobalBufferInstance setter has resolved a circular-buffer handle, by
        /// channel name or by alias.
        /// </summary>
        public bool IsBuffered { get { return (-1 != _CircBufferHandle); } }

        /// <summary>
        /// RDB handles hold -1 until they are resolved. The *Index fields are positions inside the
        /// shared readers and stay -1 when a handle is not registered; OnUpdateData then reads the
        /// handle directly.
        /// </summary>
        int _hStringValue = -1;
        int _hStringValueIndex = -1;
        int _hDoubleValue = -1;
        int _hDoubleValueIndex = -1;
        /// <summary>
        /// Write(double) always writes here. It writes to the dEU handle as well only when CopyToEU
        /// is true, and if this handle is -1 nothing is written.
        /// </summary>
        int _hDoubleValueWrite = -1; //pending dEU; get items
        /// <summary>
        /// Handle of the global "LimitStatus" channel. All channels point at the same RDB field,
        /// but each instance resolves the handle for itself.
        /// </summary>
        int _hGlobalLimitStatus = -1;
        int _hGlobalLimitStatusIndex = -1;
        int _CircBufferHandle = -1;
        /// <summary>
        /// Any negative value means the channel is not buffered. The setter of GlobalBufferInstance
        /// keeps this in step with _CircBufferHandle.
        /// </summary>
        int _iGlobalBufferInstance = -1;

        /// <summary>
        /// One reader per RDB data type. Every field of the same type is read in a single ReadMany
        /// call during OnUpdateData.
        /// </summary>
        Dictionary<RDB.FieldType, RDBReaderHelper> _Readers
            = new Dictionary<RDB.FieldType,RDBReaderHelper>();
        /// <summary>
        /// Pairs a reader with the index its AddHandle returned. A null reader with -1 marks a
        /// field the channel lacks.
        /// </summary>
        private struct RTFieldReaderInfo
        {
            public int _idx;
            public RDBReaderHelper _rdr;
            public RTFieldReaderInfo(RDBReaderHelper rdr, int idx)
            {
                _idx = idx;
                _rdr = rdr;
            }
        }
        /// <summary>
        /// Position i holds the entry for RTField i. AddField appends in enum order, even for
        /// missing fields, so the indexing in GetFieldValue stays aligned. The capacity of 16
        /// matches the number of fields before Count.
        /// </summary>
        List<RTFieldReaderInfo> _ReaderFields = new List<RTFieldReaderInfo>(16);
        
        /// <summary>
        /// A reused buffer for string reads and for the unit label that ConsoleNativeUtil returns.
        /// It is cleared after each successful use, so the next read starts empty.
        /// </summary>
        StringBuilder sbScratch = new StringBuilder(RDB.MaxStrLength);
        public int GlobalBufferInstance
        {
            get { return _iGlobalBufferInstance; }
            set
            {
                // Only a change does any work. Setting the same instance again keeps the handle
                // that was already resolved.
                if (_iGlobalBufferInstance != value)
                {
                    // Cleared first, so a negative instance, or a failed lookup, leaves the
                    // channel unbuffered.
                    _CircBufferHandle = -1;
                    _iGlobalBufferInstance = value;
                    if (0 <= _iGlobalBufferInstance)
                    {
                        _CircBufferHandle = RDB.GBMReadChannelHandle(_iGlobalBufferInstance, _Name);
                        //Try channel name alias
                        if (-1 == _CircBufferHandle)
                        {
                            // If the channel name is not found in the buffer, the channel's
                            // "Channel Name" field is read and that text is tried as the buffer
                            // channel name.
                            int ha = -1;
                            short ts = -1;
                            RDB.RDBGetHandle(_Name, "Channel Name", ref ts, ref ha);
                            string sn = null;
                            if (-1 != ha)
                            {
                                RDB.RDBRead(ha, ref sn);
                            }
                            if(null != sn)
                            {
                                _CircBufferHandle = RDB.GBMReadChannelHandle(_iGlobalBufferInstance, sn);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when Init fails, for example on an empty name, or a numeric channel missing
        /// its units label, decimal point or the LimitStatus channel. The default of -1 means no
        /// buffer.
        /// </summary>
        public static RealtimeValue Create(string sName, int iGlobalBufferInstance=-1)
        {
            var rv = new RealtimeValue(sName.Trim());
            if(!rv.Init(iGlobalBufferInstance))
            {
                return null;
            }
            return rv;
        }

        private RealtimeValue(string name)
        {
            _Name = name;
            // Value shows plain numbers unless a caller turns this on.
            DisplayAsTime = false;
        }

        public string GetName()
        {
            return _Name;
        }

        /// <summary>
        /// Returns the [Description] text of the RTField member, which is the RDB field name; for
        /// example LowEU gives "Low EU". A member without a description, such as Count, gives "".
        /// </summary>
        private string GetFieldName(RTField idx)
        {
            string sResult = "";

            object[] namesArray = EnumDescriptionConverter.DeclaredField(idx).GetCustomAttributes(typeof(DescriptionAttribute), false);
            
            if (namesArray.Length > 0)
            {
                sResult = ((DescriptionAttribute)namesArray[0]).Description;
            }

            return sResult;
        }

        //PropertyEditor: CustomControls/LabelFieldEditor
        //NOTICE remember to Keep Sync"LabelFieldEditor.cs"
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum LABEL_FIELD_TYPE
        {
            /// <summary>
            /// AUTO defers to the system setting voSysDisplayLabelType, which GetLabelField
            /// resolves. The other visible members name the RDB field that UpdateLabel reads.
            /// </summary>
            [DescriptionLocalized(typeof(Resources), "AUTO")]
            AUTO = -1,
            [Description("Channel Name")]
            CHANNEL_NAME = 0,
            [Description("Alias")]
            ALIAS = 1,
            [Description("Customer Name")]
            CUSTOMER_NAME = 2,
            [Description("Module Name")]
            MODULE_NAME = 3,
            // names the panels use for the same values
            [Browsable(false)] NONE = AUTO, [Browsable(false)] DEFAULT = AUTO, [Browsable(false)] Default = AUTO, [Browsable(false)] UNSPECIFIED = AUTO,
            /// <summary>
            /// These hidden aliases share values with the visible members, so they compare equal to
            /// them but stay out of property editors.
            /// </summary>
            [Browsable(false)] NOT_SET = AUTO, [Browsable(false)] SYS_DEFAULT = AUTO, [Browsable(false)] NORMAL = AUTO, [Browsable(false)] LABEL = AUTO,
            /// <summary>
            /// None maps to CHANNEL_NAME, while NONE above maps to AUTO.
            /// </summary>
            [Browsable(false)] None = CHANNEL_NAME, [Browsable(false)] NAME = CHANNEL_NAME, [Browsable(false)] TYPE_NOMENCLATURE = CHANNEL_NAME,
            [Browsable(false)] TYPE_ALIAS = ALIAS, [Browsable(false)] CUSTOM_ABBREVIATION = CUSTOMER_NAME, [Browsable(false)] TYPE_CUSTOMER = CUSTOMER_NAME,
            [Browsable(false)] MODULE_ABBREV = MODULE_NAME, [Browsable(false)] TYPE_HADOOKMODULE = MODULE_NAME, [Browsable(false)] CIRCUIT_NAME = AUTO
        };


        /// <summary>
        /// Starts at 0, which is CHANNEL_NAME rather than AUTO. Init chooses the label from the
        /// system setting without touching this field.
        /// </summary>
        private LABEL_FIELD_TYPE _LabelField;
        public string Label
        {
            get
            {
                return _NameDisplay;
            }
        }

        /// <summary>
        /// If converting from the default units to the new units fails, the user units are cleared
        /// and the conversion is redone from the unit system, so gain, offset and label always
        /// belong together. Once a string value has been read, UpdateUnits returns false, so this
        /// setter ends with _UserUnits empty.
        /// </summary>
        public string UserUnits
        {
            get
            {
                return _UserUnits;
            }

            set
            {
                _UserUnits = value;
                if (!UpdateUnits(_iDisplayUnitsType))
                {
                    _UserUnits = "";
                    UpdateUnits(_iDisplayUnitsType); // if ConvertFactor fails, restore
                }
            }
        }

        public string Units
        {
            get
            {
                return _UnitsDisplay;
            }
        }

        /// <summary>
        /// The order is: string value first, then 64-bit integer text, then the converted double.
        /// "-----" comes back when GetDisplayValue fails.
        /// </summary>
        public string Value
        {
            get
            {
				double v = 0;
				if(null != _StringValue)
				{
					return _StringValue;
				}
				else if (IsBigInt)
				{
					return GetValueBigInt(false);
				}
				else if (GetDisplayValue(ref v))
                {
                    // 1e30, in engineering or display units, is treated as the no-data marker and
                    // shown as asterisks. Only an exact match counts here, while FormatValue treats
                    // anything at or above 1e30 as the marker.
                    if (RDB.RMISS == v || RDB.RMISS == _dEU)
					{
                        return RDB.RMISS_TEXT;
					}
                    else if(DisplayAsTime)
                    {
                        // Worked example: v = 3725.5 gives hr = 1, mn = (3725 % 3600) / 60 = 2 and
                        // sc = 3725.5 - 3600 - 120 = 5.5, so the text is "01:02:05.5".
                        int hr = (int)(v/3600);
                        // The cast applies before %, so the fraction is dropped here but kept in
                        // sc.
                        int mn = ((int)v%3600)/60;
                        double sc = v - hr*3600 - mn*60;
                        return String.Format("{0:00}:{1:00}:{2:##00.0}", hr, mn, sc);
                    }
					else
					{
						// With format "F2", 3.14159 shows as "3.14".
						return v.ToString(NumericFormat);
					}
                }
                return "-----";
            }
        }

        private bool _bCASWorX;

        /// <summary>
        /// Reads the field as a float with units conversion and widens it to double. A missing
        /// field, or a boxed value that is not a float, gives 0 because the float overload zeroes
        /// its output first.
        /// </summary>
        public double GetDisplayValue(RTField field)
        {
            float val=0.0f;
            GetFieldValue(field, ref val, true);
            return val;
        }

        private bool _bFormatSci;
        public bool FormatScientific { get { return _bFormatSci; } set { _bFormatSci = value; } }

        /// <summary>
        /// Picks between the two format strings that the precision setters keep in step.
        /// </summary>
        public string NumericFormat
        {
			get
            {
                return _bFormatSci ? _NumericFormatSci : _NumericFormat;
            }
        }

        public bool LimitsActive
        {
            get
            {
                float activeVal = 0;
                // All three must hold. A channel without a "Limits Active" field still reads as
                // success with 0, so the result is false.
                bool bActive = (GetFieldValue(RTField.LimitsActive, ref activeVal, false))
                        && (_GlobalLimitStatus > 0.5)
                        && (activeVal > 0.5);

                return bActive;
            }
        }

        public bool DataQualityActive
        {
            get
            {
                float activeValue = 0;
                // As with LimitsActive, a missing field reads as 0, so the result is false rather
                // than an error.
                return GetFieldValue(RTField.DataQualityActive, ref activeValue) && (activeValue > 0.5);
            }
        }

        //PropertyEditor: RTValuePreference PrecisionEditor
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum PRECISION_TYPE
        {
            /// <summary>
            /// AUTO (-1) means the channel's "Decimal Point". ZERO through EIGHT have the values 0
            /// through 8, so the value itself is the digit count.
            /// </summary>
            [DescriptionLocalized(typeof(Resources), "AUTO")]
            AUTO = -1,//Default
            [Description("0")]
            ZERO,
            [Description("1")]
            ONE,
            [Description("2")]
            TWO,
            [Description("3")]
            THREE,
            [Description("4")]
            FOUR,
            [Description("5")]
            FIVE,
            [Description("6")]
            SIX,
            [Description("7")]
            SEVEN,
            [Description("8")]
            EIGHT,
            // names the panels use for the default (the channel's own precision)
            [Browsable(false)] DEFAULT = AUTO, [Browsable(false)] PRECISION_DEFAULT = AUTO, [Browsable(false)] Num_Digits_Max = AUTO, [Browsable(false)] UNDEFINED = AUTO,
            [Browsable(false)] Default = AUTO, [Browsable(false)] NONE = AUTO, [Browsable(false)] _UNDEFINED_ = AUTO, [Browsable(false)] UNSPECIFIED = AUTO,
            [Browsable(false)] NOT_SET = AUTO, [Browsable(false)] PT_NONE = AUTO, [Browsable(false)] USE_DB_PRECISION = AUTO
        };

        // Precision Interface - PRECISION_TYPE
        PRECISION_TYPE _PrecisionType = PRECISION_TYPE.AUTO;
        public PRECISION_TYPE Precision
        {
            get
            {
                return _PrecisionType;
            }
            set
            {
                _PrecisionType = value;
                // Example: AUTO with a channel default of 3 gives "F3" and "E3", while FOUR gives
                // "F4". Init and UpdateDecimalPoints rewrite both format strings from the channel
                // default, so set Precision after those calls.
                _PrecisionDisplay = (int)(value == PRECISION_TYPE.AUTO? (PRECISION_TYPE)_PrecisionDefault : value);
                _NumericFormat = String.Format("{0}{1}", NumericFormatType, _PrecisionDisplay);
                _NumericFormatSci = String.Format("{0}{1}", NumericFormatTypeSci, _PrecisionDisplay);
            }
        }

        /// <summary>
        /// An explicit precision wins; THREE gives "F3". For AUTO the format comes from rv. If rv's
        /// Precision is also AUTO, rv's current format is used, scientific included. If rv has an
        /// explicit Precision, rv's channel default digits are used with the fixed letter. A null
        /// rv gives "F2".
        /// </summary>
        public static string GetNumericFormat(RealtimeValue rv,PRECISION_TYPE precision)
        {

            string fmt = "F2";//DevEx default exporting format
            if (precision == PRECISION_TYPE.AUTO)
            {
                if (rv != null)
                {
                    if (PRECISION_TYPE.AUTO == rv.Precision)
                    {
                        fmt = rv.NumericFormat;
                    }
                    else
                    {
                        fmt = RealtimeValue.NumericFormatType + rv.PrecisionDefault.ToString();
                    }
                }
            }
            else
            {
                fmt = RealtimeValue.NumericFormatType + ((int)precision).ToString();
            }
            return fmt;
        }

        public int PrecisionDisplay
        {
            get
            {
                return this._PrecisionDisplay;
            }
        }

        //PropertyEditor: ConsoleOptions UnitSystem
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum UNIT_SYSTEM_TYPE
        {
            /// <summary>
            /// AUTO reads voSysDisplayUnitsType. The others have the values 0 to 3, and that number
            /// is what UpdateUnits passes as the target system. None maps to SI, while NONE maps to
            /// AUTO.
            /// </summary>
            [DescriptionLocalized(typeof(Resources), "AUTO")]
            AUTO = -1,//Default
            [Description("SI")]
            SI = 0,
            [Description("Metric")]
            METRIC,
            [Description("English")]
            ENGLISH,
            [DescriptionLocalized(typeof(Resources), "DEFAULT")]
            TDUNIT,
            // names the panels use for the default (the system's unit setting)
            [Browsable(false)] UNIT_SYSTEM_OFF = AUTO, [Browsable(false)] NONE = AUTO, [Browsable(false)] NULL = AUTO, [Browsable(false)] UNIT_SYSTEM_NONE = AUTO,
            [Browsable(false)] STANDARD = AUTO, [Browsable(false)] NOT_SET = AUTO, [Browsable(false)] UNIT_SYSTEM_AUTO = AUTO, [Browsable(false)] UNDEFINED_TYPE = AUTO,
            [Browsable(false)] DEFAULT = AUTO, [Browsable(false)] Default = AUTO, [Browsable(false)] UNSPECIFIED = AUTO, [Browsable(false)] UNIT_USETYPDEF = AUTO,
            [Browsable(false)] BOTH = AUTO, [Browsable(false)] None = SI
        };

        UNIT_SYSTEM_TYPE _UnitSystem = UNIT_SYSTEM_TYPE.AUTO;
        int _iDisplayUnitsType = 3; // RealtimeData[voSysDisplayUnitsType].EU
        public UNIT_SYSTEM_TYPE UnitSystem
        {
            get
            {
                return _UnitSystem;
            }
            set
            {
                _UnitSystem = value;
                int sysType = (int)_UnitSystem;
                // For AUTO, fv starts at 3, is passed by ref to the system read, and is truncated
                // to an int.
                if (_UnitSystem == UNIT_SYSTEM_TYPE.AUTO)
                {
                    float fv = 3; // RealtimeData[voSysDisplayUnitsType].EU
                    RDB.RDBGetHandleRead("voSysDisplayUnitsType", "EU", ref fv);
                    _iDisplayUnitsType = (int)fv;
                }
                else if (string.IsNullOrEmpty(_UserUnits))
                {
                    _iDisplayUnitsType = sysType;
                }
                UpdateUnits(_iDisplayUnitsType);
            }
        }

        public LABEL_FIELD_TYPE LabelField
        {
            get
            {
                return _LabelField;
            }
            set
            {
                // The label is updated only when the selection resolves to a non-empty field name.
                // If the system setting cannot be read, the old label stays.
                _LabelField = value;
                var tc = new EnumDescriptionConverter(_LabelField.GetType());
                var s = GetLabelField(_LabelField);
                if (!String.IsNullOrEmpty(s))
                {
                    UpdateLabel(s);
                }
            }
        }

        /// <summary>
        /// AUTO maps the system's voSysDisplayLabelType value through RDB.GetLabelField and returns
        /// "" when that read fails. Any other value returns the string EnumDescriptionConverter
        /// gives for it.
        /// </summary>
        public static string GetLabelField(LABEL_FIELD_TYPE _LabelField)
        {
            var tc = new EnumDescriptionConverter(_LabelField.GetType());
            string sLabelField = "";

            if (LABEL_FIELD_TYPE.AUTO == _LabelField)
            {
                float ifld = 0;
                if (0 == RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref ifld))
                {
                    sLabelField = RDB.GetLabelField(ifld);
                }
            }
            else
            {
                sLabelField = tc.ConvertToString(_LabelField);
            }

            return sLabelField;
        }

        /// <summary>
        /// When true, Value shows seconds as hh:mm:ss.s instead of a plain number.
        /// </summary>
        public bool DisplayAsTime { get; set; }

        /// <summary>
        /// The extremes are kept in engineering units and converted when read, so a later units
        /// change also applies to the history. Before any sample they convert the ±1e30 starting
        /// values.
        /// </summary>
        public double DisplayValueMin { get { return UnitsConvert(_dEUmin); } }
        public double DisplayValueMax { get { return UnitsConvert(_dEUmax); } }
        /// <summary>
        /// Deferred: the reset takes effect inside the next numeric OnUpdateData, not here.
        /// </summary>
        public void ResetMinMax() { _ResetMinMax = true; }

        /// <summary>
        /// A linear mapping. With gain 1.8 and offset 32, 100 becomes 212; with the initial gain 1
        /// and offset 0, values pass through unchanged.
        /// </summary>
        public double UnitsConvert(double dValue)
        {
            return _UnitsGain * dValue + _UnitsOffset;
        }

        /// <summary>
        /// Returns the cached engineering-unit value from the last OnUpdateData without reading the
        /// RDB. Once a string has been read it returns false and leaves the output alone.
        /// </summary>
        public bool GetRawValue(ref double dRawValue)
        {
            if(null != _StringValue)
            {
                return false;
            }
            //assume that it has already been updated
            dRawValue = _dEU;
            return true;
        }

        //
        // return the primary value, can be null
        //
        public bool GetDisplayValue(ref double dValue)
        {
            if(null != _StringValue)
            {
                return false;
            }
            try
            {
                // The 64-bit integers are returned without gain or offset. Widening to double can
                // round values above 2^53. Other channels are converted to display units.
                if (_Flags.HasFlag(RDB.Flags.UINT64))
                {
                    dValue = _uliEU;
                }
                else if (_Flags.HasFlag(RDB.Flags.INT64))
                {
                    dValue = _liEU;
                }
                else
                {
                    dValue = UnitsConvert(_dEU);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public bool GetDisplayValue(ref decimal decValue)
        {
            if (null != _StringValue)
            {
                return false;
            }
            try
            {
                if (_Flags.HasFlag(RDB.Flags.UINT64))
                {
                    decValue = (decimal)_uliEU;
                }
                else if (_Flags.HasFlag(RDB.Flags.INT64))
                {
                    decValue = (decimal)_liEU;
                }
                else
                {
                    // Clamped to the decimal range; for example 1e30 exceeds decimal.MaxValue
                    // (about 7.9e28) and becomes decimal.MaxValue. NaN fails both comparisons, the
                    // cast then throws OverflowException, and the catch returns false.
                    double val = UnitsConvert(_dEU);
                    if (val > (double)decimal.MaxValue)
                    {
                        decValue = decimal.MaxValue;
                    }
                    else if (val < (double)decimal.MinValue)
                    {
                        decValue = decimal.MinValue;
                    }
                    else
                    {
                        decValue = (decimal)val;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshed only when the matching flag is set and the dEU handle is registered with the
        /// shared reader. The direct-read path in OnUpdateData updates only _dEU.
        /// </summary>
        private UInt64 _uliEU;
        private Int64 _liEU;
        public UInt64 ValueUInt64 { get { return _uliEU; } }
        public Int64 ValueInt64 { get { return _liEU; } }

        /// <summary>
        /// Hex output is 16 digits, zero-padded: 255 gives "0x00000000000000FF" and Int64 -1 gives
        /// "0xFFFFFFFFFFFFFFFF". The result is "" when neither 64-bit flag is set.
        /// </summary>
        public string GetValueBigInt(bool bHex)
        {
            string sret = "";
            if (Flags.HasFlag(RDB.Flags.UINT64))
            {
                sret = bHex ? "0x" + _uliEU.ToString("X16") : _uliEU.ToString("G");
            }
            else if (Flags.HasFlag(RDB.Flags.INT64))
            {
                sret = bHex ? "0x" + _liEU.ToString("X16") : _liEU.ToString("G");
            }
            return sret;
        }

        public string FormatValue(double dValue)
        {
            // Anything at or above RMISS shows the no-data text; otherwise the value is formatted
            // with the current format.
            return (RDB.RMISS <= dValue) ? RDB.RMISS_TEXT : dValue.ToString(this.NumericFormat);
        }

        private string _UserUnits = "";

        /// <summary>
        /// Without user units, the native helper returns gain, offset and the target system's unit
        /// label from the default units. With user units, it returns the factor between default and
        /// user units, and the user text becomes the label. On failure gain, offset and label keep
        /// their old values.
        /// </summary>
        public bool UpdateUnits(int toUnitSystem)
        {
            if(null != _StringValue)
            {
                return false;
            }

            bool bResult = false;
            if (string.IsNullOrEmpty(_UserUnits))
            {
                double dGain = 1;
                double dOffset = 0;
                // The buffer's own capacity is passed as its size, so the returned label must fit
                // in RDB.MaxStrLength.
                bResult = ConsoleNativeUtil.GetUnitConvertInfo(_UnitsDefault, toUnitSystem, sbScratch, sbScratch.Capacity, ref dGain, ref dOffset);

                if (bResult)
                {
                    _UnitsGain = dGain;
                    _UnitsOffset = dOffset;
                    _UnitsDisplay = sbScratch.ToString();
                    sbScratch.Clear();
                }
            }
            else
            {
                double dGain = 1;
                double dOffset = 0;
                bResult = ConsoleNativeUtil.GetConversionFactor(_UnitsDefault, _UserUnits, ref dGain, ref dOffset);
                if (bResult)
                {
                    _UnitsGain = dGain;
                    _UnitsOffset = dOffset;
                    _UnitsDisplay = _UserUnits;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Reads the chosen label field of this channel. If the channel name has an index suffix
        /// and the label has none, the suffix is appended; for example, name "Temp[3]" with label
        /// "Inlet" becomes "Inlet[3]".
        /// </summary>
        public bool UpdateLabel(string toLabelField)
        {
            Debug.Assert(!string.IsNullOrEmpty(toLabelField), string.Format(Resources.ERROR_UPDATE_LABEL_TAG, toLabelField));
            bool bResult = (0 == RDB.RDBGetHandleRead(this._Name, toLabelField, sbScratch));
            if (bResult)
            {
                _NameDisplay = sbScratch.ToString();
                int indx = _Name.IndexOf('[');
                if ((-1 == _NameDisplay.IndexOf('[')) && (-1 != indx))
                {
                    _NameDisplay += _Name.Substring(indx);
                }
                sbScratch.Clear();
            }
            return bResult;
        }

        /// <summary>
        /// Rewrites both format strings from the channel's digits. It does not change
        /// _PrecisionType or _PrecisionDisplay, so an explicit Precision no longer shows in the
        /// formats until it is set again.
        /// </summary>
        public bool UpdateDecimalPoints()
        {
            float fv = 0;
            bool bResult = (0 == RDB.RDBGetHandleRead(this._Name, "Decimal Point", ref fv));
            if (bResult)
            {
                this._PrecisionDefault = (int)fv;
                _NumericFormat = String.Format("{0}{1}", NumericFormatType, _PrecisionDefault);
                _NumericFormatSci = String.Format("{0}{1}", NumericFormatTypeSci, _PrecisionDefault);
            }
            return bResult;
        }

        //Data quality 
        //
        //RDB[$ChannelName].['Data Quality Status']    F
        //RDB[$ChannelName].['Data Quality Low']         F
        //RDB[$ChannelName].['Data Quality High']       F
        //RDB[$ChannelName].['Data Quality Active']    F

        //Limits
        //RDB[$ChannelName].['Limits Active']           F
        //RDB[$ChannelName].['Limit Status']

        //RDB[$ChannelName].['Low Limit']              F
        //RDB[$ChannelName].['Low Warning']            F
        //RDB[$ChannelName].['High Warning']           F
        //RDB[$ChannelName].['High Limit']             F

        //Statistics
        //RDB[$ChannelName].['Mean']                   F
        //RDB[$ChannelName].['Maximum']                F
        //RDB[$ChannelName].['Minimum']                F
        //RDB[$ChannelName].['Std Deviation']          F

        public enum RTField
        {
            /// <summary>
            /// The description texts are RDB field names. Each member's value is its index in
            /// _ReaderFields, so keep the real fields contiguous from 0 and Count directly after
            /// them, since Init loops up to Count.
            /// </summary>
            [Description("Low Limit")]              LowLimit = 0,
            [Description("Low Warning")]            LowWarning,
            [Description("High Warning")]           HighWarning,
            [Description("High Limit")]             HighLimit,

            [Description("Low EU")]                 LowEU,
            [Description("High EU")]                HighEU,
            [Description("Limits Active")]          LimitsActive,
            [Description("Limit Status")]           LimitStatus,

            [Description("Data Quality Status")]    DataQualityStatus,
            [Description("Data Quality Low")]       DataQualityLow,
            [Description("Data Quality High")]      DataQualityHigh,
            [Description("Data Quality Active")]    DataQualityActive,

            //Stats
            [Description("Mean")]                   Mean,
            [Description("Maximum")]                Maximum,
            [Description("Minimum")]                Minimum,
            [Description("Std Deviation")]          StdDeviation,

            /// <summary>
            /// Count has no description and bounds the Init loop; it is never read.
            /// </summary>
            Count,
            // names the panels use for the same fields
            [Browsable(false)] LOW_LIMIT = LowLimit, [Browsable(false)] LO_LIMIT = LowLimit, [Browsable(false)] OPER_LIMIT_LO = LowLimit, [Browsable(false)] FT_LLIM = LowLimit, [Browsable(false)] LOLO = LowLimit, [Browsable(false)] Low = LowLimit,
            /// <summary>
            /// The aliases come after Count and reuse existing values, so they add no reader slots.
            /// </summary>
            [Browsable(false)] LOW_WARN = LowWarning, [Browsable(false)] LO_WARN = LowWarning, [Browsable(false)] WARN_LIMIT_LO = LowWarning, [Browsable(false)] FT_LWARN = LowWarning, [Browsable(false)] LO = LowWarning,
            [Browsable(false)] HIGH_WARN = HighWarning, [Browsable(false)] HI_WARN = HighWarning, [Browsable(false)] WARN_LIMIT_HI = HighWarning, [Browsable(false)] FT_HWARN = HighWarning, [Browsable(false)] HI = HighWarning,
            [Browsable(false)] HIGH_LIMIT = HighLimit, [Browsable(false)] HI_LIMIT = HighLimit, [Browsable(false)] OPER_LIMIT_HI = HighLimit, [Browsable(false)] FT_HLIM = HighLimit, [Browsable(false)] HIHI = HighLimit, [Browsable(false)] High = HighLimit,
            [Browsable(false)] RANGE_MIN = LowEU, [Browsable(false)] MIN = LowEU, [Browsable(false)] ENG_UNIT_LO = LowEU, [Browsable(false)] FT_MIN = LowEU, [Browsable(false)] DISPLAY_MIN = LowEU, [Browsable(false)] SCALE_MIN = LowEU,
            [Browsable(false)] RANGE_MAX = HighEU, [Browsable(false)] MAX = HighEU, [Browsable(false)] ENG_UNIT_HI = HighEU, [Browsable(false)] FT_MAX = HighEU, [Browsable(false)] DISPLAY_MAX = HighEU, [Browsable(false)] SCALE_MAX = HighEU,
            [Browsable(false)] LIMIT_STATUS = LimitStatus, [Browsable(false)] LIMIT_STATE = LimitStatus, [Browsable(false)] ALARM_STAT = LimitStatus, [Browsable(false)] State = LimitStatus, [Browsable(false)] Alarm = LimitStatus,
            [Browsable(false)] LIMITS = LimitsActive, [Browsable(false)] LIMIT_SHOW = LimitsActive, [Browsable(false)] LIMIT_VALID = LimitsActive,
            [Browsable(false)] DQ_STATUS = DataQualityStatus,
            [Browsable(false)] DQ_LOW = DataQualityLow, [Browsable(false)] DQ_LO_LIMIT = DataQualityLow, [Browsable(false)] DATA_QUALITY_LOW = DataQualityLow, [Browsable(false)] DATA_QUALITY_LOWEST = DataQualityLow,
            [Browsable(false)] DQ_HIGH = DataQualityHigh, [Browsable(false)] DQ_HI_LIMIT = DataQualityHigh,
            [Browsable(false)] Average = Mean,
            [Browsable(false)] MaxOut = Maximum,
            [Browsable(false)] MinOut = Minimum,
            [Browsable(false)] StdDev = StdDeviation,
        }

        /// <summary>The limit status values of the warning band and of the alarm band.</summary>
        public enum LimitsState
        {
            LIMITS_OK = 0,
            LIMITS_WARNING_START = 1,
            LIMITS_WARNING_END = 2,
            LIMITS_ALARM_START = 3,
            LIMITS_ALARM_END = 4
        }

        /// <summary>Bands of a channel's limit status: below NOMINAL within limits, below DELTA_HIGH a warning, then an alarm.</summary>
        public enum RTLimit
        {
            NOMINAL = 1,
            DELTA_HIGH = 3
        };

        /// <summary>
        /// Resolves the field's handle and type. It reuses this instance's reader for that type or
        /// creates one. An entry is appended even on failure, keeping indices aligned. Init ignores
        /// the return value.
        /// </summary>
        bool AddField(RTField idxField)
        {
            var idx = new RTFieldReaderInfo(null, -1);

            RDB.FieldType type = RDB.FieldType.NO_TYPE;
            short len = 0;
            int h = -1;

            string sField = GetFieldName(idxField);
            bool bResult = (0 == RDB.RDBGetHandleEx(_Name, sField, ref type, ref len, ref h));

            if (bResult)
            {
                //find suitable reader
                RDBReaderHelper rdr = null;
                if (false == _Readers.ContainsKey(type))
                {
                    rdr = RDBReaderHelper.Create(type, 1, -1, -1/* always create new reader on cough*/);
                    _Readers.Add(type, rdr);
                }
                else
                {
                    rdr = _Readers[type];
                }
                int hdl = rdr.AddHandle(h, true/*allow rdb duplicates*/);
                idx = new RTFieldReaderInfo(rdr, hdl);
            }

            // Appended whether or not the handle was found; a missing field leaves (null, -1).
            _ReaderFields.Add(idx);

            return bResult;
        }

        /// <summary>
        /// Each numeric step runs only if every earlier one succeeded. A missing dEU, units label,
        /// decimal point or LimitStatus handle makes Init fail and Create return null. Flags are
        /// read in any case.
        /// </summary>
        bool Init(int iGlobalBufferInstance)
        {
            if (string.IsNullOrEmpty(this._Name))
            {
                return (false);
            }

            // Clearing first keeps position i of _ReaderFields equal to RTField i.
            _ReaderFields.Clear();
            _Readers.Clear();

            {
                // The label comes from the system setting, whatever kind of channel this is;
                // failure here does not fail Init.
                float fld = 0;
                if (0 == RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref fld))
                {
                    this.UpdateLabel(RDB.GetLabelField(fld));
                }
            }

            _hStringValueIndex = -1;
            _hDoubleValueIndex = -1;
            _hGlobalLimitStatusIndex = -1;

            //String Value
            RDB.FieldType type = RDB.FieldType.NO_TYPE;
            short len = 0;
            // A channel with a "String Value" field is treated as a string channel. None of the
            // numeric handles, units or reader fields are set up for it.
            bool bResult = (0 == RDB.RDBGetHandleEx(this._Name, "String Value", ref type, ref len, ref _hStringValue));

            if (bResult)
            {
                if(null != _SharedStringReader)
                {
                    _hStringValueIndex = _SharedStringReader.AddHandle(_hStringValue);
                }
                _nLongStrMaxLen = RDB.RDBGetLongStringMaxLen(this._Name);
            }
            else
            {//continue checking that it is a numeric field
                //Get dEU HANDLE        
                short ts = 0;
                float fv = 0;
                RDB.RDBGetHandle(this._Name, "dEU", ref ts, ref _hDoubleValue);
                // RDBGetHandle's return code is not used; success is judged only by whether the
                // handle changed from -1.
                bResult = (-1 == _hDoubleValue)? false:  true;
                if(bResult)
                {
                    if (null != SharedDoubleReader)
                    {
                        _hDoubleValueIndex = SharedDoubleReader.AddHandle(_hDoubleValue);
                    }
                    // A missing units label fails the whole numeric setup, even though the dEU
                    // handle was found.
                    bResult = (0 == RDB.RDBGetHandleRead(this._Name, "Units Label", sbScratch));
                    if (bResult)
                    {
                        _UnitsDefault = sbScratch.ToString();
                        fv = 4; // RealtimeData[voSysDisplayUnitsType].EU
                        RDB.RDBGetHandleRead("voSysDisplayUnitsType", "EU", ref fv);
                        this.UpdateUnits((int)fv);
                        sbScratch.Clear();
                    }
                    // Not checked. If this field is absent the handle stays -1 and Write(double)
                    // returns false.
                    RDB.RDBGetHandle(this._Name, "Pending dEU", ref ts, ref _hDoubleValueWrite);
                }
                
                //Get precision
                if (bResult)
                {
                    // fv is reused here for "Decimal Point", which is truncated to an int digit
                    // count.
                    bResult = (0 == RDB.RDBGetHandleRead(_Name, "Decimal Point", ref fv));
                    if (bResult)
                    {
                        this._PrecisionDefault = (int)fv;
                        _NumericFormat = String.Format("{0}{1}", NumericFormatType, _PrecisionDefault);
                        _NumericFormatSci = String.Format("{0}{1}", NumericFormatTypeSci, _PrecisionDefault);
                    }
                }

                //LimitStatus
                if (bResult)
                {
                    // The same global channel for every instance; its dEU is needed by
                    // LimitsActive.
                    bResult = (0 == RDB.RDBGetHandle("LimitStatus", "dEU", ref ts, ref _hGlobalLimitStatus));
                    if (bResult && null != SharedDoubleReader)
                    {
                        _hGlobalLimitStatusIndex = SharedDoubleReader.AddHandle(_hGlobalLimitStatus);
                    }
                }

                //Flags
                short flags = 0;
                if (0 == RDB.RDBGetHandleRead(_Name, "Flags", ref flags))
                {
                    this._Flags = (RDB.Flags)flags;
                }

                if (bResult)
                {
                    // Registers the 16 RTField entries only after every earlier step succeeded;
                    // otherwise _ReaderFields stays empty.
                    for (int i = 0; i < (int)RTField.Count; ++i)
                    {
                        AddField((RTField)i);
                    }
                }
            }
            // A failed Init never resolves a buffer handle.
            this.GlobalBufferInstance = bResult? iGlobalBufferInstance : -1;
            return (bResult);
        }

        // Helper functions - decimal assignment
        void SetBit(ref int bits, int whichBit, bool bSet=true)
        {
            // Example: with bits = 0b0101 and whichBit = 1, the mask is 2; setting gives 0b0111,
            // and clearing bit 0 gives 0b0100.
            int bitValue = 1 << whichBit;
            bits = bSet ? bits | bitValue : bits & ~bitValue;
        }

        // Helper functions - Field values
        object GetFieldValue(RTField field)
        {
            // Returns the boxed value from the field's reader as of its last ReadMany. A string
            // channel, or a field the channel lacks, gives null.
            if(this.IsString)
            {
                return null;
            }

            object oResult = null;
            // This index assumes Init filled every slot; Create only returns instances whose Init
            // succeeded.
            var idx = _ReaderFields[(int)field];
            if (-1 != idx._idx && null != idx._rdr)
            {
                oResult = idx._rdr.Value(idx._idx);
            }

            return oResult;
        }
        /// <summary>A field as a double (read as whatever number type it has).</summary>
        public bool GetFieldValue(RTField field, ref double dValue, bool bUnitsConvert = false, bool throwException = false)
        {
            dValue = 0.0;
            var _value = GetFieldValue(field);
            // Accepts float, double, short or int. A missing field counts as success with 0. Any
            // other type returns false, or throws InvalidCastException when throwException is set.
            if (!(_value is float || _value is double || _value is short || _value is int))
            {
                if (throwException && _value != null) throw new InvalidCastException();
                return _value == null;
            }
            dValue = Convert.ToDouble(_value);
            if (bUnitsConvert) dValue = UnitsConvert(dValue);
            return true;
        }

        public bool GetFieldValue(RTField field, ref float flValue, bool bUnitsConvert=false, bool throwException=false)
        {
            bool bResult = true;
            flValue = 0.0f;

            try
            {
                var _value = GetFieldValue(field);
                if(null != _value)
                {
                    // This is an unboxing cast, so only a boxed float succeeds. A boxed double,
                    // int or short throws InvalidCastException, which gives false or is rethrown.
                    // Units conversion runs in double and is narrowed back.
                    flValue = (float)_value;
                    if(bUnitsConvert)
                    {
                        flValue = (float)UnitsConvert(flValue);
                    }
                }
            }
            catch(InvalidCastException)
            {
                if (throwException) throw;
                bResult = false;
            }
            return (bResult);
        }

        public bool GetFieldValue(RTField field, ref short siValue)
        {
            bool bResult = true;
            siValue = 0;

            try
            {
                var _value = GetFieldValue(field);
                if(null != _value)
                {
                    // Unboxes only an exact short, reading the field a second time. A missing
                    // field leaves 0 and returns true.
                    siValue = (short)GetFieldValue(field);
                }
            }
            catch(InvalidCastException)
            {
                bResult = false;
            }
            return (bResult);
        }

        public bool GetFieldValue(RTField field, ref string sValue)
        {
            bool bResult = true;
            sValue = "----";

            try
            {
                var _value = GetFieldValue(field);
                if(null != _value)
                {
                    // A missing field leaves "----" and returns true; a non-string value returns
                    // false.
                    sValue = (String)GetFieldValue(field);
                }
            }
            catch(InvalidCastException)
            {
                bResult = false;
            }
            return (bResult);
        }

        /// <summary>
        /// String channels read the long string when a capacity is set, otherwise the shared
        /// reader, and fall back to a direct read if that gives null. Numeric channels refresh the
        /// value, the extremes and the global limit status. This method calls ReadMany only on this
        /// instance's own per-type readers; values from the shared readers are taken as they stand.
        /// </summary>
        public bool OnUpdateData()
        {
            bool bResult = true;

            //Is Variant string?
            if (-1 != _hStringValue)
            {
                if (0 < _nLongStrMaxLen)
                {
                    _StringValue = RDB.RDBReadLongString(_hStringValue, _nLongStrMaxLen);
                }
                else
                {
                    if (_hStringValueIndex >= 0)
                    {
                        _StringValue = _SharedStringReader.GetValue(_hStringValueIndex);
                    }
                    if (null == _StringValue)
                    {
                        RDB.RDBRead(_hStringValue, ref _StringValue);
                    }
                }
            }
            else if (-1 != _hDoubleValue)
            {
                if (_hDoubleValueIndex >= 0)
                {
                    _dEU = SharedDoubleReader.GetValue(_hDoubleValueIndex);
                    if (Flags.HasFlag(RDB.Flags.UINT64))
                    {
                        _uliEU = SharedDoubleReader.ValueUInt64(_hDoubleValueIndex);
                    }
                    else if (Flags.HasFlag(RDB.Flags.INT64))
                    {
                        _liEU = SharedDoubleReader.ValueInt64(_hDoubleValueIndex);
                    }
                }
                else
                {
                    RDB.RDBReadDouble(_hDoubleValue, ref _dEU);
                }

                // Example: with min 5 and max 8, a sample of 3 sets min to 3 and a sample of 10
                // sets max to 10. After a reset, both start at the current sample.
                if (_ResetMinMax)
                {
                    _dEUmin = _dEUmax = _dEU;
                    _ResetMinMax = false;
                }
                else if (_dEU < _dEUmin)
                {
                    _dEUmin = _dEU;
                }
                if (_dEU > _dEUmax)
                {
                    _dEUmax = _dEU;
                }

                //RealtimeValue.LimitsActive automatically gets read

                //Limit Status
                if (_hGlobalLimitStatusIndex >= 0)
                {
                    _GlobalLimitStatus = SharedDoubleReader.GetValue(_hGlobalLimitStatusIndex);
                }
                else
                {
                    // The direct read is used when the handle is not registered with the shared
                    // reader.
                    RDB.RDBReadDouble(_hGlobalLimitStatus, ref _GlobalLimitStatus);
                }
            }

            //Update all fields
            foreach (RDBReaderHelper rr in _Readers.Values)
            {
                // A non-zero ReadMany result marks the update as failed but does not stop the
                // other readers.
                if (0 != rr.ReadMany())
                {
                    bResult = false;
                }
            }

            return bResult;
        }

        //Do not change CircBuffPtr,nPoints
        /// <param name="CircBufferSecsLast"></param>
        /// <param name="CircBufferNanoSecsLast"></param>
        /// <param name="nPoints"></param>
        /// <param name="CircBuffPtr">MUST be marshalled pinned IntPtr</param>
        public int OnUpdateDataBuffered(UInt32 CircBufferSecsLast, UInt32 CircBufferNanoSecsLast, int nPoints, IntPtr CircBuffPtr)
        {
            // An unbuffered channel returns 0 without refreshing anything. Otherwise current
            // values are refreshed, then up to nPoints samples are copied into the caller's pinned
            // buffer. With a non-zero time, only samples since that time are copied; with 0, every
            // stored sample is.
            if (false == IsBuffered)
            {
                return 0;
            }

            int nReturnedPoints = 0;
            OnUpdateData();
            if (0 != CircBufferSecsLast)
            {
                RDB.GBMReadChannelSince(_CircBufferHandle, CircBufferSecsLast, CircBufferNanoSecsLast, nPoints, ref nReturnedPoints, CircBuffPtr);
            }
            else
            {
                RDB.GBMReadChannelAll(_CircBufferHandle, nPoints, ref nReturnedPoints, CircBuffPtr);
            }

            return nReturnedPoints;
        }
        
        internal bool Write(double dValue, bool CopyToEU)
        {
            bool bResult = false;
            if (-1 != _hDoubleValueWrite)
            {
                // The inverse of UnitsConvert: with gain 1.8 and offset 32, an input of 212 is
                // stored as 100.
                double dValueEU = (dValue - _UnitsOffset) / _UnitsGain;
                bResult = (0 == RDB.RDBWriteDouble(_hDoubleValueWrite, ref dValueEU));
                // The value is copied to dEU only after the pending write succeeds, and only when
                // the caller asks for it.
                if (bResult & CopyToEU)
                {
                    bResult = (0 == RDB.RDBWriteDouble(_hDoubleValue, ref dValueEU));
                }
            }
            return bResult;
        }

        internal bool Write(ulong uliValue)
        {
            bool bResult = false;
            if (-1 != _hDoubleValue)
            {
                // Writes the raw 8 bytes to dEU, skipping both units conversion and the pending
                // field.
                bResult = (0 == RDB.RDBWrite(_hDoubleValue, ref uliValue, sizeof(ulong)));
            }
            return bResult;
        }

        internal bool Write(long liValue)
        {
            bool bResult = false;
            if (-1 != _hDoubleValue)
            {
                bResult = (0 == RDB.RDBWrite(_hDoubleValue, ref liValue, sizeof(long)));
            }
            return bResult;
        }

        public class ClipRange
        {
            public double Min;
            public double Max;
            public ClipRange(double dMin, double dMax)
            {
                this.Min = dMin;
                this.Max = dMax;
            }
        };

        /// <summary>
        /// Bounds come from LowEU/HighEU in display units, or from cr. When both bounds are 0 the
        /// check is skipped. Example: with bounds 0 and 100 and clipping on, 150 becomes 100.
        /// </summary>
        public string ValidateInput(ref UInt64 dValueIn, ClipRange cr = null)
        {
            string ss = null;

            Decimal dValue = new Decimal(dValueIn);
            Decimal dLo;
            Decimal dHi;

            if (null == cr)
            {
                float fLo = 0;
                this.GetFieldValue(RealtimeValue.RTField.LowEU, ref fLo, true);
                dLo = new Decimal(fLo);

                float fHi = 0;
                this.GetFieldValue(RealtimeValue.RTField.HighEU, ref fHi, true);
                dHi = new Decimal(fHi);
            }
            else
            {
                dLo = new Decimal(cr.Min);
                dHi = new Decimal(cr.Max);
            }

            // The out-of-range test runs first; the clamp below then picks whichever bound the
            // value reached.
            if ((!((dValue >= dLo) && (dValue <= dHi))) && ((dLo != 0) || (dHi != 0)))
            {
                if (ClipInputValue)
                {
                    if (dValue >= dHi)
                    {
                        dValueIn = (UInt64)dHi;
                    }
                    if (dValue <= dLo)
                    {
                        dValueIn = (UInt64)dLo;
                    }
                }
                else
                {
                    ss = String.Format(Resources.ERROR_INPUT_OUT_OF_RANGE, dLo, dHi);
                }
            }

            return ss;
        }

        /// <summary>
        /// Same as the UInt64 version. Example: with bounds -50 and 50 and clipping on, -80 becomes
        /// -50.
        /// </summary>
        public string ValidateInput(ref Int64 dValueIn, ClipRange cr = null)
        {
            string ss = null;

            Decimal dValue = new Decimal(dValueIn);
            Decimal dLo;
            Decimal dHi;

            if (null == cr)
            {
                float fLo = 0;
                this.GetFieldValue(RealtimeValue.RTField.LowEU, ref fLo, true);
                dLo = new Decimal(fLo);

                float fHi = 0;
                this.GetFieldValue(RealtimeValue.RTField.HighEU, ref fHi, true);
                dHi = new Decimal(fHi);
            }
            else
            {
                dLo = new Decimal(cr.Min);
                dHi = new Decimal(cr.Max);
            }

            if ((!((dValue >= dLo) && (dValue <= dHi))) && ((dLo != 0) || (dHi != 0)))
            {
                if (ClipInputValue)
                {
                    if (dValue >= dHi)
                    {
                        dValueIn = (Int64)dHi;
                    }
                    if (dValue <= dLo)
                    {
                        dValueIn = (Int64)dLo;
                    }
                }
                else
                {
                    ss = String.Format(Resources.ERROR_INPUT_OUT_OF_RANGE, dLo, dHi);
                }
            }

            return ss;
        }

        /// <summary>
        /// Same rules in double. Example: with bounds -10 and 50, 75 becomes 50 when clipping is
        /// on; otherwise the value is unchanged and a message naming both bounds is returned.
        /// </summary>
        public string ValidateInput(ref double dValue, ClipRange cr = null)
        {
            string ss = null;

            double lo;
            double hi;

            if (null == cr)
            {
                float fLo = 0;
                this.GetFieldValue(RealtimeValue.RTField.LowEU, ref fLo, true);
                lo = fLo;
                float fHi = 0;
                this.GetFieldValue(RealtimeValue.RTField.HighEU, ref fHi, true);
                hi = fHi;
            }
            else
            {
                lo = cr.Min;
                hi = cr.Max;
            }

            if ((!((dValue >= lo) && (dValue <= hi))) && (lo != 0 || hi != 0))
            {
                if (ClipInputValue)
                {
                    if (dValue >= hi)
                    {
                        dValue = hi;
                    }
                    if (dValue <= lo)
                    {
                        dValue = lo;
                    }
                }
                else
                {
                    ss = String.Format(Resources.ERROR_INPUT_OUT_OF_RANGE, lo, hi);
                }
            }
            return ss;
        }

        /// <summary>
        /// A clipped value is written as clipped. An error message means nothing is written. The
        /// write goes to both the pending field and dEU.
        /// </summary>
        internal bool WriteInput(double dValue, ClipRange cr = null)
        {
            bool bResult = string.IsNullOrEmpty(this.ValidateInput(ref dValue, cr));
            if (bResult)
            {
                bResult = Write(dValue, true);
            }
            return bResult;
        }

        /// <summary>
        /// Uses the long-string write when Init found a long-string capacity; otherwise a plain
        /// string write.
        /// </summary>
        internal bool Write(string sValue)
        {
            bool bResult = false;
            if (_nLongStrMaxLen > 0)
            {
                bResult = (0 == RDB.RDBWriteLongString(_hStringValue, sValue, _nLongStrMaxLen));
            }
            else
            {
                bResult = (0 == RDB.RDBWrite(_hStringValue, sValue));
            }
            return bResult;
        }

        public bool Write(object o, bool CopyToEU = true)
        {
            // Checks run in this order. A string is accepted only on a string channel, and 64-bit
            // integers need the matching flag and exact boxed type. Any double goes through the
            // units path. Other types, such as int or float, return false.
            if (this.IsString && o is string)
            {
                return Write(o as string);
            }
            else if (_Flags.HasFlag(RDB.Flags.UINT64) && o is UInt64)
            {
                return Write((UInt64)o);
            }
            else if (_Flags.HasFlag(RDB.Flags.INT64) && o is Int64)
            {
                return Write((Int64)o);
            }
            else if (o is double)
            {
                return Write((double)o, CopyToEU);
            }

            return false;
        }

        /// <summary>
        /// Set once Init finds the "String Value" field; numeric channels keep -1.
        /// </summary>
        public bool IsString { get { return (-1 != _hStringValue); } }

        public bool AreDiff(double v1, double v2)
        {
            // The threshold is half a unit in the channel's default last digit. With 2 digits it
            // is 0.005, so 1.230 and 1.240 differ while 1.231 and 1.233 do not.
            return Math.Abs(v1 - v2) > (0.5 * Math.Pow(10, -_PrecisionDefault));
        }

        public void UpdateDefaultUnits()
        {
            // Rereads the units label into its own 33-character buffer rather than the shared
            // scratch buffer.
            StringBuilder sb = new StringBuilder(33);
            RDB.RDBGetHandleRead(_Name, "Units Label", sb);
            _UnitsDefault = sb.ToString();
            // Assigning UnitSystem to itself reruns its setter, recomputing the display type and
            // the conversion from the new default units.
            this.UnitSystem = _UnitSystem;
        }
    }
}

/*
 * Holds one tab-separated limit line for a channel: a label, four threshold values, their actions
 * and ignore times, a delay, an active flag and two tagged warning ignore times. Each of these is
 * read and written by position in the inherited field list. The constructor splits the line and
 * asks the channel database (RDB) for the channel type to set the digital flag. SetDefault fills a
 * fresh row either with fixed digital values or with per-channel defaults read from RDB. Setters
 * write by index, notify and mark the row dirty; CreateUpdateUndo turns incoming channel values
 * into one undo record; the Validate methods check each threshold against its neighbours.
 */
using Console.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SolutionData
{
    public class LimitRow : DelimitedFieldRow
    {
        /// <summary>
        /// Owning limit file; its DefaultLim flag decides whether a non-numeric threshold counts as
        /// an error, and it is handed to the undo record.
        /// </summary>
        public Limit Parent { get; set; }

        // Definition of Constants
        public static int LIMCHAN_IN_DEFAULT_ONLY = 1;
        /// <summary>
        /// The three LIMCHAN values span -1 to 1, the only range LimitChanInGroupStatus keeps.
        /// </summary>
        public static int LIMCHAN_IN_GROUP_ONLY = -1;
        public static int LIMCHAN_IN_GROUP_AND_DEFAULT = 0;

        /// <summary>
        /// Separator used both to split the incoming line and to rebuild it in Line and ToString.
        /// </summary>
        public const char FieldSeparator = '\t';

        /// <summary>
        /// Positions of each value in the split line, so a line "Chan1\t0\t10\t90\t100" gives Label
        /// "Chan1", LowLimit "0", LowWarning "10", HighWarning "90" and HighLimit "100".
        /// </summary>
        public static int IDX_FIELD_LABEL = 0;
        public static int IDX_FIELD_LOWLIMIT = 1;
        public static int IDX_FIELD_LOWWARNING = 2;
        public static int IDX_FIELD_HGHWARNING = 3;
        public static int IDX_FIELD_HIGHLIMIT = 4;
        public static int IDX_FIELD_LOWLIMITIGNORETIME = 5;
        public static int IDX_FIELD_HIGHLIMITIGNORETIME = 6;
        public static int IDX_FIELD_LOWLIMITACTION = 7;
        public static int IDX_FIELD_LOWWARNINGACTION = 8;
        public static int IDX_FIELD_HIGHWARNINGACTION = 9;
        public static int IDX_FIELD_HIGHLIMITACTION = 10;
        public static int IDX_FIELD_DELAY = 11;
        public static int IDX_FIELD_ACTIVE = 12;
        public static int IDX_FIELD_LOWWARNINGIGNORETIME = 13;
        public static int IDX_FIELD_HIGHWARNINGIGNORETIME = 14;

        /// <summary>
        /// Held only in memory, never written to the line; the setter clamps it into the LIMCHAN
        /// range.
        /// </summary>
        private int _ChanInGroupStatus;
        private bool _InLimGroupFile;
        /// <summary>
        /// Set by UpdateType from the channel type, so it follows the label at construction or
        /// SetDefault, not later edits of Label.
        /// </summary>
        private bool _IsDigital;

        /// <summary>
        /// Splits the line into fields before UpdateType runs, because UpdateType reads Label from
        /// field 0; dirty is assigned last so that setting up the row does not leave it marked
        /// dirty unless asked.
        /// </summary>
        public LimitRow(Limit Parent, string Line, bool dirty = false)
        {
            this.Parent = Parent;

            _Fields = new List<string>(Line.Split(FieldSeparator));

            UpdateType();
            IsDirty = dirty;
        }

        /// <summary>
        /// Fixed thresholds and "None" actions for digital inputs; these four threshold values are
        /// the ones IsHighLimit tests for.
        /// </summary>
        private void FillDigitalInputLimitsDefault()
        {
            LowLimit = "-2";
            LowWarning = "-2";
            HighWarning = "1";
            HighLimit = "1";
            LowLimitAction = "None";
            LowWarningAction = "None";
            HighWarningAction = "None";
            HighLimitAction = "None";
            LowLimitIgnoreTime = "0.0";
            HighLimitIgnoreTime = "0.0";
        }

        /// <summary>
        /// Same fixed values as for digital inputs, kept as a separate branch of SetDefault.
        /// </summary>
        private void FillDigitalOutputLimitsDefault()
        {
            LowLimit = "-2";
            LowWarning = "-2";
            HighWarning = "1";
            HighLimit = "1";
            LowLimitAction = "None";
            LowWarningAction = "None";
            HighWarningAction = "None";
            HighLimitAction = "None";
            LowLimitIgnoreTime = "0.0";
            HighLimitIgnoreTime = "0.0";
        }

        /// <summary>
        /// Compares each incoming named channel value with the current field and collects (property
        /// name, old, new) triples; Force takes every value present. Names missing from Values are
        /// skipped. Returns null when nothing differs, otherwise one undo record holding all
        /// changes, created against Parent.
        /// </summary>
        public UndoPropertyChangeMany CreateUpdateUndo(DBFile.ChannelValues Values, bool Force = false)
        {
            string Value = "";
            List<Tuple<string, string, string>> Modified = new List<Tuple<string, string, string>>();

            // Writes into the outer Value through TryGetValue, so Value must be read right after
            // each call.
            Action<string, string, string> CheckAndSetValue = (FieldName, OldValue, PropName) =>
            {
                if (Values.TryGetValue(FieldName, out Value))
                {
                    if (Force || !DBFile.AreFieldsEqual(FieldName, OldValue, Value))
                    {
                        Modified.Add(new Tuple<string, string, string>(PropName, OldValue, Value));
                    }
                }
            };

            CheckAndSetValue("Low Limit", LowLimit, "LowLimit");
            CheckAndSetValue("Low Warning", LowWarning, "LowWarning");
            CheckAndSetValue("High Limit", HighLimit, "HighLimit");
            CheckAndSetValue("High Warning", HighWarning, "HighWarning");
            CheckAndSetValue("Low Limit Action", LowLimitAction, "LowLimitAction");
            CheckAndSetValue("Low Warning Action", LowWarningAction, "LowWarningAction");
            CheckAndSetValue("High Limit Action", HighLimitAction, "HighLimitAction");
            CheckAndSetValue("High Warning Action", HighWarningAction, "HighWarningAction");
            CheckAndSetValue("Low Limit Ignore Time", LowLimitIgnoreTime, "LowLimitIgnoreTime");
            CheckAndSetValue("High Limit Ignore Time", HighLimitIgnoreTime, "HighLimitIgnoreTime");

            // The active flag is stored as "Active"/"Inactive" but compared as "1"/"0"; the
            // incoming value is parsed as a number and anything above 0.5 means active, e.g. "1"
            // gives "Active", while "0" or unparseable text gives "Inactive".
            if (Values.TryGetValue("Limits Active", out Value))
            {
                // Case-insensitive, so "active" in the field also counts as "1".
                string com = (string.Compare("Active", Active, true) == 0) ? "1" : "0";
                if (Force || !DBFile.AreFieldsEqual("Limits Active", com, Value))
                {
                    double active = 0;
                    double.TryParse(Value, out active);
                    Value = (active > 0.5) ? "Active" : "Inactive";
                    Modified.Add(new Tuple<string, string, string>("Active", Active, Value));
                }
            }

            UndoPropertyChangeMany undo = null;

            if (Modified.Count > 0)
            {
                undo = new UndoPropertyChangeMany(Parent);

                for (int i = 0; i < Modified.Count; i++)
                {
                    undo.Add(this, Modified[i].Item1, Modified[i].Item2, Modified[i].Item3);
                }
            }

            return undo;
        }

        /// <summary>
        /// Returns the type name as well as setting the digital flag, so SetDefault can pick its
        /// default set without a second lookup; any type name starting with "Digital", in any case,
        /// counts as digital.
        /// </summary>
        private string UpdateType()
        {
            string chanType = RDB.GetChanType((int)RDB.GetChannelType(Label));

            _IsDigital = chanType.StartsWith("Digital", StringComparison.CurrentCultureIgnoreCase);

            return chanType;
        }

        /// <summary>
        /// Each read from RDB starts from a fallback value and resets it when the call returns
        /// non-zero, since the ref value may have been changed by a failed read; fallbacks are 0,
        /// 10, 90 and 100 for the thresholds and 0 for both limit ignore times.
        /// </summary>
        private void UpdateLimitValuesWithDefaults()
        {
            string v = Label;
            float defaultValue = 0;

            if (RDB.RDBGetHandleRead(v, "Low Limit", ref defaultValue) != 0)
                defaultValue = 0;
            // float.ToString uses the current culture, so the stored text follows that culture's
            // decimal separator.
            LowLimit = defaultValue.ToString();

            defaultValue = 10;
            if (RDB.RDBGetHandleRead(v, "Low Warning", ref defaultValue) != 0)
                defaultValue = 10;
            LowWarning = defaultValue.ToString();

            defaultValue = 90;
            if (RDB.RDBGetHandleRead(v, "High Warning", ref defaultValue) != 0)
                defaultValue = 90;
            HighWarning = defaultValue.ToString();

            defaultValue = 100;
            if (RDB.RDBGetHandleRead(v, "High Limit", ref defaultValue) != 0)
                defaultValue = 100;
            HighLimit = defaultValue.ToString();

            defaultValue = 0;
            if (RDB.RDBGetHandleRead(v, "Low Limit Ignore Time", ref defaultValue) != 0)
                defaultValue = 0;
            LowLimitIgnoreTime = defaultValue.ToString();

            defaultValue = 0;
            if (RDB.RDBGetHandleRead(v, "High Limit Ignore Time", ref defaultValue) != 0)
                defaultValue = 0;
            HighLimitIgnoreTime = defaultValue.ToString();

            // Goes through the tagged setters, so the fields hold "LWIT=0" and "HWIT=0".
            LowWarningIgnoreTime = "0";
            HighWarningIgnoreTime = "0";
        }

        /// <summary>
        /// Label is set first because both the type lookup and the RDB default reads use it; Delay
        /// and Active are set the same way for every type.
        /// </summary>
        public void SetDefault(string channelName)
        {
            Label = channelName;

            string chanType = UpdateType();

            if (chanType.Equals("Digital Input", StringComparison.CurrentCultureIgnoreCase))
            {
                FillDigitalInputLimitsDefault();
            }
            else if (chanType.Equals("Digital Output", StringComparison.CurrentCultureIgnoreCase))
            {
                FillDigitalOutputLimitsDefault();
            }
            else
            {
                UpdateLimitValuesWithDefaults();
            }

            Delay = "0.0";
            Active = "Active";
        }

        public string Label
        {
            get
            {
                return GetField(IDX_FIELD_LABEL);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_LABEL, value);
                    NotifyPropertyChanged("Label");
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Two lookups: the label gives the real channel name, and that name gives the customer
        /// name; returns empty when the label is empty or the customer name only repeats the real
        /// name.
        /// </summary>
        public string CustomerName
        {
            get
            {
                string cName = "";
                if (!string.IsNullOrEmpty(Label))
                {
                    StringBuilder RDBValue = new StringBuilder(512);
                    RDB.RDBGetHandleRead(Label, "Channel Name", RDBValue);

                    string realName = RDBValue.ToString();

                    StringBuilder customerName = new StringBuilder(512);
                    RDB.RDBGetHandleRead(realName, "Customer Name", customerName);

                    cName = customerName.ToString();

                    if (cName == realName)
                        cName = "";
                }
                return cName;
            }
        }

        /// <summary>
        /// Returns empty when the alias only repeats the label or the customer name, so callers see
        /// a value only when it adds something.
        /// </summary>
        public string Alias
        {
            get
            {
                string name = "";
                if (!string.IsNullOrEmpty(Label))
                {
                    StringBuilder RDBValue = new StringBuilder(512);
                    RDB.RDBGetHandleRead(Label, "Alias", RDBValue);

                    name = RDBValue.ToString();

                    if (name == Label || name == CustomerName)
                        name = "";
                }
                return name;
            }
        }

        /// <summary>
        /// The buffer holds the longest RDB string plus one; a non-zero return from RDB, or a
        /// module name equal to the label, yields empty.
        /// </summary>
        public string ModuleID
        {
            get
            {
                string modID = "";

                if (!string.IsNullOrEmpty(Label))
                {
                    StringBuilder RDBValue = new StringBuilder(RDB.RDBGetMaxStrLength() + 1);

                    if (RDB.RDBGetModuleName(Label, RDBValue, RDBValue.Capacity) == 0)
                    {
                        modID = RDBValue.ToString();
                        if (modID == Label)
                            modID = "";
                    }
                }

                return modID;
            }
        }

        public string LowLimit
        {
            get
            {
                return GetField(IDX_FIELD_LOWLIMIT);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_LOWLIMIT, value);
                    NotifyPropertyChanged("LowLimit");
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Values outside -1 to 1 are stored as 0, e.g. setting 5 or -3 gives
        /// LIMCHAN_IN_GROUP_AND_DEFAULT.
        /// </summary>
        public int LimitChanInGroupStatus
        {
            get
            {
                return _ChanInGroupStatus;
            }
            set
            {
                _ChanInGroupStatus = value;
                if (value < -1 || value > 1)
                    _ChanInGroupStatus = 0;
            }
        }

        public bool LimitChanInGroupFile
        {
            get
            {
                return _InLimGroupFile;
            }
            set
            {
                _InLimGroupFile = value;
            }
        }

        public string LowWarning
        {
            get
            {
                return GetField(IDX_FIELD_LOWWARNING);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_LOWWARNING, value);
                    NotifyPropertyChanged("LowWarning");
                    IsDirty = true;
                }
            }
        }

        public string HighWarning
        {
            get
            {
                return GetField(IDX_FIELD_HGHWARNING);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_HGHWARNING, value);
                    NotifyPropertyChanged("HighWarning");
                    IsDirty = true;
                }
            }
        }
        

        public string HighLimit
        {
            get
            {
                return GetField(IDX_FIELD_HIGHLIMIT);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_HIGHLIMIT, value);
                    NotifyPropertyChanged("HighLimit");
                    IsDirty = true;
                }
            }
        }

        public string LowLimitIgnoreTime
        {
            get
            {
                return GetField(IDX_FIELD_LOWLIMITIGNORETIME);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_LOWLIMITIGNORETIME, value);
                    NotifyPropertyChanged("LowLimitIgnoreTime");
                    IsDirty = true;
                }
            }
        }
        
        public string HighLimitIgnoreTime
        {
            get
            {
                return GetField(IDX_FIELD_HIGHLIMITIGNORETIME);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_HIGHLIMITIGNORETIME, value);
                    NotifyPropertyChanged("HighLimitIgnoreTime");
                    IsDirty = true;
                }
            }
        }

        public string LowLimitAction
        {
            get
            {
                return GetField(IDX_FIELD_LOWLIMITACTION);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_LOWLIMITACTION, value);
                    NotifyPropertyChanged("LowLimitAction");
                    IsDirty = true;
                }
            }
        }

        public string LowWarningAction
        {
            get
            {
                return GetField(IDX_FIELD_LOWWARNINGACTION);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_LOWWARNINGACTION, value);
                    NotifyPropertyChanged("LowWarningAction");
                    IsDirty = true;
                }
            }
        }

        public string HighWarningAction
        {
            get
            {
                return GetField(IDX_FIELD_HIGHWARNINGACTION);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_HIGHWARNINGACTION, value);
                    NotifyPropertyChanged("HighWarningAction");
                    IsDirty = true;
                }
            }
        }

        public string HighLimitAction
        {
            get
            {
                return GetField(IDX_FIELD_HIGHLIMITACTION);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_HIGHLIMITACTION, value);
                    NotifyPropertyChanged("HighLimitAction");
                    IsDirty = true;
                }
            }
        }
                
        public string Delay
        {
            get
            {
                return GetField(IDX_FIELD_DELAY);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_DELAY, value);
                    NotifyPropertyChanged("Delay");
                    IsDirty = true;
                }
            }
        }
        
        public string Active
        {
            get
            {
                return GetField(IDX_FIELD_ACTIVE);
            }
            set
            {
                if (Label != value)
                {
                    SetField(IDX_FIELD_ACTIVE, value);
                    NotifyPropertyChanged("Active");
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Strips a "TAG=" prefix from a warning ignore time field, e.g. "LWIT= 2.5" gives "2.5";
        /// text without '=' comes back unchanged, and only the first '=' splits.
        /// </summary>
        public static string ParseWarningIgnoreTime(string Text)
        {
            int index = Text.IndexOf('=');

            return index >= 0 ? Text.Substring(index + 1).Trim() : Text;
        }

        public string LowWarningIgnoreTime
        {
            get
            {
                return ParseWarningIgnoreTime(GetField(IDX_FIELD_LOWWARNINGIGNORETIME));
            }
            set
            {
                // A null or empty value clears the field to "" rather than storing a bare "LWIT=".
                bool setField = !string.IsNullOrEmpty(value);
                SetField(IDX_FIELD_LOWWARNINGIGNORETIME, (setField) ? "LWIT=" + value : "");
                NotifyPropertyChanged("LowWarningIgnoreTime");
                IsDirty = true;
            }
        }
        
        public string HighWarningIgnoreTime
        {
            get
            {
                return ParseWarningIgnoreTime(GetField(IDX_FIELD_HIGHWARNINGIGNORETIME));
            }
            set
            {
                bool setField = !string.IsNullOrEmpty(value);
                SetField(IDX_FIELD_HIGHWARNINGIGNORETIME, (setField) ? "HWIT=" + value : "");
                NotifyPropertyChanged("HighWarningIgnoreTime");
                IsDirty = true;
            }
        }


        public bool IsDigital
        {
            get
            {
                return _IsDigital;
            }
        }

        /// <summary>
        /// True only when all four thresholds match the fixed digital defaults (-2, -2, 1, 1),
        /// compared through DBFile.AreFieldsEqual.
        /// </summary>
        public bool IsHighLimit
        {
            get
            {
                return DBFile.AreFieldsEqual("Low Limit", "-2", LowLimit) &&
                    DBFile.AreFieldsEqual("Low Warning", "-2", LowWarning) &&
                    DBFile.AreFieldsEqual("High Warning", "1", HighWarning) &&
                    DBFile.AreFieldsEqual("High Limit", "1", HighLimit);
            }
        }


        /// <summary>
        /// Rebuilds the line from the fields as they stand now, including any fields beyond the
        /// named indexes.
        /// </summary>
        public string Line
        {
            get
            {
                return String.Join(FieldSeparator.ToString(), _Fields);
            }
        }



        public bool IsDirty
        {
            get;
            set;
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < _Fields.Count; i++)
            {
                if (i > 0)
                    sb.Append(FieldSeparator);

                sb.Append(_Fields[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Trims and rejects null or empty text before parsing; double.TryParse uses the current
        /// culture, so "2,5" versus "2.5" depends on locale.
        /// </summary>
        private bool ParseNumber(string Text, ref double Value)
        {
            if (Text != null)
                Text = Text.Trim();

            if (string.IsNullOrEmpty(Text))
                return false;

            return double.TryParse(Text, out Value);
        }

        /// <summary>
        /// Returns null when valid, otherwise an error text. Empty input always fails; non-numeric
        /// input fails only when Parent.DefaultLim is set and is accepted otherwise. Low and High
        /// are neighbouring thresholds, and either may be null or unparseable, in which case that
        /// side is not checked.
        /// </summary>
        private string ValidationHelper(string Value, string Low, string High, string Name, string OutOfRangeError)
        {
            if (Value != null)
                Value = Value.Trim();

            if (string.IsNullOrEmpty(Value))
                return string.Format(Resources.ERR_LIMIT_FIELD_EMPTY, Name);

            double low = double.NaN;
            double high = double.NaN;
            double value = double.NaN;

            if (!ParseNumber(Value, ref value))
                return Parent.DefaultLim ? string.Format(Resources.ERR_LIMIT_NOT_NUMERIC, Name) : null;

            bool outOfRange = false;

            if (Low != null && ParseNumber(Low, ref low))
            {
                if (value < low)
                    outOfRange = true;
            }

            if (High != null && ParseNumber(High, ref high))
            {
                if (value > high)
                    outOfRange = true;
            }

            // Warnings must sit strictly inside their opposite neighbour: with LowLimit "0" and
            // HighWarning "50", ValidateLowWarning("50") passes the plain range check (50 > 50 is
            // false) but fails here because 50 >= 50.
            if (Low != null && High != null && ParseNumber(Low, ref low) && ParseNumber(High, ref high))
            {
                if (Name == "Low Warning" && value >= high)
                    outOfRange = true;

                if (Name == "High Warning" && value <= low)
                    outOfRange = true;
            }

            return (outOfRange) ? OutOfRangeError : null;
        }

        /// <summary>
        /// Together the four checks require LowLimit &lt;= LowWarning &lt; HighWarning &lt;=
        /// HighLimit, each against the stored value of the neighbour.
        /// </summary>
        public string ValidateLowLimit(string Value)
        {
            return ValidationHelper(Value, null, LowWarning, "Low Limit", Resources.ERR_LIMIT_LOW_LIMIT);
        }

        public string ValidateLowWarning(string Value)
        {
            return ValidationHelper(Value, LowLimit, HighWarning, "Low Warning", Resources.ERR_LIMIT_LOW_WARNING);
        }

        public string ValidateHighWarning(string Value)
        {
            return ValidationHelper(Value, LowWarning, HighLimit, "High Warning", Resources.ERR_LIMIT_HIGH_WARNING);
        }

        public string ValidateHighLimit(string Value)
        {
            return ValidationHelper(Value, HighWarning, null, "High Limit", Resources.ERR_LIMIT_HIGH_LIMIT);
        }

        /// <summary>
        /// Accepts any number zero or above; empty, non-numeric or negative text gives the error
        /// formatted with Name.
        /// </summary>
        public string ValidateIgnoreTime(string Text, string Name)
        {
            double value = double.NaN;
            if (!ParseNumber(Text, ref value) || value < 0.0)
                return string.Format(Resources.ERR_LIMIT_IGNORE_TIME, Name);
            return null;
        }
    }
}

/*
 * Represents one channel of a parameters collection as an editable, bindable row whose properties
 * mirror fields of that channel's record in the Console.Shared.RDB store. Load pulls each field
 * from RDB by name and decodes the "User Defined1" number into flag booleans and a setpoint
 * choice; while it runs, IsLoading stops the row from being marked dirty. Each property setter
 * compares the new value with the old one, marks the row dirty, and writes the field back through
 * SetField to RDB and, when a DBFile is known, to that file. It then raises PropertyChanged. Field
 * writes and notifications are skipped while the parent collection is loading. Added and Removed
 * create or delete the channel in RDB and its DBFile, and Find with FindHelper searches the row's
 * string properties and can replace text in them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Console.Shared;

namespace SolutionData
{
    /// <summary>
    /// One channel row; Parent is the owning ParametersCollection, and _DBFile, when set, receives
    /// every field write alongside RDB.
    /// </summary>
    public class ParametersRow : SolutionItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Bit masks packed into the channel's "User Defined1" field; Load decodes them and
        /// UpdateUserDefined1 re-encodes the ones this row edits.
        /// </summary>
        public const int FLAG_EOSPARAM = 0x00000002;
        public const int FLAG_EOSOPERAND = 0x00000004;
        public const int FLAG_ASSIGNABLE = 0x00000008;
        public const int FLAG_USERCHAN = 0x00000010;
        /// <summary>
        /// The voltage, chamber, current, power and profile-peak bits act as one choice:
        /// UpdateUserDefined1 clears all five and sets at most one, from Setpoint.
        /// </summary>
        public const int FLAG_VOLTAGE = 0x00000020;
        public const int FLAG_CHAMBER = 0x00000040;    // Chamber Temp Control
        public const int FLAG_CURRENT = 0x00000080;
        public const int FLAG_POWER = 0x00000100;
        public const int FLAG_DISPLAYABLE = 0x00000200;
        public const int FLAG_PROFILEPEAK = 0x00000400;
        /// <summary>
        /// FLAG_USERCHAN and FLAG_CANTDELETE are only read here (by UserChannel and CanDelete);
        /// UpdateUserDefined1 keeps them because it starts from _Flags.
        /// </summary>
        public const int FLAG_CANTDELETE = 0x00000800;

        /// <summary>
        /// Notifies binding that the property value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //ivars:
        string _ChannelName = "";
        string _TypeName = "";
        string _Description = "";
        string _Units = "";
        string _Decimal = "";
        bool _StepParam;
        bool _StepOp;
        bool _Assignable;
        string _Setpoint = "";
        bool _Displayable;
        bool _Logged;
        bool _Limits;
        string _LowLimit = "";
        string _HighLimit = "";
        int _Flags;
        string _Alias = "";
        string _LowLimitIgnoreTime = "";
        string _HighLimitIgnoreTime = "";

        /// <summary>
        /// Database file holding the channel, or null; when null, edits reach only RDB, IsDirty
        /// does not flag the DB files, and UndoManager is null.
        /// </summary>
        DBFile _DBFile;

        /// <summary>
        /// The name goes straight into the field rather than through ChannelName, so building a row
        /// never renames or looks up a channel in RDB; an empty dbFile leaves _DBFile null.
        /// </summary>
        public ParametersRow(ParametersCollection Parent, string channelName, string typeName, string dbFile = null)
        {
            this.Parent = Parent;
            this.TypeName = typeName;
            if (!String.IsNullOrEmpty(dbFile))
            {
                // The "as" cast gives null when the name is not found or the item is not a DBFile.
                _DBFile = Solution.DBFiles.FindItem(dbFile, FindItemReason.Find) as DBFile;
            }
            _ChannelName = channelName;
        }

        public override ReloadResult Reload()
        {
            // Rows are not reloaded individually; Load is what refreshes them from RDB.
            return ReloadResult.Unsupported;
        }

        /// <summary>
        /// Null or empty input comes back unchanged; otherwise the value is cut to at most
        /// maxLength characters, e.g. "Temperature" with 4 gives "Temp".
        /// </summary>
        public static string Truncate(string value, int maxLength)
        {
            if (String.IsNullOrEmpty(value)) return value;
            return value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }


        /// <summary>
        /// Turns a decimal-place count into a format string: 0 gives "0", 2 gives "2.00", 3 gives
        /// "3.000"; a negative count gives just the number, e.g. "-1".
        /// </summary>
        public static string GetDecimalPointFmtString(int i)
        {
            string dFmt = i.ToString();
            if (i > 0)
            {
                dFmt = dFmt + "." + new String('0', i);
            }
            return dFmt;
        }

        /// <summary>
        /// True only while Load runs; the IsDirty setter ignores every assignment during that time.
        /// </summary>
        bool IsLoading { get; set; }

        /// <summary>
        /// Reads each channel field from RDB into the properties and returns false if any read
        /// failed, while still applying the reads that succeeded. Values are assigned through the
        /// public setters, so notifications and field writes follow the same rules as user edits.
        /// </summary>
        public bool Load()
        {
            IsLoading = true;

            bool bRC = true;
            short t = 0;
            // A return of 0 means the read succeeded; the numeric channel type is then mapped to
            // its type name.
            if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "Channel Type", ref t) == 0)
            {
                TypeName = Console.Shared.RDB.GetChanType(t);
            }
            else
            {
                bRC = false;
            }

            // One buffer, sized to the RDB maximum string length plus one, is reused for every
            // string read below.
            StringBuilder sb = new StringBuilder(Console.Shared.RDB.RDBGetMaxStrLength() + 1);
            if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "Description", sb) == 0)
            {
                Description = sb.ToString();
            }
            else
            {
                bRC = false;
            }
            if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "Units Label", sb) == 0)
            {
                Units = sb.ToString();
            }
            else
            {
                bRC = false;
            }
            float p = 0;
            if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "Decimal Point", ref p) == 0)
            {
                // The stored number is rounded to an integer place count, e.g. 2.0 gives iDecimal
                // 2 and Decimal "2.00".
                int iDecimal = (int)Math.Round(p);
                Decimal = GetDecimalPointFmtString(iDecimal);
            }
            else
            {
                bRC = false;
            }
            // flags stays 0 if the read fails, which clears every option decoded below.
            int flags = 0;
            if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "User Defined1", ref p) == 0)
            {
                // The float is truncated to an int, e.g. 522.0 gives 522 (0x20A).
                flags = (int)p;
            }
            else
            {
                bRC = false;
            }
            Flags = flags;
            // With 0x20A, StepParam (0x2), Assignable (0x8) and Displayable (0x200) come out true
            // and StepOp false.
            StepParam = (flags & FLAG_EOSPARAM) != 0;
            StepOp = (flags & FLAG_EOSOPERAND) != 0;
            Assignable = (flags & FLAG_ASSIGNABLE) != 0;
            Displayable = (flags & FLAG_DISPLAYABLE) != 0;
            // Logged comes from membership in the parent's log order list, not from an RDB field.
            Logged = InLOL;
            // The first matching setpoint bit wins, in this order; if none is set, Setpoint keeps
            // its previous value.
            if ((flags & FLAG_VOLTAGE) != 0)
            {
                Setpoint = "Voltage";
            }
            else if ((flags & FLAG_CHAMBER) != 0)
            {
                Setpoint = "Chamber";
            }
            else if ((flags & FLAG_CURRENT) != 0)
            {
                Setpoint = "Current";
            }
            else if ((flags & FLAG_POWER) != 0)
            {
                Setpoint = "Power";
            }
            else if ((flags & FLAG_PROFILEPEAK) != 0)
            {
                Setpoint = "Profile Peak";
            }

            p = 0;
            if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "Limits Active", ref p) == 0)
            {
                // Any magnitude above 0.001 counts as active, so 1.0 and -1.0 both turn limits on.
                Limits = Math.Abs(p) > 0.001f;
            }
            else
            {
                bRC = false;
            }
            // Limit fields are read only when limits are active; otherwise LowLimit, HighLimit and
            // both ignore times keep their earlier values.
            if (_Limits)
            {
                string lowName = "";
                string highName = "";
                // Array channels keep their limits in the "... Limit Channel" fields, matching the
                // names LowLimit and HighLimit write to.
                if (IsArray)
                {
                    lowName = "Low Limit Channel";
                    highName = "High Limit Channel";
                }
                else
                {
                    lowName = "Low Limit";
                    highName = "High Limit";
                }
                if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, lowName, sb) == 0)
                {
                    LowLimit = sb.ToString();
                }
                else
                {
                    bRC = false;
                }
                if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, highName, sb) == 0)
                {
                    HighLimit = sb.ToString();
                }
                else
                {
                    bRC = false;
                }
                float t2 = 0.0f;
                if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "Low Limit Ignore Time", ref t2) == 0)
                {
                    // The float is widened to double before formatting, e.g. 2.0 gives "2".
                    LowLimitIgnoreTime = ((double)t2).ToString();
                }
                else
                {
                    bRC = false;
                }
                t2 = 0.0f;
                if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "High Limit Ignore Time", ref t2) == 0)
                {
                    HighLimitIgnoreTime = ((double)t2).ToString();
                }
                else
                {
                    bRC = false;
                }
            }
            if (Console.Shared.RDB.RDBGetHandleRead(_ChannelName, "Alias", sb) == 0)
            {
                Alias = sb.ToString();
            }
            else
            {
                bRC = false;
            }

            string dbFile = "";
            // The owning DBFile is found by file name without directory or extension, e.g.
            // "dir/Main.db" is looked up as "Main"; if the call fails or returns an empty path,
            // _DBFile is left as it was.
            if ((Console.Shared.RDB.RDBGetDBFile(_ChannelName, out dbFile) == 0) && !String.IsNullOrEmpty(dbFile))
            {
                string rel = Path.GetFileNameWithoutExtension(dbFile);
                _DBFile = Solution.DBFiles.FindItem(rel, FindItemReason.Find) as DBFile;
            }

            // IsLoading is cleared first so that the IsDirty = false below actually reaches the
            // base class.
            IsLoading = false;
            IsDirty = false;
            return bRC;
        }

        /// <summary>
        /// Writes one named field to RDB as text and mirrors it into the DBFile; does nothing while
        /// the parent collection is loading.
        /// </summary>
        void SetField(string Name, string Value)
        {
            if (IsParentLoading)
            {
                return;
            }
            Console.Shared.RDB.RDBGetHandleWriteUsingString(ChannelName, Name, Value);
            if (_DBFile != null)
            {
                //if value is null or blank on a string function changes the channel from a string to double and breaks. 
                if (Value == null) { Value = ""; }

                _DBFile.ModifyChan(ChannelName, Name, Value);
            }
        }

        /// <summary>
        /// Sets or clears the Field bits in Flags, e.g. Flags 0x0A, Field 0x08 and false give 0x02.
        /// </summary>
        void SetFlag(ref int Flags, int Field, bool Value)
        {
            if (Value)
            {
                Flags |= Field;
            }
            else
            {
                Flags &= (~Field);
            }
        }

        /// <summary>
        /// Rebuilds the flag word from the current booleans and Setpoint, stores it in _Flags and
        /// writes it to "User Defined1". It starts from _Flags so bits not edited here survive; the
        /// field is written even when the value is unchanged.
        /// </summary>
        void UpdateUserDefined1()
        {
            int flags = _Flags;
            SetFlag(ref flags, FLAG_EOSPARAM, _StepParam);
            SetFlag(ref flags, FLAG_EOSOPERAND, _StepOp);
            SetFlag(ref flags, FLAG_ASSIGNABLE, _Assignable);
            SetFlag(ref flags, FLAG_DISPLAYABLE, _Displayable);

            // All five setpoint bits are cleared first so at most one ends up set; an empty or
            // unknown Setpoint leaves none, e.g. "Power" on 0x20A gives 0x30A.
            flags &= ~FLAG_VOLTAGE;
            flags &= ~FLAG_CHAMBER; // Chamber Temp Control
            flags &= ~FLAG_CURRENT;
            flags &= ~FLAG_POWER;
            flags &= ~FLAG_PROFILEPEAK;
            switch (_Setpoint)
            {
                case "Voltage": flags |= FLAG_VOLTAGE; break;
                case "Chamber": flags |= FLAG_CHAMBER; break; // Chamber Temp Control
                case "Current": flags |= FLAG_CURRENT; break;
                case "Power": flags |= FLAG_POWER; break;
                case "Profile Peak": flags |= FLAG_PROFILEPEAK; break;
            }
            _Flags = flags;

            SetField("User Defined1", flags.ToString());
        }

        /// <summary>
        /// Keeps the parent's channel log order list in step with Logged. The channel is added with
        /// "V" when it becomes logged and removed when it stops, and the list is asked for with
        /// true in both cases. Nothing happens when the list already matches or while the parent is
        /// loading.
        /// </summary>
        void UpdateLOL()
        {
            if (IsParentLoading)
            {
                return;
            }

            bool inLOL = InLOL;
            if (_Logged && !inLOL)
            {
                var lol = Parent.GetChannelLOL(true);
                lol.Add(_ChannelName, "V");
                lol.IsDirty = true;
            }
            else if (!_Logged & inLOL)
            {
                var lol = Parent.GetChannelLOL(true);
                lol.Remove(_ChannelName);
                lol.IsDirty = true;
            }
        }

        /// <summary>
        /// Asks for the list with false and treats a null list as "not logged".
        /// </summary>
        bool InLOL
        {
            get
            {
                LogOrderList lol = Parent.GetChannelLOL(false);
                if (lol == null)
                {
                    return false;
                }
                return lol.Find(_ChannelName) != null;
            }
        }

        bool IsArray
        {
            // Only the exact type name "Virtual Output Array" counts as an array; it selects the
            // "... Limit Channel" field names.
            get { return (_TypeName == "Virtual Output Array"); }
        }

        /// <summary>
        /// A row with no parent counts as not loading, so its edits are written through.
        /// </summary>
        bool IsParentLoading
        {
            get
            {
                if (Parent == null)
                {
                    return false;
                }
                return Parent.IsLoading;
            }
        }

        /// <summary>
        /// Creates the channel after the row is added, unless the name is blank or a channel with
        /// that name already exists. The DBFile, when present, gets the channel first, then RDB;
        /// "Maximum Elements" is set to -1 in both.
        /// </summary>
        public void Added()
        {
            if ((ChannelName == null) || (ChannelName.Trim().Length <= 0))
            {
                return;
            }
            if (Console.Shared.PropertyManager.ChannelExists(ChannelName))
            {
                return;
            }

            if (_DBFile != null)
            {
                _DBFile.Add(ChannelName, TypeName);
                _DBFile.ModifyChan(ChannelName, "Maximum Elements", ((short)-1).ToString());
            }

            Console.Shared.RDB.RDBAddChannelByType(ChannelName, TypeName);
            Console.Shared.RDB.RDBGetHandleWrite(ChannelName, "Maximum Elements", (short)-1);

            if (_DBFile != null)
            {
                string fileName = Path.GetFileName(_DBFile.RelativeFilePath);
                string file = "";
                // Walks the RDB database file list until the call returns nonzero. The first path
                // that contains this DBFile's file name, ignoring case, gives the index stored in
                // "Channel DB File Index".
                for (int i = 0; Console.Shared.RDB.RDBGetDBFileByIndex(i, out file) == 0; ++i)
                {
                    if (file.IndexOf(fileName, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        short index = (short)i;
                        Console.Shared.RDB.RDBGetHandleWrite(ChannelName, "Channel DB File Index", index);
                        break;
                    }
                }
            }
            // The channel name cache is cleared so later lookups see the new channel.
            Console.Shared.RDB.ClearChannelNamesCache();
        }

        /// <summary>
        /// Deletes the channel from the DBFile and RDB, clears the name cache and marks the row
        /// dirty; the name is not checked for blank here.
        /// </summary>
        public void Removed()
        {
            if (_DBFile != null)
            {
                _DBFile.DeleteChan(ChannelName);
            }
            Console.Shared.RDB.RDBRemoveChannel(ChannelName);
            Console.Shared.RDB.ClearChannelNamesCache();

            IsDirty = true;
        }

        public ParametersCollection Parent
        {
            // Typed view over the base Collection; null when the collection is not a
            // ParametersCollection.
            get { return Collection as ParametersCollection; }
            set { Collection = value; }
        }

        public override string Name
        {
            // Name is an alias for ChannelName, so renames made through the base type go through
            // the rename rules below.
            get { return ChannelName; }
            set { ChannelName = value; }
        }

		// ReSharper disable once InconsistentNaming
		public string ChannelName
        {
            get
            {
                return _ChannelName;
            }
            set
            {
                if (_ChannelName != value)
                {
					// When both the old and new names are non-empty this is a rename. It is
					// applied only if no channel already has the new name; otherwise the
					// assignment is ignored and the old name stays.
					if (!String.IsNullOrEmpty(_ChannelName) && !String.IsNullOrEmpty(value))
                    {
                        if (!Console.Shared.PropertyManager.ChannelExists(value))
                        {
                            // The rename reaches RDB, then the DBFile's "Channel Name" field; the
                            // name cache is cleared and the channel select dialog is refreshed so
                            // they show the new name.
                            Console.Shared.RDB.RDBRenameChannel(_ChannelName, value);
                            if (_DBFile != null)
                            {
                                _DBFile.ModifyChan(_ChannelName, "Channel Name", value);
                            }
                            Console.Shared.RDB.ClearChannelNamesCache();
                            _ChannelName = value;
                            IsDirty = true;
                            Solution.HandleChannelSelectDlg = Console.Shared.Displays.RefreshSelectChannelDlg();
                        }
                    }
                    else
                    {
                        // Setting a first name, or clearing one, only updates the field; no RDB
                        // channel is touched.
                        _ChannelName = value;
                        IsDirty = true;
                    }
                }
            }
        }

		// ReSharper disable once InconsistentNaming
		public string TypeName
        {
            get { return _TypeName; }
            set
            {
                // Only local state changes here; the RDB channel type is not rewritten, it is used
                // when Added creates the channel.
                if (_TypeName != value)
                {
                    _TypeName = value;
                    IsDirty = true;
                }
            }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                // The text is cut to the RDB maximum string length before the comparison, so an
                // over-long value that truncates to the current one causes no write.
                string description = Truncate(value, Console.Shared.RDB.RDBGetMaxStrLength());
                if (_Description != description)
                {
                    _Description = description;
                    IsDirty = true;
                    SetField("Description", description);
                    NotifyPropertyChanged();
                }
            }
        }

        public string Units
        {
            get { return _Units; }
            set
            {
                if (_Units != value)
                {
                    _Units = value;
                    IsDirty = true;
                    SetField("Units Label", value);
                    NotifyPropertyChanged();
                }
            }
        }


        public string Decimal
        {
            get { return _Decimal; }
            set
            {
                if (_Decimal != value)
                {
                    _Decimal = value;
                    IsDirty = true;
                    // Writes the format string, e.g. "2.00", to "Decimal Point", the same field
                    // Load reads back as a number.
                    SetField("Decimal Point", value);
                    NotifyPropertyChanged();
                }
            }
        }

        public bool StepParam
        {
            get { return _StepParam; }
            set
            {
                if (_StepParam != value)
                {
                    _StepParam = value;
                    IsDirty = true;
                    // Each flag boolean goes through UpdateUserDefined1, which rewrites the whole
                    // "User Defined1" word rather than a single bit.
                    UpdateUserDefined1();
                    NotifyPropertyChanged();
                }
            }
        }

        public bool StepOp
        {
            get
            {
                return _StepOp;
            }
            set
            {
                if (_StepOp != value)
                {
                    _StepOp = value;
                    IsDirty = true;
                    UpdateUserDefined1();
                    NotifyPropertyChanged();
                }
            }
        }

        public bool Assignable
        {
            get
            {
                return _Assignable;
            }
            set
            {
                if (_Assignable != value)
                {
                    _Assignable = value;
                    IsDirty = true;
                    UpdateUserDefined1();
                    NotifyPropertyChanged();
                }
            }
        }

        public string Setpoint
        {
            get { return _Setpoint; }
            set
            {
                // Expected values are "Voltage", "Chamber", "Current", "Power" and "Profile Peak";
                // any other string clears every setpoint bit when the flags are rebuilt.
                if (_Setpoint != value)
                {
                    _Setpoint = value;
                    IsDirty = true;
                    UpdateUserDefined1();
                    NotifyPropertyChanged();
                }
            }
        }

        public bool Displayable
        {
            get
            {
                return _Displayable;
            }
            set
            {
                if (_Displayable != value)
                {
                    _Displayable = value;
                    IsDirty = true;
                    UpdateUserDefined1();
                    NotifyPropertyChanged();
                }
            }
        }

        public bool Logged
        {
            get
            {
                return _Logged;
            }
            set
            {
                if (_Logged != value)
                {
                    _Logged = value;
                    IsDirty = true;
                    // Logged writes no RDB field; it only adds the channel to or removes it from
                    // the log order list.
                    UpdateLOL();
                    NotifyPropertyChanged();
                }
            }
        }

        public bool Limits
        {
            get
            {
                return _Limits;
            }
            set
            {
                if (_Limits != value)
                {
                    _Limits = value;
                    IsDirty=true;
                    // Stored as "1" or "0", which Load reads back as 1.0 or 0.0.
                    SetField("Limits Active", _Limits ? "1" : "0");
                    // When Solution.IsBRIRIBEX is set, both limit action fields get
                    // "CctLimitActionChan" while limits are on and an empty string when off.
                    if (Solution.IsBRIRIBEX)
                    {
                        string action = _Limits ? "CctLimitActionChan" : "";
                        SetField("Low Limit Action", action);
                        SetField("High Limit Action", action);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string LowLimit
        {
            get { return _LowLimit; }
            set
            {
                if (_LowLimit != value)
                {
                    _LowLimit = value;
                    IsDirty = true;
                    // Array channels store this in "Low Limit Channel"; all others store it in
                    // "Low Limit".
                    string name = IsArray ? "Low Limit Channel" : "Low Limit";
                    SetField(name, value);
                    NotifyPropertyChanged();
                }
            }
        }

        public string HighLimit
        {
            get { return _HighLimit; }
            set
            {
                if (_HighLimit != value)
                {
                    _HighLimit = value;
                    IsDirty = true;
                    string name = IsArray ? "High Limit Channel" : "High Limit";
                    SetField(name, value);
                    NotifyPropertyChanged();
                }
            }
        }

        public int Flags
        {
            get { return _Flags; }
            set
            {
                if (_Flags != value)
                {
                    _Flags = value;
                    IsDirty = true;
                    // UpdateUserDefined1 then overrides the editable bits with the current
                    // booleans and Setpoint, so the stored word can differ from what was assigned;
                    // e.g. assigning 0x20 while Setpoint is empty and the booleans are false
                    // stores 0.
                    UpdateUserDefined1();
                }
            }
        }

        /// <summary>
        /// ADVKEY
        /// Numeric value expression that equals a keyword.
        /// Use an ADVKEY Alias when ADVKEY is an address. If ADVKEY is from a W_VARS file, don't specify an ADVKEY Alias
        /// </summary>
        public string Alias
        {
            get { return _Alias; }
            set
            {
                if (_Alias != value)
                {
                    _Alias = value;
                    IsDirty = true;
                    SetField("Alias", value);
                    NotifyPropertyChanged();
                }
            }
        }

        public string LowLimitIgnoreTime
        {
            get { return _LowLimitIgnoreTime; }
            set
            {
                if (_LowLimitIgnoreTime != value)
                {
                    _LowLimitIgnoreTime = value;
                    IsDirty = true;
                    SetField("Low Limit Ignore Time", value);
                    NotifyPropertyChanged();
                }
            }
        }

        public string HighLimitIgnoreTime
        {
            get { return _HighLimitIgnoreTime; }
            set
            {
                if (_HighLimitIgnoreTime != value)
                {
                    _HighLimitIgnoreTime = value;
                    IsDirty = true;
                    SetField("High Limit Ignore Time", value);
                    NotifyPropertyChanged();
                }
            }
        }

		// ReSharper disable once RedundantOverriddenMember
		public override bool IsDirty
        {
            get
            {
                // Dirty state is read from the collection's undo manager, not from a flag kept on
                // the row.
                return Collection.UndoManager.IsDirty;
            }
            set
            {
                // Ignored during Load so reading fields never marks anything changed. True also
                // flags the DB file list and this row's DBFile as needing a save; false does not
                // clear them.
                if (IsLoading)
                {
                    return;
                }
                base.IsDirty = value;
                if (value && _DBFile != null)
                {
                    Solution.DBFiles.IsDirty = true;
                    _DBFile.IsDirty = true;
                }
            }
        }

        public bool UserChannel
        {
            get
            {
                return (_Flags & FLAG_USERCHAN) != 0;
            }
        }

        public bool CanDelete
        {
            get
            {
                // Only user channels without FLAG_CANTDELETE can be deleted, e.g. flags 0x10 give
                // true and 0x810 give false.
                return UserChannel && ((_Flags & FLAG_CANTDELETE) == 0);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name; nothing is raised while the
        /// parent collection is loading.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if ((PropertyChanged != null) && !IsParentLoading)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public override void Find(FindParams Params, List<FindItem> Found)
        {
            FindHelper(Params, Found, "ChannelName", ChannelName);
            // Only ChannelName takes part in a replace; the other text fields are searched only
            // when finding.
            if(!Params.IsReplacing)
            {
                FindHelper(Params, Found, "Description", Description);
                FindHelper(Params, Found, "Units", Units);
                FindHelper(Params, Found, "Decimal", Decimal);
                FindHelper(Params, Found, "LowLimit", LowLimit);
                FindHelper(Params, Found, "HighLimit", HighLimit);
                FindHelper(Params, Found, "Setpoint", Setpoint);
                FindHelper(Params, Found, "Alias", Alias);
            }
        }

        /// <summary>
        /// For each search term, gets match positions from FindChanInLine and either records a find
        /// item or rewrites the value. A rewritten value is assigned through reflection on the
        /// public string property called Name, so that property's own rules decide whether it
        /// takes.
        /// </summary>
        void FindHelper(FindParams Params, List<FindItem> Found, string Name, string Value)
        {
            foreach (string search in Params.SearchText)
            {
                List<int> indexes = Console.Shared.FindHelper.FindChanInLine(Value, search, Params.FindType);
                if ((indexes != null) && (indexes.Count > 0))
                {
                    if (Params.IsReplacing)
                    {
                        string v = Value;
                        Console.Shared.FindHelper.ReplaceChanInLine(ref v, search, Params.ReplaceText, indexes);
                        GetType().GetProperty(Name).SetValue(this, v, null);
                        // The property is read back to confirm the change took, e.g. ChannelName
                        // refuses a name that already exists. Only then are log order lists
                        // updated (when the text differs ignoring case) and the matches counted.
                        if ((string)GetType().GetProperty(Name).GetValue(this, null) == v)
                        {
                            if (!search.Equals(Params.ReplaceText, StringComparison.CurrentCultureIgnoreCase))
                            {
                                Solution.Parameters.UpdateLOL(search, Params.ReplaceText);
                            }
                            // Value carries the new text so the next search term works on the
                            // updated value.
                            Value = v;
                            Params.ReplaceCount += indexes.Count;
                        }
                    }
                    else
                    {
                        Found.Add(new ParametersFindItem(this, Name, Value));
                    }
                }
            }
        }

        /// <summary>
        /// Undo history belongs to the DBFile; rows without one return null.
        /// </summary>
        public override UndoManager UndoManager => _DBFile?.UndoManager;
    }

    /// <summary>
    /// A find hit on a parameters row: the row, the property name, the matched text, and a
    /// description formatted from PARAMETERS_FIND with the channel and property names.
    /// </summary>
    public class ParametersFindItem : FindItem
    {
        public string Name;
        public ParametersRow Row { get { return Item as ParametersRow; } }
        public ParametersFindItem(ParametersRow Row, string Name, string Text)
        {
            this.Item = Row;
            this.Name = Name;
            this.Text = Text;
            this.Description = string.Format(Resources.PARAMETERS_FIND, Row.ChannelName, Name);
        }
    }
}

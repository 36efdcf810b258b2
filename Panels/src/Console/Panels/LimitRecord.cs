/*
 * Binds a channel list to a grid as live rows of RDB field values. LimitRecordCollection holds one
 * LimitRecord per channel and a list of field names: seven required fields followed by user
 * fields. Alloc resolves each record's fields to handles, registers each handle with one
 * RDBReaderHelper shared per field name, and wraps it in a LimitField that remembers its reader
 * and slot. ReadValues refreshes all readers in bulk, and LimitField.Value formats a slot's raw
 * value with unit conversion, limit text or device names. Free releases readers and record fields
 * so Alloc can run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Text;
using System.ComponentModel;

using Console.Shared;
using static Console.Shared.RDB;

namespace Console.Panels
{
    /// <summary>
    /// Rows are LimitRecord objects held in CollectionBase.List; the IBindingList and ITypedList
    /// members expose LimitRecord properties to data binding.
    /// </summary>
    class LimitRecordCollection : System.Collections.CollectionBase, System.ComponentModel.IBindingList, ITypedList
    {
        public LimitsChannelList Channels;

        /// <summary>
        /// Field names in column order: positions 0 to 6 match LimitRecord.RequiredFields, and user
        /// fields start at position 7.
        /// </summary>
        internal List<string> _Fields;

        ListChangedEventHandler listChangedHandler;
        bool _AllowChange = true;

        /// <summary>
        /// Stays true until the first ReadValues after construction or Free, so units and labels
        /// are refreshed once values exist.
        /// </summary>
        bool bFirstReadTime = true;

        UNITSYSTEM _UnitSystem = UNITSYSTEM.SI;
        /// <summary>
        /// One reader per field name, shared by all records; each record's handle takes one slot in
        /// it.
        /// </summary>
        internal Dictionary<string, RDBReaderHelper> _Readers = new Dictionary<string, RDBReaderHelper>();


  
        public LimitRecordCollection(LimitsChannelList chans, List<string> fields)
        {

            _Fields = new List<string>();
            // insert the "specified" fields
            _Fields.Add("Decimal Point");
            _Fields.Add("dEU");
            _Fields.Add("String Value");
            _Fields.Add("Limit Status");
            _Fields.Add("Limits Active");
            _Fields.Add("Units Label");
            _Fields.Add("Data Quality Status");

            // add user fields
            _Fields.AddRange(fields);

            Channels = chans;

            // Removal through binding is allowed only for USER lists, not for group lists.
            _AllowChange = (chans.ListType == LimitsChannelList.CHANLISTTYPE.USER);
        }

        /// <summary>
        /// The finalizer runs Free, so readers are freed even without an explicit call.
        /// </summary>
        ~LimitRecordCollection()
        {
            Free();
        }

        public LimitRecord this[int i] { get { return ((LimitRecord)(List[i])); } }



        public List<string> Fields
        {
            get { return _Fields; }
            set { _Fields = value; }
        }

        public void Add(LimitRecord record)
        {
            List.Add(record);
        }

        /// <summary>
        /// Resolves each record's fields against the circuit given by iCircuitIndex. Fields are
        /// appended to each record's Fields list, so Free should run before a second Alloc. A
        /// failed lookup still appends an empty placeholder, which keeps positions matching
        /// _Fields.
        /// </summary>
        public void Alloc(int iCircuitIndex)
        {
            for (int i = 0; i < Count; i++)
            {
                LimitRecord rec = this[i];

                // Later lookups use this circuit-resolved name rather than Name.
                rec.IndexedName = BcTS.GetBcTSChannelName(rec.Name, iCircuitIndex);

                // for each RDB field in the channel
                for (int i2 = 0; i2 < _Fields.Count; i2++)
                {
                    RDB.FieldType eType = 0;
                    short    iLen = 0;
                    int      iHandle = -1;
                    string   sField = _Fields[i2];

                    // get the field handle
                    short iGetHandleResult = RDBGetHandleEx(rec.IndexedName, sField, ref eType, ref iLen, ref iHandle);
                    if (iGetHandleResult == (short)ERROR.OK)
                    {
                        // On success the handle goes into the field's shared reader, which is
                        // created on first use with the field's data type and scan rate
                        // multiplier. The slot index returned by AddHandle ties the new LimitField
                        // to this record's value.
                        if (!_Readers.Keys.Contains(sField))
                            _Readers.Add(sField, RDBReaderHelper.Create(eType, RDBReaderHelper.GetScanRateMultiplier(_Fields[i2])));

                        // add the handle
                        RDBReaderHelper rdr = _Readers[sField];
                        int iIndex = rdr.AddHandle(iHandle);

                        // create the field item
                        LimitField newField = new LimitField(ref rec, sField, rdr, iIndex);
                        rec.Fields.Add(newField);

                        // A record with a String Value handle reports Value from the string field
                        // instead of dEU.
                        if ("String Value" == sField)
                            rec.IsString = true;

                        continue;
                    }
                    else
                    {
                        // fixed high/low limit channels
                        // it must be a circuit array channel
                        if (sField.CompareTo("Low Limit") == 0 || sField.CompareTo("High Limit") == 0)
                        {
                            // Low and High Limit fields that are missing on the indexed channel
                            // are looked up instead on the circuit channel's Low Limit Channel or
                            // High Limit Channel field.
                            if (BcTS.IsCircuitArrayChannel(rec.Name))
                            {
                                // parse the index
                                string sCircuitIndex = rec.IndexedName.Substring(rec.IndexedName.IndexOf('[') + 1, 
                                        rec.IndexedName.IndexOf(']') - rec.IndexedName.IndexOf('[') - 1);
                                //get the channel without the index
                                string sCircuitName = rec.IndexedName.Substring(0, rec.IndexedName.IndexOf('['));

                                // For an indexed name such as "Ch[3]", the two Substring calls
                                // above give index "3" and circuit name "Ch"; the fixed field
                                // chosen here depends on which limit is wanted.
                                string sFixedField = "Low Limit Channel";
                                if (sField.CompareTo("High Limit") == 0)
                                    sFixedField = "High Limit Channel";

                                // get the field handle
                                if ((iGetHandleResult = RDBGetHandleEx(sCircuitName, sFixedField, ref eType, ref iLen, ref iHandle)) == (short)ERROR.OK)
                                {
                                    // collect the limit history index
                                    int iLimitHistIndex = -1;
                                    if (!int.TryParse(sCircuitIndex, out iLimitHistIndex))
                                        continue;

                                    string sFixedChannel = "";

                                    // read the channel 
                                    RDB.RDBRead(iHandle, ref sFixedChannel);

                                    // Limit fields share one string reader, created with the limit
                                    // history index of the first record that reaches this point;
                                    // the cast below relies on Create returning an
                                    // RDBLimitChannelReader for this form.
                                    if (!_Readers.Keys.Contains(sField))
                                        _Readers.Add(sField, RDBReaderHelper.Create(RDB.FieldType.STR, RDBReaderHelper.GetScanRateMultiplier(_Fields[i2]), -1, iLimitHistIndex));

                                    RDBLimitChannelReader rdr = (RDBLimitChannelReader)_Readers[sField];

                                    // Numeric text read from the fixed field becomes a constant
                                    // limit through AddFixedValue, so "12.5" gives 12.5. Any other
                                    // text is taken as a channel name, and that channel's dEU
                                    // handle is added instead so the limit follows its value.
                                    int iHandle2 = -1;
                                    double dLimitValue = 0.0f;

                                    // try to parse the channel value to a float
                                    // otherwise, we will use it as a channel name
                                    if (!double.TryParse(sFixedChannel, out dLimitValue))
                                    {
                                        // check if it is a circuit array channel
                                        if (BcTS.IsArrayChannel(sFixedChannel))
                                            sFixedChannel = string.Format("{0}[{1}]", sFixedChannel, iLimitHistIndex);

                                        short iFixedType = -1;
                                        // Resolves the dEU field of the limit channel, with the
                                        // circuit index appended for array channels, so "Lim" at
                                        // index 3 becomes "Lim[3]".
                                        RDBGetHandle(sFixedChannel, "dEU", ref iFixedType, ref iHandle2);
                                    }

                                    // if we have a channel whose value we read before
                                    // use the handle instead so it will be updated
                                    if (-1 != iHandle2)
                                        iHandle = rdr.AddHandle(iHandle2);
                                    else
                                        iHandle = rdr.AddFixedValue(dLimitValue);

                                    // create the field item
                                    LimitField newField = new LimitField(ref rec, sField, rdr, iHandle);
                                    rec.Fields.Add(newField);

                                    continue;
                                }
                            }
                        }

                        // A field with no handle gets a LimitField with no reader, which reads as
                        // null, so the record's field positions still line up with _Fields.
                        RDBReaderHelper rdrDummy = null;
                        LimitField emptyField = new LimitField(ref rec, sField, rdrDummy, -1);
                        rec.Fields.Add(emptyField);
                    }
                }
            }

            // Sets each record's display label from the current label type.
            UpdateLabels();
        }

        /// <summary>
        /// Clears every record's fields, frees every reader and re-arms the first-read refresh;
        /// Alloc must run again before values can be read.
        /// </summary>
        public void Free()
        {
            foreach (object o in this)
                ((LimitRecord)o).Fields.Clear();

            foreach (RDBReaderHelper rdr in _Readers.Values)
                rdr.Free();

            _Readers.Clear();

            bFirstReadTime = true;

        }

        /// <summary>
        /// Each reader fetches all its slots in one ReadMany. On the first call after construction
        /// or Free, units and labels are refreshed after each reader, so SetUnitSystem sees the
        /// freshly read Units Label value; later calls only read.
        /// </summary>
        public void ReadValues()
        {
            foreach (RDBReaderHelper rdr in _Readers.Values)
            {
                rdr.ReadMany();
                if (bFirstReadTime)
                {
                    UpdateUnits();
                    UpdateLabels();
                }
            }

            bFirstReadTime = false;
        }

        /// <summary>
        /// Reads the display unit type from the RDB. If that read fails, the previous unit system
        /// is kept and records are left alone; otherwise each record recomputes its gain, offset
        /// and units text.
        /// </summary>
        public void UpdateUnits()
        {
            float iDispUnitsType = 0;
            if (RDB.RDBGetHandleRead("voSysDisplayUnitsType", "EU", ref iDispUnitsType) != (int)RDB.ERROR.OK)
                return;

            _UnitSystem = (UNITSYSTEM)((int)iDispUnitsType);

            // set the display unit type for all records and update their values
            foreach (object o in this)
                ((LimitRecord)o).SetUnitSystem(_UnitSystem);
        }

        /// <summary>
        /// The label type read from the RDB indexes RDB.LabelFields, and each record reads its
        /// label from that field; a failed read leaves all labels unchanged.
        /// </summary>
        public void UpdateLabels()
        {
            float val = 0;
            if  (RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref val) != (int)RDB.ERROR.OK)
                return;

            foreach (object o in this)
                ((LimitRecord)o).SetLabel(RDB.LabelFields[(int)val]);
        }

        /// <summary>
        /// Raises ItemChanged for the record's row, using rec.Index as the position; Index starts
        /// at -1.
        /// </summary>
        internal void OnListChanged(LimitRecord rec)
        {
            if (listChangedHandler != null)
            {
                listChangedHandler(this, new ListChangedEventArgs(ListChangedType.ItemChanged, rec.Index, rec.Index));
            }
        }

        #region ITypedList Members

        /// <summary>
        /// The accessors are ignored. The columns offered are LimitRecord's public properties
        /// sorted by name, so string order puts UserField10 before UserField2.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] accessors)
        {
            // Create a collection of property descriptors.
            ArrayList pdlist = new ArrayList(TypeDescriptor.GetProperties(typeof(LimitRecord)));

            // Sort the list to display the properties in alphabetical order.
            pdlist.Sort(new PropDescComparer());
            PropertyDescriptorCollection pdcoll = new PropertyDescriptorCollection(null);
            // Add the property descriptors from the list to
            // a strongly typed collection.
            for (int i = 0; i < pdlist.Count; i++)
            {
                pdcoll.Add(pdlist[i] as PropertyDescriptor);
            }
            return pdcoll;
        }

        // Compares two PropertyDescriptors by their names.
        private class PropDescComparer : IComparer
        {
            int IComparer.Compare(object a, object b)
            {
                return Comparer.Default.Compare(GetName(a), GetName(b));
            }

            private string GetName(object a)
            {
                return ((PropertyDescriptor)a).Name;
            }

        }

        string ITypedList.GetListName(PropertyDescriptor[] accessors)
        {
            return "";
        }

        #endregion

        #region IBindingList Members

        public object AddNew()
        {
            return null;
        }

        /// <summary>
        /// Binding never edits cells in this collection.
        /// </summary>
        public bool AllowEdit
        {
            get { return false;}
        }

        public bool AllowNew
        {
            get { return false; }
        }

        public bool AllowRemove
        {
            get { return _AllowChange; }
        }

        public event ListChangedEventHandler ListChanged
        {
            add { listChangedHandler += value; }
            remove { listChangedHandler -= value; }
        }

        /// <summary>
        /// Indexing, sorting and searching throw NotSupportedException, and SupportsSorting and
        /// SupportsSearching report false.
        /// </summary>
        public void AddIndex(PropertyDescriptor pd)
        {
            throw new NotSupportedException();
        }

        public void ApplySort(PropertyDescriptor pd, ListSortDirection dir)
        {
            throw new NotSupportedException();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool IsSorted
        {
            get { return false;   }
        }

        public void RemoveIndex(PropertyDescriptor pd)
        {
            throw new NotSupportedException();
        }

        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        public ListSortDirection SortDirection
        {
            get { throw new NotSupportedException(); }
        }

        public PropertyDescriptor SortProperty
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Change notification is delivered by OnListChanged through the handler registered on
        /// ListChanged.
        /// </summary>
        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get {return false;}
        }
        #endregion
        
        /// <summary>
        /// Keeps the seven required fields and replaces the user fields. With 10 names,
        /// RemoveRange(7, 3) drops three before the new list is appended; records pick up the
        /// change only after Free and Alloc.
        /// </summary>
        public void SetUserFields(List<string> fields)  
        {
            // remove the old stuff
            // 7 is specified fields count
            _Fields.RemoveRange(7, _Fields.Count - 7);
            _Fields.AddRange(fields);
        }

    }

    /// <summary>
    /// One value cell of a record: a reader and slot index, plus display flags chosen from the
    /// field name.
    /// </summary>
    [DefaultProperty("Value")]
    class LimitField
    {
        RDBReaderHelper _Reader = null;
        /// <summary>
        /// Bit positions in _Flags; Count equals the number of flags.
        /// </summary>
        internal enum FlagBits
        {
            ApplyLimitColor = 0, ApplyUnitConvDbl, ApplyUnitConvFlt, ApplyPrecision, ShowChannelTypeText, ShowUnitsLabel, 
            ShowLimitText, ShowDeviceText, ShowDQLimitText, ApplyDQLimitColor, Count
        };
        
        LimitRecord _Record;

        int _Flags = 0;

        /// <summary>
        /// Builds the flag mask from the field name. "dEU" sets bits 0, 1 and 3 (value 11) for
        /// limit color, double unit conversion and precision. "Limit Status" sets bits 0 and 6
        /// (value 65). The listed array circuit names get only precision, and unknown names get 0
        /// and show raw values.
        /// </summary>
        static int GetFieldFlags(string sFieldName)
        {
            int iFlag = 0;

            string[] ArrayCircuitFieldNames = new string[] { "EU", "Low Limit", "High Limit", "Low Warning", "High Warning", "High EU", "Low EU" };

            if ("dEU" == sFieldName)
            {
                iFlag |= 1 << (int)FlagBits.ApplyUnitConvDbl;
                iFlag |= 1 << (int)FlagBits.ApplyLimitColor;
                iFlag |= 1 << (int)FlagBits.ApplyPrecision;
            }

            if ("Units Label" == sFieldName)
                iFlag |= 1 << (int)FlagBits.ShowUnitsLabel;
            else if ("Limit Status" == sFieldName)
            {
                iFlag |= 1 << (int)FlagBits.ApplyLimitColor;
                iFlag |= 1 << (int)FlagBits.ShowLimitText;
            }
            else if ("Hardware Configuration" == sFieldName)
                iFlag |= 1 << (int)FlagBits.ShowDeviceText;
            else if ("Channel Type" == sFieldName)
                iFlag |= 1 << (int)FlagBits.ShowChannelTypeText;
            else if ("Data Quality Status" == sFieldName)
            {
                iFlag |= 1 << (int)FlagBits.ShowDQLimitText;
                iFlag |= 1 << (int)FlagBits.ApplyDQLimitColor;
            }
            else if (ArrayCircuitFieldNames.Contains(sFieldName))
                iFlag |= 1 << (int)FlagBits.ApplyPrecision;

            return iFlag;
        }

        /// <summary>
        /// Tests one bit; ShowLimitText is bit 6, so a mask of 65 returns true.
        /// </summary>
        internal bool CheckFlag(FlagBits flag)
        {
            return ((_Flags & (1 << (int)flag)) != 0);
        }

        int _Index = -1;
        /// <summary>
        /// Device names are loaded once, when the first field is created; the record is kept for
        /// unit and limit lookups.
        /// </summary>
        public LimitField(ref LimitRecord r, string sName, RDBReaderHelper reader, int index)
        {
            if (null == _Devices)
                InitDevices();
            
            _Flags = GetFieldFlags(sName);

            _Reader = reader;
            _Index = index;
            _Record = r;
        }

        internal static Dictionary<int, string> _Devices = null;

        /// <summary>
        /// Fills the static device cache once from the native utility, keyed by device index, and
        /// leaves out devices whose info cannot be read; the shared builder is cleared after each
        /// successful read.
        /// </summary>
        static int InitDevices()
        {
            if (null == _Devices)
            {
                _Devices = new Dictionary<int, string>();

                System.Text.StringBuilder text = new System.Text.StringBuilder(1024);

                int iNumDevices = ConsoleNativeUtil.GetNumDevices();

                for (int i = 0; i < iNumDevices; i++)
                {
                    int iType = -1;

                    if (ConsoleNativeUtil.GetDeviceInfo(i, ref iType, text, text.Capacity))
                    {
                        _Devices.Add(i, text.ToString());
                        text.Clear();
                    }
                }
            }

            return _Devices.Count;
        }

        /// <summary>
        /// Limit texts by state; Value uses index 0 for normal, 3 for low limit and 4 for high
        /// limit.
        /// </summary>
        static string[] LimitValues = new string[] {    PanelsResources.ResourceManager.GetString("LIMIT_NORMAL"), 
                                                        PanelsResources.ResourceManager.GetString("LIMIT_LOW_WARNING"), 
                                                        PanelsResources.ResourceManager.GetString("LIMIT_HIGH_WARNING"),
                                                        PanelsResources.ResourceManager.GetString("LIMIT_LOW_LIMIT"),
                                                        PanelsResources.ResourceManager.GetString("LIMIT_HIGH_LIMIT")};

        /// <summary>
        /// The raw slot value from the reader, or null for a placeholder field with no reader.
        /// </summary>
        internal object InternalValue
        {
            get
            {
                if (null == _Reader)
                   return null;

                return _Reader.Value(_Index);
            }
        }

        /// <summary>
        /// Flags are tested in a fixed order and the first match decides the output; a null raw
        /// value returns null before any cast is attempted.
        /// </summary>
        public object Value
        {
            get
            {
                object sRet = InternalValue;

                // we may have an invalid handle
                if (null == sRet)
                    return null;

                if (CheckFlag(FlagBits.ShowUnitsLabel))
                    return _Record.Units;
                else if (CheckFlag(FlagBits.ApplyUnitConvDbl))
                    return _Record.ConvertUnits((double)sRet );
                else if (CheckFlag(FlagBits.ApplyUnitConvFlt))
                    return _Record.ConvertUnits((float)sRet);
                else if (CheckFlag(FlagBits.ShowChannelTypeText))
                {
                    // Channel type codes are unboxed as Int16 and used as keys into
                    // LimitsChannelList.ChannelTypes.
                    System.Int16 index = (System.Int16)sRet;

                    return LimitsChannelList.ChannelTypes[index];
                }
                else if (CheckFlag(FlagBits.ShowDeviceText))
                {
                    // Device codes are unboxed as float, truncated to int and looked up in the
                    // device cache. A known device shows as its name with the code in brackets,
                    // such as "name(2)"; any other code shows "----".
                    string text = "----";

                    // devices are currently always short...
                    int index = (int)(float)sRet;

                    string testval = null;
                    if (_Devices.Keys.Contains(index))
                        testval = _Devices[index];

                    if (null != testval)
                        text = string.Format("{0}({1})", _Devices[index], index);

                    return text;
                }
                else if (CheckFlag(FlagBits.ShowLimitText))
                {
                    string text = "----";

                    float vQualityStatus = (float)sRet;
                    float? vLimitsActive = (float?)_Record.GetInternalValue(LimitRecord.RequiredFields.LimitsActive);

                    object ovLimitsActive = _Record.GetInternalValue(LimitRecord.RequiredFields.LimitsActive);
                    object ovLimitStatus = _Record.GetInternalValue(LimitRecord.RequiredFields.LimitStatus);

                    // The text stays "----" unless both Limits Active and Limit Status have
                    // values. Otherwise the record's value is compared with user fields 1 and 2 as
                    // inclusive low and high limits: with low 10 and high 90, a value of 10 gives
                    // low limit, 90 gives high limit and 50 gives normal.
                    if (null != ovLimitsActive && null != ovLimitStatus)
                    {

                        // These casts need user fields 1 and 2 and the record value to hold
                        // doubles.
                        double LowLim = (double)_Record.UserField1;
                        double HighLim = (double)_Record.UserField2;
                        double vValue = (double)_Record.Value;

                        if (LowLim >= vValue)
                            text = LimitValues[3];
                        else if (HighLim <= vValue)
                            text = LimitValues[4];
                        else
                            text = LimitValues[0];
                    }

                    return text;
                }
                else
                    return sRet;
            }
        }
    }

    /// <summary>
    /// One channel row: its name, its fields in _Fields order, and the unit conversion and label
    /// computed for display.
    /// </summary>
    class LimitRecord
    {
        /// <summary>
        /// Positions of the seven required fields in Fields; Count (7) is where user fields start.
        /// </summary>
        public enum RequiredFields { DecimalPoint = 0, DoubleValue, StringValue, LimitStatus, LimitsActive, UnitsLabel, DataQualityStatus, Count };

        /// <summary>
        /// Gain starts at 1 and offset at 0, so values pass through unchanged until SetUnitSystem
        /// succeeds.
        /// </summary>
        double _dUnitsGain = 1.0;
        double _dUnitsOffset;
        string _sUnitsCurrent;
        string _Label;
        float _DecimalPoint;
        string _DecimalFormat;

        public bool IsString;

        public List<LimitField> Fields = new List<LimitField>();

        internal int Index = -1;

        public string Name { get; set; }

        internal string IndexedName { get; set; }

        /// <summary>
        /// Returns null when the record has too few fields, as before Alloc.
        /// </summary>
        internal object GetFieldValue(RequiredFields eField)
        {
            int iIndex = (int)eField;
            if (Fields.Count <= iIndex)
                return null;

            return Fields[iIndex].Value;
        }

        public object Value
        {
            // String channels show the String Value field; all others show the converted dEU
            // value.
            get { return GetFieldValue(IsString ? RequiredFields.StringValue : RequiredFields.DoubleValue); }
        }

        // the user fields follow the required fields
        object GetUserFieldValue(int iUserField)
        {
            // User field n sits at position 7 + n - 1, so UserField1 is at 7 and UserField10 at
            // 16.
            int iIndex = (int)RequiredFields.Count + iUserField - 1;
            if (Fields.Count <= iIndex)
                return null;

            return Fields[iIndex].Value;
        }

        public object UserField1 { get { return GetUserFieldValue(1); } }
        public object UserField2 { get { return GetUserFieldValue(2); } }
        public object UserField3 { get { return GetUserFieldValue(3); } }
        public object UserField4 { get { return GetUserFieldValue(4); } }
        public object UserField5 { get { return GetUserFieldValue(5); } }
        public object UserField6 { get { return GetUserFieldValue(6); } }
        public object UserField7 { get { return GetUserFieldValue(7); } }
        public object UserField8 { get { return GetUserFieldValue(8); } }
        public object UserField9 { get { return GetUserFieldValue(9); } }
        public object UserField10 { get { return GetUserFieldValue(10); } }

        public string Units
        {
            get { return _sUnitsCurrent; }
        }

        /// <summary>
        /// Passes the raw Units Label to the native utility to get the gain, offset and units text
        /// for unitsys. It returns false without calling the utility when the label has no value.
        /// </summary>
        public bool SetUnitSystem(UNITSYSTEM unitsys)
        {
            object oUnits = GetInternalValue(RequiredFields.UnitsLabel);
            if (null == oUnits)
                return false;

            System.Text.StringBuilder text = new System.Text.StringBuilder(RDB.MaxStrLength + 1);
            bool bRet = ConsoleNativeUtil.GetUnitConvertInfo((string)oUnits, (int)unitsys, text, text.Capacity, ref _dUnitsGain, ref _dUnitsOffset);
            _sUnitsCurrent = text.ToString();

            return bRet;
        }

        /// <summary>
        /// Linear conversion: gain 2 and offset 10 turn 5 into 20.
        /// </summary>
        internal double ConvertUnits(double dValue)
        {
            return dValue * _dUnitsGain + _dUnitsOffset;
        }

        public string Label
        {
            get { return _Label; }
        }

        /// <summary>
        /// Reads the field named by the label type from the channel Name; on failure the label
        /// becomes the name wrapped in asterisks, such as "***Ch***".
        /// </summary>
        public bool SetLabel(string sLabelField)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder(RDB.MaxStrLength);
            bool bRet = (RDB.RDBGetHandleRead(Name, sLabelField, text) == (int)RDB.ERROR.OK);

            if (bRet)
                _Label = text.ToString();
            else
                _Label = "***" + Name + "***";

            return bRet;
        }

        // column 1 shows the value, the following columns show the user fields
        int GetFieldIndex(int iColAbsoluteIndex)
        {
            // Column 1 maps to dEU (position 1), and each column c above 1 maps to c + 5, so
            // column 2 is position 7, the first user field; columns below 1 give -1.
            int iIndex = -1;

            if (1 == iColAbsoluteIndex)
                iIndex = (int)RequiredFields.DoubleValue;
            else if (1 < iColAbsoluteIndex)
                iIndex = iColAbsoluteIndex + (int)RequiredFields.Count - 2;

            return iIndex;
        }

        /// <summary>
        /// Returns null for columns below 1.
        /// </summary>
        internal LimitField GetFieldFromAbsColIndex(int iColAbsoluteIndex)
        {
            LimitField field = null;

            int iIndex = GetFieldIndex(iColAbsoluteIndex);
            if (-1 != iIndex)
                field = Fields[iIndex];

            return field;
        }

        internal string DecimalFormat
        {
            // Builds a fixed-point format from the Decimal Point value and caches it until that
            // value changes, so 3 gives "F3". With no value and no cached format it falls back to
            // "F2".
            get
            {
                object oDecimalPoint = GetInternalValue(RequiredFields.DecimalPoint);
                if (null != oDecimalPoint)
                {
                    float fDecimalPoint = (float)oDecimalPoint;
                    if (null == _DecimalFormat || _DecimalPoint != fDecimalPoint)
                    {
                        _DecimalPoint = fDecimalPoint;
                        _DecimalFormat = string.Format("F{0}", fDecimalPoint.ToString("F0"));
                    }
                }

                if (null == _DecimalFormat)
                    return "F2";

                return _DecimalFormat;
            }
        }

        /// <summary>
        /// Indexes Fields directly, so the required fields must already be allocated; unlike
        /// GetFieldValue, it returns the unformatted reader value.
        /// </summary>
        public object GetInternalValue(RequiredFields field)
        {
            return Fields[(int)field].InternalValue;
        }
    }
}

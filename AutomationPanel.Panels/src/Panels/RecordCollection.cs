/*
 * Builds and serves a data-bound grid of channel rows: RecordCollection holds one Record per
 * channel name in a ChannelList, and each Record holds one Field per entry in the collection's
 * field-name list, the seven required names first and the user fields after them. FillList creates
 * the records, and Alloc resolves each record's indexed name and requests a handle per field,
 * grouping handles into one RDBReaderHelper per field name in the shared _Readers dictionary.
 * ReadValues refreshes those readers, and Field.Value turns each raw reading into display form
 * through per-field flag bits, unit gain and offset, and limit and data-quality text. Free drops
 * fields and readers, and SortByOrder and SetChannelList call it before rebuilding.
 * ChannelListRename shows and edits the list label as a tab page name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using Console.Shared;
using static Console.Shared.RDB;


namespace Console.Panels
{

    /// <summary>
    /// Implements CollectionBase plus IBindingList and ITypedList so a grid can bind to the
    /// records. Item changes are raised through OnListChanged, rows can be edited but not added,
    /// and removal is allowed only for user lists. Sorting, searching and indexing through the
    /// binding interface throw NotSupportedException, so reordering goes through SortByOrder
    /// instead.
    /// </summary>
    [HelpIDAttribute("ChannelList")]
    public class RecordCollection : CollectionBase, IBindingList, ITypedList
    {
        public ChannelList Channels;
        /// <summary>
        /// A name's position here is the index of the matching Field in every Record.Fields, so the
        /// first seven entries must stay aligned with Record.RequiredFields.
        /// </summary>
        internal List<string> _Fields;

        public RecordCollection(ChannelList chans, List<string> fields)
        {
            // The seven required names go first, in RequiredFields order, so that casting a
            // RequiredFields value to int indexes the right Field. The caller's names follow as
            // user fields.
            _Fields = new List<string>();        
            _Fields.Add("Decimal Point");          // Record.RequiredFields.DecimalPoint
            _Fields.Add("dEU");                     // Record.RequiredFields.DoubleValue
            _Fields.Add("String Value");           // Record.RequiredFields.StringValue
            _Fields.Add("Limit Status");           // Record.RequiredFields.LimitStatus
            _Fields.Add("Limits Active");          // Record.RequiredFields.LimitsActive
            _Fields.Add("Units Label");            // Record.RequiredFields.UnitsLabel

            _Fields.Add("Data Quality Status");    // Record.RequiredFields.DataQualityStatus
            _Fields.AddRange(fields);
            Channels = chans;
            // Only user-type lists report AllowRemove as true.
            _AllowChange = (chans.ListType == ChannelList.CHANLISTTYPE.USER) ? true : false;
        }

        /// <summary>
        /// Calls Free on finalization so the readers in _Readers are freed. An earlier Free leaves
        /// _Readers empty, so this second call frees nothing more.
        /// </summary>
        ~RecordCollection()
        {
            Free();
        }

        /// <summary>
        /// Tab caption built from label and count, e.g. a list labelled Pumps with twelve channels
        /// gives Pumps(12).
        /// </summary>
        public string DisplayName { get { return Channels.Label + "(" + Channels.Count.ToString() + ")"; } }

        /// <summary>
        /// An out-of-range index gives null instead of throwing.
        /// </summary>
        public Record this[int i] { get { return (i < 0 || i >= Count) ? null : (Record)List[i]; } }

        public List<string> Fields { get { return _Fields; } set { _Fields = value; } }

        //
        // Methods
        //

        public void Add(Record record) { List.Add(record); }


        // Allocate handles

        public void Alloc(int iCircuitIndex)
        {
            // For each record this resolves the indexed name for the given circuit, reads its
            // Flags, then asks for a handle to every field name. The records must already exist,
            // from FillList or SortByOrder, before this runs.
            for (int j = 0; j < Count; j++)
            {
                Record rec = this[j];
                rec.IndexedName = BcTS.GetBcTSChannelName(rec.Name, iCircuitIndex);

                short iFlags = 0;
                // These flags later decide whether dEU is read and written as a signed or unsigned
                // 64-bit integer rather than a double.
                RDB.RDBGetHandleRead(rec.IndexedName, "Flags", ref iFlags);
                rec.Flags = (RDB.Flags)iFlags;

                for (int i = 0; i < _Fields.Count; i++)
                {
                    FieldType ftype = 0;
                    short iupdate = 0;
                    int hbuffer = -1;
                    string text = _Fields[i];

                    // Status 0 means the field exists for this channel. Any other status still
                    // adds a Field, so field positions stay aligned across all records.
                    short rStatus = RDB.RDBGetHandleEx(rec.IndexedName, text, ref ftype, ref iupdate, ref hbuffer);
                    if (rStatus == 0) // success
                    {
                        // Readers are shared per field name across records: the first record that
                        // has a field creates its reader, and later records only add a handle, so
                        // one ReadMany refreshes that field for every channel.
                        if (!_Readers.Keys.Contains(text))
                        {
                            int m_arrayLength = -1;
                            // Description and Full Path get MAX_DESCRIPTION_LENGTH as their array
                            // length; every other field passes -1.
                            if (text.Equals("Description"))
                            {
                                m_arrayLength = RDB.MAX_DESCRIPTION_LENGTH;
                            }
                            else if (text.Equals("Full Path", StringComparison.OrdinalIgnoreCase))
                            {
                                m_arrayLength = RDB.MAX_DESCRIPTION_LENGTH;
                            }
                            _Readers.Add(text, RDBReaderHelper.Create(ftype, RDBReaderHelper.GetScanRateMultiplier(_Fields[i]), m_arrayLength));
                        }
                        var reader = _Readers[text];
                        // The returned index is this handle's slot in the shared reader; the Field
                        // keeps it to pull its own value and handle.
                        int index = reader.AddHandle(hbuffer, true);
                        Field f = new Field(ref rec, text, ref reader, index);
                        rec.Fields.Add(f);

                        // A channel with a String Value field is treated as a string channel. A
                        // positive long-string length sends ReadValues and Record.Value through
                        // the long-string calls.
                        if ("String Value" == text)
                        {
                            rec.IsString = true;
                            rec.nLongStrMaxLen = RDB.RDBGetLongStringMaxLen(rec.IndexedName);
                        }
                    }
                    else
                    {
                        // The Field keeps its slot with a default reader and index -1, so its
                        // InternalValue gives null on the normal path.
                        var reader = default(RDBReaderHelper);
                        Field f = new Field(ref rec, text, ref reader, -1);
                        rec.Fields.Add(f);
                    }
                }
            }

            // Labels use IndexedName, so they are refreshed only after every record has one.
            UpdateLabels();
        }

        // destroy

        public void Free()
        {
            // Clearing each record's Fields drops their links to readers before the readers
            // themselves are freed.
            foreach (Record rec in this) { rec.Fields.Clear(); }

            foreach (RDBReaderHelper reader in _Readers.Values) { reader.Free(); }

            _Readers.Clear();

            // Resetting the flag makes the next ReadValues refresh units and labels again once
            // handles are reallocated.
            bFirstReadTime = true;
        }

        public void ReadValues()
        {
            // Each shared reader refreshes all of its handles in a single ReadMany call.
            foreach (RDBReaderHelper rdbh in _Readers.Values)
            {
                rdbh.ReadMany();

                // On the first pass units and labels are refreshed after every reader, so they run
                // once per reader, because both depend on field values that exist only after a
                // read.
                if (bFirstReadTime)
                {
                    this.UpdateUnits(_UnitSystem);
                    UpdateLabels();
                }
            }

            foreach (Record rec in this)
            {
                // Long strings are read separately through the String Value handle, using the
                // channel's maximum length, and stored on that Field.
                if (rec.nLongStrMaxLen > 0)
                {
                    Field f = rec.Fields[(int)Record.RequiredFields.StringValue];
                    f.LongStringValue = RDB.RDBReadLongString(f.Handle, rec.nLongStrMaxLen);
                }
            }

            bFirstReadTime = false;
        }

        public void UpdateUnits(RDB.UNITSYSTEM UnitSystem)
        {
            // Tell the records they have a new unit system

            float type = 0.0f;
            // The value read into type is not used further here. A nonzero status returns before
            // the stored unit system or any record changes.
            short ret = RDBGetHandleRead("voSysDisplayUnitsType", "EU", ref type);
            if (ret != 0)
                return;

            _UnitSystem = UnitSystem;
            foreach (Record r in this)
            {
                r.SetUnitSystem(_UnitSystem);
            }
        }

        public void UpdateLabels()
        {
            // tell the record to update their labels based on current format

            float type = 0.0f;
            // The value read chooses the label field: it is truncated to int and used to index
            // LabelFields, so 1.0 selects LabelFields[1].
            short ret = RDBGetHandleRead("voSysDisplayLabelType", "EU", ref type);
            if (ret != 0)
                return;

            foreach (Record r in this)
            {
                r.SetLabel(LabelFields[(int)type]);
            }
        }

        //
        // IBindingList Members
        //

        internal void OnListChanged(Record rec)
        {
            // Record.Index is passed as both the new and old position of the changed row.
            if (listChangedHandler != null)
                listChangedHandler(this, new ListChangedEventArgs(ListChangedType.ItemChanged, rec.Index, rec.Index));
        }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] accessors)
        {
            // Every property of Record becomes a column, sorted by name through PDComparer;
            // accessors is ignored.
            var props = new ArrayList(TypeDescriptor.GetProperties(typeof(Record)));

            //alphabetixe
            props.Sort(new PDComparer());

            var pdc = new PropertyDescriptorCollection(null);

            for (int i = 0; i < props.Count; i++)
            {
                pdc.Add(props[i] as PropertyDescriptor);
            }

            return pdc;
        }

        public void SortByOrder(int cirIndex)
        {
            // Rebuilds the collection in Order sequence: the records are copied out and sorted,
            // the collection, its readers and the channel list are cleared, then each record is
            // re-added with a fresh 1-based Order and its separator group resolved.
            List<Record> lRecs = new List<Record>();
            for (int i = 0; i < this.Count; ++i)
            {
                lRecs.Add(this[i]);
            }

            var oc = new OrderComparer();
            lRecs.Sort(oc);

            this.Free();
            this.Clear();
            this.Channels.Clear();

            // Holds the group of the last record that carried a nonzero group; records with group
            // 0 inherit it.
            int _SeparatorGroup = 0;

            for (int i = 0; i < lRecs.Count; i++)
            {
                Record rec = lRecs[i];
                rec.Order = (i + 1);

                // Example: sorted groups 0,2,0,0,3 end up as 0,2,2,2,3, because zeros take the
                // open group while 2 and 3 each set their own separator's FirstChannel and become
                // the open group.
                if (rec.SeparatorGroup == 0)
                {
                    rec.SeparatorGroup = _SeparatorGroup;
                }
                else
                {
                    if (_SeparatorGroup != rec.SeparatorGroup) // new separator 
                    {
                        // When a record starts a different group, that record's name is written
                        // into the separator looked up for the record's own group, and the record's
                        // group becomes the open one.
                        var sep = this.Channels.LookupSeparator(rec.SeparatorGroup);
                        if (sep != null)
                        {
                            sep.FirstChannel = rec.Name;
                        }
                        _SeparatorGroup = rec.SeparatorGroup;
                    }
                }
                // The records and Channels both receive names in the new order, so Channels
                // mirrors the sorted rows.
                this.Add(rec);
                this.Channels.Add(rec.Name);
            }
            // Handles were freed above, so Alloc must run before the next read. The Reset event
            // then makes bound views reload every row.
            Alloc(cirIndex);

            if (listChangedHandler != null)
                listChangedHandler(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        string ITypedList.GetListName(PropertyDescriptor[] accessors) { return ""; }
        public object AddNew() { return null; }
        public bool AllowEdit { get { return true; } }
        public bool AllowNew { get { return false; } }
        public bool AllowRemove { get { return _AllowChange; } }

        /// <summary>
        /// Backing delegate for ListChanged; methods here raise it directly after an item change or
        /// a whole-list change.
        /// </summary>
        private ListChangedEventHandler listChangedHandler;
        public event ListChangedEventHandler ListChanged
        {
            add { listChangedHandler += value; }
            remove { listChangedHandler -= value; }
        }

        public void AddIndex(PropertyDescriptor pd) { throw new NotSupportedException(); }
        public void ApplySort(PropertyDescriptor pd, ListSortDirection dir) { throw new NotSupportedException(); }
        public int Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }
        public bool IsSorted { get { return false; } }
        public void RemoveIndex(PropertyDescriptor pd) { throw new NotSupportedException(); }
        public void RemoveSort() { throw new NotSupportedException(); }
        public ListSortDirection SortDirection { get { throw new NotSupportedException(); } }
        public PropertyDescriptor SortProperty { get { throw new NotSupportedException(); } }
        public bool SupportsChangeNotification { get { return true; } }
        public bool SupportsSearching { get { return false; } }
        public bool SupportsSorting { get { return false; } }


        /// <summary>
        /// Keeps the seven required names and replaces every name after them. Records keep their
        /// current Fields until Free and Alloc rebuild them.
        /// </summary>
        public void SetUserFields(List<string> fields)
        {
            // remove the existing user configured fields       
            this._Fields.RemoveRange((int)Record.RequiredFields.Count, _Fields.Count - (int)Record.RequiredFields.Count);

            // add the new fields
            this._Fields.AddRange(fields);
        }

        /// <summary>
        /// Removes the separators whose separator group is no longer used by any
        /// record. Used after dragging items around in channel lists.
        /// </summary>
        public void CleanupSeparators()
        {
            // A group is kept while at least one record still uses it, so with no records every
            // separator is removed.
            var SeparatorGroups = new HashSet<int>();
            foreach (Record rec in this) { SeparatorGroups.Add(rec.SeparatorGroup); }
            // Remove separators that are not in the set
            Channels._Separators.RemoveAll(x => !SeparatorGroups.Contains(x.SeparatorGroup));
        }

        /// <summary>
        /// Comma-joined channel names for user lists, e.g. A,B,C; every other list type gives an
        /// empty string.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        public string ChannelNames
        {
            get
            {
                if (this.Channels.ListType != ChannelList.CHANLISTTYPE.USER)
                    return "";

                StringBuilder sb = new StringBuilder();
                foreach (var str in this.Channels)
                {
                    if (sb.Length > 0)
                        sb.Append(",");
                    sb.Append(str);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Orders property descriptors by Name with the default comparer, which compares strings
        /// using the current culture.
        /// </summary>
        class PDComparer : System.Collections.IComparer
        {
            int System.Collections.IComparer.Compare(object a, object b)
            {
                return System.Collections.Comparer.Default.Compare(this.GetName(a), this.GetName(b));
            }

            private string GetName(object a)
            {
                return ((PropertyDescriptor)a).Name;
            }
        }

        /// <summary>
        /// Orders records by ascending Order. Equal orders compare as 0, and List.Sort is not
        /// stable, so such records may swap.
        /// </summary>
        class OrderComparer : IComparer<Record>
        {
            int IComparer<Record>.Compare(Record r1, Record r2)
            {
                if (r1.Order < r2.Order) { return -1; }
                else if (r1.Order > r2.Order) { return 1; }
                return 0;
            }
        }

        /// <summary>
        /// Renames whole-name matches in Channels and in each record's name and label. Whether
        /// Reset is raised depends only on how many records changed.
        /// </summary>
        public void replaceChannelNames(string SearchText, string ReplaceText)
        {
            Channels.ReplaceChannel(SearchText, ReplaceText);
            int count = 0;
            foreach (Record r in this)
            {
                if (r.ReplaceChannel(SearchText, ReplaceText))
                    ++count;
            }

            //force refresh of display
            if (count > 0 && listChangedHandler != null)
                listChangedHandler(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public void FillList(int iCircuitIndex)
        {
            // i indexes Channels._Separators and moves on only when a channel matches the next
            // separator's FirstChannel, ignoring case, so separators must be in channel order.
            // With separator groups 1 and 2, the second starting at C, channels A,B,C,D get groups
            // 1,1,2,2.
            int i = 0;
            int temp = 1;
            foreach (string c in Channels)
            {
                Record rec = new Record();
                rec.Name = c;

                // The order counter here starts at 1.
                rec.Order = temp++;

                if (Channels._Separators.Count > 0)
                {
                    // Once we find the seperator, we move to the next one.
                    if (i < Channels._Separators.Count - 1 && rec.Name.Equals(Channels._Separators[i + 1].FirstChannel, StringComparison.InvariantCultureIgnoreCase))
                    {
                        ++i;
                    }
                    rec.SeparatorGroup = Channels._Separators[i].SeparatorGroup;
                }
                Add(rec);
            }
            // Handles are allocated only after every record has been added.
            this.Alloc(iCircuitIndex);
        }

        /// <summary>
        /// One reader per field name, shared by all records; Free releases and empties it.
        /// </summary>
        internal Dictionary<string, RDBReaderHelper> _Readers = new Dictionary<string, RDBReaderHelper>();
        bool bFirstReadTime = true;
        private bool _AllowChange = true;
        /// <summary>
        /// Last unit system applied by UpdateUnits; ReadValues applies it again on the first read
        /// after Free.
        /// </summary>
        private RDB.UNITSYSTEM _UnitSystem = RDB.UNITSYSTEM.SI;

        public void SetChannelList(int iCircuitIndex, ChannelList list)
        {
            // Replaces the channel list with a new ChannelList built from list and rebuilds all
            // records for the circuit. Free runs before FillList, so Alloc starts with an empty
            // _Readers.
            this.Clear();
            this.Channels.Clear();
            this.CleanupSeparators();
            this.Channels = new ChannelList(list);
            this.Free();
            this.FillList(iCircuitIndex);
        }
    }

    /// <summary>
    /// One named value of a Record: its slot in a shared reader and flag bits, chosen once from the
    /// field name, that control how Value converts the raw reading for display.
    /// </summary>
    [DefaultProperty("Value")]
    public class Field
    {
        private RDBReaderHelper _Reader;
        private Record _Record;

        /// <summary>
        /// Bit set indexed by FlagBits, e.g. dEU sets bits 0, 1 and 3, giving 11.
        /// </summary>
        private int _Flags;
        internal enum FlagBits
        {
            ApplyLimitColor = 0,
            ApplyUnitConvDbl = 1,
            ApplyUnitConvFlt = 2,
            ApplyPrecision = 3,
            ShowChannelTypeText = 4,
            ShowUnitsLabel = 5,
            ShowLimitText = 6,
            ShowDeviceText = 7,
            ShowDQLimitText = 8,
            ApplyDQLimitColor = 9,
            Count
        }
        internal bool CheckFlag(FlagBits flag) { return (_Flags & (1 << (int)flag)) != 0; }

        /// <summary>
        /// dEU is tested on its own; every other name goes through the else-if chain, so it gets at
        /// most one group of bits. EU and limit names get float unit conversion and precision.
        /// </summary>
        private static int GetFieldFlags(string sFieldName)
        {
            int iFlags = 0;
            string[] EU_Limits = { "EU", "Low Limit", "High Limit", "Low Warning", "High Warning", "High EU", "Low EU" };

            if ("dEU" == sFieldName)
            {
                iFlags |= 1 << (int)FlagBits.ApplyLimitColor;
                iFlags |= 1 << (int)FlagBits.ApplyUnitConvDbl;
                iFlags |= 1 << (int)FlagBits.ApplyPrecision;
            }
            if ("Units Label" == sFieldName)
            {
                iFlags |= 1 << (int)FlagBits.ShowUnitsLabel;
            }
            else if ("Limit Status" == sFieldName)
            {
                iFlags |= 1 << (int)FlagBits.ApplyLimitColor;
                iFlags |= 1 << (int)FlagBits.ShowLimitText;
            }
            else if ("Hardware Configuration" == sFieldName)
            {
                iFlags |= 1 << (int)FlagBits.ShowDeviceText;
            }
            else if ("Channel Type" == sFieldName)
            {
                iFlags |= 1 << (int)FlagBits.ShowChannelTypeText;
            }
            else if ("Data Quality Status" == sFieldName)
            {
                // Data Quality Status sets bits 8 and 9, giving 768.
                iFlags |= (1 << (int)FlagBits.ShowDQLimitText) | (1 << (int)FlagBits.ApplyDQLimitColor);
            }
            else if (EU_Limits.Contains(sFieldName))
            {
                iFlags |= 1 << (int)FlagBits.ApplyUnitConvFlt;
                iFlags |= 1 << (int)FlagBits.ApplyPrecision;
            }

            return iFlags;
        }

        int _Index = -1;

        public Field(ref Record r, string sName, ref RDBReaderHelper reader, int index)
        {
            // The device table is loaded when the first Field is built and is then shared by all
            // Fields.
            if (Field._Devices == null) { InitDevices(); }
            _Flags = GetFieldFlags(sName);
            _Reader = reader;
            _Index = index;
            _Record = r;
        }


        /// <summary>
        /// Looks up the handle stored in this Field's slot of its reader.
        /// </summary>
        internal int Handle { get { return _Reader.Handle(_Index); } }

        internal object InternalValue
        {
            get
            {
                // On long-string channels the String Value slot returns the separately read string
                // instead of the reader value. The slot is found from this Field's position in the
                // record's Fields.
                if (_Record.nLongStrMaxLen > 0 && _Record.Fields.IndexOf(this) == (int)Record.RequiredFields.StringValue)
                {
                    return LongStringValue;
                }

                // dEU on an integer or unsigned channel is read as a 64-bit value from a double
                // reader, with unsigned tested first. If the reader is not an RDBDoubleReader, the
                // ?. gives null.
                if ((_Record.Fields.IndexOf(this) == (int)Record.RequiredFields.DoubleValue) && _Record.Flags.HasAnyFlag(Console.Shared.RDB.Flags.ValueIsInteger, Console.Shared.RDB.Flags.ValueIsUnsigned))
                {
                    var rdr = _Reader as RDBDoubleReader;
                    if (_Record.Flags.HasFlag(Console.Shared.RDB.Flags.ValueIsUnsigned))
                        return rdr?.ValueUInt64(_Index);
                    else if (_Record.Flags.HasFlag(Console.Shared.RDB.Flags.ValueIsInteger))
                        return rdr?.ValueInt64(_Index);
                }
                // Otherwise the reader's value at this slot, or null when the field got no handle.
                return _Reader == null ? null : _Reader.Value(_Index);
            }
        }

        public object Value // this is the published value
        {
            get
            {
                // A null raw value is passed through. Otherwise the first matching flag in the
                // order below decides the result, so a field with several flags uses only the
                // earliest.
                object obj = InternalValue;
                if (obj == null) { return obj; }

                if (CheckFlag(FlagBits.ShowUnitsLabel))
                {
                    return _Record.Units;
                }

                // Integer and unsigned dEU values are shown as read; doubles go through gain and
                // offset, e.g. gain 1.8 and offset 32 turn 100 into 212.
                if (CheckFlag(FlagBits.ApplyUnitConvDbl))
                {
                    if (_Record.Flags.HasAnyFlag(Console.Shared.RDB.Flags.ValueIsInteger, Console.Shared.RDB.Flags.ValueIsUnsigned))
                        return obj;
                    return _Record.ToDisplayUnits((double)obj);
                }

                if (CheckFlag(FlagBits.ApplyUnitConvFlt))
                {
                    // Unboxing requires the raw value to be a boxed float.
                    return _Record.ToDisplayUnits((float)obj);
                }

                // The raw short indexes ChannelList.ChannelTypes directly.
                if (CheckFlag(FlagBits.ShowChannelTypeText))
                {
                    Int16 index = (Int16)obj;
                    return ChannelList.ChannelTypes[index];
                }

                if (CheckFlag(FlagBits.ShowDeviceText))
                {
                    string dev = "----";
                    // The raw float is truncated to a device number; known devices show as
                    // name(number), e.g. X(3), and others show as ----.
                    int index = (int)(float)obj;

                    if (_Devices.Keys.Contains(index))
                    {
                        dev = String.Format("{0}({1})", _Devices[index], index);
                    }
                    return dev;
                }

                if (CheckFlag(FlagBits.ShowLimitText))
                {
                    var limitstatus = "----";
                    float iLimitIndex = (float)obj;

                    // A missing Limits Active value counts as 0, which leaves the text as ----.
                    float limitsActive = (float?)_Record.GetInternalValue(Record.RequiredFields.LimitsActive) ?? 0;

                    // otherwise act as though no limits
                    if (!(ChannelListPanel.LimitStatusValue < 0.5) && !(limitsActive < 0.5))
                    {
                        // The float index is matched in half steps, e.g. 2.2 selects
                        // LimitValues[2] and any value below 0.5, negatives included, selects
                        // LimitValues[0]. Values of 4.5 or more keep ----.
                        if (iLimitIndex < 0.5)
                            limitstatus = LimitValues[0];
                        else if (iLimitIndex < 1.5)
                            limitstatus = LimitValues[1];
                        else if (iLimitIndex < 2.5)
                            limitstatus = LimitValues[2];
                        else if (iLimitIndex < 3.5)
                            limitstatus = LimitValues[3];
                        else if (iLimitIndex < 4.5)
                            limitstatus = LimitValues[4];
                    }
                    return limitstatus;
                }

                if (CheckFlag(FlagBits.ShowDQLimitText))
                {
                    string dqstatusvalues = "----";
                    // Unboxing requires the raw value to be a boxed short.
                    short status = (short)obj;

                    // Bit 1 means the status is active and bit 0 means bad quality. For example,
                    // 0x03 shows bad, 0x02 shows good and 0x00 shows inactive.
                    if ((status & 0x02) != 0) // limit active flag (bit 1) is set
                    {
                        // status is active, but is the quality good?
                        dqstatusvalues = ((status & 0x01) != 0) ? DQStatusValues[2] : DQStatusValues[1];
                    }
                    else
                    {
                        // status is inactive
                        dqstatusvalues = DQStatusValues[0];
                    }
                    return dqstatusvalues;
                }

                return obj;
            }
        }


        /// <summary>
        /// Device number to name, filled once by InitDevices; null until the first Field is built.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<int/* Device # */, string/* name */> _Devices = null;


        /// <summary>
        /// Set by RecordCollection.ReadValues for long-string channels; otherwise stays empty.
        /// </summary>
        internal string LongStringValue = "";


        // Statics


        private static int InitDevices()
        {
            // Devices whose info call fails are skipped, so the numbering can have gaps. The
            // buffer is cleared only after a successful call.
            if (_Devices == null)
            {
                _Devices = new Dictionary<int, string>();
                int cntDevices = ConsoleNativeUtil.GetNumDevices();
                StringBuilder sb = new StringBuilder(1024);

                for (int i = 0; i < cntDevices; ++i)
                {
                    int unitNumber = -1;
                    if (ConsoleNativeUtil.GetDeviceInfo(i, ref unitNumber, sb, sb.Capacity))
                    {
                        _Devices.Add(i, sb.ToString());
                        sb.Clear();
                    }
                }
            }
            return _Devices.Count;
        }

        /// <summary>
        /// Order matches the limit index tested in Value: 0 normal, 1 low warning, 2 high warning,
        /// 3 low limit, 4 high limit.
        /// </summary>
        private static string[] LimitValues = { PanelsResources.LIMIT_NORMAL,
                PanelsResources.LIMIT_LOW_WARNING,
                PanelsResources.LIMIT_HIGH_WARNING,
                PanelsResources.LIMIT_LOW_LIMIT,
                PanelsResources.LIMIT_HIGH_LIMIT };

        /// <summary>
        /// Indexed by the data-quality branch of Value: 0 inactive, 1 good, 2 bad.
        /// </summary>
        private static string[] DQStatusValues = { PanelsResources.DQ_STATUS_INACTIVE, PanelsResources.DQ_STATUS_GOOD, PanelsResources.DQ_STATUS_BAD };
    }

    /// <summary>
    /// One channel row: its fields, label, order and separator group, plus the unit gain and offset
    /// used to convert between system and display units. Value reads the string or dEU field and
    /// writes back through calls chosen by the channel flags.
    /// </summary>
    public class Record
    {
        public RDB.Flags Flags;
        public string Name { get; set; }
        internal string IndexedName { get; set; }

        /// <summary>
        /// Positions of the required fields at the start of Fields, matching the first seven names
        /// RecordCollection adds. Count, which is 7, is the position of user field 1.
        /// </summary>
        public enum RequiredFields
        {
            DecimalPoint = 0,
            DoubleValue = 1,
            StringValue = 2,
            LimitStatus = 3,
            LimitsActive = 4,
            UnitsLabel = 5,
            DataQualityStatus = 6,
            Count
        }

        internal object GetFieldValue(RequiredFields eField)
        {
            int index = (int)eField;
            // Returns null when Fields is not that long yet, e.g. before Alloc.
            return Fields.Count > index ? Fields[index].Value : null;
        }

        public object Value
        {
            get
            {
                return GetFieldValue(IsString ? RequiredFields.StringValue : RequiredFields.DoubleValue);
            }
            set
            {
                // String channels with long strings write through the String Value handle; others
                // write by name, and only when the value is a non-null string.
                if (IsString)
				{
                    var newValue = value as string;
					if (nLongStrMaxLen > 0)
					{
						RDBWriteLongString(Fields[(int)RequiredFields.StringValue].Handle, newValue as string, nLongStrMaxLen);
					}
					else
					{
						if (newValue != null)
						{
                            string name = Name;
                            // A label containing '[' marks an indexed channel, so the write goes
                            // to IndexedName instead of Name.
                            if (_Label.IndexOf('[') != -1)
                            {
                                name = IndexedName;
                            }
                            RDBGetHandleWriteStr(name, newValue);
                        }
					}
                }
                else
                {
                    int hDPEUPending = -1;
                    short regType = 0;

                    string name = Name;
                    if (_Label.IndexOf('[') != -1)
                    {
                        name = IndexedName;
                    }
                    // Nothing is written unless the Pending dEU handle is found. This check also
                    // applies to integer channels, which write through the dEU handle.
                    if (RDBGetHandle(
                        name,
                        "Pending dEU",
                        ref regType,
                        ref hDPEUPending) == 0)
                    {
                        double CurrentUnitsValue = 0.0;
                        if (this.Flags.HasFlag(Console.Shared.RDB.Flags.ValueIsUnsigned))
                        {
                            // Unboxing requires a boxed ulong or long that matches the flag; both
                            // integer writes pass a length of 8 bytes.
                            ulong newValue = (ulong)value;
                            short length = (short)8;
                            RDBWrite(Fields[(int)RequiredFields.DoubleValue].Handle, ref newValue, length);
                        }
                        else if (this.Flags.HasFlag(Console.Shared.RDB.Flags.ValueIsInteger))
                        {
                            long newValue = (long)value;
                            short length = (short)8;
                            RDBWrite(Fields[(int)RequiredFields.DoubleValue].Handle, ref newValue, length);
                        }
                        else
                        {
                            // Doubles are turned from display back to system units before writing,
                            // e.g. gain 2 and offset 10 turn 30 into 10.
                            CurrentUnitsValue = (double)value;
                            CurrentUnitsValue = ToSystemUnits(CurrentUnitsValue);
                            RDB.RDBWriteDouble(hDPEUPending, ref CurrentUnitsValue);
                        }
                    }
                }
            }
        }

        // User field i (1-based) follows the required fields in the Record's Field collection.
        private object GetUserField(int i) { return Fields.Count > 7 + i - 1 ? Fields[7 + i - 1].Value : null; }

        /// <summary>
        /// UserField1 to UserField10 map to the positions after the required fields. The Str
        /// variants give null when the value is not a string.
        /// </summary>
        public object UserField1 { get { return GetUserField(1); } }
        public string UserStrField1 { get { return GetUserField(1) as string; } }
        public object UserField2 { get { return GetUserField(2); } }
        public string UserStrField2 { get { return GetUserField(2) as string; } }
        public object UserField3 { get { return GetUserField(3); } }
        public string UserStrField3 { get { return GetUserField(3) as string; } }
        public object UserField4 { get { return GetUserField(4); } }
        public string UserStrField4 { get { return GetUserField(4) as string; } }
        public object UserField5 { get { return GetUserField(5); } }
        public string UserStrField5 { get { return GetUserField(5) as string; } }
        public object UserField6 { get { return GetUserField(6); } }
        public string UserStrField6 { get { return GetUserField(6) as string; } }
        public object UserField7 { get { return GetUserField(7); } }
        public string UserStrField7 { get { return GetUserField(7) as string; } }
        public object UserField8 { get { return GetUserField(8); } }
        public string UserStrField8 { get { return GetUserField(8) as string; } }
        public object UserField9 { get { return GetUserField(9); } }
        public string UserStrField9 { get { return GetUserField(9) as string; } }
        public object UserField10 { get { return GetUserField(10); } }
        public string UserStrField10 { get { return GetUserField(10) as string; } }
        public int Order { get; set; }
        public int SeparatorGroup { get; set; }

        public string Units { get { return _sUnitsCurrent; } }

        /// <summary>
        /// Filled by RecordCollection.Alloc with one Field per field name, in the collection's
        /// field order.
        /// </summary>
        public List<Field> Fields = new List<Field>();
        internal int Index = -1;

       
        // Fields
        private double _dUnitsGain = 1.0;
        private double _dUnitsOffset = 0.0;

        public bool SetUnitSystem(RDB.UNITSYSTEM unitsys)
        {
            // The Units Label text and the unit system go to the native converter, which sets
            // gain, offset and the displayed unit string. Returns false with nothing changed when
            // no Units Label value exists.
            object o = GetInternalValue(RequiredFields.UnitsLabel);

            if (o == null)
                return false;

            StringBuilder convUnits = new StringBuilder(RDB.MaxStrLength + 1);
            bool ret = ConsoleNativeUtil.GetUnitConvertInfo(
                (string)o,
                (int)unitsys,
                convUnits,
                convUnits.Capacity,
                ref _dUnitsGain,
                ref _dUnitsOffset);

            _sUnitsCurrent = convUnits.ToString();
            return ret;
        }
        private string _sUnitsCurrent;

        internal double ToDisplayUnits(double dValue)
        {
            // There is no such thing as a record that has units, but no units offset and gain has been set.
            // However, the common case is for it to have units that require no conversion, in which case
            //  its corresponding unit gain and offset values will be 1 and 0 respectively.
            return (dValue * _dUnitsGain) + _dUnitsOffset;
        }

        internal double ToSystemUnits(double dValue)
        {
            // Inverse of ToDisplayUnits, so gain must be nonzero.
            return (dValue - _dUnitsOffset) / _dUnitsGain;
        }

        public string Label { get { return _Label; } }
        private string _Label;

        public bool SetLabel(string sLabelField)
        {
            // Reads label text from the field named by sLabelField; if the read fails, the label
            // becomes the name wrapped in ***. An indexed channel whose label lacks '[' gets
            // IndexedName's bracket suffix appended, e.g. Pump with IndexedName P1[2] gives
            // Pump[2].
            StringBuilder strbuf = new StringBuilder(RDB.MaxStrLength);

            bool ret = 0 == RDBGetHandleRead(Name, sLabelField, strbuf);

            if (ret)
            {
                _Label = strbuf.ToString();

                int index = _Label.IndexOf('[');
                int chindex = IndexedName.IndexOf('[');
                if(-1 == index && -1 != chindex)
                {
                    // there is no '[' in processed channel, and the input was indexed
                    // indexed inputs need to retain their circuit suffix (ie '[..]')
                    _Label += IndexedName.Substring(chindex);
                    return ret;
                }
            }
            else
            {
                _Label = "***" + Name + "***";
            }

            return ret;
        }

        float _DecimalPoint = 0;
        string _DecimalFormat = null;

        /// <summary>
        /// Maps a grid column to a field: column 0 is Decimal Point, column 1 has no field, and
        /// columns from iBaseNumCols up are user fields, e.g. with 5 base columns column 6 gives
        /// index 8. Other columns give -1.
        /// </summary>
        private int GetFieldIndex(int iColAbsoluteIndex, int iBaseNumCols)
        {
            int iFieldIndex = -1;
            if (iColAbsoluteIndex == 0)
            {
                iFieldIndex = (int)Record.RequiredFields.DecimalPoint;
            }
            else if (iColAbsoluteIndex == 1)
            {
                iFieldIndex = -1;
            }
            else if (iColAbsoluteIndex >= iBaseNumCols)
            {
                iFieldIndex = iColAbsoluteIndex - iBaseNumCols + (int)Record.RequiredFields.Count;
            }
            return iFieldIndex;
        }

        internal Field GetFieldFromAbsColIndex(int iColAbsoluteIndex, string strColFieldName, int iBaseNumCols)
        {
            Field f = null;
            int fldindex = -1;
            // The column named Value maps to dEU wherever it sits.
            if (strColFieldName == "Value")
            {
                fldindex = (int)Record.RequiredFields.DoubleValue;
            }
            else
            {
                fldindex = GetFieldIndex(iColAbsoluteIndex, iBaseNumCols);
            }

            if (-1 != fldindex)
            {
                f = this.Fields[fldindex];
            }
            return f;
        }

        internal string DecimalFormat
        {
            get
            {
                // The format is rebuilt only when the decimal point value changes, e.g. 3.0 gives
                // NumericFormatType followed by 3. If no format was ever built, it falls back to 2
                // digits.
                var f = GetInternalValue(RequiredFields.DecimalPoint);
                if (f != null)
                {
                    if (String.IsNullOrEmpty(this._DecimalFormat) || this._DecimalPoint != ((float)f))
                    {
                        _DecimalFormat = String.Format("{0}{1}", RealtimeValue.NumericFormatType, ((float)f).ToString("F0"));
                        _DecimalPoint = ((float)f);
                    }
                }

                return _DecimalFormat == null ? String.Format("{0}{1}", RealtimeValue.NumericFormatType, "2") : _DecimalFormat;
            }
        }

        public object GetInternalValue(RequiredFields field)
        {
            // Raw reader value before any display conversion; a field position beyond Fields
            // throws ArgumentOutOfRangeException.
            return Fields[(int)field].InternalValue;
        }

        public bool ReplaceChannel(string Name, string NewName)
        {
            bool ret = false;
            List<int> findings = null;
            // Whole-name matches are replaced in the channel name and, separately, in the label;
            // returns true if either one changed.
            findings = FindHelper.FindChanInLine(this.Name, Name, global::Console.Shared.PropertyManager.FindTypeEnum.Whole);
            if (findings != null && findings.Count > 0)
            {
                string nameToEdit = this.Name;
                FindHelper.ReplaceChanInLine(ref nameToEdit, Name, NewName, findings);
                this.Name = nameToEdit;
                ret = true;
            }
            findings = FindHelper.FindChanInLine(this._Label, Name, global::Console.Shared.PropertyManager.FindTypeEnum.Whole);
            if (findings != null && findings.Count > 0)
            {
                string nameToEdit = this._Label;
                FindHelper.ReplaceChanInLine(ref nameToEdit, Name, NewName, findings);
                this._Label = nameToEdit;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Set by Alloc when the channel has a String Value field; makes Value use the string
        /// field.
        /// </summary>
        public bool IsString = false;

        /// <summary>
        /// Positive when the channel stores long strings; 0 keeps the normal string path.
        /// </summary>
        public int nLongStrMaxLen = 0;
    }


    /// <summary>
    /// Lets a tab page with a RecordCollection in its Tag be renamed; the name read and written is
    /// the channel list label.
    /// </summary>
    public class ChannelListRename : TabPageRename
    {
        public static string GetTabPageName(DevExpress.XtraTab.XtraTabPage page)
        {
            RecordCollection rc = page.Tag as RecordCollection;
            return rc.Channels.Label;
        }

        public static string SetTabPageName(DevExpress.XtraTab.XtraTabPage page, string Name)
        {
            RecordCollection rc = page.Tag as RecordCollection;
            rc.Channels.Label = Name;
            // The tab text becomes the translated display name, which includes the channel count,
            // not only the new label.
            page.Text = Translate.TranslateString(rc.DisplayName);
            return page.Text;
        }

        protected override string Text
        {
            get { return GetTabPageName(Object); }
            set
            {
                // Names longer than 32 characters are rejected with a message, and the label stays
                // unchanged.
                if (value.Length > 32)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(PanelsResources.CHANNEL_LIST_NAME_LIMIT, 32));
                    return;
                }
                else
                {
                    var page = Object;
                    base.Text = ChannelListRename.SetTabPageName(page, value);
                    return;
                }
            }
        }
    }
}

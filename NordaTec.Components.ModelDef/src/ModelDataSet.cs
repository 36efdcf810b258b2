/*
 * Typed DataSet holding a model description in thirteen tables. Each table is built by Table<TRow>
 * from (name, type, default) triples, so every column of a new row starts with a value that the
 * typed row classes can read with a plain cast. The constructor adds the tables, then two
 * unconstrained relations that tie model-reference signal and parameter rows to their Block row by
 * the pair of block index and system index. Tables are reached by name through typed properties.
 * Rows are created with the table's NewRow so they carry the column defaults, then added with
 * Rows.Add or AddRow.
 */
using System;
using System.Data;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// Typed DataSet ModelDataSet: the tables and columns that InfoFileParser fills from a model
    /// info file (column names are the property names of the file) and that the definitions read.
    /// </summary>
    [Serializable]
    public class ModelDataSet : DataSet
    {
        /// <summary>
        /// All tables must be added before the Relations lines, because those lines look the tables
        /// up by name. A name with no table behind it gives null, and the Columns access would then
        /// fail.
        /// </summary>
        public ModelDataSet()
        {
            DataSetName = "ModelDataSet";
            Tables.Add(new ModelDataTable());
            Tables.Add(new SystemDataTable());
            Tables.Add(new SubSystemDataTable());
            Tables.Add(new BlockDataTable());
            Tables.Add(new SignalDataTable());
            Tables.Add(new ParameterDataTable());
            Tables.Add(new MdlRefSignalDataTable());
            Tables.Add(new MdlRefParameterDataTable());
            Tables.Add(new FixedPointDataTable());
            Tables.Add(new EnumDataTable());
            Tables.Add(new EnumValueDataTable());
            Tables.Add(new BusObjectDataTable());
            Tables.Add(new BusElementDataTable());
            // With createConstraints false, neither a unique constraint on Block (Index, SysIdx)
            // nor a foreign key is created, so duplicate blocks and child rows naming an absent
            // block are both accepted. For example, a MdlRefSignal row with BlkIdx 4 and SysIdx 2
            // belongs to the Block row whose Index is 4 and whose SysIdx is 2.
            Relations.Add(new DataRelation("Block_MdlRefSignal", new[] { Tables["Block"].Columns["Index"], Tables["Block"].Columns["SysIdx"] }, new[] { Tables["MdlRefSignal"].Columns["BlkIdx"], Tables["MdlRefSignal"].Columns["SysIdx"] }, false));
            // This relation uses the same composite key for parameter rows. The two column arrays
            // pair by position, Index with BlkIdx and SysIdx with SysIdx, so their order must
            // match.
            Relations.Add(new DataRelation("Block_MdlRefParameter", new[] { Tables["Block"].Columns["Index"], Tables["Block"].Columns["SysIdx"] }, new[] { Tables["MdlRefParameter"].Columns["BlkIdx"], Tables["MdlRefParameter"].Columns["SysIdx"] }, false));
        }

        /// <summary>
        /// Each accessor looks its table up by name and casts it. The name must equal the one the
        /// table passes to its base constructor, or the property returns null.
        /// </summary>
        public ModelDataTable Model => (ModelDataTable)Tables["Model"];
        public SystemDataTable System => (SystemDataTable)Tables["System"];
        public SubSystemDataTable SubSystem => (SubSystemDataTable)Tables["SubSystem"];
        public BlockDataTable Block => (BlockDataTable)Tables["Block"];
        public SignalDataTable Signal => (SignalDataTable)Tables["Signal"];
        public ParameterDataTable Parameter => (ParameterDataTable)Tables["Parameter"];
        public MdlRefSignalDataTable MdlRefSignal => (MdlRefSignalDataTable)Tables["MdlRefSignal"];
        public MdlRefParameterDataTable MdlRefParameter => (MdlRefParameterDataTable)Tables["MdlRefParameter"];
        public FixedPointDataTable FixedPoint => (FixedPointDataTable)Tables["FixedPoint"];
        public EnumDataTable Enum => (EnumDataTable)Tables["Enum"];
        public EnumValueDataTable EnumValue => (EnumValueDataTable)Tables["EnumValue"];
        public BusObjectDataTable BusObject => (BusObjectDataTable)Tables["BusObject"];
        public BusElementDataTable BusElement => (BusElementDataTable)Tables["BusElement"];

        /// <summary>Base of the tables: columns from (name, type, default) triples, typed rows, position indexer and
        /// an Add that takes the values in column order.</summary>
        [Serializable]
        public abstract class Table<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            /// <summary>
            /// columns is a flat array read three items at a time: name, type, default. For
            /// example, ("Index", typeof(int), -1, "Name", typeof(string), "") creates Index with
            /// default -1 and Name with default "". A length that is not a multiple of 3 reads past
            /// the end and throws IndexOutOfRangeException.
            /// </summary>
            protected Table(string name, params object[] columns)
            {
                TableName = name;
                for (int i = 0; i < columns.Length; i += 3)
                {
                    DataColumn column = Columns.Add((string)columns[i], (Type)columns[i + 1]);
                    // A null default leaves DBNull as the column default. The typed getters cast
                    // directly, so reading such a column before it is set would throw
                    // InvalidCastException. Every table shown here supplies a non-null default.
                    if (columns[i + 2] != null) column.DefaultValue = columns[i + 2];
                }
            }
            /// <summary>
            /// The indexer is zero-based and position-based, and casts to the row type. A position
            /// outside the row count throws.
            /// </summary>
            public TRow this[int index] => (TRow)Rows[index];
            public int Count => Rows.Count;
            /// <summary>
            /// new hides DataTable.NewRow so that it returns TRow. The cast holds only because each
            /// table overrides NewRowFromBuilder to create its own row class.
            /// </summary>
            public new TRow NewRow() => (TRow)base.NewRow();
            /// <summary>
            /// This tells DataTable which row class the table produces.
            /// </summary>
            protected override Type GetRowType() => typeof(TRow);
            /// <summary>
            /// Values fill columns by position. Fewer values leave the later columns at their
            /// defaults, more values than columns throw, and each value must convert to its
            /// column's type. For example, SubSystem values (3, "Ctrl") set Index 3 and Name "Ctrl"
            /// and leave SLName "" and ParentIdx -1. The row joins the table only after all values
            /// are set.
            /// </summary>
            protected TRow AddRow(object[] values)
            {
                TRow row = NewRow();
                for (int i = 0; i < values.Length; i++)
                {
                    row[i] = values[i];
                }
                Rows.Add(row);
                return row;
            }
        }

        [Serializable]
        public class ModelDataTable : Table<ModelRow>
        {
            /// <summary>
            /// Ten columns, with defaults of "" for text and 0 for the sample time and extension
            /// flag.
            /// </summary>
            public ModelDataTable() : base("Model", "Name", typeof(string), "", "Version", typeof(string), "", "ModelVersion", typeof(string), "", "SampleTime", typeof(double), 0.0d, "ModelChecksum", typeof(string), "", "BuildDirSuffix", typeof(string), "", "ExtensionFlag", typeof(int), 0, "2DSigMax", typeof(string), "", "SigMax", typeof(string), "", "PrmMax", typeof(string), "") { }
            /// <summary>
            /// Each table overrides this so that every row it creates, including rows made while
            /// loading or merging data, is its typed row class. Without the override, the casts in
            /// NewRow and the indexer would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ModelRow(builder);
            public ModelRow NewModelRow() => NewRow();
        }

        [Serializable]
        public class SystemDataTable : Table<SystemRow>
        {
            /// <summary>
            /// The System table has only Index and Name. An Index that is never set stays -1.
            /// </summary>
            public SystemDataTable() : base("System", "Index", typeof(int), -1, "Name", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SystemRow(builder);
            public SystemRow NewSystemRow() => NewRow();
            public void AddSystemRow(SystemRow row) => Rows.Add(row);
        }

        [Serializable]
        public class SubSystemDataTable : Table<SubSystemRow>
        {
            /// <summary>
            /// Index and ParentIdx default to -1, so a row added without setting them keeps -1.
            /// </summary>
            public SubSystemDataTable() : base("SubSystem", "Index", typeof(int), -1, "Name", typeof(string), "", "SLName", typeof(string), "", "ParentIdx", typeof(int), -1, "NameReplaced", typeof(string), "", "ID", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SubSystemRow(builder);
            public SubSystemRow NewSubSystemRow() => NewRow();
            /// <summary>
            /// A SubSystemRow argument binds to the row overload below, because an exact match is
            /// preferred over the params form. Any other arguments go through AddRow in column
            /// order: Index, Name, SLName, ParentIdx, NameReplaced, ID.
            /// </summary>
            public SubSystemRow AddSubSystemRow(params object[] values) => AddRow(values);
            public void AddSubSystemRow(SubSystemRow row) => Rows.Add(row);
        }

        [Serializable]
        public class BlockDataTable : Table<BlockRow>
        {
            /// <summary>
            /// Index and SysIdx together form the parent key of both relations. SignalCount and the
            /// two offsets start at 0.
            /// </summary>
            public BlockDataTable() : base("Block", "Index", typeof(int), -1, "SubSysIdx", typeof(int), -1, "Name", typeof(string), "", "SLName", typeof(string), "", "Type", typeof(string), "", "SysIdx", typeof(int), -1, "MdlRefFile", typeof(string), "", "SignalCount", typeof(int), 0, "SysIdxOffset", typeof(int), 0, "FixedPointIdxOffset", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BlockRow(builder);
            public BlockRow NewBlockRow() => NewRow();
            public void AddBlockRow(BlockRow row) => Rows.Add(row);
        }

        [Serializable]
        public class SignalDataTable : Table<SignalRow>
        {
            /// <summary>
            /// ColSize and RowSize default to 1 and Dimensions to "1", so a new signal row starts
            /// as 1 by 1. BusObjIdx is text with default "-1", while BusObject.Index is an int, so
            /// the value must be parsed before it is passed to FindByIndex.
            /// </summary>
            public SignalDataTable() : base("Signal", "Index", typeof(int), -1, "SigLabel", typeof(string), "", "Identifier", typeof(string), "", "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "DataType", typeof(string), "", "ColSize", typeof(int), 1, "RowSize", typeof(int), 1, "Dimensions", typeof(string), "1", "ModelName", typeof(string), "", "PortIdx", typeof(int), 0, "IsComplex", typeof(int), 0, "FixedPointIdx", typeof(int), -1, "EnumInfoIdx", typeof(int), -1, "IDInSource", typeof(int), 0, "FullPath", typeof(string), "", "BusObjIdx", typeof(string), "-1", "MDIndex", typeof(int), -1, "Offset", typeof(int), 0, "Size", typeof(int), 0, "IsTestPoint", typeof(int), 0, "IsVirtual", typeof(int), 0, "IsSimDataObj", typeof(int), 0, "StorageClass", typeof(string), "", "Unit", typeof(string), "", "Source", typeof(string), "", "TID", typeof(int), 0, "EnumTypeIdx", typeof(int), -1) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignalRow(builder);
            public SignalRow NewSignalRow() => NewRow();
            public void AddSignalRow(SignalRow row) => Rows.Add(row);
        }

        [Serializable]
        public class ParameterDataTable : Table<ParameterRow>
        {
            /// <summary>
            /// The column set largely matches Signal, but Value is kept as text and IsTunable is an
            /// int flag defaulting to 0.
            /// </summary>
            public ParameterDataTable() : base("Parameter", "Index", typeof(int), -1, "Name", typeof(string), "", "Identifier", typeof(string), "", "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "ColSize", typeof(int), 1, "RowSize", typeof(int), 1, "Dimensions", typeof(string), "1", "ModelName", typeof(string), "", "DataType", typeof(string), "", "Unit", typeof(string), "", "FixedPointIdx", typeof(int), -1, "EnumInfoIdx", typeof(int), -1, "IDInSource", typeof(int), 0, "FullPath", typeof(string), "", "PortIdx", typeof(int), 0, "IsComplex", typeof(int), 0, "Offset", typeof(int), 0, "Size", typeof(int), 0, "MDIndex", typeof(int), -1, "IsTunable", typeof(int), 0, "IsSimDataObj", typeof(int), 0, "StorageClass", typeof(string), "", "Source", typeof(string), "", "Value", typeof(string), "", "EnumTypeIdx", typeof(int), -1) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ParameterRow(builder);
            public ParameterRow NewParameterRow() => NewRow();
            public void AddParameterRow(ParameterRow row) => Rows.Add(row);
        }

        [Serializable]
        public class MdlRefSignalDataTable : Table<MdlRefSignalRow>
        {
            /// <summary>
            /// BlkIdx and SysIdx are the child key in Block_MdlRefSignal.
            /// </summary>
            public MdlRefSignalDataTable() : base("MdlRefSignal", "Index", typeof(int), -1, "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "Identifier", typeof(string), "", "MdlRefFile", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MdlRefSignalRow(builder);
            public MdlRefSignalRow NewMdlRefSignalRow() => NewRow();
        }

        [Serializable]
        public class MdlRefParameterDataTable : Table<MdlRefParameterRow>
        {
            /// <summary>
            /// Like MdlRefSignal with an added Name column. BlkIdx and SysIdx are the child key in
            /// Block_MdlRefParameter.
            /// </summary>
            public MdlRefParameterDataTable() : base("MdlRefParameter", "Index", typeof(int), -1, "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "Name", typeof(string), "", "Identifier", typeof(string), "", "MdlRefFile", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MdlRefParameterRow(builder);
            public MdlRefParameterRow NewMdlRefParameterRow() => NewRow();
        }

        [Serializable]
        public class FixedPointDataTable : Table<FixedPointRow>
        {
            /// <summary>
            /// Slope and FracSlope default to 1.0 and Bias to 0.0, so an unset row has slope 1 and
            /// bias 0.
            /// </summary>
            public FixedPointDataTable() : base("FixedPoint", "Index", typeof(int), -1, "IsSigned", typeof(int), 0, "WordLength", typeof(int), 0, "FractionLength", typeof(int), 0, "Slope", typeof(double), 1.0d, "Bias", typeof(double), 0.0d, "RequiredBits", typeof(int), 0, "FixedExp", typeof(int), 0, "FracSlope", typeof(double), 1.0d) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new FixedPointRow(builder);
            public FixedPointRow NewFixedPointRow() => NewRow();
            public void AddFixedPointRow(FixedPointRow row) => Rows.Add(row);
        }

        [Serializable]
        public class EnumDataTable : Table<EnumRow>
        {
            /// <summary>
            /// DefaultIdx defaults to 0.
            /// </summary>
            public EnumDataTable() : base("Enum", "Index", typeof(int), -1, "TypeName", typeof(string), "", "DefaultIdx", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new EnumRow(builder);
            public EnumRow NewEnumRow() => NewRow();
        }

        [Serializable]
        public class EnumValueDataTable : Table<EnumValueRow>
        {
            /// <summary>
            /// No DataRelation links EnumIdx to the Enum table, so nothing checks that an EnumIdx
            /// names an existing Enum row.
            /// </summary>
            public EnumValueDataTable() : base("EnumValue", "EnumIdx", typeof(int), -1, "ValueIdx", typeof(int), 0, "Name", typeof(string), "", "Value", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new EnumValueRow(builder);
            public EnumValueRow NewEnumValueRow() => NewRow();
        }

        [Serializable]
        public class BusObjectDataTable : Table<BusObjectRow>
        {
            public BusObjectDataTable() : base("BusObject", "Index", typeof(int), -1, "ObjectName", typeof(string), "", "ElementNum", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BusObjectRow(builder);
            public BusObjectRow NewBusObjectRow() => NewRow();
            /// <summary>
            /// A linear scan over all rows. The first row whose Index matches is returned, or null
            /// if none matches, so with duplicate indexes the earliest row wins.
            /// </summary>
            public BusObjectRow FindByIndex(int index) { foreach (BusObjectRow row in this) if (row.Index == index) return row; return null; }
        }

        [Serializable]
        public class BusElementDataTable : Table<BusElementRow>
        {
            /// <summary>
            /// BusObjectIdx is an int, while BusObjIdx is text with default "-1". The two similar
            /// names hold different types.
            /// </summary>
            public BusElementDataTable() : base("BusElement", "BusObjectIdx", typeof(int), -1, "Name", typeof(string), "", "DataType", typeof(int), 0, "Dimensions", typeof(string), "1", "BusObjIdx", typeof(string), "-1") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BusElementRow(builder);
            public BusElementRow NewBusElementRow() => NewRow();
        }

        /// <summary>
        /// Each row property reads its column by name and casts the stored value to the exact
        /// column type. Setters store through the row indexer, which rejects a value that cannot be
        /// converted to the column type.
        /// </summary>
        public class ModelRow : DataRow
        {
            internal ModelRow(DataRowBuilder builder) : base(builder) { }
            public string Version { get => (string)this["Version"]; set => this["Version"] = value; }
            public double SampleTime { get => (double)this["SampleTime"]; set => this["SampleTime"] = value; }
            public string ModelChecksum { get => (string)this["ModelChecksum"]; set => this["ModelChecksum"] = value; }
            /// <summary>
            /// "2DSigMax" starts with a digit and so is not a valid C# identifier. The property is
            /// named _2DSigMax while the column keeps its original name.
            /// </summary>
            public string _2DSigMax { get => (string)this["2DSigMax"]; set => this["2DSigMax"] = value; }
            public string SigMax { get => (string)this["SigMax"]; set => this["SigMax"] = value; }
            public string PrmMax { get => (string)this["PrmMax"]; set => this["PrmMax"] = value; }
        }

        public class SystemRow : DataRow
        {
            internal SystemRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
        }

        public class SubSystemRow : DataRow
        {
            internal SubSystemRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string SLName { get => (string)this["SLName"]; set => this["SLName"] = value; }
            /// <summary>
            /// ParentIdx holds the Index of another SubSystem row only by convention, since no
            /// relation enforces it.
            /// </summary>
            public int ParentIdx { get => (int)this["ParentIdx"]; set => this["ParentIdx"] = value; }
            public string NameReplaced { get => (string)this["NameReplaced"]; set => this["NameReplaced"] = value; }
            public string ID { get => (string)this["ID"]; set => this["ID"] = value; }
        }

        public class BlockRow : DataRow
        {
            internal BlockRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public int SubSysIdx { get => (int)this["SubSysIdx"]; set => this["SubSysIdx"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string SLName { get => (string)this["SLName"]; set => this["SLName"] = value; }
            public string Type { get => (string)this["Type"]; set => this["Type"] = value; }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public string MdlRefFile { get => (string)this["MdlRefFile"]; set => this["MdlRefFile"] = value; }
            public int SignalCount { get => (int)this["SignalCount"]; set => this["SignalCount"] = value; }
            public int SysIdxOffset { get => (int)this["SysIdxOffset"]; set => this["SysIdxOffset"] = value; }
            public int FixedPointIdxOffset { get => (int)this["FixedPointIdxOffset"]; set => this["FixedPointIdxOffset"] = value; }
        }

        public class SignalRow : DataRow
        {
            internal SignalRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string SigLabel { get => (string)this["SigLabel"]; set => this["SigLabel"] = value; }
            public string Identifier { get => (string)this["Identifier"]; set => this["Identifier"] = value; }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            public string DataType { get => (string)this["DataType"]; set => this["DataType"] = value; }
            public int ColSize { get => (int)this["ColSize"]; set => this["ColSize"] = value; }
            public int RowSize { get => (int)this["RowSize"]; set => this["RowSize"] = value; }
            public string Dimensions { get => (string)this["Dimensions"]; set => this["Dimensions"] = value; }
            public int PortIdx { get => (int)this["PortIdx"]; set => this["PortIdx"] = value; }
            public int IsComplex { get => (int)this["IsComplex"]; set => this["IsComplex"] = value; }
            public int FixedPointIdx { get => (int)this["FixedPointIdx"]; set => this["FixedPointIdx"] = value; }
            /// <summary>
            /// This returns text, not a number, matching the string column.
            /// </summary>
            public string BusObjIdx { get => (string)this["BusObjIdx"]; set => this["BusObjIdx"] = value; }
            public int IsSimDataObj { get => (int)this["IsSimDataObj"]; set => this["IsSimDataObj"] = value; }
            public string StorageClass { get => (string)this["StorageClass"]; set => this["StorageClass"] = value; }
            public string Source { get => (string)this["Source"]; set => this["Source"] = value; }
            public int TID { get => (int)this["TID"]; set => this["TID"] = value; }
            public int EnumTypeIdx { get => (int)this["EnumTypeIdx"]; set => this["EnumTypeIdx"] = value; }
        }

        public class ParameterRow : DataRow
        {
            internal ParameterRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string Identifier { get => (string)this["Identifier"]; set => this["Identifier"] = value; }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            public int ColSize { get => (int)this["ColSize"]; set => this["ColSize"] = value; }
            public int RowSize { get => (int)this["RowSize"]; set => this["RowSize"] = value; }
            public string Dimensions { get => (string)this["Dimensions"]; set => this["Dimensions"] = value; }
            public string DataType { get => (string)this["DataType"]; set => this["DataType"] = value; }
            public int FixedPointIdx { get => (int)this["FixedPointIdx"]; set => this["FixedPointIdx"] = value; }
            public int IsComplex { get => (int)this["IsComplex"]; set => this["IsComplex"] = value; }
            public int MDIndex { get => (int)this["MDIndex"]; set => this["MDIndex"] = value; }
            public int IsSimDataObj { get => (int)this["IsSimDataObj"]; set => this["IsSimDataObj"] = value; }
            public string StorageClass { get => (string)this["StorageClass"]; set => this["StorageClass"] = value; }
            public string Source { get => (string)this["Source"]; set => this["Source"] = value; }
            public string Value { get => (string)this["Value"]; set => this["Value"] = value; }
            public int EnumTypeIdx { get => (int)this["EnumTypeIdx"]; set => this["EnumTypeIdx"] = value; }
        }

        public class MdlRefSignalRow : DataRow
        {
            internal MdlRefSignalRow(DataRowBuilder builder) : base(builder) { }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            public string MdlRefFile { get => (string)this["MdlRefFile"]; set => this["MdlRefFile"] = value; }
            /// <summary>
            /// Returns the Block row whose Index equals this row's BlkIdx and whose SysIdx matches
            /// this row's SysIdx, or null if there is none. The relation exists only because the
            /// ModelDataSet constructor adds it, so the row must belong to a table inside a
            /// ModelDataSet.
            /// </summary>
            public BlockRow BlockRowParent => (BlockRow)GetParentRow("Block_MdlRefSignal");
        }

        public class MdlRefParameterRow : DataRow
        {
            internal MdlRefParameterRow(DataRowBuilder builder) : base(builder) { }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            public string MdlRefFile { get => (string)this["MdlRefFile"]; set => this["MdlRefFile"] = value; }
            /// <summary>
            /// Same lookup through Block_MdlRefParameter: BlkIdx 4 with SysIdx 2 finds the block
            /// with Index 4 and SysIdx 2, or null if it is absent.
            /// </summary>
            public BlockRow BlockRowParent => (BlockRow)GetParentRow("Block_MdlRefParameter");
        }

        public class FixedPointRow : DataRow
        {
            internal FixedPointRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public int IsSigned { get => (int)this["IsSigned"]; set => this["IsSigned"] = value; }
            public double Bias { get => (double)this["Bias"]; set => this["Bias"] = value; }
            public int RequiredBits { get => (int)this["RequiredBits"]; set => this["RequiredBits"] = value; }
            public int FixedExp { get => (int)this["FixedExp"]; set => this["FixedExp"] = value; }
            public double FracSlope { get => (double)this["FracSlope"]; set => this["FracSlope"] = value; }
        }

        public class EnumRow : DataRow
        {
            internal EnumRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
        }

        public class EnumValueRow : DataRow
        {
            internal EnumValueRow(DataRowBuilder builder) : base(builder) { }
            public int EnumIdx { get => (int)this["EnumIdx"]; set => this["EnumIdx"] = value; }
            public int ValueIdx { get => (int)this["ValueIdx"]; set => this["ValueIdx"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public int Value { get => (int)this["Value"]; set => this["Value"] = value; }
        }

        public class BusObjectRow : DataRow
        {
            internal BusObjectRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// BusObjectDataTable.FindByIndex compares against this value.
            /// </summary>
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string ObjectName { get => (string)this["ObjectName"]; set => this["ObjectName"] = value; }
        }

        public class BusElementRow : DataRow
        {
            internal BusElementRow(DataRowBuilder builder) : base(builder) { }
            public int BusObjectIdx { get => (int)this["BusObjectIdx"]; set => this["BusObjectIdx"] = value; }
        }

    }
}

/*
 * Keeps the contents of a model info file as a DataSet of fourteen tables whose columns are
 * declared as (name, type, default) triples. Every new row therefore starts from defaults such as
 * -1 for index columns, 1 for sizes and empty text. Rows go in either through the tables' Add
 * methods, which take values in column order and store a parent row's Index in place of the row,
 * or through NewRow followed by Rows.Add. Five relations without constraints link BlockInfo rows
 * to the SystemInfo row with their SysIdx as Index, and link signal, parameter and model reference
 * rows to their BlockInfo row.
 */
using System;
using System.Data;

namespace NordaTec.TcNgi.Components.InfoFileAccessor
{
    /// <summary>
    /// Typed DataSet ModelInfoDataSet: the tables and columns the info-file parser and its users read and write
    /// (column names are the property names of the file).
    /// </summary>
    [Serializable]
    public class ModelInfoDataSet : DataSet
    {
        public ModelInfoDataSet()
        {
            DataSetName = "ModelInfoDataSet";
            Tables.Add(new HeaderDataTable());
            Tables.Add(new ModelInfoDataTable());
            Tables.Add(new SystemInfoDataTable());
            Tables.Add(new SubSystemInfoDataTable());
            Tables.Add(new BlockInfoDataTable());
            Tables.Add(new SignalInfoDataTable());
            Tables.Add(new ParameterInfoDataTable());
            Tables.Add(new MdlRefSignalDataTable());
            Tables.Add(new MdlRefParameterDataTable());
            Tables.Add(new FixedPointInfoDataTable());
            Tables.Add(new EnumInfoDataTable());
            Tables.Add(new EnumValueDataTable());
            Tables.Add(new BusObjInfoDataTable());
            Tables.Add(new BusElementDataTable());
            // All tables are added before the relations because each relation is built from
            // columns looked up through Tables[name]. createConstraints is false throughout, so
            // parents get no unique key and children no foreign key. Rows may be added in any
            // order and duplicate keys are accepted. A child whose indexes match no parent simply
            // has no parent row.
            Relations.Add(new DataRelation("SystemInfo_BlockInfo", new[] { Tables["SystemInfo"].Columns["Index"] }, new[] { Tables["BlockInfo"].Columns["SysIdx"] }, false));
            // Blocks are matched on the pair (Index, SysIdx), so one block Index may appear in
            // several systems. For example, a SignalInfo row with BlkIdx 4 and SysIdx 2 belongs to
            // the BlockInfo row with Index 4 and SysIdx 2, not to block 4 of another system.
            Relations.Add(new DataRelation("BlockInfo_SignalInfo", new[] { Tables["BlockInfo"].Columns["Index"], Tables["BlockInfo"].Columns["SysIdx"] }, new[] { Tables["SignalInfo"].Columns["BlkIdx"], Tables["SignalInfo"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("BlockInfo_ParameterInfo", new[] { Tables["BlockInfo"].Columns["Index"], Tables["BlockInfo"].Columns["SysIdx"] }, new[] { Tables["ParameterInfo"].Columns["BlkIdx"], Tables["ParameterInfo"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("BlockInfo_MdlRefSignal", new[] { Tables["BlockInfo"].Columns["Index"], Tables["BlockInfo"].Columns["SysIdx"] }, new[] { Tables["MdlRefSignal"].Columns["BlkIdx"], Tables["MdlRefSignal"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("BlockInfo_MdlRefParameter", new[] { Tables["BlockInfo"].Columns["Index"], Tables["BlockInfo"].Columns["SysIdx"] }, new[] { Tables["MdlRefParameter"].Columns["BlkIdx"], Tables["MdlRefParameter"].Columns["SysIdx"] }, false));
        }

        /// <summary>
        /// Each property looks its table up by name on every call, so it depends on the TableName
        /// each table constructor sets. The BusElement table is reached only through
        /// Tables["BusElement"].
        /// </summary>
        public HeaderDataTable Header => (HeaderDataTable)Tables["Header"];
        public ModelInfoDataTable ModelInfo => (ModelInfoDataTable)Tables["ModelInfo"];
        public SystemInfoDataTable SystemInfo => (SystemInfoDataTable)Tables["SystemInfo"];
        public SubSystemInfoDataTable SubSystemInfo => (SubSystemInfoDataTable)Tables["SubSystemInfo"];
        public BlockInfoDataTable BlockInfo => (BlockInfoDataTable)Tables["BlockInfo"];
        public SignalInfoDataTable SignalInfo => (SignalInfoDataTable)Tables["SignalInfo"];
        public ParameterInfoDataTable ParameterInfo => (ParameterInfoDataTable)Tables["ParameterInfo"];
        public MdlRefSignalDataTable MdlRefSignal => (MdlRefSignalDataTable)Tables["MdlRefSignal"];
        public MdlRefParameterDataTable MdlRefParameter => (MdlRefParameterDataTable)Tables["MdlRefParameter"];
        public FixedPointInfoDataTable FixedPointInfo => (FixedPointInfoDataTable)Tables["FixedPointInfo"];
        public EnumInfoDataTable EnumInfo => (EnumInfoDataTable)Tables["EnumInfo"];
        public EnumValueDataTable EnumValue => (EnumValueDataTable)Tables["EnumValue"];
        public BusObjInfoDataTable BusObjInfo => (BusObjInfoDataTable)Tables["BusObjInfo"];

        /// <summary>Base of the tables: columns from (name, type, default) triples, typed rows, position indexer and
        /// an Add that takes the values in column order (a parent row stands for its Index).</summary>
        [Serializable]
        public abstract class Table<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            /// <summary>
            /// Reads the columns three elements at a time, so ("ColSize", typeof(int), 1) adds an
            /// int column whose new rows start at 1. A null third element leaves the default at
            /// DBNull, but every table here passes a value. As a result, rows nobody has filled
            /// read their defaults. DataColumn rejects a default that it cannot convert to the
            /// column type.
            /// </summary>
            protected Table(string name, params object[] columns)
            {
                TableName = name;
                for (int i = 0; i < columns.Length; i += 3)
                {
                    DataColumn column = Columns.Add((string)columns[i], (Type)columns[i + 1]);
                    if (columns[i + 2] != null) column.DefaultValue = columns[i + 2];
                }
            }
            /// <summary>
            /// Position in Rows, not the Index column; the FindByIndex methods search by Index
            /// instead.
            /// </summary>
            public TRow this[int index] => (TRow)Rows[index];
            public int Count => Rows.Count;
            public new TRow NewRow() => (TRow)base.NewRow();
            protected override Type GetRowType() => typeof(TRow);
            /// <summary>
            /// Builds a row from the defaults, overwrites the first values.Length columns in column
            /// order and appends the row. A value that is itself a DataRow is replaced by that
            /// row's Index. For example, AddBlockInfoRow(0, -1, "B", "", "T", systemRow) stores
            /// systemRow's Index as SysIdx. Fewer values leave the remaining columns at their
            /// defaults. More values than columns throw before Rows.Add, so no partial row reaches
            /// the table.
            /// </summary>
            protected TRow AddRow(object[] values)
            {
                TRow row = NewRow();
                for (int i = 0; i < values.Length; i++)
                {
                    // A row passed without an Index column, such as an EnumValueRow or a
                    // BusElementRow, makes this lookup throw ArgumentException.
                    row[i] = values[i] is DataRow parent ? parent["Index"] : values[i];
                }
                // Rows.Add appends at the end, so the position indexer sees rows in the order they
                // were added.
                Rows.Add(row);
                return row;
            }
        }

        [Serializable]
        public class HeaderDataTable : Table<HeaderRow>
        {
            /// <summary>
            /// Version is held as text here with an empty default. HeaderRow has no typed property,
            /// so the value is read through row["Version"].
            /// </summary>
            public HeaderDataTable() : base("Header", "Version", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new HeaderRow(builder);
        }

        [Serializable]
        public class ModelInfoDataTable : Table<ModelInfoRow>
        {
            /// <summary>
            /// SampleTime defaults to 0.0 and the SigMax, PrmMax and 2DSigMax counts to 0.
            /// ModelInfoRow exposes only Name, so every other column is read by name through the
            /// row indexer.
            /// </summary>
            public ModelInfoDataTable() : base("ModelInfo", "Name", typeof(string), "", "Version", typeof(string), "", "ModelVersion", typeof(string), "", "SampleTime", typeof(double), 0d, "ModelChecksum", typeof(string), "", "BuildDirSuffix", typeof(string), "", "ExtensionFlag", typeof(int), 0, "2DSigMax", typeof(int), 0, "SigMax", typeof(int), 0, "PrmMax", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ModelInfoRow(builder);
            public ModelInfoRow AddModelInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class SystemInfoDataTable : Table<SystemInfoRow>
        {
            public SystemInfoDataTable() : base("SystemInfo", "Index", typeof(int), -1, "Name", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SystemInfoRow(builder);
            public SystemInfoRow AddSystemInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class SubSystemInfoDataTable : Table<SubSystemInfoRow>
        {
            public SubSystemInfoDataTable() : base("SubSystemInfo", "Index", typeof(int), -1, "Name", typeof(string), "", "SLName", typeof(string), "", "ParentIdx", typeof(int), -1, "NameReplaced", typeof(string), "", "ID", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SubSystemInfoRow(builder);
            public SubSystemInfoRow AddSubSystemInfoRow(params object[] values) => AddRow(values);
            /// <summary>
            /// Scans the rows in order and returns the first whose Index matches, or null if none
            /// does. Cost grows with the row count, and when an Index is duplicated the earlier row
            /// wins.
            /// </summary>
            public SubSystemInfoRow FindByIndex(int index) { foreach (SubSystemInfoRow row in this) if (row.Index == index) return row; return null; }
        }

        [Serializable]
        public class BlockInfoDataTable : Table<BlockInfoRow>
        {
            /// <summary>
            /// Index together with SysIdx is the parent key of four relations. Because there are no
            /// constraints, changing either value on a row does not update its children. Those
            /// children then stop finding this row as their parent.
            /// </summary>
            public BlockInfoDataTable() : base("BlockInfo", "Index", typeof(int), -1, "SubSysIdx", typeof(int), -1, "Name", typeof(string), "", "SLName", typeof(string), "", "Type", typeof(string), "", "SysIdx", typeof(int), -1, "MdlRefInfofile", typeof(string), "", "SignalInfoCount", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BlockInfoRow(builder);
            public BlockInfoRow AddBlockInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class SignalInfoDataTable : Table<SignalInfoRow>
        {
            /// <summary>
            /// Sizes default to 1 by 1 with Dimensions "1", and FixedPointIdx, EnumInfoIdx and
            /// MDIndex default to -1. BusObjIdx is text with default "-1", unlike the int index
            /// columns.
            /// </summary>
            public SignalInfoDataTable() : base("SignalInfo", "Index", typeof(int), -1, "SigLabel", typeof(string), "", "Identifier", typeof(string), "", "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "DataType", typeof(int), 0, "ColSize", typeof(int), 1, "RowSize", typeof(int), 1, "Dimensions", typeof(string), "1", "ModelName", typeof(string), "", "PortIdx", typeof(int), 0, "IsComplex", typeof(int), 0, "FixedPointIdx", typeof(int), -1, "EnumInfoIdx", typeof(int), -1, "IDInSource", typeof(int), 0, "FullPath", typeof(string), "", "BusObjIdx", typeof(string), "-1", "MDIndex", typeof(int), -1, "Offset", typeof(int), 0, "Size", typeof(int), 0, "IsTestPoint", typeof(int), 0, "IsVirtual", typeof(int), 0, "IsSimDataObj", typeof(int), 0, "StorageClass", typeof(string), "", "Unit", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignalInfoRow(builder);
            public SignalInfoRow AddSignalInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class ParameterInfoDataTable : Table<ParameterInfoRow>
        {
            /// <summary>
            /// Uses many of SignalInfo's columns but in a different order, so AddParameterInfoRow
            /// values must follow this list. For example, DataType is the tenth value here but the
            /// sixth in SignalInfo.
            /// </summary>
            public ParameterInfoDataTable() : base("ParameterInfo", "Index", typeof(int), -1, "Name", typeof(string), "", "Identifier", typeof(string), "", "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "ColSize", typeof(int), 1, "RowSize", typeof(int), 1, "Dimensions", typeof(string), "1", "ModelName", typeof(string), "", "DataType", typeof(int), 0, "Unit", typeof(string), "", "FixedPointIdx", typeof(int), -1, "EnumInfoIdx", typeof(int), -1, "IDInSource", typeof(int), 0, "FullPath", typeof(string), "", "PortIdx", typeof(int), 0, "IsComplex", typeof(int), 0, "Offset", typeof(int), 0, "Size", typeof(int), 0, "MDIndex", typeof(int), -1, "IsTunable", typeof(int), 0, "IsSimDataObj", typeof(int), 0, "StorageClass", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ParameterInfoRow(builder);
            public ParameterInfoRow AddParameterInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class MdlRefSignalDataTable : Table<MdlRefSignalRow>
        {
            /// <summary>
            /// No Add method is declared, so rows come from NewRow, have their columns set and are
            /// appended through Rows.Add.
            /// </summary>
            public MdlRefSignalDataTable() : base("MdlRefSignal", "Index", typeof(int), -1, "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "Identifier", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MdlRefSignalRow(builder);
        }

        [Serializable]
        public class MdlRefParameterDataTable : Table<MdlRefParameterRow>
        {
            public MdlRefParameterDataTable() : base("MdlRefParameter", "Index", typeof(int), -1, "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "Name", typeof(string), "", "Identifier", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MdlRefParameterRow(builder);
        }

        [Serializable]
        public class FixedPointInfoDataTable : Table<FixedPointInfoRow>
        {
            /// <summary>
            /// Slope defaults to 1.0 and Bias to 0.0, the other numeric columns to 0 and Index to
            /// -1.
            /// </summary>
            public FixedPointInfoDataTable() : base("FixedPointInfo", "Index", typeof(int), -1, "IsSigned", typeof(int), 0, "WordLength", typeof(int), 0, "FractionLength", typeof(int), 0, "Slope", typeof(double), 1d, "Bias", typeof(double), 0d) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new FixedPointInfoRow(builder);
        }

        [Serializable]
        public class EnumInfoDataTable : Table<EnumInfoRow>
        {
            public EnumInfoDataTable() : base("EnumInfo", "Index", typeof(int), -1, "TypeName", typeof(string), "", "DefaultIdx", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new EnumInfoRow(builder);
            public EnumInfoRow AddEnumInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class EnumValueDataTable : Table<EnumValueRow>
        {
            /// <summary>
            /// EnumValue has no Index column, and no relation joins it to EnumInfo; rows refer to
            /// their EnumInfo row only by the value of EnumInfoIdx. Passing an EnumInfoRow first
            /// stores its Index, so AddEnumValueRow(enumRow, 0, "A", 1) with enumRow.Index 2 gives
            /// EnumInfoIdx 2 and ValueIdx 0.
            /// </summary>
            public EnumValueDataTable() : base("EnumValue", "EnumInfoIdx", typeof(int), -1, "ValueIdx", typeof(int), 0, "Name", typeof(string), "", "Value", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new EnumValueRow(builder);
            /// <summary>
            /// Returns a detached row filled with defaults, which belongs to the table only after
            /// Rows.Add.
            /// </summary>
            public EnumValueRow NewEnumValueRow() => NewRow();
            public EnumValueRow AddEnumValueRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class BusObjInfoDataTable : Table<BusObjInfoRow>
        {
            public BusObjInfoDataTable() : base("BusObjInfo", "Index", typeof(int), -1, "ObjectName", typeof(string), "", "ElementNum", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BusObjInfoRow(builder);
            /// <summary>
            /// Same first-match linear search as SubSystemInfo.FindByIndex, returning null when no
            /// row has that Index.
            /// </summary>
            public BusObjInfoRow FindByIndex(int index) { foreach (BusObjInfoRow row in this) if (row.Index == index) return row; return null; }
        }

        [Serializable]
        public class BusElementDataTable : Table<BusElementRow>
        {
            /// <summary>
            /// No relation joins BusElement to BusObjInfo, so BusObjInfoIdx points at a BusObjInfo
            /// row only by value. BusObjIdx is again text with default "-1".
            /// </summary>
            public BusElementDataTable() : base("BusElement", "BusObjInfoIdx", typeof(int), -1, "Name", typeof(string), "", "DataType", typeof(int), 0, "Dimensions", typeof(string), "1", "BusObjIdx", typeof(string), "-1") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BusElementRow(builder);
            public BusElementRow NewBusElementRow() => NewRow();
        }

        public class HeaderRow : DataRow
        {
            internal HeaderRow(DataRowBuilder builder) : base(builder) { }
        }

        public class ModelInfoRow : DataRow
        {
            internal ModelInfoRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Getters unbox the stored value, so a column explicitly set to DBNull throws
            /// InvalidCastException on read. Columns never set read their declared defaults.
            /// </summary>
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
        }

        public class SystemInfoRow : DataRow
        {
            internal SystemInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
        }

        public class SubSystemInfoRow : DataRow
        {
            internal SubSystemInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string SLName { get => (string)this["SLName"]; set => this["SLName"] = value; }
            public int ParentIdx { get => (int)this["ParentIdx"]; set => this["ParentIdx"] = value; }
        }

        public class BlockInfoRow : DataRow
        {
            internal BlockInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public int SubSysIdx { get => (int)this["SubSysIdx"]; set => this["SubSysIdx"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string SLName { get => (string)this["SLName"]; set => this["SLName"] = value; }
            public string Type { get => (string)this["Type"]; set => this["Type"] = value; }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public string MdlRefInfofile { get => (string)this["MdlRefInfofile"]; set => this["MdlRefInfofile"] = value; }
            public int SignalInfoCount { get => (int)this["SignalInfoCount"]; set => this["SignalInfoCount"] = value; }
        }

        public class SignalInfoRow : DataRow
        {
            internal SignalInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string SigLabel { get => (string)this["SigLabel"]; set => this["SigLabel"] = value; }
            public string Identifier { get => (string)this["Identifier"]; set => this["Identifier"] = value; }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            public int DataType { get => (int)this["DataType"]; set => this["DataType"] = value; }
            public int ColSize { get => (int)this["ColSize"]; set => this["ColSize"] = value; }
            public int RowSize { get => (int)this["RowSize"]; set => this["RowSize"] = value; }
            public string Dimensions { get => (string)this["Dimensions"]; set => this["Dimensions"] = value; }
            public int PortIdx { get => (int)this["PortIdx"]; set => this["PortIdx"] = value; }
            public int IsComplex { get => (int)this["IsComplex"]; set => this["IsComplex"] = value; }
            public int FixedPointIdx { get => (int)this["FixedPointIdx"]; set => this["FixedPointIdx"] = value; }
            public string BusObjIdx { get => (string)this["BusObjIdx"]; set => this["BusObjIdx"] = value; }
            public int IsSimDataObj { get => (int)this["IsSimDataObj"]; set => this["IsSimDataObj"] = value; }
            public string StorageClass { get => (string)this["StorageClass"]; set => this["StorageClass"] = value; }
            /// <summary>
            /// Returns the BlockInfo row whose Index and SysIdx equal this row's BlkIdx and SysIdx.
            /// The result is null when no BlockInfo row has that pair.
            /// </summary>
            public BlockInfoRow BlockInfoRow => (BlockInfoRow)GetParentRow("BlockInfo_SignalInfo");
        }

        public class ParameterInfoRow : DataRow
        {
            internal ParameterInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string Identifier { get => (string)this["Identifier"]; set => this["Identifier"] = value; }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            public int ColSize { get => (int)this["ColSize"]; set => this["ColSize"] = value; }
            public int RowSize { get => (int)this["RowSize"]; set => this["RowSize"] = value; }
            public string Dimensions { get => (string)this["Dimensions"]; set => this["Dimensions"] = value; }
            public int DataType { get => (int)this["DataType"]; set => this["DataType"] = value; }
            public int FixedPointIdx { get => (int)this["FixedPointIdx"]; set => this["FixedPointIdx"] = value; }
            public int IsComplex { get => (int)this["IsComplex"]; set => this["IsComplex"] = value; }
            public int IsSimDataObj { get => (int)this["IsSimDataObj"]; set => this["IsSimDataObj"] = value; }
            public string StorageClass { get => (string)this["StorageClass"]; set => this["StorageClass"] = value; }
            /// <summary>
            /// Same lookup by the (BlkIdx, SysIdx) pair, through the BlockInfo_ParameterInfo
            /// relation.
            /// </summary>
            public BlockInfoRow BlockInfoRow => (BlockInfoRow)GetParentRow("BlockInfo_ParameterInfo");
        }

        public class MdlRefSignalRow : DataRow
        {
            internal MdlRefSignalRow(DataRowBuilder builder) : base(builder) { }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            /// <summary>
            /// The table has an Index column, but the row exposes it only through row["Index"]. The
            /// parent block is found by the same (BlkIdx, SysIdx) pair as for signals.
            /// </summary>
            public BlockInfoRow BlockInfoRow => (BlockInfoRow)GetParentRow("BlockInfo_MdlRefSignal");
        }

        public class MdlRefParameterRow : DataRow
        {
            internal MdlRefParameterRow(DataRowBuilder builder) : base(builder) { }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            /// <summary>
            /// Same pairwise lookup through BlockInfo_MdlRefParameter, null when no block matches.
            /// </summary>
            public BlockInfoRow BlockInfoRow => (BlockInfoRow)GetParentRow("BlockInfo_MdlRefParameter");
        }

        public class FixedPointInfoRow : DataRow
        {
            internal FixedPointInfoRow(DataRowBuilder builder) : base(builder) { }
        }

        public class EnumInfoRow : DataRow
        {
            internal EnumInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
        }

        public class EnumValueRow : DataRow
        {
            internal EnumValueRow(DataRowBuilder builder) : base(builder) { }
            public int EnumInfoIdx { get => (int)this["EnumInfoIdx"]; set => this["EnumInfoIdx"] = value; }
            public int ValueIdx { get => (int)this["ValueIdx"]; set => this["ValueIdx"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public int Value { get => (int)this["Value"]; set => this["Value"] = value; }
        }

        public class BusObjInfoRow : DataRow
        {
            internal BusObjInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string ObjectName { get => (string)this["ObjectName"]; set => this["ObjectName"] = value; }
        }

        public class BusElementRow : DataRow
        {
            internal BusElementRow(DataRowBuilder builder) : base(builder) { }
            public int BusObjInfoIdx { get => (int)this["BusObjInfoIdx"]; set => this["BusObjInfoIdx"] = value; }
        }

    }
}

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
            Relations.Add(new DataRelation("SystemInfo_BlockInfo", new[] { Tables["SystemInfo"].Columns["Index"] }, new[] { Tables["BlockInfo"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("SubSystemInfo_BlockInfo", new[] { Tables["SubSystemInfo"].Columns["Index"] }, new[] { Tables["BlockInfo"].Columns["SubSysIdx"] }, false));
            Relations.Add(new DataRelation("SystemInfo_SignalInfo", new[] { Tables["SystemInfo"].Columns["Index"] }, new[] { Tables["SignalInfo"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("BlockInfo_SignalInfo", new[] { Tables["BlockInfo"].Columns["Index"], Tables["BlockInfo"].Columns["SysIdx"] }, new[] { Tables["SignalInfo"].Columns["BlkIdx"], Tables["SignalInfo"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("SystemInfo_ParameterInfo", new[] { Tables["SystemInfo"].Columns["Index"] }, new[] { Tables["ParameterInfo"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("BlockInfo_ParameterInfo", new[] { Tables["BlockInfo"].Columns["Index"], Tables["BlockInfo"].Columns["SysIdx"] }, new[] { Tables["ParameterInfo"].Columns["BlkIdx"], Tables["ParameterInfo"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("BlockInfo_MdlRefSignal", new[] { Tables["BlockInfo"].Columns["Index"], Tables["BlockInfo"].Columns["SysIdx"] }, new[] { Tables["MdlRefSignal"].Columns["BlkIdx"], Tables["MdlRefSignal"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("BlockInfo_MdlRefParameter", new[] { Tables["BlockInfo"].Columns["Index"], Tables["BlockInfo"].Columns["SysIdx"] }, new[] { Tables["MdlRefParameter"].Columns["BlkIdx"], Tables["MdlRefParameter"].Columns["SysIdx"] }, false));
            Relations.Add(new DataRelation("EnumInfo_EnumValue", new[] { Tables["EnumInfo"].Columns["Index"] }, new[] { Tables["EnumValue"].Columns["EnumInfoIdx"] }, false));
            Relations.Add(new DataRelation("BusObjInfo_BusElement", new[] { Tables["BusObjInfo"].Columns["Index"] }, new[] { Tables["BusElement"].Columns["BusObjInfoIdx"] }, false));
        }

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
        public BusElementDataTable BusElement => (BusElementDataTable)Tables["BusElement"];

        /// <summary>Base of the tables: columns from (name, type, default) triples, typed rows, position indexer and
        /// an Add that takes the values in column order (a parent row stands for its Index).</summary>
        [Serializable]
        public abstract class Table<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            protected Table(string name, params object[] columns)
            {
                TableName = name;
                for (int i = 0; i < columns.Length; i += 3)
                {
                    DataColumn column = Columns.Add((string)columns[i], (Type)columns[i + 1]);
                    if (columns[i + 2] != null) column.DefaultValue = columns[i + 2];
                }
            }
            public TRow this[int index] => (TRow)Rows[index];
            public int Count => Rows.Count;
            public new TRow NewRow() => (TRow)base.NewRow();
            protected override Type GetRowType() => typeof(TRow);
            protected TRow AddRow(object[] values)
            {
                TRow row = NewRow();
                for (int i = 0; i < values.Length; i++)
                {
                    row[i] = values[i] is DataRow parent ? parent["Index"] : values[i];
                }
                Rows.Add(row);
                return row;
            }
        }

        [Serializable]
        public class HeaderDataTable : Table<HeaderRow>
        {
            public HeaderDataTable() : base("Header", "Version", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new HeaderRow(builder);
            public HeaderRow NewHeaderRow() => NewRow();
            public HeaderRow AddHeaderRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class ModelInfoDataTable : Table<ModelInfoRow>
        {
            public ModelInfoDataTable() : base("ModelInfo", "Name", typeof(string), "", "Version", typeof(string), "", "ModelVersion", typeof(string), "", "SampleTime", typeof(double), 0d, "ModelChecksum", typeof(string), "", "BuildDirSuffix", typeof(string), "", "ExtensionFlag", typeof(int), 0, "2DSigMax", typeof(int), 0, "SigMax", typeof(int), 0, "PrmMax", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ModelInfoRow(builder);
            public ModelInfoRow NewModelInfoRow() => NewRow();
            public ModelInfoRow AddModelInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class SystemInfoDataTable : Table<SystemInfoRow>
        {
            public SystemInfoDataTable() : base("SystemInfo", "Index", typeof(int), -1, "Name", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SystemInfoRow(builder);
            public SystemInfoRow NewSystemInfoRow() => NewRow();
            public SystemInfoRow AddSystemInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class SubSystemInfoDataTable : Table<SubSystemInfoRow>
        {
            public SubSystemInfoDataTable() : base("SubSystemInfo", "Index", typeof(int), -1, "Name", typeof(string), "", "SLName", typeof(string), "", "ParentIdx", typeof(int), -1, "NameReplaced", typeof(string), "", "ID", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SubSystemInfoRow(builder);
            public SubSystemInfoRow NewSubSystemInfoRow() => NewRow();
            public SubSystemInfoRow AddSubSystemInfoRow(params object[] values) => AddRow(values);
            public SubSystemInfoRow FindByIndex(int index) { foreach (SubSystemInfoRow row in this) if (row.Index == index) return row; return null; }
        }

        [Serializable]
        public class BlockInfoDataTable : Table<BlockInfoRow>
        {
            public BlockInfoDataTable() : base("BlockInfo", "Index", typeof(int), -1, "SubSysIdx", typeof(int), -1, "Name", typeof(string), "", "SLName", typeof(string), "", "Type", typeof(string), "", "SysIdx", typeof(int), -1, "MdlRefInfofile", typeof(string), "", "SignalInfoCount", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BlockInfoRow(builder);
            public BlockInfoRow NewBlockInfoRow() => NewRow();
            public BlockInfoRow AddBlockInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class SignalInfoDataTable : Table<SignalInfoRow>
        {
            public SignalInfoDataTable() : base("SignalInfo", "Index", typeof(int), -1, "SigLabel", typeof(string), "", "Identifier", typeof(string), "", "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "DataType", typeof(int), 0, "ColSize", typeof(int), 1, "RowSize", typeof(int), 1, "Dimensions", typeof(string), "1", "ModelName", typeof(string), "", "PortIdx", typeof(int), 0, "IsComplex", typeof(int), 0, "FixedPointIdx", typeof(int), -1, "EnumInfoIdx", typeof(int), -1, "IDInSource", typeof(int), 0, "FullPath", typeof(string), "", "BusObjIdx", typeof(string), "-1", "MDIndex", typeof(int), -1, "Offset", typeof(int), 0, "Size", typeof(int), 0, "IsTestPoint", typeof(int), 0, "IsVirtual", typeof(int), 0, "IsSimDataObj", typeof(int), 0, "StorageClass", typeof(string), "", "Unit", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignalInfoRow(builder);
            public SignalInfoRow NewSignalInfoRow() => NewRow();
            public SignalInfoRow AddSignalInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class ParameterInfoDataTable : Table<ParameterInfoRow>
        {
            public ParameterInfoDataTable() : base("ParameterInfo", "Index", typeof(int), -1, "Name", typeof(string), "", "Identifier", typeof(string), "", "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "ColSize", typeof(int), 1, "RowSize", typeof(int), 1, "Dimensions", typeof(string), "1", "ModelName", typeof(string), "", "DataType", typeof(int), 0, "Unit", typeof(string), "", "FixedPointIdx", typeof(int), -1, "EnumInfoIdx", typeof(int), -1, "IDInSource", typeof(int), 0, "FullPath", typeof(string), "", "PortIdx", typeof(int), 0, "IsComplex", typeof(int), 0, "Offset", typeof(int), 0, "Size", typeof(int), 0, "MDIndex", typeof(int), -1, "IsTunable", typeof(int), 0, "IsSimDataObj", typeof(int), 0, "StorageClass", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ParameterInfoRow(builder);
            public ParameterInfoRow NewParameterInfoRow() => NewRow();
            public ParameterInfoRow AddParameterInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class MdlRefSignalDataTable : Table<MdlRefSignalRow>
        {
            public MdlRefSignalDataTable() : base("MdlRefSignal", "Index", typeof(int), -1, "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "Identifier", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MdlRefSignalRow(builder);
            public MdlRefSignalRow NewMdlRefSignalRow() => NewRow();
            public MdlRefSignalRow AddMdlRefSignalRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class MdlRefParameterDataTable : Table<MdlRefParameterRow>
        {
            public MdlRefParameterDataTable() : base("MdlRefParameter", "Index", typeof(int), -1, "SysIdx", typeof(int), -1, "BlkIdx", typeof(int), -1, "Name", typeof(string), "", "Identifier", typeof(string), "") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MdlRefParameterRow(builder);
            public MdlRefParameterRow NewMdlRefParameterRow() => NewRow();
            public MdlRefParameterRow AddMdlRefParameterRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class FixedPointInfoDataTable : Table<FixedPointInfoRow>
        {
            public FixedPointInfoDataTable() : base("FixedPointInfo", "Index", typeof(int), -1, "IsSigned", typeof(int), 0, "WordLength", typeof(int), 0, "FractionLength", typeof(int), 0, "Slope", typeof(double), 1d, "Bias", typeof(double), 0d) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new FixedPointInfoRow(builder);
            public FixedPointInfoRow NewFixedPointInfoRow() => NewRow();
            public FixedPointInfoRow AddFixedPointInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class EnumInfoDataTable : Table<EnumInfoRow>
        {
            public EnumInfoDataTable() : base("EnumInfo", "Index", typeof(int), -1, "TypeName", typeof(string), "", "DefaultIdx", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new EnumInfoRow(builder);
            public EnumInfoRow NewEnumInfoRow() => NewRow();
            public EnumInfoRow AddEnumInfoRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class EnumValueDataTable : Table<EnumValueRow>
        {
            public EnumValueDataTable() : base("EnumValue", "EnumInfoIdx", typeof(int), -1, "ValueIdx", typeof(int), 0, "Name", typeof(string), "", "Value", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new EnumValueRow(builder);
            public EnumValueRow NewEnumValueRow() => NewRow();
            public EnumValueRow AddEnumValueRow(params object[] values) => AddRow(values);
        }

        [Serializable]
        public class BusObjInfoDataTable : Table<BusObjInfoRow>
        {
            public BusObjInfoDataTable() : base("BusObjInfo", "Index", typeof(int), -1, "ObjectName", typeof(string), "", "ElementNum", typeof(int), 0) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BusObjInfoRow(builder);
            public BusObjInfoRow NewBusObjInfoRow() => NewRow();
            public BusObjInfoRow AddBusObjInfoRow(params object[] values) => AddRow(values);
            public BusObjInfoRow FindByIndex(int index) { foreach (BusObjInfoRow row in this) if (row.Index == index) return row; return null; }
        }

        [Serializable]
        public class BusElementDataTable : Table<BusElementRow>
        {
            public BusElementDataTable() : base("BusElement", "BusObjInfoIdx", typeof(int), -1, "Name", typeof(string), "", "DataType", typeof(int), 0, "Dimensions", typeof(string), "1", "BusObjIdx", typeof(string), "-1") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BusElementRow(builder);
            public BusElementRow NewBusElementRow() => NewRow();
            public BusElementRow AddBusElementRow(params object[] values) => AddRow(values);
        }

        public class HeaderRow : DataRow
        {
            internal HeaderRow(DataRowBuilder builder) : base(builder) { }
            public string Version { get => (string)this["Version"]; set => this["Version"] = value; }
        }

        public class ModelInfoRow : DataRow
        {
            internal ModelInfoRow(DataRowBuilder builder) : base(builder) { }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string Version { get => (string)this["Version"]; set => this["Version"] = value; }
            public string ModelVersion { get => (string)this["ModelVersion"]; set => this["ModelVersion"] = value; }
            public double SampleTime { get => (double)this["SampleTime"]; set => this["SampleTime"] = value; }
            public string ModelChecksum { get => (string)this["ModelChecksum"]; set => this["ModelChecksum"] = value; }
            public string BuildDirSuffix { get => (string)this["BuildDirSuffix"]; set => this["BuildDirSuffix"] = value; }
            public int ExtensionFlag { get => (int)this["ExtensionFlag"]; set => this["ExtensionFlag"] = value; }
            public int _2DSigMax { get => (int)this["2DSigMax"]; set => this["2DSigMax"] = value; }
            public int SigMax { get => (int)this["SigMax"]; set => this["SigMax"] = value; }
            public int PrmMax { get => (int)this["PrmMax"]; set => this["PrmMax"] = value; }
        }

        public class SystemInfoRow : DataRow
        {
            internal SystemInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public BlockInfoRow[] GetBlockInfoRows() => (BlockInfoRow[])GetChildRows("SystemInfo_BlockInfo");
            public SignalInfoRow[] GetSignalInfoRows() => (SignalInfoRow[])GetChildRows("SystemInfo_SignalInfo");
            public ParameterInfoRow[] GetParameterInfoRows() => (ParameterInfoRow[])GetChildRows("SystemInfo_ParameterInfo");
        }

        public class SubSystemInfoRow : DataRow
        {
            internal SubSystemInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string SLName { get => (string)this["SLName"]; set => this["SLName"] = value; }
            public int ParentIdx { get => (int)this["ParentIdx"]; set => this["ParentIdx"] = value; }
            public string NameReplaced { get => (string)this["NameReplaced"]; set => this["NameReplaced"] = value; }
            public string ID { get => (string)this["ID"]; set => this["ID"] = value; }
            public BlockInfoRow[] GetBlockInfoRows() => (BlockInfoRow[])GetChildRows("SubSystemInfo_BlockInfo");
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
            public SystemInfoRow SystemInfoRow => (SystemInfoRow)GetParentRow("SystemInfo_BlockInfo");
            public SubSystemInfoRow SubSystemInfoRow => (SubSystemInfoRow)GetParentRow("SubSystemInfo_BlockInfo");
            public SignalInfoRow[] GetSignalInfoRows() => (SignalInfoRow[])GetChildRows("BlockInfo_SignalInfo");
            public ParameterInfoRow[] GetParameterInfoRows() => (ParameterInfoRow[])GetChildRows("BlockInfo_ParameterInfo");
            public MdlRefSignalRow[] GetMdlRefSignalRows() => (MdlRefSignalRow[])GetChildRows("BlockInfo_MdlRefSignal");
            public MdlRefParameterRow[] GetMdlRefParameterRows() => (MdlRefParameterRow[])GetChildRows("BlockInfo_MdlRefParameter");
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
            public string ModelName { get => (string)this["ModelName"]; set => this["ModelName"] = value; }
            public int PortIdx { get => (int)this["PortIdx"]; set => this["PortIdx"] = value; }
            public int IsComplex { get => (int)this["IsComplex"]; set => this["IsComplex"] = value; }
            public int FixedPointIdx { get => (int)this["FixedPointIdx"]; set => this["FixedPointIdx"] = value; }
            public int EnumInfoIdx { get => (int)this["EnumInfoIdx"]; set => this["EnumInfoIdx"] = value; }
            public int IDInSource { get => (int)this["IDInSource"]; set => this["IDInSource"] = value; }
            public string FullPath { get => (string)this["FullPath"]; set => this["FullPath"] = value; }
            public string BusObjIdx { get => (string)this["BusObjIdx"]; set => this["BusObjIdx"] = value; }
            public int MDIndex { get => (int)this["MDIndex"]; set => this["MDIndex"] = value; }
            public int Offset { get => (int)this["Offset"]; set => this["Offset"] = value; }
            public int Size { get => (int)this["Size"]; set => this["Size"] = value; }
            public int IsTestPoint { get => (int)this["IsTestPoint"]; set => this["IsTestPoint"] = value; }
            public int IsVirtual { get => (int)this["IsVirtual"]; set => this["IsVirtual"] = value; }
            public int IsSimDataObj { get => (int)this["IsSimDataObj"]; set => this["IsSimDataObj"] = value; }
            public string StorageClass { get => (string)this["StorageClass"]; set => this["StorageClass"] = value; }
            public string Unit { get => (string)this["Unit"]; set => this["Unit"] = value; }
            public SystemInfoRow SystemInfoRow => (SystemInfoRow)GetParentRow("SystemInfo_SignalInfo");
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
            public string ModelName { get => (string)this["ModelName"]; set => this["ModelName"] = value; }
            public int DataType { get => (int)this["DataType"]; set => this["DataType"] = value; }
            public string Unit { get => (string)this["Unit"]; set => this["Unit"] = value; }
            public int FixedPointIdx { get => (int)this["FixedPointIdx"]; set => this["FixedPointIdx"] = value; }
            public int EnumInfoIdx { get => (int)this["EnumInfoIdx"]; set => this["EnumInfoIdx"] = value; }
            public int IDInSource { get => (int)this["IDInSource"]; set => this["IDInSource"] = value; }
            public string FullPath { get => (string)this["FullPath"]; set => this["FullPath"] = value; }
            public int PortIdx { get => (int)this["PortIdx"]; set => this["PortIdx"] = value; }
            public int IsComplex { get => (int)this["IsComplex"]; set => this["IsComplex"] = value; }
            public int Offset { get => (int)this["Offset"]; set => this["Offset"] = value; }
            public int Size { get => (int)this["Size"]; set => this["Size"] = value; }
            public int MDIndex { get => (int)this["MDIndex"]; set => this["MDIndex"] = value; }
            public int IsTunable { get => (int)this["IsTunable"]; set => this["IsTunable"] = value; }
            public int IsSimDataObj { get => (int)this["IsSimDataObj"]; set => this["IsSimDataObj"] = value; }
            public string StorageClass { get => (string)this["StorageClass"]; set => this["StorageClass"] = value; }
            public SystemInfoRow SystemInfoRow => (SystemInfoRow)GetParentRow("SystemInfo_ParameterInfo");
            public BlockInfoRow BlockInfoRow => (BlockInfoRow)GetParentRow("BlockInfo_ParameterInfo");
        }

        public class MdlRefSignalRow : DataRow
        {
            internal MdlRefSignalRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            public string Identifier { get => (string)this["Identifier"]; set => this["Identifier"] = value; }
            public BlockInfoRow BlockInfoRow => (BlockInfoRow)GetParentRow("BlockInfo_MdlRefSignal");
        }

        public class MdlRefParameterRow : DataRow
        {
            internal MdlRefParameterRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public int SysIdx { get => (int)this["SysIdx"]; set => this["SysIdx"] = value; }
            public int BlkIdx { get => (int)this["BlkIdx"]; set => this["BlkIdx"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string Identifier { get => (string)this["Identifier"]; set => this["Identifier"] = value; }
            public BlockInfoRow BlockInfoRow => (BlockInfoRow)GetParentRow("BlockInfo_MdlRefParameter");
        }

        public class FixedPointInfoRow : DataRow
        {
            internal FixedPointInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public int IsSigned { get => (int)this["IsSigned"]; set => this["IsSigned"] = value; }
            public int WordLength { get => (int)this["WordLength"]; set => this["WordLength"] = value; }
            public int FractionLength { get => (int)this["FractionLength"]; set => this["FractionLength"] = value; }
            public double Slope { get => (double)this["Slope"]; set => this["Slope"] = value; }
            public double Bias { get => (double)this["Bias"]; set => this["Bias"] = value; }
        }

        public class EnumInfoRow : DataRow
        {
            internal EnumInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string TypeName { get => (string)this["TypeName"]; set => this["TypeName"] = value; }
            public int DefaultIdx { get => (int)this["DefaultIdx"]; set => this["DefaultIdx"] = value; }
            public EnumValueRow[] GetEnumValueRows() => (EnumValueRow[])GetChildRows("EnumInfo_EnumValue");
        }

        public class EnumValueRow : DataRow
        {
            internal EnumValueRow(DataRowBuilder builder) : base(builder) { }
            public int EnumInfoIdx { get => (int)this["EnumInfoIdx"]; set => this["EnumInfoIdx"] = value; }
            public int ValueIdx { get => (int)this["ValueIdx"]; set => this["ValueIdx"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public int Value { get => (int)this["Value"]; set => this["Value"] = value; }
            public EnumInfoRow EnumInfoRow => (EnumInfoRow)GetParentRow("EnumInfo_EnumValue");
        }

        public class BusObjInfoRow : DataRow
        {
            internal BusObjInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string ObjectName { get => (string)this["ObjectName"]; set => this["ObjectName"] = value; }
            public int ElementNum { get => (int)this["ElementNum"]; set => this["ElementNum"] = value; }
            public BusElementRow[] GetBusElementRows() => (BusElementRow[])GetChildRows("BusObjInfo_BusElement");
        }

        public class BusElementRow : DataRow
        {
            internal BusElementRow(DataRowBuilder builder) : base(builder) { }
            public int BusObjInfoIdx { get => (int)this["BusObjInfoIdx"]; set => this["BusObjInfoIdx"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public int DataType { get => (int)this["DataType"]; set => this["DataType"] = value; }
            public string Dimensions { get => (string)this["Dimensions"]; set => this["Dimensions"] = value; }
            public string BusObjIdx { get => (string)this["BusObjIdx"]; set => this["BusObjIdx"] = value; }
            public BusObjInfoRow BusObjInfoRow => (BusObjInfoRow)GetParentRow("BusObjInfo_BusElement");
        }

    }
}

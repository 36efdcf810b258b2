/*
 * Keeps the contents of an I/O signal info file in memory as a DataSet with four typed tables,
 * each built from a list of (name, type) column pairs. SignalInfo and ParameterInfo rows reach
 * their LogicalIOInfo rows through two named relations. Each relation matches LogicalIOIndex
 * against LogicalIOInfo.Index. Rows are made with NewRow, filled through the typed properties and
 * then appended to Rows.
 */
using System;
using System.Data;

namespace NordaTec.TcNgi.Components.IOSigInfoFileAccessor
{
    /// <summary>
    /// Typed DataSet of an IOSignal.iosiginfo file: one table a block keyword; the columns are the
    /// property names of the file. SignalInfo/ParameterInfo rows point at their LogicalIOInfo row
    /// by LogicalIOIndex (= LogicalIOInfo.Index, which is also the row position).
    /// </summary>
    [Serializable]
    public class IOSigInfo : DataSet
    {
        public IOSigInfo()
        {
            DataSetName = "IOSigInfo";
            Tables.Add(new HeaderDataTable());
            Tables.Add(new SignalInfoDataTable());
            Tables.Add(new ParameterInfoDataTable());
            Tables.Add(new LogicalIOInfoDataTable());
            // The relations are built with createConstraints false, so no unique or foreign key
            // constraint is added. Duplicate Index values and a LogicalIOIndex that matches no
            // LogicalIOInfo row are both accepted. SignalInfo is the parent and LogicalIOInfo the
            // child, which is why the rows look matches up with GetChildRows.
            Relations.Add(new DataRelation("SignalInfo_LogicalIOInfo", SignalInfo.Columns["LogicalIOIndex"], LogicalIOInfo.Columns["Index"], false));
            Relations.Add(new DataRelation("ParameterInfo_LogicalIOInfo", ParameterInfo.Columns["LogicalIOIndex"], LogicalIOInfo.Columns["Index"], false));
        }

        public HeaderDataTable Header => (HeaderDataTable)Tables["Header"];
        public SignalInfoDataTable SignalInfo => (SignalInfoDataTable)Tables["SignalInfo"];
        public ParameterInfoDataTable ParameterInfo => (ParameterInfoDataTable)Tables["ParameterInfo"];
        public LogicalIOInfoDataTable LogicalIOInfo => (LogicalIOInfoDataTable)Tables["LogicalIOInfo"];

        /// <summary>Base of the tables: typed rows, enumeration and position indexer.</summary>
        [Serializable]
        public abstract class Table<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            /// <summary>
            /// Columns are read two elements at a time, so ("Version", typeof(uint)) gives one uint
            /// column. An odd count throws IndexOutOfRangeException at the last pair. No default is
            /// set, so every column of a new row starts as DBNull.
            /// </summary>
            protected Table(string name, params object[] columns)
            {
                TableName = name;
                for (int i = 0; i < columns.Length; i += 2)
                {
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
                }
            }
            /// <summary>
            /// Looks a row up by its position in Rows, not by its Index column. The two agree only
            /// while rows are added in Index order. A position out of range throws
            /// IndexOutOfRangeException.
            /// </summary>
            public TRow this[int index] => (TRow)Rows[index];
            /// <summary>
            /// Hides the base NewRow to return the typed row, which stays detached until it is
            /// passed to Rows.Add.
            /// </summary>
            public new TRow NewRow() => (TRow)base.NewRow();
            /// <summary>
            /// Tells the DataTable which row class its row arrays hold, so the typed array casts in
            /// GetLogicalIOInfoRows succeed.
            /// </summary>
            protected override Type GetRowType() => typeof(TRow);
        }

        [Serializable]
        public class HeaderDataTable : Table<HeaderRow>
        {
            public HeaderDataTable() : base("Header", "Version", typeof(uint)) { }
            /// <summary>
            /// The DataTable calls this for every row it creates, so every row in this table is a
            /// HeaderRow and the casts in the indexer and in NewRow hold.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new HeaderRow(builder);
        }

        [Serializable]
        public class SignalInfoDataTable : Table<SignalInfoRow>
        {
            public SignalInfoDataTable() : base("SignalInfo", "Index", typeof(int), "Name", typeof(string), "Identifier", typeof(string),
                "Unit", typeof(string), "LogicalIOIndex", typeof(int)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignalInfoRow(builder);
        }

        [Serializable]
        public class ParameterInfoDataTable : Table<ParameterInfoRow>
        {
            public ParameterInfoDataTable() : base("ParameterInfo", "Index", typeof(int), "Name", typeof(string), "Identifier", typeof(string),
                "Unit", typeof(string), "DataType", typeof(string), "SelectionString", typeof(string), "LogicalIOIndex", typeof(int)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ParameterInfoRow(builder);
        }

        [Serializable]
        public class LogicalIOInfoDataTable : Table<LogicalIOInfoRow>
        {
            public LogicalIOInfoDataTable() : base("LogicalIOInfo", "Index", typeof(int), "BlockPath", typeof(string),
                "DataWidth", typeof(int), "ElementIndex", typeof(int)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new LogicalIOInfoRow(builder);
        }

        public class HeaderRow : DataRow
        {
            internal HeaderRow(DataRowBuilder builder) : base(builder) { }
            public uint Version { get => (uint)this["Version"]; set => this["Version"] = value; }
        }

        public class SignalInfoRow : DataRow
        {
            internal SignalInfoRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// The getters unbox the stored value, so reading a column that still holds DBNull
            /// throws InvalidCastException. Set every column before reading it.
            /// </summary>
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string Identifier { get => (string)this["Identifier"]; set => this["Identifier"] = value; }
            public string Unit { get => (string)this["Unit"]; set => this["Unit"] = value; }
            public int LogicalIOIndex { get => (int)this["LogicalIOIndex"]; set => this["LogicalIOIndex"] = value; }
            /// <summary>
            /// Returns the LogicalIOInfo rows whose Index equals this row's LogicalIOIndex. The
            /// array is empty when none matches and has several entries when Index values repeat.
            /// The relation is found by the name given in the IOSigInfo constructor.
            /// </summary>
            public LogicalIOInfoRow[] GetLogicalIOInfoRows() => (LogicalIOInfoRow[])GetChildRows(Table.ChildRelations["SignalInfo_LogicalIOInfo"]);
        }

        public class ParameterInfoRow : DataRow
        {
            internal ParameterInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string Name { get => (string)this["Name"]; set => this["Name"] = value; }
            public string Identifier { get => (string)this["Identifier"]; set => this["Identifier"] = value; }
            public string Unit { get => (string)this["Unit"]; set => this["Unit"] = value; }
            public string DataType { get => (string)this["DataType"]; set => this["DataType"] = value; }
            public string SelectionString { get => (string)this["SelectionString"]; set => this["SelectionString"] = value; }
            public int LogicalIOIndex { get => (int)this["LogicalIOIndex"]; set => this["LogicalIOIndex"] = value; }
            /// <summary>
            /// Same lookup through the ParameterInfo relation. While Index equals row position, the
            /// single match is also LogicalIOInfo[LogicalIOIndex].
            /// </summary>
            public LogicalIOInfoRow[] GetLogicalIOInfoRows() => (LogicalIOInfoRow[])GetChildRows(Table.ChildRelations["ParameterInfo_LogicalIOInfo"]);
        }

        public class LogicalIOInfoRow : DataRow
        {
            internal LogicalIOInfoRow(DataRowBuilder builder) : base(builder) { }
            public int Index { get => (int)this["Index"]; set => this["Index"] = value; }
            public string BlockPath { get => (string)this["BlockPath"]; set => this["BlockPath"] = value; }
            public int DataWidth { get => (int)this["DataWidth"]; set => this["DataWidth"] = value; }
            public int ElementIndex { get => (int)this["ElementIndex"]; set => this["ElementIndex"] = value; }
        }
    }
}

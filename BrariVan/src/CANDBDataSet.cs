using System.Data;

namespace BrariVan
{
    /// <summary>
    /// Data of the CAN monitor grid (MainWindow): table GridItem, one row a CAN signal, columns in
    /// the order of MainWindow's COLUMN_* indexes.
    /// </summary>
    public class CANDBDataSet : DataSet
    {
        private static readonly string[] k_columns =
        {
            "Device", "Ch", "Direction", "CANDBFile", "MessageID", "MessageLabel", "SignalLabel", "Signal",
            "SignalValue", "Manual", "ManualValue", "Switch", "SwitchIndex", "ValTableIndex", "Operation",
            "OperationIndex", "LogicalID", "ChIdx", "SigKey", "BaseNumber", "ZeroPadding", "ZeroPaddingDigits",
            "DecimalDigits", "SigValueType", "Unit", "CANKey", "FrameKey", "PDUKey",
        };

        public CANDBDataSet()
        {
            DataSetName = "CANDBDataSet";
            GridItem = new GridItemDataTable();
            foreach (string name in k_columns)
            {
                GridItem.Columns.Add(name, typeof(object));
            }
            Tables.Add(GridItem);
        }

        public GridItemDataTable GridItem { get; }

        public class GridItemDataTable : DataTable
        {
            public GridItemDataTable() : base("GridItem") { }

            public int Count { get { return Rows.Count; } }
        }
    }
}

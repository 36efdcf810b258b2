/*
 * Builds a typed DataSet with one table, "dtRelay". The table gets one string column per name in
 * k_textColumns, in array order, and an object Tag column last. The row type exposes only
 * SignalName and Tag as properties, so every other column is read and written through the row
 * indexer by its string name.
 */
using System;
using System.Data;

namespace BrariVan.RelayControl.RelayCtrlLib
{
    /// <summary>
    /// Typed data of the relay grid (RelayCtrl): one row a relay signal, one text column a relay
    /// switch kind, and a Tag column holding the cell tags of the row.
    /// </summary>
    public static class RelayCtrl
    {
        public class dtRelay : DataSet
        {
            /// <summary>
            /// Column order follows this array: the 18 names become indexes 0 to 17, with
            /// SignalName at 0. Names such as "CAN1-2ChConnect" and "K-LINE" contain hyphens and
            /// cannot be property names, so they are reached by string only.
            /// </summary>
            static readonly string[] k_textColumns =
            {
                "SignalName", "General", "Open", "FailOpen", "FailGNDShort", "FailVBShort", "FailLoadShort",
                "HighLow", "CANResistance", "CANOpen", "CAN1-2ChConnect", "CAN2-3ChConnect", "CAN3-4ChConnect",
                "SerialEXT1_2", "SerialEXT3_4", "SerialTTL", "LIN", "K-LINE",
            };

            public dtRelay()
            {
                DataSetName = "dtRelay";
                dtRelayDataTable table = new dtRelayDataTable();
                foreach (string name in k_textColumns)
                {
                    table.Columns.Add(name, typeof(string));
                }
                // Tag is added after the loop, so it is always the last column (index 18).
                // Inserting a name into the array shifts Tag and every later column.
                table.Columns.Add("Tag", typeof(object));
                Tables.Add(table);
            }

            public class dtRelayDataTable : DataTable
            {
                public dtRelayDataTable() : base("dtRelay") { }

                protected override Type GetRowType() { return typeof(dtRelayRow); }

                protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new dtRelayRow(builder); }
            }

            public class dtRelayRow : DataRow
            {
                internal dtRelayRow(DataRowBuilder builder) : base(builder) { }

                public string SignalName
                {
                    get { return IsNull("SignalName") ? null : (string)this["SignalName"]; }
                    set { this["SignalName"] = value; }
                }

                public object Tag
                {
                    get { return IsNull("Tag") ? null : this["Tag"]; }
                    // Null is stored as DBNull, so IsNull in the getter reports an empty Tag as
                    // null.
                    set { this["Tag"] = value ?? DBNull.Value; }
                }
            }
        }
    }
}

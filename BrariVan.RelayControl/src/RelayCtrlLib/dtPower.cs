/*
 * Builds a typed DataSet with one table, "dtPower", that has three columns: UnitCh and DCPower as
 * strings and Tag as an object. The nested table type makes every new row a dtPowerRow. Its
 * properties read and write those columns by name and hand back null where the cell holds DBNull.
 * The constructor has to add the columns before any row exists, because the row properties index
 * by column name.
 */
using System;
using System.Data;

namespace BrariVan.RelayControl.RelayCtrlLib.PowerCtrl
{
    /// <summary>
    /// Typed data of the power grid (PowerCtrl): one row a power unit/channel with its DC power
    /// On/Off text and the cell tag of its parameter.
    /// </summary>
    public class dtPower : DataSet
    {
        public dtPower()
        {
            DataSetName = "dtPower";
            dtPowerDataTable table = new dtPowerDataTable();
            table.Columns.Add("UnitCh", typeof(string));
            table.Columns.Add("DCPower", typeof(string));
            table.Columns.Add("Tag", typeof(object));
            Tables.Add(table);
        }

        public class dtPowerDataTable : DataTable
        {
            public dtPowerDataTable() : base("dtPower") { }

            protected override Type GetRowType() { return typeof(dtPowerRow); }

            /// <summary>
            /// NewRow on this table goes through here, so rows it creates can be cast to
            /// dtPowerRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new dtPowerRow(builder); }
        }

        public class dtPowerRow : DataRow
        {
            internal dtPowerRow(DataRowBuilder builder) : base(builder) { }

            public string UnitCh
            {
                get { return IsNull("UnitCh") ? null : (string)this["UnitCh"]; }
                set { this["UnitCh"] = value; }
            }

            public string DCPower
            {
                get { return IsNull("DCPower") ? null : (string)this["DCPower"]; }
                set { this["DCPower"] = value; }
            }

            public object Tag
            {
                get { return IsNull("Tag") ? null : this["Tag"]; }
                // A null Tag is stored as DBNull, so the getter's IsNull check turns it back into
                // null.
                set { this["Tag"] = value ?? DBNull.Value; }
            }
        }
    }
}

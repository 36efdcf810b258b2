/*
 * Holds one set value table file as a bindable list of SetValueTablesRow, each row a line of the
 * form "+delay SET channel value". Load keeps only the lines that IsSetValueRowLine accepts, and
 * rows added through the binding list start from an empty line. Save writes the rows between a
 * "$PROCEDURE name level=0" header and "$END-PROCEDURE". It then records the summed delay time
 * under the table's name in OUTPUTDELAYS.INI in the solution directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;
using System.Text;
using Console.Shared;
using System.Linq;
using System.Globalization;

namespace SolutionData
{
    [Serializable]
    public class SetValueTables : ListSolutionFile<SetValueTablesRow>
    {
        public SetValueTables()
            : base()
        {
        }

        public SetValueTables(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override bool Load(string LoadFilePath)
        {
            // Returns at once if already loaded; a null path means the table's own FilePath.
            if (IsLoaded) { return true; }
            if (LoadFilePath == null)
            {
                LoadFilePath = FilePath;
            }
            // The row list is replaced before reading; if reading throws, rows added so far remain
            // and false is returned.
            _Rows = new BindingList<SetValueTablesRow>();
            _Rows.AllowNew = true;
            _Rows.AddingNew += Rows_AddingNew;
             
            try
            {
                // Encoding.Default is the system ANSI code page, the same encoding Save writes
                // with.
                string[] lines = File.ReadAllLines(LoadFilePath, Encoding.Default);                
                foreach (string line in lines)
                {
                    if (SetValueTablesRow.IsSetValueRowLine(line))
                    {
                        var stableEditRow = new SetValueTablesRow(this, line);
                        _Rows.Add(stableEditRow);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        void Rows_AddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = new SetValueTablesRow(this, "");
        }

        /// <summary>
        /// Parses the text before the first "SET", with plus signs removed, in the invariant
        /// culture, e.g. "+1.50 SET OUT1 3" gives 1.5; a line without SET, or an unparsable delay,
        /// gives 0.
        /// </summary>
        private double GetLineDelayTime(string line)
        {
            double delay = 0.0d;
            int pos = line.IndexOf("SET");
            if (pos != -1)
            {
                var str = line.Substring(0, pos).Replace("+", "").Trim();
                double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out delay);
            }
            return delay;
        }

        public double GetTotalDelayTime()
        {
            double totalDelayTime = 0.0d;
            // With no rows loaded the total is 0.
            if (_Rows == null) { return totalDelayTime; }
            foreach (var row in _Rows)
            {
                // Each row is measured through its saved text, so a row that renders as "" adds
                // nothing.
                string line = row.ToString();                
                totalDelayTime += GetLineDelayTime(line);
            }
            return totalDelayTime;
        }
        

        public override bool Save(string NewFilePath)
        {
            if (NewFilePath == null)
            {
                NewFilePath = FilePath;
            }

            var lines = new List<string>();
            // "SET" is used instead of "SET_ADV" so that set values work on any kind of channel, parent or child.
            lines.Add($"$PROCEDURE {this.Name} level=0");
            if (_Rows != null)
            {
                foreach (var row in _Rows)
                {
                    string line = row.ToString();
                    // Rows that render as an empty string (a blank channel or value) are left out
                    // of the file.
                    if (line.Length > 0)
                    {
                        lines.Add(line);
                    }
                }
            }
            lines.Add(@"$END-PROCEDURE");
            
            try
            {
                System.IO.File.WriteAllLines(NewFilePath, lines.ToArray(), Encoding.Default);
            }
            catch (Exception)
            {
                return false;
            }

            // Save Delay Time
            var path = Path.Combine(Solution.Dir, "OUTPUTDELAYS.INI");
            var valueName = Name;
            // The total is written with two decimals in the current culture, e.g. 1.5 plus 0.25
            // gives "1.75".
            string val = string.Format("{0:0.00}", GetTotalDelayTime());
            // This runs only after the file write succeeds; the delay goes in an unnamed section
            // under the table's name.
            Console.Shared.INI.Write("", valueName, val, path);

            return true;
        }

        public override void Find(FindParams Params, List<FindItem> Found)
        {
            // Loads first; this returns at once if the table is already loaded.
            Load(null);
            foreach (var row in _Rows)
            {
                row.Find(Params, Found);
            }
        }
    }
}

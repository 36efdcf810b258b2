/*
 * Loads and saves a data quality group file, one tab-delimited DataQualityGroupRow per line, using
 * the system default encoding. Both Load and Save fall back to FilePath when given null, and both
 * catch any exception and return false. Find loads the file first, so it can search groups that
 * were never opened.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.ComponentModel;

namespace SolutionData
{
    public class DataQualityGroup : ListSolutionFile<DataQualityGroupRow>
    {
        public DataQualityGroup()
        {
        }
        public DataQualityGroup(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override bool Load(string FilePath)
        {
            // An already loaded group returns true without reading the file again.
            if (IsLoaded == true)
                return true;

            if (FilePath == null)
                FilePath = this.FilePath;

            // A fresh list is assigned before reading, so a read failure leaves no rows from an
            // earlier state.
            this._Rows = new BindingList<DataQualityGroupRow>();

            try
            {
                string[] lines = File.ReadAllLines(FilePath, System.Text.Encoding.Default);

                foreach (string line in lines)
                {
                    DataQualityGroupRow dqr = new DataQualityGroupRow(this, line);
                    Rows.Add(dqr);
                }

            }
            catch
            {
                return false;
            }

            return true;
        }

        public override bool Save(string FilePath)
        {
            if (FilePath == null)
                FilePath = this.FilePath;

            List<string> lines = new List<string>();
            foreach (DataQualityGroupRow row in Rows)
            {
                lines.Add(row.ToString());
            }
            try
            {
                // Missing parent directories are created before writing, so a new group can be
                // saved to a folder that does not exist yet.
                string sDir = Path.GetDirectoryName(FilePath);
                if (!System.IO.Directory.Exists(sDir))
                    System.IO.Directory.CreateDirectory(sDir);
                File.WriteAllLines(FilePath, lines, System.Text.Encoding.Default);
            }
            catch
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Case-insensitive match. Ignore is skipped by reference, so a row being edited does not
        /// count as its own duplicate.
        /// </summary>
        public bool ChannelExists(string Channel, DataQualityGroupRow Ignore)
        {
            foreach(DataQualityGroupRow row in Rows)
            {
                if (row != Ignore)
                {
                    if (String.Compare(Channel, row.Channel, true) == 0)
                        return true;
                }
            }
            return false;
        }

        public override void Find(FindParams Params, List<FindItem> Found)
        {
            Load(null);

            foreach (DataQualityGroupRow row in Rows)
            {
                row.Find(Params, Found);
            }
        }
    }
}

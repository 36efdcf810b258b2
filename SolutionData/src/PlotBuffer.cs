/*
 * Edits the plot buffer file, VXBuffer.cfg, as a list of channel names. Load skips the file's
 * first line and turns each remaining non-empty line into a PlotBufferRow. New rows added through
 * the binding list come from a numeric channel picker. Save refuses to write while the list holds
 * duplicate or non-numeric channels; otherwise it writes a fixed "10 Hz" header followed by the
 * names, the layout Load expects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Console.Shared;

namespace SolutionData
{
    
    public class PlotBufferRow : DelimitedFieldRow
    {
        public string ChannelName 
        { 
            get 
            { 
                return _ChannelName; 
            } 
            set 
            {
                _ChannelName = value;
                NotifyPropertyChanged("ChannelName");
            } 
        }
        private string _ChannelName = "";       
    }

    public class PlotBuffer : ListSolutionFile<PlotBufferRow>
    {       
        public PlotBuffer() : base()
        {
            RelativeFilePath = "VXBuffer.cfg";
            Collection = Solution.PlotBuffer;
        }

        public override bool Load(string LoadFilePath)
        {
            if (IsLoaded)
            {
                return true;
            }
            
            // A null path means the item's own FilePath.
            if (LoadFilePath == null)
            {
                LoadFilePath = FilePath;
            }

            // Rows are replaced before the read, so a failed read leaves an empty list and returns
            // false. AllowNew, together with the AddingNew handler, lets a bound grid create rows
            // through CreateNewRow.
            _Rows = new BindingList<PlotBufferRow>();
            _Rows.AllowNew = true;
            _Rows.AddingNew += Rows_AddingNew;
            try
            {
                string[] ss = File.ReadAllLines(LoadFilePath, Encoding.Default);
                // Starts at 1 because the first line is the header that Save writes.
                for (int i = 1; i < ss.Length; ++i)
                {
                    PlotBufferRow nr = new PlotBufferRow();
                    nr.ChannelName = ss[i];
                    if (!string.IsNullOrEmpty(nr.ChannelName))
                    {
                        _Rows.Add(nr);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            IsDirty = false;
            return true;
        }
        
        /// <summary>
        /// Opens a numeric channel editor and returns a row for the chosen name, or null when no
        /// name comes back.
        /// </summary>
        public PlotBufferRow CreateNewRow()
        {
            PlotBufferRow nr = null;
            ChannelEditor ce = new NumericChannelEditor();
            string chan = ce.EditValue(null, "", null) as string;
            if (!string.IsNullOrEmpty(chan))
            {
                nr = new PlotBufferRow();
                nr.ChannelName = chan;
            }
            return nr;
        }

        void Rows_AddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = CreateNewRow();
        }

        /// <summary>
        /// A channel counts as numeric when its name resolves in RDB and the lookup of its "String
        /// Value" handle fails; a name RDB does not know also returns false.
        /// </summary>
        private bool IsNumericChannel(string ChannelName)
        {
            int channel = -1;
            short iotype = -1;
            short err = RDB.RDBGetHandle(ChannelName, "Channel Name", ref iotype, ref channel);
            if (0 != err)
            {
                return false;
            }
            err = RDB.RDBGetHandle(ChannelName, "String Value", ref iotype, ref channel);
            return 0 != err; 
        }
        
        private struct ValidationInfo
        {
            public short count;
            public bool numeric;
        }

        /// <summary>
        /// Counts each non-empty channel name, with the dictionary's default case-sensitive
        /// comparison, and records whether the channel is numeric. When any duplicate or
        /// non-numeric name exists, the message lists each name seen more than once with its count
        /// and each non-numeric name. For rows A, A, S, where S is a string channel, it reports A
        /// twice and S as non-numeric.
        /// </summary>
        private bool ValidateRows(out string sErrorMessage)
        {
            sErrorMessage = "";
            Dictionary<string, ValidationInfo> log = new Dictionary<string, ValidationInfo>(_Rows.Count);
            bool foundNonnumeric = false;
            bool foundDuplicates = false;
            
            // Build a log of each signal name in the Plot buffer
            foreach (string CurChan in from x in _Rows select x.ChannelName)
            {
                if (!string.IsNullOrEmpty(CurChan))
                {
                    bool numericFlag = IsNumericChannel(CurChan);
                    if (false == numericFlag)
                    {
                        foundNonnumeric = true;
                    }
                    if (!log.ContainsKey(CurChan))
                    {
                        ValidationInfo info = new ValidationInfo {count = 1, numeric = numericFlag};
                        log.Add(CurChan, info);
                    }
                    else
                    {
                        ValidationInfo info = log[CurChan];
                        ++info.count;
                        // ValidationInfo is a struct, so the copy read from the dictionary has to
                        // be stored back for the new count to stick.
                        log[CurChan] = info;
                        foundDuplicates = true;
                    }
                }
            } 
            
            // Return an error message if the log contains duplicates or non-numeric channels
            if (foundNonnumeric || foundDuplicates)
            {
                sErrorMessage = Resources.ERR_PLOTBUFFER_HASERRORS + "\n";
                foreach(KeyValuePair<string, ValidationInfo> item in log)
                {
                    if (item.Value.count > 1)
                    {
                        sErrorMessage += "\n" + string.Format(Resources.ERR_PLOTBUFFER_DUPLICATE, item.Key, item.Value.count);
                    }
                    if (!item.Value.numeric)
                    {
                        sErrorMessage += "\n" + string.Format(Resources.ERR_PLOTBUFFER_NONNUMERIC, item.Key);                        
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null path saves to the item's own FilePath. Validation errors are shown in a message
        /// box and nothing is written. If rows were never loaded, only the header line is written.
        /// Write failures return false.
        /// </summary>
        public override bool Save(string NewFilePath)
        {
            if (NewFilePath == null)
            {
                NewFilePath = FilePath;
            }
            
            List<string> lines = new List<string>();
            // Header line that Load skips.
            lines.Add("10 Hz");

            // If it has non numeric or duplicate names, create an error
            // message, return false to not save it.
            string sErrorMsg = "";
            if (_Rows != null && !ValidateRows(out sErrorMsg))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(sErrorMsg, AppInfo.Name);
                return false;
            }

            if (_Rows != null)
            {
                for (int i = 0; i < _Rows.Count; ++i)
                {
                    PlotBufferRow R = _Rows[i];
                    if (!string.IsNullOrEmpty(R.ChannelName))
                    {
                        lines.Add(R.ChannelName);
                    }
                }
            }

            try
            {
                File.WriteAllLines(NewFilePath, lines.ToArray(), Encoding.Default);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the buffer first so a search works even when it was never opened, then passes each
        /// row's ChannelName to FindHelper under the plot buffer label.
        /// </summary>
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            Load(null);
            foreach (PlotBufferRow R in _Rows)
            {
                FindHelper(Resources.PLOT_BUFFER, R, Params, Found, "ChannelName", R.ChannelName);
            }
        }
    }

    /// <summary>
    /// Collection type for plot buffer files; its base arguments name the same VXBuffer.cfg file
    /// that PlotBuffer uses.
    /// </summary>
    public class PlotBufferCollection : SolutionFileCollection<PlotBuffer>
    {
        public PlotBufferCollection()
            : base("", "VXBuffer.cfg", "NewPlotBuffer", false, true, false, false, false, -1, false, Int32.MaxValue)
        {
            
        }
    }
}

/*
 * Manages the .lol log order list files. Each file lazily reads a sigma flag from the INI settings
 * and then loads one row per line, passing the flag to every row. Save checks every row before
 * writing: the channel must exist in RDB, must not be blank, and its full line must not repeat an
 * earlier one. If any check fails it shows message boxes and writes nothing. Add and Remove change
 * the loaded list and mark the file dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Console.Shared;

namespace SolutionData
{
    public class LogOrderListCollection : SolutionFileCollection<LogOrderList>
    {
        public LogOrderListCollection()
            : base("LOGLISTFILEPATH?$SUPPORTDIR\\DATA",
                    "*.lol",
                    "NewLogOrderList")
        {
        }
    }

    [Serializable]
    public class LogOrderList : ListSolutionFile<LogOrderListRow>
    {
        /// <summary>
        /// Read from the "LogDQSigma" INI setting on each real load and given to every row created,
        /// including rows added from a grid or through Add.
        /// </summary>
        public bool LogSigma;

        public LogOrderList() : base()
        {
            
        }

        public LogOrderList(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        public override bool Load(string LoadFilePath)
        {
            if (IsLoaded)
                return true;

            if (LoadFilePath == null)
                LoadFilePath = FilePath;

            // Read before the rows are built, because every row's constructor receives it.
            LogSigma = INI.ReadBOOL("LogDQSigma", LogSigma, "");

            _Rows = new BindingList<LogOrderListRow>();
            _Rows.AllowNew = true;
            _Rows.AddingNew += Rows_AddingNew;

            try
            {
                string[] lines = File.ReadAllLines(LoadFilePath, Encoding.Default);

                foreach (string line in lines)
                {
                    LogOrderListRow Class = new LogOrderListRow(this, line, LogSigma);

                    _Rows.Add(Class);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads on demand; returns the first row whose channel name matches ignoring case, or
        /// null.
        /// </summary>
        public LogOrderListRow Find(string ChannelName)
        {
            Load(null);

            return _Rows.FirstOrDefault(x => x.ChannelName.Equals(ChannelName, StringComparison.InvariantCultureIgnoreCase));
        }
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            Load(null);

            foreach (LogOrderListRow Class in _Rows)
            {
                Class.Find(Params, Found);
            }
        }

        /// <summary>
        /// New grid rows start with an empty channel name and "V" in the second field.
        /// </summary>
        void Rows_AddingNew(object sender, AddingNewEventArgs e)
        {
            string defSettings = "\tV";
            e.NewObject = new LogOrderListRow(this, defSettings, LogSigma);
        }



        /// <summary>
        /// A null path saves to the file's own path. Rows whose channel RDB cannot find are listed
        /// with their row number and left out; blank and duplicate rows are collected by position;
        /// any problem shows its message and returns false without writing.
        /// </summary>
        public override bool Save(string NewFilePath = null)
        {
            if (NewFilePath == null)
                NewFilePath = FilePath;

            List<string> Lines = new List<string>();

            if (_Rows != null)
            {
                // rowNumber counts every row, while i counts only rows that reached the blank and
                // duplicate checks; each list reports its own counter.
                int i = 1;
                string emptyChanErrorRow = "";
                string dupplicateChanErrorRow = "";
                Dictionary<string, bool> chanAlreadyExists = new Dictionary<string, bool>();
                string chanDoesNotExist = "";
                short group = 0;
                int chanIndex = 0;
                int rowNumber = 0;

                foreach (LogOrderListRow Row in _Rows)
                {
                    rowNumber++;

                    // A non-zero return means RDB has no channel by that name; group and chanIndex
                    // are only filled by the call and not used further.
                    if (RDB.RDBGetHandle(Row.ChannelName, "Channel Name", ref group, ref chanIndex) != 0)
                    {
                        chanDoesNotExist += "\tRow " + rowNumber + ": " + Row.ChannelName + "\n";
                        continue;
                    }

                    string newLine = Row.ToString();

                    if (string.IsNullOrWhiteSpace(Row.ChannelName))
                    {
                        if (!string.IsNullOrEmpty(emptyChanErrorRow))
                            emptyChanErrorRow += ",";
                        emptyChanErrorRow += i.ToString();
                    }
                    else if (chanAlreadyExists.ContainsKey(newLine))
                    {
                        if (!string.IsNullOrEmpty(dupplicateChanErrorRow))
                            dupplicateChanErrorRow += ",";
                        dupplicateChanErrorRow += i.ToString();
                    }
                    else
                    {
                        Lines.Add(newLine);
                        chanAlreadyExists.Add(newLine, true);
                    }

                    i++;
                }

                bool valid = true;
                if (!string.IsNullOrEmpty(emptyChanErrorRow))
                {
                    Solution.MsgBox(string.Format(SolutionData.Properties.Resources.LOG_LIST_EMPTY_CHANNEL_NAME, emptyChanErrorRow));
                    valid = false;
                }

                if (!string.IsNullOrEmpty(dupplicateChanErrorRow))
                {
                    Solution.MsgBox(string.Format(SolutionData.Properties.Resources.LOG_LIST_DUPLICATE_CHANNEL_NAME, dupplicateChanErrorRow));
                    valid = false;
                }

                if (chanDoesNotExist.Length > 0)
                {
                    // Drops the trailing newline from the last entry before showing the list under
                    // the message naming this file.
                    chanDoesNotExist = chanDoesNotExist.Substring(0, chanDoesNotExist.Length - 1);
                    Solution.MsgBox(string.Format(SolutionData.Properties.Resources.LOG_LIST_CHAN_NOT_EXIST, Name) + "\n" + chanDoesNotExist);
                    valid = false;
                }

                if (!valid)
                    return valid;
            }

            try
            {
                SolutionFile.WriteAllLines(NewFilePath, Lines.ToArray());
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the new row so the caller can adjust it; the line is channel name, a tab, then
        /// the settings text.
        /// </summary>
        internal LogOrderListRow Add(string channelName, string lolDefaultSettings)
        {
            string newLine = channelName + '\t' + lolDefaultSettings;

            LogOrderListRow newRow = new LogOrderListRow(this, newLine, LogSigma);

            if (_Rows == null)
                Load(null);

            _Rows.Add(newRow);
            this.IsDirty = true;

            return newRow;
        }

        /// <summary>
        /// Matches ignoring case and returns the last row removed, or null when none matched or
        /// nothing is loaded.
        /// </summary>
        internal LogOrderListRow Remove(string channelName)
        {
            LogOrderListRow removedRow = null;
            if (_Rows != null)
            {
                for (int i = 0; i < _Rows.Count; i++)
                {
                    LogOrderListRow row = _Rows[i];
                    if (row.ChannelName.Equals(channelName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        removedRow = row;
                        _Rows.RemoveAt(i);
                        this.IsDirty = true;
                    }
                }
            }
            return removedRow;
        }
    }
}

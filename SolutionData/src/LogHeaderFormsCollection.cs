/*
 * Manages the .uvl files of log header form rows: the collection finds them through a path setting
 * and file pattern, and each file loads lazily into a bindable list with one row per line. Find,
 * Add and Remove all work on that list, and Save writes the rows back one line each. Add and
 * Remove set IsDirty on change, and Add loads the file first when no list exists yet.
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
    /// <summary>
    /// Passes the base collection a path setting with its fallback, the file pattern and the name
    /// used for new files.
    /// </summary>
    public class LogHeaderFormsCollection : SolutionFileCollection<LogHeaderForms>
    {
        public LogHeaderFormsCollection()
            : base("UserVariableListPath?$SUPPORTDIR\\Varlists",
                    "*.uvl",
                    "NewLogHeaderForms")
        {

        }
    }

    [Serializable]
    public class LogHeaderForms : ListSolutionFile<LogHeaderFormsRow>
    {

        public LogHeaderForms()
            : base()
        {

        }

        public LogHeaderForms(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        /// <summary>
        /// Returns true at once if already loaded; otherwise builds a fresh list and adds one row
        /// per file line. Any read or parse exception returns false, keeping whatever rows were
        /// added before it.
        /// </summary>
        public override bool Load(string LoadFilePath)
        {
            if (IsLoaded)
                return true;

            if (LoadFilePath == null)
                LoadFilePath = FilePath;

            _Rows = new BindingList<LogHeaderFormsRow>();
            _Rows.AllowNew = true;
            // Lets a bound grid add rows; the handler supplies a row with an empty line.
            _Rows.AddingNew += Rows_AddingNew;

            try
            {
                string[] lines = File.ReadAllLines(LoadFilePath, Encoding.Default);

                foreach (string line in lines)
                {
                    LogHeaderFormsRow Class = new LogHeaderFormsRow(this, line);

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
        /// Loads on demand and matches the channel name ignoring case; returns null when no row
        /// matches.
        /// </summary>
        public LogHeaderFormsRow Find(string ChannelName)
        {
            Load(null);

            return _Rows.FirstOrDefault(x => x.ChannelName.Equals(ChannelName, StringComparison.InvariantCultureIgnoreCase));
        }
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            Load(null);

            foreach (LogHeaderFormsRow Class in _Rows)
            {
                Class.Find(Params, Found);
            }
        }

        void Rows_AddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = new LogHeaderFormsRow(this, "");
        }



        /// <summary>
        /// A null path writes back to the file's own path; rows are written in list order, and no
        /// rows gives an empty file. Any write exception gives false.
        /// </summary>
        public override bool Save(string NewFilePath)
        {
            if (NewFilePath == null)
                NewFilePath = FilePath;

            List<string> Lines = new List<string>();

            if (_Rows != null)
            {
                foreach (LogHeaderFormsRow Row in _Rows)
                {
                    Lines.Add(Row.ToString());
                }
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
        /// Builds the stored line as channel name, a tab, then the given settings text, which may
        /// itself contain further tab-separated fields.
        /// </summary>
        internal void Add(string channelName, string lolDefaultSettings)
        {
            string newLine = channelName + '\t' + lolDefaultSettings;

            LogHeaderFormsRow newRow = new LogHeaderFormsRow(this, newLine);

            if (_Rows == null)
                Load(null);

            _Rows.Add(newRow);
            this.IsDirty = true;
        }

        /// <summary>
        /// Matches ignoring case and sets IsDirty for every row it removes; returns whether any row
        /// was removed.
        /// </summary>
        internal bool Remove(string channelName)
        {
            bool removed = false;

            if (_Rows != null)
            {
                for (int i = 0; i < _Rows.Count; i++)
                {
                    if (_Rows[i].ChannelName.Equals(channelName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        _Rows.RemoveAt(i);
                        removed = true;
                        this.IsDirty = true;
                    }
                }
            }

            return removed;
        }
    }
}

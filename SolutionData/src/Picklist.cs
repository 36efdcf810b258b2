/*
 * Loads, edits, saves and searches picklist files, which are text files with one comma-separated
 * row per line. PicklistCollection gathers the *.pkl files but leaves out modules.pkl. Each
 * Picklist reads its lines into a BindingList of PicklistRow objects and writes them back by
 * joining each row's fields. Rows split only on commas, so a value containing a comma becomes
 * extra fields. ComboBoxPicklistRow is a row whose text is its label alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Console.Shared;

namespace SolutionData
{

    #region PicklistCollection

    public class PicklistCollection : SolutionFileCollection<Picklist>
    {

        public PicklistCollection()
            : base("Picklist", "*.pkl", "NewPicklist", false, true, false, false, true, -1, false, int.MaxValue)
        {
        }


        /// <summary>
        /// modules.pkl is skipped by name in any case; other files are left to the base rule.
        /// </summary>
        public override bool IgnoreFile(string FilePath)
        {
            string FileName = Path.GetFileName(FilePath);
            if (0 == string.Compare(FileName, "modules.pkl", true))
                return true;

            return base.IgnoreFile(FilePath); ;
        }

    }


    #endregion

    #region Picklist

    [Serializable]
    public class Picklist : ListSolutionFile<PicklistRow>
    {

        public Picklist() { }
        public Picklist(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }


        // Load Text into BindingList<> of rows
        public override bool Load(string LoadFilePath)
        {

            // An already loaded list is kept, so Find can call Load(null) without discarding
            // edits.
            if (IsLoaded)
                return true;

            // zero length is valid containing empty list

            if (LoadFilePath == null)
                LoadFilePath = FilePath;

            _Rows = new BindingList<PicklistRow>();
            _Rows.AllowNew = true;
            // Rows added through the binding list get this picklist as parent and a single empty
            // field.
            _Rows.AddingNew += _Rows_AddingNew;

            try
            {
                var Lines = File.ReadAllLines(LoadFilePath, System.Text.Encoding.Default);
                foreach (var Line in Lines)
                {
                    var pl = new PicklistRow(this, Line);
                    _Rows.Add(pl);
                }
            }
            catch (Exception)
            {
                // Rows read before the error stay in the list, and IsDirty is left untouched.
                return false;
            }

            IsDirty = false;
            return true;
        }


        private void _Rows_AddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = new PicklistRow(this, "");
        }


        // save into Picklist Text format
        public override bool Save(string NewFilePath = null)
        {

            if (NewFilePath == null)
                NewFilePath = FilePath;


            // already an array of strings in specification format
            List<string> Lines = new List<string>();
            // With no rows loaded, the file is written empty.
            if (_Rows != null)
            {
                foreach (var Row in _Rows)
                {
                    Lines.Add(Row.ToString());
                }
            }

            try
            {
                File.WriteAllLines(NewFilePath, Lines.ToArray(), System.Text.Encoding.Default);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        // find the target in the Picklist file

        public override void Find(FindParams Params, List<FindItem> Found)
        {
            Load(null);
            foreach (var PL in Rows)
            {
                PL.Find(Params, Found);
            }
        }
    }
    #endregion


    #region PicklistRow

    public class PicklistRow : DelimitedFieldRow
    {

        public PicklistRow(Picklist Parent, string Line)
        {
            this.Parent = Parent;
            // Every comma starts a new field, and an empty line gives one empty field.
            _Fields = new List<string>(Line.Split(','));
        }


        public Picklist Parent { get; set; }


        public string Label
        {
            get { return GetField((int)Enums.PicklistParseEnum.Label); }
            set { SetField((int)Enums.PicklistParseEnum.Label, value); NotifyPropertyChanged("Label"); }
        }
        public string Value
        {
            get { return GetField((int)Enums.PicklistParseEnum.Value); }
            set { SetField((int)Enums.PicklistParseEnum.Value, value); NotifyPropertyChanged("Value"); }
        }
        public string Messages
        {
            get { return GetField((int)Enums.PicklistParseEnum.Messages); }
            set { SetField((int)Enums.PicklistParseEnum.Messages, value); NotifyPropertyChanged("Messages"); }
        }


        /// <summary>
        /// Rejoins the fields exactly as they were split, so an unedited row writes back its
        /// original line.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            for (int x = 0; x < _Fields.Count; x++)
            {
                if (x > 0)
                    sb.Append(",");
                sb.Append(_Fields[x]);
            }
            return sb.ToString();
        }


        public void Find(FindParams Params, List<FindItem> Found)
        {
            string PicklistLabel = Resources.PICKLIST;
            // Fields are searched in the order Messages, Label, Value, and results are tagged with
            // the picklist resource text.
            Parent.FindHelper(PicklistLabel, this, Params, Found, "Messages", Messages);
            Parent.FindHelper(PicklistLabel, this, Params, Found, "Label", Label);
            Parent.FindHelper(PicklistLabel, this, Params, Found, "Value", Value);
        }


    }

    #endregion


    #region ComboBoxPicklistRow

    public class ComboBoxPicklistRow : PicklistRow
    {

        public ComboBoxPicklistRow(Picklist Parent, string Line)
            : base(Parent, Line)
        {
        }


        /// <summary>
        /// Copies a row by its field text, giving a new row with the same parent.
        /// </summary>
        public ComboBoxPicklistRow(PicklistRow picklistRow)
            : this(picklistRow.Parent, RowText(picklistRow))
        {
        }


        /// <summary>
        /// A combo row's ToString returns only its label, so its fields are joined directly; for
        /// fields Red, 1 and msg this gives "Red,1,msg" rather than "Red".
        /// </summary>
        private static string RowText(PicklistRow row)
        {
            var combo = row as ComboBoxPicklistRow;
            if (combo == null)
                return row.ToString();
            return string.Join(",", combo._Fields.ToArray());
        }


        /// <summary>
        /// Gives only the label, for display wherever an item's text is taken from ToString.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }

    }

    #endregion

}

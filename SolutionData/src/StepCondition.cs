/*
 * Step conditions kept as .eos text files: a "*Label: " line, one "*"-prefixed row per condition
 * with four tab-separated fields (parameter, operator, operand, logic), then a "*Condition: " line
 * and a condition section built by StepConditionHelper. Load parses the rows into a BindingList of
 * StepCondRow. SaveEx validates the rows, may rename the file from the label, writes it, updates
 * the file references in every module and can spread a name or label change elsewhere. The
 * collection finds a condition's file name from its label.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SolutionData
{
    public class StepConditionCollection: SolutionFileCollection<StepCondition>
    {
        /// <summary>
        /// The "*.eos" pattern matches the extension SaveEx uses when it builds and renames file
        /// names.
        /// </summary>
        public StepConditionCollection()
        : base("EOSConditions", "*.eos", "NewStepCondition", false, true, false, false, false, -1, false)
        {}

        /// <summary>
        /// Exact, case-sensitive match; the first matching condition wins, and "" means no match.
        /// </summary>
        public string GetStepConditionFileNameFromLabel(string strLabel)
        {
	        foreach (StepCondition item in _Items)
	        {
		        if (strLabel == item.Label)
                    return item.Name;
	        }
	        return "";
        }

    }

    public class StepCondRow : DelimitedFieldRow
    {
        /// <summary>
        /// An empty line becomes three tabs, which splits into four empty fields for Parameter,
        /// Operator, Operand and Logic.
        /// </summary>
        public StepCondRow(StepCondition parent, string Line)
        {
            Parent = parent;
            if (Line == "")
                Line = "\t\t\t";
            _Fields = new List<string>(Line.Split('\t'));
        }

        public StepCondition Parent {get; set;}

        public string Parameter
        {
            get { return _Fields[0]; }
            set
            {
                SetField(0, value);
                NotifyPropertyChanged(nameof(Parameter));
            }
        }

        public string Operator
        {
            get { return _Fields[1]; }
            set
            {
                SetField(1, value);
                NotifyPropertyChanged(nameof(Operator));
            }
        }

        public string Operand
        {
            get { return _Fields[2]; }
            set
            {
                SetField(2, value);
                NotifyPropertyChanged(nameof(Operand));
            }
        }

        public string Logic
        {
            get { return _Fields[3]; }
            set
            {
                SetField(3, value);
                NotifyPropertyChanged(nameof(Logic));
            }
        }

        /// <summary>
        /// Only Parameter and Operand are searched; Operator and Logic are not.
        /// </summary>
        public void Find(FindParams Params, List<FindItem> Found)
        {
            string Type = Resources.STEPCONDITION;
            Parent.FindHelper(Type, this, Params, Found, nameof(Parameter), Parameter);
            Parent.FindHelper(Type, this, Params, Found, nameof(Operand), Operand);
        }
    }

    [System.Serializable]
    public class StepCondition: ListSolutionFile<StepCondRow>
    {
        public StepCondition()
        {}

        public StepCondition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }

        public new event PropertyChangedEventHandler PropertyChanged;

        override public string Name
        {
            get
            {
                return base.Name;
            }
            // The event fires only when the name changes other than by letter case: "abc" to "ABC"
            // raises nothing.
            set
            {
                bool FireEvent = (string.Compare(Name, value, true) != 0);
                base.Name = value;
                if (FireEvent)
                {
                    if (PropertyChanged != null)
                        PropertyChanged(this, _NameChangedEventArgs);
                }
            }
        }

        private string _Label = "";
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }

        /// <summary>
        /// The label as loaded, or as it stood after the last propagation; SaveEx compares it with
        /// Label to detect a rename of the label.
        /// </summary>
        private string _LabelOld = "";
        private string _Expression = "";
        public string Expression
        {
            get { return _Expression; }
        }

        /// <summary>
        /// Builds the rows' expression again on each read and returns only the trimmed condition
        /// section; the expression goes into a local, so _Expression is left as it was.
        /// </summary>
        public string VCLExpression
		{
			get
			{
                string s = "";
                string ConditionSection = "";
				//This is same list as that for _Expression
				StepConditionHelper.GetExpressions(ref _Rows, ref s, ref ConditionSection, ref mapChanNames);
				return ConditionSection.Trim();
			}
		}

		public Dictionary<string, string> mapChanNames = new Dictionary<string, string>();

        /// <summary>
        /// Lets bound grids add rows: each new row starts with four empty fields.
        /// </summary>
        void Rows_AddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = new StepCondRow(this, "");
        }

        /// <summary>
        /// Lines before the label are skipped; after the label, lines are rows until the condition
        /// line, and the first line after that stops parsing. Any read error returns false.
        /// </summary>
        public override bool Load(string LoadFilePath)
        {
            if (IsLoaded)
                return true;

            if (LoadFilePath == null)
                LoadFilePath = FilePath;

            _Rows = new BindingList<StepCondRow>();
            _Rows.AllowNew = true;
            _Rows.AddingNew += new AddingNewEventHandler(Rows_AddingNew);

            try
            {
                string[] Lines = File.ReadAllLines(LoadFilePath, Encoding.Default);
                bool Label = false;
                bool Cond = false;
                foreach (string line in Lines)
                {
                    if (line.IndexOf("*Label: ") == 0)
                    {
                        // "*Label: " is eight characters long, so the rest of the line is the
                        // label.
                        _Label = line.Substring(8);
                        _LabelOld = _Label;
                        Label = true;
                    }
                    else if (line.IndexOf("*Condition: ") == 0)
                    {
                        Cond = true;
                        // Cutting 11 characters keeps the space after "*Condition:", which Trim
                        // then removes.
                        _Expression = line.Substring(11).Trim();
                    }
                    else if (Label == true && Cond == false)
                    {
                        // Drops the leading '*' that SaveEx writes in front of each row.
                        StepCondRow Row = new StepCondRow(this, line.Substring(1));
                        _Rows.Add(Row);
                    }
                    else if (Label == true && Cond == true)
                    {
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        public override bool Save(string NewFilePath)
        {
            return SaveEx(NewFilePath);
        }

        /// <summary>
        /// Checks are made in order (row validation, label present, at least one row, name
        /// collision), each returning false before anything is written; message boxes appear only
        /// when ShowErrors is set.
        /// </summary>
        public bool SaveEx(string NewFilePath, bool ShowErrors = true)
        {
            string strMsg = "";
            if (!StepConditionHelper.Validate(ref _Rows, out strMsg))
            {
                if (ShowErrors)
                    Solution.MsgBox(strMsg, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }

            if (NewFilePath == null)
                NewFilePath = FilePath;

            // Internal is true when the target is not under Solution.SystemDir; renaming from the
            // label and the propagation prompts only apply when it is false.
            bool Internal = !NewFilePath.StartsWith(Solution.SystemDir);

            bool bUseLabelForConditionName = Internal ? false : Console.Shared.INI.ReadBOOL("AutoNameConditions", false);

            var name = Path.GetFileNameWithoutExtension(NewFilePath);
            // Check label first
            if (Label.Trim() == "")
            {
                if (ShowErrors)
                {
                    strMsg = string.Format(SolutionData.Properties.Resources.ERR_STEPCOND_NO_LABEL, name);
                    Solution.MsgBox(strMsg, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                }
                return false;
            }

            if (_Rows.Count <= 0)
            {
                if (ShowErrors)
                {
                    strMsg = string.Format(SolutionData.Properties.Resources.ERR_STEPCOND_EMPTY, name);
                    Solution.MsgBox(strMsg, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                }
                return false;
            }

            string dirName = Path.GetDirectoryName(NewFilePath);
            string nameNew = name;
            if (bUseLabelForConditionName)
            {
                // Example: label "Temp >= 50" becomes "TempGE50". ">=" must be replaced before ">"
                // or it would become "GTEQ", and "<=" and "!=" likewise come before "<" and "=".
                nameNew = Label; //conditionname = label
                nameNew = nameNew.Replace(" ", "");
                nameNew = nameNew.Replace(">=", "GE");
                nameNew = nameNew.Replace(">", "GT"); //.. order is important
                nameNew = nameNew.Replace("<=", "LE");
                nameNew = nameNew.Replace("<", "LT");
                nameNew = nameNew.Replace("!=", "NE");
                nameNew = nameNew.Replace("=", "EQ");
                nameNew = nameNew.Replace("*", "_MULT_");
                nameNew = nameNew.Replace("+", "_ADD_");
                nameNew = nameNew.Replace("-", "_SUB_");
                nameNew = nameNew.Replace("/", "_DIV_");
            }

            // Name collision check : make sure no other file already has the new name
            if ((string.Compare(name, nameNew, true) != 0) && File.Exists(dirName + "\\" + nameNew + ".eos"))
            {
                if (ShowErrors)
                {
                    string strMsg2 = "Can not save the step condition. ";
                    // The wording depends on the row count because the label-based name reflects
                    // the conditions: one, two, or the first two of several.
                    switch (_Rows.Count)
                    {
                        case 1:
                            strMsg2 += "There is an existing step condition defined with the identical condition.";
                            break;
                        case 2:
                            strMsg2 += "There is an existing step condition defined with the identical conditions.";
                            break;
                        default:
                            strMsg2 += "There is an existing step condition defined with identical first two conditions.";
                            break;
                    }

                    Solution.MsgBox(strMsg2, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                }
                return false;
            }

            // The file is always written under the old name first; the rename happens after.
            StreamWriter sw = new StreamWriter(NewFilePath, false, Encoding.Default);
            sw.WriteLine("*Label: " + Label);
            if (_Rows != null)
            {
                foreach (StepCondRow Row in _Rows)
                {
                    sw.WriteLine("*" + Row.Parameter + "\t" + Row.Operator + "\t" + Row.Operand + "\t" + Row.Logic);
                }

                string ConditionSection = "";
                _Expression = "";
                // _Expression is rebuilt from the rows, so the saved condition line always matches
                // the rows just written.
                StepConditionHelper.GetExpressions(ref _Rows, ref _Expression, ref ConditionSection, ref mapChanNames);
                sw.WriteLine("*Condition: " + _Expression);
                sw.WriteLine(ConditionSection);
            }
            
            sw.Close();

            if (string.Compare(name, nameNew, true) != 0)
            {
                // Setting Name updates the relative path, and FireNameChanged refreshes bound
                // views; after that the file is moved and every module's references go from the
                // old relative path to the new one.
                Name = nameNew;
                FireNameChanged();

                string fileNameOld = dirName + "\\" + name + ".eos";
                string fileNameNew = dirName + "\\" + nameNew + ".eos";

                //Just rename, do not delete
                File.Move(fileNameOld, fileNameNew);
                string fileNameRelativeOld = Solution.GetRelativePath(fileNameOld);
                string fileNameRelativeNew = Solution.GetRelativePath(fileNameNew);
                foreach (Module module in Solution.Modules.List)
                {
                    module.RenameFile(fileNameRelativeOld, fileNameRelativeNew);
                }
            }

            if (!Internal && (_LabelOld != "") && (name != ""))
            {
                // Propagation runs only for a condition that was loaded with a label and has a
                // name, and only if the name or the label changed. Answering No still returns true
                // because the file is already saved.
                if ((string.Compare(name, nameNew, true) != 0) || (string.Compare(_LabelOld, _Label, true) != 0))
                {
                    //prompt user for matching name
                    if (Solution.MsgBox(Resources.STEPCOND_PROPAGATE_NAME_CHANGE, MessageBoxButtons.YesNo, MessageBoxIcon.None, null) == DialogResult.No)
                        return true;

                    MasterScheduleCollection.RefreshEosConditions();

                    if (string.Compare(name, nameNew, true) != 0)
                        StepConditionHelper.PropagateStepConditionNameChange(name, nameNew, false, "");

                    if (string.Compare(_LabelOld, _Label, true) != 0)
                    {
                        // The condition name is passed along so the label can be updated where
                        // this condition is used; _LabelOld is reset after that so the same change
                        // is not offered again.
                        StepConditionHelper.PropagateStepConditionNameChange(_LabelOld, _Label, true, name); //pass the condition name for label update
                        _LabelOld = _Label;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Raises ItemChanged at this item's index so lists bound to the collection show the new
        /// name; nothing happens if the list is not a BindingListEx or the item is not in it.
        /// </summary>
        private void FireNameChanged()
        {
            var itemlist = Collection.Items as Console.Shared.BindingListEx<StepCondition>;
            if (itemlist != null)
            {
                int index = itemlist.IndexOf(this);
                if (index >= 0)
                    itemlist.FireListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        public override void Find(FindParams Params, List<FindItem> Found)
        {
            // Load returns at once when already loaded, so this only reads the file on first use.
            Load(null);
            foreach (StepCondRow Row in Rows)
            {
                Row.Find(Params, Found);
            }
        }

        /// <summary>
        /// Refuses removal while the name or label is still in use, and shows where it is used.
        /// </summary>
        public bool CanRemove(bool bCut)
        {
            string strUsedMsg = "";
            bool bIsUsed = StepConditionHelper.IsStepConditionUsed(Name, Label, out strUsedMsg);
            if (bIsUsed)
            {
                string strPrompt = string.Format(Resources.STEPCOND_CANNOT_REMOVE, Name) + "\n\n" + strUsedMsg;
                Solution.MsgBox(strPrompt, MessageBoxButtons.OK, MessageBoxIcon.None, null);
            }

            return (!bIsUsed);
        }

        /// <summary>
        /// Asks the user first, and spreads only the file name change; labels are not touched here.
        /// </summary>
        public void PropagateNameChange(string strNameOld, string strNameNew)
        {
            //prompt user for matching name
            if (Solution.MsgBox(Resources.STEPCOND_PROPAGATE_NAME_CHANGE, MessageBoxButtons.YesNo, MessageBoxIcon.None, null) == DialogResult.No)
                return;

            MasterScheduleCollection.RefreshEosConditions();
            StepConditionHelper.PropagateStepConditionNameChange(strNameOld, strNameNew, false, "");
        }

        /// <summary>
        /// One shared, immutable argument object serves every Name change event.
        /// </summary>
        static System.ComponentModel.PropertyChangedEventArgs _NameChangedEventArgs = new System.ComponentModel.PropertyChangedEventArgs("Name");
    }

}

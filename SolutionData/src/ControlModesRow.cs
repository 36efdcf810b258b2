using System.Collections.Generic;
using System.Text;

namespace SolutionData
{
    public class ControlModesRow : DelimitedFieldRow
    {
        /// <summary>
        /// The tab character is the field separator
        /// </summary>
        public const char FieldSeparator = '\t';

        /// <summary>
        /// Creates a new row for the specified control modes list
        /// and line in the file.
        /// </summary>
        /// <param name="Parent">The parent control modes list.</param>
        /// <param name="Line">A line from the file.</param>
        public ControlModesRow(ControlModes Parent, string Line)
        {
            this.Parent = Parent;
            // Every tab-separated field is kept, including empty ones, so ToString rebuilds the
            // same line; a line with no tab yields one field.
            _Fields = new List<string>(Line.Split(FieldSeparator));
        }
        /// <summary>
        /// Creates the original line from the row.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The separator goes only between fields, so "a", "b" and "" come back as "a\tb\t"
            // with the trailing empty field intact.
            for (int i = 0; i < _Fields.Count; i++)
            {
                if (i > 0) sb.Append(FieldSeparator);
                sb.Append(_Fields[i]);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Gets the parent control modes
        /// </summary>
        public ControlModes Parent
        {
            get;set;
        }

        /// <summary>
        /// Field positions are fixed: 0 and 1 are the PID groups and 2 is the mode switch
        /// procedure.
        /// </summary>
        public string PIDGroup1 { get { return GetField(0); } set { SetField(0, value); NotifyPropertyChanged("PIDGroup1"); } }
        public string PIDGroup2 { get { return GetField(1); } set { SetField(1, value); NotifyPropertyChanged("PIDGroup2"); } }
        public string ModeSwitchProcedure { get { return GetField(2); } set { SetField(2, value); NotifyPropertyChanged("ModeSwitchProcedure"); } }

        public void Find(FindParams Params, List<FindItem> Found)
        {
            // Only ModeSwitchProcedure is searched; the PID group fields never show up in find
            // results.
            Parent.FindHelper(Resources.CONTROL_MODES, this, Params, Found, "ModeSwitchProcedure", ModeSwitchProcedure);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SolutionEditors
{
    /// <summary>
    /// The output area under a calculation's script: lists its build errors; a double click on an
    /// error that names a line ("(12)" or "line 12") highlights that line in the editor.
    /// </summary>
    public class OutputBarCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        public CalcEditor Editor { get; set; }

        ListBox lstOutput;

        public OutputBarCtrl()
        {
            lstOutput = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, HorizontalScrollbar = true };
            lstOutput.DoubleClick += lstOutput_DoubleClick;
            Controls.Add(lstOutput);
        }

        public void ShowBuildError(List<string> Errors)
        {
            lstOutput.Items.Clear();
            if (Errors != null)
                foreach (string s in Errors)
                    lstOutput.Items.Add(s);
        }

        void lstOutput_DoubleClick(object sender, EventArgs e)
        {
            string s = lstOutput.SelectedItem as string;
            if (s == null || Editor == null)
                return;
            Match m = Regex.Match(s, @"\((\d+)\)|line\s+(\d+)", RegexOptions.IgnoreCase);
            if (!m.Success)
                return;
            int line = int.Parse(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
            // error lines count from 1, editor lines from 0
            Editor.HighlightLine(line - 1);
        }
    }
}

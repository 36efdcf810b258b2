using System.Collections.Generic;
using System.Windows.Forms;

namespace Console
{
    /// <summary>Shows a list of lines (e.g. the errors found in a test point) with an OK button.</summary>
    public class ListDlg : PanelDialogBase
    {
        public ListDlg(IEnumerable<string> Lines)
        {
            var list = AddBody(new ListBox { IntegralHeight = false, HorizontalScrollbar = true });
            foreach (string s in Lines)
                list.Items.Add(s);
            btnCancel.Visible = false;
            CancelButton = btnOK;
        }
    }
}

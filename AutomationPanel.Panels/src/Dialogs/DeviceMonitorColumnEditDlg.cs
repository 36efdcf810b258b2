using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Console.Panels
{
    /// <summary>
    /// Edits the user columns of the device monitor: one RDB field name a line. The fixed columns
    /// cannot be added again; the module IDs are offered as a reminder of what the rows hold.
    /// </summary>
    public class DeviceMonitorColumnEditDlg : PanelDialogBase
    {
        public List<string> ListFixedColNames = new List<string>();
        public List<string> ListUserColNames = new List<string>();
        public List<string> ListModuleIDs = new List<string>();
        readonly TextBox textColumns = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };

        public DeviceMonitorColumnEditDlg()
        {
            Title = "Columns";
            AddBody(textColumns);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            Caption = string.Join(", ", ListModuleIDs);
            textColumns.Lines = ListUserColNames.ToArray();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult != DialogResult.OK)
                return;
            ListUserColNames = textColumns.Lines.Select(l => l.Trim())
                .Where(l => l.Length > 0 && !ListFixedColNames.Contains(l)).Distinct().ToList();
        }
    }
}

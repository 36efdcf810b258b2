/*
 * Shows test requests as "TR  description" lines and returns the one the user picked. On load it
 * tries to connect to LabCentral and shows a message if that fails, then lists whatever _requests
 * holds. GetSelectedTestRequest maps the list index back into that same list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    /// <summary>Picks a test request held on the lab server (LabCentral); without a connection the list stays empty.</summary>
    public class SelectTestRequestDlg : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The fields of one test request, each starting as an empty string rather than null.
        /// </summary>
        public class CIRMON_TEST_REQUEST
        {
            public string strTR = "";
            public string strDescr = "";
            public string strTest = "";
            public string strBattery = "";
            public string strBattID = "";
            public string strPartsDB = "";
            public string strProjectName = "";
            public string strTestEngineer = "";
        }

        private readonly List<CIRMON_TEST_REQUEST> _requests = new List<CIRMON_TEST_REQUEST>();
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill };

        public SelectTestRequestDlg()
        {
            StartPosition = FormStartPosition.CenterParent;
            Width = 400; Height = 300;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_list);
            Controls.Add(ok);
            Load += (s, e) =>
            {
                if (!iCentralAPI.ConnectToiCentral("", "", "", 0))
                    MessageBox.Show(this, "LabCentral: not connected", Text);
                // Each line joins strTR and strDescr with two spaces, and its position matches the
                // request's index in _requests.
                foreach (CIRMON_TEST_REQUEST tr in _requests) _list.Items.Add(tr.strTR + "  " + tr.strDescr);
            };
        }

        public CIRMON_TEST_REQUEST GetSelectedTestRequest()
        {
            // Returns null when nothing is selected, so callers must check the result before use.
            return _list.SelectedIndex < 0 ? null : _requests[_list.SelectedIndex];
        }
    }
}

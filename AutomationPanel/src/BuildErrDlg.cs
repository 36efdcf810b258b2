/*
 * Loads the autotest.log file and shows it line by line in a read-only-style rich text box inside
 * a dialog closed by one OK button; when bDyanmicCalc is set before showing, the caption is
 * replaced by a resource string.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Console
{
    public partial class BuildErrDlg : DevExpress.XtraEditors.XtraForm
    {
        public bool bDyanmicCalc = false;

        public BuildErrDlg()
        {
            InitializeComponent();
        }

        #region dialog specific stuff

        private void BuildErrDlg_Load(object sender, EventArgs e)
        {

            if (bDyanmicCalc)
            {
                this.Text = Resources.ERR_DYNAMIC_CALC;                
            }

            // The directory returned by Shared.INI.Read is joined to the file name by plain
            // concatenation, so it must already end with a path separator.
            string LogPath = Shared.INI.Read("", @"$SUPPORTDIR\logs\", "") + "autotest.log";
            // With no log file the dialog opens with an empty text box, and this early return also
            // skips CenterToParent below.
            if (!File.Exists(LogPath))
            {
                return;
            }

            using (StreamReader str = new StreamReader(LogPath))
            {
            if (str != null)
            {
                while (!str.EndOfStream)
                {
                    string line = str.ReadLine();
                    // ReadLine strips line endings, so each line gets a "\n" back to keep the
                    // log's line breaks in the box.
                    txtErrs.Text += line + "\n";
                }
            }
            }

            this.CenterToParent();
        }

        #endregion
    }
}

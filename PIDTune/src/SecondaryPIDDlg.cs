/*
 * Hosts a PIDTunePanel that fills the window, with a DevExpress popup menu bound as the panel's
 * context menu. GetPopupMen exposes that menu so other code can add items to it. ShowPID loads a
 * loop file into the panel and puts the file name in the title. If there are unsaved changes when
 * the window closes, it asks whether to save. After closing, it clears the owner's pidSecondaryDlg
 * reference if that reference still points to this window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace PIDTune
{
    /// <summary>
    /// Window that tunes a second PID loop beside the main one. Its context menu lists the other
    /// loops (Form1.BuildViewSecondaryPIDMenu fills it in front of its last item).
    /// </summary>
    public class SecondaryPIDDlg : DevExpress.XtraEditors.XtraForm
    {
        private PIDTunePanel PIDPanel;
        private BarManager barManager1;
        private PopupMenu popupMenu1;
        private BarButtonItem menuClose;

        public SecondaryPIDDlg()
        {
            // The BarManager is tied to this form before the popup menu and its items use it as
            // their manager.
            barManager1 = new BarManager();
            barManager1.Form = this;
            menuClose = new BarButtonItem();
            menuClose.Caption = "Close";
            menuClose.Name = "menuClose";
            menuClose.ItemClick += new ItemClickEventHandler(menuClose_ItemClick);
            barManager1.Items.Add(menuClose);
            popupMenu1 = new PopupMenu();
            popupMenu1.Manager = barManager1;
            // BeginGroup draws a separator above Close, so items that other code adds to this menu
            // stay apart from it.
            popupMenu1.AddItem(menuClose).BeginGroup = true;

            PIDPanel = new PIDTunePanel();
            PIDPanel.Dock = DockStyle.Fill;
            Controls.Add(PIDPanel);
            barManager1.SetPopupContextMenu(PIDPanel, popupMenu1);

            Name = "SecondaryPIDDlg";
            Text = Resource1.APPNAME;
            Icon = Resource1.PIDTune;
            ClientSize = new System.Drawing.Size(1350, 760);
            FormClosing += new FormClosingEventHandler(SecondaryPIDDlg_FormClosing);
            FormClosed += new FormClosedEventHandler(SecondaryPIDDlg_FormClosed);
        }

        public PopupMenu GetPopupMen()
        {
            return popupMenu1;
        }

        public void ShowPID(string strPIDFile)
        {
            // The panel's parentForm comes from Owner, so Owner must be set before ShowPID is
            // called.
            PIDPanel.parentForm = Owner;
            // The title changes only when OpenPIDLoop reports success; a failed open keeps the old
            // title.
            if (PIDPanel.OpenPIDLoop(strPIDFile))
                Text = Resource1.APPNAME + " - " + Path.GetFileName(strPIDFile);
        }

        public bool IsPIDShownAsSecondaryPID(string strPIDFile)
        {
            // The comparison ignores case, so "C:\Loop.pid" matches "c:\loop.pid".
            return String.Compare(PIDPanel.strCurPidFile, strPIDFile, true) == 0;
        }

        private void menuClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        private void SecondaryPIDDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!PIDPanel.IsModified())
                return;
            // Yes saves the loop and No reverts it from the file; both then let the window close.
            // Cancel keeps the window open.
            DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(Resource1.MSG_SAVE_BEFORE_CLOSING, Path.GetFileName(PIDPanel.strCurPidFile)), Resource1.APPNAME, MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Cancel)
                e.Cancel = true;
            else if (result == DialogResult.Yes)
                PIDPanel.SavePIDLoop();
            else
                PIDPanel.RevertPIDChangesFromFile();
        }

        private void SecondaryPIDDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form1 frm = Owner as Form1;
            // The reference is cleared only if it still points to this dialog, so a newer
            // secondary window stays linked.
            if (frm != null && frm.pidSecondaryDlg == this)
                frm.pidSecondaryDlg = null;
        }
    }
}

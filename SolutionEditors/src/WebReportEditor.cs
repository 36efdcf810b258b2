/*
 * Edits a web report's XML text and previews it. The Item setter swaps the report and listens to
 * its undo manager, so undo and redo refresh the memo. Leaving the memo with changed text records
 * one undo step. Preview first commits pending text. It then renders the report on a background
 * task that holds a ManualResetEvent. A newer preview, or destroying the handle, sets that event
 * to cancel the run.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionEditors
{
    /// <summary>
    /// The XML text of a web report. A changed text is stored when the editor is left (one undo
    /// step); Preview has the report viewer (iView) render the report from a data file.
    /// </summary>
    public class WebReportEditor : XtraUserControl, ISolutionEditor
    {
        private MemoEdit memoText;
        private WebReport _Report;
        private EventWaitHandle _CancelPreview;

        public WebReportEditor()
        {
            memoText = new MemoEdit { Dock = DockStyle.Fill };
            memoText.Properties.ScrollBars = ScrollBars.Both;
            memoText.Properties.WordWrap = false;
            memoText.Validated += MemoText_Validated;
            Controls.Add(memoText);
            // Destroying the control sets the running preview's cancel event, so its background
            // wait can end.
            HandleDestroyed += (s, e) => _CancelPreview?.Set();
        }

        public object Item
        {
            get { return _Report; }
            set
            {
                // Unsubscribes from the previous report; otherwise that report's undo steps would
                // keep rewriting this memo.
                if (_Report != null)
                    _Report.UndoManager.UndoCalled -= UndoManager_UndoCalled;
                _Report = value as WebReport;
                memoText.Text = _Report == null ? "" : _Report.Text;
                memoText.Properties.ReadOnly = _Report == null || _Report.ReadOnly;
                if (_Report != null)
                    _Report.UndoManager.UndoCalled += UndoManager_UndoCalled;
            }
        }

        public FindItem FindItem { set { } }

        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            // Undo or redo changed the report's text behind the memo, so the memo rereads it.
            memoText.Text = _Report.Text;
        }

        private void MemoText_Validated(object sender, EventArgs e)
        {
            if (_Report == null || memoText.Text == _Report.Text)
                return;
            // The step is applied with UndoRedo(false) before it goes into the undo manager.
            var undo = new UndoPropertyChange(_Report, "Text", _Report.Text, memoText.Text);
            undo.UndoRedo(false);
            _Report.UndoManager.Add(undo);
            // Reloads from the report, so the memo shows what the report now holds.
            memoText.Text = _Report.Text;
        }

        /// <summary>
        /// Asks for a data file and has the report viewer render the report from it into a file that
        /// is then opened. The viewer is waited for in the background.
        /// </summary>
        public void Preview()
        {
            if (_Report == null)
                return;
            // Commits any typed text, so the preview renders the current edit.
            MemoText_Validated(this, EventArgs.Empty);
            var dlg = new OpenFileDialog { InitialDirectory = INI.Read(null, "$DATADIR", "") };
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // Example: report file Sales.xml renders to Sales.html in the temp folder.
            string output = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(_Report.FilePath) + ".html");
            try
            {
                Solution.StartiView();
            }
            catch (Exception ex)
            {
                Solution.MsgBox(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.None, this);
                return;
            }
            // Cancels any earlier preview; each run keeps its own event.
            _CancelPreview?.Set();
            var cancel = _CancelPreview = new ManualResetEvent(false);
            // Locals pin the report and data file chosen now, even if Item changes before the task
            // ends.
            WebReport report = _Report;
            string data = dlg.FileName;
            Task.Run(() => report.Preview(data, output, cancel)).ContinueWith(t =>
            {
                // Runs on the UI thread captured at this call, so it can open the output or show a
                // message box; a cancelled run shows nothing.
                if (t.Result == WebReport.PreviewResult.OK)
                    System.Diagnostics.Process.Start(output);
                else if (t.Result != WebReport.PreviewResult.Cancel)
                    Solution.MsgBox(t.Result.ToString(), MessageBoxButtons.OK, MessageBoxIcon.None, this);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}

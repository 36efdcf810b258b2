/*
 * Hosts a PIDTunePanel in simultaneous mode and forwards settings from the main window to it: loop
 * rate, setpoint mode, square wave values, axis ranges, PID parameters and advanced tuning
 * settings. Its bounds come from the owner's SimDlg fields when it loads and are written back when
 * it closes, so it reopens where it was left. Closing asks about unsaved changes unless
 * bCloseFromMainForm is set. After closing, it clears the owner's pidSimultaneousDlg reference if
 * that reference still points to this window.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PIDTune
{
    /// <summary>
    /// Window that tunes a second PID loop together with the main one: it follows the main
    /// loop's rate, setpoint mode, square wave and axis ranges, and is updated on the main
    /// panel's timer (Form1.UpdateSimultaneousPID).
    /// </summary>
    public class SimultaneousPIDDlg : DevExpress.XtraEditors.XtraForm
    {
        private PIDTunePanel PIDPanel;
        /// <summary>Set when the main window closes this one along with its loop: no save prompt then.</summary>
        public bool bCloseFromMainForm = false;

        public SimultaneousPIDDlg()
        {
            PIDPanel = new PIDTunePanel();
            // Set before any loop is opened, so the panel runs in simultaneous mode from the
            // start.
            PIDPanel.bSimultaneousPID = true;
            PIDPanel.Dock = DockStyle.Fill;
            Controls.Add(PIDPanel);

            Name = "SimultaneousPIDDlg";
            Text = Resource1.APPNAME;
            Icon = Resource1.PIDTune;
            // Manual placement keeps the bounds set in the Load handler from being replaced by the
            // default position.
            StartPosition = FormStartPosition.Manual;
            Load += new EventHandler(SimultaneousPIDDlg_Load);
            FormClosing += new FormClosingEventHandler(SimultaneousPIDDlg_FormClosing);
            FormClosed += new FormClosedEventHandler(SimultaneousPIDDlg_FormClosed);
        }

        private void SimultaneousPIDDlg_Load(object sender, EventArgs e)
        {
            Form1 frm = Owner as Form1;
            // Without a Form1 owner, the window keeps its default bounds.
            if (frm != null)
                SetBounds(frm.SimDlgLeft, frm.SimDlgTop, frm.SimDlgWd, frm.SimDlgHt);
        }

        public void ShowPID(string strPIDFile, string strLoopRate)
        {
            PIDPanel.parentForm = Owner;
            // The loop rate is stored before OpenPIDLoop runs, so the opened loop already has it.
            PIDPanel.strSimultaneousPIDLoopRate = strLoopRate;
            if (PIDPanel.OpenPIDLoop(strPIDFile))
                Text = Resource1.APPNAME + " - " + Path.GetFileName(strPIDFile);
        }

        public bool IsPIDShownasSimultaneousPID(string strPIDFile)
        {
            return String.Compare(PIDPanel.strCurPidFile, strPIDFile, true) == 0;
        }

        public string GetSimultaneousPIDFile()
        {
            return PIDPanel.strCurPidFile;
        }

        public string GetSimultaneousPIDName()
        {
            return Path.GetFileName(PIDPanel.strCurPidFile);
        }

        public void SaveSimultaneousPID()
        {
            // An empty path means no loop is loaded, so there is nothing to save.
            if (PIDPanel.strCurPidFile != "")
                PIDPanel.SavePIDLoop();
        }

        public void UpdateSimultaneousPID()
        {
            PIDPanel.SimultaneousPIDUpdate();
        }

        public void SetSimultaneousPIDLoopRate(string strRate)
        {
            PIDPanel.strSimultaneousPIDLoopRate = strRate;
            // Stores the rate first, then has the panel apply it.
            PIDPanel.SetSimultaneousLoopRate();
        }

        public void SetSimultaneousPIDYAxisRangeSettings(bool bAuto, double dLeftLow, double dLeftHigh, double dRightLow, double dRightHigh)
        {
            PIDPanel.YAxisRangeSettingsChanged(bAuto, dLeftLow, dLeftHigh, dRightLow, dRightHigh);
        }

        public void SetPidSetpointMode(int iMode)
        {
            // Skips the change when no loop is loaded or the mode is already the same; otherwise
            // it sets the mode and rebuilds the setpoint controls.
            if (PIDPanel.strCurPidFile == "" || PIDPanel.iPidMode == iMode)
                return;
            PIDPanel.iPidMode = iMode;
            PIDPanel.SetupSetpointControls(true);
        }

        public void SetPidSetpointWaveOn(bool bWaveOn)
        {
            // Only sets the panel's flag; unlike the square wave setters, it updates no displayed
            // text.
            PIDPanel.bWaveOn = bWaveOn;
        }

        public void SetSquareWavePeriod(double dValue)
        {
            PIDPanel.squarewave_period = dValue;
            // Both the panel's value and its displayed text are updated, so they match. The low
            // and high setters below do the same.
            PIDPanel.SetSimultaneousPeriodText(dValue);
        }

        public void SetSquareWaveLow(double dValue)
        {
            PIDPanel.squarewave_low = dValue;
            PIDPanel.SetSimultaneousSquareWaveLowText(dValue);
        }

        public void SetSquareWaveHigh(double dValue)
        {
            PIDPanel.squarewave_high = dValue;
            PIDPanel.SetSimultaneousSquareWaveHighText(dValue);
        }

        /// <summary>
        /// Reads one item of the loaded loop's PID data through the panel.
        /// </summary>
        public string GetPIDDataValue(PidData.PIDFILE_ITEM pidItem)
        {
            return PIDPanel.GetPIDDataValue(pidItem);
        }

        /// <summary>
        /// The panel fills the three strings passed by ref.
        /// </summary>
        public void GetPIDParameterSaveValues(ref string strP, ref string strI, ref string strD)
        {
            PIDPanel.GetPIDParameterSaveValues(ref strP, ref strI, ref strD);
        }

        public void ApplyPIDParameters(string strP, string strI, string strD)
        {
            PIDPanel.ApplyPIDParameters(strP, strI, strD);
        }

        public void AdvancedTuningChanged(string strFeedForwardChan, string strReverse)
        {
            PIDPanel.SetAdvancedTuningSettings(strFeedForwardChan, strReverse);
        }

        private void SimultaneousPIDDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the main window closes this one together with its loop, or nothing changed, no
            // prompt is shown.
            if (bCloseFromMainForm || !PIDPanel.IsModified())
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

        private void SimultaneousPIDDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form1 frm = Owner as Form1;
            if (frm == null)
                return;
            // The outer bounds are stored so the next instance's Load handler restores the same
            // place and size.
            frm.SimDlgTop = Top;
            frm.SimDlgLeft = Left;
            frm.SimDlgWd = Width;
            frm.SimDlgHt = Height;
            // The reference is cleared only if it still points to this dialog, so a newer window
            // stays linked.
            if (frm.pidSimultaneousDlg == this)
                frm.pidSimultaneousDlg = null;
        }
    }
}

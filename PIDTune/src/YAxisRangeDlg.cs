/*
 * Edits the chart's Y-axis ranges. Before showing the dialog, the caller sets parent and the
 * public fields, which the Load handler copies into the controls. OK requires all four boxes to
 * parse as doubles. It then passes the values to the panel and to the simultaneous PID window
 * through the parent, and closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PIDTune
{
    /// <summary>
    /// Y-axis ranges of the PID chart: automatic, or fixed low/high values for the left
    /// (setpoint, feedback) and right (output) axes. OK hands them to the panel and on to the
    /// simultaneous PID window.
    /// </summary>
    public class YAxisRangeDlg : Form
    {
        /// <summary>
        /// Must be set before OK is pressed, because the OK handler calls this panel.
        /// </summary>
        public PIDTunePanel parent;
        /// <summary>
        /// The range fields are strings because they go straight into the text boxes when the
        /// dialog loads.
        /// </summary>
        public string leftLow = "0";
        public string leftHigh = "1";
        public string rightLow = "0";
        public string rightHigh = "1";
        public bool bAutoRange = false;

        private CheckBox chkAutoRange;
        private TextBox txtLeftLow, txtLeftHigh, txtRightLow, txtRightHigh;
        private Button btnOK, btnCancel;

        public YAxisRangeDlg()
        {
            Text = "Y-Axis Ranges";
            Icon = Resource1.PIDTune;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(330, 170);
            chkAutoRange = new CheckBox { Text = "Auto range", Location = new Point(12, 10), AutoSize = true };
            // Turning auto range on disables the four range boxes.
            chkAutoRange.CheckedChanged += (s, e) => EnableRangeEdits();
            // Each row sits 26 pixels below the one before it, starting at y = 40.
            txtLeftLow = AddRow(Resource1.CHART_Y1_TITLE1 + ", " + Resource1.CHART_Y1_TITLE2 + " low", 40);
            txtLeftHigh = AddRow(Resource1.CHART_Y1_TITLE1 + ", " + Resource1.CHART_Y1_TITLE2 + " high", 66);
            txtRightLow = AddRow(Resource1.CHART_Y2_TITLE1 + " low", 92);
            txtRightHigh = AddRow(Resource1.CHART_Y2_TITLE1 + " high", 118);
            btnOK = new Button { Text = "OK", Location = new Point(160, 140), Size = new Size(75, 24) };
            btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(243, 140), Size = new Size(75, 24) };
            btnOK.Click += new EventHandler(btnOK_Click);
            Controls.AddRange(new Control[] { chkAutoRange, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Load += new EventHandler(YAxisRangeDlg_Load);
        }

        /// <summary>
        /// The label is placed 3 pixels lower than the box so its text lines up with the box text.
        /// </summary>
        private TextBox AddRow(string label, int y)
        {
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), Size = new Size(190, 18) });
            TextBox box = new TextBox { Location = new Point(208, y), Size = new Size(110, 20) };
            Controls.Add(box);
            return box;
        }

        private void YAxisRangeDlg_Load(object sender, EventArgs e)
        {
            chkAutoRange.Checked = bAutoRange;
            txtLeftLow.Text = leftLow;
            txtLeftHigh.Text = leftHigh;
            txtRightLow.Text = rightLow;
            txtRightHigh.Text = rightHigh;
            // Called directly because setting Checked to its current value does not raise
            // CheckedChanged.
            EnableRangeEdits();
        }

        private void EnableRangeEdits()
        {
            txtLeftLow.Enabled = txtLeftHigh.Enabled = txtRightLow.Enabled = txtRightHigh.Enabled = !chkAutoRange.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            double dLeftLow, dLeftHigh, dRightLow, dRightHigh;
            // All four boxes must hold numbers even when auto range is checked, so an empty box
            // blocks OK in either mode.
            if (!double.TryParse(txtLeftLow.Text, out dLeftLow) || !double.TryParse(txtLeftHigh.Text, out dLeftHigh)
                || !double.TryParse(txtRightLow.Text, out dRightLow) || !double.TryParse(txtRightHigh.Text, out dRightHigh))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please enter numbers for the ranges.", Resource1.APPNAME);
                return;
            }
            // Only bAutoRange is written back; leftLow and the other string fields keep the values
            // the caller set.
            bAutoRange = chkAutoRange.Checked;
            parent.YAxisRangeSettingsChanged(bAutoRange, dLeftLow, dLeftHigh, dRightLow, dRightHigh);
            parent.SetSimultaneousPIDYAxisRangeSettings(bAutoRange, dLeftLow, dLeftHigh, dRightLow, dRightHigh);
            // Setting DialogResult closes the dialog when it is shown modally.
            DialogResult = DialogResult.OK;
        }
    }
}

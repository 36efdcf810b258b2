/*
 * Edits a comma-separated list of key=value setpoint options held in strSettings. Load sets
 * defaults and then applies each recognised key: RT ramp time, OC open contactor, EC eCombiner
 * cycler count, ECPRI priority, and CC, CP or CV set to 1 for the mode modifier. OK checks the
 * controls and rebuilds strSettings in a fixed order: RT or OC, then the modifier, then EC, then
 * ECPRI. Clear empties it. The INI value eCombinerNum both enables the eCombiner fields and bounds
 * the cycler count.
 */
using DevExpress.XtraEditors;
using SolutionData;
using System;
using System.Globalization;
using System.Windows.Forms;
using Console.Shared;
using SolutionEditors;
using SolutionEditors.Properties;
using Resources = SolutionEditors.Properties.Resources;

namespace SolutionEditors
{
    public class DlgSetpointOptions : XtraForm
    {
        private System.ComponentModel.IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private LabelControl lblRampTime;
        private TextBox txtRampTime;
        private LabelControl lblSecs;
        private Button btnClear;
        private CheckBox chkRampCurrent;
        private CheckBox chkOpenContactor;
        private Label label1;
        private Label label2;
        private ComboBox cboModeModifier;
        private Label label3;
        private TextBox txtECombinerCyclers;
        private Label label4;
        private TextBox txtECombinerPriority;
        public string strSettings = "";
        /// <summary>
        /// These display strings are the combo items and are compared on OK to choose the key, so
        /// changing one changes both ends.
        /// </summary>
        public string strModeModifierCC = "Constant Current";
        public string strModeModifierCP = "Constant Power";
        public string strModeModifierCV = "Constant Voltage";

        #region Non-Generated Code

        public DlgSetpointOptions()
        {
            InitializeComponent();

            // The empty first item lets the user pick no modifier.
            cboModeModifier.Items.Add("");
            cboModeModifier.Items.Add(strModeModifierCC);
            cboModeModifier.Items.Add(strModeModifierCP);
            cboModeModifier.Items.Add(strModeModifierCV);
        }

        private void SetpointOptionsDlg_Load(object sender, EventArgs e)
        {
            // Defaults are set first, so keys missing from strSettings leave the controls at these
            // values.
            chkRampCurrent.Checked = false;
            chkOpenContactor.Checked = false;
            txtRampTime.Text = "0.00";
            cboModeModifier.SelectedIndex = -1;
            txtECombinerCyclers.Text = "";
            txtECombinerPriority.Text = "";

            // An empty strSettings yields one token without '=', so nothing is applied. Unknown
            // keys are ignored, and a later duplicate overwrites an earlier one.
            var aryTokens = strSettings.Split(',');
            int iEq = -1;
            string strTok = "";
            for (var i = 0; i < aryTokens.Length; i++)
            {
                strTok = aryTokens[i];
                // Only the first '=' splits a token, so a value may itself contain '='.
                iEq = strTok.IndexOf("=");
                if (iEq != -1)
                {
                    var strSetting = strTok.Substring(0, iEq);
                    var strVal = strTok.Substring(iEq + 1);

                    if (strSetting == "RT")
                    {
                        // The value is parsed invariantly and shown with two decimals in the
                        // current culture, the same culture OK parses with; for example, "RT=2.5"
                        // shows "2.50", and unparsable text is shown unchanged.
                        txtRampTime.Text = double.TryParse(strVal, NumberStyles.Float, CultureInfo.InvariantCulture, out var dLoadedRampTime)
                            ? dLoadedRampTime.ToString("F2")
                            : strVal;
                        // RT and OC clear each other, so with "RT=5,OC=1" only open contactor ends
                        // up checked.
                        chkRampCurrent.Checked = true;
                        chkOpenContactor.Checked = false;
                    }
                    else if (strSetting == "OC")
                    {
                        chkRampCurrent.Checked = false;
                        chkOpenContactor.Checked = true;
                    }
                    else if (strSetting == "EC")
                    {
                        txtECombinerCyclers.Text = strVal;
                    }
                    else if (strSetting == "ECPRI")
                    {
                        txtECombinerPriority.Text = strVal;
                    }
                    else if (strSetting == "CC" && strVal == "1")
                    {
                        cboModeModifier.Text = strModeModifierCC;
                    }
                    else if (strSetting == "CP" && strVal == "1")
                    {
                        cboModeModifier.Text = strModeModifierCP;
                    }
                    else if (strSetting == "CV" && strVal == "1")
                    {
                        cboModeModifier.Text = strModeModifierCV;
                    }
                }
            }

            // With no eCombiner units configured, both eCombiner fields are disabled and the
            // cycler count is cleared; a loaded priority is still shown.
            if(Console.Shared.INI.ReadLong("eCombinerNum", 0, "") == 0)
            {
                txtECombinerCyclers.Text = "";
                txtECombinerCyclers.Enabled = false;
                txtECombinerPriority.Enabled = false;
            }

            // This is needed when Checked stays false, because then CheckedChanged never fires to
            // set the ramp controls' visibility.
            ShowControls();
            CenterToParent();
        }

        /// <summary>
        /// The ramp-time label, box and units are shown only while ramp is checked.
        /// </summary>
        private void ShowControls()
        {
            lblRampTime.Visible = chkRampCurrent.Checked;
            lblSecs.Visible = chkRampCurrent.Checked;
            txtRampTime.Visible = chkRampCurrent.Checked;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            strSettings = "";
            DialogResult = DialogResult.OK;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var bRampCurrent = chkRampCurrent.Checked;
            var bOpenContactor = chkOpenContactor.Checked;
            var strModifier = cboModeModifier.Text;

            // strSettings is reset here, so after a failed check it holds only what was built so
            // far, until a later OK succeeds or Clear runs.
            strSettings = "";
            // Open contactor may not be combined with ramp or with a modifier, but ramp with a
            // modifier is allowed.
            if ((bRampCurrent && bOpenContactor) || (bOpenContactor && strModifier.Length > 0))
            {
                XtraMessageBox.Show(Resource1.ERR_OPEN_CONTACTOR_MODE_MODIFIER);
                return;
            }

            if (bRampCurrent)
            {
                // The value is parsed in the current culture but written invariantly, so the
                // stored value always uses '.'. It must be above 0 and at most 1,000,000; for
                // example, "1500.5" gives "RT=1500.50".
                var bOneOk = double.TryParse(txtRampTime.Text, out var dRampTime);

                if (!bOneOk || dRampTime <= 0 || dRampTime > 1000 * 1000)
                {
                    Solution.MsgBox(Resources.ERR_SETPOINT_OPTIONS, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }

                strSettings = "RT=" + dRampTime.ToString("F2", CultureInfo.InvariantCulture);
            }
            else if (bOpenContactor)
            {
                strSettings = "OC=1";
            }

            // A comma is added only when something is already present, the same as for EC and
            // ECPRI; for example, ramp 2.5, CV and 3 cyclers give "RT=2.50,CV=1,EC=3".
            if (strModifier.Length > 0 && strSettings.Length > 0)
            {
                strSettings += ",";
            }

            if (strModifier == strModeModifierCC)
            {
                strSettings += "CC=1";
            }
            else if (strModifier == strModeModifierCP)
            {
                strSettings += "CP=1";
            }
            else if (strModifier == strModeModifierCV)
            {
                strSettings += "CV=1";
            }

            string strECombinerCyclers = txtECombinerCyclers.Text;
            if (strECombinerCyclers.Length > 0)
            {
                int iNumCyclers = -1;
                long eCombinerNum = Console.Shared.INI.ReadLong("eCombinerNum", 0, "");
                // The cycler count must be from 0 to eCombinerNum, so with 4 units "5" is
                // rejected. When there are none, Load has cleared and disabled the box, so this
                // block is skipped.
                if (!int.TryParse(strECombinerCyclers, out iNumCyclers) || iNumCyclers < 0 || iNumCyclers > eCombinerNum)
                {
                    XtraMessageBox.Show(String.Format(Resource1.ERR_NUM_ECOMBINER_CYCLERS, eCombinerNum));
                    return;
                }
                if (strSettings.Length > 0)
                {
                    strSettings += ",";
                }
                strSettings += String.Format("EC={0}", iNumCyclers);
            }

            string strECombinerPri = txtECombinerPriority.Text;
            if(strECombinerPri.Length > 0)
            {
                int iEComPri = -1;
                // The priority must be an integer from 0 to 10.
                if (!int.TryParse(strECombinerPri, out iEComPri) || iEComPri < 0 || iEComPri > 10)
                {
                    XtraMessageBox.Show(Resource1.ERR_ECOMBINER_PRIORITY);
                    return;
                }
                if (strSettings.Length > 0)
                {
                    strSettings += ",";
                }
                strSettings += String.Format("ECPRI={0}", iEComPri);
            }

            DialogResult = DialogResult.OK;
        }

        private void chkRampCurrent_CheckedChanged(object sender, EventArgs e)
        {
            ShowControls();
        }

        private void rdoOpenContactor_CheckedChanged(object sender, EventArgs e)
        {
            ShowControls();
        }

        private void chkOpenContactor_CheckedChanged(object sender, EventArgs e)
        {
            ShowControls();
        }

        private void rdoConstPowerMode_CheckedChanged(object sender, EventArgs e)
        {
            ShowControls();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Cancel closes through its DialogResult without running a handler, and Enter triggers OK.
        /// </summary>
        private void InitializeComponent()
        {
            btnOK = new Button();
            btnCancel = new Button();
            lblRampTime = new LabelControl();
            txtRampTime = new TextBox();
            lblSecs = new LabelControl();
            btnClear = new Button();
            chkRampCurrent = new CheckBox();
            chkOpenContactor = new CheckBox();
            label1 = new Label();
            label2 = new Label();
            cboModeModifier = new ComboBox();
            label3 = new Label();
            txtECombinerCyclers = new TextBox();
            label4 = new Label();
            txtECombinerPriority = new TextBox();
            SuspendLayout();
            //
            // btnOK
            //
            btnOK.Location = new System.Drawing.Point(20, 233);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 0;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(245, 233);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // lblRampTime
            //
            lblRampTime.Location = new System.Drawing.Point(55, 43);
            lblRampTime.Name = "lblRampTime";
            lblRampTime.Size = new System.Drawing.Size(54, 13);
            lblRampTime.TabIndex = 6;
            lblRampTime.Text = "Ramp time:";
            //
            // txtRampTime
            //
            txtRampTime.Location = new System.Drawing.Point(124, 40);
            txtRampTime.Name = "txtRampTime";
            txtRampTime.Size = new System.Drawing.Size(100, 21);
            txtRampTime.TabIndex = 7;
            //
            // lblSecs
            //
            lblSecs.Location = new System.Drawing.Point(230, 43);
            lblSecs.Name = "lblSecs";
            lblSecs.Size = new System.Drawing.Size(22, 13);
            lblSecs.TabIndex = 8;
            lblSecs.Text = "Secs";
            //
            // btnClear
            //
            btnClear.Location = new System.Drawing.Point(133, 233);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(75, 23);
            btnClear.TabIndex = 9;
            btnClear.Text = "Clear";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += new EventHandler(btnClear_Click);
            //
            // chkRampCurrent
            //
            chkRampCurrent.AutoSize = true;
            chkRampCurrent.Location = new System.Drawing.Point(24, 19);
            chkRampCurrent.Name = "chkRampCurrent";
            chkRampCurrent.Size = new System.Drawing.Size(141, 17);
            chkRampCurrent.TabIndex = 11;
            chkRampCurrent.Text = "Ramp Current setpoint";
            chkRampCurrent.UseVisualStyleBackColor = true;
            chkRampCurrent.CheckedChanged += new EventHandler(chkRampCurrent_CheckedChanged);
            //
            // chkOpenContactor
            //
            chkOpenContactor.AutoSize = true;
            chkOpenContactor.Location = new System.Drawing.Point(21, 80);
            chkOpenContactor.Name = "chkOpenContactor";
            chkOpenContactor.Size = new System.Drawing.Size(310, 17);
            chkOpenContactor.TabIndex = 12;
            chkOpenContactor.Text = "Open Contactor in Rest Step. Applies to AvCanCycler only.";
            chkOpenContactor.UseVisualStyleBackColor = true;
            chkOpenContactor.CheckedChanged += new EventHandler(chkOpenContactor_CheckedChanged);
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(40, 119);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(74, 13);
            label1.TabIndex = 13;
            label1.Text = "Mode Modifier";
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(21, 134);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(135, 13);
            label2.TabIndex = 14;
            label2.Text = "Check cycler driver manual";
            //
            // cboModeModifier
            //
            cboModeModifier.FormattingEnabled = true;
            cboModeModifier.Location = new System.Drawing.Point(162, 134);
            cboModeModifier.Name = "cboModeModifier";
            cboModeModifier.Size = new System.Drawing.Size(164, 21);
            cboModeModifier.TabIndex = 15;
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(21, 171);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(153, 13);
            label3.TabIndex = 16;
            label3.Text = "Number of eCombiner Cyclers:";
            //
            // txtECombinerCyclers
            //
            txtECombinerCyclers.Location = new System.Drawing.Point(180, 168);
            txtECombinerCyclers.Name = "txtECombinerCyclers";
            txtECombinerCyclers.Size = new System.Drawing.Size(100, 21);
            txtECombinerCyclers.TabIndex = 17;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(24, 197);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(99, 13);
            label4.TabIndex = 18;
            label4.Text = "eCombiner Priority:";
            //
            // txtECombinerPriority
            //
            txtECombinerPriority.Location = new System.Drawing.Point(180, 197);
            txtECombinerPriority.Name = "txtECombinerPriority";
            txtECombinerPriority.Size = new System.Drawing.Size(100, 21);
            txtECombinerPriority.TabIndex = 19;
            //
            // DlgSetpointOptions
            //
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(383, 283);
            Controls.Add(txtECombinerPriority);
            Controls.Add(label4);
            Controls.Add(txtECombinerCyclers);
            Controls.Add(label3);
            Controls.Add(cboModeModifier);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(chkOpenContactor);
            Controls.Add(chkRampCurrent);
            Controls.Add(btnClear);
            Controls.Add(lblSecs);
            Controls.Add(txtRampTime);
            Controls.Add(lblRampTime);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgSetpointOptions";
            Text = "Setpoint Options";
            Load += new EventHandler(SetpointOptionsDlg_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}

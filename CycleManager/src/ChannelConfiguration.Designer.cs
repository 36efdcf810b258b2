namespace CycleManager
{
    public partial class ChannelConfiguration : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        public System.Windows.Forms.GroupBox Frame13;
        public System.Windows.Forms.TextBox txtDataTagName;
        public System.Windows.Forms.TextBox txtIdleFlagName;
        public System.Windows.Forms.TextBox txtReferenceSpeed;
        public System.Windows.Forms.TextBox txtPrevTorqueLearnName;
        public System.Windows.Forms.TextBox txtPrevSpeedLearnName;
        public System.Windows.Forms.TextBox txtThrottleFeedbackName;
        public System.Windows.Forms.TextBox txtTorqueFeedbackName;
        public System.Windows.Forms.TextBox txtSpeedFeedbackName;
        public System.Windows.Forms.TextBox txtTorqueSetpointName;
        public System.Windows.Forms.TextBox txtSpeedSetpointName;
        public System.Windows.Forms.TextBox txtCITTName;
        public System.Windows.Forms.TextBox txtReferenceTorque;
        public System.Windows.Forms.Label Label60;
        public System.Windows.Forms.Label Label83;
        public System.Windows.Forms.Label Label63;
        public System.Windows.Forms.Label Label62;
        public System.Windows.Forms.Label Label59;
        public System.Windows.Forms.Label Label58;
        public System.Windows.Forms.Label Label57;
        public System.Windows.Forms.Label Label56;
        public System.Windows.Forms.Label Label55;
        public System.Windows.Forms.Label Label54;
        public System.Windows.Forms.Label Label53;
        public System.Windows.Forms.Label Label51;
        public System.Windows.Forms.GroupBox Frame12;
        public System.Windows.Forms.TextBox txtFileRateName;
        public System.Windows.Forms.TextBox txtRatedSpeedSpecName;
        public System.Windows.Forms.TextBox txtIdleSpeedSpecName;
        public System.Windows.Forms.TextBox txtDateName;
        public System.Windows.Forms.TextBox txtTimeName;
        public System.Windows.Forms.TextBox txtTestCellName;
        public System.Windows.Forms.TextBox txtDewpointName;
        public System.Windows.Forms.TextBox txtAirIntakeTempName;
        public System.Windows.Forms.TextBox txtBarometerName;
        public System.Windows.Forms.Label Label52;
        public System.Windows.Forms.Label Label50;
        public System.Windows.Forms.Label Label49;
        public System.Windows.Forms.Label Label48;
        public System.Windows.Forms.Label Label47;
        public System.Windows.Forms.Label Label45;
        public System.Windows.Forms.Label Label44;
        public System.Windows.Forms.Label Label43;
        public System.Windows.Forms.Label Label42;
        public System.Windows.Forms.Button btnLoadDefaultChans;
        public System.Windows.Forms.TextBox txtColdCycleName;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox txtCycleTimeName;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.TextBox txtPeakMapTorqueName;
        public System.Windows.Forms.TextBox txtPeakMapPowerName;
        private System.Windows.Forms.TextBox txtIdleSpeedMeasName;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.Button OKBtn;
        public System.Windows.Forms.Button CancelBtn;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChannelConfiguration));
            this.btnLoadDefaultChans = new System.Windows.Forms.Button();
            this.Frame13 = new System.Windows.Forms.GroupBox();
            this.txtCycleTimeName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDataTagName = new System.Windows.Forms.TextBox();
            this.txtIdleFlagName = new System.Windows.Forms.TextBox();
            this.txtReferenceSpeed = new System.Windows.Forms.TextBox();
            this.txtPrevTorqueLearnName = new System.Windows.Forms.TextBox();
            this.txtPrevSpeedLearnName = new System.Windows.Forms.TextBox();
            this.txtThrottleFeedbackName = new System.Windows.Forms.TextBox();
            this.txtTorqueFeedbackName = new System.Windows.Forms.TextBox();
            this.txtSpeedFeedbackName = new System.Windows.Forms.TextBox();
            this.txtTorqueSetpointName = new System.Windows.Forms.TextBox();
            this.txtSpeedSetpointName = new System.Windows.Forms.TextBox();
            this.txtCITTName = new System.Windows.Forms.TextBox();
            this.txtReferenceTorque = new System.Windows.Forms.TextBox();
            this.Label60 = new System.Windows.Forms.Label();
            this.Label83 = new System.Windows.Forms.Label();
            this.Label63 = new System.Windows.Forms.Label();
            this.Label62 = new System.Windows.Forms.Label();
            this.Label59 = new System.Windows.Forms.Label();
            this.Label58 = new System.Windows.Forms.Label();
            this.Label57 = new System.Windows.Forms.Label();
            this.Label56 = new System.Windows.Forms.Label();
            this.Label55 = new System.Windows.Forms.Label();
            this.Label54 = new System.Windows.Forms.Label();
            this.Label53 = new System.Windows.Forms.Label();
            this.Label51 = new System.Windows.Forms.Label();
            this.Frame12 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtIdleSpeedMeasName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtPeakMapPowerName = new System.Windows.Forms.TextBox();
            this.txtPeakMapTorqueName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtColdCycleName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFileRateName = new System.Windows.Forms.TextBox();
            this.txtRatedSpeedSpecName = new System.Windows.Forms.TextBox();
            this.txtIdleSpeedSpecName = new System.Windows.Forms.TextBox();
            this.txtDateName = new System.Windows.Forms.TextBox();
            this.txtTimeName = new System.Windows.Forms.TextBox();
            this.txtTestCellName = new System.Windows.Forms.TextBox();
            this.txtDewpointName = new System.Windows.Forms.TextBox();
            this.txtAirIntakeTempName = new System.Windows.Forms.TextBox();
            this.txtBarometerName = new System.Windows.Forms.TextBox();
            this.Label52 = new System.Windows.Forms.Label();
            this.Label50 = new System.Windows.Forms.Label();
            this.Label49 = new System.Windows.Forms.Label();
            this.Label48 = new System.Windows.Forms.Label();
            this.Label47 = new System.Windows.Forms.Label();
            this.Label45 = new System.Windows.Forms.Label();
            this.Label44 = new System.Windows.Forms.Label();
            this.Label43 = new System.Windows.Forms.Label();
            this.Label42 = new System.Windows.Forms.Label();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.Frame13.SuspendLayout();
            this.Frame12.SuspendLayout();
            this.SuspendLayout();
            //
            // btnLoadDefaultChans
            //
            ApplyButtonResources(resources, this.btnLoadDefaultChans, "btnLoadDefaultChans");
            this.btnLoadDefaultChans.Click += new System.EventHandler(this.btnLoadDefaultChans_Click);
            //
            // Frame13
            //
            this.Frame13.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.txtCycleTimeName,
                this.label2,
                this.txtDataTagName,
                this.txtIdleFlagName,
                this.txtReferenceSpeed,
                this.txtPrevTorqueLearnName,
                this.txtPrevSpeedLearnName,
                this.txtThrottleFeedbackName,
                this.txtTorqueFeedbackName,
                this.txtSpeedFeedbackName,
                this.txtTorqueSetpointName,
                this.txtSpeedSetpointName,
                this.txtCITTName,
                this.txtReferenceTorque,
                this.Label60,
                this.Label83,
                this.Label63,
                this.Label62,
                this.Label59,
                this.Label58,
                this.Label57,
                this.Label56,
                this.Label55,
                this.Label54,
                this.Label53,
                this.Label51});
            ApplyGroupBoxResources(resources, this.Frame13, "Frame13");
            //
            // Frame13 contents
            //
            ApplyTextBoxResources(resources, this.txtCycleTimeName, "txtCycleTimeName", true);
            this.txtCycleTimeName.Tag = "";
            ApplyLabelResources(resources, this.label2, "label2", true);
            ApplyTextBoxResources(resources, this.txtDataTagName, "txtDataTagName", true);
            ApplyTextBoxResources(resources, this.txtIdleFlagName, "txtIdleFlagName", true);
            ApplyTextBoxResources(resources, this.txtReferenceSpeed, "txtReferenceSpeed", true);
            ApplyTextBoxResources(resources, this.txtPrevTorqueLearnName, "txtPrevTorqueLearnName", true);
            ApplyTextBoxResources(resources, this.txtPrevSpeedLearnName, "txtPrevSpeedLearnName", true);
            ApplyTextBoxResources(resources, this.txtThrottleFeedbackName, "txtThrottleFeedbackName", true);
            ApplyTextBoxResources(resources, this.txtTorqueFeedbackName, "txtTorqueFeedbackName", true);
            ApplyTextBoxResources(resources, this.txtSpeedFeedbackName, "txtSpeedFeedbackName", true);
            ApplyTextBoxResources(resources, this.txtTorqueSetpointName, "txtTorqueSetpointName", true);
            ApplyTextBoxResources(resources, this.txtSpeedSetpointName, "txtSpeedSetpointName", true);
            this.txtSpeedSetpointName.Tag = "SpeedFbk";
            ApplyTextBoxResources(resources, this.txtCITTName, "txtCITTName", true);
            ApplyTextBoxResources(resources, this.txtReferenceTorque, "txtReferenceTorque", true);
            ApplyLabelResources(resources, this.Label60, "Label60", true);
            ApplyLabelResources(resources, this.Label83, "Label83", true);
            ApplyLabelResources(resources, this.Label63, "Label63", true);
            ApplyLabelResources(resources, this.Label62, "Label62", true);
            ApplyLabelResources(resources, this.Label59, "Label59", true);
            ApplyLabelResources(resources, this.Label58, "Label58", true);
            ApplyLabelResources(resources, this.Label57, "Label57", true);
            ApplyLabelResources(resources, this.Label56, "Label56", true);
            ApplyLabelResources(resources, this.Label55, "Label55", true);
            ApplyLabelResources(resources, this.Label54, "Label54", true);
            ApplyLabelResources(resources, this.Label53, "Label53", true);
            ApplyLabelResources(resources, this.Label51, "Label51", true);
            //
            // Frame12
            //
            this.Frame12.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.label5,
                this.txtIdleSpeedMeasName,
                this.label4,
                this.txtPeakMapPowerName,
                this.txtPeakMapTorqueName,
                this.label3,
                this.txtColdCycleName,
                this.label1,
                this.txtFileRateName,
                this.txtRatedSpeedSpecName,
                this.txtIdleSpeedSpecName,
                this.txtDateName,
                this.txtTimeName,
                this.txtTestCellName,
                this.txtDewpointName,
                this.txtAirIntakeTempName,
                this.txtBarometerName,
                this.Label52,
                this.Label50,
                this.Label49,
                this.Label48,
                this.Label47,
                this.Label45,
                this.Label44,
                this.Label43,
                this.Label42});
            ApplyGroupBoxResources(resources, this.Frame12, "Frame12");
            //
            // Frame12 contents
            //
            ApplyLabelResources(resources, this.label5, "label5", false);
            ApplyTextBoxResources(resources, this.txtIdleSpeedMeasName, "txtIdleSpeedMeasName", false);
            ApplyLabelResources(resources, this.label4, "label4", true);
            ApplyTextBoxResources(resources, this.txtPeakMapPowerName, "txtPeakMapPowerName", true);
            ApplyTextBoxResources(resources, this.txtPeakMapTorqueName, "txtPeakMapTorqueName", true);
            ApplyLabelResources(resources, this.label3, "label3", true);
            ApplyTextBoxResources(resources, this.txtColdCycleName, "txtColdCycleName", true);
            ApplyLabelResources(resources, this.label1, "label1", true);
            ApplyTextBoxResources(resources, this.txtFileRateName, "txtFileRateName", true);
            ApplyTextBoxResources(resources, this.txtRatedSpeedSpecName, "txtRatedSpeedSpecName", true);
            ApplyTextBoxResources(resources, this.txtIdleSpeedSpecName, "txtIdleSpeedSpecName", true);
            ApplyTextBoxResources(resources, this.txtDateName, "txtDateName", true);
            ApplyTextBoxResources(resources, this.txtTimeName, "txtTimeName", true);
            ApplyTextBoxResources(resources, this.txtTestCellName, "txtTestCellName", true);
            ApplyTextBoxResources(resources, this.txtDewpointName, "txtDewpointName", true);
            ApplyTextBoxResources(resources, this.txtAirIntakeTempName, "txtAirIntakeTempName", true);
            ApplyTextBoxResources(resources, this.txtBarometerName, "txtBarometerName", true);
            ApplyLabelResources(resources, this.Label52, "Label52", true);
            ApplyLabelResources(resources, this.Label50, "Label50", true);
            ApplyLabelResources(resources, this.Label49, "Label49", true);
            ApplyLabelResources(resources, this.Label48, "Label48", true);
            ApplyLabelResources(resources, this.Label47, "Label47", true);
            ApplyLabelResources(resources, this.Label45, "Label45", true);
            ApplyLabelResources(resources, this.Label44, "Label44", true);
            ApplyLabelResources(resources, this.Label43, "Label43", true);
            ApplyLabelResources(resources, this.Label42, "Label42", true);
            //
            // OKBtn
            //
            ApplyButtonResources(resources, this.OKBtn, "OKBtn");
            this.OKBtn.Click += new System.EventHandler(this.OK_Click);
            //
            // CancelBtn
            //
            ApplyButtonResources(resources, this.CancelBtn, "CancelBtn");
            this.CancelBtn.Click += new System.EventHandler(this.Cancel_Click);
            //
            // ChannelConfiguration
            //
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = (System.Drawing.Size)resources.GetObject("$this.AutoScaleBaseSize");
            this.AutoScroll = (bool)resources.GetObject("$this.AutoScroll");
            this.AutoScrollMargin = (System.Drawing.Size)resources.GetObject("$this.AutoScrollMargin");
            this.AutoScrollMinSize = (System.Drawing.Size)resources.GetObject("$this.AutoScrollMinSize");
            this.BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            this.ClientSize = (System.Drawing.Size)resources.GetObject("$this.ClientSize");
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.CancelBtn,
                this.OKBtn,
                this.btnLoadDefaultChans,
                this.Frame13,
                this.Frame12});
            this.Enabled = (bool)resources.GetObject("$this.Enabled");
            this.Font = (System.Drawing.Font)resources.GetObject("$this.Font");
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("$this.ImeMode");
            this.Location = (System.Drawing.Point)resources.GetObject("$this.Location");
            this.MaximizeBox = false;
            this.MaximumSize = (System.Drawing.Size)resources.GetObject("$this.MaximumSize");
            this.MinimizeBox = false;
            this.MinimumSize = (System.Drawing.Size)resources.GetObject("$this.MinimumSize");
            this.Name = "ChannelConfiguration";
            this.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject("$this.RightToLeft");
            this.StartPosition = (System.Windows.Forms.FormStartPosition)resources.GetObject("$this.StartPosition");
            this.Text = resources.GetString("$this.Text");
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.ChannelConfiguration_Resize);
            this.SizeChanged += new System.EventHandler(this.ChannelConfiguration_SizeChanged);
            this.Load += new System.EventHandler(this.ChannelConfiguration_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ChannelConfiguration_Paint);
            this.Frame13.ResumeLayout(false);
            this.Frame12.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Applies the localizable properties shared by every control.
        /// </summary>
        private static void ApplyCommonResources(System.Resources.ResourceManager resources, System.Windows.Forms.Control control, string name)
        {
            control.AccessibleDescription = resources.GetString(name + ".AccessibleDescription");
            control.AccessibleName = resources.GetString(name + ".AccessibleName");
            control.Anchor = (System.Windows.Forms.AnchorStyles)resources.GetObject(name + ".Anchor");
            control.Dock = (System.Windows.Forms.DockStyle)resources.GetObject(name + ".Dock");
            control.Enabled = (bool)resources.GetObject(name + ".Enabled");
            control.Font = (System.Drawing.Font)resources.GetObject(name + ".Font");
            control.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject(name + ".ImeMode");
            control.Location = (System.Drawing.Point)resources.GetObject(name + ".Location");
            control.Name = name;
            control.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject(name + ".RightToLeft");
            control.Size = (System.Drawing.Size)resources.GetObject(name + ".Size");
            control.TabIndex = (int)resources.GetObject(name + ".TabIndex");
            control.Text = resources.GetString(name + ".Text");
            control.Visible = (bool)resources.GetObject(name + ".Visible");
        }

        /// <summary>
        /// Applies the designer properties of a text box; styled boxes also get the standard entry look.
        /// </summary>
        private static void ApplyTextBoxResources(System.Resources.ResourceManager resources, System.Windows.Forms.TextBox textBox, string name, bool styled)
        {
            if (styled)
            {
                textBox.AcceptsReturn = true;
                textBox.BackColor = System.Drawing.SystemColors.Window;
                textBox.Cursor = System.Windows.Forms.Cursors.IBeam;
                textBox.ForeColor = System.Drawing.SystemColors.WindowText;
            }
            textBox.AutoSize = (bool)resources.GetObject(name + ".AutoSize");
            textBox.BackgroundImage = (System.Drawing.Image)resources.GetObject(name + ".BackgroundImage");
            textBox.MaxLength = (int)resources.GetObject(name + ".MaxLength");
            textBox.Multiline = (bool)resources.GetObject(name + ".Multiline");
            textBox.PasswordChar = (char)resources.GetObject(name + ".PasswordChar");
            textBox.ScrollBars = (System.Windows.Forms.ScrollBars)resources.GetObject(name + ".ScrollBars");
            textBox.TextAlign = (System.Windows.Forms.HorizontalAlignment)resources.GetObject(name + ".TextAlign");
            textBox.WordWrap = (bool)resources.GetObject(name + ".WordWrap");
            ApplyCommonResources(resources, textBox, name);
        }

        /// <summary>
        /// Applies the designer properties of a label; styled labels also get a transparent background.
        /// </summary>
        private static void ApplyLabelResources(System.Resources.ResourceManager resources, System.Windows.Forms.Label label, string name, bool styled)
        {
            if (styled)
            {
                label.BackColor = System.Drawing.Color.Transparent;
                label.Cursor = System.Windows.Forms.Cursors.Default;
                label.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            label.AutoSize = (bool)resources.GetObject(name + ".AutoSize");
            label.Image = (System.Drawing.Image)resources.GetObject(name + ".Image");
            label.ImageAlign = (System.Drawing.ContentAlignment)resources.GetObject(name + ".ImageAlign");
            label.ImageIndex = (int)resources.GetObject(name + ".ImageIndex");
            label.TextAlign = (System.Drawing.ContentAlignment)resources.GetObject(name + ".TextAlign");
            ApplyCommonResources(resources, label, name);
        }

        /// <summary>
        /// Applies the designer properties of a button.
        /// </summary>
        private static void ApplyButtonResources(System.Resources.ResourceManager resources, System.Windows.Forms.Button button, string name)
        {
            button.BackColor = System.Drawing.Color.Transparent;
            button.BackgroundImage = (System.Drawing.Image)resources.GetObject(name + ".BackgroundImage");
            button.Cursor = System.Windows.Forms.Cursors.Default;
            button.FlatStyle = (System.Windows.Forms.FlatStyle)resources.GetObject(name + ".FlatStyle");
            button.ForeColor = System.Drawing.SystemColors.ControlText;
            button.Image = (System.Drawing.Image)resources.GetObject(name + ".Image");
            button.ImageAlign = (System.Drawing.ContentAlignment)resources.GetObject(name + ".ImageAlign");
            button.ImageIndex = (int)resources.GetObject(name + ".ImageIndex");
            button.TextAlign = (System.Drawing.ContentAlignment)resources.GetObject(name + ".TextAlign");
            ApplyCommonResources(resources, button, name);
        }

        /// <summary>
        /// Applies the designer properties of a group box.
        /// </summary>
        private static void ApplyGroupBoxResources(System.Resources.ResourceManager resources, System.Windows.Forms.GroupBox groupBox, string name)
        {
            groupBox.BackColor = System.Drawing.Color.Transparent;
            groupBox.BackgroundImage = (System.Drawing.Image)resources.GetObject(name + ".BackgroundImage");
            groupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            groupBox.TabStop = false;
            ApplyCommonResources(resources, groupBox, name);
        }
        #endregion // Form methods
    }
}

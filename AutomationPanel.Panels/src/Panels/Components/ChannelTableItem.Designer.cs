namespace Console.Panels.Components
{
    partial class ChannelTableItem
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.btnStepDown22 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepDown12 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepUp12 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepUp22 = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.editUnits = new Console.Shared.TextEditUnpadded();
            this.editChannelLeft = new Console.Shared.TextEditUnpadded();
            this.editValue = new Console.Shared.TextEditUnpadded();
            this.btnStepDown1 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepDown2 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepUp1 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepUp2 = new DevExpress.XtraEditors.SimpleButton();
            this.btnHiddenFocus = new System.Windows.Forms.Button();
            this.labelChannel = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editUnits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editChannelLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelChannel, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(284, 135);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Controls.Add(this.btnStepDown22, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.btnStepDown12, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.btnStepUp12, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.btnStepUp22, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(262, 3);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 5;
            this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel3, 2);
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(22, 129);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // btnStepDown22
            // 
            this.btnStepDown22.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepDown22.Appearance.Options.UseFont = true;
            this.btnStepDown22.AutoSize = true;
            this.btnStepDown22.AutoWidthInLayoutControl = true;
            this.btnStepDown22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStepDown22.Location = new System.Drawing.Point(0, 66);
            this.btnStepDown22.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepDown22.Name = "btnStepDown22";
            this.btnStepDown22.Size = new System.Drawing.Size(22, 22);
            this.btnStepDown22.TabIndex = 10;
            this.btnStepDown22.Text = "<<";
            this.btnStepDown22.Visible = false;
            // 
            // btnStepDown12
            // 
            this.btnStepDown12.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepDown12.Appearance.Options.UseFont = true;
            this.btnStepDown12.AutoSize = true;
            this.btnStepDown12.AutoWidthInLayoutControl = true;
            this.btnStepDown12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStepDown12.Location = new System.Drawing.Point(0, 44);
            this.btnStepDown12.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepDown12.Name = "btnStepDown12";
            this.btnStepDown12.Size = new System.Drawing.Size(22, 22);
            this.btnStepDown12.TabIndex = 9;
            this.btnStepDown12.Text = "<";
            this.btnStepDown12.Visible = false;
            // 
            // btnStepUp12
            // 
            this.btnStepUp12.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepUp12.Appearance.Options.UseFont = true;
            this.btnStepUp12.AutoSize = true;
            this.btnStepUp12.AutoWidthInLayoutControl = true;
            this.btnStepUp12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStepUp12.Location = new System.Drawing.Point(0, 22);
            this.btnStepUp12.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepUp12.Name = "btnStepUp12";
            this.btnStepUp12.Size = new System.Drawing.Size(22, 22);
            this.btnStepUp12.TabIndex = 8;
            this.btnStepUp12.Text = ">";
            this.btnStepUp12.Visible = false;
            // 
            // btnStepUp22
            // 
            this.btnStepUp22.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepUp22.Appearance.Options.UseFont = true;
            this.btnStepUp22.AutoSize = true;
            this.btnStepUp22.AutoWidthInLayoutControl = true;
            this.btnStepUp22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStepUp22.Location = new System.Drawing.Point(0, 0);
            this.btnStepUp22.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepUp22.Name = "btnStepUp22";
            this.btnStepUp22.Size = new System.Drawing.Size(22, 22);
            this.btnStepUp22.TabIndex = 7;
            this.btnStepUp22.Text = ">>";
            this.btnStepUp22.Visible = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 7;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel2.Controls.Add(this.editUnits, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this.editChannelLeft, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.editValue, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStepDown1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStepDown2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStepUp1, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStepUp2, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnHiddenFocus, 6, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 100);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(256, 32);
            this.tableLayoutPanel2.TabIndex = 1;
            this.tableLayoutPanel2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tableLayoutPanel2_MouseClick);
            this.tableLayoutPanel2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tableLayoutPanel2_MouseDoubleClick);
            // 
            // editUnits
            // 
            this.editUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.editUnits.EditValue = "<Units>";
            this.editUnits.Enabled = false;
            this.editUnits.Location = new System.Drawing.Point(37, 16);
            this.editUnits.Margin = new System.Windows.Forms.Padding(0);
            this.editUnits.Name = "editUnits";
            this.editUnits.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.editUnits.Properties.Appearance.Options.UseBackColor = true;
            this.editUnits.Properties.Appearance.Options.UseTextOptions = true;
            this.editUnits.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editUnits.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.Transparent;
            this.editUnits.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editUnits.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.editUnits.Size = new System.Drawing.Size(182, 14);
            this.editUnits.TabIndex = 7;
            this.editUnits.Visible = false;
            // 
            // editChannelLeft
            // 
            this.editChannelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.editChannelLeft.EditValue = "<Label>";
            this.editChannelLeft.Enabled = false;
            this.editChannelLeft.Location = new System.Drawing.Point(37, 8);
            this.editChannelLeft.Margin = new System.Windows.Forms.Padding(0);
            this.editChannelLeft.Name = "editChannelLeft";
            this.editChannelLeft.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.editChannelLeft.Properties.Appearance.Options.UseBackColor = true;
            this.editChannelLeft.Properties.Appearance.Options.UseTextOptions = true;
            this.editChannelLeft.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.editChannelLeft.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.Transparent;
            this.editChannelLeft.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editChannelLeft.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tableLayoutPanel2.SetRowSpan(this.editChannelLeft, 2);
            this.editChannelLeft.Size = new System.Drawing.Size(1, 14);
            this.editChannelLeft.TabIndex = 3;
            this.editChannelLeft.Visible = false;
            // 
            // editValue
            // 
            this.editValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.editValue.EditValue = "<Value> <Units>";
            this.editValue.Enabled = false;
            this.editValue.Location = new System.Drawing.Point(37, 0);
            this.editValue.Margin = new System.Windows.Forms.Padding(0);
            this.editValue.Name = "editValue";
            this.editValue.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.editValue.Properties.Appearance.Options.UseBackColor = true;
            this.editValue.Properties.Appearance.Options.UseTextOptions = true;
            this.editValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editValue.Properties.AppearanceFocused.ForeColor = System.Drawing.SystemColors.ControlText;
            this.editValue.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.editValue.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.Transparent;
            this.editValue.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editValue.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.editValue.Size = new System.Drawing.Size(182, 14);
            this.editValue.TabIndex = 4;
            // 
            // btnStepDown1
            // 
            this.btnStepDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStepDown1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepDown1.Appearance.Options.UseFont = true;
            this.btnStepDown1.AutoSize = true;
            this.btnStepDown1.AutoWidthInLayoutControl = true;
            this.btnStepDown1.Location = new System.Drawing.Point(22, 0);
            this.btnStepDown1.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepDown1.Name = "btnStepDown1";
            this.tableLayoutPanel2.SetRowSpan(this.btnStepDown1, 2);
            this.btnStepDown1.Size = new System.Drawing.Size(15, 32);
            this.btnStepDown1.TabIndex = 1;
            this.btnStepDown1.Text = "<";
            this.btnStepDown1.Visible = false;
            // 
            // btnStepDown2
            // 
            this.btnStepDown2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStepDown2.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepDown2.Appearance.Options.UseFont = true;
            this.btnStepDown2.AutoSize = true;
            this.btnStepDown2.AutoWidthInLayoutControl = true;
            this.btnStepDown2.Location = new System.Drawing.Point(0, 0);
            this.btnStepDown2.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepDown2.Name = "btnStepDown2";
            this.tableLayoutPanel2.SetRowSpan(this.btnStepDown2, 2);
            this.btnStepDown2.Size = new System.Drawing.Size(22, 32);
            this.btnStepDown2.TabIndex = 0;
            this.btnStepDown2.Text = "<<";
            this.btnStepDown2.Visible = false;
            // 
            // btnStepUp1
            // 
            this.btnStepUp1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStepUp1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepUp1.Appearance.Options.UseFont = true;
            this.btnStepUp1.AutoSize = true;
            this.btnStepUp1.AutoWidthInLayoutControl = true;
            this.btnStepUp1.Location = new System.Drawing.Point(219, 0);
            this.btnStepUp1.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepUp1.Name = "btnStepUp1";
            this.tableLayoutPanel2.SetRowSpan(this.btnStepUp1, 2);
            this.btnStepUp1.Size = new System.Drawing.Size(15, 32);
            this.btnStepUp1.TabIndex = 5;
            this.btnStepUp1.Text = ">";
            this.btnStepUp1.Visible = false;
            // 
            // btnStepUp2
            // 
            this.btnStepUp2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStepUp2.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepUp2.Appearance.Options.UseFont = true;
            this.btnStepUp2.AutoSize = true;
            this.btnStepUp2.AutoWidthInLayoutControl = true;
            this.btnStepUp2.Location = new System.Drawing.Point(234, 0);
            this.btnStepUp2.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepUp2.Name = "btnStepUp2";
            this.tableLayoutPanel2.SetRowSpan(this.btnStepUp2, 2);
            this.btnStepUp2.Size = new System.Drawing.Size(22, 32);
            this.btnStepUp2.TabIndex = 6;
            this.btnStepUp2.Text = ">>";
            this.btnStepUp2.Visible = false;
            // 
            // btnHiddenFocus
            // 
            this.btnHiddenFocus.Location = new System.Drawing.Point(256, 0);
            this.btnHiddenFocus.Margin = new System.Windows.Forms.Padding(0);
            this.btnHiddenFocus.Name = "btnHiddenFocus";
            this.btnHiddenFocus.Size = new System.Drawing.Size(0, 0);
            this.btnHiddenFocus.TabIndex = 8;
            this.btnHiddenFocus.UseVisualStyleBackColor = true;
            // 
            // labelChannel
            // 
            this.labelChannel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelChannel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelChannel.Appearance.Options.UseBackColor = true;
            this.labelChannel.Location = new System.Drawing.Point(110, 42);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new System.Drawing.Size(41, 13);
            this.labelChannel.TabIndex = 11;
            this.labelChannel.Text = "<Label>";
            // 
            // ChannelTableItem
            // 
            this.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.Appearance.BackColor2 = System.Drawing.Color.White;
            this.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ChannelTableItem";
            this.Size = new System.Drawing.Size(284, 135);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editUnits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editChannelLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editValue.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.LabelControl labelChannel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraEditors.SimpleButton btnStepDown1;
        private DevExpress.XtraEditors.SimpleButton btnStepDown2;
        private DevExpress.XtraEditors.SimpleButton btnStepUp1;
        private DevExpress.XtraEditors.SimpleButton btnStepUp2;
        private Console.Shared.TextEditUnpadded editValue;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private DevExpress.XtraEditors.SimpleButton btnStepDown22;
        private DevExpress.XtraEditors.SimpleButton btnStepDown12;
        private DevExpress.XtraEditors.SimpleButton btnStepUp12;
        private DevExpress.XtraEditors.SimpleButton btnStepUp22;
        private Console.Shared.TextEditUnpadded editChannelLeft;
        private Console.Shared.TextEditUnpadded editUnits;
        private System.Windows.Forms.Button btnHiddenFocus;
    }
}

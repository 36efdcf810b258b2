namespace Console
{
	partial class FloatTrackBarCtrl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.trackBarCtrl = new DevExpress.XtraEditors.TrackBarControl();
			this.layoutCtrl = new System.Windows.Forms.TableLayoutPanel();
			this.labelCtrl = new DevExpress.XtraEditors.LabelControl();
			this.textEditValue = new DevExpress.XtraEditors.TextEdit();
			this.labelMin = new DevExpress.XtraEditors.LabelControl();
			this.labelMax = new DevExpress.XtraEditors.LabelControl();
			this.btnIncrease = new DevExpress.XtraEditors.SimpleButton();
			this.btnDecrease = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.trackBarCtrl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarCtrl.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditValue.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// trackBarCtrl
			// 
			this.trackBarCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.trackBarCtrl.EditValue = null;
			this.trackBarCtrl.Location = new System.Drawing.Point(429, 21);
			this.trackBarCtrl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.trackBarCtrl.Name = "trackBarCtrl";
			this.trackBarCtrl.Properties.LabelAppearance.Options.UseTextOptions = true;
			this.trackBarCtrl.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.trackBarCtrl.Properties.ShowValueToolTip = true;
			this.trackBarCtrl.Size = new System.Drawing.Size(119, 45);
			this.trackBarCtrl.TabIndex = 0;
			this.trackBarCtrl.BeforeShowValueToolTip += new DevExpress.XtraEditors.TrackBarValueToolTipEventHandler(this.trackBarCtrl_BeforeShowValueToolTip);
			this.trackBarCtrl.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.trackBarCtrl_EditValueChanging);
			this.trackBarCtrl.Click += new System.EventHandler(this.trackBarCtrl_Click);
			this.trackBarCtrl.DoubleClick += new System.EventHandler(this.trackBarCtrl_DoubleClick);
			this.trackBarCtrl.Leave += new System.EventHandler(this.trackBarCtrl_Leave);
			this.trackBarCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarCtrl_MouseUp);
			// 
			// layoutCtrl
			// 
			this.layoutCtrl.ColumnCount = 7;
			this.layoutCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
			this.layoutCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
			this.layoutCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
			this.layoutCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7F));
			this.layoutCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this.layoutCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7F));
			this.layoutCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
			this.layoutCtrl.Location = new System.Drawing.Point(28, 19);
			this.layoutCtrl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.layoutCtrl.Name = "layoutCtrl";
			this.layoutCtrl.RowCount = 1;
			this.layoutCtrl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.layoutCtrl.Size = new System.Drawing.Size(106, 50);
			this.layoutCtrl.TabIndex = 1;
			// 
			// labelCtrl
			// 
			this.labelCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.labelCtrl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelCtrl.Appearance.Options.UseFont = true;
			this.labelCtrl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelCtrl.Location = new System.Drawing.Point(152, 27);
			this.labelCtrl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.labelCtrl.Name = "labelCtrl";
			this.labelCtrl.Size = new System.Drawing.Size(25, 13);
			this.labelCtrl.TabIndex = 2;
			this.labelCtrl.Text = "Label";
			// 
			// textEditValue
			// 
			this.textEditValue.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.textEditValue.Location = new System.Drawing.Point(223, 24);
			this.textEditValue.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.textEditValue.Name = "textEditValue";
			this.textEditValue.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textEditValue.Properties.Appearance.Options.UseFont = true;
			this.textEditValue.Size = new System.Drawing.Size(87, 20);
			this.textEditValue.TabIndex = 3;
			this.textEditValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textEditValue_KeyDown);
			this.textEditValue.Leave += new System.EventHandler(this.textEditValue_Leave);
			this.textEditValue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textEditValue_MouseDown);
			// 
			// labelMin
			// 
			this.labelMin.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.labelMin.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMin.Appearance.Options.UseFont = true;
			this.labelMin.Location = new System.Drawing.Point(331, 27);
			this.labelMin.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.labelMin.Name = "labelMin";
			this.labelMin.Size = new System.Drawing.Size(16, 13);
			this.labelMin.TabIndex = 4;
			this.labelMin.Text = "Min";
			// 
			// labelMax
			// 
			this.labelMax.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.labelMax.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMax.Appearance.Options.UseFont = true;
			this.labelMax.Location = new System.Drawing.Point(602, 27);
			this.labelMax.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.labelMax.Name = "labelMax";
			this.labelMax.Size = new System.Drawing.Size(20, 13);
			this.labelMax.TabIndex = 5;
			this.labelMax.Text = "Max";
			// 
			// btnIncrease
			// 
			this.btnIncrease.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.btnIncrease.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnIncrease.Location = new System.Drawing.Point(554, 14);
			this.btnIncrease.Name = "btnIncrease";
			this.btnIncrease.Size = new System.Drawing.Size(30, 30);
			this.btnIncrease.TabIndex = 6;
			this.btnIncrease.Click += new System.EventHandler(this.btnIncrease_Click);
			// 
			// btnDecrease
			// 
			this.btnDecrease.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnDecrease.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnDecrease.Location = new System.Drawing.Point(383, 14);
			this.btnDecrease.Name = "btnDecrease";
			this.btnDecrease.Size = new System.Drawing.Size(30, 30);
			this.btnDecrease.TabIndex = 7;
			this.btnDecrease.Click += new System.EventHandler(this.btnDecrease_Click);
			// 
			// FloatTrackBarCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnDecrease);
			this.Controls.Add(this.btnIncrease);
			this.Controls.Add(this.labelMax);
			this.Controls.Add(this.labelMin);
			this.Controls.Add(this.textEditValue);
			this.Controls.Add(this.labelCtrl);
			this.Controls.Add(this.layoutCtrl);
			this.Controls.Add(this.trackBarCtrl);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "FloatTrackBarCtrl";
			this.Size = new System.Drawing.Size(665, 83);
			((System.ComponentModel.ISupportInitialize)(this.trackBarCtrl.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarCtrl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditValue.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DevExpress.XtraEditors.TrackBarControl trackBarCtrl;
		private System.Windows.Forms.TableLayoutPanel layoutCtrl;
		private DevExpress.XtraEditors.LabelControl labelCtrl;
		private DevExpress.XtraEditors.TextEdit textEditValue;
		private DevExpress.XtraEditors.LabelControl labelMin;
		private DevExpress.XtraEditors.LabelControl labelMax;
		private DevExpress.XtraEditors.SimpleButton btnIncrease;
		private DevExpress.XtraEditors.SimpleButton btnDecrease;
	}
}

namespace SolutionBuilder {
   partial class FindControl {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing) {
         if(disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent() {
         this.btnChannel = new DevExpress.XtraEditors.SimpleButton();
         this.editModuleName = new DevExpress.XtraEditors.TextEdit();
         this.editCustomerName = new DevExpress.XtraEditors.TextEdit();
         this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
         this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
         this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
         this.editChannelName = new DevExpress.XtraEditors.TextEdit();
         this.editText = new DevExpress.XtraEditors.TextEdit();
         this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
         this.comboType = new DevExpress.XtraEditors.ComboBoxEdit();
         this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
         this.btnFind = new DevExpress.XtraEditors.SimpleButton();
         this.gridControl1 = new DevExpress.XtraGrid.GridControl();
         this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
         this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
         this.colText = new DevExpress.XtraGrid.Columns.GridColumn();
         this.workerFind = new System.ComponentModel.BackgroundWorker();
         this.labelResults = new DevExpress.XtraEditors.LabelControl();
         this.labelReplace = new DevExpress.XtraEditors.LabelControl();
         this.editReplace = new DevExpress.XtraEditors.TextEdit();
         this.btnReplace = new DevExpress.XtraEditors.SimpleButton();
         this.labelReplaceNote = new DevExpress.XtraEditors.LabelControl();
         this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
         this.btnWholeWord = new DevExpress.XtraEditors.CheckEdit();
         this.cboFileTypeFilter = new DevExpress.XtraEditors.CheckedComboBoxEdit();
         this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
         ((System.ComponentModel.ISupportInitialize)(this.editModuleName.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.editCustomerName.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.editChannelName.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.editText.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.comboType.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.editReplace.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.btnWholeWord.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cboFileTypeFilter.Properties)).BeginInit();
         this.SuspendLayout();
         // 
         // btnChannel
         // 
         this.btnChannel.Location = new System.Drawing.Point(545, 78);
         this.btnChannel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.btnChannel.Name = "btnChannel";
         this.btnChannel.Size = new System.Drawing.Size(127, 42);
         this.btnChannel.TabIndex = 4;
         this.btnChannel.Text = "Channel...";
         this.btnChannel.Click += new System.EventHandler(this.btnChannel_Click);
         // 
         // editModuleName
         // 
         this.editModuleName.Enabled = false;
         this.editModuleName.Location = new System.Drawing.Point(213, 359);
         this.editModuleName.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.editModuleName.Name = "editModuleName";
         this.editModuleName.Properties.ReadOnly = true;
         this.editModuleName.Size = new System.Drawing.Size(319, 36);
         this.editModuleName.TabIndex = 12;
         // 
         // editCustomerName
         // 
         this.editCustomerName.Enabled = false;
         this.editCustomerName.Location = new System.Drawing.Point(213, 298);
         this.editCustomerName.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.editCustomerName.Name = "editCustomerName";
         this.editCustomerName.Properties.ReadOnly = true;
         this.editCustomerName.Size = new System.Drawing.Size(319, 36);
         this.editCustomerName.TabIndex = 10;
         // 
         // labelControl5
         // 
         this.labelControl5.Location = new System.Drawing.Point(73, 362);
         this.labelControl5.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelControl5.Name = "labelControl5";
         this.labelControl5.Size = new System.Drawing.Size(123, 23);
         this.labelControl5.TabIndex = 11;
         this.labelControl5.Text = "Module Name:";
         // 
         // labelControl4
         // 
         this.labelControl4.Location = new System.Drawing.Point(51, 301);
         this.labelControl4.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelControl4.Name = "labelControl4";
         this.labelControl4.Size = new System.Drawing.Size(141, 23);
         this.labelControl4.TabIndex = 9;
         this.labelControl4.Text = "Customer Name:";
         // 
         // labelControl3
         // 
         this.labelControl3.Location = new System.Drawing.Point(64, 240);
         this.labelControl3.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelControl3.Name = "labelControl3";
         this.labelControl3.Size = new System.Drawing.Size(130, 23);
         this.labelControl3.TabIndex = 7;
         this.labelControl3.Text = "Channel Name:";
         // 
         // editChannelName
         // 
         this.editChannelName.Enabled = false;
         this.editChannelName.Location = new System.Drawing.Point(213, 237);
         this.editChannelName.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.editChannelName.Name = "editChannelName";
         this.editChannelName.Properties.ReadOnly = true;
         this.editChannelName.Size = new System.Drawing.Size(319, 36);
         this.editChannelName.TabIndex = 8;
         // 
         // editText
         // 
         this.editText.Location = new System.Drawing.Point(213, 81);
         this.editText.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.editText.Name = "editText";
         this.editText.Size = new System.Drawing.Size(319, 36);
         this.editText.TabIndex = 3;
         this.editText.EditValueChanged += new System.EventHandler(this.editText_EditValueChanged);
         // 
         // labelControl2
         // 
         this.labelControl2.Location = new System.Drawing.Point(72, 89);
         this.labelControl2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelControl2.Name = "labelControl2";
         this.labelControl2.Size = new System.Drawing.Size(118, 23);
         this.labelControl2.TabIndex = 2;
         this.labelControl2.Text = "Text/Channel:";
         // 
         // comboType
         // 
         this.comboType.Location = new System.Drawing.Point(213, 28);
         this.comboType.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.comboType.Name = "comboType";
         this.comboType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.comboType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         this.comboType.Size = new System.Drawing.Size(253, 36);
         this.comboType.TabIndex = 1;
         this.comboType.SelectedIndexChanged += new System.EventHandler(this.comboType_SelectedIndexChanged);
         // 
         // labelControl1
         // 
         this.labelControl1.Location = new System.Drawing.Point(105, 33);
         this.labelControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelControl1.Name = "labelControl1";
         this.labelControl1.Size = new System.Drawing.Size(90, 23);
         this.labelControl1.TabIndex = 0;
         this.labelControl1.Text = "Find Type:";
         // 
         // btnFind
         // 
         this.btnFind.Location = new System.Drawing.Point(213, 414);
         this.btnFind.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.btnFind.Name = "btnFind";
         this.btnFind.Size = new System.Drawing.Size(138, 42);
         this.btnFind.TabIndex = 13;
         this.btnFind.Text = "Find";
         this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
         // 
         // gridControl1
         // 
         this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.gridControl1.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.gridControl1.Location = new System.Drawing.Point(697, 78);
         this.gridControl1.MainView = this.gridView1;
         this.gridControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.gridControl1.Name = "gridControl1";
         this.gridControl1.Size = new System.Drawing.Size(1254, 533);
         this.gridControl1.TabIndex = 18;
         this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
         // 
         // gridView1
         // 
         this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDescription,
            this.colText});
         this.gridView1.DetailHeight = 646;
         this.gridView1.FixedLineWidth = 4;
         this.gridView1.GridControl = this.gridControl1;
         this.gridView1.Name = "gridView1";
         this.gridView1.OptionsView.ShowGroupPanel = false;
         this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
         // 
         // colDescription
         // 
         this.colDescription.Caption = "Description";
         this.colDescription.FieldName = "Description";
         this.colDescription.MinWidth = 37;
         this.colDescription.Name = "colDescription";
         this.colDescription.OptionsColumn.AllowEdit = false;
         this.colDescription.OptionsFilter.AllowFilter = false;
         this.colDescription.Visible = true;
         this.colDescription.VisibleIndex = 0;
         this.colDescription.Width = 137;
         // 
         // colText
         // 
         this.colText.Caption = "Text";
         this.colText.FieldName = "Text";
         this.colText.MinWidth = 37;
         this.colText.Name = "colText";
         this.colText.OptionsColumn.AllowEdit = false;
         this.colText.OptionsFilter.AllowFilter = false;
         this.colText.Visible = true;
         this.colText.VisibleIndex = 1;
         this.colText.Width = 137;
         // 
         // workerFind
         // 
         this.workerFind.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerFind_DoWork);
         this.workerFind.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerFind_RunWorkerCompleted);
         // 
         // labelResults
         // 
         this.labelResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.labelResults.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
         this.labelResults.Location = new System.Drawing.Point(697, 41);
         this.labelResults.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelResults.Name = "labelResults";
         this.labelResults.Size = new System.Drawing.Size(1254, 24);
         this.labelResults.TabIndex = 17;
         // 
         // labelReplace
         // 
         this.labelReplace.Location = new System.Drawing.Point(75, 504);
         this.labelReplace.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelReplace.Name = "labelReplace";
         this.labelReplace.Size = new System.Drawing.Size(118, 23);
         this.labelReplace.TabIndex = 14;
         this.labelReplace.Text = "New Channel:";
         this.labelReplace.Visible = false;
         // 
         // editReplace
         // 
         this.editReplace.Location = new System.Drawing.Point(213, 501);
         this.editReplace.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.editReplace.Name = "editReplace";
         this.editReplace.Size = new System.Drawing.Size(319, 36);
         this.editReplace.TabIndex = 15;
         this.editReplace.Visible = false;
         // 
         // btnReplace
         // 
         this.btnReplace.Location = new System.Drawing.Point(543, 497);
         this.btnReplace.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.btnReplace.Name = "btnReplace";
         this.btnReplace.Size = new System.Drawing.Size(138, 42);
         this.btnReplace.TabIndex = 16;
         this.btnReplace.Text = "Rename";
         this.btnReplace.Visible = false;
         this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
         // 
         // labelReplaceNote
         // 
         this.labelReplaceNote.Appearance.Options.UseTextOptions = true;
         this.labelReplaceNote.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
         this.labelReplaceNote.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
         this.labelReplaceNote.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
         this.labelReplaceNote.Location = new System.Drawing.Point(11, 560);
         this.labelReplaceNote.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelReplaceNote.Name = "labelReplaceNote";
         this.labelReplaceNote.Size = new System.Drawing.Size(660, 61);
         this.labelReplaceNote.TabIndex = 19;
         this.labelReplaceNote.Text = "Note: Rename and prior changes to matching items cannot be undone.";
         this.labelReplaceNote.Visible = false;
         // 
         // labelControl6
         // 
         this.labelControl6.Location = new System.Drawing.Point(33, 138);
         this.labelControl6.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.labelControl6.Name = "labelControl6";
         this.labelControl6.Size = new System.Drawing.Size(161, 23);
         this.labelControl6.TabIndex = 5;
         this.labelControl6.Text = "Match whole word:";
         // 
         // btnWholeWord
         // 
         this.btnWholeWord.Location = new System.Drawing.Point(213, 133);
         this.btnWholeWord.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.btnWholeWord.Name = "btnWholeWord";
         this.btnWholeWord.Properties.Caption = "";
         this.btnWholeWord.Properties.FullFocusRect = true;
         this.btnWholeWord.Size = new System.Drawing.Size(39, 33);
         this.btnWholeWord.TabIndex = 6;
         // 
         // cboFileTypeFilter
         // 
         this.cboFileTypeFilter.Location = new System.Drawing.Point(213, 183);
         this.cboFileTypeFilter.Name = "cboFileTypeFilter";
         this.cboFileTypeFilter.Properties.AllowMultiSelect = true;
         this.cboFileTypeFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cboFileTypeFilter.Size = new System.Drawing.Size(319, 36);
         this.cboFileTypeFilter.TabIndex = 20;
         // 
         // labelControl7
         // 
         this.labelControl7.Location = new System.Drawing.Point(19, 189);
         this.labelControl7.Margin = new System.Windows.Forms.Padding(6);
         this.labelControl7.Name = "labelControl7";
         this.labelControl7.Size = new System.Drawing.Size(171, 23);
         this.labelControl7.TabIndex = 21;
         this.labelControl7.Text = "Find File Type Filter:";
         // 
         // FindControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.labelControl7);
         this.Controls.Add(this.cboFileTypeFilter);
         this.Controls.Add(this.btnWholeWord);
         this.Controls.Add(this.labelControl6);
         this.Controls.Add(this.labelReplaceNote);
         this.Controls.Add(this.btnReplace);
         this.Controls.Add(this.editReplace);
         this.Controls.Add(this.labelReplace);
         this.Controls.Add(this.labelResults);
         this.Controls.Add(this.gridControl1);
         this.Controls.Add(this.btnFind);
         this.Controls.Add(this.btnChannel);
         this.Controls.Add(this.editModuleName);
         this.Controls.Add(this.editCustomerName);
         this.Controls.Add(this.labelControl5);
         this.Controls.Add(this.labelControl4);
         this.Controls.Add(this.labelControl3);
         this.Controls.Add(this.editChannelName);
         this.Controls.Add(this.editText);
         this.Controls.Add(this.labelControl2);
         this.Controls.Add(this.comboType);
         this.Controls.Add(this.labelControl1);
         this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
         this.Name = "FindControl";
         this.Size = new System.Drawing.Size(1956, 616);
         ((System.ComponentModel.ISupportInitialize)(this.editModuleName.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.editCustomerName.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.editChannelName.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.editText.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.comboType.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.editReplace.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.btnWholeWord.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cboFileTypeFilter.Properties)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      private DevExpress.XtraEditors.SimpleButton btnChannel;
      private DevExpress.XtraEditors.TextEdit editModuleName;
      private DevExpress.XtraEditors.TextEdit editCustomerName;
      private DevExpress.XtraEditors.LabelControl labelControl5;
      private DevExpress.XtraEditors.LabelControl labelControl4;
      private DevExpress.XtraEditors.LabelControl labelControl3;
      private DevExpress.XtraEditors.TextEdit editChannelName;
      private DevExpress.XtraEditors.TextEdit editText;
      private DevExpress.XtraEditors.LabelControl labelControl2;
      private DevExpress.XtraEditors.ComboBoxEdit comboType;
      private DevExpress.XtraEditors.LabelControl labelControl1;
      private DevExpress.XtraEditors.SimpleButton btnFind;
      private DevExpress.XtraGrid.GridControl gridControl1;
      private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
      private DevExpress.XtraGrid.Columns.GridColumn colDescription;
      private DevExpress.XtraGrid.Columns.GridColumn colText;
      private System.ComponentModel.BackgroundWorker workerFind;
      private DevExpress.XtraEditors.LabelControl labelResults;
      private DevExpress.XtraEditors.LabelControl labelReplace;
      private DevExpress.XtraEditors.TextEdit editReplace;
      private DevExpress.XtraEditors.SimpleButton btnReplace;
      private DevExpress.XtraEditors.LabelControl labelReplaceNote;
      private DevExpress.XtraEditors.LabelControl labelControl6;
      private DevExpress.XtraEditors.CheckEdit btnWholeWord;
      private DevExpress.XtraEditors.CheckedComboBoxEdit cboFileTypeFilter;
      private DevExpress.XtraEditors.LabelControl labelControl7;
   }
}

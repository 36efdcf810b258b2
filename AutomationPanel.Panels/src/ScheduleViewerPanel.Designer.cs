namespace Console
{
    partial class ScheduleViewerPanel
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
            this.components = new System.ComponentModel.Container();
            this.SchTabCtrl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.toolTipCtrl = new DevExpress.Utils.ToolTipController(this.components);
            this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.toolStripSchedulePanel = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelTest = new System.Windows.Forms.ToolStripLabel();
            this.toolStripCboTests = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripBtnStart = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnPause = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnResume = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnNextStep = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnGotoStep = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnEdit = new System.Windows.Forms.ToolStripButton();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuEdit = new DevExpress.XtraBars.BarButtonItem();
            this.menuPreview = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.SchTabCtrl)).BeginInit();
            this.SchTabCtrl.SuspendLayout();
            this.toolStripSchedulePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // SchTabCtrl
            // 
            this.SchTabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SchTabCtrl.Location = new System.Drawing.Point(0, 93);
            this.SchTabCtrl.LookAndFeel.SkinName = "VS2010";
            this.SchTabCtrl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.SchTabCtrl.Name = "SchTabCtrl";
            this.SchTabCtrl.SelectedTabPage = this.xtraTabPage1;
            this.SchTabCtrl.Size = new System.Drawing.Size(856, 139);
            this.SchTabCtrl.TabIndex = 0;
            this.SchTabCtrl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1});
            this.SchTabCtrl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.SchTabCtrl_SelectedPageChanging);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(854, 106);
            this.xtraTabPage1.Text = "No schedule file selected";
            // 
            // toolTipCtrl
            // 
            this.toolTipCtrl.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipCtrl_GetActiveObjectInfo);
            // 
            // tableLayout
            // 
            this.tableLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayout.ColumnCount = 2;
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayout.Location = new System.Drawing.Point(0, 32);
            this.tableLayout.Name = "tableLayout";
            this.tableLayout.RowCount = 1;
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayout.Size = new System.Drawing.Size(856, 49);
            this.tableLayout.TabIndex = 1;
            // 
            // toolStripSchedulePanel
            // 
            this.toolStripSchedulePanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelTest,
            this.toolStripCboTests,
            this.toolStripBtnStart,
            this.toolStripBtnStop,
            this.toolStripBtnPause,
            this.toolStripBtnResume,
            this.toolStripBtnNextStep,
            this.toolStripBtnGotoStep,
            this.toolStripBtnEdit});
            this.toolStripSchedulePanel.Location = new System.Drawing.Point(0, 0);
            this.toolStripSchedulePanel.Name = "toolStripSchedulePanel";
            this.toolStripSchedulePanel.Size = new System.Drawing.Size(859, 25);
            this.toolStripSchedulePanel.TabIndex = 2;
            this.toolStripSchedulePanel.Text = "toolStrip1";
            // 
            // toolStripLabelTest
            // 
            this.toolStripLabelTest.Name = "toolStripLabelTest";
            this.toolStripLabelTest.Size = new System.Drawing.Size(31, 22);
            this.toolStripLabelTest.Text = "Test:";
            // 
            // toolStripCboTests
            // 
            this.toolStripCboTests.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripCboTests.DropDownWidth = 200;
            this.toolStripCboTests.Name = "toolStripCboTests";
            this.toolStripCboTests.Size = new System.Drawing.Size(200, 25);
            this.toolStripCboTests.SelectedIndexChanged += new System.EventHandler(this.toolStripCboTests_SelectedIndexChanged);
            // 
            // toolStripBtnStart
            // 
            this.toolStripBtnStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnStart.Image = PanelsResources.Start;
            this.toolStripBtnStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnStart.Name = "toolStripBtnStart";
            this.toolStripBtnStart.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnStart.Text = "toolStripButton1";
            this.toolStripBtnStart.ToolTipText = "Start";
            this.toolStripBtnStart.Click += new System.EventHandler(this.toolStripBtnStart_Click);
            // 
            // toolStripBtnStop
            // 
            this.toolStripBtnStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnStop.Image = PanelsResources.Stop2;
            this.toolStripBtnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnStop.Name = "toolStripBtnStop";
            this.toolStripBtnStop.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnStop.Text = "toolStripButton1";
            this.toolStripBtnStop.ToolTipText = "Stop";
            this.toolStripBtnStop.Click += new System.EventHandler(this.toolStripBtnStop_Click);
            // 
            // toolStripBtnPause
            // 
            this.toolStripBtnPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnPause.Image = PanelsResources.Pause;
            this.toolStripBtnPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnPause.Name = "toolStripBtnPause";
            this.toolStripBtnPause.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnPause.Text = "toolStripButton1";
            this.toolStripBtnPause.ToolTipText = "Pause";
            this.toolStripBtnPause.Click += new System.EventHandler(this.toolStripBtnPause_Click);
            // 
            // toolStripBtnResume
            // 
            this.toolStripBtnResume.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnResume.Image = PanelsResources.Resume;
            this.toolStripBtnResume.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnResume.Name = "toolStripBtnResume";
            this.toolStripBtnResume.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnResume.Text = "toolStripButton1";
            this.toolStripBtnResume.ToolTipText = "Resume";
            this.toolStripBtnResume.Click += new System.EventHandler(this.toolStripBtnResume_Click);
            // 
            // toolStripBtnNextStep
            // 
            this.toolStripBtnNextStep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnNextStep.Image = PanelsResources.NextStep;
            this.toolStripBtnNextStep.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnNextStep.Name = "toolStripBtnNextStep";
            this.toolStripBtnNextStep.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnNextStep.Text = "toolStripButton1";
            this.toolStripBtnNextStep.ToolTipText = "Next Step";
            this.toolStripBtnNextStep.Click += new System.EventHandler(this.toolStripBtnNextStep_Click);
            // 
            // toolStripBtnGotoStep
            // 
            this.toolStripBtnGotoStep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnGotoStep.Image = PanelsResources.GotoStep;
            this.toolStripBtnGotoStep.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnGotoStep.Name = "toolStripBtnGotoStep";
            this.toolStripBtnGotoStep.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnGotoStep.Text = "toolStripButton1";
            this.toolStripBtnGotoStep.ToolTipText = "Goto Step";
            this.toolStripBtnGotoStep.Click += new System.EventHandler(this.toolStripBtnGotoStep_Click);
            // 
            // toolStripBtnEdit
            // 
            this.toolStripBtnEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnEdit.Image = PanelsResources.edit_16x16;
            this.toolStripBtnEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnEdit.Name = "toolStripBtnEdit";
            this.toolStripBtnEdit.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnEdit.Text = PanelsResources.EDIT_TEXT;
            this.toolStripBtnEdit.Click += new System.EventHandler(this.toolStripBtnEdit_Click);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuPreview)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            this.popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu1_BeforePopup);
            // 
            // menuEdit
            // 
            this.menuEdit.Caption = PanelsResources.EDIT_TEXT;
            this.menuEdit.Id = 0;
            this.menuEdit.Name = "menuEdit";
            this.menuEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuEdit_ItemClick);
            // 
            // menuPreview
            // 
            this.menuPreview.Caption = "View Profile";
            this.menuPreview.Id = 1;
            this.menuPreview.Name = "menuPreview";
            this.menuPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPreview_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuEdit,
            this.menuPreview});
            this.barManager1.MaxItemId = 2;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(859, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 248);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(859, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 248);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(859, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 248);
            // 
            // ScheduleViewerPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripSchedulePanel);
            this.Controls.Add(this.tableLayout);
            this.Controls.Add(this.SchTabCtrl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "ScheduleViewerPanel";
            this.barManager1.SetPopupContextMenu(this, this.popupMenu1);
            this.Size = new System.Drawing.Size(859, 248);
            this.Load += new System.EventHandler(this.ScheduleViewerPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.SchTabCtrl)).EndInit();
            this.SchTabCtrl.ResumeLayout(false);
            this.toolStripSchedulePanel.ResumeLayout(false);
            this.toolStripSchedulePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl SchTabCtrl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.Utils.ToolTipController toolTipCtrl;
        private System.Windows.Forms.TableLayoutPanel tableLayout;
        private System.Windows.Forms.ToolStrip toolStripSchedulePanel;
        private System.Windows.Forms.ToolStripLabel toolStripLabelTest;
        private System.Windows.Forms.ToolStripComboBox toolStripCboTests;
        private System.Windows.Forms.ToolStripButton toolStripBtnStart;
        private System.Windows.Forms.ToolStripButton toolStripBtnStop;
        private System.Windows.Forms.ToolStripButton toolStripBtnPause;
        private System.Windows.Forms.ToolStripButton toolStripBtnResume;
        private System.Windows.Forms.ToolStripButton toolStripBtnNextStep;
        private System.Windows.Forms.ToolStripButton toolStripBtnGotoStep;
        private System.Windows.Forms.ToolStripButton toolStripBtnEdit;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem menuEdit;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem menuPreview;
    }
}

namespace SolutionEditors
{
    public partial class EGateDrvEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Solution Editor code
        private SolutionData.EGates eGates = new SolutionData.EGates();
        private System.Data.DataTable gridData = new System.Data.DataTable();
        private DevExpress.XtraGrid.GridControl gridEGateDrv;
        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn Column1;
        private DevExpress.XtraGrid.Columns.GridColumn Column2;
        private DevExpress.XtraGrid.Columns.GridColumn Column3;
        private DevExpress.XtraGrid.Columns.GridColumn Column4;
        private DevExpress.XtraGrid.Columns.GridColumn Column5;
        private DevExpress.XtraGrid.Columns.GridColumn Column6;
        #endregion Solution Editor code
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

        private void InitializeComponent()
        {
            this.gridEGateDrv = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new GridViewSolutionEditor();
            this.Column1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column6 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridEGateDrv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridEGateDrv
            // 
            this.gridEGateDrv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridEGateDrv.Location = new System.Drawing.Point(0, 0);
            this.gridEGateDrv.MainView = this.gridView1;
            this.gridEGateDrv.Name = "gridEGateDrv";
            this.gridEGateDrv.Size = new System.Drawing.Size(813, 446);
            this.gridEGateDrv.TabIndex = 12;
            this.gridEGateDrv.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5,
            this.Column6});
            this.gridView1.GridControl = this.gridEGateDrv;
            this.gridView1.IndicatorWidth = 20;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsView.AllowCellMerge = true;               // Merge adjacent cells with equal values.
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CellMerge += new DevExpress.XtraGrid.Views.Grid.CellMergeEventHandler(this.gridView1_CellMerge);
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            // 
            // Column1
            // 
            this.Column1.FieldName = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.Column1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.Column1.Visible = true;
            this.Column1.VisibleIndex = 0;
            // 
            // Column2
            // 
            this.Column2.FieldName = "Column2";
            this.Column2.Name = "Column2";
            this.Column2.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.Column2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.Column2.Visible = true;
            this.Column2.VisibleIndex = 1;
            // 
            // Column3
            // 
            this.Column3.FieldName = "Column3";
            this.Column3.Name = "Column3";
            this.Column3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.Column3.Visible = true;
            this.Column3.VisibleIndex = 2;
            // 
            // Column4
            // 
            this.Column4.FieldName = "Column4";
            this.Column4.Name = "Column4";
            this.Column4.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.Column4.Visible = true;
            this.Column4.VisibleIndex = 3;
            // 
            // Column5
            // 
            this.Column5.FieldName = "Column5";
            this.Column5.Name = "Column5";
            this.Column5.Visible = true;
            this.Column5.VisibleIndex = 4;
            // 
            // Column6
            // 
            this.Column6.FieldName = "Column6";
            this.Column6.Name = "Column6";
            this.Column6.Visible = true;
            this.Column6.VisibleIndex = 5;
            // 
            // EGateDrvEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridEGateDrv);
            this.Name = "EGateDrvEditor";
            this.Size = new System.Drawing.Size(813, 446);
            ((System.ComponentModel.ISupportInitialize)(this.gridEGateDrv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

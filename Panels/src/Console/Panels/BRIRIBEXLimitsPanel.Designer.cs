using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using Console.Shared;

namespace Console.Panels
{
    partial class BRIRIBEXLimitsPanel
    {
        #region Local Variables
        internal static System.ComponentModel.ComponentResourceManager rm = new System.ComponentModel.ComponentResourceManager(typeof(PanelsResources));
        #endregion Local Variables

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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BRIRIBEXLimitsPanel));
            GridLevelNode level1 = new GridLevelNode();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.popupMenuActions = new PopupMenu(this.components);
            this.barManager1 = new BarManager(this.components);
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.menuTabEditRename = new BarButtonItem();
            this.barButtonItem1 = new BarButtonItem();
            this.xtraTabCtrl1 = new XtraTabControl();
            this.popupMenuTabEdit = new PopupMenu(this.components);
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            this.gridColumn1 = new GridColumn();
            this.gridColumn2 = new GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabCtrl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTabEdit)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // popupMenuActions
            // 
            this.popupMenuActions.Manager = this.barManager1;
            this.popupMenuActions.Name = "popupMenuActions";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] {this.menuTabEditRename, this.barButtonItem1});
            this.barManager1.MaxItemId = 16;
            this.barManager1.QueryShowPopupMenu += new QueryShowPopupMenuEventHandler(this.barManager1_QueryShowPopupMenu);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // menuTabEditRename
            // 
            resources.ApplyResources(this.menuTabEditRename, "menuTabEditRename");
            this.menuTabEditRename.Id = 12;
            this.menuTabEditRename.Name = "menuTabEditRename";
            this.menuTabEditRename.ItemClick += new ItemClickEventHandler(this.menuTabEditRename_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 14;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // xtraTabCtrl1
            // 
            resources.ApplyResources(this.xtraTabCtrl1, "xtraTabCtrl1");
            this.xtraTabCtrl1.Appearance.Options.UseFont = true;
            this.xtraTabCtrl1.LookAndFeel.SkinName = "Office 2007 Silver";
            this.xtraTabCtrl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.xtraTabCtrl1.Name = "xtraTabCtrl1";
            this.barManager1.SetPopupContextMenu(this.xtraTabCtrl1, this.popupMenuTabEdit);
            this.xtraTabCtrl1.SelectedPageChanged += new TabPageChangedEventHandler(this.OnSelectedPageChanged);
            // 
            // popupMenuTabEdit
            // 
            this.popupMenuTabEdit.LinksPersistInfo.AddRange(new LinkPersistInfo[] {new LinkPersistInfo(this.menuTabEditRename)});
            this.popupMenuTabEdit.Manager = this.barManager1;
            this.popupMenuTabEdit.Name = "popupMenuTabEdit";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gridControl1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.xtraTabCtrl1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            level1.RelationName = "Level1";
            this.gridControl1.LevelTree.Nodes.AddRange(new GridLevelNode[] { level1 });
            this.gridControl1.LookAndFeel.SkinName = "VS2010";
            this.gridControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new BaseView[] {this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.EvenRow.BackColor")));
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.HorzLine.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.HorzLine.BackColor")));
            this.gridView1.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridView1.Appearance.OddRow.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.OddRow.BackColor")));
            this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView1.Appearance.SelectedRow.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.SelectedRow.BackColor")));
            this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.VertLine.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.VertLine.BackColor")));
            this.gridView1.Appearance.VertLine.Options.UseBackColor = true;
            this.gridView1.Columns.AddRange(new GridColumn[] {this.gridColumn1, this.gridColumn2});
            this.gridView1.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {styleFormatCondition1});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new GridColumnSortInfo[] {new GridColumnSortInfo(this.gridColumn1, ColumnSortOrder.Ascending)});
            this.gridView1.MouseDown += new MouseEventHandler(this.gridView1_MouseDown);
            // 
            // gridColumn1
            // 
            this.gridColumn1.FieldName = "Name";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn1.OptionsColumn.AllowMove = false;
            this.gridColumn1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            // 
            // gridColumn2
            // 
            this.gridColumn2.FieldName = "Value";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn2.OptionsColumn.AllowIncrementalSearch = false;
            this.gridColumn2.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn2.OptionsColumn.AllowMove = false;
            this.gridColumn2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn2.OptionsColumn.ReadOnly = true;
            this.gridColumn2.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            // 
            // BRIRIBEXLimitsPanel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "BRIRIBEXLimitsPanel";
            this.Text = "BRIRIBEX Limits";
            this.barManager1.SetPopupContextMenu(this, this.popupMenuActions);
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabCtrl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTabEdit)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region UI Elements
        private PopupMenu popupMenuActions;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem menuTabEditRename;
        private PopupMenu popupMenuTabEdit;
        private BarButtonItem barButtonItem1;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private GridControl gridControl1;
        private GridView gridView1;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private XtraTabControl xtraTabCtrl1;
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NordaTec.TcNgi.Components.InfoFileAccessor;
using NordaTec.TcNgi.Components.InfoListAccessor;
using Model.Properties;
using DevExpress.Data;
using DevExpress.Data.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;

namespace Model
{
    public partial class MappingForm : Form
    {
		/// <summary>
		/// Every control gets BeginInit or SuspendLayout before its properties are set, and EndInit
		/// or ResumeLayout only afterwards. This keeps layout from running part-way through setup.
		/// ApplyResources supplies the text, size and position for each culture, and the signal,
		/// param and system grids share handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappingForm));
			DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
			DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions2 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
			DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions3 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
			this.selectInfoFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.imlSubsystemTree = new System.Windows.Forms.ImageList(this.components);
			this.m_subSystemTreeList = new DevExpress.XtraTreeList.TreeList();
			this.m_blockGridControl = new DevExpress.XtraGrid.GridControl();
			this.m_blockGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.m_signalParamTabControl = new System.Windows.Forms.TabControl();
			this.m_signalTabPage = new System.Windows.Forms.TabPage();
			this.m_signalGridControl = new DevExpress.XtraGrid.GridControl();
			this.m_gridViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_holdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_mapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_deleteItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.m_copyBlockPathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_signalGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.m_paramTabPage = new System.Windows.Forms.TabPage();
			this.m_paramGridControl = new DevExpress.XtraGrid.GridControl();
			this.m_paramGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.m_systemTabPage = new System.Windows.Forms.TabPage();
			this.m_systemParamGridControl = new DevExpress.XtraGrid.GridControl();
			this.m_systemParamGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridPanel = new System.Windows.Forms.Panel();
			this.m_selectLabel = new System.Windows.Forms.Label();
			this.m_propertyGridControl = new System.Windows.Forms.PropertyGrid();
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonChannelEditor = new DevExpress.XtraEditors.SimpleButton();
			this.m_bottomXtraTabControl = new DevExpress.XtraTab.XtraTabControl();
			this.m_allTabPage = new DevExpress.XtraTab.XtraTabPage();
			this.m_allGridControl = new DevExpress.XtraGrid.GridControl();
			this.m_allContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_holdAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.m_mapAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_deleteItemsAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_remappingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.m_baseModelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_copyBlockPathAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_allGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.m_holdingTabPage = new DevExpress.XtraTab.XtraTabPage();
			this.m_holdingGridControl = new DevExpress.XtraGrid.GridControl();
			this.m_holdContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_mapHoldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.m_copyBlockPathHoldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_holdingGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.bottomPanelControl = new DevExpress.XtraEditors.PanelControl();
			this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.m_fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_visibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_blockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_propInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_allPaneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_displayMapEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_openHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.splitterItem1 = new DevExpress.XtraLayout.SplitterItem();
			this.splitterItem2 = new DevExpress.XtraLayout.SplitterItem();
			this.splitterItem3 = new DevExpress.XtraLayout.SplitterItem();
			this.splitterItem4 = new DevExpress.XtraLayout.SplitterItem();
			this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)(this.m_subSystemTreeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_blockGridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_blockGridView)).BeginInit();
			this.m_signalParamTabControl.SuspendLayout();
			this.m_signalTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_signalGridControl)).BeginInit();
			this.m_gridViewContextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_signalGridView)).BeginInit();
			this.m_paramTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_paramGridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_paramGridView)).BeginInit();
			this.m_systemTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_systemParamGridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_systemParamGridView)).BeginInit();
			this.gridPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_bottomXtraTabControl)).BeginInit();
			this.m_bottomXtraTabControl.SuspendLayout();
			this.m_allTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_allGridControl)).BeginInit();
			this.m_allContextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_allGridView)).BeginInit();
			this.m_holdingTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_holdingGridControl)).BeginInit();
			this.m_holdContextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_holdingGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
			this.groupControl5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
			this.groupControl4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bottomPanelControl)).BeginInit();
			this.bottomPanelControl.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
			this.SuspendLayout();
			// 
			// selectInfoFileDialog
			// 
			this.selectInfoFileDialog.DefaultExt = "info";
			resources.ApplyResources(this.selectInfoFileDialog, "selectInfoFileDialog");
			// 
			// imlSubsystemTree
			// 
			this.imlSubsystemTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlSubsystemTree.ImageStream")));
			this.imlSubsystemTree.TransparentColor = System.Drawing.Color.Transparent;
			this.imlSubsystemTree.Images.SetKeyName(0, "Subsystem.ico");
			this.imlSubsystemTree.Images.SetKeyName(1, "Model.ico");
			// 
			// m_subSystemTreeList
			// 
			resources.ApplyResources(this.m_subSystemTreeList, "m_subSystemTreeList");
			this.m_subSystemTreeList.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_subSystemTreeList.Name = "m_subSystemTreeList";
			this.m_subSystemTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.m_subSystemTreeList_FocusedNodeChanged);
			this.m_subSystemTreeList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_subSystemTreeList_KeyDown);
			// 
			// m_blockGridControl
			// 
			resources.ApplyResources(this.m_blockGridControl, "m_blockGridControl");
			this.m_blockGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("m_blockGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip")));
			this.m_blockGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_blockGridControl.EmbeddedNavigator.Anchor")));
			this.m_blockGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("m_blockGridControl.EmbeddedNavigator.BackgroundImageLayout")));
			this.m_blockGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_blockGridControl.EmbeddedNavigator.ImeMode")));
			this.m_blockGridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("m_blockGridControl.EmbeddedNavigator.TextLocation")));
			this.m_blockGridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("m_blockGridControl.EmbeddedNavigator.ToolTipIconType")));
			this.m_blockGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_blockGridControl.MainView = this.m_blockGridView;
			this.m_blockGridControl.Name = "m_blockGridControl";
			this.m_blockGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_blockGridView});
			// 
			// m_blockGridView
			// 
			this.m_blockGridView.GridControl = this.m_blockGridControl;
			this.m_blockGridView.Name = "m_blockGridView";
			this.m_blockGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.m_blockGridView_SelectionChanged);
			// 
			// m_signalParamTabControl
			// 
			this.m_signalParamTabControl.Controls.Add(this.m_signalTabPage);
			this.m_signalParamTabControl.Controls.Add(this.m_paramTabPage);
			this.m_signalParamTabControl.Controls.Add(this.m_systemTabPage);
			resources.ApplyResources(this.m_signalParamTabControl, "m_signalParamTabControl");
			this.m_signalParamTabControl.Name = "m_signalParamTabControl";
			this.m_signalParamTabControl.SelectedIndex = 0;
			this.m_signalParamTabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.m_signalParamTabControl_Deselected);
			// 
			// m_signalTabPage
			// 
			this.m_signalTabPage.Controls.Add(this.m_signalGridControl);
			resources.ApplyResources(this.m_signalTabPage, "m_signalTabPage");
			this.m_signalTabPage.Name = "m_signalTabPage";
			this.m_signalTabPage.UseVisualStyleBackColor = true;
			// 
			// m_signalGridControl
			// 
			this.m_signalGridControl.ContextMenuStrip = this.m_gridViewContextMenuStrip;
			resources.ApplyResources(this.m_signalGridControl, "m_signalGridControl");
			this.m_signalGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("m_signalGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip")));
			this.m_signalGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_signalGridControl.EmbeddedNavigator.Anchor")));
			this.m_signalGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("m_signalGridControl.EmbeddedNavigator.BackgroundImageLayout")));
			this.m_signalGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_signalGridControl.EmbeddedNavigator.ImeMode")));
			this.m_signalGridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("m_signalGridControl.EmbeddedNavigator.TextLocation")));
			this.m_signalGridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("m_signalGridControl.EmbeddedNavigator.ToolTipIconType")));
			this.m_signalGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_signalGridControl.MainView = this.m_signalGridView;
			this.m_signalGridControl.Name = "m_signalGridControl";
			this.m_signalGridControl.TabStop = false;
			this.m_signalGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_signalGridView});
			this.m_signalGridControl.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.GridControl_ViewRegistered);
			this.m_signalGridControl.ViewRemoved += new DevExpress.XtraGrid.ViewOperationEventHandler(this.GridControl_ViewRemoved);
			this.m_signalGridControl.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.GridControl_ProcessGridKey);
			// 
			// m_gridViewContextMenuStrip
			// 
			this.m_gridViewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_holdToolStripMenuItem,
            this.toolStripSeparator1,
            this.m_mapToolStripMenuItem,
            this.m_deleteItemsToolStripMenuItem,
            this.toolStripSeparator4,
            this.m_copyBlockPathToolStripMenuItem});
			this.m_gridViewContextMenuStrip.Name = "m_gridViewContextMenuStrip";
			resources.ApplyResources(this.m_gridViewContextMenuStrip, "m_gridViewContextMenuStrip");
			this.m_gridViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.m_gridViewContextMenuStrip_Opening);
			// 
			// m_holdToolStripMenuItem
			// 
			this.m_holdToolStripMenuItem.Name = "m_holdToolStripMenuItem";
			resources.ApplyResources(this.m_holdToolStripMenuItem, "m_holdToolStripMenuItem");
			this.m_holdToolStripMenuItem.Click += new System.EventHandler(this.HoldToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// m_mapToolStripMenuItem
			// 
			this.m_mapToolStripMenuItem.Name = "m_mapToolStripMenuItem";
			resources.ApplyResources(this.m_mapToolStripMenuItem, "m_mapToolStripMenuItem");
			this.m_mapToolStripMenuItem.Click += new System.EventHandler(this.MapToolStripMenuItem_Click);
			// 
			// m_deleteItemsToolStripMenuItem
			// 
			this.m_deleteItemsToolStripMenuItem.Name = "m_deleteItemsToolStripMenuItem";
			resources.ApplyResources(this.m_deleteItemsToolStripMenuItem, "m_deleteItemsToolStripMenuItem");
			this.m_deleteItemsToolStripMenuItem.Click += new System.EventHandler(this.m_deleteItemsToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// m_copyBlockPathToolStripMenuItem
			// 
			this.m_copyBlockPathToolStripMenuItem.Name = "m_copyBlockPathToolStripMenuItem";
			resources.ApplyResources(this.m_copyBlockPathToolStripMenuItem, "m_copyBlockPathToolStripMenuItem");
			this.m_copyBlockPathToolStripMenuItem.Click += new System.EventHandler(this.OnCopyBlockPath);
			// 
			// m_signalGridView
			// 
			this.m_signalGridView.GridControl = this.m_signalGridControl;
			this.m_signalGridView.Name = "m_signalGridView";
			this.m_signalGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridView_CustomDrawCell);
			this.m_signalGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.GridView_RowStyle);
			this.m_signalGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.GridView_SelectionChanged);
			this.m_signalGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridView_FocusedRowChanged);
			this.m_signalGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseDown);
			this.m_signalGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseUp);
			this.m_signalGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseMove);
			this.m_signalGridView.DoubleClick += new System.EventHandler(this.GridView_DoubleClick);
			// 
			// m_paramTabPage
			// 
			this.m_paramTabPage.Controls.Add(this.m_paramGridControl);
			resources.ApplyResources(this.m_paramTabPage, "m_paramTabPage");
			this.m_paramTabPage.Name = "m_paramTabPage";
			this.m_paramTabPage.UseVisualStyleBackColor = true;
			// 
			// m_paramGridControl
			// 
			this.m_paramGridControl.ContextMenuStrip = this.m_gridViewContextMenuStrip;
			resources.ApplyResources(this.m_paramGridControl, "m_paramGridControl");
			this.m_paramGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("m_paramGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip")));
			this.m_paramGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_paramGridControl.EmbeddedNavigator.Anchor")));
			this.m_paramGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("m_paramGridControl.EmbeddedNavigator.BackgroundImageLayout")));
			this.m_paramGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_paramGridControl.EmbeddedNavigator.ImeMode")));
			this.m_paramGridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("m_paramGridControl.EmbeddedNavigator.TextLocation")));
			this.m_paramGridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("m_paramGridControl.EmbeddedNavigator.ToolTipIconType")));
			this.m_paramGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_paramGridControl.MainView = this.m_paramGridView;
			this.m_paramGridControl.Name = "m_paramGridControl";
			this.m_paramGridControl.TabStop = false;
			this.m_paramGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_paramGridView});
			this.m_paramGridControl.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.GridControl_ViewRegistered);
			this.m_paramGridControl.ViewRemoved += new DevExpress.XtraGrid.ViewOperationEventHandler(this.GridControl_ViewRemoved);
			this.m_paramGridControl.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.GridControl_ProcessGridKey);
			// 
			// m_paramGridView
			// 
			this.m_paramGridView.GridControl = this.m_paramGridControl;
			this.m_paramGridView.Name = "m_paramGridView";
			this.m_paramGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridView_CustomDrawCell);
			this.m_paramGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.GridView_RowStyle);
			this.m_paramGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.GridView_SelectionChanged);
			this.m_paramGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridView_FocusedRowChanged);
			this.m_paramGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseDown);
			this.m_paramGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseUp);
			this.m_paramGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseMove);
			this.m_paramGridView.DoubleClick += new System.EventHandler(this.GridView_DoubleClick);
			// 
			// m_systemTabPage
			// 
			this.m_systemTabPage.Controls.Add(this.m_systemParamGridControl);
			resources.ApplyResources(this.m_systemTabPage, "m_systemTabPage");
			this.m_systemTabPage.Name = "m_systemTabPage";
			this.m_systemTabPage.UseVisualStyleBackColor = true;
			// 
			// m_systemParamGridControl
			// 
			this.m_systemParamGridControl.ContextMenuStrip = this.m_gridViewContextMenuStrip;
			resources.ApplyResources(this.m_systemParamGridControl, "m_systemParamGridControl");
			this.m_systemParamGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("m_systemParamGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip")));
			this.m_systemParamGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_systemParamGridControl.EmbeddedNavigator.Anchor")));
			this.m_systemParamGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("m_systemParamGridControl.EmbeddedNavigator.BackgroundImageLayout")));
			this.m_systemParamGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_systemParamGridControl.EmbeddedNavigator.ImeMode")));
			this.m_systemParamGridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("m_systemParamGridControl.EmbeddedNavigator.TextLocation")));
			this.m_systemParamGridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("m_systemParamGridControl.EmbeddedNavigator.ToolTipIconType")));
			this.m_systemParamGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_systemParamGridControl.MainView = this.m_systemParamGridView;
			this.m_systemParamGridControl.Name = "m_systemParamGridControl";
			this.m_systemParamGridControl.TabStop = false;
			this.m_systemParamGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_systemParamGridView});
			// 
			// m_systemParamGridView
			// 
			this.m_systemParamGridView.GridControl = this.m_systemParamGridControl;
			this.m_systemParamGridView.Name = "m_systemParamGridView";
			this.m_systemParamGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.GridView_RowStyle);
			this.m_systemParamGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.GridView_SelectionChanged);
			this.m_systemParamGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridView_FocusedRowChanged);
			this.m_systemParamGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseDown);
			this.m_systemParamGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseUp);
			this.m_systemParamGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseMove);
			this.m_systemParamGridView.DoubleClick += new System.EventHandler(this.GridView_DoubleClick);
			// 
			// gridPanel
			// 
			this.gridPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gridPanel.Controls.Add(this.m_selectLabel);
			this.gridPanel.Controls.Add(this.m_propertyGridControl);
			resources.ApplyResources(this.gridPanel, "gridPanel");
			this.gridPanel.Name = "gridPanel";
			// 
			// m_selectLabel
			// 
			resources.ApplyResources(this.m_selectLabel, "m_selectLabel");
			this.m_selectLabel.BackColor = System.Drawing.Color.White;
			this.m_selectLabel.Name = "m_selectLabel";
			// 
			// m_propertyGridControl
			// 
			resources.ApplyResources(this.m_propertyGridControl, "m_propertyGridControl");
			this.m_propertyGridControl.LineColor = System.Drawing.SystemColors.Control;
			this.m_propertyGridControl.Name = "m_propertyGridControl";
			this.m_propertyGridControl.ToolbarVisible = false;
			this.m_propertyGridControl.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.m_propertyGridControl_PropertyValueChanged);
			this.m_propertyGridControl.Validated += new System.EventHandler(this.m_propertyGridControl_Validated);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.LookAndFeel.UseDefaultLookAndFeel = false;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.m_oKButton_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.LookAndFeel.UseDefaultLookAndFeel = false;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonChannelEditor
			// 
			resources.ApplyResources(this.buttonChannelEditor, "buttonChannelEditor");
			this.buttonChannelEditor.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonChannelEditor.LookAndFeel.UseDefaultLookAndFeel = false;
			this.buttonChannelEditor.Name = "buttonChannelEditor";
			this.buttonChannelEditor.Click += new System.EventHandler(this.buttonChannelEditor_Click);
			// 
			// m_bottomXtraTabControl
			// 
			resources.ApplyResources(this.m_bottomXtraTabControl, "m_bottomXtraTabControl");
			this.m_bottomXtraTabControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_bottomXtraTabControl.Name = "m_bottomXtraTabControl";
			this.m_bottomXtraTabControl.SelectedTabPage = this.m_allTabPage;
			this.m_bottomXtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.m_allTabPage,
            this.m_holdingTabPage});
			// 
			// m_allTabPage
			// 
			this.m_allTabPage.Controls.Add(this.m_allGridControl);
			this.m_allTabPage.Name = "m_allTabPage";
			resources.ApplyResources(this.m_allTabPage, "m_allTabPage");
			// 
			// m_allGridControl
			// 
			this.m_allGridControl.ContextMenuStrip = this.m_allContextMenuStrip;
			resources.ApplyResources(this.m_allGridControl, "m_allGridControl");
			this.m_allGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("m_allGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip")));
			this.m_allGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_allGridControl.EmbeddedNavigator.Anchor")));
			this.m_allGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("m_allGridControl.EmbeddedNavigator.BackgroundImageLayout")));
			this.m_allGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_allGridControl.EmbeddedNavigator.ImeMode")));
			this.m_allGridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("m_allGridControl.EmbeddedNavigator.TextLocation")));
			this.m_allGridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("m_allGridControl.EmbeddedNavigator.ToolTipIconType")));
			this.m_allGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_allGridControl.MainView = this.m_allGridView;
			this.m_allGridControl.Name = "m_allGridControl";
			this.m_allGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_allGridView});
			// 
			// m_allContextMenuStrip
			// 
			this.m_allContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_holdAllToolStripMenuItem,
            this.toolStripSeparator3,
            this.m_mapAllToolStripMenuItem,
            this.m_deleteItemsAllToolStripMenuItem,
            this.m_remappingToolStripMenuItem,
            this.toolStripSeparator6,
            this.m_baseModelToolStripMenuItem,
            this.m_copyBlockPathAllToolStripMenuItem});
			this.m_allContextMenuStrip.Name = "m_allContextMenuStrip";
			resources.ApplyResources(this.m_allContextMenuStrip, "m_allContextMenuStrip");
			this.m_allContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.m_allContextMenuStrip_Opening);
			// 
			// m_holdAllToolStripMenuItem
			// 
			this.m_holdAllToolStripMenuItem.Name = "m_holdAllToolStripMenuItem";
			resources.ApplyResources(this.m_holdAllToolStripMenuItem, "m_holdAllToolStripMenuItem");
			this.m_holdAllToolStripMenuItem.Click += new System.EventHandler(this.HoldToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// m_mapAllToolStripMenuItem
			// 
			this.m_mapAllToolStripMenuItem.Name = "m_mapAllToolStripMenuItem";
			resources.ApplyResources(this.m_mapAllToolStripMenuItem, "m_mapAllToolStripMenuItem");
			this.m_mapAllToolStripMenuItem.Click += new System.EventHandler(this.MapToolStripMenuItem_Click);
			// 
			// m_deleteItemsAllToolStripMenuItem
			// 
			this.m_deleteItemsAllToolStripMenuItem.Name = "m_deleteItemsAllToolStripMenuItem";
			resources.ApplyResources(this.m_deleteItemsAllToolStripMenuItem, "m_deleteItemsAllToolStripMenuItem");
			this.m_deleteItemsAllToolStripMenuItem.Click += new System.EventHandler(this.m_deleteAllToolStripMenuItem_Click);
			// 
			// m_remappingToolStripMenuItem
			// 
			this.m_remappingToolStripMenuItem.Name = "m_remappingToolStripMenuItem";
			resources.ApplyResources(this.m_remappingToolStripMenuItem, "m_remappingToolStripMenuItem");
			this.m_remappingToolStripMenuItem.Click += new System.EventHandler(this.m_remappingToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// m_baseModelToolStripMenuItem
			// 
			this.m_baseModelToolStripMenuItem.Name = "m_baseModelToolStripMenuItem";
			resources.ApplyResources(this.m_baseModelToolStripMenuItem, "m_baseModelToolStripMenuItem");
			this.m_baseModelToolStripMenuItem.Click += new System.EventHandler(this.m_baseModelToolStripMenuItem_Click);
			// 
			// m_copyBlockPathAllToolStripMenuItem
			// 
			this.m_copyBlockPathAllToolStripMenuItem.Name = "m_copyBlockPathAllToolStripMenuItem";
			resources.ApplyResources(this.m_copyBlockPathAllToolStripMenuItem, "m_copyBlockPathAllToolStripMenuItem");
			this.m_copyBlockPathAllToolStripMenuItem.Click += new System.EventHandler(this.OnCopyBlockPath);
			// 
			// m_allGridView
			// 
			this.m_allGridView.GridControl = this.m_allGridControl;
			this.m_allGridView.Name = "m_allGridView";
			this.m_allGridView.ColumnFilterChanged += new System.EventHandler(this.m_allGridView_ColumnFilterChanged);
			this.m_allGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseDown);
			this.m_allGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseUp);
			this.m_allGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseMove);
			this.m_allGridView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			// 
			// m_holdingTabPage
			// 
			this.m_holdingTabPage.Controls.Add(this.m_holdingGridControl);
			this.m_holdingTabPage.Name = "m_holdingTabPage";
			resources.ApplyResources(this.m_holdingTabPage, "m_holdingTabPage");
			// 
			// m_holdingGridControl
			// 
			this.m_holdingGridControl.ContextMenuStrip = this.m_holdContextMenuStrip;
			resources.ApplyResources(this.m_holdingGridControl, "m_holdingGridControl");
			this.m_holdingGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("m_holdingGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip")));
			this.m_holdingGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_holdingGridControl.EmbeddedNavigator.Anchor")));
			this.m_holdingGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("m_holdingGridControl.EmbeddedNavigator.BackgroundImageLayout")));
			this.m_holdingGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_holdingGridControl.EmbeddedNavigator.ImeMode")));
			this.m_holdingGridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("m_holdingGridControl.EmbeddedNavigator.TextLocation")));
			this.m_holdingGridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("m_holdingGridControl.EmbeddedNavigator.ToolTipIconType")));
			this.m_holdingGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_holdingGridControl.MainView = this.m_holdingGridView;
			this.m_holdingGridControl.Name = "m_holdingGridControl";
			this.m_holdingGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_holdingGridView});
			this.m_holdingGridControl.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.m_holdingGridControl_ProcessGridKey);
			// 
			// m_holdContextMenuStrip
			// 
			this.m_holdContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_removeToolStripMenuItem,
            this.toolStripSeparator2,
            this.m_mapHoldToolStripMenuItem,
            this.toolStripSeparator5,
            this.m_copyBlockPathHoldToolStripMenuItem});
			this.m_holdContextMenuStrip.Name = "m_holdeContextMenuStrip";
			resources.ApplyResources(this.m_holdContextMenuStrip, "m_holdContextMenuStrip");
			// 
			// m_removeToolStripMenuItem
			// 
			this.m_removeToolStripMenuItem.Name = "m_removeToolStripMenuItem";
			resources.ApplyResources(this.m_removeToolStripMenuItem, "m_removeToolStripMenuItem");
			this.m_removeToolStripMenuItem.Click += new System.EventHandler(this.m_removeToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// m_mapHoldToolStripMenuItem
			// 
			this.m_mapHoldToolStripMenuItem.Name = "m_mapHoldToolStripMenuItem";
			resources.ApplyResources(this.m_mapHoldToolStripMenuItem, "m_mapHoldToolStripMenuItem");
			this.m_mapHoldToolStripMenuItem.Click += new System.EventHandler(this.MapToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// m_copyBlockPathHoldToolStripMenuItem
			// 
			this.m_copyBlockPathHoldToolStripMenuItem.Name = "m_copyBlockPathHoldToolStripMenuItem";
			resources.ApplyResources(this.m_copyBlockPathHoldToolStripMenuItem, "m_copyBlockPathHoldToolStripMenuItem");
			this.m_copyBlockPathHoldToolStripMenuItem.Click += new System.EventHandler(this.OnCopyBlockPath);
			// 
			// m_holdingGridView
			// 
			this.m_holdingGridView.GridControl = this.m_holdingGridControl;
			this.m_holdingGridView.Name = "m_holdingGridView";
			this.m_holdingGridView.ShownEditor += new System.EventHandler(this.GridView_ShownEditor);
			this.m_holdingGridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.m_holdingGridView_ValidateRow);
			this.m_holdingGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseDown);
			this.m_holdingGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseUp);
			this.m_holdingGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseMove);
			this.m_holdingGridView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			// 
			// layoutControl1
			// 
			this.layoutControl1.AllowCustomization = false;
			this.layoutControl1.Controls.Add(this.groupControl5);
			this.layoutControl1.Controls.Add(this.groupControl4);
			this.layoutControl1.Controls.Add(this.groupControl3);
			this.layoutControl1.Controls.Add(this.groupControl2);
			this.layoutControl1.Controls.Add(this.groupControl1);
			this.layoutControl1.Controls.Add(this.bottomPanelControl);
			this.layoutControl1.Controls.Add(this.menuStrip1);
			resources.ApplyResources(this.layoutControl1, "layoutControl1");
			this.layoutControl1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(0, 214, 380, 453);
			this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
			this.layoutControl1.Root = this.layoutControlGroup1;
			// 
			// groupControl5
			// 
			this.groupControl5.Controls.Add(this.m_bottomXtraTabControl);
			resources.ApplyResources(buttonImageOptions1, "buttonImageOptions1");
			this.groupControl5.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(((string)(resources.GetObject("groupControl5.CustomHeaderButtons"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons1"))), buttonImageOptions1, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("groupControl5.CustomHeaderButtons2"))), ((string)(resources.GetObject("groupControl5.CustomHeaderButtons3"))), ((int)(resources.GetObject("groupControl5.CustomHeaderButtons4"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupControl5.CustomHeaderButtons6"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons7"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons8"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons9"))), resources.GetObject("groupControl5.CustomHeaderButtons10"), ((int)(resources.GetObject("groupControl5.CustomHeaderButtons11"))))});
			this.groupControl5.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
			resources.ApplyResources(this.groupControl5, "groupControl5");
			this.groupControl5.LookAndFeel.UseDefaultLookAndFeel = false;
			this.groupControl5.Name = "groupControl5";
			this.groupControl5.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl5_CustomButtonClick);
			// 
			// groupControl4
			// 
			this.groupControl4.Controls.Add(this.gridPanel);
			resources.ApplyResources(buttonImageOptions2, "buttonImageOptions2");
			this.groupControl4.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(((string)(resources.GetObject("groupControl4.CustomHeaderButtons"))), ((bool)(resources.GetObject("groupControl4.CustomHeaderButtons1"))), buttonImageOptions2, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("groupControl4.CustomHeaderButtons2"))), ((string)(resources.GetObject("groupControl4.CustomHeaderButtons3"))), ((int)(resources.GetObject("groupControl4.CustomHeaderButtons4"))), ((bool)(resources.GetObject("groupControl4.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupControl4.CustomHeaderButtons6"))), ((bool)(resources.GetObject("groupControl4.CustomHeaderButtons7"))), ((bool)(resources.GetObject("groupControl4.CustomHeaderButtons8"))), ((bool)(resources.GetObject("groupControl4.CustomHeaderButtons9"))), resources.GetObject("groupControl4.CustomHeaderButtons10"), ((int)(resources.GetObject("groupControl4.CustomHeaderButtons11"))))});
			this.groupControl4.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
			resources.ApplyResources(this.groupControl4, "groupControl4");
			this.groupControl4.LookAndFeel.UseDefaultLookAndFeel = false;
			this.groupControl4.Name = "groupControl4";
			this.groupControl4.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl4_CustomButtonClick);
			// 
			// groupControl3
			// 
			this.groupControl3.Controls.Add(this.m_blockGridControl);
			resources.ApplyResources(buttonImageOptions3, "buttonImageOptions3");
			this.groupControl3.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(((string)(resources.GetObject("groupControl3.CustomHeaderButtons"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons1"))), buttonImageOptions3, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("groupControl3.CustomHeaderButtons2"))), ((string)(resources.GetObject("groupControl3.CustomHeaderButtons3"))), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons4"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupControl3.CustomHeaderButtons6"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons7"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons8"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons9"))), resources.GetObject("groupControl3.CustomHeaderButtons10"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons11"))))});
			this.groupControl3.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
			resources.ApplyResources(this.groupControl3, "groupControl3");
			this.groupControl3.LookAndFeel.UseDefaultLookAndFeel = false;
			this.groupControl3.Name = "groupControl3";
			this.groupControl3.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl3_CustomButtonClick);
			// 
			// groupControl2
			// 
			this.groupControl2.Controls.Add(this.m_signalParamTabControl);
			resources.ApplyResources(this.groupControl2, "groupControl2");
			this.groupControl2.LookAndFeel.UseDefaultLookAndFeel = false;
			this.groupControl2.Name = "groupControl2";
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.m_subSystemTreeList);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.groupControl1.Name = "groupControl1";
			// 
			// bottomPanelControl
			// 
			this.bottomPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.bottomPanelControl.Controls.Add(this.buttonChannelEditor);
			this.bottomPanelControl.Controls.Add(this.buttonOK);
			this.bottomPanelControl.Controls.Add(this.buttonCancel);
			this.bottomPanelControl.Controls.Add(this.buttonApply);
			resources.ApplyResources(this.bottomPanelControl, "bottomPanelControl");
			this.bottomPanelControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.bottomPanelControl.Name = "bottomPanelControl";
			// 
			// buttonApply
			// 
			resources.ApplyResources(this.buttonApply, "buttonApply");
			this.buttonApply.LookAndFeel.UseDefaultLookAndFeel = false;
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Click += new System.EventHandler(this.m_applyButton_Click);
			// 
			// menuStrip1
			// 
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.BackColor = System.Drawing.Color.Transparent;
			this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(2);
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_fileToolStripMenuItem,
            this.m_visibleToolStripMenuItem,
            this.toolTToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStrip1.Name = "menuStrip1";
			// 
			// m_fileToolStripMenuItem
			// 
			this.m_fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_exitToolStripMenuItem});
			this.m_fileToolStripMenuItem.Name = "m_fileToolStripMenuItem";
			resources.ApplyResources(this.m_fileToolStripMenuItem, "m_fileToolStripMenuItem");
			// 
			// m_exitToolStripMenuItem
			// 
			this.m_exitToolStripMenuItem.Name = "m_exitToolStripMenuItem";
			resources.ApplyResources(this.m_exitToolStripMenuItem, "m_exitToolStripMenuItem");
			this.m_exitToolStripMenuItem.Click += new System.EventHandler(this.menuExitToolStripMenuItem_Click);
			// 
			// m_visibleToolStripMenuItem
			// 
			this.m_visibleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_blockToolStripMenuItem,
            this.m_propInfoToolStripMenuItem,
            this.m_allPaneToolStripMenuItem});
			this.m_visibleToolStripMenuItem.Name = "m_visibleToolStripMenuItem";
			resources.ApplyResources(this.m_visibleToolStripMenuItem, "m_visibleToolStripMenuItem");
			// 
			// m_blockToolStripMenuItem
			// 
			this.m_blockToolStripMenuItem.CheckOnClick = true;
			this.m_blockToolStripMenuItem.Name = "m_blockToolStripMenuItem";
			resources.ApplyResources(this.m_blockToolStripMenuItem, "m_blockToolStripMenuItem");
			this.m_blockToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.BlockMenuToolStripMenuItem_CheckStateChanged);
			// 
			// m_propInfoToolStripMenuItem
			// 
			this.m_propInfoToolStripMenuItem.CheckOnClick = true;
			this.m_propInfoToolStripMenuItem.Name = "m_propInfoToolStripMenuItem";
			resources.ApplyResources(this.m_propInfoToolStripMenuItem, "m_propInfoToolStripMenuItem");
			this.m_propInfoToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.PropInfoMenuStripMenuItem_CheckStateChanged);
			// 
			// m_allPaneToolStripMenuItem
			// 
			this.m_allPaneToolStripMenuItem.CheckOnClick = true;
			this.m_allPaneToolStripMenuItem.Name = "m_allPaneToolStripMenuItem";
			resources.ApplyResources(this.m_allPaneToolStripMenuItem, "m_allPaneToolStripMenuItem");
			this.m_allPaneToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.AllPaneMenuStripMenuItem_CheckStateChanged);
			// 
			// toolTToolStripMenuItem
			// 
			this.toolTToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_displayMapEditToolStripMenuItem});
			this.toolTToolStripMenuItem.Name = "toolTToolStripMenuItem";
			resources.ApplyResources(this.toolTToolStripMenuItem, "toolTToolStripMenuItem");
			// 
			// m_displayMapEditToolStripMenuItem
			// 
			this.m_displayMapEditToolStripMenuItem.CheckOnClick = true;
			this.m_displayMapEditToolStripMenuItem.Name = "m_displayMapEditToolStripMenuItem";
			resources.ApplyResources(this.m_displayMapEditToolStripMenuItem, "m_displayMapEditToolStripMenuItem");
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_openHelpToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
			// 
			// m_openHelpToolStripMenuItem
			// 
			this.m_openHelpToolStripMenuItem.Name = "m_openHelpToolStripMenuItem";
			resources.ApplyResources(this.m_openHelpToolStripMenuItem, "m_openHelpToolStripMenuItem");
			this.m_openHelpToolStripMenuItem.Click += new System.EventHandler(this.m_openHelpToolStripMenuItem_Click);
			// 
			// layoutControlGroup1
			// 
			resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
			this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.layoutControlGroup1.GroupBordersVisible = false;
			this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.splitterItem1,
            this.splitterItem2,
            this.splitterItem3,
            this.splitterItem4,
            this.layoutControlItem6,
            this.layoutControlItem1,
            this.layoutControlItem3,
            this.layoutControlItem2,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.layoutControlGroup2});
			this.layoutControlGroup1.Name = "Root";
			this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 10, 1, 10);
			this.layoutControlGroup1.Size = new System.Drawing.Size(1014, 714);
			this.layoutControlGroup1.TextVisible = false;
			// 
			// splitterItem1
			// 
			this.splitterItem1.AllowHotTrack = true;
			resources.ApplyResources(this.splitterItem1, "splitterItem1");
			this.splitterItem1.Location = new System.Drawing.Point(319, 29);
			this.splitterItem1.Name = "splitterItem1";
			this.splitterItem1.Size = new System.Drawing.Size(10, 451);
			// 
			// splitterItem2
			// 
			this.splitterItem2.AllowHotTrack = true;
			resources.ApplyResources(this.splitterItem2, "splitterItem2");
			this.splitterItem2.Location = new System.Drawing.Point(0, 199);
			this.splitterItem2.Name = "splitterItem2";
			this.splitterItem2.Size = new System.Drawing.Size(319, 10);
			// 
			// splitterItem3
			// 
			this.splitterItem3.AllowHotTrack = true;
			resources.ApplyResources(this.splitterItem3, "splitterItem3");
			this.splitterItem3.Location = new System.Drawing.Point(655, 29);
			this.splitterItem3.Name = "splitterItem3";
			this.splitterItem3.Size = new System.Drawing.Size(10, 451);
			// 
			// splitterItem4
			// 
			this.splitterItem4.AllowHotTrack = true;
			resources.ApplyResources(this.splitterItem4, "splitterItem4");
			this.splitterItem4.Location = new System.Drawing.Point(0, 480);
			this.splitterItem4.Name = "splitterItem4";
			this.splitterItem4.Size = new System.Drawing.Size(994, 10);
			// 
			// layoutControlItem6
			// 
			this.layoutControlItem6.Control = this.bottomPanelControl;
			resources.ApplyResources(this.layoutControlItem6, "layoutControlItem6");
			this.layoutControlItem6.Location = new System.Drawing.Point(0, 663);
			this.layoutControlItem6.MaxSize = new System.Drawing.Size(0, 40);
			this.layoutControlItem6.MinSize = new System.Drawing.Size(5, 40);
			this.layoutControlItem6.Name = "layoutControlItem6";
			this.layoutControlItem6.Size = new System.Drawing.Size(994, 40);
			this.layoutControlItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem6.TextVisible = false;
			// 
			// layoutControlItem1
			// 
			this.layoutControlItem1.Control = this.groupControl1;
			resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
			this.layoutControlItem1.Location = new System.Drawing.Point(0, 29);
			this.layoutControlItem1.MinSize = new System.Drawing.Size(5, 5);
			this.layoutControlItem1.Name = "layoutControlItem1";
			this.layoutControlItem1.Size = new System.Drawing.Size(319, 170);
			this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem1.TextVisible = false;
			// 
			// layoutControlItem3
			// 
			this.layoutControlItem3.Control = this.groupControl2;
			resources.ApplyResources(this.layoutControlItem3, "layoutControlItem3");
			this.layoutControlItem3.Location = new System.Drawing.Point(329, 29);
			this.layoutControlItem3.MinSize = new System.Drawing.Size(5, 5);
			this.layoutControlItem3.Name = "layoutControlItem3";
			this.layoutControlItem3.Size = new System.Drawing.Size(326, 451);
			this.layoutControlItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem3.TextVisible = false;
			// 
			// layoutControlItem2
			// 
			this.layoutControlItem2.Control = this.groupControl3;
			resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
			this.layoutControlItem2.Location = new System.Drawing.Point(0, 209);
			this.layoutControlItem2.MinSize = new System.Drawing.Size(5, 5);
			this.layoutControlItem2.Name = "layoutControlItem2";
			this.layoutControlItem2.Size = new System.Drawing.Size(319, 271);
			this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem2.TextVisible = false;
			// 
			// layoutControlItem4
			// 
			this.layoutControlItem4.Control = this.groupControl4;
			resources.ApplyResources(this.layoutControlItem4, "layoutControlItem4");
			this.layoutControlItem4.Location = new System.Drawing.Point(665, 29);
			this.layoutControlItem4.MinSize = new System.Drawing.Size(5, 5);
			this.layoutControlItem4.Name = "layoutControlItem4";
			this.layoutControlItem4.Size = new System.Drawing.Size(329, 451);
			this.layoutControlItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem4.TextVisible = false;
			// 
			// layoutControlItem5
			// 
			this.layoutControlItem5.Control = this.groupControl5;
			resources.ApplyResources(this.layoutControlItem5, "layoutControlItem5");
			this.layoutControlItem5.Location = new System.Drawing.Point(0, 490);
			this.layoutControlItem5.Name = "layoutControlItem5";
			this.layoutControlItem5.Size = new System.Drawing.Size(994, 173);
			this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem5.TextVisible = false;
			// 
			// layoutControlGroup2
			// 
			this.layoutControlGroup2.AppearanceGroup.BorderColor = System.Drawing.Color.LightGray;
			this.layoutControlGroup2.AppearanceGroup.Options.UseBorderColor = true;
			this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem7});
			this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
			this.layoutControlGroup2.Name = "layoutControlGroup2";
			this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutControlGroup2.Size = new System.Drawing.Size(994, 29);
			this.layoutControlGroup2.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 0, 2);
			this.layoutControlGroup2.TextVisible = false;
			// 
			// layoutControlItem7
			// 
			this.layoutControlItem7.Control = this.menuStrip1;
			this.layoutControlItem7.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem7.MaxSize = new System.Drawing.Size(0, 25);
			this.layoutControlItem7.MinSize = new System.Drawing.Size(100, 20);
			this.layoutControlItem7.Name = "layoutControlItem7";
			this.layoutControlItem7.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutControlItem7.Size = new System.Drawing.Size(988, 25);
			this.layoutControlItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem7.TextVisible = false;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MappingForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MappingDialog_FormClosing);
			this.Shown += new System.EventHandler(this.MappingForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MappingForm_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.m_subSystemTreeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_blockGridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_blockGridView)).EndInit();
			this.m_signalParamTabControl.ResumeLayout(false);
			this.m_signalTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_signalGridControl)).EndInit();
			this.m_gridViewContextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_signalGridView)).EndInit();
			this.m_paramTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_paramGridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_paramGridView)).EndInit();
			this.m_systemTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_systemParamGridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_systemParamGridView)).EndInit();
			this.gridPanel.ResumeLayout(false);
			this.gridPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_bottomXtraTabControl)).EndInit();
			this.m_bottomXtraTabControl.ResumeLayout(false);
			this.m_allTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_allGridControl)).EndInit();
			this.m_allContextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_allGridView)).EndInit();
			this.m_holdingTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_holdingGridControl)).EndInit();
			this.m_holdContextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_holdingGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
			this.groupControl5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
			this.groupControl4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bottomPanelControl)).EndInit();
			this.bottomPanelControl.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
			this.ResumeLayout(false);

		}
    }
}

#pragma warning disable 1591

namespace SolutionBuilder {
    partial class MainForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.TileItemElement tileItemElement1 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement2 = new DevExpress.XtraEditors.TileItemElement();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            DevExpress.XtraEditors.TileItemElement tileItemElement11 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement15 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement18 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement20 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement21 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement22 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement24 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement28 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement31 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement36 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement38 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement39 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement40 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement41 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement42 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement44 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement50 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement54 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement60 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement62 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement63 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement66 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement67 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement69 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement72 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement73 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement74 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement75 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement76 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement77 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement78 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement79 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement80 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement81 = new DevExpress.XtraEditors.TileItemElement();
            this.tileBar1 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup2 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.tileBarItem1 = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarDropDownBatteries = new DevExpress.XtraBars.Navigation.TileBarDropDownContainer();
            this.tileBar5 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup5 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.tileBarItemBatteryTypes = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemSpecimens = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItem2 = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarDropDownDevices = new DevExpress.XtraBars.Navigation.TileBarDropDownContainer();
            this.tileBar2 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup3 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.btnCyclers = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnChambers = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnChillers = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnCameras = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnCANDevices = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnOther = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnDisplays = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarDropDownDisplays = new DevExpress.XtraBars.Navigation.TileBarDropDownContainer();
            this.tileBar4 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup1 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.tileBarItemLayouts = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemToolbars = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnReports = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemPicklists = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemPlotBuffer = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnTopBar = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnParameters = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemCircuits = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnSettings = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnTests = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarDropDownTests = new DevExpress.XtraBars.Navigation.TileBarDropDownContainer();
            this.tileBar3 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup4 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.tileBarItemSchedules = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemMasterSchedules = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemVCLScripts = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemScripts = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemSetValueTables = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemStepConditions = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemCircuitCalculations = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnLookupTables = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnCalculations = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemDynamicCalc = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemLookup1DTable = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnTestNotes = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnHome = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnDataLogging = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarDropDownDataLogging = new DevExpress.XtraBars.Navigation.TileBarDropDownContainer();
            this.tileBar6 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup6 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.tileBarItemLogOrderLists = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemLogHeaderForms = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemDataLogs = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemBlackBox = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnChannels = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarDropDownChannels = new DevExpress.XtraBars.Navigation.TileBarDropDownContainer();
            this.tileBar7 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup7 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.btnChannelDefinitions = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemLimitGroups = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemInterVars = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnDataQualityGroups = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnControlLoops = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarDropDownControlLoops = new DevExpress.XtraBars.Navigation.TileBarDropDownContainer();
            this.tileBar8 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup8 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.tileBarItemControlModes = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemControlGroups = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItemPIDSettings = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnModules = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarDropDownModules = new DevExpress.XtraBars.Navigation.TileBarDropDownContainer();
            this.tileBar9 = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroup9 = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.btnModulesDevice = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnModulesSpecimen = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnModulesTest = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnModulesUtility = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnModulesOther = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.btnModuleProperties = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.viewHost = new DevExpress.XtraEditors.XtraUserControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.windowsUIButtonPanel1 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel();
            this.tileBarItemPythonCalcs = new DevExpress.XtraBars.Navigation.TileBarItem();
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownBatteries)).BeginInit();
            this.tileBarDropDownBatteries.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownDevices)).BeginInit();
            this.tileBarDropDownDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownDisplays)).BeginInit();
            this.tileBarDropDownDisplays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownTests)).BeginInit();
            this.tileBarDropDownTests.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownDataLogging)).BeginInit();
            this.tileBarDropDownDataLogging.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownChannels)).BeginInit();
            this.tileBarDropDownChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownControlLoops)).BeginInit();
            this.tileBarDropDownControlLoops.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownModules)).BeginInit();
            this.tileBarDropDownModules.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            //
            // tileBar1
            //
            this.tileBar1.AllowSelectedItem = true;
            this.tileBar1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.tileBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tileBar1.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar1.Groups.Add(this.tileBarGroup2);
            this.tileBar1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tileBar1.Location = new System.Drawing.Point(0, 0);
            this.tileBar1.MaxId = 13;
            this.tileBar1.Name = "tileBar1";
            this.tileBar1.Padding = new System.Windows.Forms.Padding(22, 0, 22, 0);
            this.tileBar1.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar1.SelectionBorderWidth = 2;
            this.tileBar1.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar1.Size = new System.Drawing.Size(1284, 85);
            this.tileBar1.TabIndex = 0;
            this.tileBar1.Text = "tileBar1";
            //
            // tileBarGroup2
            //
            this.tileBarGroup2.Items.Add(this.tileBarItem1);
            this.tileBarGroup2.Items.Add(this.tileBarItem2);
            this.tileBarGroup2.Items.Add(this.btnDisplays);
            this.tileBarGroup2.Items.Add(this.btnParameters);
            this.tileBarGroup2.Items.Add(this.tileBarItemCircuits);
            this.tileBarGroup2.Items.Add(this.btnSettings);
            this.tileBarGroup2.Items.Add(this.btnTests);
            this.tileBarGroup2.Items.Add(this.btnTestNotes);
            this.tileBarGroup2.Items.Add(this.btnHome);
            this.tileBarGroup2.Items.Add(this.btnDataLogging);
            this.tileBarGroup2.Items.Add(this.btnChannels);
            this.tileBarGroup2.Items.Add(this.btnControlLoops);
            this.tileBarGroup2.Items.Add(this.btnModules);
            this.tileBarGroup2.Items.Add(this.btnModuleProperties);
            this.tileBarGroup2.Name = "tileBarGroup2";
            //
            // tileBarItem1
            //
            this.tileBarItem1.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarItem1.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tileBarItem1.AppearanceItem.Normal.Options.UseBackColor = true;
            this.tileBarItem1.AppearanceItem.Normal.Options.UseFont = true;
            this.tileBarItem1.DropDownControl = this.tileBarDropDownBatteries;
            this.tileBarItem1.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement1.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image2")));
            tileItemElement1.Text = "Batteries";
            this.tileBarItem1.Elements.Add(tileItemElement1);
            this.tileBarItem1.Id = 1;
            this.tileBarItem1.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItem1.Name = "tileBarItem1";
            //
            // tileBarDropDownBatteries
            //
            this.tileBarDropDownBatteries.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarDropDownBatteries.Appearance.Options.UseBackColor = true;
            this.tileBarDropDownBatteries.Controls.Add(this.tileBar5);
            this.tileBarDropDownBatteries.Location = new System.Drawing.Point(27, 520);
            this.tileBarDropDownBatteries.Name = "tileBarDropDownBatteries";
            this.tileBarDropDownBatteries.Size = new System.Drawing.Size(958, 100);
            this.tileBarDropDownBatteries.TabIndex = 13;
            //
            // tileBar5
            //
            this.tileBar5.AllowSelectedItem = true;
            this.tileBar5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileBar5.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar5.Groups.Add(this.tileBarGroup5);
            this.tileBar5.IndentBetweenGroups = 0;
            this.tileBar5.ItemSize = 40;
            this.tileBar5.Location = new System.Drawing.Point(0, 0);
            this.tileBar5.MaxId = 5;
            this.tileBar5.Name = "tileBar5";
            this.tileBar5.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar5.Size = new System.Drawing.Size(958, 100);
            this.tileBar5.TabIndex = 1;
            this.tileBar5.Text = "tileBar5";
            //
            // tileBarGroup5
            //
            this.tileBarGroup5.Items.Add(this.tileBarItemBatteryTypes);
            this.tileBarGroup5.Items.Add(this.tileBarItemSpecimens);
            this.tileBarGroup5.Name = "tileBarGroup5";
            //
            // tileBarItemBatteryTypes
            //
            this.tileBarItemBatteryTypes.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement2.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            tileItemElement2.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement2.Text = "Types";
            this.tileBarItemBatteryTypes.Elements.Add(tileItemElement2);
            this.tileBarItemBatteryTypes.Id = 0;
            this.tileBarItemBatteryTypes.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemBatteryTypes.Name = "tileBarItemBatteryTypes";
            //
            // tileBarItemSpecimens
            //
            this.tileBarItemSpecimens.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement11.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image1")));
            tileItemElement11.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement11.Text = "Specimens";
            this.tileBarItemSpecimens.Elements.Add(tileItemElement11);
            this.tileBarItemSpecimens.Id = 1;
            this.tileBarItemSpecimens.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemSpecimens.Name = "tileBarItemSpecimens";
            //
            // tileBarItem2
            //
            this.tileBarItem2.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.tileBarItem2.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarItem2.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tileBarItem2.AppearanceItem.Normal.Options.UseBackColor = true;
            this.tileBarItem2.AppearanceItem.Normal.Options.UseFont = true;
            this.tileBarItem2.DropDownControl = this.tileBarDropDownDevices;
            this.tileBarItem2.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement15.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image9")));
            tileItemElement15.Text = "Devices";
            this.tileBarItem2.Elements.Add(tileItemElement15);
            this.tileBarItem2.Id = 2;
            this.tileBarItem2.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItem2.Name = "tileBarItem2";
            //
            // tileBarDropDownDevices
            //
            this.tileBarDropDownDevices.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarDropDownDevices.Appearance.Options.UseBackColor = true;
            this.tileBarDropDownDevices.Controls.Add(this.tileBar2);
            this.tileBarDropDownDevices.Location = new System.Drawing.Point(27, 146);
            this.tileBarDropDownDevices.Name = "tileBarDropDownDevices";
            this.tileBarDropDownDevices.Size = new System.Drawing.Size(958, 100);
            this.tileBarDropDownDevices.TabIndex = 1;
            //
            // tileBar2
            //
            this.tileBar2.AllowSelectedItem = true;
            this.tileBar2.AppearanceGroupText.ForeColor = System.Drawing.Color.White;
            this.tileBar2.AppearanceGroupText.Options.UseForeColor = true;
            this.tileBar2.AppearanceItem.Hovered.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tileBar2.AppearanceItem.Hovered.BorderColor = System.Drawing.SystemColors.HotTrack;
            this.tileBar2.AppearanceItem.Hovered.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
            this.tileBar2.AppearanceItem.Hovered.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar2.AppearanceItem.Hovered.Options.UseBackColor = true;
            this.tileBar2.AppearanceItem.Hovered.Options.UseBorderColor = true;
            this.tileBar2.AppearanceItem.Hovered.Options.UseFont = true;
            this.tileBar2.AppearanceItem.Hovered.Options.UseForeColor = true;
            this.tileBar2.AppearanceItem.Normal.BackColor = System.Drawing.Color.White;
            this.tileBar2.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            this.tileBar2.AppearanceItem.Normal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar2.AppearanceItem.Normal.Options.UseBackColor = true;
            this.tileBar2.AppearanceItem.Normal.Options.UseFont = true;
            this.tileBar2.AppearanceItem.Normal.Options.UseForeColor = true;
            this.tileBar2.AppearanceItem.Pressed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(209)))), ((int)(((byte)(236)))));
            this.tileBar2.AppearanceItem.Pressed.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
            this.tileBar2.AppearanceItem.Pressed.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar2.AppearanceItem.Pressed.Options.UseBackColor = true;
            this.tileBar2.AppearanceItem.Pressed.Options.UseFont = true;
            this.tileBar2.AppearanceItem.Pressed.Options.UseForeColor = true;
            this.tileBar2.AppearanceItem.Selected.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(209)))), ((int)(((byte)(236)))));
            this.tileBar2.AppearanceItem.Selected.BorderColor = System.Drawing.SystemColors.Desktop;
            this.tileBar2.AppearanceItem.Selected.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
            this.tileBar2.AppearanceItem.Selected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar2.AppearanceItem.Selected.Options.UseBackColor = true;
            this.tileBar2.AppearanceItem.Selected.Options.UseBorderColor = true;
            this.tileBar2.AppearanceItem.Selected.Options.UseFont = true;
            this.tileBar2.AppearanceItem.Selected.Options.UseForeColor = true;
            this.tileBar2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileBar2.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar2.Groups.Add(this.tileBarGroup3);
            this.tileBar2.IndentBetweenGroups = 0;
            this.tileBar2.ItemSize = 40;
            this.tileBar2.Location = new System.Drawing.Point(0, 0);
            this.tileBar2.MaxId = 7;
            this.tileBar2.Name = "tileBar2";
            this.tileBar2.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar2.Size = new System.Drawing.Size(958, 100);
            this.tileBar2.TabIndex = 1;
            this.tileBar2.Text = "tileBar2";
            //
            // tileBarGroup3
            //
            this.tileBarGroup3.Items.Add(this.btnCyclers);
            this.tileBarGroup3.Items.Add(this.btnChambers);
            this.tileBarGroup3.Items.Add(this.btnChillers);
            this.tileBarGroup3.Items.Add(this.btnCameras);
            this.tileBarGroup3.Items.Add(this.btnCANDevices);
            this.tileBarGroup3.Items.Add(this.btnOther);
            this.tileBarGroup3.Name = "tileBarGroup3";
            //
            // btnCyclers
            //
            this.btnCyclers.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement18.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image3")));
            tileItemElement18.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement18.Text = "Cyclers";
            this.btnCyclers.Elements.Add(tileItemElement18);
            this.btnCyclers.Id = 0;
            this.btnCyclers.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnCyclers.Name = "btnCyclers";
            //
            // btnChambers
            //
            this.btnChambers.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement20.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image4")));
            tileItemElement20.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement20.Text = "Chambers";
            this.btnChambers.Elements.Add(tileItemElement20);
            this.btnChambers.Id = 1;
            this.btnChambers.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnChambers.Name = "btnChambers";
            //
            // btnChillers
            //
            this.btnChillers.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement21.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image5")));
            tileItemElement21.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement21.Text = "Chillers";
            this.btnChillers.Elements.Add(tileItemElement21);
            this.btnChillers.Id = 2;
            this.btnChillers.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnChillers.Name = "btnChillers";
            //
            // btnCameras
            //
            this.btnCameras.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement22.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image6")));
            tileItemElement22.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement22.Text = "Cameras";
            this.btnCameras.Elements.Add(tileItemElement22);
            this.btnCameras.Id = 3;
            this.btnCameras.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnCameras.Name = "btnCameras";
            //
            // btnCANDevices
            //
            this.btnCANDevices.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement24.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image7")));
            tileItemElement24.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement24.Text = "CAN Devices";
            this.btnCANDevices.Elements.Add(tileItemElement24);
            this.btnCANDevices.Id = 4;
            this.btnCANDevices.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnCANDevices.Name = "btnCANDevices";
            //
            // btnOther
            //
            this.btnOther.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement28.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image8")));
            tileItemElement28.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement28.Text = "Other";
            this.btnOther.Elements.Add(tileItemElement28);
            this.btnOther.Id = 6;
            this.btnOther.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnOther.Name = "btnOther";
            //
            // btnDisplays
            //
            this.btnDisplays.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnDisplays.AppearanceItem.Normal.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnDisplays.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDisplays.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnDisplays.AppearanceItem.Normal.Options.UseFont = true;
            this.btnDisplays.DropDownControl = this.tileBarDropDownDisplays;
            this.btnDisplays.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement31.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image16")));
            tileItemElement31.Text = "Displays";
            this.btnDisplays.Elements.Add(tileItemElement31);
            this.btnDisplays.Id = 3;
            this.btnDisplays.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnDisplays.Name = "btnDisplays";
            this.btnDisplays.ShowItemShadow = DevExpress.Utils.DefaultBoolean.False;
            //
            // tileBarDropDownDisplays
            //
            this.tileBarDropDownDisplays.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarDropDownDisplays.Appearance.Options.UseBackColor = true;
            this.tileBarDropDownDisplays.Controls.Add(this.tileBar4);
            this.tileBarDropDownDisplays.Location = new System.Drawing.Point(27, 276);
            this.tileBarDropDownDisplays.Name = "tileBarDropDownDisplays";
            this.tileBarDropDownDisplays.Size = new System.Drawing.Size(958, 100);
            this.tileBarDropDownDisplays.TabIndex = 2;
            //
            // tileBar4
            //
            this.tileBar4.AllowSelectedItem = true;
            this.tileBar4.AppearanceGroupText.ForeColor = System.Drawing.Color.White;
            this.tileBar4.AppearanceGroupText.Options.UseForeColor = true;
            this.tileBar4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileBar4.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar4.Groups.Add(this.tileBarGroup1);
            this.tileBar4.IndentBetweenGroups = 0;
            this.tileBar4.ItemSize = 40;
            this.tileBar4.Location = new System.Drawing.Point(0, 0);
            this.tileBar4.MaxId = 7;
            this.tileBar4.Name = "tileBar4";
            this.tileBar4.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar4.Size = new System.Drawing.Size(958, 100);
            this.tileBar4.TabIndex = 1;
            this.tileBar4.Text = "tileBar4";
            //
            // tileBarGroup1
            //
            this.tileBarGroup1.Items.Add(this.tileBarItemLayouts);
            this.tileBarGroup1.Items.Add(this.tileBarItemToolbars);
            this.tileBarGroup1.Items.Add(this.btnReports);
            this.tileBarGroup1.Items.Add(this.tileBarItemPicklists);
            this.tileBarGroup1.Items.Add(this.tileBarItemPlotBuffer);
            this.tileBarGroup1.Items.Add(this.btnTopBar);
            this.tileBarGroup1.Name = "tileBarGroup1";
            //
            // tileBarItemLayouts
            //
            this.tileBarItemLayouts.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement36.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image10")));
            tileItemElement36.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement36.Text = "Layouts";
            this.tileBarItemLayouts.Elements.Add(tileItemElement36);
            this.tileBarItemLayouts.Id = 0;
            this.tileBarItemLayouts.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemLayouts.Name = "tileBarItemLayouts";
            //
            // tileBarItemToolbars
            //
            this.tileBarItemToolbars.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement38.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image11")));
            tileItemElement38.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement38.Text = "Toolbars";
            this.tileBarItemToolbars.Elements.Add(tileItemElement38);
            this.tileBarItemToolbars.Id = 6;
            this.tileBarItemToolbars.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemToolbars.Name = "tileBarItemToolbars";
            //
            // btnReports
            //
            this.btnReports.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement39.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image12")));
            tileItemElement39.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement39.Text = "Reports";
            this.btnReports.Elements.Add(tileItemElement39);
            this.btnReports.Id = 1;
            this.btnReports.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnReports.Name = "btnReports";
            //
            // tileBarItemPicklists
            //
            this.tileBarItemPicklists.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement40.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image13")));
            tileItemElement40.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement40.Text = "Picklists";
            this.tileBarItemPicklists.Elements.Add(tileItemElement40);
            this.tileBarItemPicklists.Id = 2;
            this.tileBarItemPicklists.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemPicklists.Name = "tileBarItemPicklists";
            //
            // tileBarItemPlotBuffer
            //
            this.tileBarItemPlotBuffer.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement41.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image14")));
            tileItemElement41.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement41.Text = "Plot Buffer";
            this.tileBarItemPlotBuffer.Elements.Add(tileItemElement41);
            this.tileBarItemPlotBuffer.Id = 48;
            this.tileBarItemPlotBuffer.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemPlotBuffer.Name = "tileBarItemPlotBuffer";
            //
            // btnTopBar
            //
            this.btnTopBar.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement42.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image15")));
            tileItemElement42.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement42.Text = "TopBar";
            this.btnTopBar.Elements.Add(tileItemElement42);
            this.btnTopBar.Id = 6;
            this.btnTopBar.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnTopBar.Name = "btnTopBar";
            //
            // btnParameters
            //
            this.btnParameters.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnParameters.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnParameters.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnParameters.AppearanceItem.Normal.Options.UseFont = true;
            this.btnParameters.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement44.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image17")));
            tileItemElement44.Text = "Parameters";
            this.btnParameters.Elements.Add(tileItemElement44);
            this.btnParameters.Id = 4;
            this.btnParameters.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnParameters.Name = "btnParameters";
            //
            // tileBarItemCircuits
            //
            this.tileBarItemCircuits.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarItemCircuits.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tileBarItemCircuits.AppearanceItem.Normal.Options.UseBackColor = true;
            this.tileBarItemCircuits.AppearanceItem.Normal.Options.UseFont = true;
            this.tileBarItemCircuits.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement50.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image18")));
            tileItemElement50.Text = "Circuits";
            this.tileBarItemCircuits.Elements.Add(tileItemElement50);
            this.tileBarItemCircuits.Id = 5;
            this.tileBarItemCircuits.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemCircuits.Name = "tileBarItemCircuits";
            //
            // btnSettings
            //
            this.btnSettings.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnSettings.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSettings.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnSettings.AppearanceItem.Normal.Options.UseFont = true;
            this.btnSettings.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement54.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image19")));
            tileItemElement54.Text = "Settings";
            this.btnSettings.Elements.Add(tileItemElement54);
            this.btnSettings.Id = 5;
            this.btnSettings.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Visible = false;
            //
            // btnTests
            //
            this.btnTests.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnTests.AppearanceItem.Normal.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnTests.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTests.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnTests.AppearanceItem.Normal.Options.UseFont = true;
            this.btnTests.DropDownControl = this.tileBarDropDownTests;
            this.btnTests.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement60.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image31")));
            tileItemElement60.Text = "Tests";
            this.btnTests.Elements.Add(tileItemElement60);
            this.btnTests.Id = 6;
            this.btnTests.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnTests.Name = "btnTests";
            //
            // tileBarDropDownTests
            //
            this.tileBarDropDownTests.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarDropDownTests.Appearance.Options.UseBackColor = true;
            this.tileBarDropDownTests.Controls.Add(this.tileBar3);
            this.tileBarDropDownTests.Location = new System.Drawing.Point(27, 404);
            this.tileBarDropDownTests.Name = "tileBarDropDownTests";
            this.tileBarDropDownTests.Size = new System.Drawing.Size(1231, 100);
            this.tileBarDropDownTests.TabIndex = 8;
            //
            // tileBar3
            //
            this.tileBar3.AllowSelectedItem = true;
            this.tileBar3.AppearanceGroupText.ForeColor = System.Drawing.Color.White;
            this.tileBar3.AppearanceGroupText.Options.UseForeColor = true;
            this.tileBar3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileBar3.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar3.Groups.Add(this.tileBarGroup4);
            this.tileBar3.IndentBetweenGroups = 0;
            this.tileBar3.ItemSize = 40;
            this.tileBar3.Location = new System.Drawing.Point(0, 0);
            this.tileBar3.MaxId = 14;
            this.tileBar3.Name = "tileBar3";
            this.tileBar3.Position = 856;
            this.tileBar3.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar3.Size = new System.Drawing.Size(1231, 100);
            this.tileBar3.TabIndex = 1;
            this.tileBar3.Text = "tileBar3";
            //
            // tileBarGroup4
            //
            this.tileBarGroup4.Items.Add(this.tileBarItemSchedules);
            this.tileBarGroup4.Items.Add(this.tileBarItemMasterSchedules);
            this.tileBarGroup4.Items.Add(this.tileBarItemVCLScripts);
            this.tileBarGroup4.Items.Add(this.tileBarItemScripts);
            this.tileBarGroup4.Items.Add(this.tileBarItemSetValueTables);
            this.tileBarGroup4.Items.Add(this.tileBarItemStepConditions);
            this.tileBarGroup4.Items.Add(this.tileBarItemCircuitCalculations);
            this.tileBarGroup4.Items.Add(this.btnLookupTables);
            this.tileBarGroup4.Items.Add(this.btnCalculations);
            this.tileBarGroup4.Items.Add(this.tileBarItemDynamicCalc);
            this.tileBarGroup4.Items.Add(this.tileBarItemPythonCalcs);
            this.tileBarGroup4.Items.Add(this.tileBarItemLookup1DTable);
            this.tileBarGroup4.Name = "tileBarGroup4";
            //
            // tileBarItemSchedules
            //
            this.tileBarItemSchedules.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement62.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image20")));
            tileItemElement62.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement62.Text = "Schedules";
            this.tileBarItemSchedules.Elements.Add(tileItemElement62);
            this.tileBarItemSchedules.Id = 0;
            this.tileBarItemSchedules.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemSchedules.Name = "tileBarItemSchedules";
            //
            // tileBarItemMasterSchedules
            //
            this.tileBarItemMasterSchedules.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement63.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image21")));
            tileItemElement63.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement63.Text = "Master Schedules";
            this.tileBarItemMasterSchedules.Elements.Add(tileItemElement63);
            this.tileBarItemMasterSchedules.Id = 1;
            this.tileBarItemMasterSchedules.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemMasterSchedules.Name = "tileBarItemMasterSchedules";
            //
            // tileBarItemVCLScripts
            //
            this.tileBarItemVCLScripts.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement66.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image22")));
            tileItemElement66.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement66.Text = "Procedures";
            this.tileBarItemVCLScripts.Elements.Add(tileItemElement66);
            this.tileBarItemVCLScripts.Id = 9;
            this.tileBarItemVCLScripts.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemVCLScripts.Name = "tileBarItemVCLScripts";
            //
            // tileBarItemScripts
            //
            this.tileBarItemScripts.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement67.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image23")));
            tileItemElement67.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement67.Text = "Scripts";
            this.tileBarItemScripts.Elements.Add(tileItemElement67);
            this.tileBarItemScripts.Id = 2;
            this.tileBarItemScripts.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemScripts.Name = "tileBarItemScripts";
            //
            // tileBarItemSetValueTables
            //
            this.tileBarItemSetValueTables.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement69.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image24")));
            tileItemElement69.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement69.Text = "Set Value Tables";
            this.tileBarItemSetValueTables.Elements.Add(tileItemElement69);
            this.tileBarItemSetValueTables.Id = 6;
            this.tileBarItemSetValueTables.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemSetValueTables.Name = "tileBarItemSetValueTables";
            //
            // tileBarItemStepConditions
            //
            this.tileBarItemStepConditions.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement72.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image25")));
            tileItemElement72.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement72.Text = "Step Conditions";
            this.tileBarItemStepConditions.Elements.Add(tileItemElement72);
            this.tileBarItemStepConditions.Id = 7;
            this.tileBarItemStepConditions.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemStepConditions.Name = "tileBarItemStepConditions";
            //
            // tileBarItemCircuitCalculations
            //
            this.tileBarItemCircuitCalculations.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement73.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image26")));
            tileItemElement73.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement73.Text = "Circuit Calculations";
            this.tileBarItemCircuitCalculations.Elements.Add(tileItemElement73);
            this.tileBarItemCircuitCalculations.Id = 8;
            this.tileBarItemCircuitCalculations.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemCircuitCalculations.Name = "tileBarItemCircuitCalculations";
            //
            // btnLookupTables
            //
            this.btnLookupTables.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement74.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image27")));
            tileItemElement74.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement74.Text = "Map Tables";
            this.btnLookupTables.Elements.Add(tileItemElement74);
            this.btnLookupTables.Id = 9;
            this.btnLookupTables.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnLookupTables.Name = "btnLookupTables";
            //
            // btnCalculations
            //
            this.btnCalculations.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement75.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image28")));
            tileItemElement75.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement75.Text = "Calculations";
            this.btnCalculations.Elements.Add(tileItemElement75);
            this.btnCalculations.Id = 11;
            this.btnCalculations.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnCalculations.Name = "btnCalculations";
            //
            // tileBarItemDynamicCalc
            //
            this.tileBarItemDynamicCalc.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement76.Text = "Dynamic Calcs";
            this.tileBarItemDynamicCalc.Elements.Add(tileItemElement76);
            this.tileBarItemDynamicCalc.Id = 10;
            this.tileBarItemDynamicCalc.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemDynamicCalc.Name = "tileBarItemDynamicCalc";
            //
            // tileBarItemLookup1DTable
            //
            this.tileBarItemLookup1DTable.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement77.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image30")));
            tileItemElement77.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement77.Text = "Lookup Tables";
            this.tileBarItemLookup1DTable.Elements.Add(tileItemElement77);
            this.tileBarItemLookup1DTable.Id = 12;
            this.tileBarItemLookup1DTable.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemLookup1DTable.Name = "tileBarItemLookup1DTable";
            //
            // btnTestNotes
            //
            this.btnTestNotes.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnTestNotes.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTestNotes.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnTestNotes.AppearanceItem.Normal.Options.UseFont = true;
            this.btnTestNotes.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement78.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image32")));
            tileItemElement78.Text = "Test Notes";
            this.btnTestNotes.Elements.Add(tileItemElement78);
            this.btnTestNotes.Id = 7;
            this.btnTestNotes.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnTestNotes.Name = "btnTestNotes";
            //
            // btnHome
            //
            this.btnHome.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement79.Text = "Home";
            this.btnHome.Elements.Add(tileItemElement79);
            this.btnHome.Id = 8;
            this.btnHome.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnHome.Name = "btnHome";
            this.btnHome.Visible = false;
            this.btnHome.ItemClick += new DevExpress.XtraEditors.TileItemClickEventHandler(this.btnHome_ItemClick);
            //
            // btnDataLogging
            //
            this.btnDataLogging.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnDataLogging.AppearanceItem.Normal.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnDataLogging.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDataLogging.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnDataLogging.AppearanceItem.Normal.Options.UseFont = true;
            this.btnDataLogging.DropDownControl = this.tileBarDropDownDataLogging;
            this.btnDataLogging.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement80.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image37")));
            tileItemElement80.Text = "Data Logging";
            this.btnDataLogging.Elements.Add(tileItemElement80);
            this.btnDataLogging.Id = 9;
            this.btnDataLogging.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnDataLogging.Name = "btnDataLogging";
            //
            // tileBarDropDownDataLogging
            //
            this.tileBarDropDownDataLogging.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarDropDownDataLogging.Appearance.Options.UseBackColor = true;
            this.tileBarDropDownDataLogging.Controls.Add(this.tileBar6);
            this.tileBarDropDownDataLogging.Location = new System.Drawing.Point(27, 638);
            this.tileBarDropDownDataLogging.Name = "tileBarDropDownDataLogging";
            this.tileBarDropDownDataLogging.Size = new System.Drawing.Size(1231, 100);
            this.tileBarDropDownDataLogging.TabIndex = 9;
            //
            // tileBar6
            //
            this.tileBar6.AllowSelectedItem = true;
            this.tileBar6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileBar6.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar6.Groups.Add(this.tileBarGroup6);
            this.tileBar6.IndentBetweenGroups = 0;
            this.tileBar6.ItemSize = 40;
            this.tileBar6.Location = new System.Drawing.Point(0, 0);
            this.tileBar6.MaxId = 7;
            this.tileBar6.Name = "tileBar6";
            this.tileBar6.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar6.Size = new System.Drawing.Size(1231, 100);
            this.tileBar6.TabIndex = 28;
            this.tileBar6.Text = "tileBar6";
            //
            // tileBarGroup6
            //
            this.tileBarGroup6.Items.Add(this.tileBarItemLogOrderLists);
            this.tileBarGroup6.Items.Add(this.tileBarItemLogHeaderForms);
            this.tileBarGroup6.Items.Add(this.tileBarItemDataLogs);
            this.tileBarGroup6.Items.Add(this.tileBarItemBlackBox);
            this.tileBarGroup6.Name = "tileBarGroup6";
            //
            // tileBarItemLogOrderLists
            //
            this.tileBarItemLogOrderLists.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement81.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image33")));
            tileItemElement81.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement81.Text = "Log Order Lists";
            this.tileBarItemLogOrderLists.Elements.Add(tileItemElement81);
            this.tileBarItemLogOrderLists.Id = 3;
            this.tileBarItemLogOrderLists.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemLogOrderLists.Name = "tileBarItemLogOrderLists";
            //
            // tileBarItemLogHeaderForms
            //
            this.tileBarItemLogHeaderForms.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement83 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement83.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image34")));
            tileItemElement83.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement83.Text = "Log Header Forms";
            this.tileBarItemLogHeaderForms.Elements.Add(tileItemElement83);
            this.tileBarItemLogHeaderForms.Id = 11;
            this.tileBarItemLogHeaderForms.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemLogHeaderForms.Name = "tileBarItemLogHeaderForms";
            //
            // tileBarItemDataLogs
            //
            this.tileBarItemDataLogs.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement87 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement87.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image35")));
            tileItemElement87.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement87.Text = "Data Logs";
            this.tileBarItemDataLogs.Elements.Add(tileItemElement87);
            this.tileBarItemDataLogs.Id = 5;
            this.tileBarItemDataLogs.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemDataLogs.Name = "tileBarItemDataLogs";
            //
            // tileBarItemBlackBox
            //
            this.tileBarItemBlackBox.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement89 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement89.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image36")));
            tileItemElement89.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement89.Text = "Blackbox Settings";
            this.tileBarItemBlackBox.Elements.Add(tileItemElement89);
            this.tileBarItemBlackBox.Id = 6;
            this.tileBarItemBlackBox.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemBlackBox.Name = "tileBarItemBlackBox";
            //
            // btnChannels
            //
            this.btnChannels.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnChannels.AppearanceItem.Normal.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnChannels.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChannels.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnChannels.AppearanceItem.Normal.Options.UseFont = true;
            this.btnChannels.DropDownControl = this.tileBarDropDownChannels;
            this.btnChannels.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement91 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement91.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image42")));
            tileItemElement91.Text = "Channels";
            this.btnChannels.Elements.Add(tileItemElement91);
            this.btnChannels.Id = 10;
            this.btnChannels.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnChannels.Name = "btnChannels";
            //
            // tileBarDropDownChannels
            //
            this.tileBarDropDownChannels.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarDropDownChannels.Appearance.Options.UseBackColor = true;
            this.tileBarDropDownChannels.Controls.Add(this.tileBar7);
            this.tileBarDropDownChannels.Location = new System.Drawing.Point(27, 754);
            this.tileBarDropDownChannels.Name = "tileBarDropDownChannels";
            this.tileBarDropDownChannels.Size = new System.Drawing.Size(1231, 100);
            this.tileBarDropDownChannels.TabIndex = 28;
            //
            // tileBar7
            //
            this.tileBar7.AllowSelectedItem = true;
            this.tileBar7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileBar7.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar7.Groups.Add(this.tileBarGroup7);
            this.tileBar7.IndentBetweenGroups = 0;
            this.tileBar7.ItemSize = 40;
            this.tileBar7.Location = new System.Drawing.Point(0, 0);
            this.tileBar7.MaxId = 7;
            this.tileBar7.Name = "tileBar7";
            this.tileBar7.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar7.Size = new System.Drawing.Size(1231, 100);
            this.tileBar7.TabIndex = 28;
            this.tileBar7.Text = "tileBar7";
            //
            // tileBarGroup7
            //
            this.tileBarGroup7.Items.Add(this.btnChannelDefinitions);
            this.tileBarGroup7.Items.Add(this.tileBarItemLimitGroups);
            this.tileBarGroup7.Items.Add(this.tileBarItemInterVars);
            this.tileBarGroup7.Items.Add(this.btnDataQualityGroups);
            this.tileBarGroup7.Name = "tileBarGroup7";
            //
            // btnChannelDefinitions
            //
            this.btnChannelDefinitions.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement95 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement95.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image38")));
            tileItemElement95.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement95.Text = "Definitions";
            this.btnChannelDefinitions.Elements.Add(tileItemElement95);
            this.btnChannelDefinitions.Id = 3;
            this.btnChannelDefinitions.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnChannelDefinitions.Name = "btnChannelDefinitions";
            //
            // tileBarItemLimitGroups
            //
            this.tileBarItemLimitGroups.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement97 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement97.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image39")));
            tileItemElement97.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement97.Text = "Limit Groups";
            this.tileBarItemLimitGroups.Elements.Add(tileItemElement97);
            this.tileBarItemLimitGroups.Id = 11;
            this.tileBarItemLimitGroups.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemLimitGroups.Name = "tileBarItemLimitGroups";
            //
            // tileBarItemInterVars
            //
            this.tileBarItemInterVars.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement101 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement101.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image40")));
            tileItemElement101.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement101.Text = "Internal Variables";
            this.tileBarItemInterVars.Elements.Add(tileItemElement101);
            this.tileBarItemInterVars.Id = 5;
            this.tileBarItemInterVars.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemInterVars.Name = "tileBarItemInterVars";
            //
            // btnDataQualityGroups
            //
            this.btnDataQualityGroups.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement103 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement103.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image41")));
            tileItemElement103.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement103.Text = "Data Quality Groups";
            this.btnDataQualityGroups.Elements.Add(tileItemElement103);
            this.btnDataQualityGroups.Id = 6;
            this.btnDataQualityGroups.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnDataQualityGroups.Name = "btnDataQualityGroups";
            //
            // btnControlLoops
            //
            this.btnControlLoops.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnControlLoops.AppearanceItem.Normal.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnControlLoops.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnControlLoops.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnControlLoops.AppearanceItem.Normal.Options.UseFont = true;
            this.btnControlLoops.DropDownControl = this.tileBarDropDownControlLoops;
            this.btnControlLoops.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement105 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement105.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image46")));
            tileItemElement105.Text = "Control Loops";
            this.btnControlLoops.Elements.Add(tileItemElement105);
            this.btnControlLoops.Id = 11;
            this.btnControlLoops.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnControlLoops.Name = "btnControlLoops";
            //
            // tileBarDropDownControlLoops
            //
            this.tileBarDropDownControlLoops.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarDropDownControlLoops.Appearance.Options.UseBackColor = true;
            this.tileBarDropDownControlLoops.Controls.Add(this.tileBar8);
            this.tileBarDropDownControlLoops.Location = new System.Drawing.Point(27, 870);
            this.tileBarDropDownControlLoops.Name = "tileBarDropDownControlLoops";
            this.tileBarDropDownControlLoops.Size = new System.Drawing.Size(1231, 100);
            this.tileBarDropDownControlLoops.TabIndex = 29;
            //
            // tileBar8
            //
            this.tileBar8.AllowSelectedItem = true;
            this.tileBar8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileBar8.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar8.Groups.Add(this.tileBarGroup8);
            this.tileBar8.IndentBetweenGroups = 0;
            this.tileBar8.ItemSize = 40;
            this.tileBar8.Location = new System.Drawing.Point(0, 0);
            this.tileBar8.MaxId = 6;
            this.tileBar8.Name = "tileBar8";
            this.tileBar8.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar8.Size = new System.Drawing.Size(1231, 100);
            this.tileBar8.TabIndex = 33;
            this.tileBar8.Text = "tileBar8";
            //
            // tileBarGroup8
            //
            this.tileBarGroup8.Items.Add(this.tileBarItemControlModes);
            this.tileBarGroup8.Items.Add(this.tileBarItemControlGroups);
            this.tileBarGroup8.Items.Add(this.tileBarItemPIDSettings);
            this.tileBarGroup8.Name = "tileBarGroup8";
            //
            // tileBarItemControlModes
            //
            this.tileBarItemControlModes.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement107 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement107.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image43")));
            tileItemElement107.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement107.Text = "Control Modes";
            this.tileBarItemControlModes.Elements.Add(tileItemElement107);
            this.tileBarItemControlModes.Id = 3;
            this.tileBarItemControlModes.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemControlModes.Name = "tileBarItemControlModes";
            //
            // tileBarItemControlGroups
            //
            this.tileBarItemControlGroups.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement109 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement109.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image44")));
            tileItemElement109.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement109.Text = "Control Groups";
            this.tileBarItemControlGroups.Elements.Add(tileItemElement109);
            this.tileBarItemControlGroups.Id = 11;
            this.tileBarItemControlGroups.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemControlGroups.Name = "tileBarItemControlGroups";
            //
            // tileBarItemPIDSettings
            //
            this.tileBarItemPIDSettings.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement111 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement111.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image45")));
            tileItemElement111.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement111.Text = "PID Settings";
            this.tileBarItemPIDSettings.Elements.Add(tileItemElement111);
            this.tileBarItemPIDSettings.Id = 5;
            this.tileBarItemPIDSettings.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemPIDSettings.Name = "tileBarItemPIDSettings";
            //
            // btnModules
            //
            this.btnModules.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.btnModules.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.btnModules.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnModules.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnModules.AppearanceItem.Normal.Options.UseFont = true;
            this.btnModules.DropDownControl = this.tileBarDropDownModules;
            this.btnModules.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement113 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement113.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image52")));
            tileItemElement113.Text = "Modules";
            this.btnModules.Elements.Add(tileItemElement113);
            this.btnModules.Id = 12;
            this.btnModules.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnModules.Name = "btnModules";
            //
            // tileBarDropDownModules
            //
            this.tileBarDropDownModules.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBarDropDownModules.Appearance.Options.UseBackColor = true;
            this.tileBarDropDownModules.Controls.Add(this.tileBar9);
            this.tileBarDropDownModules.Location = new System.Drawing.Point(82, 252);
            this.tileBarDropDownModules.Name = "tileBarDropDownModules";
            this.tileBarDropDownModules.Size = new System.Drawing.Size(958, 100);
            this.tileBarDropDownModules.TabIndex = 34;
            //
            // tileBar9
            //
            this.tileBar9.AllowSelectedItem = true;
            this.tileBar9.AppearanceGroupText.ForeColor = System.Drawing.Color.White;
            this.tileBar9.AppearanceGroupText.Options.UseForeColor = true;
            this.tileBar9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.tileBar9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileBar9.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar9.Groups.Add(this.tileBarGroup9);
            this.tileBar9.IndentBetweenGroups = 0;
            this.tileBar9.ItemSize = 40;
            this.tileBar9.Location = new System.Drawing.Point(0, 0);
            this.tileBar9.MaxId = 7;
            this.tileBar9.Name = "tileBar9";
            this.tileBar9.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar9.Size = new System.Drawing.Size(958, 100);
            this.tileBar9.TabIndex = 1;
            this.tileBar9.Text = "tileBar9";
            //
            // tileBarGroup9
            //
            this.tileBarGroup9.Items.Add(this.btnModulesDevice);
            this.tileBarGroup9.Items.Add(this.btnModulesSpecimen);
            this.tileBarGroup9.Items.Add(this.btnModulesTest);
            this.tileBarGroup9.Items.Add(this.btnModulesUtility);
            this.tileBarGroup9.Items.Add(this.btnModulesOther);
            this.tileBarGroup9.Name = "tileBarGroup9";
            //
            // btnModulesDevice
            //
            this.btnModulesDevice.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement115 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement115.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image47")));
            tileItemElement115.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement115.Text = "Device";
            this.btnModulesDevice.Elements.Add(tileItemElement115);
            this.btnModulesDevice.Id = 0;
            this.btnModulesDevice.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnModulesDevice.Name = "btnModulesDevice";
            //
            // btnModulesSpecimen
            //
            this.btnModulesSpecimen.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement117 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement117.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image48")));
            tileItemElement117.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement117.Text = "Specimen";
            this.btnModulesSpecimen.Elements.Add(tileItemElement117);
            this.btnModulesSpecimen.Id = 6;
            this.btnModulesSpecimen.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnModulesSpecimen.Name = "btnModulesSpecimen";
            //
            // btnModulesTest
            //
            this.btnModulesTest.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement119 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement119.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image49")));
            tileItemElement119.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement119.Text = "Test";
            this.btnModulesTest.Elements.Add(tileItemElement119);
            this.btnModulesTest.Id = 1;
            this.btnModulesTest.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnModulesTest.Name = "btnModulesTest";
            //
            // btnModulesUtility
            //
            this.btnModulesUtility.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement121 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement121.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image50")));
            tileItemElement121.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement121.Text = "Utility";
            this.btnModulesUtility.Elements.Add(tileItemElement121);
            this.btnModulesUtility.Id = 2;
            this.btnModulesUtility.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnModulesUtility.Name = "btnModulesUtility";
            //
            // btnModulesOther
            //
            this.btnModulesOther.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement123 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement123.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image51")));
            tileItemElement123.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement123.Text = "Other";
            this.btnModulesOther.Elements.Add(tileItemElement123);
            this.btnModulesOther.Id = 6;
            this.btnModulesOther.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnModulesOther.Name = "btnModulesOther";
            //
            // btnModuleProperties
            //
            this.btnModuleProperties.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.btnModuleProperties.AppearanceItem.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(195)))));
            this.btnModuleProperties.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnModuleProperties.AppearanceItem.Normal.Options.UseBackColor = true;
            this.btnModuleProperties.AppearanceItem.Normal.Options.UseFont = true;
            this.btnModuleProperties.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement125 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement125.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image53")));
            tileItemElement125.Text = "Properties";
            this.btnModuleProperties.Elements.Add(tileItemElement125);
            this.btnModuleProperties.Id = 13;
            this.btnModuleProperties.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.btnModuleProperties.Name = "btnModuleProperties";
            //
            // viewHost
            //
            this.viewHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.viewHost.Location = new System.Drawing.Point(12, 127);
            this.viewHost.Name = "viewHost";
            this.viewHost.Size = new System.Drawing.Size(1260, 761);
            this.viewHost.TabIndex = 3;
            //
            // barManager1
            //
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            //
            // barDockControlTop
            //
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1284, 0);
            //
            // barDockControlBottom
            //
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 961);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1284, 0);
            //
            // barDockControlLeft
            //
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 961);
            //
            // barDockControlRight
            //
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1284, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 961);
            //
            // windowsUIButtonPanel1
            //
            this.windowsUIButtonPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.windowsUIButtonPanel1.ForeColor = System.Drawing.Color.White;
            this.windowsUIButtonPanel1.Location = new System.Drawing.Point(0, 890);
            this.windowsUIButtonPanel1.Name = "windowsUIButtonPanel1";
            this.windowsUIButtonPanel1.Size = new System.Drawing.Size(1284, 70);
            this.windowsUIButtonPanel1.TabIndex = 23;
            this.windowsUIButtonPanel1.Text = "windowsUIButtonPanel1";
            //
            // tileBarItemPythonCalcs
            //
            this.tileBarItemPythonCalcs.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            DevExpress.XtraEditors.TileItemElement tileItemElement127 = new DevExpress.XtraEditors.TileItemElement();
            tileItemElement127.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image29")));
            tileItemElement127.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement127.Text = "Python Calculations";
            this.tileBarItemPythonCalcs.Elements.Add(tileItemElement127);
            this.tileBarItemPythonCalcs.Id = 13;
            this.tileBarItemPythonCalcs.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItemPythonCalcs.Name = "tileBarItemPythonCalcs";
            //
            // MainForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1284, 961);
            this.Controls.Add(this.tileBarDropDownModules);
            this.Controls.Add(this.tileBarDropDownControlLoops);
            this.Controls.Add(this.tileBarDropDownChannels);
            this.Controls.Add(this.windowsUIButtonPanel1);
            this.Controls.Add(this.tileBarDropDownBatteries);
            this.Controls.Add(this.tileBarDropDownTests);
            this.Controls.Add(this.tileBarDropDownDisplays);
            this.Controls.Add(this.tileBarDropDownDevices);
            this.Controls.Add(this.tileBarDropDownDataLogging);
            this.Controls.Add(this.tileBar1);
            this.Controls.Add(this.viewHost);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SolutionBuilder";
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownBatteries)).EndInit();
            this.tileBarDropDownBatteries.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownDevices)).EndInit();
            this.tileBarDropDownDevices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownDisplays)).EndInit();
            this.tileBarDropDownDisplays.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownTests)).EndInit();
            this.tileBarDropDownTests.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownDataLogging)).EndInit();
            this.tileBarDropDownDataLogging.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownChannels)).EndInit();
            this.tileBarDropDownChannels.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownControlLoops)).EndInit();
            this.tileBarDropDownControlLoops.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tileBarDropDownModules)).EndInit();
            this.tileBarDropDownModules.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

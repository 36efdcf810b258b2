namespace SolutionEditors
{
    partial class ModuleEditor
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleEditor));
            this.labelClass = new DevExpress.XtraEditors.LabelControl();
            this.editClass = new DevExpress.XtraEditors.TextEdit();
            this.editDescription = new DevExpress.XtraEditors.MemoEdit();
            this.labelDescription = new DevExpress.XtraEditors.LabelControl();
            this.editSubclass = new DevExpress.XtraEditors.TextEdit();
            this.labelSubclass = new DevExpress.XtraEditors.LabelControl();
            this.editVersion = new DevExpress.XtraEditors.TextEdit();
            this.labelVersion = new DevExpress.XtraEditors.LabelControl();
            this.editPrefix = new DevExpress.XtraEditors.TextEdit();
            this.labelPrefix = new DevExpress.XtraEditors.LabelControl();
            this.labelProcessOrder = new DevExpress.XtraEditors.LabelControl();
            this.editProcessOrder = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelIcon = new DevExpress.XtraEditors.LabelControl();
            this.editIcon = new DevExpress.XtraEditors.TextEdit();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeList1 = new FileListTree();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colChannelName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLowEU = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHighEU = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDBFile = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCustomerName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMappedChannel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnChangePrefix = new DevExpress.XtraEditors.SimpleButton();
            this.btnChangeIcon = new DevExpress.XtraEditors.SimpleButton();
            this.labelGLvl = new DevExpress.XtraEditors.LabelControl();
            this.editGLvl = new DevExpress.XtraEditors.TextEdit();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.editClass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editSubclass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editPrefix.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editProcessOrder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editIcon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editGLvl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelClass
            // 
            resources.ApplyResources(this.labelClass, "labelClass");
            this.labelClass.Name = "labelClass";
            // 
            // editClass
            // 
            resources.ApplyResources(this.editClass, "editClass");
            this.editClass.Name = "editClass";
            // 
            // editDescription
            // 
            resources.ApplyResources(this.editDescription, "editDescription");
            this.editDescription.Name = "editDescription";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // editSubclass
            // 
            resources.ApplyResources(this.editSubclass, "editSubclass");
            this.editSubclass.Name = "editSubclass";
            // 
            // labelSubclass
            // 
            resources.ApplyResources(this.labelSubclass, "labelSubclass");
            this.labelSubclass.Name = "labelSubclass";
            // 
            // editVersion
            // 
            resources.ApplyResources(this.editVersion, "editVersion");
            this.editVersion.Name = "editVersion";
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // editPrefix
            // 
            resources.ApplyResources(this.editPrefix, "editPrefix");
            this.editPrefix.Name = "editPrefix";
            // 
            // labelPrefix
            // 
            resources.ApplyResources(this.labelPrefix, "labelPrefix");
            this.labelPrefix.Name = "labelPrefix";
            // 
            // labelProcessOrder
            // 
            resources.ApplyResources(this.labelProcessOrder, "labelProcessOrder");
            this.labelProcessOrder.Name = "labelProcessOrder";
            // 
            // editProcessOrder
            // 
            resources.ApplyResources(this.editProcessOrder, "editProcessOrder");
            this.editProcessOrder.Name = "editProcessOrder";
            this.editProcessOrder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("editProcessOrder.Properties.Buttons"))))});
            this.editProcessOrder.Properties.DropDownRows = 11;
            this.editProcessOrder.Properties.Items.AddRange(new object[] {
            resources.GetString("editProcessOrder.Properties.Items"),
            resources.GetString("editProcessOrder.Properties.Items1"),
            resources.GetString("editProcessOrder.Properties.Items2"),
            resources.GetString("editProcessOrder.Properties.Items3"),
            resources.GetString("editProcessOrder.Properties.Items4"),
            resources.GetString("editProcessOrder.Properties.Items5"),
            resources.GetString("editProcessOrder.Properties.Items6"),
            resources.GetString("editProcessOrder.Properties.Items7"),
            resources.GetString("editProcessOrder.Properties.Items8"),
            resources.GetString("editProcessOrder.Properties.Items9"),
            resources.GetString("editProcessOrder.Properties.Items10")});
            this.editProcessOrder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelIcon
            // 
            resources.ApplyResources(this.labelIcon, "labelIcon");
            this.labelIcon.Name = "labelIcon";
            // 
            // editIcon
            // 
            resources.ApplyResources(this.editIcon, "editIcon");
            this.editIcon.Name = "editIcon";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeList1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridControl1);
            // 
            // treeList1
            // 
            this.treeList1.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(221)))), ((int)(((byte)(247)))));
            this.treeList1.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.treeList1.Appearance.FocusedCell.Options.UseBackColor = true;
            this.treeList1.Appearance.FocusedCell.Options.UseForeColor = true;
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.MinWidth = 23;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.Editable = false;
            this.treeList1.OptionsBehavior.ReadOnly = true;
            this.treeList1.OptionsView.ShowHorzLines = false;
            this.treeList1.OptionsView.ShowIndicator = false;
            this.treeList1.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.True;
            this.treeList1.OptionsView.ShowVertLines = false;
            this.treeList1.TreeLevelWidth = 21;
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ActiveFilterEnabled = false;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colChannelName,
            this.colType,
            this.colUnits,
            this.colLowEU,
            this.colHighEU,
            this.colDBFile,
            this.colCustomerName,
            this.colDescription,
            this.colMappedChannel});
            this.gridView1.DetailHeight = 431;
            this.gridView1.FixedLineWidth = 3;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.ReadOnly = true;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colChannelName
            // 
            resources.ApplyResources(this.colChannelName, "colChannelName");
            this.colChannelName.FieldName = "ChannelName";
            this.colChannelName.MinWidth = 23;
            this.colChannelName.Name = "colChannelName";
            // 
            // colType
            // 
            resources.ApplyResources(this.colType, "colType");
            this.colType.FieldName = "TypeName";
            this.colType.MinWidth = 23;
            this.colType.Name = "colType";
            // 
            // colUnits
            // 
            resources.ApplyResources(this.colUnits, "colUnits");
            this.colUnits.FieldName = "Units";
            this.colUnits.MinWidth = 23;
            this.colUnits.Name = "colUnits";
            // 
            // colLowEU
            // 
            resources.ApplyResources(this.colLowEU, "colLowEU");
            this.colLowEU.FieldName = "LowEU";
            this.colLowEU.MinWidth = 23;
            this.colLowEU.Name = "colLowEU";
            // 
            // colHighEU
            // 
            resources.ApplyResources(this.colHighEU, "colHighEU");
            this.colHighEU.FieldName = "HighEU";
            this.colHighEU.MinWidth = 23;
            this.colHighEU.Name = "colHighEU";
            // 
            // colDBFile
            // 
            resources.ApplyResources(this.colDBFile, "colDBFile");
            this.colDBFile.FieldName = "DBFile";
            this.colDBFile.MinWidth = 23;
            this.colDBFile.Name = "colDBFile";
            // 
            // colCustomerName
            // 
            resources.ApplyResources(this.colCustomerName, "colCustomerName");
            this.colCustomerName.FieldName = "CustomerName";
            this.colCustomerName.MinWidth = 23;
            this.colCustomerName.Name = "colCustomerName";
            // 
            // colDescription
            // 
            resources.ApplyResources(this.colDescription, "colDescription");
            this.colDescription.FieldName = "Description";
            this.colDescription.MinWidth = 23;
            this.colDescription.Name = "colDescription";
            // 
            // colMappedChannel
            // 
            resources.ApplyResources(this.colMappedChannel, "colMappedChannel");
            this.colMappedChannel.FieldName = "MappedChannel";
            this.colMappedChannel.MinWidth = 23;
            this.colMappedChannel.Name = "colMappedChannel";
            // 
            // btnChangePrefix
            // 
            resources.ApplyResources(this.btnChangePrefix, "btnChangePrefix");
            this.btnChangePrefix.Name = "btnChangePrefix";
            // 
            // btnChangeIcon
            // 
            resources.ApplyResources(this.btnChangeIcon, "btnChangeIcon");
            this.btnChangeIcon.Name = "btnChangeIcon";
            // 
            // labelGLvl
            // 
            resources.ApplyResources(this.labelGLvl, "labelGLvl");
            this.labelGLvl.Name = "labelGLvl";
            // 
            // editGLvl
            // 
            resources.ApplyResources(this.editGLvl, "editGLvl");
            this.editGLvl.Name = "editGLvl";
            this.editGLvl.Properties.ValidateOnEnterKey = true;
            // 
            // ModuleEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnChangeIcon);
            this.Controls.Add(this.btnChangePrefix);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.editIcon);
            this.Controls.Add(this.labelIcon);
            this.Controls.Add(this.editGLvl);
            this.Controls.Add(this.labelGLvl);
            this.Controls.Add(this.editProcessOrder);
            this.Controls.Add(this.labelProcessOrder);
            this.Controls.Add(this.editPrefix);
            this.Controls.Add(this.labelPrefix);
            this.Controls.Add(this.editVersion);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.editSubclass);
            this.Controls.Add(this.labelSubclass);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.editDescription);
            this.Controls.Add(this.editClass);
            this.Controls.Add(this.labelClass);
            this.Name = "ModuleEditor";
            this.Load += new System.EventHandler(this.ModuleEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.editClass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editSubclass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editPrefix.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editProcessOrder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editIcon.Properties)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editGLvl.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelClass;
        private DevExpress.XtraEditors.TextEdit editClass;
        private DevExpress.XtraEditors.MemoEdit editDescription;
        private DevExpress.XtraEditors.LabelControl labelDescription;
        private DevExpress.XtraEditors.TextEdit editSubclass;
        private DevExpress.XtraEditors.LabelControl labelSubclass;
        private DevExpress.XtraEditors.TextEdit editVersion;
        private DevExpress.XtraEditors.LabelControl labelVersion;
        private DevExpress.XtraEditors.TextEdit editPrefix;
        private DevExpress.XtraEditors.LabelControl labelPrefix;
        private DevExpress.XtraEditors.LabelControl labelProcessOrder;
        private DevExpress.XtraEditors.ComboBoxEdit editProcessOrder;
        private DevExpress.XtraEditors.LabelControl labelIcon;
        private DevExpress.XtraEditors.TextEdit editIcon;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private FileListTree treeList1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colChannelName;
        private DevExpress.XtraGrid.Columns.GridColumn colType;
        private DevExpress.XtraGrid.Columns.GridColumn colUnits;
        private DevExpress.XtraGrid.Columns.GridColumn colLowEU;
        private DevExpress.XtraGrid.Columns.GridColumn colHighEU;
        private DevExpress.XtraGrid.Columns.GridColumn colDBFile;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomerName;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colMappedChannel;
        private DevExpress.XtraEditors.SimpleButton btnChangePrefix;
        private DevExpress.XtraEditors.SimpleButton btnChangeIcon;
        private DevExpress.XtraEditors.LabelControl labelGLvl;
        private DevExpress.XtraEditors.TextEdit editGLvl;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
    }
}

namespace SolutionBuilder
{
    partial class GroupView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupView));
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.btnAdd = new DevExpress.XtraBars.BarButtonItem();
            this.btnRemove = new DevExpress.XtraBars.BarButtonItem();
            this.btnRename = new DevExpress.XtraBars.BarButtonItem();
            this.btnCut = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
            this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
            this.btnDuplicate = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddGroup = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportToLabCentral = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(320, 284);
            this.splitContainerControl1.SplitterPosition = 217;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // barManager1
            // 
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAdd,
            this.btnRemove,
            this.btnRename,
            this.btnCut,
            this.btnCopy,
            this.btnPaste,
            this.btnUndo,
            this.btnRedo,
            this.btnDuplicate,
            this.btnAddGroup,
            this.btnExportToLabCentral});
            this.barManager1.MaxItemId = 15;
            // 
            // btnAdd
            // 
            this.btnAdd.Caption = "Add";
            this.btnAdd.Id = 0;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAdd_ItemClick);
            // 
            // btnRemove
            // 
            this.btnRemove.Caption = "Remove";
            this.btnRemove.Id = 1;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRemove_ItemClick);
            // 
            // btnRename
            // 
            this.btnRename.Caption = "Rename...";
            this.btnRename.Id = 2;
            this.btnRename.Name = "btnRename";
            this.btnRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRename_ItemClick);
            // 
            // btnCut
            // 
            this.btnCut.Caption = "Cut";
            this.btnCut.Id = 3;
            this.btnCut.Name = "btnCut";
            this.btnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCut_ItemClick);
            // 
            // btnCopy
            // 
            this.btnCopy.Caption = "Copy";
            this.btnCopy.Id = 4;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy_ItemClick);
            // 
            // btnPaste
            // 
            this.btnPaste.Caption = "Paste";
            this.btnPaste.Id = 5;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPaste_ItemClick);
            // 
            // btnUndo
            // 
            this.btnUndo.Caption = "Undo";
            this.btnUndo.Id = 6;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
            // 
            // btnRedo
            // 
            this.btnRedo.Caption = "Redo";
            this.btnRedo.Id = 7;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.Caption = "Duplicate";
            this.btnDuplicate.Id = 8;
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDuplicate_ItemClick);
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.Caption = "Add Group...";
            this.btnAddGroup.Id = 9;
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddGroup_ItemClick);
            // 
            // btnExportToLabCentral
            // 
            this.btnExportToLabCentral.Caption = "Export to LabCentral...";
            this.btnExportToLabCentral.Id = 11;
            this.btnExportToLabCentral.Name = "btnExportToLabCentral";
            this.btnExportToLabCentral.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnExportToLabCentral.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportToLabCentral_ItemClick);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRename),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDuplicate),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportToLabCentral),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddGroup, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "textbox_16x16.png");
            // 
            // GroupView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "GroupView";
            this.Size = new System.Drawing.Size(320, 284);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraBars.BarManager barManager1;
        protected DevExpress.XtraBars.BarButtonItem btnAdd;
        protected DevExpress.XtraBars.PopupMenu popupMenu1;
        protected DevExpress.XtraBars.BarButtonItem btnRemove;
        protected DevExpress.XtraBars.BarButtonItem btnRename;
        protected DevExpress.XtraBars.BarButtonItem btnCut;
        protected DevExpress.XtraBars.BarButtonItem btnCopy;
        protected DevExpress.XtraBars.BarButtonItem btnPaste;
        protected DevExpress.XtraBars.BarButtonItem btnUndo;
        protected DevExpress.XtraBars.BarButtonItem btnRedo;
        protected DevExpress.XtraBars.BarButtonItem btnDuplicate;
        protected DevExpress.XtraBars.BarButtonItem btnAddGroup;
        protected DevExpress.XtraBars.BarButtonItem btnExportToLabCentral;
        protected DevExpress.Utils.ImageCollection imageCollection1;
    }
}

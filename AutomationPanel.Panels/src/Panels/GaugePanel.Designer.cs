namespace Console.Panels
{
    partial class GaugePanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaugePanel));
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuActionAddGauge = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionRemoveGauge = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionPropGauge = new DevExpress.XtraBars.BarButtonItem();
            this.menuMovePrev = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveNext = new DevExpress.XtraBars.BarButtonItem();
            this.menuEditLimits = new DevExpress.XtraBars.BarButtonItem();
            this.menuCut = new DevExpress.XtraBars.BarButtonItem();
            this.menuCopy = new DevExpress.XtraBars.BarButtonItem();
            this.menuPaste = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuActionDuplicateGauge = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.menuResetWatermarks = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionAddGauge),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionRemoveGauge),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.menuActionPropGauge, false),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMovePrev),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveNext),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuEditLimits, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuResetWatermarks),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuPaste)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // menuActionAddGauge
            // 
            resources.ApplyResources(this.menuActionAddGauge, "menuActionAddGauge");
            this.menuActionAddGauge.Id = 0;
            this.menuActionAddGauge.Name = "menuActionAddGauge";
            this.menuActionAddGauge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // menuActionRemoveGauge
            // 
            resources.ApplyResources(this.menuActionRemoveGauge, "menuActionRemoveGauge");
            this.menuActionRemoveGauge.Id = 1;
            this.menuActionRemoveGauge.Name = "menuActionRemoveGauge";
            this.menuActionRemoveGauge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // menuActionPropGauge
            // 
            resources.ApplyResources(this.menuActionPropGauge, "menuActionPropGauge");
            this.menuActionPropGauge.Id = 2;
            this.menuActionPropGauge.Name = "menuActionPropGauge";
            this.menuActionPropGauge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
            // 
            // menuMovePrev
            // 
            resources.ApplyResources(this.menuMovePrev, "menuMovePrev");
            this.menuMovePrev.Id = 8;
            this.menuMovePrev.Name = "menuMovePrev";
            this.menuMovePrev.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMovePrev_ItemClick);
            // 
            // menuMoveNext
            // 
            resources.ApplyResources(this.menuMoveNext, "menuMoveNext");
            this.menuMoveNext.Id = 9;
            this.menuMoveNext.Name = "menuMoveNext";
            this.menuMoveNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveNext_ItemClick);
            // 
            // menuEditLimits
            // 
            resources.ApplyResources(this.menuEditLimits, "menuEditLimits");
            this.menuEditLimits.Id = 15;
            this.menuEditLimits.Name = "menuEditLimits";
            this.menuEditLimits.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuEditLimits_ItemClick);
            // 
            // menuCut
            // 
            resources.ApplyResources(this.menuCut, "menuCut");
            this.menuCut.Id = 12;
            this.menuCut.Name = "menuCut";
            this.menuCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCut_ItemClick);
            // 
            // menuCopy
            // 
            resources.ApplyResources(this.menuCopy, "menuCopy");
            this.menuCopy.Id = 10;
            this.menuCopy.Name = "menuCopy";
            this.menuCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCopy_ItemClick);
            // 
            // menuPaste
            // 
            resources.ApplyResources(this.menuPaste, "menuPaste");
            this.menuPaste.Id = 11;
            this.menuPaste.Name = "menuPaste";
            this.menuPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPaste_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuActionAddGauge,
            this.menuActionRemoveGauge,
            this.menuActionPropGauge,
            this.menuActionDuplicateGauge,
            this.menuMovePrev,
            this.menuMoveNext,
            this.menuCopy,
            this.menuPaste,
            this.menuCut,
            this.barButtonItem1,
            this.barSubItem1,
            this.menuEditLimits,
            this.menuResetWatermarks});
            this.barManager1.MaxItemId = 17;
            this.barManager1.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManager1_QueryShowPopupMenu);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // menuActionDuplicateGauge
            // 
            resources.ApplyResources(this.menuActionDuplicateGauge, "menuActionDuplicateGauge");
            this.menuActionDuplicateGauge.Id = 7;
            this.menuActionDuplicateGauge.Name = "menuActionDuplicateGauge";
            this.menuActionDuplicateGauge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionDuplicateGauge_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Id = 13;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barSubItem1
            // 
            this.barSubItem1.Id = 14;
            this.barSubItem1.Name = "barSubItem1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // menuResetWatermarks
            // 
            resources.ApplyResources(this.menuResetWatermarks, "menuResetWatermarks");
            this.menuResetWatermarks.Id = 16;
            this.menuResetWatermarks.Name = "menuResetWatermarks";
            this.menuResetWatermarks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuResetWatermarks_ItemClick);
            // 
            // GaugePanel
            // 
            this.Appearance.ForeColor = System.Drawing.Color.White;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            resources.ApplyResources(this, "$this");
            this.Name = "GaugePanel";
            this.barManager1.SetPopupContextMenu(this, this.popupMenu1);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem menuActionAddGauge;
        private DevExpress.XtraBars.BarButtonItem menuActionRemoveGauge;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraBars.BarButtonItem menuActionPropGauge;
        private DevExpress.XtraBars.BarButtonItem menuActionDuplicateGauge;
        private DevExpress.XtraBars.BarButtonItem menuMovePrev;
        private DevExpress.XtraBars.BarButtonItem menuMoveNext;
        private DevExpress.XtraBars.BarButtonItem menuCopy;
        private DevExpress.XtraBars.BarButtonItem menuPaste;
        private DevExpress.XtraBars.BarButtonItem menuCut;
        private DevExpress.XtraBars.BarButtonItem menuEditLimits;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem menuResetWatermarks;
    }
}

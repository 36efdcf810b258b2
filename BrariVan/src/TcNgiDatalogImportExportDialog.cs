/*
 * Shows every data log configuration of the given targets in a checked list, all starting checked,
 * and on OK hands the checked ones back through ConfigList, with the delete-all checkbox state in
 * DeleteAllFlg. The caller reads both properties after the dialog closes with DialogResult.OK.
 * Cancel closes with DialogResult.Cancel and leaves both properties unchanged. The check-all
 * button flips every item to one shared state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrariVan
{
    public class TcNgiDatalogImportExportDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.CheckedListBoxControl m_datalogCheckedListBoxControl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.SimpleButton m_cancelSimpleButton;
        private DevExpress.XtraEditors.SimpleButton m_okSimpleButton;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private System.Windows.Forms.CheckBox m_deleteAllCheckBox;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private System.Windows.Forms.Button m_checkAll;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;

        /// <summary>
        /// Stays at whatever the caller set, null by default, until OK succeeds with at least one
        /// checked item.
        /// </summary>
        public List<cTALSATORConfig> ConfigList { get; set; }

        public bool DeleteAllFlg { get; set; }

        public TcNgiDatalogImportExportDialog(List<cTALSATORTarget> targetList)
        {
            InitializeComponent();

            // The size set by InitializeComponent becomes the minimum, so the user can enlarge the
            // window but not shrink it below the designed layout.
            this.MinimumSize = this.Size;   //adjust Winsize

            // A null list leaves the box empty, so OK can then only show the error message.
            if (targetList != null)
            {
                foreach (var item in targetList)
                {
                    foreach (var temp in item.ConfigList)
                    {
                        // Each item holds the cTALSATORConfig itself as its value, with the data log
                        // name as its text. Every item starts checked.
                        this.m_datalogCheckedListBoxControl.Items.Add(temp, temp.DataLogName, System.Windows.Forms.CheckState.Checked, true);
                    }
                }
            }
        }

        /// <summary>
        /// click [OK]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_okSimpleButton_Click(object sender, EventArgs e)
        {
            var list = new List<cTALSATORConfig>();

            if (this.m_datalogCheckedListBoxControl.Items.Count > 0)
            {
                //Block for operation of CheckedListBoxItem
                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem cliBase in this.m_datalogCheckedListBoxControl.Items)
                {
                    if (cliBase.CheckState == System.Windows.Forms.CheckState.Checked)
                    {
                        // The "as" cast yields null for any value that is not a cTALSATORConfig, and
                        // that null is still added to the list.
                        list.Add(cliBase.Value as cTALSATORConfig);
                    }
                }
            }

            // With nothing checked, the message box appears and DialogResult stays unset, so the
            // form stays open and both properties keep their earlier values.
            if (list.Count < 1)
            {
                System.Windows.Forms.MessageBox.Show(this, "Didn't select datalog.", "DataLog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.DeleteAllFlg = this.m_deleteAllCheckBox.Checked;
            this.ConfigList = list;

            // Setting DialogResult closes a form shown with ShowDialog, which then returns OK to
            // the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// click [Cancel]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_cancelSimpleButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// click [CheckAll]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_checkAll_Click(object sender, EventArgs e)
        {
            var status = CheckState.Checked;

            if (this.m_datalogCheckedListBoxControl.Items.Count > 0)
            {
                // The first item alone sets the direction: if it is checked, all items become
                // unchecked, otherwise all become checked. Example: checked, unchecked, checked
                // gives all three unchecked; unchecked, checked gives both checked.
                if (this.m_datalogCheckedListBoxControl.Items[0].CheckState == CheckState.Checked)
                {
                    status = CheckState.Unchecked;
                }

                foreach (var item in this.m_datalogCheckedListBoxControl.Items)
                {
                    ((DevExpress.XtraEditors.Controls.CheckedListBoxItem)item).CheckState = status;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // class disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts and control settings come from the form's resources through ApplyResources, while
        /// the layout items place the check-all button at the top right, the list below it, and the
        /// delete-all checkbox, OK and Cancel along the bottom row.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TcNgiDatalogImportExportDialog));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.m_checkAll = new System.Windows.Forms.Button();
            this.m_deleteAllCheckBox = new System.Windows.Forms.CheckBox();
            this.m_cancelSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_okSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_datalogCheckedListBoxControl = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_datalogCheckedListBoxControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.m_checkAll);
            this.layoutControl1.Controls.Add(this.m_deleteAllCheckBox);
            this.layoutControl1.Controls.Add(this.m_cancelSimpleButton);
            this.layoutControl1.Controls.Add(this.m_okSimpleButton);
            this.layoutControl1.Controls.Add(this.m_datalogCheckedListBoxControl);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(-1693, 516, 250, 350);
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // m_checkAll
            // 
            resources.ApplyResources(this.m_checkAll, "m_checkAll");
            this.m_checkAll.Name = "m_checkAll";
            this.m_checkAll.UseVisualStyleBackColor = true;
            this.m_checkAll.Click += new System.EventHandler(this.M_checkAll_Click);
            // 
            // m_deleteAllCheckBox
            // 
            resources.ApplyResources(this.m_deleteAllCheckBox, "m_deleteAllCheckBox");
            this.m_deleteAllCheckBox.Name = "m_deleteAllCheckBox";
            this.m_deleteAllCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_cancelSimpleButton
            // 
            resources.ApplyResources(this.m_cancelSimpleButton, "m_cancelSimpleButton");
            this.m_cancelSimpleButton.Name = "m_cancelSimpleButton";
            this.m_cancelSimpleButton.StyleController = this.layoutControl1;
            this.m_cancelSimpleButton.Click += new System.EventHandler(this.M_cancelSimpleButton_Click);
            // 
            // m_okSimpleButton
            // 
            resources.ApplyResources(this.m_okSimpleButton, "m_okSimpleButton");
            this.m_okSimpleButton.Name = "m_okSimpleButton";
            this.m_okSimpleButton.StyleController = this.layoutControl1;
            this.m_okSimpleButton.Click += new System.EventHandler(this.M_okSimpleButton_Click);
            // 
            // m_datalogCheckedListBoxControl
            // 
            this.m_datalogCheckedListBoxControl.CheckOnClick = true;
            resources.ApplyResources(this.m_datalogCheckedListBoxControl, "m_datalogCheckedListBoxControl");
            this.m_datalogCheckedListBoxControl.Name = "m_datalogCheckedListBoxControl";
            this.m_datalogCheckedListBoxControl.StyleController = this.layoutControl1;
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem3,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.emptySpaceItem1,
            this.layoutControlItem2,
            this.emptySpaceItem2});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(416, 286);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.m_datalogCheckedListBoxControl;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(150, 4);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(396, 210);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.m_okSimpleButton;
            resources.ApplyResources(this.layoutControlItem3, "layoutControlItem3");
            this.layoutControlItem3.Location = new System.Drawing.Point(236, 234);
            this.layoutControlItem3.MaxSize = new System.Drawing.Size(80, 32);
            this.layoutControlItem3.MinSize = new System.Drawing.Size(80, 32);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(80, 32);
            this.layoutControlItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.m_cancelSimpleButton;
            resources.ApplyResources(this.layoutControlItem4, "layoutControlItem4");
            this.layoutControlItem4.Location = new System.Drawing.Point(316, 234);
            this.layoutControlItem4.MaxSize = new System.Drawing.Size(80, 32);
            this.layoutControlItem4.MinSize = new System.Drawing.Size(80, 32);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(80, 32);
            this.layoutControlItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.m_checkAll;
            this.layoutControlItem5.Location = new System.Drawing.Point(323, 0);
            this.layoutControlItem5.MinSize = new System.Drawing.Size(24, 24);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(73, 24);
            this.layoutControlItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 0);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(323, 24);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.m_deleteAllCheckBox;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 234);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(226, 32);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(226, 234);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(10, 32);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // TcNgiDatalogImportExportDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "TcNgiDatalogImportExportDialog";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_datalogCheckedListBoxControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

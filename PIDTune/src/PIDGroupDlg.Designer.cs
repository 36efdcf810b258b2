namespace PIDTune
{
    public partial class PIDGroupDlg
    {
        #region Private Fields

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.TreeView treeGroups;

        private System.Windows.Forms.Button btnGroupOK;

        private System.Windows.Forms.Button btnGroupCancel;

        private System.Windows.Forms.Button btnNewGroup;

        private System.Windows.Forms.Button btnDeleteGroup;

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.treeGroups = new System.Windows.Forms.TreeView();
            this.btnGroupOK = new System.Windows.Forms.Button();
            this.btnGroupCancel = new System.Windows.Forms.Button();
            this.btnNewGroup = new System.Windows.Forms.Button();
            this.btnDeleteGroup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(36, 28);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Groups";
            //
            // treeGroups
            //
            this.treeGroups.Location = new System.Drawing.Point(40, 71);
            this.treeGroups.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeGroups.Name = "treeGroups";
            this.treeGroups.Size = new System.Drawing.Size(352, 429);
            this.treeGroups.TabIndex = 1;
            this.treeGroups.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeGroups_AfterSelect);
            //
            // btnGroupOK
            //
            this.btnGroupOK.Location = new System.Drawing.Point(423, 69);
            this.btnGroupOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnGroupOK.Name = "btnGroupOK";
            this.btnGroupOK.Size = new System.Drawing.Size(135, 35);
            this.btnGroupOK.TabIndex = 2;
            this.btnGroupOK.Text = "OK";
            this.btnGroupOK.UseVisualStyleBackColor = true;
            this.btnGroupOK.Click += new System.EventHandler(this.btnGroupOK_Click);
            //
            // btnGroupCancel
            //
            this.btnGroupCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnGroupCancel.Location = new System.Drawing.Point(423, 144);
            this.btnGroupCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnGroupCancel.Name = "btnGroupCancel";
            this.btnGroupCancel.Size = new System.Drawing.Size(135, 35);
            this.btnGroupCancel.TabIndex = 3;
            this.btnGroupCancel.Text = "Cancel";
            this.btnGroupCancel.UseVisualStyleBackColor = true;
            //
            // btnNewGroup
            //
            this.btnNewGroup.Location = new System.Drawing.Point(423, 238);
            this.btnNewGroup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnNewGroup.Name = "btnNewGroup";
            this.btnNewGroup.Size = new System.Drawing.Size(135, 35);
            this.btnNewGroup.TabIndex = 4;
            this.btnNewGroup.Text = "New Group";
            this.btnNewGroup.UseVisualStyleBackColor = true;
            this.btnNewGroup.Click += new System.EventHandler(this.btnNewGroup_Click);
            //
            // btnDeleteGroup
            //
            this.btnDeleteGroup.Location = new System.Drawing.Point(423, 326);
            this.btnDeleteGroup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDeleteGroup.Name = "btnDeleteGroup";
            this.btnDeleteGroup.Size = new System.Drawing.Size(135, 35);
            this.btnDeleteGroup.TabIndex = 5;
            this.btnDeleteGroup.Text = "Delete Group";
            this.btnDeleteGroup.UseVisualStyleBackColor = true;
            this.btnDeleteGroup.Click += new System.EventHandler(this.btnDeleteGroup_Click);
            //
            // PIDGroupDlg
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(589, 535);
            this.Controls.Add(this.btnDeleteGroup);
            this.Controls.Add(this.btnNewGroup);
            this.Controls.Add(this.btnGroupCancel);
            this.Controls.Add(this.btnGroupOK);
            this.Controls.Add(this.treeGroups);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "PIDGroupDlg";
            this.Text = "PIDGroupDlg";
            this.Load += new System.EventHandler(this.PIDGroupDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

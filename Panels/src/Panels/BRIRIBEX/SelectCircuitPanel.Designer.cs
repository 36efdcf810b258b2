namespace Panels.BRIRIBEX
{
    partial class SelectCircuitPanel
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
            this.cboCirIDs = new System.Windows.Forms.ComboBox();
            this.lblSelectedCir = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboCirIDs
            // 
            this.cboCirIDs.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cboCirIDs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCirIDs.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cboCirIDs.FormattingEnabled = true;
            this.cboCirIDs.Location = new System.Drawing.Point(126, 16);
            this.cboCirIDs.Name = "cboCirIDs";
            this.cboCirIDs.Size = new System.Drawing.Size(117, 21);
            this.cboCirIDs.TabIndex = 4;
            this.cboCirIDs.DropDown += new System.EventHandler(this.cboCirIDs_DropDown);
            this.cboCirIDs.DropDownClosed += new System.EventHandler(this.cboCirIDs_DropDownClosed);
            this.cboCirIDs.SelectedValueChanged += new System.EventHandler(this.cboCirIDs_SelectedValueChanged);
            // 
            // lblSelectedCir
            // 
            this.lblSelectedCir.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSelectedCir.AutoSize = true;
            this.lblSelectedCir.Location = new System.Drawing.Point(19, 20);
            this.lblSelectedCir.Name = "lblSelectedCir";
            this.lblSelectedCir.Size = new System.Drawing.Size(84, 13);
            this.lblSelectedCir.TabIndex = 5;
            this.lblSelectedCir.Text = "Selected Circuit:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.cboCirIDs, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblSelectedCir, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(246, 54);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // SelectCircuitPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(120, 60);
            this.Name = "SelectCircuitPanel";
            this.Size = new System.Drawing.Size(252, 60);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cboCirIDs;
        private System.Windows.Forms.Label lblSelectedCir;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}

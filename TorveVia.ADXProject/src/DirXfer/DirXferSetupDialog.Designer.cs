namespace TorveVia.ADXProject.DirXfer
{
    partial class DirXferSetupDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirXferSetupDialog));
            this.m_mainDataGridView = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_downButton = new System.Windows.Forms.Button();
            this.m_upButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_deleteButton = new System.Windows.Forms.Button();
            this.m_addButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_mainDataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainDataGridView
            // 
            this.m_mainDataGridView.AllowUserToAddRows = false;
            resources.ApplyResources(this.m_mainDataGridView, "m_mainDataGridView");
            this.m_mainDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_mainDataGridView.Name = "m_mainDataGridView";
            this.m_mainDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.M_mainDataGridView_CellContentClick);
            this.m_mainDataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.M_mainDataGridView_CellValidating);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.m_downButton);
            this.panel1.Controls.Add(this.m_upButton);
            this.panel1.Controls.Add(this.m_cancelButton);
            this.panel1.Controls.Add(this.m_okButton);
            this.panel1.Controls.Add(this.m_deleteButton);
            this.panel1.Controls.Add(this.m_addButton);
            this.panel1.Name = "panel1";
            // 
            // m_downButton
            // 
            this.m_downButton.Image = global::TorveVia.ADXProject.Properties.Resources.arrow_large_down;
            resources.ApplyResources(this.m_downButton, "m_downButton");
            this.m_downButton.Name = "m_downButton";
            this.m_downButton.UseVisualStyleBackColor = true;
            this.m_downButton.Click += new System.EventHandler(this.M_downButton_Click);
            // 
            // m_upButton
            // 
            this.m_upButton.Image = global::TorveVia.ADXProject.Properties.Resources.arrow_large_up;
            resources.ApplyResources(this.m_upButton, "m_upButton");
            this.m_upButton.Name = "m_upButton";
            this.m_upButton.UseVisualStyleBackColor = true;
            this.m_upButton.Click += new System.EventHandler(this.M_upButton_Click);
            // 
            // m_cancelButton
            // 
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.M_cancelButton_Click);
            // 
            // m_okButton
            // 
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.M_okButton_Click);
            // 
            // m_deleteButton
            // 
            resources.ApplyResources(this.m_deleteButton, "m_deleteButton");
            this.m_deleteButton.Name = "m_deleteButton";
            this.m_deleteButton.UseVisualStyleBackColor = true;
            this.m_deleteButton.Click += new System.EventHandler(this.M_deleteButton_Click);
            // 
            // m_addButton
            // 
            resources.ApplyResources(this.m_addButton, "m_addButton");
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.UseVisualStyleBackColor = true;
            this.m_addButton.Click += new System.EventHandler(this.M_addButton_Click);
            // 
            // DirXferSetupDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_mainDataGridView);
            this.Name = "DirXferSetupDialog";
            this.Load += new System.EventHandler(this.DirXferSetupDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_mainDataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView m_mainDataGridView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_deleteButton;
        private System.Windows.Forms.Button m_addButton;
        private System.Windows.Forms.Button m_downButton;
        private System.Windows.Forms.Button m_upButton;
    }
}

namespace ASAMXILFrameworkConfigurator
{
    partial class FrameworkConfigurator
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrameworkConfigurator));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_newFrameworkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_newMappingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frameworkConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mappingToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveFrameworkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveMappingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveAsFramworkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveAsMappingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileVertivalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_newFWToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_newMappingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_openFWToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_openMappingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_saveAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_fwConfigTreeView = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_mappingConfigTreeView = new System.Windows.Forms.TreeView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.MdiWindowListItem = this.viewToolStripMenuItem;
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1057, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.m_saveAllToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_newFrameworkToolStripMenuItem,
            this.m_newMappingToolStripMenuItem});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.newToolStripMenuItem.Text = "New";
            // 
            // m_newFrameworkToolStripMenuItem
            // 
            this.m_newFrameworkToolStripMenuItem.Name = "m_newFrameworkToolStripMenuItem";
            this.m_newFrameworkToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.m_newFrameworkToolStripMenuItem.Text = "Framework";
            this.m_newFrameworkToolStripMenuItem.Click += new System.EventHandler(this.NewFrameworkToolStripItem_Click);
            // 
            // m_newMappingToolStripMenuItem
            // 
            this.m_newMappingToolStripMenuItem.Name = "m_newMappingToolStripMenuItem";
            this.m_newMappingToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.m_newMappingToolStripMenuItem.Text = "Mapping";
            this.m_newMappingToolStripMenuItem.Click += new System.EventHandler(this.NewMappingToolStripItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.frameworkConfigurationToolStripMenuItem,
            this.mappingToolStripMenuItem1});
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.openToolStripMenuItem.Text = "Open";
            // 
            // frameworkConfigurationToolStripMenuItem
            // 
            this.frameworkConfigurationToolStripMenuItem.Name = "frameworkConfigurationToolStripMenuItem";
            this.frameworkConfigurationToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.frameworkConfigurationToolStripMenuItem.Text = "Framework...";
            this.frameworkConfigurationToolStripMenuItem.Click += new System.EventHandler(this.OpenFrameworkToolStripItem_Click);
            // 
            // mappingToolStripMenuItem1
            // 
            this.mappingToolStripMenuItem1.Name = "mappingToolStripMenuItem1";
            this.mappingToolStripMenuItem1.Size = new System.Drawing.Size(142, 22);
            this.mappingToolStripMenuItem1.Text = "Mapping...";
            this.mappingToolStripMenuItem1.Click += new System.EventHandler(this.OpenMappingToolStripItem_Click);
            // 
            // m_saveAllToolStripMenuItem
            // 
            this.m_saveAllToolStripMenuItem.Name = "m_saveAllToolStripMenuItem";
            this.m_saveAllToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.m_saveAllToolStripMenuItem.Text = "&Save All";
            this.m_saveAllToolStripMenuItem.Click += new System.EventHandler(this.SaveAllToolStripItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_saveFrameworkToolStripMenuItem1,
            this.m_saveMappingToolStripMenuItem});
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.saveToolStripMenuItem.Text = "Save";
            // 
            // m_saveFrameworkToolStripMenuItem1
            // 
            this.m_saveFrameworkToolStripMenuItem1.Name = "m_saveFrameworkToolStripMenuItem1";
            this.m_saveFrameworkToolStripMenuItem1.Size = new System.Drawing.Size(133, 22);
            this.m_saveFrameworkToolStripMenuItem1.Text = "Framework";
            this.m_saveFrameworkToolStripMenuItem1.Click += new System.EventHandler(this.SaveFrameworkToolStripMenuItem_Click);
            // 
            // m_saveMappingToolStripMenuItem
            // 
            this.m_saveMappingToolStripMenuItem.Name = "m_saveMappingToolStripMenuItem";
            this.m_saveMappingToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.m_saveMappingToolStripMenuItem.Text = "Mapping";
            this.m_saveMappingToolStripMenuItem.Click += new System.EventHandler(this.SaveMappingToolStripItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_saveAsFramworkToolStripMenuItem,
            this.m_saveAsMappingToolStripMenuItem});
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            // 
            // m_saveAsFramworkToolStripMenuItem
            // 
            this.m_saveAsFramworkToolStripMenuItem.Name = "m_saveAsFramworkToolStripMenuItem";
            this.m_saveAsFramworkToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.m_saveAsFramworkToolStripMenuItem.Text = "Framwork...";
            this.m_saveAsFramworkToolStripMenuItem.Click += new System.EventHandler(this.SaveAsFramworkToolStripMenuItem_Click);
            // 
            // m_saveAsMappingToolStripMenuItem
            // 
            this.m_saveAsMappingToolStripMenuItem.Name = "m_saveAsMappingToolStripMenuItem";
            this.m_saveAsMappingToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.m_saveAsMappingToolStripMenuItem.Text = "Mapping...";
            this.m_saveAsMappingToolStripMenuItem.Click += new System.EventHandler(this.SaveAsMappingToolStripItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeToolStripMenuItem,
            this.tileVertivalToolStripMenuItem,
            this.tileHorizontalToolStripMenuItem,
            this.toolStripSeparator4});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // cascadeToolStripMenuItem
            // 
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            this.cascadeToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.cascadeToolStripMenuItem.Text = "Cascade";
            this.cascadeToolStripMenuItem.Click += new System.EventHandler(this.CascadeToolStripMenuItem_Click);
            // 
            // tileVertivalToolStripMenuItem
            // 
            this.tileVertivalToolStripMenuItem.Name = "tileVertivalToolStripMenuItem";
            this.tileVertivalToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.tileVertivalToolStripMenuItem.Text = "Tile Vertival";
            this.tileVertivalToolStripMenuItem.Click += new System.EventHandler(this.TileVertivalToolStripMenuItem_Click);
            // 
            // tileHorizontalToolStripMenuItem
            // 
            this.tileHorizontalToolStripMenuItem.Name = "tileHorizontalToolStripMenuItem";
            this.tileHorizontalToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.tileHorizontalToolStripMenuItem.Text = "Tile Horizontal";
            this.tileHorizontalToolStripMenuItem.Click += new System.EventHandler(this.TileHorizontalToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(147, 6);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_newFWToolStripButton,
            this.m_newMappingToolStripButton,
            this.toolStripSeparator1,
            this.m_openFWToolStripButton,
            this.m_openMappingToolStripButton,
            this.toolStripSeparator2,
            this.m_saveAllToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1057, 25);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.Visible = false;
            // 
            // m_newFWToolStripButton
            // 
            this.m_newFWToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_newFWToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_newFWToolStripButton.Image")));
            this.m_newFWToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_newFWToolStripButton.Name = "m_newFWToolStripButton";
            this.m_newFWToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_newFWToolStripButton.Text = "New Framework";
            this.m_newFWToolStripButton.Click += new System.EventHandler(this.NewFrameworkToolStripItem_Click);
            // 
            // m_newMappingToolStripButton
            // 
            this.m_newMappingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_newMappingToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_newMappingToolStripButton.Image")));
            this.m_newMappingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_newMappingToolStripButton.Name = "m_newMappingToolStripButton";
            this.m_newMappingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_newMappingToolStripButton.Text = "New Mapping";
            this.m_newMappingToolStripButton.Click += new System.EventHandler(this.NewMappingToolStripItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_openFWToolStripButton
            // 
            this.m_openFWToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_openFWToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_openFWToolStripButton.Image")));
            this.m_openFWToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_openFWToolStripButton.Name = "m_openFWToolStripButton";
            this.m_openFWToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_openFWToolStripButton.Text = "Open Framework";
            this.m_openFWToolStripButton.Click += new System.EventHandler(this.OpenFrameworkToolStripItem_Click);
            // 
            // m_openMappingToolStripButton
            // 
            this.m_openMappingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_openMappingToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_openMappingToolStripButton.Image")));
            this.m_openMappingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_openMappingToolStripButton.Name = "m_openMappingToolStripButton";
            this.m_openMappingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_openMappingToolStripButton.Text = "Open Mapping";
            this.m_openMappingToolStripButton.Click += new System.EventHandler(this.OpenMappingToolStripItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_saveAllToolStripButton
            // 
            this.m_saveAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_saveAllToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_saveAllToolStripButton.Image")));
            this.m_saveAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_saveAllToolStripButton.Name = "m_saveAllToolStripButton";
            this.m_saveAllToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_saveAllToolStripButton.Text = "Save All";
            this.m_saveAllToolStripButton.Click += new System.EventHandler(this.SaveAllToolStripItem_Click);
            // 
            // m_fwConfigTreeView
            // 
            this.m_fwConfigTreeView.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_fwConfigTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_fwConfigTreeView.Location = new System.Drawing.Point(3, 16);
            this.m_fwConfigTreeView.Name = "m_fwConfigTreeView";
            this.m_fwConfigTreeView.Size = new System.Drawing.Size(191, 140);
            this.m_fwConfigTreeView.TabIndex = 9;
            this.m_fwConfigTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeView_NodeMouseClick);
            this.m_fwConfigTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TreeView_KeyUp);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(203, 600);
            this.panel1.TabIndex = 10;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Size = new System.Drawing.Size(203, 600);
            this.splitContainer1.SplitterDistance = 165;
            this.splitContainer1.TabIndex = 10;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.m_fwConfigTreeView);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(197, 159);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "FW Config";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.m_mappingConfigTreeView);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(194, 425);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Mapping Config";
            // 
            // m_mappingConfigTreeView
            // 
            this.m_mappingConfigTreeView.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_mappingConfigTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mappingConfigTreeView.Location = new System.Drawing.Point(3, 16);
            this.m_mappingConfigTreeView.Name = "m_mappingConfigTreeView";
            this.m_mappingConfigTreeView.Size = new System.Drawing.Size(188, 406);
            this.m_mappingConfigTreeView.TabIndex = 0;
            this.m_mappingConfigTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeView_NodeMouseClick);
            this.m_mappingConfigTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TreeView_KeyUp);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(203, 24);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 600);
            this.splitter1.TabIndex = 12;
            this.splitter1.TabStop = false;
            // 
            // FrameworkConfigurator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1057, 624);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrameworkConfigurator";
            this.Text = "Framework Configurator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrameworkConfigurator_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_newFrameworkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_newMappingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frameworkConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mappingToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem m_saveAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveFrameworkToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem m_saveMappingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveAsFramworkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveAsMappingToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton m_newFWToolStripButton;
        private System.Windows.Forms.ToolStripButton m_newMappingToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_openFWToolStripButton;
        private System.Windows.Forms.ToolStripButton m_openMappingToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_saveAllToolStripButton;
        private System.Windows.Forms.TreeView m_fwConfigTreeView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TreeView m_mappingConfigTreeView;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ToolStripMenuItem cascadeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileVertivalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    }
}

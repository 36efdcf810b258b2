using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using NordaTec.TcNgi.Components.ModelAccessor;
using Model;

namespace BrariVan
{
    /// <summary>
    /// データロギング設定のフォーム
    /// </summary>
    public partial class DataStoreSettingForm : Form
    {
        /// <summary>
        /// コレクション設定の辞書
        /// </summary>
        private Dictionary<int, DataStoreSetting> m_idList;

        /// <summary>
        /// 最後に選んだDataStoreSetting
        /// </summary>
        private DataStoreSetting m_currSetting;

        /// <summary>
        /// データソースのセット中に点灯させない為のフラグ
        /// </summary>
        private bool m_suspendDirty;

        /// <summary>
        /// ユーザの操作で変更されたか
        /// </summary>
        private bool m_dirty;

        /// <summary>
        /// ID有効範囲 - MIN
        /// </summary>
        private const int k_minID = 1;

        /// <summary>
        /// ID有効範囲 - MAX
        /// </summary>
        private const int k_maxID = 32767;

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
        /// This method is required by the Windows Forms designer.
        /// It can be modified using the Windows Forms designer.  
        /// Do not modify it using the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataStoreSettingForm));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panel6 = new System.Windows.Forms.Panel();
            this.m_cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_okButton = new DevExpress.XtraEditors.SimpleButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.m_changeIDButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_addButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_deleteAllButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_deleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.m_moniBufferPanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.m_chNamesTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.m_LogFileBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_moniIntervalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_moniBufferNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_monitorFlagCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_timeMultiplierNumUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_timeIndexNumUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.m_labelsTextBox = new DevExpress.XtraEditors.TextEdit();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.m_divisionNumUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_divisionFlagCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton6 = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_headerPanel = new System.Windows.Forms.Panel();
            this.m_headerFilePathTextBox = new DevExpress.XtraEditors.TextEdit();
            this.m_headerFileSelectButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_headerFlagCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_dataLogFilePathTextBox = new DevExpress.XtraEditors.TextEdit();
            this.m_logFileSelectButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_dataSuffixCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_binRadioButton = new System.Windows.Forms.RadioButton();
            this.m_datRadioButton = new System.Windows.Forms.RadioButton();
            this.m_csvRadioButton = new System.Windows.Forms.RadioButton();
            this.m_noneRadioButton = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.m_idListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.m_moniBufferPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_chNamesTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LogFileBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_moniIntervalNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_moniBufferNumericUpDown)).BeginInit();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeMultiplierNumUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeIndexNumUpDown)).BeginInit();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_labelsTextBox.Properties)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_divisionNumUpDown)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.m_headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_headerFilePathTextBox.Properties)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataLogFilePathTextBox.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.panel6);
            this.layoutControl1.Controls.Add(this.panel5);
            this.layoutControl1.Controls.Add(this.panel1);
            this.layoutControl1.Controls.Add(this.panel2);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(-729, 236, 650, 400);
            this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            this.layoutControl1.Root = this.Root;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.m_cancelButton);
            this.panel6.Controls.Add(this.m_okButton);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            this.panel6.TabStop = true;
            // 
            // m_cancelButton
            // 
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Click += new System.EventHandler(this.M_cancelButton_Click);
            // 
            // m_okButton
            // 
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Click += new System.EventHandler(this.M_okButton_Click);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.m_changeIDButton);
            this.panel5.Controls.Add(this.m_addButton);
            this.panel5.Controls.Add(this.m_deleteAllButton);
            this.panel5.Controls.Add(this.m_deleteButton);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            this.panel5.TabStop = true;
            // 
            // m_changeIDButton
            // 
            resources.ApplyResources(this.m_changeIDButton, "m_changeIDButton");
            this.m_changeIDButton.Name = "m_changeIDButton";
            this.m_changeIDButton.Click += new System.EventHandler(this.M_changeIDButton_Click);
            // 
            // m_addButton
            // 
            resources.ApplyResources(this.m_addButton, "m_addButton");
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.Click += new System.EventHandler(this.M_addButton_Click);
            // 
            // m_deleteAllButton
            // 
            resources.ApplyResources(this.m_deleteAllButton, "m_deleteAllButton");
            this.m_deleteAllButton.Name = "m_deleteAllButton";
            this.m_deleteAllButton.Click += new System.EventHandler(this.M_deleteAllButton_Click);
            // 
            // m_deleteButton
            // 
            resources.ApplyResources(this.m_deleteButton, "m_deleteButton");
            this.m_deleteButton.Name = "m_deleteButton";
            this.m_deleteButton.Click += new System.EventHandler(this.M_deleteButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox8);
            this.panel1.Controls.Add(this.groupBox7);
            this.panel1.Controls.Add(this.groupBox6);
            this.panel1.Controls.Add(this.groupBox5);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.TabStop = true;
            // 
            // groupBox8
            // 
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Controls.Add(this.m_moniBufferPanel);
            this.groupBox8.Controls.Add(this.m_monitorFlagCheckBox);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // m_moniBufferPanel
            // 
            this.m_moniBufferPanel.Controls.Add(this.label5);
            this.m_moniBufferPanel.Controls.Add(this.m_chNamesTextEdit);
            this.m_moniBufferPanel.Controls.Add(this.m_moniIntervalNumericUpDown);
            this.m_moniBufferPanel.Controls.Add(this.label2);
            this.m_moniBufferPanel.Controls.Add(this.label1);
            this.m_moniBufferPanel.Controls.Add(this.m_moniBufferNumericUpDown);
            resources.ApplyResources(this.m_moniBufferPanel, "m_moniBufferPanel");
            this.m_moniBufferPanel.Name = "m_moniBufferPanel";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // m_chNamesTextEdit
            // 
            resources.ApplyResources(this.m_chNamesTextEdit, "m_chNamesTextEdit");
            this.m_chNamesTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.m_LogFileBindingSource, "ChannelNames", true));
            this.m_chNamesTextEdit.Name = "m_chNamesTextEdit";
            this.m_chNamesTextEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_chNamesTextEdit.Properties.NullValuePrompt = resources.GetString("m_chNamesTextEdit.Properties.NullValuePrompt");
            // 
            // m_LogFileBindingSource
            // 
            this.m_LogFileBindingSource.DataSource = typeof(BrariVan.DataStoreSetting);
            this.m_LogFileBindingSource.CurrentItemChanged += new System.EventHandler(this.M_LogFileBindingSource_CurrentItemChanged);
            // 
            // m_moniIntervalNumericUpDown
            // 
            this.m_moniIntervalNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.m_LogFileBindingSource, "MonitorInterval", true));
            this.m_moniIntervalNumericUpDown.DecimalPlaces = 6;
            this.m_moniIntervalNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.m_moniIntervalNumericUpDown, "m_moniIntervalNumericUpDown");
            this.m_moniIntervalNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.m_moniIntervalNumericUpDown.Name = "m_moniIntervalNumericUpDown";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_moniBufferNumericUpDown
            // 
            this.m_moniBufferNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.m_LogFileBindingSource, "MonitorBufferSize", true));
            this.m_moniBufferNumericUpDown.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            resources.ApplyResources(this.m_moniBufferNumericUpDown, "m_moniBufferNumericUpDown");
            this.m_moniBufferNumericUpDown.Maximum = new decimal(new int[] {
            360000,
            0,
            0,
            0});
            this.m_moniBufferNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_moniBufferNumericUpDown.Name = "m_moniBufferNumericUpDown";
            this.m_moniBufferNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // m_monitorFlagCheckBox
            // 
            resources.ApplyResources(this.m_monitorFlagCheckBox, "m_monitorFlagCheckBox");
            this.m_monitorFlagCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "MonitorFlag", true));
            this.m_monitorFlagCheckBox.Name = "m_monitorFlagCheckBox";
            this.m_monitorFlagCheckBox.UseVisualStyleBackColor = true;
            this.m_monitorFlagCheckBox.CheckedChanged += new System.EventHandler(this.M_monitorFlagCheckBox_CheckedChanged);
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Controls.Add(this.label3);
            this.groupBox7.Controls.Add(this.label4);
            this.groupBox7.Controls.Add(this.m_timeMultiplierNumUpDown);
            this.groupBox7.Controls.Add(this.m_timeIndexNumUpDown);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_timeMultiplierNumUpDown
            // 
            resources.ApplyResources(this.m_timeMultiplierNumUpDown, "m_timeMultiplierNumUpDown");
            this.m_timeMultiplierNumUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.m_LogFileBindingSource, "DataLogTimeMultiplier", true));
            this.m_timeMultiplierNumUpDown.DecimalPlaces = 6;
            this.m_timeMultiplierNumUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.m_timeMultiplierNumUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            393216});
            this.m_timeMultiplierNumUpDown.Name = "m_timeMultiplierNumUpDown";
            this.m_timeMultiplierNumUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_timeIndexNumUpDown
            // 
            resources.ApplyResources(this.m_timeIndexNumUpDown, "m_timeIndexNumUpDown");
            this.m_timeIndexNumUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.m_LogFileBindingSource, "DataLogTimeIndex", true));
            this.m_timeIndexNumUpDown.Name = "m_timeIndexNumUpDown";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.m_labelsTextBox);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // m_labelsTextBox
            // 
            resources.ApplyResources(this.m_labelsTextBox, "m_labelsTextBox");
            this.m_labelsTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.m_LogFileBindingSource, "DataLabel", true));
            this.m_labelsTextBox.Name = "m_labelsTextBox";
            this.m_labelsTextBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_labelsTextBox.Properties.NullValuePrompt = resources.GetString("m_labelsTextBox.Properties.NullValuePrompt");
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.m_divisionNumUpDown);
            this.groupBox5.Controls.Add(this.m_divisionFlagCheckBox);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // m_divisionNumUpDown
            // 
            this.m_divisionNumUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.m_LogFileBindingSource, "DivisionLineCount", true));
            this.m_divisionNumUpDown.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            resources.ApplyResources(this.m_divisionNumUpDown, "m_divisionNumUpDown");
            this.m_divisionNumUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.m_divisionNumUpDown.Name = "m_divisionNumUpDown";
            this.m_divisionNumUpDown.Value = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            // 
            // m_divisionFlagCheckBox
            // 
            resources.ApplyResources(this.m_divisionFlagCheckBox, "m_divisionFlagCheckBox");
            this.m_divisionFlagCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "DivisionFlag", true));
            this.m_divisionFlagCheckBox.Name = "m_divisionFlagCheckBox";
            this.m_divisionFlagCheckBox.UseVisualStyleBackColor = true;
            this.m_divisionFlagCheckBox.CheckedChanged += new System.EventHandler(this.M_divisionFlagCheckBox_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.radioButton5);
            this.groupBox4.Controls.Add(this.radioButton6);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // radioButton5
            // 
            resources.ApplyResources(this.radioButton5, "radioButton5");
            this.radioButton5.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "OverwriteMode", true));
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.TabStop = true;
            this.radioButton5.UseVisualStyleBackColor = true;
            this.radioButton5.CheckedChanged += new System.EventHandler(this.RadioSaveMode_CheckedChanged);
            // 
            // radioButton6
            // 
            resources.ApplyResources(this.radioButton6, "radioButton6");
            this.radioButton6.Checked = true;
            this.radioButton6.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "AppendMode", true));
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.TabStop = true;
            this.radioButton6.UseVisualStyleBackColor = true;
            this.radioButton6.CheckedChanged += new System.EventHandler(this.RadioSaveMode_CheckedChanged);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.m_headerPanel);
            this.groupBox3.Controls.Add(this.m_headerFlagCheckBox);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // m_headerPanel
            // 
            resources.ApplyResources(this.m_headerPanel, "m_headerPanel");
            this.m_headerPanel.Controls.Add(this.m_headerFilePathTextBox);
            this.m_headerPanel.Controls.Add(this.m_headerFileSelectButton);
            this.m_headerPanel.Name = "m_headerPanel";
            // 
            // m_headerFilePathTextBox
            // 
            resources.ApplyResources(this.m_headerFilePathTextBox, "m_headerFilePathTextBox");
            this.m_headerFilePathTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.m_LogFileBindingSource, "HeaderFilePath", true));
            this.m_headerFilePathTextBox.Name = "m_headerFilePathTextBox";
            this.m_headerFilePathTextBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_headerFilePathTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.M_headerFilePathTextBox_Validating);
            // 
            // m_headerFileSelectButton
            // 
            resources.ApplyResources(this.m_headerFileSelectButton, "m_headerFileSelectButton");
            this.m_headerFileSelectButton.Name = "m_headerFileSelectButton";
            this.m_headerFileSelectButton.Click += new System.EventHandler(this.M_headerFileSelectButton_Click);
            // 
            // m_headerFlagCheckBox
            // 
            resources.ApplyResources(this.m_headerFlagCheckBox, "m_headerFlagCheckBox");
            this.m_headerFlagCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "HeaderFlag", true));
            this.m_headerFlagCheckBox.Name = "m_headerFlagCheckBox";
            this.m_headerFlagCheckBox.UseVisualStyleBackColor = true;
            this.m_headerFlagCheckBox.CheckedChanged += new System.EventHandler(this.M_headerFlagCheckBox_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.m_dataLogFilePathTextBox);
            this.groupBox2.Controls.Add(this.m_logFileSelectButton);
            this.groupBox2.Controls.Add(this.m_dataSuffixCheckBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_dataLogFilePathTextBox
            // 
            resources.ApplyResources(this.m_dataLogFilePathTextBox, "m_dataLogFilePathTextBox");
            this.m_dataLogFilePathTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.m_LogFileBindingSource, "LogFilePath", true));
            this.m_dataLogFilePathTextBox.Name = "m_dataLogFilePathTextBox";
            this.m_dataLogFilePathTextBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_dataLogFilePathTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.M_dataLogFilePathTextBox_Validating);
            // 
            // m_logFileSelectButton
            // 
            resources.ApplyResources(this.m_logFileSelectButton, "m_logFileSelectButton");
            this.m_logFileSelectButton.Name = "m_logFileSelectButton";
            this.m_logFileSelectButton.Click += new System.EventHandler(this.M_logFileSelectButton_Click);
            // 
            // m_dataSuffixCheckBox
            // 
            resources.ApplyResources(this.m_dataSuffixCheckBox, "m_dataSuffixCheckBox");
            this.m_dataSuffixCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "DateSuffix", true));
            this.m_dataSuffixCheckBox.Name = "m_dataSuffixCheckBox";
            this.m_dataSuffixCheckBox.UseVisualStyleBackColor = true;
            this.m_dataSuffixCheckBox.Validating += new System.ComponentModel.CancelEventHandler(this.M_dataSuffixCheckBox_Validating);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.m_binRadioButton);
            this.groupBox1.Controls.Add(this.m_datRadioButton);
            this.groupBox1.Controls.Add(this.m_csvRadioButton);
            this.groupBox1.Controls.Add(this.m_noneRadioButton);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_binRadioButton
            // 
            resources.ApplyResources(this.m_binRadioButton, "m_binRadioButton");
            this.m_binRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "BINFormat", true));
            this.m_binRadioButton.Name = "m_binRadioButton";
            this.m_binRadioButton.TabStop = true;
            this.m_binRadioButton.UseVisualStyleBackColor = true;
            this.m_binRadioButton.CheckedChanged += new System.EventHandler(this.RadioFileFormat_CheckedChanged);
            // 
            // m_datRadioButton
            // 
            resources.ApplyResources(this.m_datRadioButton, "m_datRadioButton");
            this.m_datRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "DATFormat", true));
            this.m_datRadioButton.Name = "m_datRadioButton";
            this.m_datRadioButton.TabStop = true;
            this.m_datRadioButton.UseVisualStyleBackColor = true;
            this.m_datRadioButton.CheckedChanged += new System.EventHandler(this.RadioFileFormat_CheckedChanged);
            // 
            // m_csvRadioButton
            // 
            resources.ApplyResources(this.m_csvRadioButton, "m_csvRadioButton");
            this.m_csvRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "CSVFormat", true));
            this.m_csvRadioButton.Name = "m_csvRadioButton";
            this.m_csvRadioButton.TabStop = true;
            this.m_csvRadioButton.UseVisualStyleBackColor = true;
            this.m_csvRadioButton.CheckedChanged += new System.EventHandler(this.RadioFileFormat_CheckedChanged);
            // 
            // m_noneRadioButton
            // 
            resources.ApplyResources(this.m_noneRadioButton, "m_noneRadioButton");
            this.m_noneRadioButton.Checked = true;
            this.m_noneRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.m_LogFileBindingSource, "NoneFormat", true));
            this.m_noneRadioButton.Name = "m_noneRadioButton";
            this.m_noneRadioButton.TabStop = true;
            this.m_noneRadioButton.UseVisualStyleBackColor = true;
            this.m_noneRadioButton.CheckedChanged += new System.EventHandler(this.RadioFileFormat_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.m_idListView);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.panel2.TabStop = true;
            // 
            // m_idListView
            // 
            this.m_idListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.m_idListView, "m_idListView");
            this.m_idListView.FullRowSelect = true;
            this.m_idListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_idListView.HideSelection = false;
            this.m_idListView.LabelEdit = true;
            this.m_idListView.MultiSelect = false;
            this.m_idListView.Name = "m_idListView";
            this.m_idListView.UseCompatibleStateImageBehavior = false;
            this.m_idListView.View = System.Windows.Forms.View.Details;
            this.m_idListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.M_idListView_AfterLabelEdit);
            this.m_idListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.M_idListView_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(593, 497);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.panel2;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 30);
            this.layoutControlItem2.MaxSize = new System.Drawing.Size(104, 0);
            this.layoutControlItem2.MinSize = new System.Drawing.Size(104, 37);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(104, 417);
            this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.panel1;
            this.layoutControlItem4.Location = new System.Drawing.Point(104, 30);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(469, 417);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.panel5;
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem5.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem5.MinSize = new System.Drawing.Size(104, 30);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(573, 30);
            this.layoutControlItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panel6;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 447);
            this.layoutControlItem1.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(200, 30);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(573, 30);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // DataStoreSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DataStoreSettingForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataStoreSettingForm_FormClosing);
            this.Load += new System.EventHandler(this.DataStoreSettingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.m_moniBufferPanel.ResumeLayout(false);
            this.m_moniBufferPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_chNamesTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LogFileBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_moniIntervalNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_moniBufferNumericUpDown)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeMultiplierNumUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeIndexNumUpDown)).EndInit();
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_labelsTextBox.Properties)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_divisionNumUpDown)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.m_headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_headerFilePathTextBox.Properties)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataLogFilePathTextBox.Properties)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private SimpleButton m_cancelButton;
        private SimpleButton m_okButton;
        private SimpleButton m_addButton;
        private SimpleButton m_deleteAllButton;
        private SimpleButton m_deleteButton;
        private Panel panel1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private GroupBox groupBox5;
        private GroupBox groupBox4;
        private GroupBox groupBox3;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private RadioButton m_datRadioButton;
        private RadioButton m_csvRadioButton;
        private RadioButton m_noneRadioButton;
        private SimpleButton m_logFileSelectButton;
        private CheckBox m_dataSuffixCheckBox;
        private RadioButton m_binRadioButton;
        private RadioButton radioButton5;
        private RadioButton radioButton6;
        private Panel m_headerPanel;
        private SimpleButton m_headerFileSelectButton;
        private CheckBox m_headerFlagCheckBox;
        private CheckBox m_divisionFlagCheckBox;
        private BindingSource m_LogFileBindingSource;
        private Panel panel5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private Panel panel6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private NumericUpDown m_divisionNumUpDown;
        private TextEdit m_labelsTextBox;
        private GroupBox groupBox6;
        private TextEdit m_headerFilePathTextBox;
        private TextEdit m_dataLogFilePathTextBox;
        private GroupBox groupBox7;
        private SimpleButton m_changeIDButton;
        private ListView m_idListView;
        private Label label3;
        private Label label4;
        private NumericUpDown m_timeMultiplierNumUpDown;
        private NumericUpDown m_timeIndexNumUpDown;
        private ColumnHeader columnHeader1;
        private GroupBox groupBox8;
        private Panel m_moniBufferPanel;
        private Label label1;
        private NumericUpDown m_moniBufferNumericUpDown;
        private CheckBox m_monitorFlagCheckBox;
        private NumericUpDown m_moniIntervalNumericUpDown;
        private Label label2;
        private Label label5;
        private TextEdit m_chNamesTextEdit;
    }
}

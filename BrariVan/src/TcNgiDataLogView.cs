/*
 * Edits the datalog configurations held by a TcNgiDataLogManager. A left grid lists the configs of
 * the current target, and a right tabbed panel is bound through BindingSources to the selected
 * config's item list, logging, start and stop conditions, level triggers and log file settings.
 * Selecting a config row calls BindingConfig, which rebinds every source and hooks each one so any
 * bound change marks Dirty; FormClosing reads Dirty in configuration mode to offer saving. Grid
 * buttons register, release, start and stop logging or open the log folder through the manager,
 * and rows in both grids are reordered by drag and drop using grab-row fields set on mouse down
 * and cleared on mouse up. Text boxes save their text on Enter and restore it when Validating
 * rejects the new value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrariVan.Properties;
using System.Drawing;

namespace BrariVan
{

    /// <summary>
    /// When shown modeless, closing only hides the form, so the same instance with its bound
    /// objects, grab state and panel width is reused on the next show.
    /// </summary>
    public class TcNgiDataLogView : Form
    {

        /// <summary>
        /// Column indexes of dataGridViewConfig in the order of its AddRange in
        /// InitializeComponent; CellContentClick dispatches on 0, 5 and 6, and Load hides 3, 4 and
        /// 5 in configuration mode.
        /// </summary>
        private const int K_SETTING_BUTTON_COLUMN_POS = 0;
        private const int K_STATUS_COLUMN = 1;
        private const int K_LOGINAME_COLUMN_POS = 2;
        private const int K_LOG_COUNT_COLUMN_POS = 3;
        private const int K_LOG_FAIL_COUNT_COLUMN_POS = 4;
        private const int K_LOGGING_BUTTON_COLUMN_POS = 5;
        private const int K_FOLDER_BUTTON_COLUMN_POS = 6;

        /// <summary>
        /// Column indexes of dataGridViewSetting in AddRange order: link, logging check, data name,
        /// log name, attribute, hex; the monitoring and hex names both map to index 5, the hex
        /// column.
        /// </summary>
        private const int K_TAG_COLUMN_POS = 0;
        private const int K_LOGGING_CHECK_COLUMN_POS = 1;
        private const int K_DATANAME_COLUMN_POS = 2;
        private const int K_LOGNAME_COLUMN_POS = 3;
        private const int K_DATATYPE_COLUMN_POS = 4;
        private const int K_MONITORING_CHECK_COLUMN_POS = 5;
        private const int K_HEX_CHECK_COLUMN_POS = 5;

        // the value to calculate the height between form border and split border
        private const int	K_SPLTTER_DISTANCE_OFFSET	=   15;			//!< 2*RectTracker.HANDLE_SIZE
        /// <summary>
        /// Width given to panel 2 when its stored width is under 20 pixels, and its minimum width
        /// while open.
        /// </summary>
        private const int   k_PANEL2_MINWIDTH = 100; //!< min width for panel 2 
        // constant string to display title of host function
        private const string k_title_DataLog = "Data Log";

        // limit value to tolorate
        private const uint K_LIMIT_UPDATELOGCOUNT = 0x00030000;
        /// <summary>
        /// Upper bounds of the second range check in the validators; 0x4000 is 16384 pre-trigger
        /// points and 0xFFFF is 65535 repeats, while the update count bound above is 0x30000, that
        /// is 196608.
        /// </summary>
        private const uint K_LIMIT_PRETRIGGERPOINT= 0x00004000;
        private const uint K_LIMIT_REPEATCOUNT    = 0x0000FFFF;

        //!< window width(including panel2 size) - (tcngiDataLogView_clientSize + K_SPLTTER_DISTANCE_OFFSET) = width of panel2
        private int		m_panel2Width = 0;									//!< width of panel2
        
        /// <summary>
        /// One field serves every validated text box: each Enter overwrites it, and a rejecting
        /// Validating handler writes it back into the box.
        /// </summary>
        string m_backupText; //!< backup of current text of textbox to abort inappropriate validation

        /// <summary>
        /// Supplies the target list and performs register, release, start, stop, save, import and
        /// export; Dispose clears it.
        /// </summary>
        private TcNgiDataLogManager m_dataLogManager;	//!< pointer to datalog manager managing the datalog

        /// <summary>
        /// Set by BindingTarget, BindingConfig and BindingItem respectively; when those methods get
        /// an index out of range they return without changing the field, so it keeps pointing at
        /// the previous object.
        /// </summary>
        private cTALSATORTarget m_currTarget = null;		//!< current Target for datalog
        private cTALSATORConfig m_currConfig = null;		//!< current config for datalog
        private cTALSATORDataItem m_currDataItem = null;	//!< current item for datalog

        /// <summary>
        /// Drop-indicator state for the config grid: whether the last DragOver found a valid spot,
        /// the row under the pointer and whether the line goes below that row; RowPostPaint draws
        /// from these three values.
        /// </summary>
        private bool m_ConfigDropDestinationIsValid = false;
        private int m_ConfigDropDestinationRowIndex;
        private bool m_ConfigDropDestinationIsNextRow = false;
        /// <summary>
        /// Row where a left press started in the config grid, or -1; CellMouseDown sets it, MouseUp
        /// resets it, and MouseMove, DragOver, DragDrop, DragEnter and RowPostPaint do nothing
        /// while it is -1.
        /// </summary>
        private int m_ConfigOwnBeginGrabRowIndex = -1;
        /// <summary>
        /// Drop-indicator state for the item grid, used exactly like the three config fields above.
        /// </summary>
        private bool m_SettingDropDestinationIsValid = false;
        private int m_SettingDropDestinationRowIndex;
        private bool m_SettingDropDestinationIsNextRow = false;
        /// <summary>
        /// Grab row for the item grid, set and cleared by the same mouse handlers as the config
        /// grab row.
        /// </summary>
        private int m_SettingOwnBeginGrabRowIndex = -1;

        /// <summary>
        /// Flag的状态是否有更新
        /// </summary>
        private Boolean _dirty = false;

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.DataGridView dataGridViewSetting;
        private System.Windows.Forms.DataGridView dataGridViewConfig;
        protected System.Windows.Forms.SplitContainer splitContainerDataLog;
        private System.Windows.Forms.ComboBox comboBoxTarget;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonSettingPanel;
        private System.Windows.Forms.TabControl tabControlSetting;
        private System.Windows.Forms.TabPage tabPageDataItem;
        private System.Windows.Forms.TabPage tabPageLoggingCond;
        private System.Windows.Forms.TabPage tabPageStartCond;
        private System.Windows.Forms.TabPage tabPageStopCond;
        private System.Windows.Forms.TabPage tabPageLogFile;
        private System.Windows.Forms.Label labelInterval;
        private System.Windows.Forms.GroupBox groupBoxUpdateInterval;
        private System.Windows.Forms.RadioButton radioButtonUpdateIntervalTime;
        private System.Windows.Forms.Panel panelLoggingInterval;
        private System.Windows.Forms.Label labelLoggingIntervalUnit;
        private System.Windows.Forms.TextBox textBoxLoggingInterval;
        private System.Windows.Forms.TextBox textBoxUpdateIntervalCount;
        private System.Windows.Forms.Label labelUpdateIntervalTimeUnit;
        private System.Windows.Forms.TextBox textBoxUpdateIntervalTime;
        private System.Windows.Forms.RadioButton radioButtonUpdateIntervalCount;
        private System.Windows.Forms.GroupBox groupBoxStartMode;
        private System.Windows.Forms.RadioButton radioButtonStartModeTrigger;
        private System.Windows.Forms.RadioButton radioButtonStartModeModel;
        private System.Windows.Forms.RadioButton radioButtonStartModeManual;
        private System.Windows.Forms.GroupBox groupBoxStartTriggerCond;
        private System.Windows.Forms.Label labelStartTriggerData;
        private System.Windows.Forms.GroupBox groupBoxPreTriggerCount;
        private System.Windows.Forms.CheckBox checkBoxPreTriggerCount;
        private System.Windows.Forms.Label labelStartTriggerEdge;
        private System.Windows.Forms.TextBox textBoxTriggerStartLevel;
        private System.Windows.Forms.Label labelStartTriggerLevel;
        private System.Windows.Forms.GroupBox groupBoxTriggerRepeatTriggerCount;
        private System.Windows.Forms.RadioButton radioButtonTriggerRepeatCountAssign;
        private System.Windows.Forms.RadioButton radioButtonTriggerRepeatCountInfinity;
        private System.Windows.Forms.TextBox textBoxPreTriggerCount;
        private System.Windows.Forms.TextBox textBoxTriggerRepeatCount;
        private System.Windows.Forms.GroupBox groupBoxTriggerStopCond;
        private System.Windows.Forms.Label labelStopTriggerSlope;
        private System.Windows.Forms.TextBox textBoxStopTriggerLevel;
        private System.Windows.Forms.Label labelStopTriggerLevel;
        private System.Windows.Forms.Label labelStopTriggerData;
        private System.Windows.Forms.GroupBox groupBoxStopMode;
        private System.Windows.Forms.RadioButton radioButtonStopModeTrigger;
        private System.Windows.Forms.RadioButton radioButtonModelStop;
        private System.Windows.Forms.RadioButton radioButtonStopModeCount;
        private System.Windows.Forms.RadioButton radioButtonStopModeTime;
        private System.Windows.Forms.GroupBox groupBoxLogTime;
        private System.Windows.Forms.TextBox textBoxStopTriggerLogTime;
        private System.Windows.Forms.GroupBox groupBoxLogCount;
        private System.Windows.Forms.TextBox textBoxStopTriggerLogCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBoxLogFile;
        private System.Windows.Forms.TextBox textBoxLogFilePath;
        private System.Windows.Forms.GroupBox groupBoxWriteMode;
        private System.Windows.Forms.RadioButton radioButtonWriteModeOverWrite;
        private System.Windows.Forms.RadioButton radioButtonWriteModeAppend;
        private System.Windows.Forms.GroupBox groupBoxFileFormat;
        private System.Windows.Forms.RadioButton radioButtonFileFormatMDF;
        private System.Windows.Forms.RadioButton radioButtonFileFormatCSV;
        private System.Windows.Forms.RadioButton radioButtonFileFormatMAT;
        private System.Windows.Forms.CheckBox checkBoxDateSuffix;
        private System.Windows.Forms.GroupBox groupBoxLogFileDivision;
        private System.Windows.Forms.Label labelLogFileDivision;
        private System.Windows.Forms.TextBox textBoxLogFileDivision;
        private System.Windows.Forms.CheckBox checkBoxLogFileDivision;
        private System.Windows.Forms.Label labelDataLogName;
        private System.Windows.Forms.Label labelDataLog;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        private System.Windows.Forms.BindingSource StartLevelTriggerBindingSource;
        private System.Windows.Forms.BindingSource StopLevelTriggerBindingSource;
        private System.Windows.Forms.BindingSource StartConditionBindingSource;
        private System.Windows.Forms.BindingSource StopConditionBindingSource;
        private System.Windows.Forms.BindingSource LogFileConditionBindingSource;
        private System.Windows.Forms.BindingSource DataItemBindingSource;
        private System.Windows.Forms.Label labelbuttonDataSelect;
        private System.Windows.Forms.TextBox textBoxStartTriggerDataName;
        private System.Windows.Forms.TextBox textBoxStopTriggerDataName;
        private System.Windows.Forms.BindingSource LoggingConditionBindingSource;
        private System.Windows.Forms.RadioButton radioButtonStartFallingEdge;
        private System.Windows.Forms.RadioButton radioButtonStartRisingEdge;
        private System.Windows.Forms.RadioButton radioButtonStopRisingEdge;
        private System.Windows.Forms.RadioButton radioButtonStopFallingEdge;
        private System.Windows.Forms.BindingSource ConfigBindingSource;
        private System.Windows.Forms.BindingSource TargetBindingSource;
        private System.Windows.Forms.GroupBox groupBoxHeader;
        private System.Windows.Forms.CheckBox checkBoxHeader;
        private System.Windows.Forms.TextBox textBoxHeaderFilePath;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.OpenFileDialog openFileDialogImport;
        private System.Windows.Forms.SaveFileDialog saveFileDialogExport;
        private System.Windows.Forms.Button m_addButton;
        private System.Windows.Forms.Button m_startTriggerSelectbutton;
        private System.Windows.Forms.Button m_stopTriggerButton;
        private System.Windows.Forms.ContextMenuStrip m_logDataContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem m_removeSettingToolStripMenuItem;
        private System.Windows.Forms.RadioButton radioButtonFileFormatDAT;
        private System.Windows.Forms.Button m_headerFileButton;
        private System.Windows.Forms.Button m_logFolderButton;
        private System.Windows.Forms.DataGridViewButtonColumn regSettingDispDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn statusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataLogNameDataGridViewColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn failCountDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewButtonColumn FolderOpDisp;
        private System.Windows.Forms.ContextMenuStrip m_configContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem m_removeConfigToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_duplicateConfigToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog m_headerFileOpenFileDialog;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.Panel updateTimeAutoPanel;
        private System.Windows.Forms.CheckBox manualCheckBox;
        private CheckBox m_timeStampResetCheckBox;
        private CheckBox m_dateSuffixAtLogStartCheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn TagDisp;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumnLogging;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewDataSettingColumnDataName;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataAttributeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn hexDataGridViewTextBoxColumn;
        #endregion

        /// <summary>
        /// Initializes a new instance of the TcNgiDataLogView class
        /// </summary>
        /// <param name="in_manager">Manager to manage datalog</param>
        public TcNgiDataLogView(TcNgiDataLogManager in_manager)
        {
            // Must be set before BindingTarget below, which reads TargetInfoList from it.
            m_dataLogManager = in_manager;
            InitializeComponent();

            // Binds the first target and its first config so the bound controls carry data before
            // Load; with no targets nothing is bound and m_currTarget stays null.
            BindingTarget(0);
            // The minimum comes from panel 1's designer size and is set before the saved Size, so
            // the restored size is held to at least that.
            MinimumSize = splitContainerDataLog.Panel1.ClientSize;
            // Location, size and splitter distance come back from the values FormClosing stored in
            // the application settings.
            Location = Settings.Default.TcNgiDataLogViewLocation;
            Size = Settings.Default.TcNgiDataLogViewClientSize;
            // Applied before Load, whose call to Resize_dataSettingPanel then toggles panel 2 and
            // recomputes the width from this distance.
            splitContainerDataLog.SplitterDistance = Settings.Default.TcNgiDatalogSplitterDistance;
        }

        #region dlg initialization

        /// <summary> 
        /// Clean up any resources being used. 
        /// </summary> 
        protected override void Dispose(bool disposing)
        {
            // Drops the references to the model objects and the manager, then disposes the
            // designer container holding the binding sources and menus.
            if (disposing)
            {
                m_currTarget = null;
                m_currConfig = null;
                m_currDataItem = null;
                m_dataLogManager = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose(); 
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TcNgiDataLogView));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainerDataLog = new System.Windows.Forms.SplitContainer();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonSettingPanel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxTarget = new System.Windows.Forms.ComboBox();
            this.TargetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.buttonClose = new System.Windows.Forms.Button();
            this.dataGridViewConfig = new System.Windows.Forms.DataGridView();
            this.regSettingDispDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.statusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataLogNameDataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.failCountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.FolderOpDisp = new System.Windows.Forms.DataGridViewButtonColumn();
            this.m_configContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_duplicateConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_removeConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConfigBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.labelDataLogName = new System.Windows.Forms.Label();
            this.labelDataLog = new System.Windows.Forms.Label();
            this.tabControlSetting = new System.Windows.Forms.TabControl();
            this.tabPageDataItem = new System.Windows.Forms.TabPage();
            this.m_addButton = new System.Windows.Forms.Button();
            this.labelbuttonDataSelect = new System.Windows.Forms.Label();
            this.dataGridViewSetting = new System.Windows.Forms.DataGridView();
            this.TagDisp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumnLogging = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewDataSettingColumnDataName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataAttributeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hexDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.m_logDataContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_removeSettingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DataItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tabPageLoggingCond = new System.Windows.Forms.TabPage();
            this.updateTimeAutoPanel = new System.Windows.Forms.Panel();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.LoggingConditionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.groupBoxUpdateInterval = new System.Windows.Forms.GroupBox();
            this.manualCheckBox = new System.Windows.Forms.CheckBox();
            this.textBoxUpdateIntervalCount = new System.Windows.Forms.TextBox();
            this.labelUpdateIntervalTimeUnit = new System.Windows.Forms.Label();
            this.textBoxUpdateIntervalTime = new System.Windows.Forms.TextBox();
            this.radioButtonUpdateIntervalCount = new System.Windows.Forms.RadioButton();
            this.radioButtonUpdateIntervalTime = new System.Windows.Forms.RadioButton();
            this.panelLoggingInterval = new System.Windows.Forms.Panel();
            this.labelInterval = new System.Windows.Forms.Label();
            this.labelLoggingIntervalUnit = new System.Windows.Forms.Label();
            this.textBoxLoggingInterval = new System.Windows.Forms.TextBox();
            this.tabPageStartCond = new System.Windows.Forms.TabPage();
            this.groupBoxTriggerRepeatTriggerCount = new System.Windows.Forms.GroupBox();
            this.textBoxTriggerRepeatCount = new System.Windows.Forms.TextBox();
            this.StartConditionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.radioButtonTriggerRepeatCountAssign = new System.Windows.Forms.RadioButton();
            this.radioButtonTriggerRepeatCountInfinity = new System.Windows.Forms.RadioButton();
            this.groupBoxPreTriggerCount = new System.Windows.Forms.GroupBox();
            this.textBoxPreTriggerCount = new System.Windows.Forms.TextBox();
            this.checkBoxPreTriggerCount = new System.Windows.Forms.CheckBox();
            this.groupBoxStartTriggerCond = new System.Windows.Forms.GroupBox();
            this.m_startTriggerSelectbutton = new System.Windows.Forms.Button();
            this.radioButtonStartRisingEdge = new System.Windows.Forms.RadioButton();
            this.StartLevelTriggerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.radioButtonStartFallingEdge = new System.Windows.Forms.RadioButton();
            this.textBoxStartTriggerDataName = new System.Windows.Forms.TextBox();
            this.labelStartTriggerEdge = new System.Windows.Forms.Label();
            this.textBoxTriggerStartLevel = new System.Windows.Forms.TextBox();
            this.labelStartTriggerLevel = new System.Windows.Forms.Label();
            this.labelStartTriggerData = new System.Windows.Forms.Label();
            this.groupBoxStartMode = new System.Windows.Forms.GroupBox();
            this.radioButtonStartModeTrigger = new System.Windows.Forms.RadioButton();
            this.radioButtonStartModeModel = new System.Windows.Forms.RadioButton();
            this.radioButtonStartModeManual = new System.Windows.Forms.RadioButton();
            this.tabPageStopCond = new System.Windows.Forms.TabPage();
            this.groupBoxLogTime = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxStopTriggerLogTime = new System.Windows.Forms.TextBox();
            this.StopConditionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.groupBoxLogCount = new System.Windows.Forms.GroupBox();
            this.textBoxStopTriggerLogCount = new System.Windows.Forms.TextBox();
            this.groupBoxTriggerStopCond = new System.Windows.Forms.GroupBox();
            this.m_stopTriggerButton = new System.Windows.Forms.Button();
            this.radioButtonStopRisingEdge = new System.Windows.Forms.RadioButton();
            this.StopLevelTriggerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.radioButtonStopFallingEdge = new System.Windows.Forms.RadioButton();
            this.textBoxStopTriggerDataName = new System.Windows.Forms.TextBox();
            this.labelStopTriggerSlope = new System.Windows.Forms.Label();
            this.textBoxStopTriggerLevel = new System.Windows.Forms.TextBox();
            this.labelStopTriggerLevel = new System.Windows.Forms.Label();
            this.labelStopTriggerData = new System.Windows.Forms.Label();
            this.groupBoxStopMode = new System.Windows.Forms.GroupBox();
            this.radioButtonStopModeTime = new System.Windows.Forms.RadioButton();
            this.radioButtonStopModeTrigger = new System.Windows.Forms.RadioButton();
            this.radioButtonModelStop = new System.Windows.Forms.RadioButton();
            this.radioButtonStopModeCount = new System.Windows.Forms.RadioButton();
            this.tabPageLogFile = new System.Windows.Forms.TabPage();
            this.groupBoxHeader = new System.Windows.Forms.GroupBox();
            this.m_headerFileButton = new System.Windows.Forms.Button();
            this.checkBoxHeader = new System.Windows.Forms.CheckBox();
            this.LogFileConditionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.textBoxHeaderFilePath = new System.Windows.Forms.TextBox();
            this.groupBoxLogFileDivision = new System.Windows.Forms.GroupBox();
            this.labelLogFileDivision = new System.Windows.Forms.Label();
            this.textBoxLogFileDivision = new System.Windows.Forms.TextBox();
            this.checkBoxLogFileDivision = new System.Windows.Forms.CheckBox();
            this.groupBoxWriteMode = new System.Windows.Forms.GroupBox();
            this.radioButtonWriteModeOverWrite = new System.Windows.Forms.RadioButton();
            this.radioButtonWriteModeAppend = new System.Windows.Forms.RadioButton();
            this.groupBoxFileFormat = new System.Windows.Forms.GroupBox();
            this.radioButtonFileFormatDAT = new System.Windows.Forms.RadioButton();
            this.radioButtonFileFormatMDF = new System.Windows.Forms.RadioButton();
            this.radioButtonFileFormatCSV = new System.Windows.Forms.RadioButton();
            this.radioButtonFileFormatMAT = new System.Windows.Forms.RadioButton();
            this.groupBoxLogFile = new System.Windows.Forms.GroupBox();
            this.m_timeStampResetCheckBox = new System.Windows.Forms.CheckBox();
            this.m_logFolderButton = new System.Windows.Forms.Button();
            this.checkBoxDateSuffix = new System.Windows.Forms.CheckBox();
            this.m_dateSuffixAtLogStartCheckBox = new System.Windows.Forms.CheckBox();
            this.textBoxLogFilePath = new System.Windows.Forms.TextBox();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.openFileDialogImport = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogExport = new System.Windows.Forms.SaveFileDialog();
            this.m_headerFileOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDataLog)).BeginInit();
            this.splitContainerDataLog.Panel1.SuspendLayout();
            this.splitContainerDataLog.Panel2.SuspendLayout();
            this.splitContainerDataLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TargetBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewConfig)).BeginInit();
            this.m_configContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ConfigBindingSource)).BeginInit();
            this.tabControlSetting.SuspendLayout();
            this.tabPageDataItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetting)).BeginInit();
            this.m_logDataContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataItemBindingSource)).BeginInit();
            this.tabPageLoggingCond.SuspendLayout();
            this.updateTimeAutoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoggingConditionBindingSource)).BeginInit();
            this.groupBoxUpdateInterval.SuspendLayout();
            this.panelLoggingInterval.SuspendLayout();
            this.tabPageStartCond.SuspendLayout();
            this.groupBoxTriggerRepeatTriggerCount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartConditionBindingSource)).BeginInit();
            this.groupBoxPreTriggerCount.SuspendLayout();
            this.groupBoxStartTriggerCond.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartLevelTriggerBindingSource)).BeginInit();
            this.groupBoxStartMode.SuspendLayout();
            this.tabPageStopCond.SuspendLayout();
            this.groupBoxLogTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StopConditionBindingSource)).BeginInit();
            this.groupBoxLogCount.SuspendLayout();
            this.groupBoxTriggerStopCond.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StopLevelTriggerBindingSource)).BeginInit();
            this.groupBoxStopMode.SuspendLayout();
            this.tabPageLogFile.SuspendLayout();
            this.groupBoxHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogFileConditionBindingSource)).BeginInit();
            this.groupBoxLogFileDivision.SuspendLayout();
            this.groupBoxWriteMode.SuspendLayout();
            this.groupBoxFileFormat.SuspendLayout();
            this.groupBoxLogFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerDataLog
            // 
            resources.ApplyResources(this.splitContainerDataLog, "splitContainerDataLog");
            this.splitContainerDataLog.Name = "splitContainerDataLog";
            this.splitContainerDataLog.Panel1.Controls.Add(this.buttonExport);
            this.splitContainerDataLog.Panel1.Controls.Add(this.buttonImport);
            this.splitContainerDataLog.Panel1.Controls.Add(this.buttonSettingPanel);
            this.splitContainerDataLog.Panel1.Controls.Add(this.label1);
            this.splitContainerDataLog.Panel1.Controls.Add(this.comboBoxTarget);
            this.splitContainerDataLog.Panel1.Controls.Add(this.buttonClose);
            this.splitContainerDataLog.Panel1.Controls.Add(this.dataGridViewConfig);
            this.splitContainerDataLog.Panel2.Controls.Add(this.labelDataLogName);
            this.splitContainerDataLog.Panel2.Controls.Add(this.labelDataLog);
            this.splitContainerDataLog.Panel2.Controls.Add(this.tabControlSetting);
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonSettingPanel
            // 
            resources.ApplyResources(this.buttonSettingPanel, "buttonSettingPanel");
            this.buttonSettingPanel.Name = "buttonSettingPanel";
            this.buttonSettingPanel.UseVisualStyleBackColor = true;
            this.buttonSettingPanel.Click += new System.EventHandler(this.buttonSettingPanel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxTarget
            // 
            this.comboBoxTarget.DataSource = this.TargetBindingSource;
            this.comboBoxTarget.DisplayMember = "TargetName";
            this.comboBoxTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTarget.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTarget, "comboBoxTarget");
            this.comboBoxTarget.Name = "comboBoxTarget";
            this.comboBoxTarget.SelectedValueChanged += new System.EventHandler(this.comboBoxTarget_SelectedValueChanged);
            // 
            // TargetBindingSource
            // 
            this.TargetBindingSource.DataSource = typeof(cTALSATORTarget);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // dataGridViewConfig
            // 
            this.dataGridViewConfig.AllowUserToDeleteRows = false;
            this.dataGridViewConfig.AllowUserToOrderColumns = true;
            this.dataGridViewConfig.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewConfig, "dataGridViewConfig");
            this.dataGridViewConfig.AutoGenerateColumns = false;
            this.dataGridViewConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.regSettingDispDataGridViewTextBoxColumn,
            this.statusDataGridViewTextBoxColumn,
            this.dataLogNameDataGridViewColumn,
            this.dataGridViewTextBoxColumn3,
            this.failCountDataGridViewTextBoxColumn,
            this.dataGridViewTextBoxColumn4,
            this.FolderOpDisp});
            this.dataGridViewConfig.ContextMenuStrip = this.m_configContextMenuStrip;
            this.dataGridViewConfig.DataSource = this.ConfigBindingSource;
            this.dataGridViewConfig.Name = "dataGridViewConfig";
            this.dataGridViewConfig.RowTemplate.Height = 21;
            this.dataGridViewConfig.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataConfig_CellContentClick);
            this.dataGridViewConfig.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewConfig_CellEndEdit);
            this.dataGridViewConfig.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewConfig_CellFormatting);
            this.dataGridViewConfig.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.dataGridViewConfig.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewConfig_CellValidating);
            this.dataGridViewConfig.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewConfig_DataError);
            this.dataGridViewConfig.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridViewConfig_RowPostPaint);
            this.dataGridViewConfig.SelectionChanged += new System.EventHandler(this.dataGridViewConfig_SelectionChanged);
            this.dataGridViewConfig.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewConfig_DragDrop);
            this.dataGridViewConfig.DragEnter += new System.Windows.Forms.DragEventHandler(this.DataGridView_DragEnter);
            this.dataGridViewConfig.DragOver += new System.Windows.Forms.DragEventHandler(this.dataGridViewConfig_DragOver);
            this.dataGridViewConfig.DragLeave += new System.EventHandler(this.dataGridViewConfig_DragLeave);
            this.dataGridViewConfig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewConfig_KeyDown);
            this.dataGridViewConfig.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGridViewConfig_MouseMove);
            this.dataGridViewConfig.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DataGridView_MouseUp);
            // 
            // regSettingDispDataGridViewTextBoxColumn
            // 
            this.regSettingDispDataGridViewTextBoxColumn.DataPropertyName = "RegSettingDisp";
            resources.ApplyResources(this.regSettingDispDataGridViewTextBoxColumn, "regSettingDispDataGridViewTextBoxColumn");
            this.regSettingDispDataGridViewTextBoxColumn.Name = "regSettingDispDataGridViewTextBoxColumn";
            this.regSettingDispDataGridViewTextBoxColumn.ReadOnly = true;
            this.regSettingDispDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.regSettingDispDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // statusDataGridViewTextBoxColumn
            // 
            this.statusDataGridViewTextBoxColumn.DataPropertyName = "Status";
            resources.ApplyResources(this.statusDataGridViewTextBoxColumn, "statusDataGridViewTextBoxColumn");
            this.statusDataGridViewTextBoxColumn.Name = "statusDataGridViewTextBoxColumn";
            this.statusDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dataLogNameDataGridViewColumn
            // 
            this.dataLogNameDataGridViewColumn.DataPropertyName = "DataLogName";
            resources.ApplyResources(this.dataLogNameDataGridViewColumn, "dataLogNameDataGridViewColumn");
            this.dataLogNameDataGridViewColumn.Name = "dataLogNameDataGridViewColumn";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "LoggingCount";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // failCountDataGridViewTextBoxColumn
            // 
            this.failCountDataGridViewTextBoxColumn.DataPropertyName = "FailCount";
            resources.ApplyResources(this.failCountDataGridViewTextBoxColumn, "failCountDataGridViewTextBoxColumn");
            this.failCountDataGridViewTextBoxColumn.Name = "failCountDataGridViewTextBoxColumn";
            this.failCountDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "LoggingOpDisp";
            this.dataGridViewTextBoxColumn4.FillWeight = 50F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // FolderOpDisp
            // 
            this.FolderOpDisp.DataPropertyName = "FolderOpDisp";
            this.FolderOpDisp.FillWeight = 50F;
            resources.ApplyResources(this.FolderOpDisp, "FolderOpDisp");
            this.FolderOpDisp.Name = "FolderOpDisp";
            this.FolderOpDisp.ReadOnly = true;
            this.FolderOpDisp.Text = "...";
            // 
            // m_configContextMenuStrip
            // 
            this.m_configContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_duplicateConfigToolStripMenuItem,
            this.m_removeConfigToolStripMenuItem});
            this.m_configContextMenuStrip.Name = "m_configContextMenuStrip";
            resources.ApplyResources(this.m_configContextMenuStrip, "m_configContextMenuStrip");
            // 
            // m_duplicateConfigToolStripMenuItem
            // 
            this.m_duplicateConfigToolStripMenuItem.Name = "m_duplicateConfigToolStripMenuItem";
            resources.ApplyResources(this.m_duplicateConfigToolStripMenuItem, "m_duplicateConfigToolStripMenuItem");
            this.m_duplicateConfigToolStripMenuItem.Click += new System.EventHandler(this.m_duplicateConfigToolStripMenuItem_Click);
            // 
            // m_removeConfigToolStripMenuItem
            // 
            this.m_removeConfigToolStripMenuItem.Name = "m_removeConfigToolStripMenuItem";
            resources.ApplyResources(this.m_removeConfigToolStripMenuItem, "m_removeConfigToolStripMenuItem");
            this.m_removeConfigToolStripMenuItem.Click += new System.EventHandler(this.m_removeConfigToolStripMenuItem_Click);
            // 
            // ConfigBindingSource
            // 
            this.ConfigBindingSource.DataSource = typeof(cTALSATORConfig);
            // 
            // labelDataLogName
            // 
            this.labelDataLogName.BackColor = System.Drawing.SystemColors.Control;
            this.labelDataLogName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDataLogName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.ConfigBindingSource, "DataLogName", true));
            resources.ApplyResources(this.labelDataLogName, "labelDataLogName");
            this.labelDataLogName.Name = "labelDataLogName";
            // 
            // labelDataLog
            // 
            resources.ApplyResources(this.labelDataLog, "labelDataLog");
            this.labelDataLog.Name = "labelDataLog";
            // 
            // tabControlSetting
            // 
            resources.ApplyResources(this.tabControlSetting, "tabControlSetting");
            this.tabControlSetting.Controls.Add(this.tabPageDataItem);
            this.tabControlSetting.Controls.Add(this.tabPageLoggingCond);
            this.tabControlSetting.Controls.Add(this.tabPageStartCond);
            this.tabControlSetting.Controls.Add(this.tabPageStopCond);
            this.tabControlSetting.Controls.Add(this.tabPageLogFile);
            this.tabControlSetting.Name = "tabControlSetting";
            this.tabControlSetting.SelectedIndex = 0;
            // 
            // tabPageDataItem
            // 
            this.tabPageDataItem.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageDataItem.Controls.Add(this.m_addButton);
            this.tabPageDataItem.Controls.Add(this.labelbuttonDataSelect);
            this.tabPageDataItem.Controls.Add(this.dataGridViewSetting);
            resources.ApplyResources(this.tabPageDataItem, "tabPageDataItem");
            this.tabPageDataItem.Name = "tabPageDataItem";
            // 
            // m_addButton
            // 
            resources.ApplyResources(this.m_addButton, "m_addButton");
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.UseVisualStyleBackColor = true;
            this.m_addButton.Click += new System.EventHandler(this.m_addButton_Click);
            // 
            // labelbuttonDataSelect
            // 
            resources.ApplyResources(this.labelbuttonDataSelect, "labelbuttonDataSelect");
            this.labelbuttonDataSelect.Name = "labelbuttonDataSelect";
            // 
            // dataGridViewSetting
            // 
            this.dataGridViewSetting.AllowUserToAddRows = false;
            this.dataGridViewSetting.AllowUserToDeleteRows = false;
            this.dataGridViewSetting.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.dataGridViewSetting, "dataGridViewSetting");
            this.dataGridViewSetting.AutoGenerateColumns = false;
            this.dataGridViewSetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSetting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TagDisp,
            this.dataGridViewCheckBoxColumnLogging,
            this.dataGridViewDataSettingColumnDataName,
            this.dataGridViewTextBoxColumn6,
            this.dataAttributeDataGridViewTextBoxColumn,
            this.hexDataGridViewTextBoxColumn});
            this.dataGridViewSetting.ContextMenuStrip = this.m_logDataContextMenuStrip;
            this.dataGridViewSetting.DataSource = this.DataItemBindingSource;
            this.dataGridViewSetting.Name = "dataGridViewSetting";
            this.dataGridViewSetting.RowTemplate.Height = 21;
            this.dataGridViewSetting.ShowCellToolTips = false;
            this.dataGridViewSetting.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewSetting_CellBeginEdit);
            this.dataGridViewSetting.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSetting_CellEndEdit);
            this.dataGridViewSetting.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.dataGridViewSetting.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewSetting_CellValidating);
            this.dataGridViewSetting.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewSetting_CurrentCellDirtyStateChanged);
            this.dataGridViewSetting.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridViewSetting_DataBindingComplete);
            this.dataGridViewSetting.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewSetting_DataError);
            this.dataGridViewSetting.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSetting_RowEnter);
            this.dataGridViewSetting.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridViewSetting_RowPostPaint);
            this.dataGridViewSetting.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewSetting_DragDrop);
            this.dataGridViewSetting.DragEnter += new System.Windows.Forms.DragEventHandler(this.DataGridView_DragEnter);
            this.dataGridViewSetting.DragOver += new System.Windows.Forms.DragEventHandler(this.dataGridViewSetting_DragOver);
            this.dataGridViewSetting.DragLeave += new System.EventHandler(this.dataGridViewSetting_DragLeave);
            this.dataGridViewSetting.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewSetting_KeyDown);
            this.dataGridViewSetting.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGridViewSetting_MouseMove);
            this.dataGridViewSetting.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DataGridView_MouseUp);
            // 
            // TagDisp
            // 
            this.TagDisp.DataPropertyName = "LinkDisp";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.TagDisp.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.TagDisp, "TagDisp");
            this.TagDisp.Name = "TagDisp";
            this.TagDisp.ReadOnly = true;
            // 
            // dataGridViewCheckBoxColumnLogging
            // 
            this.dataGridViewCheckBoxColumnLogging.DataPropertyName = "Logging";
            resources.ApplyResources(this.dataGridViewCheckBoxColumnLogging, "dataGridViewCheckBoxColumnLogging");
            this.dataGridViewCheckBoxColumnLogging.Name = "dataGridViewCheckBoxColumnLogging";
            // 
            // dataGridViewDataSettingColumnDataName
            // 
            this.dataGridViewDataSettingColumnDataName.DataPropertyName = "DataName";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewDataSettingColumnDataName.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dataGridViewDataSettingColumnDataName, "dataGridViewDataSettingColumnDataName");
            this.dataGridViewDataSettingColumnDataName.Name = "dataGridViewDataSettingColumnDataName";
            this.dataGridViewDataSettingColumnDataName.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "LogName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // dataAttributeDataGridViewTextBoxColumn
            // 
            this.dataAttributeDataGridViewTextBoxColumn.DataPropertyName = "DataAttribute";
            resources.ApplyResources(this.dataAttributeDataGridViewTextBoxColumn, "dataAttributeDataGridViewTextBoxColumn");
            this.dataAttributeDataGridViewTextBoxColumn.Name = "dataAttributeDataGridViewTextBoxColumn";
            this.dataAttributeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // hexDataGridViewTextBoxColumn
            // 
            this.hexDataGridViewTextBoxColumn.DataPropertyName = "Hex";
            resources.ApplyResources(this.hexDataGridViewTextBoxColumn, "hexDataGridViewTextBoxColumn");
            this.hexDataGridViewTextBoxColumn.Name = "hexDataGridViewTextBoxColumn";
            this.hexDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // m_logDataContextMenuStrip
            // 
            this.m_logDataContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_removeSettingToolStripMenuItem});
            this.m_logDataContextMenuStrip.Name = "m_logDataContextMenuStrip";
            resources.ApplyResources(this.m_logDataContextMenuStrip, "m_logDataContextMenuStrip");
            // 
            // m_removeSettingToolStripMenuItem
            // 
            this.m_removeSettingToolStripMenuItem.Name = "m_removeSettingToolStripMenuItem";
            resources.ApplyResources(this.m_removeSettingToolStripMenuItem, "m_removeSettingToolStripMenuItem");
            this.m_removeSettingToolStripMenuItem.Click += new System.EventHandler(this.m_removeSettingToolStripMenuItem_Click);
            // 
            // DataItemBindingSource
            // 
            this.DataItemBindingSource.DataSource = typeof(cTALSATORDataItem);
            // 
            // tabPageLoggingCond
            // 
            this.tabPageLoggingCond.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageLoggingCond.Controls.Add(this.updateTimeAutoPanel);
            this.tabPageLoggingCond.Controls.Add(this.groupBoxUpdateInterval);
            this.tabPageLoggingCond.Controls.Add(this.panelLoggingInterval);
            resources.ApplyResources(this.tabPageLoggingCond, "tabPageLoggingCond");
            this.tabPageLoggingCond.Name = "tabPageLoggingCond";
            // 
            // updateTimeAutoPanel
            // 
            this.updateTimeAutoPanel.Controls.Add(this.textBox2);
            this.updateTimeAutoPanel.Controls.Add(this.radioButton2);
            resources.ApplyResources(this.updateTimeAutoPanel, "updateTimeAutoPanel");
            this.updateTimeAutoPanel.Name = "updateTimeAutoPanel";
            // 
            // textBox2
            // 
            this.textBox2.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.LoggingConditionBindingSource, "UpdateTimeAuto", true));
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            // 
            // LoggingConditionBindingSource
            // 
            this.LoggingConditionBindingSource.DataSource = typeof(cTALSATORLoggingCondition);
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Checked = true;
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = true;
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // groupBoxUpdateInterval
            // 
            this.groupBoxUpdateInterval.Controls.Add(this.manualCheckBox);
            this.groupBoxUpdateInterval.Controls.Add(this.textBoxUpdateIntervalCount);
            this.groupBoxUpdateInterval.Controls.Add(this.labelUpdateIntervalTimeUnit);
            this.groupBoxUpdateInterval.Controls.Add(this.textBoxUpdateIntervalTime);
            this.groupBoxUpdateInterval.Controls.Add(this.radioButtonUpdateIntervalCount);
            this.groupBoxUpdateInterval.Controls.Add(this.radioButtonUpdateIntervalTime);
            resources.ApplyResources(this.groupBoxUpdateInterval, "groupBoxUpdateInterval");
            this.groupBoxUpdateInterval.Name = "groupBoxUpdateInterval";
            this.groupBoxUpdateInterval.TabStop = false;
            // 
            // manualCheckBox
            // 
            resources.ApplyResources(this.manualCheckBox, "manualCheckBox");
            this.manualCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LoggingConditionBindingSource, "ManualSetting", true));
            this.manualCheckBox.Name = "manualCheckBox";
            this.manualCheckBox.UseVisualStyleBackColor = true;
            this.manualCheckBox.CheckedChanged += new System.EventHandler(this.manualCheckBox_CheckedChanged);
            // 
            // textBoxUpdateIntervalCount
            // 
            this.textBoxUpdateIntervalCount.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.LoggingConditionBindingSource, "UpdateCount", true));
            resources.ApplyResources(this.textBoxUpdateIntervalCount, "textBoxUpdateIntervalCount");
            this.textBoxUpdateIntervalCount.Name = "textBoxUpdateIntervalCount";
            this.textBoxUpdateIntervalCount.Enter += new System.EventHandler(this.textBoxUpdateIntervalCount_Enter);
            this.textBoxUpdateIntervalCount.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxUpdateIntervalCount_Validating);
            // 
            // labelUpdateIntervalTimeUnit
            // 
            resources.ApplyResources(this.labelUpdateIntervalTimeUnit, "labelUpdateIntervalTimeUnit");
            this.labelUpdateIntervalTimeUnit.Name = "labelUpdateIntervalTimeUnit";
            // 
            // textBoxUpdateIntervalTime
            // 
            this.textBoxUpdateIntervalTime.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.LoggingConditionBindingSource, "UpdateTime", true));
            resources.ApplyResources(this.textBoxUpdateIntervalTime, "textBoxUpdateIntervalTime");
            this.textBoxUpdateIntervalTime.Name = "textBoxUpdateIntervalTime";
            this.textBoxUpdateIntervalTime.Enter += new System.EventHandler(this.textBoxUpdateIntervalTime_Enter);
            this.textBoxUpdateIntervalTime.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxUpdateIntervalTime_Validating);
            // 
            // radioButtonUpdateIntervalCount
            // 
            resources.ApplyResources(this.radioButtonUpdateIntervalCount, "radioButtonUpdateIntervalCount");
            this.radioButtonUpdateIntervalCount.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LoggingConditionBindingSource, "UpdateCountFlag", true));
            this.radioButtonUpdateIntervalCount.Name = "radioButtonUpdateIntervalCount";
            this.radioButtonUpdateIntervalCount.TabStop = true;
            this.radioButtonUpdateIntervalCount.UseVisualStyleBackColor = true;
            this.radioButtonUpdateIntervalCount.CheckedChanged += new System.EventHandler(this.radioButtonUpdateInterval_CheckedChanged);
            // 
            // radioButtonUpdateIntervalTime
            // 
            resources.ApplyResources(this.radioButtonUpdateIntervalTime, "radioButtonUpdateIntervalTime");
            this.radioButtonUpdateIntervalTime.Checked = true;
            this.radioButtonUpdateIntervalTime.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LoggingConditionBindingSource, "UpdateTimeFlag", true));
            this.radioButtonUpdateIntervalTime.Name = "radioButtonUpdateIntervalTime";
            this.radioButtonUpdateIntervalTime.TabStop = true;
            this.radioButtonUpdateIntervalTime.UseVisualStyleBackColor = true;
            this.radioButtonUpdateIntervalTime.CheckedChanged += new System.EventHandler(this.radioButtonUpdateInterval_CheckedChanged);
            // 
            // panelLoggingInterval
            // 
            this.panelLoggingInterval.Controls.Add(this.labelInterval);
            this.panelLoggingInterval.Controls.Add(this.labelLoggingIntervalUnit);
            this.panelLoggingInterval.Controls.Add(this.textBoxLoggingInterval);
            resources.ApplyResources(this.panelLoggingInterval, "panelLoggingInterval");
            this.panelLoggingInterval.Name = "panelLoggingInterval";
            // 
            // labelInterval
            // 
            resources.ApplyResources(this.labelInterval, "labelInterval");
            this.labelInterval.Name = "labelInterval";
            // 
            // labelLoggingIntervalUnit
            // 
            resources.ApplyResources(this.labelLoggingIntervalUnit, "labelLoggingIntervalUnit");
            this.labelLoggingIntervalUnit.Name = "labelLoggingIntervalUnit";
            // 
            // textBoxLoggingInterval
            // 
            this.textBoxLoggingInterval.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.LoggingConditionBindingSource, "Interval", true));
            resources.ApplyResources(this.textBoxLoggingInterval, "textBoxLoggingInterval");
            this.textBoxLoggingInterval.Name = "textBoxLoggingInterval";
            this.textBoxLoggingInterval.Enter += new System.EventHandler(this.textBoxLoggingInterval_Enter);
            this.textBoxLoggingInterval.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLoggingInterval_Validating);
            // 
            // tabPageStartCond
            // 
            this.tabPageStartCond.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageStartCond.Controls.Add(this.groupBoxTriggerRepeatTriggerCount);
            this.tabPageStartCond.Controls.Add(this.groupBoxPreTriggerCount);
            this.tabPageStartCond.Controls.Add(this.groupBoxStartTriggerCond);
            this.tabPageStartCond.Controls.Add(this.groupBoxStartMode);
            resources.ApplyResources(this.tabPageStartCond, "tabPageStartCond");
            this.tabPageStartCond.Name = "tabPageStartCond";
            // 
            // groupBoxTriggerRepeatTriggerCount
            // 
            this.groupBoxTriggerRepeatTriggerCount.Controls.Add(this.textBoxTriggerRepeatCount);
            this.groupBoxTriggerRepeatTriggerCount.Controls.Add(this.radioButtonTriggerRepeatCountAssign);
            this.groupBoxTriggerRepeatTriggerCount.Controls.Add(this.radioButtonTriggerRepeatCountInfinity);
            resources.ApplyResources(this.groupBoxTriggerRepeatTriggerCount, "groupBoxTriggerRepeatTriggerCount");
            this.groupBoxTriggerRepeatTriggerCount.Name = "groupBoxTriggerRepeatTriggerCount";
            this.groupBoxTriggerRepeatTriggerCount.TabStop = false;
            // 
            // textBoxTriggerRepeatCount
            // 
            this.textBoxTriggerRepeatCount.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.StartConditionBindingSource, "RepeatCount", true));
            resources.ApplyResources(this.textBoxTriggerRepeatCount, "textBoxTriggerRepeatCount");
            this.textBoxTriggerRepeatCount.Name = "textBoxTriggerRepeatCount";
            this.textBoxTriggerRepeatCount.Enter += new System.EventHandler(this.textBoxTriggerRepeatCount_Enter);
            this.textBoxTriggerRepeatCount.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTriggerRepeatCount_Validating);
            // 
            // StartConditionBindingSource
            // 
            this.StartConditionBindingSource.DataSource = typeof(cTALSATORStartCondition);
            // 
            // radioButtonTriggerRepeatCountAssign
            // 
            resources.ApplyResources(this.radioButtonTriggerRepeatCountAssign, "radioButtonTriggerRepeatCountAssign");
            this.radioButtonTriggerRepeatCountAssign.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StartConditionBindingSource, "DeterminateFlag", true));
            this.radioButtonTriggerRepeatCountAssign.Name = "radioButtonTriggerRepeatCountAssign";
            this.radioButtonTriggerRepeatCountAssign.UseVisualStyleBackColor = true;
            this.radioButtonTriggerRepeatCountAssign.CheckedChanged += new System.EventHandler(this.radioButtonTriggerRepeatCount_CheckedChanged);
            // 
            // radioButtonTriggerRepeatCountInfinity
            // 
            resources.ApplyResources(this.radioButtonTriggerRepeatCountInfinity, "radioButtonTriggerRepeatCountInfinity");
            this.radioButtonTriggerRepeatCountInfinity.Checked = true;
            this.radioButtonTriggerRepeatCountInfinity.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StartConditionBindingSource, "InfinifyFlag", true));
            this.radioButtonTriggerRepeatCountInfinity.Name = "radioButtonTriggerRepeatCountInfinity";
            this.radioButtonTriggerRepeatCountInfinity.TabStop = true;
            this.radioButtonTriggerRepeatCountInfinity.UseVisualStyleBackColor = true;
            this.radioButtonTriggerRepeatCountInfinity.CheckedChanged += new System.EventHandler(this.radioButtonTriggerRepeatCount_CheckedChanged);
            // 
            // groupBoxPreTriggerCount
            // 
            this.groupBoxPreTriggerCount.Controls.Add(this.textBoxPreTriggerCount);
            this.groupBoxPreTriggerCount.Controls.Add(this.checkBoxPreTriggerCount);
            resources.ApplyResources(this.groupBoxPreTriggerCount, "groupBoxPreTriggerCount");
            this.groupBoxPreTriggerCount.Name = "groupBoxPreTriggerCount";
            this.groupBoxPreTriggerCount.TabStop = false;
            // 
            // textBoxPreTriggerCount
            // 
            this.textBoxPreTriggerCount.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.StartConditionBindingSource, "PreTriggerCount", true));
            resources.ApplyResources(this.textBoxPreTriggerCount, "textBoxPreTriggerCount");
            this.textBoxPreTriggerCount.Name = "textBoxPreTriggerCount";
            this.textBoxPreTriggerCount.Enter += new System.EventHandler(this.textBoxPreTriggerCount_Enter);
            this.textBoxPreTriggerCount.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxPreTriggerCount_Validating);
            // 
            // checkBoxPreTriggerCount
            // 
            resources.ApplyResources(this.checkBoxPreTriggerCount, "checkBoxPreTriggerCount");
            this.checkBoxPreTriggerCount.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StartConditionBindingSource, "PreTrigger", true));
            this.checkBoxPreTriggerCount.Name = "checkBoxPreTriggerCount";
            this.checkBoxPreTriggerCount.UseVisualStyleBackColor = true;
            this.checkBoxPreTriggerCount.CheckedChanged += new System.EventHandler(this.checkBoxPreTriggerCount_CheckedChanged);
            // 
            // groupBoxStartTriggerCond
            // 
            resources.ApplyResources(this.groupBoxStartTriggerCond, "groupBoxStartTriggerCond");
            this.groupBoxStartTriggerCond.Controls.Add(this.m_startTriggerSelectbutton);
            this.groupBoxStartTriggerCond.Controls.Add(this.radioButtonStartRisingEdge);
            this.groupBoxStartTriggerCond.Controls.Add(this.radioButtonStartFallingEdge);
            this.groupBoxStartTriggerCond.Controls.Add(this.textBoxStartTriggerDataName);
            this.groupBoxStartTriggerCond.Controls.Add(this.labelStartTriggerEdge);
            this.groupBoxStartTriggerCond.Controls.Add(this.textBoxTriggerStartLevel);
            this.groupBoxStartTriggerCond.Controls.Add(this.labelStartTriggerLevel);
            this.groupBoxStartTriggerCond.Controls.Add(this.labelStartTriggerData);
            this.groupBoxStartTriggerCond.Name = "groupBoxStartTriggerCond";
            this.groupBoxStartTriggerCond.TabStop = false;
            // 
            // m_startTriggerSelectbutton
            // 
            resources.ApplyResources(this.m_startTriggerSelectbutton, "m_startTriggerSelectbutton");
            this.m_startTriggerSelectbutton.Name = "m_startTriggerSelectbutton";
            this.m_startTriggerSelectbutton.UseVisualStyleBackColor = true;
            this.m_startTriggerSelectbutton.Click += new System.EventHandler(this.buttonStartTrigger_Click);
            // 
            // radioButtonStartRisingEdge
            // 
            resources.ApplyResources(this.radioButtonStartRisingEdge, "radioButtonStartRisingEdge");
            this.radioButtonStartRisingEdge.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StartLevelTriggerBindingSource, "PositiveEdgeFlag", true));
            this.radioButtonStartRisingEdge.Name = "radioButtonStartRisingEdge";
            this.radioButtonStartRisingEdge.UseVisualStyleBackColor = true;
            // 
            // StartLevelTriggerBindingSource
            // 
            this.StartLevelTriggerBindingSource.DataSource = typeof(cTALSATORLevelTrigger);
            // 
            // radioButtonStartFallingEdge
            // 
            resources.ApplyResources(this.radioButtonStartFallingEdge, "radioButtonStartFallingEdge");
            this.radioButtonStartFallingEdge.Checked = true;
            this.radioButtonStartFallingEdge.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StartLevelTriggerBindingSource, "NegativeEdgeFlag", true));
            this.radioButtonStartFallingEdge.Name = "radioButtonStartFallingEdge";
            this.radioButtonStartFallingEdge.TabStop = true;
            this.radioButtonStartFallingEdge.UseVisualStyleBackColor = true;
            // 
            // textBoxStartTriggerDataName
            // 
            resources.ApplyResources(this.textBoxStartTriggerDataName, "textBoxStartTriggerDataName");
            this.textBoxStartTriggerDataName.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxStartTriggerDataName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.StartLevelTriggerBindingSource, "DataName", true));
            this.textBoxStartTriggerDataName.Name = "textBoxStartTriggerDataName";
            this.textBoxStartTriggerDataName.ReadOnly = true;
            // 
            // labelStartTriggerEdge
            // 
            resources.ApplyResources(this.labelStartTriggerEdge, "labelStartTriggerEdge");
            this.labelStartTriggerEdge.Name = "labelStartTriggerEdge";
            // 
            // textBoxTriggerStartLevel
            // 
            this.textBoxTriggerStartLevel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.StartLevelTriggerBindingSource, "Level", true));
            resources.ApplyResources(this.textBoxTriggerStartLevel, "textBoxTriggerStartLevel");
            this.textBoxTriggerStartLevel.Name = "textBoxTriggerStartLevel";
            this.textBoxTriggerStartLevel.Enter += new System.EventHandler(this.textBoxTriggerStartLevel_Enter);
            this.textBoxTriggerStartLevel.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTriggerStartLevel_Validating);
            // 
            // labelStartTriggerLevel
            // 
            resources.ApplyResources(this.labelStartTriggerLevel, "labelStartTriggerLevel");
            this.labelStartTriggerLevel.Name = "labelStartTriggerLevel";
            // 
            // labelStartTriggerData
            // 
            resources.ApplyResources(this.labelStartTriggerData, "labelStartTriggerData");
            this.labelStartTriggerData.Name = "labelStartTriggerData";
            // 
            // groupBoxStartMode
            // 
            this.groupBoxStartMode.Controls.Add(this.radioButtonStartModeTrigger);
            this.groupBoxStartMode.Controls.Add(this.radioButtonStartModeModel);
            this.groupBoxStartMode.Controls.Add(this.radioButtonStartModeManual);
            resources.ApplyResources(this.groupBoxStartMode, "groupBoxStartMode");
            this.groupBoxStartMode.Name = "groupBoxStartMode";
            this.groupBoxStartMode.TabStop = false;
            // 
            // radioButtonStartModeTrigger
            // 
            resources.ApplyResources(this.radioButtonStartModeTrigger, "radioButtonStartModeTrigger");
            this.radioButtonStartModeTrigger.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StartConditionBindingSource, "TriggerFlag", true));
            this.radioButtonStartModeTrigger.Name = "radioButtonStartModeTrigger";
            this.radioButtonStartModeTrigger.UseVisualStyleBackColor = true;
            this.radioButtonStartModeTrigger.CheckedChanged += new System.EventHandler(this.radioButtonStartMode_CheckedChanged);
            // 
            // radioButtonStartModeModel
            // 
            resources.ApplyResources(this.radioButtonStartModeModel, "radioButtonStartModeModel");
            this.radioButtonStartModeModel.Checked = true;
            this.radioButtonStartModeModel.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StartConditionBindingSource, "ModelFlag", true));
            this.radioButtonStartModeModel.Name = "radioButtonStartModeModel";
            this.radioButtonStartModeModel.TabStop = true;
            this.radioButtonStartModeModel.UseVisualStyleBackColor = true;
            this.radioButtonStartModeModel.CheckedChanged += new System.EventHandler(this.radioButtonStartMode_CheckedChanged);
            // 
            // radioButtonStartModeManual
            // 
            resources.ApplyResources(this.radioButtonStartModeManual, "radioButtonStartModeManual");
            this.radioButtonStartModeManual.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StartConditionBindingSource, "ManualFlag", true));
            this.radioButtonStartModeManual.Name = "radioButtonStartModeManual";
            this.radioButtonStartModeManual.UseVisualStyleBackColor = true;
            this.radioButtonStartModeManual.CheckedChanged += new System.EventHandler(this.radioButtonStartMode_CheckedChanged);
            // 
            // tabPageStopCond
            // 
            this.tabPageStopCond.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageStopCond.Controls.Add(this.groupBoxLogTime);
            this.tabPageStopCond.Controls.Add(this.groupBoxLogCount);
            this.tabPageStopCond.Controls.Add(this.groupBoxTriggerStopCond);
            this.tabPageStopCond.Controls.Add(this.groupBoxStopMode);
            resources.ApplyResources(this.tabPageStopCond, "tabPageStopCond");
            this.tabPageStopCond.Name = "tabPageStopCond";
            // 
            // groupBoxLogTime
            // 
            this.groupBoxLogTime.Controls.Add(this.label2);
            this.groupBoxLogTime.Controls.Add(this.textBoxStopTriggerLogTime);
            resources.ApplyResources(this.groupBoxLogTime, "groupBoxLogTime");
            this.groupBoxLogTime.Name = "groupBoxLogTime";
            this.groupBoxLogTime.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxStopTriggerLogTime
            // 
            this.textBoxStopTriggerLogTime.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.StopConditionBindingSource, "LogTimeTrigger", true));
            resources.ApplyResources(this.textBoxStopTriggerLogTime, "textBoxStopTriggerLogTime");
            this.textBoxStopTriggerLogTime.Name = "textBoxStopTriggerLogTime";
            this.textBoxStopTriggerLogTime.Enter += new System.EventHandler(this.textBoxStopTriggerLogTime_Enter);
            this.textBoxStopTriggerLogTime.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxStopTriggerLogTime_Validating);
            // 
            // StopConditionBindingSource
            // 
            this.StopConditionBindingSource.DataSource = typeof(cTALSATORStopCondition);
            // 
            // groupBoxLogCount
            // 
            this.groupBoxLogCount.Controls.Add(this.textBoxStopTriggerLogCount);
            resources.ApplyResources(this.groupBoxLogCount, "groupBoxLogCount");
            this.groupBoxLogCount.Name = "groupBoxLogCount";
            this.groupBoxLogCount.TabStop = false;
            // 
            // textBoxStopTriggerLogCount
            // 
            this.textBoxStopTriggerLogCount.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.StopConditionBindingSource, "LogCountTrigger", true));
            resources.ApplyResources(this.textBoxStopTriggerLogCount, "textBoxStopTriggerLogCount");
            this.textBoxStopTriggerLogCount.Name = "textBoxStopTriggerLogCount";
            this.textBoxStopTriggerLogCount.Enter += new System.EventHandler(this.textBoxStopTriggerLogCount_Enter);
            this.textBoxStopTriggerLogCount.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxStopTriggerLogCount_Validating);
            // 
            // groupBoxTriggerStopCond
            // 
            resources.ApplyResources(this.groupBoxTriggerStopCond, "groupBoxTriggerStopCond");
            this.groupBoxTriggerStopCond.Controls.Add(this.m_stopTriggerButton);
            this.groupBoxTriggerStopCond.Controls.Add(this.radioButtonStopRisingEdge);
            this.groupBoxTriggerStopCond.Controls.Add(this.radioButtonStopFallingEdge);
            this.groupBoxTriggerStopCond.Controls.Add(this.textBoxStopTriggerDataName);
            this.groupBoxTriggerStopCond.Controls.Add(this.labelStopTriggerSlope);
            this.groupBoxTriggerStopCond.Controls.Add(this.textBoxStopTriggerLevel);
            this.groupBoxTriggerStopCond.Controls.Add(this.labelStopTriggerLevel);
            this.groupBoxTriggerStopCond.Controls.Add(this.labelStopTriggerData);
            this.groupBoxTriggerStopCond.Name = "groupBoxTriggerStopCond";
            this.groupBoxTriggerStopCond.TabStop = false;
            // 
            // m_stopTriggerButton
            // 
            resources.ApplyResources(this.m_stopTriggerButton, "m_stopTriggerButton");
            this.m_stopTriggerButton.Name = "m_stopTriggerButton";
            this.m_stopTriggerButton.UseVisualStyleBackColor = true;
            this.m_stopTriggerButton.Click += new System.EventHandler(this.buttonStopTrigger_Click);
            // 
            // radioButtonStopRisingEdge
            // 
            resources.ApplyResources(this.radioButtonStopRisingEdge, "radioButtonStopRisingEdge");
            this.radioButtonStopRisingEdge.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StopLevelTriggerBindingSource, "PositiveEdgeFlag", true));
            this.radioButtonStopRisingEdge.Name = "radioButtonStopRisingEdge";
            this.radioButtonStopRisingEdge.UseVisualStyleBackColor = true;
            // 
            // StopLevelTriggerBindingSource
            // 
            this.StopLevelTriggerBindingSource.DataSource = typeof(cTALSATORLevelTrigger);
            // 
            // radioButtonStopFallingEdge
            // 
            resources.ApplyResources(this.radioButtonStopFallingEdge, "radioButtonStopFallingEdge");
            this.radioButtonStopFallingEdge.Checked = true;
            this.radioButtonStopFallingEdge.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StopLevelTriggerBindingSource, "NegativeEdgeFlag", true));
            this.radioButtonStopFallingEdge.Name = "radioButtonStopFallingEdge";
            this.radioButtonStopFallingEdge.TabStop = true;
            this.radioButtonStopFallingEdge.UseVisualStyleBackColor = true;
            // 
            // textBoxStopTriggerDataName
            // 
            resources.ApplyResources(this.textBoxStopTriggerDataName, "textBoxStopTriggerDataName");
            this.textBoxStopTriggerDataName.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxStopTriggerDataName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.StopLevelTriggerBindingSource, "DataName", true));
            this.textBoxStopTriggerDataName.Name = "textBoxStopTriggerDataName";
            this.textBoxStopTriggerDataName.ReadOnly = true;
            // 
            // labelStopTriggerSlope
            // 
            resources.ApplyResources(this.labelStopTriggerSlope, "labelStopTriggerSlope");
            this.labelStopTriggerSlope.Name = "labelStopTriggerSlope";
            // 
            // textBoxStopTriggerLevel
            // 
            this.textBoxStopTriggerLevel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.StopLevelTriggerBindingSource, "Level", true));
            resources.ApplyResources(this.textBoxStopTriggerLevel, "textBoxStopTriggerLevel");
            this.textBoxStopTriggerLevel.Name = "textBoxStopTriggerLevel";
            this.textBoxStopTriggerLevel.Enter += new System.EventHandler(this.textBoxStopTriggerLevel_Enter);
            this.textBoxStopTriggerLevel.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxStopTriggerLevel_Validating);
            // 
            // labelStopTriggerLevel
            // 
            resources.ApplyResources(this.labelStopTriggerLevel, "labelStopTriggerLevel");
            this.labelStopTriggerLevel.Name = "labelStopTriggerLevel";
            // 
            // labelStopTriggerData
            // 
            resources.ApplyResources(this.labelStopTriggerData, "labelStopTriggerData");
            this.labelStopTriggerData.Name = "labelStopTriggerData";
            // 
            // groupBoxStopMode
            // 
            this.groupBoxStopMode.Controls.Add(this.radioButtonStopModeTime);
            this.groupBoxStopMode.Controls.Add(this.radioButtonStopModeTrigger);
            this.groupBoxStopMode.Controls.Add(this.radioButtonModelStop);
            this.groupBoxStopMode.Controls.Add(this.radioButtonStopModeCount);
            resources.ApplyResources(this.groupBoxStopMode, "groupBoxStopMode");
            this.groupBoxStopMode.Name = "groupBoxStopMode";
            this.groupBoxStopMode.TabStop = false;
            // 
            // radioButtonStopModeTime
            // 
            resources.ApplyResources(this.radioButtonStopModeTime, "radioButtonStopModeTime");
            this.radioButtonStopModeTime.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StopConditionBindingSource, "LogTimeFlag", true));
            this.radioButtonStopModeTime.Name = "radioButtonStopModeTime";
            this.radioButtonStopModeTime.UseVisualStyleBackColor = true;
            this.radioButtonStopModeTime.CheckedChanged += new System.EventHandler(this.radioButtonStopMode_CheckedChanged);
            // 
            // radioButtonStopModeTrigger
            // 
            resources.ApplyResources(this.radioButtonStopModeTrigger, "radioButtonStopModeTrigger");
            this.radioButtonStopModeTrigger.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StopConditionBindingSource, "TriggerFlag", true));
            this.radioButtonStopModeTrigger.Name = "radioButtonStopModeTrigger";
            this.radioButtonStopModeTrigger.UseVisualStyleBackColor = true;
            this.radioButtonStopModeTrigger.CheckedChanged += new System.EventHandler(this.radioButtonStopMode_CheckedChanged);
            // 
            // radioButtonModelStop
            // 
            resources.ApplyResources(this.radioButtonModelStop, "radioButtonModelStop");
            this.radioButtonModelStop.Checked = true;
            this.radioButtonModelStop.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StopConditionBindingSource, "ModellFlag", true));
            this.radioButtonModelStop.Name = "radioButtonModelStop";
            this.radioButtonModelStop.TabStop = true;
            this.radioButtonModelStop.UseVisualStyleBackColor = true;
            this.radioButtonModelStop.CheckedChanged += new System.EventHandler(this.radioButtonStopMode_CheckedChanged);
            // 
            // radioButtonStopModeCount
            // 
            resources.ApplyResources(this.radioButtonStopModeCount, "radioButtonStopModeCount");
            this.radioButtonStopModeCount.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.StopConditionBindingSource, "LogCountFlag", true));
            this.radioButtonStopModeCount.Name = "radioButtonStopModeCount";
            this.radioButtonStopModeCount.UseVisualStyleBackColor = true;
            this.radioButtonStopModeCount.CheckedChanged += new System.EventHandler(this.radioButtonStopMode_CheckedChanged);
            // 
            // tabPageLogFile
            // 
            this.tabPageLogFile.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageLogFile.Controls.Add(this.groupBoxHeader);
            this.tabPageLogFile.Controls.Add(this.groupBoxLogFileDivision);
            this.tabPageLogFile.Controls.Add(this.groupBoxWriteMode);
            this.tabPageLogFile.Controls.Add(this.groupBoxFileFormat);
            this.tabPageLogFile.Controls.Add(this.groupBoxLogFile);
            resources.ApplyResources(this.tabPageLogFile, "tabPageLogFile");
            this.tabPageLogFile.Name = "tabPageLogFile";
            // 
            // groupBoxHeader
            // 
            resources.ApplyResources(this.groupBoxHeader, "groupBoxHeader");
            this.groupBoxHeader.Controls.Add(this.m_headerFileButton);
            this.groupBoxHeader.Controls.Add(this.checkBoxHeader);
            this.groupBoxHeader.Controls.Add(this.textBoxHeaderFilePath);
            this.groupBoxHeader.Name = "groupBoxHeader";
            this.groupBoxHeader.TabStop = false;
            // 
            // m_headerFileButton
            // 
            resources.ApplyResources(this.m_headerFileButton, "m_headerFileButton");
            this.m_headerFileButton.Name = "m_headerFileButton";
            this.m_headerFileButton.UseVisualStyleBackColor = true;
            this.m_headerFileButton.Click += new System.EventHandler(this.M_headerFileButton_Click);
            // 
            // checkBoxHeader
            // 
            resources.ApplyResources(this.checkBoxHeader, "checkBoxHeader");
            this.checkBoxHeader.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "Header", true));
            this.checkBoxHeader.Name = "checkBoxHeader";
            this.checkBoxHeader.UseVisualStyleBackColor = true;
            this.checkBoxHeader.CheckedChanged += new System.EventHandler(this.checkBoxHeader_CheckedChanged);
            // 
            // LogFileConditionBindingSource
            // 
            this.LogFileConditionBindingSource.DataSource = typeof(cTALSATORLogFileCondition);
            // 
            // textBoxHeaderFilePath
            // 
            resources.ApplyResources(this.textBoxHeaderFilePath, "textBoxHeaderFilePath");
            this.textBoxHeaderFilePath.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.LogFileConditionBindingSource, "HeaderFileName", true));
            this.textBoxHeaderFilePath.Name = "textBoxHeaderFilePath";
            this.textBoxHeaderFilePath.Enter += new System.EventHandler(this.textBoxHeaderFilePath_Enter);
            this.textBoxHeaderFilePath.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxHeaderFilePath_Validating);
            // 
            // groupBoxLogFileDivision
            // 
            this.groupBoxLogFileDivision.Controls.Add(this.labelLogFileDivision);
            this.groupBoxLogFileDivision.Controls.Add(this.textBoxLogFileDivision);
            this.groupBoxLogFileDivision.Controls.Add(this.checkBoxLogFileDivision);
            resources.ApplyResources(this.groupBoxLogFileDivision, "groupBoxLogFileDivision");
            this.groupBoxLogFileDivision.Name = "groupBoxLogFileDivision";
            this.groupBoxLogFileDivision.TabStop = false;
            // 
            // labelLogFileDivision
            // 
            resources.ApplyResources(this.labelLogFileDivision, "labelLogFileDivision");
            this.labelLogFileDivision.Name = "labelLogFileDivision";
            // 
            // textBoxLogFileDivision
            // 
            this.textBoxLogFileDivision.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.LogFileConditionBindingSource, "DivisionLineCount", true));
            resources.ApplyResources(this.textBoxLogFileDivision, "textBoxLogFileDivision");
            this.textBoxLogFileDivision.Name = "textBoxLogFileDivision";
            this.textBoxLogFileDivision.Enter += new System.EventHandler(this.textBoxLogFileDivision_Enter);
            this.textBoxLogFileDivision.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLogFileDivision_Validating);
            // 
            // checkBoxLogFileDivision
            // 
            resources.ApplyResources(this.checkBoxLogFileDivision, "checkBoxLogFileDivision");
            this.checkBoxLogFileDivision.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "Division", true));
            this.checkBoxLogFileDivision.Name = "checkBoxLogFileDivision";
            this.checkBoxLogFileDivision.UseVisualStyleBackColor = true;
            this.checkBoxLogFileDivision.CheckedChanged += new System.EventHandler(this.checkBoxLogFileDivision_CheckedChanged);
            // 
            // groupBoxWriteMode
            // 
            this.groupBoxWriteMode.Controls.Add(this.radioButtonWriteModeOverWrite);
            this.groupBoxWriteMode.Controls.Add(this.radioButtonWriteModeAppend);
            resources.ApplyResources(this.groupBoxWriteMode, "groupBoxWriteMode");
            this.groupBoxWriteMode.Name = "groupBoxWriteMode";
            this.groupBoxWriteMode.TabStop = false;
            // 
            // radioButtonWriteModeOverWrite
            // 
            resources.ApplyResources(this.radioButtonWriteModeOverWrite, "radioButtonWriteModeOverWrite");
            this.radioButtonWriteModeOverWrite.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "OverWriteFlag", true));
            this.radioButtonWriteModeOverWrite.Name = "radioButtonWriteModeOverWrite";
            this.radioButtonWriteModeOverWrite.UseVisualStyleBackColor = true;
            this.radioButtonWriteModeOverWrite.CheckedChanged += new System.EventHandler(this.radioButtonWriteMode_CheckedChanged);
            // 
            // radioButtonWriteModeAppend
            // 
            resources.ApplyResources(this.radioButtonWriteModeAppend, "radioButtonWriteModeAppend");
            this.radioButtonWriteModeAppend.Checked = true;
            this.radioButtonWriteModeAppend.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "AppendFlag", true));
            this.radioButtonWriteModeAppend.Name = "radioButtonWriteModeAppend";
            this.radioButtonWriteModeAppend.TabStop = true;
            this.radioButtonWriteModeAppend.UseVisualStyleBackColor = true;
            this.radioButtonWriteModeAppend.CheckedChanged += new System.EventHandler(this.radioButtonWriteMode_CheckedChanged);
            // 
            // groupBoxFileFormat
            // 
            this.groupBoxFileFormat.Controls.Add(this.radioButtonFileFormatDAT);
            this.groupBoxFileFormat.Controls.Add(this.radioButtonFileFormatMDF);
            this.groupBoxFileFormat.Controls.Add(this.radioButtonFileFormatCSV);
            this.groupBoxFileFormat.Controls.Add(this.radioButtonFileFormatMAT);
            resources.ApplyResources(this.groupBoxFileFormat, "groupBoxFileFormat");
            this.groupBoxFileFormat.Name = "groupBoxFileFormat";
            this.groupBoxFileFormat.TabStop = false;
            // 
            // radioButtonFileFormatDAT
            // 
            resources.ApplyResources(this.radioButtonFileFormatDAT, "radioButtonFileFormatDAT");
            this.radioButtonFileFormatDAT.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "DatFlag", true));
            this.radioButtonFileFormatDAT.Name = "radioButtonFileFormatDAT";
            this.radioButtonFileFormatDAT.UseVisualStyleBackColor = true;
            this.radioButtonFileFormatDAT.CheckedChanged += new System.EventHandler(this.radioFileFormat_CheckedChanged);
            // 
            // radioButtonFileFormatMDF
            // 
            resources.ApplyResources(this.radioButtonFileFormatMDF, "radioButtonFileFormatMDF");
            this.radioButtonFileFormatMDF.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "MdfFlag", true));
            this.radioButtonFileFormatMDF.Name = "radioButtonFileFormatMDF";
            this.radioButtonFileFormatMDF.UseVisualStyleBackColor = true;
            this.radioButtonFileFormatMDF.CheckedChanged += new System.EventHandler(this.radioFileFormat_CheckedChanged);
            // 
            // radioButtonFileFormatCSV
            // 
            resources.ApplyResources(this.radioButtonFileFormatCSV, "radioButtonFileFormatCSV");
            this.radioButtonFileFormatCSV.Checked = true;
            this.radioButtonFileFormatCSV.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "CsvFlag", true));
            this.radioButtonFileFormatCSV.Name = "radioButtonFileFormatCSV";
            this.radioButtonFileFormatCSV.TabStop = true;
            this.radioButtonFileFormatCSV.UseVisualStyleBackColor = true;
            this.radioButtonFileFormatCSV.CheckedChanged += new System.EventHandler(this.radioFileFormat_CheckedChanged);
            // 
            // radioButtonFileFormatMAT
            // 
            resources.ApplyResources(this.radioButtonFileFormatMAT, "radioButtonFileFormatMAT");
            this.radioButtonFileFormatMAT.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "MatFlag", true));
            this.radioButtonFileFormatMAT.Name = "radioButtonFileFormatMAT";
            this.radioButtonFileFormatMAT.UseVisualStyleBackColor = true;
            this.radioButtonFileFormatMAT.CheckedChanged += new System.EventHandler(this.radioFileFormat_CheckedChanged);
            // 
            // groupBoxLogFile
            // 
            resources.ApplyResources(this.groupBoxLogFile, "groupBoxLogFile");
            this.groupBoxLogFile.Controls.Add(this.m_timeStampResetCheckBox);
            this.groupBoxLogFile.Controls.Add(this.m_logFolderButton);
            this.groupBoxLogFile.Controls.Add(this.checkBoxDateSuffix);
            this.groupBoxLogFile.Controls.Add(this.m_dateSuffixAtLogStartCheckBox);
            this.groupBoxLogFile.Controls.Add(this.textBoxLogFilePath);
            this.groupBoxLogFile.Name = "groupBoxLogFile";
            this.groupBoxLogFile.TabStop = false;
            // 
            // m_timeStampResetCheckBox
            // 
            resources.ApplyResources(this.m_timeStampResetCheckBox, "m_timeStampResetCheckBox");
            this.m_timeStampResetCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "TimestampResetFlag", true));
            this.m_timeStampResetCheckBox.Name = "m_timeStampResetCheckBox";
            this.m_timeStampResetCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_logFolderButton
            // 
            resources.ApplyResources(this.m_logFolderButton, "m_logFolderButton");
            this.m_logFolderButton.Name = "m_logFolderButton";
            this.m_logFolderButton.UseVisualStyleBackColor = true;
            this.m_logFolderButton.Click += new System.EventHandler(this.M_fileSelectButton_Click);
            // 
            // checkBoxDateSuffix
            // 
            resources.ApplyResources(this.checkBoxDateSuffix, "checkBoxDateSuffix");
            this.checkBoxDateSuffix.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "DateSuffix", true));
            this.checkBoxDateSuffix.Name = "checkBoxDateSuffix";
            this.checkBoxDateSuffix.UseVisualStyleBackColor = true;
            this.checkBoxDateSuffix.CheckedChanged += new System.EventHandler(this.checkBoxDateSuffix_CheckedChanged);
            // 
            // m_dateSuffixAtLogStartCheckBox
            // 
            resources.ApplyResources(this.m_dateSuffixAtLogStartCheckBox, "m_dateSuffixAtLogStartCheckBox");
            this.m_dateSuffixAtLogStartCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.LogFileConditionBindingSource, "DateSuffixAtLogStartFlag", true));
            this.m_dateSuffixAtLogStartCheckBox.Name = "m_dateSuffixAtLogStartCheckBox";
            this.m_dateSuffixAtLogStartCheckBox.UseVisualStyleBackColor = true;
            // 
            // textBoxLogFilePath
            // 
            resources.ApplyResources(this.textBoxLogFilePath, "textBoxLogFilePath");
            this.textBoxLogFilePath.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.LogFileConditionBindingSource, "FileName", true));
            this.textBoxLogFilePath.Name = "textBoxLogFilePath";
            this.textBoxLogFilePath.Enter += new System.EventHandler(this.textBoxLogFilePath_Enter);
            this.textBoxLogFilePath.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLogFilePath_Validating);
            // 
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.DataPropertyName = "SettingStatus";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.NullValue = "Register";
            this.dataGridViewButtonColumn1.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewButtonColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // openFileDialogImport
            // 
            resources.ApplyResources(this.openFileDialogImport, "openFileDialogImport");
            this.openFileDialogImport.RestoreDirectory = true;
            // 
            // saveFileDialogExport
            // 
            resources.ApplyResources(this.saveFileDialogExport, "saveFileDialogExport");
            this.saveFileDialogExport.RestoreDirectory = true;
            // 
            // m_headerFileOpenFileDialog
            // 
            resources.ApplyResources(this.m_headerFileOpenFileDialog, "m_headerFileOpenFileDialog");
            this.m_headerFileOpenFileDialog.RestoreDirectory = true;
            // 
            // TcNgiDataLogView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.splitContainerDataLog);
            this.KeyPreview = true;
            this.Name = "TcNgiDataLogView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fTALSATORDataLogView_FormClosing);
            this.Load += new System.EventHandler(this.fTALSATORDataLogView_Load);
            this.Shown += new System.EventHandler(this.TcNgiDataLogView_Shown);
            this.splitContainerDataLog.Panel1.ResumeLayout(false);
            this.splitContainerDataLog.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDataLog)).EndInit();
            this.splitContainerDataLog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TargetBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewConfig)).EndInit();
            this.m_configContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ConfigBindingSource)).EndInit();
            this.tabControlSetting.ResumeLayout(false);
            this.tabPageDataItem.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetting)).EndInit();
            this.m_logDataContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DataItemBindingSource)).EndInit();
            this.tabPageLoggingCond.ResumeLayout(false);
            this.updateTimeAutoPanel.ResumeLayout(false);
            this.updateTimeAutoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoggingConditionBindingSource)).EndInit();
            this.groupBoxUpdateInterval.ResumeLayout(false);
            this.groupBoxUpdateInterval.PerformLayout();
            this.panelLoggingInterval.ResumeLayout(false);
            this.panelLoggingInterval.PerformLayout();
            this.tabPageStartCond.ResumeLayout(false);
            this.groupBoxTriggerRepeatTriggerCount.ResumeLayout(false);
            this.groupBoxTriggerRepeatTriggerCount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartConditionBindingSource)).EndInit();
            this.groupBoxPreTriggerCount.ResumeLayout(false);
            this.groupBoxPreTriggerCount.PerformLayout();
            this.groupBoxStartTriggerCond.ResumeLayout(false);
            this.groupBoxStartTriggerCond.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartLevelTriggerBindingSource)).EndInit();
            this.groupBoxStartMode.ResumeLayout(false);
            this.groupBoxStartMode.PerformLayout();
            this.tabPageStopCond.ResumeLayout(false);
            this.groupBoxLogTime.ResumeLayout(false);
            this.groupBoxLogTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StopConditionBindingSource)).EndInit();
            this.groupBoxLogCount.ResumeLayout(false);
            this.groupBoxLogCount.PerformLayout();
            this.groupBoxTriggerStopCond.ResumeLayout(false);
            this.groupBoxTriggerStopCond.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StopLevelTriggerBindingSource)).EndInit();
            this.groupBoxStopMode.ResumeLayout(false);
            this.groupBoxStopMode.PerformLayout();
            this.tabPageLogFile.ResumeLayout(false);
            this.groupBoxHeader.ResumeLayout(false);
            this.groupBoxHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogFileConditionBindingSource)).EndInit();
            this.groupBoxLogFileDivision.ResumeLayout(false);
            this.groupBoxLogFileDivision.PerformLayout();
            this.groupBoxWriteMode.ResumeLayout(false);
            this.groupBoxWriteMode.PerformLayout();
            this.groupBoxFileFormat.ResumeLayout(false);
            this.groupBoxFileFormat.PerformLayout();
            this.groupBoxLogFile.ResumeLayout(false);
            this.groupBoxLogFile.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region dlg binding

        /// <summary>
        /// フラグの読み書き開始
        /// </summary>
        public Boolean Dirty
        {
            // Set by bound edits, trigger selection, item adds, register clicks, duplicates,
            // removals, imports and file picks; FormClosing reads it only in configuration mode.
            set
            {
                _dirty = value;
            }
            get
            {
                return _dirty;
            }
        }

        /// <summary>
        /// Refresh screen, safe cross threading
        /// </summary>
        public void RefreshBinding()
        {
            // Public entry that other threads call; a disposed form is skipped because it has no
            // window left to post the refresh to.
            if (IsDisposed)
            {
                return;
            }

            // form is created on other thread, need BeginInvoke
            if (InvokeRequired)
            {
                // BeginInvoke queues the refresh on the UI thread and returns at once, so the
                // calling thread goes on before the grids repaint.
                BeginInvoke(new RefreshBindingDelegate(RefreshBindingHandler));
            }
            else
            {
                RefreshBindingHandler();
            }
        }

        /// <summary>
        /// Refresh configuration
        /// </summary>
        public void RefreshBindingConfig()
        {
            if (IsDisposed)
            {
                return;
            }

            // form is created on other thread, need BeginInvoke
            if (InvokeRequired)
            {
                BeginInvoke(new RefreshBindingConfigDelegate(RefreshBindingConfigHandler));
            }
            else
            {
                RefreshBindingConfigHandler();
            }
        }

        /// <summary>
        /// Select top Target.
        /// </summary>
        public void ChangeTargetToTop()
        {
            // SelectedIndex 0 needs at least one target in the combo; ChangeTarget then drops
            // nameless configs and rebinds to that target.
            if (InvokeRequired)
            {
                // Both steps run inside one queued call, so the combo index and the binding change
                // together on the UI thread.
                BeginInvoke(new MethodInvoker(() => { comboBoxTarget.SelectedIndex = 0; ChangeTarget(comboBoxTarget.SelectedIndex); }));
            }
            else
            {
                comboBoxTarget.SelectedIndex = 0;
                ChangeTarget(comboBoxTarget.SelectedIndex);
            }
        }

        /// <summary>
        /// Delegate function to refresh the screen
        /// </summary>
        private delegate void RefreshBindingDelegate();
        /// <summary>
        /// Delegate function to refresh the screen configuration
        /// </summary>
        private delegate void RefreshBindingConfigDelegate();

        /// <summary>
        /// unbind target
        /// </summary>
        private void UnBindingTarget()
        {
            dataGridViewConfig.DataSource = null;
        }

        /// <summary>
        /// bind target
        /// </summary>
        /// <param name="in_index">target index to bind</param>
        private void BindingTarget(int in_index)
        {
            // Unbinding first removes the dirty handler from every source of the previous config,
            // so later changes to those objects no longer set Dirty.
            UnBindingConfig();
            // An index at or past the end, including 0 on an empty list, leaves the form unbound
            // and m_currTarget unchanged.
            if (in_index >= m_dataLogManager.TargetInfoList.Count)
            {
                return;
            }

            m_currTarget = m_dataLogManager.TargetInfoList[in_index];
            // データグリッドビューにバインディング
            dataGridViewConfig.DataSource = new BindingSource(m_currTarget.ConfigList, String.Empty);
            // Always binds the target's first config; BindingConfig returns early when the target
            // has none.
            BindingConfig(0);

        }

        /// <summary>
        /// unbind configuration
        /// </summary>
        private void UnBindingConfig()
        {
            // The item grid is passed as a DataGridView and the others as BindingSources;
            // DataItemBindingSource is left to UnBindingItem.
            DeleteBindingSourceWithEvent(dataGridViewSetting);
            DeleteBindingSourceWithEvent(TargetBindingSource);
            DeleteBindingSourceWithEvent(ConfigBindingSource);
            DeleteBindingSourceWithEvent(LoggingConditionBindingSource);

            DeleteBindingSourceWithEvent(StartConditionBindingSource);
            DeleteBindingSourceWithEvent(StartLevelTriggerBindingSource);

            DeleteBindingSourceWithEvent(StopConditionBindingSource);
            DeleteBindingSourceWithEvent(StopLevelTriggerBindingSource);

            DeleteBindingSourceWithEvent(LogFileConditionBindingSource);
        }

        /// <summary>
        /// Delete the handler of the BindingSource. It can not be used in the ClearBindings member function.
        /// </summary>
        /// <param name="dataSource"></param>
        private void DeleteBindingSourceWithEvent(object dataSource)
        {
            // Each outer source or grid holds an inner BindingSource made by
            // CreateBindingSourceWithEvent, and the dirty handler hangs on that inner source, so
            // it is removed there before the link is cut. Removing with a new delegate works
            // because delegates compare equal by target and method.
            if (dataSource != null)
            {
                BindingSource bindingSource = dataSource as BindingSource;
                if (bindingSource != null)
                {
                    var dataSource2 = bindingSource.DataSource as BindingSource;
                    if (dataSource2 != null)
                    {
                        dataSource2.CurrentItemChanged -= new EventHandler(BindingSource_CurrentItemChanged);
                    }
                    bindingSource.DataSource = null;
                }
                else
                {
                    // Only BindingSource and DataGridView arguments are handled; any other object
                    // is ignored.
                    DataGridView dataGridView = dataSource as DataGridView;
                    if (dataGridView != null)
                    {
                        var dataSource2 = dataGridView.DataSource as BindingSource;
                        if (dataSource2 != null)
                        {
                            dataSource2.CurrentItemChanged -= new EventHandler(BindingSource_CurrentItemChanged);
                        }
                        dataGridView.DataSource = null;
                    }
                }
            }
        }

        /// <summary>
        /// bind configuration
        /// </summary>
        /// <param name="in_index">configuration index to bind</param>
        private void BindingConfig(int in_index)
        {
            // Any exception while binding is shown in a modeless warning and not passed to the
            // caller.
            try
            {
                UnBindingItem();
                // For an index out of range the item source is already cleared while m_currConfig
                // keeps the previous config.
                if (in_index >= m_currTarget.ConfigList.Count)
                {
                    return;
                }
                m_currConfig = m_currTarget.ConfigList[in_index];

                // An empty log path is replaced before binding by the default folder text followed
                // directly by $LOGNAME.csv, with no separator added between them.
                if (string.IsNullOrEmpty(m_currConfig.Setting.LogFileCondition.FileName))
                {
                    m_currConfig.Setting.LogFileCondition.FileName = m_dataLogManager.DefaultDataLogFolderPath + "$LOGNAME.csv";
                }

                // if HeaderFileName is empty , bind default file.
                if (string.IsNullOrEmpty(m_currConfig.Setting.LogFileCondition.HeaderFileName))
                {
                    m_currConfig.Setting.LogFileCondition.HeaderFileName = m_dataLogManager.DefaultHeaderFilePath;
                }
                // データグリッドビューにバインディング
                dataGridViewSetting.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currConfig.Setting.ItemList, String.Empty));

                // マネージャにバインディング
                TargetBindingSource.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currTarget, String.Empty));

                // コンフィグにバインディング
                ConfigBindingSource.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currConfig, String.Empty));

                // ロギングコンディションにバインディング
                LoggingConditionBindingSource.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currConfig.Setting.LoggingCondition, String.Empty));

                //スタートコンディションにバインディング
                StartConditionBindingSource.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currConfig.Setting.StartCondition, String.Empty));
                // The level trigger gets its own source because the start edge radios, level box
                // and data name box bind to cTALSATORLevelTrigger properties rather than to the
                // start condition.
                StartLevelTriggerBindingSource.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currConfig.Setting.StartCondition.LevelTrigger, String.Empty));

                // ストップコンディションにバインディング
                StopConditionBindingSource.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currConfig.Setting.StopCondition, String.Empty));
                // Same split for the stop condition and its level trigger.
                StopLevelTriggerBindingSource.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currConfig.Setting.StopCondition.LevelTrigger, String.Empty));

                // ロギングファイルコンディションにバインディング
                LogFileConditionBindingSource.DataSource = CreateBindingSourceWithEvent(new BindingSource(m_currConfig.Setting.LogFileCondition, String.Empty));
            }
            catch (Exception ex)
            {
                // Modeless: the message box runs on a task and this method returns at once.
                ShowErrorDialog(ex.Message, MessageBoxIcon.Warning, true);
            }
        }

        /// <summary>
        /// Construct object with handler of the BindingSource.
        /// </summary>
        /// <param name="bindingSource"></param>
        /// <returns></returns>
        private BindingSource CreateBindingSourceWithEvent(BindingSource bindingSource)
        {
            // Every source built here gets the dirty handler; DeleteBindingSourceWithEvent is the
            // counterpart and unhooks it from this same inner source.
            bindingSource.CurrentItemChanged += new EventHandler(BindingSource_CurrentItemChanged);
            return bindingSource;
        }

        /// <summary>
        /// The event handler is called when the value of binded model has changed on GUI.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Any bound change recomputes the automatic update-time value from the whole setting,
            // then marks the form dirty; because every hooked source calls this, m_currConfig has
            // to be set before the first source is bound, as BindingConfig does.
            cTALSATORSetting.UpdateUpdateTimeAutoValue(m_currConfig.Setting);
            Dirty = true;
        }

        /// <summary>
        /// unbind item
        /// </summary>
        private void UnBindingItem()
        {
            // Only the source is cleared; m_currDataItem keeps its last value.
            DataItemBindingSource.DataSource = null;
        }

        /// <summary>
        /// bind item
        /// </summary>
        /// <param name="in_index">item index to bind</param>
        private void BindingItem(int in_index)
        {
            // RowEnter already range-checks the index; this check returns for any index at or past
            // the item count.
            if (in_index >= m_currConfig.Setting.ItemList.Count)
            {
                return;
            }

            m_currDataItem = m_currConfig.Setting.ItemList[in_index];
            DataItemBindingSource.DataSource = new BindingSource(m_currDataItem, String.Empty);
        }


        /// <summary>
        /// refresh screen
        /// </summary>
        private void RefreshBindingHandler()
        {
            if (IsDisposed)
            {
                return;
            }

            // Grid Refresh repaints status and counts changed by the manager, and ReadValue pulls
            // the model values into the path and trigger boxes, whose properties are also changed
            // outside their bindings by trigger selection, format switches and defaults.
            dataGridViewConfig.Refresh();
            dataGridViewSetting.Refresh();
            textBoxStartTriggerDataName.DataBindings["Text"].ReadValue();
            textBoxStopTriggerDataName.DataBindings["Text"].ReadValue();
            textBoxLogFilePath.DataBindings["Text"].ReadValue();
            textBoxHeaderFilePath.DataBindings["Text"].ReadValue();

            // Text colors need a bound config; without one only the repaint and the reads happen.
            if (m_currConfig != null)
            {
                //Update datalog name
                RefreshLevelTriggerTextBoxColor(textBoxStartTriggerDataName, m_currConfig.Setting.StartCondition.LevelTrigger);
                RefreshLevelTriggerTextBoxColor(textBoxStopTriggerDataName, m_currConfig.Setting.StopCondition.LevelTrigger);
                RefreshHeaderFileTextBoxColor(m_currConfig.Setting.LogFileCondition.HeaderFileName, m_currConfig.DataLogName);
            }

        }

        /// <summary>
        /// Update level trigger data name
        /// </summary>
        /// <param name="in_tbx">Text box</param>
        /// <param name="in_levelTrigger">Level trigger</param>
        private void RefreshLevelTriggerTextBoxColor(TextBox in_tbx, cTALSATORLevelTrigger in_levelTrigger)
        {
            // A DataIndex of -1 or less marks a trigger data item that is not resolved, and its
            // name is shown in red.
            if (in_levelTrigger.DataIndex > -1)
            {
                in_tbx.ForeColor = SystemColors.WindowText;
            }
            else
            {
                in_tbx.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Update header file name
        /// </summary>
        /// <param name="in_headerFilePath">Header file path</param>
        /// <param name="in_dataLogName">Log name</param>
        private void RefreshHeaderFileTextBoxColor(string in_headerFilePath, string in_dataLogName)
        {
            // The manager's check decides the color from the header path together with the
            // config's log name; true means red.
            if (m_dataLogManager.CheckInvalidHeaderPath(in_headerFilePath, in_dataLogName))
            {
                textBoxHeaderFilePath.ForeColor = Color.Red;
            }
            else
            {
                textBoxHeaderFilePath.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Refresh screen zone datalog setting, safe cross threading
        /// </summary>
        public void ValidateCurrentTarget()
        {
            // Same disposal check and UI-thread queueing as RefreshBinding, applied to
            // ValidateTarget.
            if (IsDisposed)
            {
                return;
            }

            // form is created on other thread, need BeginInvoke
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { ValidateTarget(); }));
            }
            else
            {
                ValidateTarget();
            }
        }
        private void ValidateTarget()
        {
            try
            {
                if (m_currTarget != null)
                {
                    // Row i of the grid is taken to show config i. Any exception, such as a row
                    // index past the grid's rows, ends the loop silently with the remaining rows
                    // unmarked.
                    for (int i = 0; i < m_currTarget.ConfigList.Count; i++)
                    {
                        cTALSATORConfig confg = m_currTarget.ConfigList[i];
                        // True from ValidateLogConfig sets the invalid-configuration text on the
                        // row and false clears it; dataGridViewConfig_CellEndEdit keeps this
                        // particular text when it clears others.
                        if (m_dataLogManager.ValidateLogConfig(confg) == true)
                        {
                            dataGridViewConfig.Rows[i].ErrorText = Properties.Resources.ERROR_INVALID_LOGCONFIGURATION;
                        }
                        else
                        {
                            dataGridViewConfig.Rows[i].ErrorText = string.Empty;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refresh config, safe cross threading
        /// </summary>
        private void RefreshBindingConfigHandler()
        {
            if (IsDisposed)
            {
                return;
            }
            dataGridViewConfig.Refresh();
        }

        /// <summary>
        /// Change Target
        /// </summary>
        /// <param name="in_index"></param>
        private void ChangeTarget(int in_index)
        {
            // Configs without a DataLogName are unfinished entries from the grid's new row. They
            // are dropped before the view switches to another target.
            RemoveInvalidConfig();
            // Binds the chosen target; if it has no configs, m_currTarget.ConfigList is empty in
            // the lines below.
            BindingTarget(in_index);
            if (m_currTarget.ConfigList.Count == 0)
            {
                // Create a new configuration.
                m_currTarget.ConfigList.Add(new cTALSATORConfig());
                // Binding a blank config gives every source an object, so the panel shows default
                // values instead of staying unbound.
                BindingConfig(0);
                // Remove the new configuration.
                m_currTarget.ConfigList.Clear();
                // The list is empty now, so BindingConfig clears only the item source and returns;
                // the other sources stay on the removed blank config's parts and the panel is
                // disabled below.
                BindingConfig(0);
                // Set a invalid binding information.
                ChangeEnable(false);
            }
            RefreshBinding();
        }

        #endregion

        #region user interaction
        /// <summary>
        /// Acts on m_currConfig, the config bound when the row was selected; in_index only picks
        /// the name cell (column 2) to lock or unlock.
        /// </summary>
        private void OperateSettingButton(int in_index)
        {
            switch (m_currConfig.Status)
            {
                case LogStatus.UnRegistered:
                    // For an MDF log with oversize labels the user confirms first; Cancel breaks
                    // out before registering, but Dirty is still set at the end.
                    if(m_currConfig.Setting.LogFileCondition.FileFormat == FileFormat.Mdf &&
                        TcNgiDataLogManager.CheckLogLabelSize(m_currConfig.Setting.ItemList) &&
                        MessageBox.Show(Resources.WARN_OVERSIZE_LOGLABELNAME + Environment.NewLine +
                                        Resources.Msg_DATALOG_ASKREG,
                                        Resources.TITLE_DATALOG, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        break;
                    }
                    // On success the name cell becomes read-only and the panel is disabled, so a
                    // registered config is neither renamed nor edited here.
                    if (m_dataLogManager.RegisterDataLog(m_currTarget, m_currConfig) == TcNgiDatalogErrorManager.K_OK)
                    {
                        dataGridViewConfig[K_TAG_COLUMN_POS + 2, in_index].ReadOnly = true;
                        ChangeEnable(false);
                    }
                    else
                    {
                        MessageBox.Show(String.Format(Resources.ERROR_DATALOG_REGISTER, m_currConfig.DataLogName),
                                           Resources.TITLE_DATALOG);
                    }
                    break;
                case LogStatus.Waiting:
                    // Release reverses registration: name cell editable and panel enabled. A
                    // failed release changes nothing and shows no message.
                    if (m_dataLogManager.ReleaseDataLog(m_currTarget, m_currConfig) == TcNgiDatalogErrorManager.K_OK)
                    {
                        dataGridViewConfig[K_TAG_COLUMN_POS + 2, in_index].ReadOnly = false;
                        ChangeEnable(true);
                    }
                    break;
                default:
                    break;
            }
            // Set after every click, including a cancelled confirmation or a state with no action.
            Dirty = true;
        }

        /// <summary>
        /// Start for a waiting config, stop for a logging one; clicks in any other state do
        /// nothing.
        /// </summary>
        private void OperateLoggingButton(int in_index)
        {
            int error;
            switch (m_currConfig.Status)
            {
                case LogStatus.Waiting:
                    m_dataLogManager.StartDataLog(m_currTarget, m_currConfig);
                    break;

                case LogStatus.Logging:
                    // StopDataLog codes: -3 resets the status for reconnecting and shows a
                    // modeless error, -2 shows the invalid-operation message, -1 the
                    // invalid-argument one; 0 and other values show nothing.
                    error = m_dataLogManager.StopDataLog(m_currTarget, m_currConfig);
                    if (error == -3)
                    {
                        m_dataLogManager.SetStatusForReConnect(m_currTarget, m_currConfig);
                        ShowErrorDialog("Could not stop the datalog.", MessageBoxIcon.Error, true);
                    }
                    else if (error == -2)
                    {
                        ShowErrorDialog(Resources.ERROR_INVALID_OPERATION);
                    }
                    else if (error == -1)
                    {
                        ShowErrorDialog(Resources.WARN_INVALID_ARGUMENT);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Resolves the row's log path through GetAbsoluteFilePathWithDefault with its log name,
        /// takes its directory and opens it in the system file browser through Process.Start.
        /// </summary>
        private void OperateFolderButton(int in_index)
        {
            //ファイルパスからフォルダーを取得する
            string folderPath = string.Empty;
            try
            {
                // A row past the config list, such as the grid's new row, leaves the path empty;
                // Directory.Exists is false for an empty path, so the fallback below is used.
                if (in_index < m_currTarget.ConfigList.Count)
                {
                    cTALSATORConfig confg = null;
                    confg = m_currTarget.ConfigList[in_index];
                    // Get path from the setting.
                    string fullpath = confg.Setting.LogFileCondition.FileName;
                    // to real path
                    fullpath = m_dataLogManager.GetAbsoluteFilePathWithDefault(fullpath, confg.DataLogName);
                    // Get directory from the path.
                    folderPath = Model.FileUtility.GetDirectoryPath(fullpath);
                }
            }
            catch
            {
                folderPath = string.Empty;
            }

            // if folder path is invalid then the default is the data folder
            if (! Directory.Exists(folderPath))
            {
                // Any failure or folder that does not exist falls back to the $DATADIR folder.
                folderPath = Model.FileUtility.GetiTestMacroAbsolutePath("$DATADIR\\");
            }

            // Open folder
            System.Diagnostics.Process.Start(folderPath);
        }
        #endregion

        #region form action event
        /// <summary>
        /// Resize method for panel to size display(extend and fix datalog attribute setting panel)
        /// </summary>
        private void Resize_dataSettingPanel()
        {
            // Toggles panel 2 and resizes the form around it so panel 1 keeps its width;
            // K_SPLTTER_DISTANCE_OFFSET is the width difference between the form and the splitter
            // position while panel 2 is closed.
            if (splitContainerDataLog.Panel2Collapsed) // case panel2 is closed
            {
                // A stored width under 20, such as the initial 0, is replaced by the 100-pixel
                // minimum.
                if (m_panel2Width < 20) // fix panel size to default when it is minimized too much
                {
                    m_panel2Width = k_PANEL2_MINWIDTH;
                }

                // Opening grows the form by the remembered width and places the splitter that far
                // plus the offset from the right. Example: Width 600 and m_panel2Width 400 give
                // Width 1000 and SplitterDistance 1000 − 415 = 585.
                Width += m_panel2Width;
                splitContainerDataLog.Panel2Collapsed = false;
                splitContainerDataLog.SplitterDistance = Width - (m_panel2Width + K_SPLTTER_DISTANCE_OFFSET);

                // change string
                buttonSettingPanel.Text = buttonSettingPanel.Text.Replace(@">>", @"<<");

                // update min size
                MinimumSize = new Size(splitContainerDataLog.Panel1MinSize + k_PANEL2_MINWIDTH + splitContainerDataLog.SplitterWidth, MinimumSize.Height);
                // While open, panel 2 cannot be dragged below 100 pixels; the MinimumSize above
                // sums panel 1's minimum, those 100 pixels and the splitter width.
                splitContainerDataLog.Panel2MinSize = k_PANEL2_MINWIDTH;

                // With no config bound the panel opens disabled.
                if (m_currConfig == null)
                {
                    //check if target is already selected or not
                    ChangeEnable(false);
                }
            }
            else // case panel2 is opened
            {
                // The minimum shrinks to panel 1 alone before the width is reduced, since a Width
                // below MinimumSize would be raised back to it.
                MinimumSize = new Size(splitContainerDataLog.Panel1MinSize + splitContainerDataLog.SplitterWidth + K_SPLTTER_DISTANCE_OFFSET, MinimumSize.Height);
                splitContainerDataLog.Panel2MinSize = 0;

                // Remembers panel 2's width for the next opening. Example: Width 1000 and
                // SplitterDistance 585 give 1000 − 600 = 400, and the form shrinks to 600.
                m_panel2Width = Width - (splitContainerDataLog.SplitterDistance + K_SPLTTER_DISTANCE_OFFSET);
                splitContainerDataLog.Panel2Collapsed = true;
                Width = splitContainerDataLog.SplitterDistance + K_SPLTTER_DISTANCE_OFFSET;

                // change display form button's name and enable editing mode on coloumn of name
                buttonSettingPanel.Text = buttonSettingPanel.Text.Replace(@"<<", @">>");
            }
        }
        #endregion

        #region error handling

        /// <summary>
        /// Walks backwards so RemoveAt does not shift indexes that are still to be visited. A null
        /// or empty DataLogName marks an uncommitted config (Mono's bound grid keeps the rows it
        /// adds for its new row, with the empty name a new config has).
        /// </summary>
        private void RemoveInvalidConfig()
        {
            // Runs from ChangeTarget, RemoveConfig and FormClosing.
            for (int i = m_currTarget.ConfigList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrEmpty(m_currTarget.ConfigList[i].DataLogName))
                {
                    m_currTarget.ConfigList.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Same backward walk for items, but only a null DataName counts as invalid here, not an
        /// empty one; RemoveSetting calls it after deleting rows.
        /// </summary>
        private void RemoveInvalidDataItem()
        {
            for (int i = m_currConfig.Setting.ItemList.Count - 1; i >= 0; i--)
            {
                if (m_currConfig.Setting.ItemList[i].DataName == null)
                {
                    m_currConfig.Setting.ItemList.RemoveAt(i);
                }
            }
        }
        #endregion

        #region textbox bounds setting
        /// <summary>
        /// Wired to the Enter event of each validated box; the saved text is what the Validating
        /// handlers restore on rejection.
        /// </summary>
        private void BackUpTextBox(TextBox in_textBox)
        {
            //everytime enters into textbox is automatically selected all character for the convinience of deleting
            in_textBox.SelectAll();
            m_backupText = in_textBox.Text;
        }

        /// <summary>
        /// double range check with the generic illegal-value warning.
        /// </summary>
        private void CheckAndErrorTextBox(TextBox in_textBox, CancelEventArgs in_event, double in_lower, double in_upper)
        {
            CheckAndErrorTextBox(in_textBox, in_event, in_lower, in_upper, Properties.Resources.ERROR_ILLEGAL_VALUE, MessageBoxIcon.Warning);
        }

        private void CheckAndErrorTextBox(TextBox in_textBox, CancelEventArgs in_event, double in_lower, double in_upper, String in_message, MessageBoxIcon in_icon)
        {
            double result;
            // Double.TryParse uses the current culture, so the decimal separator accepted follows
            // the system settings; both bounds are inclusive.
            if (Double.TryParse(in_textBox.Text, out result) && in_lower <= result && result <= in_upper)
            {
                // in range value
            }
            else
            {
                // Cancelling keeps focus in the box; the text goes back to the value saved on
                // Enter and focus is taken back.
                in_event.Cancel = true;
                ShowErrorDialog(in_message, in_icon);

                //To recover last value which is gotten the text's press.
                in_textBox.Text = m_backupText;
                in_textBox.Focus();
            }
        }

        /// <summary>
        /// uint range check with the generic illegal-value warning.
        /// </summary>
        private void CheckAndErrorTextBox(TextBox in_textBox, CancelEventArgs in_event, uint in_lower, uint in_upper)
        {
            CheckAndErrorTextBox(in_textBox, in_event, in_lower, in_upper, Properties.Resources.ERROR_ILLEGAL_VALUE, MessageBoxIcon.Warning);
        }

        private void CheckAndErrorTextBox(TextBox in_textBox, CancelEventArgs in_event, uint in_lower, uint in_upper, String in_message, MessageBoxIcon in_icon)
        {
            uint result;
            // uint.TryParse fails on negatives, fractions and values over 4294967295, which then
            // get the same message as out-of-range ones. Example: with bounds 1 and 65535, "0",
            // "-3", "1.5" and "70000" are refused and "12" passes.
            if (uint.TryParse(in_textBox.Text, out result) && in_lower <= result && result <= in_upper)
            {
                // in range value
            }
            else
            {
                in_event.Cancel = true;
                ShowErrorDialog(in_message, in_icon);
                in_textBox.Text = m_backupText;
                in_textBox.Focus();
            }
        }

        /// <summary>
        /// Modeless: a task shows the box off the UI thread and OK is returned at once. Modal: a
        /// hidden TopMost form is the owner so the box appears above other windows, and that form
        /// is disposed afterwards.
        /// </summary>
        private DialogResult ShowErrorDialog(String in_message, MessageBoxIcon messageBoxIcon = MessageBoxIcon.Warning, bool modeless = false)
        {
            DialogResult dialogResult = DialogResult.OK;

            if (modeless)
            {
                Task.Factory.StartNew(() => MessageBox.Show(in_message, Properties.Resources.CAPTION_DATAITEM, MessageBoxButtons.OK, messageBoxIcon));
            }
            else
            {
                // The owner form is never shown; it only provides a topmost owner for the message
                // box.
                Form form = new Form {TopMost = true};

                dialogResult = MessageBox.Show(form, in_message, Properties.Resources.CAPTION_DATAITEM, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                form.TopMost = false;
                form.Dispose();
            }

            return dialogResult;
        }
        #endregion

        #region private method

        /// <summary>
        /// Change GUI enable or not
        /// </summary>
        /// <param name="enable">flag GUI enable or not</param>
        private void ChangeEnable(bool enable)
        {
            // One switch for every editor of the bound config's setting; the config grid itself,
            // the target combo and the buttons on panel 1 stay usable.
            m_addButton.Enabled = enable;
            // EditProgrammatically stops user edits in the item grid while rows can still be
            // selected.
            dataGridViewSetting.EditMode = enable ? DataGridViewEditMode.EditOnKeystrokeOrF2 : DataGridViewEditMode.EditProgrammatically;
            dataGridViewSetting.AllowDrop = enable;

            panelLoggingInterval.Enabled = enable;
            groupBoxUpdateInterval.Enabled = enable;

            groupBoxStartMode.Enabled = enable;
            groupBoxStartTriggerCond.Enabled = enable;
            groupBoxPreTriggerCount.Enabled = enable;
            groupBoxTriggerRepeatTriggerCount.Enabled = enable;

            groupBoxStopMode.Enabled = enable;
            groupBoxLogTime.Enabled = enable;
            groupBoxLogCount.Enabled = enable;
            groupBoxTriggerStopCond.Enabled = enable;

            groupBoxFileFormat.Enabled = enable;
            groupBoxLogFile.Enabled = enable;
            groupBoxHeader.Enabled = enable;
            groupBoxWriteMode.Enabled = enable;
            groupBoxLogFileDivision.Enabled = enable;
        }


        /// <summary>
        /// Returns false when no move should happen: the source is the new row, or the destination
        /// equals the source.
        /// </summary>
        private bool DecideDropDestinationRowIndex(DataGridView grid, DragEventArgs e, out int from, out int to, out bool next)
        {
            // The drag data is the grabbed row index as a boxed int, placed by DoDragDrop in the
            // MouseMove handlers.
            from = (int)e.Data.GetData(typeof(int));

            // New line do not move.
            if( grid.NewRowIndex != -1 && grid.NewRowIndex == from )
            {
                // The new row holds no list item, so it is never moved.
                to = 0;
                next = false;
                return false;
            }

            // Convert to position of DataGridView
            Point point = grid.PointToClient(new Point(e.X, e.Y));
            // X is fixed at 1 so the hit test lands in the row header column, and only the
            // vertical position picks the row.
            point.X = 1;

            // Calculate move destination
            DataGridView.HitTestInfo hitTest = grid.HitTest(point.X, point.Y);
            to = hitTest.RowIndex;
            // Outside any row: within the header height plus one pixel picks the first displayed
            // row, anywhere else the last row.
            if (to == -1)
            {
                int offset = grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0;
                if (offset + 1 > point.Y)
                {
                    to = grid.FirstDisplayedCell.RowIndex;
                }
                else
                {
                    to = grid.Rows.Count - 1;
                }
            }

            // if it is a new row, it can not be a candidate for the destination
            if (to == grid.NewRowIndex)
            {
                // The new row cannot be a destination, so the row above it is used.
                to = to - 1;
            }

            // next is true when moving down, so the line and the insertion go below the target
            // row; moving up inserts above it. Example: from 1 to 3 gives next true, from 3 to 1
            // gives false.
            next = (to > from);
            return (from != to);
        }

        /// <summary>
        /// Worked moves on items A B C D: from 1 to 3 with next true removes B (A C D), to goes 3 →
        /// 2 → 3, insert gives A C D B and returns 3; from 3 to 1 with next false removes D,
        /// inserts at 1 and gives A D B C, returning 1.
        /// </summary>
        int dataGridViewSetting_MoveDataValue(int from, int to, bool next)
        {
            BindingList<cTALSATORDataItem> itemList = m_currConfig.Setting.ItemList;
            cTALSATORDataItem tmpItem = new cTALSATORDataItem();

            tmpItem = itemList[from];
            itemList.RemoveAt(from);
            if (to > from)
            {
                --to;
            }
            if (next)
            {
                ++to;
            }
            // An index equal to Count inserts at the end; a larger one appends.
            if (to <= itemList.Count)
            {
                itemList.Insert(to, tmpItem);
            }
            else
            {
                itemList.Add(tmpItem);
            }

            return itemList.IndexOf(tmpItem);
        }

        /// <summary>
        /// Same move on the target's config list; the grid rows follow through its binding.
        /// </summary>
        int dataGridViewConfig_MoveDataValue(int from, int to, bool next)
        {
            BindingList<cTALSATORConfig> configList = m_currTarget.ConfigList;
            cTALSATORConfig tmpConfig = new cTALSATORConfig();

            tmpConfig = configList[from];
            configList.RemoveAt(from);
            if (to > from)
            {
                --to;
            }
            if (next)
            {
                ++to;
            }
            if (to <= configList.Count)
            {
                configList.Insert(to, tmpConfig);
            }
            else
            {
                configList.Add(tmpConfig);
            }

            return configList.IndexOf(tmpConfig);
        }



        #endregion
        /// <summary>
        /// event handler of loading window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fTALSATORDataLogView_Load(object sender, EventArgs e)
        {
            // The title gets the manager's driver name after a fixed "Data Log - " prefix.
            if (m_dataLogManager != null)
            {
                this.Text = "Data Log" + " - " + m_dataLogManager.Drivername;
            }

            // First toggle of panel 2: opens it if it starts collapsed, closes it otherwise, and
            // sets the form width to match.
            Resize_dataSettingPanel();

            // DoubleBuffered is not public on DataGridView, so it is set through reflection on
            // both grids; the drag indicators repaint rows often during a drag.
            PropertyInfo dgvPropertyInfo = typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);

            // define about target grid
            dataGridViewConfig.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            dataGridViewConfig.AllowDrop = true;
            foreach (DataGridViewColumn col in dataGridViewConfig.Columns)
            {
                // Header clicks do not sort, so the row order stays the list order that drag and
                // drop edits.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvPropertyInfo.SetValue(dataGridViewConfig, true, null);

            // hide the logging columns in configuration mode
            if (m_dataLogManager.Mode == TcNgiDataLogMode.configuration)
            {
                // Configuration mode hides the count, fail count and start/stop columns; the
                // register and folder buttons stay.
                dataGridViewConfig.Columns[K_LOG_COUNT_COLUMN_POS].Visible = false;
                dataGridViewConfig.Columns[K_LOG_FAIL_COUNT_COLUMN_POS].Visible = false;
                dataGridViewConfig.Columns[K_LOGGING_BUTTON_COLUMN_POS].Visible = false;
            }

            // define about datalog grid
            dataGridViewSetting.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            dataGridViewSetting.AllowDrop = true;
            foreach (DataGridViewColumn col in dataGridViewSetting.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvPropertyInfo.SetValue(dataGridViewSetting, true, null);

            // Make datalog enable or not based on regstate.
            RefreshBinding();
            // A registered config opens with the panel disabled, as SelectionChanged does when
            // such a config is selected later.
            if (m_currConfig != null && m_currConfig.Register)
            {
                ChangeEnable(false);
            }
            // Marks the rows of invalid configs before the form is shown.
            ValidateTarget();
        }

        /// <summary>
        /// event handler of the window that is activated at first
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TcNgiDataLogView_Shown(object sender, EventArgs e)
        {
            // focus on the window when opening the data log dialog.
            Activate();
        }

        #region component event
        #region form commponent event
        /// <summary>
        /// event handler of close button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // To Fire the event 'Validating' of 'textBox'.
            Close();
        }

        /// <summary>
        /// event handler of opening mini setting window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSettingPanel_Click(object sender, EventArgs e)
        {
            Resize_dataSettingPanel();
        }

        /// <summary>
        /// event handler of changing update type to time or count
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonUpdateInterval_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios share this handler; the one being unchecked returns, so visibility is
            // set once from the newly checked one.
            if (! ((RadioButton)sender).Checked) 
            {
                return;
            }

            textBoxUpdateIntervalTime.Visible = false;
            labelUpdateIntervalTimeUnit.Visible = false;
            textBoxUpdateIntervalCount.Visible = false;
            if (radioButtonUpdateIntervalTime.Checked)
            {
                textBoxUpdateIntervalTime.Visible = true;
                labelUpdateIntervalTimeUnit.Visible = true;
            }
            else if (radioButtonUpdateIntervalCount.Checked)
            {
                textBoxUpdateIntervalCount.Visible = true;
            }
        }

        private void manualCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            // The automatic update-time panel shows only while the manual setting is off.
            updateTimeAutoPanel.Visible = !chkBox.Checked;
        }

        /// <summary>
        /// event handler of changing start type to trigger or model or none
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonStartMode_CheckedChanged(object sender, EventArgs e)
        {
            // The trigger condition, pre-trigger and repeat groups show only for trigger start;
            // model and manual starts hide all three.
            if (! ((RadioButton)sender).Checked) 
            {
                return;
            }
            groupBoxStartTriggerCond.Visible = false;
            groupBoxPreTriggerCount.Visible = false;
            groupBoxTriggerRepeatTriggerCount.Visible = false;

            if (radioButtonStartModeModel.Checked)
            {
                //do nothing
            }
            else if (radioButtonStartModeTrigger.Checked)
            {
                groupBoxStartTriggerCond.Visible = true;
                groupBoxPreTriggerCount.Visible = true;
                groupBoxTriggerRepeatTriggerCount.Visible = true;
            }
            else if (radioButtonStartModeManual.Checked)
            {
                //do nothing
            }
        }

        /// <summary>
        /// event handler of checking pre-trigger count setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxPreTriggerCount_CheckedChanged(object sender, EventArgs e)
        {
            // The pre-trigger count box is visible only while the pre-trigger box is checked.
            bool isChecked = checkBoxPreTriggerCount.Checked;
            textBoxPreTriggerCount.Visible = isChecked;
        }

        /// <summary>
        /// event handler of checking repeat trigger count setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonTriggerRepeatCount_CheckedChanged(object sender, EventArgs e)
        {
            // Both repeat radios call this without the unchecked-sender return; either call gives
            // the same result, the count box shown only for an assigned count.
            bool isChecked = radioButtonTriggerRepeatCountAssign.Checked;
            textBoxTriggerRepeatCount.Visible = isChecked;
        }

        /// <summary>
        /// event handler of changing end type to trigger or time or count or none
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonStopMode_CheckedChanged(object sender, EventArgs e)
        {
            // Shows the one stop group that matches the mode: trigger, time or count; model stop
            // shows none.
            if (! ((RadioButton)sender).Checked) 
            {
                return;
            }

            groupBoxTriggerStopCond.Visible = false;
            groupBoxLogTime.Visible = false;
            groupBoxLogCount.Visible = false;

            if (radioButtonModelStop.Checked)
            {
                //do nothing
            }
            else if (radioButtonStopModeTrigger.Checked)
            {
                groupBoxTriggerStopCond.Visible = true;
            }
            else if (radioButtonStopModeTime.Checked)
            {
                groupBoxLogTime.Visible = true;
            }
            else if (radioButtonStopModeCount.Checked)
            {
                groupBoxLogCount.Visible = true;
            }
        }


        /// <summary>
        /// event handler of changing file format to csv or mdf
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioFileFormat_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the visible option groups for the checked format, then swaps the extension of
            // both the stored and the displayed file name.
            if (! ((RadioButton)sender).Checked) 
            {
                return;
            }
            string changedFullpath = string.Empty;
            string changedFullpathForDisp = string.Empty;
            string newExtension = string.Empty;

            // Extensions are read before any change; an empty extension keeps that name as it is
            // below.
            string oldExtension = TcNgiDataLogManager.GetExtension(m_currConfig.Setting.LogFileCondition.FileName);
            string oldExtensionDisp = TcNgiDataLogManager.GetExtension(m_currConfig.Setting.LogFileCondition.FileFullName);

            if (radioButtonFileFormatCSV.Checked) // to csv
            {
                groupBoxHeader.Visible = true;
                groupBoxWriteMode.Visible = true;
                // File division applies only to append mode, so it is shown only when append is
                // checked; otherwise its visibility is left as it was.
                if (radioButtonWriteModeAppend.Checked)
                {
                    groupBoxLogFileDivision.Visible = true;
                }
                m_timeStampResetCheckBox.Visible = true;
                newExtension = ".csv";
            }
            else if (radioButtonFileFormatMDF.Checked)
            {
                groupBoxHeader.Visible = true;
                groupBoxWriteMode.Visible = false;
                groupBoxLogFileDivision.Visible = false;
                m_timeStampResetCheckBox.Visible = true;
                newExtension = ".mdf";
                // Choosing MDF warns about oversize log labels but still switches; registration
                // asks again.
                if (TcNgiDataLogManager.CheckLogLabelSize(m_currConfig.Setting.ItemList))
                {
                    ShowErrorDialog(Resources.WARN_OVERSIZE_LOGLABELNAME);
                }
            }
            else if (radioButtonFileFormatMAT.Checked)
            {
                groupBoxHeader.Visible = false;
                groupBoxWriteMode.Visible = false;
                groupBoxLogFileDivision.Visible = false;
                m_timeStampResetCheckBox.Visible = true;
                newExtension = ".mat";
            }
            else if (radioButtonFileFormatDAT.Checked)
            {
                groupBoxHeader.Visible = true;
                groupBoxWriteMode.Visible = true;
                if (radioButtonWriteModeAppend.Checked)
                {
                    groupBoxLogFileDivision.Visible = true;
                }
                m_timeStampResetCheckBox.Visible = false;
                newExtension = ".dat";
            }
            else
            {
                return;
            }

            m_dateSuffixAtLogStartCheckBox.Visible = checkBoxDateSuffix.Checked;
            // Both names go through the manager's ChangeExtension with the new extension unless
            // they had no extension.
            changedFullpath = string.IsNullOrEmpty(oldExtension) ? m_currConfig.Setting.LogFileCondition.FileName : TcNgiDataLogManager.ChangeExtension(m_currConfig.Setting.LogFileCondition.FileName, newExtension);
            changedFullpathForDisp = string.IsNullOrEmpty(oldExtensionDisp) ? m_currConfig.Setting.LogFileCondition.FileFullName : TcNgiDataLogManager.ChangeExtension(m_currConfig.Setting.LogFileCondition.FileFullName, newExtension);

            m_currConfig.Setting.LogFileCondition.FileName = changedFullpath;
            m_currConfig.Setting.LogFileCondition.FileFullName = changedFullpathForDisp;
            // The text box is also set directly so it shows the new name without waiting for a
            // binding read.
            textBoxLogFilePath.Text = changedFullpath;

            // The hex column, index 5, is shown only for CSV.
            dataGridViewSetting.Columns[K_HEX_CHECK_COLUMN_POS].Visible = radioButtonFileFormatCSV.Checked;
        }

        /// <summary>
        /// event handler of changing write mode to append or overwrite
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonWriteMode_CheckedChanged(object sender, EventArgs e)
        {
            // Division options show only in append mode.
            bool isChecked = radioButtonWriteModeAppend.Checked;
            groupBoxLogFileDivision.Visible = isChecked;
        }

        /// <summary>
        /// event handler of checking log file division setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxLogFileDivision_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = checkBoxLogFileDivision.Checked;
            textBoxLogFileDivision.Visible = isChecked;
            labelLogFileDivision.Visible = isChecked;
        }

        /// <summary>
        /// event handler of checking header setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxHeader_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = checkBoxHeader.Checked;
            textBoxHeaderFilePath.Visible = isChecked;
            m_headerFileButton.Visible = isChecked;
        }

        /// <summary>
        /// event handler of check box about date suffix setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxDateSuffix_CheckedChanged(object sender, EventArgs e)
        {
            // The log-start date suffix option shows only while the date suffix is on.
            CheckBox chkBox = sender as CheckBox;
            m_dateSuffixAtLogStartCheckBox.Visible = chkBox.Checked;
        }

        /// <summary>
        /// event handler of Target combo box changing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxTarget_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region setting part click event
        /// <summary>
        /// event handler of the widget to select trigger level(start trigger)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStartTrigger_Click(object sender, EventArgs e)
        {
            // The current trigger name preselects an entry in the dialog; a cancelled or empty
            // choice changes nothing.
            if (ShowLevelTriggerSelectDialog(out Model.SettingInfo selectedItem, textBoxStartTriggerDataName.Text) == TcNgiDatalogErrorManager.K_OK)
            {
                if ((selectedItem != null))
                {
                    // The manager writes the chosen item into the start trigger of m_currConfig;
                    // the color and the name box are then updated from it.
                    m_dataLogManager.SetStartLevelTriggerItem(ref m_currConfig, selectedItem);
                    RefreshLevelTriggerTextBoxColor(textBoxStartTriggerDataName, m_currConfig.Setting.StartCondition.LevelTrigger);
                    textBoxStartTriggerDataName.DataBindings["Text"].ReadValue();
                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// event handler of the widget to select trigger level(stop trigger)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStopTrigger_Click(object sender, EventArgs e)
        {
            if (ShowLevelTriggerSelectDialog(out Model.SettingInfo selectedItem, textBoxStopTriggerDataName.Text) == TcNgiDatalogErrorManager.K_OK)
            {
                if (selectedItem != null)
                {
                    m_dataLogManager.SetStopLevelTriggerItem(ref m_currConfig, selectedItem);
                    RefreshLevelTriggerTextBoxColor(textBoxStopTriggerDataName, m_currConfig.Setting.StopCondition.LevelTrigger);
                    textBoxStopTriggerDataName.DataBindings["Text"].ReadValue();
                    Dirty = true;
                }
            }
        }

        #endregion

        #region grid part client event
        /// <summary>
        /// event handler of setting button on top of page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataConfig_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // ignore if the header is clicked.
            if (e.RowIndex < 0)
            {
                // Clicks on the column header row carry a negative row index.
                return;
            }
            if (dataGridViewConfig.Rows[e.RowIndex].IsNewRow)
            {
                return;
            }
            // Wait cursor during manager calls; the finally restores it even when a handler
            // throws, and every exception is swallowed.
            Cursor prevCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;


            try
            {
                switch (e.ColumnIndex)
                {
                    case K_SETTING_BUTTON_COLUMN_POS:
                        OperateSettingButton(e.RowIndex);
                        break;
                    case K_LOGGING_BUTTON_COLUMN_POS:
                        OperateLoggingButton(e.RowIndex);
                        break;
                    case K_FOLDER_BUTTON_COLUMN_POS:
                        OperateFolderButton(e.RowIndex);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                Cursor.Current = prevCursor;
            }
        }

        private void dataGridViewConfig_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView grid = sender as DataGridView;

            // The last selected cell's row decides which config binds.
            if (grid.SelectedCells.Count == 0) return;

            int rowIndex;
            // With RowHeaderSelect, this is the row of the last cell in the selection collection.
            rowIndex = grid.SelectedCells[grid.SelectedCells.Count - 1].RowIndex;
            // The row one past the last config is the grid's new row (a cancelled new row can come past it); it has no config to bind.
            if (m_currTarget.ConfigList.Count <= rowIndex)
            {
                // If you are in the row new, you do nothing.
                return;
            }
            // Re-selecting the bound config returns early, so rebinding happens only on a change
            // of config.
            if (m_currConfig == m_currTarget.ConfigList[rowIndex])
            {
                return;
            }

            BindingConfig(rowIndex);

            // The name cell of a registered config is locked, of others unlocked.
            if (m_currConfig.Register == true)
            {
                dataGridViewConfig[K_LOGINAME_COLUMN_POS, rowIndex].ReadOnly = true;
            }
            else
            {
                dataGridViewConfig[K_LOGINAME_COLUMN_POS, rowIndex].ReadOnly = false;
            }
            // Editing is off for new rows, registered configs and configs without a name.
            if ((dataGridViewConfig.Rows[rowIndex].IsNewRow) ||
                (m_currConfig.Register == true) ||
                (string.IsNullOrEmpty(m_currConfig.DataLogName)))
            {
                ChangeEnable(false);
            }
            else
            {
                ChangeEnable(true);

            }
            // The hex column follows the config's CSV flag.
            dataGridViewSetting.Columns[K_HEX_CHECK_COLUMN_POS].Visible = m_currConfig.Setting.LogFileCondition.CsvFlag;
            RefreshBinding();
            ValidateTarget();
        }

        #endregion


        #region datalogsetting  part client event
        private void dataGridViewSetting_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Skips rows past the item list; for a real item the manager fills its detail info, it
            // becomes the current item and the screen refreshes.
            if (e.RowIndex >= 0 && e.RowIndex < m_currConfig.Setting.ItemList.Count)
            {
                m_dataLogManager.SetDataItemDetailInfo(m_currConfig.Setting.ItemList[e.RowIndex]);
                BindingItem(e.RowIndex);
                RefreshBinding();
            }
        }

        private void dataGridViewSetting_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // After each rebind the hex check cell, index 5, is enabled only for items whose data
            // type is integer; other items and rows without an item get a flat, grey, read-only
            // look.
            for (int i = 0; i < dataGridViewSetting.Rows.Count; ++i)
            {
                DataGridViewCheckBoxCell checkBoxCell = (DataGridViewCheckBoxCell)dataGridViewSetting.Rows[i].Cells[K_MONITORING_CHECK_COLUMN_POS];

                if (m_currConfig != null && i < m_currConfig.Setting.ItemList.Count)
                {
                    //For Infomation Data
                    if (!m_currConfig.Setting.ItemList[i].IsDataTypeInt)
                    {
                        DisableDataGridViewCheckBoxCell(checkBoxCell);
                    }
                    else
                    {
                        EnableDataGridViewCheckBoxCell(checkBoxCell);
                    }
                }
                else
                {
                    DisableDataGridViewCheckBoxCell(checkBoxCell);
                }
            }
        }

        private void DisableDataGridViewCheckBoxCell(DataGridViewCheckBoxCell in_checkBoxCell)
        {
            in_checkBoxCell.FlatStyle = FlatStyle.Flat;
            in_checkBoxCell.Style.ForeColor = Color.Gray;
            in_checkBoxCell.ReadOnly = true;
        }

        private void EnableDataGridViewCheckBoxCell(DataGridViewCheckBoxCell in_checkBoxCell)
        {
            // Defaults come from a fresh cell, so re-enabling undoes the grey style whatever the
            // defaults are.
            DataGridViewCheckBoxCell defaultCheckBoxCell = new DataGridViewCheckBoxCell();
            in_checkBoxCell.FlatStyle = defaultCheckBoxCell.FlatStyle;
            in_checkBoxCell.Style.ForeColor = defaultCheckBoxCell.Style.ForeColor;
            in_checkBoxCell.ReadOnly = false;
        }
        #endregion

        #region add button widget click event
        /// <summary>
        /// event handler of setting button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_addButton_Click(object sender, EventArgs e)
        {
            // The items chosen in the data dialog are added by the manager into m_currConfig.
            List<Model.SettingInfo> out_list = new List<Model.SettingInfo>();
            if (m_dataLogManager.ShowDataSelectDialog(out out_list, string.Empty) == TcNgiDatalogErrorManager.K_OK)
            {
                // |= keeps Dirty set from earlier edits when this add reports no change.
                Dirty |= m_dataLogManager.SetLogDataItems(ref m_currConfig, out_list);
            }
        }

        /// <summary>
        /// show dialog to select trigger level
        /// </summary>
        /// <param name="out_itemName">data name to use level trigger</param>
        /// <returns>the result of process</returns>
        private int ShowLevelTriggerSelectDialog(out Model.SettingInfo out_itemName, string specifiedItemFullName)
        {
            // Only the first selected item is used; returns -1 on a cancelled or empty choice and
            // K_OK with the item otherwise.
            List<Model.SettingInfo> getList = null;
            out_itemName = null;
            if (m_dataLogManager.ShowDataSelectDialog(out getList, specifiedItemFullName) == TcNgiDatalogErrorManager.K_OK)
            {
                // A null or empty list gives a null item and so -1.
                out_itemName = (getList != null && getList.Count > 0) ? getList[0] : null;
            }

            if (out_itemName == null)
            {
                return -1;
            }

            return TcNgiDatalogErrorManager.K_OK;
        }
        #endregion

        #region grid part error handling event
        private void dataGridViewConfig_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            // Skipped for the new row and for cells left unchanged, so moving through a cell does
            // not re-check it.
            if (e.RowIndex == grid.NewRowIndex || (grid.IsCurrentCellDirty == false && Equals(e.FormattedValue, grid[e.ColumnIndex, e.RowIndex].FormattedValue)))
            {
                return;
            }

            // Column 2 is the log name. Checks in order: empty, numeric, leading or trailing
            // space, duplicate in the target; each failure sets the row error, cancels and
            // disables the item grid until a valid name is entered.
            if (e.ColumnIndex == K_TAG_COLUMN_POS + 2) //datalog name
            {
                string tmp_DataLogName = e.FormattedValue.ToString();
                if (string.IsNullOrEmpty(tmp_DataLogName))
                {
                    grid.Rows[e.RowIndex].ErrorText = Properties.Resources.ERROR_EMPTY_DATALOGNAME;
                    e.Cancel = true;
                    dataGridViewSetting.Enabled = false;
                    return;
                }

                double num;
                // Example: "12.5" and "7" parse as numbers and are refused; "run7" passes this
                // check.
                if (double.TryParse(tmp_DataLogName, out num))
                {
                    grid.Rows[e.RowIndex].ErrorText = Properties.Resources.ERROR_NUMERIC_DATALOGNAME;
                    e.Cancel = true;
                    dataGridViewSetting.Enabled = false;
                    return;
                }

                // Example: " log" and "log " are refused; "my log" passes, since only the ends are
                // checked.
                if (tmp_DataLogName.StartsWith(" ") || tmp_DataLogName.EndsWith(" "))
                {
                    grid.Rows[e.RowIndex].ErrorText = Properties.Resources.ERROR_INVALID_DATALOGNAME;
                    e.Cancel = true;
                    dataGridViewSetting.Enabled = false;
                    return;
                }

                // A match that is the config being edited is its own name and allowed.
                cTALSATORConfig result = m_dataLogManager.GetConfig(m_currTarget, tmp_DataLogName);
                if (result != null)
                {
                    if (result != m_currConfig)
                    {
                        grid.Rows[e.RowIndex].ErrorText = Properties.Resources.ERROR_DUPLICATE_DATALOGNAME;
                        e.Cancel = true;
                        dataGridViewSetting.Enabled = false;
                        return;
                    }
                }
                dataGridViewSetting.Enabled = true;
            }
        }

        /// <summary>
        /// Clear error message to create a new configuration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewConfig_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Errors from name validation are cleared when editing ends; the invalid-configuration
            // text set by ValidateTarget stays.
            if (!(dataGridViewConfig.Rows[e.RowIndex].ErrorText.Equals(Properties.Resources.ERROR_INVALID_LOGCONFIGURATION)))
            {
                dataGridViewConfig.Rows[e.RowIndex].ErrorText = string.Empty;
            }
        }

        private void dataGridViewSetting_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A check box normally commits only when the cell is left; committing on the dirty
            // event writes the change to the item at once and refreshes. The checked indexes are 1
            // and 5.
            if (dataGridViewSetting.CurrentCellAddress.X == K_LOGGING_CHECK_COLUMN_POS ||
                dataGridViewSetting.CurrentCellAddress.X == K_MONITORING_CHECK_COLUMN_POS ||
                dataGridViewSetting.CurrentCellAddress.X == K_HEX_CHECK_COLUMN_POS)
            {
                if (dataGridViewSetting.IsCurrentCellDirty)
                {
                    DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)dataGridViewSetting.CurrentCell;
                    // A three-state cell that reaches indeterminate is set to unchecked instead.
                    if (cell.ThreeState && (CheckState)cell.EditingCellFormattedValue == CheckState.Indeterminate)
                    {
                        cell.EditingCellFormattedValue = CheckState.Unchecked;
                    }
                    dataGridViewSetting.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    RefreshBinding();
                }
            }
        }

        private void dataGridViewConfig_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected configs, the same as the context menu item.
            if (e.KeyCode == Keys.Delete)
            {
                RemoveConfig();
            }
        }

        private void m_duplicateConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DuplicateConfig();
        }

        private void DuplicateConfig()
        {
            try
            {
                // Selected rows are copied through the copy constructor while SelectedRows is
                // walked from its end.
                List<cTALSATORConfig> copyConfigList = new List<cTALSATORConfig>();
                for (int i = dataGridViewConfig.SelectedRows.Count; 0 < i; i--)
                {
                    DataGridViewRow row = dataGridViewConfig.SelectedRows[i - 1];
                    // Rows below the new row are real configs.
                    if (row.Index < dataGridViewConfig.NewRowIndex)
                    {
                        copyConfigList.Add(new cTALSATORConfig(m_currTarget.ConfigList[row.Index]));
                    }
                    else if (row.Index == dataGridViewConfig.NewRowIndex)
                    {
                        // A selected new row aborts the whole duplication before anything is
                        // added.
                        ShowErrorDialog("Cannot duplicate the new row.", MessageBoxIcon.Error);
                        return;
                    }
                }
                if (copyConfigList.Count > 0)
                {
                    m_currTarget.AddNewConfig(copyConfigList);
                    Dirty = true;
                    dataGridViewConfig.ClearSelection();
                    // Select the duplicated configurations.
                    for (int i = 0; i < copyConfigList.Count; i++)
                    {
                        // Selects the rows just above the new row, one per copy. Example: 2 copies
                        // with NewRowIndex 7 select rows 6 and 5.
                        int index = dataGridViewConfig.NewRowIndex - 1 - i;
                        if (index > -1)
                        {
                            dataGridViewConfig.Rows[index].Selected = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void m_removeConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveConfig();
        }

        private void RemoveConfig()
        {
            try
            {
                // Each selected real row is removed if its config is not registered; removing a
                // bound row also removes its config from ConfigList.
                foreach (DataGridViewRow row in dataGridViewConfig.SelectedRows)
                {
                    if (row.Index < dataGridViewConfig.NewRowIndex)
                    {
                        if (!m_currTarget.ConfigList[row.Index].Register)
                        {
                            // Registered configs stay selected and in place.
                            dataGridViewConfig.Rows[row.Index].Selected = false;
                            dataGridViewConfig.Rows.Remove(row);
                            Dirty = true;
                        }
                    }
                    else if (row.Index == dataGridViewConfig.NewRowIndex)
                    {
                        // The new row is only deselected.
                        dataGridViewConfig.Rows[row.Index].Selected = false;
                    }
                }

                // Any config left without a name is dropped, and an empty target disables the
                // panel.
                RemoveInvalidConfig();

                if (m_currTarget.ConfigList.Count == 0)
                {
                    ChangeEnable(false);
                }
            }
            catch (Exception)
            {
            }
        }

        private void dataGridViewSetting_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                RemoveSetting();
            }
        }

        private void m_removeSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveSetting();
        }

        private void RemoveSetting()
        {
            try
            {
                // Items of a registered config are not removed.
                if (m_currConfig.Register)
                {
                    return;
                }
                foreach (DataGridViewRow row in dataGridViewSetting.SelectedRows)
                {
                    dataGridViewSetting.Rows[row.Index].Selected = false;
                    // Rows removed from the bound grid also leave the item list.
                    if (row.Index < dataGridViewSetting.RowCount)
                    {
                        dataGridViewSetting.Rows.Remove(row);
                    }
                }

                // Then items with a null DataName are dropped.
                RemoveInvalidDataItem();
            }
            catch (Exception)
            {
            }
        }

        private void dataGridViewSetting_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The log name and check cells cannot be edited while the current item has no
            // DataName.
            if (e.ColumnIndex == K_LOGNAME_COLUMN_POS ||
                e.ColumnIndex == K_LOGGING_CHECK_COLUMN_POS ||
                e.ColumnIndex == K_MONITORING_CHECK_COLUMN_POS ||
                e.ColumnIndex == K_HEX_CHECK_COLUMN_POS)
            {
                if (m_currDataItem.DataName == null)
                {
                    e.Cancel = true;
                }
            }
        }

        private void dataGridViewSetting_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            // Skipped for the new row and for unchanged cells.
            if (e.RowIndex == grid.NewRowIndex || (grid.IsCurrentCellDirty == false && Equals(e.FormattedValue, grid[e.ColumnIndex, e.RowIndex].FormattedValue)))
            {
                return;
            }

            if (e.ColumnIndex == K_LOGNAME_COLUMN_POS) //LogName
            {
                // An empty log label is refused, and the config grid is disabled until a valid one
                // is entered, so another config cannot be selected meanwhile.
                if (e.FormattedValue.ToString() == string.Empty)
                {
                    grid.Rows[e.RowIndex].ErrorText = Properties.Resources.ERROR_EMPTY_LOGLABELNAME;
                    e.Cancel = true;
                    dataGridViewConfig.Enabled = false;
                    return;
                }
                // For MDF the label may use at most 32 bytes in Shift_JIS. Example: 20 full-width
                // Japanese characters take 40 bytes and are refused; 32 ASCII letters take 32 and
                // pass.
                if ((m_currConfig.Setting.LogFileCondition.FileFormat == FileFormat.Mdf)
                    && (System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(e.FormattedValue.ToString()) > 32))
                {
                    grid.Rows[e.RowIndex].ErrorText = Properties.Resources.ERROR_OVERSIZE_LOGLABELNAME;
                    e.Cancel = true;
                    dataGridViewConfig.Enabled = false;
                    return;
                }
                dataGridViewConfig.Enabled = true;
            }
        }

        /// <summary>
        /// Clear error message to create a new configuration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewSetting_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            dataGridViewSetting.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        private void textBoxUpdateIntervalCount_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxUpdateIntervalCount_Validating(object sender, CancelEventArgs e)
        {
            // Two stages: any uint from 1 with the generic warning, then 1 to 196608 with the
            // range error, so text that is not a number and numbers out of range get different
            // messages. Example: "abc" gets the warning, "200000" the range error.
            CheckAndErrorTextBox((TextBox)sender, e, 1u, uint.MaxValue);
            if (e.Cancel != true)
            {
                CheckAndErrorTextBox((TextBox)sender, e, 1u, K_LIMIT_UPDATELOGCOUNT, Properties.Resources.ERROR_OUTOFRANGE_UPDATELOGCOUNT, MessageBoxIcon.Error);
            }
        }

        private void textBoxUpdateIntervalTime_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxUpdateIntervalTime_Validating(object sender, CancelEventArgs e)
        {
            // Any number from 0 upward.
            CheckAndErrorTextBox((TextBox)sender, e, 0d, double.MaxValue);
        }

        private void textBoxLoggingInterval_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxLoggingInterval_Validating(object sender, CancelEventArgs e)
        {
            // After the general check the value must be nonzero and a whole multiple of the
            // manager's sampling interval, computed in decimal so binary rounding plays no part.
            // Example: with sampling 0.001, 0.005 passes and 0.0015 leaves 0.0005 and is refused.
            CheckAndErrorTextBox((TextBox)sender, e, 0d, double.MaxValue);
            if (e.Cancel != true)
            {
                decimal result;
                if (decimal.TryParse(((TextBox)sender).Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
                {
                    // Zero passes the first check but is refused here.
                    if ((result == decimal.Zero) || ((result % Convert.ToDecimal(m_dataLogManager.SamplingInterval)) != decimal.Zero))
                    {
                        e.Cancel = true;
                        ShowErrorDialog(Properties.Resources.WARN_WRONG_INTERVAL);
                        ((TextBox)sender).Text = m_backupText;
                        ((TextBox)sender).SelectAll();
                    }
                }
                else
                {
                    e.Cancel = true;
                    ShowErrorDialog(Resources.ERROR_ILLEGAL_VALUE);
                    ((TextBox)sender).Text = m_backupText;
                    ((TextBox)sender).SelectAll();
                }
            }
        }

        private void textBoxTriggerStartLevel_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxTriggerStartLevel_Validating(object sender, CancelEventArgs e)
        {
            // Any double value is accepted for the start level.
            CheckAndErrorTextBox((TextBox)sender, e, double.MinValue, double.MaxValue);
        }

        private void textBoxPreTriggerCount_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxPreTriggerCount_Validating(object sender, CancelEventArgs e)
        {
            // 1 to 16384 pre-trigger points, with the generic warning for text that is not a
            // number and the range error above.
            CheckAndErrorTextBox((TextBox)sender, e, 1u, uint.MaxValue);
            if (e.Cancel != true)
            {
                CheckAndErrorTextBox((TextBox)sender, e, 1u, K_LIMIT_PRETRIGGERPOINT, Resources.ERROR_OUTOFRANGE_PRETRIGGERPOINT, MessageBoxIcon.Error);
            }
        }

        private void textBoxTriggerRepeatCount_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxTriggerRepeatCount_Validating(object sender, CancelEventArgs e)
        {
            // 1 to 65535 repeats, in the same two stages.
            CheckAndErrorTextBox((TextBox)sender, e, 1u, uint.MaxValue);
            if (e.Cancel != true)
            {
                CheckAndErrorTextBox((TextBox)sender, e, 1u, K_LIMIT_REPEATCOUNT, Resources.ERROR_OUTOFRANGE_REPEATCOUNT, MessageBoxIcon.Error);
            }
        }

        private void textBoxStopTriggerLevel_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxStopTriggerLevel_Validating(object sender, CancelEventArgs e)
        {
            CheckAndErrorTextBox((TextBox)sender, e, double.MinValue, double.MaxValue);
        }

        private void textBoxStopTriggerLogCount_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxStopTriggerLogCount_Validating(object sender, CancelEventArgs e)
        {
            // Any uint from 1 for the stop log count.
            CheckAndErrorTextBox((TextBox)sender, e, 1u, uint.MaxValue);
        }

        private void textBoxStopTriggerLogTime_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxStopTriggerLogTime_Validating(object sender, CancelEventArgs e)
        {
            // Any number from 0 for the stop log time.
            CheckAndErrorTextBox((TextBox)sender, e, 0d, double.MaxValue);
        }

        private void textBoxLogFileDivision_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxLogFileDivision_Validating(object sender, CancelEventArgs e)
        {
            // Any uint from 1 for the division line count.
            CheckAndErrorTextBox((TextBox)sender, e, 1u, uint.MaxValue);
        }
        #endregion

       

        private void fTALSATORDataLogView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Moving focus to the close button makes the control being edited validate and write
            // its value back before saving.
            buttonClose.Focus();

            // Valid the target according to mode
            if (m_dataLogManager.Mode == TcNgiDataLogMode.configuration)
            {
                // Only configuration mode with changes asks: Cancel keeps the form open, No closes
                // without saving, Yes drops nameless configs and saves.
                if (Dirty)
                {
                    ValidateTarget();
                    DialogResult dialogResult = MessageBox.Show(Resources.Msg_ASKSAVING, Resources.TITLE_DATALOG, MessageBoxButtons.YesNoCancel);
                    if (dialogResult == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else if (dialogResult == DialogResult.Yes)
                    {
                        // The grid leaves its new row first: while that row is current, Mono's bound grid
                        // adds a nameless config again for each one RemoveInvalidConfig removes.
                        dataGridViewConfig.CancelEdit();
                        dataGridViewConfig.CurrentCell = null;
                        RemoveInvalidConfig();
                        // The manager's Save runs after the cleanup above, so nameless configs are
                        // not saved.
                        m_dataLogManager.Save();
                    }
                }
            }

            // Geometry is stored only in the normal window state, not when minimized or maximized.
            if (WindowState == FormWindowState.Normal)
            {
                // store last form size & location
                Settings.Default.TcNgiDataLogViewLocation = Location;
                // With panel 2 closed, the stored values describe the form as if it were open.
                // Example: Width 600 and m_panel2Width 400 store size 1000 and splitter 585.
                if (splitContainerDataLog.Panel2Collapsed)
                {
                    Settings.Default.TcNgiDataLogViewClientSize = new Size(Width + m_panel2Width, Height);
                    Settings.Default.TcNgiDatalogSplitterDistance = Width - K_SPLTTER_DISTANCE_OFFSET;
                }
                else
                {
                    Settings.Default.TcNgiDataLogViewClientSize = Size;
                    Settings.Default.TcNgiDatalogSplitterDistance = splitContainerDataLog.SplitterDistance;
                }
                Settings.Default.Save();
            }
            // A modal form drops nameless configs, cancels and ends pending grid edits and closes.
            if (this.Modal)
            {
                // remove temporal configuration
                RemoveInvalidConfig();
                // Pending cell edits in both grids are discarded before the form goes away.
                dataGridViewConfig.CancelEdit();
                dataGridViewConfig.EndEdit();
                dataGridViewSetting.CancelEdit();
                dataGridViewSetting.EndEdit();
                e.Cancel = false;
            }
            else
            {
                // For the case that the window is started standalone or started by the menu datalog.
                this.Hide();
                // A modeless form is only hidden; cancelling the close keeps the instance and its
                // bindings for the next show.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A drag starts only with the left button held, a grab row recorded and the pointer over a
        /// cell of another row.
        /// </summary>
        private void dataGridViewSetting_MouseMove(object sender, MouseEventArgs e)
        {
            // If the left button is not pressed, nothing is done.
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
            {
                return;
            }
            // No grab row means the press did not start on a row of this grid.
            if (m_SettingOwnBeginGrabRowIndex == -1)
            {
                return;
            }
            DataGridView.HitTestInfo hitTestInfo;
            hitTestInfo = dataGridViewSetting.HitTest(e.X, e.Y);
            // Pointer over headers or empty space starts no drag.
            if (hitTestInfo.Type != DataGridViewHitTestType.Cell)
            {
                return;
            }

            // If you are in the initial position, the drag is not performed.
            if (hitTestInfo.RowIndex == m_SettingOwnBeginGrabRowIndex)
            {
                return;
            }
            // The grabbed index is the drag data; DoDragDrop blocks until drop or cancel while the
            // drag events below run.
            dataGridViewSetting.DoDragDrop(m_SettingOwnBeginGrabRowIndex, DragDropEffects.Move);
        }

        private void dataGridViewSetting_DragOver(object sender, DragEventArgs e)
        {
            if (m_SettingOwnBeginGrabRowIndex == -1)
            {
                return;
            }
            // Move is allowed for drags started here; DragEnter refuses the rest.
            e.Effect = DragDropEffects.Move;

            bool isValid;
            int from, to;
            bool next;
            isValid = DecideDropDestinationRowIndex(dataGridViewSetting, e, out from, out to, out next);

            // Only rows whose indicator changes are invalidated: the old row to erase its line and
            // the new one to draw it.
            bool dropLocationChanged = !(isValid == m_SettingDropDestinationIsValid);
            if (isValid)
            {
                dropLocationChanged = dropLocationChanged ||
                    (to != m_SettingDropDestinationRowIndex) ||
                    !(next == m_SettingDropDestinationIsNextRow);
            }
            // Repaints go only to the two affected rows instead of the whole grid.
            if (dropLocationChanged)
            {
                if (m_SettingDropDestinationIsValid)
                    dataGridViewSetting.InvalidateRow(m_SettingDropDestinationRowIndex);
                if (isValid)
                    dataGridViewSetting.InvalidateRow(to);
            }
            // The state is stored even when invalid, so the next DragOver compares against it.
            m_SettingDropDestinationIsValid = isValid;
            m_SettingDropDestinationRowIndex = to;
            m_SettingDropDestinationIsNextRow = next;
        }

        private void dataGridViewSetting_DragLeave(object sender, EventArgs e)
        {
            // Leaving the grid erases the indicator.
            if (m_SettingDropDestinationIsValid)
            {
                m_SettingDropDestinationIsValid = false;
                dataGridViewSetting.InvalidateRow(m_SettingDropDestinationRowIndex);
            }
        }

        private void dataGridViewSetting_DragDrop(object sender, DragEventArgs e)
        {
            if (m_SettingOwnBeginGrabRowIndex == -1)
            {
                return;
            }
            int from, to;
            bool next;
            // No move when the drop lands on the source row or the source is the new row.
            if (!DecideDropDestinationRowIndex(dataGridViewSetting, e, out from, out to, out next))
            {
                return;
            }
            // Cleared before the move so the repaint below draws no line.
            m_SettingDropDestinationIsValid = false;
            to = dataGridViewSetting_MoveDataValue(from, to, next);//Move
            // The current cell moves to the item's new row in the same column, which makes
            // RowEnter bind that item.
            dataGridViewSetting.CurrentCell = dataGridViewSetting[dataGridViewSetting.CurrentCell.ColumnIndex, to];
            dataGridViewSetting.Invalidate();
        }

        private void dataGridViewSetting_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // to draw
            if (m_SettingOwnBeginGrabRowIndex == -1)
            {
                return;
            }

            // A 2-pixel red line across the row header only, at the top of the target row when
            // inserting above and at the bottom when inserting below.
            if (m_SettingDropDestinationIsValid && e.RowIndex == m_SettingDropDestinationRowIndex)
            {
                // Draw a line around the destination.
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    // Example: a row at Y 40 and height 21 gets its line at 42 above or at 59
                    // below.
                    int lineY = !m_SettingDropDestinationIsNextRow ? (e.RowBounds.Y + 2) : (e.RowBounds.Bottom - 2);
                    e.Graphics.DrawLine(pen, e.RowBounds.X, lineY,
                        e.RowBounds.X + dataGridViewSetting.RowHeadersWidth, lineY);
                }
            }
        }

        /// <summary>
        /// Handling the event without action keeps the grid from showing its default error dialog.
        /// </summary>
        private void dataGridViewSetting_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //no event about error
        }

        /// <summary>
        /// Same drag start rules as the item grid, for config rows.
        /// </summary>
        private void dataGridViewConfig_MouseMove(object sender, MouseEventArgs e)
        {
            // If the left button is not pressed, nothing is done.
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
            {
                return;
            }
            if (m_ConfigOwnBeginGrabRowIndex == -1)
            {
                return;
            }

            DataGridView.HitTestInfo hitTestInfo;
            hitTestInfo = dataGridViewConfig.HitTest(e.X, e.Y);
            if (hitTestInfo.Type != DataGridViewHitTestType.Cell)
            {
                return;
            }

            // If you are in the initial position, the drag is not performed.
            if (hitTestInfo.RowIndex == m_ConfigOwnBeginGrabRowIndex)
            {
                return;
            }
            dataGridViewConfig.DoDragDrop(m_ConfigOwnBeginGrabRowIndex, DragDropEffects.Move);
        }

        private void dataGridViewConfig_DragOver(object sender, DragEventArgs e)
        {
            if (m_ConfigOwnBeginGrabRowIndex == -1)
            {
                return;
            }
            e.Effect = DragDropEffects.Move;

            bool isValid;
            int from, to;
            bool next;
            // Same indicator tracking as the item grid's DragOver.
            isValid = DecideDropDestinationRowIndex(dataGridViewConfig, e, out from, out to, out next);

            bool dropLocationChanged = !(isValid == m_ConfigDropDestinationIsValid);
            if (isValid)
            {
                dropLocationChanged = dropLocationChanged ||
                    (to != m_ConfigDropDestinationRowIndex) ||
                    !(next == m_ConfigDropDestinationIsNextRow);
            }
            if (dropLocationChanged)
            {
                if (m_ConfigDropDestinationIsValid)
                    dataGridViewConfig.InvalidateRow(m_ConfigDropDestinationRowIndex);
                if (isValid)
                    dataGridViewConfig.InvalidateRow(to);
            }
            m_ConfigDropDestinationIsValid = isValid;
            m_ConfigDropDestinationRowIndex = to;
            m_ConfigDropDestinationIsNextRow = next;
        }

        private void dataGridViewConfig_DragLeave(object sender, EventArgs e)
        {
            if (m_ConfigDropDestinationIsValid)
            {
                m_ConfigDropDestinationIsValid = false;
                dataGridViewConfig.InvalidateRow(m_ConfigDropDestinationRowIndex);
            }
        }

        private void dataGridViewConfig_DragDrop(object sender, DragEventArgs e)
        {
            if (m_ConfigOwnBeginGrabRowIndex == -1)
            {
                return;
            }
            int from, to;
            bool next;
            if (!DecideDropDestinationRowIndex(dataGridViewConfig, e, out from, out to, out next))
            {
                return;
            }
            m_ConfigDropDestinationIsValid = false;
            // Moves the config in the target's list and returns its new index.
            to = dataGridViewConfig_MoveDataValue(from, to, next);//Move

            // Moving the current cell changes the selection, which rebinds the moved config at its
            // new row.
            dataGridViewConfig.CurrentCell = dataGridViewConfig[dataGridViewConfig.CurrentCell.ColumnIndex, to];
            dataGridViewConfig.Invalidate();
        }

        private void dataGridViewConfig_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // to draw
            if (m_ConfigOwnBeginGrabRowIndex == -1)
            {
                return;
            }

            if (m_ConfigDropDestinationIsValid && e.RowIndex == m_ConfigDropDestinationRowIndex)
            {
                // Draw a line around the destination.
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    int lineY = !m_ConfigDropDestinationIsNextRow ? (e.RowBounds.Y + 2) : (e.RowBounds.Bottom - 2);
                    e.Graphics.DrawLine(pen, e.RowBounds.X, lineY,
                        e.RowBounds.X + dataGridViewConfig.RowHeadersWidth, lineY);
                }
            }
        }

        private void dataGridViewConfig_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //no event about error
        }

        /// <summary>
        /// Colors the status cell: grey for unregistered, white for waiting, green for logging, red
        /// for error and any other status; it runs on each formatting pass, so colors follow status
        /// changes at each repaint.
        /// </summary>
        private void dataGridViewConfig_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (m_currTarget != null &&
                    (e.RowIndex >= 0 &&
                     e.RowIndex < m_currTarget.ConfigList.Count))
            {
                // Rows past the config list, such as the new row, keep their style.
                switch (m_currTarget.ConfigList[e.RowIndex].Status)
                {
                    case LogStatus.UnRegistered:
                        dataGridViewConfig[K_STATUS_COLUMN, e.RowIndex].Style.BackColor = Color.LightGray;
                        break;
                    case LogStatus.Waiting:
                        dataGridViewConfig[K_STATUS_COLUMN, e.RowIndex].Style.BackColor = Color.White;
                        break;
                    case LogStatus.Logging:
                        dataGridViewConfig[K_STATUS_COLUMN, e.RowIndex].Style.BackColor = Color.LightGreen;
                        break;
                    case LogStatus.Error:
                    default:
                        dataGridViewConfig[K_STATUS_COLUMN, e.RowIndex].Style.BackColor = Color.Red;
                        break;
                }
            }
        }


        #region export/import
        private void buttonImport_Click(object sender, EventArgs e)
        {

            try
            {
                // Import needs the manager to report it is loaded; otherwise the error message is
                // shown through the InvalidOperationException catch.
                if (!m_dataLogManager.IsLoad())
                {
                    throw new InvalidOperationException(Resources.ERROR_IMPORT_OPERATION);
                }
                string getPathDlf = string.Empty;
                OpenFileDialog openFileDialog = new OpenFileDialog();

                string importFolder = string.Empty;
                // A new dialog has an empty InitialDirectory, so import starts in $SUPPORTDIR.
                if (string.IsNullOrEmpty(openFileDialog.InitialDirectory))
                {
                    importFolder = Model.FileUtility.GetiTestMacroAbsolutePath("$SUPPORTDIR\\");
                }
                openFileDialog.InitialDirectory = importFolder;

                openFileDialog.Filter = "Datalog File(*.dlf) | *.dlf";
                openFileDialog.Title = "Import - Datalog";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    getPathDlf = openFileDialog.FileName;
                }
                else
                {
                    return;
                }
                // Only an existing file whose extension is exactly ".dlf" continues; others return
                // without a message.
                if (Path.GetExtension(getPathDlf) == ".dlf" && File.Exists(getPathDlf))
                {
                    List<cTALSATORTarget> importTargetList = null;
                    // The file's targets fill importTargetList, from which the dialog lets the
                    // user pick configs.
                    TcNgiConfigFileAdapter.Load(ref importTargetList, getPathDlf);
                    TcNgiDatalogImportExportDialog importExportDialog = new TcNgiDatalogImportExportDialog(importTargetList);
                    if (importExportDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        List<cTALSATORConfig> importConfigList = importExportDialog.ConfigList;
                        bool deleteAllFlg = importExportDialog.DeleteAllFlg;

                        // A negative result reloads the current target through PrepareDataLog, and
                        // so does closing the dialog without OK.
                        if (m_dataLogManager.Import(importConfigList, deleteAllFlg) < TcNgiDatalogErrorManager.K_OK)
                        {
                            // if error reload datalog
                            m_dataLogManager.PrepareDataLog(m_currTarget);
                        }
                        else
                        {
                            Dirty = true;
                            dataGridViewConfig.ClearSelection();
                            for (int i = 0; i < importConfigList.Count; i++)
                            {
                                // On success the last rows above the new row are selected, one per
                                // imported config. Example: 3 imported with RowCount 10 select
                                // rows 8, 7 and 6.
                                int index = dataGridViewConfig.RowCount - 2 - i;
                                if (index > -1)
                                {
                                    dataGridViewConfig.Rows[index].Selected = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // if dialoge do no operate datalog reload
                        m_dataLogManager.PrepareDataLog(m_currTarget);
                    }
                    // The dialog is disposed on both paths once its results are read.
                    if (importExportDialog != null)
                    {
                        importExportDialog.Dispose();
                        importExportDialog = null;
                    }
                }
            }
            catch (InvalidOperationException ioe)
            {
                // Only InvalidOperationException messages are shown; any other exception is
                // swallowed.
                ShowErrorDialog(ioe.Message);
            }
            catch (Exception)
            {
            }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            try
            {
                // export Datalog
                string getPathDlf = string.Empty;
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                string exportFolder = string.Empty;
                // The initial folder is empty, so the dialog starts in its own default.
                saveFileDialog.InitialDirectory = exportFolder;


                saveFileDialog.Filter = "Datalog File(*.dlf) | *.dlf";
                saveFileDialog.Title = "Export - Datalog";
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    getPathDlf = saveFileDialog.FileName;
                    List<cTALSATORTarget> targetList = new List<cTALSATORTarget>() { m_currTarget };
                    // Only the current target is exported to the chosen file; errors are
                    // swallowed.
                    m_dataLogManager.Export(targetList, getPathDlf);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region openfiledialog

        private void textBoxHeaderFilePath_Validating(object sender, CancelEventArgs e)
        {
            string filePath = (sender as TextBox).Text;

            // The literal <default>, compared ignoring case, skips the path checks; any other text
            // gets the log file checks.
            if (!filePath.Equals("<default>", StringComparison.CurrentCultureIgnoreCase))
            {
                textBoxLogFilePath_Validating(sender, e);
            }

            // Only an accepted path recomputes the header text color.
            if (!e.Cancel)
            {
                RefreshHeaderFileTextBoxColor(filePath, m_currConfig.DataLogName);
            }
        }

        private void textBoxLogFilePath_Validating(object sender, CancelEventArgs e)
        {
            // The checks run on a copy where a %<...>% part is replaced by "channel"; the pattern
            // is greedy, so "a%<x>%b%<y>%c" becomes "achannelc". Order: invalid path characters,
            // invalid file name characters in the last segment, then empty.
            char[] invalidPathChars = Path.GetInvalidPathChars();
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            string filePath = (sender as TextBox).Text;


            // replace the %<...>% channel placeholder before checking the path
            filePath = Regex.Replace(filePath, "%<.*>%", "channel");

            // Each failure shows its message, cancels, restores the text saved on Enter and
            // selects it.
            if (filePath.IndexOfAny(invalidPathChars) > -1)
            {
                ShowErrorDialog(Resources.ERROR_INVALIDFILEPATH);
                e.Cancel = true;
                (sender as TextBox).Text = m_backupText;
                (sender as TextBox).SelectAll();
            }
            else if (Path.GetFileName(filePath).IndexOfAny(invalidFileNameChars) > -1)
            {
                // Only the file name part is checked against the file-name character list, since
                // path separators are valid in the rest.
                ShowErrorDialog(Resources.ERROR_INVALIDFILENAME);
                e.Cancel = true;
                (sender as TextBox).Text = m_backupText;
                (sender as TextBox).SelectAll();
            }
            else if (string.IsNullOrEmpty(filePath))
            {
                ShowErrorDialog(Resources.ERROR_INVALIDFILENAME_EMPTY);
                e.Cancel = true;
                (sender as TextBox).Text = m_backupText;
                (sender as TextBox).SelectAll();
            }
        }

        private void textBoxLogFilePath_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        private void textBoxHeaderFilePath_Enter(object sender, EventArgs e)
        {
            BackUpTextBox((TextBox)sender);
        }

        /// <summary>
        /// event handler of the widget to select logfilepath
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_fileSelectButton_Click(object sender, EventArgs e)
        {
            try
            {

                // Only the log folder button is handled here.
                if (sender == m_logFolderButton)
                {
                    string filepath = textBoxLogFilePath.Text;
                    filepath = m_dataLogManager.GetAbsoluteFilePathWithDefault(filepath, m_currConfig.DataLogName);

                    string folderPath = string.Empty;
                    // An empty resolved path starts the dialog in the default datalog folder;
                    // otherwise in the folder of the current path.
                    if (string.IsNullOrEmpty(filepath))
                    {
                        folderPath = m_dataLogManager.DefaultDataLogFolderPath;
                    }
                    else
                    {
                        folderPath = Model.FileUtility.GetDirectoryPath(filepath);
                    }

                    // The filter uses the extension of the current file format, with an All Files
                    // entry as well.
                    SaveFileDialog saveFileDialog = new SaveFileDialog()
                    {
                        InitialDirectory = folderPath,
                        Filter = string.Format("Datalog File(*{0}) | *{0}| All Files(*.*)|*.*", TcNgiDataLogManager.GetLogExtension(m_currConfig.Setting.LogFileCondition.FileFormat)),
                        Title = "Select file"
                    };

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        filepath = saveFileDialog.FileName;
                        // The chosen path is converted to macro form, then every occurrence of the
                        // log name becomes $LOGNAME. Example: name run1 with folder run1 and file
                        // run1.csv gives $LOGNAME\$LOGNAME.csv in that folder.
                        filepath = Model.FileUtility.ConvertToiTestMacroPath(filepath);
                        if (filepath.Contains(m_currConfig.DataLogName))
                        {
                            // replace the datalog name with the $LOGNAME macro
                            filepath = filepath.Replace(m_currConfig.DataLogName, "$LOGNAME");
                        }
                        // Setting the text and focusing the box means leaving it later runs
                        // validation and the binding's write-back.
                        textBoxLogFilePath.Text = filepath;
                        Dirty = true;
                        textBoxLogFilePath.Focus();
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// event handler of the widget to select headerfile path
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_headerFileButton_Click(object sender, EventArgs e)
        {
            try
            {
                string filepath = textBoxHeaderFilePath.Text;
                filepath = m_dataLogManager.GetAbsoluteFilePathWithDefault(filepath, m_currConfig.DataLogName);

                // Empty text starts at the default datalog folder; otherwise the resolved path's
                // folder and file name are preselected.
                if (textBoxHeaderFilePath.Text == string.Empty)
                {
                    m_headerFileOpenFileDialog.InitialDirectory = m_dataLogManager.DefaultDataLogFolderPath;
                    m_headerFileOpenFileDialog.FileName = string.Empty;
                }
                else
                {
                    m_headerFileOpenFileDialog.InitialDirectory = Model.FileUtility.GetDirectoryPath(filepath);
                    m_headerFileOpenFileDialog.FileName = Path.GetFileName(filepath);
                }

                if (m_headerFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    filepath = m_headerFileOpenFileDialog.FileName;

                    string lastUserVariableListPath = Model.FileUtility.GetLastUserVariableListPath();

                    // Choosing the last user variable list file stores <default> instead of a
                    // path; any other file is stored in macro form.
                    if (filepath.Equals(lastUserVariableListPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        filepath = "<default>";
                    }
                    else
                    {
                        filepath = Model.FileUtility.ConvertToiTestMacroPath(filepath);
                    }

                    textBoxHeaderFilePath.Text = filepath;
                    Dirty = true;
                    textBoxHeaderFilePath.Focus();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion


        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;

            // A left press on a row records it as the grab row of its grid and clears the other
            // grid's; header presses change nothing.
            if (e.Button == MouseButtons.Left)
            {
                if (e.RowIndex < 0)
                {
                    return;
                }

                // Both are reset first, so at most one grid has a grab row.
                m_ConfigOwnBeginGrabRowIndex = -1;
                m_SettingOwnBeginGrabRowIndex = -1;

                if (dataGridView == dataGridViewConfig)
                {
                    m_ConfigOwnBeginGrabRowIndex = e.RowIndex;
                    return;
                }

                if (dataGridView == dataGridViewSetting)
                {
                    m_SettingOwnBeginGrabRowIndex = e.RowIndex;
                    return;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right press on a header or the new row leaves the selection as it is.
                if (e.RowIndex < 0)
                {
                    return;
                }

                if (e.RowIndex == dataGridView.NewRowIndex)
                {
                    return;
                }

                // remove disp new row item
                if (dataGridView == dataGridViewConfig)
                {
                    // When the config list holds an item at the new row's index, that item belongs
                    // to the new row and is removed before the menu opens.
                    if (m_currTarget.ConfigList.Count > dataGridView.NewRowIndex)
                    {
                        m_currTarget.ConfigList.RemoveAt(dataGridView.NewRowIndex);
                    }
                }

                bool isSelected = false;
                DataGridViewSelectedCellCollection cells = dataGridView.SelectedCells;
                List<int> selectedRows = new List<int>();
                // Distinct rows of the selected cells are collected, noting whether the clicked
                // row is among them.
                foreach (DataGridViewCell cell in cells)
                    if (!selectedRows.Contains(cell.RowIndex))
                    {
                        if (e.RowIndex == cell.RowIndex)
                        {
                            isSelected = true;
                        }
                        selectedRows.Add(cell.RowIndex);
                    }

                // A click inside the selection keeps all its rows selected for the context menu; a
                // click outside selects only the clicked row.
                if (isSelected)
                {
                    foreach (int row in selectedRows)
                    {
                        dataGridView.Rows[row].Selected = true;
                    }
                }
                else
                {
                    dataGridView.ClearSelection();
                    dataGridView.Rows[e.RowIndex].Selected = true;
                }
            }
        }

        private void DataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            // Clears both grab rows, which stops new drags and hides drop lines on the next paint.
            m_ConfigOwnBeginGrabRowIndex = -1;
            m_SettingOwnBeginGrabRowIndex = -1;
        }

        private void DataGridView_DragEnter(object sender, DragEventArgs e)
        {
            DataGridView grid = sender as DataGridView;

            // A drag not started in this grid gets no drop effect, so data from outside or from
            // the other grid is refused.
            if (grid == dataGridViewConfig && m_ConfigOwnBeginGrabRowIndex == -1)
            {
                e.Effect = DragDropEffects.None;
            }
            else if (grid == dataGridViewSetting && m_SettingOwnBeginGrabRowIndex == -1)
            {
                e.Effect = DragDropEffects.None;
            }
        }
        #endregion
    }
}

/*
 * Runs the window of a driver process and the worker thread that does its data collection. Main
 * builds the form and calls Initialize, which parses the command line into the configuration of
 * the shared MainThread object, loads that configuration, opens the local mailslot and starts
 * MainThread.MainLoop on its own thread. Application.Run starts only when Initialize returns true.
 * The public status, log and list view methods check InvokeRequired and marshal onto the UI
 * thread, so they can be called from the worker thread. Dispose closes the mailslot, stops the
 * worker and closes the log, in that order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using quatetra;
using Model;

namespace ZenreLor
{
    /// <summary>
    /// The form owns the log, the local mailslot handle and the worker thread, and exposes the
    /// MainThread object through ThreadMain.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Created in the constructor with a reference back to this form and never replaced. Both
        /// the UI thread and the worker thread use its Config.
        /// </summary>
        private MainThread m_threadMain;
        /// <summary>
        /// Field initializers run before this body, so m_log already exists here. The Error bit is
        /// forced into the mask, and each check box is then set from its bit so the UI matches the
        /// mask it starts with.
        /// </summary>
        public MainForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Create the thread
            m_threadMain = new MainThread(this);

            // Initialize
            m_log.LogMask |= (uint)Log.LogLevel.Error;
            // The Errors box is disabled in the designer, so error logging stays on and cannot be
            // cleared from the UI.
            checkBoxLogLevel1.Checked = true;
            // Setting Checked to true fires the CheckedChanged handler, which only ORs back the
            // bit that was just tested, so the mask is unchanged.
            checkBoxLogLevel2.Checked = (m_log.LogMask & (uint)Log.LogLevel.Warning) != 0;
            checkBoxLogLevel3.Checked = (m_log.LogMask & (uint)Log.LogLevel.Information1) != 0;
            checkBoxLogLevel4.Checked = (m_log.LogMask & (uint)Log.LogLevel.Information2) != 0;
            checkBoxLogLevel5.Checked = (m_log.LogMask & (uint)Log.LogLevel.Information3) != 0;
        }

        /// <summary>
        /// Returns false when the process should exit without showing the form (for /? or
        /// /displaymapping), and true once the worker thread is running. Example: "a.drv Drv1 /m
        /// mod" stores a.drv as ConfigDrvPath (position 0) and Drv1 as DriverName (position 1). /m
        /// then makes "mod" the ModuleName.
        /// </summary>
        public bool Initialize(string[] args)
        {
            // Parse command line
            bool readMapping = false;
            bool displayMapping = false;
            // The log must be open before the first LogMessage call, because LogMessage writes
            // through m_log.
            OpenLog();
            LogMessage(Log.LogLevel.Information1, "Driver starting: " + Application.ExecutablePath);
            if (args.Length > 0)
            {
                // Position counter for the positional arguments. It counts every argument,
                // switches included, so positional ones only take effect as the first two. In "/m
                // x a.drv", a.drv sits at position 2 and is ignored.
                int nArg = 0;
                foreach (var arg in args)
                {
                    // The lowered copy is used only to match switches. Values are stored from arg
                    // with their case unchanged.
                    string commandLineArgument = arg.ToLower();
                    // Set by the previous /m switch, so this argument is taken as the module path
                    // even if it looks like a switch.
                    if (readMapping == true)
                    {
                        ThreadMain.Config.ModuleName = arg;
                        readMapping = false;
                    }
                    else if (displayMapping == true)
                    {
                        displayMapping = false;
                        // The connect target depends only on whether a process named "rdbserv" is
                        // running: "." if one is found, otherwise "local".
                        System.Diagnostics.Process[] processArray = System.Diagnostics.Process.GetProcessesByName("rdbserv");
                        string connectToMachine = "local";
                        if (processArray.Length > 0)
                            connectToMachine = ".";
                        remotedbVXIn rdb = new remotedbVXIn();
                        rdb.Connect(connectToMachine);
                        string channelFileName = arg;

                        // Set RT module path to be able to read the mapping
                        m_threadMain.Config.Load();
                        DisplayMappingDialog(channelFileName);
                        rdb.Disconnect();
                        return false;
                    }
                    else if (commandLineArgument == "/?")
                    {
                        DisplayHelp();
                        return false;
                    }
                    else if (commandLineArgument.IndexOf("/m") == 0)
                    {
                        readMapping = true;
                    }
                    else if (commandLineArgument == "/displaymapping")
                    {
                        displayMapping = true;
                    }
                    else
                    {
                        // Non-switch arguments are positional. Position 0 is the configuration
                        // path and position 1 the driver name. Any further ones are ignored.
                        if (nArg == 0)
                        {
                            ThreadMain.Config.ConfigDrvPath = arg;
                        }
                        else if (nArg == 1)
                        {
                            ThreadMain.Config.DriverName = arg;
                        }
                    }
                    // Incremented for switches and switch values as well, which is what ties the
                    // positional meaning to the absolute argument index.
                    nArg++;
                }
            }

            // Load config
            m_threadMain.Config.Load();

            // Logged after Config.Load, so these show the loaded values, including any set from
            // the command line above.
            LogMessage(Log.LogLevel.Information1, "Device Id: " + m_threadMain.Config.DeviceId);
            LogMessage(Log.LogLevel.Information1, "Remote System: " + m_threadMain.Config.RemoteServer);
            LogMessage(Log.LogLevel.Information1, "Module Path: " + m_threadMain.Config.ModuleName);


            LogMessage(Log.LogLevel.Information1, "Mailslot Name: " + m_threadMain.Config.MailslotNameRemote);
            LogMessage(Log.LogLevel.Information1, "Mailslot Sender Name for the Mailslot Tab: " + m_threadMain.Config.MailslotNameLocal);

            // The destination list starts with the configured remote mailslot plus two fixed local
            // mailslot paths. The configured remote mailslot is preselected.
            comboBoxDestinationMailslot.Items.Add(m_threadMain.Config.MailslotNameRemote);
            comboBoxDestinationMailslot.Items.Add(@"\\.\mailslot\data_engine");
            comboBoxDestinationMailslot.Items.Add(@"\\.\mailslot\softpanel");
            comboBoxDestinationMailslot.SelectedItem = m_threadMain.Config.MailslotNameRemote;

            // Open mailslot for interactive communication
            if (ImportedAPI.OpenMailslot(m_threadMain.Config.MailslotNameLocal, ref m_mailslotHandleLocal) != 0)
            {
                // On failure startup still continues, and the worker thread is started below. The
                // zero read timeout in the else branch is set only when the mailslot opened.
                LogMessage(Log.LogLevel.Error, "Unable to open mailslot: " + m_threadMain.Config.MailslotNameLocal);
                ThreadMain.SetDriverStatus(DriverStatus.DeviceError);
                LogMessage(Log.LogLevel.Information1, "[MainForm:223]");
            }
            else
                ImportedAPI.SetMailslotTimeout(ref m_mailslotHandleLocal, 0);


            // Start the main work thread for measurement data collection
            m_instanceCaller = new System.Threading.Thread(m_threadMain.MainLoop);
            // Started last, after the configuration is loaded and the mailslot is opened. A Thread
            // created this way is a foreground thread, so the process keeps running until MainLoop
            // returns.
            m_instanceCaller.Start();

            return true;
        }

        /// <summary>
        /// Clears the Running flag and polls IsAlive once a second, at most three times. It waits
        /// about three seconds at most and does not force the thread to end. Dispose and the Exit
        /// menu item both call it.
        /// </summary>
        private void StopWorkerThread()
        {
            if (m_threadMain != null)
            {
                m_threadMain.Running = false;
                for (int i = 0; i < 3 && m_instanceCaller.IsAlive; i++)
                    System.Threading.Thread.Sleep(1000);
                bool isAlive = m_instanceCaller.IsAlive;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the disposing path releases the mailslot, the worker and the log.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();

                // Close the mailslot
                if (m_mailslotHandleLocal != IntPtr.Zero)
                {
                    // The handle is reset to Zero so that a second Dispose does not close it
                    // again.
                    ImportedAPI.CloseMailslot(ref m_mailslotHandleLocal);
                    m_mailslotHandleLocal = IntPtr.Zero;
                }

                // The worker is stopped before CloseLog, so it can still log while it winds down.
                // After CloseLog, LogMessage drops messages because m_log is null.
                StopWorkerThread();


                CloseLog();

            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemConfigure = new System.Windows.Forms.MenuItem();
            this.menuItemViewLogFile = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.tabPageMailslot = new System.Windows.Forms.TabPage();
            this.listViewMailslots = new System.Windows.Forms.ListView();
            this.sourceHeader = new System.Windows.Forms.ColumnHeader();
            this.destinationHeader = new System.Windows.Forms.ColumnHeader();
            this.messageHeader = new System.Windows.Forms.ColumnHeader();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBoxMessage = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonMailslotSend = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxDestinationMailslot = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tabPageSecond = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.listViewSecond = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.tabPageAfter = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.listViewAfter = new System.Windows.Forms.ListView();
            this.localNameOutput = new System.Windows.Forms.ColumnHeader();
            this.remoteNameOutput = new System.Windows.Forms.ColumnHeader();
            this.valueOutput = new System.Windows.Forms.ColumnHeader();
            this.tabPageDuring = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.listViewDuring = new System.Windows.Forms.ListView();
            this.localName = new System.Windows.Forms.ColumnHeader();
            this.remoteName = new System.Windows.Forms.ColumnHeader();
            this.value = new System.Windows.Forms.ColumnHeader();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.MappingMode = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBoxMain = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxLogLevel5 = new System.Windows.Forms.CheckBox();
            this.checkBoxLogLevel4 = new System.Windows.Forms.CheckBox();
            this.checkBoxLogLevel3 = new System.Windows.Forms.CheckBox();
            this.checkBoxLogLevel2 = new System.Windows.Forms.CheckBox();
            this.checkBoxLogLevel1 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelActivity = new System.Windows.Forms.Label();
            this.pictureBoxActivity = new System.Windows.Forms.PictureBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.pictureBoxStatus = new System.Windows.Forms.PictureBox();
            this.listBoxLogs = new System.Windows.Forms.ListBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageMailslot.SuspendLayout();
            this.tabPageSecond.SuspendLayout();
            this.tabPageAfter.SuspendLayout();
            this.tabPageDuring.SuspendLayout();
            this.tabPageStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).BeginInit();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemConfigure,
            this.menuItemViewLogFile,
            this.menuItemExit});
            this.menuItem1.Text = "&File";
            // 
            // menuItemConfigure
            // 
            this.menuItemConfigure.Enabled = false;
            this.menuItemConfigure.Index = 0;
            this.menuItemConfigure.Text = "&Configure";
            this.menuItemConfigure.Visible = false;
            this.menuItemConfigure.Click += new System.EventHandler(this.menuItemConfigure_Click);
            // 
            // menuItemViewLogFile
            // 
            this.menuItemViewLogFile.Index = 1;
            this.menuItemViewLogFile.Text = "View &Log File";
            this.menuItemViewLogFile.Click += new System.EventHandler(this.menuItemViewLogFile_Click);
            // 
            // menuItemExit
            // 
            this.menuItemExit.Index = 2;
            this.menuItemExit.Text = "E&xit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // tabPageMailslot
            // 
            this.tabPageMailslot.Controls.Add(this.listViewMailslots);
            this.tabPageMailslot.Controls.Add(this.label11);
            this.tabPageMailslot.Controls.Add(this.comboBoxMessage);
            this.tabPageMailslot.Controls.Add(this.label10);
            this.tabPageMailslot.Controls.Add(this.buttonHelp);
            this.tabPageMailslot.Controls.Add(this.buttonMailslotSend);
            this.tabPageMailslot.Controls.Add(this.label9);
            this.tabPageMailslot.Controls.Add(this.comboBoxDestinationMailslot);
            this.tabPageMailslot.Controls.Add(this.label8);
            this.tabPageMailslot.Location = new System.Drawing.Point(4, 22);
            this.tabPageMailslot.Name = "tabPageMailslot";
            this.tabPageMailslot.Size = new System.Drawing.Size(720, 478);
            this.tabPageMailslot.TabIndex = 3;
            this.tabPageMailslot.Text = "Mailslot";
            // 
            // listViewMailslots
            // 
            this.listViewMailslots.AllowColumnReorder = true;
            this.listViewMailslots.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewMailslots.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.sourceHeader,
            this.destinationHeader,
            this.messageHeader});
            this.listViewMailslots.FullRowSelect = true;
            this.listViewMailslots.HideSelection = false;
            this.listViewMailslots.Location = new System.Drawing.Point(24, 224);
            this.listViewMailslots.Name = "listViewMailslots";
            this.listViewMailslots.Size = new System.Drawing.Size(672, 240);
            this.listViewMailslots.TabIndex = 7;
            this.listViewMailslots.UseCompatibleStateImageBehavior = false;
            this.listViewMailslots.View = System.Windows.Forms.View.Details;
            // 
            // sourceHeader
            // 
            this.sourceHeader.Text = "Source";
            this.sourceHeader.Width = 200;
            // 
            // destinationHeader
            // 
            this.destinationHeader.Text = "Destination";
            this.destinationHeader.Width = 200;
            // 
            // messageHeader
            // 
            this.messageHeader.Text = "Message";
            this.messageHeader.Width = 300;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label11.Location = new System.Drawing.Point(24, 184);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(672, 23);
            this.label11.TabIndex = 6;
            this.label11.Text = "My Mailslot:";
            // 
            // comboBoxMessage
            // 
            this.comboBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxMessage.Items.AddRange(new object[] {
            "DIE",
            "EMPTY_MAP,file_name2",
            "END_REMOTE",
            "GET_AFTER",
            "GET_LAST_FILE_PATH",
            "GET_PARAMETER,key,calnenix_channel",
            "GET_SECOND",
            "HIDE",
            "LOAD_MAP,file_name",
            "LOAD_PAR_FILE,file_name",
            "LOCK_USER_INTERFACE",
            "MINIMIZE",
            "RESTART",
            "RESTORE",
            "SAVE_FILE,optional_name",
            "SET_PARAMETER,key,calnenix_channel",
            "SHOW",
            "START_CONTINUOUS_MEASUREMENT",
            "START_MEASUREMENT",
            "START_REMOTE",
            "STOP_ACQUISITION",
            "STOP_MEASUREMENT",
            "UNLOCK_USER_INTERFACE"});
            this.comboBoxMessage.Location = new System.Drawing.Point(160, 136);
            this.comboBoxMessage.MaxDropDownItems = 20;
            this.comboBoxMessage.Name = "comboBoxMessage";
            this.comboBoxMessage.Size = new System.Drawing.Size(512, 21);
            this.comboBoxMessage.Sorted = true;
            this.comboBoxMessage.TabIndex = 6;
            // 
            // label10
            // 
            this.label10.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label10.Location = new System.Drawing.Point(24, 144);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(120, 23);
            this.label10.TabIndex = 5;
            this.label10.Text = "Message";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Enabled = false;
            this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonHelp.Location = new System.Drawing.Point(600, 104);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 4;
            this.buttonHelp.Text = "&Help";
            this.buttonHelp.Visible = false;
            // 
            // buttonMailslotSend
            // 
            this.buttonMailslotSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMailslotSend.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonMailslotSend.Location = new System.Drawing.Point(504, 104);
            this.buttonMailslotSend.Name = "buttonMailslotSend";
            this.buttonMailslotSend.Size = new System.Drawing.Size(75, 23);
            this.buttonMailslotSend.TabIndex = 3;
            this.buttonMailslotSend.Text = "&Send";
            this.buttonMailslotSend.Click += new System.EventHandler(this.buttonMailslotSend_Click);
            // 
            // label9
            // 
            this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label9.Location = new System.Drawing.Point(24, 104);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(120, 23);
            this.label9.TabIndex = 1;
            this.label9.Text = "Destination mailslot";
            // 
            // comboBoxDestinationMailslot
            // 
            this.comboBoxDestinationMailslot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDestinationMailslot.Location = new System.Drawing.Point(160, 104);
            this.comboBoxDestinationMailslot.Name = "comboBoxDestinationMailslot";
            this.comboBoxDestinationMailslot.Size = new System.Drawing.Size(320, 21);
            this.comboBoxDestinationMailslot.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label8.Location = new System.Drawing.Point(152, 24);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(504, 64);
            this.label8.TabIndex = 0;
            this.label8.Text = resources.GetString("label8.Text");
            // 
            // tabPageSecond
            // 
            this.tabPageSecond.Controls.Add(this.label2);
            this.tabPageSecond.Controls.Add(this.label12);
            this.tabPageSecond.Controls.Add(this.listViewSecond);
            this.tabPageSecond.Location = new System.Drawing.Point(4, 22);
            this.tabPageSecond.Name = "tabPageSecond";
            this.tabPageSecond.Size = new System.Drawing.Size(720, 478);
            this.tabPageSecond.TabIndex = 4;
            this.tabPageSecond.Text = "Second";
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(24, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(320, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "System Parameter Values";
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label12.Location = new System.Drawing.Point(112, 16);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(552, 48);
            this.label12.TabIndex = 4;
            this.label12.Text = "These are the 2nd step values from Indicom. Updated with the GET_SECOND mailslot " +
    "message.";
            // 
            // listViewSecond
            // 
            this.listViewSecond.AllowColumnReorder = true;
            this.listViewSecond.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSecond.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listViewSecond.FullRowSelect = true;
            this.listViewSecond.HideSelection = false;
            this.listViewSecond.Location = new System.Drawing.Point(24, 112);
            this.listViewSecond.Name = "listViewSecond";
            this.listViewSecond.Size = new System.Drawing.Size(672, 344);
            this.listViewSecond.TabIndex = 3;
            this.listViewSecond.UseCompatibleStateImageBehavior = false;
            this.listViewSecond.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "calneNix Name";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Indicom Name";
            this.columnHeader2.Width = 200;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Value";
            this.columnHeader3.Width = 200;
            // 
            // tabPageAfter
            // 
            this.tabPageAfter.Controls.Add(this.label6);
            this.tabPageAfter.Controls.Add(this.label7);
            this.tabPageAfter.Controls.Add(this.listViewAfter);
            this.tabPageAfter.Location = new System.Drawing.Point(4, 22);
            this.tabPageAfter.Name = "tabPageAfter";
            this.tabPageAfter.Size = new System.Drawing.Size(720, 478);
            this.tabPageAfter.TabIndex = 2;
            this.tabPageAfter.Text = "After";
            // 
            // label6
            // 
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label6.Location = new System.Drawing.Point(24, 80);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(320, 23);
            this.label6.TabIndex = 5;
            this.label6.Text = "Parameter Values";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label7.Location = new System.Drawing.Point(112, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(552, 48);
            this.label7.TabIndex = 4;
            this.label7.Text = "These values are from after the measurement. Updated with the GET_AFTER mailslot " +
    "message.";
            // 
            // listViewAfter
            // 
            this.listViewAfter.AllowColumnReorder = true;
            this.listViewAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewAfter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.localNameOutput,
            this.remoteNameOutput,
            this.valueOutput});
            this.listViewAfter.FullRowSelect = true;
            this.listViewAfter.HideSelection = false;
            this.listViewAfter.Location = new System.Drawing.Point(24, 112);
            this.listViewAfter.Name = "listViewAfter";
            this.listViewAfter.Size = new System.Drawing.Size(672, 344);
            this.listViewAfter.TabIndex = 3;
            this.listViewAfter.UseCompatibleStateImageBehavior = false;
            this.listViewAfter.View = System.Windows.Forms.View.Details;
            // 
            // localNameOutput
            // 
            this.localNameOutput.Text = "calneNix Name";
            this.localNameOutput.Width = 200;
            // 
            // remoteNameOutput
            // 
            this.remoteNameOutput.Text = "Indicom Name";
            this.remoteNameOutput.Width = 200;
            // 
            // valueOutput
            // 
            this.valueOutput.Text = "Value";
            this.valueOutput.Width = 150;
            // 
            // tabPageDuring
            // 
            this.tabPageDuring.Controls.Add(this.label5);
            this.tabPageDuring.Controls.Add(this.label4);
            this.tabPageDuring.Controls.Add(this.listViewDuring);
            this.tabPageDuring.Location = new System.Drawing.Point(4, 22);
            this.tabPageDuring.Name = "tabPageDuring";
            this.tabPageDuring.Size = new System.Drawing.Size(720, 478);
            this.tabPageDuring.TabIndex = 1;
            this.tabPageDuring.Text = "During";
            // 
            // label5
            // 
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label5.Location = new System.Drawing.Point(24, 80);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(320, 23);
            this.label5.TabIndex = 2;
            this.label5.Text = "Signal Values";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label4.Location = new System.Drawing.Point(112, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(552, 48);
            this.label4.TabIndex = 1;
            this.label4.Text = "These values are from during the measurement.";
            // 
            // listViewDuring
            // 
            this.listViewDuring.AllowColumnReorder = true;
            this.listViewDuring.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewDuring.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.localName,
            this.remoteName,
            this.value});
            this.listViewDuring.FullRowSelect = true;
            this.listViewDuring.HideSelection = false;
            this.listViewDuring.Location = new System.Drawing.Point(24, 112);
            this.listViewDuring.Name = "listViewDuring";
            this.listViewDuring.Size = new System.Drawing.Size(672, 344);
            this.listViewDuring.TabIndex = 0;
            this.listViewDuring.UseCompatibleStateImageBehavior = false;
            this.listViewDuring.View = System.Windows.Forms.View.Details;
            // 
            // localName
            // 
            this.localName.Text = "calneNix Name";
            this.localName.Width = 200;
            // 
            // remoteName
            // 
            this.remoteName.Text = "Indicom Name";
            this.remoteName.Width = 200;
            // 
            // value
            // 
            this.value.Text = "Value";
            this.value.Width = 200;
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.Controls.Add(this.MappingMode);
            this.tabPageStatus.Controls.Add(this.label1);
            this.tabPageStatus.Controls.Add(this.pictureBoxMain);
            this.tabPageStatus.Controls.Add(this.groupBox2);
            this.tabPageStatus.Controls.Add(this.groupBox1);
            this.tabPageStatus.Controls.Add(this.listBoxLogs);
            this.tabPageStatus.Location = new System.Drawing.Point(4, 22);
            this.tabPageStatus.Name = "tabPageStatus";
            this.tabPageStatus.Size = new System.Drawing.Size(791, 478);
            this.tabPageStatus.TabIndex = 0;
            this.tabPageStatus.Text = "Status";
            // 
            // MappingMode
            // 
            this.MappingMode.Location = new System.Drawing.Point(155, 64);
            this.MappingMode.Name = "MappingMode";
            this.MappingMode.Size = new System.Drawing.Size(633, 13);
            this.MappingMode.TabIndex = 4;
            this.MappingMode.Text = "Using Device Options";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(128, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(631, 39);
            this.label1.TabIndex = 0;
            this.label1.Text = "Status will display green for normal operation.  Comm Activity will blink for eac" +
    "h packet transmitted or received.  Setting the Log Level higher will cause more" +
    " messages to appear in the display.";
            // 
            // pictureBoxMain
            // 
            this.pictureBoxMain.Location = new System.Drawing.Point(56, 16);
            this.pictureBoxMain.Name = "pictureBoxMain";
            this.pictureBoxMain.Size = new System.Drawing.Size(56, 48);
            this.pictureBoxMain.TabIndex = 3;
            this.pictureBoxMain.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox2.Controls.Add(this.checkBoxLogLevel5);
            this.groupBox2.Controls.Add(this.checkBoxLogLevel4);
            this.groupBox2.Controls.Add(this.checkBoxLogLevel3);
            this.groupBox2.Controls.Add(this.checkBoxLogLevel2);
            this.groupBox2.Controls.Add(this.checkBoxLogLevel1);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(8, 304);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(144, 160);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Options";
            // 
            // checkBoxLogLevel5
            // 
            this.checkBoxLogLevel5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel5.Location = new System.Drawing.Point(16, 120);
            this.checkBoxLogLevel5.Name = "checkBoxLogLevel5";
            this.checkBoxLogLevel5.Size = new System.Drawing.Size(122, 24);
            this.checkBoxLogLevel5.TabIndex = 4;
            this.checkBoxLogLevel5.Text = "Log Information 3";
            this.checkBoxLogLevel5.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel5_CheckedChanged);
            // 
            // checkBoxLogLevel4
            // 
            this.checkBoxLogLevel4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel4.Location = new System.Drawing.Point(16, 96);
            this.checkBoxLogLevel4.Name = "checkBoxLogLevel4";
            this.checkBoxLogLevel4.Size = new System.Drawing.Size(122, 24);
            this.checkBoxLogLevel4.TabIndex = 3;
            this.checkBoxLogLevel4.Text = "Log Information 2";
            this.checkBoxLogLevel4.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel4_CheckedChanged);
            // 
            // checkBoxLogLevel3
            // 
            this.checkBoxLogLevel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel3.Location = new System.Drawing.Point(16, 72);
            this.checkBoxLogLevel3.Name = "checkBoxLogLevel3";
            this.checkBoxLogLevel3.Size = new System.Drawing.Size(122, 24);
            this.checkBoxLogLevel3.TabIndex = 2;
            this.checkBoxLogLevel3.Text = "Log Information 1";
            this.checkBoxLogLevel3.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel3_CheckedChanged);
            // 
            // checkBoxLogLevel2
            // 
            this.checkBoxLogLevel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel2.Location = new System.Drawing.Point(16, 48);
            this.checkBoxLogLevel2.Name = "checkBoxLogLevel2";
            this.checkBoxLogLevel2.Size = new System.Drawing.Size(122, 24);
            this.checkBoxLogLevel2.TabIndex = 1;
            this.checkBoxLogLevel2.Text = "Log Warnings";
            this.checkBoxLogLevel2.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel2_CheckedChanged);
            // 
            // checkBoxLogLevel1
            // 
            this.checkBoxLogLevel1.Checked = true;
            this.checkBoxLogLevel1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLogLevel1.Enabled = false;
            this.checkBoxLogLevel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel1.Location = new System.Drawing.Point(16, 24);
            this.checkBoxLogLevel1.Name = "checkBoxLogLevel1";
            this.checkBoxLogLevel1.Size = new System.Drawing.Size(122, 24);
            this.checkBoxLogLevel1.TabIndex = 0;
            this.checkBoxLogLevel1.Text = "Log Errors";
            this.checkBoxLogLevel1.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel1_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelActivity);
            this.groupBox1.Controls.Add(this.pictureBoxActivity);
            this.groupBox1.Controls.Add(this.labelStatus);
            this.groupBox1.Controls.Add(this.pictureBoxStatus);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 80);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(144, 216);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Statistics";
            // 
            // labelActivity
            // 
            this.labelActivity.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelActivity.Location = new System.Drawing.Point(32, 48);
            this.labelActivity.Name = "labelActivity";
            this.labelActivity.Size = new System.Drawing.Size(72, 16);
            this.labelActivity.TabIndex = 1;
            this.labelActivity.Text = "Comm Activity";
            // 
            // pictureBoxActivity
            // 
            this.pictureBoxActivity.BackColor = System.Drawing.Color.LightGray;
            this.pictureBoxActivity.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxActivity.Location = new System.Drawing.Point(8, 48);
            this.pictureBoxActivity.Name = "pictureBoxActivity";
            this.pictureBoxActivity.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxActivity.TabIndex = 2;
            this.pictureBoxActivity.TabStop = false;
            // 
            // labelStatus
            // 
            this.labelStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelStatus.Location = new System.Drawing.Point(32, 24);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(72, 16);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.Text = "Status";
            // 
            // pictureBoxStatus
            // 
            this.pictureBoxStatus.BackColor = System.Drawing.Color.Lime;
            this.pictureBoxStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxStatus.Location = new System.Drawing.Point(8, 24);
            this.pictureBoxStatus.Name = "pictureBoxStatus";
            this.pictureBoxStatus.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxStatus.TabIndex = 0;
            this.pictureBoxStatus.TabStop = false;
            // 
            // listBoxLogs
            // 
            this.listBoxLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxLogs.Font = new System.Drawing.Font("Courier New", 8F);
            this.listBoxLogs.HorizontalScrollbar = true;
            this.listBoxLogs.ItemHeight = 14;
            this.listBoxLogs.Location = new System.Drawing.Point(158, 80);
            this.listBoxLogs.Name = "listBoxLogs";
            this.listBoxLogs.Size = new System.Drawing.Size(630, 368);
            this.listBoxLogs.TabIndex = 3;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageStatus);
            this.tabControl.Controls.Add(this.tabPageDuring);
            this.tabControl.Controls.Add(this.tabPageAfter);
            this.tabControl.Controls.Add(this.tabPageSecond);
            this.tabControl.Controls.Add(this.tabPageMailslot);
            this.tabControl.Location = new System.Drawing.Point(8, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(799, 504);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(815, 510);
            this.Controls.Add(this.tabControl);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.Text = "ZenreLor Driver";
            this.tabPageMailslot.ResumeLayout(false);
            this.tabPageSecond.ResumeLayout(false);
            this.tabPageAfter.ResumeLayout(false);
            this.tabPageDuring.ResumeLayout(false);
            this.tabPageStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // When Initialize returns false the message loop never starts and Main returns. An
                // exception from construction, Initialize or the message loop is reported in a
                // message box.
                MainForm mainForm = new MainForm();
                if (mainForm.Initialize(args) == true)
                {
                    Application.Run(mainForm);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception: " + ex.Message);
            }
        }

        #region Interactive communication
        /// <summary>
        /// Signature used to pass SetPictureBoxBackColor through Control.Invoke.
        /// </summary>
        public delegate void SetPictureBoxBackColorCallback(PictureBox pictureBox, Color backColor);
        /// <summary>
        /// Refresh repaints at once, so a short lime flash from NetworkActivityStart followed by
        /// NetworkActivityStop is still drawn.
        /// </summary>
        public void SetPictureBoxBackColor(PictureBox pictureBox, Color backColor)
        {
            pictureBox.BackColor = backColor;
            pictureBox.Refresh();
        }

        /// <summary>
        /// Invoke is synchronous, so a worker thread calling this waits until the UI thread has
        /// painted the indicator.
        /// </summary>
        public void NetworkActivityStart()
        {
            if (this.pictureBoxActivity.InvokeRequired == true)
                this.pictureBoxActivity.Invoke(new SetPictureBoxBackColorCallback(SetPictureBoxBackColor), new object[] { pictureBoxActivity, Color.Lime });
            else
                SetPictureBoxBackColor(pictureBoxActivity, Color.Lime);
        }

        public void NetworkActivityStop()
        {
            if (this.pictureBoxActivity.InvokeRequired == true)
                this.pictureBoxActivity.Invoke(new SetPictureBoxBackColorCallback(SetPictureBoxBackColor), new object[] { pictureBoxActivity, Color.LightGray });
            else
                SetPictureBoxBackColor(pictureBoxActivity, Color.LightGray);
        }

        /// <summary>
        /// Values from Terminated to DriverNotStarted are zero or negative. SetDriverStatus shows
        /// all of them, and DeviceError, in red.
        /// </summary>
        public enum DriverStatus
        {
            Terminated = -4,
            SuspendedByUser = -3,
            InvalidLicense = -2,
            ConfigurationError = -1,
            DriverNotStarted = 0,
            DriverStarted = 1,
            DeviceError = 2,
            DeviceOK = 3,
            Connection = 4
        };

        /// <summary>
        /// Maps a status to the colour of the status box. DeviceOK gives lime and DriverStarted
        /// gives yellow. Terminated, SuspendedByUser, InvalidLicense, ConfigurationError,
        /// DriverNotStarted and DeviceError give red, and Connection or any unlisted value gives
        /// light gray. The starting Lime value is overwritten in every branch.
        /// </summary>
        public void SetDriverStatus(DriverStatus driverStatus)
        {
            Color statusColor = Color.Lime;
            switch (driverStatus)
            {
                case DriverStatus.DeviceOK:
                    statusColor = Color.Lime;
                    break;

                case DriverStatus.DriverStarted:
                    statusColor = Color.Yellow;
                    break;

                case DriverStatus.Terminated:
                case DriverStatus.SuspendedByUser:
                case DriverStatus.InvalidLicense:
                case DriverStatus.ConfigurationError:
                case DriverStatus.DriverNotStarted:
                case DriverStatus.DeviceError:
                    statusColor = Color.Red;
                    break;

                default: //Connection
                    statusColor = Color.LightGray;
                    break;
            }

            if (this.pictureBoxStatus.InvokeRequired == true)
                this.pictureBoxStatus.Invoke(new SetPictureBoxBackColorCallback(SetPictureBoxBackColor), new object[] { pictureBoxStatus, statusColor });
            else
                SetPictureBoxBackColor(pictureBoxStatus, statusColor);
        }

        /// <summary>
        /// Sends the typed message from the local mailslot name to the chosen destination. New
        /// texts are added to both combo lists before sending, and Contains stops duplicates. A
        /// non-zero result from mailslot.Send counts as failure, and the entries stay in the lists
        /// even then.
        /// </summary>
        private void buttonMailslotSend_Click(object sender, EventArgs e)
        {
            string destinationMailslot = comboBoxDestinationMailslot.Text;
            string message = comboBoxMessage.Text;
            if (comboBoxDestinationMailslot.Items.Contains(destinationMailslot) == false)
                comboBoxDestinationMailslot.Items.Add(destinationMailslot);
            if (comboBoxMessage.Items.Contains(message) == false)
                comboBoxMessage.Items.Add(message);
            if (mailslot.Send(m_threadMain.Config.MailslotNameLocal, destinationMailslot, message) != 0)
            {
                System.Windows.Forms.MessageBox.Show("Error sending mailslot to: " + destinationMailslot);
                return;
            }
        }
        #endregion

        #region View mapping
        private void DisplayMappingDialog(string channelFileName)
        {
        }
        #endregion

        #region Command line arguments
        /// <summary>
        /// Shows the usage text in a message box. Initialize returns false right after calling it.
        /// </summary>
        private void DisplayHelp()
        {
            System.Windows.Forms.MessageBox.Show(Path.GetFileName(Application.ExecutablePath) + "[<config path> <driver name>] [/? | /s <path> | /p <path> | /m <path> | /displaymapping <.fil channel file name>]\n" +
                "<config path>\tPath to the driver configuration file (.drv)\n" +
                "<driver name>\tDriver Name in the configuration file\n" +
                "/?\tHelp\n" +
                "/s\tWrite signal names to the specified file path\n" +
                "/p\tWrite parameter names to the specified file path\n" +
                "/m\tUse the following RT Module path\n" +
                "/displaymapping\tDisplay the mapping dialog\n" +
                "<.fil channel file name>\tThe .fil file to use when creating new RDB channels\n");
        }
        #endregion

        #region Log
        /// <summary>
        /// Must run before any LogMessage call. Initialize calls it first.
        /// </summary>
        public void OpenLog()
        {
            m_log.Open();
        }

        public delegate void AddItemCallback(string text);
        public void LogAddItem(string message)
        {
            this.listBoxLogs.Items.Add(message);
            try
            {
                // Scrolled here, on the UI thread (the worker thread logs through Invoke), and any
                // exception is swallowed so a scroll failure never stops logging.
                this.listBoxLogs.TopIndex = this.listBoxLogs.Items.Count - 1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A message passes only if its level bit is set in LogMask. Example: with the mask holding
        /// Error and Warning, an Information1 message is dropped. A null from FormatMessage also
        /// suppresses it. Otherwise it goes to the log file first and then to the list box. Once
        /// CloseLog has run, every call is a no-op.
        /// </summary>
        public void LogMessage(Log.LogLevel logLevel, string message)
        {
            if (m_log != null &&
                (m_log.LogMask & (uint)logLevel) != 0)
            {
                string formattedMessage = m_log.FormatMessage(logLevel, message);
                if (formattedMessage != null)
                {
                    m_log.LogMessage(logLevel, formattedMessage);

                    // Called from the worker thread, the list box update is marshaled with a
                    // blocking Invoke. On the UI thread it is added directly.
                    if (this.listBoxLogs.InvokeRequired == true)
                        this.listBoxLogs.Invoke(new AddItemCallback(LogAddItem), new object[] { formattedMessage });
                    else
                        LogAddItem(formattedMessage);
                }
            }
        }

        /// <summary>
        /// Nulling the field is what turns later LogMessage calls into no-ops. A second call does
        /// nothing.
        /// </summary>
        public void CloseLog()
        {
            if (m_log != null)
            {
                m_log.Close();
                m_log = null;
            }
        }

        /// <summary>
        /// Signature used to clear a list view through Invoke.
        /// </summary>
        public delegate void ClearListViewCallback(ListView listView);
        public void ClearListView(ListView listView)
        {
            listView.Items.Clear();
        }

        public delegate void AddUpdateListViewItemCallback(ListView listView, bool addItem, string[] items, int nItemIndex);
        /// <summary>
        /// With addItem true, a row is appended from the three texts. Otherwise row nItemIndex,
        /// which must already exist, has its three cells rewritten, and only the cells whose text
        /// changed are touched, so unchanged values cause no redraw. items needs at least three
        /// entries.
        /// </summary>
        public void AddUpdateListViewItem(ListView listView, bool addItem, string[] items, int nItemIndex)
        {
            if (addItem == true)
            {
                ListViewItem item = new ListViewItem(items);
                listView.Items.Add(item);
            }
            else
            {
                ListViewItem item = listView.Items[nItemIndex];
                if (item.SubItems[0].Text != items[0])
                    item.SubItems[0].Text = items[0];
                if (item.SubItems[1].Text != items[1])
                    item.SubItems[1].Text = items[1];
                if (item.SubItems[2].Text != items[2])
                    item.SubItems[2].Text = items[2];
            }
        }

        /// <summary>
        /// Rebuilds or refreshes the list from Config.MappingDuring. If the row count differs from
        /// the mapping count, the list is cleared and every row is added. Otherwise each row is
        /// updated in place. Example: 0 rows and 5 mappings means clear and add 5; the next call
        /// finds 5 equal to 5 and updates rows 0 to 4. If the mapping grows to 7, the list is
        /// cleared and 7 rows are added.
        /// </summary>
        public void UpdateDuring()
        {
            bool addItem = true;
            if (this.listViewDuring.Items.Count == m_threadMain.Config.MappingDuring.Count)
                addItem = false;

            // Clear items when changing hardware
            if (addItem == true)
            {
                if (this.listViewDuring.InvokeRequired == true)
                    this.listViewDuring.Invoke(new ClearListViewCallback(ClearListView), this.listViewDuring);
                else
                    ClearListView(this.listViewDuring);
            }

            // Update values
            int index = 0;
            foreach (var imap in m_threadMain.Config.MappingDuring)
            {
                string[] items = new string[3];
                items[0] = imap.ChannelName;
                items[1] = imap.Name;
                // A RemoteIndex of -1 marks a mapping whose remote name was not resolved, and the
                // name column shows that.
                if (imap.RemoteIndex == -1)
                {
                    items[1] += " (not found)";
                }
                
                // String channels show their text unchanged. Float array channels join their
                // values with commas, and every other type shows DoubleValue. Numbers use the "f"
                // format with Precision decimals in the current culture. Example: Precision 2 with
                // array values 1.5 and 3 gives "1.50,3.00".
                switch (imap.RDBChannelType)
                {
                    case RDBChannelType.VirtualString:
                        items[2] = imap.StringValue;
                        break;

                    case RDBChannelType.VirtualArray1Float:
                    case RDBChannelType.VirtualArray2Float:
                        string arrayValuesString = "";
                        foreach (var value in imap.ArrayValues)
                        {
                            if (arrayValuesString.Length > 0)
                                arrayValuesString += ",";
                            string format = "f" + imap.Precision.ToString();
                            string valueString = value.ToString(format);
                            arrayValuesString += valueString;
                        }
                        items[2] = arrayValuesString;
                        break;

                    default:
                        string format2 = "f" + imap.Precision.ToString();
                        string valueString2 = imap.DoubleValue.ToString(format2);
                        items[2] = valueString2;
                        break;
                }

                // Each row is marshaled separately, and index follows the mapping order, which is
                // the row order set when the rows were added.
                if (this.listViewDuring.InvokeRequired == true)
                    this.listViewDuring.Invoke(new AddUpdateListViewItemCallback(AddUpdateListViewItem), new object[] { this.listViewDuring, addItem, items, index });
                else
                    AddUpdateListViewItem(this.listViewDuring, addItem, items, index);
                index++;
            }
        }

        /// <summary>
        /// Works as UpdateDuring does, but on Config.MappingAfter and the After list view, with the
        /// same rebuild-or-update rule based on the row count.
        /// </summary>
        public void UpdateAfter()
        {
            bool addItem = true;
            if (this.listViewAfter.Items.Count == m_threadMain.Config.MappingAfter.Count)
                addItem = false;
            // Clear items when changing hardware
            if (addItem == true)
            {
                if (this.listViewAfter.InvokeRequired == true)
                    this.listViewAfter.Invoke(new ClearListViewCallback(ClearListView), this.listViewAfter);
                else
                    ClearListView(this.listViewAfter);
            }

            // Update values
            int index = 0;
            foreach (var imap in m_threadMain.Config.MappingAfter)
            {
                string[] items = new string[3];
                items[0] = imap.ChannelName;
                items[1] = imap.Name;
                if (imap.RemoteIndex == -1)
                {
                    items[1] += " (not found)";
                }

                switch (imap.RDBChannelType)
                {
                    case RDBChannelType.VirtualString:
                        items[2] = imap.StringValue;
                        break;

                    case RDBChannelType.VirtualArray1Float:
                    case RDBChannelType.VirtualArray2Float:
                        string arrayValuesString = "";
                        foreach (var value in imap.ArrayValues)
                        {
                            if (arrayValuesString.Length > 0)
                                arrayValuesString += ",";
                            string format = "f" + imap.Precision.ToString();
                            string valueString = value.ToString(format);
                            arrayValuesString += valueString;
                        }
                        items[2] = arrayValuesString;
                        break;

                    default:
                        string format2 = "f" + imap.Precision.ToString();
                        string valueString2 = imap.DoubleValue.ToString(format2);
                        items[2] = valueString2;
                        break;
                }

                if (this.listViewAfter.InvokeRequired == true)
                    this.listViewAfter.Invoke(new AddUpdateListViewItemCallback(AddUpdateListViewItem), new object[] { this.listViewAfter, addItem, items, index });
                else
                    AddUpdateListViewItem(this.listViewAfter, addItem, items, index);
                index++;
            }
        }

        /// <summary>
        /// Works as UpdateDuring does, but on Config.MappingSecond and the Second list view.
        /// </summary>
        public void UpdateSecond()
        {
            bool addItem = true;
            if (this.listViewSecond.Items.Count == m_threadMain.Config.MappingSecond.Count)
                addItem = false;
            // Clear items when changing hardware
            if (addItem == true)
            {
                if (this.listViewSecond.InvokeRequired == true)
                    this.listViewSecond.Invoke(new ClearListViewCallback(ClearListView), this.listViewSecond);
                else
                    ClearListView(this.listViewSecond);
            }

            // Update values
            int index = 0;
            foreach (var imap in m_threadMain.Config.MappingSecond)
            {
                string[] items = new string[3];
                items[0] = imap.ChannelName;
                items[1] = imap.Name;
                if (imap.RemoteIndex == -1)
                {
                    items[1] += " (not found)";
                }

                switch (imap.RDBChannelType)
                {
                    case RDBChannelType.VirtualString:
                        items[2] = imap.StringValue;
                        break;

                    case RDBChannelType.VirtualArray1Float:
                    case RDBChannelType.VirtualArray2Float:
                        string arrayValuesString = "";
                        foreach (var value in imap.ArrayValues)
                        {
                            if (arrayValuesString.Length > 0)
                                arrayValuesString += ",";
                            string format = "f" + imap.Precision.ToString();
                            string valueString = value.ToString(format);
                            arrayValuesString += valueString;
                        }
                        items[2] = arrayValuesString;
                        break;

                    default:
                        string format2 = "f" + imap.Precision.ToString();
                        string valueString2 = imap.DoubleValue.ToString(format2);
                        items[2] = valueString2;
                        break;
                }

                if (this.listViewSecond.InvokeRequired == true)
                    this.listViewSecond.Invoke(new AddUpdateListViewItemCallback(AddUpdateListViewItem), new object[] { this.listViewSecond, addItem, items, index });
                else
                    AddUpdateListViewItem(this.listViewSecond, addItem, items, index);
                index++;
            }
        }

        /// <summary>
        /// The window state is set without marshaling, so the caller must already be on the UI
        /// thread.
        /// </summary>
        public void SetWindowState(FormWindowState formWindowState)
        {
            this.WindowState = formWindowState;
        }
        #endregion

        #region Menu events
        /// <summary>
        /// Stops the worker thread with the same bounded wait that Dispose uses. Nothing here
        /// closes the form.
        /// </summary>
        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            StopWorkerThread();
        }

        private void menuItemDiagnostics_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Network Configuration is not available to the user.
        /// </summary>
        private void menuItemConfigure_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens the log file, at the path m_log reports, in Notepad as a separate process.
        /// </summary>
        private void menuItemViewLogFile_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("notepad.exe", m_log.LogFilePath)
            {
                RedirectStandardOutput = false,
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal,
                UseShellExecute = false
            });
        }
        #endregion

        #region Check boxes for enabling logging messages
        /// <summary>
        /// Each log level check box sets or clears exactly one bit of LogMask. Example: unchecking
        /// Warnings ANDs the mask with the complement of the Warning bit, and the other levels are
        /// left unchanged.
        /// </summary>
        private void checkBoxLogLevel1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.checkBoxLogLevel1.Checked == true)
                m_log.LogMask |= (uint)Log.LogLevel.Error;
            else
                m_log.LogMask &= ~(uint)Log.LogLevel.Error;
        }

        private void checkBoxLogLevel2_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.checkBoxLogLevel2.Checked == true)
                m_log.LogMask |= (uint)Log.LogLevel.Warning;
            else
                m_log.LogMask &= ~(uint)Log.LogLevel.Warning;
        }

        private void checkBoxLogLevel3_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.checkBoxLogLevel3.Checked == true)
                m_log.LogMask |= (uint)Log.LogLevel.Information1;
            else
                m_log.LogMask &= ~(uint)Log.LogLevel.Information1;
        }

        private void checkBoxLogLevel4_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.checkBoxLogLevel4.Checked == true)
                m_log.LogMask |= (uint)Log.LogLevel.Information2;
            else
                m_log.LogMask &= ~(uint)Log.LogLevel.Information2;
        }

        private void checkBoxLogLevel5_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.checkBoxLogLevel5.Checked == true)
                m_log.LogMask |= (uint)Log.LogLevel.Information3;
            else
                m_log.LogMask &= ~(uint)Log.LogLevel.Information3;
        }
        #endregion

        #region Behave as system tray application
        public delegate void CloseFormCallback();
        /// <summary>
        /// From another thread the close is queued with BeginInvoke, which returns at once. The
        /// caller therefore does not wait while Close runs Dispose, which in turn waits for the
        /// worker thread.
        /// </summary>
        public void CloseForm()
        {
            if (this.InvokeRequired == true)
                this.BeginInvoke(new CloseFormCallback(this.Close));
            else this.Close();
        }
        #endregion

        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Gives outside code access to the MainThread object and its configuration. Initialize
        /// uses it to store command-line values.
        /// </summary>
        public MainThread ThreadMain
        {
            get
            {
                return m_threadMain;
            }
        }

        /// <summary>
        /// The thread that runs MainLoop. It is set in Initialize, and StopWorkerThread polls it.
        /// </summary>
        private System.Threading.Thread m_instanceCaller;

        /// <summary>
        /// This class is for writing messages to log file.
        /// </summary>
        private Log m_log = new Log();

        ///<summary>
        ///Mailslot handle.
        ///</summary>
        private IntPtr m_mailslotHandleLocal = System.IntPtr.Zero;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemConfigure;
        private System.Windows.Forms.MenuItem menuItemViewLogFile;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.TabPage tabPageMailslot;
        private System.Windows.Forms.ListView listViewMailslots;
        private System.Windows.Forms.ColumnHeader sourceHeader;
        private System.Windows.Forms.ColumnHeader destinationHeader;
        private System.Windows.Forms.ColumnHeader messageHeader;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox comboBoxMessage;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonMailslotSend;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBoxDestinationMailslot;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TabPage tabPageSecond;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ListView listViewSecond;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.TabPage tabPageAfter;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ListView listViewAfter;
        private System.Windows.Forms.ColumnHeader localNameOutput;
        private System.Windows.Forms.ColumnHeader remoteNameOutput;
        private System.Windows.Forms.ColumnHeader valueOutput;
        private System.Windows.Forms.TabPage tabPageDuring;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListView listViewDuring;
        private System.Windows.Forms.ColumnHeader localName;
        private System.Windows.Forms.ColumnHeader remoteName;
        private System.Windows.Forms.ColumnHeader value;
        private System.Windows.Forms.TabPage tabPageStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBoxMain;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxLogLevel5;
        private System.Windows.Forms.CheckBox checkBoxLogLevel4;
        private System.Windows.Forms.CheckBox checkBoxLogLevel3;
        private System.Windows.Forms.CheckBox checkBoxLogLevel2;
        private System.Windows.Forms.CheckBox checkBoxLogLevel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelActivity;
        private System.Windows.Forms.PictureBox pictureBoxActivity;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.PictureBox pictureBoxStatus;
        private System.Windows.Forms.ListBox listBoxLogs;
        private System.Windows.Forms.TabControl tabControl;
        public System.Windows.Forms.Label MappingMode;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
    }
}

/*
 * Hosts the driver's main window and links a background MainThread worker to the user interface
 * and to outside callers. Initialize reads the command line. It either runs a one-shot dialog or
 * check and exits, or it opens the log and mailslot, creates a ComServer that sends IComAccess
 * calls to the worker, and starts MainLoop on its own thread. The worker raises events that this
 * form turns into data-log, CAN monitor, relay panel and data-store actions, moving work onto the
 * UI thread wherever controls are touched. A 100 ms timer drains queued log lines, blinks the
 * activity box, colours the status box and refreshes four list views from the latest MapInfo
 * arrays the worker published. Reload and shutdown stop the worker, dispose its helpers and detach
 * the same event handlers that startup attached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using ADXPRTSCommIF;
using TorveVia;
using TorveVia.ADXProject;
using TorveVia.Common;
using TorveVia.calneNixCommon;
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using Model;
using BrariVan.Properties;
using TorveVia.Interface.Enum;
using eRemoteType = Model.Map.eRemoteType;

namespace BrariVan
{
    /// <summary>
    /// The form is also the IComAccess implementation handed to ComServer in Initialize. External
    /// calls therefore land on the explicit interface methods near the end of the class, and nearly
    /// all of them are forwarded to ThreadMain, which returns a status enum cast to int.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form, IComAccess, IDisposable
    {
        public delegate void AddItemCallback(string text);

        /// <summary>
        /// The worker holds the configuration, model core and remote I/O. A reload replaces it with
        /// a new instance and sets the field to null in between, so code should read the field at
        /// call time instead of keeping its own copy.
        /// </summary>
        private MainThread m_threadMain;
        /// <summary>
        /// Thread that runs m_threadMain.MainLoop. StopWorkerThread polls its IsAlive to decide
        /// whether the worker has ended.
        /// </summary>
        private Thread m_instanceCaller;
        /// <summary>
        /// The four helper managers are created in StartupMainThread and disposed and nulled in
        /// DisposeMainThreadComponent. They are null before startup and again during a reload,
        /// until StartupMainThread runs for the new worker.
        /// </summary>
        private TcNgiDataLogManager m_dataLogManager;
        private CANDBCommander m_canCommander;
        private BrariVan.RelayControl.cTALSATORRelayControl m_relayControl;
        private DataStoreManager m_dataStoreManager;
        private ILog m_log;
        /// <summary>
        /// Static named mutex that allows only one all-driver mapping dialog across processes.
        /// Initialize creates it as initially owned and releases and closes it in a finally block.
        /// </summary>
        private static Mutex m_modelessMutex;
        private const string k_modelessName = "ModelessMapping";
        /// <summary>
        /// Loader mailslot and message prefix for startup. Initialize sends k_message_Running
        /// followed by the driver's remote mailslot name, so a driver whose mailslot is named X
        /// announces itself with RUNNING@X.
        /// </summary>
        private const string k_mailslotName_Loader = "loader";
        private const string k_message_Running = "RUNNING@";
        /// <summary>
        /// Timeout handed to ImportedAPI.SetMailslotTimeout right after the driver mailslot opens
        /// successfully.
        /// </summary>
        private const int MAILSLOT_TIMEOUT_MS = 0;
        /// <summary>
        /// Longest log line shown in listBoxLogs. AddLogMessageToList cuts longer text to this many
        /// characters and then appends an ellipsis.
        /// </summary>
        private const int k_listbox_MaximumLength = 1024;
        /// <summary>
        /// ComServer created in Initialize with this form as its target. Dispose releases it
        /// whether or not disposing is true.
        /// </summary>
        private IComAccess m_comServer;

        /// <summary>
        /// Raised for data-log file open and close events and for parameter changes. Both places
        /// that raise it pass the configured driver name as the first argument.
        /// </summary>
        public event NotifyEventHandler NotifyEvent;

        /// <summary>
        /// Delegates wrapping ClearListView, AddUpdateListViewItem and SetPictureBoxBackColor so
        /// the timer thread can run them on the UI thread through Control.Invoke.
        /// </summary>
        public delegate void ClearListViewCallback(ListView listView);

        public delegate void AddUpdateListViewItemCallback(ListView listView, bool addItem, string[] items, int nItemIndex);

        public delegate void SetPictureBoxBackColorCallback(PictureBox pictureBox, Color backColor);

        /// <summary>
        /// Result of CheckModelCore and CheckSettingInfo: negative values are errors and None is
        /// zero. CheckSettingInfo sets ModelLinkErr before ChannelExistErr, so when a model has
        /// both missing links and missing channels, callers see ChannelExistErr.
        /// </summary>
        private enum CoreErrorEnum
        {
            ModelCoreNullErr = -4,
            SettingInfoListNullErr = -3,
            ChannelExistErr = -2,
            ModelLinkErr = -1,
            None = 0
        }

        /// <summary>
        /// Status reported by the worker through StatusChanged. SetDriverStatus paints DeviceOK
        /// lime, DriverStarted yellow, every other named member red, and any unnamed value light
        /// gray.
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
            DeviceOK = 3
        }

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageStatus;
        private System.Windows.Forms.TabPage tabPageInputs;
        private System.Windows.Forms.TabPage tabPageOutputs;
        private System.Windows.Forms.TabPage tabPageMailslot;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox listBoxLogs;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox pictureBoxMain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.CheckBox checkBoxLogLevel1;
        private System.Windows.Forms.CheckBox checkBoxLogLevel2;
        private System.Windows.Forms.CheckBox checkBoxLogLevel3;
        private System.Windows.Forms.CheckBox checkBoxLogLevel4;
        private System.Windows.Forms.CheckBox checkBoxLogLevel5;
        private System.Windows.Forms.ColumnHeader localName;
        private System.Windows.Forms.ColumnHeader remoteName;
        private System.Windows.Forms.ColumnHeader value;
        private System.Windows.Forms.ListView listViewInputs;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ListView listViewOutputs;
        private System.Windows.Forms.ColumnHeader localNameOutput;
        private System.Windows.Forms.ColumnHeader remoteNameOutput;
        private System.Windows.Forms.ColumnHeader valueOutput;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBoxDestinationMailslot;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox comboBoxMessage;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ListView listViewMailslots;
        private System.Windows.Forms.ColumnHeader sourceHeader;
        private System.Windows.Forms.ColumnHeader destinationHeader;
        private System.Windows.Forms.ColumnHeader messageHeader;
        private System.Windows.Forms.Button buttonMailslotSend;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemConfigure;
        private System.Windows.Forms.MenuItem menuItemViewLogFile;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.Label labelActivity;
        private System.Windows.Forms.PictureBox pictureBoxActivity;
        private System.Windows.Forms.PictureBox pictureBoxStatus;
        private System.Windows.Forms.TabPage tabPageGetSystemParameters;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.TabPage tabPageSetSystemParameters;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ListView listViewSystemParametersGet;
        private System.Windows.Forms.ListView listViewSystemParametersSet;
        private System.Windows.Forms.ColumnHeader remoteIndex;
        private System.Windows.Forms.ColumnHeader remoteIndexOutput;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        /// <summary>
        /// Polling timer created in the constructor with a 100 ms interval. Its Elapsed handler is
        /// attached and the timer started only in Initialize, after the driver mailslot has opened.
        /// </summary>
        private System.Timers.Timer m_timerUI;
        /// <summary>
        /// Log lines waiting for display. M_log_LogNotifyEvent fills it from whichever thread
        /// logged, and each timer tick removes at most one entry.
        /// </summary>
        private Queue<string> m_logQueue;
        /// <summary>
        /// Handle of the driver's own mailslot; IntPtr.Zero means it is not open. The handle is
        /// copied into each MainThread, including the one built on reload, and DisposeComponent
        /// closes it and resets it to zero.
        /// </summary>
        private nint m_mailslotHandleRemote = IntPtr.Zero;
        /// <summary>
        /// Latest status from the worker, read on every timer tick. It starts as DriverStarted, so
        /// the status box shows yellow until the worker reports something else.
        /// </summary>
        private DriverStatus m_driverStatus = DriverStatus.DriverStarted;
        /// <summary>
        /// Blink phase of the activity box. The timer flips it on every tick, so the box alternates
        /// lime and light gray every 100 ms whether or not any traffic occurs.
        /// </summary>
        private bool m_activity = true;
        /// <summary>
        /// Latest MapInfo arrays published through UpdateDisplayChanged, one per eRemoteType. A
        /// field stays null until the worker sends that type, and until then the matching list view
        /// is not refreshed.
        /// </summary>
        private MapInfo[] m_signalList;
        private MapInfo[] m_parameterList;
        private MapInfo[] m_systemParamGetList;
        private MapInfo[] m_systemParamSetList;
        /// <summary>
        /// Created once in the constructor and passed to every MainThread through MainThreadArgs.
        /// The reload handler passes the same instances, so their entries outlive a worker
        /// replacement.
        /// </summary>
        private ConcurrentDictionary<string, MonitorInfo> m_monitorSignals;
        private ConcurrentDictionary<string, MonitorInfo> m_monitorParameters;

        /// <summary>
        /// User32 window functions. ShowFormTopMostAndActive uses ShowWindow and
        /// SetForegroundWindow to bring another running instance to the front.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        private static extern int ShowWindow(nint hWnd, int nCmdShow);

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        private static extern bool SetForegroundWindow(nint hWnd);

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        private static extern bool BringWindowToTop(nint hWnd);

        /// <summary>
        /// ShowWindow command value that ShowFormTopMostAndActive passes for the other instance's
        /// main window.
        /// </summary>
        private const int SW_NORMAL = 1;

        public MainForm()
        {
            InitializeComponent();
            // The log is created first so the same instance can go to Configuration.Log (a static
            // property), to the trace listener and to the worker built below.
            this.m_log = new Log();
            this.m_log.LogNotifyEvent += M_log_LogNotifyEvent;
            Configuration.Log = this.m_log;

            // Add a trace listener that forwards trace output to the log
            Trace.Listeners.Add(new LogTraceListener(this.m_log));

            // Only the timer object is created here. No Elapsed handler is attached yet, so
            // starting it now would do nothing visible.
            this.m_timerUI = new System.Timers.Timer(100);
            this.m_logQueue = new Queue<string>();
            this.m_monitorSignals = new ConcurrentDictionary<string, MonitorInfo>();
            this.m_monitorParameters = new ConcurrentDictionary<string, MonitorInfo>();

            // The worker is built in the constructor so Initialize can call PreInitialize and
            // Initialize on it. It shares the log and both monitor dictionaries with this form.
            this.m_threadMain = new MainThread(new MainThreadArgs
            {
                Log = this.m_log,
                MonitorSignals = this.m_monitorSignals,
                MonitorParameters = this.m_monitorParameters
            });
            // Error, warning, information and debug start enabled. High-frequency logging stays
            // off until the command-line level or checkbox 5 adds it, because CheckLogLevel can
            // only add bits.
            this.m_log.LogMask = LogLevel.DRIVER_LOG_ERROR | LogLevel.DRIVER_LOG_WARNING | LogLevel.DRIVER_LOG_INFORMATION | LogLevel.DRIVER_LOG_DEBUG;

            // Check the log level
            this.CheckLogLevel(LogLevel.DRIVER_LOG_ERROR);

            // Initialize with valid message on start.
            string[] validMessages = Enum.GetNames(typeof(MailSlotMsgEnum));
            // Pre-fills the Mailslot tab's message box with every MailSlotMsgEnum name, such as
            // SHOW or HIDE. buttonMailslotSend_Click adds any new text the user types to the same
            // list.
            foreach (string message in validMessages)
            {
                this.comboBoxMessage.Items.Add(message);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread because the System.Timers.Timer has no SynchronizingObject,
        /// so each control access below checks InvokeRequired. The timer is stopped on entry and
        /// restarted at the end, so a slow tick delays the next one instead of overlapping it.
        /// </summary>
        private void M_timerUI_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            m_timerUI.Stop();

            // update UI.
            if (m_logQueue != null && m_logQueue.Count > 0)
            {
                // Dequeue one item.
                string msg = m_logQueue.Dequeue();
                // Only one message is shown per tick, so at most about ten lines a second reach
                // the list box. A burst of log lines drains over several ticks rather than at
                // once.
                AddLogMessageToList(msg);
            }

            // Set the driver status
            this.SetDriverStatus(this.m_driverStatus);

            // The blink ignores real traffic: tick one paints lime and clears m_activity, tick two
            // paints light gray and sets it again, and so on.
            if (m_activity)
            {
                this.NetworkActivityStart();
                m_activity = false;
            }
            else
            {
                this.NetworkActivityStop();
                m_activity = true;
            }

            // Before the worker runs, or after it stops, only the log, status and blink are
            // refreshed. The list views and relay panel wait until Running is true.
            if (m_threadMain == null || !m_threadMain.Running)
            {
                m_timerUI?.Start();
                return;
            }

            List<MapInfo> mapInfoList = null;

            if (m_signalList != null)
            {
                // Each list is built from the array as it stands at this moment. If
                // UpdateDisplayChanged stores a new array during this tick, the update still walks
                // the old one, and the next tick picks up the new one.
                mapInfoList = new List<MapInfo>(m_signalList);
                UpdateSignals(mapInfoList);
            }

            if (m_parameterList != null)
            {
                mapInfoList = new List<MapInfo>(m_parameterList);
                UpdateParameters(mapInfoList);
            }

            if (m_systemParamGetList != null)
            {
                mapInfoList = new List<MapInfo>(m_systemParamGetList);
                UpdateSystemParametersGet(mapInfoList);
            }

            if (m_systemParamSetList != null)
            {
                mapInfoList = new List<MapInfo>(m_systemParamSetList);
                UpdateSystemParametersSet(mapInfoList);
            }

            // Relay panel refresh shares the tick with the list views, so it also pauses whenever
            // the worker is not running.
            if (m_relayControl != null && m_relayControl.IsRelayControlPanelAdded())
            {
                m_relayControl.Update();
            }

            // Restarting last schedules the next tick 100 ms after this one finishes. After
            // DisposeComponent nulls the field, the null-conditional call does nothing.
            m_timerUI?.Start();
        }

        /// <summary>
        /// Close requested by the worker. CloseForm posts Close to the UI thread when called from
        /// another thread, so the worker does not wait for the form to close.
        /// </summary>
        private void M_threadMain_MainFormCloseEvent()
        {
            this.CloseForm();
        }

        /// <summary>
        /// Applies SHOW, HIDE, MINIMIZE and RESTORE or RESTART requests from the worker to the
        /// window. Invoke makes the worker wait until each step has run on the UI thread. Any other
        /// MailSlotMsgEnum value is ignored and logs nothing.
        /// </summary>
        private void M_threadMain_FormWindowStatusChanged(MailSlotMsgEnum status)
        {
            switch (status)
            {
                case MailSlotMsgEnum.SHOW:
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, string.Format(Resources.Msg_StartMethod, "SHOW"));
                    if (this.InvokeRequired)
                    {
                        // Show and ActivateForm are two separate Invoke calls. ActivateForm then
                        // restores a minimized window, or activates a normal one and briefly sets
                        // TopMost if no form is active.
                        this.Invoke(new MethodInvoker(this.Show));
                        this.Invoke(new MethodInvoker(
                            () =>
                            {
                                ActivateForm(this);
                            }));
                    }
                    else
                    {
                        this.Show();
                        ActivateForm(this);
                    }
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, string.Format(Resources.Msg_EndMethod, "SHOW"));
                    break;
                case MailSlotMsgEnum.HIDE:
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, string.Format(Resources.Msg_StartMethod, "HIDE"));
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(this.Hide));
                    }
                    else
                    {
                        this.Hide();
                    }
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, string.Format(Resources.Msg_EndMethod, "HIDE"));
                    break;
                case MailSlotMsgEnum.MINIMIZE:
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, string.Format(Resources.Msg_StartMethod, "MINIMIZE"));
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(
                            () =>
                            {
                                this.SetWindowState(FormWindowState.Minimized);
                            }));
                    }
                    else
                    {
                        this.SetWindowState(FormWindowState.Minimized);
                    }
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, string.Format(Resources.Msg_EndMethod, "MINIMIZE"));
                    break;
                case MailSlotMsgEnum.RESTORE:
                // RESTART is handled exactly like RESTORE: the window is returned to Normal state
                // and the log shows RESTORE.
                case MailSlotMsgEnum.RESTART:
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, string.Format(Resources.Msg_StartMethod, "RESTORE"));
                    this.SetWindowState(FormWindowState.Normal);
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(
                            () =>
                            {
                                this.SetWindowState(FormWindowState.Normal);
                            }));
                    }
                    else
                    {
                        this.SetWindowState(FormWindowState.Normal);
                    }
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, string.Format(Resources.Msg_EndMethod, "RESTORE"));

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores only the array reference for the given remote type; the next timer tick formats
        /// it into the matching list view. Unknown remote types are dropped silently.
        /// </summary>
        private void M_threadMain_UpdateDisplayChanged(eRemoteType remoteType, MapInfo[] mapInfoList)
        {
            switch (remoteType)
            {
                case eRemoteType.Signal:
                    m_signalList = mapInfoList;
                    break;

                case eRemoteType.Parameter:
                    m_parameterList = mapInfoList;
                    break;

                case eRemoteType.SystemGet:
                    m_systemParamGetList = mapInfoList;
                    break;

                case eRemoteType.SystemSet:
                    m_systemParamSetList = mapInfoList;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only records the status. The next timer tick repaints the status box from
        /// m_driverStatus.
        /// </summary>
        private void M_threadMain_StatusChanged(DriverStatus status)
        {
            this.m_driverStatus = status;
        }

        /// <summary>
        /// Mode 0 loads DataLog.dlf from the local model folder, rebuilds it and starts execution.
        /// Mode 1 saves the settings and terminates the manager on the UI thread. Mode 2 reconnects
        /// the target. Any other mode, or a null manager, does nothing. command names the current
        /// phase for the single error line in the catch.
        /// </summary>
        private void M_threadMain_SetupDataLogEvent(int mode)
        {
            var command = "Initializing";

            try
            {
                if (mode == 0)
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Initializing TcNgi Data Logging.");

                    if (m_dataLogManager != null)
                    {
                        // Load, Rebuild and Execute must run in this order: Execute(true) works on
                        // the setup as Rebuild left it, and Rebuild needs the loaded file.
                        m_dataLogManager.Load(Path.Combine(this.m_threadMain.Config.LocalModelFolderPath, "DataLog.dlf"));
                        m_dataLogManager.Rebuild();
                        m_dataLogManager.Execute(true);
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Successfully ready for TcNgi Data Logging.");
                    }
                }
                else if (mode == 1)
                {
                    command = "Terminating";

                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Terminating TcNgi Data Logging.");

                    if (m_dataLogManager != null)
                    {
                        // Settings are saved before Terminate, while the manager still holds the
                        // state to write.
                        m_dataLogManager.Save();

                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Saved datalog setting");

                        // Terminate goes through Invoke, so the calling worker thread blocks until
                        // the UI thread has finished it.
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(m_dataLogManager.Terminate));
                        }
                        else
                        {
                            m_dataLogManager.Terminate();
                        }

                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Terminated datalog connection");
                    }
                }
                else if (mode == 2)
                {
                    command = "Reconnecting";

                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Reconnecting TcNgi Data Logging.");

                    if (m_dataLogManager != null)
                    {
                        m_dataLogManager.ReConnectTarget();
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Error while {command} datalog: {ex.Message}");
            }
        }

        private void M_threadMain_DataLogActionEvent(MailSlotMsgEnum action, string[] messages)
        {
            // The entry and exit debug lines bracket the whole dispatch, so a missing end line in
            // the log points to an exception inside one of the cases.
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_StartMethod, $"{MethodInfo.GetCurrentMethod().Name}"));

            switch (action)
            {
                case MailSlotMsgEnum.SHOWDATALOG:
                    // BeginInvoke returns at once, so the worker is not held while the data-log
                    // window is open.
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(
                            () =>
                            {
                                m_dataLogManager.Show();
                            }));
                    }
                    else
                    {
                        m_dataLogManager.Show();
                    }
                    break;

                case MailSlotMsgEnum.ENABLEDATALOG:
                    // Only messages[1] is used. A command with extra arguments after the first
                    // name still enables just that one log.
                    if (messages.Length > 1)
                    {
                        ((IComAccess)this).EnableDataLog(new string[] { messages[1] });
                    }
                    else
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.WARN_INVALID_ARGUMENT);
                    }
                    break;

                case MailSlotMsgEnum.DISABLEDATALOG:
                    // Exactly two parts disable without a status channel, and more than two parts
                    // pass messages[2] as the channel. Fewer than two parts are ignored without
                    // any warning, unlike the enable and start commands.
                    if (messages.Length == 2)
                    {
                        ((IComAccess)this).DisableDataLog(new string[] { messages[1] });
                    }
                    else if (messages.Length > 2)
                    {
                        DisableDataLog(new string[] { messages[1] }, messages[2]);
                    }
                    break;

                case MailSlotMsgEnum.REENABLEDATALOG:
                    // With an argument, messages[1] becomes the status channel. Without one, the
                    // public overload passes an empty status channel.
                    if (messages.Length > 1)
                    {
                        ReEnableDatalog(messages[1]);
                    }
                    else
                    {
                        ((IComAccess)this).ReEnableDataLog();
                    }
                    break;

                case MailSlotMsgEnum.STARTDATALOG:
                    if (messages.Length > 1)
                    {
                        ((IComAccess)this).StartDataLog(new string[] { messages[1] });
                    }
                    else
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.WARN_INVALID_ARGUMENT);
                    }
                    break;

                case MailSlotMsgEnum.STOPDATALOG:

                    if (messages.Length > 1)
                    {
                        ((IComAccess)this).StopDataLog(new string[] { messages[1] });
                    }
                    else
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.WARN_INVALID_ARGUMENT);
                    }
                    break;

                case MailSlotMsgEnum.GETDATALOGFAILCOUNT:

                    // Needs at least four parts. messages[1] to messages[3] are passed to
                    // GetDataLogFailCount together with the manager, and anything beyond is
                    // ignored.
                    if (messages.Length > 3)
                    {
                        ThreadMain.GetDataLogFailCount(m_dataLogManager, messages[1], messages[2], messages[3]);
                    }
                    else
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.WARN_INVALID_ARGUMENT);
                    }
                    break;

                case MailSlotMsgEnum.CHANGEDATALOGFILENAME:

                    // Three parts rename one log without a status channel, and four or more add
                    // messages[3] as the channel. For example [x, log1, run2.csv, ch] renames log1
                    // to run2.csv and reports on ch. Fewer than three parts do nothing.
                    if (messages.Length == 3)
                    {
                        ((IComAccess)this).ChangeDataLogFileName([messages[1]], [messages[2]]);
                    }
                    else if (messages.Length > 3)
                    {
                        ChangeDataLogFileName([messages[1]], [messages[2]], messages[3]);
                    }
                    break;
                default:
                    break;
            }

            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_EndMethod, $"{MethodInfo.GetCurrentMethod().Name}"));
        }

        /// <summary>
        /// When init is true, PostInitialize runs first and Initialize follows only when
        /// CANMessageMonitorEnable is set; a result above -1 counts as success. When init is false,
        /// PreTerminate runs on the UI thread. A null commander skips both paths.
        /// </summary>
        private void M_threadMain_SetupCANMonitorEvent(bool init)
        {
            var command = "Initializing";

            try
            {
                if (init)
                {
                    if (this.m_canCommander != null)
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Initializing CAN Message Monitor.");
                        this.m_canCommander.PostInitialize();
                        if (this.m_canCommander.CANMessageMonitorEnable)
                        {
                            if (this.m_canCommander.Initialize() > -1)
                            {
                                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Successfully ready for CAN Message Monitor.");
                            }
                            else
                            {
                                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Error while loading CAN configuration. CAN Monitor function does not work.", true);
                            }
                        }
                        else
                        {
                            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "There is no CAN configuration file.");
                        }
                    }
                }
                else
                {
                    command = "Terminating";

                    if (this.m_canCommander != null)
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Terminating CAN Message Monitor.");

                        if (this.InvokeRequired)
                        {
                            // Invoke blocks the worker until PreTerminate has completed on the UI
                            // thread.
                            this.Invoke(new MethodInvoker(m_canCommander.PreTerminate));
                        }
                        else
                        {
                            m_canCommander.PreTerminate();
                        }

                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Terminated CAN connection");
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Error while {command} CAN Monitor: {ex.Message}");
            }
        }

        /// <summary>
        /// Only SHOWCANMONITOR is acted on. The monitor is started on the UI thread without making
        /// the worker wait; without an enabled CAN setting a warning is logged instead.
        /// </summary>
        private void M_threadMain_CANMonitorActionEvent(MailSlotMsgEnum action)
        {
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_StartMethod, $"{MethodInfo.GetCurrentMethod().Name}"));

            if (action == MailSlotMsgEnum.SHOWCANMONITOR)
            {
                if (m_canCommander != null && m_canCommander.CANMessageMonitorEnable)
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(
                        () =>
                        {
                            m_canCommander.ExecuteCmdAsync();
                        }));
                    }
                    else
                    {
                        m_canCommander.ExecuteCmdAsync();
                    }
                }
                else
                {
                    m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.Msg_ProjectNotHasCANMoniSetting);
                }
            }

            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_EndMethod, $"{MethodInfo.GetCurrentMethod().Name}"));
        }

        /// <summary>
        /// Setup runs SetupRelayControl on the UI thread against the existing field. Teardown calls
        /// PreTerminate only when the panel was added. A null relay control skips setup, and the
        /// field stays as it is after teardown until DisposeMainThreadComponent clears it.
        /// </summary>
        private void M_threadMain_SetupRelayControlEvent(bool init)
        {
            var command = "Initializing";

            try
            {
                if (init)
                {
                    if (this.m_relayControl != null)
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Initializing RelayControl.");

                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                this.SetupRelayControl(ref m_relayControl, ThreadMain);
                            }));
                        }
                        else
                        {
                            this.SetupRelayControl(ref m_relayControl, ThreadMain);
                        }
                    }
                }
                else
                {
                    command = "Terminating";

                    if (this.m_relayControl != null && this.m_relayControl.IsRelayControlPanelAdded())
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Terminating RelayControl.");

                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(m_relayControl.PreTerminate));
                        }
                        else
                        {
                            m_relayControl.PreTerminate();
                        }

                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Terminated Relay connection");
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Error while {command} RelayControl: {ex.Message}");
            }
        }

        private void M_threadMain_RelayControlActionEvent(MailSlotMsgEnum action, string[] messages)
        {
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_StartMethod, $"{MethodInfo.GetCurrentMethod().Name}"));
            // Show and update require the panel to be added. The two import commands need exactly
            // three parts and pass messages[1] and messages[2] to ThreadMain on the UI thread,
            // without making the worker wait.
            switch (action)
            {
                case MailSlotMsgEnum.SHOWRELAYPANEL:
                    if (this.m_relayControl != null && this.m_relayControl.IsRelayControlPanelAdded())
                    {
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(new MethodInvoker(
                            () =>
                            {
                                m_relayControl.Show();
                            }));
                        }
                        else
                        {
                            this.m_relayControl.Show();
                        }
                    }
                    else
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.Msg_ProjectNotHasRelayPanelSetting);
                    }
                    break;

                case MailSlotMsgEnum.UPDATERELAYPANEL:
                    if (this.m_relayControl != null && this.m_relayControl.IsRelayControlPanelAdded())
                    {
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(new MethodInvoker(
                            () =>
                            {
                                m_relayControl.UpdatePanel();
                            }));
                        }
                        else
                        {
                            this.m_relayControl.UpdatePanel();
                        }
                    }
                    else
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.Msg_ProjectNotHasRelayPanelSetting);
                    }
                    break;

                case MailSlotMsgEnum.IMPORTRELAYPANELRELAYSETTING:

                    // Imports are not gated on the panel being added, unlike show and update;
                    // m_relayControl is passed as it is.
                    if (messages.Length == 3)
                    {
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(new MethodInvoker(
                            () =>
                            {
                                ThreadMain.ImportRelayPanelRelaySetting(m_relayControl, messages[1], messages[2]);
                            }));
                        }
                        else
                        {
                            ThreadMain.ImportRelayPanelRelaySetting(m_relayControl, messages[1], messages[2]);
                        }
                    }
                    else
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.WARN_INVALID_ARGUMENT);
                    }
                    break;

                case MailSlotMsgEnum.IMPORTRELAYPANELPOWERSETTING:
                    if (messages.Length == 3)
                    {
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(new MethodInvoker(
                            () =>
                            {
                                ThreadMain.ImportRelayPanelPowerSetting(m_relayControl, messages[1], messages[2]);
                            }));
                        }
                        else
                        {
                            ThreadMain.ImportRelayPanelPowerSetting(m_relayControl, messages[1], messages[2]);
                        }
                    }
                    else
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.WARN_INVALID_ARGUMENT);
                    }
                    break;
                default:
                    break;
            }

            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_EndMethod, $"{MethodInfo.GetCurrentMethod().Name}"));
        }

        /// <summary>
        /// Setup initializes the manager and creates its data logs from the driver name, stopwatch
        /// series and sampling interval. The returned count is written to DataStoreCount. Teardown
        /// terminates the manager and resets that count to zero.
        /// </summary>
        private void M_threadMain_SetupDataStoreEvent(bool init)
        {
            string command = "Initializing";

            try
            {
                if (init)
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Initializing Data Store.");

                    this.m_dataStoreManager.Init();

                    // cnt is the number of data logs created. A result of 0 logs the no-setting
                    // message and still stores 0 in DataStoreCount.
                    int cnt = this.m_dataStoreManager.CreateDataLog(this.m_threadMain.Config.DriverName,
                                                            this.m_threadMain.Config.StopwatchSeries,
                                                            this.m_threadMain.Config.SamplingInterval);

                    if (cnt > 0)
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Successfully ready for Data Store.");
                    }
                    else
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "There is no Data Store setting.");
                    }

                    if (this.m_threadMain != null)
                    {
                        this.m_threadMain.DataStoreCount = cnt;
                    }
                }
                else
                {
                    command = "Terminating";

                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, $"Terminating Data Store.");
                    this.m_dataStoreManager.Terminate();
                    if (this.m_threadMain != null)
                    {
                        this.m_threadMain.DataStoreCount = 0;
                    }
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Terminated Data Store");
                }
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Error while {command} Data Store: {ex.Message}");
            }
        }

        private void M_threadMain_DataStoreActionEvent(MailSlotMsgEnum action)
        {
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_StartMethod, $"{MethodInfo.GetCurrentMethod().Name}"));

            if (action == MailSlotMsgEnum.SHOWDATASTOREDIALOG)
            {
                if (this.m_dataStoreManager != null)
                {
                    if (this.InvokeRequired)
                    {
                        // BeginInvoke lets the worker continue while the data-store dialog is
                        // open.
                        this.BeginInvoke(new MethodInvoker(
                        () =>
                        {
                            this.m_dataStoreManager.ShowDataStoreDialog();
                        }));
                    }
                    else
                    {
                        this.m_dataStoreManager.ShowDataStoreDialog();
                    }
                }
                else
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, "There is no Data Store setting.");
                }
            }

            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_EndMethod, $"{MethodInfo.GetCurrentMethod().Name}"));
        }

        /// <summary>
        /// Passes a block of samples straight to the data-store manager on the caller's thread,
        /// without moving to the UI thread.
        /// </summary>
        private void M_threadMain_StoreDataLogEvent(int nSourceIndex, int nBufferId, int nChannelCount, Array dataArray)
        {
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Data Store ID:" + nBufferId.ToString());
            this.m_dataStoreManager.LogData(nSourceIndex, nBufferId, nChannelCount, dataArray);
        }

        /// <summary>
        /// Applies the worker's time offset to the data-store manager on the caller's thread.
        /// </summary>
        private void M_threadMain_SetDataStoreTimeSpanEvent(TimeSpan span)
        {
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Data Store: Set time span");
            this.m_dataStoreManager.SetDataLogTimeSpanOffset(span);
        }

        /// <summary>
        /// bImidate true clears the monitor buffer immediately. False only sets a flag, leaving the
        /// clearing to the manager later.
        /// </summary>
        private void M_threadMain_StoreDataMonitorClearEvent(int nSourceIndex, int nBufferId, bool bImidate)
        {
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Data Store ID:" + nBufferId.ToString());
            if (bImidate)
            {
                this.m_dataStoreManager.ClearMonitorData(nSourceIndex, nBufferId);
            }
            else
            {
                this.m_dataStoreManager.SetClearMonitorFlag(nSourceIndex, nBufferId);
            }
        }

        /// <summary>
        /// An async void handler that rebuilds the worker from freshly read configuration. The
        /// path, driver name, debug mode and status channel are captured first, because
        /// DisposeMainThreadComponent sets m_threadMain to null. The loop repeats only when an
        /// external remapping run exits with 0, so a repaired mapping is loaded once more before
        /// the worker restarts.
        /// </summary>
        private async void M_threadMain_ReloadRequiredEvent(object? sender, EventArgs? e)
        {
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_StartMethod, $"{MethodInfo.GetCurrentMethod().Name}"));

            string configDrvPath = this.m_threadMain.Config.ConfigDrvPath;
            string driverName = this.m_threadMain.Config.DriverName;
            bool debugMode = this.m_threadMain.Config.DebugMode;

            // ReloadStatusChName and the mailslot handle are copied onto each new worker, so
            // status replies and mailslot I/O keep using the same channel and handle after the
            // reload.
            string ReloadStatusChName = this.m_threadMain.ReloadStatusChName;

            // stop worker thread.
            await StopWorkerThread();

            // StopWorkerThread can wait up to about ten seconds, so this handler may return to
            // whoever raised the event at the first await, while the rest runs later.
            var reload = true;
            while (reload)
            {
                // Do not reload configuration
                reload = false;

                // Old helpers and event subscriptions are removed before GC.Collect runs and a new
                // Configuration and worker are built from the captured values.
                DisposeMainThreadComponent();
                GC.Collect();

                var config = new Configuration();
                // Each pass reads the configuration again from the same .drv path and driver name,
                // so changes written by the remapping run are picked up.
                config.Initialize(configDrvPath: configDrvPath, driverName: driverName, debugMode: debugMode);

                m_threadMain = new MainThread(new MainThreadArgs
                {
                    Log = this.m_log,
                    MonitorSignals = this.m_monitorSignals,
                    MonitorParameters = this.m_monitorParameters
                });
                m_threadMain.PreInitialize();
                m_threadMain.Initialize(config);
                m_threadMain.ReloadStatusChName = ReloadStatusChName;
                m_threadMain.MailSlotHandleRemote = m_mailslotHandleRemote;

                // Check modelcore
                var coreError = this.CheckModelCore(m_threadMain.ModelCore);
                // Only ModelLinkErr starts a remapping run. If channels are also missing,
                // CheckSettingInfo reports ChannelExistErr instead, so no remapping is attempted
                // and the worker restarts with the current mapping.
                if (coreError == CoreErrorEnum.ModelLinkErr)
                {
                    // Starts this same executable with the config.drv path, the driver name and
                    // /remapping. In that child process, CheckArgsFlag sets exit code 10 when
                    // remapping is declined, cancelled or silent, and leaves 0 otherwise.
                    ProcessStartInfo psi = new ProcessStartInfo(Application.ExecutablePath, Path.Combine(ImportedAPI.SUPPORTDIR, "config.drv " + this.m_threadMain.Config.DriverName + " /remapping"));

                    Process proc = Process.Start(psi);
                    // WaitForExit blocks this handler's thread until the remapping process ends.
                    proc.WaitForExit();
                    var exitCode = proc.ExitCode;
                    if (exitCode == 0)
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Remapped the missing signals and parameters. Reloading configuration file.", true);

                        // Reload
                        reload = true;
                    }
                    else if (exitCode == 10)
                    {
                        m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, "Remapping has canceled", true);
                    }
                    else
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Failed remmaping the missing signals and parameters: remappingdialogProc. ExitCode: {exitCode}", true);
                    }
                }
            }

            // re-try to start main thread.
            if (InvokeRequired)
            {
                // After the await, the handler may resume on a pool thread, so StartupMainThread
                // is posted to the UI thread. There the new worker gets its handlers and helpers
                // and its MainLoop thread is started.
                this.BeginInvoke(new MethodInvoker(
                    () =>
                    {
                        this.StartupMainThread(m_threadMain);
                    }));
            }
            else
            {
                this.StartupMainThread(m_threadMain);
            }

            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, string.Format(Resources.Msg_EndMethod, $"{MethodInfo.GetCurrentMethod().Name}"));
        }

        /// <summary>
        /// Turns data-log file events into COM notifications. LogFileOpenEvent maps to the open
        /// code, and every other value, not just LogFileCloseEvent, maps to the close code.
        /// Exceptions thrown by NotifyEvent subscribers are logged, not rethrown.
        /// </summary>
        private void M_dataLogManager_NotifyLogFileEvent(NotifyEventType in_logEventType, int in_systemIndex, string in_datalogName, string in_filePath)
        {
            try
            {
                var eventType = ComNotifyEventType.COM_DATALOG_FILE_OPEN_EVENT;
                if (in_logEventType == NotifyEventType.LogFileOpenEvent)
                {
                    eventType = ComNotifyEventType.COM_DATALOG_FILE_OPEN_EVENT;
                }
                else
                {
                    // NotifyEventType.LogFileCloseEvent
                    eventType = ComNotifyEventType.COM_DATALOG_FILE_CLOSE_EVENT;
                }
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, eventType.ToString() + " " + in_filePath);

                NotifyEvent?.Invoke(ThreadMain.Config.DriverName, eventType, in_filePath);
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);
            }
        }

        /// <summary>
        /// Forwards the changed index and value array unchanged to NotifyEvent subscribers. Any
        /// exception they throw is logged as an error.
        /// </summary>
        private void M_threadMain_ParameterChangedEvent(Array indexValueArray)
        {
            try
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "NotifyParamChanged");

                NotifyEvent?.Invoke(ThreadMain.Config.DriverName, ComNotifyEventType.COM_NOTIFY_PARAM_CHANGED, indexValueArray);
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);
            }
        }

        /// <summary>
        /// Runs TakeSnap on the worker's thread. TakeSnap reads the list views directly and
        /// validates the file name itself.
        /// </summary>
        private void M_threadMain_TakeSnapEvent(string fileName)
        {
            this.TakeSnap(fileName);
        }

        /// <summary>
        /// Moves the save prompt to the UI thread with Invoke, so the worker waits until the whole
        /// prompt, progress dialog and result message are finished.
        /// </summary>
        private void M_MainThread_ConfirmSaveTargetInfoEvent(SaveTargetInfoErrorCode errorCode, bool silent)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(
                    () =>
                    {
                        this.ConfirmSaveTargetInfoEvent(errorCode, silent);
                    }));
            }
            else
            {
                this.ConfirmSaveTargetInfoEvent(errorCode, silent);
            }
        }

        /// <summary>
        /// Optionally warns, then runs ProcessSaveTargetInfo under a cancellable progress dialog
        /// and reports the result. TopMost stays on for the whole sequence and is cleared in
        /// finally, including on the cancel return and after a logged exception.
        /// </summary>
        private void ConfirmSaveTargetInfoEvent(SaveTargetInfoErrorCode errorCode, bool silent)
        {
            string result = null;

            try
            {
                this.TopMost = true;

                string msg = string.Empty;
                // dr starts as Yes. With errorCode None, no message is set and no box appears, so
                // the save runs without asking.
                DialogResult dr = DialogResult.Yes;
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                MessageBoxIcon icon = MessageBoxIcon.Question;

                switch (errorCode)
                {
                    case SaveTargetInfoErrorCode.ConnectHResultNotZero:
                        // Both warning codes preset dr to OK and use an OK-only box. The save
                        // therefore runs after the warning is dismissed, and in silent mode it
                        // runs with no box at all.
                        dr = DialogResult.OK;
                        buttons = MessageBoxButtons.OK;
                        icon = MessageBoxIcon.Warning;
                        msg = string.Format(Resources.Msg_ConnectHResultError, m_threadMain.Config.RemoteServer);
                        break;
                    case SaveTargetInfoErrorCode.ADXModelInvalidTerminated:
                        dr = DialogResult.OK;
                        buttons = MessageBoxButtons.OK;
                        icon = MessageBoxIcon.Warning;
                        msg = string.Format(Resources.Msg_ModelInvalidTermination, m_threadMain.Config.RemoteServer);
                        break;
                    case SaveTargetInfoErrorCode.None:
                        break;
                    default:
                        break;
                }

                // A box appears only when not silent and a message was set; its answer replaces
                // the preset dr.
                if (silent == false && !string.IsNullOrEmpty(msg))
                {
                    dr = MessageBox.Show(this, msg, Application.ProductName, buttons, icon);
                }

                if (dr == DialogResult.Yes || dr == DialogResult.OK)
                {
                    using (var dlg = new ProgressDialog(
                        (CancellationToken token) =>
                        {
                            // Runs under the progress dialog with the dialog's cancellation token.
                            // Its returned string becomes dlg.Result.
                            return ThreadMain.ProcessSaveTargetInfo(SaveTargetInfoMode.SaveSignalParameterInfo, token);
                        }))
                    {
                        dlg.TopMost = true;
                        dlg.StartPosition = FormStartPosition.CenterScreen;
                        dlg.ShowDialog();
                        // A failure inside the delegate is rethrown here and ends in the catch
                        // below, which only logs it. Cancelling shows a notice and returns before
                        // any result message.
                        if (dlg.Error != null)
                        {
                            throw dlg.Error;
                        }
                        else if (dlg.IsCanceled)
                        {
                            MessageBox.Show(this, Resources.Msg_CanceledSaveTargetInfo, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }

                        // A null or empty result is reported as a failed save in the non-silent
                        // message below.
                        result = dlg.Result;
                    }

                    if (silent == false)
                    {
                        if (!string.IsNullOrEmpty(result))
                        {
                            MessageBox.Show(
                                    this,
                                    string.Format(Resources.Msg_SaveTargetInfo, result),
                                    Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show(
                                    this,
                                    string.Format(Resources.Msg_FailedSaveTargetInfo, Application.ProductName),
                                    Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Exception ConfirmSaveTargetInfoEvent: " + ex.ToString());
            }
            finally
            {
                this.TopMost = false;
            }
        }

        /// <summary>
        /// ORs logLevel into the mask, so it can add levels but never remove them, then sets each
        /// checkbox from its bit. Setting Checked fires the CheckedChanged handlers, which write
        /// the same bit back and leave the mask as it is. For example, a mask of error and warning
        /// plus logLevel debug checks boxes 1, 2 and 4.
        /// </summary>
        private void CheckLogLevel(LogLevel logLevel)
        {
            this.m_log.LogMask |= logLevel;

            // Log Error
            checkBoxLogLevel1.Checked = (this.m_log.LogMask & LogLevel.DRIVER_LOG_ERROR) == LogLevel.DRIVER_LOG_ERROR;

            // Log warnings
            checkBoxLogLevel2.Checked = (this.m_log.LogMask & LogLevel.DRIVER_LOG_WARNING) == LogLevel.DRIVER_LOG_WARNING;

            // Log Information 1
            checkBoxLogLevel3.Checked = (this.m_log.LogMask & LogLevel.DRIVER_LOG_INFORMATION) == LogLevel.DRIVER_LOG_INFORMATION;

            // Log Information 2
            checkBoxLogLevel4.Checked = (this.m_log.LogMask & LogLevel.DRIVER_LOG_DEBUG) == LogLevel.DRIVER_LOG_DEBUG;

            // Log Information 3
            checkBoxLogLevel5.Checked = (this.m_log.LogMask & LogLevel.DRIVER_LOG_HIGH_FREQ) == LogLevel.DRIVER_LOG_HIGH_FREQ;
        }

        /// <summary>
        /// Parses the command line and returns true only when the main window should run. Each tool
        /// mode (help, all-driver mapping, model update, update check, data store, folder transfer,
        /// and the dialog flags in CheckArgsFlag) does its work and returns false. Bad input sets
        /// Environment.ExitCode to 1; a failing tool step or a second mapping dialog mostly sets 2.
        /// The normal path reads the configuration, notifies the loader, prepares the worker, opens
        /// the log and mailslot, creates the COM server and starts the timer and worker.
        /// </summary>
        public bool Initialize(string[] args)
        {
            ADXPRTSCommArgs currentArgs = ADXPRTSCommArgs.GetADXPRTSCommArgs(args);
            // SUPPORTDIR is set from the .drv folder before any later step uses it, for example
            // the remapping relaunch and OpenLog.
            if (!string.IsNullOrEmpty(currentArgs.ConfigDrvPath))
            {
                // Minimize the process of finding supportdir.
                ImportedAPI.SUPPORTDIR = Path.GetDirectoryName(currentArgs.ConfigDrvPath);
            }

            // if  type "/?" as arguments print help to display;
            if (currentArgs.HelpFlag == true)
            {
                this.DisplayHelp();
                return false;
            }

            // not found a driver configuration file (.drv)
            if (!File.Exists(currentArgs.ConfigDrvPath))
            {
                System.Environment.ExitCode = 1;
                return false;
            }

            // driver name is not in the .drv
            if (string.IsNullOrEmpty(currentArgs.DrvName))
            {
                System.Environment.ExitCode = 1;
                return false;
            }

            // Display mapping dialog for all driver
            if ((currentArgs.AllFlag == true) && (currentArgs.DisplayMappingFlag == true))
            {
                bool bCreatedNew = false;
                // Created as initially owned. bCreatedNew false means the named mutex already
                // existed in another process, so this one exits with code 2 after closing its
                // handle.
                MainForm.m_modelessMutex = new Mutex(true, k_modelessName, out bCreatedNew);
                if (bCreatedNew == false)
                {
                    if (!currentArgs.Silent)
                    {
                        MessageBox.Show("Cannot start multiple instance.", "Mapping Dialog");
                    }

                    // Another mapping dialog is already running.
                    System.Environment.ExitCode = 2;
                    MainForm.m_modelessMutex.Close();
                    return false;
                }

                try
                {
                    // The RDB connection stays open while the dialog is shown and is closed in
                    // finally, together with releasing the mutex.
                    RDBAccess.Connect(RDBAccess.GetRDBMachineName());

                    // Create ModelCore List
                    CoreList coreList = MappingDialogHelper.GetAllCores(currentArgs.ConfigDrvPath, false);

                    // Debug mode adds the Debug function filter to the mapping form.
                    MappingForm.FuncFilterEnum func = 0;
                    if (currentArgs.DebugMode)
                    {
                        func |= MappingForm.FuncFilterEnum.Debug;
                    }

                    MappingForm mappingForm = new MappingForm(currentArgs.DialogMode, func);
                    // The form requests its core list through this event, and every request
                    // receives the list loaded above.
                    mappingForm.RequiredUpdateCoreListEvent +=
                        (object? s, RequiredUpdateCoreListEventArgs e) =>
                        {
                            e.CoreList = coreList;
                        };
                    mappingForm.ShowDialog(currentArgs.TargetDrvName, string.Empty, true);

                    mappingForm.Dispose();
                }
                finally
                {
                    RDBAccess.Disconnect();

                    // The mutex was created owned by this thread, so it is released before its
                    // handle is closed; that lets another process acquire it normally afterwards.
                    MainForm.m_modelessMutex.ReleaseMutex();
                    MainForm.m_modelessMutex.Close();
                }

                return false;
            }

            // Update model info
            if (currentArgs.UpdateModelFlag == true)
            {
                Configuration config = new Configuration();
                // A true Initialize result is handled as a failure and gives exit code 1.
                // Otherwise a true UpdateModel result gives exit code 2.
                if (config.Initialize(configDrvPath: currentArgs.ConfigDrvPath, driverName: currentArgs.DrvName, debugMode: currentArgs.DebugMode))
                {
                    System.Environment.ExitCode = 1;
                }
                else
                {
                    if (Configuration.UpdateModel(config: config, silent: currentArgs.Silent))
                    {
                        System.Environment.ExitCode = 2;
                    }
                }

                return false;
            }

            if (currentArgs.UpdateCheckFlag == true)
            {
                // With /all every driver in the .drv is checked; otherwise only DrvName. The loop
                // stops at the first driver that fails to load (exit 1) or whose UpdateCheck
                // returns false (exit 2). For drivers A, B and C with B failing, C is never
                // checked.
                var drivers = new List<string>();
                if (currentArgs.AllFlag == true)
                {
                    drivers = MappingDialogHelper.GetDriverNameList(currentArgs.ConfigDrvPath);
                }
                else
                {
                    drivers.Add(currentArgs.DrvName);
                }

                foreach (var drv in drivers)
                {
                    Configuration config = new Configuration();
                    if (config.Initialize(configDrvPath: currentArgs.ConfigDrvPath, driverName: drv, debugMode: currentArgs.DebugMode))
                    {
                        System.Environment.ExitCode = 1;
                        break;
                    }

                    if (!Configuration.UpdateCheck(config: config, silent: currentArgs.Silent))
                    {
                        System.Environment.ExitCode = 2;
                        break;
                    }
                }

                return false;
            }

            // Display data store dialog
            if (currentArgs.DisplayDataStoreFlag)
            {
                Configuration config = new Configuration();
                if (config.Initialize(configDrvPath: currentArgs.ConfigDrvPath, driverName: currentArgs.DrvName, debugMode: currentArgs.DebugMode))
                {
                    System.Environment.ExitCode = 1;
                }
                else
                {
                    // A true return from DisplayDataStoreDialog gives exit code 2. It returns true
                    // only for an empty model folder path.
                    if (DisplayDataStoreDialog(localModelFolderPath: config.LocalModelFolderPath, dataRedTimeStampSeconds: config.DataRedTimeStampSeconds))
                    {
                        System.Environment.ExitCode = 2;
                    }
                }

                return false;
            }

            if (currentArgs.DisplayFolderXferFlag)
            {
                Configuration config = new Configuration();
                if (config.Initialize(configDrvPath: currentArgs.ConfigDrvPath, driverName: currentArgs.DrvName, debugMode: currentArgs.DebugMode))
                {
                    System.Environment.ExitCode = 1;
                }
                else
                {
                    // The folder-transfer setup is read from and written back to
                    // FolderTransferSetup.xml in the local model folder.
                    var filePath = Path.Combine(config.LocalModelFolderPath, "FolderTransferSetup.xml");
                    if (DisplayFolderTransferDialog(filePath: filePath))
                    {
                        System.Environment.ExitCode = 2;
                    }
                }

                return false;
            }

            System.Windows.Forms.Cursor oldCursor;
            oldCursor = System.Windows.Forms.Cursor.Current;
            // The wait cursor covers reading the configuration and initializing the worker. Both
            // early returns inside the block restore the old cursor first.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            {
                Configuration config = new Configuration();
                if (config.Initialize(configDrvPath: currentArgs.ConfigDrvPath, driverName: currentArgs.DrvName, debugMode: currentArgs.DebugMode))
                {
                    if (!currentArgs.Silent)
                    {
                        MessageBox.Show("There are some wrong configuration.", Application.ProductName);
                    }
                    System.Environment.ExitCode = 1;

                    System.Windows.Forms.Cursor.Current = oldCursor;
                    return false;
                }

                // Send "RUNNING" message to calneNix Loader
                if (!currentArgs.IsTool)
                {
                    // Sent from the driver's own remote mailslot name to the loader, and the
                    // message carries that same name. Runs started as a tool (IsTool) skip this
                    // step.
                    ImportedAPI.SendToMailSlot(FROM: config.MailslotNameRemote, TO: k_mailslotName_Loader, MSG: k_message_Running + config.MailslotNameRemote);
                }

                // PreInitialize must precede Initialize(config). A true Initialize result counts
                // as failure, so PostTerminate undoes the partial start before exiting with code
                // 1.
                this.m_threadMain.PreInitialize();

                if (this.m_threadMain.Initialize(config))
                {
                    this.m_threadMain.PostTerminate();
                    if (!currentArgs.Silent)
                    {
                        MessageBox.Show("Please update model info file.", Application.ProductName);
                    }
                    System.Environment.ExitCode = 1;

                    System.Windows.Forms.Cursor.Current = oldCursor;
                    return false;
                }
            }
            System.Windows.Forms.Cursor.Current = oldCursor;

            // Dialog flags are handled only after the worker has loaded its model, which the
            // mapping and data-log dialogs read. If any flag was present, the process ends after
            // PostTerminate without starting the driver.
            if (this.CheckArgsFlag(currentArgs, this.m_threadMain))
            {
                ThreadMain.PostTerminate();

                return false;
            }

            // Open log
            this.OpenLog(this.m_threadMain.Config.DriverName);

            // Check the log level
            this.CheckLogLevel((LogLevel)currentArgs.ULogLevel);

            // External mailslot
            if (ImportedAPI.OpenMailslot(this.m_threadMain.Config.MailslotNameRemote, ref m_mailslotHandleRemote) == 0)
            {
                // The worker receives the open handle. A nonzero OpenMailslot result ends startup
                // with no window, and the error is logged with notify set.
                this.m_threadMain.MailSlotHandleRemote = this.m_mailslotHandleRemote;
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Opened driver mailslot: " + this.m_threadMain.Config.MailslotNameRemote);
                ImportedAPI.SetMailslotTimeout(ref m_mailslotHandleRemote, MAILSLOT_TIMEOUT_MS);
            }
            else
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Unable to open mailslot: " + this.m_threadMain.Config.MailslotNameRemote, true);
                return false;
            }

            // Initialize the standard mailslots.
            this.comboBoxDestinationMailslot.Items.Add(this.m_threadMain.Config.MailslotNameRemote);
            // The driver's own mailslot and two fixed local mailslots are offered as send targets
            // on the Mailslot tab; the user can still type any other name.
            this.comboBoxDestinationMailslot.Items.Add(@"\\.\mailslot\data_engine");
            this.comboBoxDestinationMailslot.Items.Add(@"\\.\mailslot\softpanel");

            if (this.m_threadMain.Config.IsVELBELIADist)
            {
                // This is ADXPRTS Dist. Maintenance DC have NOT ICOM of Signal/Parameter.
                tabControl.TabPages.Remove(tabPageInputs);
                tabControl.TabPages.Remove(tabPageOutputs);
                tabControl.TabPages.Remove(tabPageGetSystemParameters);
                tabControl.TabPages.Remove(tabPageSetSystemParameters);
            }

            // Create com server. We need to perform shutdown for the server.
            try
            {
                // A failure here is only logged. The window and worker still start, but IComAccess
                // calls cannot reach this form.
                m_comServer = new ComServer(this);
                m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Created Com Server.");
            }
            catch
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Error while creating com server. It cannot be accesed thru ADXPRTSCommIF.");
            }

            // Start the timer that updates the UI.
            this.m_timerUI.Elapsed += M_timerUI_Elapsed;
            // The timer is started before StartupMainThread, so log lines written during worker
            // startup already appear in the list box.
            this.m_timerUI.Start();

            // StartupMainThread returns true on failure. The negation lets Main call
            // Application.Run only when the worker thread has started.
            return !StartupMainThread(m_threadMain);
        }

        /// <summary>
        /// Handles every dialog flag present, not just the first, and returns true if any was
        /// present so Initialize ends the process. exitCode keeps the last positive value: a
        /// cancelled remapping (10) followed by a failing data-log dialog (2) ends with 2. A final
        /// exitCode of zero leaves Environment.ExitCode untouched.
        /// </summary>
        private bool CheckArgsFlag(ADXPRTSCommArgs currentArgs, MainThread mainThread)
        {
            bool result = false;
            int exitCode = 0;

            // /REMAPPING
            if (currentArgs.DisplayRemappingFlag == true)
            {
                // Remapping is offered only when at least one mapping item lost its model link. An
                // empty list leaves exitCode at 0 while still marking the flag as handled.
                Dictionary<string, SettingInfo> desiredSettingInfo =
                    Core.GetModelErrorList(mainThread.ModelCore);
                if (desiredSettingInfo.Count > 0)
                {
                    // Silent mode with missing items falls to the else branch and reports 10, as
                    // does answering No. Inside the dialog, OK applies the remapping, Cancel gives
                    // 10, and any other result leaves 0.
                    if (!currentArgs.Silent && MessageBox.Show("Would you like to remap lost model signals and parameters?", Application.ProductName, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        DialogResult result1 = MappingForm.ShowRemappingDialog(
                                                mainThread.ModelCore,
                                                desiredSettingInfo,
                                                String.Empty
                                                );
                        if (result1 == DialogResult.OK)
                        {
                            MappingForm.ApplyRemapping(mainThread.ModelCore);
                        }
                        else
                        if (result1 == DialogResult.Cancel)
                        {
                            exitCode = 10;
                        }
                    }
                    else
                    {
                        exitCode = 10;
                    }
                }

                result = true;
            }

            // /DISPLAYMAPPING
            if (currentArgs.DisplayMappingFlag == true)
            {
                Core targetModelCore = mainThread.ModelCore;
                // A .drv with several drivers loads all cores and picks the one for DrvName; a
                // missing name gives a null core and exit code 2. With one driver, the worker's
                // own core is used.
                if (MappingDialogHelper.GetDriverNameList(currentArgs.ConfigDrvPath).Count > 1)
                {
                    // Create ModelCore List
                    CoreList clist = MappingDialogHelper.GetAllCores(currentArgs.ConfigDrvPath, false);
                    targetModelCore = clist.ContainsKey(currentArgs.DrvName) ? clist[currentArgs.DrvName] : null;
                }

                if (targetModelCore != null)
                {
                    // Display mapping dialog
                    Form owner = new Form();
                    // Missing RDB channels are shown in a message dialog owned by the hidden owner
                    // form before the mapping form opens.
                    this.CheckSettingInfo(targetModelCore, true, owner);

                    MappingForm.FuncFilterEnum func = 0;
                    if (mainThread.Config.DebugMode)
                    {
                        func |= MappingForm.FuncFilterEnum.Debug;
                    }

                    var mappingForm = new MappingForm(MappingForm.DialogModeEnum.Explicit, func);
                    mappingForm.RequiredUpdateCoreListEvent +=
                    (object? s, RequiredUpdateCoreListEventArgs e) =>
                    {
                        // The mapping form only ever receives the one chosen core, keyed by its
                        // driver name.
                        e.CoreList = new CoreList
                        {
                            {targetModelCore.DriverName, targetModelCore }
                        };
                    };
                    mappingForm.ShowDialog(string.Empty, string.Empty, true);
                    mappingForm.Dispose();
                }
                else
                {
                    exitCode = 2;
                }

                result = true;
            }

            if (currentArgs.DisplayDataLogFlag == true)
            {
                if (DisplayDataLogDialog(mainThread))
                {
                    exitCode = 2;
                }
                result = true;
            }

            if (currentArgs.DisplayCANMoniFlag == true)
            {
                if (DisplayCANMoniPropertyDialog(mainThread))
                {
                    exitCode = 2;
                }
                result = true;
            }

            if (currentArgs.DisplayRelayFlag == true)
            {
                if (DisplyRelayPanel(mainThread))
                {
                    exitCode = 2;
                }
                result = true;
            }

            if (exitCode > 0)
            {
                System.Environment.ExitCode = exitCode;
            }

            return result;
        }

        /// <summary>
        /// Hooks every worker event, logs the configuration, checks it, creates the data-log, CAN,
        /// relay and data-store helpers, then starts MainLoop on a new thread. It returns true on
        /// failure and false on success. Configuration and model problems only produce a notifying
        /// warning and do not stop startup; only an exception returns true.
        /// </summary>
        private bool StartupMainThread(MainThread mainThread)
        {
            try
            {
                // Attach events.
                mainThread.ReloadRequiredEvent += this.M_threadMain_ReloadRequiredEvent;
                // DisposeMainThreadComponent removes exactly this set of 19 handlers. An event
                // added here must also be removed there, or the disposed worker keeps a reference
                // to this form after a reload.
                mainThread.StatusChanged += this.M_threadMain_StatusChanged;
                mainThread.UpdateDisplayChanged += this.M_threadMain_UpdateDisplayChanged;
                mainThread.SetupDataLogEvent += this.M_threadMain_SetupDataLogEvent;
                mainThread.SetupCANMonitorEvent += this.M_threadMain_SetupCANMonitorEvent;
                mainThread.SetupRelayControlEvent += this.M_threadMain_SetupRelayControlEvent;
                mainThread.SetupDataStoreEvent += this.M_threadMain_SetupDataStoreEvent;
                mainThread.FormWindowStatusChanged += this.M_threadMain_FormWindowStatusChanged;
                mainThread.DataLogActionEvent += this.M_threadMain_DataLogActionEvent;
                mainThread.CANMonitorActionEvent += this.M_threadMain_CANMonitorActionEvent;
                mainThread.RelayControlActionEvent += this.M_threadMain_RelayControlActionEvent;
                mainThread.DataStoreActionEvent += this.M_threadMain_DataStoreActionEvent;
                mainThread.StoreDataLogEvent += this.M_threadMain_StoreDataLogEvent;
                mainThread.SetDataStoreTimeSpanEvent += this.M_threadMain_SetDataStoreTimeSpanEvent;
                mainThread.StoreDataMonitorClearEvent += this.M_threadMain_StoreDataMonitorClearEvent;
                mainThread.TakeSnapEvent += this.M_threadMain_TakeSnapEvent;
                mainThread.MainFormCloseEvent += this.M_threadMain_MainFormCloseEvent;
                mainThread.ParameterChangedEvent += this.M_threadMain_ParameterChangedEvent;
                mainThread.ConfirmSaveTargetInfoEvent += this.M_MainThread_ConfirmSaveTargetInfoEvent;

                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Version: " + Application.ProductVersion);
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Device Id: " + mainThread.Config.DeviceId);
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Remote System: " + mainThread.Config.RemoteServer);
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Module Path: {Path.Combine(path1: mainThread.Config.LocalModelFolderPath, path2: mainThread.Config.RTModuleName)}");
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Mailslot Name: " + mainThread.Config.MailslotNameRemote);
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Mailslot Sender Name for the Mailslot Tab: " + mainThread.Config.MailslotNameLocal);
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "SystemType:" + mainThread.Config.SystemType);
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "IsADXSystem:" + mainThread.Config.IsADXSystem);

                // For ADX PRTS
                if (mainThread.Config.IsVELBELIADist)
                {
                    // CheckADXPRTSDistInterval may change SamplingInterval and SkipCountScanRate
                    // on the configuration. Both the warning and the following log line show the
                    // adjusted value.
                    if (!this.CheckADXPRTSDistInterval(mainThread.Config))
                    {
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, $"Changed sampling interval:{mainThread.Config.SamplingInterval}, SystemScanRate must be multipe value of Sampling/TimerInterval.", true);
                    }
                }
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Sampling/TimerInterval:" + mainThread.Config.SamplingInterval);

                // CheckConfig and CheckModelCore failures only produce a notifying warning that
                // links to the log file; startup continues regardless.
                if (!this.CheckConfig(config: mainThread.Config))
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING,
                        string.Format("{0} contains some wrong settings in the configuration file.<br>Please check the warning in the log file. <href=\"{1}\">Click Here</href>", mainThread.Config.DriverName, this.m_log.LogFilePath), true);
                }

                // Check the model core
                if (this.CheckModelCore(mainThread.ModelCore) != CoreErrorEnum.None)
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING,
                                string.Format("{0} contains some wrong settings in the model file.<br>Please check the warning in the log file. <href=\"{1}\">Click Here</href>", mainThread.Config.DriverName, this.m_log.LogFilePath), true);
                }

                // Create Datalog manager and try to connect the target to export log.
                this.m_dataLogManager = new TcNgiDataLogManager(
                                                                log: this.m_log,
                                                                mainThread: mainThread,
                                                                mode: ModeEnum.Run,
                                                                dataRedTimeStampSeconds: mainThread.Config.DataRedTimeStampSeconds,
                                                                defaultLogFolderPath: mainThread.Config.DefaultDataLogFolderPath,
                                                                defaultHeaderFilePath: mainThread.Config.DefaultDataLogHeaderFilePath);

                // Subscribing is in its own try block, so a failure here leaves data logging
                // working without external file notifications.
                try
                {
                    m_dataLogManager.NotifyLogFileEvent += this.M_dataLogManager_NotifyLogFileEvent;
                }
                catch (Exception ex)
                {
                    m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, "Fail while data log event for external app: " + ex.Message);
                }

                // Create CAN Message Monitor
                this.m_canCommander = new CANDBCommander(
                                                        log: this.m_log,
                                                        mainThread: mainThread,
                                                        mode: ModeEnum.Run);

                // Create Relay Control
                this.m_relayControl = new BrariVan.RelayControl.cTALSATORRelayControl(
                                                        log: this.m_log,
                                                        mainForm: this);

                // Create Data Store.
                this.m_dataStoreManager = new DataStoreManager(
                                                        log: this.m_log,
                                                        localModelFolderPath: mainThread.Config.LocalModelFolderPath,
                                                        dataRedTimeStampSeconds: mainThread.Config.DataRedTimeStampSeconds);

                // start thread
                this.m_instanceCaller = new Thread(mainThread.MainLoop) { Name = "MainFuncThread" };
                // All four helpers exist before the thread starts, so handlers raised by the
                // worker find non-null managers.
                this.m_instanceCaller.Start();
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false when RemoteServer is not an IP address, when Core.PingCheck returns true
        /// (logged as target not found), when the RTModule file is missing, or when any check
        /// throws. The first two only mark the result and checking goes on; a missing module
        /// returns at once. A host name such as a machine name fails TryParse even if reachable.
        /// </summary>
        private bool CheckConfig(Configuration config)
        {
            bool result = true;
            if (config == null)
            {
                return false;
            }

            try
            {
                // Check remote server
                if (!IPAddress.TryParse(config.RemoteServer, out var _))
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Invalid IPAddress: " + config.RemoteServer);
                    result = false;
                }
                if (Core.PingCheck(config.RemoteServer))
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Could not find the specified target: " + config.RemoteServer);
                    result = false;
                }

                // Check the RTModule exists
                var rtModulePath = Path.Combine(path1: config.LocalModelFolderPath, path2: config.RTModuleName);
                if (!File.Exists(rtModulePath))
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Invalid RTModule path: " + rtModulePath);
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Exception Happens: " + ex.Message);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns ModelCoreNullErr for no core and SettingInfoListNullErr for no setting list.
        /// Otherwise it defers to CheckSettingInfo in logging mode, with this form as owner but no
        /// dialogs.
        /// </summary>
        private CoreErrorEnum CheckModelCore(Core? modelCore)
        {
            // There is not model
            if (modelCore == null)
            {
                return CoreErrorEnum.ModelCoreNullErr;
            }

            // Check the setting info list
            if (modelCore.SettingInfoList == null)
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Didn't load setting file.");
                return CoreErrorEnum.SettingInfoListNullErr;
            }

            // Check the setting infos.
            return this.CheckSettingInfo(modelCore, false, this);
        }

        /// <summary>
        /// Sorts setting items by MapStatus: ModelErr means a missing model link, RDBErr a missing
        /// channel, and other statuses are ignored. With showErrDlg false both groups are logged as
        /// warnings; with true only missing channels are shown, in a MessageForm owned by owner,
        /// and missing links are not reported.
        /// </summary>
        private CoreErrorEnum CheckSettingInfo(Core modelCore, bool showErrDlg, Form owner)
        {
            var result = CoreErrorEnum.None;
            var message = new ErrorMessage();

            Dictionary<string, SettingInfo> desiredSettingInfo = new();
            foreach (var item in modelCore.SettingInfoList.Values)
            {
                // Check the missing mapping info
                if (item.MapStatus == Map.MapStatusEnum.ModelErr)
                {
                    // Keyed by item.Name, so Add throws if two items with ModelErr share a name.
                    desiredSettingInfo.Add(item.Name, item);
                }
                else
                // Check the channel exist
                if (item.MapStatus == Map.MapStatusEnum.RDBErr)
                {
                    message.ItemList.Add(item.ChannelName);
                }
            }

            // Report the missing mapping info
            if (desiredSettingInfo.Count > 0)
            {
                result = CoreErrorEnum.ModelLinkErr;
                if (!showErrDlg)
                {
                    var itemList = string.Empty;
                    foreach (var item in desiredSettingInfo.Values)
                    {
                        // Builds a comma list with a trailing comma: items A and B log as A,B,
                        // while missing channels below are joined without one.
                        itemList += $"{item.Name},";
                    }

                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, "The following ADX signals/parameters in the mapping don't exist:");
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, itemList);
                }
            }

            // Report the non-existence channel
            if (message.ItemList.Count > 0)
            {
                result = CoreErrorEnum.ChannelExistErr;
                if (!showErrDlg)
                {
                    var itemList = string.Join(",", message.ItemList);

                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, "The following RDB channels in the mapping don't exist:");
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, itemList);
                }
                else
                {
                    owner.Show();
                    owner.Hide();

                    message.Caption = "The following RDB channels in the mapping don't exist:";
                    message.ErrorType = MessageBoxIcon.Exclamation;
                    // The channel list is sorted only for the dialog; the logging branch keeps the
                    // order in which the items were found.
                    message.ItemList.Sort();
                    MessageForm mform = new MessageForm(message);
                    mform.ShowDialog(owner);
                    mform.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Aligns SamplingInterval with the scan period 1/SystemScanRate and sets
        /// SkipCountScanRate. Equal values give skip 0; an interval that divides the period within
        /// one microsecond gives skip period/interval - 1; a longer interval is cut to the period.
        /// Returns true only when nothing changed. Example: 2 Hz gives period 0.5, interval 0.125
        /// gives 0.5 % 0.125 = 0, skip 4 - 1 = 3 and true.
        /// </summary>
        private bool CheckADXPRTSDistInterval(Configuration config)
        {
            bool bResult = false;
            double resolution = 0.000001;//Tick resolution

            //SystemScanRate
            double systemScan = 1.0f / config.SystemScanRate;
            if (config.SamplingInterval == systemScan)
            {
                config.SkipCountScanRate = 0;
                bResult = true;
            }
            else
            if (config.SamplingInterval < systemScan)
            {
                //Sampling/TimerInterval must be multipe value of SystemScanRate
                if (Math.Abs(systemScan % config.SamplingInterval) < resolution)
                {
                    config.SkipCountScanRate = Convert.ToInt32((systemScan / config.SamplingInterval) - 1.0f);
                    bResult = true;
                }
                else
                {
                    //SystemScanRate must be multipe value of Sampling/TimerInterval
                    double tSamplingInterval = config.SamplingInterval;//change value of resolution

                    int i = 0;
                    // Otherwise the interval grows in 1e-6 steps from its configured value until
                    // the period divides evenly. The first pass retries the unchanged value, then
                    // +1e-6, +2e-6 and so on.
                    while (Math.Abs(systemScan % tSamplingInterval) > resolution)
                    {
                        tSamplingInterval = config.SamplingInterval + (resolution * i);
                        i++;
                    }

                    config.SamplingInterval = tSamplingInterval;

                    // The skip count uses the adjusted interval. Convert.ToInt32 rounds to the
                    // nearest integer, which absorbs small floating error in the quotient.
                    config.SkipCountScanRate = Convert.ToInt32((systemScan / config.SamplingInterval) - 1.0f);

                    bResult = false;
                }
            }
            else
            {
                // Sampling slower than the scan is clamped to the scan period: interval 1.0 with
                // period 0.5 becomes 0.5 with skip 0. The method then returns false, so
                // StartupMainThread logs a warning.
                config.SamplingInterval = systemScan;
                config.SkipCountScanRate = 0;
                bResult = false;
            }

            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "calneNix DriveMode: " + config.VxinDriveMode.ToString());
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "System ScanRateHz: " + config.SystemScanRate.ToString());
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "SamplingInterval for ScanRate: " + config.SamplingInterval.ToString());
            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "SkipCount for ScanRate: " + config.SkipCountScanRate.ToString());

            return bResult;
        }

        /// <summary>
        /// Clears Running, then checks IsAlive once a second for up to ten checks, about ten
        /// seconds, before calling Abort on a thread that is still alive. Does nothing when there
        /// is no worker.
        /// </summary>
        private async Task StopWorkerThread()
        {
            if (m_threadMain != null)
            {
                // send event to process
                m_threadMain.Running = false;

                // wait a seconds.
                for (int i = 0; i < 10 && m_instanceCaller.IsAlive; i++)
                {
                    await Task.Delay(1000);
                }

                // kill thread if it is alive.
                if (m_instanceCaller.IsAlive)
                {
                    m_instanceCaller.Abort();
                }
            }
        }

        /// <summary>
        /// Managed teardown runs only when disposing; the COM server is disposed on either path.
        /// DisposeMainThreadComponent runs before DisposeComponent, so the helpers can still write
        /// to the log before it is closed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeMainThreadComponent();
                this.DisposeComponent();
            }

            if (m_comServer != null)
            {
                m_comServer.Dispose();
                m_comServer = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Closes the mailslot, stops and detaches the UI timer, and closes the log last, so the
        /// earlier steps can still log their result. The handle is reset to zero even when
        /// CloseMailslot fails, so a second call does not try again.
        /// </summary>
        private void DisposeComponent()
        {
            // close mailslot
            if (m_mailslotHandleRemote != IntPtr.Zero)
            {
                if (ImportedAPI.CloseMailslot(ref m_mailslotHandleRemote) == 0)
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Closed driver mailslot.");
                }
                else
                {
                    this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, "Fail while closing mailslog.");
                }
                m_mailslotHandleRemote = IntPtr.Zero;
            }

            //Stop timer used to updates UI.
            if (m_timerUI != null)
            {
                this.m_timerUI.Stop();
                this.m_timerUI.Elapsed -= M_timerUI_Elapsed;
                m_timerUI.Close();

                // Nulling the field makes the timer handler's null-conditional Start calls do
                // nothing if a tick is still running.
                m_timerUI = null;
            }

            this.CloseLog();
        }

        /// <summary>
        /// Disposes the data-log, CAN, relay and data-store helpers and then the worker, nulling
        /// each field. A second call, for example form disposal after a reload, skips anything
        /// already gone.
        /// </summary>
        private void DisposeMainThreadComponent()
        {
            if (m_dataLogManager != null)
            {
                try
                {
                    // Removing the handler is wrapped so an exception from the remove does not
                    // stop the rest of the disposal.
                    m_dataLogManager.NotifyLogFileEvent -= this.M_dataLogManager_NotifyLogFileEvent;
                }
                catch
                {
                }

                m_dataLogManager.Dispose();
                m_dataLogManager = null;
            }

            if (this.m_canCommander != null)
            {
                this.m_canCommander.Terminate();
                this.m_canCommander = null;
            }

            if (this.m_relayControl != null)
            {
                this.m_relayControl.PreTerminate();
                this.m_relayControl = null;
            }

            if (this.m_dataStoreManager != null)
            {
                this.m_dataStoreManager.Terminate();
                this.m_dataStoreManager = null;
            }

            if (m_threadMain != null)
            {
                // detach events
                m_threadMain.ReloadRequiredEvent -= this.M_threadMain_ReloadRequiredEvent;
                // Mirrors the attach list in StartupMainThread; the two lists must stay in step.
                m_threadMain.StatusChanged -= this.M_threadMain_StatusChanged;
                m_threadMain.UpdateDisplayChanged -= this.M_threadMain_UpdateDisplayChanged;
                m_threadMain.SetupDataLogEvent -= this.M_threadMain_SetupDataLogEvent;
                m_threadMain.SetupCANMonitorEvent -= this.M_threadMain_SetupCANMonitorEvent;
                m_threadMain.SetupRelayControlEvent -= this.M_threadMain_SetupRelayControlEvent;
                m_threadMain.FormWindowStatusChanged -= this.M_threadMain_FormWindowStatusChanged;
                m_threadMain.DataLogActionEvent -= this.M_threadMain_DataLogActionEvent;
                m_threadMain.CANMonitorActionEvent -= this.M_threadMain_CANMonitorActionEvent;
                m_threadMain.RelayControlActionEvent -= this.M_threadMain_RelayControlActionEvent;
                m_threadMain.SetupDataStoreEvent -= this.M_threadMain_SetupDataStoreEvent;
                m_threadMain.DataStoreActionEvent -= this.M_threadMain_DataStoreActionEvent;
                m_threadMain.StoreDataLogEvent -= this.M_threadMain_StoreDataLogEvent;
                m_threadMain.SetDataStoreTimeSpanEvent -= this.M_threadMain_SetDataStoreTimeSpanEvent;
                m_threadMain.StoreDataMonitorClearEvent -= this.M_threadMain_StoreDataMonitorClearEvent;
                m_threadMain.TakeSnapEvent -= this.M_threadMain_TakeSnapEvent;
                m_threadMain.MainFormCloseEvent -= this.M_threadMain_MainFormCloseEvent;
                m_threadMain.ParameterChangedEvent -= this.M_threadMain_ParameterChangedEvent;
                m_threadMain.ConfirmSaveTargetInfoEvent -= this.M_MainThread_ConfirmSaveTargetInfoEvent;

                this.m_threadMain.Dispose();
                this.m_threadMain = null;
            }
        }

        /// <summary>
        /// Builds the designer layout: six tabs (Status, Signals, Parameters, Get and Set System
        /// Parameters, Mailslot), the File menu and the event wiring. checkBoxLogLevel1 starts
        /// checked and disabled, so the error bit cannot be cleared from the UI. The Configure item
        /// is hidden and disabled, and Shown activates the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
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
            this.tabPageInputs = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.listViewInputs = new System.Windows.Forms.ListView();
            this.remoteIndex = new System.Windows.Forms.ColumnHeader();
            this.localName = new System.Windows.Forms.ColumnHeader();
            this.remoteName = new System.Windows.Forms.ColumnHeader();
            this.value = new System.Windows.Forms.ColumnHeader();
            this.tabPageOutputs = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.listViewOutputs = new System.Windows.Forms.ListView();
            this.remoteIndexOutput = new System.Windows.Forms.ColumnHeader();
            this.localNameOutput = new System.Windows.Forms.ColumnHeader();
            this.remoteNameOutput = new System.Windows.Forms.ColumnHeader();
            this.valueOutput = new System.Windows.Forms.ColumnHeader();
            this.tabPageGetSystemParameters = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.listViewSystemParametersGet = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.tabPageSetSystemParameters = new System.Windows.Forms.TabPage();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.listViewSystemParametersSet = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemConfigure = new System.Windows.Forms.MenuItem();
            this.menuItemViewLogFile = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.tabControl.SuspendLayout();
            this.tabPageStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).BeginInit();
            this.tabPageInputs.SuspendLayout();
            this.tabPageOutputs.SuspendLayout();
            this.tabPageGetSystemParameters.SuspendLayout();
            this.tabPageSetSystemParameters.SuspendLayout();
            this.tabPageMailslot.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageStatus);
            this.tabControl.Controls.Add(this.tabPageInputs);
            this.tabControl.Controls.Add(this.tabPageOutputs);
            this.tabControl.Controls.Add(this.tabPageGetSystemParameters);
            this.tabControl.Controls.Add(this.tabPageSetSystemParameters);
            this.tabControl.Controls.Add(this.tabPageMailslot);
            this.tabControl.Location = new System.Drawing.Point(8, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(728, 504);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.Controls.Add(this.label1);
            this.tabPageStatus.Controls.Add(this.pictureBoxMain);
            this.tabPageStatus.Controls.Add(this.groupBox2);
            this.tabPageStatus.Controls.Add(this.groupBox1);
            this.tabPageStatus.Controls.Add(this.listBoxLogs);
            this.tabPageStatus.Location = new System.Drawing.Point(4, 22);
            this.tabPageStatus.Name = "tabPageStatus";
            this.tabPageStatus.Size = new System.Drawing.Size(720, 478);
            this.tabPageStatus.TabIndex = 0;
            this.tabPageStatus.Text = "Status";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(128, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(560, 56);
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
            this.groupBox2.Size = new System.Drawing.Size(168, 160);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Options";
            // 
            // checkBoxLogLevel5
            // 
            this.checkBoxLogLevel5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel5.Location = new System.Drawing.Point(16, 120);
            this.checkBoxLogLevel5.Name = "checkBoxLogLevel5";
            this.checkBoxLogLevel5.Size = new System.Drawing.Size(128, 24);
            this.checkBoxLogLevel5.TabIndex = 4;
            this.checkBoxLogLevel5.Text = "Log Information 3";
            this.checkBoxLogLevel5.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel5_CheckedChanged);
            // 
            // checkBoxLogLevel4
            // 
            this.checkBoxLogLevel4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel4.Location = new System.Drawing.Point(16, 96);
            this.checkBoxLogLevel4.Name = "checkBoxLogLevel4";
            this.checkBoxLogLevel4.Size = new System.Drawing.Size(128, 24);
            this.checkBoxLogLevel4.TabIndex = 3;
            this.checkBoxLogLevel4.Text = "Log Information 2";
            this.checkBoxLogLevel4.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel4_CheckedChanged);
            // 
            // checkBoxLogLevel3
            // 
            this.checkBoxLogLevel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel3.Location = new System.Drawing.Point(16, 72);
            this.checkBoxLogLevel3.Name = "checkBoxLogLevel3";
            this.checkBoxLogLevel3.Size = new System.Drawing.Size(128, 24);
            this.checkBoxLogLevel3.TabIndex = 2;
            this.checkBoxLogLevel3.Text = "Log Information 1";
            this.checkBoxLogLevel3.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel3_CheckedChanged);
            // 
            // checkBoxLogLevel2
            // 
            this.checkBoxLogLevel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLogLevel2.Location = new System.Drawing.Point(16, 48);
            this.checkBoxLogLevel2.Name = "checkBoxLogLevel2";
            this.checkBoxLogLevel2.Size = new System.Drawing.Size(128, 24);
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
            this.checkBoxLogLevel1.Size = new System.Drawing.Size(128, 24);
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
            this.groupBox1.Size = new System.Drawing.Size(168, 216);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Statistics";
            // 
            // labelActivity
            // 
            this.labelActivity.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelActivity.Location = new System.Drawing.Point(32, 48);
            this.labelActivity.Name = "labelActivity";
            this.labelActivity.Size = new System.Drawing.Size(112, 16);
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
            this.labelStatus.Size = new System.Drawing.Size(112, 16);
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
            this.listBoxLogs.HorizontalScrollbar = true;
            this.listBoxLogs.Location = new System.Drawing.Point(184, 80);
            this.listBoxLogs.Name = "listBoxLogs";
            this.listBoxLogs.Size = new System.Drawing.Size(520, 381);
            this.listBoxLogs.TabIndex = 3;
            // 
            // tabPageInputs
            // 
            this.tabPageInputs.Controls.Add(this.label5);
            this.tabPageInputs.Controls.Add(this.label4);
            this.tabPageInputs.Controls.Add(this.listViewInputs);
            this.tabPageInputs.Location = new System.Drawing.Point(4, 22);
            this.tabPageInputs.Name = "tabPageInputs";
            this.tabPageInputs.Size = new System.Drawing.Size(720, 478);
            this.tabPageInputs.TabIndex = 1;
            this.tabPageInputs.Text = "Signals";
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
            this.label4.Text = "Below are the current signal values.";
            // 
            // listViewInputs
            // 
            this.listViewInputs.AllowColumnReorder = true;
            this.listViewInputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewInputs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.remoteIndex,
            this.localName,
            this.remoteName,
            this.value});
            this.listViewInputs.FullRowSelect = true;
            this.listViewInputs.HideSelection = false;
            this.listViewInputs.Location = new System.Drawing.Point(24, 112);
            this.listViewInputs.Name = "listViewInputs";
            this.listViewInputs.Size = new System.Drawing.Size(672, 344);
            this.listViewInputs.TabIndex = 0;
            this.listViewInputs.UseCompatibleStateImageBehavior = false;
            this.listViewInputs.View = System.Windows.Forms.View.Details;
            // 
            // remoteIndex
            // 
            this.remoteIndex.Text = "Index";
            // 
            // localName
            // 
            this.localName.Text = "calneNix Name";
            this.localName.Width = 200;
            // 
            // remoteName
            // 
            this.remoteName.Text = "ADX Name";
            this.remoteName.Width = 200;
            // 
            // value
            // 
            this.value.Text = "Value";
            this.value.Width = 200;
            // 
            // tabPageOutputs
            // 
            this.tabPageOutputs.Controls.Add(this.label6);
            this.tabPageOutputs.Controls.Add(this.label7);
            this.tabPageOutputs.Controls.Add(this.listViewOutputs);
            this.tabPageOutputs.Location = new System.Drawing.Point(4, 22);
            this.tabPageOutputs.Name = "tabPageOutputs";
            this.tabPageOutputs.Size = new System.Drawing.Size(720, 478);
            this.tabPageOutputs.TabIndex = 2;
            this.tabPageOutputs.Text = "Parameters";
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
            this.label7.Text = "Below are the current parameter values.";
            // 
            // listViewOutputs
            // 
            this.listViewOutputs.AllowColumnReorder = true;
            this.listViewOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewOutputs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.remoteIndexOutput,
            this.localNameOutput,
            this.remoteNameOutput,
            this.valueOutput});
            this.listViewOutputs.FullRowSelect = true;
            this.listViewOutputs.HideSelection = false;
            this.listViewOutputs.Location = new System.Drawing.Point(24, 112);
            this.listViewOutputs.Name = "listViewOutputs";
            this.listViewOutputs.Size = new System.Drawing.Size(672, 344);
            this.listViewOutputs.TabIndex = 3;
            this.listViewOutputs.UseCompatibleStateImageBehavior = false;
            this.listViewOutputs.View = System.Windows.Forms.View.Details;
            // 
            // remoteIndexOutput
            // 
            this.remoteIndexOutput.Text = "Index";
            // 
            // localNameOutput
            // 
            this.localNameOutput.Text = "calneNix Name";
            this.localNameOutput.Width = 200;
            // 
            // remoteNameOutput
            // 
            this.remoteNameOutput.Text = "ADX Name";
            this.remoteNameOutput.Width = 200;
            // 
            // valueOutput
            // 
            this.valueOutput.Text = "Value";
            this.valueOutput.Width = 150;
            // 
            // tabPageGetSystemParameters
            // 
            this.tabPageGetSystemParameters.Controls.Add(this.label2);
            this.tabPageGetSystemParameters.Controls.Add(this.label12);
            this.tabPageGetSystemParameters.Controls.Add(this.listViewSystemParametersGet);
            this.tabPageGetSystemParameters.Location = new System.Drawing.Point(4, 22);
            this.tabPageGetSystemParameters.Name = "tabPageGetSystemParameters";
            this.tabPageGetSystemParameters.Size = new System.Drawing.Size(720, 478);
            this.tabPageGetSystemParameters.TabIndex = 4;
            this.tabPageGetSystemParameters.Text = "Get System Parameters";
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
            this.label12.Text = "Below are the current system parameters that we are getting from the ADX.";
            // 
            // listViewSystemParametersGet
            // 
            this.listViewSystemParametersGet.AllowColumnReorder = true;
            this.listViewSystemParametersGet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSystemParametersGet.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listViewSystemParametersGet.FullRowSelect = true;
            this.listViewSystemParametersGet.HideSelection = false;
            this.listViewSystemParametersGet.Location = new System.Drawing.Point(24, 112);
            this.listViewSystemParametersGet.Name = "listViewSystemParametersGet";
            this.listViewSystemParametersGet.Size = new System.Drawing.Size(672, 344);
            this.listViewSystemParametersGet.TabIndex = 3;
            this.listViewSystemParametersGet.UseCompatibleStateImageBehavior = false;
            this.listViewSystemParametersGet.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Index";
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "calneNix Name";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "ADX Name";
            this.columnHeader2.Width = 200;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Value";
            this.columnHeader3.Width = 200;
            // 
            // tabPageSetSystemParameters
            // 
            this.tabPageSetSystemParameters.Controls.Add(this.label13);
            this.tabPageSetSystemParameters.Controls.Add(this.label14);
            this.tabPageSetSystemParameters.Controls.Add(this.listViewSystemParametersSet);
            this.tabPageSetSystemParameters.Location = new System.Drawing.Point(4, 22);
            this.tabPageSetSystemParameters.Name = "tabPageSetSystemParameters";
            this.tabPageSetSystemParameters.Size = new System.Drawing.Size(720, 478);
            this.tabPageSetSystemParameters.TabIndex = 5;
            this.tabPageSetSystemParameters.Text = "Set System Parameters";
            // 
            // label13
            // 
            this.label13.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label13.Location = new System.Drawing.Point(24, 80);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(320, 23);
            this.label13.TabIndex = 8;
            this.label13.Text = "System Parameter Values";
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label14.Location = new System.Drawing.Point(112, 16);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(552, 48);
            this.label14.TabIndex = 7;
            this.label14.Text = "Below are the current system parameters that we are setting on the ADX.";
            // 
            // listViewSystemParametersSet
            // 
            this.listViewSystemParametersSet.AllowColumnReorder = true;
            this.listViewSystemParametersSet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSystemParametersSet.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.listViewSystemParametersSet.FullRowSelect = true;
            this.listViewSystemParametersSet.HideSelection = false;
            this.listViewSystemParametersSet.Location = new System.Drawing.Point(24, 112);
            this.listViewSystemParametersSet.Name = "listViewSystemParametersSet";
            this.listViewSystemParametersSet.Size = new System.Drawing.Size(672, 344);
            this.listViewSystemParametersSet.TabIndex = 6;
            this.listViewSystemParametersSet.UseCompatibleStateImageBehavior = false;
            this.listViewSystemParametersSet.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Index";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "calneNix Name";
            this.columnHeader4.Width = 200;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "ADX Name";
            this.columnHeader5.Width = 200;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Value";
            this.columnHeader6.Width = 200;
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
            this.comboBoxMessage.Location = new System.Drawing.Point(160, 136);
            this.comboBoxMessage.Name = "comboBoxMessage";
            this.comboBoxMessage.Size = new System.Drawing.Size(512, 21);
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
            this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonHelp.Location = new System.Drawing.Point(600, 104);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 4;
            this.buttonHelp.Text = "&Help";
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
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(744, 510);
            this.Controls.Add(this.tabControl);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.Text = "ADXPRTSComm Driver";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.tabControl.ResumeLayout(false);
            this.tabPageStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).EndInit();
            this.tabPageInputs.ResumeLayout(false);
            this.tabPageOutputs.ResumeLayout(false);
            this.tabPageGetSystemParameters.ResumeLayout(false);
            this.tabPageSetSystemParameters.ResumeLayout(false);
            this.tabPageMailslot.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // A false result from Initialize means a tool mode ran or startup failed. The process
            // then ends without a message loop, with whatever Environment.ExitCode Initialize set.
            MainForm main = new MainForm();
            if (main.Initialize(args))
            {
                Application.Run(main);
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Brings the window to the foreground once it is first displayed.
            this.Activate();
        }

        /// <summary>
        /// Looks for another process with this executable's process name. For the first one found,
        /// it restores and foregrounds that process's main window and returns true; it returns
        /// false when this is the only instance.
        /// </summary>
        public static bool ShowFormTopMostAndActive()
        {
            Process curProcess = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(curProcess.ProcessName);
            int currentId = curProcess.Id;

            foreach (var p in processes)
            {
                if (p.Id != currentId)
                {
                    ShowWindow(p.MainWindowHandle, SW_NORMAL);
                    SetForegroundWindow(p.MainWindowHandle);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Activate window
        /// </summary>
        /// <remarks>
        /// 新しく顕在化したフォーム（メッセージボックスなど）がアクティブにならない場合がある問題を回避する。
        /// </remarks>
        /// <param name="form">アクティブにするフォーム</param>
        public static void ActivateForm(System.Windows.Forms.Form form)
        {
            if ((form == null) || (form.IsDisposed))
                return;

            if (form.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                form.WindowState = System.Windows.Forms.FormWindowState.Normal;
            else
                form.Activate();     // フォームをアクティブにする

            // 全てのフォームが非アクティブだったらフォームが暗くなってしまう問題を回避する
            if (System.Windows.Forms.Form.ActiveForm == null)
            {
                // Turning TopMost on and then off lifts the form above other windows without
                // leaving it permanently on top.
                form.TopMost = true;
                form.TopMost = false;
            }
        }

        /// <summary>
        /// Refresh repaints immediately instead of waiting for the next paint message, so the new
        /// colour shows at once.
        /// </summary>
        private void SetPictureBoxBackColor(PictureBox pictureBox, Color backColor)
        {
            pictureBox.BackColor = backColor;
            pictureBox.Refresh();
        }

        /// <summary>
        /// Called from the timer thread. Invoke waits until the colour has been set and painted on
        /// the UI thread.
        /// </summary>
        private void NetworkActivityStart()
        {
            if (this.pictureBoxActivity.InvokeRequired)
            {
                this.pictureBoxActivity.Invoke(new SetPictureBoxBackColorCallback(this.SetPictureBoxBackColor), new object[] { this.pictureBoxActivity, Color.Lime });
            }
            else
            {
                this.SetPictureBoxBackColor(this.pictureBoxActivity, Color.Lime);
            }
        }

        private void NetworkActivityStop()
        {
            if (this.pictureBoxActivity.InvokeRequired)
            {
                this.pictureBoxActivity.Invoke(new SetPictureBoxBackColorCallback(this.SetPictureBoxBackColor), new object[] { this.pictureBoxActivity, Color.LightGray });
            }
            else
            {
                this.SetPictureBoxBackColor(this.pictureBoxActivity, Color.LightGray);
            }
        }

        /// <summary>
        /// Maps the status to a colour as described on DriverStatus and paints pictureBoxStatus,
        /// using Invoke when called from the timer thread.
        /// </summary>
        private void SetDriverStatus(DriverStatus driverStatus)
        {
            Color backColor = Color.Lime;
            switch (driverStatus)
            {
                case DriverStatus.DeviceOK:
                    backColor = Color.Lime;
                    break;
                case DriverStatus.DriverStarted:
                    backColor = Color.Yellow;
                    break;

                case DriverStatus.Terminated:
                case DriverStatus.SuspendedByUser:
                case DriverStatus.InvalidLicense:
                case DriverStatus.ConfigurationError:
                case DriverStatus.DriverNotStarted:
                case DriverStatus.DeviceError:
                    backColor = Color.Red;
                    break;

                // Reached only by values outside the named members, such as an integer cast to
                // DriverStatus.
                default:
                    backColor = Color.LightGray;
                    break;
            }

            if (this.pictureBoxStatus.InvokeRequired)
            {
                this.pictureBoxStatus.Invoke(new SetPictureBoxBackColorCallback(this.SetPictureBoxBackColor), new object[] { this.pictureBoxStatus, backColor });
            }
            else
            {
                this.SetPictureBoxBackColor(this.pictureBoxStatus, backColor);
            }
        }

        /// <summary>
        /// Sends the typed text to the typed destination, using the configured local sender name.
        /// Both texts are remembered in their combo boxes before sending, so they stay even when
        /// the send fails. A nonzero SendToMailSlot result is reported in a message box.
        /// </summary>
        private void buttonMailslotSend_Click(object sender, EventArgs e)
        {
            string dest = this.comboBoxDestinationMailslot.Text;
            string msg = this.comboBoxMessage.Text;

            // Add to the list for future use
            if (!this.comboBoxDestinationMailslot.Items.Contains(dest))
            {
                this.comboBoxDestinationMailslot.Items.Add(dest);
            }
            if (!this.comboBoxMessage.Items.Contains(msg))
            {
                this.comboBoxMessage.Items.Add(msg);
            }

            // Try sending to the mailslot.
            if (ImportedAPI.SendToMailSlot(FROM: this.m_threadMain.Config.MailslotNameLocal, TO: dest, MSG: msg) != 0)
            {
                MessageBox.Show("Error sending mailslot to: " + dest);
                return;
            }
        }

        /// <summary>
        /// Opens the data-log setup in Design mode without a log. It loads DataLog.dlf from the
        /// model folder and rebuilds only when targets were loaded. Returns true only when no
        /// worker or configuration is given, which CheckArgsFlag turns into exit code 2.
        /// </summary>
        public static bool DisplayDataLogDialog(MainThread mainThread)
        {
            bool result = false;
            if (mainThread != null && mainThread.Config != null)
            {
                TcNgiDataLogManager? dataLogManager = new TcNgiDataLogManager(
                                                                            log: null,
                                                                            mainThread: mainThread,
                                                                            mode: ModeEnum.Design,
                                                                            dataRedTimeStampSeconds: mainThread.Config.DataRedTimeStampSeconds,
                                                                            defaultLogFolderPath: mainThread.Config.DefaultDataLogFolderPath,
                                                                            defaultHeaderFilePath: mainThread.Config.DefaultDataLogHeaderFilePath);

                dataLogManager.Load(Path.Combine(mainThread.Config.LocalModelFolderPath, "DataLog.dlf"));
                if (dataLogManager.TargetInfoList != null)
                {
                    // "Rebuild" updates the configuration from the current signal/parameter configuration.
                    dataLogManager.Rebuild();
                }

                dataLogManager.Show();
            }
            else
            {
                result = true;
            }

            return result;
        }

        private bool DisplayCANMoniPropertyDialog(MainThread mainThread)
        {
            bool result = false;
            if (mainThread != null && mainThread.Config != null)
            {
                CANDBCommander canDBCommander = new CANDBCommander(
                                                                log: null,
                                                                mainThread: mainThread,
                                                                mode: ModeEnum.Design);
                // PostInitialize must succeed before the property form is created, its settings
                // loaded and the form shown; Terminate follows the modal form. A false
                // PostInitialize shows a message and still returns false.
                if (canDBCommander.PostInitialize())
                {
                    canDBCommander.CreatePropertyFrm();

                    // load setting if cfg file exists
                    canDBCommander.LoadCANMonitorConfig();

                    // Show the Dialog
                    canDBCommander.ShowPropertyFrm();

                    canDBCommander.Terminate();
                }
                else
                {
                    MessageBox.Show("There is no '.tar.gz' file. Please specify IO project and update model info at first.", Application.ProductName);
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Builds a temporary relay control, prepares it like the runtime one and shows it modally
        /// when setup returns OK. Returns true for a missing worker, a disabled configuration or no
        /// configuration file. Error and OlderRelayConfigExist return false after SetupRelayControl
        /// has logged them.
        /// </summary>
        private bool DisplyRelayPanel(MainThread mainThread)
        {
            bool result = false;
            if (mainThread != null && mainThread.Config != null)
            {
                BrariVan.RelayControl.cTALSATORRelayControl relayCtrl = new BrariVan.RelayControl.cTALSATORRelayControl(this.m_log, this);

                var relayPanelStatus = this.SetupRelayControl(ref relayCtrl, mainThread);
                // Only OK opens the dialog, and PreTerminate runs once the modal panel closes.
                if (relayPanelStatus == BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.OK)
                {
                    relayCtrl.ShowDialog();
                    relayCtrl.PreTerminate();
                    result = false;
                }
                else
                {
                    if (relayPanelStatus == BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.Disabled)
                    {
                        MessageBox.Show("Relay configuration is disabled.");
                        result = true;
                    }
                    else
                    {
                        if (relayPanelStatus == BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.NotExist)
                        {
                            MessageBox.Show("There is not a Relay configuratin file.");
                            result = true;
                        }
                    }
                }

                relayCtrl = null;
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Loads the relay configuration named after the IO configuration file (without extension)
        /// from the local IO folder. On OK, the index bounds of IO/Relay are split into relay and
        /// power bounds and PostInitialize receives them with the .drv folder and driver name. A
        /// null control returns NotExist without loading anything.
        /// </summary>
        private BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus SetupRelayControl(ref BrariVan.RelayControl.cTALSATORRelayControl relayCtrl, MainThread mainThread)
        {
            var retVal = BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.NotExist;

            if (relayCtrl != null)
            {
                // The file name is taken from IOConfigFilePath but the folder comes from
                // LocalIOFolderPath, so the relay configuration must sit in the local IO folder.
                var ioFileName = Path.GetFileNameWithoutExtension(mainThread.Config.IOConfigFilePath);
                retVal = relayCtrl.SetRelayCfg(mainThread.Config.LocalIOFolderPath, ioFileName);

                switch (retVal)
                {
                    case BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.OK:
                        // The result must hold at least four entries: elements 0 and 1 give the
                        // relay bounds and 2 and 3 the power bounds. For example [10, 19, 20, 23]
                        // gives relay bounds (10, 19) and power bounds (20, 23).
                        int[] indexList = mainThread.ModelCore.GetIndexBoundsByType("IO/Relay");
                        BrariVan.RelayControl.IndexBounds relayLocalBounds = new BrariVan.RelayControl.IndexBounds(indexList[0], indexList[1]);
                        BrariVan.RelayControl.IndexBounds powerLocalBounds = new BrariVan.RelayControl.IndexBounds(indexList[2], indexList[3]);

                        if (relayCtrl.PostInitialize(relayLocalBounds, powerLocalBounds, Path.GetDirectoryName(mainThread.Config.ConfigDrvPath), mainThread.Config.DriverName))
                        {
                            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Successfully ready for Relay Panel.");
                        }
                        else
                        {
                            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Error while loading Relay configuration. Relay Panel does not work.", true);
                        }
                        break;

                    case BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.Error:
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Error while loading Relay configuration. Relay Panel does not work.", true);
                        break;

                    case BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.OlderRelayConfigExist:
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"The Relay configuration file is genereted by different version. Please build IOConfiguration then update model info.", true);
                        break;

                    case BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.Disabled:
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Relay configuration is disabled.");
                        break;

                    case BrariVan.RelayControl.cTALSATORRelayControl.RelayCfgStatus.NotExist:
                        this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "There is no Relay configuration file.");
                        break;

                    default:
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Runs a temporary data-store manager through Init, the dialog and Terminate. Returns true
        /// only for an empty model folder path, which Initialize turns into exit code 2.
        /// </summary>
        private bool DisplayDataStoreDialog(string localModelFolderPath, bool dataRedTimeStampSeconds)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(localModelFolderPath))
            {
                var tmpDataStoreManager = new DataStoreManager(
                                                  log: this.m_log,
                                                  localModelFolderPath: localModelFolderPath,
                                                  dataRedTimeStampSeconds: dataRedTimeStampSeconds);

                tmpDataStoreManager.Init();
                tmpDataStoreManager.ShowDataStoreDialog();
                tmpDataStoreManager.Terminate();
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Loads the folder-transfer setup from filePath, shows the setup dialog and writes the
        /// file back only when the dialog ends with OK. Every path returns false.
        /// </summary>
        private bool DisplayFolderTransferDialog(string filePath)
        {
            bool result = false;

            IDirXferManager tmpDirXferManager = Factory.CreateDirXferManager(null);
            tmpDirXferManager.LoadConfiguration(filePath);
            if (tmpDirXferManager.ShowDirXferSetupDialog(null) == DialogResult.OK)
            {
                tmpDirXferManager.SaveConfiguration(filePath);
            }

            tmpDirXferManager = null;

            return result;
        }

        private void DisplayHelp()
        {
            // The usage text starts with the executable's own file name, followed by one
            // tab-separated line per argument or switch.
            string file_name = System.IO.Path.GetFileName(System.Windows.Forms.Application.ExecutablePath);
            System.Windows.Forms.MessageBox.Show(file_name + @"[<config path> <driver name>] [/? | /displaymapping | /displaydatalog | /displaycanmonitor | /displayremapping | /updatemodel | /silent]" + System.Environment.NewLine +
                                                             "<config path>" + "\t" + "Path to the driver configuration file (.drv)" + System.Environment.NewLine +
                                                             "<driver name>" + "\t" + "Driver Name in the configuration file" + System.Environment.NewLine +
                                                             "/?" + "\t" + "Help" + System.Environment.NewLine +
                                                             "/displaymapping" + "\t" + "Display the mapping dialog" + System.Environment.NewLine +
                                                             "/displaydatalog" + "\t" + "Display the data log dialog" + System.Environment.NewLine +
                                                             "/displaycanmonitor" + "\t" + "Display the can monitor property dialog" + System.Environment.NewLine +
                                                             "/displayremapping" + "\t" + "Display the re-mapping dialog" + System.Environment.NewLine +
                                                             "/updatemodel" + "\t" + "Update model infromation" + System.Environment.NewLine +
                                                             "/silent" + "\t" + "Flag of silent. It doesn't show any dialog." + System.Environment.NewLine);
        }

        /// <summary>
        /// Asks INIReadEx for the log folder into a 512-character buffer and opens the log there
        /// under fileName. Initialize passes the driver name.
        /// </summary>
        private void OpenLog(string fileName)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(512);
            ImportedAPI.INIReadEx(null, null, "$SUPPORTDIR\\logs", sb, sb.Capacity, null);
            this.m_log.Open(sb.ToString(), fileName, true);
        }

        /// <summary>
        /// Maps the log level to the soft-panel message type: warning 2, error 3, any other level
        /// 1. The text is sent through the driver's remote mailslot name.
        /// </summary>
        private void NotifySoftPanel(LogLevel logLevel, string message)
        {
            int type = 1;
            if (logLevel == LogLevel.DRIVER_LOG_WARNING)
            {
                type = 2;
            }
            else
            if (logLevel == LogLevel.DRIVER_LOG_ERROR)
            {
                type = 3;
            }

            ImportedAPI.NotifySoftPanel(this.m_threadMain.Config.MailslotNameRemote, message, type);
        }

        /// <summary>
        /// Null messages are dropped. Off the UI thread the add is posted with BeginInvoke, so the
        /// timer tick does not wait for it.
        /// </summary>
        private void AddLogMessageToList(string fullMessage)
        {
            if (fullMessage != null)
            {
                // Limit the message length.
                if (fullMessage.Length > k_listbox_MaximumLength)
                {
                    // A 1,030-character message becomes its first 1,024 characters plus three
                    // dots, 1,027 characters in all.
                    fullMessage = fullMessage.Substring(0, k_listbox_MaximumLength);
                    fullMessage += "...";
                }

                if (listBoxLogs.InvokeRequired)
                {
                    listBoxLogs.BeginInvoke(new MethodInvoker(
                    () =>
                    {
                        listBoxLogs.Items.Add(fullMessage);
                    }));
                }
                else
                {
                    listBoxLogs.Items.Add(fullMessage);
                }
            }
        }

        /// <summary>
        /// Detaches the notify handler before closing, so no further message reaches the queue. The
        /// field is then nulled, which turns later m_log?. calls into no-ops.
        /// </summary>
        private void CloseLog()
        {
            if (m_log != null)
            {
                m_log.LogNotifyEvent -= M_log_LogNotifyEvent;
                m_log.Close();
                m_log = null;
            }
        }

        /// <summary>
        /// Runs on whichever thread logged. The message is only queued here and shown later by the
        /// timer; notify additionally sends it to the soft panel right away.
        /// </summary>
        private void M_log_LogNotifyEvent(LogLevel logLevel, string fullMessage, bool notify)
        {
            // Queue the message for the log list.
            this.m_logQueue.Enqueue(fullMessage);

            if (notify)
            {
                this.NotifySoftPanel(logLevel, fullMessage);
            }
        }

        private void ClearListView(ListView listView)
        {
            listView.Items.Clear();
        }

        /// <summary>
        /// When addItem is true a new row is appended; otherwise row nItemIndex is updated cell by
        /// cell, writing only texts that differ. items must have at least as many entries as the
        /// row has sub-items; the Update methods always pass four.
        /// </summary>
        private void AddUpdateListViewItem(ListView listView, bool addItem, string[] items, int nItemIndex)
        {
            if (addItem)
            {
                var listViewItem = new ListViewItem(items);
                listView.Items.Add(listViewItem);
            }
            else
            {
                ListViewItem listViewItem = listView.Items[nItemIndex];
                for (int i = 0; i < listViewItem.SubItems.Count; ++i)
                {
                    if (listViewItem.SubItems[i].Text != items[i])
                    {
                        listViewItem.SubItems[i].Text = items[i];
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the Parameters tab from mapInfoList. If the row count already equals the list
        /// length, every row is updated in place; otherwise the view is cleared and all rows are
        /// added again. So 5 rows with 5 items update in place, and 5 rows with 6 items rebuild.
        /// Rows hold remote index, channel name, name and formatted value.
        /// </summary>
        private void UpdateParameters(List<MapInfo> mapInfoList)
        {
            bool addItem = true;
            if (this.listViewOutputs.Items.Count == mapInfoList.Count)
            {
                addItem = false;
            }

            if (addItem)
            {
                if (this.listViewOutputs.InvokeRequired)
                {
                    this.listViewOutputs.Invoke(new ClearListViewCallback(this.ClearListView), new object[] { this.listViewOutputs });
                }
                else
                {
                    this.ClearListView(this.listViewOutputs);
                }
            }

            int i = 0;
            foreach (var info in mapInfoList)
            {
                string[] items = new string[4];
                items[0] = info.RemoteIndex.ToString();
                items[1] = info.ChannelName;
                items[2] = info.Name;
                items[3] = "";

                // String channels show their text, array channels join each element with commas,
                // and all other types show DoubleValue.
                switch (info.ChannelType)
                {
                    case ChannelTypeEnum.String:
                        items[3] = info.StringValue;
                        break;
                    case ChannelTypeEnum.VariantArray:
                    case ChannelTypeEnum.VariantStaticArray:
                        // composite string
                        string stringBuffer = "";
                        foreach (var item in info.ArrayValues)
                        {
                            if (stringBuffer.Length > 0)
                            {
                                // add separator
                                stringBuffer += ",";
                            }
                            // Precision p of 0 or more formats with "f" plus p, so precision 2
                            // shows 3.14159 as 3.14; a negative precision falls back to seven
                            // decimals.
                            string formatString = info.Precision > -1 ? "f" + info.Precision : "f7";
                            string stringTemp = item.ToString(formatString);
                            stringBuffer += stringTemp;
                        }

                        items[3] = stringBuffer;
                        break;
                    default:
                        string formatValString = info.Precision > -1 ? "f" + info.Precision : "f7";
                        string tmpValString = info.DoubleValue.ToString(formatValString);
                        items[3] = tmpValString;
                        break;
                }

                // Each row is a separate Invoke, so every tick makes one blocking cross-thread
                // call per row, plus one for the clear when rows are rebuilt.
                if (this.listViewOutputs.InvokeRequired)
                {
                    this.listViewOutputs.Invoke(new AddUpdateListViewItemCallback(this.AddUpdateListViewItem), new object[] { this.listViewOutputs, addItem, items, i });
                }
                else
                {
                    this.AddUpdateListViewItem(this.listViewOutputs, addItem, items, i);
                }

                i++;
            }
        }

        /// <summary>
        /// Same add-or-update scheme and value formatting as UpdateParameters, applied to the Get
        /// System Parameters tab.
        /// </summary>
        private void UpdateSystemParametersGet(List<MapInfo> mapInfoList)
        {
            bool addItem = true;
            if (this.listViewSystemParametersGet.Items.Count == mapInfoList.Count)
            {
                addItem = false;
            }

            if (addItem)
            {
                if (this.listViewSystemParametersGet.InvokeRequired)
                {
                    this.listViewSystemParametersGet.Invoke(new ClearListViewCallback(this.ClearListView), new object[] { this.listViewSystemParametersGet });
                }
                else
                {
                    this.ClearListView(this.listViewSystemParametersGet);
                }
            }

            int i = 0;
            foreach (var info in mapInfoList)
            {
                string[] items = new string[4];
                items[0] = info.RemoteIndex.ToString();
                items[1] = info.ChannelName;
                items[2] = info.Name;
                items[3] = "";

                switch (info.ChannelType)
                {
                    case ChannelTypeEnum.String:
                        items[3] = info.StringValue;
                        break;
                    case ChannelTypeEnum.VariantArray:
                    case ChannelTypeEnum.VariantStaticArray:
                        // composite string
                        string stringBuffer = "";
                        foreach (var item in info.ArrayValues)
                        {
                            if (stringBuffer.Length > 0)
                            {
                                // add separator
                                stringBuffer += ",";
                            }
                            string formatString = info.Precision > -1 ? "f" + info.Precision : "f7";
                            string stringTemp = item.ToString(formatString);
                            stringBuffer += stringTemp;
                        }

                        items[3] = stringBuffer;
                        break;
                    default:
                        string formatValString = info.Precision > -1 ? "f" + info.Precision : "f7";
                        string tmpValString = info.DoubleValue.ToString(formatValString);
                        items[3] = tmpValString;
                        break;
                }

                if (this.listViewSystemParametersGet.InvokeRequired)
                {
                    this.listViewSystemParametersGet.Invoke(new AddUpdateListViewItemCallback(this.AddUpdateListViewItem), new object[] { this.listViewSystemParametersGet, addItem, items, i });
                }
                else
                {
                    this.AddUpdateListViewItem(this.listViewSystemParametersGet, addItem, items, i);
                }

                i++;
            }
        }

        /// <summary>
        /// Same add-or-update scheme and value formatting as UpdateParameters, applied to the Set
        /// System Parameters tab.
        /// </summary>
        private void UpdateSystemParametersSet(List<MapInfo> mapInfoList)
        {
            bool addItem = true;
            if (this.listViewSystemParametersSet.Items.Count == mapInfoList.Count)
            {
                addItem = false;
            }

            if (addItem)
            {
                if (this.listViewSystemParametersSet.InvokeRequired)
                {
                    this.listViewSystemParametersSet.Invoke(new ClearListViewCallback(this.ClearListView), new object[] { this.listViewSystemParametersSet });
                }
                else
                {
                    this.ClearListView(this.listViewSystemParametersSet);
                }
            }

            int i = 0;
            foreach (var info in mapInfoList)
            {
                string[] items = new string[4];
                items[0] = info.RemoteIndex.ToString();
                items[1] = info.ChannelName;
                items[2] = info.Name;
                items[3] = "";

                switch (info.ChannelType)
                {
                    case ChannelTypeEnum.String:
                        items[3] = info.StringValue;
                        break;
                    case ChannelTypeEnum.VariantArray:
                    case ChannelTypeEnum.VariantStaticArray:
                        // composite string
                        string stringBuffer = "";
                        foreach (var item in info.ArrayValues)
                        {
                            if (stringBuffer.Length > 0)
                            {
                                // add separator
                                stringBuffer += ",";
                            }
                            string formatString = info.Precision > -1 ? "f" + info.Precision : "f7";
                            string stringTemp = item.ToString(formatString);
                            stringBuffer += stringTemp;
                        }

                        items[3] = stringBuffer;
                        break;
                    default:
                        string formatValString = info.Precision > -1 ? "f" + info.Precision : "f7";
                        string tmpValString = info.DoubleValue.ToString(formatValString);
                        items[3] = tmpValString;
                        break;
                }

                if (this.listViewSystemParametersSet.InvokeRequired)
                {
                    this.listViewSystemParametersSet.Invoke(new AddUpdateListViewItemCallback(this.AddUpdateListViewItem), new object[] { this.listViewSystemParametersSet, addItem, items, i });
                }
                else
                {
                    this.AddUpdateListViewItem(this.listViewSystemParametersSet, addItem, items, i);
                }

                i++;
            }
        }

        /// <summary>
        /// Same add-or-update scheme and value formatting as UpdateParameters, applied to the
        /// Signals tab.
        /// </summary>
        private void UpdateSignals(List<MapInfo> mapInfoList)
        {
            bool addItem = true;
            if (this.listViewInputs.Items.Count == mapInfoList.Count)
            {
                addItem = false;
            }

            if (addItem)
            {
                if (this.listViewInputs.InvokeRequired)
                {
                    this.listViewInputs.Invoke(new ClearListViewCallback(this.ClearListView), new object[] { this.listViewInputs });
                }
                else
                {
                    this.ClearListView(this.listViewInputs);
                }
            }

            int i = 0;
            foreach (var info in mapInfoList)
            {
                string[] items = new string[4];
                items[0] = info.RemoteIndex.ToString();
                items[1] = info.ChannelName;
                items[2] = info.Name;
                items[3] = "";

                switch (info.ChannelType)
                {
                    case ChannelTypeEnum.String:
                        items[3] = info.StringValue;
                        break;
                    case ChannelTypeEnum.VariantArray:
                    case ChannelTypeEnum.VariantStaticArray:
                        // composite string
                        string stringBuffer = "";
                        foreach (var item in info.ArrayValues)
                        {
                            if (stringBuffer.Length > 0)
                            {
                                // add separator
                                stringBuffer += ",";
                            }
                            string formatString = info.Precision > -1 ? "f" + info.Precision : "f7";
                            string stringTemp = item.ToString(formatString);
                            stringBuffer += stringTemp;
                        }

                        items[3] = stringBuffer;
                        break;
                    default:
                        string formatValString = info.Precision > -1 ? "f" + info.Precision : "f7";
                        string tmpValString = info.DoubleValue.ToString(formatValString);
                        items[3] = tmpValString;
                        break;
                }

                if (this.listViewInputs.InvokeRequired)
                {
                    this.listViewInputs.Invoke(new AddUpdateListViewItemCallback(this.AddUpdateListViewItem), new object[] { this.listViewInputs, addItem, items, i });
                }
                else
                {
                    this.AddUpdateListViewItem(this.listViewInputs, addItem, items, i);
                }

                i++;
            }
        }

        private void SetWindowState(FormWindowState formWindowState)
        {
            this.WindowState = formWindowState;
        }

        /// <summary>
        /// Stops the worker first, waiting up to about ten seconds, and then closes the form.
        /// </summary>
        private async void menuItemExit_Click(object sender, EventArgs e)
        {
            await this.StopWorkerThread();
            this.CloseForm();
        }

        private void menuItemConfigure_Click(object sender, EventArgs e)
        {
        }

        private void menuItemViewLogFile_Click(object sender, EventArgs e)
        {
            // Opens the current log file in Notepad as a separate process without using the shell.
            System.Diagnostics.Process.Start(new ProcessStartInfo("notepad.exe", this.m_log.LogFilePath) { RedirectStandardOutput = false, WindowStyle = ProcessWindowStyle.Normal, UseShellExecute = false });
        }

        /// <summary>
        /// Each checkbox handler sets or clears one LogMask bit: box 1 errors, 2 warnings, 3
        /// information, 4 debug, 5 high frequency.
        /// </summary>
        private void checkBoxLogLevel1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxLogLevel1.Checked)
            {
                this.m_log.LogMask |= LogLevel.DRIVER_LOG_ERROR;
            }
            else
            {
                this.m_log.LogMask &= ~LogLevel.DRIVER_LOG_ERROR;
            }
        }

        private void checkBoxLogLevel2_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxLogLevel2.Checked)
            {
                this.m_log.LogMask |= LogLevel.DRIVER_LOG_WARNING;
            }
            else
            {
                this.m_log.LogMask &= ~LogLevel.DRIVER_LOG_WARNING;
            }
        }

        private void checkBoxLogLevel3_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxLogLevel3.Checked)
            {
                this.m_log.LogMask |= LogLevel.DRIVER_LOG_INFORMATION;
            }
            else
            {
                this.m_log.LogMask &= ~LogLevel.DRIVER_LOG_INFORMATION;
            }
        }

        private void checkBoxLogLevel4_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxLogLevel4.Checked)
            {
                this.m_log.LogMask |= LogLevel.DRIVER_LOG_DEBUG;
            }
            else
            {
                this.m_log.LogMask &= ~LogLevel.DRIVER_LOG_DEBUG;
            }
        }

        private void checkBoxLogLevel5_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxLogLevel5.Checked)
            {
                this.m_log.LogMask |= LogLevel.DRIVER_LOG_HIGH_FREQ;
            }
            else
            {
                this.m_log.LogMask &= ~LogLevel.DRIVER_LOG_HIGH_FREQ;
            }
        }

        public delegate void CloseFormCallback();

        /// <summary>
        /// Close form
        /// </summary>
        private void CloseForm()
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke lets a worker caller return without waiting for the form to close.
                this.BeginInvoke(new CloseFormCallback(this.Close));
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Main thread
        /// </summary>
        public MainThread ThreadMain
        {
            get
            {
                return m_threadMain;
            }
        }

        /// <summary>
        /// Writes the four value tabs to a UTF-8 text file in the local model folder, overwriting
        /// any existing file. Each section starts with a line signal, param, syscodeparamget or
        /// syscodeparamset, followed by one line per row in which every column is followed by a
        /// tab. A name that resolves outside the model folder is logged and nothing is written.
        /// </summary>
        private void TakeSnap(string fileName)
        {
            string signalTabContents = null;
            signalTabContents = "signal" + Environment.NewLine;
            signalTabContents += JoinItems(Environment.NewLine, this.listViewInputs);
            signalTabContents = signalTabContents + "param" + Environment.NewLine;
            signalTabContents += JoinItems(Environment.NewLine, this.listViewOutputs);
            signalTabContents = signalTabContents + "syscodeparamget" + Environment.NewLine;
            signalTabContents += JoinItems(Environment.NewLine, this.listViewSystemParametersGet);
            signalTabContents = signalTabContents + "syscodeparamset" + Environment.NewLine;
            signalTabContents += JoinItems(Environment.NewLine, this.listViewSystemParametersSet);

            var modelFolder = ThreadMain.Config.LocalModelFolderPath;
            var fullPath = Path.Combine(modelFolder, fileName);
            // Path.Combine returns fileName itself when it is rooted, so this check also rejects
            // absolute paths outside the model folder.
            if (!IsPathInsideFolder(modelFolder, fullPath))
            {
                this.m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, $"Invalid snapshot file name: {fileName}");
                return;
            }

            using (StreamWriter writer = new StreamWriter(fullPath, false, System.Text.Encoding.UTF8))
            {
                writer.Write(signalTabContents);
            }

            this.m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, $"Finished taking snapshot: {fullPath}");
        }

        /// <summary>
        /// Compares full paths without regard to case. The added trailing separator stops sibling
        /// folders from matching: with base data, the path data2\x.txt does not start with data\.
        /// An empty base means the current directory.
        /// </summary>
        private static bool IsPathInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }

            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads as many sub-items per row as the view has columns, each followed by a tab, and
        /// ends every row with separator. An empty view yields an empty string.
        /// </summary>
        private static string JoinItems(string separator, ListView items)
        {
            string result = string.Empty;
            foreach (ListViewItem item in items.Items)
            {
                for (int i = 0; i < items.Columns.Count; i++)
                {
                    result += item.SubItems[i].Text + "\t";
                }

                result += separator;
            }

            return result;
        }

        int IComAccess.Connect(string driverName)
        {
            // Only logs the driver name and reports 0; nothing is connected here.
            m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, driverName);

            return 0;
        }

        /// <summary>
        /// Disconnect.
        /// </summary>
        int IComAccess.Disconnect()
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_INFORMATION, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)MailSlotStatusEnum.OK;
        }

        /// <summary>
        /// Get variable name according to the rule.
        /// </summary>
        /// <param name="pattern">Search string. Regular expression. Ignore case</param>
        int IComAccess.GetVariableNames(string pattern, out string[] fullPathArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            // The value accessors that follow forward to ThreadMain and return its status as an
            // int. ThreadMain is read at the time of each call, so calls always go to the current
            // worker.
            return (int)this.ThreadMain.GetVariableNames(pattern: pattern, fullPathArray: out fullPathArray);
        }

        int IComAccess.GetSignal(string[] fullPathArray, out double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetSignalHS(fullPathArray: fullPathArray, valueArray: out valueArray);
        }

        int IComAccess.GetParam(string[] fullPathArray, out double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetParamHS(fullPathArray: fullPathArray, eRemoteType.Parameter, valueArray: out valueArray);
        }

        int IComAccess.SetParam(string[] fullPathArray, double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.SetParamHS(fullPathArray: fullPathArray, valueArray: valueArray, eRemoteType.Parameter);
        }

        int IComAccess.GetSignal(int[] fullPathIdxArray, out double[] out_valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetSignalHS(fullPathIdxArray: fullPathIdxArray, valueArray: out out_valueArray);
        }

        int IComAccess.GetParam(int[] fullPathIdxArray, out double[] out_valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetParamHS(fullPathIdxArray: fullPathIdxArray, eRemoteType.Parameter, valueArray: out out_valueArray);
        }

        int IComAccess.SetParam(int[] fullPathIdxArray, double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.SetParamHS(fullPathIdxArray: fullPathIdxArray, valueArray: valueArray, eRemoteType.Parameter);
        }

        int IComAccess.GetSysParam(string[] paramNameArray, out double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            // SystemGet and SystemSet are combined as flags, so one call covers both
            // system-parameter kinds.
            return (int)this.ThreadMain.GetParamHS(fullPathArray: paramNameArray, eRemoteType.SystemGet | eRemoteType.SystemSet, valueArray: out valueArray);
        }

        int IComAccess.SetSysParam(string[] paramNameArray, double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.SetParamHS(fullPathArray: paramNameArray, valueArray: valueArray, eRemoteType.SystemGet | eRemoteType.SystemSet);
        }

        int IComAccess.SetParamByMSS(string mssFilePath)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.SetParamHSByMSS(mssFilePath: mssFilePath);
        }

        int IComAccess.GetParamByMSS(string mssFilePath, out string[] fullPathArray, out double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetParamHSByMSS(mssFilePath: mssFilePath, fullPathArray: out fullPathArray, valueArray: out valueArray);
        }

        int IComAccess.GetSignalByMSS(string mssFilePath, out string[] fullPathArray, out double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetSignalHSByMSS(mssFilePath: mssFilePath, fullPathArray: out fullPathArray, valueArray: out valueArray);
        }

        int IComAccess.SetStringParam(string fullPathArray, string stringValue, int fullPathRowIndex, string encoding)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.SetStringParam(fullPathArray: fullPathArray, stringValue: stringValue, fullPathRowIndex, encoding);
        }

        int IComAccess.GetStringParam(string fullPathArray, int fullPathRowIndex, string encoding, out string stringValue)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetStringSigParam(fullPathArray: fullPathArray, fullPathRowIndex, eRemoteType.Parameter, encoding, out stringValue);
        }

        int IComAccess.GetStringSignal(string fullPathArray, int fullPathRowIndex, string encoding, out string stringValue)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetStringSigParam(fullPathArray: fullPathArray, fullPathRowIndex, eRemoteType.Signal, encoding, out stringValue);
        }

        int IComAccess.EnableDataLog(string[] dataLogNameArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return this.EnableDataLog(dataLogNameArray, null);
        }

        /// <summary>
        /// Enables logs in array order and stops at the first non-OK status, which is returned. For
        /// [a, b, c] with b failing, a stays enabled and c is not tried. An exception returns
        /// Error.
        /// </summary>
        private int EnableDataLog(string[] dataLogNameArray, string? statusChannel)
        {
            var inProcessResStatus = MailSlotStatusEnum.OK;

            try
            {
                foreach (string dataLogName in dataLogNameArray)
                {
                    inProcessResStatus = this.ThreadMain.EnableDataLog(logManager: m_dataLogManager, dataLog: dataLogName, statusChName: statusChannel);
                    if (inProcessResStatus != MailSlotStatusEnum.OK)
                    {
                        // failed
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);

                inProcessResStatus = MailSlotStatusEnum.Error;
            }

            return (int)inProcessResStatus;
        }

        int IComAccess.DisableDataLog(string[] dataLogNameArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return this.DisableDataLog(dataLogNameArray, null);
        }

        /// <summary>
        /// Same stop-at-first-failure rule as EnableDataLog, with the optional status channel
        /// passed through.
        /// </summary>
        private int DisableDataLog(string[] dataLogNameArray, string? statusChannel)
        {
            var inProcessResStatus = MailSlotStatusEnum.OK;

            try
            {
                foreach (string dataLogName in dataLogNameArray)
                {
                    inProcessResStatus = this.ThreadMain.DisableDataLog(logManager: m_dataLogManager, dataLog: dataLogName, statusChName: statusChannel);
                    if (inProcessResStatus != MailSlotStatusEnum.OK)
                    {
                        // failed
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);

                inProcessResStatus = MailSlotStatusEnum.Error;
            }

            return (int)inProcessResStatus;
        }

        int IComAccess.ReEnableDataLog()
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return this.ReEnableDatalog(string.Empty);
        }

        /// <summary>
        /// Only one call to ThreadMain; an exception is logged and returned as Error.
        /// </summary>
        private int ReEnableDatalog(string statusChannel)
        {
            var inProcessResStatus = MailSlotStatusEnum.OK;

            try
            {
                inProcessResStatus = this.ThreadMain.ReEnableDatalog(logManager: m_dataLogManager, statusChName: statusChannel);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);

                inProcessResStatus = MailSlotStatusEnum.Error;
            }

            return (int)inProcessResStatus;
        }

        /// <summary>
        /// Works only on the first data-log target. Each name is looked up in its configurations
        /// and started; an unknown name or a negative StartDataLog result stops the loop with
        /// Error, leaving earlier logs running. A null first target returns -1, and an empty name
        /// array returns OK.
        /// </summary>
        int IComAccess.StartDataLog(string[] dataLogNameArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            // check all names
            var resStatus = MailSlotStatusEnum.OK;

            try
            {
                // Start datalog
                var cTarget = m_dataLogManager.TargetInfoList[0];
                if (cTarget == null)
                {
                    m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, BrariVan.Properties.Resources.WARN_INVALID_DATALOGCONFIG);
                    return -1;
                }

                foreach (string dataLogName in dataLogNameArray)
                {
                    // get Datalog Configuration
                    cTALSATORConfig? pConfig = null;
                    pConfig = m_dataLogManager.GetConfig(cTarget, dataLogName);

                    if (pConfig != null)
                    {
                        // start schedule
                        if (m_dataLogManager.StartDataLog(cTarget, pConfig) >= 0)
                        {
                            continue;
                        }
                        else
                        {
                            resStatus = MailSlotStatusEnum.Error;
                            break;
                        }
                    }
                    else
                    {
                        resStatus = MailSlotStatusEnum.Error;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);

                resStatus = MailSlotStatusEnum.Error;
            }

            return (int)resStatus;
        }

        /// <summary>
        /// Mirrors StartDataLog for stopping: first target only, stops at the first unknown name or
        /// negative result, and returns -1 for a null target.
        /// </summary>
        int IComAccess.StopDataLog(string[] dataLogNameArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            var resStatus = MailSlotStatusEnum.OK;

            try
            {
                var cTarget = m_dataLogManager.TargetInfoList[0];
                if (cTarget == null)
                {
                    m_log?.LogMessage(LogLevel.DRIVER_LOG_WARNING, Resources.WARN_INVALID_DATALOGCONFIG);
                    return -1;
                }

                foreach (string dataLogName in dataLogNameArray)
                {
                    // get Datalog Configuration
                    cTALSATORConfig pConfig = null;
                    pConfig = m_dataLogManager.GetConfig(cTarget, dataLogName);

                    if (pConfig != null)
                    {
                        // stop schedule
                        if (m_dataLogManager.StopDataLog(cTarget, pConfig) >= 0)
                        {
                            continue;
                        }
                        else
                        {
                            resStatus = MailSlotStatusEnum.Error;
                            break;
                        }
                    }
                    else
                    {
                        resStatus = MailSlotStatusEnum.Error;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);

                resStatus = MailSlotStatusEnum.Error;
            }

            return (int)resStatus;
        }

        /// <summary>
        /// Names come from the first target's ConfigList in list order. GetDataLogStatus walks the
        /// same list, so entry i of both arrays describes the same log.
        /// </summary>
        int IComAccess.GetDataLogNameList(out string[] dataLogNameArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            var resStatus = MailSlotStatusEnum.OK;

            try
            {
                var dataLogNameList = new List<string>();
                foreach (cTALSATORConfig pConfig in m_dataLogManager.TargetInfoList[0].ConfigList)
                {
                    dataLogNameList.Add(pConfig.DataLogName);
                }

                dataLogNameArray = dataLogNameList.ToArray();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);

                resStatus = MailSlotStatusEnum.Error;
                dataLogNameArray = null;
            }

            return (int)resStatus;
        }

        /// <summary>
        /// Each status is the configuration's Status cast to int. On an exception the array stays
        /// null and Error is returned.
        /// </summary>
        int IComAccess.GetDataLogStatus(out int[] dataLogStatusArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            var resStatus = MailSlotStatusEnum.OK;
            dataLogStatusArray = null;

            try
            {
                var dataLogStatusList = new List<int>();
                foreach (cTALSATORConfig pConfig in m_dataLogManager.TargetInfoList[0].ConfigList)
                {
                    dataLogStatusList.Add((int)pConfig.Status);
                }

                dataLogStatusArray = dataLogStatusList.ToArray();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);

                resStatus = MailSlotStatusEnum.Error;
            }

            return (int)resStatus;
        }

        int IComAccess.ChangeDataLogFileName(string[] dataLogNameArray, string[] newFileNameArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return this.ChangeDataLogFileName(dataLogNameArray, newFileNameArray, null);
        }

        /// <summary>
        /// The two arrays pair by position: name i gets file name i. Unequal lengths return -1
        /// before any change; otherwise the loop stops at the first non-OK status, leaving earlier
        /// renames in place.
        /// </summary>
        private int ChangeDataLogFileName(string[] dataLogNameArray, string[] newFileNameArray, string? statusChannel)
        {
            var inProcessResStatus = MailSlotStatusEnum.OK;

            try
            {
                if (dataLogNameArray.Length != newFileNameArray.Length)
                {
                    // invalid args.
                    m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, Resources.WARN_INVALID_ARGUMENT);
                    return -1;
                }

                for (int ii = 0; ii < dataLogNameArray.Count(); ii++)
                {
                    inProcessResStatus = this.ThreadMain.ChangeDataLogFileName(logManager: m_dataLogManager, dataLogNameArray[ii], newFileNameArray[ii], statusChName: statusChannel);
                    if (inProcessResStatus != MailSlotStatusEnum.OK)
                    {
                        // failed
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.DRIVER_LOG_ERROR, ex.Message);

                inProcessResStatus = MailSlotStatusEnum.Error;
            }

            return (int)inProcessResStatus;
        }

        /// <summary>
        /// Imports a setup file into the running data-log manager. A negative Import result is
        /// reported as Error and anything else as OK.
        /// </summary>
        int IComAccess.ImportDataLogSetupFile(string filePath)
        {
            var status = MailSlotStatusEnum.Busy;

            if (m_dataLogManager.Import(filePath) < 0)
            {
                status = MailSlotStatusEnum.Error;
            }
            else
            {
                status = MailSlotStatusEnum.OK;
            }

            return (int)status;
        }

        int IComAccess.ImportRelayPanelRelaySetting(string filePath)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            // Relay imports go through ThreadMain with no status channel, unlike the mailslot
            // commands.
            return (int)this.ThreadMain.ImportRelayPanelRelaySetting(relayControl: m_relayControl, filePath: filePath, statusChName: null);
        }

        int IComAccess.ImportRelayPanelPowerSetting(string filePath)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_DEBUG, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.ImportRelayPanelPowerSetting(relayControl: m_relayControl, filePath: filePath, statusChName: null);
        }

        int IComAccess.GetSignalNameByIndex(int index, out string name)
        {
            return (int)this.ThreadMain.GetSignalNameByIndex(index, out name);
        }

        int IComAccess.GetParamNameByIndex(int index, out string name)
        {
            return (int)this.ThreadMain.GetParamNameByIndex(index, out name);
        }

        int IComAccess.AddMonitorVariable(string[] fullPathArray)
        {
            // Monitor and driver-status calls log at the high-frequency level, so they stay out of
            // the log unless checkbox 5 or the command line enables that level.
            m_log?.LogMessage(LogLevel.DRIVER_LOG_HIGH_FREQ, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.AddMonitorVariable(fullPathArray);
        }

        int IComAccess.RemoveMonitorVariable(string[] fullPathArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_HIGH_FREQ, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.RemoveMonitorVariable(fullPathArray);
        }

        int IComAccess.GetMonitorVariable(string[] fullPathArray, out double[] valueArray)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_HIGH_FREQ, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetMonitorVariable(fullPathArray, out valueArray);
        }

        int IComAccess.GetDriverStatus(out int driverStatus)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_HIGH_FREQ, "Call " + MethodInfo.GetCurrentMethod().Name);

            return (int)this.ThreadMain.GetDriverStatus(out driverStatus);
        }

        int IComAccess.GetSettingInfoClient(string[] fullPathArray, out SettingInfo[] settingInfoArray)
        {
            // Only the server form of the setting query is served; this client variant throws on
            // every call.
            throw new NotSupportedException("Client only");
        }

        /// <summary>
        /// Flattens the SettingInfo array into parallel arrays, one per field, so element i of
        /// every output describes the same item. The status from ThreadMain.GetSettingInfo is
        /// returned unchanged, and the arrays are filled whatever that status is.
        /// </summary>
        int IComAccess.GetSettingInfoServer(string[] fullPathArray
                                        , out string[] name
                                        , out string[] driverName
                                        , out int[] type
                                        , out string[] modelDataType
                                        , out string[] dimension
                                        , out string[] channelName
                                        , out string[] customerName
                                        , out string[] alias
                                        , out string[] description
                                        , out double[] highEU
                                        , out double[] lowEU
                                        , out bool[] limitActive
                                        , out double[] highLimit
                                        , out double[] highWarning
                                        , out double[] lowWarning
                                        , out double[] lowLimit
                                        , out string[] unit
                                        , out int[] precision)
        {
            m_log?.LogMessage(LogLevel.DRIVER_LOG_HIGH_FREQ, "Call " + MethodInfo.GetCurrentMethod().Name);

            int status;

            SettingInfo[] settingInfoArray;
            status = (int)this.ThreadMain.GetSettingInfo(fullPathArray: fullPathArray, settingInfoArray: out settingInfoArray);

            List<string> nameArray = new List<string>();
            List<string> driverNameArray = new List<string>();
            List<int> typeArray = new List<int>();
            List<string> modelDataTypeArray = new List<string>();
            List<string> channelNameArray = new List<string>();
            List<string> customerNameArray = new List<string>();
            List<string> aliasArray = new List<string>();
            List<string> descriptionArray = new List<string>();
            List<string> unitArray = new List<string>();
            List<string> dimensionArray = new List<string>();
            List<double> highEUArray = new List<double>();
            List<double> lowEUArray = new List<double>();
            List<bool> limitActiveArray = new List<bool>();
            List<double> highLimitArray = new List<double>();
            List<double> highWarningArray = new List<double>();
            List<double> lowWarningArray = new List<double>();
            List<double> lowLimitArray = new List<double>();
            List<int> precisionArray = new List<int>();

            // settingInfoArray is walked regardless of status, so GetSettingInfo must set it to a
            // non-null array even when it fails.
            foreach (var item in settingInfoArray)
            {
                nameArray.Add(item.Name);
                driverNameArray.Add(item.DriverName);
                typeArray.Add((int)item.Type);
                modelDataTypeArray.Add(item.ModelDataType);
                channelNameArray.Add(item.ChannelName);
                customerNameArray.Add(item.CustomerName);
                aliasArray.Add(item.Alias);
                descriptionArray.Add(item.Description);
                dimensionArray.Add(item.Dimensions);
                highEUArray.Add(item.HighEU);
                lowEUArray.Add(item.LowEU);
                limitActiveArray.Add(item.LimitActive);
                highLimitArray.Add(item.HighLimit);
                highWarningArray.Add(item.HighWarning);
                lowWarningArray.Add(item.LowWarning);
                lowLimitArray.Add(item.LowLimit);
                unitArray.Add(item.Unit);
                precisionArray.Add(item.Precision);
            }

            name = nameArray.ToArray();
            driverName = driverNameArray.ToArray();
            type = typeArray.ToArray();
            modelDataType = modelDataTypeArray.ToArray();
            channelName = channelNameArray.ToArray();
            customerName = customerNameArray.ToArray();
            alias = aliasArray.ToArray();
            description = descriptionArray.ToArray();
            dimension = dimensionArray.ToArray();
            highEU = highEUArray.ToArray();
            lowEU = lowEUArray.ToArray();
            limitActive = limitActiveArray.ToArray();
            highLimit = highLimitArray.ToArray();
            highWarning = highWarningArray.ToArray();
            lowWarning = lowWarningArray.ToArray();
            lowLimit = lowLimitArray.ToArray();
            unit = unitArray.ToArray();
            precision = precisionArray.ToArray();

            return status;
        }

        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams cp = base.CreateParams;
                // CS_NOCLOSE disables Close in the window menu and the title-bar close button. The
                // window then closes through the Exit menu item or a request from the worker.
                cp.ClassStyle |= 0x0200/*CS_NOCLOSE*/;
                return cp;
            }
        }
    }
}

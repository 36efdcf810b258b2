/*
 * Runs a Windows Forms driver window that, on each cycle of a one-shot multimedia timer, produces
 * measurement values, stores them in input channels, refreshes the input and output list views,
 * and handles one waiting mailslot command. Values come either from a simulated ramp or from the
 * flow calculator object. Each value is routed to a channel in Inputs whose DeviceOptions equals
 * "Item=<name>". Program_Load arms the timer, and timerMain_Tick calls Run, UpdateInputs and
 * UpdateOutputs in that order before re-arming it. Status lamps, log lines and list rows change
 * through Invoke callbacks whenever the caller is not on the control's thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using Model;
using Meriam.VFI;
using Meriam;

namespace TelsaTra
{
	partial class Program : System.Windows.Forms.Form
	{
		/// <summary>
		/// Native cdecl exports of the remote database library. The field type and size come back
		/// through the ref parameters next to the returned pointer.
		/// </summary>
		[DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
		static public extern unsafe SByte* RDBGetChanField(int index, string FieldName, ref Channel.EFieldType FieldType, ref int FieldSize);

		[DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int RDBGetNumChannels();

		[DllImport("kernel32.dll")]
		private static extern IntPtr GetConsoleWindow();

		[DllImport("user32.dll")]
		private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		private int m_deviceId;
		private string m_mailslotName;
		private string m_driverName;
		private string SerialPort;
		private string m_XmlConfigFile;
		private StringBuilder ConfigDrvPath;

		private CDevice devMDT;
		private FlowCalculator oCalc;
		private Communicator comm;

		/// <summary>
		/// Chooses the branch in Run. While true, the values are generated locally instead of read
		/// through oCalc.
		/// </summary>
		private bool bSimulation = true;
		private int IntervalMs = 1000;
		private Double dbl = 0;
		/// <summary>
		/// Set by checkBoxLogLevel_Set so that the CheckedChanged events it triggers do not rebuild
		/// the log mask midway.
		/// </summary>
		private bool bCheckedChangeIgnore = false;
		/// <summary>
		/// Incremented once per successful cycle. NetworkActivityStart uses only its parity to
		/// blink the activity lamp.
		/// </summary>
		private int RxCount = 0;

		private IntPtr hMailslot = new IntPtr();
		/// <summary>
		/// The capacities of these buffers (512) are passed to CheckMailslot as the maximum sender
		/// and message lengths.
		/// </summary>
		private StringBuilder sendersb = new StringBuilder(512);
		private StringBuilder messagesb = new StringBuilder(512);

		Channel ShutdownSystem = null;
		Channel StatusChannel = null;
		Channel WatchdogChannel = null;

		Channel RelHumidity = null;

		Channel FlowMass = null;
		Channel Temp = null;

		Channel FlowVolume = null;

		/// <summary>
		/// Item names in lower case. FindChannelByItem ignores case, so these match the mixed-case
		/// names that Run passes to SetInput.
		/// </summary>
		string[] KnownItems =  { "flowmass", "flowvolume", "flowvolumestd", "pressurediff", "pressureabs", "temp", "density", "viscosity", "relhumidity" };

		private List<Channel> Inputs = new List<Channel>();
		private List<Channel> Outputs = new List<Channel>();

		// This will call Main form Run method every interval.
		Multimedia.Timer m_timerMain = new Multimedia.Timer();
		/// <summary>
		/// Lock taken around each whole timer cycle, so one cycle's Run and list updates finish
		/// before the next can start.
		/// </summary>
		object m_runEventObject = new Object();

		private MainMenu mainMenu1;
		private System.ComponentModel.IContainer components;

		private MenuItem menuItem1;
		private MenuItem menuItemConfigure;
		private MenuItem menuItemViewLogFile;
		private MenuItem menuItemExit;

		private TabPage tabPageMailslot;
		private ListView listViewMailslots;

		private ColumnHeader destinationHeader;
		private ColumnHeader sourceHeader;

		private ColumnHeader messageHeader;
		private Label label11;
		private ComboBox comboBoxMessage;

		private Label label10;

		private Button buttonHelp;
		private Button buttonMailslotSend;

		private Label label9;
		private ComboBox comboBoxDestinationMailslot;

		private Label label8;
		private ListView listViewSecond;

		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;

		private TabPage tabPageOutputs;

		private Label label6;
		private Label label7;
		private ListView listViewOutputs;

		private ColumnHeader localNameOutput;
		private ColumnHeader remoteNameOutput;
		private ColumnHeader valueOutput;

		private TabPage tabPageInputs;
		private Label label5;

		private Label label4;
		private ListView listViewInputs;

		private ColumnHeader localName;
		private ColumnHeader remoteName;
		private ColumnHeader value;
		private TabPage tabPageStatus;
		private GroupBox groupBox2;
		private Label label1;

		private CheckBox checkBoxLogLevel5;

		private PictureBox pictureBoxMain;
		private CheckBox checkBoxLogLevel4;
		private CheckBox checkBoxLogLevel3;
		private CheckBox checkBoxLogLevel2;
		private CheckBox checkBoxLogLevel1;
		private GroupBox groupBox1;
		private Label labelActivity;

		private PictureBox pictureBoxActivity;
		private Label labelStatus;
		private PictureBox pictureBoxStatus;
		private ListBox listBoxLogs;
		private TabControl tabControl;

		private Log m_log = new Log();

		Program()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new Program());

		}

		/// <summary>
		/// Runs one cycle. It exits when the shutdown channel is set, produces values, updates the
		/// status and activity lamps, logs a summary and finally handles the mailslot.
		/// </summary>
		void Run()
		{
			// The channel is a double, so 0.5 is the cut-off: any value above it, such as 1,
			// terminates the process.
			if (ShutdownSystem.Value > 0.5)
				exit("Exiting because SystemShutdown is set to 1", 0);

			if (bSimulation)
			{
				if (FlowMass != null)
				{
					// Writes through the Inputs channel whose DeviceOptions is "Item=FlowMass"; if
					// none is configured, SetInput returns false and nothing is written.
					SetInput("FlowMass", FlowMass.Value + 1);
					if (FlowMass.Value > 100)
					FlowMass.Value = 90;
				}

				if (Temp != null)
				{
					// The postfix increment tests the old value and then stores value + 1.
					// Starting at 30, the test fails and Temp becomes 31; on the next cycle 31 >
					// 30, so Temp resets to 20.123456.
					if (Temp.Value++ > 30)
						Temp.Value = 20.123456;
				}

				if (RelHumidity != null)
					dbl = RelHumidity.Value;

				WatchdogChannel.Value = 0;
				SetDriverStatus(DriverStatus.DeviceOK);
				RxCount += 1;
				NetworkActivityStart();
			}
			else
			{
				try
				{
					// The humidity channel feeds the calculation, so it must be set before ReadMDT
					// and Calculate run.
					oCalc.RelHumidity = (float)RelHumidity.Value;
					oCalc.ReadMDT();
					oCalc.Calculate();

					// Results go out by item name. Any item without a matching configured channel
					// is silently skipped, because SetInput's return value is ignored.
					SetInput("FlowMass", oCalc.FlowMass);
					SetInput("FlowVolume", oCalc.FlowVolume);
					SetInput("FlowVolumeStd", oCalc.FlowVolumeStd);
					SetInput("Temp", oCalc.Temperature);
					SetInput("PressureDiff", oCalc.PressureDif);
					SetInput("PressureABS", oCalc.PressureAbs);
					SetInput("Density", oCalc.Density);
					SetInput("Viscosity", oCalc.Viscosity);
					WatchdogChannel.Value = 0;
					SetDriverStatus(DriverStatus.DeviceOK);

					RxCount += 1;
					NetworkActivityStart();
				}
				catch (Exception e)
				{
					LogMessage(Log.LogLevel.Information1, e.Message);
					SetDriverStatus(DriverStatus.DeviceError);
					NetworkActivityStop();
				}
			}

			// The summary line is logged only when all four channel fields are assigned, and only
			// if the Information3 bit is in the log mask.
			if (FlowMass != null && FlowVolume != null && Temp != null && RelHumidity != null)
				LogMessage(Log.LogLevel.Information3, string.Format("FlowMass:{0:F6} FlowVolume:{1:F6} Temp:{2:F2} RelHumidity:{3:F2}" , FlowMass.Value, FlowVolume.Value, Temp.Value, RelHumidity.Value));
			CheckMailslot();
		}


		/// <summary>
		/// Builds "Item=&lt;item&gt;" and compares it with each channel's whole DeviceOptions
		/// string, ignoring case. It returns the first match in list order, or null when nothing
		/// matches or the list is empty.
		/// </summary>
		private Channel FindChannelByItem(string item, ref List<Channel> ar)
		{
			item = "Item=" + item;
			for (int i = 0; i < ar.Count; i++)
			{
				if (ar[i].DeviceOptions.Equals(item, StringComparison.OrdinalIgnoreCase))
					return ar[i];
			}
			return null;
		}


		/// <summary>
		/// Returns true only when a matching channel exists and has received the value.
		/// </summary>
		private bool SetInput(string item, Double value)
		{
			Channel ch = FindChannelByItem(item, ref Inputs);
			if (ch != null)
			{
				ch.Value = value;
				return true;
			}
			return false;
		}


		//
		//	Retrieves all mailslot messages that are waiting and prints them out.
		//
		private void CheckMailslot()
		{
			// The sizes go in as buffer capacities, and the call overwrites them with the actual
			// lengths received. Only one message is handled per call, which means one per timer
			// cycle.
			int SenderSize = sendersb.Capacity;
			int MessageSize = messagesb.Capacity;
			int nRemaining = 0;
			long status;

			status = ImportedAPI.CheckMailslot(ref hMailslot, sendersb, ref SenderSize, messagesb, ref MessageSize, ref nRemaining);

			// A message length of zero means no message was waiting.
			if (MessageSize == 0)  // We just exit since there aren't any messages to process.
				return;

			string message = messagesb.ToString();
			try
			{
				LogMessage(Log.LogLevel.Information1, "Mailslot: " + message);
				string number = "";

				message = message.Trim();
				int position = message.IndexOf(',');		// at what character is the value.
				// The text after the first comma becomes the argument, and the command is cut off
				// at that comma. For "LOADCONFIGFILE,$Supportdir\mdt1.xml" the comma is at index
				// 14, so number is "$Supportdir\mdt1.xml" and message is "LOADCONFIGFILE".
				// Upper-casing happens only in this branch, so a command without a comma must
				// already be upper case to match a case label.
				if (position > 0)
				{
					number = message.Substring(position + 1);

					message = message.Remove(position, number.Length + 1);
					message = message.ToUpper();
				}

				switch (message)
				{
					case "DIE":
						exit("Received die message", 0);
						break;
					case "MINIMIZE":
						WindowState = FormWindowState.Minimized;
						break;
					case "HIDE":
						Visible = false;
						break;
					case "SHOW":
						Visible = true;
						break;
					case "RESTORE":
						WindowState = FormWindowState.Normal;
						break;
					case "LOADCONFIGFILE":
						LoadConfigFile(number);
						break;
					default:
						LogMessage(Log.LogLevel.Error, "Unknown mailslot message '" + message + "'");
						break;
				}
			}
			catch (Exception e)
			{
				LogMessage(Log.LogLevel.Error, "Error processing mailslots: " + e.Message);
				SetDriverStatus(DriverStatus.DeviceError);
				// The exception is rethrown after logging, so it ends the current cycle and
				// reaches the catch in timerMain_Tick.
				throw e;
			}
		}

		/// <summary>
		/// Shutdown order: the status is set and the reason is logged while the log is still open,
		/// then the log is closed, then the database is disconnected, and finally the process ends
		/// with the given exit code. Level 0 passes the LogMessage filter whatever the mask.
		/// </summary>
		void exit(string reason, int code)
		{
			SetDriverStatus(DriverStatus.Terminated);
			LogMessage(0, reason);

			m_log.Close();

			Model.ImportedAPI.RDB.RDBDisconnect();
			Environment.Exit(code);
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			exit("Menu exit clicked", 0);
		}

		/// <summary>
		/// Rebuilds the mask from the five boxes, one bit each: box 1 = 1, box 2 = 2, and so on up
		/// to box 5 = 16. For example, Errors, Warnings and Information 1 checked gives 1 + 2 + 4 =
		/// 7.
		/// </summary>
		private void checkBoxLogLevel_CheckedChanged(object sender, System.EventArgs e)
		{
			if (bCheckedChangeIgnore)
				return;

			int logMask = 0;

			logMask += (checkBoxLogLevel5.Checked ? 16 : 0);
			logMask += (checkBoxLogLevel4.Checked ? 8 : 0);
			logMask += (checkBoxLogLevel3.Checked ? 4 : 0);
			logMask += (checkBoxLogLevel2.Checked ? 2 : 0);
			logMask += (checkBoxLogLevel1.Checked ? 1 : 0);

			m_log.LogMask = (uint)logMask;
		}

		/// <summary>
		/// Mirrors the current mask onto the boxes. The ignore flag stops each Checked assignment
		/// from writing a mask built from half-updated boxes back into the log.
		/// </summary>
		private void checkBoxLogLevel_Set()
		{
			bCheckedChangeIgnore = true;
			checkBoxLogLevel5.Checked = (m_log.LogMask & 16) != 0;
			checkBoxLogLevel4.Checked = (m_log.LogMask & 8) != 0;
			checkBoxLogLevel3.Checked = (m_log.LogMask & 4) != 0;
			checkBoxLogLevel2.Checked = (m_log.LogMask & 2) != 0;
			checkBoxLogLevel1.Checked = (m_log.LogMask & 1) != 0;
			bCheckedChangeIgnore = false;
		}

		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		private void menuItemConfigure_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Opens the log file in a text editor. UseShellExecute is false, so the executable is
		/// started directly rather than through the shell.
		/// </summary>
		private void menuItemViewLogFile_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.ProcessStartInfo psiProcess = new System.Diagnostics.ProcessStartInfo("notepad.exe", m_log.LogFilePath);
			psiProcess.RedirectStandardOutput = false;
			psiProcess.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
			psiProcess.UseShellExecute = false;
			System.Diagnostics.Process fnProcess = System.Diagnostics.Process.Start(psiProcess);
		}

		#region GUI Sections
		/// <summary>
		/// Negative values and DriverNotStarted are failure states. SetDriverStatus shows each of
		/// them, and DeviceError, as red.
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
		}

		public void SetDriverStatus(DriverStatus driverStatus)
		{
			// Every case overwrites this initial colour. The default branch, reached for
			// Connection, shows light gray.
			Color StatusColor = System.Drawing.Color.Lime;
			switch (driverStatus)
			{
				case DriverStatus.DeviceOK:
					StatusColor = System.Drawing.Color.Lime;
					break;
				case DriverStatus.DriverStarted:
					StatusColor = System.Drawing.Color.Yellow;
					break;
				case DriverStatus.SuspendedByUser:
				case DriverStatus.InvalidLicense:
				case DriverStatus.ConfigurationError:
				case DriverStatus.DriverNotStarted:
				case DriverStatus.Terminated:
				case DriverStatus.DeviceError:
					StatusColor = System.Drawing.Color.Red;
					break;
				default:
					StatusColor = System.Drawing.Color.LightGray;
					break;
			}

			// Calls from a thread other than the control's are marshalled through Invoke, because
			// the colour must be set on the thread that owns the control.
			if (pictureBoxStatus.InvokeRequired)
			{
				pictureBoxStatus.Invoke(new SetPictureBoxBackColorCallback(SetPictureBoxBackColor), new object[] { this.pictureBoxStatus, StatusColor });
			}
			else
			{
				SetPictureBoxBackColor(pictureBoxStatus, StatusColor);
			}
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Program));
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
			this.listViewSecond = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.tabPageOutputs = new System.Windows.Forms.TabPage();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.listViewOutputs = new System.Windows.Forms.ListView();
			this.localNameOutput = new System.Windows.Forms.ColumnHeader();
			this.remoteNameOutput = new System.Windows.Forms.ColumnHeader();
			this.valueOutput = new System.Windows.Forms.ColumnHeader();
			this.tabPageInputs = new System.Windows.Forms.TabPage();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.listViewInputs = new System.Windows.Forms.ListView();
			this.localName = new System.Windows.Forms.ColumnHeader();
			this.remoteName = new System.Windows.Forms.ColumnHeader();
			this.value = new System.Windows.Forms.ColumnHeader();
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
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageMailslot.SuspendLayout();
			this.tabPageOutputs.SuspendLayout();
			this.tabPageInputs.SuspendLayout();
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
			this.listViewMailslots.DoubleClick += new System.EventHandler(this.listViewMailslots_DoubleClick);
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
            "HIDE",
            "MINIMIZE",
            "RESTORE",
            "SHOW",
            "LOADCONFIGFILE,$Supportdir\\mdt1.xml"});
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
			// listViewSecond
			// 
			this.listViewSecond.HideSelection = false;
			this.listViewSecond.Location = new System.Drawing.Point(0, 0);
			this.listViewSecond.Name = "listViewSecond";
			this.listViewSecond.Size = new System.Drawing.Size(121, 97);
			this.listViewSecond.TabIndex = 0;
			this.listViewSecond.UseCompatibleStateImageBehavior = false;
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
			this.tabPageOutputs.Text = "Outputs";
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
			this.label7.Text = "These values are read from calneNix and sent to the Meriam.";
			// 
			// listViewOutputs
			// 
			this.listViewOutputs.AllowColumnReorder = true;
			this.listViewOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewOutputs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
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
			// localNameOutput
			// 
			this.localNameOutput.Text = "calneNix Name";
			this.localNameOutput.Width = 200;
			// 
			// remoteNameOutput
			// 
			this.remoteNameOutput.Text = "Description, Device Option";
			this.remoteNameOutput.Width = 200;
			// 
			// valueOutput
			// 
			this.valueOutput.Text = "Value";
			this.valueOutput.Width = 150;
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
			this.tabPageInputs.Text = "Inputs";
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
			this.label4.Text = "These values are read from the Meriam and set calneNix Channels.";
			// 
			// listViewInputs
			// 
			this.listViewInputs.AllowColumnReorder = true;
			this.listViewInputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewInputs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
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
			// localName
			// 
			this.localName.Text = "calneNix Name";
			this.localName.Width = 200;
			// 
			// remoteName
			// 
			this.remoteName.Text = "Description, Device Option";
			this.remoteName.Width = 200;
			// 
			// value
			// 
			this.value.Text = "Value";
			this.value.Width = 200;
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
			this.label1.Text = "Status will display green for normal operation.  Comm Activity will blink for ea" +
    "ch packet transmitted or received.  Setting the Log Level higher will cause mor" +
    "e messages to appear in the display.";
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
			this.checkBoxLogLevel5.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel_CheckedChanged);
			// 
			// checkBoxLogLevel4
			// 
			this.checkBoxLogLevel4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxLogLevel4.Location = new System.Drawing.Point(16, 96);
			this.checkBoxLogLevel4.Name = "checkBoxLogLevel4";
			this.checkBoxLogLevel4.Size = new System.Drawing.Size(122, 24);
			this.checkBoxLogLevel4.TabIndex = 3;
			this.checkBoxLogLevel4.Text = "Log Information 2";
			this.checkBoxLogLevel4.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel_CheckedChanged);
			// 
			// checkBoxLogLevel3
			// 
			this.checkBoxLogLevel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxLogLevel3.Location = new System.Drawing.Point(16, 72);
			this.checkBoxLogLevel3.Name = "checkBoxLogLevel3";
			this.checkBoxLogLevel3.Size = new System.Drawing.Size(122, 24);
			this.checkBoxLogLevel3.TabIndex = 2;
			this.checkBoxLogLevel3.Text = "Log Information 1";
			this.checkBoxLogLevel3.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel_CheckedChanged);
			// 
			// checkBoxLogLevel2
			// 
			this.checkBoxLogLevel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxLogLevel2.Location = new System.Drawing.Point(16, 48);
			this.checkBoxLogLevel2.Name = "checkBoxLogLevel2";
			this.checkBoxLogLevel2.Size = new System.Drawing.Size(122, 24);
			this.checkBoxLogLevel2.TabIndex = 1;
			this.checkBoxLogLevel2.Text = "Log Warnings";
			this.checkBoxLogLevel2.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel_CheckedChanged);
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
			this.checkBoxLogLevel1.CheckedChanged += new System.EventHandler(this.checkBoxLogLevel_CheckedChanged);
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
			this.listBoxLogs.HorizontalScrollbar = true;
			this.listBoxLogs.Location = new System.Drawing.Point(158, 80);
			this.listBoxLogs.Name = "listBoxLogs";
			this.listBoxLogs.Size = new System.Drawing.Size(559, 381);
			this.listBoxLogs.TabIndex = 3;
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tabPageStatus);
			this.tabControl.Controls.Add(this.tabPageInputs);
			this.tabControl.Controls.Add(this.tabPageOutputs);
			this.tabControl.Controls.Add(this.tabPageMailslot);
			this.tabControl.Location = new System.Drawing.Point(8, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(728, 504);
			this.tabControl.TabIndex = 0;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// Program
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(744, 510);
			this.Controls.Add(this.tabControl);
			this.Menu = this.mainMenu1;
			this.Name = "Program";
			this.Text = "TelsaTra";
			this.Load += new System.EventHandler(this.Program_Load);
			this.tabPageMailslot.ResumeLayout(false);
			this.tabPageOutputs.ResumeLayout(false);
			this.tabPageInputs.ResumeLayout(false);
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

		private void Program_Load(object sender, System.EventArgs e)
		{
			Setup();

			// The window's own mailslot is the first destination, so Send posts to itself by
			// default.
			comboBoxDestinationMailslot.Items.Add(m_mailslotName);
			comboBoxDestinationMailslot.SelectedIndex = 0;

			// In one-shot mode the timer fires once per Start. timerMain_Tick re-arms it, so each
			// period counts from the end of the previous cycle. SynchronizingObject makes the Tick
			// handler run on the form's thread.
			m_timerMain.Mode = Multimedia.TimerMode.OneShot;
			m_timerMain.Period = IntervalMs;
			m_timerMain.Resolution = 1;
			m_timerMain.SynchronizingObject = this;
			m_timerMain.Tick += new EventHandler(timerMain_Tick);
			m_timerMain.Start();
		}

		private void timerMain_Tick(object sender, EventArgs e)
		{
			try
			{
				lock (m_runEventObject)
				{
					Run(); // call the specific implementation
					UpdateInputs();
					UpdateOutputs();
					// Re-arming is the last step inside the lock, so a new cycle cannot overlap
					// the one still running.
					m_timerMain.Start(); // restart again
				}
			}
			catch (Exception ex)
			{
				LogMessage(Log.LogLevel.Error, "timerMain_Tick() - exception: " + ex.Message);
			}
		}

		private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{

		}

		private void buttonMailslotSend_Click(object sender, System.EventArgs e)
		{
			string destination = comboBoxDestinationMailslot.Text;
			string message = comboBoxMessage.Text;

			// New destinations and messages are added to the drop-downs so they can be picked
			// again later.
			if (!comboBoxDestinationMailslot.Items.Contains(destination))
			{
				comboBoxDestinationMailslot.Items.Add(destination);
			}
			if (!comboBoxMessage.Items.Contains(message))
			{
				comboBoxMessage.Items.Add(message);
			}
			int status = ImportedAPI.SendToMailSlot(m_driverName, destination, message);
			// A non-zero status means the send failed. Only successful sends are recorded in the
			// mailslot list, as a row of sender, destination and message.
			if (status != 0)
			{
				MessageBox.Show("Error sending mailslot to: " + destination);
			}
			else
			{
				string[] row = { m_driverName, comboBoxDestinationMailslot.Text, comboBoxMessage.Text };

				var item = new ListViewItem(row);
				listViewMailslots.Items.Add(item);
			}
		}
		#region Interface_Outputs

		/// <summary>
		/// A message passes when its level's bit is set in the mask. Level 0 always passes and is
		/// used for exit and config-file messages. Each accepted line is written to the log file,
		/// appended to the list box, and scrolled into view.
		/// </summary>
		public void LogMessage(Log.LogLevel logLevel, string message)
		{
			if (((uint)logLevel & m_log.LogMask) != 0 || logLevel == 0)
			{
				string s = m_log.FormatMessage(logLevel, message);
				m_log.LogMessage(logLevel, s);

				if (listBoxLogs.InvokeRequired)
				{
					listBoxLogs.Invoke(new AddItemCallback(LogAddItem), new object[] { s });
				}
				else
				{
					LogAddItem(s);
				}
				try
				{
					// TopIndex is set to the last item's index. Any exception from this is only
					// written to the console, so a logging call never fails because of scrolling.
					listBoxLogs.TopIndex = listBoxLogs.Items.Count - 1;
				}
				catch (Exception ex)
				{
					System.Console.WriteLine(ex.Message);
				}
			}
		}
		public delegate void AddItemCallback(string text);
		
		public void LogAddItem(string message)
		{
			listBoxLogs.Items.Add(message);
		}

		public void UpdateInputs()
		{
			bool addNewItem = true;
			// When the row count differs from the channel count, the view is cleared and every row
			// is added again. When the counts are equal, the rows are updated in place by index.
			// For example, with 3 channels and 0 rows the view is cleared and gets 3 new rows; on
			// later cycles the counts match and only changed cells are rewritten.
			if (listViewInputs.Items.Count == Inputs.Count)
			{
				addNewItem = false;
			}
			if (addNewItem)
			{
				if (listViewInputs.InvokeRequired)
				{
					listViewInputs.Invoke(new ClearListViewCallback(ClearListView), new object[] { listViewInputs });
				}
				else
				{
					ClearListView(listViewInputs);
				}
			}
			int nItemIndex = 0;
			for (nItemIndex = 0; nItemIndex < Inputs.Count; ++nItemIndex)
			{
		        string[] value = { Inputs[nItemIndex].Name,
		                          Inputs[nItemIndex].Description + " " + Inputs[nItemIndex].DeviceOptions,
		                          Inputs[nItemIndex].GetValueAsString("{0}") };


				if (listViewInputs.InvokeRequired)
				{
					listViewInputs.Invoke(new AddUpdateListViewItemCallback(AddUpdateListViewItem), new object[] { listViewInputs, addNewItem, value, nItemIndex });
				}
				else
				{
					AddUpdateListViewItem(listViewInputs, addNewItem, value, nItemIndex);
				}
			}
		}


		public void UpdateOutputs()
		{
			bool addNewItem = true;
			// Uses the same rebuild-or-update rule as UpdateInputs, applied to Outputs and
			// listViewOutputs.
			if (listViewOutputs.Items.Count == Outputs.Count)
			{
				addNewItem = false;
			}
			if (addNewItem)
			{
				if (listViewOutputs.InvokeRequired)
				{
					listViewOutputs.Invoke(new ClearListViewCallback(ClearListView), new object[] { listViewOutputs });
				}
				else
				{
					ClearListView(listViewOutputs);
				}
			}
			int nItemIndex = 0;
			for (nItemIndex = 0; nItemIndex < Outputs.Count; ++nItemIndex)
			{
				string[] outValue = { Outputs[nItemIndex].Name,
		                          Outputs[nItemIndex].Description + " " + Outputs[nItemIndex].DeviceOptions,
		                          Outputs[nItemIndex].GetValueAsString("{0}") };


				if (listViewOutputs.InvokeRequired)
				{
					listViewOutputs.Invoke(new AddUpdateListViewItemCallback(AddUpdateListViewItem), new object[] { listViewOutputs, addNewItem, outValue, nItemIndex });
				}
				else
				{
					AddUpdateListViewItem(listViewOutputs, addNewItem, outValue, nItemIndex);
				}
			}
		}

		public delegate void ClearListViewCallback(ListView listView);

		public void ClearListView(ListView listView)
		{
			listView.Items.Clear();
		}

		/// <summary>
		/// Copies the destination (sub-item 1) and message (sub-item 2) from the selected row back
		/// into the drop-downs, then sends that message again.
		/// </summary>
		private void listViewMailslots_DoubleClick(object sender, EventArgs e)
		{
			comboBoxDestinationMailslot.Text = listViewMailslots.SelectedItems[0].SubItems[1].Text;
			comboBoxMessage.Text = listViewMailslots.SelectedItems[0].SubItems[2].Text;

			buttonMailslotSend_Click(sender, e);
		}

		public delegate void AddUpdateListViewItemCallback(ListView listView, bool addItem, string[] items, int nItemIndex);

		/// <summary>
		/// In update mode the row at nItemIndex must correspond to the channel at the same index in
		/// the list. Each cell's text is assigned only when it differs, so unchanged cells are left
		/// alone.
		/// </summary>
		public void AddUpdateListViewItem(ListView listView, bool addItem, string[] items, int nItemIndex)
		{
			if (addItem)
			{
				ListViewItem lvi = new ListViewItem(items);
				listView.Items.Add(lvi);
			}
			else
			{
				ListViewItem lvi = listView.Items[nItemIndex];
				if (lvi.SubItems[0].Text != items[0])
				{
					lvi.SubItems[0].Text = items[0];
				}
				if (lvi.SubItems[1].Text != items[1])
				{
					lvi.SubItems[1].Text = items[1];
				}
				if (lvi.SubItems[2].Text != items[2])
				{
					lvi.SubItems[2].Text = items[2];
				}
			}
		}


		private void LoadConfigFile(string path)
		{
			try
			{
				// A failure is logged and sets the ConfigurationError status, but is not rethrown,
				// so the mailslot handler and the timer cycle carry on.
				oCalc.LoadConfigFile(path.ToString());
				LogMessage(0, "LoadConfigFile() success:" + path);
			}
			catch (Exception e)
			{
				LogMessage(0, "Error with LoadConfigFile:" + path.ToString() + "\nMeriam.dll reports:" + e.Message);
				SetDriverStatus(DriverStatus.ConfigurationError);
			}
		}

		public void NetworkActivityStart()
		{
			Color c = System.Drawing.Color.PaleGreen;
			// The lamp colour follows RxCount's parity. For example, count 5 is odd and shows
			// lime, count 6 is even and shows light gray. Because the count rises once per
			// successful cycle, the lamp alternates each cycle.
			if ((RxCount & 1) == 1)
				c = System.Drawing.Color.Lime;
			else
				c = System.Drawing.Color.LightGray;

			if (pictureBoxActivity.InvokeRequired)
			{
				pictureBoxActivity.Invoke(new SetPictureBoxBackColorCallback(SetPictureBoxBackColor), new object[] { this.pictureBoxActivity, c });
			}
			else
			{
				SetPictureBoxBackColor(pictureBoxActivity, c);
			}
		}

		public void NetworkActivityStop()
		{
			if (pictureBoxActivity.InvokeRequired)
			{
				pictureBoxActivity.Invoke(new SetPictureBoxBackColorCallback(SetPictureBoxBackColor), new object[] { this.pictureBoxActivity, System.Drawing.Color.LightGray });
			}
			else
			{
				SetPictureBoxBackColor(pictureBoxActivity, System.Drawing.Color.LightGray);
			}
		}
		public delegate void SetPictureBoxBackColorCallback(PictureBox pictureBox, Color backColor);

		public void SetPictureBoxBackColor(PictureBox pictureBox, Color backColor)
		{
			// Refresh repaints the box right away instead of waiting for the next paint message.
			pictureBox.BackColor = backColor;
			pictureBox.Refresh();
		}
		#endregion
	}

}

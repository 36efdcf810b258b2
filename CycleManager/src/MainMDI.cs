using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CycleManager
{
	/// <summary>
	/// The main MDI window of the Cycle Manager and the settings its forms share.
	/// </summary>
	public class MainMDI : System.Windows.Forms.Form
	{
		public static functions.ChannelMap channels;
		public static string ActiveMode = "US";
		public static string CycleType = "Transient";
		public static string UnitType = "Metric";
		public static double dblPowerCoeff = 9549.3;
		public static bool bAutoGenSc2File;
		public static string AutoSc2StatusChan = "";
		public static double dblNoLoadThrott;
		public static double dblFullLoadThrott;
		public static double dblDelayCITTSec;
		public static double idxEndFreeIdle = -1;
		public static bool bDebugMode;
		public static bool bSPMode;
		public static bool bSPDelMode;
		public static string strDebugOutputFile = "";
		public static double dblDebugShiftTime;
		public static Encoding CycleManagerIniEncoding;

		private MenuStrip menuMain;

		public MainMDI()
		{
			IsMdiContainer = true;
			Text = "Cycle Manager";
			Size = new System.Drawing.Size(1280, 1000);
			WindowState = FormWindowState.Maximized;
			menuMain = new MenuStrip();
			ToolStripMenuItem mnuFile = new ToolStripMenuItem("&File");
			mnuFile.DropDownItems.Add("E&xit", null, delegate { Close(); });
			ToolStripMenuItem mnuCycle = new ToolStripMenuItem("&Cycle");
			mnuCycle.DropDownItems.Add("&Universal Transient Test", null, delegate { ShowChild(new UTT()); });
			mnuCycle.DropDownItems.Add("&ESC", null, delegate { ShowChild(new ESC()); });
			ToolStripMenuItem mnuSetup = new ToolStripMenuItem("&Setup");
			mnuSetup.DropDownItems.Add("&Channel Configuration", null, delegate { ShowChild(new ChannelConfiguration()); });
			ToolStripMenuItem mnuWindow = new ToolStripMenuItem("&Window");
			menuMain.Items.AddRange(new ToolStripItem[] { mnuFile, mnuCycle, mnuSetup, mnuWindow });
			menuMain.MdiWindowListItem = mnuWindow;
			MainMenuStrip = menuMain;
			Controls.Add(menuMain);
			Load += delegate { ShowChild(new UTT()); };
			MdiChildActivate += delegate { LoadChannels(); };
		}

		/// <summary>
		/// Reads the channel names of CycleManager.ini in the working folder; again after the
		/// channel configuration has been saved.
		/// </summary>
		public static void LoadChannels()
		{
			channels = new functions.ChannelMap(Directory.GetCurrentDirectory() + "\\CycleManager.ini");
		}

		private void ShowChild(Form child)
		{
			child.MdiParent = this;
			child.FormClosed += delegate { LoadChannels(); };
			child.Show();
		}

		/// <summary>
		/// CycleManager [SP | SPDEL] [AUTOSC2 statuschannel] [/flagfile file /filepath path]:
		/// SP runs the regression of the previous cycle named in CycleManager.ini without the
		/// window and exits, SPDEL does the same after deleting the points SP runs leave out;
		/// AUTOSC2 writes the output file at start and reports to the status channel.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				string arg = args[i].ToUpper();
				if (arg == "SP")
					bSPMode = true;
				else if (arg == "SPDEL")
					bSPDelMode = true;
				else if (arg == "AUTOSC2")
				{
					bAutoGenSc2File = true;
					if (i < args.Length - 1)
						AutoSc2StatusChan = args[++i];
				}
			}
			new functions();
			LoadChannels();
			Application.EnableVisualStyles();
			Form main = (bSPMode || bSPDelMode) ? (Form)new UTT() : new MainMDI();
			// The SP modes run in the cycle form's Load and AUTOSC2 in its Shown; they end the
			// application before the main form shows (Mono then finds it disposed).
			try { Application.Run(main); }
			catch (ObjectDisposedException) when (main.IsDisposed) { }
		}
	}
}

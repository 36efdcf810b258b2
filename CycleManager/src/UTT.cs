/*
 * Holds the UTT form's controls, two static objects of the functions.PreviousCycle and
 * functions.PowerMap types that every instance shares, and private arrays and settings for cycle
 * data and output files. The constructor builds a ResourceManager for the form type and then runs
 * InitializeComponent to create the controls. After that, it switches off the shift-tracking
 * checkbox when the application-wide MainMDI.bDebugMode flag is set. Dispose releases the
 * component container and then hands off to the base Form. Fields start at their language defaults
 * or the initializers shown, so the arrays stay null until something assigns them.
 */
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using SoftwareFX.ChartFX.Lite;

namespace CycleManager
{
	public partial class UTT: System.Windows.Forms.Form
	{
		/// <summary>
		/// Order matters here: the resource manager is set before InitializeComponent runs, and the
		/// debug check comes after it, because the designer pattern creates the controls inside
		/// InitializeComponent and chkShiftTracking would not yet exist earlier.
		/// </summary>
		public UTT()
		{
			// ResourceManager(typeof(UTT)) looks up resources by the type's full name in the
			// type's own assembly, so renaming the class or moving it to another namespace changes
			// which resource set is found.
			resources = new ResourceManager(typeof(UTT));

			functions GetWinLang = new functions();

			//This call is required by the Windows Form Designer.
			InitializeComponent();

			// MainMDI.bDebugMode is read only once, at construction, so changing it later has no
			// effect on a form that already exists. In debug mode the user cannot toggle shift
			// tracking, but the checkbox keeps whatever Checked value InitializeComponent gave it.
			if (MainMDI.bDebugMode)
			{
				this.chkShiftTracking.Enabled = false;
			}
		}

#region "Declares"
		/// <summary>
		/// These are static, so a single PreviousCycle and a single PowerMap are shared by all UTT
		/// instances and outlive any one form. Assigning either from one form replaces it for every
		/// other form.
		/// </summary>
		public static functions.PreviousCycle previouscycle;
		public static functions.PowerMap powermap;
		/// <summary>
		/// This flag is public and false by default, so code outside the form can set it; the
		/// constructor never changes it.
		/// </summary>
		public bool bIgnoreTextChange;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		public System.Windows.Forms.Label Label10;
		public System.Windows.Forms.TextBox txtMapFilename;
		public System.Windows.Forms.Label lblDewpointAverage;
		public System.Windows.Forms.Label Label41;
		public System.Windows.Forms.Label lblDewpointMax;
		public System.Windows.Forms.Label Label39;
		public System.Windows.Forms.Label lblDewpointMin;
		public System.Windows.Forms.Label Label37;
		public System.Windows.Forms.Label lblIntakeAirAverage;
		public System.Windows.Forms.Label Label35;
		public System.Windows.Forms.Label lblIntakeAirMax;
		public System.Windows.Forms.Label Label33;
		public System.Windows.Forms.Label lblIntakeAirMin;
		public System.Windows.Forms.Label Label31;
		public System.Windows.Forms.Label lblBaroAverage;
		public System.Windows.Forms.Label Label29;
		public System.Windows.Forms.Label lblBaroMax;
		public System.Windows.Forms.Label Label27;
		public System.Windows.Forms.Label lblBaroMin;
		public System.Windows.Forms.Label Label26;
		public System.Windows.Forms.Label Label30;
		public System.Windows.Forms.Label lblPeakPowerRPM;
		public System.Windows.Forms.Label Label28;
		public System.Windows.Forms.Label lblPowerUnits;
		public System.Windows.Forms.Label lblPeakPower;
		public System.Windows.Forms.Label Label25;
		public System.Windows.Forms.Label Label24;
		public System.Windows.Forms.Label lblPeakSpeed;
		public System.Windows.Forms.Label Label23;
		public System.Windows.Forms.Label Label22;
		public System.Windows.Forms.Label lblPeakTorqueRPM;
		public System.Windows.Forms.Label Label21;
		public System.Windows.Forms.Label lblTorqueUnits;
		public System.Windows.Forms.Label lblPeakTorque;
		public System.Windows.Forms.Label Label20;
		public System.Windows.Forms.Label lblAverage98;
		public System.Windows.Forms.Label Label19;
		public System.Windows.Forms.Label lblHigh98;
		public System.Windows.Forms.Label Label18;
		public System.Windows.Forms.Label lblLow98;
		public System.Windows.Forms.Label Label17;
		public System.Windows.Forms.Label Label8;
		public System.Windows.Forms.Label lblTCGTime;
		public System.Windows.Forms.Label Label15;
		public System.Windows.Forms.Label lblTestCell;
		public System.Windows.Forms.Label lblMapBaro;
		public System.Windows.Forms.Label lblCurrentBaro;
		public System.Windows.Forms.Label lblMapDate;
		public System.Windows.Forms.Label lblCurrentDate;
		public System.Windows.Forms.Label lblMapTime;
		public System.Windows.Forms.Label lblCurrentTime;
		public System.Windows.Forms.Label Label12;
		public System.Windows.Forms.Label Label11;
		public System.Windows.Forms.Label Label9;
		public System.Windows.Forms.Label Label7;
		public System.Windows.Forms.Label Label6;
		public System.Windows.Forms.Label Label5;
		public System.Windows.Forms.Label Label4;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		public System.Windows.Forms.TextBox txtTorquePercent;
		public System.Windows.Forms.Label Label67;
		public System.Windows.Forms.TextBox txtSpeedPercent;
		public System.Windows.Forms.Label Label71;
		private System.Windows.Forms.ComboBox LearnOption_Speed;
		private System.Windows.Forms.ComboBox LearnOption_Torque;
		public System.Windows.Forms.TextBox txtCITT;
		public System.Windows.Forms.Label Label1;
		public System.Windows.Forms.TextBox txtTSA;
		public System.Windows.Forms.TextBox txtSpeedDelayTime;
		public System.Windows.Forms.Label Label2;
		public System.Windows.Forms.TextBox txtTorqueDelayTime;
		public System.Windows.Forms.Label Label3;
		private Chart chart_powermap;
		public System.Windows.Forms.GroupBox Frame6;
		public System.Windows.Forms.TextBox lblSpecIdle;
		public System.Windows.Forms.RadioButton optMeasIdle;
		public System.Windows.Forms.RadioButton optSpecIdle;
		public System.Windows.Forms.Label lblMeasIdle;
		public System.Windows.Forms.Label lbl23;
		public System.Windows.Forms.Label label32;
		public System.Windows.Forms.Label label34;
		public System.Windows.Forms.Label label38;
		public System.Windows.Forms.Label lblIdleSpeedSpec;
		public System.Windows.Forms.Label lblRatedSpeedSpec;
		public System.Windows.Forms.Label lblIdleSpeedMeas;
		public System.Windows.Forms.Label lblRatedSpeedMeas;
		public System.Windows.Forms.TextBox txtPreviousFilename;
		public System.Windows.Forms.Label Label72;
		private Chart chart_PreviousCycleSpeed;
		private Chart chart_PreviousCycleTorque;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.Label label45;
		public System.Windows.Forms.TextBox lblSpecRated;
		public System.Windows.Forms.RadioButton optSpecRated;
		public System.Windows.Forms.RadioButton optMeasRated;
		public System.Windows.Forms.Label lblMeasRated;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label46;
		private System.Windows.Forms.Label label47;
		private System.Windows.Forms.GroupBox groupBox3;
		public System.Windows.Forms.Label label48;
		public System.Windows.Forms.Button btnApplyCycleOptions;
		public System.Windows.Forms.Button btnResetCycle;
		public System.Windows.Forms.Button btnWriteOutputFile;
		public System.Windows.Forms.Label label16;
		public System.Windows.Forms.Label label49;
		public System.Windows.Forms.ComboBox cboNormalizedArrayFrequency;
		public System.Windows.Forms.Label label50;
		public System.Windows.Forms.ComboBox cboOutputFileFrequency;
		public System.Windows.Forms.Label label51;
		public System.Windows.Forms.TextBox txtNormalizedFilename;
		private Chart chart_r2Speed;
		private Chart chart_r2Torque;
		public System.Windows.Forms.Label label52;
		public System.Windows.Forms.Button btnAnalyzePreviousCycle;
		public System.Windows.Forms.GroupBox Frame19;
		public System.Windows.Forms.RadioButton optStdPointDeletion;
		public System.Windows.Forms.RadioButton optAllPoints;
		public System.Windows.Forms.RadioButton optNoIdle;
		private System.Windows.Forms.RichTextBox Report;
		public System.Windows.Forms.Button btnSaveReport;
		public System.Windows.Forms.Button btnLoadPowerMap;
		private Chart chart_r2Power;
		public System.Windows.Forms.TextBox txtPreviousFilename2;
		public System.Windows.Forms.TextBox txtOutputFilename;
		public Button BrowsePreviousFilename;
		public Button BrowseNormalizedFilename;
		public Button BrowseMapFilename;
		public Button BrowsePreviousFilename2;
		private System.Windows.Forms.OpenFileDialog openFileDlg;
		private SaveFileDialog saveFileDlg;
		public System.Windows.Forms.Label label53;
		public System.Windows.Forms.TextBox txtReportFilename;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.RadioButton rdoTypeCalneNix;
		private System.Windows.Forms.RadioButton rdoTypeCSV;
		public Button BrowseOutputFilename;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.RadioButton rdoUS;
		private System.Windows.Forms.RadioButton rdoEU;
		private GroupBox groupBox7;
		private RadioButton rdoTransient;
		private RadioButton rdoSteadyState;
		public TextBox txtLookupTablePath;
		private GroupBox groupBox8;
		private CheckBox chkShiftTracking;
		private Button btnLaunchiTestReport;
		public Label Pct98PowerUnit;
		private RadioButton rdoUN;
		private RadioButton rdoRampedModal;
		private RadioButton rdoUS1065;
		public GroupBox groupRatedSpeed;
		/// <summary>
		/// Assigned as the first step of the constructor; Dispose below does not touch it.
		/// </summary>
		private System.Resources.ResourceManager resources;

		private RadioButton rdoJE05;

		public RadioButton optPointRetention;
		public string DELIMITER = "";
		/// <summary>
		/// Defaults to true, unlike the flags around it, which start false.
		/// </summary>
		private bool OutputFileHeader = true;


		/// <summary>
		/// This private flag is fixed at false here and is separate from MainMDI.bDebugMode, which
		/// is the flag the constructor actually checks.
		/// </summary>
		private bool DEBUG_MODE = false;

		/// <summary>
		/// Both fields default to zero until assigned. Because OutputFileFrequency is a double,
		/// dividing by it before it is set gives Infinity or NaN instead of throwing, for example
		/// 1.0 / 0.0 yields positive Infinity.
		/// </summary>
		private int NumOutputItems;
		private double OutputFileFrequency;

		/// <summary>
		/// Every array in this group is null until assigned, so reading Length or indexing before
		/// then throws NullReferenceException. Nothing in these declarations keeps their lengths in
		/// step with one another.
		/// </summary>
		private double[] NormalizedTime;
		private double[] NormalizedSpeed;
		private double[] NormalizedTorque;
		private double[] DeNormalizedSpeed;
		private double[] DeNormalizedTorque;
		private double[] IdleArray;
		private double[] SpeedReferenceArray;
		private double[] TorqueReferenceArray;
		private double[] SpeedLearnArray;
		private double[] TorqueLearnArray;
		/// <summary>
		/// The weight array and the four column arrays follow the same rule as the arrays above:
		/// each is null until assigned.
		/// </summary>
		private double[] NormalizedWeight;
		private double[] NormalizedUNCol1;
		private double[] NormalizedUNCol2;
		private double[] NormalizedUNCol3;
		private double[] NormalizedUNCol4;

		/// <summary>
		/// The four titles start as empty strings rather than null, so calling string members on
		/// them does not throw before a real title is set.
		/// </summary>
		private string UNColTitle1 = "";
		private string UNColTitle2 = "";
		private string UNColTitle3 = "";
		private string UNColTitle4 = "";
		/// <summary>
		/// This stays null unless something assigns it, which is why Dispose tests it before
		/// calling Dispose on it.
		/// </summary>
		private System.ComponentModel.Container components = null;
#endregion

		/// <summary>
		/// The container is released only when disposing is true, meaning an explicit Dispose call
		/// and not the finalizer path, since managed objects should not be touched during
		/// finalization.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if ((components != null)) {
					components.Dispose();
				}
			}
			// This call sits outside the if, so the base Form cleans up its child controls and
			// window handle on both the disposing and the finalizing paths.
			base.Dispose(disposing);
		}
	}
}

/*
 * Holds the shared string and numeric constants the program refers to by name: startup info file
 * keys and tags, assembly and executable names, project file titles, extensions and search
 * patterns, folder names, and small enums for results, sort direction and a global error code.
 * Many file names are built at compile time by joining a title constant with a dotted extension
 * constant, so changing an extension also changes every name and pattern built from it. Everything
 * is const or an enum, so the class holds no state.
 */
using System;

namespace TorveVia.ADXProject.ProjXfer
{


	internal sealed class mTALSATORConstDef
	{
		// ***********************************************
		// startup infoファイルに関する定数
		public const string k_fileName_Si = "VCStartupInfo.sif";
		public const string k_siTagKey_Begin = "Begin";
		public const string k_siTagKey_End = "End";
		public const string k_siTag_Header = "Header";
		public const string k_siTag_PropData = "StartupInfo";
		public const string k_siPropKey_FileType = "Type";
		public const string k_siPropKey_FileVer = "Version";
		public const string k_siPropKey_MultiStart = "MultiStartVC";
		public const string k_siPropKey_SysResExclaVal = "SysRsrcExclamationValue";
		public const string k_siPropKey_SysResCritiVal = "SysRsrcCriticalValue";
		public const string k_siPropKey_SysResMsg = "EnabledSysRsrcMsg";
		public const string k_siPropKey_SysResAllowPnlShow = "AllowShowingPanel";
		public const string k_siPropKey_DelAllADXPj = "DeleteAllADXProject";
		public const string k_siPropKey_WaitTime = "WaitingTime";
		public const string k_siPropKey_NumInLimit = "ADXNumInputLimit";
		/// <summary>
		/// Both spellings are defined as separate keys; they are distinct strings, so matching one
		/// never matches the other.
		/// </summary>
		public const string k_siPropKey_HydeLoadMdlDlg = "HydeLoadModelDialog";
		public const string k_siPropKey_HideLoadMdlDlg = "HideLoadModelDialog";
		public const string k_siPropKey_RealTypeSignalAccuracy = "RealTypeSignalAccuracy";
		public const string k_siPropKey_RealSignalAccuracy = "RealSignalAccuracy";
		public const string k_siPropKey_2DSignalAccuracy = "2DSignalAccuracy";
		public const string k_siPropKey_Language = "Language";
		public const string k_siPropKey_NETStatus = "NETStatus";
		public const string k_siPropKey_THMonitorStatus = "THMonitorStatus";
		
		public const string k_siPropKey_ItemCheckForeColor = "ItemCheckForeColor";
		public const string k_siPropKey_ItemCheckBackColor = "ItemCheckBackColor";
		public const string k_siPropKey_SubSystemEdit = "SubSystemEdit";
		public const string k_siPropKey_DelLogFile = "DeleteLogFile";
		public const string k_siPropKey_ProhibitCharSSName = "ProhibitCharForSubsystemName";
		public const string k_siPropKey_ProhibitCharSPName = "ProhibitCharForSigPrmName";
		public const string k_siPropKey_SupportCADX = "SupportCADX";
		public const string k_siPropKey_CustomADXTextSoftKeyboard = "CustomADXTextSoftKeyboard";
		// --- for LinuxEdition ------------>>
		public const string k_siPropKey_SupportQtVCRADX = "SupportQtVCRADX";
		// <<----------------
		public const string k_siPropKey_AppTraceSourceLevel = "AppTraceSourceLevel";
		public const string k_siPropKey_EventTraceViewFilter = "EventTraceViewFilter";
		// VC2PerformanceTuning ->
		/// <summary>
		/// GC.Collectを実施する最短のインターバル時間(秒)の名称
		/// </summary>
		public const string k_siPropKey_GCCollectInterval = "GCCollectInterval";
		// <- VC2PerformanceTuning


		// =================
        //    Assembly, 
        // =================
		public const string k_asmName_VCND = "TALSATORDes";
		/// <summary>
		/// Assembly names carry no extension; the executable names below add .exe to the same
		/// titles.
		/// </summary>
		public const string k_asmName_VCNRT = "TALSATORRun";
		public const string k_axName_VC2RT = "VCRunTime";

		public const string k_exeName_VCND = "TALSATORDes.exe";
		public const string k_exeName_VCNRT = "TALSATORRun.exe";
		public const string k_exeName_VC2RT = "VCRunTime.exe";

        // =================
        //     Project
        // =================
		public const string k_fileExtension_Apf = "apf";
		/// <summary>
		/// Extensions recur in three forms (bare, dotted, and a search pattern), for example apf,
		/// .apf and *.apf.
		/// </summary>
		public const string k_fileExtension_DotApf = ".apf";
		public const string k_fileSearchPattern_Apf = "*.apf";

		public const string k_fileTitle_DefaultApf = "VCProject";
		public const string k_fileExtension_DefaultApf = "defaultapf";
		public const string k_fileExtension_DotDefaultApf = ".defaultapf";
		public const string k_fileName_DefaultApf = "VCProject.defaultapf";

		/// <summary>
		/// Alias of k_fileName_DefaultApf, so both evaluate to VCProject.defaultapf.
		/// </summary>
		public const string k_bsDefaultPjFileName = k_fileName_DefaultApf;

		public const string k_fileTitle_DefaultMdlDef = "VCModelDef";
		public const string k_fileExtension_DefaultMdlDef = "defaultmdl";
		public const string k_fileExtension_DotDefaultMdlDef = ".defaultmdl";
		public const string k_fileName_DefaultMdlDef = "VCModelDef.defaultmdl";

		public const string k_fileTitle_MdlDef = "ModelDef";
		public const string k_fileExtension_Mdr = "mdr";
		public const string k_fileExtension_DotMdr = ".mdr";
        /// <summary>
        /// "ModelDef" plus ".mdr" gives ModelDef.mdr, and the pattern below gives *.mdr. The title
        /// is a literal here rather than k_fileTitle_MdlDef, so changing that constant leaves these
        /// names as they are.
        /// </summary>
        public const string k_fileName_Mdr = "ModelDef" + k_fileExtension_DotMdr;
        public const string k_fileSearchPattern_Mdr = "*" + k_fileExtension_DotMdr;
		public const string k_fileExtension_Mdf = "mdf";
		public const string k_fileExtension_DotMdf = ".mdf";
        public const string k_fileName_Mdf = "ModelDef" + k_fileExtension_DotMdf;
        public const string k_fileSearchPattern_Mdf = "*" + k_fileExtension_DotMdf;

		public const string k_fileTitle_ChkSum = "CheckSum";
		public const string k_fileExtension_Csm = "csm";
		public const string k_fileExtension_DotCsm = ".csm";
        /// <summary>
        /// CheckSum plus .csm gives CheckSum.csm; the names below follow the same
        /// title-plus-extension rule, giving Settings.xml, MDPrm.txt, VC2SetPrm.spf,
        /// DataStorageFile.stf, DataLog.dlf and Watch.wif.
        /// </summary>
        public const string k_fileName_ChkSum = k_fileTitle_ChkSum + k_fileExtension_DotCsm;

		public const string k_fileTitle_USet = "Settings";
		public const string k_fileExtension_Xml = "xml";
		public const string k_fileExtension_DotXml = ".xml";
        public const string k_fileName_USet = k_fileTitle_USet + k_fileExtension_DotXml;

		public const string k_fileTitle_MDPrm = "MDPrm";
		public const string k_fileExtension_Txt = "txt";
		public const string k_fileExtension_DotTxt = ".txt";
        public const string k_fileName_MDPrm = k_fileTitle_MDPrm + k_fileExtension_DotTxt;

		public const string k_fileTitle_Spf = "VC2SetPrm";
		public const string k_fileExtension_Spf = "spf";
		public const string k_fileExtension_DotSpf = ".spf";
        public const string k_fileName_Spf = k_fileTitle_Spf + k_fileExtension_DotSpf;

		public const string k_fileTitle_Stf = "DataStorageFile";
		public const string k_fileExtension_Stf = "stf";
		public const string k_fileExtension_DotStf = ".stf";
        public const string k_fileName_Stf = k_fileTitle_Stf + k_fileExtension_DotStf;

		public const string k_fileTitle_Dlf = "DataLog";
		public const string k_fileExtension_Dlf = "dlf";
		public const string k_fileExtension_DotDlf = ".dlf";
        public const string k_fileName_Dlf = k_fileTitle_Dlf + k_fileExtension_DotDlf;

		public const string k_fileTitle_DefaultWif = "VCWatch";
		public const string k_fileExtension_DefaultWif = "defaultwif";
		public const string k_fileExtension_DotDefaultWif = ".defaultwif";
		/// <summary>
		/// Written as a full literal, like the default apf and mdl names above, so editing
		/// k_fileTitle_DefaultWif or its extension does not change it.
		/// </summary>
		public const string k_fileName_DefaultWif = "VCWatch.defaultwif";

		public const string k_fileTitle_Wif = "Watch";
		public const string k_fileExtension_Wif = "wif";
		public const string k_fileExtension_DotWif = ".wif";
        public const string k_fileName_Wif = k_fileTitle_Wif + k_fileExtension_DotWif;

        // ********************** 
        //      定数           
        // **********************
		public const string k_checkSumSeparator = "-";

		public const int k_maxModelNum = 8;
		public const int k_initBeepVolume = 80;

		public const string k_itemCheckTabNameSeparator = ">>";

		public const string k_folderName_HelpRoot = "Designer";
		/// <summary>
		/// The escaped backslash makes these Designer\ and VCDesigner\, ready for a relative path
		/// to be appended.
		/// </summary>
		public const string k_helpFolderRoot = k_folderName_HelpRoot + "\\";
		public const string k_dirName_HelpRoot = "VCDesigner";
		public const string k_bsHelpFolderRoot = k_dirName_HelpRoot + "\\";

		public const string k_fileExtension_Htm = "htm";
		public const string k_fileExtension_DotHtm = ".htm";
		/// <summary>
		/// Equal to .htm, the same string as k_fileExtension_DotHtm.
		/// </summary>
		public const string k_fileExtension_Help = k_fileExtension_DotHtm;

		public const string k_cmdLineArg_UpdateModel = "/updatemodel";

		public enum eGlobalError : int
		{
			/// <summary>
			/// 0x80004005 does not fit in int, so the unchecked cast stores it as -2147467259, the
			/// signed form of the standard E_FAIL HRESULT.
			/// </summary>
			E_FAIL = unchecked((int)0x80004005)
		}

		public const string k_bsBEGIN_Str = "BEGIN";
		public const string k_bsEND_Str = "END";

		// No Popup Window
		public const int k_MaxPanelCount = 10000;

		// パスの名称
		public const string k_bsFolderName_VC = "VC";
		public const string k_bsFolderName_PanelDesign = "PanelDesign";
		public const string k_bsFolderName_ADXSystem = "ADX";
		public const string k_bsFolderName_Static = "Static";
		public const string k_bsFolderName_Synch = "Synch";
		public const string k_bsFolderName_Bitmap = "Bitmap";
        public const string k_bsFolderName_Print = "Print";

		// リサイズできる最小幅
        public const int k_ControlMinimumSize = 1;
        // リサイズできる最大幅
        public const int k_ControlMaximumSize = 32767;

		// ユーザ定義コントロール部品ディレクトリ
		public const string k_UserDefControls = "\\";

		public enum eResultType : int
		{
			OK,
			Cancel,
			/// <summary>
			/// OK is 0 and Cancel is 1 by default numbering; Err is set to -1001, away from both.
			/// </summary>
			Err = -1001
		}

		/// <summary>
		/// Members are numbered 0 to 3 in declaration order: top, bottom, left, right.
		/// </summary>
		public enum eSortType : int
		{
			/// <summary>上へ</summary>
			Sort_Top,
			/// <summary>下へ</summary>
			Sort_Bottom,
			/// <summary>左へ</summary>
			Sort_Left,
			/// <summary>右へ</summary>
			Sort_Right
		}
	}
}

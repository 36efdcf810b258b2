/*
 * Shows a form for viewing and changing relay and power settings that are held as parameters in a
 * host reached through IComAccess. PostInitialize caches per-system configuration, index bounds
 * and the parameter and signal names read from the host. It then writes every enabled switch's
 * configured value and toggles an update parameter. ShowPanel builds the relay, power and status
 * child controls on first display, and host Send notifications are pushed back into them. Edits
 * from the child controls arrive as ChangePrmNotify events, are written to the host and are
 * followed by a toggle of the update parameter. Every lookup uses system index 0, the only key the
 * bounds tables ever receive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TorveVia.Interface.Enum.Log;
using NordaTec.TcNgi.Components.RelayCfgInfo;
using TorveVia.Interface.Common;
using BrariVan.RelayControl.Properties;
using Model;
using ADXPRTSCommIF;

namespace BrariVan.RelayControl
{
	/// <summary>
	/// Owns the relay and power child controls and a status window, and passes every parameter read
	/// and write between them and the host through m_iMainForm. Two flags, m_isLoading and
	/// _isShowing, decide which work each entry point actually does.
	/// </summary>
	public class fTALSATORExecutePanel : Form
	{
		// ログインターフェース
		internal static ILog Log
		{
			// Forwards to Configuration.Log; every caller uses ?. so a missing log only skips the
			// message.
			get { return Configuration.Log; }
		}

		// 各メンバ変数の初期化
		IComAccess m_iMainForm = null;
		/// <summary>
		/// Driver configuration per system index, supplied by PostInitialize; its keys become
		/// m_useSystemIndexList and it is set to null again in PreTerminate.
		/// </summary>
		Dictionary<int, RelayCfg> m_relayCfgCol = null;
		/// <summary>
		/// Keys of m_relayCfgCol; the signal and parameter name tables are filled only when this
		/// list contains 0.
		/// </summary>
		List<int> m_useSystemIndexList = new List<int>();
		/// <summary>
		/// Per system index, parameter names keyed by absolute host index and limited to that
		/// system's parameter bounds; callers look up Lower plus a relative index, e.g. Lower 100
		/// and relative 5 read key 105.
		/// </summary>
		Dictionary<int, LimitedCollection> m_prmNameColFromIndexCol = null;
		/// <summary>
		/// Same shape as the parameter name table, but holding signal names limited to the signal
		/// bounds.
		/// </summary>
		Dictionary<int, LimitedCollection> m_sigNameColFromIndexCol = null;
		/// <summary>
		/// Both bounds tables receive only key 0 in SetRelaySigPrmIndexBoundsCol, and every lookup
		/// into them uses GetCurrentSystemIndex.
		/// </summary>
		Dictionary<int, IndexBounds> m_relaySigIndexBoundsCol = null;
		Dictionary<int, IndexBounds> m_relayPrmIndexBoundsCol = null;
		/// <summary>
		/// Signals read by PrmInputEnabled to decide whether relay edits are allowed; rebuilt by
		/// SetSpecialSigPrm on load and on a target change.
		/// </summary>
		List<MapInfo> m_txStatusSigList = new List<MapInfo>();
		/// <summary>
		/// Update parameter toggled after each accepted edit; its DoubleValue remembers the last
		/// written value so SetUpdatePrm can flip it.
		/// </summary>
		MapInfo m_updatePrm = null;
		/// <summary>
		/// True once LoadPanel has run; UnloadPanel resets it, so the next show or import builds
		/// the child controls again.
		/// </summary>
		bool m_isLoading = false;
		/// <summary>
		/// Set before loading in ShowPanel and cleared by HidePanel and UnloadPanel; UpdateItems
		/// and host notifications do nothing while it is false.
		/// </summary>
		bool _isShowing = false;	// TALSATORExecutePanelが表示されているか否か
		/// <summary>
		/// Dictionary wrapper that silently drops any key outside the inclusive range given to its
		/// constructor.
		/// </summary>
		internal class LimitedCollection
		{
			/// <summary>
			/// The -1 defaults on the bounds below are always replaced by the constructor.
			/// </summary>
			Dictionary<int, string> m_col = new Dictionary<int, string>();
			int m_lower = -1;
			int m_upper = -1;

			public LimitedCollection(int in_lower, int in_upper)
			{
				m_lower = in_lower;
				m_upper = in_upper;
			}

			/// <summary>
			/// Out-of-range keys are ignored, e.g. with bounds 100..199 key 150 is stored and 200
			/// is dropped; an in-range key added twice throws from Dictionary.Add.
			/// </summary>
			public void Add(int in_key, string in_value)
			{
				if (m_lower <= in_key && in_key <= m_upper)
					m_col.Add(in_key, in_value);
			}

			/// <summary>
			/// Returns the live dictionary, not a copy, so callers read exactly what Add stored.
			/// </summary>
			public Dictionary<int, string> Collection { get { return m_col; } }
		}

		// 子画面のオブジェクト
		fTALSATORStatus m_statusPanel = null;
		RelayCtrl m_relayCtrl = null;
		PowerCtrl m_powerCtrl = null;

		// VisualTestBench本体プロジェクトからiMainFormを通じて取得するパラメータ
		const string k_bsSourceType_RelayInfo = "relayinfo";
		const string k_bsSysprm_PjPath = "PjPath";

		// 非表示時にインスタンスを破棄する(true)、コンソールに隠して画面を保持する(false)
		// (TALSATORExecutePanelオブジェクトはCommand/VCDataratioで解放されるのでtrueを指定)
		bool m_hideOnClose = true;

		// ドライバ名を受け取る
		string m_driverName = string.Empty;

		/// <summary>
		/// Returned by GetVCFolderPath as the starting folder for the import and export dialogs.
		/// </summary>
		string m_solutionPath = string.Empty;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="drvName">ドライバ名</param>
		public fTALSATORExecutePanel( string drvName )
		{
			InitializeComponent();
			m_driverName = drvName;
			// The driver name is appended to the designer title so the window shows which driver
			// it controls.
			Text = Text + " - " + drvName;
			// Using the designer size as the minimum keeps the window from shrinking below its
			// initial layout.
			MinimumSize = Size;
		}

		/// <summary>
		/// TALSATORExecutePanelが表示されているか否かを返す(true:表示,false:非表示)
		/// </summary>
		/// <returns>TALSATORExecutePanelが表示されているか否かを返す(true:表示,false:非表示)</returns>
		internal bool IsShowing { get { return _isShowing; } }

		/// <summary>
		/// 非表示時にインスタンスを破棄する(true)、コンソールに隠して画面を保持する(false)
		/// </summary>
		/// <returns>非表示時にインスタンスを破棄する(true)、コンソールに隠して画面を保持する(false)</returns>
		internal bool HideOnClose
		{
			get { return m_hideOnClose; }
			set { m_hideOnClose = value; }
		}

		/// <summary>
		/// パネル・ドライバ制御情報の初期化
		/// </summary>
		/// <param name="iMainForm">IMainFormインスタンス</param>
		/// <param name="in_relayCfgCol">リレー制御ドライバ動作設定情報</param>
		/// <param name="sigBounds">リレー制御ドライバ信号データファイル行番号</param>
		/// <param name="paramBounds">リレー制御ドライバパラメータデータファイル行番号</param>
		/// <param name="solPath">ソリューションのパス</param>
		internal void PostInitialize( IComAccess iMainForm, Dictionary<int, RelayCfg> in_relayCfgCol, IndexBounds sigBounds, IndexBounds paramBounds, string solPath )
		{
			try
			{
				Log?.LogMessage( LogLevel.INFO, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// VisualTestBench本体プロジェクト情報設定
				m_iMainForm = iMainForm;
				// Subscribing here lets host Send notifications reach the child controls;
				// PreTerminate removes the same handler.
				if( m_iMainForm != null ) m_iMainForm.NotifyEvent += new NotifyEventHandler( M_iMainForm_NotifyEvent );

				// 初期化情報設定
				m_relayCfgCol = in_relayCfgCol;
				// Order matters: the system list and bounds must exist before the name loops,
				// which test the list for 0 and iterate bounds[0], and SetAllSwitchPrm reads both
				// the name and bounds tables.
				SetUseSystemIndexList();
				SetRelaySigPrmIndexBoundsCol( sigBounds, paramBounds );
				SetSigNameColFromIndexCol();
				SetPrmNameColFromIndexCol();

				m_solutionPath = solPath;

				// 全スイッチをnoneに設定する
				SetAllSwitchPrm();

				Log?.LogMessage( LogLevel.INFO, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				// Errors are only logged, so a failure partway leaves the later tables unset and
				// the methods that use them fail inside their own try blocks.
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace) );
			}
		}

		/// <summary>
		/// パネル・ドライバ制御情報の解放
		/// </summary>
		internal void PreTerminate()
		{
			try
			{
				Log?.LogMessage( LogLevel.INFO, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// Child controls are disposed and both flags reset before the host subscription is
				// dropped.
				UnloadPanel();

				// 本体情報
				if( m_iMainForm != null )
				{
					// Removing a newly created delegate works because delegate equality compares
					// target object and method.
					m_iMainForm.NotifyEvent -= new NotifyEventHandler( M_iMainForm_NotifyEvent );
					m_iMainForm = null;
				}

				// 初期化化情報
				m_relayCfgCol = null;

				Log?.LogMessage( LogLevel.INFO, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace) );
			}
		}

		/// <summary>
		/// パネルの更新
		/// </summary>
		internal void UpdateItems()
		{
			// Called on every refresh and on tab change; it returns at once while the form is
			// hidden, so callers need not check visibility first.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// パネルが表示中でない場合は終了
				if( _isShowing == false ) return;

				// 信号受信状態
				UpdateInputStatus();

				// 状態パネル更新
				if( m_statusPanel != null && m_statusPanel.IsShowing ) m_statusPanel.UpdateItems();

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace) );
			}
			
		}

		/// <summary>
		/// パネル表示
		/// </summary>
		/// <param name="debug">ダイアログ表示フラグ</param>
		internal void ShowPanel( bool debug = false )
		{
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// パネルが表示中の場合は表示中の画面を表示
				if( _isShowing ) { ActivateForm( this ); return; }
				// Set before LoadPanel and UpdatePanel because UpdateItems, reached from
				// UpdatePanel, returns early while this flag is false.
				_isShowing = true;

				// 初回時の読込み
				if( m_isLoading == false ) LoadPanel();

				// パネル描画更新
				UpdatePanel();

				// パネル表示
				if( debug ) ShowDialog();
				else
				{
					// Without debug the form is shown modeless and brought forward; with debug,
					// ShowDialog above blocks the caller until the form closes.
					Show();
					ActivateForm( this );
				}

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// 制御パネルの描画更新
		/// </summary>
		internal void UpdatePanel()
		{
			// No try block here; each update step catches and logs its own errors, so a relay
			// failure does not stop the power and status refresh.
			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

			// リレー更新
			UpdateRelayControl();

			// 電源更新
			UpdatePowerControl();

			// その他表示更新
			UpdateItems();

			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
		}

		/// <summary>
		/// リレー初期化設定を読み込みます。
		/// </summary>
		/// <param name="filePath">設定CSVファイルパス</param>
		internal void ImportRelaySetting( string filePath)
		{
			// Unlike the Import button this skips the dialog and the input-enabled check, and
			// exceptions from Import reach the caller; LoadPanel runs first so m_relayCtrl exists
			// even if the form was never shown.
			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

			// 初回時の読込み
			if ( !m_isLoading )
				LoadPanel();

			// リレー制御読込み
			m_relayCtrl.Import( filePath );

			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
		}

		/// <summary>
		/// 電源初期化設定を読み込みます。
		/// </summary>
		/// <param name="filePath">設定CSVファイルパス</param>
		internal void ImportPowerSetting( string filePath )
		{
			// Same flow as ImportRelaySetting, but for the power control.
			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

			// 初回時の読込み
			if ( ! m_isLoading )
				LoadPanel();

			// 電源制御読込み
			m_powerCtrl.Import( filePath );

			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
		}

		/// <summary>
		/// パネル非表示
		/// </summary>
		internal void HidePanel()
		{
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 信号/パラメータ状態画面を非表示
				if( m_statusPanel != null && m_statusPanel.IsShowing ) m_statusPanel.HidePanel();

				// TALSATORExecutePanelを非表示
				Hide();
				// Cleared after Hide so UpdateItems and host notifications stop refreshing;
				// m_isLoading stays true, so the next ShowPanel reuses the existing controls.
				_isShowing = false;

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace) );
			}
		}

		/// <summary>
		/// 表示されている指定のフォームをアクティブにする
		/// </summary>
		/// <param name="form">アクティブにしたいフォーム</param>
		public static void ActivateForm( Form form )
		{
			// A null or disposed form is ignored; a minimized form is restored instead of
			// activated.
			if( form == null || form.IsDisposed ) return;

			// 最小化状態の場合は、見える位置に戻して表示する
			if( form.WindowState == FormWindowState.Minimized ) form.WindowState = FormWindowState.Normal;
			else form.Activate();

			// 一番前に持ってくる
			if( Form.ActiveForm == null )
			{
				// Switching TopMost on and off raises the window above others without leaving it
				// pinned; this runs only when no form of this application is active.
				form.TopMost = true;
				form.TopMost = false;
			}
		}

		/// <summary>
		/// パネルの読込み
		/// </summary>
		void LoadPanel()
		{
			// SetSpecialSigPrm needs the name tables, and the Init steps need the instances made
			// by InitControls. Each step except InitControls catches its own errors, so
			// m_isLoading is set even when one of those steps fails.
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// システムアドレス切替信号,更新信号名の検索
				SetSpecialSigPrm();

				// Control型変数の初期化
				InitControls();

				// リレー制御初期化
				InitRelayControl();

				// 電源制御初期化
				InitPowerControl();

				// パネル・状態確認初期化
				InitStatusPanel();

				// パネルの読込み状態を更新
				m_isLoading = true;

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace) );
			}
		}
		
		/// <summary>
		/// Control型変数の初期化
		/// </summary>
		void InitControls()
		{
			Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

			// リレー制御用コントロール作成
			m_relayCtrl = new RelayCtrl()
			{
				Dock = DockStyle.Fill,
				Location = new Point( 3, 3 ),
				Name = "relayCtrl",
				Size = new Size( 496, 243 ),
				TabIndex = 0
			};
			// New instances are made on each load; UnloadPanel disposes and clears them, so the
			// handlers added in InitRelayControl and InitPowerControl are never attached twice to
			// one control.
			tabPageRelay.Controls.Add( m_relayCtrl );

			// 電源制御用コントロール作成
			m_powerCtrl = new PowerCtrl()
			{
				Dock = DockStyle.Fill,
				Location = new Point( 3, 3 ),
				Name = "powerCtrl",
				Size = new Size( 496, 243 ),
				TabIndex = 0
			};
			tabPagePower.Controls.Add( m_powerCtrl );

			Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
		}
		
		/// <summary>
		/// パネルの開放(読込みのやり直し)
		/// </summary>
		void UnloadPanel()
		{
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// Dictionary型変数の初期化
				m_useSystemIndexList = null;
				m_relaySigIndexBoundsCol = null;
				m_relayPrmIndexBoundsCol = null;
				m_sigNameColFromIndexCol = null;
				m_prmNameColFromIndexCol = null;

				// ComboBox型変数の初期化
				cboTargetList?.Dispose();
				cboTargetList = null;

				// List型変数の初期化
				m_txStatusSigList = new List<MapInfo>();

				// MapInfo型変数の初期化
				m_updatePrm = null;

				// 制御画面の解放
				m_relayCtrl?.Dispose();
				m_relayCtrl = null;
				m_powerCtrl?.Dispose();
				m_powerCtrl = null;

				// 状態・信号確認画面の解放
				if( m_statusPanel != null )
				{
					m_statusPanel.HideOnClose = false;
					m_statusPanel.PreTerminate();
					// AutomationからrelayExecutionPanelを開いて実行した後に実行処理が異常終了/メイン画面終了で発生する例外への対応
					m_statusPanel.Close();
					// Close disposes a modeless form but not one shown with ShowDialog, so only
					// the modal case is disposed here.
					if( m_statusPanel.Modal ) m_statusPanel.Dispose();
					m_statusPanel = null;
				}

				// パネルの読込み状態を更新
				m_isLoading = false;

				// パネルの表示状態を更新
				_isShowing = false;

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage(LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}
		
		/// <summary>
		/// リレー制御の初期化
		/// </summary>
		void InitRelayControl()
		{
			// A missing key in any of the three tables throws KeyNotFoundException, which is
			// logged and leaves the relay control without data; the handler above is already
			// attached at that point.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 変更通知のイベントハンドラ追加
				m_relayCtrl.ChangePrmNotify += new SetPrmListDelegate( relayCtrl_ChangePrmNotify );

				// 現在使用中のシステムインデックスで追加
				int currentSystemIndex = GetCurrentSystemIndex();

				// リレー名称配列確認
				m_relayCtrl.PostInitialize( EnumDef.eRowAddMode.RAM_Static, m_prmNameColFromIndexCol[ currentSystemIndex ].Collection, m_relayPrmIndexBoundsCol[ currentSystemIndex ].Lower, m_relayCfgCol[ currentSystemIndex ].RelayConfigList );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}
		
		/// <summary>
		/// Power制御の初期化
		/// </summary>
		void InitPowerControl()
		{
			// Uses the same lookups as InitRelayControl, but passes PowerConfigList and no row-add
			// mode.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 変更通知のイベントハンドラ追加
				m_powerCtrl.ChangePrmNotify += new SetPrmListDelegate( powerCtrl_ChangePrmNotify );

				// 現在使用中のシステムインデックスで追加
				int currentSystemIndex = GetCurrentSystemIndex();

				// リレー名称配列確認
				m_powerCtrl.PostInitialize( m_prmNameColFromIndexCol[ currentSystemIndex ].Collection, m_relayPrmIndexBoundsCol[ currentSystemIndex ].Lower, m_relayCfgCol[currentSystemIndex].PowerConfigList );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// パネル・信号と内部パラメータ状況確認パネルの初期化
		/// </summary>
		void InitStatusPanel()
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 信号とパラメータ状態確認パネルの初期化
				if( m_statusPanel == null ) m_statusPanel = new fTALSATORStatus(m_driverName);
				int currentSystemIndex = GetCurrentSystemIndex();
				// Passes the signal names and the signal Lower, the same pair SetSpecialSigPrm
				// uses to turn relative status indices into host indices.
				m_statusPanel.PostInitialze( m_iMainForm, m_relayCfgCol[ currentSystemIndex ].RelayStatusList, m_sigNameColFromIndexCol[ currentSystemIndex ].Collection, m_relaySigIndexBoundsCol[ currentSystemIndex ].Lower );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// 全てのスイッチをnoneに設定
		/// </summary>
		void SetAllSwitchPrm()
		{
			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

			// Walks every system in m_relayCfgCol, not only the current one; a key other than 0
			// has no entry in the name or bounds tables, so its lookup throws and, with no catch
			// here, ends in PostInitialize's catch.
			foreach( KeyValuePair<int, RelayCfg> cfgSet in m_relayCfgCol )
			{
				int currentSystemIndex = cfgSet.Key;

				Dictionary<int, string> prmNameCol = m_prmNameColFromIndexCol[ currentSystemIndex ].Collection;
				int paramLower = m_relayPrmIndexBoundsCol[ currentSystemIndex ].Lower;

				// リレーのの各スイッチ値をnoneに
				foreach( RelayConfigInfo rlyInfo in cfgSet.Value.RelayConfigList )
				{
					// Disabled relays are left as the host holds them.
					if( !rlyInfo.Enable )
						continue;

					foreach( SwitchParameterInfo swtInfo in rlyInfo.SwitchParameterList )
					{
						// The host index is paramLower plus the switch's relative index, e.g. 100
						// + 5 reads name key 105; a name missing from the table throws
						// KeyNotFoundException.
						string prmName = prmNameCol[ paramLower + swtInfo.Index ];
						// Each switch is written with its configured value, addressed by parameter
						// name.
						int value = swtInfo.Value;

						// "リレー名_スイッチ名"パラメータをnoneに設定
						SetPrm( prmName, value );
					}
				}

				// リレー設定完了・VC更新のMapInfo作成
				int updatePrmIndex = cSigPrmHelper.GetUpdatePrmIndex( cfgSet.Value.SystemConfigList );
				// -1 is the fallback when the host read fails, and SetUpdatePrm then writes 1,
				// since any value other than 1 toggles to 1. This MapInfo is local; m_updatePrm is
				// built separately by SetSpecialSigPrm, which reads the value from the host again.
				MapInfo updatePrm = new MapInfo() { RemoteIndex = paramLower + updatePrmIndex, DoubleValue = -1 };

				// VC更新のパラメータを取得し哲保存
				// NOTE:配列でしか取得できない仕様APIに辟易する
				double[] prmValueArray = null;
				// A result above -1 counts as success, and only then is the host's current value
				// used instead of the fallback.
				if( m_iMainForm.GetParam( new int[] { updatePrm.RemoteIndex }, out prmValueArray ) > -1 ) updatePrm.DoubleValue = prmValueArray[ 0 ];

				// パネル・VC更新の値を更新
				SetUpdatePrm( updatePrm );
			}

			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
		}
		
		/// <summary>
		/// リレー制御の更新
		/// </summary>
		void UpdateRelayControl()
		{
			// Reads the host's current values for the names the relay control uses and hands them
			// back for display; the same call is used to put the control back after a rejected
			// edit.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 使用パラメータ名リストの取得
				List<string> prmNameList = m_relayCtrl.UsePrmNameList;

				// パラメータ取得
				Dictionary<string, int> prmValueCol = GetPrmValueCol( prmNameList );

				// パネル反映
				m_relayCtrl.ReflectPrm( prmValueCol );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// 電源制御の更新
		/// </summary>
		void UpdatePowerControl()
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 使用パラメータ名リストの取得
				List<string> prmNameList = m_powerCtrl.UsePrmNameList;

				// パラメータ取得
				Dictionary<string, int> prmValueCol = GetPrmValueCol( prmNameList );

				// パネル反映
				m_powerCtrl.ReflectPrm( prmValueCol );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// 使用中のシステムインデックスリストを作成
		/// </summary>
		void SetUseSystemIndexList()
		{
			try
			{
				// A null configuration is only logged, and the list keeps whatever value it
				// already had.
				m_useSystemIndexList = new List<int>( m_relayCfgCol.Keys );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// 信号/パラメータ開始終了インデックスをシステムごとに設定
		/// </summary>
		void SetRelaySigPrmIndexBoundsCol( IndexBounds sigBounds, IndexBounds paramBounds )
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 初回時の書込み
				m_relaySigIndexBoundsCol = new Dictionary<int, IndexBounds>();
				m_relayPrmIndexBoundsCol = new Dictionary<int, IndexBounds>();
				// Only key 0 is added, matching GetCurrentSystemIndex; the incoming bounds apply
				// to that system alone.
				m_relaySigIndexBoundsCol.Add( 0, sigBounds );
				m_relayPrmIndexBoundsCol.Add( 0, paramBounds );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// 信号名称取得 (取得する信号名称の列数を削減したDictionary)
		/// </summary>
		void SetSigNameColFromIndexCol()
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 信号名称初期化
				m_sigNameColFromIndexCol = new Dictionary<int, LimitedCollection>();

				// 全信号最小番号から最大番号まで信号名称取得
				for( int valueType = m_relaySigIndexBoundsCol[ 0 ].Lower; valueType <= m_relaySigIndexBoundsCol[ 0 ].Upper; valueType++ )
				{
					// 使用しているシステムを確認 (0:固定)
					int currentSystemIndex = 0;
					// The system index is fixed at 0, so the check and the lazy creation below run
					// for every index but create the collection once. The range is inclusive, e.g.
					// bounds 200..203 ask the host for four names.
					if( m_useSystemIndexList.Contains( currentSystemIndex ) )
					{
						// メンバ変数に値格納
						LimitedCollection limitCol = null;
						if( m_sigNameColFromIndexCol.ContainsKey( currentSystemIndex ) ) limitCol = m_sigNameColFromIndexCol[ currentSystemIndex ];
						else
						{
							int Lower = m_relaySigIndexBoundsCol[ currentSystemIndex ].Lower;
							int Upper = m_relaySigIndexBoundsCol[ currentSystemIndex ].Upper;
							limitCol = new LimitedCollection( Lower, Upper );
							m_sigNameColFromIndexCol.Add( currentSystemIndex, limitCol );
						}
						string sigName = string.Empty;
						// Names the host cannot resolve are skipped, so the collection can have
						// gaps, and a later lookup of such an index throws KeyNotFoundException.
						if( m_iMainForm.GetSignalNameByIndex( valueType, out sigName ) > -1 ) limitCol.Add( valueType, sigName );
					}
				}

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// パラメータ名称取得 (取得するパラメータ名称の列数を削減したDictionary)
		/// </summary>
		void SetPrmNameColFromIndexCol()
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// パラメータ名称初期化
				m_prmNameColFromIndexCol = new Dictionary<int, LimitedCollection>();

				// 全パラメータ最小番号から最大番号までパラメータ名称取得
				for( int remoteIndex = m_relayPrmIndexBoundsCol[ 0 ].Lower; remoteIndex <= m_relayPrmIndexBoundsCol[ 0 ].Upper; remoteIndex++ )
				{
					// 使用しているシステムを確認 (0:固定)
					int currentSystemIndex = 0;
					// Follows the same pattern as the signal table over the inclusive parameter
					// range; indices the host cannot name are left out.
					if( m_useSystemIndexList.Contains( currentSystemIndex ) )
					{
						// メンバ変数に値格納
						LimitedCollection limitCol = null;
						if( m_prmNameColFromIndexCol.ContainsKey( currentSystemIndex ) ) limitCol = m_prmNameColFromIndexCol[ currentSystemIndex ];
						else
						{
							int Lower = m_relayPrmIndexBoundsCol[ currentSystemIndex ].Lower;
							int Upper = m_relayPrmIndexBoundsCol[ currentSystemIndex ].Upper;
							limitCol = new LimitedCollection( Lower, Upper );
							m_prmNameColFromIndexCol.Add( currentSystemIndex, limitCol );
						}
						string prmName = string.Empty;
						if( m_iMainForm.GetParamNameByIndex( remoteIndex, out prmName ) > -1 ) limitCol.Add( remoteIndex, prmName );
					}
				}

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}
		
		/// <summary>
		/// 特殊信号の情報を直接設定
		/// </summary>
		void SetSpecialSigPrm()
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 使用中のシステムインデックスで設定
				int currentSystemIndex = GetCurrentSystemIndex();

				// ドライバ動作設定ファイル直接取得
				RelayCfg cfg = m_relayCfgCol[ currentSystemIndex ];

				// 信号の大元の行番号
				int sigLower = m_relaySigIndexBoundsCol[ currentSystemIndex ].Lower;
				// Cleared before rebuilding so a target change does not add duplicate entries.
				m_txStatusSigList.Clear();
				foreach( int sigIndex in cSigPrmHelper.GetTxStatusSigIndexList( cfg.RelayStatusList ) )
				{
					// Helper indices are turned into host indices by adding the signal Lower, e.g.
					// Lower 200 and 3 give signal 203.
					int sigRemoteIndex = sigLower + sigIndex;
					// A signal without a fetched name throws KeyNotFoundException; the catch logs
					// it and leaves only the entries added so far.
					string sigName = m_sigNameColFromIndexCol[ currentSystemIndex ].Collection[ sigRemoteIndex ];
					MapInfo sigInfo = new MapInfo() { RemoteIndex = sigRemoteIndex, Name = sigName };
					m_txStatusSigList.Add( sigInfo );
				}

				// パラメータの大元の行番号
				int prmLower = m_relayPrmIndexBoundsCol[ currentSystemIndex ].Lower;
				int updatePrmIndex = cSigPrmHelper.GetUpdatePrmIndex( cfg.SystemConfigList );
				int updatePrmRemoteIndex = prmLower + updatePrmIndex;
				// Unlike the local MapInfo in SetAllSwitchPrm, this one is kept and toggled by
				// every accepted edit.
				m_updatePrm = new MapInfo() { RemoteIndex = updatePrmRemoteIndex, Name = m_prmNameColFromIndexCol[ currentSystemIndex ].Collection[ updatePrmRemoteIndex ] };
				double[] prmValueArray = null;
				// Seeds DoubleValue with the host's current value so the first toggle flips from
				// it.
				if( m_iMainForm.GetParam( new int[] { updatePrmRemoteIndex }, out prmValueArray ) > -1 ) m_updatePrm.DoubleValue = prmValueArray[ 0 ];

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// 使用システムの変更
		/// </summary>
		void ChangeTarget()
		{
			// Reached from the target combo box, which the designer leaves hidden; with
			// GetCurrentSystemIndex fixed at 0 it reloads the same system.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 信号の大元、RSCシステム切替用信号、更新信号を変更
				SetSpecialSigPrm();

				// リレー制御
				int currentSystemIndex = GetCurrentSystemIndex();
				// Each child control is switched and then refreshed from the host before the next
				// one is handled.
				m_relayCtrl.ChangeTarget( m_prmNameColFromIndexCol[ currentSystemIndex ].Collection, m_relayPrmIndexBoundsCol[ currentSystemIndex ].Lower, m_relayCfgCol[ currentSystemIndex ].RelayConfigList );
				UpdateRelayControl(); 
				
				// 電源制御
				m_powerCtrl.ChangeTarget( m_prmNameColFromIndexCol[ currentSystemIndex ].Collection, m_relayPrmIndexBoundsCol[ currentSystemIndex ].Lower, m_relayCfgCol[ currentSystemIndex ].PowerConfigList );
				UpdatePowerControl(); 

				// 状態/信号確認遷移
				m_statusPanel.ChangeTarget( m_relayCfgCol[ currentSystemIndex ].RelayStatusList, m_sigNameColFromIndexCol[ currentSystemIndex ].Collection, m_relaySigIndexBoundsCol[ currentSystemIndex ].Lower );
				UpdateItems();

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}
		
		/// <summary>
		/// パラメータ取得
		/// </summary>
		Dictionary<string, int> GetPrmValueCol( List<string> in_prmNameList )
		{
			Dictionary<string, int> prmValueCol = new Dictionary<string, int>();
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				double[] prmValueArray = null;
				// Values are paired with names by position and truncated to int, e.g. 2.7 becomes
				// 2. An empty list skips the host call, and a failed read returns an empty
				// dictionary.
				if( in_prmNameList.Count > 0 && m_iMainForm.GetParam( in_prmNameList.ToArray(), out prmValueArray ) > -1 ) for( int i = 0; i < prmValueArray.Length; i++ ) prmValueCol.Add( in_prmNameList[ i ], (int)prmValueArray[ i ] );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				return prmValueCol;
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
				// A repeated name makes Add throw; the entries added before it are still returned.
				return prmValueCol;
			}
		}

		/// <summary>
		/// 現在使用中のシステムインデックスを取得する
		/// </summary>
		int GetCurrentSystemIndex()
		{
			// Fixed at 0, the only key SetRelaySigPrmIndexBoundsCol adds; any other value would
			// miss in every table.
			return 0;
		}

		/// <summary>
		/// パネル表示用の入力許可信号取得
		/// </summary>
		void UpdateInputStatus()
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// Fadexの状態により入力可能不可能表示・制御の切り替え
				if( PrmInputEnabled() )
				{
					// パネル表示処理
					if( lblInputStatus.Text != Resources.RelayControl_InputStatus_Enable )
					{
						// Label text and colour are written only when the text changes, so
						// repeated refreshes do not reassign them; the enabled state unlocks the
						// relay control and Import on either tab.
						lblInputStatus.Text = Resources.RelayControl_InputStatus_Enable;
						lblInputStatus.BackColor = Color.Lime;
					}

					// 制御処理
					// UserControlで制御
					if( m_relayCtrl.Readonly ) m_relayCtrl.Readonly = false;

					// タブ共通
					if( btnImport.Enabled == false ) btnImport.Enabled = true;
				}
				else
				{
					// パネル表示
					if( lblInputStatus.Text != Resources.RelayControl_InputStatus_Disable )
					{
						// While input is disabled the relay control is read-only and Import is
						// disabled only on the relay tab; the power tab keeps Import enabled and
						// its control editable.
						lblInputStatus.Text = Resources.RelayControl_InputStatus_Disable;
						lblInputStatus.BackColor = Color.Red;
					}

					// 制御処理
					// UserControlで制御
					if( m_relayCtrl.Readonly == false ) m_relayCtrl.Readonly = true;

					// タブ別
					if( tabSettings.SelectedTab == tabPageRelay ) { if( btnImport.Enabled == true ) btnImport.Enabled = false; }
					else if( tabSettings.SelectedTab == tabPagePower ) { if( btnImport.Enabled == false ) btnImport.Enabled = true; }
				}

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// アプリケーションの入力許可/不許可状態の信号を取得
		/// </summary>
		bool PrmInputEnabled()
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// Collects the host index of every status signal into one array, so a single
				// GetSignal call reads them all.
				int[] updatePrmValueList = new int[ m_txStatusSigList.Count ];
				for( int i = 0; i < m_txStatusSigList.Count; i++ ) { updatePrmValueList[ i ] = m_txStatusSigList[ i ].RemoteIndex; }

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// Fadexで再生中は非表示状態なので入力不可に設定
				double[] receivePrmValueList = null;
				if( m_iMainForm.GetSignal( updatePrmValueList, out receivePrmValueList ) > -1 )
				{
					foreach( double receivePrmValue in receivePrmValueList )
					{
						int receivePrmValueInt = (int)receivePrmValue;
						// A value is allowed when it lies between eTxStatus.Plugin and
						// eTxStatus.Frame inclusive or equals eTxStatus.Preview; any other value
						// from any signal returns false. An empty signal list passes the loop and
						// returns true when the host call succeeds.
						if( ( receivePrmValueInt < (int)eTxStatus.Plugin ) || ( (int)eTxStatus.Frame < receivePrmValueInt ) )
						{
							// NOTE:信号受信状態 =Frame or Indicatingのときに値を設定しないと、Preview = 4のように取得値が一致せず画面上で不整合が発生する
							if( receivePrmValueInt != (int)eTxStatus.Preview ) return false;
						}
					}
				}
				else return false;

				return true;
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
				// Any exception, including one from a null host, counts as input disabled.
				return false;
			}
		}

		/// <summary>
		/// パラメータの値を設定
		/// </summary>
		void SetPrm( string in_prmName, double in_prmValue )
		{
			// Writes one value by name; the host's return value is ignored and exceptions are only
			// logged, so callers cannot tell whether the write happened.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// パラメータ設定
				m_iMainForm.SetParam( new string[] { in_prmName }, new double[] { in_prmValue } );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// Voice Controlを更新
		/// </summary>
		/// <param name="mapInfo">Voice Control更新用パラメータ情報</param>
		void SetUpdatePrm( MapInfo mapInfo )
		{
			// A null MapInfo, as left by UnloadPanel, throws and is only logged.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// DoubleValue値を1<=>2で切り替え
				double doubleValue = mapInfo.DoubleValue;
				// Toggles between 1 and 2: 1 becomes 2, while 2, -1 or any other value becomes 1.
				if( doubleValue == 1 ) doubleValue = 2;
				else doubleValue = 1;
				// Stored back on the MapInfo so the next call flips from the value just written.
				mapInfo.DoubleValue = doubleValue;

				// VisualTestBench本体プロジェクトのパラメータ設定
				m_iMainForm.SetParam( new int[] { mapInfo.RemoteIndex }, new double[] { mapInfo.DoubleValue } );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception e )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace ) );
			}
		}

		/// <summary>
		/// ソリューションファルダーのパスを返す
		/// </summary>
		string GetVCFolderPath()
		{
			// An empty path leaves the dialogs' InitialDirectory empty, so the check in the button
			// handlers runs again the next time.
			return m_solutionPath;
		}

		#region OtherEvent
		/// <summary>
		/// パネル上で変更したパラメータ内容を受け取る
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ReceiveChangePrmEvent( object sender, SetPrmListEventArgs e )
		{
			// The edited parameters are written first and the update parameter is toggled
			// afterwards, so the toggle always follows the new values.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// パラメータ名と値を配列に格納
				string[] prmNameList = new string[ e.SetPrmList.Count ];
				double[] prmValueList = new double[ e.SetPrmList.Count ];
				// Flattens the event list into parallel name and value arrays for a single
				// SetParam call.
				for( int i = 0; i < e.SetPrmList.Count; i++ )
				{
					prmNameList[ i ] = e.SetPrmList[ i ].Name;
					prmValueList[ i ] = e.SetPrmList[ i ].Value;
				}

				// パラメータ設定
				m_iMainForm.SetParam( prmNameList, prmValueList );

				// Voice Control更新
				SetUpdatePrm( m_updatePrm );

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception exception )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace ) );
			}
		}

		/// <summary>
		/// エラーメッセージを表示
		/// </summary>
		DialogResult ShowErrorDialog( string in_message )
		{
			// Titled "Relay" with an OK button and an error icon; every caller here ignores the
			// result.
			return MessageBox.Show( in_message, "Relay", MessageBoxButtons.OK, MessageBoxIcon.Error );
		}

		/// <summary>
		/// タブ選択元保存・タブ選択変更通知処理
		/// </summary>
		private void tabSettings_SelectedIndexChanged( object sender, EventArgs e )
		{
			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

			// UpdateItems runs again because, while input is disabled, whether Import is enabled
			// depends on the selected tab.
			UpdateItems();

			Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
		}

		/// <summary>
		/// 信号/パラメータ一覧パネル表示処理
		/// </summary>
		private void btnStatus_Click( object sender, EventArgs e )
		{
			// Builds the status window on demand when LoadPanel has not made one or UnloadPanel
			// released it.
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// パネル・状態確認を初期化
				if( m_statusPanel == null ) InitStatusPanel();

				// パネル・状態確認を表示
				m_statusPanel.ShowPanel();

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception exception )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace ) );
			}
		}

		/// <summary>
		/// 対象システム切替処理
		/// </summary>
		private void cboTargetList_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				ChangeTarget();

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception exception )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace ) );
			}
		}

		/// <summary>
		/// エクスポート処理
		/// </summary>
		private void btnExport_Click( object sender, EventArgs e )
		{
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// ファイルフィルター設定
				if ( tabSettings.SelectedTab == tabPageRelay )
				{
					// The filter and title follow the selected tab, and the same tab check later
					// chooses which control exports.
					svDlgExport.Filter = Resources.RelayControl_FileDialogFilter_Relay;
					svDlgExport.Title = Resources.RelayControl_ExportFileDialogTitle_Relay;
				}
				else if ( tabSettings.SelectedTab == tabPagePower )
				{
					svDlgExport.Filter = Resources.RelayControl_FileDialogFilter_Power;
					svDlgExport.Title = Resources.RelayControl_ExportFileDialogTitle_Power;
				}

				// 初期ディレクトリ設定
				if( svDlgExport.InitialDirectory == string.Empty ) svDlgExport.InitialDirectory = GetVCFolderPath();

				// OverwritePrompt is off in the designer, so the question below is the only
				// overwrite confirmation; choosing Cancel leaves the dialog's folder and file name
				// unchanged.
				if( svDlgExport.ShowDialog( this ) == DialogResult.OK ) 
				{
					// ファイルが存在する場合は上書きして良いか確認
					// NOTE: SaveFileDialog.OverwritePrompt の仕様が分からないのでそちらが有効にならない
					if( File.Exists( svDlgExport.FileName ) && MessageBox.Show( this, string.Format( Resources.RelayControl_AskOverwrite, svDlgExport.FileName ), Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.Cancel )
						return;

					// エクスポート
					if( tabSettings.SelectedTab == tabPageRelay ) m_relayCtrl.Export( svDlgExport.FileName );
					else if( tabSettings.SelectedTab == tabPagePower ) m_powerCtrl.Export( svDlgExport.FileName );

					// 選択したディレクトリを覚えておく
					svDlgExport.InitialDirectory = Path.GetDirectoryName( svDlgExport.FileName );
					// The folder is remembered for the next export, and the file name is cleared
					// so the dialog opens empty.
					svDlgExport.FileName = string.Empty;
				}

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception exception )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace ) );
				// Export errors are shown to the user as well as logged.
				ShowErrorDialog( exception.Message );
			}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		private void btnImport_Click( object sender, EventArgs e )
		{
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// ファイルフィルター設定
				if( tabSettings.SelectedTab == tabPageRelay )
				{
					opDlgImport.Filter = Resources.RelayControl_FileDialogFilter_Relay;
					opDlgImport.Title = Resources.RelayControl_ImportFileDialogTitle_Relay;
				}
				else if( tabSettings.SelectedTab == tabPagePower )
				{
					opDlgImport.Filter = Resources.RelayControl_FileDialogFilter_Power;
					opDlgImport.Title = Resources.RelayControl_ImportFileDialogTitle_Power;
				}

				// 初期ディレクトリ設定
				if( opDlgImport.InitialDirectory == string.Empty ) opDlgImport.InitialDirectory = GetVCFolderPath();

				// The file goes straight to the selected tab's control with no PrmInputEnabled
				// check here, although UpdateItems disables the button on the relay tab while
				// input is off.
				if( opDlgImport.ShowDialog( this ) == DialogResult.OK ) 
				{
					if( tabSettings.SelectedTab == tabPageRelay ) m_relayCtrl.Import( opDlgImport.FileName );
					else if( tabSettings.SelectedTab == tabPagePower ) m_powerCtrl.Import( opDlgImport.FileName );

					// 選択したディレクトリを覚えておく
					opDlgImport.InitialDirectory = Path.GetDirectoryName( opDlgImport.FileName );
					// The folder is kept for the next import, and the file name is cleared as in
					// the export handler.
					opDlgImport.FileName = string.Empty;
				}

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception exception )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace ) );
				ShowErrorDialog( exception.Message );
			}
		}

		/// <summary>
		/// リレー制御変更通知処理
		/// </summary>
		void relayCtrl_ChangePrmNotify( object sender, SetPrmListEventArgs e )
		{
			// Relay edits are applied only while PrmInputEnabled is true; otherwise the user is
			// told, and the panel is refreshed from the host.
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// 入力可能・不可能状態の取得
				if( PrmInputEnabled() )
				{
					// 変更パラメータの処理
					ReceiveChangePrmEvent( sender, e );
				}
				else
				{
					// エラー通知
					ShowErrorDialog( Resources.RelayControl_ExecutePanel_Error_CancelSetting );

					// パネルの更新
					UpdateItems();
					// Reading the host values again puts the relay control back to what the host
					// holds, undoing the rejected edit on screen.
					UpdateRelayControl();
				}

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception exception )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace ) );
			}
		}

		/// <summary>
		/// 電源制御変更通知処理
		/// </summary>
		void powerCtrl_ChangePrmNotify( object sender, SetPrmListEventArgs e )
		{
			try
			{
				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// Power edits are written without the input-enabled check that relay edits get.
				ReceiveChangePrmEvent( sender, e );

				Log?.LogMessage( LogLevel.DEBUG, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception exception )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace ) );
			}
		}

		/// <summary>
		/// Close処理
		/// </summary>
		private void fTALSATORExecutePanel_FormClosing( object sender, FormClosingEventArgs e )
		{
			try
			{
				Log?.LogMessage(LogLevel.INFO, string.Format(Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name));

				// UserScopeで記録する設定から切替
				if( WindowState == FormWindowState.Normal )
				{
					// Bounds are saved only in the normal state, so a minimized or maximized size
					// is never stored; the Shown handler restores them.
					Settings.Default.ExecutePanelLocation = Location;
					Settings.Default.ExecutePanelSize = Size;
					Settings.Default.Save();
				}

				if (m_hideOnClose)
				{
					HidePanel();
					// Cancelling the close keeps the instance alive and hidden, so ShowPanel can
					// show it again without reloading; with m_hideOnClose false the close goes
					// ahead.
					e.Cancel = true;
				}

				Log?.LogMessage(LogLevel.INFO, string.Format(Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name));
			}
			catch (Exception exception)
			{
				Log?.LogMessage(LogLevel.ERROR, string.Format(Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace));
			}
		}

		/// <summary>
		/// Shown処理
		/// </summary>
		private void fTALSATORExecutePanel_Shown( object sender, EventArgs e )
		{
			// Restores the bounds saved at closing; StartPosition is Manual in the designer, so
			// the given Location is used.
			Location = Settings.Default.ExecutePanelLocation;
			Size = Settings.Default.ExecutePanelSize;
		}

		/// <summary>
		/// 信号送信通知
		/// </summary>
		/// <param name="senderName"></param>
		/// <param name="eventType"></param>
		/// <param name="obj"></param>
		void M_iMainForm_NotifyEvent( string senderName, ComNotifyEventType eventType, object obj )
		{
			try
			{
				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_StartRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );

				// プロジェクトを開いていない場合続行しない
				if( m_isLoading == false ) return;

				// 表示中でない場合続行しない
				if( _isShowing == false ) return;

				// 送信で無い場合処理しない
				if( eventType != ComNotifyEventType.Send ) return;

				// 表示更新
				Array prmArray = (Array)obj;
				// The payload is read as a two-dimensional array whose rows start at 1: column 1
				// holds the host parameter index and column 2 its value, boxed as a double.
				if( prmArray != null && prmArray.GetLength( 0 ) > 0 )
				{
					Dictionary<string, int> prmValueCol = new Dictionary<string, int>();
					for( int i = 0; i < prmArray.GetLength( 0 ); i++ )
					{
						// If the index cannot be named, the name stays empty and the value is
						// stored under the empty key.
						string name = string.Empty;
						if( m_iMainForm.GetParamNameByIndex( (int)prmArray.GetValue( i + 1, 1 ), out name ) > -1 )
						{
							// A name repeated within one payload keeps its last value, because the
							// earlier entry is removed before Add.
							if( prmValueCol.ContainsKey( name ) ) prmValueCol.Remove( name );
						}
						// Unboxed as double and then truncated, e.g. 3.9 gives 3.
						double value = (int)(double)prmArray.GetValue( i + 1, 2 );
						prmValueCol.Add( name, (int)value );
					}

					// The notification may arrive off the UI thread, so the update goes through
					// Invoke when the control requires it; both controls receive the full
					// dictionary.
					if( m_relayCtrl.InvokeRequired )
					{
						m_relayCtrl.Invoke((MethodInvoker)delegate
						{
							m_relayCtrl.ReflectPrm( prmValueCol );
						});
					}
					else
					{
						m_relayCtrl.ReflectPrm( prmValueCol );
					}

					if( m_powerCtrl.InvokeRequired )
					{
						m_relayCtrl.Invoke((MethodInvoker)delegate
						{
							m_powerCtrl.ReflectPrm( prmValueCol );
						});
					}
					else
					{
						m_powerCtrl.ReflectPrm( prmValueCol );
					}
				}

				Log?.LogMessage( LogLevel.TRACE, string.Format( Resources.Msg_EndRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name ) );
			}
			catch( Exception exception )
			{
				Log?.LogMessage( LogLevel.ERROR, string.Format( Resources.Msg_ExceptionRelayControlMethod, System.Reflection.MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace ) );
			}
		}
		#endregion

		#region WindowsFormsDesignerGeneratedCode
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定します。</param>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container; the child controls added to the tab pages are
			// disposed with the form's control tree by base.Dispose.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.tabSettings = new System.Windows.Forms.TabControl();
			this.tabPageRelay = new System.Windows.Forms.TabPage();
			this.tabPagePower = new System.Windows.Forms.TabPage();
			this.btnStatus = new System.Windows.Forms.Button();
			this.cboTargetList = new System.Windows.Forms.ComboBox();
			this.lblInputStatus = new System.Windows.Forms.Label();
			this.btnExport = new System.Windows.Forms.Button();
			this.svDlgExport = new System.Windows.Forms.SaveFileDialog();
			this.opDlgImport = new System.Windows.Forms.OpenFileDialog();
			this.btnImport = new System.Windows.Forms.Button();
			this.tabSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabSettings
			// 
			this.tabSettings.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
			| System.Windows.Forms.AnchorStyles.Left )
			| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.tabSettings.Controls.Add( this.tabPageRelay );
			this.tabSettings.Controls.Add( this.tabPagePower );
			this.tabSettings.Location = new System.Drawing.Point( 12, 53 );
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			this.tabSettings.Size = new System.Drawing.Size( 718, 308 );
			this.tabSettings.TabIndex = 2;
			this.tabSettings.SelectedIndexChanged += new System.EventHandler( this.tabSettings_SelectedIndexChanged );
			// 
			// tabPageRelay
			// 
			this.tabPageRelay.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageRelay.Name = "tabPageRelay";
			this.tabPageRelay.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPageRelay.Size = new System.Drawing.Size( 710, 282 );
			this.tabPageRelay.TabIndex = 0;
			this.tabPageRelay.Text = "Relay";
			this.tabPageRelay.UseVisualStyleBackColor = true;
			// 
			// tabPagePower
			// 
			this.tabPagePower.Location = new System.Drawing.Point( 4, 22 );
			this.tabPagePower.Name = "tabPagePower";
			this.tabPagePower.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPagePower.Size = new System.Drawing.Size( 546, 282 );
			this.tabPagePower.TabIndex = 1;
			this.tabPagePower.Text = "Power";
			this.tabPagePower.UseVisualStyleBackColor = true;
			// 
			// btnStatus
			// 
			this.btnStatus.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) );
			this.btnStatus.Location = new System.Drawing.Point( 655, 368 );
			this.btnStatus.Name = "btnStatus";
			this.btnStatus.Size = new System.Drawing.Size( 75, 25 );
			this.btnStatus.TabIndex = 11;
			this.btnStatus.Text = "Status...";
			this.btnStatus.UseVisualStyleBackColor = true;
			this.btnStatus.Click += new System.EventHandler( this.btnStatus_Click );
			// 
			// cboTargetList
			// 
			this.cboTargetList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTargetList.FormattingEnabled = true;
			this.cboTargetList.Location = new System.Drawing.Point( 12, 13 );
			this.cboTargetList.Name = "cboTargetList";
			this.cboTargetList.Size = new System.Drawing.Size( 121, 21 );
			this.cboTargetList.TabIndex = 1;
			this.cboTargetList.Visible = false;
			this.cboTargetList.SelectedIndexChanged += new System.EventHandler( this.cboTargetList_SelectedIndexChanged );
			// 
			// lblInputStatus
			// 
			this.lblInputStatus.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
			this.lblInputStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblInputStatus.Font = new System.Drawing.Font( "MS UI Gothic", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 128 ) ) );
			this.lblInputStatus.Location = new System.Drawing.Point( 621, 14 );
			this.lblInputStatus.Name = "lblInputStatus";
			this.lblInputStatus.Padding = new System.Windows.Forms.Padding( 2 );
			this.lblInputStatus.Size = new System.Drawing.Size( 105, 21 );
			this.lblInputStatus.TabIndex = 8;
			this.lblInputStatus.Text = "Input Status";
			this.lblInputStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnExport
			// 
			this.btnExport.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) );
			this.btnExport.Location = new System.Drawing.Point( 12, 368 );
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size( 75, 25 );
			this.btnExport.TabIndex = 9;
			this.btnExport.Text = "Export...";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler( this.btnExport_Click );
			// 
			// svDlgExport
			// 
			this.svDlgExport.OverwritePrompt = false;
			this.svDlgExport.RestoreDirectory = true;
			// 
			// opDlgImport
			// 
			this.opDlgImport.RestoreDirectory = true;
			// 
			// btnImport
			// 
			this.btnImport.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) );
			this.btnImport.Location = new System.Drawing.Point( 93, 368 );
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size( 75, 25 );
			this.btnImport.TabIndex = 10;
			this.btnImport.Text = "Import...";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler( this.btnImport_Click );
			// 
			// fTALSATORExecutePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size( 742, 402 );
			this.Controls.Add( this.btnImport );
			this.Controls.Add( this.btnExport );
			this.Controls.Add( this.lblInputStatus );
			this.Controls.Add( this.cboTargetList );
			this.Controls.Add( this.btnStatus );
			this.Controls.Add( this.tabSettings );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size( 550, 430 );
			this.Name = "fTALSATORExecutePanel";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "RelayControl";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.fTALSATORExecutePanel_FormClosing );
			this.Shown += new System.EventHandler( this.fTALSATORExecutePanel_Shown );
			this.tabSettings.ResumeLayout( false );
			this.ResumeLayout( false );

		}

		/// <summary>
		/// Designer-created controls; cboTargetList is hidden, and UnloadPanel disposes it and sets
		/// it to null.
		/// </summary>
		private System.Windows.Forms.TabControl tabSettings;
		private System.Windows.Forms.TabPage tabPageRelay;
		private System.Windows.Forms.TabPage tabPagePower;
		private System.Windows.Forms.Button btnStatus;
		private System.Windows.Forms.ComboBox cboTargetList;
		private System.Windows.Forms.Label lblInputStatus;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.SaveFileDialog svDlgExport;
		private System.Windows.Forms.OpenFileDialog opDlgImport;
		private System.Windows.Forms.Button btnImport;
		#endregion

	}
}

/*
 * Manages data-log configurations for one or more targets: it loads and saves them, resolves their
 * file paths and data indexes, registers them with each target's adapter, and mirrors adapter
 * events into per-config status and counters. The list of cTALSATORTarget objects is the shared
 * state; each target holds a ConfigList and an Adapter, and every public operation walks or edits
 * that list. A typical run calls Load or Import, then Rebuild, then Execute(true) to connect,
 * reset, prepare and register, and later Execute(false) or Terminate to stop and release. In Main
 * mode adapter calls are skipped and only local state and the view change. Adapter callbacks
 * update Status and the counts, and the optional view is refreshed after each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Net;
using System.Windows.Forms;
using System.Threading;
using BrariVan.Properties;
using TorveVia.Interface.Common;
using NordaTec.TcNgi.Components.ModelAccessor;
using System.Threading.Tasks;
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.CANMonitor;
using TorveVia.Interface.Enum.Log;
using Model;
using NordaTec.TcNgi.Components.CANdbCfgBinFileAccessor;
using System.Reflection;

namespace BrariVan {
	/// <summary>
	/// Holds a single optional view plus the target list, and turns adapter failures into negative
	/// return codes or an error dialog rather than letting exceptions escape.
	/// </summary>
	public class TcNgiDataLogManager {
		// バインドにて参照されるもの
		private TcNgiDataLogView m_view = null;

		private ILog m_log = null;
		private MainThread m_mainThread = null;
		public List<cTALSATORTarget> TargetInfoList { get { return m_targetList;}set{ m_targetList = value;} }
		/// <summary>
		/// Can be replaced wholesale through TargetInfoList or by TcNgiConfigFileAdapter.Load,
		/// because Load passes it by ref; methods re-read the field each time instead of caching
		/// it.
		/// </summary>
		private List<cTALSATORTarget> m_targetList;

		public const string k_dataLogConfigFileName = "DataLog.dlf";
		/// <summary>
		/// Byte limit per log label, checked by CheckLogLabelSize when the file format is Mdf.
		/// </summary>
		public const int k_loglabel_MaxSize = 32;

		public delegate void NotifyLogFileEventHandler(NotifyEventType in_logEventType, int in_systemIndex, string in_datalogName, string in_filePath);

		private string m_defaultLogFolderPath = "$DATADIR\\";
		private string m_defaultHeaderFilePath = "<default>";
		private ModeEnum m_mode;
		private bool m_dataRedTimeStampSeconds;

		/// <summary>
		/// Invoked from a thread-pool thread by NotifyLogFileThread, so subscribers run off the
		/// caller's thread.
		/// </summary>
		public NotifyLogFileEventHandler NotifyLogFileEvent = null;

		/// <summary>
		/// A null or empty defaultLogFolderPath keeps the "$DATADIR\" default, and either way a
		/// trailing backslash is enforced. For example "D:\logs" becomes "D:\logs\", so
		/// GetAbsoluteFilePathWithDefault can prefix a relative name by plain concatenation.
		/// </summary>
		public TcNgiDataLogManager(ILog log, MainThread mainThread, ModeEnum mode, bool dataRedTimeStampSeconds, string defaultLogFolderPath, string defaultHeaderFilePath) {
			this.m_log				= log;
			this.m_mainThread		= mainThread;
			this.m_mode				= mode;
			this.m_dataRedTimeStampSeconds = dataRedTimeStampSeconds;

			if (string.IsNullOrEmpty(defaultLogFolderPath) == false) {
				this.m_defaultLogFolderPath = defaultLogFolderPath;
			}
			if (this.m_defaultLogFolderPath.EndsWith("\\") == false) {
				this.m_defaultLogFolderPath += "\\";
			}

			if (string.IsNullOrEmpty(defaultHeaderFilePath) == false) {
				this.m_defaultHeaderFilePath = defaultHeaderFilePath;
			}
		}
		public ModeEnum Mode {
			get { return this.m_mode; }
		}
		public bool DataRedTimeStampSeconds {
			get { return this.m_dataRedTimeStampSeconds;  }
		}
		public string DefaultDataLogFolderPath {
			get { return this.m_defaultLogFolderPath;  }
		}
		public string DefaultHeaderFilePath {
			get { return this.m_defaultHeaderFilePath;  }
		}
		public string ModelFolderPath { 
			get { return this.m_mainThread.Config.LocalModelFolderPath;  } 
		}
		public IPAddress TargetIPAddress { 
			// IPAddress.Parse throws FormatException when RemoteServer is not a literal IP
			// address, such as a host name; callers such as ConnectTarget catch it as a
			// SystemException.
			get { return IPAddress.Parse(this.m_mainThread.Config.RemoteServer);  } 
		}
		public Model.Core CoreData { 
			get { return this.m_mainThread.ModelCore;  } 
		}
		public double SamplingInterval { 
			get { return this.m_mainThread.Config.SamplingInterval;  } 
		}
		public string Drivername { 
			get { return this.m_mainThread.Config.DriverName;  } 
		}
		/// <summary>
		/// 後処理
		/// </summary>
		public void Dispose() {
			// Reset closes the view and empties the list before the references are dropped, so the
			// manager cannot be used afterwards.
			Reset();

			this.m_mainThread = null;
			this.m_log = null;
			this.m_targetList = null;
		}

		/// <summary>
		/// Closes the view and empties the target list but keeps the list object itself, so a later
		/// Rebuild refills the same instance.
		/// </summary>
		public void Reset() {
			try {
				if (this.m_view != null) {
					// The handler is removed before Dispose so that disposing here does not call
					// back into fTALSATORDataLogView_Disposed.
					this.m_view.Disposed -= fTALSATORDataLogView_Disposed;
					this.m_view.Close();
					this.m_view.Dispose();
					this.m_view = null;
				}
				if (this.m_targetList != null) {
                    // Clearing leaves the list empty, so the next RebuildTarget recreates the
                    // default target.
                    this.m_targetList.Clear();
                }
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// 再構築
		/// </summary>
		public void Rebuild() {
			try {
				RebuildTarget();
				RebuildConfig(this.DataRedTimeStampSeconds);
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
	    } 

		/// <summary>
		/// Guarantees at least one target: an empty or null list gets one target with SystemIndex 1
		/// and a single config named "DataLog". A non-empty list is left untouched.
		/// </summary>
		private void RebuildTarget() {
			if (null == m_targetList) {
                m_targetList = new List<cTALSATORTarget>();
            }
			if (m_targetList.Count < 1) {
				cTALSATORTarget target = new(){
					SystemIndex = 1
				};

				cTALSATORConfig config = new(){
					DataLogName = "DataLog"
				};

				target.ConfigList.Add(config);
				m_targetList.Add(target);
			}

		}

		/// <summary>
		/// Runs over every config of every target and re-resolves both triggers, every item, the
		/// full file names and the timestamp flag, so the indexes match the model that is currently
		/// loaded.
		/// </summary>
		private void RebuildConfig(bool dataRedTimeStampSeconds) {
			foreach (cTALSATORTarget target in m_targetList) {
				foreach (cTALSATORConfig config in target.ConfigList) {
					RebuildLevelTriggerItem(target, config.Setting.StartCondition.LevelTrigger);
					RebuildLevelTriggerItem(target, config.Setting.StopCondition.LevelTrigger);

					foreach (cTALSATORDataItem itemList in config.Setting.ItemList) {
						RebuildDataItem(target, itemList);
					}

					config.Setting.LogFileCondition.FileFullName = GetAbsoluteFilePathWithDefault(config.Setting.LogFileCondition.FileName, config.DataLogName);
					config.Setting.LogFileCondition.HeaderFileFullName = GetAbsoluteFilePathWithDefault(config.Setting.LogFileCondition.HeaderFileFullName, config.DataLogName);
					config.Setting.LogFileCondition.DataRedTimeStampSeconds = dataRedTimeStampSeconds;
				}
			}
		}

		/// <summary>
		/// The index is reset to -1 first, so a null DataName or a name the model does not know
		/// leaves the trigger unresolved. CheckStartCondition and CheckStopCondition later report
		/// that -1 as a problem.
		/// </summary>
		private void RebuildLevelTriggerItem(cTALSATORTarget in_target, cTALSATORLevelTrigger in_levelTrigger) {
			in_levelTrigger.DataIndex = -1;

			if (in_levelTrigger.DataName != null) {
				SettingInfo settingInfo = CoreData.GetSettingInfoByFullPath(in_levelTrigger.DataName);
				if (settingInfo == null) {
					return;
				}
				in_levelTrigger.DataIndex = settingInfo.RemoteIndex;
				
				// Any remote type other than Signal is treated as a parameter.
				if (settingInfo.Type == Map.eRemoteType.Signal) {
					in_levelTrigger.DataAttribute = DataAttribute.Signal;
				} else {
					in_levelTrigger.DataAttribute = DataAttribute.Parameter;
				}
			}
		}

		/// <summary>
		/// Re-resolves the item's DataIndex from its full path; whatever
		/// GetSignalParamWorkingIndexByFullPath returns is stored, and a negative value is what
		/// CheckDataItem treats as unresolved.
		/// </summary>
		private void RebuildDataItem(cTALSATORTarget in_target, cTALSATORDataItem in_dataItem) {
			in_dataItem.DataIndex = -1;

			Map map = new();
			map.Name = in_dataItem.DataName;
			in_dataItem.DataIndex = this.CoreData.GetSignalParamWorkingIndexByFullPath( in_dataItem.DataName );
		}

		/// <summary>
		/// フォーム表示
		/// </summary>
		public void Show() {

			try {
				// Main mode shows the view modally and blocks until it closes, while Run mode
				// keeps a modeless view alive between calls. An existing view of the other kind is
				// closed and replaced.
				switch (Mode) {
					case ModeEnum.Main:
					// A modal view is already open, so it is only brought to the front; creating a
					// second one would nest dialogs.
					if (this.m_view != null && !this.m_view.IsDisposed) {
						if (this.m_view.Modal) {
							MainForm.ActivateForm(this.m_view);	// バグ対応
							return;
						} else {
							this.m_view.Disposed -= fTALSATORDataLogView_Disposed;
							this.m_view.Close();
							this.m_view.Dispose();
							this.m_view = null;
						}
					}
					// The Disposed handler is not attached here because ShowDialog blocks, and the
					// view is disposed and cleared as soon as it returns.
					this.m_view = new TcNgiDataLogView(this);
					this.m_view.ShowDialog();
					this.m_view.Dispose();
					this.m_view = null;
					break;
					case ModeEnum.Run:
					// An existing modeless view is reused: it is shown again if hidden and
					// activated, which keeps a single Run-mode window.
					if (this.m_view != null && !this.m_view.IsDisposed) {
						if (!this.m_view.Modal) {
							if (!this.m_view.Visible) {
								this.m_view.Show();
							}
							MainForm.ActivateForm(this.m_view);	// バグ対応
							return;
						} else {
							this.m_view.Disposed -= fTALSATORDataLogView_Disposed;
							this.m_view.Close();
							this.m_view.Dispose();
							this.m_view = null;
						}
					}
					this.m_view = new TcNgiDataLogView(this);
					// Subscribed only for the modeless view, so that closing the window from the
					// UI clears m_view through fTALSATORDataLogView_Disposed.
					this.m_view.Disposed += fTALSATORDataLogView_Disposed;
					this.m_view.Show();
					MainForm.ActivateForm(this.m_view);	// バグ対応
					break;
				}
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// Config読み込み
		/// </summary>
		/// <param name="in_filename"></param>
		public void Load(string in_filename) {

			try {
				// A missing file leaves the current list unchanged. After loading, the first
				// config of the first target gets the name "DataLog" if its name is empty, and a
				// target with no configs gets a default one.
				if (File.Exists(in_filename)) {
					TcNgiConfigFileAdapter.Load(ref m_targetList, in_filename);
					if (m_targetList != null && m_targetList.Count > 0) {
						cTALSATORTarget target = m_targetList.First();
						if (null != target.ConfigList) {
							if (target.ConfigList.Count > 0 ) {
								cTALSATORConfig config = target.ConfigList.First();
								if (null != config &&  config.DataLogName == string.Empty) {
									config.DataLogName = "DataLog";
								}
							}
							else {
								target.ConfigList.Add( new(){DataLogName = "DataLog"});
							}
						}
					}
					// Turns the loaded file names into full paths and display forms; see
					// AdjustFilePath.
					this.AdjustFilePath();
				}
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// Config保存
		/// </summary>
		public void Save() {

			try {
				// TALSATOR invoke error対応
				if (m_targetList?.Count > 0) {
					// Always writes to DataLog.dlf inside the model folder, and only when there is
					// at least one target.
					TcNgiConfigFileAdapter.Save(m_targetList, Path.Combine(ModelFolderPath, k_dataLogConfigFileName));
				}
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		public bool IsLoad() {
			// Import uses this as its precondition; any other execution mode makes Import throw
			// and return -2.
			if (m_mainThread.ModelExecMode == ExecMode.Load) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// CoreData取得
		/// </summary>
		/// <param name="in_target"></param>
		private void ConnectTarget(cTALSATORTarget in_target) {
			try {

				// Connect must succeed before any handler is attached, so if it throws no events
				// are subscribed for this target. The same eight handlers are removed in
				// DisConnectTarget.
				int systemIdx = in_target.SystemIndex;
				// CVCNAdatperの初期化・必須
				in_target.Adapter.Connect(TargetIPAddress);

				// The handlers use +=, so connecting a target twice without DisConnectTarget in
				// between would deliver each event twice.
				in_target.Adapter.ModelStartEventHandler += this.ModelStartEventHandler;
				in_target.Adapter.ModelTermEventHandler += this.ModelTermEventHandler;
				in_target.Adapter.StartEventHandler += this.StartEventHandler;
				in_target.Adapter.StopEventHandler += this.StopEventHandler;
				in_target.Adapter.UpdateEventHandler += this.UpdateEventHandler;
				in_target.Adapter.ErrorEventHandler += this.ErrorEventHandler;
				in_target.Adapter.OpenFileEventHandler += this.OpenFileEventHandler;
				in_target.Adapter.CloseFileEventHandler += this.CloseFileEventHandler;
			}
			catch (SystemException) {
				// モデル未ロードによる失敗のため・無視
			}
		}

		/// <summary>
		/// シミュレーション実行に先立ち、DataLog設定を行う
		/// </summary>
		/// <param name="initial">シミュレーション開始(TRUE）/終了(FALSE/非シミュレーション日(FALSE）</param>
		internal void Execute(bool initial) {

			// The Main-mode check sits inside the loop, so in Main mode the loop exits on its
			// first pass and no adapter is touched.
			try {
				// targetループ
				foreach (cTALSATORTarget in_target in this.TargetInfoList) {

					if (Mode == ModeEnum.Main) {
						break;
					}

					// On start the adapter is connected; on end any running log is stopped and
					// released, and each config's Status becomes Waiting or Init according to its
					// Register flag.
					if (initial) {
						// VCNアダプター初期化
						ConnectTarget(in_target);
					} else {
						// ロギング中の場合は、停止させる
						ReleaseDataLogForTerminate(in_target);
					}

					// リセットし
					ResetDataLog(in_target);
					
					// 情報を更新し
					PrepareDataLog(in_target);

					// エントリーを行う
					RegisterDataLogForExecute(in_target);
				}
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// Only the first target is checked. Refresh on its first config serves as a connection
		/// probe: any exception triggers Reconnect, and a target with no configs is never
		/// reconnected.
		/// </summary>
		internal void ReConnectTarget() {
			if (m_targetList != null && m_targetList.Count > 0) {
				cTALSATORTarget target = m_targetList.First();
				bool reConnect = false;
				// 設定が1つもなくを接続テストができないので、Refreshを試して失敗したら接続しなおすように変更する
				if (target !=  null && target.ConfigList.Count > 0) {
					try {
						target.Adapter.Refresh(target.ConfigList.First(), out _, out _, out _, out _);
					}
					catch (Exception) {
						reConnect = true;
					}
				}
				if (reConnect) {
					target.Adapter.Reconnect(TargetIPAddress);
				}
			}
		}

		/// <summary>
		/// Configs in any status other than Waiting are skipped. A nonzero result from
		/// RegisterDataLog clears Register and logs an error naming the config.
		/// </summary>
		private void RegisterDataLogForExecute(cTALSATORTarget in_target) {
			foreach (cTALSATORConfig in_config in in_target.ConfigList) {
				// [CHG]TALSATOR3.2.0兼MTF140対応（Logging中にエントリーされるのを阻止　CR22-001）
				if (in_config.Status == LogStatus.Waiting) {
					if (RegisterDataLog(in_target, in_config) != 0) {
						in_config.Register = false;
						// GUIが表示されている場合に、中身が更新されるが、更新されない場合は、エントリーしていない事を表す。
						m_log.LogMessage(LogLevel.Error, String.Format(Resources.ERROR_DATALOG_REGISTER, in_config.DataLogName), true);
					}
				}
			}
		}

		/// <summary>
		/// バインド情報更新
		/// </summary>
		private void RefreshBindingConfig() {
			// Logs entry and exit around a view refresh; without a view only the two log lines are
			// written.
			m_log?.LogMessage(LogLevel.Informational, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			if (this.m_view != null) {
				this.m_view.RefreshBindingConfig();
			}
			m_log?.LogMessage(LogLevel.Informational, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
		}

		/// <summary>
		/// バインド情報更新
		/// </summary>
		private void RefreshBinding() {
            m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);     // 戻り値を除くメソッド名
            if (this.m_view != null) {
				this.m_view.RefreshBinding();
			}
            m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);     // 戻り値を除くメソッド名
        }

		/// <summary>
		/// Asks the view, when one exists, to validate its current target, with entry and exit
		/// logged.
		/// </summary>
		private void ValidateTarget() {
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			m_view?.ValidateCurrentTarget();
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
		}

		/// <summary>
		/// For each target the order is stop/release, reset, then disconnect, so handlers are still
		/// attached while the stop completes and the adapter is reset before its events are
		/// detached.
		/// </summary>
		public void Terminate() {
			try {
				m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
				if (TargetInfoList != null) {
					foreach (cTALSATORTarget target in TargetInfoList) {
						ReleaseDataLogForTerminate(target);
						ResetDataLog(target);
						DisConnectTarget(target);
					}
				}

				//FormShow経由のダイアログ対応
				if (this.m_view != null) {
					this.m_view.Disposed -= fTALSATORDataLogView_Disposed;
					this.m_view.Close();
					this.m_view.Dispose();
					this.m_view = null;
				}
				m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);			// 戻り値を除くメソッド名
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// A Logging config is stopped first; when StopDataLog returns 0 the loop polls every 10 ms
		/// until an adapter event moves Status off Logging. A Waiting config is then released.
		/// </summary>
		private void ReleaseDataLogForTerminate(cTALSATORTarget in_target) {
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			foreach (cTALSATORConfig config in in_target.ConfigList) {
				if (config.Status == LogStatus.Logging) {
					if (StopDataLog(in_target, config) == 0) {
						while (config.Status == LogStatus.Logging) {
							Thread.Sleep(10);
						}
					}
				}
				if (config.Status == LogStatus.Waiting) {
					if (ReleaseDataLog(in_target, config) == 0) {
						config.Register = true;
					}
				}
				// The final status follows the Register flag: a registered config goes back to
				// Waiting, any other to Init.
				config.Status = config.Register ? LogStatus.Waiting : LogStatus.Init;
			}
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);			// 戻り値を除くメソッド名

		}
		/// <summary>
		/// Handlers are removed before DisConnect so that no event arrives after the target is
		/// disconnected. A SystemException here is swallowed, so a failed disconnect is silent.
		/// </summary>
		private void DisConnectTarget(cTALSATORTarget in_target) {
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			try {
				in_target.Adapter.ModelStartEventHandler -= this.ModelStartEventHandler;
				in_target.Adapter.ModelTermEventHandler -= this.ModelTermEventHandler;
				in_target.Adapter.StartEventHandler -= this.StartEventHandler;
				in_target.Adapter.StopEventHandler -= this.StopEventHandler;
				in_target.Adapter.UpdateEventHandler -= this.UpdateEventHandler;
				in_target.Adapter.ErrorEventHandler -= this.ErrorEventHandler;
				in_target.Adapter.OpenFileEventHandler -= this.OpenFileEventHandler;
				in_target.Adapter.CloseFileEventHandler -= this.CloseFileEventHandler;

				in_target.Adapter.DisConnect();
			}
			catch (SystemException) {
				// モデル未ロードによる失敗のため・無視
			}
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
		}
		/// <summary>
		/// 登録
		/// </summary>
		/// <param name="in_target"></param>
		/// <returns></returns>
		public int RegisterDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			// BaseRate always follows the current sampling interval, so the interval checks below
			// compare against the live frame period.
			in_config.Setting.LoggingCondition.BaseRate = SamplingInterval;
			
			m_log?.LogMessage(LogLevel.Detailed_Information, "BaseRate=" + in_config.Setting.LoggingCondition.BaseRate.ToString(), false);
			m_log?.LogMessage(LogLevel.Detailed_Information, "Interval=" + in_config.Setting.LoggingCondition.Interval.ToString(), false);

			try {
				if (Mode != ModeEnum.Main) {
					//問題対応
					//DataLog周期 < フレーム周期 になる
					decimal interval = Convert.ToDecimal(in_config.Setting.LoggingCondition.Interval);
					decimal simStep = Convert.ToDecimal(in_config.Setting.LoggingCondition.BaseRate);
					// An interval below the step is raised to the step, e.g. interval 0.005 with
					// step 0.01 becomes 0.01.
					if (interval < simStep) {
						// 利用可能なDataLogの周期は下限がフレーム周期であるため、間違いやすい設定をしたときに自動的に補正する。
						m_log?.LogMessage(LogLevel.Information, String.Format(Resources.DATALOG_NOTIFY_CHANGEINTERVAL_SMALLER, in_config.DataLogName, interval, simStep), true);
						in_config.Setting.LoggingCondition.Interval = Convert.ToDouble(simStep);
					}
					else if (interval % simStep != 0) {
						// 利用可能なDataLogの周期は設定時からNサイクルごとであるため、再生時にサイクルが整合しないときに自動的に補正する
						decimal val = simStep;
						int num = 1;
						while (val < interval) {
							val = simStep * (decimal)num;
							num++;
						}
						val -= simStep;
						m_log?.LogMessage(LogLevel.Information, String.Format(Resources.DATALOG_NOTIFY_CHANGEINTERVAL_MULTIPLE, in_config.DataLogName, interval, val), true);
						in_config.Setting.LoggingCondition.Interval = Convert.ToDouble(val);
					}


					cTALSATORSetting.UpdateUpdateTimeAutoValue(in_config.Setting);

					// VCNのログ出力ファイルが存在しないと保留状態の時にエラーとなる問題への対応([FIX](MTF-98793-241[3.9.0-D8]特性のモニタ取得用指示が反映できない）。
					string outputFileName = GetAbsoluteFilePathWithDefault(in_config.Setting.LogFileCondition.FileName, in_config.DataLogName);
					// GetExtension returns empty for anything but the four log extensions, so
					// "run1" in Csv format becomes "run1.csv" and "run1.txt" becomes
					// "run1.txt.csv".
					if (string.IsNullOrEmpty(GetExtension(outputFileName))) {
						outputFileName += GetLogExtension(in_config.Setting.LogFileCondition.FileFormat);
					}
					in_config.Setting.LogFileCondition.FileFullName = outputFileName;

					string dirPath = System.IO.Path.GetDirectoryName(outputFileName);
					// The folder is created only for a rooted path; a relative result is left for
					// the adapter as it is.
					if (!Directory.Exists(dirPath) && Path.IsPathRooted(outputFileName)) {
						Directory.CreateDirectory(dirPath);
					}
					// The header path is resolved only when a header is enabled; otherwise the
					// previous HeaderFileFullName stays in place.
					if (in_config.Setting.LogFileCondition.Header) {
						string headerAbsFilePath = GetAbsoluteFilePathWithDefault(in_config.Setting.LogFileCondition.HeaderFileName, in_config.DataLogName);
						in_config.Setting.LogFileCondition.HeaderFileFullName = headerAbsFilePath;
					}

					m_log?.LogMessage(LogLevel.Detailed_Information, string.Format("TcNgiDataLog:{0}, output:{1}", in_config.DataLogName, in_config.Setting.LogFileCondition.FileFullName), false);

					in_config.Setting.Name = in_config.DataLogName;
					// NotSupportedException from Register shows a dialog naming the config, but
					// execution continues and Register is still set to true below.
					try {
						in_target.Adapter.Register(in_config);
					}
					catch (NotSupportedException e) {
						ShowErrorDialog(null, in_config, e.Message);
					}
				}
				in_config.Register = true;
				RefreshBindingConfig();
			}
			catch (InvalidOperationException e) {
				ShowErrorDialog(null, null, e.Message);
				return -2;
			}
			catch (ArgumentException e) {
				ShowErrorDialog(null, null, e.Message);
				return -1;
			}
			catch (SystemException) {
				return -3;
			}
			return 0;
		}

		/// <summary>
		/// エントリー解除
		/// </summary>
		public int ReleaseDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名

			try {
				if (Mode != ModeEnum.Main) {
                    in_target.Adapter.Release(in_config);
					in_config.ReleaseMonitor();
                }

				// status を変更するとリストが更新されてしまうため、ここでは状態保持変数の変更のみを行って、バインドはTerminateに任せる
				in_config.Register = false;
				// Clearing both the counts and their Last copies makes the next UpdateEventHandler
				// count from zero.
				in_config.LoggingCount = 0;
				in_config.FailCount = 0;
				in_config.LastLoggingCount = 0;
				in_config.LastFailCount = 0;

				RefreshBindingConfig();
            }
            catch (InvalidOperationException e) {
				ShowErrorDialog(null, null, e.Message);
				return -2;
			}
			catch (ArgumentException e) {
				ShowErrorDialog(null, null, e.Message);
				return -1;
			}
			catch (SystemException) {
				return -3;
			}
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);     // 戻り値を除くメソッド名
			return 0;
		}

		/// <summary>
		/// データロガー開始
		/// </summary>
		public int StartDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			try {
				if (Mode != ModeEnum.Main) {
					in_target.Adapter.Start(in_config);
					RefreshBindingConfig();

				}
			}
			catch (InvalidOperationException e) {
				ShowErrorDialog(null, null, e.Message);
				return -2;
			}
			catch (ArgumentException e) {
				ShowErrorDialog(null, null, e.Message);
				return -1;
			}
			catch (SystemException) {
				return -3;
			}
			return 0;
		}

		/// <summary>
		/// データロガー停止
		/// </summary>
		public int StopDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			try {
				m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
				if (Mode != ModeEnum.Main) {
					in_target.Adapter.Stop(in_config);
					// 遅延停止対応[GSF100 C8-3 #1](MTF-98793-166[3.8.1-D22]データロガー停止直後のステータス変更）
					for (int i = 0; in_config.Status == LogStatus.Logging && i < 30000; i += 10) {
						Thread.Sleep(10);
					}
					RefreshBindingConfig();

					// Stopボタンを押下した時に停止できずステータスが変わらない又にエラーが発生した際にはMain画面を出す為の変更
					if (in_config.Status == LogStatus.Error || in_config.Status == LogStatus.Logging) 
					{
						return -3;
					}
				}
				m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			}
			catch (InvalidOperationException e) {
				ShowErrorDialog(null, null, e.Message);
				return -2;
			}
			catch (ArgumentException e) {
				ShowErrorDialog(null, null, e.Message);
				return -1;
			}
			catch (SystemException) {
				return -3;
			}
			return 0;
		}

		/// <summary>
		/// 取得
		/// </summary>
		public int GetDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config, out double out_loggingTime, out List<double> out_logData) {
			out_loggingTime = 0.0;
			out_logData = new List<double>();
			try {
				if (Mode != ModeEnum.Main) {
					in_target.Adapter.GetLogData(in_config, out out_loggingTime, out out_logData);
				}
			}
			catch (SystemException) {
				// 処理中断のため
				in_config.Status = LogStatus.Error;
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// 更新(ロギング状態の確認用)
		/// </summary>
		public int RefreshDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config, out bool out_logging, out bool out_update, out ulong out_loggingCount, out ulong out_failCount) {
			out_logging = false;
			out_update = false;
			out_loggingCount = 0;
			out_failCount = 0;
			try {
				if (Mode != ModeEnum.Main) {
					in_target.Adapter.Refresh(in_config, out out_logging, out out_update, out out_loggingCount, out out_failCount);
				} 
			}
			catch (SystemException) {
				// 処理中断のため
				in_config.Status = LogStatus.Error;
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// リセット
		/// </summary>
		public int ResetDataLog(cTALSATORTarget in_target) {
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			try {
				if (Mode != ModeEnum.Main) {
					in_target.Adapter.Reset();
				}
			}
			catch (SystemException) {
				// 処理中断のため
				return -1;
			}
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			return 0;
		}

		/// <summary>
		/// 準備（TALSATORAdapterへステータスを更新させる）
		/// </summary>
		public int PrepareDataLog(cTALSATORTarget in_target) {
			try {
				if (Mode != ModeEnum.Main) {
					in_target.Adapter.Prepare();
				}
			}
			catch (SystemException) {
				// 処理中断のため
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// 取得項目名取得
		/// </summary>
		/// <param name="in_config"></param>
		/// <param name="out_itemNames"></param>
		public void GetLogDataItemNames(
			    ref cTALSATORConfig in_config
			,   DataAttribute in_dataAttr
			,   out ICollection<string> out_itemNames) {
			out_itemNames = new List<string>();
			foreach (cTALSATORDataItem item in in_config.Setting.ItemList) {
				if (item.DataAttribute == in_dataAttr) {
					out_itemNames.Add(item.DataName);
				}
			}
		}

		/// <summary>
		/// 取得項目名設定
		/// </summary>
		/// <param name="in_config"></param>
		/// <param name="in_itemNames"></param>
		public bool SetLogDataItems(
			  ref cTALSATORConfig in_config
			, ICollection<SettingInfo> in_itemNames) {

			Dictionary<string, SettingInfo> sais = new();
			if (in_itemNames == null) {
				return false;
			}

			foreach (SettingInfo sai in in_itemNames) {
				// Dictionary.Add throws ArgumentException if two selected entries share a Name.
				sais.Add(sai.Name, sai);
			}

			foreach (cTALSATORDataItem dataItem in in_config.Setting.ItemList) {
				if (sais.TryGetValue(dataItem.DataName, out SettingInfo value)) {
					if (Enum.TryParse(value.ModelDataType, out ModelBasicInfo.SimDataType dtype)) {
						dataItem.DataType = dtype;
					}

					// Removing matched names leaves in the dictionary only the entries that are
					// still new.
					sais.Remove(dataItem.DataName);
				}
			}

			if (sais.Values.Count < 1) {
				return false;
			}

			foreach (SettingInfo sai in sais.Values) {
				SetLogDataItem(ref in_config, sai);
			}

			return true;

		}

		/// <summary>
		/// Builds an item with its index, attribute, type, array and fixed-point flags from the
		/// model's SettingInfo and appends it. An unparsable ModelDataType leaves DataType at the
		/// item's default.
		/// </summary>
		public void SetLogDataItem(
			  ref cTALSATORConfig in_config
			, SettingInfo in_settingInfo) {
			cTALSATORDataItem dataItem = new();

			dataItem.DataName = in_settingInfo.Name;
			dataItem.DataIndex = this.CoreData.GetSignalParamWorkingIndexByFullPath(dataItem.DataName);
			if (in_settingInfo.Type == Map.eRemoteType.Signal) {
				dataItem.DataAttribute = DataAttribute.Signal;
			} else {
				dataItem.DataAttribute = DataAttribute.Parameter;
			}

			// Without a signal label the path becomes the label: "Model/Sub/Gain" gives
			// "Sub_Gain".
			if (in_settingInfo.SigLabel != string.Empty) {
				dataItem.LogName = in_settingInfo.SigLabel;
			} else {
				// ModelからのSettingInfoから作成しているため、ModelPath/000_Line1などの記号を/にしているため文字はすべて同じはず
				dataItem.LogName = in_settingInfo.Name.Replace("Model/", string.Empty).Replace("/", "_");
			}

			if (Enum.TryParse(in_settingInfo.ModelDataType, out ModelBasicInfo.SimDataType dtype)) {
				dataItem.DataType = dtype;
			}

			// An item counts as an array whenever ArrayValues is non-null; ArraySize is copied
			// from Length either way.
			dataItem.ArrayType = in_settingInfo.ArrayValues == null ? false : true;
			dataItem.ArraySize = in_settingInfo.Length;

			// Any GetFixedPoint result other than -1 marks the item as fixed point.
			dataItem.FixedPoint = CoreData.GetFixedPoint(in_settingInfo) == -1 ? false : true;

			in_config.Setting.ItemList.Add(dataItem);

		}

		/// <summary>
		/// Edits the existing start trigger object in place. Enum.Parse throws ArgumentException if
		/// GetDataType returns a name that is not a SimDataType member.
		/// </summary>
		public void SetStartLevelTriggerItem(
			  ref cTALSATORConfig in_config
			, SettingInfo in_settingInfo) {

			cTALSATORLevelTrigger trigger = in_config.Setting.StartCondition.LevelTrigger;

			trigger.DataName = in_settingInfo.Name;
			trigger.DataType = (ModelBasicInfo.SimDataType)Enum.Parse(typeof(ModelBasicInfo.SimDataType), CoreData.GetDataType(in_settingInfo));
			trigger.DataIndex = CoreData.GetSignalParamWorkingIndexByFullPath(in_settingInfo.Name);

			if (in_settingInfo.Type == Map.eRemoteType.Signal) {
				trigger.DataAttribute = DataAttribute.Signal;
			} else {
				trigger.DataAttribute = DataAttribute.Parameter;
			}
		}

		/// <summary>
		/// Same as SetStartLevelTriggerItem, applied to the stop trigger.
		/// </summary>
		public void SetStopLevelTriggerItem(
			  ref cTALSATORConfig in_config
			, SettingInfo in_settingInfo) {

			cTALSATORLevelTrigger trigger = in_config.Setting.StopCondition.LevelTrigger;

			trigger.DataName = in_settingInfo.Name;
			trigger.DataType = (ModelBasicInfo.SimDataType)Enum.Parse(typeof(ModelBasicInfo.SimDataType), CoreData.GetDataType(in_settingInfo));
			trigger.DataIndex = CoreData.GetSignalParamWorkingIndexByFullPath(in_settingInfo.Name);
			if (in_settingInfo.Type == Map.eRemoteType.Signal) {
				trigger.DataAttribute = DataAttribute.Signal;
			} else {
				trigger.DataAttribute = DataAttribute.Parameter;
			}
		}

		/// <summary>
		/// Opens the selection form over a single core keyed by the driver name. Returns -1 when
		/// the form could not be created or nothing came back, otherwise 0 with the selection in
		/// out_selectedNames.
		/// </summary>
		public int ShowDataSelectDialog(out List<SettingInfo> out_selectedNames, string specifiedItemFullName) {

			List<SettingInfo> names = null;

			CoreList coreList = new()
			{
				{ m_mainThread.Config.DriverName, m_mainThread.ModelCore }
			};

			bool ret = MappingDialogHelper.CreateStaticMappingForm(
					  coreList
					, MappingForm.DialogModeEnum.Select
					, MappingForm.FuncFilterEnum.NOP
					, false);
			if (ret) {
				names = MappingDialogHelper.DisplayStaticMappingForm(
					  string.Empty
					, specifiedItemFullName
					, true
					, MappingForm.PaneFilterEnum.Inport | MappingForm.PaneFilterEnum.Outport);
			}

			out_selectedNames = names;
			if (out_selectedNames == null) {
				return -1;
			}
			else {
				return 0;
			}
		}

		/// <summary>
		/// Items without a DataName keep their current text. An array item gives text such as
		/// "type[...]  attribute[...]  array size[4]" followed by two line breaks.
		/// </summary>
		public void SetDataItemDetailInfo(cTALSATORDataItem in_dataItem) {
			if (in_dataItem.DataName == null) {
				return;
			}
			in_dataItem.DataDetailInfo = "type[" + in_dataItem.GetDataTypeString() + "]  ";
			in_dataItem.DataDetailInfo += "attribute[" + in_dataItem.GetDataAttributeString() + "]  ";
			in_dataItem.DataDetailInfo += in_dataItem.ArrayType ? "array size[" + in_dataItem.ArraySize.ToString() + "]\r\n\r\n" : "\r\n\r\n";
		}

		public cTALSATORConfig GetConfig(cTALSATORTarget in_target, string datalogName) {
			cTALSATORConfig config = null;
			// A string that parses as an integer is used as a zero-based position, so "1" selects
			// the second config; any other string is matched against DataLogName, and the first
			// match wins. No match or an index at or past Count gives null.
			bool ret = int.TryParse(datalogName, out int index);
			if (ret) {
				// Index指定対応
				if (in_target.ConfigList.Count > index) {
					config = in_target.ConfigList[index];
				}
			} else {
				// DataLog名指定
				foreach (cTALSATORConfig config2 in in_target.ConfigList) {
					if (datalogName == config2.DataLogName) {
						config = config2;
						break;
					}
				}
			}
			return config;
		}

		/// <summary>
		/// Returns -2 without changes unless the config is in Init. The extension is forced to
		/// match the file format; the full name is resolved, and the display name keeps the macro
		/// form.
		/// </summary>
		public int SetLogFileName(cTALSATORConfig in_config, string in_logfileName) {
			if (in_config.Status != LogStatus.Init) {
				return -2;
			}
			string logfileName = string.Empty;
			// For a format outside the four cases logfileName stays empty, so both file names are
			// set from an empty string.
			switch (in_config.Setting.LogFileCondition.FileFormat) {
				case FileFormat.Csv:
					logfileName = ChangeExtension(in_logfileName, ".csv");
					break;
				case FileFormat.Mat:
					logfileName = ChangeExtension(in_logfileName, ".mat");
					break;
				case FileFormat.Mdf:
					logfileName = ChangeExtension(in_logfileName, ".mdf");
					break;
				case FileFormat.Dat:
					logfileName = ChangeExtension(in_logfileName, ".dat");
					break;
			}
			in_config.Setting.LogFileCondition.FileFullName = GetAbsoluteFilePathWithDefault(logfileName, in_config.DataLogName);
			in_config.Setting.LogFileCondition.FileName = GetDisplayFilePath(logfileName);
			this.RefreshBinding();
			return 0;
		}

		/// <summary>
		/// Only .csv, .dat, .mat and .mdf count as extensions; anything else, such as ".txt",
		/// yields an empty string.
		/// </summary>
		public static string GetExtension(string path) {
			string ext = FileUtility.GetExtension(path);
			if (CheckValidLogExtension(ext) == false) {
				ext = string.Empty;
			}
			return ext;
		}

		public static string GetLogExtension(FileFormat format) {
			string ext = string.Empty;
			switch (format) {
				case FileFormat.Csv:
					ext = ".csv";
					break;
				case FileFormat.Dat:
					ext = ".dat";
					break;
				case FileFormat.Mat:
					ext = ".mat";
					break;
				case FileFormat.Mdf:
					ext = ".mdf";
					break;
			}
			return ext;
		}

		/// <summary>
		/// A name without invalid path characters goes through Path.ChangeExtension. Otherwise the
		/// text after the last dot is replaced only when it is one of the four log extensions, e.g.
		/// "a|b.csv" with ".mat" gives "a|b.mat", while "a|b.txt" or a name with no dot comes back
		/// unchanged.
		/// </summary>
		public static string ChangeExtension(string fileName, string extension) {
			string ret = fileName;
			char[] invalidChars = System.IO.Path.GetInvalidPathChars();
			if (fileName.IndexOfAny(invalidChars) < 0) {
				ret = System.IO.Path.ChangeExtension(fileName, extension);
			} else {
				string[] tmpNames = fileName.Split(new string[] { @"." }, StringSplitOptions.None);
				if (tmpNames.Length > 1) {
					if (extension.StartsWith(".")) {
						extension = extension.Substring(1);
					}
					if (CheckValidLogExtension("." + tmpNames[tmpNames.Length - 1]) == true) {
						tmpNames[tmpNames.Length - 1] = extension;
						ret = String.Join(".", tmpNames);
					}

				}
			}
			return ret;
		}

		/// <summary>
		/// The comparison is case-sensitive, so ".CSV" is not accepted.
		/// </summary>
		private static bool CheckValidLogExtension(string extension) {
			bool valid = false;
			if (extension == ".csv" || extension == ".dat" || extension == ".mat" || extension == ".mdf") {
				// MTF-98793-115 #2 最新のお知らせV4.4.0_Ver1.6のP.26「特性のデータログの入力欄に文字を入力できる」直し。
				valid = true;
			}
			return valid;
		}
		  
		// DataLog停止時の設定変更チェック用　[CHG]エラー状態をクリア対応
		public bool ValidateLogConfig(cTALSATORConfig crrConfig) {
			if (crrConfig == null) {
				return false;
			}
			if (CheckDataItem(crrConfig.Setting.ItemList) == true) {
				return true;
			}
			if ((crrConfig.Setting.LogFileCondition.FileFormat == FileFormat.Mdf)
				 && (CheckLogLabelSize(crrConfig.Setting.ItemList) == true)) {
				return true;
			}
			if (CheckStartCondition(crrConfig.Setting.StartCondition) == true) {
				return true;
			}
			if (CheckStopCondition(crrConfig.Setting.StopCondition) == true) {
				return true;
			}
			if (crrConfig.Setting.LogFileCondition.Header == true) {
				if (CheckInvalidHeaderPath(crrConfig.Setting.LogFileCondition.HeaderFileName, crrConfig.DataLogName) == true) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A negative DataIndex marks an item whose name did not resolve against the model.
		/// </summary>
		private bool CheckDataItem(BindingList<cTALSATORDataItem> items) {
			foreach (cTALSATORDataItem item in items) {
				if (item.DataIndex < 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A trigger index is checked only when the mode is Trigger, so an unresolved trigger does
		/// not count in other modes.
		/// </summary>
		private bool CheckStartCondition(cTALSATORStartCondition startCondition) {
			if ((startCondition.StartMode == StartMode.Trigger) && (startCondition.LevelTrigger.DataIndex < 0)) {
				return true;
			}
			return false;
		}
		private bool CheckStopCondition(cTALSATORStopCondition stopCondition) {
			if ((stopCondition.StopMode == StopMode.Trigger) && (stopCondition.LevelTrigger.DataIndex < 0)) {
				return true;
			}
			return false;
		}
		public bool CheckInvalidHeaderPath(string in_headerFilePath, string in_datalogName) {
			// The pattern matches any text with "%<" followed later by ">%", e.g. "hdr_%<x>%.txt".
			if (Regex.IsMatch(in_headerFilePath, ".*%<.*>%.*")) {
				// マクロ置換対象の場合は許容する（マクロが置換された結果の内容は不明なので判定できない）
				return false;
			}
			// Otherwise the path is resolved like a log file path, including $LOGNAME and the
			// default folder, and must exist on disk.
			if (File.Exists(GetAbsoluteFilePathWithDefault(in_headerFilePath, in_datalogName))) {
				return false;
			}
			return true;
		}
		/// <summary>
		/// Byte counts use the FileUtility.k_encording_ShiftJIS encoding, so a label of 33 bytes in
		/// that encoding is flagged and one of 32 is not; the first over-long label ends the scan.
		/// </summary>
		public static bool CheckLogLabelSize(BindingList<cTALSATORDataItem> itemList) {
			bool result = false;
			System.Text.Encoding encording = FileUtility.k_encording_ShiftJIS;
			foreach (cTALSATORDataItem item in itemList) {
				if (encording.GetByteCount(item.LogName) > k_loglabel_MaxSize) {
					result = true;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// モデル開始処理
		/// </summary>
		public void ModelStartEventHandler(cTALSATORTarget in_target) {
			try {
				foreach (cTALSATORConfig in_config in in_target.ConfigList) {
					in_config.LoggingCount = 0;
					in_config.FailCount = 0;
					in_config.LastLoggingCount = 0;
					in_config.LastFailCount = 0;
					ResetMonitor(in_target, in_config);
					RefreshBindingConfig();
				}
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// モデル終了処理
		/// </summary>
		public void ModelTermEventHandler(cTALSATORTarget in_target) {
		}

		/// <summary>
		/// データログ開始処理
		/// </summary>
		public void StartEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			// Status becomes Logging here, and ReleaseDataLogForTerminate and StopDataLog wait for
			// this value to change.
			try {
				in_config.Status = LogStatus.Logging;
				ResetMonitor(in_target, in_config);
				RefreshBindingConfig();
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// データログ停止処理
		/// </summary>
		public void StopEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			try {
				// The counts at stop are saved as the Last values, and UpdateEventHandler adds new
				// counts onto them. Any failures raise the summary log line to Warning.
				in_config.Status = LogStatus.Waiting;
				in_config.LastLoggingCount = in_config.LoggingCount;
				in_config.LastFailCount = in_config.FailCount;
				RefreshBindingConfig();

                LogLevel level = LogLevel.Information;
				if (in_config.LastFailCount > 0) {
					level = LogLevel.Warning;
				}
                m_log?.LogMessage(level, string.Format("{0}: Data Count = {1}, Fail Count = {2}", in_config.DataLogName, in_config.LastLoggingCount, in_config.LastFailCount), false);
            }
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}

		}

		/// <summary>
		/// データログ更新処理
		/// </summary>
		public void UpdateEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config, ulong in_updateCount, ulong in_failCount) {
			try {
				// Counts add onto the totals kept from the previous stop: LastLoggingCount 100
				// with in_updateCount 20 gives 120.
				in_config.LoggingCount = in_config.LastLoggingCount + in_updateCount;
				in_config.FailCount = in_config.LastFailCount + in_failCount;
				SetMonitor(in_target, in_config);
				RefreshBindingConfig();
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// エラー発生時処理
		/// </summary>
		public void ErrorEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config, SystemException in_exception) {
			try {
				// Error also ends the polling loops that wait for Status to leave Logging.
				in_config.Status = LogStatus.Error;
				RefreshBindingConfig();
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// ログファイルオープン処理
		/// </summary>
		public void OpenFileEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config, string in_logFilePath) {
			try {
			NotifyLogFile(NotifyEventType.LogFileOpenEvent, in_target.SystemIndex, in_config.DataLogName, in_logFilePath);
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}

		/// <summary>
		/// ログファイルクローズ処理
		/// </summary>
		public void CloseFileEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config, string in_logFilePath) {
			try {
				NotifyLogFile(NotifyEventType.LogFileCloseEvent, in_target.SystemIndex, in_config.DataLogName, in_logFilePath);
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
			}
		}


		/// <summary>
		/// Runs on a thread-pool thread queued by SetMonitor and takes the target and config from a
		/// two-element array. The values GetDataLog leaves in its outputs are stored whatever it
		/// returns.
		/// </summary>
		private void SetMonitorThread(object in_args) {
			object[] args = (object[])in_args;
			cTALSATORTarget in_target = (cTALSATORTarget)args[0];
			cTALSATORConfig in_config = (cTALSATORConfig)args[1];
			GetDataLog(in_target, in_config, out double out_time, out List<double> out_data);
			in_config.SetMonitorData(out_time, out_data);
		}
		/// <summary>
		/// モニタ表示領域にデータ設定
		/// </summary>
		/// <param name="in_target"></param>
		/// <param name="in_config"></param>
		private void SetMonitor(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			// The adapter read is queued on the thread pool, so the update handler returns without
			// waiting for it.
			if (in_config.MonitorData.MonitorDataList.Count > 0) {
				object[] args = new object[2];
				args[0] = in_target;
				args[1] = in_config;
				ThreadPool.QueueUserWorkItem(new WaitCallback(SetMonitorThread), args);
			} else {
				// Monitorに一つもデータがない場合には、取得しない。
				// 通常、Monitorが空になるのは停止時のデータを取得してリセット後であるため、その後の問題はない。
			}
		}

		/// <summary>
		/// モニタ表示領域リセット
		/// </summary>
		/// <param name="config"></param>
		private void ResetMonitor(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			// モニタが有効の場合は、ログ時間のみ0.0、ログデータは0.0を要素数分
			if (in_config.MonitorData.MonitorDataList.Count > 0) {
				// Fills one zero per scalar item and ArraySize zeros per array item, e.g. a scalar
				// plus an array of 3 gives four zeros and time 0.0.
				double out_time = 0.0;
				List<double> out_data = new List<double>();
				for (int i = 0; i < in_config.Setting.ItemList.Count; i++) {
					if (in_config.Setting.ItemList[i].ArrayType) {
						for (int j = 0; j < in_config.Setting.ItemList[i].ArraySize; j++) {
							double value = 0.0;
							out_data.Add(value);
						}
					} else {
						double value = 0.0;
						out_data.Add(value);
					}
				}
				in_config.SetMonitorData(out_time, out_data);
			}
			// モニタが無効の場合は、リセットを実施しない。（Restart直後までに再表示できないという無駄が発生する）
		} 
		/// <summary>
		/// その他の通知
		/// </summary>
		/// <param name="in_args"></param>
		private void NotifyLogFileThread(object in_args) {
			object[] args = (object[])in_args;
			// Only a four-element array is forwarded; anything else is dropped silently.
			if (args.Length == 4) {
				// Process拡張通知
				this.NotifyLogFileEvent?.Invoke(
					(NotifyEventType)args[0],
                    (int)args[1],
                    (string)args[2],
					(string)args[3]
				);
			}
		}
		/// <summary>
		/// バックグラウンド通知
		/// </summary>
		/// <param name="in_target"></param>
		/// <param name="in_config"></param>
		private void NotifyLogFile(NotifyEventType in_eventType, int in_systemIndex, string in_datalogName, string in_filePath) {
			// Packs the four values in the order NotifyLogFileThread unpacks them.
			object[] args = new object[4];
			args[0] = in_eventType;
            args[1] = in_systemIndex;
            args[2] = in_datalogName;
			args[3] = in_filePath;
			ThreadPool.QueueUserWorkItem(new WaitCallback(NotifyLogFileThread), args);
		}

		/// <summary>
		/// Prefixes the message with the target and config names when they are given. Outside Main
		/// mode the message is also logged. The box is shown on a task, so the caller does not
		/// block, and the result is always OK.
		/// </summary>
		private DialogResult ShowErrorDialog(cTALSATORTarget in_target, cTALSATORConfig in_config, string in_text) {

			DialogResult result = DialogResult.OK;

			string message = "";
			if (in_target != null) {
				message += Resources.TARGET_NAME_HEADER + ":" + in_target.TargetName + "\n";
			}
			if (in_config != null) {
				message += Resources.DATALOG_NAME_HEADER + ":" + in_config.DataLogName + "\n";
			}
			message += in_text;
			if (Mode != ModeEnum.Main) {

            m_log?.LogMessage(LogLevel.Error, message, false);
			}

            Task.Factory.StartNew(() => MessageBox.Show(message, Resources.CAPTION_DATAITEM, MessageBoxButtons.OK, MessageBoxIcon.Error));

			return result;
		}

		/// <summary>
		/// 解放用
		/// </summary>
		void fTALSATORDataLogView_Disposed(object sender, EventArgs e) {
			// Runs when the modeless Run-mode view is disposed from the UI; clearing m_view lets
			// the next Show create a new view.
			this.m_view.Disposed -= fTALSATORDataLogView_Disposed;
			this.m_view = null;
		}

		/// <summary>
		/// Substitutes $LOGNAME, resolves the path and prefixes the default folder when it is still
		/// relative. For example "$LOGNAME.csv" with logName "DataLog" becomes "DataLog.csv" and
		/// then the default folder plus that name. Any exception is swallowed, and the path is
		/// returned as far as it was converted.
		/// </summary>
		public string GetAbsoluteFilePathWithDefault(string path, string logName) {
			string returnPath = path;
			try {
				//ログ出力フォルダの標準設定を反映する。
				//パスにマクロを含むまたは相対パスの場合は、標準設定のパスを前置して変換するが、指定がフルパスの場合には、標準設定のパス前置は行わない。
				string defaultFolderFullPath = FileUtility.GetAbsolutePath(this.m_defaultLogFolderPath);

				// ログネームマクロ
				if (returnPath.Contains(@"$LOGNAME")) {
					returnPath = returnPath.Replace(@"$LOGNAME", logName);
				}

				returnPath = FileUtility.GetAbsolutePath(returnPath);
				// A path with no drive separator or leading '/' is treated as relative and placed under the
				// default folder. UNC paths such as \\server\x also get the prefix.
				if (!returnPath.Contains(@":\") && !returnPath.Contains(@":/") && !returnPath.StartsWith("/")) {
					returnPath = defaultFolderFullPath + returnPath;
				}

				// iTestのマクロ解決
				returnPath = FileUtility.GetFullPathWithChannelMacro(returnPath);
			}
			catch (Exception) {
			}

			return returnPath;
		}

		internal string GetDisplayFilePath(string p) {
			string returnPath = p;
			// Converts absolute paths back to macro form for display: a path under the resolved
			// data or support folder shows the macro text in place of that folder.
			string dataDir = FileUtility.GetiTestMacroAbsolutePath(@"$DATADIR\");
			if (returnPath.StartsWith(dataDir)) {
				returnPath = returnPath.Replace(dataDir, @"$DATADIR\");

			}
			string supportDir = FileUtility.GetiTestMacroAbsolutePath(@"$SUPPORTDIR\");
			if (returnPath.StartsWith(supportDir)) {
				returnPath = returnPath.Replace(supportDir, @"$SUPPORTDIR\");

			}
			return returnPath;
		}

		/// <summary>
		/// Requires Load mode, returning -2 otherwise. Configs from every target in the file are
		/// merged into one list, and then the list overload replaces the current configs.
		/// </summary>
		public int Import(string in_filename) {
			m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_StartMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			int ret = 0;
			try {
				if (IsLoad() == false) {
					throw new InvalidOperationException(Resources.ERROR_IMPORT_OPERATION);
				}

				List<cTALSATORTarget> in_targetList = null;
				List<cTALSATORConfig> in_configList = new List<cTALSATORConfig>();
				// Import
				TcNgiConfigFileAdapter.Load(ref in_targetList, in_filename);
				foreach (cTALSATORTarget in_daq in in_targetList) {
					foreach (cTALSATORConfig in_config in in_daq.ConfigList ) {
						in_configList.Add(in_config);
					}
				}

				// Off the view's UI thread the inner import is posted to that thread with
				// BeginInvoke, so it runs there later rather than during this call.
				if (this.m_view != null && this.m_view.InvokeRequired) {
					this.m_view.BeginInvoke(new MethodInvoker(() => {
						ret = Import(in_configList, true);
					}));
				} else {
						ret = Import(in_configList, true);
				}
				m_log?.LogMessage(LogLevel.Detailed_Information, string.Format(Resources.Msg_EndMethod, MethodBase.GetCurrentMethod().Name), false);	// 戻り値を除くメソッド名
			}
			catch (InvalidOperationException e) {
				ShowErrorDialog(null, null, e.Message);
				return -2;
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
				ret = -3;
			}
			return ret;
		}

		/// <summary>
		/// Requires Load mode and returns 0 for a null or empty list. Every target is torn down,
		/// the configs are added to the first target only, indexes and paths are rebuilt, and in
		/// non-Main modes each target is reconnected and its Waiting configs registered.
		/// </summary>
		public int Import(List<cTALSATORConfig> configList, bool delete ) {
			int ret = 0;
			try {
				if (IsLoad() == false) {
					throw new InvalidOperationException(Resources.ERROR_IMPORT_OPERATION);
				}

				if (configList == null || configList.Count < 1) {
					return ret;
				}
				// 状態変更
				foreach (cTALSATORTarget in_target in m_targetList) {
					ReleaseDataLogForTerminate(in_target);
					ResetDataLog(in_target);
					DisConnectTarget(in_target);
				}

				try {

					cTALSATORTarget target = m_targetList.First();
					// load前の設定削除(importのみでの操作)
					if (delete) { 
						// With delete set, the first target's existing configs are dropped before
						// the new ones are added.
						target.ConfigList.Clear();
					}
					target.AddNewConfig(configList);
					this.AdjustFilePath();

				}
				catch (SystemException e) {
					// A failure while adding configs is reported and recorded as -3, but the
					// rebuild and reconnect below still run.
					ShowErrorDialog(null, null, e.Message);
					ret = -3;
				}

				// 絶対パス化（該当config追加時からConfigForm表示フラグが対象）
				Rebuild();
				ValidateTarget();

				// 再接続
				foreach (cTALSATORTarget in_target in m_targetList) {
					if (Mode == ModeEnum.Main) {
						break;
					}

					ConnectTarget(in_target);
					// Configs left in Error or Logging are queried on the freshly connected
					// adapter before registration, so only those that come back Waiting are
					// registered.
					SetStatusForReConnect(in_target);
					PrepareDataLog(in_target);

					// 周期設定
					RegisterDataLogForExecute(in_target);
				}

			}
			catch (InvalidOperationException e) {
				ShowErrorDialog(null, null, e.Message);
				return -2;
			}
			catch (ArgumentException e) {
				ShowErrorDialog(null, null, e.Message);
				return -1;
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
				return -3;
			}
			return ret;
		}


		/// <summary>
		/// Writes the given list, not necessarily m_targetList, to in_filename. Uses the same
		/// return codes as RegisterDataLog and shows a dialog for each failure.
		/// </summary>
		public int Export(List<cTALSATORTarget> targetList, string in_filename) {
			try {
				TcNgiConfigFileAdapter.Save(targetList, in_filename);
			}
			catch (InvalidOperationException e) {
				ShowErrorDialog(null, null, e.Message);
				return -2;
			}
			catch (ArgumentException e) {
				ShowErrorDialog(null, null, e.Message);
				return -1;
			}
			catch (SystemException e) {
				ShowErrorDialog(null, null, e.Message);
				return -3;
			}
			return 0;

		}

		private void AdjustFilePath() {
			if (m_targetList == null) {
				return;
			}
			foreach (cTALSATORTarget target in m_targetList) {
				foreach (cTALSATORConfig config in target.ConfigList) {
					// ファイル名
					config.Setting.LogFileCondition.FileFullName = GetAbsoluteFilePathWithDefault(config.Setting.LogFileCondition.FileName, config.DataLogName);
					config.Setting.LogFileCondition.FileName = GetDisplayFilePath(config.Setting.LogFileCondition.FileName);
					// ヘッダファイル
					config.Setting.LogFileCondition.HeaderFileFullName = GetAbsoluteFilePathWithDefault(config.Setting.LogFileCondition.HeaderFileName, config.DataLogName);
					config.Setting.LogFileCondition.HeaderFileName = GetDisplayFilePath(config.Setting.LogFileCondition.HeaderFileName);
				}
			}
		}

		/// <summary>
		/// Marks every Waiting or Logging config as Error and refreshes the view after each change.
		/// </summary>
		private void SetStatusForDisConnect(cTALSATORTarget in_target) {
			foreach (cTALSATORConfig config in in_target.ConfigList) {
				if ((config.Status == LogStatus.Waiting) || (config.Status == LogStatus.Logging)) {
					// エラー状態
					// ステータスを1つでも変更するとリストの内容が更新されない不具合対応。リストの再構築を行う。
					config.Status = LogStatus.Error;
					RefreshBindingConfig();

				}
			}
		}

		/// <summary>
		/// Sums the per-config results, so two configs that fail to refresh give -2.
		/// </summary>
		private int SetStatusForReConnect(cTALSATORTarget in_target) {
			int ret = 0;
			foreach (cTALSATORConfig in_config in in_target.ConfigList) {
				ret += SetStatusForReConnect(in_target, in_config);
			}
			return ret;
		}

		public int SetStatusForReConnect(cTALSATORTarget in_target, cTALSATORConfig in_config) {
			int ret = 0;
			// Only Error or Logging configs are queried. On success the status becomes Logging or
			// Waiting as the adapter reports it, and the counts are taken from the adapter. On
			// failure RefreshDataLog has already set Error.
			if ((in_config.Status == LogStatus.Error) || (in_config.Status == LogStatus.Logging)) {
				// 取得
				bool logging;
				bool update;
				ulong loggingCount;
				ulong failCount;
				ret = RefreshDataLog(in_target, in_config, out logging, out update, out loggingCount, out failCount);

				// ステータスを1つでも変更するとリストの内容が更新されない不具合対応。リストの再構築を行う。
				if (ret == 0) {
					in_config.Status = (logging) ? LogStatus.Logging : LogStatus.Waiting;
					in_config.LoggingCount = loggingCount;
					in_config.FailCount = failCount;
				}

				RefreshBindingConfig();
			}
			return ret;
		}
	}
}

/*
 * Prepares a remote target for a model run and drives that run through a daemon object. Initialize
 * must come first: it sets the shared solution path, loads the driver configuration and starts the
 * daemon. When the solution has a VC folder, it also checks that the local model and IO files
 * match the solution's copies, then selects the system to transfer. TransferProject rewrites
 * parameters in the model definition file from the configuration and uploads the project under a
 * named mutex; ExecuteVCR and TerminateVCR forward to the daemon. Every public method logs
 * failures and rethrows them, keeping model mismatches as their own exception type.
 */
using System;
using System.IO;
using System.Security.Cryptography;

using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.MAPort;
using TorveVia.calneNixCommon;

namespace TorveVia.ADXProject.ProjXfer
{
	public class RemoteManipulator : IADXRemoteManipulator, IDisposable
	{
		protected const string k_VCFolderName = "VC";
		protected const string k_ProjectExtention = ".apf";
		protected const string k_MdrFileName = "ModelDef.mdr";
		protected const string k_MdfFileName = "ModelDef.mdf";
		protected const string k_ConfigFileName = "Config.drv";
		protected const string k_ModelsName = "Models";
		protected const string k_IOName = "IO";
		protected const string k_rtmoduleName = "mdt.rtmodule";
		protected const string k_rtmoduleExtention = ".rtmodule";
		/// <summary>
		/// File whose checksum Initialize compares between the model IO folder and the solution
		/// copy.
		/// </summary>
		protected const string k_IOBinaryFile = "iocfg.tar.gz.md5";

		/// <summary>
		/// Passed as the second argument of UploadProject.
		/// </summary>
		protected const bool k_notMultiUser = false;
		protected const int k_noCompressTransmit = 0;
		/// <summary>
		/// Upload wait limit in milliseconds: 1000 * 60 * 5 = 300000, five minutes.
		/// </summary>
		protected const int k_mutexTimeout = 1000 * 60 * 5;

		protected string m_drvName = string.Empty;
		protected ILog m_log = null;
		private System.Threading.Mutex m_mutex = null;
		/// <summary>
		/// Set by Initialize only when the VC folder exists and a system matching the configured
		/// ModuleID is found; TransferProject refuses to run while it is null.
		/// </summary>
		protected cVCNADXSysInfo m_sysinfo = null;
		protected cVCNADXDaemonF m_daemon = null;
		protected cVCNADXFileXferF m_fileXfer = null;
		protected IADXConfiguration m_config = null;
		/// <summary>
		/// Marks a mismatch between local model files and the solution copies. Each public method
		/// catches it before the general handler and throws a fresh one with the same message;
		/// since it is private, outside callers can only catch it as Exception.
		/// </summary>
		private class NotifyModelDiff : Exception { public NotifyModelDiff(string message) : base(message){} }

		#region contstructor
		public RemoteManipulator(ILog log)
		{
			m_log = log;
		}
		#endregion contstructor
		#region IDisposable Support

		private bool disposedValue = false; // To detect redundant calls

		/// <summary>
		/// Runs once because of disposedValue; it drops references and disposes the mutex field.
		/// There is no finalizer, so it is reached only through Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					m_log = null;
					m_sysinfo = null;
					m_daemon = null;
					m_fileXfer = null;
					m_config = null;
					m_mutex?.Dispose();
					m_mutex = null;
				}
				disposedValue = true;
			}
		}

		// This code added to correctly implement the disposable pattern.
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
		}
		#endregion IDisposable Support
		/// <summary>Initialize the interface.(インターフェース初期化)</summary>
		/// <param name="solutionPath">The solution path.(ソリューションが格納されたパス）</param>
		/// <param name="driverName">The driver name.(ドライバ名)</param>
		public void Initialize(string solutionPath, string driverName)
		{
			m_log?.LogMessage(LogLevel.Trace, $"Begin {nameof(RemoteManipulator)}.{nameof(Initialize)}.");
			try
			{
				//コンフィグファイルを読み込む。(Load the config file.)
				Configuration.SolutionPath = solutionPath;
				// Configuration.SolutionPath, set just above, is static, so every instance reads
				// this path, TransferProject included.
				m_drvName = driverName;
				string strConfigFilePath = Path.Combine(Configuration.SolutionPath, k_ConfigFileName);
				var calneNixConfig = new CalneNixConfiguration();
				calneNixConfig.LoadConfiguration(strConfigFilePath, m_drvName);
				m_config = calneNixConfig;
				m_daemon = new cVCNADXDaemonF();
				// The daemon starts with system index 0 and is initialised again below with the
				// matched system's index; without a VC folder it keeps index 0.
				m_daemon.PostInitialize(0, m_config.RemoteServer);

				//ドライバのインポートが済んでいるか確認(Check the driver is imported)
				string strVCPath = Path.Combine(Configuration.SolutionPath, k_VCFolderName);
				// Without a VC folder every check below is skipped and Initialize returns
				// normally, but m_sysinfo stays null, so TransferProject will throw.
				if (Directory.Exists(strVCPath))
				{
					//mdrの読み込み(load the mdr)
					string strModeDefFilePath = Path.Combine(strVCPath, k_MdrFileName);
					if (!File.Exists(strModeDefFilePath))
					{
						throw new Exception("does not exist mdr file.(mdrファイルが存在しません)");
					}
					ModelDefinition modelDM = new ModelDefinition(DMs.All);
					new ModelDefFile().Load(strModeDefFilePath, modelDM);
					//rtmoduleのMD5チェックサムの確認(check the MD5 checksum of rtmodule.)
					string rtmoduleName = Path.GetFileName(GetFileNameByExtention(m_config.LocalModelFolderPath, k_rtmoduleExtention));
					string rtmodulePath = Path.Combine(m_config.LocalModelFolderPath, rtmoduleName);
					if (!File.Exists(rtmodulePath))
					{
						throw new Exception("does not exist *.rtmodule file.(*.rtmoduleファイルが存在しません)");
					}
					string rtmodulePathInSln = Path.Combine(Configuration.SolutionPath, k_VCFolderName, k_ModelsName, m_drvName, rtmoduleName);
					if (!File.Exists(rtmodulePathInSln))
					{
						throw new Exception("does not exist mdt.rtmodule file.(mdt.rtmoduleファイルが存在しません)");
					}
					// The local rtmodule must be byte-identical to its copy under VC\Models\driver
					// name; a difference is raised as a model mismatch, not a plain error.
					if (CalculateMD5(rtmodulePath) != CalculateMD5(rtmodulePathInSln))
					{
						throw new NotifyModelDiff("be different MD5 checksum of rtmodule.(rtmoduleのMD5チェックサムが違います。)");
					}
					//IOのBool属性の確認(Check the bool attribute of IO)
					foreach (var sysDM in modelDM.SysDM.Values)
					{
						// Names are compared case-insensitively; every entry for this driver must
						// agree with IOConfigEnable.
						if ((sysDM.Name.ToLower() == driverName.ToLower())
							&& (sysDM.UseIOConfig != m_config.IOConfigEnable))
						{
							throw new NotifyModelDiff("be different IOConfigEnable.(IOConfigEnableが違います。)");
						}
					}
					//IOのMD5チェックサムの確認(Check the MD5 checksum of IO.)
					if (m_config.IOConfigEnable)
					{
						string iolinkFilePath = Path.Combine(m_config.LocalIOFolderPath, k_IOBinaryFile);
						if (!File.Exists(iolinkFilePath))
						{
							throw new Exception("does not exist iocfg.tar.gz file.(iocfg.tar.gzファイルが存在しません)");
						}
						string iolinkFilePathInSln = Path.Combine(Configuration.SolutionPath, k_VCFolderName, k_ModelsName, m_drvName, k_IOName, k_IOBinaryFile);
						if (!File.Exists(iolinkFilePathInSln))
						{
							throw new Exception("does not exist iocfg.tar.gz file.(iocfg.tar.gzファイルが存在しません)");
						}
						if (CalculateMD5(iolinkFilePath) != CalculateMD5(iolinkFilePathInSln))
						{
							throw new NotifyModelDiff("be different MD5 checksum of iocfg.tar.gz.(iocfg.tar.gzのMD5チェックサムが違います。)");
						}
					}
					//接続プロジェクトの設定(Setting the connection project.)
					bool found = false;
					foreach (var sysDM in modelDM.SysDM.Values)
					{
						// The first system whose name equals ModuleID, ignoring case, supplies the
						// index, computer name and target folder; TransferProject later reads the
						// mdf under that target folder.
						if (sysDM.Name.ToLower() == calneNixConfig.ModuleID.ToLower())
						{
							m_sysinfo = new cVCNADXSysInfo();
							m_sysinfo.SystemIndex = sysDM.ModelIndex;
							m_sysinfo.IPAddress = m_config.RemoteServer;
							m_sysinfo.ComputerName = sysDM.ComputerName;
							m_sysinfo.AD5430FolderNameNew = sysDM.TargetFolder;
							m_daemon.PostInitialize(sysDM.ModelIndex, m_config.RemoteServer);
							found = true;
							break;
						}
					}
					if (!found)
					{
						throw new Exception("does not exist xfer project.(転送プロジェクトが存在しません)");
					}
				}
			}
			catch (NotifyModelDiff modelDiff)
			{
				m_log?.LogMessage(LogLevel.Error, modelDiff.Message);
				throw new NotifyModelDiff(modelDiff.Message); // Throw up.
			}
			catch (Exception e)
			{
				m_log?.LogMessage(LogLevel.Error, e.Message);
				// The new exception keeps only the message; the original type and stack trace are
				// not passed on.
				throw new Exception(e.Message);
			}
			finally
			{
				m_log?.LogMessage(LogLevel.Trace, $"End {nameof(RemoteManipulator)}.{nameof(Initialize)}.");
			}
		}
		/// <summary>VCR実行(Run VCR)</summary>
		public void ExecuteVCR()
		{
			m_log?.LogMessage(LogLevel.Trace, $"Begin {nameof(RemoteManipulator)}.{nameof(ExecuteVCR)}.");
			try
			{
				// Initialize creates the daemon near its start, so this check fails only if
				// Initialize was not called or failed before that point.
				if (m_daemon == null)
				{
					throw new Exception("cannot be initilization.(初期化が正常にできていません。)");
				}
				m_daemon.ExecuteVCR();
			}
			catch (NotifyModelDiff modelDiff)
			{
				m_log?.LogMessage(LogLevel.Error, modelDiff.Message);
				throw new NotifyModelDiff(modelDiff.Message); // Throw up.
			}
			catch (Exception e)
			{
				m_log?.LogMessage(LogLevel.Error, e.Message);
				throw new Exception(e.Message);
			}
			finally
			{
				m_log?.LogMessage(LogLevel.Trace, $"End {nameof(RemoteManipulator)}.{nameof(ExecuteVCR)}.");
			}
		}
		/// <summary>VCR停止(Stop VCR)</summary>
		public void TerminateVCR()
		{
			m_log?.LogMessage(LogLevel.Trace, $"Begin {nameof(RemoteManipulator)}.{nameof(TerminateVCR)}.");
			try
			{
				// Same precondition as ExecuteVCR.
				if (m_daemon == null)
				{
					throw new Exception("cannot be initilization.(初期化が正常にできていません。)");
				}
				m_daemon.TerminateVCR();
			}
			catch (NotifyModelDiff modelDiff)
			{
				m_log?.LogMessage(LogLevel.Error, modelDiff.Message);
				throw new NotifyModelDiff(modelDiff.Message); // Throw up.
			}
			catch (Exception e)
			{
				m_log?.LogMessage(LogLevel.Error, e.Message);
				throw new Exception(e.Message);
			}
			finally
			{
				m_log?.LogMessage(LogLevel.Trace, $"End {nameof(RemoteManipulator)}.{nameof(TerminateVCR)}.");
			}
		}
		/// <summary>テストバックのパラメータでプロジェクト転送し、MAPへVCRロードできる状態にする。
		///(MAP is transferred by the parameters of TestBench and be able to load VCR.)</summary>
		public void TransferProject(bool forceLoad = false)
		{
			m_log?.LogMessage(LogLevel.Trace, $"Begin {nameof(RemoteManipulator)}.{nameof(TransferProject)}.");
			try
			{
				// A non-null m_sysinfo shows that Initialize got through all of its checks.
				if (m_sysinfo == null)
				{
					throw new Exception("cannot be initilization.(初期化が正常にできていません。)");
				}
				//プロジェクトファイルのパラメータを更新する(Update parameterd of project file)
				string modelDefPath = Path.Combine(Configuration.SolutionPath
													, k_VCFolderName
													, m_sysinfo.AD5430FolderNameNew
													, k_MdfFileName);
				if (!File.Exists(modelDefPath))
				{
					throw new Exception("does not exist mdf file.(mdfファイルが存在しません)");
				}
				//mdfの読み込み(load the mdf)
				ModelDefinition modelDM = new ModelDefinition(DMs.All);
				ModelDefFile mdfObj = new ModelDefFile();
				mdfObj.Load(modelDefPath, modelDM);
				// The mdf is edited in place: every system gets the configured IO flag, and
				// selected parameters then take their defaults from the configuration before the
				// file is overwritten and uploaded.
				foreach (var sysDM in modelDM.SysDM.Values)
				{
					sysDM.UseIOConfig = m_config.IOConfigEnable;
				}
				foreach (var prmDM in modelDM.PrmDM.Values)
				{
					switch (prmDM.Index)
					{
						case 1034021009:                             //周期データトレースサンプリングレート[μs]
							prmDM.DefaultValue = m_config.SamplingInterval;//浮動小数点型
							break;
						case 1031701002:                          //周期データトレースデータ間引き数(N点に1回取り込み)
							prmDM.DefaultValue = m_config.SamplingDecimationCount;//浮動小数点型
							break;
						case 1031701004:                            //周期オーバーエラー処理モード
							prmDM.DefaultValue = Convert.ToDouble(m_config.OverrunErrorProcessType);//整数型
							break;
						case 1031701005:                      //周期データトレースバッファオーバーランエラー処理モード
							prmDM.DefaultValue = Convert.ToDouble(m_config.BufferOverrunErrorProcessType);//整数型
							break;
						case 1031620004:             //閾値監視トレースデータ間引き数(N点に1回取り込み)
							prmDM.DefaultValue = Convert.ToDouble(m_config.MonitorTHDataDecimationCount);//整数型
							break;
						case 1031701001:
							prmDM.DefaultValue = Convert.ToDouble(m_config.StepStartEventType);
							break;
						case 1034701003:
							prmDM.DefaultValue = m_config.SamplingInterval;
							break;
						case 1034701027:
							prmDM.DefaultValue = m_config.THMonitorInterval;
							break;
						default:
							break;
					}
				}
				//mdfの書き込み(write the mdf)
				mdfObj.Save(modelDefPath, modelDM);

				//プロジェクトファイルを転送する(Transfer the project file)
				string folderPath = Path.Combine(Configuration.SolutionPath, k_VCFolderName) + "\\";
				// The transfer object gets the mdf name and the VC folder path with a trailing
				// backslash.
				m_fileXfer = new cVCNADXFileXferF();
				m_fileXfer.PostInitialize(k_MdfFileName, folderPath, false, 0);
				bool acquired = false;
				// The mutex is named after this class's full name, so every instance, and any
				// other process opening the same name, waits on the same lock and only one upload
				// runs at a time.
				var mutex = new System.Threading.Mutex(false, typeof(RemoteManipulator).FullName);
				try
				{
					// If the five-minute wait times out, acquired stays false and the upload still
					// runs without the lock. An abandoned mutex passes ownership to this thread,
					// so it counts as acquired and is released.
					m_log?.LogMessage(LogLevel.Trace, $"Wait UploadProject.");
					//gateway.dllの制限回避のため、ミューテックスで待機(Waiting with a mutex to avoid restrictions gateway.dll)
					try { acquired = mutex.WaitOne(k_mutexTimeout); }
					catch (System.Threading.AbandonedMutexException) { acquired = true; }
					m_log?.LogMessage(LogLevel.Trace, $"Start UploadProject.");
					// A true result from UploadProject is treated as failure.
					if (m_fileXfer.UploadProject(m_sysinfo, k_notMultiUser))
					{
						throw new Exception("Failed to transfer file to target.");
					}
					m_log?.LogMessage(LogLevel.Trace, $"Stop UploadProject.");
				}
				finally
				{
					if (acquired)
					{
						// Release happens only when the mutex is owned, because ReleaseMutex
						// throws on a mutex this thread does not hold.
						mutex.ReleaseMutex();
					}
					mutex.Dispose();
				}
				// Reached only after a successful upload.
				m_fileXfer = null;
			}
			catch (NotifyModelDiff modelDiff)
			{
				m_log?.LogMessage(LogLevel.Error, modelDiff.Message);
				throw new NotifyModelDiff(modelDiff.Message); // Throw up.
			}
			catch (Exception e)
			{
				m_log?.LogMessage(LogLevel.Error, e.Message);
				throw new Exception(e.Message);
			}
			finally
			{
				m_log?.LogMessage(LogLevel.Trace, $"End {nameof(RemoteManipulator)}.{nameof(TransferProject)}.");
			}
		}
		/// <summary>
		/// Returns the 16-byte MD5 as 32 lower-case hex characters; for example, bytes AB 01 become
		/// AB-01 from BitConverter, then ab01. A missing or unreadable file throws from OpenRead.
		/// </summary>
		protected static string CalculateMD5(string filename)
		{
			using (var md5 = MD5.Create())
			{
				using (var stream = File.OpenRead(filename))
				{
					var hash = md5.ComputeHash(stream);
					return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
				}
			}
		}

		/// <summary>
		/// Returns the full path of the first file, in Directory.GetFiles order, whose extension
		/// equals the given one under case-sensitive string equality, or an empty string if there
		/// is none; a folder that does not exist throws.
		/// </summary>
		protected static string GetFileNameByExtention(string folderPath, string extention)
		{
			string[] folderPathList = Directory.GetFiles(folderPath);
			foreach (var item in folderPathList)
			{
				if (Path.GetExtension(item) == extention)
				{
					return item;
				}
			}
			return string.Empty;
		}
	}
}

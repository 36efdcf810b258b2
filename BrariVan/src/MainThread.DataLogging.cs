/*
 * Partial MainThread members that run data-log commands, relay panel imports and signal or
 * parameter reads. Most command methods follow the same shape. They take a lock, check that the
 * RDB status channel can be read, write a starting value to it and hand it to
 * MainThreadHelper.WaitStatusChange. They then check the connection flags, act on the first target
 * of the TcNgiDataLogManager, and in finally write the outcome to the status channel and release
 * the lock. Data-log commands share m_dataLogAccessLockObj, relay panel imports use
 * m_relayPanelAccessLockObj, and GetSignalAsync uses m_directAccessLockObj. The HS methods read
 * through the MAPort helpers without any status channel and return Error in distributed mode or
 * when not connected.
 */
using System;
using System.Diagnostics;

using System.Threading;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;

using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.Common;
using Const = ADXPRTSComm.ResourceConst;

using NordaTec.TcNgi.Components.ModelAccessor;
using NordaTec.TcNgi.Components.Utility;

using Model;
using TorveVia.Interface;


namespace BrariVan
{
	public partial class MainThread : IDisposable
	{
		/// <summary>
		/// DataLogを無効化し必要であれば、statusChannelのステータスを更新する
		/// </summary>
		/// <param name="logManager">対象DataLogManager</param>
		/// <param name="dataLog">対象DataLog名</param>
		/// <param name="statusChName">無効化結果ステータス</param>
		/// <returns>DataLog無効化処理の成否</returns>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		public MailSlotStatusEnum DisableDataLog(
			TcNgiDataLogManager logManager,
			string dataLog,
			string statusChName)
		{
			// The lock is taken before the try, so Monitor.Exit in finally only runs once the lock
			// is held. Every return inside the try still passes through finally, which updates the
			// status channel and releases the lock.
			System.Threading.Monitor.Enter(m_dataLogAccessLockObj);
			// Busy is the value written for the handshake below. With no status channel retVal
			// stays Busy, which is not Error, so the work on the target still runs.
			MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
			try
			{
				double tmpStatus = 0;
				// StatusChannel指定時
				if (!String.IsNullOrEmpty(statusChName))
				{
					// A nonzero result from RDBAccess.Get is treated as a missing channel, and a
					// missing named channel ends the command before the data log is touched.
					if (RDBAccess.Get(statusChName, ref tmpStatus) != 0)
					{
						m_log?.LogMessage(LogLevel.Warning, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
						return MailSlotStatusEnum.Error;
					}
				}

				// Both a remote connection and m_bRunEvent are required. Otherwise -1 is written
				// to a named status channel as the failure marker.
				if ((m_bRemoteConnected == false) || (m_bRunEvent == false))
				{
					m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
					if (!String.IsNullOrEmpty(statusChName))
					{
						RDBAccess.Set(statusChName, -1);
					}
					return MailSlotStatusEnum.Error;
				}

				if (!String.IsNullOrEmpty(statusChName))
				{
					// Handshake: Busy is written to the channel and WaitStatusChange, given 1.0
					// and k_directTimeout, supplies the new retVal. Only an Error result skips the
					// work below.
					RDBAccess.Set(statusChName, (double)retVal);
					retVal = MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout);
				}
				if (retVal != MailSlotStatusEnum.Error)
				{
					// Only the first entry of TargetInfoList is looked at, matching the note in
					// GetDataLogFailCount.
					cTALSATORTarget tmpTarget = logManager.TargetInfoList[0];

					if (tmpTarget != null)
					{
						cTALSATORConfig tmpConfig = logManager.GetConfig(tmpTarget, dataLog);
						if (tmpConfig != null)
						{
							// NotRegisted counts as already disabled and Waiting is released at
							// once. Logging is waited on before release, and any other status is
							// reported as Error.
							switch (tmpConfig.Status)
							{
								case LogStatus.NotRegisted:
									retVal = MailSlotStatusEnum.OK;
									break;
								case LogStatus.Waiting:
									logManager.ReleaseDataLog(tmpTarget, tmpConfig);
									retVal = MailSlotStatusEnum.OK;
									break;
								case LogStatus.Logging:
									#region 30秒間ステータスが変わるのを待つ
									// Polls every 100 ms for at most 300 rounds, giving the log up
									// to 30 s (300 × 100 ms) to drop back to Waiting. The lock is
									// held throughout, so other data-log commands block for that
									// time.
									for (int i = 0; (tmpConfig.Status != LogStatus.Waiting) && (i < 300); ++i)
									{
										Thread.Sleep(100);
									}
									#endregion

									// ステータスが変わったか確認
									if (tmpConfig.Status == LogStatus.Waiting)
									{
										// The log is released only after it reached Waiting. A log
										// still Logging after 30 s stays registered and the else
										// branch reports Error.
										retVal = MailSlotStatusEnum.OK;
										logManager.ReleaseDataLog(tmpTarget, tmpConfig);
									}
									else
									{
										retVal = MailSlotStatusEnum.Error;
										m_log?.LogMessage(LogLevel.Error, Properties.Resources.ERROR_INVALID_OPERATION, false);
									}
									break;
								default:
									retVal = MailSlotStatusEnum.Error;
									m_log?.LogMessage(LogLevel.Error, $"The perticular data log is error.", false);
									break;
							}
						}
						else
						{
							retVal = MailSlotStatusEnum.Error;
							m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_DATALOGCONFIG, false);
						}
					}
					else
					{
						retVal = MailSlotStatusEnum.Error;
						m_log?.LogMessage(LogLevel.Error, Properties.Resources.ERROR_INVALID_OPERATION, false);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception, including one from the log manager, is logged with its stack
				// trace and turned into Error instead of reaching the caller.
				m_log?.LogMessage(LogLevel.Error, string.Format(Properties.Resources.Msg_ExceptionFormat, ex.Message, ex.StackTrace), false);
				retVal = MailSlotStatusEnum.Error;
			}
			finally
			{
				// Written in finally so a named status channel is updated on every exit path,
				// including exceptions. With no channel name the write is skipped.
				if (!String.IsNullOrEmpty(statusChName))
				{
					RDBAccess.Set(statusChName, (double)retVal);
				}
				System.Threading.Monitor.Exit(m_dataLogAccessLockObj);
			}
			return retVal;
		}

		/// <summary>
		/// Copies the named data log's FailCount into valueChName. Unlike DisableDataLog, the
		/// status channel is required, and the handshake runs before the connection check.
		/// </summary>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		public MailSlotStatusEnum GetDataLogFailCount(
			TcNgiDataLogManager logManager,
			string dataLog,
			string valueChName,
			string statusChName)
		{
			System.Threading.Monitor.Enter(m_dataLogAccessLockObj);
			MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
			try
			{
				double tmpStatus = 0;
				#region Check status
				// There is no empty-name bypass here, so an unreadable status channel always ends
				// the command with Error.
				if (RDBAccess.Get(statusChName, ref tmpStatus) != 0)
				{
					m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
					return MailSlotStatusEnum.Error;
				}
				#endregion

				#region reset
				RDBAccess.Set(statusChName, (double)retVal);
				// Handshake: Busy is written and WaitStatusChange's result becomes retVal. If that
				// result is Error, the count is not fetched.
				retVal = MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout);
				#endregion

				if ((m_bRemoteConnected == false) || (m_bRunEvent == false))
				{
					m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
					RDBAccess.Set(statusChName, -1);
					return MailSlotStatusEnum.Error;
				}

				#region Check valuech
				// valueChName must be readable because the count is written there. tmpStatus only
				// serves as a throwaway buffer for the existence check.
				if (RDBAccess.Get(valueChName, ref tmpStatus) != 0)
				{
					m_log?.LogMessage(LogLevel.Warning, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
					RDBAccess.Set(statusChName, -1);
					return MailSlotStatusEnum.Error;
				}
				#endregion

				if (retVal != MailSlotStatusEnum.Error)
				{
					// ADXPRTSCommからの呼び出しは計測路選択してないので取り急ぎ、
					// NGI自動で追加された最初のtargetを見る
					cTALSATORTarget tmpTarget = logManager.TargetInfoList[0];

					if (tmpTarget != null)
					{
						cTALSATORConfig tmpConfig = logManager.GetConfig(tmpTarget, dataLog);
						if (tmpConfig != null)
						{
							// 失敗回数の取得
							ulong tmpErrCount = tmpConfig.FailCount;
							// FailCount is a ulong stored as a double, so counts above 2^53
							// (9,007,199,254,740,992) lose precision in the conversion.
							RDBAccess.Set(valueChName, (double)tmpErrCount);
							retVal = MailSlotStatusEnum.OK;
						}
						else
						{
							retVal = MailSlotStatusEnum.Error;
							m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_DATALOGCONFIG, false);
						}
					}
					else
					{
						retVal = MailSlotStatusEnum.Error;
						m_log?.LogMessage(LogLevel.Error, Properties.Resources.ERROR_INVALID_OPERATION, false);
					}
				}
			}
			catch (Exception ex)
			{
				m_log?.LogMessage(LogLevel.Error, string.Format(Properties.Resources.Msg_ExceptionFormat, ex.Message, ex.StackTrace), false);
				retVal = MailSlotStatusEnum.Error;
			}
			finally
			{
				RDBAccess.Set(statusChName, (double)retVal);
				System.Threading.Monitor.Exit(m_dataLogAccessLockObj);
			}
			return retVal;
		}

		/// <summary>
		/// Runs logManager.Execute(false) on the whole manager instead of acting on one named log.
		/// </summary>
		public MailSlotStatusEnum ReEnableDatalog(TcNgiDataLogManager logManager,
			string statusChName)
		{
			System.Threading.Monitor.Enter(m_dataLogAccessLockObj);
			MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
			try
			{
				double tmpStatus = 0;
				#region Check status
				// The status channel is optional in effect. If it cannot be read, the handshake is
				// skipped and retVal stays Busy (not Error), so Execute still runs.
				if (RDBAccess.Get(statusChName, ref tmpStatus) == 0)
				{
					RDBAccess.Set(statusChName, (double)retVal);
					retVal = MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout);
				}
				#endregion

				if ((m_bRemoteConnected == false) || (m_bRunEvent == false))
				{
					m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
					RDBAccess.Set(statusChName, -1);
					return MailSlotStatusEnum.Error;
				}

				if (retVal != MailSlotStatusEnum.Error)
				{
					try
					{
						// A failure from Execute is caught here, so it logs
						// ERROR_INVALID_OPERATION instead of the generic exception text of the
						// outer catch.
						logManager.Execute(false);
						retVal = MailSlotStatusEnum.OK;
					}
					catch (Exception)
					{
						retVal = MailSlotStatusEnum.Error;
						m_log?.LogMessage(LogLevel.Error, Properties.Resources.ERROR_INVALID_OPERATION, false);
					}
				}
			}
			catch (Exception ex)
			{
				m_log?.LogMessage(LogLevel.Error, string.Format(Properties.Resources.Msg_ExceptionFormat, ex.Message, ex.StackTrace), false);
				retVal = MailSlotStatusEnum.Error;
			}
			finally
			{
				RDBAccess.Set(statusChName, (double)retVal);
				System.Threading.Monitor.Exit(m_dataLogAccessLockObj);
			}
			return retVal;
		}

		/// <summary>
		/// Changes the output file name of a named data log. This is allowed only while the log is
		/// NotRegisted; any other status returns Error.
		/// </summary>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		public MailSlotStatusEnum ChangeDataLogFileName(
			TcNgiDataLogManager logManager, string datalogName, string newFileName, string statusChName)
		{
			System.Threading.Monitor.Enter(m_dataLogAccessLockObj);
			MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
			try
			{
				double tmpStatus = 0;
				// exeRet holds the handshake result apart from retVal. Without a status channel it
				// is set to OK directly, so the rename still runs.
				var exeRet = MailSlotStatusEnum.Busy;
				if (!String.IsNullOrEmpty(statusChName))
				{
					if (RDBAccess.Get(statusChName, ref tmpStatus) != 0)
					{
						m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
						return MailSlotStatusEnum.Error;
					}

					#region reset
					RDBAccess.Set(statusChName, (double)retVal);
					exeRet = MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout); 
					#endregion
				}
				else
				{
					exeRet = MailSlotStatusEnum.OK;
				}

				if ((m_bRemoteConnected == false) || (m_bRunEvent == false))
				{
					m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
					if (!String.IsNullOrEmpty(statusChName))
					{
						RDBAccess.Set(statusChName, -1);
					}

					return MailSlotStatusEnum.Error;
				}

				if (exeRet == MailSlotStatusEnum.OK)
				{
					// As in the other data-log commands, only the first target of the manager is
					// consulted.
					cTALSATORTarget tmpTarget = logManager.TargetInfoList[0];
					cTALSATORConfig tmpConfig = logManager.GetConfig(tmpTarget, datalogName);
					if (tmpConfig != null)
					{
						if (tmpConfig.Status == LogStatus.NotRegisted)
						{
							// Trim with a quote character strips double quotes at either end only:
							// "run1.csv" with its surrounding quotes becomes run1.csv, while a
							// quote inside the name stays.
							string strTmpName = newFileName.Trim(new char[] { '"' });
							// The trimmed name is assigned to the config's LogFileCondition. No
							// further call is made here to apply it.
							tmpConfig.Setting.LogFileCondition.FileName = strTmpName;

							retVal = MailSlotStatusEnum.OK;
						}
						else
						{
							retVal = MailSlotStatusEnum.Error;
							m_log?.LogMessage(LogLevel.Error, "There is un-unregistered data log in specified data log.", false);
						}
					}
					else
					{
						retVal = MailSlotStatusEnum.Error;
						m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_DATALOGCONFIG, false);
					}
				}
				else
				{
					retVal = MailSlotStatusEnum.Error;
					m_log?.LogMessage(LogLevel.Error, Properties.Resources.ERROR_INVALID_OPERATION, false);
				}
			}
			catch (Exception ex)
			{
				m_log?.LogMessage(LogLevel.Error,
					string.Format(Properties.Resources.Msg_ExceptionFormat, ex.Message, ex.StackTrace),
					false);
				retVal = MailSlotStatusEnum.Error;
			}
			finally
			{
				if (!String.IsNullOrEmpty(statusChName))
				{
					RDBAccess.Set(statusChName, (double)retVal);
				}
				System.Threading.Monitor.Exit(m_dataLogAccessLockObj);
			}
			return retVal;
		}

		/// <summary>
		/// RelayPanelのRelay設定をプロジェクト選択済み状態へ反映する
		/// </summary>
		public MailSlotStatusEnum ImportRelayPanelRelaySetting(RelayControl.cTALSATORRelayControl relayControl, string filePath, String statusChName)
		{
			// Relay panel commands take their own lock, so they do not queue behind data-log
			// commands. The Fine log lines mark entry and exit of the locked region.
			System.Threading.Monitor.Enter(m_relayPanelAccessLockObj);
			// retVal starts at OK here rather than Busy. The handshake writes 1.0 and reports into
			// exeRet, so retVal only changes once the import runs or fails.
			MailSlotStatusEnum retVal = MailSlotStatusEnum.OK;
			m_log?.LogMessage(LogLevel.Fine, "ImportRelayPanelRelaySetting: Monitor.Entered", false);
			try
			{
				double tmpStatus = 0;
				var exeRet = MailSlotStatusEnum.Busy;
				if (!String.IsNullOrEmpty(statusChName))
				{
					if (RDBAccess.Get(statusChName, ref tmpStatus) != 0)
					{
						m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist status channel: {0}", statusChName), false);
						return MailSlotStatusEnum.Error;
					}

					#region reset
					RDBAccess.Set(statusChName, 1.0);
					exeRet = MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout); 
					#endregion
				}
				else
				{
					exeRet = MailSlotStatusEnum.OK;
				}

				if (exeRet == MailSlotStatusEnum.OK)
				{
					// The import runs only when a relay control exists and
					// IsRelayControlPanelAdded reports a panel. Otherwise a warning is logged and
					// Error is returned.
					if ((relayControl != null) && (relayControl.IsRelayControlPanelAdded()))
					{
						// filePath is passed on as given. A failure inside ImportRelaySetting
						// reaches the catch below, which logs only the exception message.
						relayControl.ImportRelaySetting(filePath);
						retVal = MailSlotStatusEnum.OK;
					}
					else
					{
						retVal = MailSlotStatusEnum.Error;
						m_log?.LogMessage(LogLevel.Warning,
							Properties.Resources.Msg_ProjectNotHasRelayPanelSetting,
							false);
					}
				}
				else
				{
					retVal = MailSlotStatusEnum.Error;
					m_log?.LogMessage(LogLevel.Error, Properties.Resources.ERROR_INVALID_OPERATION, false);
				}
			}
			catch (Exception ex)
			{
				retVal = MailSlotStatusEnum.Error;
				m_log?.LogMessage(LogLevel.Error,
					$"Failed to import relaysetting of RelayControl: {ex.Message}",
					false);
			}
			finally
			{
				// Records the outcome on every exit path, then releases the relay lock and logs
				// the exit.
				RDBAccess.Set(statusChName, (double)retVal);
				System.Threading.Monitor.Exit(m_relayPanelAccessLockObj);
				m_log?.LogMessage(LogLevel.Fine, "ImportRelayPanelRelaySetting: Monitor.Exit", false);
			}
			return retVal;
		}

		/// <summary>
		/// RelayPanelのPowerSupply設定をプロジェクト選択済み状態へ反映する
		/// </summary>
		public MailSlotStatusEnum ImportRelayPanelPowerSetting(RelayControl.cTALSATORRelayControl relayControl, string filePath, String statusChName)
		{
			// Same flow as ImportRelayPanelRelaySetting, but loads the power-supply part through
			// ImportPowerSetting.
			System.Threading.Monitor.Enter(m_relayPanelAccessLockObj);
			MailSlotStatusEnum retVal = MailSlotStatusEnum.OK;
			m_log?.LogMessage(LogLevel.Fine, "ImportRelayPanelPowerSetting: Monitor.Entered", false);
			try
			{
				double tmpStatus = 0;
				var exeRet = MailSlotStatusEnum.Busy;
				if (!String.IsNullOrEmpty(statusChName))
				{
					if (RDBAccess.Get(statusChName, ref tmpStatus) != 0)
					{
						m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist status channel: {0}", statusChName), false);
						return MailSlotStatusEnum.Error;
					}

					#region reset
					RDBAccess.Set(statusChName, 1.0);
					exeRet = MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout); 
					#endregion
				}
				else
				{
					exeRet = MailSlotStatusEnum.OK;
				}

				if (exeRet == MailSlotStatusEnum.OK)
				{
					if ((relayControl != null) && (relayControl.IsRelayControlPanelAdded()))
					{
						relayControl.ImportPowerSetting(filePath);
						retVal = MailSlotStatusEnum.OK;
					}
					else
					{
						retVal = MailSlotStatusEnum.Error;
						m_log?.LogMessage(LogLevel.Warning,
							Properties.Resources.Msg_ProjectNotHasRelayPanelSetting,
							false);
					}
				}
				else
				{
					retVal = MailSlotStatusEnum.Error;
					m_log?.LogMessage(LogLevel.Error, Properties.Resources.ERROR_INVALID_OPERATION, false);
				}
			}
			catch (Exception ex)
			{
				retVal = MailSlotStatusEnum.Error;
				m_log?.LogMessage(LogLevel.Error,
					$"Failed to import powersetting of RelayControl: {ex.Message}",
					false);
			}
			finally
			{
				RDBAccess.Set(statusChName, (double)retVal);
				System.Threading.Monitor.Exit(m_relayPanelAccessLockObj);
				m_log?.LogMessage(LogLevel.Fine, "ImportRelayPanelPowerSetting: Monitor.Exit", false);
			}
			return retVal;
		}

		#region private: 非同期command
		/// <summary>
		/// Reads one signal value into valueChName and reports progress on statusChName. It returns
		/// nothing, so callers learn the outcome only from the status channel. It holds
		/// m_directAccessLockObj, separate from the data-log lock.
		/// </summary>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		private void GetSignalAsync(string fullPath, string valueChName, string statusChName)
		{
			// 直接GetSignal用。通常はDataLogの取得モードのひとつを利用して取得
			System.Threading.Monitor.Enter(m_directAccessLockObj);
			m_log?.LogMessage(LogLevel.Fine, "GetSignal: Monitor.Entered", false);
			try
			{
				double tmpStatus = 0;
				#region Check status
				// Without a readable status channel there is nowhere to report, so it returns
				// after only a warning.
				if (RDBAccess.Get(statusChName, ref tmpStatus) != 0)
				{
					m_log?.LogMessage(LogLevel.Warning, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
					return;
				}
				#endregion

				// On this failure the Busy handshake is still completed before -1 is written, the
				// same order as on the normal path.
				if (m_bRemoteConnected == false)
				{
					MailSlotStatusEnum tmpRet = MailSlotStatusEnum.Busy;
					RDBAccess.Set(statusChName, (double)tmpRet);
					MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout);

					m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
					RDBAccess.Set(statusChName, -1);
					return;
				}

				#region Check model status
				// Only ExecMode.Normal allows the read; any other mode fails the same way as a
				// missing connection.
				if (ModelExecMode != ExecMode.Normal)
				{
					MailSlotStatusEnum tmpRet = MailSlotStatusEnum.Busy;
					RDBAccess.Set(statusChName, (double)tmpRet);
					MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout);

					m_log?.LogMessage(LogLevel.Error, "Model is not executing.", false);
					RDBAccess.Set(statusChName, -1);
					return;
				}
				#endregion

				// xtmmf配置空間を使わずADXPRTSCommDistとadxmaportだけを使ってGetSignal
				if (Config.IsVELBELIADist)
				{
					// In distributed mode both channel names go to the socket client, and nothing
					// below runs, including the handshake.
					GetSignalADXPRTSDIST(fullPath, valueChName, statusChName);
					return;
				}

				// ここから下はxtmmexplorer経由の標準コマンド
				// PRTS_190_GetSignal等はこのパスを通る

				#region reset
				MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
				// Handshake for the standard path. Only an OK result goes on to build and send the
				// request.
				RDBAccess.Set(statusChName, (double)retVal);
				retVal = MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout); 
				#endregion

				// チャネルが存在しない時、-1を返す
				if (retVal == MailSlotStatusEnum.OK)
				{
					#region Check valuech
					// valueChName must exist before a request is built; otherwise -1 is written
					// and the method stops.
					if (RDBAccess.Get(valueChName, ref tmpStatus) != 0)
					{
						m_log?.LogMessage(LogLevel.Warning, string.Format("It is not valid value channel: {0}", valueChName), false);
						RDBAccess.Set(statusChName, -1);
						return;
					}
					#endregion

					#region Check remote index
					// A ModelErr map status for fullPath is treated as the signal not existing in
					// the model.
					if (ModelCore.GetMapStatus(fullPath) == Model.Map.MapStatusEnum.ModelErr)
					{
						m_log?.LogMessage(LogLevel.Warning, string.Format("Doesn't exist signal: {0}", fullPath), false);
						RDBAccess.Set(statusChName, -1);
						return;
					}
					#endregion

					// Monitor.Enter前と同じ値の場合問題ないが違った場合にm_directGetMap中にinstanceを指定するか、
					// メンバ変数を同期したければここで作らないとおかしくなる
					SettingInfo getMap = new SettingInfo
					{
						Name = fullPath,
						ChannelName = valueChName,
						Type = Model.Map.eRemoteType.Signal,
						StartingIndex = Model.ModelBasicInfo.GetRemoteStartingIndexByFullPath(fullPath),
						Length = 1
					};

					#region create getsignal request packet
					// getMap is completed by MainThreadHelper.CreateSettingInfo before it is
					// published. Because of this order, m_directGetMap is only assigned a fully
					// built entry.
					MainThreadHelper.CreateSettingInfo(ModelCore, getMap, Model.Map.eRemoteType.Signal);
					#endregion
					// Publishing the request is one reference assignment. The wait below pairs
					// with whatever signals m_directGetAutoReset.
					m_directGetMap = getMap;

					m_log?.LogMessage(LogLevel.Fine, "GetSignal: Call waitone.", false);
					// Call getsignal
					bool bRet = m_directGetAutoReset.WaitOne(k_directTimeout);

					// If m_directGetAutoReset is not signalled within k_directTimeout, the result
					// becomes Error. m_directGetMap is cleared only in the catch, not on this
					// path.
					if (bRet == false)
					{
						retVal = MailSlotStatusEnum.Error;
					}
				}
				// The status is written before waiting for the value. If the handshake result was
				// not OK, that result is written and the request step was skipped.
				RDBAccess.Set(statusChName, (double)retVal);

				// value変化待ち
				MainThreadHelper.WaitForChangingValue(valueChName, k_directTimeout);
			}
			catch (Exception ex)
			{
				m_log?.LogMessage(LogLevel.Error, "Error while sending getsignal." + ex.Message, false);
				// Clears the pending request and marks the status -1, so a failed send leaves no
				// request behind.
				m_directGetMap = null;
				RDBAccess.Set(statusChName, -1);
			}
			finally
			{
				m_log?.LogMessage(LogLevel.Fine, "GetSignal: Monitor.Exit", false);
				System.Threading.Monitor.Exit(m_directAccessLockObj);
			}
			return;
		}

		/// <summary>
		/// adxportのHSLinkでGetSignalを実行
		/// 事前にxtmmexplorerでmaportは作られている。
		/// </summary>
		/// <param name="fullPath">信号のフルパス</param>
		/// <param name="valueChName">信号の値を保存するRDBのチャネル名</param>
		/// <param name="statusChName">処理のステータス</param>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		private void GetSignalADXPRTSDIST(string fullPath, string valueChName, string statusChName)
		{
			// Each call creates its own socket client and addresses the signal by its working
			// index from ModelCore, not by path. OpenSocket is outside the try, so CloseSocket in
			// finally covers only failures after the socket opened.
			int signalIndex = ModelCore.GetSignalParamWorkingIndexByFullPath(fullPath);

			ADXPRTSCommdClient signalTransferClient = new ADXPRTSCommdClient(m_log, Config.DebugMode);
			signalTransferClient.OpenSocket(Config.RemoteServer, 21936);

			try
			{
				// GetSignal本体
				if (!signalTransferClient.GetSignal(signalIndex, valueChName, statusChName))
				{
					// A false result is only logged. The channel names were handed to the client,
					// and nothing is written to them here.
					m_log?.LogMessage(LogLevel.Error, "Error while sending getsignal.", false);
				}
			}
			catch (Exception ex)
			{
				// Rethrown to GetSignalAsync, whose catch logs it, clears m_directGetMap and
				// writes -1.
				throw ex;
			}
			finally
			{
				signalTransferClient.CloseSocket();
				signalTransferClient = null;
			}

			return;
		}
		#endregion

		#region internal: 直接MAPortたたいて取る奴
		/// <summary>
		/// Filters the MAPort's VariableNames with a regular expression. The match is unanchored,
		/// so the pattern Speed also matches Model/VehicleSpeed_1. No lock or connection check is
		/// made here.
		/// </summary>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		internal MailSlotStatusEnum GetVariableNames(string pattern, out string[] fullPathArray)
		{
			MailSlotStatusEnum tmpRet = MailSlotStatusEnum.OK;
			fullPathArray = null;

			try
			{
				List<string> retStringList = new List<string>();
				foreach (var name in m_adxMAPort.VariableNames)
				{
					if (Regex.IsMatch(name, pattern))
					{
						retStringList.Add(name);
					}
				}
				// No match gives an empty array with OK. An invalid pattern throws inside
				// Regex.IsMatch, which is caught and leaves fullPathArray null with Error.
				fullPathArray = retStringList.ToArray();
			}
			catch (Exception ex)
			{
				tmpRet = MailSlotStatusEnum.Error;
				m_log?.LogMessage(LogLevel.Error, ex.Message, false);
			}

			return tmpRet;
		}

		/// <summary>
		/// maportのHSLinKを使ったGetSignal
		/// ADXPRTSCommDistとの通信もなし
		/// </summary>
		/// <param name="fullPathArray">信号群のフルパスの配列</param>
		/// <param name="valueArray">取れた信号値配列</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		internal MailSlotStatusEnum GetSignalHS(string[] fullPathArray, out double[] valueArray)
		{
			// 同期型のGetSignal
			MailSlotStatusEnum retVal = MailSlotStatusEnum.OK;
			// Resolves every path to its RemoteIndex first and stops at the first path that is
			// missing or not a Signal. No values are read unless all paths are valid, and
			// valueArray stays null on every Error return.
			valueArray = null;

			try
			{
				// Distributed mode is rejected outright, before any path is resolved.
				if (Config.IsVELBELIADist)
				{
					return MailSlotStatusEnum.Error;
				}

				// 先にpath->idx解決
				if (m_bRemoteConnected)
				{
					// A null fullPathArray throws here; the catch turns it into Error with a null
					// valueArray.
					int[] indexArray = new int[fullPathArray.Length];
					for (int i = 0; i < fullPathArray.Length; i++)
					{
						string fullPath = fullPathArray[i];
						MapInfo mapInfo = ModelCore.GetSettingInfoByFullPath(fullPath);
						if (mapInfo == null)
						{
							m_log?.LogMessage(LogLevel.Error, fullPath + " doesn't exist.", false);
							return MailSlotStatusEnum.Error;
						}

						if (mapInfo.Type != Model.Map.eRemoteType.Signal)
						{
							m_log?.LogMessage(LogLevel.Error, fullPath + " isn't a signal.", false);
							return MailSlotStatusEnum.Error;
						}

						indexArray[i] = mapInfo.RemoteIndex;
					}
					// The int[] overload runs its own checks and catch, and its status is passed
					// through unchanged.
					retVal = GetSignalHS(indexArray, out valueArray);
				}
				else
				{
					return MailSlotStatusEnum.Error;
				}
			}
			catch (Exception ex)
			{
				m_log?.LogMessage(LogLevel.Error, "Error while getsignal." + ex.Message, false);
				valueArray = null;
				retVal = MailSlotStatusEnum.Error;
			}

			return retVal;
		}

		/// <summary>
		/// maportのHSLinKを使ったGetSignal
		/// ADXPRTSCommDistとの通信もなし
		/// </summary>
		/// <param name="fullPathIdxArray">信号群のフルパスの計測器メモリIdx配列</param>
		/// <param name="valueArray">取れた信号値配列</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		internal MailSlotStatusEnum GetSignalHS(int[] fullPathIdxArray, out double[] valueArray)
		{
			// 同期型のGetSignal
			MailSlotStatusEnum retVal = MailSlotStatusEnum.OK;
			// The indices are converted for the signal buffer, read in one GetCurrentData call and
			// converted to doubles. Nothing here checks the indices, so a bad index only surfaces
			// as an exception.
			valueArray = null;

			try
			{
				if (Config.IsVELBELIADist)
				{
					return MailSlotStatusEnum.Error;
				}

				if (m_bRemoteConnected)
				{
					valueArray = ConvertToSignalDoubleVal(GetCurrentData(ConvertToSignalArrayIndexes(fullPathIdxArray)));
				}
				else
				{
					return MailSlotStatusEnum.Error;
				}
			}
			catch (Exception ex)
			{
				m_log?.LogMessage(LogLevel.Error, "Error while getsignal." + ex.Message, false);
				valueArray = null;
				retVal = MailSlotStatusEnum.Error;
			}

			return retVal;
		}

		/// <summary>
		/// maportのHSLinKを使ったGetParam
		/// ADXPRTSCommDistとの通信もなし
		/// </summary>
		/// <param name="fullPathArray">信号群のフルパスの配列</param>
		/// <param name="type">PARAM or SYSPARAMのみ対応</param>
		/// <param name="valueArray">取れた信号値配列</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		internal MailSlotStatusEnum GetParamHS(string[] fullPathArray, Model.Map.eRemoteType type, out double[] valueArray)
		{
			// 同期型のGetParam
			MailSlotStatusEnum retVal = MailSlotStatusEnum.OK;
			valueArray = null;

			try
			{
				if (Config.IsVELBELIADist)
				{
					return MailSlotStatusEnum.Error;
				}

				// 先にpath->idx解決
				if (m_bRemoteConnected)
				{
					int[] indexArray = new int[fullPathArray.Length];
					for (int i = 0; i < fullPathArray.Length; i++)
					{
						string fullPath = fullPathArray[i];
						MapInfo mapInfo = ModelCore.GetSettingInfoByFullPath(fullPath);
						if (mapInfo == null)
						{
							m_log?.LogMessage(LogLevel.Error, fullPath + " doesn't exist.", false);
							return MailSlotStatusEnum.Error;
						}

						// Every bit of the entry's Type must be present in type. With type set to
						// SystemGet|SystemSet, an entry typed SystemSet passes; with type set to
						// Parameter, only a Parameter entry does.
						if ((type & mapInfo.Type) != mapInfo.Type)
						{
							// The message names the expected kind: Parameter prints its enum name,
							// and any other type prints SystemCodeParam.
							string typeStr = (type == Model.Map.eRemoteType.Parameter) ? type.ToString() : "SystemCodeParam";
							m_log?.LogMessage(LogLevel.Error, fullPath + " isn't a " + typeStr, false);
							return MailSlotStatusEnum.Error;
						}

						indexArray[i] = mapInfo.RemoteIndex;
					}
					retVal = GetParamHS(indexArray, type, out valueArray);
				}
				else
				{
					return MailSlotStatusEnum.Error;
				}
			}
			catch (Exception ex)
			{
				m_log?.LogMessage(LogLevel.Error, "Error while getparam." + ex.Message, false);
				valueArray = null;
				retVal = MailSlotStatusEnum.Error;
			}

			return retVal;
		}

		/// <summary>
		/// maportのHSLinKを使ったGetParam
		/// ADXPRTSCommDistとの通信もなし
		/// </summary>
		/// <param name="fullPathIdxArray">信号群のフルパスの計測器メモリIdx配列</param>
		/// <param name="type">PARAM or SYSPARAMのみ対応</param>
		/// <param name="valueArray">取れた信号値配列</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", Const.CHECHSTYLUE_CA1031)]
		internal MailSlotStatusEnum GetParamHS(int[] fullPathIdxArray, Model.Map.eRemoteType type, out double[] valueArray)
		{
			// 同期型のGetParam
			MailSlotStatusEnum retVal = MailSlotStatusEnum.OK;
			// An empty index array, or a type that matches neither branch below, leaves valueArray
			// null while still returning OK.
			valueArray = null;

			try
			{
				if (Config.IsVELBELIADist)
				{
					return MailSlotStatusEnum.Error;
				}

				if (m_bRemoteConnected)
				{
					if (fullPathIdxArray.Length != 0)
					{
						// Parameter must match exactly. Any other type carrying the SystemSet bit,
						// alone or together with SystemGet, reads system parameters through
						// GetSysParam.
						if (type == Model.Map.eRemoteType.Parameter)
						{
							valueArray = ConvertToParamDoubleVal(GetModelParam(ConvertToParamGetIndexArray(fullPathIdxArray)));
						}
						else if ((type & Model.Map.eRemoteType.SystemSet) == Model.Map.eRemoteType.SystemSet ||
							(type & (Model.Map.eRemoteType.SystemGet | Model.Map.eRemoteType.SystemSet)) == (Model.Map.eRemoteType.SystemGet | Model.Map.eRemoteType.SystemSet))
						{
							valueArray = ConvertToParamDoubleVal(GetSysParam(ConvertToParamGetIndexArray(fullPathIdxArray)));
						}
					}
				}
				else
				{
					return MailSlotStatusEnum.Error;
				}
			}
			catch (Exception ex)
			{
				m_log?.LogMessage(LogLevel.Error, "Error while getparam." + ex.Message, false);
				valueArray = null;
				retVal = MailSlotStatusEnum.Error;
			}

			return retVal;
		}
		#endregion
	}
}

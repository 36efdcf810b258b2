/*
 * Maps model signals and parameters, reached through m_adxMAPort, onto RDB channels and then keeps
 * them updated from a timer. SetMappingHandleList runs the setup steps in a fixed order.
 * SetSignals stores the signal index list in m_adxMAPort.DataIndexes, and ProcessSignals reuses it
 * on every tick. Index lists are built with Array.CreateInstance and a lower bound of 1. Parameter
 * lists have two columns: column 1 holds the remote index and column 2 the value. timerMain_Tick
 * runs under a lock on m_runEventObject. Any exception thrown while it runs leads to
 * ProcessUnexpectedDisconnect.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Text;

using TorveVia.Interface.Enum;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.Common;
using TorveVia.Interface.MAPort;
using Model;

using NordaTec.TcNgi.Components.Utility;
using NordaTec.TcNgi.Components.ModelAccessor;

namespace BrariVan
{
    public partial class MainThread : IDisposable
	{
		#region Private methods

        /// <summary>
        /// Writes RDB attribute fields for every entry in ModelCore.SettingInfoList that has a
        /// channel name. Returns false only when the list is null. Otherwise it returns true or
        /// logs, sets DeviceError and rethrows. Most fields are written only when they differ from
        /// the value a freshly constructed SettingInfo holds. Auto-add channels always get their
        /// unit, initial string and description written.
        /// </summary>
        private bool SetAttributes()
        {
			m_log?.LogMessage(LogLevel.VERBOSE, String.Format("Call {0}", System.Reflection.MethodBase.GetCurrentMethod().Name));

            bool status = false;
            if (ModelCore.SettingInfoList == null) return status;

            try
            {
                // Never modified, so it serves only as the baseline of default values that the
                // comparisons below test against.
                SettingInfo nowRdbTypeSI = new SettingInfo();
                // A channel counts as auto-add when its name starts with the parser's base name,
                // or with Config.ReservedChPrefix when there is no parser.
                string prefix = m_autoAddParser != null ? m_autoAddParser.AutoAddBaseName : Config.ReservedChPrefix;
                foreach (SettingInfo si in ModelCore.SettingInfoList.Values)
                {
                    if (!String.IsNullOrEmpty(si.ChannelName))
                    {
                        int mode = -1;
                        short type = -1;
                        // mode starts at -1, and a channel for which the lookup leaves it at -1 is
                        // skipped entirely, including its Flags write.
                        RDBAccess.GetHandle(si.ChannelName, "Channel Type", ref mode, ref type);
                        if (mode != -1)
                        {
                            bool isAutoAdd = si.ChannelName.StartsWith(prefix);
                            if (isAutoAdd || si.Unit != nowRdbTypeSI.Unit)
                                RDBAccess.RDBWriteString(si.ChannelName, "Units Label", si.Unit);

                            if (si.ChannelType == ChannelTypeEnum.String)
                            {
                                if (isAutoAdd || si.InitialString != nowRdbTypeSI.InitialString)
                                    RDBAccess.RDBWriteString(si.ChannelName, "Initial String", si.InitialString);
                            }
                            else
                            {
                                // Precision has no auto-add override: it is written only when it
                                // differs from the default.
                                if (si.Precision != nowRdbTypeSI.Precision)
                                    RDBAccess.Set(si.ChannelName, "Decimal Point", (double)si.Precision);
                                // Each low/high pair is written only when low is strictly below
                                // high. For example, LowEU 0 with HighEU 0 writes neither value,
                                // so the RDB keeps its current range.
                                if (si.LowEU < si.HighEU)
                                {
                                    RDBAccess.Set(si.ChannelName, "Low EU", si.LowEU);
                                    RDBAccess.Set(si.ChannelName, "High EU", si.HighEU);
                                }
                                if (si.LowLimit < si.HighLimit)
                                {
                                    RDBAccess.Set(si.ChannelName, "Low Limit", si.LowLimit);
                                    RDBAccess.Set(si.ChannelName, "High Limit", si.HighLimit);
                                }
                                if (si.LowWarning < si.HighWarning)
                                {
                                    RDBAccess.Set(si.ChannelName, "Low Warning", si.LowWarning);
                                    RDBAccess.Set(si.ChannelName, "High Warning", si.HighWarning);
                                }
                                // Only a true LimitActive is written, as 1.0. A false value writes
                                // nothing, so the field keeps whatever the RDB already holds.
                                if (si.LimitActive)
                                    RDBAccess.Set(si.ChannelName, "Limits Active", (double)Convert.ToSingle(si.LimitActive));
                            }

                            if (isAutoAdd || si.Description != nowRdbTypeSI.Description)
                                RDBAccess.RDBWriteString(si.ChannelName, "Description", si.Description);
                            if (si.Name != nowRdbTypeSI.Name)
                            {
                                string tmpname = si.Name;
                                // Names longer than 255 characters become exactly 255: the first
                                // 124 characters, then "...", then the last 128 characters. For
                                // example, a 300-character name has its tail taken from offset
                                // 300-255+127 = 172, which yields 128 characters.
                                if (tmpname.Length - 255 > 0)
                                {
                                    string addString = "...";
                                    tmpname = si.Name.Substring(0, 127 - addString.Length) + addString;
                                    tmpname += si.Name.Substring((si.Name.Length - 255) + tmpname.Length);
                                }
                                RDBAccess.RDBWriteString(si.ChannelName, "Full Path", tmpname);
                            }

                            // Flags is written for every channel that passed the handle check: 2
                            // for dynamic calibration parameters, 1 for restart calibration
                            // parameters, and 0 otherwise.
                            if (si.SimDataType == ModelBasicInfo.SimDataType.DYNAMIC_CALIBRATION_PARAM) RDBAccess.Set(si.ChannelName, "Flags", 2d);
                            else if (si.SimDataType == ModelBasicInfo.SimDataType.RESTART_CALIBRATION_PARAM) RDBAccess.Set(si.ChannelName, "Flags", 1d);
                            else RDBAccess.Set(si.ChannelName, "Flags", 0d);
                        }
                    }
                }
                status = true;
            }
            catch (Exception ex)
            {
                // Any RDB write failure aborts the remaining settings, marks the driver as
                // DeviceError and propagates to the caller.
                m_log?.LogMessage(LogLevel.SEVERE, "Error setting attribute fields in the RDB: " + ex.Message);
				SetDriverStatus(MainForm.DriverStatus.DeviceError);

                throw ex;
            }

            return status;
        }

		/// <summary>
		/// These wrappers pass the index array straight to m_adxMAPort. The "2" variants return
		/// object[] instead of Array.
		/// </summary>
		private Array GetCurrentData(Array dataIndexes)
		{
			return m_adxMAPort.GetCurrentData(dataIndexes);
		}
		private object[] GetCurrentData2(Array dataIndexes)
		{
			return m_adxMAPort.GetCurrentData2(dataIndexes);
		}

		private Array GetModelParam(Array dataIndexes)
		{
			return m_adxMAPort.GetModelParam(dataIndexes);
		}

		private object[] GetModelParam2(Array dataIndexes)
		{
			return m_adxMAPort.GetModelParam2(dataIndexes);
		}

		public void SetModelParam(Array dataIndexes)
		{
			m_adxMAPort.SetModelParam(dataIndexes);
		}

		private void SetModelParam2(Array dataIndexes)
        {
			m_adxMAPort.SetModelParam2(dataIndexes);
		}

		private Array GetSysParam(Array dataIndexes)
		{
			return m_adxMAPort.GetSysParam(dataIndexes);
		}

		private void SetSysParam(Array dataIndexes)
		{
			m_adxMAPort.SetSysParam(dataIndexes);
		}

		/// <summary>
		/// Builds a one-based int Array holding the same indexes. For example, [7, 9] gives element
		/// 1 = 7 and element 2 = 9. Null or empty input returns null.
		/// </summary>
		private Array ConvertToSignalArrayIndexes(int[] indexes)
		{
			Array arrayIndexes = null;
			if ((indexes != null) && (indexes.Length > 0))
			{
				int[] lengths = {indexes.Length};
				int[] lowerBounds = {1};
				arrayIndexes = Array.CreateInstance(typeof(int), lengths, lowerBounds);

				for (int i = 0; i < indexes.Length; i++)
				{
					arrayIndexes.SetValue(indexes[i], i + 1);
				}
			}

			return arrayIndexes;
		}

		/// <summary>
		/// Builds an n-by-2 object array with both lower bounds at 1. Column 1 holds the indexes,
		/// and column 2 stays null for the get call to fill. Null or empty input returns null.
		/// </summary>
		private Array ConvertToParamGetIndexArray(int[] indexes)
		{
			Array arrayIndexes = null;
			if ((indexes != null) && (indexes.Length > 0))
			{
				int[] lengths = {indexes.Length, 2};
				int[] lowerBounds = {1, 1};
				arrayIndexes = Array.CreateInstance(typeof(object), lengths, lowerBounds);

				for (int i = 0; i < indexes.Length; i++)
				{
					arrayIndexes.SetValue(indexes[i], i + 1, 1);
				}
			}

			return arrayIndexes;
		}

		/// <summary>
		/// Same layout as the get array, with each value boxed into column 2 of its row. Returns
		/// null unless both arrays are non-empty and the same length.
		/// </summary>
		private Array ConvertToParamSetIndexArray(int[] indexes, double[] valueArray)
		{
			Array arrayIndexes = null;
			if ((indexes != null) && (indexes.Length > 0) &&
				(valueArray != null) && (valueArray.Length > 0) && (indexes.Length == valueArray.Length))
			{
				int[] lengths = {indexes.Length, 2};
				int[] lowerBounds = {1, 1};
				arrayIndexes = Array.CreateInstance(typeof(object), lengths, lowerBounds);

				for (int i = 0; i < indexes.Length; i++)
				{
					arrayIndexes.SetValue(indexes[i], i + 1, 1);
                    arrayIndexes.SetValue(valueArray[i], i + 1, 2);
				}
			}

			return arrayIndexes;
		}

		/// <summary>
		/// Expects a one-dimensional array with lower bound 1, reading elements 1 through Length
		/// into a zero-based double array. Null input returns null.
		/// </summary>
		private double[] ConvertToSignalDoubleVal(Array currentData)
		{
			double[] dblValArray = null;
			if (currentData != null)
			{
				dblValArray = new double[currentData.Length];

				for (int i = 0; i < dblValArray.Length; i++)
				{
					dblValArray[i] = Convert.ToDouble(currentData.GetValue(i+1));
				}
			}

			return dblValArray;
		}

		/// <summary>
		/// Reads column 2 of each row, taking the row count from dimension 0. The caller must pass
		/// a non-null two-column array with lower bounds of 1.
		/// </summary>
		private double[] ConvertToParamDoubleVal(Array currentData)
		{
			double[] dblValArray = new double[currentData.GetLength(0)];;
			for (int i = 0; i < dblValArray.Length; i++)
			{
				dblValArray[i] = System.Convert.ToDouble(currentData.GetValue(i+1, 2));
			}

			return dblValArray;
		}

		/// <summary>
		/// The order matters. ActivateChannels reloads channels only after the earlier steps have
		/// made their EnableAutoAddCh calls, and initial parameter values are read last, once every
		/// channel has been activated.
		/// </summary>
		private void SetMappingHandleList()
		{
			m_log?.LogMessage(LogLevel.VERBOSE, String.Format("Call {0}", System.Reflection.MethodBase.GetCurrentMethod().Name));

            m_log?.LogMessage(LogLevel.VERBOSE, "Calling SetSignals()");
			SetSignals();
			m_log?.LogMessage(LogLevel.VERBOSE, "After SetSignals()");

			m_log?.LogMessage(LogLevel.VERBOSE, "Calling SetParameters()");
			SetMappedParameters();
			m_log?.LogMessage(LogLevel.VERBOSE, "After SetParameters()");

            m_log?.LogMessage(LogLevel.VERBOSE, "Calling SetSystemParametersGet()");
			SetSystemParametersGet();
			m_log?.LogMessage(LogLevel.VERBOSE, "After SetSystemParametersGet()");

            m_log?.LogMessage(LogLevel.VERBOSE, "Calling SetSystemParametersSet()");
			SetSystemParametersSet();
			m_log?.LogMessage(LogLevel.VERBOSE, "After SetSystemParametersSet()");

            m_log?.LogMessage(LogLevel.VERBOSE, "Calling ActivateChannels()");
			ActivateChannels();
			m_log?.LogMessage(LogLevel.VERBOSE, "After ActivateChannels()");

            m_log?.LogMessage(LogLevel.VERBOSE, "Calling ReadParameters()");
			ReadMappedParameters();
			m_log?.LogMessage(LogLevel.VERBOSE, "After ReadParameters()");
		}

		/// <summary>
		/// Builds the signal index list sent to the target and the time-history list, then
		/// configures the GBM buffer when the time-history list has changed.
		/// </summary>
		private void SetSignals()
		{
			Array dataIndexesArray = null;
			int[] lengths;
			int[] lowerBounds = {1};
			Array timeHistoryDataIndexesArray = null;
			StringBuilder timeHistorySignals = new StringBuilder(64);
			List<SettingInfo> timeHistoryMaps = new List<SettingInfo>();
			int signalCount = 0;

			// Mapped signals fill the first slots and monitor signals the rest. Slots for String,
			// FloatArray and IntArray mappings are never set and stay 0. For example, mappings
			// [Float, String, Int] fill slots 1 and 3 and leave slot 2 at 0.
			lengths = new int[] {Config.MappedSignalsCount + m_monitorSignals.Count};
			dataIndexesArray = Array.CreateInstance(typeof(int), lengths, lowerBounds);

			if (Config.MappingSignals.Count > 0)
			{
				foreach (SettingInfo si in Config.MappingSignals)
				{
					// Each setting goes through CreateSettingInfo before its RemoteIndex is read
					// below.
					MainThreadHelper.CreateSettingInfo(ModelCore, si, SettingInfo.eRemoteType.Signal);

					switch (si.ChannelType)
					{
						case ChannelTypeEnum.String:
						case ChannelTypeEnum.FloatArray:
						case ChannelTypeEnum.IntArray:
							break;

						default:
							dataIndexesArray.SetValue(si.RemoteIndex, signalCount + 1);

                            // Numeric signal channels are enabled with true, while mapped
                            // parameters and model error items use false.
                            AutoAddChParser.EnableAutoAddCh(si.ChannelName, true);
							break;
					}

					// The counter advances for every mapping, including skipped array and string
					// types. This keeps slot positions aligned with the nowSet position that
					// ProcessSignalsToChannels uses on the returned data.
					signalCount++;

					// Time-history membership is independent of channel type, so array and string
					// signals can still be added here.
					if (si.TimeHistory)
						timeHistoryMaps.Add(si);
				}
			}

			// Monitor signals are appended after all mapped signals. ProcessSignalsToMonitors
			// relies on this order when it reads from position MappingSignals.Count onward.
			if (m_monitorSignals.Count > 0)
			{
				foreach (MonitorInfo monitorInfo in m_monitorSignals.Values)
				{
					SettingInfo si = monitorInfo.SettingInfo;
					MainThreadHelper.CreateSettingInfo(ModelCore, si, SettingInfo.eRemoteType.Signal);
					dataIndexesArray.SetValue(si.RemoteIndex, signalCount + 1);
					signalCount++;
				}
			}

			// Builds a one-based index array in list order, and a comma-separated name list that
			// uses the channel name or, without one, the full name with its commas removed so the
			// separator stays unambiguous.
			if (timeHistoryMaps.Count > 0)
			{
				int listIndex = 1;
				timeHistoryDataIndexesArray = Array.CreateInstance(typeof(int), new int[] {timeHistoryMaps.Count}, lowerBounds);
				foreach(SettingInfo si in timeHistoryMaps)
				{
					timeHistoryDataIndexesArray.SetValue(si.RemoteIndex, listIndex);	
					listIndex++;
					if (timeHistorySignals.Length > 0)
						timeHistorySignals.Append(",");

					if (si.ChannelName != String.Empty)
						timeHistorySignals.Append(si.ChannelName);
					else timeHistorySignals.Append(si.Name.Replace(",", ""));
				}
			}

            bool bUpdateTimeHistoryDataIndexs = false;
			if (dataIndexesArray.Length > 0)
			{
				try
				{
                    m_adxMAPort.DataIndexes = dataIndexesArray;

                    // The time-history indexes are sent only when the joined name list differs
                    // from the last one sent. An unchanged list therefore leaves both the port
                    // setting and the GBM buffer untouched. If no signals have time history, a
                    // null array and an empty string replace a previous non-empty list.
                    if (m_timeHistoryItems != timeHistorySignals.ToString())
                    {
                        m_adxMAPort.MonitorTHDataIndexes = timeHistoryDataIndexesArray;
                        m_timeHistoryItems = timeHistorySignals.ToString();
                        bUpdateTimeHistoryDataIndexs = true;
                    }
				}
				catch (Exception e)
				{
					m_log?.LogMessage(LogLevel.SEVERE, "Error initializing signals to receive from the target: " + e.Message);
					SetDriverStatus(MainForm.DriverStatus.DeviceError);
					throw e;
				}
			}

            // The previous buffer is terminated only when the list changed and a handle exists.
            // The message is logged only when Terminate reports success.
            if (bUpdateTimeHistoryDataIndexs &&
                m_gbmWrapper.GBMHandle > -1 && m_gbmWrapper.Terminate())
            {
				m_log?.LogMessage(LogLevel.COMMTRACE, "Released the previous CircleBuffer.");
            }

            if (!String.IsNullOrEmpty(m_timeHistoryItems))
            {
				m_log?.LogMessage(LogLevel.COMMTRACE, "CircleBuffer list: " + m_timeHistoryItems);
            }

            // A new buffer is configured only for a changed, non-empty list. A negative handle is
            // logged at ERROR level but does not stop setup.
            if (bUpdateTimeHistoryDataIndexs && !String.IsNullOrEmpty(m_timeHistoryItems))
			{
				int gbmHandle = this.m_gbmWrapper.Configure(m_timeHistoryItems, 1, Config.SamplingInterval, Config.MonitorTHDataDecimationCount, 60000);
				LogLevel msgLevel;
				if (gbmHandle < 0) msgLevel = LogLevel.ERROR;
				else msgLevel = LogLevel.COMMTRACE;
				m_log?.LogMessage(msgLevel, "GBM handle: " + gbmHandle.ToString());
			}
		}

		/// <summary>
		/// Only sets the auto-add state of numeric parameter channels. Their index list and initial
		/// values are handled later in ReadMappedParameters.
		/// </summary>
		private void SetMappedParameters()
		{
            foreach (MapInfo mInfo in Config.MappingParameters)
            {
                switch (mInfo.ChannelType)
                {
                    case ChannelTypeEnum.String:
                    case ChannelTypeEnum.FloatArray:
                    case ChannelTypeEnum.IntArray:
                        break;

                    default:
                        AutoAddChParser.EnableAutoAddCh(mInfo.ChannelName, false);
                        break;
                }
            }
        }

		/// <summary>
		/// Returns early with no mappings, leaving m_systemParametersGet as it was. Otherwise it
		/// rebuilds it as a one-based list sized by MappedSystemParametersGetCount.
		/// </summary>
		private void SetSystemParametersGet()
		{
			if (m_config.MappingSystemParametersGet.Count <= 0) return;

			int[] lowerBounds = {1};
			int[] lengths = {Config.MappedSystemParametersGetCount};
			m_systemParametersGet = Array.CreateInstance(typeof(object),
				lengths, lowerBounds);

			int i = 1;
			foreach(SettingInfo si in Config.MappingSystemParametersGet)
			{
				MainThreadHelper.CreateSettingInfo(ModelCore, si, SettingInfo.eRemoteType.SystemGet);
				switch (si.ChannelType)
				{
					case ChannelTypeEnum.String:
					case ChannelTypeEnum.FloatArray:
					case ChannelTypeEnum.IntArray:
						int baseIndex = si.RemoteIndex;
						for (int j = 0; j < si.Length; j++)
						{
							// A String, FloatArray or IntArray mapping takes Length consecutive
							// slots with consecutive remote indexes. For example, a string at
							// RemoteIndex 40 with Length 3 adds 40, 41 and 42.
							m_systemParametersGet.SetValue(baseIndex, i);
							baseIndex++;
							i++;
						}
						break;
					default:
						m_systemParametersGet.SetValue(si.RemoteIndex, i);
						i++;
                        // Only scalar system-get channels are enabled for auto-add.
                        AutoAddChParser.EnableAutoAddCh(si.ChannelName, true);
						break;
				}
			}
		}

		/// <summary>
		/// Allocates m_systemParametersSet as an n-by-2 array without filling it here. It then
		/// fetches the current target values of the system-set mappings and writes them to the RDB.
		/// </summary>
		private void SetSystemParametersSet()
		{
			if (m_config.MappingSystemParametersSet.Count <= 0) return;

			int[] lowerBounds = {1, 1};
			int[] lengths = {Config.MappedSystemParametersSetCount, 2};
			m_systemParametersSet = Array.CreateInstance(typeof(object),
				lengths, lowerBounds);

			// Get the handle list for system parameters
			int[] handleLengths = {Config.MappedSystemParametersSetCount};
			// This handle list gives each mapping exactly one slot, at its zero-based list
			// position plus 1.
			int[] handleLowerBounds = {1};
			Array dataIndexes = Array.CreateInstance(typeof(object),
				handleLengths, handleLowerBounds);
			for (int i = 0; i < Config.MappingSystemParametersSet.Count; i++)
			{
				MapInfo mInfo = Config.MappingSystemParametersSet[i];
				CreateMapInfo(mInfo, MapInfo.eRemoteType.SystemSet);
				dataIndexes.SetValue(mInfo.RemoteIndex, i + 1);
			}

			// Get the current values of the system parameters from the remote program and set in the RDB.
			if (!Config.IsVELBELIADist)
			{
				// This block is skipped when Config.IsVELBELIADist is set, so no initial values
				// are fetched or written then.
				try
				{
					Array currentData = GetSysParam(dataIndexes);
					if (currentData != null)
					{
						int j = 1;
						foreach (MapInfo mInfo in Config.MappingSystemParametersSet)
						{
							switch (mInfo.ChannelType)
							{
								case ChannelTypeEnum.String:
									mInfo.StringValue = "";
									for (int i = 0; i < mInfo.Length; i++)
									{
										double charValue = System.Convert.ToDouble(currentData.GetValue(j, 2));
										// Each character arrives as a double in column 2 and is
										// cast to ushort and then to char. A zero code ends the
										// string.
										if ((ushort)charValue == 0)
											break;
										mInfo.StringValue += ((char)(ushort)charValue).ToString();
										j++;
									}
									RDBAccess.Write(mInfo.RDBWriteHandle, mInfo.RDBFieldType, mInfo.StringValue);
									break;
								case ChannelTypeEnum.FloatArray:
								case ChannelTypeEnum.IntArray:
									// The existing buffer is reused and overwritten when its
									// length already matches, and replaced otherwise.
									if ((mInfo.ArrayValues == null) || mInfo.ArrayValues.Length != mInfo.Length)
										mInfo.ArrayValues = new double[mInfo.Length];
									for (int i = 0; i < mInfo.Length; i++)
									{
										double getVal = System.Convert.ToDouble(currentData.GetValue(j, 2));
										mInfo.ArrayValues[i] = getVal;
										j++;
									}
									double[] arrayValues = mInfo.ArrayValues;
									RDBAccess.Write(mInfo.RDBWriteHandle, mInfo.RDBFieldType, ref arrayValues, mInfo.ArrayValues.Length);
									break;
								default:
									double tmpVal = System.Convert.ToDouble(currentData.GetValue(j, 2));
									// Scalar values go through ConvertToRDBValue before being
									// stored on the mapping, and through ConvertToRDBWriteValue
									// before being written.
									mInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue(tmpVal);
									RDBAccess.Write(mInfo.RDBWriteHandle, mInfo.RDBFieldType, MainThreadHelper.ConvertToRDBWriteValue(mInfo.DoubleValue));
									j++;
                                    AutoAddChParser.EnableAutoAddCh(mInfo.ChannelName, false);
									break;
							}
						}
					}
				}
				catch (Exception e)
				{
					// A failed fetch or write marks the driver as DeviceError and rethrows, so
					// SetMappingHandleList stops at this step.
					m_log?.LogMessage(LogLevel.SEVERE,
						"Error getting initial system parameter values from the target and setting in the RDB: " + e.Message);
					SetDriverStatus(MainForm.DriverStatus.DeviceError);
					throw e;
				}
			}
		}

        /// <summary>
        /// Fetches the status handles, sets auto-add to false for every model error item, then
        /// reloads channels. Active channels are reloaded only when an auto-add parser exists,
        /// while read-only channels are always reloaded. The reload results are only logged.
        /// </summary>
        private void ActivateChannels()
        {
            double reloadResult = -1;

            int activeStHandle, readOnlyStHandle;
            AutoAddChParser.SetStatusHandles(out activeStHandle, out readOnlyStHandle);

            foreach (MapInfo mInfo in Config.ModelErrorItems)
            {
                AutoAddChParser.EnableAutoAddCh(mInfo.ChannelName, false);
            }

            if (m_autoAddParser != null)
            {
                reloadResult = AutoAddChParser.ReloadActiveChannels(activeStHandle, readOnlyStHandle);
				m_log?.LogMessage(LogLevel.COMMTRACE, "Reloaded active channels: " + reloadResult.ToString());
            }

            reloadResult = AutoAddChParser.ReloadReadOnlyChannels(activeStHandle, readOnlyStHandle);
			m_log?.LogMessage(LogLevel.COMMTRACE, "Reloaded read only channels: " + reloadResult.ToString());

			m_log?.LogMessage(LogLevel.COMMTRACE, "Activated Channels");
        }

        // Get the current values of the parameters from the remote program and set in the RDB.
        private void ReadMappedParameters()
		{
			m_log?.LogMessage(LogLevel.CALLTRACE, "SetParameters(): 1");
			// Returns when there are neither mapped nor monitored parameters. Otherwise it builds
			// an n-by-2 index array whose rows follow the same layout as the system-get list:
			// array and string mappings take Length rows, and monitors are appended last.
			if (m_config.MappingParameters.Count + m_monitorParameters.Count <= 0) return;

			m_log?.LogMessage(LogLevel.CALLTRACE, "SetParameters(): 2");
			int i = 1;
			int[] lowerBounds = {1, 1};
			int[] lengths = {Config.MappedParametersCount + m_monitorParameters.Count, 2};
			Array dataIndexes = Array.CreateInstance(typeof(object),
				lengths, lowerBounds);

			// Get the handle list for model parameters
			m_log?.LogMessage(LogLevel.CALLTRACE, "SetParameters(): 3");
			foreach(MapInfo mInfo in Config.MappingParameters)
			{
				// CreateMapInfo runs before RemoteIndex is read.
				CreateMapInfo(mInfo, MapInfo.eRemoteType.Parameter);
				switch (mInfo.ChannelType)
				{
					case ChannelTypeEnum.String:
					case ChannelTypeEnum.FloatArray:
					case ChannelTypeEnum.IntArray:
						int baseIndex = mInfo.RemoteIndex;
						for(int j = 0; j < mInfo.Length; j++)
						{
							dataIndexes.SetValue(baseIndex, i, 1);
							baseIndex++;
							i++;
						}
						break;
					default:
						dataIndexes.SetValue(mInfo.RemoteIndex, i, 1);
						i++;
						break;
				}
			}

			foreach(MonitorInfo monitorInfo in m_monitorParameters.Values)
			{
				SettingInfo si = monitorInfo.SettingInfo;
				CreateMapInfo(si, MapInfo.eRemoteType.Parameter);
				dataIndexes.SetValue(si.RemoteIndex, i, 1);
				i++;
			}

			m_log?.LogMessage(LogLevel.CALLTRACE, "SetParameters(): 4");
			// Get the current values of the parameters from the remote program and set in the RDB.
			if (!Config.IsVELBELIADist)
			{
				try
				{
					// The result is zero-based, so j starts at 0 while the index rows started at
					// 1. j advances by Length for each IntArray or FloatArray mapping so that
					// later scalars read the element matching their row. For example, [Float,
					// IntArray of Length 3, Float] reads currentData[0], then currentData[4].
					object[] currentData = GetModelParam2(dataIndexes); // zero based
					m_log?.LogMessage(LogLevel.CALLTRACE, "SetParameters(): 5");
					if (currentData != null)
					{
						m_log?.LogMessage(LogLevel.CALLTRACE, "SetParameters(): 6");
						int j = 0;
						foreach (MapInfo mInfo in Config.MappingParameters)
						{
							switch (mInfo.ChannelType)
							{
								case ChannelTypeEnum.String:
									mInfo.StringValue = "";
									for (int qq = 0; qq < mInfo.Length; qq++)
									{
										if (mInfo.FloatValue != null)
										{
											double charValue = System.Convert.ToDouble(mInfo.FloatValue);
											if ((ushort)charValue == 0)
												break;
											mInfo.StringValue += ((char)(ushort)charValue).ToString();
										}
										j++;
									}
									RDBAccess.Write(mInfo.RDBWriteHandle, mInfo.RDBFieldType, mInfo.StringValue);
									break;

								case ChannelTypeEnum.FloatArray:
								case ChannelTypeEnum.IntArray:
									if ((mInfo.ArrayValues == null) || mInfo.ArrayValues.Length != mInfo.Length)
										mInfo.ArrayValues = new double[mInfo.Length];
									for (int qq = 0; qq < mInfo.Length; qq++)
									{
										if (mInfo.FloatValue != null)
										{
											double getVal = System.Convert.ToDouble(mInfo.FloatValue);
											mInfo.ArrayValues[qq] = getVal;
										}
										j++;
									}
									double[] arrayValues = mInfo.ArrayValues;
									RDBAccess.Write(mInfo.RDBWriteHandle, mInfo.RDBFieldType, ref arrayValues, mInfo.ArrayValues.Length);
									break;

								default:
									// Only scalar mappings and monitors consume elements of
									// currentData here.
									UpdateModelDataToBaseValue(mInfo, currentData[j]);
									j++;
									break;
							}
						}

						// Monitor parameters follow every mapped entry, in the same dictionary
						// order used when their rows were added.
						foreach (MonitorInfo monitorInfo in m_monitorParameters.Values)
						{
							SettingInfo si = monitorInfo.SettingInfo;
							UpdateModelDataToBaseValue(si, currentData[j]);
							j++;
						}
					}
				}
				catch (Exception e)
				{
					m_log?.LogMessage(LogLevel.SEVERE,
						"Error getting initial parameter values from the target and setting in the RDB: " + e.Message);
					SetDriverStatus(MainForm.DriverStatus.DeviceError);
					throw e;
				}
			}
		}

        /// <summary>
        /// Runs the processing steps only when the run event, connection and running flags are all
        /// set and no reload is pending. The connection check comes first, so a lost target throws
        /// before any data exchange. The watchdog is reset only after every step completes without
        /// an exception. Any exception is logged and handled as an unexpected disconnect.
        /// </summary>
        private void timerMain_Tick(object sender, EventArgs e)
        {
            try
            {
                lock (m_runEventObject)
                {
                    if (m_bRunEvent && m_bRemoteConnected && m_bRunning)
                    {
                        if (!m_bRunning || ReloadRequired) return;

                        ProcessConnectionStatus();
                        ProcessSignals();
                        ProcessParameters();
                        ProcessChannelsToParameters();
                        ProcessSystemParametersGet();
                        ProcessSystemParametersSet();
                        ResetWatchdog();
                    }
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.SEVERE, "timerMain_Tick() - exception: " + ex.ToString());
                ProcessUnexpectedDisconnect();
            }
        }

		/// <summary>
		/// Queries the single system parameter found by "IsConnected" in a 1-by-2 array and throws
		/// when column 2 converts to false. The tick handler catches that exception and turns it
		/// into disconnect handling. A null value also converts to false.
		/// </summary>
		private void ProcessConnectionStatus()
		{
			int[] lowerBounds = {1, 1};
			int[] lengths = {1, 2};
			Array sysParamIndexes = Array.CreateInstance(typeof(object), lengths, lowerBounds);

			sysParamIndexes.SetValue(ModelBasicInfo.GetSystemParameterIndexFromString("IsConnected"), 1, 1);
			Array currentData;

			if (Convert.ToBoolean((currentData = GetSysParam(sysParamIndexes)).GetValue(1, 2)) == false)
				throw new InvalidOperationException("The target is not connected.");
		}

        /// <summary>
        /// Clearing m_bRemoteConnected stops later ticks from processing until the flag is set
        /// again. Exceptions are logged and swallowed because this runs inside the tick handler's
        /// catch block.
        /// </summary>
        private void ProcessUnexpectedDisconnect()
        {
            try
            {
                SetDriverStatus(MainForm.DriverStatus.DeviceError);
                m_bRemoteConnected = false;
                if (m_adxMAPort != null && m_adxMAPort.CheckModelInvalidTermination())
                {
                    OnConfirmSaveTargetInfoEvent(SaveTargetInfoErrorCode.InvalidTermination);
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.SEVERE, ex.ToString());
            }
        }

        /// <summary>
        /// Outside ExecMode.Run, this returns true without reading anything. Otherwise it reads one
        /// batch of signal values and distributes it to the channels, the monitors and any pending
        /// direct get.
        /// </summary>
        private bool ProcessSignals()
        {
			m_log?.LogMessage(LogLevel.CALLTRACE, "Call ProcessSignals()");

			if (ModelExecMode != ExecMode.Run) // not running
			{
				m_log?.LogMessage(LogLevel.CALLTRACE, "ProcessSignals(): 1");
				return true;
			}

            Array dataIndexes = null;
            SettingInfo getsi = null;

            // A pending direct get adds its RemoteIndex as one extra slot after a copy of the
            // current DataIndexes. For example, 5 mapped and monitor signals give a 6-slot array
            // with the direct index in slot 6. Clearing m_directGetMap means each request is
            // served only once. Without a pending request, dataIndexes stays null and null is
            // passed to GetCurrentData2.
            if (m_directGetMap != null)   // direct get channel
            {
                int[] lowerBounds = {1};
                int[] lengths = {Config.MappedSignalsCount + m_monitorSignals.Count + 1};
                Array orgDataIndexes = m_adxMAPort.DataIndexes;

                dataIndexes = Array.CreateInstance(typeof(int), lengths, lowerBounds);
                if (orgDataIndexes != null)
                    Array.Copy(orgDataIndexes, dataIndexes, orgDataIndexes.Length);
                dataIndexes.SetValue(m_directGetMap.RemoteIndex, dataIndexes.Length);

                getsi = m_directGetMap;
                m_directGetMap = null;
            }

            m_log?.LogMessage(LogLevel.CALLTRACE, "ProcessSignals(): 2");
            object[] currentData = null;
            // Get the current values of the signals from the remote program
            try
            {
				m_log?.LogMessage(LogLevel.CALLTRACE, "ProcessSignals(): 3 - Before GetCurrentData()");
                currentData = GetCurrentData2(dataIndexes);
				m_log?.LogMessage(LogLevel.CALLTRACE, "ProcessSignals(): 4 - After GetCurrentData()");
            }
            catch (Exception e)
            {
                m_log?.LogMessage(LogLevel.SEVERE, "Error getting signals from target: " + e.ToString());
                SetDriverStatus(MainForm.DriverStatus.DeviceError);
                throw e;
            }

            // Every successful read resets the status to DeviceOK, which clears an earlier
            // DeviceError.
            SetDriverStatus(MainForm.DriverStatus.DeviceOK);

            ProcessSignalsToChannels(currentData);
            ProcessSignalsToMonitors(currentData);
            ProcessSignalsToGetSignalChannel(currentData, getsi);

            currentData = null;

			m_log?.LogMessage(LogLevel.CALLTRACE, "Called ProcessSignals()");
            return true;
        }

        /// <summary>
        /// Hands each mapping the zero-based position matching its slot in the index list. It then
        /// raises UpdateDisplayChanged at most once per DISPLAY_UPDATE_MIN_TICKS interval of
        /// DateTime ticks (100 ns each), passing a snapshot array of the mappings.
        /// </summary>
        private bool ProcessSignalsToChannels(object[] currentData)
		{
			m_log?.LogMessage(LogLevel.CALLTRACE, "Call ProcessSignalsToChannels()");

            if (Config.MappingSignals.Count <= 0)
			{
				m_log?.LogMessage(LogLevel.CALLTRACE, "ProcessMappingSignals(): Config.MappingSignals.Count <= 0");
				return true;
			}

            int nowSet = 0;
			foreach (SettingInfo si in Config.MappingSignals)
			{
                SetSignalToChannelEachChannelType(currentData, nowSet, si);
                ++nowSet;
			}

			m_log?.LogMessage(LogLevel.CALLTRACE, "ProcessSignalsToChannels(): 1");

            if (DateTime.Now.Ticks - m_lastUpdateSignalsTicks > DISPLAY_UPDATE_MIN_TICKS)
            {
                // Copying the event into a local first means the null check and the call use the
                // same delegate.
                var ev = UpdateDisplayChanged;
                if (ev != null)
                {
                    var type = SettingInfo.eRemoteType.Signal;
                    MapInfo[] uss = Config.MappingSignals.ToArray();
                    ev(type, uss);
                }
                // The timestamp is updated even when there is no subscriber, so the throttle
                // interval still applies.
                m_lastUpdateSignalsTicks = DateTime.Now.Ticks;
            }

            m_log?.LogMessage(LogLevel.CALLTRACE, "Called ProcessSignalsToChannels()");
            return true;
        }

        /// <summary>
        /// Monitor values start right after the mapped signals. For example, with 3 mappings and 2
        /// monitors, it reads currentData[3] and [4]. If currentData holds fewer elements than
        /// mappings plus monitors, it returns false without updating any monitor.
        /// </summary>
        private bool ProcessSignalsToMonitors(object[] currentData)
		{
			m_log?.LogMessage(LogLevel.CALLTRACE, "Call ProcessSignalsToMonitors()");
			if (m_monitorSignals.Count <= 0)
			{
				m_log?.LogMessage(LogLevel.CALLTRACE, "ProcessSignalsToMonitors(): m_monitorSignals.Count <= 0");
				return true;
			}
			if (currentData.Length < Config.MappingSignals.Count + m_monitorSignals.Count)
			{
				m_log?.LogMessage(LogLevel.CALLTRACE, "ProcessSignalsToMonitors(): currentData.GetLength(0) < Config.MappingSignals.Count + m_monitorSignals.Count");
				return false;
			}

			int index = Config.MappingSignals.Count - 1;
			foreach (MonitorInfo monitorInfo in m_monitorSignals.Values)
			{
				index++;
				SettingInfo si = monitorInfo.SettingInfo;
				UpdateModelDataToBaseValue(si, currentData[index]);
			}

			m_log?.LogMessage(LogLevel.CALLTRACE, "Called ProcessSignalsToMonitors()");
			return true;
		}

        #endregion
    }
}

/*
 * Loads an XML relay configuration file into a RelayCfgInfo.RelayCfg object. Read and ReadDevice
 * both load the document and hand it to GetElements, which sends each recognised root child, by
 * name, to a Get...Elements helper; each helper builds entries and appends them to the lists the
 * configuration object exposes. Nested helpers such as GetRelayParameterElements and
 * GetActiveChannelElements are shared by several sections. After parsing, ReAssignRelaySignalId
 * renumbers signal IDs when any is negative, and ReadDevice also clears user-edited fields through
 * RemoveUserEdit. Unknown element names are ignored, numbers that fail TryParse leave the property
 * unchanged, and errors from loading the XML, from Enum.Parse or from back_color parsing propagate
 * as exceptions.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using NordaTec.TcNgi.Components.Common;
using NordaTec.TcNgi.Components.RelayCommon;

namespace NordaTec.TcNgi.Components.RelayCfgInfoFile
{
	/// <summary>
	/// リレー構成情報ファイル読込クラス
	/// </summary>
	internal class RelayCfgReader
	{
		/// <summary>
		/// ファイルのリレー構成情報を取得する
		/// </summary>
		/// <param name="filePath">パラメーターファイルのパス</param>
		/// <param name="version">バージョン情報</param>
		/// <param name="relaycfg">リレー構成情報</param>
		/// <returns>成功:0、旧バージョン:1</returns>
		internal int Read(string filePath, uint version, out RelayCfgInfo.RelayCfg relaycfg)
		{
			relaycfg = new RelayCfgInfo.RelayCfg();
			XmlDocument doc = new XmlDocument();
			// Load throws for a missing file or malformed XML, and nothing here catches that
			// exception.
			doc.Load(filePath);

			// GetElements returns 0 for the current version, 1 for an older file, or -1 for a
			// newer file marked enabled. Only -1 becomes an exception, so 1 reaches the caller as
			// the old-version status.
			int retval = GetElements(doc, relaycfg, version);
			if (retval < 0)
			{
				throw new FileVersionException("Relay configuration file version mismatch. :\n\"" + filePath + "\"");
			}
			// Renumbering runs after the whole parse, so any IDs it assigns follow the final list
			// order.
			ReAssignRelaySignalId(relaycfg);
			return retval;
		}

		/// <summary>
		/// リレーデバイス情報をファイルから読み込む
		/// </summary>
		/// <param name="filePath">パラメーターファイルのパス</param>
		/// <param name="version">バージョン情報</param>
		/// <returns>リレー構成情報</returns>
		internal RelayCfgInfo.RelayCfg ReadDevice(string filePath, uint version)
		{
			// ReadDevice uses the same loading and version check as Read and differs only in its
			// post-processing and in returning the object instead of a status.
			RelayCfgInfo.RelayCfg relaycfg = new RelayCfgInfo.RelayCfg();
			XmlDocument doc = new XmlDocument();
			doc.Load(filePath);

			int retval = GetElements(doc, relaycfg, version);
			if (retval < 0)
			{
				throw new FileVersionException("Relay configuration file version mismatch. :\n\"" + filePath + "\"");
			}
			ReAssignRelaySignalId(relaycfg);
			// This runs after renumbering, so signal IDs survive while the user-entered names,
			// relay control text and enable flags are cleared.
			RemoveUserEdit(relaycfg);
			return relaycfg;
		}

		#region private method

		/// <summary>
		/// 要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="relaycfg">リレー構成情報</param>
		/// <param name="version">バージョン情報</param>
		/// <returns>成功:0、旧バージョン:1、バージョン不一致:-1</returns>
		private int GetElements(XmlDocument doc, RelayCfgInfo.RelayCfg relaycfg, uint version)
		{
			// Starts at 0 (current version) and becomes 1 only when a version element parses to a
			// number below the expected one.
			int retval = 0;
			var rootElm = doc.DocumentElement;
			// Set by a newer version element, but acted on only in the enable branch, so it
			// matters only if an enable element comes after the version element.
			bool mismatch = false;

			// Children are handled in document order. If a section name appears twice, both copies
			// append to the same list, and a repeated scalar element overwrites the earlier value.
			foreach (XmlNode node in rootElm.ChildNodes)
			{
				if (node.Name == "version")
				{
					uint fileversion = 0;
					// Version text that is not an unsigned integer is ignored, which leaves
					// Version unchanged and the file treated as current.
					if (uint.TryParse(node.InnerText, out fileversion))
					{
						relaycfg.Version = fileversion;
						// Example with an expected version of 1: a file version of 2 sets
						// mismatch, 0 makes the result 1, and 1 continues as current.
						if (fileversion > version)
						{
							mismatch = true;
						}
						else if (fileversion < version)
						{
							retval = 1;
						}
						else
						{
							// 合致は処理継続
						}
					}
				}
				else if (node.Name == "enable")
				{
					bool enable = false;
					// bool.TryParse accepts only "true" or "false", in any case. Any other text
					// leaves enable false, which for a newer-version file leads to the early
					// successful return below.
					if (bool.TryParse(node.InnerText, out enable))
					{
						relaycfg.Enable = enable;
					}

					//バージョンが不一致でないときは処理継続
					if (!mismatch)
					{
						// Without a newer version, the enable flag is only stored and parsing goes
						// on to the next section.
						continue;
					}

					//バージョンが不一致かつパラメータファイルが有効の場合は読み込み失敗
					if (enable)
					{
						relaycfg = null;
						// Returning -1 makes both Read and ReadDevice throw FileVersionException.
						// A newer file that is disabled instead stops here with 0, and its later
						// sections are not parsed.
						return -1;
					}

					//バージョンが不一致かつパラメータファイルが無効の場合は、読み込みを終了して成功とする
					return 0;
				}
				else if (node.Name == "device_info")
				{
					// The helpers fill objects and lists taken from relaycfg rather than creating
					// new ones, so repeated sections accumulate.
					var relayDeviceInfo = relaycfg.RelayDeviceInfo;
					GetRelayDeviceElements(doc, node, relayDeviceInfo);
				}
				else if (node.Name == "relay_config_list")
				{
					var relayConfigList = relaycfg.RelayConfigList;
					GetRelayConfigElements(doc, node, relayConfigList);
				}
				else if (node.Name == "power_config_list")
				{
					var powerConfigList = relaycfg.PowerConfigList;
					GetPowerConfigElements(doc, node, powerConfigList);
				}
				else if (node.Name == "system_config_list")
				{
					var systemConfigList = relaycfg.SystemConfigList;
					GetSystemConfigElements(doc, node, systemConfigList);
				}
				else if (node.Name == "relay_status_list")
				{
					var relayStatusList = relaycfg.RelayStatusList;
					GetRelayStatusElements(doc, node, relayStatusList);
				}
				else if (node.Name == "ad7912unit_list")
				{
					var ad7912UnitList = relaycfg.AD7912UnitList;
					GetAD7912UnitElements(doc, node, ad7912UnitList);
				}
				else if (node.Name == "ad7912_90unit_list")
				{
					var ad7912_90UnitList = relaycfg.AD7912_90UnitList;
					GetAD7912_90UnitElements(doc, node, ad7912_90UnitList);
				}
			}

			// Reached when no enable element stopped the loop. A newer-version file with no enable
			// element after its version element therefore ends here with all its sections read.
			return retval;
		}

		/// <summary>
		/// RelayDeviceInfo要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="relayDeviceInfo">RelayDeviceInfo情報</param>
		private void GetRelayDeviceElements(XmlDocument doc, XmlNode node, RelayCfgInfo.RelayDeviceInfo relayDeviceInfo)
		{
			// Only board_id, logical_device_id and unit_device_id are read. A value that fails to
			// parse leaves the existing property unchanged.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "board_id")
				{
					int boardID = 0;
					if (int.TryParse(childNode.InnerText, out boardID))
					{
						relayDeviceInfo.BoardID = boardID;
					}
				}
				else if (childNode.Name == "logical_device_id")
				{
					ushort logicalDeviceID = 0;
					// Logical and unit device IDs must fit a ushort (0–65535); a value such as
					// 70000 fails TryParse and is skipped.
					if (ushort.TryParse(childNode.InnerText, out logicalDeviceID))
					{
						relayDeviceInfo.LogicalDeviceID = logicalDeviceID;
					}
				}
				else if (childNode.Name == "unit_device_id")
				{
					ushort unitDeviceID = 0;
					if (ushort.TryParse(childNode.InnerText, out unitDeviceID))
					{
						relayDeviceInfo.UnitDeviceID = unitDeviceID;
					}
				}
			}
		}

		/// <summary>
		/// RelayConfig要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="relayConfigList">リレー制御情報リスト</param>
		private void GetRelayConfigElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.RelayConfigInfo> relayConfigList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "relay_config_info")
				{
					// Each relay_config_info becomes a new entry, which is added even when none of
					// its child elements are recognised.
					var relayConfigInfo = new RelayCfgInfo.RelayConfigInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "enable")
						{
							bool enable = false;
							if (bool.TryParse(element.InnerText, out enable))
							{
								relayConfigInfo.Enable = enable;
							}
						}
						else if (element.Name == "signal_name")
						{
							relayConfigInfo.SignalName = element.InnerText;
						}
						else if (element.Name == "signal_id")
						{
							int signalId = 0;
							// A missing or non-integer signal_id leaves the entry's SignalID
							// unchanged. Any negative value later triggers full renumbering in
							// ReAssignRelaySignalId.
							if (int.TryParse(element.InnerText, out signalId))
							{
								relayConfigInfo.SignalID = signalId;
							}
						}
						else if (element.Name == "if_signal_name")
						{
							relayConfigInfo.IFSignalName = element.InnerText;
						}
						else if (element.Name == "externaldevice_name")
						{
							relayConfigInfo.ExternalDeviceName = element.InnerText;
						}
						else if (element.Name == "physicalio_name")
						{
							relayConfigInfo.PhysicalIOName = element.InnerText;
						}
						else if (element.Name == "relay_control")
						{
							relayConfigInfo.RelayControl = element.InnerText;
						}
						else if (element.Name == "switch_parameter_list")
						{
							var switchParameterList = relayConfigInfo.SwitchParameterList;
							GetSwitchParameterElements(doc, element, switchParameterList);
						}
						else if (element.Name == "relay_config_parameter_list")
						{
							var relayConfigParameterList = relayConfigInfo.RelayConfigParameterList;
							GetRelayConfigParameterElements(doc, element, relayConfigParameterList);
						}
						else if (element.Name == "back_color")
						{
							// Unlike the other numeric fields, back_color uses int.Parse, so empty
							// or non-numeric text throws FormatException out of Read or
							// ReadDevice.
							relayConfigInfo.BackColor = int.Parse(element.InnerText);
						}
					}
					relayConfigList.Add(relayConfigInfo);
				}
			}
		}

		/// <summary>
		/// SwitchParameter要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="switchParameterList">スイッチ制御情報リスト</param>
		private void GetSwitchParameterElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.SwitchParameterInfo> switchParameterList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "switch_parameter_info")
				{
					// Each switch_parameter_info yields one entry built from index and value. Any
					// other child element is ignored.
					var swtichparameterinfo = new RelayCfgInfo.SwitchParameterInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "index")
						{
							int index = 0;
							if (int.TryParse(element.InnerText, out index))
							{
								swtichparameterinfo.Index = index;
							}
						}
						else if (element.Name == "value")
						{
							int value = 0;
							if (int.TryParse(element.InnerText, out value))
							{
								swtichparameterinfo.Value = value;
							}
						}
					}
					switchParameterList.Add(swtichparameterinfo);
				}
			}
		}
		/// <summary>
		/// RelayConfigParameter要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="relayConfigParameterList">リレー制御パラメータ情報リスト</param>
		private void GetRelayConfigParameterElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.RelayConfigParameterInfo> relayConfigParameterList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "relay_config_parameter_info")
				{
					var relayConfigParameterInfo = new RelayCfgInfo.RelayConfigParameterInfo();

					// リレーパラメータ情報取得
					GetRelayParameterElements(doc, childNode, relayConfigParameterInfo);

					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "if_signal_name")
						{
							relayConfigParameterInfo.IFSignalName = element.InnerText;
						}
						else if (element.Name == "relay0_label")
						{
							relayConfigParameterInfo.Relay0Label = element.InnerText;
						}
						else if (element.Name == "relay1_label")
						{
							relayConfigParameterInfo.Relay1Label = element.InnerText;
						}
						else if (element.Name == "relay_type")
						{
							// Plain DIG_IN is refined by channel. For example, channel_id 14 with
							// relay_type DIG_IN gives RelayType.DIG_IN_14, while channel 5 stays
							// DIG_IN.
							if (element.InnerText == RelayType.DIG_IN.ToString())
							{
								// リレータイプが"DIG_IN"の場合
								// チャネル番号から、詳細な制御種別を設定する
								switch (relayConfigParameterInfo.ChannelID)
								{
									// DI-13,14,15チャネルの場合
									case 13:
										relayConfigParameterInfo.RelayType = RelayType.DIG_IN_13;
										break;
									case 14:
										relayConfigParameterInfo.RelayType = RelayType.DIG_IN_14;
										break;
									case 15:
										relayConfigParameterInfo.RelayType = RelayType.DIG_IN_15;
										break;
									// DI-0～12の場合はリレー制御情報に記述されているRelayTypeをそのまま設定する
									default:
										relayConfigParameterInfo.RelayType = RelayType.DIG_IN;
										break;
								}
							}
							else
							{
								// リレータイプが"DIG_IN"以外の場合はそのまま割りつける
								RelayType relayType = RelayType.UNKNOWN;
								EnumRelay.RelayTypeTryParse(element.InnerText, out relayType);
								relayConfigParameterInfo.RelayType = relayType;
							}
						}
					}
					relayConfigParameterList.Add(relayConfigParameterInfo);
				}
			}
		}

		/// <summary>
		/// PowerConfig要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="powerConfigList">ゲインバイアス制御情報リスト</param>
		private void GetPowerConfigElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.PowerConfigInfo> powerConfigList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "power_config_info")
				{
					// Each power_config_info yields an entry with an enable flag, a name and a
					// list of parameter entries.
					var powerConfigInfo = new RelayCfgInfo.PowerConfigInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "enable")
						{
							bool enable = false;
							if (bool.TryParse(element.InnerText, out enable))
							{
								powerConfigInfo.Enable = enable;
							}
						}
						else if (element.Name == "name")
						{
							powerConfigInfo.Name = element.InnerText;
						}
						else if (element.Name == "power_config_parameter_list")
						{
							var powerConfigParameterList = powerConfigInfo.PowerConfigParameterList;
							GetPowerConfigParameterElements(doc, element, powerConfigParameterList);
						}
					}
					powerConfigList.Add(powerConfigInfo);
				}
			}
		}

		/// <summary>
		/// PowerConfigParameter要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="powerConfigParameterList">ゲインバイアス制御パラメータ情報リスト</param>
		private void GetPowerConfigParameterElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.PowerConfigParameterInfo> powerConfigParameterList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "power_config_parameter_info")
				{
					var powerConfigParameterInfo = new RelayCfgInfo.PowerConfigParameterInfo();
					// Power parameter entries hold only the common fields that
					// GetRelayParameterElements reads: device, unit, slot, channel and parameter
					// index.
					GetRelayParameterElements(doc, childNode, powerConfigParameterInfo);
					powerConfigParameterList.Add(powerConfigParameterInfo);
				}
			}
		}

		/// <summary>
		/// SystemConfig要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="systemConfigList">システム制御情報リスト</param>
		private void GetSystemConfigElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.SystemConfigInfo> systemConfigList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "system_config_info")
				{
					// Each system_config_info has the same shape as a power entry: enable, name
					// and a list of common parameter entries.
					var systemConfigInfo = new RelayCfgInfo.SystemConfigInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "enable")
						{
							bool enable = false;
							if (bool.TryParse(element.InnerText, out enable))
							{
								systemConfigInfo.Enable = enable;
							}
						}
						else if (element.Name == "name")
						{
							systemConfigInfo.Name = element.InnerText;
						}
						else if (element.Name == "system_config_parameter_list")
						{
							var systemConfigParameterList = systemConfigInfo.SystemConfigParameterList;
							GetSystemConfigParameterElements(doc, element, systemConfigParameterList);
						}
					}
					systemConfigList.Add(systemConfigInfo);
				}
			}
		}

		/// <summary>
		/// SystemConfigParameter要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="systemConfigParameterList">システム制御パラメータ情報リスト</param>
		private void GetSystemConfigParameterElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.SystemConfigParameterInfo> systemConfigParameterList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "system_config_parameter_info")
				{
					var systemConfigParameterInfo = new RelayCfgInfo.SystemConfigParameterInfo();
					GetRelayParameterElements(doc, childNode, systemConfigParameterInfo);
					systemConfigParameterList.Add(systemConfigParameterInfo);
				}
			}
		}

		/// <summary>
		/// RelayParameter要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="relayParameterInfo">リレーパラメータ情報</param>
		private void GetRelayParameterElements(XmlDocument doc, XmlNode node, RelayCfgInfo.RelayParameterInfo relayParameterInfo)
		{
			// Shared by the relay, power and system parameter entries. Numeric fields that fail to
			// parse keep their previous value.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "device_type")
				{
					// Enum.Parse is case-sensitive here and throws ArgumentException for empty
					// text or a name not in RelayDeviceType, which aborts the whole read. It also
					// accepts numeric text.
					relayParameterInfo.DeviceType = (RelayDeviceType)Enum.Parse(typeof(RelayDeviceType), childNode.InnerText);
				}
				else if (childNode.Name == "device_name")
				{
					relayParameterInfo.DeviceName = childNode.InnerText;
				}
				else if (childNode.Name == "unit_id")
				{
					int unitID = 0;
					if (int.TryParse(childNode.InnerText, out unitID))
					{
						relayParameterInfo.UnitID = unitID;
					}
				}
				else if (childNode.Name == "unit_name")
				{
					relayParameterInfo.UnitName = childNode.InnerText;
				}
				else if (childNode.Name == "slot_id")
				{
					int slotID = 0;
					if (int.TryParse(childNode.InnerText, out slotID))
					{
						relayParameterInfo.SlotID = slotID;
					}
				}
				else if (childNode.Name == "slot_name")
				{
					relayParameterInfo.SlotName = childNode.InnerText;
				}
				else if (childNode.Name == "channel_id")
				{
					int channelID = 0;
					if (int.TryParse(childNode.InnerText, out channelID))
					{
						relayParameterInfo.ChannelID = channelID;
					}
				}
				else if (childNode.Name == "channel_name")
				{
					relayParameterInfo.ChannelName = childNode.InnerText;
				}
				else if (childNode.Name == "parameter_index")
				{
					int parameterIndex = 0;
					if (int.TryParse(childNode.InnerText, out parameterIndex))
					{
						relayParameterInfo.ParameterIndex = parameterIndex;
					}
				}
			}
		}

		/// <summary>
		/// RelayStatus要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="relayStatusList">リレー信号情報リスト</param>
		private void GetRelayStatusElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.RelayStatusInfo> relayStatusList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "relay_status_info")
				{
					// Each relay_status_info yields an entry with an enable flag, a device type, a
					// device name and its list of signals.
					var relayStatusInfo = new RelayCfgInfo.RelayStatusInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "enable")
						{
							bool enable = false;
							if (bool.TryParse(element.InnerText, out enable))
							{
								relayStatusInfo.Enable = enable;
							}
						}
						else if (element.Name == "device_type")
						{
							// This is the same strict Enum.Parse as in GetRelayParameterElements,
							// so an unknown device type here also aborts the read.
							relayStatusInfo.DeviceType = (RelayDeviceType)Enum.Parse(typeof(RelayDeviceType), element.InnerText);
						}
						else if (element.Name == "device_name")
						{
							relayStatusInfo.DeviceName = element.InnerText;
						}
						else if (element.Name == "relay_signal_list")
						{
							var relaySignalList = relayStatusInfo.RelaySignalList;
							GetRelaySignalElements(doc, element, relaySignalList);
						}
					}
					relayStatusList.Add(relayStatusInfo);
				}
			}
		}

		/// <summary>
		/// RelaySignal要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="relaySignalList">リレーステータス情報リスト</param>
		private void GetRelaySignalElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.RelaySignalInfo> relaySignalList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "relay_signal_info")
				{
					var relaySignalInfo = new RelayCfgInfo.RelaySignalInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "index")
						{
							int index = 0;
							if (int.TryParse(element.InnerText, out index))
							{
								relaySignalInfo.Index = index;
							}
						}
						else if (element.Name == "name")
						{
							relaySignalInfo.Name = element.InnerText;
						}
						else if (element.Name == "width")
						{
							int width = 0;
							if (int.TryParse(element.InnerText, out width))
							{
								relaySignalInfo.Width = width;
							}
						}
						else if (element.Name == "data_type")
						{
							// data_type is stored as raw text without being checked.
							relaySignalInfo.DataType = element.InnerText;
						}
					}
					relaySignalList.Add(relaySignalInfo);
				}
			}
		}

		/// <summary>
		/// AD7912Unit要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="ad7912UnitList">AD7912ユニット情報リスト</param>
		private void GetAD7912UnitElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.AD7912UnitInfo> ad7912UnitList)
		{
			// An AD7912 unit holds an ID, an active-channel description and a list of slots, and
			// each slot has its own active-channel description.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "ad7912unit_info")
				{
					var ad7912UnitInfo = new RelayCfgInfo.AD7912UnitInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "id")
						{
							int id = 0;
							if (int.TryParse(element.InnerText, out id))
							{
								ad7912UnitInfo.ID = id;
							}
						}
						else if (element.Name == "active_channel_info")
						{
							var activeChannelInfo = ad7912UnitInfo.ActiveChannelInfo;
							GetActiveChannelElements(doc, element, activeChannelInfo);
						}
						else if (element.Name == "ad7912slot_list")
						{
							var ad7912SlotList = ad7912UnitInfo.AD7912SlotList;
							GetAD7912SlotElements(doc, element, ad7912SlotList);
						}
					}
					ad7912UnitList.Add(ad7912UnitInfo);
				}
			}
		}

		/// <summary>
		/// AD7912Slot要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="ad7912SlotList">AD7912スロット情報リスト</param>
		private void GetAD7912SlotElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.AD7912SlotInfo> ad7912SlotList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "ad7912slot_info")
				{
					var ad7912SlotInfo = new RelayCfgInfo.AD7912SlotInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "id")
						{
							int id = 0;
							if (int.TryParse(element.InnerText, out id))
							{
								ad7912SlotInfo.ID = id;
							}
						}
						else if (element.Name == "active_channel_info")
						{
							var activeChannelInfo = ad7912SlotInfo.ActiveChannelInfo;
							GetActiveChannelElements(doc, element, activeChannelInfo);
						}
					}
					ad7912SlotList.Add(ad7912SlotInfo);
				}
			}
		}


		/// <summary>
		/// AD7912_90Unit要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="ad7912_90UnitList">AD7912Ⅱユニット情報リスト</param>
		private void GetAD7912_90UnitElements(XmlDocument doc, XmlNode node, List<RelayCfgInfo.AD7912_90UnitInfo> ad7912_90UnitList)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "ad7912_90unit_info")
				{
					// This variant holds an ID and an active-channel description but no slot list.
					var ad7912_90UnitInfo = new RelayCfgInfo.AD7912_90UnitInfo();
					foreach (XmlNode element in childNode.ChildNodes)
					{
						if (element.Name == "id")
						{
							int id = 0;
							if (int.TryParse(element.InnerText, out id))
							{
								ad7912_90UnitInfo.ID = id;
							}
						}
						else if (element.Name == "active_channel_info")
						{
							var activeChannelInfo = ad7912_90UnitInfo.ActiveChannelInfo;
							GetActiveChannelElements(doc, element, activeChannelInfo);
						}
					}
					ad7912_90UnitList.Add(ad7912_90UnitInfo);
				}
			}
		}

		/// <summary>
		/// ActiveChannelInfo要素を取得する
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="node">ノード</param>
		/// <param name="activeChannelInfo">アクティブチャネル情報</param>
		private void GetActiveChannelElements(XmlDocument doc, XmlNode node, RelayCfgInfo.ActiveChannelInfo activeChannelInfo)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				// count is stored as given and is never compared with the number of entries in
				// number_list.
				if (childNode.Name == "count")
				{
					int count = 0;
					if (int.TryParse(childNode.InnerText, out count))
					{
						activeChannelInfo.Count = count;
					}
				}
				else if (childNode.Name == "number_list")
				{
					// Numbers are appended to the existing list, so two number_list elements under
					// one node combine.
					var numberList = activeChannelInfo.NumberList;
					// The text is stripped of leading and trailing commas and split on commas, and
					// empty or non-numeric pieces are dropped. For example, ",1,2,,3," adds 1, 2
					// and 3.
					string[] strNumberList = childNode.InnerText.Trim(new Char[] { ',' }).Split(new Char[] { ',' });
					foreach (string strNumber in strNumberList)
					{
						int number = 0;
						if (int.TryParse(strNumber, out number))
						{
							numberList.Add(number);
						}
					}
				}
			}
		}

		/// <summary>
		/// リレー制御情報のSignalIDを再割付けする
		/// </summary>
		/// <param name="relaycfg">リレー構成情報</param>
		private void ReAssignRelaySignalId(RelayCfgInfo.RelayCfg relaycfg)
		{
			// Renumbering is all-or-nothing. A single negative SignalID resets every entry to its
			// list position, so IDs 5, -1, 7 become 0, 1, 2. If none is negative, the IDs from the
			// file stay as they are, duplicates included.
			var relayConfigList = relaycfg.RelayConfigList;
			foreach (var relayConfig in relayConfigList)
			{
				if (relayConfig.SignalID < 0)
				{
					for (int i = 0; i < relayConfigList.Count; i++)
					{
						relaycfg.RelayConfigList[i].SignalID = i;
					}
					// One renumbering covers the whole list, so the search stops after it.
					break;
				}
			}
		}

		/// <summary>
		/// 読んだリレー構成情報をデフォルトに戻す
		/// </summary>
		/// <param name="relaycfg">リレー構成情報</param>
		private void RemoveUserEdit(RelayCfgInfo.RelayCfg relaycfg)
		{
			// Only these four fields are reset. IFSignalName, PhysicalIOName, BackColor, SignalID
			// and the nested parameter lists keep the values read from the file.
			foreach (var relayConfig in relaycfg.RelayConfigList)
			{
				relayConfig.SignalName = string.Empty;
				relayConfig.ExternalDeviceName = string.Empty;
				relayConfig.RelayControl = string.Empty;
				relayConfig.Enable = false;
			}
		}
		#endregion
	}
}

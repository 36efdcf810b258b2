/*
 * Turns a RelayCfg object tree into an XML file whose root element is "relaycfg". Write builds an
 * empty document with its declaration and root, SetElements fills the root, and doc.Save writes
 * the result to disk. SetElements writes three header values, then the device_info block, then six
 * lists. Each list is written as a "<name>_count" element followed by a "<name>_list" container,
 * and a per-list helper fills the container, recursing the same way into nested lists. Leaf values
 * go through AppendElement. Shared blocks are written by SetRelayParameterElements (nine parameter
 * fields) and SetActiveChannelElements (active channel data).
 */
using System;
using System.Collections.Generic;
using System.Xml;
using NordaTec.TcNgi.Components.RelayCfgInfo;

namespace NordaTec.TcNgi.Components.RelayCfgInfoFile
{
    /// <summary>
    /// Has no fields, so each Write call works only on the document it creates and nothing carries
    /// over between calls.
    /// </summary>
    class RelayCfgWriter
    {
        /// <summary>
        /// Always returns 0 when it reaches the end. Failures in building or saving, such as an
        /// unwritable path or a null list in relaycfg, surface as exceptions rather than as a
        /// return code. An existing file at filePath is replaced.
        /// </summary>
        internal int Write(string filePath, RelayCfg relaycfg, uint version)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root = doc.CreateElement("relaycfg");
            // The declaration is appended before the root because XmlDocument requires it to be
            // the document's first node; reversing these two appends would throw.
            doc.AppendChild(dec);
            doc.AppendChild(root);

            // SetElements finds the root through doc.DocumentElement, so the root must already be
            // attached at this point or it would get null.
            SetElements(doc, relaycfg, version);

            // Save picks the output encoding from the UTF-8 declaration added above, so the bytes
            // on disk match what the header says.
            doc.Save(filePath);
            return 0;
        }

        private void SetElements(XmlDocument doc, RelayCfg relaycfg, uint version)
        {
            // This is the "relaycfg" element created in Write; every top-level child below is
            // appended to it in the order written here, and that order fixes the file layout.
            XmlElement root = doc.DocumentElement;
            XmlElement element = null;
            AppendElement(doc, root, "version", version.ToString());
            // Uses local time formatted with the current culture, so the text of this element
            // differs between machines with different regional settings. Anything parsing it back
            // has to use the same culture.
            AppendElement(doc, root, "date", DateTime.Now.ToString());
            AppendElement(doc, root, "enable", relaycfg.Enable.ToString());

            // device_info
            RelayDeviceInfo relayDeviceInfo = relaycfg.RelayDeviceInfo;
            // The container is attached to the root before it is filled, so it sits directly after
            // "enable" in document order.
            element = doc.CreateElement("device_info");
            root.AppendChild(element);
            SetRelayDeviceElements(doc, element, relayDeviceInfo);

            // relay_config_list
            List<RelayConfigInfo> relayConfigList = relaycfg.RelayConfigList;
            // Each list is written as a count element followed by its container. The count is
            // taken from the same list the helper iterates, so it always equals the number of item
            // elements written. An empty list yields "0" and an empty container.
            AppendElement(doc, root, "relay_config_count", relayConfigList.Count.ToString());
            element = doc.CreateElement("relay_config_list");
            root.AppendChild(element);
            SetRelayConfigElements(doc, element, relayConfigList);

            // power_config_list
            List<PowerConfigInfo> powerConfigList = relaycfg.PowerConfigList;
            AppendElement(doc, root, "power_config_count", powerConfigList.Count.ToString());
            element = doc.CreateElement("power_config_list");
            root.AppendChild(element);
            SetPowerConfigElements(doc, element, powerConfigList);

            // system_config_list
            List<SystemConfigInfo> systemConfigList = relaycfg.SystemConfigList;
            AppendElement(doc, root, "system_config_count", systemConfigList.Count.ToString());
            element = doc.CreateElement("system_config_list");
            root.AppendChild(element);
            SetSystemConfigElements(doc, element, systemConfigList);

            // relay_status_list
            List<RelayStatusInfo> relayStatusList = relaycfg.RelayStatusList;
            AppendElement(doc, root, "relay_status_count", relayStatusList.Count.ToString());
            element = doc.CreateElement("relay_status_list");
            root.AppendChild(element);
            SetRelayStatusElements(doc, element, relayStatusList);

            // ad7912unit_list
            List<AD7912UnitInfo> ad7912UnitList = relaycfg.AD7912UnitList;
            AppendElement(doc, root, "ad7912unit_count", ad7912UnitList.Count.ToString());
            element = doc.CreateElement("ad7912unit_list");
            root.AppendChild(element);
            SetAD7912UnitElements(doc, element, ad7912UnitList);

            // ad7912_90unit_list
            List<AD7912_90UnitInfo> ad7912_90UnitList = relaycfg.AD7912_90UnitList;
            AppendElement(doc, root, "ad7912_90unit_count", ad7912_90UnitList.Count.ToString());
            element = doc.CreateElement("ad7912_90unit_list");
            root.AppendChild(element);
            SetAD7912_90UnitElements(doc, element, ad7912_90UnitList);
        }

        /// <summary>
        /// Writes one relay_config_info element per entry. Each one holds seven scalar fields, then
        /// two nested count-and-list pairs, then back_color last.
        /// </summary>
        private void SetRelayConfigElements(XmlDocument doc, XmlElement element, List<RelayConfigInfo> relayConfigList)
        {
            // Entries are written in list order, so the list order in the object tree is the order
            // in the file.
            foreach(var relayConfig in relayConfigList)
            {
                XmlElement relayConfigElement = doc.CreateElement("relay_config_info");
                element.AppendChild(relayConfigElement);
                XmlElement subElement = null;
                AppendElement(doc, relayConfigElement, "enable", relayConfig.Enable.ToString());
                AppendElement(doc, relayConfigElement, "signal_name", relayConfig.SignalName);
                AppendElement(doc, relayConfigElement, "signal_id", relayConfig.SignalID.ToString());
                AppendElement(doc, relayConfigElement, "if_signal_name", relayConfig.IFSignalName);
                AppendElement(doc, relayConfigElement, "externaldevice_name", relayConfig.ExternalDeviceName);
                AppendElement(doc, relayConfigElement, "physicalio_name", relayConfig.PhysicalIOName);
                AppendElement(doc, relayConfigElement, "relay_control", relayConfig.RelayControl);

                // switch_parameter_list
                List<SwitchParameterInfo> switchParameterList = relayConfig.SwitchParameterList;
                // The nested lists follow the same count-then-container pattern as the top level,
                // but live inside the relay_config_info element rather than under the root.
                AppendElement(doc, relayConfigElement, "switch_parameter_count", switchParameterList.Count.ToString());
                subElement = doc.CreateElement("switch_parameter_list");
                relayConfigElement.AppendChild(subElement);
                SetSwitchParameterElements(doc, subElement, switchParameterList);

                // relay_config_parameter_list
                List<RelayConfigParameterInfo> relayConfigParameterList = relayConfig.RelayConfigParameterList;
                AppendElement(doc, relayConfigElement, "relay_config_parameter_count", relayConfigParameterList.Count.ToString());
                subElement = doc.CreateElement("relay_config_parameter_list");
                relayConfigElement.AppendChild(subElement);
                SetRelayConfigParameterElements(doc, subElement, relayConfigParameterList);

                // back_color is appended after both nested lists, making it the final child of
                // each relay_config_info element.
                AppendElement(doc, relayConfigElement, "back_color", relayConfig.BackColor.ToString());
            }
        }

        /// <summary>
        /// Each switch_parameter_info holds just an index and a value, written as ToString text of
        /// the two properties.
        /// </summary>
        private void SetSwitchParameterElements(XmlDocument doc, XmlElement element, List<SwitchParameterInfo> switchParameterList)
        {
            foreach(var switchParameter in switchParameterList)
            {
                XmlElement switchParameterElement = doc.CreateElement("switch_parameter_info");
                element.AppendChild(switchParameterElement);
                AppendElement(doc, switchParameterElement, "index", switchParameter.Index.ToString());
                AppendElement(doc, switchParameterElement, "value", switchParameter.Value.ToString());
            }
        }

        /// <summary>
        /// Each relay_config_parameter_info gets the nine shared fields from
        /// SetRelayParameterElements first, followed by four relay-specific fields.
        /// </summary>
        private void SetRelayConfigParameterElements(XmlDocument doc, XmlElement element, List<RelayConfigParameterInfo> relayConfigParameterList)
        {
            foreach (var relayConfigParameter in relayConfigParameterList)
            {
                XmlElement relayConfigParameterElement = doc.CreateElement("relay_config_parameter_info");
                element.AppendChild(relayConfigParameterElement);
                // relayConfigParameter is accepted where a RelayParameterInfo is expected. The
                // shared fields therefore come first inside the element, ahead of if_signal_name
                // and the relay labels.
                SetRelayParameterElements(doc, relayConfigParameterElement, relayConfigParameter);
                AppendElement(doc, relayConfigParameterElement, "if_signal_name", relayConfigParameter.IFSignalName);
                AppendElement(doc, relayConfigParameterElement, "relay0_label", relayConfigParameter.Relay0Label);
                AppendElement(doc, relayConfigParameterElement, "relay1_label", relayConfigParameter.Relay1Label);
                AppendElement(doc, relayConfigParameterElement, "relay_type", relayConfigParameter.RelayType.ToString());
            }
        }

        /// <summary>
        /// Mirrors the relay config writer for power entries: enable and name, then a nested count
        /// and parameter list.
        /// </summary>
        private void SetPowerConfigElements(XmlDocument doc, XmlElement element, List<PowerConfigInfo> powerConfigList)
        {
            foreach (var powerConfig in powerConfigList)
            {
                XmlElement powerConfigElement = doc.CreateElement("power_config_info");
                element.AppendChild(powerConfigElement);
                AppendElement(doc, powerConfigElement, "enable", powerConfig.Enable.ToString());
                AppendElement(doc, powerConfigElement, "name", powerConfig.Name);

                // power_config_parameter_list
                List<PowerConfigParameterInfo> powerConfigParameterList = powerConfig.PowerConfigParameterList;
                AppendElement(doc, powerConfigElement, "power_config_parameter_count", powerConfigParameterList.Count.ToString());
                XmlElement subElement = doc.CreateElement("power_config_parameter_list");
                powerConfigElement.AppendChild(subElement);
                SetPowerConfigParameterElements(doc, subElement, powerConfigParameterList);
            }
        }

        /// <summary>
        /// Power parameters carry no fields of their own here; each element holds only the nine
        /// shared fields.
        /// </summary>
        private void SetPowerConfigParameterElements(XmlDocument doc, XmlElement element, List<PowerConfigParameterInfo> powerConfigParameterList)
        {
            foreach (var powerConfigParameter in powerConfigParameterList)
            {
                XmlElement powerConfigParameterElement = doc.CreateElement("power_config_parameter_info");
                element.AppendChild(powerConfigParameterElement);
                SetRelayParameterElements(doc, powerConfigParameterElement, powerConfigParameter);
            }
        }

        /// <summary>
        /// Same structure as the power config writer, with system_config_* element names.
        /// </summary>
        private void SetSystemConfigElements(XmlDocument doc, XmlElement element, List<SystemConfigInfo> systemConfigList)
        {
            foreach (var systemConfig in systemConfigList)
            {
                XmlElement systemConfigElement = doc.CreateElement("system_config_info");
                element.AppendChild(systemConfigElement);
                AppendElement(doc, systemConfigElement, "enable", systemConfig.Enable.ToString());
                AppendElement(doc, systemConfigElement, "name", systemConfig.Name);

                // system_config_parameter_list
                List<SystemConfigParameterInfo> systemConfigParameterList = systemConfig.SystemConfigParameterList;
                AppendElement(doc, systemConfigElement, "system_config_parameter_count", systemConfigParameterList.Count.ToString());
                XmlElement subElement = doc.CreateElement("system_config_parameter_list");
                systemConfigElement.AppendChild(subElement);
                SetSystemConfigParameterElements(doc, subElement, systemConfigParameterList);
            }
        }

        /// <summary>
        /// Like power parameters, each system parameter element contains only the nine shared
        /// fields.
        /// </summary>
        private void SetSystemConfigParameterElements(XmlDocument doc, XmlElement element, List<SystemConfigParameterInfo> systemConfigParameterList)
        {
            foreach (var systemConfigParameter in systemConfigParameterList)
            {
                XmlElement systemConfigParameterElement = doc.CreateElement("system_config_parameter_info");
                element.AppendChild(systemConfigParameterElement);
                SetRelayParameterElements(doc, systemConfigParameterElement, systemConfigParameter);
            }
        }

        /// <summary>
        /// Shared by the relay, power and system parameter writers. It appends nine leaf elements
        /// in a fixed order (device_type through parameter_index) to whatever element it is given.
        /// Changing the order or names here changes all three parameter formats at once.
        /// </summary>
        private void SetRelayParameterElements(XmlDocument doc, XmlElement element, RelayParameterInfo relayParameterInfo)
        {
            AppendElement(doc, element, "device_type", relayParameterInfo.DeviceType.ToString());
            AppendElement(doc, element, "device_name", relayParameterInfo.DeviceName);
            AppendElement(doc, element, "unit_id", relayParameterInfo.UnitID.ToString());
            AppendElement(doc, element, "unit_name", relayParameterInfo.UnitName);
            AppendElement(doc, element, "slot_id", relayParameterInfo.SlotID.ToString());
            AppendElement(doc, element, "slot_name", relayParameterInfo.SlotName);
            AppendElement(doc, element, "channel_id", relayParameterInfo.ChannelID.ToString());
            AppendElement(doc, element, "channel_name", relayParameterInfo.ChannelName);
            AppendElement(doc, element, "parameter_index", relayParameterInfo.ParameterIndex.ToString());
        }

        /// <summary>
        /// Each relay_status_info holds enable, device_type and device_name, then a count-and-list
        /// pair of relay signals.
        /// </summary>
        private void SetRelayStatusElements(XmlDocument doc, XmlElement element, List<RelayStatusInfo> relayStatusList)
        {
            foreach (var relayStatus in relayStatusList)
            {
                XmlElement relayStatusElement = doc.CreateElement("relay_status_info");
                element.AppendChild(relayStatusElement);
                AppendElement(doc, relayStatusElement, "enable", relayStatus.Enable.ToString());
                AppendElement(doc, relayStatusElement, "device_type", relayStatus.DeviceType.ToString());
                AppendElement(doc, relayStatusElement, "device_name", relayStatus.DeviceName);

                // relay_signal_list
                List<RelaySignalInfo> relaySignalList = relayStatus.RelaySignalList;
                AppendElement(doc, relayStatusElement, "relay_signal_count", relaySignalList.Count.ToString());
                XmlElement subElement = doc.CreateElement("relay_signal_list");
                relayStatusElement.AppendChild(subElement);
                SetRelaySignalElements(doc, subElement, relaySignalList);
            }
        }

        /// <summary>
        /// Each relay_signal_info holds index, name, width and data_type. width goes through
        /// ToString, while name and data_type are written as the strings held.
        /// </summary>
        private void SetRelaySignalElements(XmlDocument doc, XmlElement element, List<RelaySignalInfo> relaySignalList)
        {
            foreach (var relaySignal in relaySignalList)
            {
                XmlElement relaySignalElement = doc.CreateElement("relay_signal_info");
                element.AppendChild(relaySignalElement);
                AppendElement(doc, relaySignalElement, "index", relaySignal.Index.ToString());
                AppendElement(doc, relaySignalElement, "name", relaySignal.Name);
                AppendElement(doc, relaySignalElement, "width", relaySignal.Width.ToString());
                AppendElement(doc, relaySignalElement, "data_type", relaySignal.DataType);
            }
        }

        /// <summary>
        /// Each ad7912unit_info holds its id, then an active_channel_info block, then a
        /// count-and-list pair of slots. Each slot repeats the id-plus-active-channel shape.
        /// </summary>
        private void SetAD7912UnitElements(XmlDocument doc, XmlElement element, List<AD7912UnitInfo> ad7912UnitList)
        {
            foreach (var ad7912Unit in ad7912UnitList)
            {
                XmlElement ad7912UnitElement = doc.CreateElement("ad7912unit_info");
                element.AppendChild(ad7912UnitElement);
                AppendElement(doc, ad7912UnitElement, "id", ad7912Unit.ID.ToString());
                ActiveChannelInfo activeChannelInfo = ad7912Unit.ActiveChannelInfo;
                // The active channel block is nested inside the unit element, between id and
                // ad7912slot_count.
                SetActiveChannelElements(doc, ad7912UnitElement, activeChannelInfo);

                // ad7912slot_list
                List<AD7912SlotInfo> ad7912SlotList = ad7912Unit.AD7912SlotList;
                AppendElement(doc, ad7912UnitElement, "ad7912slot_count", ad7912SlotList.Count.ToString());
                XmlElement subElement = doc.CreateElement("ad7912slot_list");
                ad7912UnitElement.AppendChild(subElement);
                SetAD7912SlotElements(doc, subElement, ad7912SlotList);
            }
        }

        /// <summary>
        /// A slot element has the same shape as a unit element minus the slot list: an id followed
        /// by an active_channel_info block.
        /// </summary>
        private void SetAD7912SlotElements(XmlDocument doc, XmlElement element, List<AD7912SlotInfo> ad7912SlotList)
        {
            foreach (var ad7912Slot in ad7912SlotList)
            {
                XmlElement ad7912SlotElement = doc.CreateElement("ad7912slot_info");
                element.AppendChild(ad7912SlotElement);
                AppendElement(doc, ad7912SlotElement, "id", ad7912Slot.ID.ToString());
                ActiveChannelInfo activeChannelInfo = ad7912Slot.ActiveChannelInfo;
                SetActiveChannelElements(doc, ad7912SlotElement, activeChannelInfo);
            }
        }

        /// <summary>
        /// Units in this list get an id and an active_channel_info block but, unlike
        /// ad7912unit_info, no nested slot list.
        /// </summary>
        private void SetAD7912_90UnitElements(XmlDocument doc, XmlElement element, List<AD7912_90UnitInfo> ad7912_90UnitList)
        {
            foreach (var ad7912_90Unit in ad7912_90UnitList)
            {
                XmlElement ad7912_90UnitElement = doc.CreateElement("ad7912_90unit_info");
                element.AppendChild(ad7912_90UnitElement);
                AppendElement(doc, ad7912_90UnitElement, "id", ad7912_90Unit.ID.ToString());
                ActiveChannelInfo activeChannelInfo = ad7912_90Unit.ActiveChannelInfo;
                SetActiveChannelElements(doc, ad7912_90UnitElement, activeChannelInfo);
            }
        }

        /// <summary>
        /// Appends one active_channel_info child to the given unit or slot element. It holds a
        /// count and the channel numbers as a single comma-separated string.
        /// </summary>
        private void SetActiveChannelElements(XmlDocument doc, XmlElement element, ActiveChannelInfo activeChannelInfo)
        {
            XmlElement elemnetActiveChannel = doc.CreateElement("active_channel_info");
            element.AppendChild(elemnetActiveChannel);
            // This value comes from activeChannelInfo.Count, not from the length of NumberList, so
            // the file carries whatever the two properties hold even if they differ.
            AppendElement(doc, elemnetActiveChannel, "count", activeChannelInfo.Count.ToString());

            List<int> list = activeChannelInfo.NumberList;
            // Starting from an empty string means an empty NumberList produces an empty
            // number_list element.
            string numberList = "";
            foreach (var num in list)
            {
                // Every number is followed by a comma, so the string ends with one. For NumberList
                // = [1, 5, 7] the loop builds "1," then "1,5," then "1,5,7,", and a reader
                // splitting on commas gets a trailing empty entry.
                numberList += num.ToString() + ",";
            }
            AppendElement(doc, elemnetActiveChannel, "number_list", numberList);
        }

        /// <summary>
        /// Writes the three device identifiers into the device_info container created in
        /// SetElements, as ToString text in the order board, logical device, unit device.
        /// </summary>
        private void SetRelayDeviceElements(XmlDocument doc, XmlElement element, RelayDeviceInfo relayDeviceInfo)
        {
            AppendElement(doc, element, "board_id", relayDeviceInfo.BoardID.ToString());
            AppendElement(doc, element, "logical_device_id", relayDeviceInfo.LogicalDeviceID.ToString());
            AppendElement(doc, element, "unit_device_id", relayDeviceInfo.UnitDeviceID.ToString());
        }

        /// <summary>
        /// Creates a child element with the given name, sets its text, and appends it to element.
        /// It is used for every leaf value in the file.
        /// </summary>
        private void AppendElement(XmlDocument doc, XmlElement element, string name, string value)
        {
            // The element is created without a namespace. The names passed in are all fixed
            // lowercase literals, so they are always valid XML names.
            XmlElement subElement = doc.CreateElement(name);
            // Setting InnerText stores the value as a text node, so characters such as "<" or "&"
            // in names or labels are escaped on save instead of being read as markup.
            subElement.InnerText = value;
            element.AppendChild(subElement);
        }
    }
}

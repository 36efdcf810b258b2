/*
 * Builds a Layout XML string holding a Panels list with one Panel element per panel kind, from
 * either a list of setting entries or a list of channels. Each public entry point wraps its input
 * in a PanelBuildContext, which precomputes one display name per item, and then runs every builder
 * in s_builders in array order. Each builder derives from PanelXmlBuilderBase, which assembles the
 * Type, Position and Properties elements and returns null to leave that panel out. Builders that
 * pick an edit or display mode ask the context whether a channel is read-only. That check reads
 * setting entry types first and falls back to a shared RDB lookup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Model
{
    /// <summary>
    /// SettingInfo/Channel 정보를 기반으로 Add Panel용 Layout XML을 생성합니다.
    /// </summary>
    public static class AddPanelXmlGenerator
    {
        /// <summary>
        /// The array order is the order of the Panel elements in the output. The builders hold only
        /// constants and computed properties, so the single shared instances can serve every call.
        /// </summary>
        private static readonly IPanelXmlBuilder[] s_builders =
        {
            new ChartPanelXmlBuilder(),
            new GaugePanelXmlBuilder(),
            new SimpleIndicatorPanelXmlBuilder(),
            new SimpleChartPanelXmlBuilder(),
            new SimpleGaugePanelXmlBuilder(),
            new SimpleComboBoxPanelXmlBuilder(),
            new SimpleChannelPanelXmlBuilder(),
            new SimpleDigitalMeterPanelXmlBuilder(),
            new SimpleBarPanelXmlBuilder(),
            new SimpleButtonPanelXmlBuilder(),
            new SimpleMeterPanelXmlBuilder(),
            new TilePanelXmlBuilder(),
            new ChannelGridViewPanelXmlBuilder(),
            new ChannelListPanelXmlBuilder(),
            new BarPanelXmlBuilder(),
            new ModelTableSetupPanelXmlBuilder()
        };

        /// <summary>
        /// SettingInfo 목록을 기반으로 Add Panel용 Layout XML을 생성합니다.
        /// </summary>
        /// <param name="settingInfos">Setting정보 목록</param>
        /// <returns>Add Panel용 Layout XML 문자열</returns>
        public static string GenerateFromSettingInfos(List<SettingInfo> settingInfos)
        {
            // An empty list is accepted. Every name is then missing, so 15 of the 16 builders
            // still emit a panel with empty channel text, and only the model table panel drops out
            // because it needs setting entries.
            if (settingInfos == null)
                throw new ArgumentNullException(nameof(settingInfos));

            // On this path the context holds the setting entries and an empty channel list, so
            // driver-based elements such as GlobalBuffer can be produced.
            return Generate(PanelBuildContext.FromSettingInfos(settingInfos), s_builders);
        }

        /// <summary>
        /// Channel 목록을 기반으로 Add Panel용 Layout XML을 생성합니다.
        /// </summary>
        /// <param name="channels">채널 목록</param>
        /// <returns>Add Panel용 Layout XML 문자열</returns>
        public static string GenerateFromChannels(List<Channel> channels)
        {
            if (channels == null)
                throw new ArgumentNullException(nameof(channels));

            // On this path SettingInfos is empty, so HasSettingInfos is false. The chart panels
            // get no GlobalBuffer or stopwatch axis, the model table panel is omitted, and every
            // read-only check goes to the RDB lookup.
            return Generate(PanelBuildContext.FromChannels(channels), s_builders);
        }

        /// <summary>
        /// Builders run one after another against the same context, and a null result is silently
        /// skipped. A Layout root with an empty Panels element is still returned if every builder
        /// opts out.
        /// </summary>
        private static string Generate(PanelBuildContext context, IEnumerable<IPanelXmlBuilder> builders)
        {
            XElement panelsElement = new XElement("Panels");
            foreach (IPanelXmlBuilder builder in builders)
            {
                XElement panelElement = builder.Build(context);
                if (panelElement != null)
                {
                    panelsElement.Add(panelElement);
                }
            }

            XElement layoutElement = new XElement("Layout", panelsElement);
            // XElement.ToString produces indented XML text without an XML declaration.
            return layoutElement.ToString();
        }

        /// <summary>
        /// Immutable input snapshot shared by all builders in one Generate call. ChannelNames has
        /// exactly one entry per input item, null items included, so index i of ChannelNames lines
        /// up with index i of SettingInfos or Channels.
        /// </summary>
        private sealed class PanelBuildContext
        {
            public IReadOnlyList<string> ChannelNames { get; }
            public IReadOnlyList<SettingInfo> SettingInfos { get; }
            public IReadOnlyList<Channel> Channels { get; }

            public bool HasSettingInfos => SettingInfos.Count > 0;
            public bool HasChannels => Channels.Count > 0;
            /// <summary>
            /// When there are no names this is an empty string, and single-channel panels still
            /// write their channel element with empty text instead of being dropped.
            /// </summary>
            public string FirstChannelName => ChannelNames.Count > 0 ? ChannelNames[0] : string.Empty;

            /// <summary>
            /// Private so contexts come only from the two factories. Null lists become empty
            /// arrays, so the Count-based properties never dereference null.
            /// </summary>
            private PanelBuildContext(IReadOnlyList<string> channelNames, IReadOnlyList<SettingInfo> settingInfos, IReadOnlyList<Channel> channels)
            {
                ChannelNames = channelNames ?? Array.Empty<string>();
                SettingInfos = settingInfos ?? Array.Empty<SettingInfo>();
                Channels = channels ?? Array.Empty<Channel>();
            }

            public static PanelBuildContext FromSettingInfos(List<SettingInfo> settingInfos)
            {
                if (settingInfos == null)
                    throw new ArgumentNullException(nameof(settingInfos));

                // The customer name wins unless it is null or whitespace; otherwise the channel
                // name is used, and otherwise an empty string. For example, CustomerName "  " with
                // ChannelName "Temp1" gives "Temp1". A null entry gives "" through the
                // null-conditional reads.
                List<string> channelNames = settingInfos
                    .Select(si => string.IsNullOrWhiteSpace(si?.CustomerName)
                        ? (string.IsNullOrWhiteSpace(si?.ChannelName) ? string.Empty : si.ChannelName)
                        : si.CustomerName)
                    .ToList();

                return new PanelBuildContext(channelNames, settingInfos, Array.Empty<Channel>());
            }

            public static PanelBuildContext FromChannels(List<Channel> channels)
            {
                if (channels == null)
                    throw new ArgumentNullException(nameof(channels));

                // Same fallback chain as for setting entries, using the channel's Name instead of
                // ChannelName.
                List<string> channelNames = channels
                    .Select(ch => string.IsNullOrWhiteSpace(ch?.CustomerName)
                        ? (string.IsNullOrWhiteSpace(ch?.Name) ? string.Empty : ch.Name)
                        : ch.CustomerName)
                    .ToList();

                return new PanelBuildContext(channelNames, Array.Empty<SettingInfo>(), channels);
            }

            /// <summary>
            /// Returns true when the channel should not be edited. A name found among the setting
            /// entries decides by that entry's Type. A name that is not found, and any Type outside
            /// the four listed cases, is decided by the RDB lookup.
            /// </summary>
            public bool IsReadOnlyChannel(string channelName)
            {
                if (HasSettingInfos)
                {
                    // IndexOf returns the first match, so duplicate display names all resolve to
                    // the first matching setting entry. An absent name gives -1, which skips the
                    // type check.
                    int index = ChannelNames.ToList().IndexOf(channelName);
                    if (index >= 0 && index < SettingInfos.Count)
                    {
                        // Signal and SystemGet are reported read-only, while Parameter and
                        // SystemSet are writable. Other enum values fall out of the switch to the
                        // RDB query below.
                        switch (SettingInfos[index].Type)
                        {
                            case Map.eRemoteType.Signal:
                            case Map.eRemoteType.SystemGet:
                                return true;
                            case Map.eRemoteType.Parameter:
                            case Map.eRemoteType.SystemSet:
                                return false;
                        }
                    }
                }

                // Also the only source of the answer for channel-based input, since SettingInfos
                // is empty there.
                return Console.Shared.RDB.IsChanReadOnly(channelName);
            }
        }

        /// <summary>
        /// A null return from Build means the panel is left out of the layout.
        /// </summary>
        private interface IPanelXmlBuilder
        {
            XElement Build(PanelBuildContext context);
        }

        /// <summary>
        /// Template for all panels. A subclass supplies the Type string, a fixed size and the
        /// Properties children, and the base class assembles them and decides whether the panel is
        /// emitted at all.
        /// </summary>
        private abstract class PanelXmlBuilderBase : IPanelXmlBuilder
        {
            protected abstract string Type { get; }
            protected abstract Size? PanelSize { get; }

            protected abstract void BuildPropertiesContent(XElement properties, PanelBuildContext context);

            /// <summary>
            /// Position is built before Properties. If either comes back null, the whole panel is
            /// null and Generate skips it.
            /// </summary>
            public XElement Build(PanelBuildContext context)
            {
                if (context == null)
                    throw new ArgumentNullException(nameof(context));

                XElement position = BuildPosition(context);
                if (position == null)
                    return null;

                XElement properties = BuildProperties(context);
                if (properties == null)
                    return null;

                return new XElement("Panel",
                    new XElement("Type", Type),
                    position,
                    properties);
            }

            /// <summary>
            /// A subclass with no size makes the panel disappear; every builder here returns a
            /// fixed size.
            /// </summary>
            protected virtual XElement BuildPosition(PanelBuildContext context)
            {
                if (!PanelSize.HasValue)
                    return null;

                Size size = PanelSize.Value;
                return CreatePosition(size.Width, size.Height);
            }

            protected static XElement CreatePosition(int width, int height)
            {
                return new XElement("Position",
                    new XElement("Width", width),
                    new XElement("Height", height));
            }

            /// <summary>
            /// BuildPropertiesContent writes into the element passed to it. If it adds no child,
            /// for example the model table builder without setting entries, the result is null and
            /// the panel is omitted.
            /// </summary>
            private XElement BuildProperties(PanelBuildContext context)
            {
                XElement properties = new XElement("Properties");
                BuildPropertiesContent(properties, context);

                return properties.HasElements ? properties : null;
            }
        }

        private sealed class ChartPanelXmlBuilder : PanelXmlBuilderBase
        {
            /// <summary>
            /// Caps the number of series. With 25 names only the first 20 become Series elements.
            /// </summary>
            private const int MaxChannels = 20;

            /// <summary>
            /// The Type text has the form of a type name followed by an assembly name and is
            /// written as-is into the panel's Type element.
            /// </summary>
            protected override string Type => "Console.ChartPanel, AutomationPanel.Panels.Chart";
            protected override Size? PanelSize => new Size(723, 485);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                // The driver-related elements come only from setting entries, and only the first
                // entry's DriverName is used even when entries come from several drivers.
                if (context.HasSettingInfos)
                {
                    SettingInfo firstSI = context.SettingInfos[0];
                    StringBuilder sb = new StringBuilder(512);
                    // This string is passed into DrvReadEx along with a section name and the local
                    // config file path. Whatever DrvReadEx leaves in the 512-capacity buffer then
                    // replaces channelKey and is written as StopWatchChannel.
                    string channelKey = "val[MID]StopwatchSeries";
                    ImportedAPI.DrvReadEx(firstSI.DriverName, "STOPWATCHSERIES", channelKey, sb, sb.Capacity, MappingDialogHelper.GetLocalConfigFile());
                    channelKey = sb.ToString();

                    // The buffer name is the driver name with "GBM" appended, e.g. driver "Drv1"
                    // gives "Drv1GBM".
                    properties.Add(new XElement("GlobalBuffer", $"{firstSI.DriverName}GBM"),
                        new XElement("Frequency", "Hz100"),
                        new XElement("MaxPoints", "35000"),
                        new XElement("AxisX",
                            new XElement("StopwatchClear", "True"),
                            new XElement("StopWatchChannel", channelKey)));
                }

                XElement seriesCollection = new XElement("SeriesCollection");
                foreach (string channelName in context.ChannelNames.Take(MaxChannels))
                {
                    seriesCollection.Add(new XElement("Series",
                        new XElement("Channel", channelName)));
                }

                // AxesY is added even when there are no names, so the chart panel is always
                // emitted.
                properties.Add(new XElement("AxesY", new XElement("AxisY", seriesCollection)));
            }
        }

        private sealed class GaugePanelXmlBuilder : PanelXmlBuilderBase
        {
            /// <summary>
            /// At most the first 10 names become Gauge entries.
            /// </summary>
            private const int MaxChannels = 10;

            protected override string Type => "Console.Panels.GaugePanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(194, 298);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                XElement gauges = new XElement("Gauges");
                foreach (string channelName in context.ChannelNames.Take(MaxChannels))
                {
                    gauges.Add(new XElement("Gauge",
                        new XElement("CurrentValue", channelName)));
                }

                // An empty Gauges element still counts as a child, so this panel is emitted even
                // with no channels.
                properties.Add(gauges);
            }
        }

        private sealed class SimpleIndicatorPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.Panels.SimpleIndicatorPanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(181, 112);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                properties.Add(new XElement("Item",
                    new XElement("Channel", context.FirstChannelName)));
            }
        }

        private sealed class SimpleChartPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.SimpleChartPanel, AutomationPanel.Panels.Chart";
            protected override Size? PanelSize => new Size(651, 325);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                // GlobalBuffer uses the first setting entry's driver name, as in the chart panel,
                // and is absent for channel-based input.
                if (context.HasSettingInfos)
                {
                    SettingInfo firstSI = context.SettingInfos[0];
                    properties.Add(new XElement("GlobalBuffer", $"{firstSI.DriverName}GBM"));
                }

                properties.Add(new XElement("ChartChannel", context.FirstChannelName));
            }
        }

        private sealed class SimpleGaugePanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.SimpleGaugePanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(286, 269);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                properties.Add(new XElement("FeedbackChannel", context.FirstChannelName));
            }
        }

        private sealed class SimpleComboBoxPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.Panels.SimpleComboBoxPanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(181, 112);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                properties.Add(new XElement("Item",
                    new XElement("Channel", context.FirstChannelName)));
            }
        }

        private sealed class SimpleChannelPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.Panels.SimpleChannelPanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(181, 112);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                string firstChannel = context.FirstChannelName;
                // A read-only channel gets "NONE", and any other channel gets "INPLACE" in-place
                // editing. With no names, the empty string is what gets checked.
                string editType = context.IsReadOnlyChannel(firstChannel) ? "NONE" : "INPLACE";

                properties.Add(new XElement("Item",
                    new XElement("Channel", firstChannel),
                    new XElement("EditType", editType),
                    new XElement("ButtonWidth", "0")));
            }
        }

        private sealed class SimpleDigitalMeterPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.Panels.SimpleDigitalMeterPanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(181, 112);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                properties.Add(new XElement("Item",
                    new XElement("Channel", context.FirstChannelName)));
            }
        }

        private sealed class SimpleBarPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.SimpleBarPanel, AutomationPanel.Panels.Chart";
            protected override Size? PanelSize => new Size(163, 300);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                properties.Add(new XElement("Channel", context.FirstChannelName));
            }
        }

        private sealed class SimpleButtonPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.Panels.SimpleButtonPanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(181, 112);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                properties.Add(new XElement("Item",
                    new XElement("Channel", context.FirstChannelName)));
            }
        }

        private sealed class SimpleMeterPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Console.SimpleMeterPanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(473, 387);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                properties.Add(new XElement("FeedbackChannel", context.FirstChannelName));
            }
        }

        private sealed class TilePanelXmlBuilder : PanelXmlBuilderBase
        {
            /// <summary>
            /// Up to 48 names become tiles, each with its own read-only lookup.
            /// </summary>
            private const int MaxChannels = 48;

            protected override string Type => "Console.Panels.TilePanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(316, 186);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                XElement items = new XElement("Items");

                foreach (string channelName in context.ChannelNames.Take(MaxChannels))
                {
                    string editType = context.IsReadOnlyChannel(channelName) ? "NONE" : "INPLACE";
                    // The outer element is also named Channel and wraps an inner Channel element
                    // that holds the name, along with the edit mode.
                    items.Add(new XElement("Channel",
                        new XElement("Channel", channelName),
                        new XElement("EditType", editType),
                        new XElement("ButtonWidth", "0")));
                }

                properties.Add(items);
            }
        }

        private sealed class ChannelGridViewPanelXmlBuilder : PanelXmlBuilderBase
        {
            /// <summary>
            /// Up to 100 names become grid rows.
            /// </summary>
            private const int MaxChannels = 100;

            protected override string Type => "Panel.ChannelGridView.ChannelGridViewPanel, Panel.ChannelGridView";
            protected override Size? PanelSize => new Size(586, 186);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                XElement items = new XElement("Items");

                foreach (string channelName in context.ChannelNames.Take(MaxChannels))
                {
                    // The read-only result chooses the element name itself: read-only channels get
                    // a NumericalDisplay element, and writable ones get NumericEdit.
                    string displayType = context.IsReadOnlyChannel(channelName)
                        ? "NumericalDisplay"
                        : "NumericEdit";

                    items.Add(new XElement("RowLabel",
                        new XElement("ValuePanel",
                            new XElement(displayType,
                                new XElement("Channel", channelName)))));
                }

                properties.Add(items);
            }
        }

        private sealed class ChannelListPanelXmlBuilder : PanelXmlBuilderBase
        {
            /// <summary>
            /// Up to 100 names go into a single channel list.
            /// </summary>
            private const int MaxChannels = 100;

            protected override string Type => "Console.Panels.ChannelListPanel, AutomationPanel.Panels";
            protected override Size? PanelSize => new Size(494, 448);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                XElement chsElement = new XElement("CHs");
                foreach (string channelName in context.ChannelNames.Take(MaxChannels))
                {
                    chsElement.Add(new XElement("CH", channelName));
                }

                // All names go into one list with the fixed label "ChannelList1".
                properties.Add(new XElement("ChannelLists",
                    new XElement("ChannelList",
                        new XElement("Label", "ChannelList1"),
                        chsElement)));
            }
        }

        private sealed class BarPanelXmlBuilder : PanelXmlBuilderBase
        {
            /// <summary>
            /// At most the first 10 names become bars.
            /// </summary>
            private const int MaxChannels = 10;

            protected override Size? PanelSize => new Size(175, 150);
            protected override string Type => "Console.BarPanel, AutomationPanel.Panels";

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                XElement bars = new XElement("Bars");
                foreach (string channelName in context.ChannelNames.Take(MaxChannels))
                {
                    // The slider is enabled for writable channels. bool.ToString gives "True" or
                    // "False", e.g. a read-only channel yields "False".
                    string sliderValue = (!context.IsReadOnlyChannel(channelName)).ToString();
                    bars.Add(new XElement("Bar",
                        new XElement("CurrentValue", channelName),
                        new XElement("Slider", sliderValue),
                        new XElement("ButtonWidth", "0")));
                }

                properties.Add(bars);
            }
        }

        private sealed class ModelTableSetupPanelXmlBuilder : PanelXmlBuilderBase
        {
            protected override string Type => "Panel.ModelTableSetup.ModelTableSetupPanel, Panel.ModelTableSetup";
            protected override Size? PanelSize => new Size(406, 326);

            protected override void BuildPropertiesContent(XElement properties, PanelBuildContext context)
            {
                // Without setting entries nothing is added, so Properties stays empty and the base
                // class drops this panel.
                if (!context.HasSettingInfos)
                    return;

                // Uses each entry's Name and DriverName directly instead of the display names, so
                // every setting entry is included without the caps other panels apply.
                List<string> elementFullPaths = new List<string>();
                foreach (SettingInfo si in context.SettingInfos)
                {
                    // Double quotes in the name are backslash-escaped before quoting. For example,
                    // driver "D" and name a"b give "D;a\"b" with the outer quotes included.
                    string escapedName = si.Name.Replace("\"", "\\\"");
                    elementFullPaths.Add($"\"{si.DriverName};{escapedName}\"");
                }

                // Entries are comma-joined, e.g. two entries give "D;A","D;B" as one
                // ElementFullPath value.
                string elementFullPath = string.Join(",", elementFullPaths);

                properties.Add(new XElement("Items",
                    new XElement("NumericGridColumn",
                        new XElement("ElementFullPath", elementFullPath))));
            }
        }
    }
}

namespace Console {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class PanelsResources {

        /// <summary>
        ///   Looks up a localized string similar to Popup Editor.
        /// </summary>
        public static string CHANNEL_EDITOR_TYPE_POPUP {
            get {
                return ResourceManager.GetString("CHANNEL_EDITOR_TYPE_POPUP", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Channel Foreground Color.
        /// </summary>
        public static string CHANNEL_FOREGROUND_COLOR {
            get {
                return ResourceManager.GetString("CHANNEL_FOREGROUND_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the default foreground color for the individual channels indicators..
        /// </summary>
        public static string CHANNEL_FOREGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_FOREGROUND_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Gradient Color.
        /// </summary>
        public static string CHANNEL_GRADIENT_COLOR {
            get {
                return ResourceManager.GetString("CHANNEL_GRADIENT_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the default gradient color for the individual channel indicators if the channel is multi-colored..
        /// </summary>
        public static string CHANNEL_GRADIENT_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_GRADIENT_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Gradient Mode.
        /// </summary>
        public static string CHANNEL_GRADIENT_MODE {
            get {
                return ResourceManager.GetString("CHANNEL_GRADIENT_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the default gradient mode for the individual channel indicators if the channel is multi-colored..
        /// </summary>
        public static string CHANNEL_GRADIENT_MODE_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_GRADIENT_MODE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Height.
        /// </summary>
        public static string CHANNEL_HEIGHT {
            get {
                return ResourceManager.GetString("CHANNEL_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Height Auto.
        /// </summary>
        public static string CHANNEL_HEIGHT_AUTO {
            get {
                return ResourceManager.GetString("CHANNEL_HEIGHT_AUTO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables the &apos;Auto&apos; height setting for the individual channels..
        /// </summary>
        public static string CHANNEL_HEIGHT_AUTO_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_HEIGHT_AUTO_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the default height for the individual channel indicators..
        /// </summary>
        public static string CHANNEL_HEIGHT_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_HEIGHT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Label.
        /// </summary>
        public static string CHANNEL_LABEL {
            get {
                return ResourceManager.GetString("CHANNEL_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the label for this channel list item. If a channel alias name is defined, the alias name takes precedence over the user-defined label..
        /// </summary>
        public static string CHANNEL_LABEL_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_LABEL_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Label Property.
        /// </summary>
        public static string CHANNEL_LABEL_FIELD {
            get {
                return ResourceManager.GetString("CHANNEL_LABEL_FIELD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the custom property of the channel that is to be used as the channel label. If a channel alias name is defined, the alias name takes precedence over the channel label..
        /// </summary>
        public static string CHANNEL_LABEL_FIELD_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_LABEL_FIELD_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limit Color.
        /// </summary>
        public static string CHANNEL_LIMIT_COLOR {
            get {
                return ResourceManager.GetString("CHANNEL_LIMIT_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background.
        /// </summary>
        public static string CHANNEL_LIMIT_COLOR_BACKGROUND {
            get {
                return ResourceManager.GetString("CHANNEL_LIMIT_COLOR_BACKGROUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the channel limit color mode..
        /// </summary>
        public static string CHANNEL_LIMIT_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_LIMIT_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Foreground.
        /// </summary>
        public static string CHANNEL_LIMIT_COLOR_FOREGROUND {
            get {
                return ResourceManager.GetString("CHANNEL_LIMIT_COLOR_FOREGROUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string CHANNEL_LIMIT_COLOR_NONE {
            get {
                return ResourceManager.GetString("CHANNEL_LIMIT_COLOR_NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An array of channel lists is required.
        /// </summary>
        public static string CHANNEL_LIST_ARRAY_REQUIRED {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_ARRAY_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The last channel list cannot be removed.
        /// </summary>
        public static string CHANNEL_LIST_CANT_REMOVE_LAST {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_CANT_REMOVE_LAST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circuit.
        /// </summary>
        public static string CHANNEL_LIST_CIRCUIT {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_CIRCUIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database.
        /// </summary>
        public static string CHANNEL_LIST_DATABASE {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_DATABASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel List - Hex Display.
        /// </summary>
        public static string CHANNEL_LIST_DISPLAY_HEX {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_DISPLAY_HEX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines whether or not to display the channel in hexidecimal..
        /// </summary>
        public static string CHANNEL_LIST_DISPLAY_HEX_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_DISPLAY_HEX_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Has {0} property.
        /// </summary>
        public static string CHANNEL_LIST_HAS_PROPERTY {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_HAS_PROPERTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module.
        /// </summary>
        public static string CHANNEL_LIST_MODULE {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_MODULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel List Panel 100.
        /// </summary>
        public static string CHANNEL_LIST_NAME_LIMIT {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_NAME_LIMIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Channel List Order Column.
        /// </summary>
        public static string CHANNEL_LIST_SHOW_ORDER_COLUMN {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_SHOW_ORDER_COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If false, will hide the &apos;Order&apos; column on the Channel List indicators..
        /// </summary>
        public static string CHANNEL_LIST_SHOW_ORDER_COLUMN_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_SHOW_ORDER_COLUMN_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Channel List Tabs.
        /// </summary>
        public static string CHANNEL_LIST_SHOW_TABS {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_SHOW_TABS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If false, will hide Channel List tabs and only display the first Tab content..
        /// </summary>
        public static string CHANNEL_LIST_SHOW_TABS_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_SHOW_TABS_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string CHANNEL_LIST_TYPE {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel List - Value Alignment.
        /// </summary>
        public static string CHANNEL_LIST_VALUE_ALIGNMENT {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_VALUE_ALIGNMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines the alignment of the value when Channel List is used as the Channel Editor Type..
        /// </summary>
        public static string CHANNEL_LIST_VALUE_ALIGNMENT_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_LIST_VALUE_ALIGNMENT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Lists.
        /// </summary>
        public static string CHANNEL_LISTS {
            get {
                return ResourceManager.GetString("CHANNEL_LISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel (Value) Display Precision.
        /// </summary>
        public static string CHANNEL_PRECISION {
            get {
                return ResourceManager.GetString("CHANNEL_PRECISION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the precision to use when displaying the channel (value) within this indicator.  The actual precision used is also dependant on the precision support of the underlying channel value..
        /// </summary>
        public static string CHANNEL_PRECISION_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_PRECISION_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Click Edit.
        /// </summary>
        public static string CHANNEL_SINGLECLICKEDIT {
            get {
                return ResourceManager.GetString("CHANNEL_SINGLECLICKEDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether or not channel values are enabled for editing with a single mouse click..
        /// </summary>
        public static string CHANNEL_SINGLECLICKEDIT_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_SINGLECLICKEDIT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Spacing.
        /// </summary>
        public static string CHANNEL_SPACING {
            get {
                return ResourceManager.GetString("CHANNEL_SPACING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the vertical space between the individual channel indicators..
        /// </summary>
        public static string CHANNEL_SPACING_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_SPACING_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom.
        /// </summary>
        public static string CHANNEL_STEP_BUTTON_LOCATION_BOTTOM {
            get {
                return ResourceManager.GetString("CHANNEL_STEP_BUTTON_LOCATION_BOTTOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string CHANNEL_STEP_BUTTON_LOCATION_NONE {
            get {
                return ResourceManager.GetString("CHANNEL_STEP_BUTTON_LOCATION_NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string CHANNEL_STEP_BUTTON_LOCATION_RIGHT {
            get {
                return ResourceManager.GetString("CHANNEL_STEP_BUTTON_LOCATION_RIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Font Label.
        /// </summary>
        public static string CHANNEL_TABLE_FONT_LABEL {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_FONT_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the font for the channel label..
        /// </summary>
        public static string CHANNEL_TABLE_FONT_LABEL_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_FONT_LABEL_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Font Units.
        /// </summary>
        public static string CHANNEL_TABLE_FONT_UNITS {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_FONT_UNITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the font for the channel units..
        /// </summary>
        public static string CHANNEL_TABLE_FONT_UNITS_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_FONT_UNITS_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Font Value.
        /// </summary>
        public static string CHANNEL_TABLE_FONT_VALUE {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_FONT_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the font for the channel value..
        /// </summary>
        public static string CHANNEL_TABLE_FONT_VALUE_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_FONT_VALUE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Item.
        /// </summary>
        public static string CHANNEL_TABLE_ITEM {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_ITEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Table.
        /// </summary>
        public static string CHANNEL_TABLE_PANEL {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_PANEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Show Label.
        /// </summary>
        public static string CHANNEL_TABLE_SHOW_LABEL {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_SHOW_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether or not to display the channel name (label) within this indicator.    Note that high-level editors can override this setting, for example when using the &apos;Poppup Editor&apos; mode..
        /// </summary>
        public static string CHANNEL_TABLE_SHOW_LABEL_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_SHOW_LABEL_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Show Units.
        /// </summary>
        public static string CHANNEL_TABLE_SHOW_UNITS {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_SHOW_UNITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether or not to display the channel units within this indicator                                                              Note that high-level editors can override this setting, for example when using the &apos;Poppup Editor&apos; mode..
        /// </summary>
        public static string CHANNEL_TABLE_SHOW_UNITS_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_SHOW_UNITS_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Center.
        /// </summary>
        public static string CHANNEL_TABLE_TEXT_CENTER {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_TEXT_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        public static string CHANNEL_TABLE_TEXT_LEFT {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_TEXT_LEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string CHANNEL_TABLE_TEXT_RIGHT {
            get {
                return ResourceManager.GetString("CHANNEL_TABLE_TEXT_RIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Text Alignment.
        /// </summary>
        public static string CHANNEL_TEXT_ALIGNMENT {
            get {
                return ResourceManager.GetString("CHANNEL_TEXT_ALIGNMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the alignment of the text..
        /// </summary>
        public static string CHANNEL_TEXT_ALIGNMENT_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_TEXT_ALIGNMENT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines whether or not to display the indicator for the corresponding channel 1-24. In cases where only a single indicator may be displayed, i.e. Channel Wide, the lowest numbered indicator is used..
        /// </summary>
        public static string CHANNEL_TILE_ENABLE_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_TILE_ENABLE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Units System.
        /// </summary>
        public static string CHANNEL_UNIT_SYSTEM {
            get {
                return ResourceManager.GetString("CHANNEL_UNIT_SYSTEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the Channel Units System. For channels with multiple unit types,  defaultsdefaultMetric  or  defaultUs() will display the units corresponding to the predefined preferences..
        /// </summary>
        public static string CHANNEL_UNIT_SYSTEM_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_UNIT_SYSTEM_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Default.
        /// </summary>
        public static string CHANNEL_UNITS_DEFAULT {
            get {
                return ResourceManager.GetString("CHANNEL_UNITS_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel User Units.
        /// </summary>
        public static string CHANNEL_USER_UNITS {
            get {
                return ResourceManager.GetString("CHANNEL_USER_UNITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the Channel User Units index for those channels where there are multiple user units for each channel type. valueDefault  will choose the default, and the remaining choices will correspond to the channel user units order (or the open order)..
        /// </summary>
        public static string CHANNEL_USER_UNITS_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_USER_UNITS_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value (Use Default).
        /// </summary>
        public static string CHANNEL_VALUE_DEFAULT {
            get {
                return ResourceManager.GetString("CHANNEL_VALUE_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Value Label Stacking.
        /// </summary>
        public static string CHANNEL_VALUE_LABEL_STACKING {
            get {
                return ResourceManager.GetString("CHANNEL_VALUE_LABEL_STACKING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the vertical relationship of the value relative to the label, i.e. &quot;value above channel label&quot; or below..
        /// </summary>
        public static string CHANNEL_VALUE_LABEL_STACKING_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_VALUE_LABEL_STACKING_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Value Mask.
        /// </summary>
        public static string CHANNEL_VALUE_MASK_VALUE {
            get {
                return ResourceManager.GetString("CHANNEL_VALUE_MASK_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the default value mask display when the channel is closed..
        /// </summary>
        public static string CHANNEL_VALUE_MASK_VALUE_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_VALUE_MASK_VALUE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Value Units Stacking.
        /// </summary>
        public static string CHANNEL_VALUE_UNITS_STACKING {
            get {
                return ResourceManager.GetString("CHANNEL_VALUE_UNITS_STACKING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the layout direction of the value relative to the units, i.e. &quot;Value Left Units&quot;or &quot; Value Units Right&quot;or..
        /// </summary>
        public static string CHANNEL_VALUE_UNITS_STACKING_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_VALUE_UNITS_STACKING_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Width.
        /// </summary>
        public static string CHANNEL_WIDTH {
            get {
                return ResourceManager.GetString("CHANNEL_WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Width Auto.
        /// </summary>
        public static string CHANNEL_WIDTH_AUTO {
            get {
                return ResourceManager.GetString("CHANNEL_WIDTH_AUTO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables the &apos;Auto&apos; width setting for the individual channels..
        /// </summary>
        public static string CHANNEL_WIDTH_AUTO_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_WIDTH_AUTO_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the default width for the individual channel indicators..
        /// </summary>
        public static string CHANNEL_WIDTH_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_WIDTH_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string CHANNELLIST_PANEL_ALL {
            get {
                return ResourceManager.GetString("CHANNELLIST_PANEL_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channels.
        /// </summary>
        public static string CHANNELS_LABEL {
            get {
                return ResourceManager.GetString("CHANNELS_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart.
        /// </summary>
        public static string CHART {
            get {
                return ResourceManager.GetString("CHART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axes Y.
        /// </summary>
        public static string CHART_AXES_Y {
            get {
                return ResourceManager.GetString("CHART_AXES_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Color.
        /// </summary>
        public static string CHART_AXIS_COLOR {
            get {
                return ResourceManager.GetString("CHART_AXIS_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the color of the Chart axis..
        /// </summary>
        public static string CHART_AXIS_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Major Grid Lines.
        /// </summary>
        public static string CHART_AXIS_GRID_VISIBLE {
            get {
                return ResourceManager.GetString("CHART_AXIS_GRID_VISIBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggles the display of the Axis X &apos;major&apos; grid lines..
        /// </summary>
        public static string CHART_AXIS_GRID_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_GRID_VISIBLE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis Label Visible.
        /// </summary>
        public static string CHART_AXIS_LABEL {
            get {
                return ResourceManager.GetString("CHART_AXIS_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables or disables the Axis X scale labels..
        /// </summary>
        public static string CHART_AXIS_LABEL_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_LABEL_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Scale Value Label Font.
        /// </summary>
        public static string CHART_AXIS_LABEL_FONT {
            get {
                return ResourceManager.GetString("CHART_AXIS_LABEL_FONT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the font of the axis 1 values (old).
        ///Defines the font of the Chart axis scale value label..
        /// </summary>
        public static string CHART_AXIS_LABEL_FONT_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_LABEL_FONT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Major Tick Spacing.
        /// </summary>
        public static string CHART_AXIS_MAJOR_TICK_SPACING {
            get {
                return ResourceManager.GetString("CHART_AXIS_MAJOR_TICK_SPACING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the distance between the Chart axis &apos;major&apos; ticks..
        /// </summary>
        public static string CHART_AXIS_MAJOR_TICK_SPACING_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_MAJOR_TICK_SPACING_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Major Tick Type.
        /// </summary>
        public static string CHART_AXIS_MAJOR_TICK_TYPE {
            get {
                return ResourceManager.GetString("CHART_AXIS_MAJOR_TICK_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        public static string CHART_AXIS_MAJOR_TICK_TYPE_COUNT {
            get {
                return ResourceManager.GetString("CHART_AXIS_MAJOR_TICK_TYPE_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the Chart axis &apos;major&apos; tick measurement type..
        /// </summary>
        public static string CHART_AXIS_MAJOR_TICK_TYPE_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_MAJOR_TICK_TYPE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spacing.
        /// </summary>
        public static string CHART_AXIS_MAJOR_TICK_TYPE_SPACING {
            get {
                return ResourceManager.GetString("CHART_AXIS_MAJOR_TICK_TYPE_SPACING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Minor Grid Lines.
        /// </summary>
        public static string CHART_AXIS_MINOR_GRID_VISIBLE {
            get {
                return ResourceManager.GetString("CHART_AXIS_MINOR_GRID_VISIBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggles the display of the Axis X &apos;minor&apos; grid lines..
        /// </summary>
        public static string CHART_AXIS_MINOR_GRID_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_MINOR_GRID_VISIBLE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Minor Tick Count.
        /// </summary>
        public static string CHART_AXIS_MINOR_TICK_COUNT {
            get {
                return ResourceManager.GetString("CHART_AXIS_MINOR_TICK_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the number of Chart axis &apos;minor&apos; ticks..
        /// </summary>
        public static string CHART_AXIS_MINOR_TICK_COUNT_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_MINOR_TICK_COUNT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Maximum Value.
        /// </summary>
        public static string CHART_AXIS_RANGE_MAXIMUM_VALUE {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_MAXIMUM_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the fixed maximum value for the Chart axis..
        /// </summary>
        public static string CHART_AXIS_RANGE_MAXIMUM_VALUE_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_MAXIMUM_VALUE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Minimum Value.
        /// </summary>
        public static string CHART_AXIS_RANGE_MINIMUM_VALUE {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_MINIMUM_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the fixed minimum value for the Chart axis..
        /// </summary>
        public static string CHART_AXIS_RANGE_MINIMUM_VALUE_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_MINIMUM_VALUE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Range Option.
        /// </summary>
        public static string CHART_AXIS_RANGE_OPTION {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel.
        /// </summary>
        public static string CHART_AXIS_RANGE_OPTION_CHANNEL {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_OPTION_CHANNEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the method for calculating the Chart axis range..
        /// </summary>
        public static string CHART_AXIS_RANGE_OPTION_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_OPTION_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit.
        /// </summary>
        public static string CHART_AXIS_RANGE_OPTION_FIT {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_OPTION_FIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed.
        /// </summary>
        public static string CHART_AXIS_RANGE_OPTION_FIXED {
            get {
                return ResourceManager.GetString("CHART_AXIS_RANGE_OPTION_FIXED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Scale Type.
        /// </summary>
        public static string CHART_AXIS_SCALE_TYPE {
            get {
                return ResourceManager.GetString("CHART_AXIS_SCALE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the scale type of the Chart axis..
        /// </summary>
        public static string CHART_AXIS_SCALE_TYPE_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_SCALE_TYPE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string CHART_AXIS_SCALE_TYPE_LINEAR {
            get {
                return ResourceManager.GetString("CHART_AXIS_SCALE_TYPE_LINEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logarithmic.
        /// </summary>
        public static string CHART_AXIS_SCALE_TYPE_LOGARITHMIC {
            get {
                return ResourceManager.GetString("CHART_AXIS_SCALE_TYPE_LOGARITHMIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Stationary.
        /// </summary>
        public static string CHART_AXIS_STATIONARY {
            get {
                return ResourceManager.GetString("CHART_AXIS_STATIONARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggles whether or not the Chart axis moves with the data or remains stationary..
        /// </summary>
        public static string CHART_AXIS_STATIONARY_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_STATIONARY_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axis - Title Visible.
        /// </summary>
        public static string CHART_AXIS_TITLE_FONT {
            get {
                return ResourceManager.GetString("CHART_AXIS_TITLE_FONT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the font of the Chart axis title..
        /// </summary>
        public static string CHART_AXIS_TITLE_FONT_DESC {
            get {
                return ResourceManager.GetString("CHART_AXIS_TITLE_FONT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis X.
        /// </summary>
        public static string CHART_AXIS_X {
            get {
                return ResourceManager.GetString("CHART_AXIS_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Boxplot Axis - Major Grid Lines.
        /// </summary>
        public static string CHART_BOXPLOT_AXIS_GRID_VISIBLE {
            get {
                return ResourceManager.GetString("CHART_BOXPLOT_AXIS_GRID_VISIBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggles the display of the Axis Y &apos;major&apos; grid lines on the monitoring Boxplot Chart panel..
        /// </summary>
        public static string CHART_BOXPLOT_AXIS_GRID_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("CHART_BOXPLOT_AXIS_GRID_VISIBLE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Cursor - Color.
        /// </summary>
        public static string CHART_CURSOR_COLOR {
            get {
                return ResourceManager.GetString("CHART_CURSOR_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the color for the cursor..
        /// </summary>
        public static string CHART_CURSOR_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_CURSOR_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Cursor - Cross Color.
        /// </summary>
        public static string CHART_CURSOR_CROSS_COLOR {
            get {
                return ResourceManager.GetString("CHART_CURSOR_CROSS_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the color for the cross-line..
        /// </summary>
        public static string CHART_CURSOR_CROSS_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_CURSOR_CROSS_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Cursor - Reference Color.
        /// </summary>
        public static string CHART_CURSOR_REF_COLOR {
            get {
                return ResourceManager.GetString("CHART_CURSOR_REF_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the color for the reference lines..
        /// </summary>
        public static string CHART_CURSOR_REF_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_CURSOR_REF_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Circular - Inner Guage Color.
        /// </summary>
        public static string CHART_INNER_COLOR {
            get {
                return ResourceManager.GetString("CHART_INNER_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the inner color of the Circular chart..
        /// </summary>
        public static string CHART_INNER_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_INNER_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Circular - Inner Guage Gradient Color.
        /// </summary>
        public static string CHART_INNER_GRADIENT_COLOR {
            get {
                return ResourceManager.GetString("CHART_INNER_GRADIENT_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the inner gradient color of the Circular chart..
        /// </summary>
        public static string CHART_INNER_GRADIENT_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_INNER_GRADIENT_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Label Field.
        /// </summary>
        public static string CHART_LABEL_FIELD {
            get {
                return ResourceManager.GetString("CHART_LABEL_FIELD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the custom property of the channel that is to be used as the default Chart series label. If a channel alias name is defined, the alias name takes precedence..
        /// </summary>
        public static string CHART_LABEL_FIELD_DESC {
            get {
                return ResourceManager.GetString("CHART_LABEL_FIELD_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Axes Y.
        /// </summary>
        public static string CHART_LAYOUT_AXES_Y {
            get {
                return ResourceManager.GetString("CHART_LAYOUT_AXES_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the location of the Chart axes Y..
        /// </summary>
        public static string CHART_LAYOUT_AXES_Y_DESC {
            get {
                return ResourceManager.GetString("CHART_LAYOUT_AXES_Y_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Legend Visible.
        /// </summary>
        public static string CHART_LEGEND_VISIBLE {
            get {
                return ResourceManager.GetString("CHART_LEGEND_VISIBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines the visibility of the Chart panel legend..
        /// </summary>
        public static string CHART_LEGEND_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("CHART_LEGEND_VISIBLE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Mailslot Name.
        /// </summary>
        public static string CHART_MAILSLOT_NAME {
            get {
                return ResourceManager.GetString("CHART_MAILSLOT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the unique name of the monitoring chart mailslot. If you wish to use multiple monitoring charts simultaneously, provide a unique mailslot names for each instance..
        /// </summary>
        public static string CHART_MAILSLOT_NAME_DESC {
            get {
                return ResourceManager.GetString("CHART_MAILSLOT_NAME_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Maximum Points.
        /// </summary>
        public static string CHART_MAX_POINTS {
            get {
                return ResourceManager.GetString("CHART_MAX_POINTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the maximum number of points displayed on the Chart, i.e. maximum time to chart..
        /// </summary>
        public static string CHART_MAX_POINTS_DESC {
            get {
                return ResourceManager.GetString("CHART_MAX_POINTS_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Circular - Outer Guage Color.
        /// </summary>
        public static string CHART_OUTER_COLOR {
            get {
                return ResourceManager.GetString("CHART_OUTER_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the outer color of the Circular chart..
        /// </summary>
        public static string CHART_OUTER_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_OUTER_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Circular - Outer Guage Gradient Color.
        /// </summary>
        public static string CHART_OUTER_GRADIENT_COLOR {
            get {
                return ResourceManager.GetString("CHART_OUTER_GRADIENT_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the outer gradient color of the Circular chart..
        /// </summary>
        public static string CHART_OUTER_GRADIENT_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_OUTER_GRADIENT_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor Chart Axis Settings.
        /// </summary>
        public static string CHART_PANEL_AXIS {
            get {
                return ResourceManager.GetString("CHART_PANEL_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the settings for the Monitor Chart axes..
        /// </summary>
        public static string CHART_PANEL_AXIS_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_AXIS_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  {XXXXXXXX} Defines the settings for the Monitor Chart axis and corresponding data series..
        /// </summary>
        public static string CHART_PANEL_AXIS_SERIES_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_AXIS_SERIES_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor Chart Data Interval.
        /// </summary>
        public static string CHART_PANEL_DATAINTERVAL {
            get {
                return ResourceManager.GetString("CHART_PANEL_DATAINTERVAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the data interval of the monitoring chart..
        /// </summary>
        public static string CHART_PANEL_DATAINTERVAL_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_DATAINTERVAL_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart (0) export complete.
        /// </summary>
        public static string CHART_PANEL_EXPORT_COMPLETE {
            get {
                return ResourceManager.GetString("CHART_PANEL_EXPORT_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to export to (0).
        /// </summary>
        public static string CHART_PANEL_EXPORT_FAILED {
            get {
                return ResourceManager.GetString("CHART_PANEL_EXPORT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV Files (*.csv)1*.csv.
        /// </summary>
        public static string CHART_PANEL_EXPORT_FILTER {
            get {
                return ResourceManager.GetString("CHART_PANEL_EXPORT_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether or not to use a common buffer for all monitoring chart series.  The default configuration utilizes a single buffer for each named chart series..
        /// </summary>
        public static string CHART_PANEL_GLOBAL_BUFFER {
            get {
                return ResourceManager.GetString("CHART_PANEL_GLOBAL_BUFFER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Global Buffer.
        /// </summary>
        public static string CHART_PANEL_GLOBAL_BUFFER_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_GLOBAL_BUFFER_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Definition Files (*.chrt)1*.chrt.
        /// </summary>
        public static string CHART_PANEL_IMPORT_FILTER {
            get {
                return ResourceManager.GetString("CHART_PANEL_IMPORT_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Color Categorization.
        /// </summary>
        public static string CHART_PANEL_LEGEND_CATEGORIZATION {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_CATEGORIZATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether or not to use channel label categories when color-coding the Chart series..  Valid categories include; pre-determine labels/subsystems, alarm config, alarm setpoint, and PLC tag values..
        /// </summary>
        public static string CHART_PANEL_LEGEND_CATEGORIZATION_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_CATEGORIZATION_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category Row Color.
        /// </summary>
        public static string CHART_PANEL_LEGEND_CATEGORY_COLOR {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_CATEGORY_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the color for the category labels..
        /// </summary>
        public static string CHART_PANEL_LEGEND_CATEGORY_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_CATEGORY_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category Row Font.
        /// </summary>
        public static string CHART_PANEL_LEGEND_CATEGORY_FONT {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_CATEGORY_FONT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the font for the category labels..
        /// </summary>
        public static string CHART_PANEL_LEGEND_CATEGORY_FONT_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_CATEGORY_FONT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend Can Float.
        /// </summary>
        public static string CHART_PANEL_LEGEND_FLOAT {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_FLOAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether or not to enable floating of the Chart panel legend..
        /// </summary>
        public static string CHART_PANEL_LEGEND_FLOAT_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_FLOAT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend Item Font.
        /// </summary>
        public static string CHART_PANEL_LEGEND_FONT_SIZE {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_FONT_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the font size of the Chart panel legend..
        /// </summary>
        public static string CHART_PANEL_LEGEND_FONT_SIZE_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_FONT_SIZE_DESC", resourceCulture);
            }
        }
    }
}

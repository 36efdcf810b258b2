namespace Console {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class PanelsResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PanelsResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Console.PanelsResources", typeof(PanelsResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ADDSTATE {
            get {
                return ResourceManager.GetString("ADDSTATE", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART {
            get {
                return ResourceManager.GetString("ARRAY_CHART", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_BACKGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_BACKGROUND_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_BAR_COLOR {
            get {
                return ResourceManager.GetString("ARRAY_CHART_BAR_COLOR", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_BAR_COLOR_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_BAR_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_BARVALUE_COLOR {
            get {
                return ResourceManager.GetString("ARRAY_CHART_BARVALUE_COLOR", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_BARVALUE_COLOR_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_BARVALUE_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_BARVALUE_FONT {
            get {
                return ResourceManager.GetString("ARRAY_CHART_BARVALUE_FONT", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_BARVALUE_FONT_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_BARVALUE_FONT_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_CHANNEL {
            get {
                return ResourceManager.GetString("ARRAY_CHART_CHANNEL", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_FOREGROUND_COLOR {
            get {
                return ResourceManager.GetString("ARRAY_CHART_FOREGROUND_COLOR", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_FOREGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_FOREGROUND_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_INVALID_CHANTYPE {
            get {
                return ResourceManager.GetString("ARRAY_CHART_INVALID_CHANTYPE", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_LABEL_CHANNEL {
            get {
                return ResourceManager.GetString("ARRAY_CHART_LABEL_CHANNEL", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_LABEL_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_LABEL_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_MAX_ELEMENTS {
            get {
                return ResourceManager.GetString("ARRAY_CHART_MAX_ELEMENTS", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_MAX_ELEMENTS_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_MAX_ELEMENTS_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_SHOW_VALUE {
            get {
                return ResourceManager.GetString("ARRAY_CHART_SHOW_VALUE", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_SHOW_VALUE_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_SHOW_VALUE_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_SHOW_XGRID {
            get {
                return ResourceManager.GetString("ARRAY_CHART_SHOW_XGRID", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_SHOW_XGRID_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_SHOW_XGRID_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_SHOW_YGRID {
            get {
                return ResourceManager.GetString("ARRAY_CHART_SHOW_YGRID", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_SHOW_YGRID_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_SHOW_YGRID_DESC", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_VALUE_FONT {
            get {
                return ResourceManager.GetString("ARRAY_CHART_VALUE_FONT", resourceCulture);
            }
        }
        
        public static string ARRAY_CHART_VALUE_FONT_DESC {
            get {
                return ResourceManager.GetString("ARRAY_CHART_VALUE_FONT_DESC", resourceCulture);
            }
        }
        
        public static string AUTO {
            get {
                return ResourceManager.GetString("AUTO", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap Back {
            get {
                object obj = ResourceManager.GetObject("Back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string BAR {
            get {
                return ResourceManager.GetString("BAR", resourceCulture);
            }
        }
        
        public static string BAR_BACKGROUND_MIDNIGHT_BLUE {
            get {
                return ResourceManager.GetString("BAR_BACKGROUND_MIDNIGHT_BLUE", resourceCulture);
            }
        }
        
        public static string BAR_BACKGROUND_ORANGE {
            get {
                return ResourceManager.GetString("BAR_BACKGROUND_ORANGE", resourceCulture);
            }
        }
        
        public static string BAR_BACKGROUND_RED {
            get {
                return ResourceManager.GetString("BAR_BACKGROUND_RED", resourceCulture);
            }
        }
        
        public static string BAR_BUTTON_WIDTH {
            get {
                return ResourceManager.GetString("BAR_BUTTON_WIDTH", resourceCulture);
            }
        }
        
        public static string BAR_BUTTON_WIDTH_DESC {
            get {
                return ResourceManager.GetString("BAR_BUTTON_WIDTH_DESC", resourceCulture);
            }
        }
        
        public static string BAR_CHANNEL {
            get {
                return ResourceManager.GetString("BAR_CHANNEL", resourceCulture);
            }
        }
        
        public static string BAR_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("BAR_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string BAR_CHANNEL_ENABLE {
            get {
                return ResourceManager.GetString("BAR_CHANNEL_ENABLE", resourceCulture);
            }
        }
        
        public static string BAR_CHANNEL_ENABLE_DESC {
            get {
                return ResourceManager.GetString("BAR_CHANNEL_ENABLE_DESC", resourceCulture);
            }
        }
        
        public static string BAR_INCREMENT_LARGE {
            get {
                return ResourceManager.GetString("BAR_INCREMENT_LARGE", resourceCulture);
            }
        }
        
        public static string BAR_INCREMENT_LARGE_DESC {
            get {
                return ResourceManager.GetString("BAR_INCREMENT_LARGE_DESC", resourceCulture);
            }
        }
        
        public static string BAR_INCREMENT_SMALL {
            get {
                return ResourceManager.GetString("BAR_INCREMENT_SMALL", resourceCulture);
            }
        }
        
        public static string BAR_INCREMENT_SMALL_DESC {
            get {
                return ResourceManager.GetString("BAR_INCREMENT_SMALL_DESC", resourceCulture);
            }
        }
        
        public static string BAR_LABEL {
            get {
                return ResourceManager.GetString("BAR_LABEL", resourceCulture);
            }
        }
        
        public static string BAR_NAME {
            get {
                return ResourceManager.GetString("BAR_NAME", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_BACKGROUND_STYLE {
            get {
                return ResourceManager.GetString("BAR_PANEL_BACKGROUND_STYLE", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_BACKGROUND_STYLE_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_BACKGROUND_STYLE_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LABEL_COLOR_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_LABEL_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LABEL_FIELD_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_LABEL_FIELD_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LABEL_FONT_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_LABEL_FONT_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LABEL_SIZE {
            get {
                return ResourceManager.GetString("BAR_PANEL_LABEL_SIZE", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LABEL_SIZE_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_LABEL_SIZE_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LEVEL_STYLE {
            get {
                return ResourceManager.GetString("BAR_PANEL_LEVEL_STYLE", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LEVEL_STYLE_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_LEVEL_STYLE_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LIMITS_FONT {
            get {
                return ResourceManager.GetString("BAR_PANEL_LIMITS_FONT", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LIMITS_FONT_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_LIMITS_FONT_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LIMITS_WIDTH {
            get {
                return ResourceManager.GetString("BAR_PANEL_LIMITS_WIDTH", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_LIMITS_WIDTH_DESCRIPTION {
            get {
                return ResourceManager.GetString("BAR_PANEL_LIMITS_WIDTH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_MARKER_SIZE {
            get {
                return ResourceManager.GetString("BAR_PANEL_MARKER_SIZE", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_MARKER_SIZE_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_MARKER_SIZE_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_MARKER_STYLE {
            get {
                return ResourceManager.GetString("BAR_PANEL_MARKER_STYLE", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_MARKER_STYLE_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_MARKER_STYLE_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_ORIENTATION_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_ORIENTATION_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_PRECISION_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_PRECISION_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_SCALE_COLOR_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_SCALE_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_SHOW_LABEL {
            get {
                return ResourceManager.GetString("BAR_PANEL_SHOW_LABEL", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_SHOW_LABEL_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_SHOW_LABEL_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_SHOW_VALUE {
            get {
                return ResourceManager.GetString("BAR_PANEL_SHOW_VALUE", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_SHOW_VALUE_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_SHOW_VALUE_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_STACKING_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_STACKING_DESC", resourceCulture);
            }
        }
        
        public static string BAR_PANEL_UNITS_DESC {
            get {
                return ResourceManager.GetString("BAR_PANEL_UNITS_DESC", resourceCulture);
            }
        }
        
        public static string BAR_SCALE_FONT_DESC {
            get {
                return ResourceManager.GetString("BAR_SCALE_FONT_DESC", resourceCulture);
            }
        }
        
        public static string BAR_SHOW_BUTTONS {
            get {
                return ResourceManager.GetString("BAR_SHOW_BUTTONS", resourceCulture);
            }
        }
        
        public static string BAR_SHOW_BUTTONS_DESC {
            get {
                return ResourceManager.GetString("BAR_SHOW_BUTTONS_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_BITMAP_DISABLED {
            get {
                return ResourceManager.GetString("BUTTON_BITMAP_DISABLED", resourceCulture);
            }
        }
        
        public static string BUTTON_BITMAP_DISABLED_DESC {
            get {
                return ResourceManager.GetString("BUTTON_BITMAP_DISABLED_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_BITMAP_OFF {
            get {
                return ResourceManager.GetString("BUTTON_BITMAP_OFF", resourceCulture);
            }
        }
        
        public static string BUTTON_BITMAP_OFF_DESC {
            get {
                return ResourceManager.GetString("BUTTON_BITMAP_OFF_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_BITMAP_ON {
            get {
                return ResourceManager.GetString("BUTTON_BITMAP_ON", resourceCulture);
            }
        }
        
        public static string BUTTON_BITMAP_ON_DESC {
            get {
                return ResourceManager.GetString("BUTTON_BITMAP_ON_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_BORDER_STYLE {
            get {
                return ResourceManager.GetString("BUTTON_BORDER_STYLE", resourceCulture);
            }
        }
        
        public static string BUTTON_BORDER_STYLE_DESC {
            get {
                return ResourceManager.GetString("BUTTON_BORDER_STYLE_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_CHANNEL {
            get {
                return ResourceManager.GetString("BUTTON_CHANNEL", resourceCulture);
            }
        }
        
        public static string BUTTON_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("BUTTON_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_CHANNEL_ENABLE {
            get {
                return ResourceManager.GetString("BUTTON_CHANNEL_ENABLE", resourceCulture);
            }
        }
        
        public static string BUTTON_CHANNEL_ENABLE_DESC {
            get {
                return ResourceManager.GetString("BUTTON_CHANNEL_ENABLE_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_COLOR_OFF {
            get {
                return ResourceManager.GetString("BUTTON_COLOR_OFF", resourceCulture);
            }
        }
        
        public static string BUTTON_COLOR_OFF_DESC {
            get {
                return ResourceManager.GetString("BUTTON_COLOR_OFF_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_COLOR_ON {
            get {
                return ResourceManager.GetString("BUTTON_COLOR_ON", resourceCulture);
            }
        }
        
        public static string BUTTON_COLOR_ON_DESC {
            get {
                return ResourceManager.GetString("BUTTON_COLOR_ON_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_DRAW_TEXT_OVER_IMAGE {
            get {
                return ResourceManager.GetString("BUTTON_DRAW_TEXT_OVER_IMAGE", resourceCulture);
            }
        }
        
        public static string BUTTON_DRAW_TEXT_OVER_IMAGE_DESC {
            get {
                return ResourceManager.GetString("BUTTON_DRAW_TEXT_OVER_IMAGE_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_FONT_OFF {
            get {
                return ResourceManager.GetString("BUTTON_FONT_OFF", resourceCulture);
            }
        }
        
        public static string BUTTON_FONT_OFF_DESC {
            get {
                return ResourceManager.GetString("BUTTON_FONT_OFF_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_FONT_ON {
            get {
                return ResourceManager.GetString("BUTTON_FONT_ON", resourceCulture);
            }
        }
        
        public static string BUTTON_FONT_ON_DESC {
            get {
                return ResourceManager.GetString("BUTTON_FONT_ON_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_GRADIENT_COLOR {
            get {
                return ResourceManager.GetString("BUTTON_GRADIENT_COLOR", resourceCulture);
            }
        }
        
        public static string BUTTON_GRADIENT_COLOR_DESC {
            get {
                return ResourceManager.GetString("BUTTON_GRADIENT_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_GRADIENT_MODE {
            get {
                return ResourceManager.GetString("BUTTON_GRADIENT_MODE", resourceCulture);
            }
        }
        
        public static string BUTTON_GRADIENT_MODE_DESC {
            get {
                return ResourceManager.GetString("BUTTON_GRADIENT_MODE_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_HEIGHT {
            get {
                return ResourceManager.GetString("BUTTON_HEIGHT", resourceCulture);
            }
        }
        
        public static string BUTTON_HEIGHT_DESC {
            get {
                return ResourceManager.GetString("BUTTON_HEIGHT_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_HIGHLIGHT_COLOR {
            get {
                return ResourceManager.GetString("BUTTON_HIGHLIGHT_COLOR", resourceCulture);
            }
        }
        
        public static string BUTTON_HIGHLIGHT_COLOR_DESC {
            get {
                return ResourceManager.GetString("BUTTON_HIGHLIGHT_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_HOTKEY {
            get {
                return ResourceManager.GetString("BUTTON_HOTKEY", resourceCulture);
            }
        }
        
        public static string BUTTON_HOTKEY_DESC {
            get {
                return ResourceManager.GetString("BUTTON_HOTKEY_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_IMAGE_PLACEMENT {
            get {
                return ResourceManager.GetString("BUTTON_IMAGE_PLACEMENT", resourceCulture);
            }
        }
        
        public static string BUTTON_IMAGE_PLACEMENT_DESC {
            get {
                return ResourceManager.GetString("BUTTON_IMAGE_PLACEMENT_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_MESSAGES_CLICK_ONLY {
            get {
                return ResourceManager.GetString("BUTTON_MESSAGES_CLICK_ONLY", resourceCulture);
            }
        }
        
        public static string BUTTON_MESSAGES_CLICK_ONLY_DESC {
            get {
                return ResourceManager.GetString("BUTTON_MESSAGES_CLICK_ONLY_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_MESSAGES_OFF {
            get {
                return ResourceManager.GetString("BUTTON_MESSAGES_OFF", resourceCulture);
            }
        }
        
        public static string BUTTON_MESSAGES_OFF_DESC {
            get {
                return ResourceManager.GetString("BUTTON_MESSAGES_OFF_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_MESSAGES_ON {
            get {
                return ResourceManager.GetString("BUTTON_MESSAGES_ON", resourceCulture);
            }
        }
        
        public static string BUTTON_MESSAGES_ON_DESC {
            get {
                return ResourceManager.GetString("BUTTON_MESSAGES_ON_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_NAME {
            get {
                return ResourceManager.GetString("BUTTON_NAME", resourceCulture);
            }
        }
        
        public static string BUTTON_PANEL {
            get {
                return ResourceManager.GetString("BUTTON_PANEL", resourceCulture);
            }
        }
        
        public static string BUTTON_RADIO_VALUE {
            get {
                return ResourceManager.GetString("BUTTON_RADIO_VALUE", resourceCulture);
            }
        }
        
        public static string BUTTON_RADIO_VALUE_DESC {
            get {
                return ResourceManager.GetString("BUTTON_RADIO_VALUE_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_SPACING {
            get {
                return ResourceManager.GetString("BUTTON_SPACING", resourceCulture);
            }
        }
        
        public static string BUTTON_SPACING_DESC {
            get {
                return ResourceManager.GetString("BUTTON_SPACING_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_STATE_THRESHOLD_VALUE {
            get {
                return ResourceManager.GetString("BUTTON_STATE_THRESHOLD_VALUE", resourceCulture);
            }
        }
        
        public static string BUTTON_STATE_THRESHOLD_VALUE_DESC {
            get {
                return ResourceManager.GetString("BUTTON_STATE_THRESHOLD_VALUE_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_COLOR_OFF {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_COLOR_OFF", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_COLOR_OFF_DESC {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_COLOR_OFF_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_COLOR_ON {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_COLOR_ON", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_COLOR_ON_DESC {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_COLOR_ON_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_LOCATION {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_LOCATION", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_LOCATION_DESC {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_LOCATION_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_OFF {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_OFF", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_OFF_DEFAULT {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_OFF_DEFAULT", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_OFF_DESC {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_OFF_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_ON {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_ON", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_ON_DEFAULT {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_ON_DEFAULT", resourceCulture);
            }
        }
        
        public static string BUTTON_TEXT_ON_DESC {
            get {
                return ResourceManager.GetString("BUTTON_TEXT_ON_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_TOOLTIP {
            get {
                return ResourceManager.GetString("BUTTON_TOOLTIP", resourceCulture);
            }
        }
        
        public static string BUTTON_TOOLTIP_DESC {
            get {
                return ResourceManager.GetString("BUTTON_TOOLTIP_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_TYPE {
            get {
                return ResourceManager.GetString("BUTTON_TYPE", resourceCulture);
            }
        }
        
        public static string BUTTON_TYPE_DESC {
            get {
                return ResourceManager.GetString("BUTTON_TYPE_DESC", resourceCulture);
            }
        }
        
        public static string BUTTON_TYPE_PUSH {
            get {
                return ResourceManager.GetString("BUTTON_TYPE_PUSH", resourceCulture);
            }
        }
        
        public static string BUTTON_TYPE_RADIO {
            get {
                return ResourceManager.GetString("BUTTON_TYPE_RADIO", resourceCulture);
            }
        }
        
        public static string BUTTON_TYPE_TOGGLE {
            get {
                return ResourceManager.GetString("BUTTON_TYPE_TOGGLE", resourceCulture);
            }
        }
        
        public static string BUTTON_WIDTH {
            get {
                return ResourceManager.GetString("BUTTON_WIDTH", resourceCulture);
            }
        }
        
        public static string BUTTON_WIDTH_DESC {
            get {
                return ResourceManager.GetString("BUTTON_WIDTH_DESC", resourceCulture);
            }
        }
        
        public static string CAMERA {
            get {
                return ResourceManager.GetString("CAMERA", resourceCulture);
            }
        }
        
        public static string CELL_FONT {
            get {
                return ResourceManager.GetString("CELL_FONT", resourceCulture);
            }
        }
        
        public static string CELL_NUM_FORMAT {
            get {
                return ResourceManager.GetString("CELL_NUM_FORMAT", resourceCulture);
            }
        }
        
        public static string CELL_NUM_FORMAT_DESCRIPTION {
            get {
                return ResourceManager.GetString("CELL_NUM_FORMAT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string CELL_TEXT_COLOR {
            get {
                return ResourceManager.GetString("CELL_TEXT_COLOR", resourceCulture);
            }
        }
        
        public static string CHANLIST_ERR_NO_FIELD {
            get {
                return ResourceManager.GetString("CHANLIST_ERR_NO_FIELD", resourceCulture);
            }
        }
        
        public static string CHANLIST_LABEL {
            get {
                return ResourceManager.GetString("CHANLIST_LABEL", resourceCulture);
            }
        }
        
        public static string CHANLIST_VALUE {
            get {
                return ResourceManager.GetString("CHANLIST_VALUE", resourceCulture);
            }
        }
        
        public static string CHANNEL_BACKGROUND_COLOR {
            get {
                return ResourceManager.GetString("CHANNEL_BACKGROUND_COLOR", resourceCulture);
            }
        }
        
        public static string CHANNEL_BACKGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_BACKGROUND_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string CHANNEL_CAPTION {
            get {
                return ResourceManager.GetString("CHANNEL_CAPTION", resourceCulture);
            }
        }
        
        public static string CHANNEL_CHANNEL_NAME {
            get {
                return ResourceManager.GetString("CHANNEL_CHANNEL_NAME", resourceCulture);
            }
        }
        
        public static string CHANNEL_CHANNEL_NAME_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_CHANNEL_NAME_DESC", resourceCulture);
            }
        }
        
        public static string CHANNEL_COMPACT_HEIGHT {
            get {
                return ResourceManager.GetString("CHANNEL_COMPACT_HEIGHT", resourceCulture);
            }
        }
        
        public static string CHANNEL_COMPACT_HEIGHT_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_COMPACT_HEIGHT_DESC", resourceCulture);
            }
        }
        
        public static string CHANNEL_DISPLAYASTIME {
            get {
                return ResourceManager.GetString("CHANNEL_DISPLAYASTIME", resourceCulture);
            }
        }
        
        public static string CHANNEL_DISPLAYASTIME_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_DISPLAYASTIME_DESC", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_CLIP_MAX_FMT {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_CLIP_MAX_FMT", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_CLIP_MIN_FMT {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_CLIP_MIN_FMT", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_CLIP_STRING_FMT {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_CLIP_STRING_FMT", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_ENABLED {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_ENABLED", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_ENABLED_DESC {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_ENABLED_DESC", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_NOT_A_NUMBER {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_NOT_A_NUMBER", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_TYPE {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_TYPE", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_TYPE_DESCRIPTION {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_TYPE_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_TYPE_INPLACE {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_TYPE_INPLACE", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_TYPE_NONE {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_TYPE_NONE", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDIT_TYPE_POPUP {
            get {
                return ResourceManager.GetString("CHANNEL_EDIT_TYPE_POPUP", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDITOR_TYPE_INPLACE {
            get {
                return ResourceManager.GetString("CHANNEL_EDITOR_TYPE_INPLACE", resourceCulture);
            }
        }
        
        public static string CHANNEL_EDITOR_TYPE_NONE {
            get {
                return ResourceManager.GetString("CHANNEL_EDITOR_TYPE_NONE", resourceCulture);
            }
        }
    }
}

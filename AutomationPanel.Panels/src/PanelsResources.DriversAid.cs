namespace Console {
    
    
    public partial class PanelsResources {
        
        public static string DRIVERS_AID_ACTUALSPEED_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_ACTUALSPEED_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_ACTUALSPEED_COLOR {
            get {
                return ResourceManager.GetString("DRIVERS_AID_ACTUALSPEED_COLOR", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_ACTUALSPEED_COLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_ACTUALSPEED_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_ALARM_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_ALARM_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_ALARM_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_ALARM_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUTOSCALE {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUTOSCALE", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUTOSCALE_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUTOSCALE_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUTOSCALE_RANGE {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUTOSCALE_RANGE", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUTOSCALE_RANGE_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUTOSCALE_RANGE_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_CHANNEL_1 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_CHANNEL_1", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_CHANNEL_2 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_CHANNEL_2", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_CHANNEL_3 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_CHANNEL_3", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_CHANNEL_4 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_CHANNEL_4", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_COLOR_1 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_COLOR_1", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_COLOR_2 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_COLOR_2", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_COLOR_3 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_COLOR_3", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_COLOR_4 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_COLOR_4", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_COLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MAX_1 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MAX_1", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MAX_2 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MAX_2", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MAX_3 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MAX_3", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MAX_4 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MAX_4", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MAX_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MAX_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MIN_1 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MIN_1", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MIN_2 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MIN_2", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MIN_3 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MIN_3", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MIN_4 {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MIN_4", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_AUX_MIN_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_AUX_MIN_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY_AUXILIARY {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY_AUXILIARY", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY_CHANNELS {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY_CHANNELS", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY_CHART {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY_CHART", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY_CONTROL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY_CONTROL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY_CURSOR {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY_CURSOR", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY_GEARCHANGE {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY_GEARCHANGE", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY_SCROLL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY_SCROLL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CATEGORY_TIME {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CATEGORY_TIME", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CLEARGRAPH_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CLEARGRAPH_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CLEARGRAPH_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CLEARGRAPH_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_COLOR {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_COLOR", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_COLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_LOCATION {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_LOCATION", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_LOCATION_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_LOCATION_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_ON {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_ON", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_STYLE {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_STYLE", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_STYLE_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_STYLE_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_WIDTH {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_WIDTH", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSOR_WIDTH_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSOR_WIDTH_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORHIGH_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORHIGH_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORHIGH_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORHIGH_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_COLOR {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_COLOR", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_COLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_ON {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_ON", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_ON_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_ON_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_SHOW {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_SHOW", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_SHOW_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_SHOW_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_THICKNESS {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_THICKNESS", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_THICKNESS_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_THICKNESS_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_TYPE {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_TYPE", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLINE_TYPE_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLINE_TYPE_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLOW_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLOW_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_CURSORLOW_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_CURSORLOW_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_DECLUTCH_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_DECLUTCH_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_DECLUTCH_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_DECLUTCH_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_DEMANDSPEED_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_DEMANDSPEED_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_DEMANDSPEED_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_DEMANDSPEED_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_DEMANDSPEED_COLOR {
            get {
                return ResourceManager.GetString("DRIVERS_AID_DEMANDSPEED_COLOR", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_DEMANDSPEED_COLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_DEMANDSPEED_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_ERR_NOT_TIMECHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_ERR_NOT_TIMECHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GATEGORY_CURSORLINE {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GATEGORY_CURSORLINE", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARACTUAL_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARACTUAL_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARACTUAL_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARACTUAL_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARCHANGE_COLOR {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARCHANGE_COLOR", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARCHANGE_COLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARCHANGE_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARCHANGE_LINEON {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARCHANGE_LINEON", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARCHANGE_LINEON_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARCHANGE_LINEON_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARCHANGE_SYMBOL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARCHANGE_SYMBOL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARCHANGE_SYMBOL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARCHANGE_SYMBOL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARDEMAND_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARDEMAND_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GEARDEMAND_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GEARDEMAND_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GRIDCOLOR {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GRIDCOLOR", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GRIDCOLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GRIDCOLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GRIDON {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GRIDON", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_GRIDON_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_GRIDON_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_INTERVALPEED {
            get {
                return ResourceManager.GetString("DRIVERS_AID_INTERVALPEED", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_INTERVALPEED_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_INTERVALPEED_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_MAXSPEED {
            get {
                return ResourceManager.GetString("DRIVERS_AID_MAXSPEED", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_MAXSPEED_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_MAXSPEED_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_MESSAGE_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_MESSAGE_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_MESSAGE_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_MESSAGE_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_MESSAGE_COLOR {
            get {
                return ResourceManager.GetString("DRIVERS_AID_MESSAGE_COLOR", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_MESSAGE_COLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_MESSAGE_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_MINSPEED {
            get {
                return ResourceManager.GetString("DRIVERS_AID_MINSPEED", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_MINSPEED_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_MINSPEED_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_PREVIEW_RATIO {
            get {
                return ResourceManager.GetString("DRIVERS_AID_PREVIEW_RATIO", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_PREVIEW_RATIO_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_PREVIEW_RATIO_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_PREVIEWFLAG_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_PREVIEWFLAG_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_PREVIEWFLAG_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_PREVIEWFLAG_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_SCROLL_MODE {
            get {
                return ResourceManager.GetString("DRIVERS_AID_SCROLL_MODE", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_SCROLL_MODE_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_SCROLL_MODE_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_STARTSTOP_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_STARTSTOP_CHANNEL", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_STARTSTOP_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_STARTSTOP_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_TIMERANGE {
            get {
                return ResourceManager.GetString("DRIVERS_AID_TIMERANGE", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID_TIMERANGE_DESC {
            get {
                return ResourceManager.GetString("DRIVERS_AID_TIMERANGE_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERSAID_CATEGORY_FONT {
            get {
                return ResourceManager.GetString("DRIVERSAID_CATEGORY_FONT", resourceCulture);
            }
        }
        
        public static string DRIVERSAID_CHANLABEL_FONT {
            get {
                return ResourceManager.GetString("DRIVERSAID_CHANLABEL_FONT", resourceCulture);
            }
        }
        
        public static string DRIVERSAID_CHANLABEL_FONT_DESC {
            get {
                return ResourceManager.GetString("DRIVERSAID_CHANLABEL_FONT_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERSAID_CHART_BACKGROUND_COLOR {
            get {
                return ResourceManager.GetString("DRIVERSAID_CHART_BACKGROUND_COLOR", resourceCulture);
            }
        }
        
        public static string DRIVERSAID_CHART_BACKGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("DRIVERSAID_CHART_BACKGROUND_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERSAID_XAXIS_FONT {
            get {
                return ResourceManager.GetString("DRIVERSAID_XAXIS_FONT", resourceCulture);
            }
        }
        
        public static string DRIVERSAID_XAXIS_FONT_DESC {
            get {
                return ResourceManager.GetString("DRIVERSAID_XAXIS_FONT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap edit_16x16 {
            get {
                object obj = ResourceManager.GetObject("edit_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EDIT_TEXT {
            get {
                return ResourceManager.GetString("EDIT_TEXT", resourceCulture);
            }
        }
        
        public static string ERR_STEPCOND_STARTPROC_ARG {
            get {
                return ResourceManager.GetString("ERR_STEPCOND_STARTPROC_ARG", resourceCulture);
            }
        }
        
        public static string ERROR_INVALID_CHAN {
            get {
                return ResourceManager.GetString("ERROR_INVALID_CHAN", resourceCulture);
            }
        }
        
        public static string ERROR_REQUIRES_GT0 {
            get {
                return ResourceManager.GetString("ERROR_REQUIRES_GT0", resourceCulture);
            }
        }
        
        public static string ERROR_VO_REQUIRED {
            get {
                return ResourceManager.GetString("ERROR_VO_REQUIRED", resourceCulture);
            }
        }
        
        public static string EVEN_ROW_COLOR {
            get {
                return ResourceManager.GetString("EVEN_ROW_COLOR", resourceCulture);
            }
        }
        
        public static string EventCountChannel {
            get {
                return ResourceManager.GetString("EventCountChannel", resourceCulture);
            }
        }
        
        public static string EventCountChannel_Desc {
            get {
                return ResourceManager.GetString("EventCountChannel_Desc", resourceCulture);
            }
        }
        
        public static string EventHeartBeatChannel {
            get {
                return ResourceManager.GetString("EventHeartBeatChannel", resourceCulture);
            }
        }
        
        public static string EventHeartBeatChannel_Desc {
            get {
                return ResourceManager.GetString("EventHeartBeatChannel_Desc", resourceCulture);
            }
        }
        
        public static string EventLogPath {
            get {
                return ResourceManager.GetString("EventLogPath", resourceCulture);
            }
        }
        
        public static string EventLogPath_Desc {
            get {
                return ResourceManager.GetString("EventLogPath_Desc", resourceCulture);
            }
        }
        
        public static string EventMalformedCountChannel {
            get {
                return ResourceManager.GetString("EventMalformedCountChannel", resourceCulture);
            }
        }
        
        public static string EventMalformedCountChannel_Desc {
            get {
                return ResourceManager.GetString("EventMalformedCountChannel_Desc", resourceCulture);
            }
        }
        
        public static string EventMaxMessageCount {
            get {
                return ResourceManager.GetString("EventMaxMessageCount", resourceCulture);
            }
        }
        
        public static string EventMaxMessageCount_Desc {
            get {
                return ResourceManager.GetString("EventMaxMessageCount_Desc", resourceCulture);
            }
        }
        
        public static string EventSaveFileDuration {
            get {
                return ResourceManager.GetString("EventSaveFileDuration", resourceCulture);
            }
        }
        
        public static string EventSaveFileDuration_Desc {
            get {
                return ResourceManager.GetString("EventSaveFileDuration_Desc", resourceCulture);
            }
        }
        
        public static string EventViewerSettings_RestartRequired {
            get {
                return ResourceManager.GetString("EventViewerSettings_RestartRequired", resourceCulture);
            }
        }
        
        public static string Expression_EmptyLogic {
            get {
                return ResourceManager.GetString("Expression_EmptyLogic", resourceCulture);
            }
        }
        
        public static string Expression_InvalidLogic {
            get {
                return ResourceManager.GetString("Expression_InvalidLogic", resourceCulture);
            }
        }
        
        public static string Expression_InvalidOperand {
            get {
                return ResourceManager.GetString("Expression_InvalidOperand", resourceCulture);
            }
        }
        
        public static string Expression_InvalidOperator {
            get {
                return ResourceManager.GetString("Expression_InvalidOperator", resourceCulture);
            }
        }
        
        public static string Expression_InvalidParameter {
            get {
                return ResourceManager.GetString("Expression_InvalidParameter", resourceCulture);
            }
        }
        
        public static string FILE_LABEL {
            get {
                return ResourceManager.GetString("FILE_LABEL", resourceCulture);
            }
        }
        
        public static string FILEPATH {
            get {
                return ResourceManager.GetString("FILEPATH", resourceCulture);
            }
        }
        
        public static string FILEPATH_DESC {
            get {
                return ResourceManager.GetString("FILEPATH_DESC", resourceCulture);
            }
        }
        
        public static string FILTER {
            get {
                return ResourceManager.GetString("FILTER", resourceCulture);
            }
        }
        
        public static string FILTER_DESC {
            get {
                return ResourceManager.GetString("FILTER_DESC", resourceCulture);
            }
        }
        
        public static string FIXED {
            get {
                return ResourceManager.GetString("FIXED", resourceCulture);
            }
        }
        
        public static string FMT_TAB_TITLE_GROUP_ARRAYNAME {
            get {
                return ResourceManager.GetString("FMT_TAB_TITLE_GROUP_ARRAYNAME", resourceCulture);
            }
        }
        
        public static string FMT_TAB_TITLE_GROUP_SUBSTRING {
            get {
                return ResourceManager.GetString("FMT_TAB_TITLE_GROUP_SUBSTRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Forward {
            get {
                object obj = ResourceManager.GetObject("Forward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string GAUGE {
            get {
                return ResourceManager.GetString("GAUGE", resourceCulture);
            }
        }
        
        public static string GAUGE_ACTIVE_CHAN {
            get {
                return ResourceManager.GetString("GAUGE_ACTIVE_CHAN", resourceCulture);
            }
        }
        
        public static string GAUGE_ACTIVE_CHAN_DESC {
            get {
                return ResourceManager.GetString("GAUGE_ACTIVE_CHAN_DESC", resourceCulture);
            }
        }
        
        public static string GAUGE_AUX1_CHAN {
            get {
                return ResourceManager.GetString("GAUGE_AUX1_CHAN", resourceCulture);
            }
        }
        
        public static string GAUGE_AUX1_CHAN_DESC {
            get {
                return ResourceManager.GetString("GAUGE_AUX1_CHAN_DESC", resourceCulture);
            }
        }
        
        public static string GAUGE_AUX2_CHAN {
            get {
                return ResourceManager.GetString("GAUGE_AUX2_CHAN", resourceCulture);
            }
        }
        
        public static string GAUGE_AUX2_CHAN_DESC {
            get {
                return ResourceManager.GetString("GAUGE_AUX2_CHAN_DESC", resourceCulture);
            }
        }
        
        public static string GAUGE_AUX3_CHAN {
            get {
                return ResourceManager.GetString("GAUGE_AUX3_CHAN", resourceCulture);
            }
        }
        
        public static string GAUGE_AUX3_CHAN_DESC {
            get {
                return ResourceManager.GetString("GAUGE_AUX3_CHAN_DESC", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_BLACK {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_BLACK", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_BROWN {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_BROWN", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_COSMIC {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_COSMIC", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_GRAY {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_GRAY", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_LTBLUE {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_LTBLUE", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_NONE {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_NONE", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_SILVER {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_SILVER", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_TEAL {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_TEAL", resourceCulture);
            }
        }
        
        public static string GAUGE_BACKGROUND_WHITE {
            get {
                return ResourceManager.GetString("GAUGE_BACKGROUND_WHITE", resourceCulture);
            }
        }
        
        public static string GAUGE_BAD_SCALE_RANGE {
            get {
                return ResourceManager.GetString("GAUGE_BAD_SCALE_RANGE", resourceCulture);
            }
        }
        
        public static string GAUGE_CURRENT_CHAN {
            get {
                return ResourceManager.GetString("GAUGE_CURRENT_CHAN", resourceCulture);
            }
        }
        
        public static string GAUGE_CURRENT_CHAN_DESC {
            get {
                return ResourceManager.GetString("GAUGE_CURRENT_CHAN_DESC", resourceCulture);
            }
        }
        
        public static string GAUGE_GRID_MODE {
            get {
                return ResourceManager.GetString("GAUGE_GRID_MODE", resourceCulture);
            }
        }
    }
}

namespace Console {
    using System;
    
    
    public partial class PanelsResources {
        
        public static string MASTER_SCHEDULE_PASTE_STEPS {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_PASTE_STEPS", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_PROCEDURES_FILTER {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_PROCEDURES_FILTER", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_PROCEDURES_FILTER_DESC {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_PROCEDURES_FILTER_DESC", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_PROGRESS_FMT {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_PROGRESS_FMT", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_RESUME_OPTIONS {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_RESUME_OPTIONS", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_RESUME_TITLE {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_RESUME_TITLE", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_SAVE_ABORT_NOSTEPS {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_SAVE_ABORT_NOSTEPS", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_SCHEDULES_FILTER {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_SCHEDULES_FILTER", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_SCHEDULES_FILTER_DESC {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_SCHEDULES_FILTER_DESC", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_SHOW_GOTO_NEXT {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_SHOW_GOTO_NEXT", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_SHOW_GOTO_NEXT_DESC {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_SHOW_GOTO_NEXT_DESC", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_SHOW_NEXT {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_SHOW_NEXT", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_SHOW_NEXT_DESC {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_SHOW_NEXT_DESC", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_STATUS_DISABLED {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_STATUS_DISABLED", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_STATUS_ENABLED {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_STATUS_ENABLED", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_STEPTYPE_BEGIN {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_STEPTYPE_BEGIN", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_STEPTYPE_END {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_STEPTYPE_END", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_STEPTYPE_INVALID {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_STEPTYPE_INVALID", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_STEPTYPE_MASTER {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_STEPTYPE_MASTER", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_STEPTYPE_PROCEDURE {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_STEPTYPE_PROCEDURE", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_STEPTYPE_SCHEDULE {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_STEPTYPE_SCHEDULE", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_TOUCH_SCREEN {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_TOUCH_SCREEN", resourceCulture);
            }
        }

        public static string MASTER_SCHEDULE_TOUCH_SCREEN_DESC {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_TOUCH_SCREEN_DESC", resourceCulture);
            }
        }

        public static string MENU_GROUP_ALL {
            get {
                return ResourceManager.GetString("MENU_GROUP_ALL", resourceCulture);
            }
        }
        
        public static string MENU_GROUP_ARRAYNAME {
            get {
                return ResourceManager.GetString("MENU_GROUP_ARRAYNAME", resourceCulture);
            }
        }
        
        public static string MENU_GROUP_SUBSTRING {
            get {
                return ResourceManager.GetString("MENU_GROUP_SUBSTRING", resourceCulture);
            }
        }
        
        public static string MESSAGE_TYPE {
            get {
                return ResourceManager.GetString("MESSAGE_TYPE", resourceCulture);
            }
        }
        
        public static string MESSAGE_TYPE_DESC {
            get {
                return ResourceManager.GetString("MESSAGE_TYPE_DESC", resourceCulture);
            }
        }
        
        public static string MESSAGE_TYPE_MAILSLOT {
            get {
                return ResourceManager.GetString("MESSAGE_TYPE_MAILSLOT", resourceCulture);
            }
        }
        
        public static string MESSAGE_TYPE_PYTHON {
            get {
                return ResourceManager.GetString("MESSAGE_TYPE_PYTHON", resourceCulture);
            }
        }
        
        public static string MESSAGES {
            get {
                return ResourceManager.GetString("MESSAGES", resourceCulture);
            }
        }
        
        public static string MODULE_DEVICE_MONITOR {
            get {
                return ResourceManager.GetString("MODULE_DEVICE_MONITOR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap movedown_16x16 {
            get {
                object obj = ResourceManager.GetObject("movedown_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap movedown_32x32 {
            get {
                object obj = ResourceManager.GetObject("movedown_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MSG_CAMERA_ERROR {
            get {
                return ResourceManager.GetString("MSG_CAMERA_ERROR", resourceCulture);
            }
        }
        
        public static string MSG_CANT_SET_TYPE {
            get {
                return ResourceManager.GetString("MSG_CANT_SET_TYPE", resourceCulture);
            }
        }
        
        public static string MSG_GROUP_EDIT_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("MSG_GROUP_EDIT_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string MSG_MAX_FIELDS {
            get {
                return ResourceManager.GetString("MSG_MAX_FIELDS", resourceCulture);
            }
        }
        
        public static string MSG_MAX_LISTS {
            get {
                return ResourceManager.GetString("MSG_MAX_LISTS", resourceCulture);
            }
        }
        
        public static string MSG_MAX_USER_CHANS {
            get {
                return ResourceManager.GetString("MSG_MAX_USER_CHANS", resourceCulture);
            }
        }
        
        public static string MSG_MAX_USER_LIST_FULL {
            get {
                return ResourceManager.GetString("MSG_MAX_USER_LIST_FULL", resourceCulture);
            }
        }
        
        public static string MSG_NO_CAMERA {
            get {
                return ResourceManager.GetString("MSG_NO_CAMERA", resourceCulture);
            }
        }
        
        public static string MSG_NO_CHANNELS_TO_REMOVE {
            get {
                return ResourceManager.GetString("MSG_NO_CHANNELS_TO_REMOVE", resourceCulture);
            }
        }
        
        public static string MSGPANEL_DISABLEPOPUP {
            get {
                return ResourceManager.GetString("MSGPANEL_DISABLEPOPUP", resourceCulture);
            }
        }

        public static string MSGPANEL_DISABLEPOPUP_DESC {
            get {
                return ResourceManager.GetString("MSGPANEL_DISABLEPOPUP_DESC", resourceCulture);
            }
        }
        
        public static string MSGPANEL_EVENTTAB {
            get {
                return ResourceManager.GetString("MSGPANEL_EVENTTAB", resourceCulture);
            }
        }

        public static string MSGPANEL_EVENTTAB_DESC {
            get {
                return ResourceManager.GetString("MSGPANEL_EVENTTAB_DESC", resourceCulture);
            }
        }
        
        public static string MSGPANEL_FONT {
            get {
                return ResourceManager.GetString("MSGPANEL_FONT", resourceCulture);
            }
        }

        public static string MSGPANEL_FONT_DESC {
            get {
                return ResourceManager.GetString("MSGPANEL_FONT_DESC", resourceCulture);
            }
        }
        
        public static string MSGPANEL_NEW_MESSAGE_ORDER {
            get {
                return ResourceManager.GetString("MSGPANEL_NEW_MESSAGE_ORDER", resourceCulture);
            }
        }
        
        public static string MSGPANEL_NEW_MESSAGE_ORDER_DESCRIPTION {
            get {
                return ResourceManager.GetString("MSGPANEL_NEW_MESSAGE_ORDER_DESCRIPTION", resourceCulture);
            }
        }

        public static string MSGPANEL_OPMESSAGETAB {
            get {
                return ResourceManager.GetString("MSGPANEL_OPMESSAGETAB", resourceCulture);
            }
        }

        public static string MSGPANEL_OPMESSAGETAB_DESC {
            get {
                return ResourceManager.GetString("MSGPANEL_OPMESSAGETAB_DESC", resourceCulture);
            }
        }

        public static string MSGPANEL_ORDER_BOTTOM {
            get {
                return ResourceManager.GetString("MSGPANEL_ORDER_BOTTOM", resourceCulture);
            }
        }
        
        public static string MSGPANEL_ORDER_TOP {
            get {
                return ResourceManager.GetString("MSGPANEL_ORDER_TOP", resourceCulture);
            }
        }
        
        public static string MSGPANEL_SHOW_NEW {
            get {
                return ResourceManager.GetString("MSGPANEL_SHOW_NEW", resourceCulture);
            }
        }
        
        public static string MSGPANEL_SHOW_NEW_DESCRIPTION {
            get {
                return ResourceManager.GetString("MSGPANEL_SHOW_NEW_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string MSGPANEL_SHOW_SOFTPANEL_FILTER {
            get {
                return ResourceManager.GetString("MSGPANEL_SHOW_SOFTPANEL_FILTER", resourceCulture);
            }
        }

        public static string MSGPANEL_SHOW_SOFTPANEL_FILTER_DESC {
            get {
                return ResourceManager.GetString("MSGPANEL_SHOW_SOFTPANEL_FILTER_DESC", resourceCulture);
            }
        }
        
        public static string MSGPANEL_SOFTPANEL_TAB_TEXT {
            get {
                return ResourceManager.GetString("MSGPANEL_SOFTPANEL_TAB_TEXT", resourceCulture);
            }
        }
        
        public static string MSGPANEL_SOFTPANEL_TAB_TEXT_DESC {
            get {
                return ResourceManager.GetString("MSGPANEL_SOFTPANEL_TAB_TEXT_DESC", resourceCulture);
            }
        }
        
        public static string MSGPANEL_SOFTPANELTAB {
            get {
                return ResourceManager.GetString("MSGPANEL_SOFTPANELTAB", resourceCulture);
            }
        }

        public static string MSGPANEL_SOFTPANELTAB_DESC {
            get {
                return ResourceManager.GetString("MSGPANEL_SOFTPANELTAB_DESC", resourceCulture);
            }
        }
        
        public static string MSGPANEL_SYSTEMLOGTAB {
            get {
                return ResourceManager.GetString("MSGPANEL_SYSTEMLOGTAB", resourceCulture);
            }
        }

        public static string MSGPANEL_SYSTEMLOGTAB_DESC {
            get {
                return ResourceManager.GetString("MSGPANEL_SYSTEMLOGTAB_DESC", resourceCulture);
            }
        }

        public static string MSGPANEL_TIMESTAMP_FORMAT {
            get {
                return ResourceManager.GetString("MSGPANEL_TIMESTAMP_FORMAT", resourceCulture);
            }
        }
        
        public static string MSGPANEL_TIMESTAMP_FORMAT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MSGPANEL_TIMESTAMP_FORMAT_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Next {
            get {
                object obj = ResourceManager.GetObject("Next", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap NextStep {
            get {
                object obj = ResourceManager.GetObject("NextStep", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NOMINAL_VALUE_CAPTION {
            get {
                return ResourceManager.GetString("NOMINAL_VALUE_CAPTION", resourceCulture);
            }
        }
        
        public static string ODD_ROW_COLOR {
            get {
                return ResourceManager.GetString("ODD_ROW_COLOR", resourceCulture);
            }
        }
        
        public static string OF_LABEL {
            get {
                return ResourceManager.GetString("OF_LABEL", resourceCulture);
            }
        }
        
        public static string PANEL_BACKGROUND_COLOR {
            get {
                return ResourceManager.GetString("PANEL_BACKGROUND_COLOR", resourceCulture);
            }
        }
        
        public static string PANEL_BACKGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("PANEL_BACKGROUND_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string PANEL_OFFSET {
            get {
                return ResourceManager.GetString("PANEL_OFFSET", resourceCulture);
            }
        }
        
        public static string PANEL_OFFSET_DESC {
            get {
                return ResourceManager.GetString("PANEL_OFFSET_DESC", resourceCulture);
            }
        }
        
        public static string PANEL_ORIENTATION {
            get {
                return ResourceManager.GetString("PANEL_ORIENTATION", resourceCulture);
            }
        }
        
        public static string PANEL_STACKING {
            get {
                return ResourceManager.GetString("PANEL_STACKING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Pause {
            get {
                object obj = ResourceManager.GetObject("Pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string POSITIONCHANNELNAME {
            get {
                return ResourceManager.GetString("POSITIONCHANNELNAME", resourceCulture);
            }
        }
        
        public static string POSITIONCHANNELNAME_DESC {
            get {
                return ResourceManager.GetString("POSITIONCHANNELNAME_DESC", resourceCulture);
            }
        }
        
        public static string PREV_HIGH_CAPTION {
            get {
                return ResourceManager.GetString("PREV_HIGH_CAPTION", resourceCulture);
            }
        }
        
        public static string PREV_LOW_CAPTION {
            get {
                return ResourceManager.GetString("PREV_LOW_CAPTION", resourceCulture);
            }
        }
        
        public static string PREV_VALUE_CAPTION {
            get {
                return ResourceManager.GetString("PREV_VALUE_CAPTION", resourceCulture);
            }
        }
        
        public static string PREVIOUS_POINT_LABEL {
            get {
                return ResourceManager.GetString("PREVIOUS_POINT_LABEL", resourceCulture);
            }
        }
        
        public static string PROCEDURE {
            get {
                return ResourceManager.GetString("PROCEDURE", resourceCulture);
            }
        }
        
        public static string PropertiesTitle {
            get {
                return ResourceManager.GetString("PropertiesTitle", resourceCulture);
            }
        }
        
        public static string PYTHON_SCRIPT_ON {
            get {
                return ResourceManager.GetString("PYTHON_SCRIPT_ON", resourceCulture);
            }
        }

        public static string PYTHON_SCRIPT_ON_DESC {
            get {
                return ResourceManager.GetString("PYTHON_SCRIPT_ON_DESC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Refresh {
            get {
                object obj = ResourceManager.GetObject("Refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string REFRESH_HTML {
            get {
                return ResourceManager.GetString("REFRESH_HTML", resourceCulture);
            }
        }
        
        public static string REMOVESTATE {
            get {
                return ResourceManager.GetString("REMOVESTATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Resume {
            get {
                object obj = ResourceManager.GetObject("Resume", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap saveas_16x16 {
            get {
                object obj = ResourceManager.GetObject("saveas_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SCHEDULE_VIEWER {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_BATTSPEC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_BATTSPEC", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_CIRCUIT {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_CIRCUIT", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_CTRLBAR_FILE_FILTER {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_CTRLBAR_FILE_FILTER", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_CTRLBAR_FILE_FILTER_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_CTRLBAR_FILE_FILTER_DESC", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_CTRLBAR_PROP {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_CTRLBAR_PROP", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_DATAFILE {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_DATAFILE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_DISABLE_EDIT_SCHEDULE {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_DISABLE_EDIT_SCHEDULE", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_DISABLE_EDIT_SCHEDULE_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_DISABLE_EDIT_SCHEDULE_DESC", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_FILE {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_FILE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_FILE_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_FILE_DESC", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_FILE_FILTER_ERR {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_FILE_FILTER_ERR", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_HEADERGRID_BACKCOLOR {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_HEADERGRID_BACKCOLOR", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_HEADERGRID_BACKCOLOR_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_HEADERGRID_BACKCOLOR_DESC", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_HEADERGRID_FONT {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_HEADERGRID_FONT", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_HEADERGRID_FONT_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_HEADERGRID_FONT_DESC", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_HEADERGRID_FORECOLOR {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_HEADERGRID_FORECOLOR", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_HEADERGRID_FORECOLOR_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_HEADERGRID_FORECOLOR_DESC", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_KEYWORD {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_KEYWORD", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_MID {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_MID", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_NO_CLOSE {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_NO_CLOSE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_NOTETAB_FONT {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_NOTETAB_FONT", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_NOTETAB_FONT_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_NOTETAB_FONT_DESC", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_PROJ_FOLDER {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_PROJ_FOLDER", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_SCHEDULENAME {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SCHEDULENAME", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_SHOW_CIRCUITTEST {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_CIRCUITTEST", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_SHOW_CIRCUITTEST_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_CIRCUITTEST_DESC", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_SHOW_CTRLBAR {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_CTRLBAR", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_SHOW_CTRLBAR_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_CTRLBAR_DESC", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_SHOW_NEXTGOTO {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_NEXTGOTO", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_SHOW_NEXTGOTO_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_NEXTGOTO_DESC", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_SHOW_PAUSERESUME {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_PAUSERESUME", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_SHOW_PAUSERESUME_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_PAUSERESUME_DESC", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_SHOW_STARTSTOP {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_STARTSTOP", resourceCulture);
            }
        }

        public static string SCHEDULE_VIEWER_SHOW_STARTSTOP_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_STARTSTOP_DESC", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_SHOW_TESTS {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_TESTS", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_SHOW_TESTS_DESC {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_SHOW_TESTS_DESC", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_STATUS {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_STATUS", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_STEPNUMBER {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_STEPNUMBER", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_STEPTIME {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_STEPTIME", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_STEPTIMELEFT {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_STEPTIMELEFT", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_TESTTIME {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_TESTTIME", resourceCulture);
            }
        }
        
        public static string SCHEDULE_VIEWER_VALUE {
            get {
                return ResourceManager.GetString("SCHEDULE_VIEWER_VALUE", resourceCulture);
            }
        }
        
        public static string SCRIPTSTRING {
            get {
                return ResourceManager.GetString("SCRIPTSTRING", resourceCulture);
            }
        }
        
        public static string SEPARATOR_BACK_COLOR {
            get {
                return ResourceManager.GetString("SEPARATOR_BACK_COLOR", resourceCulture);
            }
        }
        
        public static string SEPARATOR_BACK_COLOR_DESCRIPTION {
            get {
                return ResourceManager.GetString("SEPARATOR_BACK_COLOR_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SEPARATOR_TEXT_COLOR {
            get {
                return ResourceManager.GetString("SEPARATOR_TEXT_COLOR", resourceCulture);
            }
        }
        
        public static string SEPARATOR_TEXT_COLOR_DESCRIPTION {
            get {
                return ResourceManager.GetString("SEPARATOR_TEXT_COLOR_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SETVALUE_DLG_INVALID_HEX_VALUE {
            get {
                return ResourceManager.GetString("SETVALUE_DLG_INVALID_HEX_VALUE", resourceCulture);
            }
        }
        
        public static string SETVALUE_DLG_INVALID_VALUE {
            get {
                return ResourceManager.GetString("SETVALUE_DLG_INVALID_VALUE", resourceCulture);
            }
        }

        public static string SHOW_ADDRESS_BAR {
            get {
                return ResourceManager.GetString("SHOW_ADDRESS_BAR", resourceCulture);
            }
        }
        
        public static string SHOW_ADDRESS_BAR_DESCRIPTION {
            get {
                return ResourceManager.GetString("SHOW_ADDRESS_BAR_DESCRIPTION", resourceCulture);
            }
        }

        public static string SHOWLASTROWDEFAULT {
            get {
                return ResourceManager.GetString("SHOWLASTROWDEFAULT", resourceCulture);
            }
        }

        public static string SHOWLASTROWDEFAULT_DESC {
            get {
                return ResourceManager.GetString("SHOWLASTROWDEFAULT_DESC", resourceCulture);
            }
        }

        public static string SHOWSELECTFILE {
            get {
                return ResourceManager.GetString("SHOWSELECTFILE", resourceCulture);
            }
        }

        public static string SHOWSELECTFILE_DESC {
            get {
                return ResourceManager.GetString("SHOWSELECTFILE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Silence {
            get {
                object obj = ResourceManager.GetObject("Silence", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SIMPLE_BAR {
            get {
                return ResourceManager.GetString("SIMPLE_BAR", resourceCulture);
            }
        }
        
        public static string SIMPLE_BAR_CHANNEL {
            get {
                return ResourceManager.GetString("SIMPLE_BAR_CHANNEL", resourceCulture);
            }
        }
        
        public static string SIMPLE_BAR_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_BAR_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string SIMPLE_BAR_COLOR {
            get {
                return ResourceManager.GetString("SIMPLE_BAR_COLOR", resourceCulture);
            }
        }
        
        public static string SIMPLE_BAR_COLOR_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_BAR_COLOR_DESC", resourceCulture);
            }
        }

        public static string SIMPLE_BAR_FONT_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_BAR_FONT_DESC", resourceCulture);
            }
        }

        public static string SIMPLE_BAR_SCALING_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_BAR_SCALING_DESC", resourceCulture);
            }
        }
        
        public static string SIMPLE_BUTTON_PANEL {
            get {
                return ResourceManager.GetString("SIMPLE_BUTTON_PANEL", resourceCulture);
            }
        }
        
        public static string SIMPLE_CHANNEL_PANEL {
            get {
                return ResourceManager.GetString("SIMPLE_CHANNEL_PANEL", resourceCulture);
            }
        }
        
        public static string SIMPLE_CHART {
            get {
                return ResourceManager.GetString("SIMPLE_CHART", resourceCulture);
            }
        }
        
        public static string SIMPLE_CHART_BACKGROUND_COLOR {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_BACKGROUND_COLOR", resourceCulture);
            }
        }
        
        public static string SIMPLE_CHART_BACKGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_BACKGROUND_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string SIMPLE_CHART_CHANNEL {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_CHANNEL", resourceCulture);
            }
        }
        
        public static string SIMPLE_CHART_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string SIMPLE_CHART_COLOR {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_COLOR", resourceCulture);
            }
        }
    }
}

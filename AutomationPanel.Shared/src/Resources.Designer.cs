namespace Console.Shared
{
    using System.Drawing;

    /// <summary>Strings and images of the shared library (Resources.resx).</summary>
    public class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("Console.Shared.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        public static System.Globalization.CultureInfo Culture { get { return resourceCulture; } set { resourceCulture = value; } }

        public static string ADD_PANEL_FAILED { get { return ResourceManager.GetString("ADD_PANEL_FAILED", resourceCulture); } }
        public static string OK { get { return ResourceManager.GetString("OK", resourceCulture); } }
        public static string CANCEL { get { return ResourceManager.GetString("CANCEL", resourceCulture); } }
        public static string APID { get { return ResourceManager.GetString("APID", resourceCulture); } }
        public static string APID_DESC { get { return ResourceManager.GetString("APID_DESC", resourceCulture); } }
        public static string AUTO { get { return ResourceManager.GetString("AUTO", resourceCulture); } }
        public static string AppErrorResources { get { return ResourceManager.GetString("AppErrorResources", resourceCulture); } }
        public static string AppWarningResources { get { return ResourceManager.GetString("AppWarningResources", resourceCulture); } }
        public static string ArrowRadius_Validation_Format { get { return ResourceManager.GetString("ArrowRadius_Validation_Format", resourceCulture); } }
        public static string ArrowRadius_Validation_Negative { get { return ResourceManager.GetString("ArrowRadius_Validation_Negative", resourceCulture); } }
        public static string ArrowRadius_Validation_Overflow { get { return ResourceManager.GetString("ArrowRadius_Validation_Overflow", resourceCulture); } }
        public static string ArrowSize_Validation { get { return ResourceManager.GetString("ArrowSize_Validation", resourceCulture); } }
        public static string ArrowSize_Validation_NeedsComma { get { return ResourceManager.GetString("ArrowSize_Validation_NeedsComma", resourceCulture); } }
        public static string CATEGORY_APPEARANCE { get { return ResourceManager.GetString("CATEGORY_APPEARANCE", resourceCulture); } }
        public static string CATEGORY_APPEARANCE_CUSTOM { get { return ResourceManager.GetString("CATEGORY_APPEARANCE_CUSTOM", resourceCulture); } }
        public static string CATEGORY_BEHAVIOR { get { return ResourceManager.GetString("CATEGORY_BEHAVIOR", resourceCulture); } }
        public static string CATEGORY_DATA { get { return ResourceManager.GetString("CATEGORY_DATA", resourceCulture); } }
        public static string CATEGORY_LABEL { get { return ResourceManager.GetString("CATEGORY_LABEL", resourceCulture); } }
        public static string CATEGORY_LAYOUT { get { return ResourceManager.GetString("CATEGORY_LAYOUT", resourceCulture); } }
        public static string CATEGORY_SCALE { get { return ResourceManager.GetString("CATEGORY_SCALE", resourceCulture); } }
        public static string DEFAULT { get { return ResourceManager.GetString("DEFAULT", resourceCulture); } }
        public static string DLGTEXT_INVALID_CHARS { get { return ResourceManager.GetString("DLGTEXT_INVALID_CHARS", resourceCulture); } }
        public static string Dockable { get { return ResourceManager.GetString("Dockable", resourceCulture); } }
        public static string ERROR_INPUT_OUT_OF_RANGE { get { return ResourceManager.GetString("ERROR_INPUT_OUT_OF_RANGE", resourceCulture); } }
        public static string ERROR_UPDATE_LABEL_TAG { get { return ResourceManager.GetString("ERROR_UPDATE_LABEL_TAG", resourceCulture); } }
        public static string ERR_MULTIPLE_SINGLEINSTANCE_PANEL { get { return ResourceManager.GetString("ERR_MULTIPLE_SINGLEINSTANCE_PANEL", resourceCulture); } }
        public static string ERR_SOLUTION_ALREADYOPEN { get { return ResourceManager.GetString("ERR_SOLUTION_ALREADYOPEN", resourceCulture); } }
        public static string HORIZONTAL_ALIGNMENT_CENTER { get { return ResourceManager.GetString("HORIZONTAL_ALIGNMENT_CENTER", resourceCulture); } }
        public static string HORIZONTAL_ALIGNMENT_LEFT { get { return ResourceManager.GetString("HORIZONTAL_ALIGNMENT_LEFT", resourceCulture); } }
        public static string HORIZONTAL_ALIGNMENT_RIGHT { get { return ResourceManager.GetString("HORIZONTAL_ALIGNMENT_RIGHT", resourceCulture); } }
        public static string HOT_KEY_CTRL_0 { get { return ResourceManager.GetString("HOT_KEY_CTRL_0", resourceCulture); } }
        public static string HOT_KEY_CTRL_1 { get { return ResourceManager.GetString("HOT_KEY_CTRL_1", resourceCulture); } }
        public static string HOT_KEY_CTRL_2 { get { return ResourceManager.GetString("HOT_KEY_CTRL_2", resourceCulture); } }
        public static string HOT_KEY_CTRL_3 { get { return ResourceManager.GetString("HOT_KEY_CTRL_3", resourceCulture); } }
        public static string HOT_KEY_CTRL_4 { get { return ResourceManager.GetString("HOT_KEY_CTRL_4", resourceCulture); } }
        public static string HOT_KEY_CTRL_5 { get { return ResourceManager.GetString("HOT_KEY_CTRL_5", resourceCulture); } }
        public static string HOT_KEY_CTRL_6 { get { return ResourceManager.GetString("HOT_KEY_CTRL_6", resourceCulture); } }
        public static string HOT_KEY_CTRL_7 { get { return ResourceManager.GetString("HOT_KEY_CTRL_7", resourceCulture); } }
        public static string HOT_KEY_CTRL_8 { get { return ResourceManager.GetString("HOT_KEY_CTRL_8", resourceCulture); } }
        public static string HOT_KEY_CTRL_9 { get { return ResourceManager.GetString("HOT_KEY_CTRL_9", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_0 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_0", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_1 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_1", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_2 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_2", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_3 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_3", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_4 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_4", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_5 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_5", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_6 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_6", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_7 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_7", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_8 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_8", resourceCulture); } }
        public static string HOT_KEY_CTRL_ALT_9 { get { return ResourceManager.GetString("HOT_KEY_CTRL_ALT_9", resourceCulture); } }
        public static string HOT_KEY_NONE { get { return ResourceManager.GetString("HOT_KEY_NONE", resourceCulture); } }
        public static string LayoutCantChangeSaveDirectory { get { return ResourceManager.GetString("LayoutCantChangeSaveDirectory", resourceCulture); } }
        public static string LayoutCloseWarning { get { return ResourceManager.GetString("LayoutCloseWarning", resourceCulture); } }
        public static string LayoutDisplayName { get { return ResourceManager.GetString("LayoutDisplayName", resourceCulture); } }
        public static string LayoutDisplayName_Desc { get { return ResourceManager.GetString("LayoutDisplayName_Desc", resourceCulture); } }
        public static string LayoutForm_FileExists { get { return ResourceManager.GetString("LayoutForm_FileExists", resourceCulture); } }
        public static string LayoutMaxSize { get { return ResourceManager.GetString("LayoutMaxSize", resourceCulture); } }
        public static string LayoutMaxSize_Desc { get { return ResourceManager.GetString("LayoutMaxSize_Desc", resourceCulture); } }
        public static string LayoutNameExternal { get { return ResourceManager.GetString("LayoutNameExternal", resourceCulture); } }
        public static string LayoutSaveBeforeEdit { get { return ResourceManager.GetString("LayoutSaveBeforeEdit", resourceCulture); } }
        public static string LayoutShowCloseButton { get { return ResourceManager.GetString("LayoutShowCloseButton", resourceCulture); } }
        public static string LayoutShowCloseButton_Desc { get { return ResourceManager.GetString("LayoutShowCloseButton_Desc", resourceCulture); } }
        public static string LayoutShowPanelBorder { get { return ResourceManager.GetString("LayoutShowPanelBorder", resourceCulture); } }
        public static string LayoutShowPanelBorder_Desc { get { return ResourceManager.GetString("LayoutShowPanelBorder_Desc", resourceCulture); } }
        public static string LayoutSnapGridSpacing { get { return ResourceManager.GetString("LayoutSnapGridSpacing", resourceCulture); } }
        public static string LayoutSnapGridSpacing_Desc { get { return ResourceManager.GetString("LayoutSnapGridSpacing_Desc", resourceCulture); } }
        public static string LoadOnStartup { get { return ResourceManager.GetString("LoadOnStartup", resourceCulture); } }
        public static string MAX_PANELS_PER_LAYOUT { get { return ResourceManager.GetString("MAX_PANELS_PER_LAYOUT", resourceCulture); } }
        public static string MENU_PANEL_TEMPLATE_SAVE_AS { get { return ResourceManager.GetString("MENU_PANEL_TEMPLATE_SAVE_AS", resourceCulture); } }
        public static string ModifyPropertiesGroup { get { return ResourceManager.GetString("ModifyPropertiesGroup", resourceCulture); } }
        public static string ModifyPropertiesGroup_Desc { get { return ResourceManager.GetString("ModifyPropertiesGroup_Desc", resourceCulture); } }
        public static string NO_ADD_PANEL_BORDERLESS_LAYOUT { get { return ResourceManager.GetString("NO_ADD_PANEL_BORDERLESS_LAYOUT", resourceCulture); } }
        public static string Name { get { return ResourceManager.GetString("Name", resourceCulture); } }
        public static string PANEL_ALREADY_EXIST { get { return ResourceManager.GetString("PANEL_ALREADY_EXIST", resourceCulture); } }
        public static string PANEL_TYPE_LIMIT_REACHED { get { return ResourceManager.GetString("PANEL_TYPE_LIMIT_REACHED", resourceCulture); } }
        public static string PASSWORDS_NOT_DIFFERENT { get { return ResourceManager.GetString("PASSWORDS_NOT_DIFFERENT", resourceCulture); } }
        public static string PASSWORDS_NO_MATCH { get { return ResourceManager.GetString("PASSWORDS_NO_MATCH", resourceCulture); } }
        public static string PASSWORD_CHANGE_FAIL { get { return ResourceManager.GetString("PASSWORD_CHANGE_FAIL", resourceCulture); } }
        public static string PASSWORD_CHANGE_LOGIN_FAIL { get { return ResourceManager.GetString("PASSWORD_CHANGE_LOGIN_FAIL", resourceCulture); } }
        public static string PASSWORD_CHANGE_SUCCESS { get { return ResourceManager.GetString("PASSWORD_CHANGE_SUCCESS", resourceCulture); } }
        public static string PYTHONMESSAGE_INVALID_DEFAULT_ORDER { get { return ResourceManager.GetString("PYTHONMESSAGE_INVALID_DEFAULT_ORDER", resourceCulture); } }
        public static string PYTHONMESSAGE_NEED_CONTIGUOUS { get { return ResourceManager.GetString("PYTHONMESSAGE_NEED_CONTIGUOUS", resourceCulture); } }
        public static string PYTHONMESSAGE_NEED_VALUE { get { return ResourceManager.GetString("PYTHONMESSAGE_NEED_VALUE", resourceCulture); } }
        public static string PropertyManager { get { return ResourceManager.GetString("PropertyManager", resourceCulture); } }
        public static string SCHEDULE_PREVIEW_DLG_TITLE { get { return ResourceManager.GetString("SCHEDULE_PREVIEW_DLG_TITLE", resourceCulture); } }
        public static string SELECTPANEL_LOCAL { get { return ResourceManager.GetString("SELECTPANEL_LOCAL", resourceCulture); } }
        public static string SELECTPANEL_SYSTEM { get { return ResourceManager.GetString("SELECTPANEL_SYSTEM", resourceCulture); } }
        public static string SELECTPANEL_TEMPLATES { get { return ResourceManager.GetString("SELECTPANEL_TEMPLATES", resourceCulture); } }
        public static string SELECT_CHANNEL { get { return ResourceManager.GetString("SELECT_CHANNEL", resourceCulture); } }
        public static string SELECT_PROCEDURE { get { return ResourceManager.GetString("SELECT_PROCEDURE", resourceCulture); } }
        public static string SaveAsTemplate_Filter { get { return ResourceManager.GetString("SaveAsTemplate_Filter", resourceCulture); } }
        public static string TESTCTRL_TOOLBAR_OFFSET { get { return ResourceManager.GetString("TESTCTRL_TOOLBAR_OFFSET", resourceCulture); } }
        public static string TESTCTRL_TOOLBAR_OFFSET_DESC { get { return ResourceManager.GetString("TESTCTRL_TOOLBAR_OFFSET_DESC", resourceCulture); } }
        public static string TEST_MONITOR { get { return ResourceManager.GetString("TEST_MONITOR", resourceCulture); } }
        public static string ToolbarFile_DisplayName { get { return ResourceManager.GetString("ToolbarFile_DisplayName", resourceCulture); } }
        public static string USESKIN { get { return ResourceManager.GetString("USESKIN", resourceCulture); } }
        public static string USESKIN_DESC { get { return ResourceManager.GetString("USESKIN_DESC", resourceCulture); } }
        public static string VSNotAllowed { get { return ResourceManager.GetString("VSNotAllowed", resourceCulture); } }
        public static string WallpaperFile { get { return ResourceManager.GetString("WallpaperFile", resourceCulture); } }
        public static string WallpaperSizeMode { get { return ResourceManager.GetString("WallpaperSizeMode", resourceCulture); } }
        public static Bitmap AddSelect { get { return (Bitmap)ResourceManager.GetObject("AddSelect", resourceCulture); } }
        public static Bitmap button_decrease { get { return (Bitmap)ResourceManager.GetObject("button_decrease", resourceCulture); } }
        public static Bitmap button_increase { get { return (Bitmap)ResourceManager.GetObject("button_increase", resourceCulture); } }
        public static Bitmap msg_check { get { return (Bitmap)ResourceManager.GetObject("msg_check", resourceCulture); } }
        public static Bitmap msg_check_checked { get { return (Bitmap)ResourceManager.GetObject("msg_check_checked", resourceCulture); } }
        public static Bitmap msg_check_unchecked { get { return (Bitmap)ResourceManager.GetObject("msg_check_unchecked", resourceCulture); } }
        public static Bitmap msg_error { get { return (Bitmap)ResourceManager.GetObject("msg_error", resourceCulture); } }
        public static Bitmap msg_error_checked { get { return (Bitmap)ResourceManager.GetObject("msg_error_checked", resourceCulture); } }
        public static Bitmap msg_error_unchecked { get { return (Bitmap)ResourceManager.GetObject("msg_error_unchecked", resourceCulture); } }
        public static Bitmap msg_limits { get { return (Bitmap)ResourceManager.GetObject("msg_limits", resourceCulture); } }
        public static Bitmap msg_limits_checked { get { return (Bitmap)ResourceManager.GetObject("msg_limits_checked", resourceCulture); } }
        public static Bitmap msg_limits_unchecked { get { return (Bitmap)ResourceManager.GetObject("msg_limits_unchecked", resourceCulture); } }
        public static Bitmap msg_mail { get { return (Bitmap)ResourceManager.GetObject("msg_mail", resourceCulture); } }
        public static Bitmap msg_mail_checked { get { return (Bitmap)ResourceManager.GetObject("msg_mail_checked", resourceCulture); } }
        public static Bitmap msg_mail_unchecked { get { return (Bitmap)ResourceManager.GetObject("msg_mail_unchecked", resourceCulture); } }
        public static Bitmap msg_malformed { get { return (Bitmap)ResourceManager.GetObject("msg_malformed", resourceCulture); } }
        public static Bitmap msg_malformed_checked { get { return (Bitmap)ResourceManager.GetObject("msg_malformed_checked", resourceCulture); } }
        public static Bitmap msg_malformed_unchecked { get { return (Bitmap)ResourceManager.GetObject("msg_malformed_unchecked", resourceCulture); } }
        public static Bitmap syslog_img_comment { get { return (Bitmap)ResourceManager.GetObject("syslog_img_comment", resourceCulture); } }
        public static Bitmap syslog_img_comment_checked { get { return (Bitmap)ResourceManager.GetObject("syslog_img_comment_checked", resourceCulture); } }
        public static Bitmap syslog_img_comment_unchecked { get { return (Bitmap)ResourceManager.GetObject("syslog_img_comment_unchecked", resourceCulture); } }
        public static Bitmap syslog_img_log { get { return (Bitmap)ResourceManager.GetObject("syslog_img_log", resourceCulture); } }
        public static Bitmap syslog_img_log_checked { get { return (Bitmap)ResourceManager.GetObject("syslog_img_log_checked", resourceCulture); } }
        public static Bitmap syslog_img_log_unchecked { get { return (Bitmap)ResourceManager.GetObject("syslog_img_log_unchecked", resourceCulture); } }
        public static Bitmap syslog_img_security { get { return (Bitmap)ResourceManager.GetObject("syslog_img_security", resourceCulture); } }
        public static Bitmap syslog_img_security_checked { get { return (Bitmap)ResourceManager.GetObject("syslog_img_security_checked", resourceCulture); } }
        public static Bitmap syslog_img_security_unchecked { get { return (Bitmap)ResourceManager.GetObject("syslog_img_security_unchecked", resourceCulture); } }
        public static string Image { get { return ResourceManager.GetString("Image", resourceCulture); } }
        public static string Indicator { get { return ResourceManager.GetString("Indicator", resourceCulture); } }
        public static string MailslotMessage { get { return ResourceManager.GetString("MailslotMessage", resourceCulture); } }
        public static string Message { get { return ResourceManager.GetString("Message", resourceCulture); } }
        public static string Text { get { return ResourceManager.GetString("Text", resourceCulture); } }
        public static string Ticker { get { return ResourceManager.GetString("Ticker", resourceCulture); } }
        public static string ToolTip { get { return ResourceManager.GetString("ToolTip", resourceCulture); } }
        public static string Width { get { return ResourceManager.GetString("Width", resourceCulture); } }
    }
}

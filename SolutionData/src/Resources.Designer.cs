namespace SolutionData {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolutionData.Resources", typeof(Resources).Assembly);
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
        
        public static string BATTERYTYPE_NO_CHAN_NAME {
            get {
                return ResourceManager.GetString("BATTERYTYPE_NO_CHAN_NAME", resourceCulture);
            }
        }
        
        public static string BATTERYTYPE_VALUE_NOT_ASCENDING {
            get {
                return ResourceManager.GetString("BATTERYTYPE_VALUE_NOT_ASCENDING", resourceCulture);
            }
        }
        
        public static string CIRCUITS_FIND {
            get {
                return ResourceManager.GetString("CIRCUITS_FIND", resourceCulture);
            }
        }
        
        public static string COMMENT {
            get {
                return ResourceManager.GetString("COMMENT", resourceCulture);
            }
        }
        
        public static string CONTROL_MODES {
            get {
                return ResourceManager.GetString("CONTROL_MODES", resourceCulture);
            }
        }
        
        public static string CONTROLGROUP_FIND {
            get {
                return ResourceManager.GetString("CONTROLGROUP_FIND", resourceCulture);
            }
        }
        
        public static string DATA_LOG {
            get {
                return ResourceManager.GetString("DATA_LOG", resourceCulture);
            }
        }
        
        public static string DATA_QUALITY_GROUP {
            get {
                return ResourceManager.GetString("DATA_QUALITY_GROUP", resourceCulture);
            }
        }
        
        public static string DBFILE_FIND {
            get {
                return ResourceManager.GetString("DBFILE_FIND", resourceCulture);
            }
        }
        
        public static string DELIMITEDFIELDROW_FIND {
            get {
                return ResourceManager.GetString("DELIMITEDFIELDROW_FIND", resourceCulture);
            }
        }
        
        public static string DEVICE_FIND {
            get {
                return ResourceManager.GetString("DEVICE_FIND", resourceCulture);
            }
        }
        
        public static string DQ_ABOVE {
            get {
                return ResourceManager.GetString("DQ_ABOVE", resourceCulture);
            }
        }
        
        public static string DQ_BELOW {
            get {
                return ResourceManager.GetString("DQ_BELOW", resourceCulture);
            }
        }
        
        public static string DQ_FORMULA {
            get {
                return ResourceManager.GetString("DQ_FORMULA", resourceCulture);
            }
        }
        
        public static string DQ_HIGHLOW {
            get {
                return ResourceManager.GetString("DQ_HIGHLOW", resourceCulture);
            }
        }
        
        public static string DQ_TOLERANCE {
            get {
                return ResourceManager.GetString("DQ_TOLERANCE", resourceCulture);
            }
        }
        
        public static string DQ_TOLERANCEPERCENT {
            get {
                return ResourceManager.GetString("DQ_TOLERANCEPERCENT", resourceCulture);
            }
        }
        
        public static string DYNACALC_CANNOT_ACTIVATE {
            get {
                return ResourceManager.GetString("DYNACALC_CANNOT_ACTIVATE", resourceCulture);
            }
        }
        
        public static string DYNACALC_ERROR_OPEN_LABCALC_FILE {
            get {
                return ResourceManager.GetString("DYNACALC_ERROR_OPEN_LABCALC_FILE", resourceCulture);
            }
        }
        
        public static string DYNACALC_EXCEED_MAX_ROWS {
            get {
                return ResourceManager.GetString("DYNACALC_EXCEED_MAX_ROWS", resourceCulture);
            }
        }
        
        public static string DYNACALC_INVALID_CHAN_TYPE {
            get {
                return ResourceManager.GetString("DYNACALC_INVALID_CHAN_TYPE", resourceCulture);
            }
        }
        
        public static string ELEMENT {
            get {
                return ResourceManager.GetString("ELEMENT", resourceCulture);
            }
        }
        
        public static string ERR_ADDMODULE_INSTANCE_IN_USE {
            get {
                return ResourceManager.GetString("ERR_ADDMODULE_INSTANCE_IN_USE", resourceCulture);
            }
        }
        
        public static string ERR_ADDMODULE_MAXINSTANCES {
            get {
                return ResourceManager.GetString("ERR_ADDMODULE_MAXINSTANCES", resourceCulture);
            }
        }
        
        public static string ERR_ADDMODULE_UNKNOWN {
            get {
                return ResourceManager.GetString("ERR_ADDMODULE_UNKNOWN", resourceCulture);
            }
        }
        
        public static string ERR_ALIAS_HAS_COMMA {
            get {
                return ResourceManager.GetString("ERR_ALIAS_HAS_COMMA", resourceCulture);
            }
        }
        
        public static string ERR_ALIAS_TOO_LONG {
            get {
                return ResourceManager.GetString("ERR_ALIAS_TOO_LONG", resourceCulture);
            }
        }
        
        public static string ERR_BLACKBOX_FILESIZE {
            get {
                return ResourceManager.GetString("ERR_BLACKBOX_FILESIZE", resourceCulture);
            }
        }
        
        public static string ERR_BLACKBOX_POSTTRIGGER {
            get {
                return ResourceManager.GetString("ERR_BLACKBOX_POSTTRIGGER", resourceCulture);
            }
        }
        
        public static string ERR_BLACKBOX_PRETRIGGER {
            get {
                return ResourceManager.GetString("ERR_BLACKBOX_PRETRIGGER", resourceCulture);
            }
        }
        
        public static string ERR_BLACKBOX_SETTINGS_CAPTION {
            get {
                return ResourceManager.GetString("ERR_BLACKBOX_SETTINGS_CAPTION", resourceCulture);
            }
        }
        
        public static string ERR_BLACKBOX_SETTINGS_DETAILS {
            get {
                return ResourceManager.GetString("ERR_BLACKBOX_SETTINGS_DETAILS", resourceCulture);
            }
        }
        
        public static string ERR_CHANNEL_NAME_ILLEGAL_CHAR {
            get {
                return ResourceManager.GetString("ERR_CHANNEL_NAME_ILLEGAL_CHAR", resourceCulture);
            }
        }
        
        public static string ERR_CHANNEL_NAME_IN_USE {
            get {
                return ResourceManager.GetString("ERR_CHANNEL_NAME_IN_USE", resourceCulture);
            }
        }
        
        public static string ERR_CHANNEL_NAME_INVALID {
            get {
                return ResourceManager.GetString("ERR_CHANNEL_NAME_INVALID", resourceCulture);
            }
        }
        
        public static string ERR_CHANNEL_NAME_INVALID_FIRST_CHAR {
            get {
                return ResourceManager.GetString("ERR_CHANNEL_NAME_INVALID_FIRST_CHAR", resourceCulture);
            }
        }
        
        public static string ERR_CHANNEL_NAME_TOO_LONG {
            get {
                return ResourceManager.GetString("ERR_CHANNEL_NAME_TOO_LONG", resourceCulture);
            }
        }
        
        public static string ERR_CIRPARAM_HIGHLIMIT_EMPTY {
            get {
                return ResourceManager.GetString("ERR_CIRPARAM_HIGHLIMIT_EMPTY", resourceCulture);
            }
        }
        
        public static string ERR_CIRPARAM_HL_IT {
            get {
                return ResourceManager.GetString("ERR_CIRPARAM_HL_IT", resourceCulture);
            }
        }
        
        public static string ERR_CIRPARAM_LL_IT {
            get {
                return ResourceManager.GetString("ERR_CIRPARAM_LL_IT", resourceCulture);
            }
        }
        
        public static string ERR_CIRPARAM_LOWLIMIT_EMPTY {
            get {
                return ResourceManager.GetString("ERR_CIRPARAM_LOWLIMIT_EMPTY", resourceCulture);
            }
        }
        
        public static string ERR_CIRPARAM_NAME_EMPTY {
            get {
                return ResourceManager.GetString("ERR_CIRPARAM_NAME_EMPTY", resourceCulture);
            }
        }
        
        public static string ERR_DESCRIPTION_TOO_LONG {
            get {
                return ResourceManager.GetString("ERR_DESCRIPTION_TOO_LONG", resourceCulture);
            }
        }
        
        public static string ERR_DQG_DUPLICATE_CHANNEL {
            get {
                return ResourceManager.GetString("ERR_DQG_DUPLICATE_CHANNEL", resourceCulture);
            }
        }
        
        public static string ERR_DQG_HIGH_TOO_LOW {
            get {
                return ResourceManager.GetString("ERR_DQG_HIGH_TOO_LOW", resourceCulture);
            }
        }
        
        public static string ERR_DQG_INVALID_STATUS {
            get {
                return ResourceManager.GetString("ERR_DQG_INVALID_STATUS", resourceCulture);
            }
        }
        
        public static string ERR_DQG_LOW_TOO_HIGH {
            get {
                return ResourceManager.GetString("ERR_DQG_LOW_TOO_HIGH", resourceCulture);
            }
        }
        
        public static string ERR_DQG_NOT_NUMBER {
            get {
                return ResourceManager.GetString("ERR_DQG_NOT_NUMBER", resourceCulture);
            }
        }
        
        public static string ERR_DQG_NOT_NUMBER_OR_CHANNEL {
            get {
                return ResourceManager.GetString("ERR_DQG_NOT_NUMBER_OR_CHANNEL", resourceCulture);
            }
        }
        
        public static string ERR_DQG_NOT_NUMERIC_CHANNEL {
            get {
                return ResourceManager.GetString("ERR_DQG_NOT_NUMERIC_CHANNEL", resourceCulture);
            }
        }
        
        public static string ERR_DUPLICATE_STEPLABEL {
            get {
                return ResourceManager.GetString("ERR_DUPLICATE_STEPLABEL", resourceCulture);
            }
        }
        
        public static string ERR_DYNACALC_CUSTNAME_EMPTY {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_CUSTNAME_EMPTY", resourceCulture);
            }
        }
        
        public static string ERR_DYNACALC_ELSEIF_ATROW {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_ELSEIF_ATROW", resourceCulture);
            }
        }
        
        public static string ERR_DYNACALC_MULTI_IFS_ATROW {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_MULTI_IFS_ATROW", resourceCulture);
            }
        }
        
        public static string ERR_DYNACALC_NO_CALCULATION_ATROW {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_NO_CALCULATION_ATROW", resourceCulture);
            }
        }
        
        public static string ERR_DYNACALC_NO_ELSE_CALCULATION_ATROW {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_NO_ELSE_CALCULATION_ATROW", resourceCulture);
            }
        }
        
        public static string ERR_DYNACALC_ONE_FORMULA {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_ONE_FORMULA", resourceCulture);
            }
        }
        
        public static string ERR_DYNACALC_ONE_FORMULA_CONDITION {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_ONE_FORMULA_CONDITION", resourceCulture);
            }
        }
        
        public static string ERR_FIELD_NOT_NUMBER {
            get {
                return ResourceManager.GetString("ERR_FIELD_NOT_NUMBER", resourceCulture);
            }
        }
        
        public static string ERR_INTERVAR_DUP_CHANNAME {
            get {
                return ResourceManager.GetString("ERR_INTERVAR_DUP_CHANNAME", resourceCulture);
            }
        }
        
        public static string ERR_INTERVAR_DUP_INTERVARS {
            get {
                return ResourceManager.GetString("ERR_INTERVAR_DUP_INTERVARS", resourceCulture);
            }
        }
        
        public static string ERR_INVALID_STEPLABEL {
            get {
                return ResourceManager.GetString("ERR_INVALID_STEPLABEL", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_ACTION_TOO_LONG {
            get {
                return ResourceManager.GetString("ERR_LIMIT_ACTION_TOO_LONG", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_FIELD_EMPTY {
            get {
                return ResourceManager.GetString("ERR_LIMIT_FIELD_EMPTY", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_HIGH_LIMIT {
            get {
                return ResourceManager.GetString("ERR_LIMIT_HIGH_LIMIT", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_HIGH_WARNING {
            get {
                return ResourceManager.GetString("ERR_LIMIT_HIGH_WARNING", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_IGNORE_TIME {
            get {
                return ResourceManager.GetString("ERR_LIMIT_IGNORE_TIME", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_LOW_LIMIT {
            get {
                return ResourceManager.GetString("ERR_LIMIT_LOW_LIMIT", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_LOW_WARNING {
            get {
                return ResourceManager.GetString("ERR_LIMIT_LOW_WARNING", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_NOT_NUMERIC {
            get {
                return ResourceManager.GetString("ERR_LIMIT_NOT_NUMERIC", resourceCulture);
            }
        }
        
        public static string ERR_LIMIT_NOT_NUMERIC_CHAN {
            get {
                return ResourceManager.GetString("ERR_LIMIT_NOT_NUMERIC_CHAN", resourceCulture);
            }
        }
        
        public static string ERR_LOG_ON_CHANGE {
            get {
                return ResourceManager.GetString("ERR_LOG_ON_CHANGE", resourceCulture);
            }
        }
        
        public static string ERR_LOOKUP_TABLE_ASCENDING {
            get {
                return ResourceManager.GetString("ERR_LOOKUP_TABLE_ASCENDING", resourceCulture);
            }
        }
        
        public static string ERR_LOOKUP_TABLE_EMPTY {
            get {
                return ResourceManager.GetString("ERR_LOOKUP_TABLE_EMPTY", resourceCulture);
            }
        }
        
        public static string ERR_LOOKUP_TABLE_INVALID_CHANNEL {
            get {
                return ResourceManager.GetString("ERR_LOOKUP_TABLE_INVALID_CHANNEL", resourceCulture);
            }
        }
        
        public static string ERR_LOOKUP_TABLE_LOOKUPVALUE {
            get {
                return ResourceManager.GetString("ERR_LOOKUP_TABLE_LOOKUPVALUE", resourceCulture);
            }
        }
        
        public static string ERR_LOOKUP_TABLE_NO_CHANNEL {
            get {
                return ResourceManager.GetString("ERR_LOOKUP_TABLE_NO_CHANNEL", resourceCulture);
            }
        }
        
        public static string ERR_LOOKUP_TABLE_RETURNVALUE {
            get {
                return ResourceManager.GetString("ERR_LOOKUP_TABLE_RETURNVALUE", resourceCulture);
            }
        }
        
        public static string ERR_LOW_HIGH_EU_INVALID {
            get {
                return ResourceManager.GetString("ERR_LOW_HIGH_EU_INVALID", resourceCulture);
            }
        }
        
        public static string ERR_MAX_NONPAUSE_LINES {
            get {
                return ResourceManager.GetString("ERR_MAX_NONPAUSE_LINES", resourceCulture);
            }
        }
        
        public static string ERR_MAX_PROC_LINES {
            get {
                return ResourceManager.GetString("ERR_MAX_PROC_LINES", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_CHECK_PREFIX {
            get {
                return ResourceManager.GetString("ERR_MODULE_CHECK_PREFIX", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_ISDIRTY {
            get {
                return ResourceManager.GetString("ERR_MODULE_ISDIRTY", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_NAME_EMPTY {
            get {
                return ResourceManager.GetString("ERR_MODULE_NAME_EMPTY", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_NAME_INVALID {
            get {
                return ResourceManager.GetString("ERR_MODULE_NAME_INVALID", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_PREFIX_CONTAINS_OLD {
            get {
                return ResourceManager.GetString("ERR_MODULE_PREFIX_CONTAINS_OLD", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_PREFIX_EMPTY {
            get {
                return ResourceManager.GetString("ERR_MODULE_PREFIX_EMPTY", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_PREFIX_INVALID {
            get {
                return ResourceManager.GetString("ERR_MODULE_PREFIX_INVALID", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_PREFIX_PREFIX {
            get {
                return ResourceManager.GetString("ERR_MODULE_PREFIX_PREFIX", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_PREFIX_SUBSTRINGOFDEVICEID {
            get {
                return ResourceManager.GetString("ERR_MODULE_PREFIX_SUBSTRINGOFDEVICEID", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_RUNNING {
            get {
                return ResourceManager.GetString("ERR_MODULE_RUNNING", resourceCulture);
            }
        }
        
        public static string ERR_MODULE_TESTMGR_RUNNING {
            get {
                return ResourceManager.GetString("ERR_MODULE_TESTMGR_RUNNING", resourceCulture);
            }
        }
        
        public static string ERR_NEGATIVE_NUMBER {
            get {
                return ResourceManager.GetString("ERR_NEGATIVE_NUMBER", resourceCulture);
            }
        }
        
        public static string ERR_PHYSICAL_CHAN_ASSIGNED {
            get {
                return ResourceManager.GetString("ERR_PHYSICAL_CHAN_ASSIGNED", resourceCulture);
            }
        }
        
        public static string ERR_PHYSICAL_CHAN_INVALID_NUM_REMOVE_REFERENCE {
            get {
                return ResourceManager.GetString("ERR_PHYSICAL_CHAN_INVALID_NUM_REMOVE_REFERENCE", resourceCulture);
            }
        }
        
        public static string ERR_PHYSICAL_CHAN_NOT_NUMBER {
            get {
                return ResourceManager.GetString("ERR_PHYSICAL_CHAN_NOT_NUMBER", resourceCulture);
            }
        }
        
        public static string ERR_PHYSICAL_CHAN_REMOVE_REFERENCE {
            get {
                return ResourceManager.GetString("ERR_PHYSICAL_CHAN_REMOVE_REFERENCE", resourceCulture);
            }
        }
        
        public static string ERR_PLOTBUFFER_DUPLICATE {
            get {
                return ResourceManager.GetString("ERR_PLOTBUFFER_DUPLICATE", resourceCulture);
            }
        }
        
        public static string ERR_PLOTBUFFER_HASERRORS {
            get {
                return ResourceManager.GetString("ERR_PLOTBUFFER_HASERRORS", resourceCulture);
            }
        }
        
        public static string ERR_PLOTBUFFER_NONNUMERIC {
            get {
                return ResourceManager.GetString("ERR_PLOTBUFFER_NONNUMERIC", resourceCulture);
            }
        }
        
        public static string ERR_REMOVEMODULE_UNKNOWN {
            get {
                return ResourceManager.GetString("ERR_REMOVEMODULE_UNKNOWN", resourceCulture);
            }
        }
        
        public static string ERR_RENAME_NAME_IN_USE_IGNORED {
            get {
                return ResourceManager.GetString("ERR_RENAME_NAME_IN_USE_IGNORED", resourceCulture);
            }
        }
        
        public static string ERR_RENAME_NAME_IN_USE_MACRO {
            get {
                return ResourceManager.GetString("ERR_RENAME_NAME_IN_USE_MACRO", resourceCulture);
            }
        }
        
        public static string ERR_RENAME_NAME_IN_USE_PROCEDURE {
            get {
                return ResourceManager.GetString("ERR_RENAME_NAME_IN_USE_PROCEDURE", resourceCulture);
            }
        }
        
        public static string ERR_RENAME_NAME_IN_USE_SEQUENCE {
            get {
                return ResourceManager.GetString("ERR_RENAME_NAME_IN_USE_SEQUENCE", resourceCulture);
            }
        }
        
        public static string ERR_RENAME_NAME_IN_USE_SETVALUE {
            get {
                return ResourceManager.GetString("ERR_RENAME_NAME_IN_USE_SETVALUE", resourceCulture);
            }
        }
        
        public static string ERR_RENAME_NAME_IN_USE_STATE {
            get {
                return ResourceManager.GetString("ERR_RENAME_NAME_IN_USE_STATE", resourceCulture);
            }
        }
        
        public static string ERR_RENAME_NAME_IN_USE_TESTFORMULA {
            get {
                return ResourceManager.GetString("ERR_RENAME_NAME_IN_USE_TESTFORMULA", resourceCulture);
            }
        }
        
        public static string ERR_SAVEAS_COPYFAILED {
            get {
                return ResourceManager.GetString("ERR_SAVEAS_COPYFAILED", resourceCulture);
            }
        }
        
        public static string ERR_SAVEAS_EDITING {
            get {
                return ResourceManager.GetString("ERR_SAVEAS_EDITING", resourceCulture);
            }
        }
        
        public static string ERR_SAVEAS_RUNNING {
            get {
                return ResourceManager.GetString("ERR_SAVEAS_RUNNING", resourceCulture);
            }
        }
        
        public static string ERR_SAVEAS_SAVEFAILED {
            get {
                return ResourceManager.GetString("ERR_SAVEAS_SAVEFAILED", resourceCulture);
            }
        }
        
        public static string ERR_SCH_STEPCOND_INDEXED_NOT_VOA {
            get {
                return ResourceManager.GetString("ERR_SCH_STEPCOND_INDEXED_NOT_VOA", resourceCulture);
            }
        }
        
        public static string ERR_SCH_STEPCOND_INVALID_INDEX {
            get {
                return ResourceManager.GetString("ERR_SCH_STEPCOND_INVALID_INDEX", resourceCulture);
            }
        }
        
        public static string ERR_STEPLABEL_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERR_STEPLABEL_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERR_TABLE_INVALID_CELL {
            get {
                return ResourceManager.GetString("ERR_TABLE_INVALID_CELL", resourceCulture);
            }
        }
        
        public static string ERR_TABLE_INVALID_COLUMN {
            get {
                return ResourceManager.GetString("ERR_TABLE_INVALID_COLUMN", resourceCulture);
            }
        }
        
        public static string ERR_TABLE_INVALID_ROW {
            get {
                return ResourceManager.GetString("ERR_TABLE_INVALID_ROW", resourceCulture);
            }
        }
        
        public static string ERR_TOO_MANY_ITEMS {
            get {
                return ResourceManager.GetString("ERR_TOO_MANY_ITEMS", resourceCulture);
            }
        }
        
        public static string ERR_TOO_MANY_LOOADONSTARTUP {
            get {
                return ResourceManager.GetString("ERR_TOO_MANY_LOOADONSTARTUP", resourceCulture);
            }
        }
        
        public static string ERR_XML_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERR_XML_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string FIND_MAPTABLE_EDITOR {
            get {
                return ResourceManager.GetString("FIND_MAPTABLE_EDITOR", resourceCulture);
            }
        }
        
        public static string FIND_MODULE_EDITOR_FIELD {
            get {
                return ResourceManager.GetString("FIND_MODULE_EDITOR_FIELD", resourceCulture);
            }
        }
        
        public static string FIND_MODULE_EDITOR_PARAMETER {
            get {
                return ResourceManager.GetString("FIND_MODULE_EDITOR_PARAMETER", resourceCulture);
            }
        }
        
        public static string INTERNAL_VARIABLES {
            get {
                return ResourceManager.GetString("INTERNAL_VARIABLES", resourceCulture);
            }
        }
        
        public static string INVALID_SOLUTIONBUILDER_XML {
            get {
                return ResourceManager.GetString("INVALID_SOLUTIONBUILDER_XML", resourceCulture);
            }
        }
        
        public static string LAYOUT_FIND1 {
            get {
                return ResourceManager.GetString("LAYOUT_FIND1", resourceCulture);
            }
        }
        
        public static string LAYOUT_FIND2 {
            get {
                return ResourceManager.GetString("LAYOUT_FIND2", resourceCulture);
            }
        }
        
        public static string LAYOUT_FIXUP_LOADONSTARTUP {
            get {
                return ResourceManager.GetString("LAYOUT_FIXUP_LOADONSTARTUP", resourceCulture);
            }
        }
        
        public static string LIMIT {
            get {
                return ResourceManager.GetString("LIMIT", resourceCulture);
            }
        }
        
        public static string LOG_HEADER_FORM {
            get {
                return ResourceManager.GetString("LOG_HEADER_FORM", resourceCulture);
            }
        }
        
        public static string LOG_ORDER_LIST {
            get {
                return ResourceManager.GetString("LOG_ORDER_LIST", resourceCulture);
            }
        }
        
        public static string LOOKUP_VALUE {
            get {
                return ResourceManager.GetString("LOOKUP_VALUE", resourceCulture);
            }
        }
        
        public static string MASTER_SCHEDULE_LOCKED {
            get {
                return ResourceManager.GetString("MASTER_SCHEDULE_LOCKED", resourceCulture);
            }
        }
        
        public static string MASTERSCHEDULE_FIND {
            get {
                return ResourceManager.GetString("MASTERSCHEDULE_FIND", resourceCulture);
            }
        }
        
        public static string PARAMETERS_FIND {
            get {
                return ResourceManager.GetString("PARAMETERS_FIND", resourceCulture);
            }
        }
        
        public static string PICKLIST {
            get {
                return ResourceManager.GetString("PICKLIST", resourceCulture);
            }
        }
        
        public static string PLOT_BUFFER {
            get {
                return ResourceManager.GetString("PLOT_BUFFER", resourceCulture);
            }
        }
        
        public static string RETURN_VALUE {
            get {
                return ResourceManager.GetString("RETURN_VALUE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_COL_LEFT {
            get {
                return ResourceManager.GetString("SCHEDULE_COL_LEFT", resourceCulture);
            }
        }
        
        public static string SCHEDULE_COL_RIGHT {
            get {
                return ResourceManager.GetString("SCHEDULE_COL_RIGHT", resourceCulture);
            }
        }
        
        public static string SCHEDULE_EXCEED_MAX_COLUMN {
            get {
                return ResourceManager.GetString("SCHEDULE_EXCEED_MAX_COLUMN", resourceCulture);
            }
        }
        
        public static string SCHEDULE_FIND_DATA {
            get {
                return ResourceManager.GetString("SCHEDULE_FIND_DATA", resourceCulture);
            }
        }
        
        public static string SCHEDULE_FIND_HEADER {
            get {
                return ResourceManager.GetString("SCHEDULE_FIND_HEADER", resourceCulture);
            }
        }
        
        public static string SCHEDULE_FIND_NOTE {
            get {
                return ResourceManager.GetString("SCHEDULE_FIND_NOTE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_FIND_STEPCOND {
            get {
                return ResourceManager.GetString("SCHEDULE_FIND_STEPCOND", resourceCulture);
            }
        }
        
        public static string SCHEDULE_INVALID_SC2_FILE {
            get {
                return ResourceManager.GetString("SCHEDULE_INVALID_SC2_FILE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_INVALID_SC2_FILE_2 {
            get {
                return ResourceManager.GetString("SCHEDULE_INVALID_SC2_FILE_2", resourceCulture);
            }
        }
        
        public static string SCHEDULE_LOCKED {
            get {
                return ResourceManager.GetString("SCHEDULE_LOCKED", resourceCulture);
            }
        }
        
        public static string SCHEDULE_NO_DATA_PAGE {
            get {
                return ResourceManager.GetString("SCHEDULE_NO_DATA_PAGE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_PROCEDURE_INVALID_SYNTAX {
            get {
                return ResourceManager.GetString("SCHEDULE_PROCEDURE_INVALID_SYNTAX", resourceCulture);
            }
        }
        
        public static string SCHEDULE_TYPENAME_BATTERYSPECIMEN {
            get {
                return ResourceManager.GetString("SCHEDULE_TYPENAME_BATTERYSPECIMEN", resourceCulture);
            }
        }
        
        public static string SCHEDULE_TYPENAME_BATTERYTYPE {
            get {
                return ResourceManager.GetString("SCHEDULE_TYPENAME_BATTERYTYPE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_TYPENAME_SCHEDULE {
            get {
                return ResourceManager.GetString("SCHEDULE_TYPENAME_SCHEDULE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_UNKNOWN_COL_TYPE {
            get {
                return ResourceManager.GetString("SCHEDULE_UNKNOWN_COL_TYPE", resourceCulture);
            }
        }
        
        public static string SET_VALUE_TABLE {
            get {
                return ResourceManager.GetString("SET_VALUE_TABLE", resourceCulture);
            }
        }
        
        public static string STEPCOND_CANNOT_REMOVE {
            get {
                return ResourceManager.GetString("STEPCOND_CANNOT_REMOVE", resourceCulture);
            }
        }
        
        public static string STEPCOND_PROPAGATE_NAME_CHANGE {
            get {
                return ResourceManager.GetString("STEPCOND_PROPAGATE_NAME_CHANGE", resourceCulture);
            }
        }
        
        public static string STEPCONDITION {
            get {
                return ResourceManager.GetString("STEPCONDITION", resourceCulture);
            }
        }
        
        public static string STEPNAME {
            get {
                return ResourceManager.GetString("STEPNAME", resourceCulture);
            }
        }
        
        public static string STEPTASK1 {
            get {
                return ResourceManager.GetString("STEPTASK1", resourceCulture);
            }
        }
        
        public static string STEPTASK2 {
            get {
                return ResourceManager.GetString("STEPTASK2", resourceCulture);
            }
        }
        
        public static string TOOLBAR_FIND1 {
            get {
                return ResourceManager.GetString("TOOLBAR_FIND1", resourceCulture);
            }
        }
        
        public static string TOOLBAR_FIND2 {
            get {
                return ResourceManager.GetString("TOOLBAR_FIND2", resourceCulture);
            }
        }
        
        public static string TOPBAR_FIND {
            get {
                return ResourceManager.GetString("TOPBAR_FIND", resourceCulture);
            }
        }
    }
}

/*
 * Exposes entries of the panels' localized resource table as static, read-only properties, so
 * calling code names an entry by property instead of by a raw key. Every getter passes a
 * hard-coded key, spelled exactly like the property, together with resourceCulture to the class's
 * ResourceManager and returns what comes back. Text entries come from GetString; image entries
 * come from GetObject and are then cast to System.Drawing.Bitmap. No getter caches its result, so
 * each read repeats the lookup, and because the getters share only those two members and change
 * nothing, they can be read in any order.
 */
namespace Console {
    using System;
    
    
    public partial class PanelsResources {
        /// <summary>
        /// The key literal is a second copy of the property name, and the two are not tied
        /// together: renaming the property leaves the key as it is, while editing only the literal
        /// makes the lookup look for a different entry. The match is by exact spelling and case
        /// unless IgnoreCase is turned on for the manager. When no entry with this key exists in
        /// the resolved culture or any fallback, GetString returns null rather than throwing, so
        /// callers that concatenate, measure or format the result must allow for null.
        /// </summary>
        public static string CHART_PANEL_LEGEND_POSITION {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        /// Most entries here come in pairs, a base key and the same key with a _DESC suffix, and
        /// each member of a pair is looked up on its own. A resource file that has the base entry
        /// but lacks the description yields text for CHART_PANEL_LEGEND_POSITION and null for this
        /// property, with no error. Adding a new pair means adding both resource entries and both
        /// getters, each with its own literal.
        /// </summary>
        public static string CHART_PANEL_LEGEND_POSITION_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_POSITION_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// The culture is read from resourceCulture on every call, not captured once. When it is
        /// null, the resource manager uses the calling thread's CurrentUICulture, so the returned
        /// text follows the UI culture in effect at the moment of the read. For example, a read
        /// made on a thread whose UI culture is French-Canadian first checks that culture's
        /// entries, then the neutral French entries, and then the default neutral resources before
        /// it gives up and returns null.
        /// </summary>
        public static string CHART_PANEL_LEGEND_SHOW_CHECKBOX {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_SHOW_CHECKBOX", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_LEGEND_SHOW_CHECKBOX_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_LEGEND_SHOW_CHECKBOX_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_LIMIT_LINES_VISIBLE {
            get {
                return ResourceManager.GetString("CHART_PANEL_LIMIT_LINES_VISIBLE", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_LIMIT_LINES_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_LIMIT_LINES_VISIBLE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// GetString only returns entries that were stored as strings; if the entry under this key
        /// holds some other kind of object, GetString throws InvalidOperationException instead of
        /// converting it. So although the key names a color, the resource file must hold text here,
        /// and any conversion of that text into a color or other value happens in the callers, not
        /// in this getter.
        /// </summary>
        public static string CHART_PANEL_MARKER_COLOR {
            get {
                return ResourceManager.GetString("CHART_PANEL_MARKER_COLOR", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_MARKER_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_MARKER_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_MARKER_POSITION {
            get {
                return ResourceManager.GetString("CHART_PANEL_MARKER_POSITION", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_MARKER_POSITION_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_MARKER_POSITION_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_MARKER_SIZE {
            get {
                return ResourceManager.GetString("CHART_PANEL_MARKER_SIZE", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_MARKER_SIZE_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_MARKER_SIZE_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_MARKER_VISIBLE {
            get {
                return ResourceManager.GetString("CHART_PANEL_MARKER_VISIBLE", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_MARKER_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_MARKER_VISIBLE_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_SERIES {
            get {
                return ResourceManager.GetString("CHART_PANEL_SERIES", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getters share no state apart from ResourceManager and resourceCulture, and none of
        /// them writes to either one. Reading this property before or after CHART_PANEL_SERIES, or
        /// skipping it entirely, makes no difference to what the other properties return. The
        /// resource manager can be used from several threads at once, so these static getters can
        /// also be read from background threads, for example while a panel is being built off the
        /// UI thread.
        /// </summary>
        public static string CHART_PANEL_SERIES_DATA_SOURCE {
            get {
                return ResourceManager.GetString("CHART_PANEL_SERIES_DATA_SOURCE", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_SERIES_DATA_SOURCE_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_SERIES_DATA_SOURCE_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_SERIES_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_SERIES_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_SERIES_FILE {
            get {
                return ResourceManager.GetString("CHART_PANEL_SERIES_FILE", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_SERIES_FILE_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_SERIES_FILE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter hands back the stored text as it is. It neither counts series nor checks any
        /// limit, and it does not fill in numbers or names. Any comparison against a limit, and any
        /// insertion of values into the message, takes place in the code that reads this property,
        /// so changing the wording of the entry in the resource file does not change when the
        /// message is shown.
        /// </summary>
        public static string CHART_PANEL_SERIES_MAX_REACHED {
            get {
                return ResourceManager.GetString("CHART_PANEL_SERIES_MAX_REACHED", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_SERIES_SOURCE_RDB {
            get {
                return ResourceManager.GetString("CHART_PANEL_SERIES_SOURCE_RDB", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_STOP_WATCH {
            get {
                return ResourceManager.GetString("CHART_PANEL_STOP_WATCH", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_STOP_WATCH_CLEAR {
            get {
                return ResourceManager.GetString("CHART_PANEL_STOP_WATCH_CLEAR", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_STOP_WATCH_CLEAR_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_STOP_WATCH_CLEAR_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_STOP_WATCH_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_STOP_WATCH_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// CHART_PANEL_TIME_FORMAT, its _DESC entry and the HHMMSS and MMSS entries that follow are
        /// four separate keys. The code does not link them or check them against each other.
        /// Whatever the chosen option means to the chart is decided by callers, and what these
        /// getters return is only localized display text, which can read differently from one
        /// culture to another.
        /// </summary>
        public static string CHART_PANEL_TIME_FORMAT {
            get {
                return ResourceManager.GetString("CHART_PANEL_TIME_FORMAT", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_TIME_FORMAT_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_TIME_FORMAT_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_TIME_FORMAT_HHMMSS {
            get {
                return ResourceManager.GetString("CHART_PANEL_TIME_FORMAT_HHMMSS", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_TIME_FORMAT_MMSS {
            get {
                return ResourceManager.GetString("CHART_PANEL_TIME_FORMAT_MMSS", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_WHEEL_ZOOMXY_ALT_REQUIRED {
            get {
                return ResourceManager.GetString("CHART_PANEL_WHEEL_ZOOMXY_ALT_REQUIRED", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_WHEEL_ZOOMXY_ALT_REQUIRED_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_WHEEL_ZOOMXY_ALT_REQUIRED_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_YAXES_PLACEMENT {
            get {
                return ResourceManager.GetString("CHART_PANEL_YAXES_PLACEMENT", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_YAXES_PLACEMENT_DESC {
            get {
                return ResourceManager.GetString("CHART_PANEL_YAXES_PLACEMENT_DESC", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_YAXES_PLACEMENT_LEFT {
            get {
                return ResourceManager.GetString("CHART_PANEL_YAXES_PLACEMENT_LEFT", resourceCulture);
            }
        }
        
        public static string CHART_PANEL_YAXES_PLACEMENT_LEFTRIGHT {
            get {
                return ResourceManager.GetString("CHART_PANEL_YAXES_PLACEMENT_LEFTRIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The CHART_SERIES_ prefix used from here on and the CHART_PANEL_ prefix used above are
        /// simply parts of the key strings. The code sets up no grouping or lookup by prefix, so an
        /// entry can be moved from one group to the other only by renaming both its resource entry
        /// and the literal inside its getter.
        /// </summary>
        public static string CHART_SERIES_CHANNEL {
            get {
                return ResourceManager.GetString("CHART_SERIES_CHANNEL", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LABEL {
            get {
                return ResourceManager.GetString("CHART_SERIES_LABEL", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LABEL_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_LABEL_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LIMIT_LINES_PATTERN {
            get {
                return ResourceManager.GetString("CHART_SERIES_LIMIT_LINES_PATTERN", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LIMIT_LINES_PATTERN_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_LIMIT_LINES_PATTERN_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// The line color, line pattern, line thickness and line visibility entries are independent
        /// lookups, each against its own key. Nothing in these getters checks the returned text or
        /// turns it into a number or a pattern; it is returned exactly as stored in the resolved
        /// resource set, for example with any surrounding spaces kept.
        /// </summary>
        public static string CHART_SERIES_LINE_COLOR {
            get {
                return ResourceManager.GetString("CHART_SERIES_LINE_COLOR", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LINE_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_LINE_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LINE_PATTERN {
            get {
                return ResourceManager.GetString("CHART_SERIES_LINE_PATTERN", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LINE_PATTERN_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_LINE_PATTERN_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LINE_THICKNESS {
            get {
                return ResourceManager.GetString("CHART_SERIES_LINE_THICKNESS", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LINE_THICKNESS_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_LINE_THICKNESS_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_LINE_VISIBLE {
            get {
                return ResourceManager.GetString("CHART_SERIES_LINE_VISIBLE", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_POINT_BORDER_COLOR {
            get {
                return ResourceManager.GetString("CHART_SERIES_POINT_BORDER_COLOR", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_POINT_BORDER_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_POINT_BORDER_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_POINT_COLOR {
            get {
                return ResourceManager.GetString("CHART_SERIES_POINT_COLOR", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_POINT_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_POINT_COLOR_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_POINT_SIZE {
            get {
                return ResourceManager.GetString("CHART_SERIES_POINT_SIZE", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_POINT_SIZE_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_POINT_SIZE_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_POINT_VISIBLE {
            get {
                return ResourceManager.GetString("CHART_SERIES_POINT_VISIBLE", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_POINT_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_POINT_VISIBLE_DESC", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_WARNING_LINES_PATTERN {
            get {
                return ResourceManager.GetString("CHART_SERIES_WARNING_LINES_PATTERN", resourceCulture);
            }
        }
        
        public static string CHART_SERIES_WARNING_LINES_PATTERN_DESC {
            get {
                return ResourceManager.GetString("CHART_SERIES_WARNING_LINES_PATTERN_DESC", resourceCulture);
            }
        }
        
        public static string CHART_TITLE_COLOR {
            get {
                return ResourceManager.GetString("CHART_TITLE_COLOR", resourceCulture);
            }
        }
        
        public static string CHART_TITLE_COLOR_DESC {
            get {
                return ResourceManager.GetString("CHART_TITLE_COLOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// CHART_TITLE_DEFAULT is read fresh on every access. A caller that stores its value, for
        /// example as the starting title of a new chart, keeps the text of the culture in effect at
        /// that moment, and a later change of UI culture does not update the stored copy. Only a
        /// new read of the property picks up the other culture's text.
        /// </summary>
        public static string CHART_TITLE_DEFAULT {
            get {
                return ResourceManager.GetString("CHART_TITLE_DEFAULT", resourceCulture);
            }
        }
        
        public static string CHART_TITLE_FONT {
            get {
                return ResourceManager.GetString("CHART_TITLE_FONT", resourceCulture);
            }
        }
        
        public static string CHART_TITLE_FONT_DESC {
            get {
                return ResourceManager.GetString("CHART_TITLE_FONT_DESC", resourceCulture);
            }
        }
        
        public static string CHART_TITLE_TEXT {
            get {
                return ResourceManager.GetString("CHART_TITLE_TEXT", resourceCulture);
            }
        }
        
        public static string CHART_TITLE_TEXT_DESC {
            get {
                return ResourceManager.GetString("CHART_TITLE_TEXT_DESC", resourceCulture);
            }
        }
        
        public static string CHART_UNITS {
            get {
                return ResourceManager.GetString("CHART_UNITS", resourceCulture);
            }
        }
        
        public static string CHART_UNITS_DESC {
            get {
                return ResourceManager.GetString("CHART_UNITS_DESC", resourceCulture);
            }
        }
        
        public static string CHART_UNSUPPORTED_DRIVER {
            get {
                return ResourceManager.GetString("CHART_UNSUPPORTED_DRIVER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The update rate entries from here to CHART_UPDATE_RATE_PT5HZ carry only display text. No
        /// numeric rate or interval is attached to any of them in this class, so code that needs
        /// the actual timing must keep its own mapping from option to value and must not try to
        /// parse it out of this text, whose wording can differ between cultures.
        /// </summary>
        public static string CHART_UPDATE_RATE {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_10HZ_BUFFERED {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_10HZ_BUFFERED", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_10HZ_UNBUFFERED {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_10HZ_UNBUFFERED", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_1HZ {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_1HZ", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_2HZ {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_2HZ", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_5HZ {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_5HZ", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_DESC {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_DESC", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_PER5MIN {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_PER5MIN", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_PERMIN {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_PERMIN", resourceCulture);
            }
        }
        
        public static string CHART_UPDATE_RATE_PT5HZ {
            get {
                return ResourceManager.GetString("CHART_UPDATE_RATE_PT5HZ", resourceCulture);
            }
        }
        
        /// <summary>
        /// The absolute and elapsed entries are two separate lookups under their own keys. The
        /// property returns whichever text the resolved culture holds for this key and makes no
        /// choice between the two options; that choice, and what it does to the chart's time axis,
        /// is left to the code that reads these properties.
        /// </summary>
        public static string CHART_XAXIS_TIME_ABSOLUTE {
            get {
                return ResourceManager.GetString("CHART_XAXIS_TIME_ABSOLUTE", resourceCulture);
            }
        }
        
        public static string CHART_XAXIS_TIME_ELAPSED {
            get {
                return ResourceManager.GetString("CHART_XAXIS_TIME_ELAPSED", resourceCulture);
            }
        }
        
        public static string CHART_XAXIS_TIME_TYPE {
            get {
                return ResourceManager.GetString("CHART_XAXIS_TIME_TYPE", resourceCulture);
            }
        }
        
        public static string CHART_XAXIS_TIME_TYPE_DESC {
            get {
                return ResourceManager.GetString("CHART_XAXIS_TIME_TYPE_DESC", resourceCulture);
            }
        }
        
        public static string CHART_YAXIS_FIT_INCREMENT {
            get {
                return ResourceManager.GetString("CHART_YAXIS_FIT_INCREMENT", resourceCulture);
            }
        }
        
        public static string CHART_YAXIS_FIT_INCREMENT_DESC {
            get {
                return ResourceManager.GetString("CHART_YAXIS_FIT_INCREMENT_DESC", resourceCulture);
            }
        }
        
        public static string CHART_YAXIS_FIT_PADDING {
            get {
                return ResourceManager.GetString("CHART_YAXIS_FIT_PADDING", resourceCulture);
            }
        }
        
        public static string CHART_YAXIS_FIT_PADDING_DESC {
            get {
                return ResourceManager.GetString("CHART_YAXIS_FIT_PADDING_DESC", resourceCulture);
            }
        }
        
        public static string CHECKBOXES {
            get {
                return ResourceManager.GetString("CHECKBOXES", resourceCulture);
            }
        }
        
        public static string CHECKBOXES_DESC {
            get {
                return ResourceManager.GetString("CHECKBOXES_DESC", resourceCulture);
            }
        }
        
        public static string COLUMNHEADERFIELDS {
            get {
                return ResourceManager.GetString("COLUMNHEADERFIELDS", resourceCulture);
            }
        }
        
        public static string COLUMNHEADERFIELDS_DESC {
            get {
                return ResourceManager.GetString("COLUMNHEADERFIELDS_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every text getter here, this one returns the message exactly as stored. It does not
        /// check a filter itself, and if the text contains composite placeholders, filling them in
        /// is up to the caller. Such a caller must pass as many arguments as the highest
        /// placeholder index requires: text containing {1} but formatted with a single argument
        /// makes String.Format throw FormatException.
        /// </summary>
        public static string COMBO_BOX_INVALID_FILE_FILTER {
            get {
                return ResourceManager.GetString("COMBO_BOX_INVALID_FILE_FILTER", resourceCulture);
            }
        }
        
        public static string COMBO_CHANNEL {
            get {
                return ResourceManager.GetString("COMBO_CHANNEL", resourceCulture);
            }
        }
        
        public static string COMBO_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("COMBO_CHANNEL_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_CHANNEL_ENABLE {
            get {
                return ResourceManager.GetString("COMBO_CHANNEL_ENABLE", resourceCulture);
            }
        }
        
        public static string COMBO_CHANNEL_ENABLE_DESC {
            get {
                return ResourceManager.GetString("COMBO_CHANNEL_ENABLE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// COMBO_FALSE and COMBO_TRUE return localized text, so the words can differ from one
        /// culture to another. A caller that compares a selected item's text against one of these
        /// properties only gets a match when both were read under the same culture; text saved
        /// under one UI culture and compared after a change of culture no longer matches.
        /// </summary>
        public static string COMBO_FALSE {
            get {
                return ResourceManager.GetString("COMBO_FALSE", resourceCulture);
            }
        }
        
        public static string COMBO_FILE_FILTER {
            get {
                return ResourceManager.GetString("COMBO_FILE_FILTER", resourceCulture);
            }
        }
        
        public static string COMBO_FILE_FILTER_DESC {
            get {
                return ResourceManager.GetString("COMBO_FILE_FILTER_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_FILE_PATH {
            get {
                return ResourceManager.GetString("COMBO_FILE_PATH", resourceCulture);
            }
        }
        
        public static string COMBO_FILE_PATH_DESC {
            get {
                return ResourceManager.GetString("COMBO_FILE_PATH_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_FONT {
            get {
                return ResourceManager.GetString("COMBO_FONT", resourceCulture);
            }
        }
        
        public static string COMBO_FONT_DESC {
            get {
                return ResourceManager.GetString("COMBO_FONT_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_INCLUDE_EXTENSION {
            get {
                return ResourceManager.GetString("COMBO_INCLUDE_EXTENSION", resourceCulture);
            }
        }
        
        public static string COMBO_INCLUDE_EXTENSION_DESC {
            get {
                return ResourceManager.GetString("COMBO_INCLUDE_EXTENSION_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_INCLUDE_PATH {
            get {
                return ResourceManager.GetString("COMBO_INCLUDE_PATH", resourceCulture);
            }
        }
        
        public static string COMBO_INCLUDE_PATH_DESC {
            get {
                return ResourceManager.GetString("COMBO_INCLUDE_PATH_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_LIST_PLACEMENT {
            get {
                return ResourceManager.GetString("COMBO_LIST_PLACEMENT", resourceCulture);
            }
        }
        
        public static string COMBO_LIST_PLACEMENT_DESC {
            get {
                return ResourceManager.GetString("COMBO_LIST_PLACEMENT_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_NAME {
            get {
                return ResourceManager.GetString("COMBO_NAME", resourceCulture);
            }
        }
        
        public static string COMBO_NEWEST_FIRST_DESC {
            get {
                return ResourceManager.GetString("COMBO_NEWEST_FIRST_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_PATH_FILE_TYPE {
            get {
                return ResourceManager.GetString("COMBO_PATH_FILE_TYPE", resourceCulture);
            }
        }
        
        public static string COMBO_PATH_FOLDER_TYPE {
            get {
                return ResourceManager.GetString("COMBO_PATH_FOLDER_TYPE", resourceCulture);
            }
        }
        
        public static string COMBO_PATH_TYPE {
            get {
                return ResourceManager.GetString("COMBO_PATH_TYPE", resourceCulture);
            }
        }
        
        public static string COMBO_PATH_TYPE_DESC {
            get {
                return ResourceManager.GetString("COMBO_PATH_TYPE_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_PICKLIST_FILE {
            get {
                return ResourceManager.GetString("COMBO_PICKLIST_FILE", resourceCulture);
            }
        }
        
        public static string COMBO_PICKLIST_FILE_DESC {
            get {
                return ResourceManager.GetString("COMBO_PICKLIST_FILE_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_PICKLIST_ITEM_DISPLAY_LABEL {
            get {
                return ResourceManager.GetString("COMBO_PICKLIST_ITEM_DISPLAY_LABEL", resourceCulture);
            }
        }
        
        public static string COMBO_PICKLIST_ITEM_LABEL {
            get {
                return ResourceManager.GetString("COMBO_PICKLIST_ITEM_LABEL", resourceCulture);
            }
        }
        
        public static string COMBO_PICKLIST_ITEM_MESSAGE {
            get {
                return ResourceManager.GetString("COMBO_PICKLIST_ITEM_MESSAGE", resourceCulture);
            }
        }
        
        public static string COMBO_PICKLIST_ITEM_VALUE {
            get {
                return ResourceManager.GetString("COMBO_PICKLIST_ITEM_VALUE", resourceCulture);
            }
        }
        
        public static string COMBO_PICKLIST_ITEMS_EXTRA {
            get {
                return ResourceManager.GetString("COMBO_PICKLIST_ITEMS_EXTRA", resourceCulture);
            }
        }
        
        public static string COMBO_PICKLIST_ITEMS_EXTRA_DESC {
            get {
                return ResourceManager.GetString("COMBO_PICKLIST_ITEMS_EXTRA_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_SELECTION_MESSAGE {
            get {
                return ResourceManager.GetString("COMBO_SELECTION_MESSAGE", resourceCulture);
            }
        }
        
        public static string COMBO_SELECTION_MESSAGE_DESC {
            get {
                return ResourceManager.GetString("COMBO_SELECTION_MESSAGE_DESC", resourceCulture);
            }
        }
        
        public static string COMBO_SORT_BY {
            get {
                return ResourceManager.GetString("COMBO_SORT_BY", resourceCulture);
            }
        }
        
        public static string COMBO_SORT_BY_DATE {
            get {
                return ResourceManager.GetString("COMBO_SORT_BY_DATE", resourceCulture);
            }
        }
        
        public static string COMBO_SORT_BY_NAME {
            get {
                return ResourceManager.GetString("COMBO_SORT_BY_NAME", resourceCulture);
            }
        }
        
        public static string COMBO_TRUE {
            get {
                return ResourceManager.GetString("COMBO_TRUE", resourceCulture);
            }
        }
        
        public static string CONTROLSFONT {
            get {
                return ResourceManager.GetString("CONTROLSFONT", resourceCulture);
            }
        }
        
        public static string CONTROLSFONT_DESC {
            get {
                return ResourceManager.GetString("CONTROLSFONT_DESC", resourceCulture);
            }
        }
        
        public static string CURRENT_VALUE_CAPTION {
            get {
                return ResourceManager.GetString("CURRENT_VALUE_CAPTION", resourceCulture);
            }
        }
        
        public static string DATA_QUALITY_PANEL {
            get {
                return ResourceManager.GetString("DATA_QUALITY_PANEL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter does no formatting itself. It returns the stored text, including any
        /// placeholders, exactly as it is. For example, if the stored text contains {0} and a
        /// caller formats it with the argument 3, the 3 takes the place of {0}, while text
        /// containing {1} formatted with only one argument makes String.Format throw
        /// FormatException.
        /// </summary>
        public static string DATA_QUALITY_PREV_COUNT_FMT {
            get {
                return ResourceManager.GetString("DATA_QUALITY_PREV_COUNT_FMT", resourceCulture);
            }
        }
        
        public static string DATA_QUALITY_STATUS_LABEL {
            get {
                return ResourceManager.GetString("DATA_QUALITY_STATUS_LABEL", resourceCulture);
            }
        }
        
        public static string DATA_SOURCE_LABEL {
            get {
                return ResourceManager.GetString("DATA_SOURCE_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is written in mixed case, unlike the upper-case DATALOG_ keys that follow it.
        /// The lookup needs exactly this spelling, so changing the case of the literal, for example
        /// to all capitals to match its neighbors, would make the manager look for a different
        /// entry and return null unless IgnoreCase is set.
        /// </summary>
        public static string DataLog {
            get {
                return ResourceManager.GetString("DataLog", resourceCulture);
            }
        }
        
        public static string DATALOG_FILE_FILTER {
            get {
                return ResourceManager.GetString("DATALOG_FILE_FILTER", resourceCulture);
            }
        }
        
        public static string DATALOG_FILTER {
            get {
                return ResourceManager.GetString("DATALOG_FILTER", resourceCulture);
            }
        }
        
        public static string DATALOG_HEADERFIELD {
            get {
                return ResourceManager.GetString("DATALOG_HEADERFIELD", resourceCulture);
            }
        }
        
        public static string DATALOG_HEADERFIELD_DESC {
            get {
                return ResourceManager.GetString("DATALOG_HEADERFIELD_DESC", resourceCulture);
            }
        }
        
        public static string DATALOG_HEADERFILTER {
            get {
                return ResourceManager.GetString("DATALOG_HEADERFILTER", resourceCulture);
            }
        }
        
        public static string DATALOG_HEADERFILTER_DESC {
            get {
                return ResourceManager.GetString("DATALOG_HEADERFILTER_DESC", resourceCulture);
            }
        }
        
        public static string DATALOG_HIDDEN_COLUMNS {
            get {
                return ResourceManager.GetString("DATALOG_HIDDEN_COLUMNS", resourceCulture);
            }
        }
        
        public static string DATALOG_HIDDEN_COLUMNS_DESC {
            get {
                return ResourceManager.GetString("DATALOG_HIDDEN_COLUMNS_DESC", resourceCulture);
            }
        }
        
        public static string DATALOG_SHOW_CIRCUITFILE {
            get {
                return ResourceManager.GetString("DATALOG_SHOW_CIRCUITFILE", resourceCulture);
            }
        }
        
        public static string DATALOG_SHOW_CIRCUITFILE_DESC {
            get {
                return ResourceManager.GetString("DATALOG_SHOW_CIRCUITFILE_DESC", resourceCulture);
            }
        }
        
        public static string DATALOG_SHOWHEADERS {
            get {
                return ResourceManager.GetString("DATALOG_SHOWHEADERS", resourceCulture);
            }
        }
        
        public static string DATALOG_SHOWHEADERS_DESC {
            get {
                return ResourceManager.GetString("DATALOG_SHOWHEADERS_DESC", resourceCulture);
            }
        }
        
        public static string DECIMAL_POINT {
            get {
                return ResourceManager.GetString("DECIMAL_POINT", resourceCulture);
            }
        }
        
        public static string DECIMAL_POINT_DESCRIPTION {
            get {
                return ResourceManager.GetString("DECIMAL_POINT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string DEFAULT {
            get {
                return ResourceManager.GetString("DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        /// GetObject returns the stored entry as a plain object, and the cast then makes it a
        /// Bitmap. If no entry exists under this key, GetObject returns null and the cast passes
        /// null through, so callers get null. If the entry exists but is not a Bitmap, the cast
        /// throws InvalidCastException at this line, which is the point to check when a resource
        /// image is replaced.
        /// </summary>
        public static System.Drawing.Bitmap delete_16x16 {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("delete_16x16", resourceCulture);
            }
        }
        
        public static string DEVICE {
            get {
                return ResourceManager.GetString("DEVICE", resourceCulture);
            }
        }
        
        public static string DEVICE_DESCRIPTION {
            get {
                return ResourceManager.GetString("DEVICE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The double underscore is part of the key. Reducing it to a single underscore in the
        /// literal would make the lookup miss the entry and return null, even though the property
        /// name would still compile and look correct to callers.
        /// </summary>
        public static string DEVMON__ACTION {
            get {
                return ResourceManager.GetString("DEVMON__ACTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// DevMonReset and DevMonReset2 are separate entries, each read and cast on its own; a
        /// missing entry yields null for that property only. As with delete_16x16, the cast throws
        /// InvalidCastException at this line if the stored object under the key is not a Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DevMonReset {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("DevMonReset", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DevMonReset2 {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("DevMonReset2", resourceCulture);
            }
        }
        
        public static string DIGITAL_METER {
            get {
                return ResourceManager.GetString("DIGITAL_METER", resourceCulture);
            }
        }
        
        public static string DIGITAL_METER_FONT_LIMIT {
            get {
                return ResourceManager.GetString("DIGITAL_METER_FONT_LIMIT", resourceCulture);
            }
        }
        
        public static string DIGITAL_METER_FONT_LIMIT_DESC {
            get {
                return ResourceManager.GetString("DIGITAL_METER_FONT_LIMIT_DESC", resourceCulture);
            }
        }
        
        public static string DLG_CAPTION_PROMPT_SUBSTRING {
            get {
                return ResourceManager.GetString("DLG_CAPTION_PROMPT_SUBSTRING", resourceCulture);
            }
        }
        
        public static string DLG_TITLE_PROMPT_SUBSTRING {
            get {
                return ResourceManager.GetString("DLG_TITLE_PROMPT_SUBSTRING", resourceCulture);
            }
        }
        
        public static string DQ_HIGH_CAPTION {
            get {
                return ResourceManager.GetString("DQ_HIGH_CAPTION", resourceCulture);
            }
        }
        
        public static string DQ_LOW_CAPTION {
            get {
                return ResourceManager.GetString("DQ_LOW_CAPTION", resourceCulture);
            }
        }
        
        public static string DQ_PANEL_SHOW_INACTIVE {
            get {
                return ResourceManager.GetString("DQ_PANEL_SHOW_INACTIVE", resourceCulture);
            }
        }
        
        public static string DQ_PANEL_SHOW_INACTIVE_DESC {
            get {
                return ResourceManager.GetString("DQ_PANEL_SHOW_INACTIVE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DQ_STATUS_ entries that follow are four independent keys. The code does not decide
        /// which status applies; it only supplies the text for each status, and whatever picks a
        /// status and shows its text lives in the callers. A missing entry gives null for that one
        /// status and leaves the others unaffected.
        /// </summary>
        public static string DQ_STATUS_BAD {
            get {
                return ResourceManager.GetString("DQ_STATUS_BAD", resourceCulture);
            }
        }
        
        public static string DQ_STATUS_CAPTION {
            get {
                return ResourceManager.GetString("DQ_STATUS_CAPTION", resourceCulture);
            }
        }
        
        public static string DQ_STATUS_GOOD {
            get {
                return ResourceManager.GetString("DQ_STATUS_GOOD", resourceCulture);
            }
        }
        
        public static string DQ_STATUS_INACTIVE {
            get {
                return ResourceManager.GetString("DQ_STATUS_INACTIVE", resourceCulture);
            }
        }
        
        public static string DQ_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("DQ_UPDATE_FAILED", resourceCulture);
            }
        }
        
        public static string DRIVER_AID_CURSOR_ON_DESC {
            get {
                return ResourceManager.GetString("DRIVER_AID_CURSOR_ON_DESC", resourceCulture);
            }
        }
        
        public static string DRIVERS_AID {
            get {
                return ResourceManager.GetString("DRIVERS_AID", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with every entry above, if this key is absent from the resolved resource set and from
        /// every fallback culture, the property returns null, and callers that set a label or combo
        /// box text from it must allow for that. The getter never throws for a missing key, but a
        /// resource file that contains no usable resource set at all makes the manager throw
        /// MissingManifestResourceException instead.
        /// </summary>
        public static string DRIVERS_AID_ACTUALSPEED_CHANNEL {
            get {
                return ResourceManager.GetString("DRIVERS_AID_ACTUALSPEED_CHANNEL", resourceCulture);
            }
        }
    }
}

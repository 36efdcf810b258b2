/*
 * Exposes display strings and bitmap images as static read-only properties, each looked up by a
 * fixed key together with the shared resourceCulture value. String properties hand back the result
 * of ResourceManager.GetString unchanged. Image properties call ResourceManager.GetObject and cast
 * the returned object to Bitmap. Nothing is cached, so every read does a new lookup and uses
 * whatever resourceCulture holds at that moment. The getters hold no state of their own and need
 * no call order, beyond ResourceManager and resourceCulture being usable whenever a getter runs.
 */
namespace Console {
    using System;
    using System.Drawing;
    
    
    public partial class PanelsResources {
        /// <summary>
        /// Each string property here uses a literal key spelled exactly like the property name.
        /// Many keys come in pairs: a base key and a companion key that ends in _DESC, or in a few
        /// places _DESCRIPTION.
        /// </summary>
        public static string SIMPLE_CHART_COLOR_DESC {
            get {
                // The key is written as a literal rather than taken from nameof. Renaming the
                // property therefore leaves the lookup unchanged, while editing only the literal
                // makes the property read a different resource entry.
                return ResourceManager.GetString("SIMPLE_CHART_COLOR_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The FOREGROUND_COLOR pair follows the base-plus-_DESC pattern. The two strings are read
        /// by separate lookups, so one can be present while the other is not.
        /// </summary>
        public static string SIMPLE_CHART_FOREGROUND_COLOR {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_FOREGROUND_COLOR", resourceCulture);
            }
        }
        public static string SIMPLE_CHART_FOREGROUND_COLOR_DESC {
            get {
                // The same resourceCulture value goes into every call. Changing it between two
                // reads can make a caller get a label and its description in different cultures.
                return ResourceManager.GetString("SIMPLE_CHART_FOREGROUND_COLOR_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The SHOW_VALUE pair is read like the other strings. The getter returns text only; no
        /// boolean or setting is read or stored here.
        /// </summary>
        public static string SIMPLE_CHART_SHOW_VALUE {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_SHOW_VALUE", resourceCulture);
            }
        }
        public static string SIMPLE_CHART_SHOW_VALUE_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_SHOW_VALUE_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The VALUE_FONT pair returns text only. No Font object is built from it in this class.
        /// </summary>
        public static string SIMPLE_CHART_VALUE_FONT {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_VALUE_FONT", resourceCulture);
            }
        }
        public static string SIMPLE_CHART_VALUE_FONT_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_CHART_VALUE_FONT_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// SIMPLE_COMBOBOX_PANEL, SIMPLE_DIGITAL_METER_PANEL and SIMPLE_GAUGE are single keys with
        /// no _DESC companion among these entries.
        /// </summary>
        public static string SIMPLE_COMBOBOX_PANEL {
            get {
                return ResourceManager.GetString("SIMPLE_COMBOBOX_PANEL", resourceCulture);
            }
        }
        public static string SIMPLE_DIGITAL_METER_PANEL {
            get {
                return ResourceManager.GetString("SIMPLE_DIGITAL_METER_PANEL", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE", resourceCulture);
            }
        }
        /// <summary>
        /// The SIMPLE_GAUGE_* keys below share one prefix, but each getter is an independent lookup
        /// with nothing tying the group together.
        /// </summary>
        public static string SIMPLE_GAUGE_BACKGROUND_COLOR {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_BACKGROUND_COLOR", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_BACKGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_BACKGROUND_COLOR_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// BACKGROUND_IMAGE_PATH is fetched as a string, like the other keys. No file is opened and
        /// no image is loaded from it here.
        /// </summary>
        public static string SIMPLE_GAUGE_BACKGROUND_IMAGE_PATH {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_BACKGROUND_IMAGE_PATH", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_BACKGROUND_IMAGE_PATH_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_BACKGROUND_IMAGE_PATH_DESC", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_FEEDBACK_CHANNEL {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_FEEDBACK_CHANNEL", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_FEEDBACK_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_FEEDBACK_CHANNEL_DESC", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_MODE {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_MODE", resourceCulture);
            }
        }
        /// <summary>
        /// This companion ends in _DESCRIPTION rather than _DESC. A caller that builds property or
        /// key names from the base name must allow for both suffixes, or it will miss this entry.
        /// </summary>
        public static string SIMPLE_GAUGE_MODE_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_MODE_DESCRIPTION", resourceCulture);
            }
        }
        /// <summary>
        /// The POTENTIOMETER and SIMPLE entries sit under the SIMPLE_GAUGE_MODE prefix. Each has
        /// its own property and no _DESC companion here.
        /// </summary>
        public static string SIMPLE_GAUGE_MODE_POTENTIOMETER {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_MODE_POTENTIOMETER", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_MODE_SIMPLE {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_MODE_SIMPLE", resourceCulture);
            }
        }
        /// <summary>
        /// The POT_GRABHANDLE keys are two base-plus-_DESC pairs. Their getters behave exactly like
        /// the earlier string lookups.
        /// </summary>
        public static string SIMPLE_GAUGE_POT_GRABHANDLE_COLOR {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_POT_GRABHANDLE_COLOR", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_POT_GRABHANDLE_COLOR_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_POT_GRABHANDLE_COLOR_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// OFFSET is returned as text. No number is parsed or range-checked in this getter.
        /// </summary>
        public static string SIMPLE_GAUGE_POT_GRABHANDLE_OFFSET {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_POT_GRABHANDLE_OFFSET", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_POT_GRABHANDLE_OFFSET_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_POT_GRABHANDLE_OFFSET_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The SETPOINT_CHANNEL pair mirrors the FEEDBACK_CHANNEL pair above, with the same key
        /// shape and its own independent lookups.
        /// </summary>
        public static string SIMPLE_GAUGE_SETPOINT_CHANNEL {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_SETPOINT_CHANNEL", resourceCulture);
            }
        }
        public static string SIMPLE_GAUGE_SETPOINT_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_GAUGE_SETPOINT_CHANNEL_DESC", resourceCulture);
            }
        }
        public static string SIMPLE_INDICATOR_PANEL {
            get {
                return ResourceManager.GetString("SIMPLE_INDICATOR_PANEL", resourceCulture);
            }
        }
        /// <summary>
        /// The SIMPLE_METER_* group repeats most of the shapes in the gauge group: background
        /// color, feedback channel, foreground color, fonts and scale precision.
        /// </summary>
        public static string SIMPLE_METER {
            get {
                return ResourceManager.GetString("SIMPLE_METER", resourceCulture);
            }
        }
        public static string SIMPLE_METER_BACKGROUND_COLOR {
            get {
                return ResourceManager.GetString("SIMPLE_METER_BACKGROUND_COLOR", resourceCulture);
            }
        }
        public static string SIMPLE_METER_BACKGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_METER_BACKGROUND_COLOR_DESC", resourceCulture);
            }
        }
        public static string SIMPLE_METER_FEEDBACK_CHANNEL {
            get {
                return ResourceManager.GetString("SIMPLE_METER_FEEDBACK_CHANNEL", resourceCulture);
            }
        }
        public static string SIMPLE_METER_FEEDBACK_CHANNEL_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_METER_FEEDBACK_CHANNEL_DESC", resourceCulture);
            }
        }
        public static string SIMPLE_METER_FOREGROUND_COLOR {
            get {
                return ResourceManager.GetString("SIMPLE_METER_FOREGROUND_COLOR", resourceCulture);
            }
        }
        public static string SIMPLE_METER_FOREGROUND_COLOR_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_METER_FOREGROUND_COLOR_DESC", resourceCulture);
            }
        }
        public static string SIMPLE_METER_LABEL_FONT {
            get {
                return ResourceManager.GetString("SIMPLE_METER_LABEL_FONT", resourceCulture);
            }
        }
        /// <summary>
        /// The label font companion also uses the _DESCRIPTION suffix, so the _DESC convention does
        /// not hold for every pair in this file.
        /// </summary>
        public static string SIMPLE_METER_LABEL_FONT_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIMPLE_METER_LABEL_FONT_DESCRIPTION", resourceCulture);
            }
        }
        /// <summary>
        /// SCALE_PRECISION is a text entry. Any numeric precision a caller uses would come from its
        /// own handling, not from this getter.
        /// </summary>
        public static string SIMPLE_METER_SCALE_PRECISION {
            get {
                return ResourceManager.GetString("SIMPLE_METER_SCALE_PRECISION", resourceCulture);
            }
        }
        public static string SIMPLE_METER_SCALE_PRECISION_DESC {
            get {
                return ResourceManager.GetString("SIMPLE_METER_SCALE_PRECISION_DESC", resourceCulture);
            }
        }
        public static string SIMPLE_METER_VALUE_FONT {
            get {
                return ResourceManager.GetString("SIMPLE_METER_VALUE_FONT", resourceCulture);
            }
        }
        /// <summary>
        /// This is another _DESCRIPTION companion. Its key and property name match character for
        /// character, as in every other entry.
        /// </summary>
        public static string SIMPLE_METER_VALUE_FONT_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIMPLE_METER_VALUE_FONT_DESCRIPTION", resourceCulture);
            }
        }
        public static string SIMPLE_TEXT_PANEL {
            get {
                return ResourceManager.GetString("SIMPLE_TEXT_PANEL", resourceCulture);
            }
        }
        /// <summary>
        /// Entries in this file run in alphabetical order of key with case ignored. For example,
        /// SizeMode follows SIMPLE_TEXT_PANEL because, comparing "simple" with "sizemode", the
        /// letter m comes before z. Keeping this order makes a new entry's place easy to find.
        /// </summary>
        public static string SizeMode {
            get {
                return ResourceManager.GetString("SizeMode", resourceCulture);
            }
        }
        /// <summary>
        /// Mixed-case keys such as Source keep their exact casing in the literal, because the
        /// literal copies the property name letter for letter.
        /// </summary>
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        /// <summary>
        /// Source_Description is another companion that does not end in _DESC. It is spelled in
        /// mixed case like its base key.
        /// </summary>
        public static string Source_Description {
            get {
                return ResourceManager.GetString("Source_Description", resourceCulture);
            }
        }
        /// <summary>
        /// Image entries go through GetObject rather than GetString, because the stored value is
        /// not text.
        /// </summary>
        public static Bitmap Start {
            get {
                // The lookup uses the same resourceCulture as the string getters, so an image
                // entry can differ by culture in the same way a string can.
                object obj = ResourceManager.GetObject("Start", resourceCulture);
                // The direct cast lets a null result pass through as null. An object of any other
                // type throws InvalidCastException on the read itself. For example, if the "Start"
                // entry held a string, reading PanelsResources.Start would throw instead of
                // returning a value.
                return ((Bitmap)(obj));
            }
        }
        /// <summary>
        /// The STATISTICALBOXPLOT_* block holds axis, per-channel and table keys. Most of them form
        /// base-plus-_DESC pairs.
        /// </summary>
        public static string STATISTICALBOXPLOT {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_AXIS {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_AXIS", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_AXIS_COLOR {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_AXIS_COLOR", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_AXIS_COLOR_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_AXIS_COLOR_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// Keys that begin with STATISTICALBOXPLOT_CHANNEL_ nest one more level: box color and
        /// visibility, channel label and name, and line color, thickness and visibility, each with
        /// a _DESC companion.
        /// </summary>
        public static string STATISTICALBOXPLOT_CHANNEL {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_BOX_COLOR {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_BOX_COLOR", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_BOX_COLOR_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_BOX_COLOR_DESC", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_BOX_VISIBLE {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_BOX_VISIBLE", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_BOX_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_BOX_VISIBLE_DESC", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_CHANNELLABEL {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_CHANNELLABEL", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_CHANNELLABEL_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_CHANNELLABEL_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// CHANNELLABEL comes before CHANNELNAME because l sorts before n, which keeps the
        /// case-insensitive alphabetical order.
        /// </summary>
        public static string STATISTICALBOXPLOT_CHANNEL_CHANNELNAME {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_CHANNELNAME", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_CHANNELNAME_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_CHANNELNAME_DESC", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_LINE_COLOR {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_LINE_COLOR", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_LINE_COLOR_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_LINE_COLOR_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// LINE_THICKNESS comes back as text. No width value is parsed or checked in this getter.
        /// </summary>
        public static string STATISTICALBOXPLOT_CHANNEL_LINE_THICKNESS {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_LINE_THICKNESS", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_LINE_THICKNESS_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_LINE_THICKNESS_DESC", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_LINE_VISIBLE {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_LINE_VISIBLE", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNEL_LINE_VISIBLE_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNEL_LINE_VISIBLE_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// STATISTICALBOXPLOT_CHANNELS follows every STATISTICALBOXPLOT_CHANNEL_ key. Once case is
        /// ignored, the underscore sorts before the letter s, so the whole CHANNEL_ block comes
        /// first.
        /// </summary>
        public static string STATISTICALBOXPLOT_CHANNELS {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNELS", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_CHANNELS_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_CHANNELS_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The SHOWTABLE pair closes the box-plot block. Its getters read text only and hold no
        /// display flag.
        /// </summary>
        public static string STATISTICALBOXPLOT_SHOWTABLE {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_SHOWTABLE", resourceCulture);
            }
        }
        public static string STATISTICALBOXPLOT_SHOWTABLE_DESC {
            get {
                return ResourceManager.GetString("STATISTICALBOXPLOT_SHOWTABLE_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// STEP starts a small group of step-related strings. STEP_BUTTON_LOCATION and its _DESC
        /// follow, then two StepTask_ keys in mixed case.
        /// </summary>
        public static string STEP {
            get {
                return ResourceManager.GetString("STEP", resourceCulture);
            }
        }
        public static string STEP_BUTTON_LOCATION {
            get {
                return ResourceManager.GetString("STEP_BUTTON_LOCATION", resourceCulture);
            }
        }
        public static string STEP_BUTTON_LOCATION_DESC {
            get {
                return ResourceManager.GetString("STEP_BUTTON_LOCATION_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// StepTask_Custom sorts after STEP_BUTTON_LOCATION_DESC because, with case ignored, the
        /// underscore in "step_" comes before the t in "stept".
        /// </summary>
        public static string StepTask_Custom {
            get {
                return ResourceManager.GetString("StepTask_Custom", resourceCulture);
            }
        }
        public static string StepTask_None {
            get {
                return ResourceManager.GetString("StepTask_None", resourceCulture);
            }
        }
        /// <summary>
        /// Stop and Stop2 are separate keys with separate lookups and casts. Nothing here links one
        /// to the other or falls back from one to the other.
        /// </summary>
        public static Bitmap Stop {
            get {
                object obj = ResourceManager.GetObject("Stop", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        public static Bitmap Stop2 {
            get {
                object obj = ResourceManager.GetObject("Stop2", resourceCulture);
                // The cast has the same rule as Start: a null entry gives null, and a non-Bitmap
                // entry throws at read time.
                return ((Bitmap)(obj));
            }
        }
        /// <summary>
        /// String1 is read like every other string entry and has no companion key among these
        /// entries.
        /// </summary>
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        /// <summary>
        /// The TEXT_* keys include plain name and description strings and a TEXT_TILE_SCROLLING
        /// pair. Each is a separate lookup.
        /// </summary>
        public static string TEXT_DESC {
            get {
                return ResourceManager.GetString("TEXT_DESC", resourceCulture);
            }
        }
        public static string TEXT_NAME {
            get {
                return ResourceManager.GetString("TEXT_NAME", resourceCulture);
            }
        }
        public static string TEXT_TILE_SCROLLING {
            get {
                return ResourceManager.GetString("TEXT_TILE_SCROLLING", resourceCulture);
            }
        }
        /// <summary>
        /// TEXT_TILE_SCROLLING_DESC comes before textbox_16x16 because, once case is ignored, the
        /// underscore in "text_" sorts before the b in "textb".
        /// </summary>
        public static string TEXT_TILE_SCROLLING_DESC {
            get {
                return ResourceManager.GetString("TEXT_TILE_SCROLLING_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The two textbox entries are separate keys with their own lookups. Which size to use is
        /// left to the caller.
        /// </summary>
        public static Bitmap textbox_16x16 {
            get {
                object obj = ResourceManager.GetObject("textbox_16x16", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        public static Bitmap textbox_32x32 {
            get {
                object obj = ResourceManager.GetObject("textbox_32x32", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        /// <summary>
        /// The TILE_MOVE_* keys are eight single strings, DOWN through UP, with no _DESC
        /// companions. LAST comes before LEFT because a sorts before e.
        /// </summary>
        public static string TILE_MOVE_DOWN {
            get {
                return ResourceManager.GetString("TILE_MOVE_DOWN", resourceCulture);
            }
        }
        public static string TILE_MOVE_FIRST {
            get {
                return ResourceManager.GetString("TILE_MOVE_FIRST", resourceCulture);
            }
        }
        public static string TILE_MOVE_LAST {
            get {
                return ResourceManager.GetString("TILE_MOVE_LAST", resourceCulture);
            }
        }
        public static string TILE_MOVE_LEFT {
            get {
                return ResourceManager.GetString("TILE_MOVE_LEFT", resourceCulture);
            }
        }
        public static string TILE_MOVE_NEXT {
            get {
                return ResourceManager.GetString("TILE_MOVE_NEXT", resourceCulture);
            }
        }
        public static string TILE_MOVE_PREV {
            get {
                return ResourceManager.GetString("TILE_MOVE_PREV", resourceCulture);
            }
        }
        public static string TILE_MOVE_RIGHT {
            get {
                return ResourceManager.GetString("TILE_MOVE_RIGHT", resourceCulture);
            }
        }
        public static string TILE_MOVE_UP {
            get {
                return ResourceManager.GetString("TILE_MOVE_UP", resourceCulture);
            }
        }
        /// <summary>
        /// TILE_PANEL begins the tile panel settings: column and row counts, hiding undefined
        /// values, layout mode and movement shortcuts.
        /// </summary>
        public static string TILE_PANEL {
            get {
                return ResourceManager.GetString("TILE_PANEL", resourceCulture);
            }
        }
        /// <summary>
        /// COL_COUNT is returned as text. Any count a caller derives from it is not checked or
        /// clamped here.
        /// </summary>
        public static string TILE_PANEL_COL_COUNT {
            get {
                return ResourceManager.GetString("TILE_PANEL_COL_COUNT", resourceCulture);
            }
        }
        public static string TILE_PANEL_COL_COUNT_DESC {
            get {
                return ResourceManager.GetString("TILE_PANEL_COL_COUNT_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The HIDE_UNDEFINED_VALUES pair reads text only. No filtering of values happens in this
        /// class.
        /// </summary>
        public static string TILE_PANEL_HIDE_UNDEFINED_VALUES {
            get {
                return ResourceManager.GetString("TILE_PANEL_HIDE_UNDEFINED_VALUES", resourceCulture);
            }
        }
        public static string TILE_PANEL_HIDE_UNDEFINED_VALUES_DESC {
            get {
                return ResourceManager.GetString("TILE_PANEL_HIDE_UNDEFINED_VALUES_DESC", resourceCulture);
            }
        }
        public static string TILE_PANEL_LAYOUT_MODE {
            get {
                return ResourceManager.GetString("TILE_PANEL_LAYOUT_MODE", resourceCulture);
            }
        }
        public static string TILE_PANEL_LAYOUT_MODE_DESC {
            get {
                return ResourceManager.GetString("TILE_PANEL_LAYOUT_MODE_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The four MOVE_*_SHORTCUT keys return plain strings. This class does no parsing of them
        /// into keys or key combinations.
        /// </summary>
        public static string TILE_PANEL_MOVE_DOWN_SHORTCUT {
            get {
                return ResourceManager.GetString("TILE_PANEL_MOVE_DOWN_SHORTCUT", resourceCulture);
            }
        }
        public static string TILE_PANEL_MOVE_LEFT_SHORTCUT {
            get {
                return ResourceManager.GetString("TILE_PANEL_MOVE_LEFT_SHORTCUT", resourceCulture);
            }
        }
        public static string TILE_PANEL_MOVE_RIGHT_SHORTCUT {
            get {
                return ResourceManager.GetString("TILE_PANEL_MOVE_RIGHT_SHORTCUT", resourceCulture);
            }
        }
        public static string TILE_PANEL_MOVE_UP_SHORTCUT {
            get {
                return ResourceManager.GetString("TILE_PANEL_MOVE_UP_SHORTCUT", resourceCulture);
            }
        }
        /// <summary>
        /// ROW_COUNT pairs with COL_COUNT above, with the same shape and the same lack of
        /// validation in the getter.
        /// </summary>
        public static string TILE_PANEL_ROW_COUNT {
            get {
                return ResourceManager.GetString("TILE_PANEL_ROW_COUNT", resourceCulture);
            }
        }
        public static string TILE_PANEL_ROW_COUNT_DESC {
            get {
                return ResourceManager.GetString("TILE_PANEL_ROW_COUNT_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The TILE_TABLE_POS pair sorts before TILEPANEL_RADIOCLICKDRAG because, with case
        /// ignored, the underscore in "tile_" comes before the p in "tilep".
        /// </summary>
        public static string TILE_TABLE_POS {
            get {
                return ResourceManager.GetString("TILE_TABLE_POS", resourceCulture);
            }
        }
        public static string TILE_TABLE_POS_DESC {
            get {
                return ResourceManager.GetString("TILE_TABLE_POS_DESC", resourceCulture);
            }
        }
        public static string TILEPANEL_RADIOCLICKDRAG {
            get {
                return ResourceManager.GetString("TILEPANEL_RADIOCLICKDRAG", resourceCulture);
            }
        }
        public static string TILEPANEL_RADIOCLICKDRAG_DESC {
            get {
                return ResourceManager.GetString("TILEPANEL_RADIOCLICKDRAG_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// The TP_ERR_* keys are returned exactly as stored. No string.Format is applied here, so
        /// any caller that inserts values into them must do it itself.
        /// </summary>
        public static string TP_ERR_CAPTION {
            get {
                return ResourceManager.GetString("TP_ERR_CAPTION", resourceCulture);
            }
        }
        /// <summary>
        /// Each TP_ERR entry is a separate lookup. INVALID_CHANNEL_TYPE and INVALID_VALUE share a
        /// prefix but are not linked in this code.
        /// </summary>
        public static string TP_ERR_INVALID_CHANNEL_TYPE {
            get {
                return ResourceManager.GetString("TP_ERR_INVALID_CHANNEL_TYPE", resourceCulture);
            }
        }
        public static string TP_ERR_INVALID_VALUE {
            get {
                return ResourceManager.GetString("TP_ERR_INVALID_VALUE", resourceCulture);
            }
        }
        public static string TP_ERR_TITLE {
            get {
                return ResourceManager.GetString("TP_ERR_TITLE", resourceCulture);
            }
        }
        public static string TP_ERR_UNKNOWN_NAME {
            get {
                return ResourceManager.GetString("TP_ERR_UNKNOWN_NAME", resourceCulture);
            }
        }
        /// <summary>
        /// UNITS_CAPTION and URL_DESCRIPTION are single keys. URL_DESCRIPTION ends in _DESCRIPTION
        /// rather than _DESC.
        /// </summary>
        public static string UNITS_CAPTION {
            get {
                return ResourceManager.GetString("UNITS_CAPTION", resourceCulture);
            }
        }
        public static string URL_DESCRIPTION {
            get {
                return ResourceManager.GetString("URL_DESCRIPTION", resourceCulture);
            }
        }
        /// <summary>
        /// VALUE_OFF and VALUE_ON each come with a _DESC companion. VALUE_OFF_DESC comes before
        /// VALUE_ON because f sorts before n.
        /// </summary>
        public static string VALUE_OFF {
            get {
                return ResourceManager.GetString("VALUE_OFF", resourceCulture);
            }
        }
        public static string VALUE_OFF_DESC {
            get {
                return ResourceManager.GetString("VALUE_OFF_DESC", resourceCulture);
            }
        }
        public static string VALUE_ON {
            get {
                return ResourceManager.GetString("VALUE_ON", resourceCulture);
            }
        }
        public static string VALUE_ON_DESC {
            get {
                return ResourceManager.GetString("VALUE_ON_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// VERTICAL, VIDEO_PANEL and VIOLATIONS_LABEL are single keys. VIDEO_PANEL precedes
        /// VIOLATIONS_LABEL because d sorts before o.
        /// </summary>
        public static string VERTICAL {
            get {
                return ResourceManager.GetString("VERTICAL", resourceCulture);
            }
        }
        public static string VIDEO_PANEL {
            get {
                return ResourceManager.GetString("VIDEO_PANEL", resourceCulture);
            }
        }
        public static string VIOLATIONS_LABEL {
            get {
                return ResourceManager.GetString("VIOLATIONS_LABEL", resourceCulture);
            }
        }
        /// <summary>
        /// WEB_BROWSER is a single label key. The WIDTH_MULTIPLIER pair that follows is text only,
        /// with no number parsed here.
        /// </summary>
        public static string WEB_BROWSER {
            get {
                return ResourceManager.GetString("WEB_BROWSER", resourceCulture);
            }
        }
        public static string WIDTH_MULTIPLIER {
            get {
                return ResourceManager.GetString("WIDTH_MULTIPLIER", resourceCulture);
            }
        }
        public static string WIDTH_MULTIPLIER_DESC {
            get {
                return ResourceManager.GetString("WIDTH_MULTIPLIER_DESC", resourceCulture);
            }
        }
        /// <summary>
        /// zoom_16x16 is the final entry in this file and sorts last with case ignored. It follows
        /// the same GetObject-then-cast path as the other images, so a non-Bitmap entry throws when
        /// the property is read.
        /// </summary>
        public static Bitmap zoom_16x16 {
            get {
                object obj = ResourceManager.GetObject("zoom_16x16", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
    }
}

/*
 * Shows a drop-down tile whose list LoadItems rebuilds from three sources in order: picklist file
 * lines, the extra items kept with the tile, and the files or folders under a path. Every property
 * that shapes the list reloads it when set. Channel, ChannelEnable and CircuitIndex call
 * UpdateHandles to resolve the channels for the current circuit. A pick writes the item's value to
 * the channel and sends its messages, while OnUpdateUI runs the other way, selecting the item that
 * matches the channel's value and greying the tile out while the enable channel reads 0. The
 * _Updating flag keeps selections made by code from counting as picks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;

namespace Console.Panels.Components
{
    /// <summary>
    /// A tile that offers a drop-down list. The entries come from a picklist file (.pkl lines
    /// "label,value,messages"), from extra picklist items kept with the tile, and, when a path is
    /// set, from the files or folders found there. Picking an entry writes its value to the channel,
    /// sends its messages (or the selection message with {0} for the value) and the list follows the
    /// channel's value when it changes elsewhere. An enable channel greys the tile out while its EU is 0.
    /// </summary>
    public class ComboBoxPanelComboBox : DevExpress.XtraEditors.ComboBoxEdit, IConsolePanelItem, IXmlNodeSerialize, IAutomationSupport
    {
        internal static string _NodeName = "ComboBox";

        public enum PATH_TYPE
        {
            [DescriptionLocalized(typeof(PanelsResources), "COMBO_PATH_FILE_TYPE")]
            File,
            [DescriptionLocalized(typeof(PanelsResources), "COMBO_PATH_FOLDER_TYPE")]
            Folder
        }

        public enum SORT_BY
        {
            [DescriptionLocalized(typeof(PanelsResources), "COMBO_SORT_BY_NAME")]
            Name,
            [DescriptionLocalized(typeof(PanelsResources), "COMBO_SORT_BY_DATE")]
            Date
        }

        /// <summary>One entry of the list.</summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class PicklistItem
        {
            [DisplayNameLocalized(typeof(PanelsResources), "COMBO_PICKLIST_ITEM_LABEL")]
            public string Label { get; set; } = "";
            [DisplayNameLocalized(typeof(PanelsResources), "COMBO_PICKLIST_ITEM_VALUE")]
            public string Value { get; set; } = "";
            [DisplayNameLocalized(typeof(PanelsResources), "COMBO_PICKLIST_ITEM_MESSAGE")]
            public string Message { get; set; } = "";

            /// <summary>
            /// Falls back to Value when Label is empty and runs the result through Translate, so an
            /// item with only a value shows that value.
            /// </summary>
            [Browsable(false)]
            public string DisplayLabel { get { return Translate.TranslateString(string.IsNullOrEmpty(Label) ? Value : Label); } }

            /// <summary>
            /// The combo shows items through ToString, so the list shows DisplayLabel while
            /// SelectedItem stays the whole item with its Value and Message.
            /// </summary>
            public override string ToString() { return DisplayLabel; }
        }

        internal ITilePanel m_TilePanel;
        /// <summary>
        /// Stays -1,-1 until a position is set or read from the layout.
        /// </summary>
        private TableLayoutPanelCellPosition _TablePos = new TableLayoutPanelCellPosition(-1, -1);
        /// <summary>
        /// Stays -1 until CircuitIndex is set; it picks the circuit's channel names and replaces
        /// $index$ in the messages sent.
        /// </summary>
        private int _CircuitIndex = -1;
        private string _ID = "";
        private int _WidthMultiplier = 1, _HeightMultiplier = 1;
        private string _Channel = "", _ChannelEnable = "", _PicklistFile = "", _FilePath = "", _FileFilter = "*.*", _SelectionMessage = "";
        private PATH_TYPE _PathType = PATH_TYPE.File;
        private SORT_BY _SortBy = SORT_BY.Name;
        private bool _NewestFirst, _IncludeExtension = true, _IncludePath;
        private List<PicklistItem> _PicklistItemsExtra = new List<PicklistItem>();
        private RealtimeValue _rvChannel;
        /// <summary>
        /// Handle of the enable channel's EU field, or -1 when there is no enable channel or the
        /// lookup failed; at -1 OnUpdateUI leaves Enabled as it is.
        /// </summary>
        private int _handleChannelEnable = -1;
        /// <summary>
        /// True while code changes the items or the selection, so SelectedIndexChanged neither
        /// writes to the channel nor sends messages for those changes.
        /// </summary>
        private bool _Updating;
        /// <summary>
        /// The channel value last matched or picked, as text; OnUpdateUI skips the search while the
        /// value stays the same, and null forces a new search.
        /// </summary>
        private string _LastValue;
        internal Font m_DefaultFont = new Font("Tahoma", 8.25f);

        public ComboBoxPanelComboBox(ITilePanel TilePanel)
        {
            m_TilePanel = TilePanel;
            // With the text editor disabled the user can only pick an entry, never type a value
            // that is in no list.
            Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Runs the read path with no node, which among other things sets PicklistItemsExtra to
            // an empty list and so fills the list once.
            ReadWrite(true, null);
            AutomationParent = TilePanel as IAutomationSupport;
            // The tile stays registered with AutomatedProperties only while it has a window
            // handle.
            HandleCreated += (s, e) => AutomatedProperties.Add(this);
            HandleDestroyed += (s, e) => AutomatedProperties.Remove(this);
            SelectedIndexChanged += ComboBoxPanelComboBox_SelectedIndexChanged;
            Console.Panels.TilePanel.RegisterTileDragDrop(TilePanel, this);
        }

        public IAutomationSupport AutomationParent { get; set; }

        #region IConsolePanelItem

        public string NodeName { get { return _NodeName; } }
        public string DisplayNameFormat { get { return PanelsResources.COMBO_NAME; } }
        public string DisplayName { get; set; }
        public bool IsDirty { get; set; }

        public int CircuitIndex
        {
            set
            {
                _CircuitIndex = value;
                // Channel names depend on the circuit, so both channels are resolved again for the
                // new index.
                UpdateHandles();
            }
        }

        [ConsoleBrowsable(true)]
        [DisplayNameLocalized(typeof(Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Shared.Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // Removed before the ID changes and added back after it, so the registration
                // follows the new APID.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILE_TABLE_POS")]
        [DescriptionLocalized(typeof(PanelsResources), "TILE_TABLE_POS_DESC")]
        public TableLayoutPanelCellPosition TablePos
        {
            get { return _TablePos; }
            set { _TablePos = value; m_TilePanel.SetTablePos(this); }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER")]
        [DescriptionLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true)]
        public int WidthMultiplier
        {
            get { return _WidthMultiplier; }
            set { _WidthMultiplier = value; m_TilePanel?.ResizeItem(this); IsDirty = true; }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER")]
        [DescriptionLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true)]
        public int HeightMultiplier
        {
            get { return _HeightMultiplier; }
            set { _HeightMultiplier = value; m_TilePanel?.ResizeItem(this); IsDirty = true; }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE_DESC")]
        [ConsoleBrowsable(true)]
        public BorderStyles BorderStyleEx
        {
            // The border style lives only in Properties.BorderStyle and is converted on every get
            // and set.
            get { return Components.BorderStylesConvert.FromEdit(Properties.BorderStyle); }
            set
            {
                Properties.BorderStyle = Components.BorderStylesConvert.ToEdit(value);
                IsDirty = true;
            }
        }

        #endregion

        #region Properties

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_CHANNEL")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_CHANNEL_DESC")]
        [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Channel
        {
            get { return _Channel; }
            // Null becomes "", which UpdateHandles treats as no channel.
            set { _Channel = value ?? ""; UpdateHandles(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_CHANNEL_ENABLE")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_CHANNEL_ENABLE_DESC")]
        [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ChannelEnable
        {
            get { return _ChannelEnable; }
            set { _ChannelEnable = value ?? ""; UpdateHandles(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_FONT_DESC")]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_PICKLIST_FILE")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_PICKLIST_FILE_DESC")]
        [Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string PicklistFile
        {
            get { return _PicklistFile; }
            // Each data property reloads the list as soon as it is set, so reading a layout
            // rebuilds the list once per such property.
            set { _PicklistFile = value ?? ""; LoadItems(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_PICKLIST_ITEMS_EXTRA")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_PICKLIST_ITEMS_EXTRA_DESC")]
        public List<PicklistItem> PicklistItemsExtra
        {
            get { return _PicklistItemsExtra; }
            set { _PicklistItemsExtra = value ?? new List<PicklistItem>(); LoadItems(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_FILE_PATH")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_FILE_PATH_DESC")]
        [Editor(typeof(FolderPathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value ?? ""; LoadItems(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_FILE_FILTER")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_FILE_FILTER_DESC")]
        public string FileFilter
        {
            get { return _FileFilter; }
            set
            {
                // An empty or blank filter becomes "*.*"; anything else is trimmed, e.g. " *.csv "
                // becomes "*.csv".
                string v = string.IsNullOrWhiteSpace(value) ? "*.*" : value.Trim();
                // A filter holding invalid path characters or a folder separator, such as
                // "logs\*.txt", is refused with a message and the former filter stays.
                if (v.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || v.Contains("\\") || v.Contains("/"))
                {
                    MessageBox.Show(PanelsResources.COMBO_BOX_INVALID_FILE_FILTER);
                    return;
                }
                _FileFilter = v;
                LoadItems();
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_PATH_TYPE")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_PATH_TYPE_DESC")]
        public PATH_TYPE PathType
        {
            get { return _PathType; }
            set { _PathType = value; LoadItems(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_SORT_BY")]
        public SORT_BY SortBy
        {
            get { return _SortBy; }
            set { _SortBy = value; LoadItems(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_NEWEST_FIRST_DESC")]
        public bool NewestFirst
        {
            get { return _NewestFirst; }
            set { _NewestFirst = value; LoadItems(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_INCLUDE_EXTENSION")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_INCLUDE_EXTENSION_DESC")]
        public bool IncludeExtension
        {
            get { return _IncludeExtension; }
            set { _IncludeExtension = value; LoadItems(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_INCLUDE_PATH")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_INCLUDE_PATH_DESC")]
        public bool IncludePath
        {
            get { return _IncludePath; }
            set { _IncludePath = value; LoadItems(); IsDirty = true; }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "COMBO_SELECTION_MESSAGE")]
        [DescriptionLocalized(typeof(PanelsResources), "COMBO_SELECTION_MESSAGE_DESC")]
        public string SelectionMessage
        {
            get { return _SelectionMessage; }
            set { _SelectionMessage = value ?? ""; IsDirty = true; }
        }

        private bool _Selected;
        [Browsable(false)]
        public bool Selected
        {
            get { return _Selected; }
            // Repaints so that OnPaint draws or drops the selection frame.
            set { _Selected = value; m_TilePanel.HandleSelectedFocus(this, _Selected); Invalidate(); }
        }

        #endregion

        /// <summary>Fills the list: picklist file, extra items, then the files or folders of the path.</summary>
        internal void LoadItems()
        {
            var items = new List<PicklistItem>();
            // The PicklistFile setting is passed through INI.Read and the result is used as the
            // path; an empty setting or result, or a file that does not exist, adds no picklist
            // entries.
            string pkl = string.IsNullOrEmpty(_PicklistFile) ? "" : INI.Read(null, _PicklistFile, "");
            if (!string.IsNullOrEmpty(pkl) && File.Exists(pkl))
            {
                // The file is read with the system's default ANSI code page, and blank lines are
                // skipped.
                foreach (string line in File.ReadAllLines(pkl, System.Text.Encoding.Default))
                {
                    if (string.IsNullOrWhiteSpace(line))
                        continue;
                    // Fields are taken by the positions in Enums.PicklistParseEnum, and a missing
                    // Value or Message becomes "". With the label,value,messages layout, "Slow,1"
                    // gives Label "Slow", Value "1" and no message, and a message cannot contain a
                    // comma because it would split into another field.
                    string[] f = line.Split(',');
                    items.Add(new PicklistItem {
                        Label = f[(int)Enums.PicklistParseEnum.Label].Trim(),
                        Value = f.Length > (int)Enums.PicklistParseEnum.Value ? f[(int)Enums.PicklistParseEnum.Value].Trim() : "",
                        Message = f.Length > (int)Enums.PicklistParseEnum.Messages ? f[(int)Enums.PicklistParseEnum.Messages].Trim() : "" });
                }
            }
            // Extra items come after the file's entries and before the path entries; the list
            // holds the same objects, not copies.
            items.AddRange(_PicklistItemsExtra);
            string dir = string.IsNullOrEmpty(_FilePath) ? "" : INI.Read(null, _FilePath, "");
            if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
            {
                // Folder lists subfolders and File lists files whose names match the filter, in
                // the top folder only.
                IEnumerable<FileSystemInfo> found = _PathType == PATH_TYPE.Folder
                    ? (IEnumerable<FileSystemInfo>)new DirectoryInfo(dir).GetDirectories(_FileFilter)
                    : new DirectoryInfo(dir).GetFiles(_FileFilter);
                // Date sorts oldest first by last write time, and Name sorts case-insensitively in
                // the current culture. NewestFirst reverses either order, so with Name it runs Z
                // to A.
                found = _SortBy == SORT_BY.Date ? found.OrderBy(f => f.LastWriteTime) : found.OrderBy(f => f.Name, StringComparer.CurrentCultureIgnoreCase);
                if (_NewestFirst)
                    found = found.Reverse();
                foreach (var f in found)
                {
                    // Value is always the full path, and it is what gets written to the channel.
                    // For "run1.csv" in C:\data with IncludeExtension false and IncludePath true,
                    // Label is "C:\data\run1" and Value is "C:\data\run1.csv".
                    string name = _IncludeExtension ? f.Name : Path.GetFileNameWithoutExtension(f.Name);
                    items.Add(new PicklistItem { Label = _IncludePath ? Path.Combine(dir, name) : name, Value = f.FullName });
                }
            }
            // Clearing and refilling the items changes the selection and raises
            // SelectedIndexChanged; the flag keeps those events from writing to the channel.
            _Updating = true;
            try
            {
                Properties.Items.BeginUpdate();
                Properties.Items.Clear();
                Properties.Items.AddRange(items.ToArray());
                Properties.Items.EndUpdate();
                // Forgetting the last value makes the next OnUpdateUI search the new items and
                // select the channel's current value again.
                _LastValue = null;
            }
            finally
            {
                _Updating = false;
            }
        }

        void UpdateHandles()
        {
            // Both names are resolved for the current circuit; an empty result means that channel
            // is not used.
            string name = BcTS.GetBcTSChannelName(_Channel, _CircuitIndex);
            // The realtime value is replaced, not updated, so the new channel takes effect with
            // the next OnUpdateData.
            _rvChannel = string.IsNullOrEmpty(name) ? null : RealtimeValue.Create(name);
            short type = 0;
            string enable = BcTS.GetBcTSChannelName(_ChannelEnable, _CircuitIndex);
            // A failed lookup also leaves -1, so an enable channel that cannot be resolved never
            // greys the tile out.
            if (string.IsNullOrEmpty(enable) || RDB.RDBGetHandle(enable, "EU", ref type, ref _handleChannelEnable) != (int)RDB.RDBErrorStatus.RDBERROR_NO_ERROR)
                _handleChannelEnable = -1;
        }

        private void ComboBoxPanelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores changes made by LoadItems or OnUpdateUI, and any change in the designer.
            if (_Updating || AppInfo.DesignMode)
                return;
            var item = SelectedItem as PicklistItem;
            // SelectedIndex -1 has no item, so nothing is written or sent.
            if (item == null)
                return;
            if (_rvChannel != null)
            {
                double d;
                // A value that parses as an invariant number is written as a double, anything else
                // as text; "2.5" writes 2.5, while "Auto" writes the string.
                if (double.TryParse(item.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                    _rvChannel.Write(d, true);
                else
                    _rvChannel.Write(item.Value, true);
            }
            // Stored so that the next OnUpdateUI finds the channel already matching and leaves the
            // selection alone.
            _LastValue = item.Value;
            // Message holds several messages separated by ';'; blank ones are skipped and $index$
            // becomes the circuit index. "START$index$;LOG" on circuit 2 sends "START2" and then
            // "LOG".
            if (!string.IsNullOrEmpty(item.Message))
                foreach (string m in item.Message.Split(';'))
                    if (!string.IsNullOrWhiteSpace(m))
                        MessageHelper.Send(m.Replace("$index$", _CircuitIndex.ToString()));
            // Sent after the item's own messages; {0} is formatted first and $index$ replaced
            // after, so "LOAD {0}" with value "7" sends "LOAD 7".
            if (!string.IsNullOrEmpty(_SelectionMessage))
                MessageHelper.Send(string.Format(_SelectionMessage, item.Value).Replace("$index$", _CircuitIndex.ToString()));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Selected)
                DrawingHelper.DrawSelection(e.Graphics, ClientRectangle);
        }

        public void ReadWrite(bool Read, XmlNode node)
        {
            // Each property is read from or written to a child element of the same name, with the
            // default given when reading finds none.
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "TablePos", _TablePos);
            Xml.ReadWritePropertyElement(Read, node, this, "Channel", "");
            Xml.ReadWritePropertyElement(Read, node, this, "ChannelEnable", "");
            Xml.ReadWritePropertyElement(Read, node, this, "Font", m_DefaultFont);
            Xml.ReadWritePropertyElement(Read, node, this, "WidthMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "HeightMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "BorderStyleEx", BorderStyles.Default);
            Xml.ReadWritePropertyElement(Read, node, this, "PicklistFile", "");
            Xml.ReadWritePropertyElement(Read, node, this, "FilePath", "");
            Xml.ReadWritePropertyElement(Read, node, this, "FileFilter", "*.*");
            Xml.ReadWritePropertyElement(Read, node, this, "PathType", PATH_TYPE.File);
            Xml.ReadWritePropertyElement(Read, node, this, "SortBy", SORT_BY.Name);
            Xml.ReadWritePropertyElement(Read, node, this, "NewestFirst", false);
            Xml.ReadWritePropertyElement(Read, node, this, "IncludeExtension", true);
            Xml.ReadWritePropertyElement(Read, node, this, "IncludePath", false);
            Xml.ReadWritePropertyElement(Read, node, this, "SelectionMessage", "");
            // the extra items: one <Item Label= Value= Message=/> each
            if (Read)
            {
                var list = new List<PicklistItem>();
                // A missing node or element yields an empty list and missing attributes yield "";
                // assigning through the property reloads the list.
                XmlNode n = node?.SelectSingleNode("PicklistItemsExtra");
                if (n != null)
                    foreach (XmlNode i in n.SelectNodes("Item"))
                        list.Add(new PicklistItem { Label = i.Attributes["Label"]?.Value ?? "", Value = i.Attributes["Value"]?.Value ?? "", Message = i.Attributes["Message"]?.Value ?? "" });
                PicklistItemsExtra = list;
            }
            else if (node != null)
            {
                // The element is written even when there are no extras, after the property
                // elements.
                XmlElement n = node.OwnerDocument.CreateElement("PicklistItemsExtra");
                foreach (var i in _PicklistItemsExtra)
                {
                    XmlElement e = node.OwnerDocument.CreateElement("Item");
                    e.SetAttribute("Label", i.Label);
                    e.SetAttribute("Value", i.Value);
                    e.SetAttribute("Message", i.Message);
                    n.AppendChild(e);
                }
                node.AppendChild(n);
            }
        }

        /// <summary>Follows the channel's value and the enable channel.</summary>
        public void OnUpdateData()
        {
            // Only the realtime value is refreshed here; the enable channel is read in OnUpdateUI.
            if (_rvChannel != null)
                _rvChannel.OnUpdateData();
        }

        public void OnUpdateUI()
        {
            // Does nothing before the control has a window handle, or in the designer.
            if (!IsHandleCreated || AppInfo.DesignMode)
                return;
            if (_handleChannelEnable != -1)
            {
                double v = 0;
                short len = 0;
                // A read counts only when RDBRead returns 0; otherwise Enabled keeps its state. An
                // EU of 1 enables the tile and 0 disables it.
                if (0 == RDB.RDBRead(_handleChannelEnable, ref v, ref len, (short)8))
                    Enabled = v > 0.5;
            }
            // While the drop-down is open the channel is not followed, so the list does not move
            // under the user.
            if (_rvChannel == null || IsPopupOpen)
                return;
            // A numeric channel is compared by the invariant text of its display value, e.g. 3
            // gives "3"; otherwise the channel's own text is used.
            string value = _rvChannel.ToString();
            double d = 0;
            if (_rvChannel.GetDisplayValue(ref d))
                value = d.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (value == _LastValue)
                return;
            _LastValue = value;
            _Updating = true;
            try
            {
                int index = -1;
                // Takes the first item whose Value equals the text or parses to the same number,
                // so a channel at 2 selects an item whose value is "2.0".
                for (int i = 0; i < Properties.Items.Count && index < 0; i++)
                {
                    var item = Properties.Items[i] as PicklistItem;
                    double iv;
                    if (item != null && (item.Value == value || (double.TryParse(item.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out iv) && iv == d)))
                        index = i;
                }
                // No match sets -1, which clears the selection; the _Updating flag keeps this from
                // being written back to the channel.
                SelectedIndex = index;
            }
            finally
            {
                _Updating = false;
            }
        }

        public void OnMessage(string Message)
        {
        }
    }
}

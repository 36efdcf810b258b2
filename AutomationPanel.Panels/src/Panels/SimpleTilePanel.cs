/*
 * Hosts a single item control, the tile, docked to fill panelTile, and passes the console panel
 * calls on to it: circuit index, dirty state, messages, data and UI updates, handle updates and
 * XML saving. The shown subclasses assign Tile in their constructors, after the base constructor
 * has built the controls. While its window handle exists, the panel is registered with
 * AutomatedProperties, and it registers again whenever APID changes. Saving writes APID on the
 * panel node and the tile's own state under a child Item element.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Console.Shared;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using Console.Panels.Components;

namespace Console.Panels
{
    public partial class SimpleTilePanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles,IAutomationSupport, ITilePanel
    {
        /// <summary>
        /// Stays null until Tile is set; CircuitIndex, IsDirty, OnUpdateData, OnUpdateUI and Items
        /// use it without a null check, so a tile has to be assigned before they run.
        /// </summary>
        protected IConsolePanelItem _tile;
        /// <summary>
        /// The panel's own dirty flag; IsDirty reports true if either this flag or the tile's flag
        /// is set.
        /// </summary>
        private bool _IsDirty;

        public override bool Selected
        {
            // Counts as selected if the panel itself is selected or SelectionMgr has its tile
            // selected.
            get { return base.Selected || SelectionMgr.IsSelected(Tile); }
            set { base.Selected = value; }
        }

        private string _ID = "";
        /// <summary>
        /// Read from INI once, when the panel is constructed, and exposed only through
        /// ITilePanel.ShowGreenLimit.
        /// </summary>
        private bool _ShowGreenLimit = INI.ShowGreenLimit();

        public SimpleTilePanel()
        {
            // Must run before anything assigns Tile, because the Tile setter adds the item into
            // panelTile.
            InitializeComponent();

            // AutomatedProperties registration follows the handle: added when the handle is
            // created and removed when it is destroyed.
            HandleCreated += new EventHandler(SimpleTilePanel_HandleCreated);
            HandleDestroyed += new EventHandler(SimpleTilePanel_HandleDestroyed);
        }
        public bool StartDragging(Control sender)
        {
            return false;
        }

        private void SimpleTilePanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        private void SimpleTilePanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }
        internal IConsolePanelItem Tile
        {
            set
            {
                // Clearing first keeps panelTile holding only the new tile. The value has to be a
                // Control; any other value reaches item.Dock as null.
                panelTile.Controls.Clear();
                Control item = value as Control;

                panelTile.Controls.Add(item);
                item.Dock = DockStyle.Fill;

                _tile = value;
            }
            get { return _tile; }
        }

        int IConsolePanel.CircuitIndex
        {
            set { _tile.CircuitIndex = value; }
        }

        bool IConsolePanel.IsDirty
        {
            get { return _IsDirty || _tile.IsDirty; } 
            // Both flags are set together, so ReadWriteHelper setting false also clears the tile's
            // flag.
            set { _tile.IsDirty = value; _IsDirty = value; }
        }
        virtual public PopupMenu CustomActions
        {
            get { return null; }
        }
        PopupMenu IConsolePanel.Actions
        {
            get { return CustomActions; }
        }

        bool IConsolePanel.ReadOnly { get; set; }
        void IConsolePanel.OnMessage(string Message)
        {
            // "activated" queues a Refresh through BeginInvoke, which needs the panel's handle.
            // Any other message reaches the tile only once the tile's control has a handle, and it
            // is delivered while holding a lock on the tile object.
            if (Message == "activated")
            {
                BeginInvoke(new Action(Refresh));
            }
            else
            {
                // A panel without a tile drops the message.
                if (_tile == null) return;
                lock (_tile)
                {
                    if ((_tile as Control) == null) return;
                    if (!((_tile as Control).IsHandleCreated)) return;
                    _tile.OnMessage(Message);
                }
            }
        }

        void IConsolePanel.OnUpdateData()
        {
            _tile.OnUpdateData();
        }

        void IConsolePanel.OnUpdateUI()
        {
            // UI updates are dropped until the panel's handle exists.
            if(!IsHandleCreated) return;
            _tile.OnUpdateUI();
        }

        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // The panel is removed before _ID changes and added back afterwards, so its
                // registration follows the new APID. Setting APID therefore registers the panel
                // even when no handle has been created yet.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                ((IConsolePanel)this).IsDirty = true;
            }
        }

        IAutomationSupport IAutomationSupport.AutomationParent { get; set; }

        void IXmlNodeSerialize.ReadWrite(bool Read, XmlNode node)
        {
            ReadWriteHelper(Read,node);
        }

        protected void ReadWriteHelper(bool Read, XmlNode node)
        {
            // APID is handled first. The tile's state then goes in a child Item element: on read,
            // a missing Item skips the tile; on write, a new Item is filled by the tile and then
            // appended. Both directions end by clearing the dirty flags.
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            IXmlNodeSerialize cPanel = _tile as IXmlNodeSerialize;
            XmlNode xDesign = null;

            if (Read)
            {
                xDesign = node.SelectSingleNode("Item");
            }
            else
            {
                xDesign = node.OwnerDocument.CreateElement("Item");
            }

            if (xDesign != null)
            {
                cPanel.ReadWrite(Read, xDesign);
            }

            if (!Read)
            {
                node.AppendChild(xDesign);
            }

            ((IConsolePanel)this).IsDirty = false;
        }


        void IUpdateHandles.UpdateHandles()
        {
            // Passed on only when the tile implements IUpdateHandles.
            IUpdateHandles handles = _tile as IUpdateHandles;

            if(handles != null )
                handles.UpdateHandles();
        }


        void ITilePanel.SetTablePos(IConsolePanelItem item) { }
        void ITilePanel.ResizeItem(Control c){}
        void ITilePanel.HandleSelectedFocus(Control item, bool Selected)
        {
            // Outside design mode, a ButtonPanelButton with a flat border neither takes focus nor
            // gives it up.
            if (!AppInfo.DesignMode)
            {
                ButtonPanelButton bP = item as ButtonPanelButton;
                if (bP != null)
                {
                    if (bP.BorderStyleEx == Shared.BorderStyles.FlatBorder)
                    {
                        return;
                    }
                }
            }
            // Selecting focuses the item. Deselecting while this panel is focused moves focus to
            // the item's parent.
            if (Selected)
                item.Focus();
            else if (Focused)
                item.Parent?.Focus();
        }

        [ConsoleBrowsableObjects]
        public SmartCollection<object> Items
        {
            get 
            {
                // Each read refreshes the tile's DisplayName from its format with index 1, then
                // returns a new collection holding only the tile.
                _tile.DisplayName = string.Format(_tile.DisplayNameFormat, 1);
                SmartCollection<object> collItems = new SmartCollection<object>();
                collItems.Add(_tile);
                return collItems;
            }
        }

        bool ITilePanel.ShowGreenLimit
        {
            get { return _ShowGreenLimit; }
        }

        private void barManager1_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            // The Edit Limits menu is shown only for a DigitalMeter tile. It is cancelled if the
            // channel type name contains "array", if reading "Has Limits" returns nonzero, or if
            // that value is 0.
            DigitalMeter cDigitalMeter = panelTile.Controls[0] as DigitalMeter;
            if (cDigitalMeter == null)
            {
                e.Cancel = true;
                return;
            }
            if (RDB.GetChanType(RDB.GetChannelType(cDigitalMeter.Channel)).ToLower().IndexOf("array") != -1)
                e.Cancel = true;
            float ctrl = 0;
            // If it doesn't have limits, we don't need to trigger the event.
            if ((RDB.RDBGetHandleRead(cDigitalMeter.Channel, "Has Limits", ref ctrl) != 0) || ctrl == 0)
                e.Cancel = true;
        }
    }
}

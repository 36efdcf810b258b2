/*
 * Loads a layout and its child panels from XML and writes them back, and manages adding, moving,
 * closing and updating those panels. LoadFromXml reads layout settings and connectors, then calls
 * AddPanel for each Panels/Panel element. AddPanel creates the panel control from its type name,
 * feeds it the Properties node, rebuilds its connections and hosts it in a ChildForm frame kept in
 * Panels and Controls. SaveToXml writes one Panel element per frame through SavePanelToXml, using
 * the element names the loader reads, and Save(string) wraps that in a Layout document on disk.
 * The ConsolePanels list is shared by the update, message and circuit methods, and the add,
 * remove, update and message methods lock it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using static Console.ConnectorDraw;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Rows;
using Console.Shared;

namespace Console
{
    /// <summary>The layout is responsible for managing all of the child panels that
    /// inherits from IConsolePanel.</summary>
    public partial class LayoutForm : XtraForm, IXmlNodeSerialize, Console.Shared.ICircuitSelect, IPermissionProvider, IConsolePanel
    {
        /// <summary>
        /// _TargetPanel is set by Panel_ContextMenu, so this does nothing until a panel has been
        /// right-clicked.
        /// </summary>
        private void menuRename_ItemClick(object sender, ItemClickEventArgs e)
        { if (_TargetPanel != null) renamePanel.BeginRename(_TargetPanel); }
        #region IXmlNodeSerialize Members
        /// <summary>
        /// Read and write use the same node shape: true loads the layout from the node, false
        /// appends the layout's elements to it, as Save(string) does with a fresh Layout element.
        /// </summary>
        public void ReadWrite(bool Read, System.Xml.XmlNode node)
        {
            if (Read)
            {
                LoadFromXml(node);
            }
            else
            {
                SaveToXml(node);
            }
        }
        #endregion

        /// <summary>
        /// Checks without creating anything whether every Panels/Panel/Type named in the layout may
        /// be added. It keeps scanning after the first refusal so Errors collects a message for
        /// every refused single-instance type; other refusals only clear the result.
        /// </summary>
        public static bool CanOpen(IConsoleApp App, string LayoutName, XmlNode Layout, List<object> Errors = null)
        {
            var panelNodes = Layout.SelectNodes("Panels/Panel/Type");
            bool success = true;
            foreach (var panelNode in panelNodes)
            {
                // The type text is trimmed because whitespace around the element text would
                // otherwise reach the type lookup.
                string panelType = (panelNode as XmlNode).InnerText.Trim();
                if (!App.CanAddPanel(panelType, true))
                {
                    success = false;
                    if (Errors != null)
                    {
                        System.Type t = null;
                        string typeName = "";
                        bool singleInstance = false;
                        int maxInstances = 0;
                        // singleInstance stays false unless this lookup sets it, and then no
                        // message is added for that type.
                        PanelItem.GetPanelTypeInfo(panelType, ref t, ref typeName, ref singleInstance, ref maxInstances);
                        if (singleInstance)
                        {
                            Errors.Add(String.Format(Resources.ERR_MULTIPLE_SINGLEINSTANCE_PANEL, typeName));
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Three gates in this order: outside design mode a borderless layout refuses new panels,
        /// then the Manage Panels permission, then the per-layout cap. The cap compares frame count
        /// with &gt;=, so a layout already holding MAX_PANELS_PER_LAYOUT frames refuses one more.
        /// With ShowAlert false the two message boxes here are skipped.
        /// </summary>
        public bool CheckAddPanel(bool ShowAlert = true)
        {
            if (!AppInfo.DesignMode && !ShowPanelBorder)
            {
                if (ShowAlert)
                {
                    XtraMessageBox.Show(string.Format(Resources.NO_ADD_PANEL_BORDERLESS_LAYOUT), MainFrame.MessageBoxTitle, MessageBoxButtons.OK);
                }
                return false;
            }
            if (!HasPermissionEx("AP: Manage Panels", ShowAlert))
            {
                return false;
            }
            if (this.Panels.Count >= SysLimits.MAX_PANELS_PER_LAYOUT)
            {
                if (ShowAlert)
                {
                    XtraMessageBox.Show(String.Format(Console.Shared.Resources.MAX_PANELS_PER_LAYOUT, SysLimits.MAX_PANELS_PER_LAYOUT), MainFrame.MessageBoxTitle, MessageBoxButtons.OK);
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// maxInstances starts at Int32.MaxValue, so if the lookup leaves it unchanged the count
        /// check can't trip. Example: a limit of 2 with two panels of that type already registered
        /// gives 2 &gt;= 2, shows the limit message and returns false. An unknown type returns
        /// false with no message.
        /// </summary>
        public bool CheckInstanceLimit(string strPanelType)
        {
            System.Type t = null;
            string typeName = "";
            bool singleInstance = false;
            int maxInstances = Int32.MaxValue;

            if (!PanelItem.GetPanelTypeInfo(strPanelType, ref t, ref typeName, ref singleInstance, ref maxInstances))
            {
                return false;
            }
            if (this.GetPanelTypeCount(strPanelType) >= maxInstances)
            {
                string msg = string.Format(Resources.PANEL_TYPE_LIMIT_REACHED, maxInstances, typeName);
                XtraMessageBox.Show(this, msg, AppInfo.Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tries to read the argument as a file of saved panels. A root Panels element yields its
        /// Panel children, otherwise a root element named Panel is returned. Any load failure, such
        /// as a plain type name that is not a file or malformed XML, gives null. A readable file
        /// with neither shape gives an empty list.
        /// </summary>
        private XmlNodeList ReadPanelNodes(string sFileName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sFileName);
                XmlNode n = doc.SelectSingleNode("Panels");
                if (n != null)
                    return n.SelectNodes("Panel");
                return doc.SelectNodes("Panel");
            }
            catch (Exception /*ex*/ )
            {
            }
            return null;
        }

        /// <summary>Add a new panel. The user will be prompted to pick a panel type.</summary>
        public List<ChildForm> AddPanel(Point? Location = null)
        {
            // A null return means the add was refused or cancelled. A list, even an empty one,
            // means the request went ahead.
            var CreatedPanels = new List<ChildForm>();

            if (!CheckAddPanel(true))
            {
                return null;
            }
            // SelectedType holds either a panel type name or the path of a saved panel file, and
            // ReadPanelNodes tells the two apart.
            PanelSelect pnlSelect = new PanelSelect(MainFrame, null, Location);
            if (System.Windows.Forms.DialogResult.OK != pnlSelect.ShowDialog())
                return null;

            //
            // See if the file can be read in as a list of nodes!
            //
            XmlNodeList Nodes = ReadPanelNodes(pnlSelect.SelectedType);
            // A readable panel file is pasted as one or more panels at the chosen location instead
            // of being created by type.
            if (Nodes != null)
            {
                PastePanelsHelper("", false, Location, Nodes.Cast<XmlNode>().ToList());                
                return CreatedPanels;
            }

            // Check panel limit before showing new panel.
            if (!CheckInstanceLimit(pnlSelect.SelectedType))
            {
                return null;
            }
            // No saved node is passed, so the new panel gets default properties and the
            // default-size rules in AddPanel.
            ChildForm p = AddPanel(pnlSelect.SelectedType, null, null, Location);
            if (p != null)
            {
                CreatedPanels.Add(p);
            }

            return CreatedPanels;
        }

        /// <summary>
        /// Renumbers every APID element anywhere under Panel whose text ends in '#' and has at
        /// least one character before it. mapIDToNum holds the last number used per stem, and a
        /// missing stem starts at -1 so its first number is 0. Example: with "Pump" mapped to 3,
        /// "Pump#" becomes "Pump4", the map becomes 4, and a second "Pump#" becomes "Pump5". A lone
        /// "#" is left alone. Nodes are changed in place.
        /// </summary>
        private void FixupPanelIDs(XmlNode Panel, Dictionary<string, int> mapIDToNum)
        {
            var nodesIDs = Panel.SelectNodes(".//APID");
            foreach (var nodeID in nodesIDs)
            {
                string id = (nodeID as XmlNode).InnerText;
                if (id.Length >= 2 && id[id.Length - 1] == '#')
                {
                    string radID = id.Substring(0, id.Length - 1);
                    int index = -1;
                    if (mapIDToNum.ContainsKey(radID))
                    {
                        index = mapIDToNum[radID];
                    }
                    ++index;
                    mapIDToNum[radID] = index;
                    (nodeID as XmlNode).InnerText = radID + index.ToString();
                }
            }
        }

        /// <summary>
        /// True only when the string names an existing file with a .panel extension, compared
        /// without regard to case.
        /// </summary>
        private bool IsPanelTemplate(string PanelType)
        {
            return System.IO.File.Exists(PanelType)
                && Path.GetExtension(PanelType).Equals(".panel", StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Reads the Type child into PanelType, or empty when it is missing, for the later limit
        /// checks. When asked, it renumbers APIDs starting from the counters AutomatedProperties
        /// reports.
        /// </summary>
        private void LoadPanelTemplate(XmlNode Node, bool FixupPanelIDs, ref string PanelType)
        {
            // Load PanelType Name - Use for panel limits check.
            PanelType = Shared.Xml.ReadChildElement(Node, "Type", "");
            if (FixupPanelIDs)
            {
                Dictionary<string, int> mapIDToNum = new Dictionary<string, int>();
                AutomatedProperties.GetIDsForIncrement(mapIDToNum);
                // this. is needed because the bool parameter of the same name hides the method.
                this.FixupPanelIDs(Node, mapIDToNum);
            }
        }
        /// <summary>Add a panel of the given panel type.</summary>
        /// <param name="PanelType">Case insensitive string name of panel type.</param>
        /// <param name="Panel">Saved panel settings, or null for a new panel.</param>
        /// <param name="OldToNewID">Map used when recreating the panel's connections.</param>
        public ChildForm AddPanel(string PanelType, XmlNode Panel, Dictionary<int, int> OldToNewID = null, Point? Location = null)
        {
            ChildForm NewPanel_ChildForm  = null; // The frame that hosts the panel
            UserControl NewPanel_UserControl = null; // The panel created
            XmlNode cur = null;
            CDWindowHandles handles = null;

            // Failures while creating the control, reading its properties or rebuilding
            // connections are swallowed. The frame below is still created, possibly without
            // handles, unless the panel itself could not be created.
            try
            {
                // Check Panel Type is not Menu.
                if (MainFrame.CanAddPanel(PanelType, false) == false)
                {
                    // A refusal here returns null before any control or frame exists.
                    return null;
                }

                // The resolved type is built with its parameterless constructor. The as cast gives
                // null for a type that is not a UserControl.
                NewPanel_UserControl = System.Activator.CreateInstance(PanelItem.GetPanelType(PanelType)) as UserControl;

                if (Panel != null)
                {
                    // cur keeps this Properties node so UpdatePanel gets the same node later,
                    // after the frame is shown.
                    cur = Panel.SelectSingleNode("Properties");
                    if (cur != null)
                    {
                        IXmlNodeSerialize pObject = NewPanel_UserControl as IXmlNodeSerialize;
                        if (pObject != null)
                        {
                            pObject.ReadWrite(true, cur);
                        }
                    }
                }

                if (Panel != null)
                {
                    XmlNode connNode = Panel.SelectSingleNode("Connections");
                    if (connNode != null)
                    {
                        handles = new CDWindowHandles();
                        handles.ReadWrite(true, connNode);
                        // The connection map is passed on unchanged. LoadFromXml passes none.
                        handles.CreateConnections(this.Connectors, OldToNewID);
                    }
                }
            }
            catch (Exception /*ex*/ )
            {
                // Only a failure before the control exists aborts. Once the control exists, a
                // failure reading properties or connections still gets a frame.
                if (NewPanel_UserControl == null)
                {
                    return null;
                }
            }

            try
            {
                // A non-top-level form can be added to this layout's Controls like an ordinary
                // child control.
                NewPanel_ChildForm = new ChildForm();
                NewPanel_ChildForm.TopLevel = false;
                NewPanel_ChildForm.FormClosing += Panel_Closing;
                NewPanel_ChildForm.Move += Panel_Move;
                NewPanel_ChildForm.LocationChanged += Panel_Changed;
                NewPanel_ChildForm.SizeChanged += Panel_Changed;
                NewPanel_ChildForm.ContextMenu += Panel_ContextMenu;

                // Handles are attached only when at least one connection was rebuilt. Otherwise
                // the frame has no ConnectorHandles and SavePanelToXml writes no Connections
                // element for it.
                if (handles != null && handles.HasConnections)
                {
                    NewPanel_ChildForm.ConnectorHandles = handles;
                    handles.Control = NewPanel_ChildForm;
                }

                // VisibleChanged is hooked only in design mode, where hidden panels may be shown
                // on request.
                if (Console.Shared.AppInfo.DesignMode)
                {
                    NewPanel_ChildForm.VisibleChanged += Panel_VisibleChanged;
                }

                // Without edit rights the frame gets a fixed border and can't be dragged. A
                // read-only main frame also hides the close box.
                if (MainFrame.ReadOnly || !HasPermission("AP: Manage Panels"))
                {
                    NewPanel_ChildForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                    NewPanel_ChildForm.Movable = false;
                }
                if (MainFrame.ReadOnly)
                {
                    NewPanel_ChildForm.CloseBox = false;
                    NewPanel_ChildForm.HelpButton = CanModifyTemplate;
                }
                ConsolePanelBase cp = NewPanel_UserControl as ConsolePanelBase;
                if (cp != null)
                {
                    // When there is no saved DisplayName, the name comes from the number of
                    // registered console panels, not frames. Example: with three registered, the
                    // new panel is "Panel4".
                    cp.DisplayName = Shared.Xml.ReadChildElement<string>(Panel, "DisplayName", "Panel" + (ConsolePanels.Count + 1));
                    cp.IsInScratchpad = this.IsInScratchpad;
                }

                // The frame is registered, added to Controls and brought to the front (child index
                // 0) before it is shown. Only then is it given its control and Properties node. On
                // load, each later panel goes on top of the earlier ones.
                Panels.Add(NewPanel_ChildForm);
                this.Controls.Add(NewPanel_ChildForm);
                this.Controls.SetChildIndex(NewPanel_ChildForm, 0);
                NewPanel_ChildForm.Show();
                NewPanel_ChildForm.UpdatePanel(NewPanel_UserControl, cur);
                NewPanel_ChildForm.UpdateFrame(false);
                // Location is in screen coordinates and is converted to this form's client
                // coordinates.
                if (Location.HasValue)
                    NewPanel_ChildForm.Location = this.PointToClient(Location.Value);

                if (Panel != null)
                {
                    // Saved bounds are restored after the location above, so a stored Position
                    // wins over Location.
                    cur = Panel.SelectSingleNode("Position");
                    if (cur != null)
                    {
                        Shared.Xml.RestoreFormBounds(NewPanel_ChildForm, cur);
                    }
                }
                else
                {
                    int newWidth = 0, newHeight = 0;
                    // New panels whose type name starts with Console.BarPanel are sized 175x150 at
                    // their current location. Other new panels keep the frame's default size.
                    if (PanelType.StartsWith("Console.BarPanel", StringComparison.OrdinalIgnoreCase))
                    {
                        newWidth = 175;
                        newHeight = 150;
                    }
                    if (newWidth > 0 && newHeight > 0)
                    {
                        NewPanel_ChildForm.SetDesktopBounds(NewPanel_ChildForm.Location.X, NewPanel_ChildForm.Location.Y, newWidth, newHeight);
                    }
                }

                MainFrame.UpdatePanelBackground(NewPanel_ChildForm);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return NewPanel_ChildForm;
        }

        /// <summary>Forces a panel back to visible when invisible panels are shown.</summary>
        private void Panel_VisibleChanged(object sender, EventArgs e)
        {
            // Frames whose control is not a ConsolePanelBase are left as they are.
            ChildForm cf = sender as ChildForm;
            ConsolePanelBase cpb = cf.Panel as ConsolePanelBase;
            if (cpb != null)
            {
                // We force it back to visible if any of the parents are visible.
                // Important for when repeatedly saving/loading
                if(ShowInvisiblePanels && !cpb.ParentVisible)
                    cf.Visible = ShowInvisiblePanels;
            }
        }

        /// <summary>
        /// Moves every other selected frame by the dragged frame's offset, each from its own
        /// DragBoundsStart, clamped so none goes left of or above the client origin. Example: a
        /// drag from (100,50) to (130,40) gives a delta of (30,-10), so a frame that started at
        /// (10,5) goes to (40,0) after the clamp. The dragged frame is skipped because the user is
        /// already moving it.
        /// </summary>
        private void MoveSelectedPanels(ChildForm cfIgnore, int StartX, int StartY, int NewX, int NewY)
        {
            Size delta = new Size(NewX - StartX, NewY - StartY);
            foreach (ChildForm cf in SelectedPanels)
            {
                if (cfIgnore == cf)
                    continue;
                Point newPoint = cf.DragBoundsStart.Location + delta;
                newPoint.X = Math.Max(0, newPoint.X);
                newPoint.Y = Math.Max(0, newPoint.Y);
                cf.Location = newPoint;
            }
        }

        private void Panel_Move(object sender, EventArgs e)
        {
            // Group moves happen only in design mode, and only while the frame is being moved or
            // resized interactively.
            if (!Console.Shared.AppInfo.DesignMode)
                return;

            ChildForm cf = sender as ChildForm;
            if (cf == null)
                return;
            if (!cf.InteractivelyMovingResizing)
                return;

            MoveSelectedPanels(cf, cf.DragBoundsStart.X, cf.DragBoundsStart.Y, cf.Location.X, cf.Location.Y);

            // While a connector is being dragged, its end follows the frame, and a repaint redraws
            // the connector lines.
            if (_ConnectorDrag != null)
            {
                _ConnectorDrag.OnMouseMove(cf.Location.X, cf.Location.Y);
                this.Invalidate();
            }
        }
        /// <summary>
        /// The permission test runs before the close-reason test, so a read-only layout cancels
        /// every close reaching this handler. Owner-closing and application-exit closes then pass
        /// with no bookkeeping. Other closes need MainFrame.CanClosePanel; the frame is then
        /// dropped from Panels and ConsolePanels and the main frame is notified.
        /// </summary>
        private void Panel_Closing(object Sender, FormClosingEventArgs e)
        {
            if (MainFrame.ReadOnly || !HasPermission("AP: Manage Panels"))
            {
                e.Cancel = true;
                return;
            }

            if (e.CloseReason == CloseReason.FormOwnerClosing || e.CloseReason == CloseReason.ApplicationExitCall)
            {
                return;
            }
            if (MainFrame.CanClosePanel())
            {
                IsDirty = true;
                ChildForm cp = Sender as ChildForm;
                Panels.Remove(cp);
                RemoveConsolePanel(cp.Panel as IConsolePanel);
                MainFrame.OnPanelRemoved(cp.Panel);
                // In design mode the close is cancelled and the frame is only removed from
                // Controls. The undo entry keeps it, so the removal can be reversed.
                if (Console.Shared.AppInfo.DesignMode && e.CloseReason != CloseReason.ApplicationExitCall)
                {
                    MainFrame.UndoManager?.Add(new UndoPanelAddRemove(this, cp, true));
                    e.Cancel = true;
                    Controls.Remove(cp);
                    if (cp.ContainsFocus) Focus(); // as in RemovePanel
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        public void Panel_ContextMenu(object sender, EventArgs e)
        {
            // _TargetPanel is set even if a later check returns, so the rename and properties
            // menus act on the last panel clicked.
            bool Nag = e == null;	// if sender was not passed then nag the user if they don't have permissions.
            if (!HasPermissionEx("AP: Modify Panel Properties", Nag))
                return;
            _TargetPanel = sender as ChildForm;
            if (_TargetPanel == null)
                return;
            IConsolePanel panel = PanelHelper.GetPanelUserControl(_TargetPanel) as IConsolePanel;
            if (panel == null)
                return;
            // A read-only panel gets a menu only when the template may be modified.
            if (panel.ReadOnly)
            {
                if (!CanModifyTemplate)
                    return;
            }

            // Don't allow the settings to popup when the user is editting panel
            // If edit mode is active ignore right button click.
            // Context menu will pop up on mouse up. 
            // Note: Mouse down is used to set edit cell position.
            ConsolePanelBase cpb = PanelHelper.GetPanelUserControl(_TargetPanel) as ConsolePanelBase;
            if (cpb != null)
            {
                if (cpb.PanelInEditMode())
                    return;
            }


            // In design mode, align and same-size need at least two selected frames and
            // space-evenly needs three, and Duplicate is hidden. Outside design mode the count
            // stays 1 and the layout menus are hidden.
            int NumPanelsSelected = 1;
            if (Console.Shared.AppInfo.DesignMode)
            {
                menuAlign.Visibility = BarItemVisibility.Always;
                NumPanelsSelected = this.SelectedPanels.Count;
                menuAlignLeft.Enabled = NumPanelsSelected > 1;
                menuAlignCenter.Enabled = NumPanelsSelected > 1;
                menuAlignRight.Enabled = NumPanelsSelected > 1;
                menuAlignTop.Enabled = NumPanelsSelected > 1;
                menuAlignMiddle.Enabled = NumPanelsSelected > 1;
                menuAlignBottom.Enabled = NumPanelsSelected > 1;

                menuMakeSameSize.Visibility = BarItemVisibility.Always;
                menuMakeSameSizeWidth.Enabled = NumPanelsSelected > 1;
                menuMakeSameSizeHeight.Enabled = NumPanelsSelected > 1;
                menuMakeSameSizeBoth.Enabled = NumPanelsSelected > 1;

                menuSpaceEvenly.Visibility = BarItemVisibility.Always;
                menuSpaceEvenlyAcross.Enabled = NumPanelsSelected > 2;
                menuSpaceEvenlyDown.Enabled = NumPanelsSelected > 2;

                menuDuplicate.Visibility = BarItemVisibility.Never;
            }
            else
            {
                menuAlign.Visibility = BarItemVisibility.Never;
                menuMakeSameSize.Visibility = BarItemVisibility.Never;
                menuSpaceEvenly.Visibility = BarItemVisibility.Never;
            }
            // FillDuplicateMenu runs in both modes, after design mode has hidden the Duplicate
            // item.
            MainFrame.FillDuplicateMenu(menuDuplicate, this.menuDuplicate_ItemClick, this);

            // ShowPopup is false when several frames are selected in design mode.
            bool ShowPopup = (1 == NumPanelsSelected);
            PopupHelper.ShowPanelPopupMenu(panel, popupMenu1, ShowPopup);
        }

        /// <summary>
        /// Permission is checked again here without a prompt, because this menu item may be reached
        /// after the context menu's own checks.
        /// </summary>
        private void menuProperties_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!HasPermission("AP: Modify Panel Properties"))
                return;

            ChildForm p = _TargetPanel;
            if (p == null)
                return;

            Control panel = PanelHelper.GetPanelUserControl(p);
            if (panel == null)
                return;

            MainFrame.PanelProperties(panel, p.Text);
        }

        /// <summary>
        /// Layout settings are written first, then Connectors only when there are items and they
        /// produced child elements, then a Panels element, which is written even when there are no
        /// panels. ShowCloseButton is written only when false; the loader defaults it to true, so
        /// the value survives a round trip.
        /// </summary>
        private void SaveToXml(XmlNode Layout)
        {
            XmlDocument doc = Layout.OwnerDocument;

            // Save in Layout
            Shared.Xml.WriteChildElement<string>(Layout, "WallpaperFile", WallpaperFile);
            Shared.Xml.WriteChildElement<ImageLayout>(Layout, "WallpaperSizeMode", WallpaperSizeMode);
            Shared.Xml.WriteChildElement<string>(Layout, "DisplayName", DisplayName);
            Shared.Xml.WriteChildElement<string>(Layout, "CircuitID", CircuitID);
            Shared.Xml.ReadWritePropertyElement<bool>(false, Layout, this, "LoadOnStartup", DefaultLoadOnStartup);
            Shared.Xml.ReadWritePropertyElement<bool>(false, Layout, this, "Dockable", true);
            Shared.Xml.ReadWritePropertyElement<string>(false, Layout, this, "ModifyPropertiesGroup", "");
            Shared.Xml.ReadWritePropertyElement<bool>(false, Layout, this, "ShowPanelBorder", _ShowPanelBorder);
            Shared.Xml.ReadWritePropertyElement<int>(false, Layout, this, "SnapGridSpacing", _SnapGridSpacing);
            Shared.Xml.ReadWritePropertyElement<Size>(false, Layout, this, "MaxSize", _MaxSize);
            if (ShowCloseButton != true)
                Shared.Xml.ReadWritePropertyElement<bool>(false, Layout, this, "ShowCloseButton", ShowCloseButton);

            if (this.Connectors.ItemCount > 0)
            {
                XmlElement conns = Layout.OwnerDocument.CreateElement("Connectors");
                this.Connectors.ReadWrite(false, conns);
                if (conns.ChildNodes.Count > 0)
                {
                    Layout.AppendChild(conns);
                }
            }

            // Save nodes to file!
            XmlElement panels = doc.CreateElement("Panels");
            foreach (ChildForm p in Panels)
            {
                XmlElement panel = doc.CreateElement("Panel");
                SavePanelToXml(panel, p);
                panels.AppendChild(panel);
            }
            Layout.AppendChild(panels);
        }
        /// <summary>
        /// Type is the control's assembly-qualified name, the form GetPanelTypeCount and
        /// IsPanelOfType compare against. DisplayName comes from the frame. The Properties element
        /// is appended whenever the control implements IXmlNodeSerialize, even if it writes nothing
        /// into it.
        /// </summary>
        private void SavePanelToXml(XmlElement Panel, ChildForm p)
        {
            XmlDocument doc = Panel.OwnerDocument;

            Control panel = PanelHelper.GetPanelUserControl(p);
            Type pType = panel.GetType();
            Shared.Xml.WriteChildElement<string>(Panel, "Type", pType.AssemblyQualifiedName);
            Panel.AppendChild(Shared.Xml.SaveFormBounds(p, doc));

            Shared.Xml.WriteChildElement<string>(Panel, "DisplayName", p.DisplayName);
            ConsolePanelBase cpb = panel as ConsolePanelBase;
            if (cpb != null)
            {
                Shared.Xml.WriteChildElement<bool>(Panel, "ParentVisible", cpb.ParentVisible);
                Shared.Xml.WriteChildElement<string>(Panel, "GroupID", cpb.GroupID);
            }

            if (p.ConnectorHandles != null && p.ConnectorHandles.HasConnections)
            {
                XmlElement conns = doc.CreateElement("Connections");
                p.ConnectorHandles.ReadWrite(false, conns);
                if (conns.ChildNodes.Count > 0)
                {
                    Panel.AppendChild(conns);
                }
            }
            IXmlNodeSerialize pObject = panel as IXmlNodeSerialize;
            if (pObject != null)
            {
                XmlNode cur = doc.CreateElement("Properties");
                pObject.ReadWrite(false, cur);
                Panel.AppendChild(cur);
            }
        }

        /// <summary>
        /// Layout settings are read before any panel is created. Snap grid display and snapping are
        /// switched on before SnapGridSpacing is read, because neither flag is stored. An empty
        /// CircuitID falls back to the circuit at index 0. An empty DisplayName keeps the current
        /// name. The method always returns true.
        /// </summary>
        public bool LoadFromXml(XmlNode Layout)
        {
            XmlElement panel;
            string layoutDisplayName = Shared.Xml.ReadChildElement(Layout, "DisplayName", "");
            CircuitID = Shared.Xml.ReadChildElement(Layout, "CircuitID", "");
            WallpaperFile = Shared.Xml.ReadChildElement(Layout, "WallpaperFile", "");
            WallpaperSizeMode = Shared.Xml.ReadChildElement(Layout, "WallpaperSizeMode", ImageLayout.None);
            Shared.Xml.ReadWritePropertyElement<bool>(true, Layout, this, "LoadOnStartup", DefaultLoadOnStartup);
            Shared.Xml.ReadWritePropertyElement<bool>(true, Layout, this, "Dockable", true);
            Shared.Xml.ReadWritePropertyElement<string>(true, Layout, this, "ModifyPropertiesGroup", "");
            Shared.Xml.ReadWritePropertyElement<bool>(true, Layout, this, "ShowPanelBorder", true);
            Shared.Xml.ReadWritePropertyElement<bool>(true, Layout, this, "ShowCloseButton", true);
            this._ShowSnapGrid = this._SnapToGrid = true;
            Shared.Xml.ReadWritePropertyElement<int>(true, Layout, this, "SnapGridSpacing", this._SnapGridSpacing);
            Shared.Xml.ReadWritePropertyElement<Size>(true, Layout, this, "MaxSize", _MaxSize);

            if (CircuitID.Length == 0)
            {
                CircuitID = BcTS.GetCircuitIDFromIndex(0);
            }
            if (!String.IsNullOrEmpty(layoutDisplayName))
            {
                DisplayName = layoutDisplayName;
            }

            if (Layout != null)
            {
                XmlNode connectors = Layout.SelectSingleNode("Connectors");
                // The connector collection's layout is suspended while it is read from the
                // Connectors node.
                this.Connectors.SuspendLayout();
                this.Connectors.ReadWrite(true, connectors);
                this.Connectors.ResumeLayout();
            }

            bool ReachedMaxPanels = false;
            if (Layout != null)
            {
                foreach (XmlElement cur in Layout.SelectNodes("Panels/Panel"))
                {
                    // Loading stops at the panel cap, and one error message is logged after the
                    // loop rather than one per skipped panel.
                    if (Panels.Count >= Console.Shared.SysLimits.MAX_PANELS_PER_LAYOUT)
                    {
                        ReachedMaxPanels = true;
                        break;
                    }
                    panel = cur.SelectSingleNode("Type") as XmlElement;
                    // Panel elements without a Type child are skipped silently.
                    if (panel != null)
                    {
                        string valType = panel.InnerText;

                        int startTick = Environment.TickCount;
                        AddPanel(valType, cur);
                        int endTick = Environment.TickCount;
                        // Only a positive tick difference is recorded. Example: 1000 to 1015
                        // records 15 ms. A zero difference, from a load shorter than the timer
                        // resolution, or a negative one, from TickCount wrapping, is dropped.
                        if (endTick > startTick)
                        {
                            SavePanelLoad(valType, endTick - startTick);
                        }
                    }
                }
            }
            if (ReachedMaxPanels)
            {
                MainFrame._MsgNotify(string.Format(Resources.MAX_PANELS_PER_LAYOUT, SysLimits.MAX_PANELS_PER_LAYOUT), MsgLog.eMsgType.MSGLOG_TYPE_ERROR);
            }

            // The circuit is applied after all panels are created, so every registered console
            // panel gets its circuit index and the title is refreshed once.
            SetCircuit(CircuitID);

            foreach (ChildForm cp in Panels)
            {
                Control panelUC = PanelHelper.GetPanelUserControl(cp);
                IConsolePanel iPanel = panelUC as IConsolePanel;
                if (iPanel != null)
                {
                    // Panels are marked clean after loading, so changes they flagged while reading
                    // their properties don't count as edits.
                    iPanel.IsDirty = false;
                    if (iPanel.IsDirty)
                    {
                        // If this gets called we arehaving troubles. And I hope to God that our end user doesnt see this!
                        String.Format("ERROR!!! IsDirty flag not working correctly in '{0}'", panelUC.GetType().ToString());
                    }

                }
            }

            return true;
        }
        public void OnUpdateData()
        {
            // With SuspendUpdate set, nothing is forwarded.
            if (SuspendUpdate)
                return;

            // This is the same lock AddConsolePanel and RemoveConsolePanel take, so those can't
            // change the list during the loop.
            lock (ConsolePanels)
            {
                foreach (IConsolePanel p in ConsolePanels)
                {
                    p.OnUpdateData();
                }
            }
        }
        public void OnUpdateUI()
        {
            if (SuspendUpdate)
                return;

            lock (ConsolePanels)
            {
                foreach (IConsolePanel p in ConsolePanels)
                {
                    // Each panel's UI update is timed under a key built from the panel's ToString
                    // text.
                    PerfLog.Start($"Panel.{p}");

                    p.OnUpdateUI();

                    PerfLog.End($"Panel.{p}");
                }
            }
        }

        /// <summary>
        /// Messages are broadcast to every registered panel even while SuspendUpdate is set.
        /// </summary>
        public void SendPanelMessage(string Message)
        {
            lock (ConsolePanels)
            {
                foreach (IConsolePanel p in ConsolePanels)
                {
                    p.OnMessage(Message);
                }
            }
        }
        /// <summary>
        /// Only panels implementing IUpdateHandles are refreshed. This loop takes no lock.
        /// </summary>
        public void RefreshHandles()
        {
            foreach (IConsolePanel p in ConsolePanels)
            {
                IUpdateHandles up = p as IUpdateHandles;
                if (up != null)
                    up.UpdateHandles();
            }
        }

        /// <summary>
        /// The title comes from DisplayName, then FileName, then the current Text. It is translated
        /// and then given the circuit suffix, so the circuit ID itself is never translated.
        /// Example: DisplayName "Main" with CircuitID "C1" gives "Main (C1)" if translation leaves
        /// "Main" unchanged.
        /// </summary>
        public void UpdateLayoutTitle()
        {
            string Name = this.DisplayName;
            if (string.IsNullOrEmpty(Name))
                Name = this.FileName;
            if (string.IsNullOrEmpty(Name))
                Name = this.Text;
            Name = Shared.Translate.TranslateString(Name);

            if (this.CircuitID.Length > 0)
                Name += " (" + this.CircuitID + ")";
            this.Text = Name;
            this.Invalidate();
        }

        public void SetCircuit(string CirID)
        {
            this.CircuitID = CirID;
            // Each registered panel gets the index BcTS returns for this ID.
            int Index = BcTS.GetCircuitIndex(CircuitID);
            foreach (IConsolePanel p in this.ConsolePanels)
            {
                p.CircuitIndex = Index;
            }
            UpdateLayoutTitle();
        }

        public void AddConsolePanel(IConsolePanel cp)
        {
            // Null is ignored, and a panel already in the list is not added twice.
            if (cp == null)
                return;
            lock (this.ConsolePanels)
            {
                if (!this.ConsolePanels.Contains(cp))
                    this.ConsolePanels.Add(cp);
            }
        }
        public void RemoveConsolePanel(IConsolePanel cp)
        {
            lock (this.ConsolePanels)
            {
                this.ConsolePanels.Remove(cp);
            }
        }
        private bool IsPanelOfType(IConsolePanel cp, string strPanelType)
        {
            // A case-insensitive match on the whole assembly-qualified name, so a short type name
            // such as "Console.BarPanel" never matches.
            return String.Compare(cp.GetType().AssemblyQualifiedName, strPanelType, true) == 0;

        }
        public int GetPanelTypeCount(string strPanelType)
        {
            // Counts registered console panels, not frames, so frames whose control is not an
            // IConsolePanel are not counted.
            int count = 0;
            foreach (IConsolePanel cp in this.ConsolePanels)
            {
                if (IsPanelOfType(cp, strPanelType))
                {
                    count++;
                }
            }
            return count;
        }
        private string GetDefaultFileName()
        {
            // Braces are stripped from DisplayName, so "{Main}" gives "Main". An empty result
            // falls back to _OriginalFileName.
            string Name = this.DisplayName.Replace("{", "").Replace("}", "");
            if (string.IsNullOrEmpty(Name))
                Name = this._OriginalFileName;
            return Name;
        }

        /// <summary>
        /// Success: a path was resolved. Fail: the path is in the external folder. Exists: a new
        /// file name would overwrite an existing file.
        /// </summary>
        public enum FileAlreadyExistsResult { Success, Fail, Exists }

        /// <summary>
        /// Both outputs are reset first. Without a FileName, the name is derived from the display
        /// name and an existing file is reported when CheckExisting is set. With a FileName, the
        /// layout's own file is expected to be overwritten, so existence isn't checked and Name
        /// stays empty. Either way, a path in the external folder is refused.
        /// </summary>
        public FileAlreadyExistsResult FileAlreadyExists(bool CheckExisting, ref string Name, ref string FilePath)
        {
            FilePath = "";
            Name = "";
            // Get a name for the file.
            if (string.IsNullOrEmpty(FileName))
            {
                // Filename has not been set yet, use DisplayName to make one.
                Name = GetDefaultFileName();

                FilePath = NameToFilePath(true, Name);
                if (IsExternalFilePath(FilePath)) return FileAlreadyExistsResult.Fail;
                if (CheckExisting && File.Exists(FilePath))
                    return FileAlreadyExistsResult.Exists;
            }
            else
            {
                // Use the existing file name!
                FilePath = NameToFilePath(true, FileName);
                if (IsExternalFilePath(FilePath)) return FileAlreadyExistsResult.Fail;
            }
            return FileAlreadyExistsResult.Success;
        }
        public DialogResult PromptFileAlreadyExists(string Name)
        {
            string Message = String.Format(Resources.LayoutForm_FileExists, Name);
            // OK lets the caller overwrite; Cancel stops the save.
            return MessageBox(Message, MessageBoxButtons.OKCancel);
        }
        public bool Save(bool CheckExisting = true)
        {
            string FilePath = "";
            string Name = "";
            FileAlreadyExistsResult Result = FileAlreadyExists(CheckExisting, ref Name, ref FilePath);
            if (FileAlreadyExistsResult.Fail == Result)
            {
                return false;
            }
            // Only Cancel stops the save; OK overwrites the existing file.
            if (FileAlreadyExistsResult.Exists == Result && DialogResult.Cancel == PromptFileAlreadyExists(Name))
            {
                return false;
            }
            // The resolved path is always saved in overwrite mode.
            bool Successful = this.Save(FilePath, true);
            // FileName is set only after the first successful save, so later saves take the
            // FileName branch of FileAlreadyExists.
            if (Successful && string.IsNullOrEmpty(this.FileName))
            {
                this.FileName = Name;
            }
            return Successful;
        }
        public bool Save(string FilePath, bool OverwriteExisting = true)
        {
            bool Ret = false;
            // AutoScrollPosition reads back as negative offsets, so it is negated to get values
            // that can be assigned back afterwards.
            Point AutoScroll = this.AutoScrollPosition;
            AutoScroll.X = -AutoScroll.X;
            AutoScroll.Y = -AutoScroll.Y;
            DrawingControl.SuspendDrawing(this);
            try
            {
                // Scrolling to the origin makes child frame positions, and so the saved bounds,
                // independent of the current scroll.
                this.AutoScrollPosition = new Point(0, 0);
                XmlDocument doc = new XmlDocument();
                XmlNode cur = null;
                bool LoadFailed = false;

                // Don't waste time loading if we are going to overwrite.
                if (OverwriteExisting == false)
                {
                    try
                    {
                        doc.Load(FilePath);
                    }
                    catch (Exception /*ex*/)
                    {
                        // File not found, or corrupted
                        LoadFailed = true;
                    }
                }
                if (OverwriteExisting || LoadFailed)
                {
                    doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
                }
                else
                {
                    // The old Position is detached and kept in cur, so it is carried into the new
                    // Layout element below instead of being lost with the old one.
                    cur = doc.SelectSingleNode("Layout/Position");
                    if (cur != null)
                    {
                        cur.ParentNode.RemoveChild(cur);
                    }
                }

                // Any existing Layout element is replaced whole by a freshly serialized one.
                XmlNode Layout = doc.SelectSingleNode("Layout");
                if (Layout != null)
                {
                    doc.RemoveChild(Layout);
                }

                Layout = doc.CreateElement("Layout");

                // The dirty flag is captured before serializing, so the thumbnail decision
                // reflects the state before this save.
                bool TempIsDirty = IsDirty;
                ReadWrite(false, Layout);

                // If the layout is floating include window position and size
                if (OverwriteExisting && MainFrame.IsLayoutFloating(this))
                {
                    cur = Shared.Xml.SaveFormBounds(this, doc);
                    if (this.WindowState == FormWindowState.Maximized)
                    {
                        cur.AppendChild(doc.CreateElement("Maximized"));
                    }
                }

                if (cur != null)
                {
                    Layout.AppendChild(cur);
                }

                doc.AppendChild(Layout);
                doc.Save(FilePath);
                // Save the layout thumbnail when the layout was dirty
                if (!Console.Shared.AppInfo.DesignMode & TempIsDirty)
                {
                    Image tempImage = null;
                    SaveThumbnail(FilePath, ref tempImage);
                    tempImage?.Dispose();
                }
                Ret = true;
            }
            catch (Exception /*ex*/)
            {
            }
            finally
            {
                // After the layout pass of ResumeDrawing, which under Mono scrolls back to the top.
                DrawingControl.ResumeDrawing(this);
                this.AutoScrollPosition = AutoScroll;
            }
            return Ret;
        }
        /// <summary>
        /// The folder is read from the INI once and cached. An empty setting is cached as an empty
        /// string, not null, so it is not read again.
        /// </summary>
        private static string _ExternalFolder
        {
            get
            {
                return __ExternalFolder ?? (__ExternalFolder = Console.Shared.INI.Read("ExternalFolder", "", ""));
            }
        }
        public bool External
        {
            get { return _External; }
            set { _External = value; }
        }

        /// <summary>
        /// An empty folder setting means no path is external. Otherwise any path starting with the
        /// folder text is external, compared case-sensitively under the current culture.
        /// </summary>
        public static bool IsExternalFilePath(string FilePath)
        {
            // '' String.Empty for backwards compatability
            if(string.Empty == _ExternalFolder)
                return false;

            return FilePath.StartsWith(_ExternalFolder);
        }
    }
}

/*
 * Lets a user edit a layout of child panels and the connectors drawn between them. Permission
 * checks and design mode decide whether editing is allowed and which border each child frame gets.
 * The background paint draws the hatched area beyond the maximum size, the snap-grid dots, the
 * connectors, the selection marks and the rubber-band rectangle, in that order. Copy stores the
 * selection as XML under the clipboard format "CF_PANELS", and paste reads it back, renumbering
 * connector point IDs and shifting everything together to the paste point. Removal and paste are
 * wrapped in undo-manager batches so that each counts as one undo step.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Console.Shared;

namespace Console
{
    public partial class LayoutForm : DevExpress.XtraEditors.XtraForm, IXmlNodeSerialize, ICircuitSelect, IPermissionProvider, IConsolePanel
    {
        /// <summary>
        /// The external folder is consulted only when asked and when it is set, and its file wins
        /// only if it exists. Example: Name "Main" with the external folder set looks for that
        /// folder's Layouts\Main.layout first. Otherwise the path comes from INI.Read with a
        /// $SUPPORTDIR-relative key and an empty default.
        /// </summary>
        public static string NameToFilePath(bool CheckExternalFolder, string Name)
        {
            if (CheckExternalFolder && !string.IsNullOrEmpty(_ExternalFolder))
            {
                string filePath = Path.Combine(_ExternalFolder + @"\Layouts\", Name + ".layout");
                if (File.Exists(filePath)) return filePath;
            }
            return INI.Read(null, "$SUPPORTDIR\\Layouts\\" + Name + ".layout", "");
        }

        public void FixupPanelBorders()
        {
            foreach (ChildForm f in Panels)
            {
                f.FixupBorder();
            }
        }

        /// <summary>
        /// Quiet form of the check: a denial never shows an alert.
        /// </summary>
        public bool HasPermission(string Name) { return HasPermissionEx(Name, false); }
        /// <summary>
        /// Checks run in a fixed order and the first match decides: an open Solution Builder lock
        /// on this layout denies, design mode grants, an external layout denies the three modify
        /// permissions, a menu permission grants, and a matching group grants the modify
        /// permissions. Anything else is denied.
        /// </summary>
        public bool HasPermissionEx(string Name, bool ShowAlert = false)
        {
            // Compares only the file name, case-insensitively. A lock on ".../Main.layout" denies
            // every permission to a layout whose FileName is "main", even in design mode, because
            // this test comes first.
            if (!string.IsNullOrEmpty(SolutionBuilderLock.FilePath) &&
                Path.GetFileNameWithoutExtension(SolutionBuilderLock.FilePath).Equals(FileName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (AppInfo.DesignMode) return true;
            // These three names are matched exactly and case-sensitively; only they are affected
            // by the External and group rules below.
            bool bModifyPermission = Name.Equals("AP: Manage Panels") ||
                Name.Equals("AP: Modify Panel Properties") ||
                Name.Equals("AP: Manage Layouts");
            if (External && bModifyPermission) return false;
            // The false argument keeps this first check silent, so an alert appears only through
            // the ShowAlert branch.
            if (SecurityHelper.CheckMenu(Name, false, null, false)) return true;
            // The group fallback applies only to the modify permissions and only when a group is
            // configured. The current "GroupName" value is compared without regard to case.
            if (bModifyPermission && !string.IsNullOrEmpty(_ModifyPropertiesGroup) &&
                RDB.RDBGetHandleReadStr("GroupName").Equals(_ModifyPropertiesGroup,
                StringComparison.InvariantCultureIgnoreCase)) return true;
            // The second CheckMenu call exists only to raise the alert; its result is ignored, and
            // the answer stays false.
            if (ShowAlert)
                SecurityHelper.CheckMenu(Name, true, null, false);
            return false;
        }

        /// <summary>
        /// With panel borders shown, an editable layout gets resizable frames and a read-only one
        /// gets fixed frames. Without borders, only the active child in design mode is resizable
        /// and every other child is borderless. The initial Sizable value is replaced on every
        /// path.
        /// </summary>
        internal FormBorderStyle GetChildBorder(bool bActive)
        {
            FormBorderStyle fbs = FormBorderStyle.Sizable;
            bool bMovable = Editable;
            if (_ShowPanelBorder)
            {
                fbs = (bMovable) ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
            }
            else
            {
                fbs = (bActive && AppInfo.DesignMode) ? FormBorderStyle.Sizable : FormBorderStyle.None;
            }
            return fbs;
        }

        void UpdateChildFrames()
        {
            // Editable is recomputed before the loop, so each child's UpdateFrame runs after the
            // new value is in place.
            Editable = (!MainFrame.ReadOnly && HasPermission("AP: Manage Panels"));

            foreach (ChildForm f in Panels)
            {
                f.UpdateFrame();
            }
        }

        /// <summary>
        /// Called when permissions may have changed, so that Editable and every child frame are
        /// refreshed.
        /// </summary>
        public void OnPermissionsChanged()
        {
            UpdateChildFrames();
        }

        public void UpdatePanelBackground()
        {
            foreach (ChildForm f in Panels)
            {
                MainFrame.UpdatePanelBackground(f);
            }
        }

        private void menuLayoutProperties_ItemClick(object sender, ItemClickEventArgs e)
        {
            MainFrame.PanelProperties(this, this.Name);
        }

        // a removed panel's selection mark (OnPaintBackground) goes with it
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            // Inflating by 3 covers the mark, which OnPaintBackground draws 2 pixels outside the
            // panel's bounds.
            Invalidate(Rectangle.Inflate(e.Control.Bounds, 3, 3));
        }

        /// <summary>
        /// Layers are painted in order, and each later one draws over the earlier ones: base
        /// background, area beyond the maximum size, grid dots, connectors, selection marks, rubber
        /// band.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // HasMaxSize is read once and reused by both the hatch and the grid tests.
            bool bHasMaxSize = HasMaxSize;
            base.OnPaintBackground(e);

            if (bHasMaxSize && AppInfo.DesignMode)
            {
                // rcNonClip is the part of the clip inside the maximum size. The region is first
                // that part, and Complement turns it into the rest of the clip, so only the area
                // beyond MaxSize is hatched.
                Point ptOffset = new Point(Bounds.X - HorizontalScroll.Value, Bounds.Y - VerticalScroll.Value);
                Rectangle rcNonClip = new Rectangle(ptOffset, MaxSize);
                rcNonClip.Intersect(e.ClipRectangle);

                Region reg = new Region(rcNonClip);
                reg.Complement(e.ClipRectangle);
                HatchBrush brush = new HatchBrush(System.Drawing.Drawing2D.HatchStyle.HorizontalBrick, Color.Black, Color.Gray);
                e.Graphics.FillRegion(brush, reg);
            }

            // A spacing of 0 would fault the modulo, and a spacing of 1 would dot every pixel, so
            // the grid is drawn only from 2 up.
            if (ShowSnapGrid && SnapGridSpacing > 1)
            {
                // Scans every pixel of the clip, with both edges included, and dots those whose
                // layout coordinate (client plus scroll) is a multiple of the spacing. Example:
                // spacing 10 and horizontal scroll 5 put a dot at client x = 5, which is layout
                // 10. Dots beyond MaxSize are skipped.
                for (int x = e.ClipRectangle.Left; x <= e.ClipRectangle.Right; x++)
                {
                    if ((x + HorizontalScroll.Value) % SnapGridSpacing != 0)
                        continue;
                    if (bHasMaxSize && (x + HorizontalScroll.Value) > MaxSize.Width)
                        continue;

                    for (int y = e.ClipRectangle.Top; y <= e.ClipRectangle.Bottom; y++)
                    {
                        if ((y + VerticalScroll.Value) % SnapGridSpacing != 0)
                            continue;
                        if (bHasMaxSize && (y + VerticalScroll.Value) > MaxSize.Height)
                            continue;

                        e.Graphics.FillRectangle(System.Drawing.Brushes.DarkGray, x, y, 1, 1);
                    }
                }
            }

            if (Connectors != null)
            {
                // The draw arguments are created once and reused on every paint; only the Graphics
                // is replaced each time.
                if (_ConnectorDrawArgs == null)
                    _ConnectorDrawArgs = new ConnectorDraw.DrawArgs();
                GraphicsContainer gc = null;
                // Connectors are held in layout coordinates. When scrolled, the client origin maps
                // to a nonzero layout point, and translating by its negative lines them up. The
                // container restores the transform so the selection marks below are drawn in
                // client coordinates.
                int xOffset = ClientToLayoutX(0), yOffset = ClientToLayoutY(0);
                if (0 != xOffset || 0 != yOffset)
                {
                    gc = e.Graphics.BeginContainer();
                    e.Graphics.TranslateTransform(-xOffset, -yOffset);
                }
                _ConnectorDrawArgs.Graphics = e.Graphics;
                Connectors.Draw(_ConnectorDrawArgs);
                if (null != gc) e.Graphics.EndContainer(gc);
            }

            // A selected panel's mark goes around its frame: the panel's own (ConsolePanelBase.OnPaint) lies under its controls.
            if (AppInfo.DesignMode)
                foreach (ChildForm cf in SelectedPanels)
                    DrawingHelper.DrawSelection(e.Graphics, Rectangle.Inflate(cf.Bounds, 2, 2));

            // Point.Empty marks an unset drag end, and no rubber band is drawn while a connector
            // is being dragged.
            if (null == _ConnectorDrag && _posDragSelStart != Point.Empty && _posDragSelEnd != Point.Empty)
            {
                Rectangle rect = getRectangleForPoints(_posDragSelStart, _posDragSelEnd);
                ControlPaint.DrawFocusRectangle(e.Graphics, rect);
            }
        }

        private void menuSnapToGrid_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            BarCheckItem check = e.Item as BarCheckItem;
            SnapToGrid = check.Checked;
        }

        private void menuShowSnapGrid_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            BarCheckItem check = e.Item as BarCheckItem;
            ShowSnapGrid = check.Checked;
        }

        private void popupMenu2_CloseUp(object sender, EventArgs e)
        {
            // The paste point is only meaningful while this menu is open.
            _ptPaste = null;
        }

        /// <summary>
        /// The background menu is cancelled when the frame is read-only, when the user lacks Manage
        /// Panels, or when the mouse is over a visible child panel. Otherwise the mouse position is
        /// kept as the paste point and the items are refreshed.
        /// </summary>
        private void popupMenu2_BeforePopup(object sender, CancelEventArgs e)
        {
            if (null != MainFrame && MainFrame.ReadOnly)
            {
                e.Cancel = true;
                return;
            }
            if(!HasPermission("AP: Manage Panels"))
            {
                e.Cancel = true;
                return;
            }
            for (int i = 0; i < Controls.Count; i++)
            {
                ChildForm f = Controls[i] as ChildForm;
                if (null != f && f.Visible)
                {
                    // Control.MousePosition is in screen coordinates, so each child's bounds are
                    // converted to screen coordinates before the test.
                    Rectangle rc = RectangleToScreen(f.Bounds);
                    if(rc.Contains(Control.MousePosition))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // Stored in client coordinates.
            _ptPaste = PointToClient(Control.MousePosition);
            EnableMenuItems();
        }

        /// <summary>
        /// Sets visibility, enabled state and check state for every context-menu item from the
        /// current mode, the clipboard, the undo manager and whether this layout is the scratchpad.
        /// </summary>
        void EnableMenuItems()
        {
            menuShowSnapGrid.Visibility = menuSnapToGrid.Visibility = AppInfo.DesignMode ? BarItemVisibility.Always : BarItemVisibility.Never;
            // Snap-to-grid is disabled only when panel borders are shown and sticky windows are on
            // together.
            menuSnapToGrid.Enabled = (!ShowPanelBorder || !ChildForm.m_bStickyWindows.Value);
            menuShowSnapGrid.Checked = ShowSnapGrid;
            menuSnapToGrid.Checked = SnapToGrid;
            menuPaste.Enabled = CanPaste;

            menuEditLayout.Visibility = (AppInfo.DesignMode || IsToolbar) ? BarItemVisibility.Never : BarItemVisibility.Always;
            menuNewPanel.Enabled = ShowPanelBorder || AppInfo.DesignMode;
            menuUndo.Visibility = menuRedo.Visibility = AppInfo.DesignMode ? BarItemVisibility.Always : BarItemVisibility.Never;
            // Without an undo manager, Undo and Redo stay disabled. CanUndoRedo(true) asks about
            // undo and CanUndoRedo(false) about redo.
            bool bUndoManager = (null != MainFrame.UndoManager);
            menuUndo.Enabled = bUndoManager ? MainFrame.UndoManager.CanUndoRedo(true, null) : false;
            menuRedo.Enabled = bUndoManager ? MainFrame.UndoManager.CanUndoRedo(false, null) : false;

            BarItemVisibility visInScratchpad = IsInScratchpad ? BarItemVisibility.Never : BarItemVisibility.Always;
            barButtonLayoutProperties.Visibility = visInScratchpad;
            menuDuplicate.Visibility = visInScratchpad;
            menuNewPanel.Visibility = visInScratchpad;
            menuProperties.Visibility = visInScratchpad;
            menuSaveAsTemplate.Visibility = visInScratchpad;
            bool bIsAPTemplate = AppInfo.ExeName.Equals("DspDrv_AP", StringComparison.OrdinalIgnoreCase);
            // The panel-template item appears only when the running executable's name matches,
            // case-insensitively; it then follows the scratchpad rule.
            menuSavePanelTemplate.Visibility = (bIsAPTemplate) ? visInScratchpad : BarItemVisibility.Never;

            // The scratchpad toggle is offered only in design mode and only from outside the
            // scratchpad; the border toggle only inside it.
            menuShowScratchpad.Visibility = (IsInScratchpad || !AppInfo.DesignMode) ? BarItemVisibility.Never : BarItemVisibility.Always;
            if (null != scratch) menuShowScratchpad.Checked = scratch.Visible;
            menuShowPanelBorder.Visibility = IsInScratchpad ? BarItemVisibility.Always : BarItemVisibility.Never;
            menuShowPanelBorder.Checked = ShowPanelBorder;
        }

        /// <summary>
        /// Accepts only a ChildForm whose Panel implements IConsolePanel; anything else returns
        /// false and changes nothing. The form is added to Controls, Panels and ConsolePanels under
        /// a lock on Controls, the main frame is notified, and the form is shown last.
        /// </summary>
        public bool RestorePanel(ChildForm cfPanel)
        {
            IConsolePanel cp = cfPanel.Panel as IConsolePanel;
            if (null == cp) return false;
            lock (Controls)
            {
                Controls.Add(cfPanel);
                Panels.Add(cfPanel);
                ConsolePanels.Add(cp);
                MainFrame.OnPanelAdded(cfPanel.Panel);
                cfPanel.Show();
            }
            return true;
        }

        /// <summary>
        /// Mirror of RestorePanel: undoes the same three registrations and notifies the main frame,
        /// but does not close or dispose the form.
        /// </summary>
        public bool RemovePanel(ChildForm cfPanel)
        {
            IConsolePanel cp = cfPanel.Panel as IConsolePanel;
            if (null == cp) return false;
            lock (Controls)
            {
                Controls.Remove(cfPanel);
                // Windows moves the focus out of a removed control, Mono leaves it there: the layout takes the keys back
                if (cfPanel.ContainsFocus) Focus();
                Panels.Remove(cfPanel);
                ConsolePanels.Remove(cp);
                MainFrame.OnPanelRemoved(cfPanel.Panel);
            }
            return true;
        }

        /// <summary>
        /// With unsaved changes, Yes saves and then edits, No edits without saving, and Cancel does
        /// nothing.
        /// </summary>
        private void menuEditLayout_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!HasPermission("AP: Manage Panels")) return;
            DialogResult res = DialogResult.OK;
            if (IsDirty)
            {
                res = XtraMessageBox.Show(Resources.LayoutSaveBeforeEdit, AppInfo.Name, MessageBoxButtons.YesNoCancel);
                if (DialogResult.Yes == res) Save(false);
            }
            if (DialogResult.Cancel != res) Edit(this, FileName);
        }

        public static void Edit(Form frmSync, string LayoutName)
        {
            // Passing false skips the external folder, so the file handed to the editor is always
            // the resolved support-directory file.
            SolutionBuilderLock.EditFile(frmSync, NameToFilePath(false, LayoutName));
        }

        /// <summary>
        /// Compares the full resolved path with the lock's path, case-insensitively, whereas
        /// HasPermissionEx compares only file names.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return (NameToFilePath(false, FileName).Equals(SolutionBuilderLock.FilePath, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Builds a new list on each call. In design mode it holds, in Controls order, the children
        /// whose panel is a ConsolePanelBase marked Selected. Otherwise it holds only _TargetPanel,
        /// if there is one.
        /// </summary>
        public List<ChildForm> SelectedPanels
        {
            get
            {
                List<ChildForm> list = new List<ChildForm>();
                if (AppInfo.DesignMode)
                {
                    foreach (Control c in Controls)
                    {
                        ChildForm cf = c as ChildForm;
                        if (null != cf)
                        {
                            ConsolePanelBase panel = cf.Panel as ConsolePanelBase;
                            if (null != panel && panel.Selected)
                            {
                                list.Add(cf);
                            }
                        }
                    }
                }
                else if (null != _TargetPanel)
                {
                    list.Add(_TargetPanel);
                }
                return list;
            }
        }

        /// <summary>
        /// With no list given, the selection is the selected panels plus the selected connectors;
        /// an empty selection leaves the clipboard unchanged. The XML is a Layout element with an
        /// always-present Panels child and, when any connector was written, a Connectors child.
        /// PastePanelsHelper reads back exactly these paths.
        /// </summary>
        public void CopyPanels(List<object> listSelected = null)
        {
            if (null == listSelected)
            {
                listSelected = SelectedPanels.Cast<object>().ToList();
                GetSelectedConnectors(listSelected);
            }
            if (0 == listSelected.Count) return;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode layou = xmlDoc.CreateElement("Layout");
            XmlNode panelsNode = xmlDoc.CreateElement("Panels");
            XmlNode connectorNode = null;

            foreach (object obj in listSelected)
            {
                ChildForm cf = obj as ChildForm;
                if (null != cf)
                {
                    XmlElement panelNode = xmlDoc.CreateElement("Panel");
                    SavePanelToXml(panelNode, cf);
                    panelsNode.AppendChild(panelNode);
                    continue;
                }
                ConnectorDraw.CDItem item = obj as ConnectorDraw.CDItem;
                if (null == obj)
                    continue;
                // The Connectors element is created only when the first connector is met.
                if (null == connectorNode) connectorNode = xmlDoc.CreateElement("Connectors");
                ConnectorDraw.WriteItemNode(connectorNode, item);
            }

            xmlDoc.AppendChild(layou);
            layou.AppendChild(panelsNode);
            if (null != connectorNode && connectorNode.HasChildNodes)
                layou.AppendChild(connectorNode);
            // Stored as a string under the custom format, which CanPaste and PastePanels look for.
            Clipboard.SetData("CF_PANELS", xmlDoc.OuterXml);
        }

        /// <summary>
        /// Runs as one undo batch. Child forms are closed and their connector handles collected.
        /// Selected connectors and all their points are gathered, then removed through one recorded
        /// undo item. Finally, connections from closed panels' handles to points outside the
        /// removed connectors are detached one by one, each recorded as an undo item.
        /// </summary>
        void ClosePanels<T>(List<T> listSelected)
        {
            List<ConnectorDraw.CDItem> listDeletedConnectors = null;
            List<ConnectorDraw.CDWindowHandles> listRemovedWindowHandles = null;
            HashSet<ConnectorDraw.CDPoint> hashVisited = null;
            MainFrame?.UndoManager?.BatchBegin(false);
            foreach (T t in listSelected)
            {
                object obj = t;
                ChildForm cf = obj as ChildForm;
                if (null != cf)
                {
                    if (null != cf.ConnectorHandles)
                    {
                        if (null == listRemovedWindowHandles) listRemovedWindowHandles = new List<ConnectorDraw.CDWindowHandles>();
                        listRemovedWindowHandles.Add(cf.ConnectorHandles);
                    }
                    // The handles were captured before Close because they are walked after the
                    // loop.
                    cf.Close();
                    continue;
                }
                ConnectorDraw.CDItem item = obj as ConnectorDraw.CDItem;
                if ((null == item) || !(item is ConnectorDraw.CDItem))
                    continue;

                if (null == listDeletedConnectors) listDeletedConnectors = new List<ConnectorDraw.CDItem>();
                listDeletedConnectors.Add(item);

                #region RemoveAllConnections (more robust)
                IEnumerable<ConnectorDraw.CDPoint> points = item as IEnumerable<ConnectorDraw.CDPoint>;
                if (null != points)
                {
                    // The visited set holds every point of a connector being deleted. Those
                    // connections vanish with the connector, so the handle pass below skips them.
                    if (null == hashVisited) hashVisited = new HashSet<ConnectorDraw.CDPoint>();
                    foreach (ConnectorDraw.CDPoint point in points)
                    {
                        if (!hashVisited.Contains(point)) hashVisited.Add(point);
                    }
                }
                #endregion
            }

            #region RemoveAllConnectors (more robust)
            if ((null != listDeletedConnectors))
            {
                UndoAddRemoveConnectors undo = new UndoAddRemoveConnectors(false, this, listDeletedConnectors);
                // UndoRedo(false) runs the redo direction, which performs the removal, before the
                // item is recorded. Paste, by contrast, adds the connectors itself and only
                // records the item.
                undo.UndoRedo(false);
                MainFrame?.UndoManager?.Add(undo);
            }
            if (null != listRemovedWindowHandles)
            {
                HashSet<IUndoItem> hashExtra = null;
                foreach (IEnumerable<ConnectorDraw.CDPoint> points in listRemovedWindowHandles)
                {
                    if (null == points) continue;
                    // Each point in a closed panel's handles is treated as a master point whose
                    // Connections lead to connector child points.
                    foreach (ConnectorDraw.CDMasterPoint master in points)
                    {
                        if (null == master) continue;
                        foreach (ConnectorDraw.CDChildPoint child in master.Connections)
                        {
                            if (null == child) continue;
                            if (null != hashVisited && hashVisited.Contains(child)) continue;

                            // Each detach is recorded as it is found, and all of them are applied
                            // after the scan so Connections is not changed while being enumerated.
                            UndoAddRemoveConnection undoRemove = new UndoAddRemoveConnection(Connectors, child, master, null);
                            MainFrame?.UndoManager?.Add(undoRemove);
                            if (null == hashExtra) hashExtra = new HashSet<IUndoItem>();
                            hashExtra.Add(undoRemove);
                        }
                    }
                }
                if (null != hashExtra)
                {
                    foreach (IUndoItem undoItem in hashExtra)
                    {
                        undoItem.UndoRedo(false);
                    }
                    hashExtra.Clear();
                    hashExtra = null;
                }
                listRemovedWindowHandles.Clear();
                listRemovedWindowHandles = null;
            }

            #endregion
            if (null != hashVisited)
            {
                hashVisited.Clear();
                hashVisited = null;
            }
            MainFrame?.UndoManager?.BatchEnd();
        }

        public void CutPanels()
        {
            // The same list feeds copy and close, and copying comes first so the panels are
            // serialized while they still exist.
            List<object> listSelected = SelectedPanels.Cast<object>().ToList();
            GetSelectedConnectors(listSelected);
            CopyPanels(listSelected);
            ClosePanels(listSelected);
            EnableMenuItems();
        }

        public void MovePanels(Keys KeyCode, Message msg)
        {
            // The overload below calls First(), which throws on an empty list; this guard prevents
            // that.
            if (0 == SelectedPanels.Count) return;
            List<ChildForm> listSelected = SelectedPanels;
            MovePanels(KeyCode, msg, listSelected);
        }

        public void RemovePanels()
        {
            List<object> listSelected = SelectedPanels.Cast<object>().ToList();
            GetSelectedConnectors(listSelected);
            ClosePanels(listSelected);
            EnableMenuItems();
        }


        /// <summary>
        /// Moves the first selected panel by one grid step per key message and snaps it to the
        /// grid. The first message opens a move/resize session, and WM_KEYUP closes it without
        /// moving, so key repeats share one session.
        /// </summary>
        public void MovePanels(Keys KeyCode, Message msg, List<ChildForm> listSelected = null)
        {
            const int WM_KEYUP = 0x0101;
            if (null == listSelected) listSelected = SelectedPanels;
            ChildForm cf = SelectedPanels.First();
            if (null == cf) return;

            if (!_bMovingViaArrowKey)
            {
                _bMovingViaArrowKey = true;
                cf.InteractivelyMovingResizing = true;
                PanelMoveResizeBegin(null);
            }

            if (WM_KEYUP == msg.Msg)
            {
                PanelMoveResizeEnd();
                cf.InteractivelyMovingResizing = false;
                _bMovingViaArrowKey = false;
                return;
            }
            // AutoScrollPosition is negative when scrolled, so subtracting it gives layout
            // coordinates, and adding it back at the end returns to client coordinates.
            Point pt = cf.Location;
            pt.Offset(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            if (Keys.Right == KeyCode)
            {
                // Step, then round toward zero onto the grid. Example with spacing 10 and X = 23:
                // Right gives 33, which snaps to 30, and Left gives 13, which snaps to 10.
                pt.X += _iSnapGridSpacing;
                pt.X -= (pt.X % _iSnapGridSpacing);
            }
            else if (Keys.Left == KeyCode)
            {
                pt.X -= _iSnapGridSpacing;
                pt.X -= (pt.X % _iSnapGridSpacing);
            }
            else if (Keys.Up == KeyCode)
            {
                pt.Y -= _iSnapGridSpacing;
                pt.Y -= (pt.Y % _iSnapGridSpacing);
            }
            else if (Keys.Down == KeyCode)
            {
                pt.Y += _iSnapGridSpacing;
                pt.Y -= (pt.Y % _iSnapGridSpacing);
            }
            // Near the origin the C# remainder keeps the sign, so X = 5 moved Left gives -5 - (-5)
            // = 0; any negative result that is left is clamped to 0.
            if (pt.X < 0) pt.X = 0;
            if (pt.Y < 0) pt.Y = 0;
            pt.Offset(AutoScrollPosition.X, AutoScrollPosition.Y);
            cf.Location = pt;
        }

        private void menuCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutPanels();
        }

        private void menuCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CopyPanels();
        }

        public void PastePanels()
        {
            string sPanels = Clipboard.GetData("CF_PANELS") as string;
            PastePanelsHelper(sPanels);
            EnableMenuItems();
        }

        /// <summary>
        /// Takes either clipboard XML or a ready list of Panel nodes; with neither, it returns at
        /// once. XML, when given, replaces the list. Panels and connectors are moved as a group so
        /// that their common upper-left corner lands at the paste location. Everything happens
        /// inside one undo batch.
        /// </summary>
        private void PastePanelsHelper(string sXml, bool SelectOne = false, Point? Location = null, List<XmlNode> listPanels = null)
        {
            bool bBlank = string.IsNullOrEmpty(sXml);
            bool bNullOrEmpty = listPanels == null || listPanels.Count == 0;
            if (bBlank && bNullOrEmpty) return;

            XmlDocument doc = new XmlDocument();
            if (!bBlank) doc.LoadXml(sXml);

            Point ptUpperLeft = default(Point);
            // The local function captures ptUpperLeft as a variable, so it uses the corner
            // computed further down, not the default value here.
            void PanelOffsetToMouse(int x, int y, out Point NewLocation) { var info = new PasteOrigin { ptUpperLeft = ptUpperLeft }; OffsetPasteLocation(x, y, out NewLocation, ref info); }
            MainFrame.UndoManager?.BatchBegin();

            if (!bBlank)
            {
                listPanels = doc.SelectNodes("/Layout/Panels/Panel").Cast<XmlNode>().Select(x => x).ToList();
            }

            // With SelectOne and several panels, the user picks one by its Type, and cancelling
            // closes the batch and pastes nothing.
            if (SelectOne && listPanels.Count > 1)
            {
                PanelSelect selectPanel = new PanelSelect(MainFrame, listPanels.Select(x => Xml.ReadChildElement(x, "Type", "")).ToList(), Location);
                if (DialogResult.OK != selectPanel.ShowDialog()) { MainFrame.UndoManager?.BatchEnd(); return; }

                XmlNode selectedPanel = listPanels[selectPanel.GetSelectedIndex()];
                listPanels.Clear();
                listPanels.Add(selectedPanel);
            }

            DrawingControl.SuspendDrawing(this);
            // int.MaxValue marks "no position seen". If it survives, bCheckOffsets stays false and
            // items keep their stored positions.
            ptUpperLeft = new Point(int.MaxValue, int.MaxValue);
            bool bCheckOffsets = false;
            for (int i = listPanels.Count - 1; i >= 0; i--)
            {
                // Both loops walk the list backwards and stop when CheckAddPanel refuses.
                if (!CheckAddPanel(false)) break;
                // All four -1 values mean the Position node gave no bounds; such a panel does not
                // affect the corner.
                Rectangle rect = new Rectangle(-1, -1, -1, -1);
                bool bShadowAvailable = false;
                Xml.RestoreFormBounds(listPanels[i].SelectSingleNode("Position"), out rect, out bShadowAvailable);
                if (-1 != rect.X || -1 != rect.Y || -1 != rect.Width || -1 != rect.Height)
                {
                    // A valid position node:  Compare to min of all pre-existing locations...
                    ptUpperLeft.X = Math.Min(ptUpperLeft.X, rect.X);
                    ptUpperLeft.Y = Math.Min(ptUpperLeft.Y, rect.Y);
                }
            }
            List<object> listPastedObjects = new List<object>();
            XmlNodeList nodesConnect = doc.SelectNodes("/Layout/Connectors/Connector");
            // Maps each pasted point ID to a fresh one so that the copies do not clash with
            // existing connectors. AddPanel receives the map, and a repeated ID among the pasted
            // points makes Dictionary.Add throw.
            Dictionary<int, int> dictIds = new Dictionary<int, int>();
            List<ConnectorDraw.CDItem> pastedConnectors = null;
            foreach (XmlNode node in nodesConnect)
            {
                ConnectorDraw.CDItem item = ConnectorDraw.CDItem.FromNode(node);
                if (null != item)
                {
                    IEnumerable<ConnectorDraw.CDPoint> points = item as IEnumerable<ConnectorDraw.CDPoint>;
                    if (null != points)
                    {
                        foreach (ConnectorDraw.CDPoint point in points)
                        {
                            // IDs of 0 or less are kept unchanged and are not remapped.
                            if (point.ID > 0)
                            {
                                int newID = Connectors.GetNewID();
                                dictIds.Add(point.ID, newID);
                                point.ID = newID;
                            }
                            ptUpperLeft.X = Math.Min(ptUpperLeft.X, point.X);
                            ptUpperLeft.Y = Math.Min(ptUpperLeft.Y, point.Y);
                        }
                    }
                    if (null == pastedConnectors) pastedConnectors = new List<ConnectorDraw.CDItem>();
                    pastedConnectors.Add(item);
                }
            }

            bCheckOffsets = (int.MaxValue != ptUpperLeft.X) && (int.MaxValue != ptUpperLeft.Y);
            if (null != pastedConnectors)
            {
                foreach (ConnectorDraw.CDItem item in pastedConnectors)
                {
                    Connectors.AddItem(item);
                    MainFrame.OnPanelAdded(item); // Allow convposer, et al to participate in conversion/normalization. WP-19038...
                    listPastedObjects.Add(item);
                }

                if (bCheckOffsets)
                {
                    // A move drag that starts at the group's corner and is moved to the target
                    // shifts every pasted connector by the same amount. Example: a corner at (100,
                    // 50) and a target at (20, 30) move each point by (-80, -20).
                    ConnectorDraw.DragHandler drag = new ConnectorDraw.DragHandler(ConnectorDraw.DragKind.Move, ptUpperLeft.X, ptUpperLeft.Y, pastedConnectors);
                    Point pt;
                    PanelOffsetToMouse(ptUpperLeft.X, ptUpperLeft.Y, out pt);
                    drag.OnMouseMove(pt.X, pt.Y);
                }

                // The connectors are already added, so the undo item is only recorded, not
                // applied.
                UndoAddRemoveConnectors undoConnectors = new UndoAddRemoveConnectors(true, this, pastedConnectors);
                MainFrame.UndoManager?.Add(undoConnectors);
            }
            for (int i = listPanels.Count - 1; i >= 0; i--)
            {
                if (!CheckAddPanel(true)) break;
                XmlNode panelNode = listPanels[i];
                XmlNode nodeType = panelNode.SelectSingleNode("Type");
                if (null == nodeType) continue;
                string sType = nodeType.InnerText;
                // Reaching a type's instance limit stops the remaining panels as well, not just
                // this one.
                if (!CheckInstanceLimit(sType)) break;
                ChildForm cf = AddPanel(sType, panelNode, dictIds);
                if (null != cf)
                {
                    MainFrame.OnPanelAdded(cf.Panel);
                    listPastedObjects.Add(cf.Panel);
                    if (bCheckOffsets)
                    {
                        Point pt;
                        PanelOffsetToMouse(cf.Location.X, cf.Location.Y, out pt);
                        cf.Location = pt;
                    }
                    // Added panels are recorded for undo only in design mode, while connectors are
                    // recorded in every mode.
                    if (AppInfo.DesignMode) MainFrame.UndoManager?.Add(new UndoPanelAddRemove(this, cf, false));
                }
            }
            MainFrame.SubObjectsSelected(listPastedObjects);
            DrawingControl.ResumeDrawing(this, true);
            MainFrame.UndoManager?.BatchEnd();

            // Data and UI refresh run after drawing has resumed and the batch has closed.
            if (AppInfo.DesignMode)
            {
                foreach (object panel in listPastedObjects)
                {
                    IConsolePanel cp = panel as IConsolePanel;
                    if (null != cp) cp.OnUpdateData();
                    if (null != cp) cp.OnUpdateUI();
                }
            }
        }

        private void menuPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            PastePanels();
        }

        public bool CanCopyCut
        {
            get { return (0 < SelectedPanels.Count); }
        }

        /// <summary>
        /// True whenever the clipboard holds the custom format, whatever its content.
        /// </summary>
        public bool CanPaste
        {
            get { return Clipboard.ContainsData("CF_PANELS"); }
        }

        private void popupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            menuCopy.Enabled = menuCut.Enabled = CanCopyCut;
        }

        private void menuUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // true means undo and false means redo; the menus are refreshed afterwards so the Undo
            // and Redo enabled states follow the stack.
            MainFrame.UndoManager?.UndoRedo(true, null);
            EnableMenuItems();
        }

        private void menuRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            MainFrame.UndoManager?.UndoRedo(false, null);
            EnableMenuItems();
        }

        private void menuRemove_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemovePanels();
        }

        private void menuAlignLeft_ItemClick(object sender, ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_LEFT);
        }

        private void menuAlignCenter_ItemClick(object sender, ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_VERT_CENTER);
        }

        private void menuAlignRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_RIGHT);
        }

        private void menuAlignTop_ItemClick(object sender, ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_TOP);
        }

        private void menuAlignMiddle_ItemClick(object sender, ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_HORZ_CENTER);
        }

        private void menuAlignBottom_ItemClick(object sender, ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_BOTTOM);
        }
    }
}

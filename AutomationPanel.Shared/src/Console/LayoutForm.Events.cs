using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Console.Shared;

namespace Console
{
	public partial class LayoutForm : DevExpress.XtraEditors.XtraForm, Console.Shared.IXmlNodeSerialize, Console.Shared.ICircuitSelect, Console.Shared.IPermissionProvider, Console.Shared.IConsolePanel
	{
		private void BarManager1_QueryShowPopupMenu(object sender, DevExpress.XtraBars.QueryShowPopupMenuEventArgs e)
		{
			// With a selected connector, permission and no ReadOnly, the default menu is cancelled
			// and the connector menu shown instead.
			if (Connectors.Control == null)
				return;

			// probing point in screen coordinate system of panel
			Point pt = PointToClient(e.Position);
			
			// testing only if point is within handler's circle area
			_ConnectorHitTest.TestRect = false;
			_ConnectorHitTest.X = ClientToLayoutX(pt.X);
			_ConnectorHitTest.Y = ClientToLayoutY(pt.Y);
			var hitItems = new List<object>();
			if (Connectors.HitTest(_ConnectorHitTest, hitItems)) // hit on point
			{
				// Check if only selected connectors can be grouped
				var ConnectorHitItem = hitItems[0] as ConnectorDraw.CDItem;
				var show = false;
				if (ConnectorHitItem.Selected && !ReadOnly)
				{
					show = HasPermissionEx("AP: Modify Panel Properties", false);
				}
				if (show)
				{
					// Show context menu
					e.Cancel = true;
					// show sub menu connected to a master point
					foreach (BarItemLink l in popupMenu3.ItemLinks)
					{
						l.Visible = true;
						l.Item.Enabled = true;
					}
					popupMenu3.ShowPopup(e.Position);
				}
			}
		}

		private void LayoutForm_MouseDown(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) != 0)
			{
				var Toggle = false;
				var NewOnly = false;

				// handle connector drag & drop in design mode
				if (Console.Shared.AppInfo.DesignMode && Connectors.Control != null)
				{
					// testing only if point is within handler's circle area
					_ConnectorHitTest.HitHandle = null;
					_ConnectorHitTest.TestRect = false;
					_ConnectorHitTest.X = ClientToLayoutX(e.X);
					_ConnectorHitTest.Y = ClientToLayoutY(e.Y);
					var hitItems = new List<object>();
					if (Connectors.HitTest(_ConnectorHitTest, hitItems))
						// hit on point
						_ConnectorHitItem = hitItems[0] as ConnectorDraw.CDItem;
					else
						_ConnectorHitItem = null; // empty area
					// cancel selection if empty space is clicked
					Toggle = true;
					// Ctrl-click on a connector activates it without changing the selection. A
					// click on an unselected connector selects only that one. A click on a
					// selected one keeps the selection, so a group can be dragged. An empty click
					// selects the form itself.
					if (_ConnectorHitItem != null)
					{
						if (ModifierKeys.HasFlag(Keys.Control))
						{
							Toggle = false;
							MainFrame.PanelActivated(_ConnectorHitItem, null);
						}
						else if (!_ConnectorHitItem.Selected)
							NewOnly = true;
						else
							Toggle = false;
					}
				}
				// try select panel normally
				if (_ConnectorHitItem == null || Toggle || NewOnly)
				{
					IEnumerable<object> objs = null;
					if (NewOnly)
					{
						objs = new[] { _ConnectorHitItem };
					}
					else
					{
						objs = new[] { this };
					}

					MainFrame?.SubObjectsSelected(objs);
					MainFrame?.PanelActivated(_ConnectorHitItem, null);
					Focus();
				}

				// Point.Empty marks "no press" for MouseMove and MouseUp, so a press exactly at
				// client (0,0) starts neither a drag nor a band.
				_posDragSelStart = new Point(e.X, e.Y);
			}
		}

		private bool StartConnectorDrag(int x, int y)
		{
			// Returns true once the pointer is more than 3 layout units from the press point on
			// either axis. From (100,50), (104,50) starts a drag; (103,53) doesn't.
			if (x < _ConnectorHitTest.X - 3 || x > _ConnectorHitTest.X + 3)
				return true;
			if (y < _ConnectorHitTest.Y - 3 || y > _ConnectorHitTest.Y + 3)
				return true;
			return false;
		}

		private void LayoutForm_MouseMove(object sender, MouseEventArgs e)
		{
			// add panels setter/connector dragging and manual/rubber band selection in design mode
			if ((e.Button & MouseButtons.Left) != 0 && _posDragSelStart != Point.Empty)
			{
				var posScaled = new Point(ClientToLayoutX(e.X), ClientToLayoutY(e.Y));
				// A drag starts at most once per press, because _ConnectorDrag stays set until
				// MouseUp clears it.
				if (_ConnectorHitItem != null && _ConnectorDrag == null && StartConnectorDrag(posScaled.X, posScaled.Y))
				{
					// connector drag & drop
					var kind = ConnectorDraw.DragKind.Move;
					var items = new List<ConnectorDraw.CDItem>();

					// selected connector's references united with locations of selected panels' connection points
					HashSet<ConnectorDraw.CDMasterPoint> refs = null;

					// resize single point
					if (_ConnectorHitTest.HitHandle != null)
					{
						kind = ConnectorDraw.DragKind.Resize;
						items.Add(_ConnectorHitTest.HitHandle);
					}
					// move selected connectors along with connected panels
					else
					{
						// collect selected connectors
						foreach (var item in Connectors.Items)
							if (item.Selected)
								items.Add(item);
						// collect snapped locations for dragging
						refs = GetSelectedPanelPoints();
					}

					// store components' positions before move/resize
					PanelMoveResizeBegin();

					// start dragging a single point, or all selected connectors
					_ConnectorDrag = new ConnectorDraw.DragHandler(kind, _ConnectorHitTest.X, _ConnectorHitTest.Y, items, refs);

					// Clips the cursor so the connector rectangle can't be dragged past the left
					// or top of the client area. For example, a rectangle left of 40 with the
					// pointer at 70 moves the clip's left edge in by 30.
					if (GetSmallestConnectorRect(items, ref _ConnectorRect))
					{
						_ConnectorRect.Offset(DisplayRectangle.X, DisplayRectangle.Y);

						var rc = RectangleToScreen(ClientRectangle);
						var l = rc.Left;
						var t = rc.Top;
						var r = rc.Right;
						var b = rc.Bottom;
						if (e.X > _ConnectorRect.Left) l += Math.Max(0, +e.X - _ConnectorRect.Left);
						if (e.Y > _ConnectorRect.Top) t += Math.Max(0, +e.Y - _ConnectorRect.Top);
						rc.X = l;
						rc.Y = t;
						rc.Width = r - l;
						rc.Height = b - t;
						Cursor.Clip = rc;
					}
				}

				if (_ConnectorDrag != null)
				{
					// dragging selected connectors
					_ConnectorDrag.OnMouseMove(posScaled.X, posScaled.Y);

					if (_ConnectorDrag.Kind == ConnectorDraw.DragKind.Resize)
					{
						// find a panel that mouse is hovering for splitter connection
						var panel = GetChildAtPoint(e.Location) as ChildForm;
						// Handles change only when the hovered panel changes. The previous panel's
						// handles are removed before the new panel's are added.
						if (panel != _ConnectorHoverPanel)
						{
							RemoveHoverPanelHandles();
							if (panel != null)
							{
								// Add handles to the newcomer panel
								if (panel.ConnectorHandles == null)
								{
									panel.ConnectorHandles = new ConnectorDraw.CDWindowHandles();
									panel.ConnectorHandles.Control = panel;
								}

								Connectors.AddItem(panel.ConnectorHandles);
							}
							_ConnectorHoverPanel = panel;
						}
					}
					else if (_ConnectorDrag.Kind == ConnectorDraw.DragKind.Move)
					{
						// Move panels
						MoveSelectedPanels(null, _ConnectorDrag.Start.X, _ConnectorDrag.Start.Y, e.X, e.Y);
					}
				}
				// rubber band selection
				else
				{
					_posDragSelEnd = new Point(e.X, e.Y);
				}

				Invalidate();
			}
			// set mouse cursor
			else if (Console.Shared.AppInfo.DesignMode)
			{
				_ConnectorHitTest.HitHandle = null;
				_ConnectorHitTest.TestRect = false;
				_ConnectorHitTest.X = ClientToLayoutX(e.X);
				_ConnectorHitTest.Y = ClientToLayoutY(e.Y);
				if (Connectors.HitTest(_ConnectorHitTest, null))
				{
					if (ModifierKeys.HasFlag(Keys.Control))
						Cursor = _ConnectorAddSelect;
					else if (_ConnectorHitTest.HitHandle != null)
					{
						var masterHandle = _ConnectorHitTest.HitHandle as ConnectorDraw.CDHVDragPoint;
						if (masterHandle != null)
							Cursor = masterHandle.Horizontal ? Cursors.SizeWE : Cursors.SizeNS;
						else
							Cursor = Cursors.SizeNESW;
					}
					else
						Cursor = Cursors.SizeAll;
				}
				else
					Cursor = Cursors.Default;
			}
		}

		private void LayoutForm_MouseUp(object sender, MouseEventArgs e)
		{
			// add panels setter/connector dragging in design mode
			if (_ConnectorDrag != null)
			{
				PanelMoveResizeEnd();
			}

			// rubber band selection
			if (_posDragSelEnd != Point.Empty && _posDragSelStart != Point.Empty)
			{
				var rc = getRectangleForPoints(_posDragSelStart, _posDragSelEnd);

				// find and select panels within the band
				var Panels = new List<object>();
				foreach (var panel in this.Panels)
				{
					var cb = panel.Panel as ConsolePanelBase;
					if (cb == null)
						continue;
					// Dragging leftwards selects panels the band touches; dragging rightwards
					// selects only panels wholly inside it.
					var slideright = _posDragSelEnd.X < _posDragSelStart.X;
					var RectIsOK = false;
					if (slideright)
					{
						// intersection
						var rcPant = cb.RectangleToScreen(cb.ClientRectangle);

						var testrect = RectangleToScreen(rc);
						RectIsOK = testrect.IntersectsWith(rcPant);
					}
					else
					{
						// inclusion
						var rcPant = cb.RectangleToScreen(cb.ClientRectangle);
						var testrect = RectangleToScreen(rc);
						RectIsOK = testrect.Contains(rcPant);
					}
					
					if (RectIsOK)
						Panels.Add(cb);
					
				}
				// add connectors within the band
				_ConnectorHitTest.TestRect = true;
				_ConnectorHitTest.X = ClientToLayoutX(rc.Left);
				_ConnectorHitTest.Y = ClientToLayoutY(rc.Top);
				_ConnectorHitTest.X2 = ClientToLayoutX(rc.Right);
				_ConnectorHitTest.Y2 = ClientToLayoutY(rc.Bottom);
				// Connectors inside the band are added to the same list, so panels and connectors
				// are selected together.
				Connectors.HitTest(_ConnectorHitTest, Panels);
				MainFrame.SubObjectsSelected(Panels);

				_posDragSelEnd = _posDragSelStart = Point.Empty;
				Invalidate();
			}

			RemoveHoverPanelHandles();
			_ConnectorDrag = null;
			_ConnectorHitItem = null;
			_ConnectorHoverPanel = null;
			_posDragSelStart = Point.Empty;
			// An empty rectangle releases the cursor clip set when the drag started.
			Cursor.Clip = new Rectangle();
			
			//set form scrollbar sizes after drag + drop is done on (user control)[0,0] handle.
			AdjustFormScrollbars(true);
		}
		
		public bool SuspendUpdate => _bSuspendUpdate;

		private void LayoutForm_Scroll(object sender, ScrollEventArgs e)
		{
			// clear back image while scrolling
			if (e.Type == ScrollEventType.ThumbTrack)
			{
				// Stays true only while the scroll thumb is dragged; any other scroll event clears
				// it.
				if (!_bSuspendUpdate)
					_bSuspendUpdate = true;
			}
			// update back image by reading layout back from adapter
			else
			{
				if (_bSuspendUpdate)
					_bSuspendUpdate = false;
			}
		}

		protected override bool ProcessKeyPreview(ref Message m)
		{
			if (Console.Shared.AppInfo.DesignMode)
			{
				// check if panels are being moved
				if (m.Msg == 0x0101 /*WM_KEYUP*/ && _bMovingViaArrowKey)
				{
					var kc = (Keys)m.WParam;
					switch (kc)
					{
					case Keys.Up:
					case Keys.Down:
					case Keys.Right:
					case Keys.Left:
						MovePanels(kc, m);
						break;
					}
					
				}
				else if (m.Msg == 0x0100 /*WM_KEYDOWN*/)
				{
					var kc = (Keys)m.WParam;

					// delete
					if (kc == Keys.Delete)
						RemovePanels();
					else if (ModifierKeys == Keys.Control)
					{
						// copy/paste
						kc = (Keys)m.WParam;

						// nothing to copy or cut if no panels or connectors are selected
						if (kc == Keys.C || kc == Keys.X)
						{
							var Connectors = new List<object>();
							this.GetSelectedConnectors(Connectors);
							// Returns without the base preview, so with nothing selected, Ctrl+C
							// or Ctrl+X goes on to the focused control.
							if (SelectedPanels.Count == 0 && Connectors.Count == 0) return false;
						}
						switch (kc)
						{
						// Undo
						case Keys.Z:
							MainFrame.UndoManager?.UndoRedo(true);
							EnableMenuItems();
							break;
						// Redo
						case Keys.Y:
							MainFrame.UndoManager?.UndoRedo(false);
							EnableMenuItems();
							break;
						// Copy
						case Keys.C:
							CopyPanels(null);
							break;
						// Cut
						case Keys.X:
							CutPanels();
							break;
						// Paste
						case Keys.V:
							// Clears any stored paste point before a keyboard paste.
							_ptPaste = null;
							PastePanels();
							break;
						}
					}
				}
			}
			return base.ProcessKeyPreview(ref m);
		}


		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Let the app implement hotkeys
			if (MainFrame.HandleHotKey(ref msg, keyData))
			{
				return true;
			}

			// check if panels need to be moved via arrow keys
			switch (keyData)
			{
			case Keys.Up:
			case Keys.Down:
			case Keys.Left:
			case Keys.Right:
				if (Console.Shared.AppInfo.DesignMode)
				{
					MovePanels(keyData, msg);
				}
				break;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		public bool ShowInvisiblePanels
		{
			get => _ShowInvisiblePanels;
			set 
			{
				_ShowInvisiblePanels = value;

				// update invisible panel display
				foreach (var panel in Panels)
				{
					var cb = panel.Panel as ConsolePanelBase;
					// Only panels whose ParentVisible is false follow this setting.
					if (cb != null && !cb.ParentVisible)
						panel.Visible = _ShowInvisiblePanels;
				}

				Invalidate();
			}
		}

		public bool ShowSnapGrid
		{
			get => Console.Shared.AppInfo.DesignMode && _ShowSnapGrid; // never show in run mode
			set 
			{
				_ShowSnapGrid = value;
				Invalidate();
			}
		}

		public bool SnapToGrid
		{
			// Snapping is off when panel borders are shown and sticky windows are on.
			get => Console.Shared.AppInfo.DesignMode && (!ShowPanelBorder || !ChildForm.m_bStickyWindows.Value) && _SnapToGrid;
			set
			{
				_SnapToGrid = value;
				Invalidate();
			}
		}

		[Console.Shared.ConsoleBrowsable(true, false)]
		[Console.Shared.CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
		[Console.Shared.DisplayNameLocalized(typeof(Console.Shared.Resources), "LayoutSnapGridSpacing")]
		[Console.Shared.DescriptionLocalized(typeof(Console.Shared.Resources), "LayoutSnapGridSpacing_Desc")]

		public int SnapGridSpacing
		{
			get => _SnapGridSpacing;
			set
			{
				// Values below 1 become 1, so 0 or -5 gives 1.
				_SnapGridSpacing = Math.Max(value, 1);
				Invalidate();
				IsDirty = true;
			}
		}

		/// <summary>
		/// A step of 1 means positions aren't snapped.
		/// </summary>
		private int _iSnapGridSpacing => SnapToGrid ? SnapGridSpacing : 1;

		/// <summary>
		/// With Read true, returns the first file, in case-insensitive name order, whose
		/// Layout/DefaultLayout text is "true" in any case. With Read false, removes that element
		/// from every layout file and returns "". Returns "" if the folder is missing; files that
		/// fail to load or save are skipped.
		/// </summary>
		public static string ReadWriteDefaultLayout(bool Read, string SupportDir)
		{
			var DefaultLayout = "";
			var Dir = Path.Combine(SupportDir, "Layouts");
			try
			{
				// One document is reused; each Load replaces its contents.
				var d = new XmlDocument();
				var names = Directory.EnumerateFiles(Dir, "*.layout").ToList();
				names.Sort(StringComparer.OrdinalIgnoreCase);
				foreach (var name in names)
					try
					{
						d.Load(name);
						var root = d.SelectSingleNode("Layout/DefaultLayout") as XmlElement;
						if (root != null)
						{
							if (!Read)
							{
								root.ParentNode.RemoveChild(root);
								d.Save(name);
							}
							else if (0 == string.Compare(root.InnerText, "true", true))
							{
								DefaultLayout = name;
								break;
							}
						}
					}
					catch (Exception) { } // ignore if can't load/save layout
			}
			catch (Exception) { } // ignore exception if no layouts

			return DefaultLayout;
		}

		/// <summary>
		/// Stores every panel's bounds with the scroll offset removed, and PanelMoveResizeEnd adds
		/// the current offset back, so scrolling between the two calls doesn't count as a move. For
		/// example, scrolled down 100 (DisplayRectangle.Y = -100), a panel at Bounds.Y 50 is stored
		/// at 150.
		/// </summary>
		public void PanelMoveResizeBegin(ChildForm cfSelected = null)
		{
			if (Console.Shared.AppInfo.DesignMode)
			{
				// store locations of panels so move/resize panels in undo manager
				foreach (var w in Panels)
				{
					var rc = w.Bounds;
					rc.Offset(-DisplayRectangle.X, -DisplayRectangle.Y);
					w.DragBoundsStart = rc;
				}

				if(cfSelected != null)
				{
					var items = new List<ConnectorDraw.CDItem>();
					foreach (var item in Connectors.Items)
						if (item.Selected)
							items.Add(item);

					// A connector drag is created only when connectors are selected, so keyboard
					// or panel moves also move and record them.
					if(items.Count > 0)
					{
						// store selected connector positions as well
						_ConnectorDrag = new ConnectorDraw.DragHandler(ConnectorDraw.DragKind.Move, cfSelected.Location.X, cfSelected.Location.Y, items, GetSelectedPanelPoints());
					}
				}
			}
		}

		public void PanelMoveResizeEnd()
		{
			if (Console.Shared.AppInfo.DesignMode)
			{
				// The batch makes all panel moves and the connector change of one drag undo as a
				// single step.
				MainFrame.UndoManager?.BatchBegin(false);
				foreach (var w in Panels)
				{
					var rc = w.DragBoundsStart;
					rc.Offset(DisplayRectangle.Location);
					if (rc != w.Bounds)
					{
						MainFrame?.UndoManager?.Add(new UndoPanelMoveResize(w, rc));
						// Resetting the start bounds stops a second End call without a Begin from
						// recording the same move again.
						w.DragBoundsStart = w.Bounds;
						
						// update panel move/resize properties 
						rc = w.DragBoundsStart;
						rc.Offset(DisplayRectangle.Location);
					}
					// persist panel setter connection points
					var panel = w.Panel as ConsolePanelBase;
					panel?.NotifyPropertyChanged("PanelLocation");
					panel?.NotifyPropertyChanged("PanelSize");
				}

				// A press with no movement adds no connector undo entry.
				if (_ConnectorDrag != null && _ConnectorDrag.Moved)
				{
					// try connecting the dragged point to the hovered panel
					if(_ConnectorHoverPanel != null)
					{
						_ConnectorHitTest.HitHandle = null;
						_ConnectorHitTest.TestRect = false;
						_ConnectorHitTest.X = _ConnectorDrag.Prev.X;
						_ConnectorHitTest.Y = _ConnectorDrag.Prev.Y;
						// Tests the last drag point against the hovered panel's handles. On a
						// master-point hit, the single resized item is connected to it.
						if (_ConnectorHoverPanel.ConnectorHandles.HitTest(_ConnectorHitTest))
						{
							if (_ConnectorHitTest.HitHandle != null)
							{
								_ConnectorDrag.AddedConnection = _ConnectorHitTest.HitHandle as ConnectorDraw.CDMasterPoint;
								if (_ConnectorDrag.AddedConnection != null)
								{
									_ConnectorDrag.AddedConnection.AddConnection(Connectors, _ConnectorDrag.Items[0], true);
								}
							}
						}
					}
					var undo = new UndoMoveConnectors(Connectors, _ConnectorDrag);
					MainFrame?.UndoManager?.Add(undo);
				}

				MainFrame.UndoManager?.BatchEnd();
				AdjustFormScrollbars(true);
				Invalidate(true);

				// done dragging handle
				_ConnectorDrag = null;
			}
		}

		protected override void WndProc(ref Message msg)
		{
			switch (msg.Msg)
			{
			case 0x20A: /*WM_MOUSEWHEEL*/
				// ignore mouse wheel event if requested
				if (IgnoreWheel)
				{
					// IgnoreWheel swallows only the next wheel message and then resets.
					IgnoreWheel = false;
					return;
				}
				break;

			case 123: // 0x007B - WM_CONTEXTMENU
				// no system menu if the close button is hidden
				if (!ShowCloseButton)
				{
					msg.Result = IntPtr.Zero;
					return;
				}
				break;
			case WndMessage.WM_SYSCOMMAND:
				// block the close command if the close button is hidden
				if (!ShowCloseButton)
				{
					// The same command value is removed from the system menu in WM_INITMENU below.
					if (61536 == msg.WParam.ToInt32())
					{
						msg.Result = IntPtr.Zero;
						return;
					}
				}
				break;
			case 278: // 0x0116 - WM_INITMENU
				// remove the close item from the menu if the close button is hidden
				if (!ShowCloseButton)
				{
					System.Windows.Forms.Extensions.RemoveMenu(msg.WParam, 61536u, 0u);
					msg.Result = IntPtr.Zero;
					return;
				}
				break;
			case 0x18:  /*WM_SHOWWINDOW*/
				// ignore requests to hide the window that come from its owner (LParam: the reason);
				// a hide of the window itself (LParam 0) goes on, as Mono waits for it to finish
				if (IntPtr.Zero == msg.WParam && IntPtr.Zero != msg.LParam)
				{
					return;
				}
				break;
			case 0x20: /*WM_SETCURSOR*/
				// Bring forward panel if window gets the focus/touch event.
				// This is a workaround to make a dialog box modal from non modal console.
				if (!Console.Shared.AppInfo.DesignMode && !IsModal && MainFrame != null)
				{
					if (MainFrame.IsLayoutFloating(this))
					{
						// get the mouse message from lparam
						uint nRelMouseCapture = (uint)(int)msg.LParam >> 16;
							
						// 0x201 - button CLICK mouse messages
						if (WndMessage.WM_LBUTTONDOWN == nRelMouseCapture)
						{
							// check whether the main form is modal
							PropertyInfo property = MainFrame.GetType().GetProperty("IsModal");
							
							// check if the mainframe is modal forma
							if (property != null)
							{
								bool? bIsModalForm = property.GetValue(MainFrame) as bool?;
								
								// this is modal form
								if (bIsModalForm.HasValue && bIsModalForm.Value)
								{
									if (MainFrame is Form)
									{
										MethodInfo method = MainFrame.GetType().GetMethod("FlashWindow");
										// call focus method in main form
										if (null != method)
											method.Invoke(MainFrame, null);
									}
								}
							}
						}
					}
				}
				break;

			}
			base.WndProc(ref msg);
		}

		private void LayoutForm_Deactivate(object sender, EventArgs e)
		{
			// at the time this fires the controls active at the time the form is activated, but when
			// focus is actually switched from either floating non-mdi, or a child mdi form the panel
			// will have already been deactivated, so compensate
			if (IsMdiChild)
				SendPanelMessage("deactivated");
		}

		private void LayoutForm_Activated(object sender, EventArgs e)
		{
			SendPanelMessage("activated");
		}

		private void menuNewPanel_ItemClick(object sender, ItemClickEventArgs e)
		{
			// add a new panel to the layout
			Point ptTracking;
			// _ptPaste is in client coordinates; without it, the new panel goes at the cursor.
			if (_ptPaste != null)
				ptTracking = PointToScreen((Point)_ptPaste);
			else
				ptTracking = System.Windows.Forms.Cursor.Position;
			var Panels = AddPanel(ptTracking);
			if (Panels == null || Panels.Count == 0)
				return;

			// add new panel to undo manager and tell parent about it
			MainFrame?.UndoManager?.BatchBegin(false);
			foreach (var panel in Panels)
			{
				MainFrame.OnPanelAdded(panel.Panel);
				// Only procide undo in Design Mode
				if (Console.Shared.AppInfo.DesignMode)
					MainFrame.UndoManager?.Add(new UndoPanelAddRemove(this, panel, false));
			}
			MainFrame?.UndoManager?.BatchEnd();

			EnableMenuItems();
			Focus();
		}

		private void LayoutForm_Shown(object sender, EventArgs e)
		{
			// reset autoscroll position to top/left
			AutoScrollPosition = new Point(0, 0);
		}

		public void DoDockChanged()
		{
			foreach (var panel in Panels)
			{
				panel.DoDockChanged();

				// A panel without a handle is shown once and then hidden again unless invisible
				// panels are shown.
				if (!panel.IsHandleCreated)
				{
					// need this for snap tab charting, but not everywhere as this messes up true background panels
					panel.Visible = true;
					if (!ShowInvisiblePanels)
						panel.Visible = ShowInvisiblePanels;
				}
			}
		}

		private void menuSaveAsTemplate_ItemClick(object sender, ItemClickEventArgs args)
		{
			var cf = _TargetPanel;
			if (cf == null)
				return;

			var dlg = new SaveFileDialog();
			dlg.OverwritePrompt = true;
			dlg.AddExtension = true;
			dlg.Filter = Resources.SaveAsTemplate_Filter;
			var s = INI.Read("DefaultTemplatePanelFolderPath", "", "");
			var dir = PanelHelper.GetPanelsPath();
			// check initial directory
			if (!string.IsNullOrEmpty(s))
			{
				// use the Panels folder below the support or execute directory
				var supportdir = INI.Read("dummy", "$SUPPORTDIR", "");
				var exedir = INI.Read("dummy", "$EXECUTEDIR", "");
				// Only the support or execute folder maps to its Panels subfolder; any other
				// configured path uses the default panels path.
				if (s.Equals(supportdir) || s.Equals(exedir))
					dir = Path.Combine(s, "Panels");
			}
			dlg.InitialDirectory = dir;
			if (!Directory.Exists(dlg.InitialDirectory))
				Directory.CreateDirectory(dlg.InitialDirectory);
			if (DialogResult.OK != dlg.ShowDialog())
				return;

			// write XML to file
			var xmlDocument = new XmlDocument();
			// With a selection, the root is Panels with one Panel per selected panel; otherwise it
			// is a single Panel for the target.
			var xmlParent = SelectedPanels.Count > 0 ? xmlDocument.CreateElement("Panels") : null;
			if (xmlParent != null)
			{
				// save selected panels in a file
				foreach (var selected in SelectedPanels)
				{
					var xmlPanel = xmlDocument.CreateElement("Panel");
					SavePanelToXml(xmlPanel, selected);
					xmlParent.AppendChild(xmlPanel);
				}
				xmlDocument.AppendChild(xmlParent);
			}
			else
			{
				var xmlPanel = xmlDocument.CreateElement("Panel");
				SavePanelToXml(xmlPanel, cf);
				xmlDocument.AppendChild(xmlPanel);
			}

			try
			{
				xmlDocument.Save(dlg.FileName);
				OnSaveAsTemplate(dlg.FileName);
			}
			catch (Exception) { }
		}

		private void menuDuplicate_ItemClick(object sender, ItemClickEventArgs e)
		{
			// get form to duplicate
			var Layout = e.Item.Tag as Console.LayoutForm;
			MainFrame.DuplicatePanel(Layout, _TargetPanel, _TargetPanel.Bounds, _TargetPanel.DisplayName);
		}

		private void menuMoveZOrder_ItemClick(object sender, ItemClickEventArgs e)
		{
			var MoveToTop = menuMoveToTop == e.Item || menuMoveConnectorToTop == e.Item;

			MainFrame?.UndoManager?.BatchBegin(false);

			// move panels
			foreach (var panel in SelectedPanels)
				MovePanel(MoveToTop, panel);
			
			// move connecters
			var selected = new List<ConnectorDraw.CDItem>();
			this.GetSelectedConnectors(selected);
			foreach (var item in selected)
				MoveConnector(MoveToTop, item);

			MainFrame?.UndoManager?.BatchEnd();

			// redraw connectors if conectors are moved
			if (selected.Count > 0) Invalidate();
		}

		private void MoveConnector(bool MoveToTop, ConnectorDraw.CDItem item)
		{
			// Extreme weights push the connector to the top or bottom. The previous weight is kept
			// for undo.
			const int toTop = int.MaxValue;
			const int toBottom = int.MinValue;
			var weight = MoveToTop ? toTop : toBottom;
			var originalWeight = Connectors.MoveItem(item, weight);

			// add to undo list
			MainFrame?.UndoManager?.Add(new UndoMoveConnector(Connectors, item, originalWeight, weight));
		}

		public void MovePanel(bool Top, ChildForm p)
		{
			if (p == null)
				return;

			var current = Controls.GetChildIndex(p);
			// Child index 0 is the front of the WinForms z-order. Panels keeps the opposite order,
			// with the topmost panel at the end.
			var index = Top ? 0 : Controls.Count - 1;
			if (current != index)
			{
				Controls.SetChildIndex(p, index);

				Panels.Remove(p);
				if (Top)
					Panels.Add(p);
				else
					Panels.Insert(0, p);

				IsDirty = true;

				// Records the new and old child index so the z-order change can be undone.
				if (MainFrame.UndoManager != null)
					MainFrame.UndoManager.Add(new UndoPanelMoveFrontBack(p, index, current));
			}
		}

		private DialogResult MessageBox(string Msg, MessageBoxButtons btns = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
		{
			return DevExpress.XtraEditors.XtraMessageBox.Show(Msg, MainFrame.MessageBoxTitle, btns, icon);
		}

		private void LayoutForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only user-initiated closes are checked or prompted; other close reasons close
			// without saving.
			if (e.CloseReason == CloseReason.UserClosing )
			{
				// CAP-16271: Can't close panel, if it's a panel as an applicaiton (bLoadOnStart is true).
				if ( LoadOnStartup && !OpenedByMessage && !SecurityHelper.CheckMenu("AP: Manage Layouts", true, null, false) )
				{
					e.Cancel = true;
					return;
				}

				if (IsDirty)
				{
					var r = 
						SkipCloseMessage ? DialogResult.No : MessageBox(Resources.LayoutCloseWarning, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (DialogResult.Cancel == r)
					{
						e.Cancel = true;
						return;
					}
					
					if (DialogResult.Yes == r)
					{
						// if panel is not saved, FileName is the defualt name not displayed in the window title. These are in same context but FileName is saved layout name.
						var bSaveToLayout = true;
						if (string.IsNullOrEmpty(FileName))
						{
							var Dlg = new SaveFileDialog();
							// prompt for file name
							var Path = NameToFilePath(false, GetDefaultFileName());
							Dlg.InitialDirectory = System.IO.Path.GetDirectoryName(Path);
							// Repeats until the name stays in the initial folder and isn't
							// external. Cancel aborts the close.
							while (true)
							{
								Dlg.FileName = System.IO.Path.GetFileName(Path);
								if (DialogResult.OK != Dlg.ShowDialog())
								{
									e.Cancel = true;
									return;
								}
								if (Dlg.InitialDirectory != System.IO.Path.GetDirectoryName(Dlg.FileName))
									MessageBox(Resources.LayoutCantChangeSaveDirectory);
								else if (IsExternalFilePath(NameToFilePath(true, System.IO.Path.GetFileNameWithoutExtension(Dlg.FileName))))
									MessageBox(Resources.LayoutNameExternal);
								else
									break;
							}
							FileName = System.IO.Path.GetFileNameWithoutExtension(Dlg.FileName);
							// A newly named layout is saved with bSaveToLayout false.
							bSaveToLayout = false;
						}
						if (!Save(bSaveToLayout))
							e.Cancel = true;
					}
				}
			}
		}

		private void LayoutForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// tell adapter about closed form
			if (MainFrame != null)

			{
				bool bOnStartup = false;
				// obj.LoadOnStartup is same as OpenOnStartup in layout file.
				// However, the ID Detail panel's LoadOnStartup is not true even already opened at start.
				if (IsDirty && !OpenedByMessage)
				{
					// If the panel already saved, still count as OpenedOnStartup to save as layout.
					bOnStartup = true;
				}
				else if (e.CloseReason == CloseReason.UserClosing && LoadOnStartup)
				{
					bOnStartup = true;
				}
				
				MainFrame.LayoutClosed(this, bOnStartup);
				if (Connectors != null)
					Connectors.Clear();
			}
		}

		// Fired when any panel property is changed
		void Panel_Changed(object sender, EventArgs e)
		{
			// Adding ChildForm.cs object raises the changed event to Layout Form directlly, otherwise
			//   it is a panel instance and require cast ConsolePanelbase class to access PanelLocation and PanelSize props
			var panel = PanelHelper.GetPanelUserControl(sender as ChildForm) as UserControl;
			// IsDirty is set even when the sender isn't a ConsolePanelBase.
			if (panel is ConsolePanelBase cb)
			{
				cb.NotifyPropertyChanged("PanelLocation");
				cb.NotifyPropertyChanged("PanelSize");
			}

			IsDirty = true;
		}
	}
}

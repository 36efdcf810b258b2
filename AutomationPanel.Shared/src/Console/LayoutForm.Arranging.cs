using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using System.Xml;
#if NET5_0_OR_GREATER
using Microsoft.Data.SqlClient;
#else
using System.Data.SqlClient;
#endif
using Console.Shared;
using static Console.Shared.INI;
using static Console.Shared.NativeMethods;
using static Console.Shared.Utility;
using static System.Resources.ResXFileRef;
using STARTUPINFO = Console.Shared.NativeMethods.STARTUPINFO;

namespace Console
{
	public partial class LayoutForm : DevExpress.XtraEditors.XtraForm, Console.Shared.IXmlNodeSerialize, Console.Shared.ICircuitSelect, Console.Shared.IPermissionProvider, Console.Shared.IConsolePanel
	{
		private void AlignPanels(int mode)
		{
			if (_TargetPanel == null) return;
			PanelMoveResizeBegin(null);
			int siz;

			foreach (ChildForm panel in SelectedPanels) {
				if (panel != _TargetPanel) {
					if (mode == ALIGN_LEFT) {
						siz = panel.Width;
						panel.Left = _TargetPanel.Left;
						panel.Width = siz;
					} else if (mode == ALIGN_RIGHT) {
						siz = panel.Width;
						panel.Left = _TargetPanel.Right - siz;
						panel.Width = siz;
					} else if (mode == ALIGN_TOP) {
						siz = panel.Height;
						panel.Top = _TargetPanel.Top;
						panel.Height = siz;
					} else if (mode == ALIGN_BOTTOM) {
						siz = panel.Height;
						panel.Top = _TargetPanel.Bottom - siz;
						panel.Height = siz;
					} else if (mode == ALIGN_HORZ_CENTER) {
						siz = panel.Height;
						panel.Top = _TargetPanel.Top + (_TargetPanel.Height / 2) - (siz / 2);
						panel.Height = siz;
					} else if (mode == ALIGN_VERT_CENTER) {
						siz = panel.Width;
						panel.Left = _TargetPanel.Left + (_TargetPanel.Width / 2) - (siz / 2);
						panel.Width = siz;
					}
				}
			}
			IsDirty = true;
			PanelMoveResizeEnd();
		}

		private void MakeSameSize(int mode)
		{
			if(SelectedPanels.Count < 2) {
				return;
			}
			if (_TargetPanel==null)
            {
				return;
			}
			PanelMoveResizeBegin(null);
			foreach (ChildForm panel in SelectedPanels) {
				if (panel != _TargetPanel) {
						
					if (mode == SAME_SIZE_BOTH || mode == SAME_SIZE_WIDTH) {
						panel.Width = _TargetPanel.Width;
					}

					if (mode == SAME_SIZE_BOTH || mode == SAME_SIZE_HEIGHT) {
						panel.Height = _TargetPanel.Height;
					}
				}
			}
			IsDirty = true;
			PanelMoveResizeEnd();
		}

		private void menuMakeSameSizeWidth_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MakeSameSize(SAME_SIZE_WIDTH);
		}

		private void menuMakeSameSizeHeight_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MakeSameSize(SAME_SIZE_HEIGHT);
		}

		private void menuMakeSameSizeBoth_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MakeSameSize(SAME_SIZE_BOTH);
		}

		private void menuSpaceEvenlyAcross_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			SpaceEvenly(SPACE_EVENLY_ACROSS);
		}

		private void menuSpaceEvenlyDown_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			SpaceEvenly(SPACE_EVENLY_DOWN);
		}

		private void SpaceEvenly(int mode)
		{
			if (SelectedPanels.Count < 3) 
				return;
			int x1 = -1, x2 = -1, y1 = -1, y2 = -1, wid = 0, hig = 0;	// find bounding rectangle
			foreach (ChildForm cf in SelectedPanels) {
				if (x1 == -1 || x1 > cf.Left)
					x1 = cf.Left;
				if (x2 == -1 || x2 < cf.Right)
					x2 = cf.Right;
				if (y1 == -1 || y1 > cf.Top)
					y1 = cf.Top;
				if (y2 == -1 || y2 < cf.Bottom)
					y2 = cf.Bottom;
				wid += cf.Width;
				hig += cf.Height;
			}
			PanelMoveResizeBegin(null);
			if (mode == SPACE_EVENLY_ACROSS) {
				List<ChildForm> lcf = SelectedPanels.OrderBy(x => x.Left).ToList();
				int inc = Math.Max(Convert.ToInt32(Convert.ToDouble(x2 - x1 - wid) / Convert.ToDouble(lcf.Count - 1)), 0);
				int left = lcf[0].Right;
				for (int j = 1; j < lcf.Count; ++j) {
					Rectangle rc = new Rectangle();
					rc.Location = lcf[j].Location;
					rc.Width = lcf[j].Width;
					rc.Height = lcf[j].Height;
					rc.Offset(DisplayRectangle.Location);

					lcf[j].Left = left + inc;
					lcf[j].Width = rc.Width;

					left = lcf[j].Right;
				}
			} else if (mode == SPACE_EVENLY_DOWN) {
				List<ChildForm> lcf = SelectedPanels.OrderBy(x => x.Top).ToList();
				int inc = Math.Max(Convert.ToInt32(Convert.ToDouble(y2 - y1 - hig) / Convert.ToDouble(lcf.Count - 1)), 0);
				int top = lcf[0].Bottom;
				for (int j = 1; j < lcf.Count; ++j) {
					Rectangle rc = new Rectangle();
					rc.Location = lcf[j].Location;
					rc.Width = lcf[j].Width;
					rc.Height = lcf[j].Height;
					rc.Offset(DisplayRectangle.Location);

					lcf[j].Top = top + inc;
					lcf[j].Height = rc.Height;

					top = lcf[j].Bottom;
				}
			}
			IsDirty = true;
			PanelMoveResizeEnd();
		}

        public void RestoreZOrder()
        {
			foreach (ChildForm panel in Panels) {
				panel.BringToFront();
			}
		}
		protected string PanelTemplatePath
		{
			get
			{
				return _PanelTemplatePath;
			}
			set
			{
				_PanelTemplatePath = value;
				barSubItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				menuDuplicate.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				menuSavePanelTemplate.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				menuSaveAsTemplate.Caption = Console.Shared.Resources.MENU_PANEL_TEMPLATE_SAVE_AS;
				this.Text = System.IO.Path.GetFileNameWithoutExtension(_PanelTemplatePath);
			}
		}
		public bool IsHostingPanelTemplate
		{
			get
			{
				return !string.IsNullOrEmpty(_PanelTemplatePath);
			}
		}

		public bool CanModifyTemplate
		{
			get
			{
				return IsHostingPanelTemplate && Shared.SecurityHelper.CheckMenu("AP: Modify Panel Properties", true, null, false);
			}
		}
		private bool SavePanelTemplate(string sPanelTemplatePath)
		{
			bool ret = true;
			try {
				XmlDocument file = new XmlDocument();
				file.LoadXml("<Panels/>");
				XmlNode panelsElement = file.SelectSingleNode("Panels");
				XmlElement panelElement = file.CreateElement("Panel");
				ChildForm parent = base.Controls[0] as ChildForm;
				if (parent != null) {
					SavePanelToXml(panelElement, parent);
				}
				panelsElement.AppendChild(panelElement);

				file.Save(sPanelTemplatePath);
			}catch {
				ret = false;
			}
			return ret;
		}
		private void menuSavePanelTemplate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!SavePanelTemplate(_PanelTemplatePath))
				MessageBox("Unable to save panel template: " + _PanelTemplatePath, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		protected virtual void OnSaveAsTemplate(string sFilePath)
		{

		}
		public static bool CanAddPanel(string strPanelType, bool Precheck, Console.IMessageBox mb)
		{
			Type tPanel = null;
			string strPanelCaption = "";
			bool _ALLOW_MULTIPLE = false;
			int _MAX_INSTANCES = Int32.MaxValue;

			if (!PanelItem.GetPanelTypeInfo(strPanelType, ref tPanel, ref strPanelCaption, ref _ALLOW_MULTIPLE, ref _MAX_INSTANCES)) {
				return false;
			}

			int comma = strPanelType.IndexOf(",");
			if (comma != -1) {
				strPanelType = strPanelType.Substring(0, comma);
			}
			if (_ALLOW_MULTIPLE) {
				if (strPanelType == "Console.ScheduleViewerPanel") {
					if (Shared.INI.IsSolutionBcTS()|| Shared.INI.IsSolutionPackOrModule()){ 
						return true; }

                }

				IntPtr hwndExisting = SingleInstance.Open(strPanelType);
				if (IntPtr.Zero == hwndExisting) {
					if (mb != null) {
						string msg = string.Format(Shared.Resources.PANEL_ALREADY_EXIST, strPanelCaption);
						mb.MessageBox(msg);
					}
					return false;
				} else {
					if (!Precheck)
						_SingleInstances.Add(strPanelType, hwndExisting);
					else {
						if (IntPtr.Zero != hwndExisting)
							SingleInstance.Close(hwndExisting);
					}
				}
			}
			return true;
		}

		private static Dictionary<String, PanelLoad> _PanelLoad = new Dictionary<string, PanelLoad>(StringComparer.OrdinalIgnoreCase);
		public class PanelLoad
		{
			public string Name;
			public int Count;
			public long Time;
		}

		public class  UndoAddRemoveConnection : Console.Shared.IUndoItem {
			private ConnectorDraw cd;
			ConnectorDraw.CDPoint Child;
			ConnectorDraw.CDMasterPoint OldConnection;
			ConnectorDraw.CDMasterPoint NewConnection;
			public UndoAddRemoveConnection(ConnectorDraw cd, ConnectorDraw.CDChildPoint Child, ConnectorDraw.CDMasterPoint OldConnection, ConnectorDraw.CDMasterPoint NewConnection) {
				this.cd = cd;
				this.Child = Child;
				this.OldConnection = OldConnection;
				this.NewConnection = NewConnection;
			}

			public bool UndoRedo(bool Undo)
			{
				ConnectorDraw.CDMasterPoint dest = Undo ? OldConnection : NewConnection;
				ConnectorDraw.CDMasterPoint src = Undo ? NewConnection : OldConnection;
				if (src != null)
					src.RemoveConnection(Child);
				if (dest != null)
					dest.AddConnection(cd, Child, true);
				return true;
			}
		}

		public class UndoAddRemoveConnectors : IUndoItem
		{
			bool Add;
			LayoutForm lf;
			IEnumerable<ConnectorDraw.CDItem> items;
			List<KeyValuePair<ConnectorDraw.CDMasterPoint, ConnectorDraw.CDChildPoint>> connections;
			public UndoAddRemoveConnectors(bool Add, LayoutForm lf, ConnectorDraw.CDItem item) : this(Add, lf, new[] { item }) { }
			public UndoAddRemoveConnectors(bool Add, LayoutForm lf, IEnumerable<ConnectorDraw.CDItem> items)
			{
				this.Add = Add;  this.lf = lf;  this.items = items;
				foreach (ConnectorDraw.CDItem item in this.items) {
					var list = item as IEnumerable<ConnectorDraw.CDPoint>;
					if (list != null) {
						foreach (var p1 in list) {
							ConnectorDraw.CDChildPoint Child = p1 as ConnectorDraw.CDChildPoint;
							if (Child != null && Child.Master != null) {
								if (connections == null) {
									connections = new List<KeyValuePair<ConnectorDraw.CDMasterPoint, ConnectorDraw.CDChildPoint>>();
								}
								var conn = new KeyValuePair<ConnectorDraw.CDMasterPoint, ConnectorDraw.CDChildPoint>(Child.Master, Child);
								if (!connections.Contains(conn))
									connections.Add(conn);
							}
						}
					}
				}
			}
			public bool UndoRedo(bool Undo)
			{
				if ((Undo && !Add) || (!Undo && Add)) {	// undo-remove or add-undo
					foreach (ConnectorDraw.CDItem item in items) {
						lf.Connectors.AddItem(item);
						lf.MainFrame.OnPanelAdded(item);
					}
					if (connections != null)
						// add connections after item is added, so the cascdae and refresh events will be fired.
						foreach (var p1 in connections)
							p1.Key.AddConnection(lf.Connectors, p1.Value, true);
				} else {
					foreach (ConnectorDraw.CDItem item in items) {
						lf.Connectors.RemoveItem(item);
						lf.MainFrame.OnPanelRemoved(item);
					}
					if (connections != null)
						// remove connection before items are removed, so no double convert ...
						foreach (var p1 in connections)
							p1.Key.RemoveConnection(p1.Value);
				}
				lf.Invalidate();
				return true;
			}
		}

		public class UndoMoveConnectors : IUndoItem {
			private ConnectorDraw cd;
			ConnectorDraw.DragHandler Drag;
			int X { get { return Drag.Prev.X - Drag.Start.X; } }
			int Y { get { return Drag.Prev.Y - Drag.Start.Y; } }

			public UndoMoveConnectors(ConnectorDraw cd, ConnectorDraw.DragHandler Drag)
			{
				this.cd = cd;
				this.Drag = Drag;
			}
			public bool UndoRedo(bool Undo)
			{
				int x = Undo ? -X : X;
				int y = Undo ? -Y : Y;

				if (!Undo) {
					if (Drag.RemovedConnections != null) {
						foreach (var p1 in Drag.RemovedConnections)
							p1.Key.RemoveConnection(p1.Value);
					}
				} else {
					if (Drag.AddedConnection != null) {
						// survice a circular reference re-connection, pull the item out of the connector before move back
						// otherwise the formula will pull the item along the way of the re-drop operation, producing a
						// weird result.  Just remove it before the undo operation for the eff ...
						Drag.AddedConnection.RemoveConnection(Drag.Items[0]);
					}
				}
				// move all items (redo/undo)
				foreach (ConnectorDraw.CDItem item in Drag.Items) {
					// deal with connection command under the cover ...
					item.Move(Drag, x, y);
				}
				// control the re-creating connection after undo
				if (Undo) {
					if (Drag.RemovedConnections != null) {
						foreach (var p1 in Drag.RemovedConnections)
							p1.Key.AddConnection(cd, p1.Value, true);
					}
				} else {
					if (Drag.AddedConnection != null) {
						Drag.AddedConnection.AddConnection(cd, Drag.Items[0], true);
					}
				}
				cd.Control.Invalidate();
				return true;
			}
		}
		private class UndoMoveConnector : IUndoItem
		{
			ConnectorDraw cd;
			ConnectorDraw.CDItem item;
			int OldIndex, NewIndex;
			public UndoMoveConnector(ConnectorDraw cd, ConnectorDraw.CDItem item, int OldIndex, int NewIndex)
			{
				this.cd = cd;
				this.item = item;
				this.OldIndex	= OldIndex;
				this.NewIndex	= NewIndex;
			}
			public bool UndoRedo(bool Undo)
			{
				if (Undo)
					cd.MoveItem(item, OldIndex);
				else
					cd.MoveItem(item, NewIndex);
				cd.Control.Invalidate();
				return true;
			}
		}

		public class UndoPanelMoveResize : IUndoItem {
			private ChildForm _cfPanel;
			private Rectangle _rcOld, _rcNew;
			public UndoPanelMoveResize(ChildForm cfPanel, Rectangle rcOld) {
				_cfPanel = cfPanel;
				_rcNew = cfPanel.Bounds;
				_rcNew.Offset(-_cfPanel.ParentLayout.DisplayRectangle.X, -_cfPanel.ParentLayout.DisplayRectangle.Y);
				_rcOld = rcOld;
				_rcOld.Offset(-_cfPanel.ParentLayout.DisplayRectangle.X, -_cfPanel.ParentLayout.DisplayRectangle.Y);
			}

			bool IUndoItem.UndoRedo(bool Undo)
			{
				Rectangle rcOld = _rcOld;
				rcOld.Offset(_cfPanel.ParentLayout.DisplayRectangle.X, _cfPanel.ParentLayout.DisplayRectangle.Y);
				Rectangle rcNew = _rcNew;
				rcNew.Offset(_cfPanel.ParentLayout.DisplayRectangle.X, _cfPanel.ParentLayout.DisplayRectangle.Y);
				_cfPanel.Bounds = Undo ? rcOld : rcNew;
				return true;
			}
		}
		public class UndoPanelMoveFrontBack : IUndoItem
		{
			ChildForm _cfPanel;
			int _idxNew, _idxOld;
			public UndoPanelMoveFrontBack(ChildForm cfPanel, int idxNew, int idxOld)
			{
				_cfPanel = cfPanel;
				_idxNew = idxNew;
				_idxOld = idxOld;
			}
			bool IUndoItem.UndoRedo(bool Undo)
			{
				if (Undo) {
					_cfPanel.ParentLayout.Panels.Remove(_cfPanel);
					int idxIns = _cfPanel.ParentLayout.Panels.Count - _idxOld;
					if (_idxOld < 0)
						_idxOld = 0;
					if (idxIns > _cfPanel.ParentLayout.Panels.Count)
						idxIns = _cfPanel.ParentLayout.Panels.Count;
					else if (idxIns < 0)
						idxIns = 0;
					_cfPanel.ParentLayout.Panels.Insert(idxIns, _cfPanel);
					_cfPanel.ParentLayout.Controls.SetChildIndex(_cfPanel, _idxOld);
				}
				else {
					_cfPanel.ParentLayout.Panels.Remove(_cfPanel);
					if (_idxNew == 0)	// add to end
						_cfPanel.ParentLayout.Panels.Add(_cfPanel);
					else	// add to start ...
						_cfPanel.ParentLayout.Panels.Insert(0, _cfPanel);
					_cfPanel.ParentLayout.Controls.SetChildIndex(_cfPanel, _idxNew);
				}
				return true;
			}
		}
		private partial class UndoPanelAddRemove : IUndoItem {
			private LayoutForm _lf;
			private ChildForm _cfPanel;
			private bool _bRemove;
			private int _index;
			public UndoPanelAddRemove(LayoutForm lf, ChildForm cfPanel, bool bRemove) {
				_lf = lf;
				_bRemove = bRemove;
				_cfPanel = cfPanel;
				_index = lf.Controls.GetChildIndex(cfPanel);
			}
		}
		public void OnShowHideGroup(string sMsg)
		{
			String[] vsCmd = sMsg.Split(new char[] { ';' });
			if (vsCmd.Length < 2)
				return;
			bool Show = vsCmd[0].Equals("$SHOWGROUP", StringComparison.OrdinalIgnoreCase);
			string GroupID = vsCmd[1];
			if (string.IsNullOrEmpty(GroupID))
				return;
			foreach (ChildForm cf in Panels) {
				ConsolePanelBase parent = cf.Panel as ConsolePanelBase;
				if (parent != null && GroupID.Equals(parent.GroupID, StringComparison.OrdinalIgnoreCase))
					if (cf.IsHandleCreated)
						cf.Visible = Show;
			}
			if (Connectors != null) {
				foreach (ConnectorDraw.CDItem item in Connectors.Items) {
					ConnectorDraw.ICDItem2 item2 = item as ConnectorDraw.ICDItem2;
					if (item2 != null) {
						if (GroupID.Equals(item2.GroupID, StringComparison.OrdinalIgnoreCase))
							item2.Visible = Show;
					}
				}
			}
		}
		public List<Object> GetGroup(ChildForm cf)
		{
			List<Object> lGroup = new List<object>();
			ConsolePanelBase cpb = cf.Panel as ConsolePanelBase;
			string GroupID = cpb != null ? cpb.GroupID : "";
			if (!string.IsNullOrEmpty(GroupID)) {
				foreach (ChildForm cf2 in Panels) {
					ConsolePanelBase cpb2 = cf2.Panel as ConsolePanelBase;
					if (cpb2 != null && cpb2.GroupID.Equals(GroupID, StringComparison.OrdinalIgnoreCase))
						lGroup.Add(cpb2);
				}
				if (Connectors != null) {
					foreach (ConnectorDraw.CDItem item in Connectors.Items) {
						ConnectorDraw.ICDItem2 item2 = item as ConnectorDraw.ICDItem2;
						if (item2 != null) {
							if (GroupID.Equals(item2.GroupID, StringComparison.OrdinalIgnoreCase))
								lGroup.Add(item);
						}
					}
				}
			}
			return lGroup;
		}
		public static Size? LayoutPreviewLargeSize {
			get {
				if (_LayoutPreviewLargeSizeText == null) {
					_LayoutPreviewLargeSizeText = INI.Read("LayoutPreviewLargeSize", "800,600", "").Trim();
					if (string.IsNullOrEmpty(_LayoutPreviewLargeSizeText))
						_LayoutPreviewLargeSize = null;
					else {
						Size s = new Size(800, 600);
						try {
							int comma = _LayoutPreviewLargeSizeText.IndexOf(',');
							int w = int.Parse(_LayoutPreviewLargeSizeText.Substring(0, comma));
							int h = int.Parse(_LayoutPreviewLargeSizeText.Substring(comma + 1));
							s.Width = w;
							s.Height = h;
						} catch (Exception) {
						}
						_LayoutPreviewLargeSize = s;
					}
				}
				return _LayoutPreviewLargeSize;
			}
			set {
				_LayoutPreviewLargeSize = value;
				if (!_LayoutPreviewLargeSize.HasValue)
					_LayoutPreviewLargeSizeText = null;
			}
		}
		static string __ExternalFolder = null;
		static string _LayoutPreviewLargeSizeText = null;
		static Size? _LayoutPreviewLargeSize = null;
		public bool SaveThumbnail(string FilePath, ref System.Drawing.Image _Preview)
		{
			bool ret = false;

			// strip out vertical and horizontal scroll bars if I have to ...
			bool StripScroll = this.PreferredSize.Width > this.Width || this.PreferredSize.Height > this.Height;

			Form parentMdi = MdiParent;
			Rectangle _Bounds = Bounds;
			Control parent = null;
			bool _AutoSize = false;
			int _idx = -1;
			bool _snap = false;
			bool _showinvisible = false;

			if (StripScroll) {
				parent = this.Parent;	// MDI child, MDI container, or docking fill-in panel ...
				if (parent != null)
					_idx = parent.Controls.GetChildIndex(this);
				_AutoSize = this.AutoSize;
				_snap = ShowSnapGrid;
				_showinvisible = ShowInvisiblePanels;	// 13.2.1
				if (parent != null)
					SetRedraw.Suspend(parent);
				Panel panel = new Panel();
				panel.AutoSize = true;	// 8.9.4
				this.AutoSize = true;
				ShowSnapGrid = false;
				ShowInvisiblePanels = false;	// 13.2.1
				if (parentMdi != null) {
					parentMdi.RemoveOwnedForm(this);
					Visible = false; DestroyHandle(); MdiParent = null; TopLevel = false;	// Mono adds no form that has an MDI parent to a panel; no window to recreate (Mono shows a recreated form's window, hidden or not)
				}
				panel.Controls.Add(this);
			}
			int imgCount = 1;
			Size? sizePrev = LayoutPreviewLargeSize;	// 9.4.3
			bool bDefaultLargeSize = false;
			if (sizePrev != null) {
				bDefaultLargeSize = sizePrev.Value.Width <= 0 || sizePrev.Value.Height <= 0;
				imgCount++;
			}
			for (int i = 0; i < Panels.Count; ++i)
				this.Controls.SetChildIndex(Panels[i], i);
			for (int imgLoop = 0; imgLoop < imgCount; ++imgLoop) {
				string suffix = "layout.png";
				int sizAct, sizAct2;
				int sizPrev = 159, sizPrev2 = 79;
				bool master = imgLoop == 0;
				if (!master) {	// LargeSize mod size
					suffix = "layout.large.png";
					sizAct = this.Width;
					sizAct2 = this.Height;
					sizPrev = bDefaultLargeSize ? sizAct : sizePrev.Value.Width;
					sizPrev2 = bDefaultLargeSize ? sizAct2 : sizePrev.Value.Height;
				}
				string _LayoutPreviewPath = INI.FixPath(Path.ChangeExtension(FilePath, suffix));
				try {
					Bitmap bmpActual = new Bitmap(this.Width, this.Height);
					this.DrawToBitmap(bmpActual, new Rectangle(0, 0, this.Width, this.Height));
					if (master) {
						if (_Preview != null)
							_Preview.Dispose();
						_Preview = null;
					}
					Image _tmpPtrLayoutPreview = new Bitmap(bmpActual, sizPrev, sizPrev2);
					_tmpPtrLayoutPreview.Save(_LayoutPreviewPath, System.Drawing.Imaging.ImageFormat.Png);	//9.3.1
					if (master)
						_Preview = _tmpPtrLayoutPreview;
					ret = true;
				} catch (Exception) {
				}
			}
			// resume bottom stacking after import
			for (int i = 0; i < Panels.Count; ++i)
				this.Controls.SetChildIndex(Panels[i], Panels.Count - i);
			if (StripScroll) {
				// restore autosize state
				this.AutoSize = _AutoSize;
				ShowSnapGrid = _snap;
				ShowInvisiblePanels = _showinvisible;	// 13.2.1
				if (parentMdi != null) {
					Parent.Controls.Remove(this);	// overload I checked up.
					MdiParent = parentMdi; Visible = true;
				} else if (parent != null) // get back original panel ...
					parent.Controls.Add(this);	// 9.3.1
				Bounds = _Bounds;
				if (parent != null) {
					parent.Controls.SetChildIndex(this, _idx);	// 9.3.1
					SetRedraw.Resume(parent);
				}
			}
			return ret;
		}

		void ShowHideScratchPad(bool show)
		{
			if ((scratch == null) || (scratch.IsDisposed)) {
				scratch = new DlgLayoutScratchpad();
				scratch.StartPosition = FormStartPosition.CenterScreen;
				string supportDirName = System.IO.Path.GetFileName(INI.Read("", "$SUPPORTDIR", "").TrimEnd('\\'));
				scratch.Text += " - [" + supportDirName + "]";
			}
			if (show) {
				scratch.Show();
				scratch.Focus();
			} else {
				scratch.Hide();
			}
		}

		private void menuShowPanelBorder_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			BarCheckItem bci = e.Item as BarCheckItem;
			ShowPanelBorder = bci.Checked;
		}
		
		private void menuShowInvisiblePanels_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			BarCheckItem bci = e.Item as BarCheckItem;
			ShowInvisiblePanels = bci.Checked;
		}
		private void menuShowScratchpad_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ShowHideScratchPad(true);
		}


		/// <summary>What PastePanelsHelper's PanelOffsetToMouse hands to OffsetPasteLocation: the upper-left corner of what is pasted.</summary>
		private struct PasteOrigin { public Point ptUpperLeft; }

		private void OffsetPasteLocation(int x, int y, out Point NewLocation, ref PasteOrigin pasteInfo)
		{
			NewLocation = _ptPaste.HasValue ? _ptPaste.Value : _ptPasteDefault;
			NewLocation.X += x - pasteInfo.ptUpperLeft.X;
			NewLocation.Y += y - pasteInfo.ptUpperLeft.Y;
		}


		private static Dictionary<string, IntPtr> _SingleInstances = new Dictionary<String, IntPtr>(StringComparer.OrdinalIgnoreCase);
		public static void HandlePanelRemoved(Control uc)
		{
			string panelType = uc.GetType().AssemblyQualifiedName;
			int comma = panelType.IndexOf(',');
			if (comma >= 0)
				panelType = panelType.Substring(0, comma);
			if (_SingleInstances.ContainsKey(panelType)) {
				SingleInstance.Close(_SingleInstances[panelType]);
				_SingleInstances.Remove(panelType);
			}
		}
		private static DlgLayoutScratchpad scratch = null;
	}
}

/*
 * Handles the mapping form's grid interaction: dragging selected setting rows to the clipboard and
 * into drag-and-drop, arrow-key movement between master rows and their "Elements" detail views,
 * and row styling for connected and array-element rows. It also attaches handlers to detail views
 * when the grid creates them and detaches them when the grid removes them. m_mouseDownPoint is
 * shared state: MouseDown records it on a data row, MouseMove starts a drag once the pointer
 * leaves the system drag rectangle, and MouseUp or a finished drag resets it to Point.Empty. The
 * selection and focus helpers branch on multi-select versus single-select, and they call
 * GridView_FocusedRowChanged directly so that handler runs even without a grid event. The rest
 * syncs array PersistentValue edits, opens culture-specific help and terminates on dispose.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTab;
using static Model.Map;
using Model.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Model
{
	public partial class MappingForm : Form
	{
		/// <summary>
		/// Shows or hides the property pane (layoutControlItem4) together with its splitter, and
		/// keeps the menu check mark in step with the pane.
		/// </summary>
		private void ShowPropInfo(bool show)
		{
			if (show)
			{
				// The old visibility and half-width are read before anything changes. That way
				// layoutControlItem3 is narrowed only when the pane goes from hidden to shown. For
				// example, a width of 800 becomes 400, which leaves room for the pane.
				LayoutVisibility prop = layoutControlItem4.Visibility;
				int split = layoutControlItem3.Width / 2;
				splitterItem3.Visibility = LayoutVisibility.Always;
				layoutControlItem4.Visibility = LayoutVisibility.Always;
				if (prop == LayoutVisibility.Never)
				{
					layoutControlItem3.Width = split;
				}
			}
			else
			{
				splitterItem3.Visibility = LayoutVisibility.Never;
				layoutControlItem4.Visibility = LayoutVisibility.Never;
			}
			m_propInfoToolStripMenuItem.Checked = show;
		}

		private void menuExitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void MappingForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+F switches to the All tab and opens its find panel. F1 opens the help file.
			if (e.KeyCode == Keys.F && e.Control == true)
			{
				ShowAllPane(true);
				m_bottomXtraTabControl.SelectedTabPage = m_allTabPage;
				m_allGridView.ShowFindPanel();
			}
			else if (e.KeyCode == Keys.F1)
			{
				OpenHelp();
			}
		}

		/// <summary>
		/// Rewrites find text that starts with a core's first subsystem name into a "Model/" path.
		/// For example, with subsystem "Sys", the text Sys/a becomes
		/// "&lt;Resources.Name&gt;":"Model/a/", which limits the search to that column. Each branch
		/// returns after the first matching core, so at most one prefix is rewritten.
		/// </summary>
		private void m_allGridView_ColumnFilterChanged(object sender, EventArgs e)
		{
			GridView allGridView = sender as GridView;
			string val = allGridView.FindFilterText;
			foreach (var core in this.ModelCoreList.Values)
			{
				if (val.StartsWith(core.ModelBasicInfo.SubSysDataTable[0].Name + "/"))
				{
					val = val.Replace(core.ModelBasicInfo.SubSysDataTable[0].Name + "/", "Model/");
					if (!val.Contains('"'))
					{
						allGridView.FindFilterText = "\"" + Model.Properties.Resources.Name + "\":\"" + val + "/\"";
						return;
					}
					// Text that already holds quotes and contains spaces has each space joined as
					// +" " +. For example, a b becomes a +" " +b/.
					if (val.Contains(' '))
					{
						string[] splitVal = val.Split(' ');
						string newVal = string.Empty;
						for (int i = 0; i < splitVal.Length; ++i)
						{
							string equalVal = splitVal[i];
							newVal += equalVal;
							if (i < splitVal.Length - 1)
							{
								newVal += " +\" \" +";
							}
						}
						allGridView.FindFilterText = newVal + "/";
						return;
					}
					allGridView.FindFilterText = val + "/";
					return;
				}
			}
		}

		/// <summary>
		/// Finds the grid through the context menu's SourceControl. Only the first selected setting
		/// is used: its driver's core resolves the signal data row, and then the block path, which
		/// goes to the clipboard.
		/// </summary>
		private void OnCopyBlockPath(object sender, EventArgs e)
		{
			GridView gridView = (((ContextMenuStrip)((ToolStripMenuItem)sender).GetCurrentParent()).SourceControl as GridControl).FocusedView as GridView;
			try
			{
				List<SettingInfo> checkedList = GetSelectedSettingInfoList(gridView);
				if (checkedList != null && checkedList.Count > 0)
				{
					SettingInfo firstSignalInfo = checkedList.First();
					string text = String.Empty;
					Core curCore = this.ModelCoreList[firstSignalInfo.DriverName];
					DataRow signalDataRow = curCore.ModelBasicInfo.GetSignalParamDataRow(firstSignalInfo);
					text = curCore.ModelBasicInfo.GetBlockPath(signalDataRow);
					SendClipboard(text);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Tries Clear and SetText first. If that throws, for example because another process holds
		/// the clipboard, it falls back to SetDataObject with copy false, retrying 5 times 200 ms
		/// apart. A message box appears only if both attempts fail.
		/// </summary>
		private void SendClipboard(string text)
		{
			try
			{
				Clipboard.Clear();
				Clipboard.SetText(text,TextDataFormat.Text);
			}
			catch
			{
				try
				{
					Clipboard.SetDataObject(text,false,5,200);
				}
				catch
				{
					MessageBox.Show("Failed to send text to clipboard");
				}
			}
		}

		#region GridView - Mouse Event

		/// <summary>
		/// A left press on a data row records the start point for drag detection. Requiring
		/// positive X and Y keeps the recorded point from ever equalling Point.Empty, which
		/// MouseMove treats as "no drag pending". EnableFocus gets isMouseEvent true, so it leaves
		/// FocusedView to the grid.
		/// </summary>
		private void GridView_MouseDown(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				GridView gridView = sender as GridView;
				GridHitInfo hit = gridView.CalcHitInfo(e.Location);
				if (hit.InDataRow && e.X > 0 && e.Y > 0)
				{
					m_mouseDownPoint = new Point(e.X, e.Y);
				}
				EnableFocus(gridView, hit.RowHandle, true);
			}
			else
			{
				// Any other button cancels a pending drag.
				m_mouseDownPoint = Point.Empty;
			}
		}

		private void GridView_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_mouseDownPoint != Point.Empty)
			{
				// The rectangle is centred on the press point and sized by the system drag size.
				// Movement inside it is not yet a drag.
				Rectangle dragRect = new Rectangle(
				m_mouseDownPoint.X - (SystemInformation.DragSize.Width / 2),
				m_mouseDownPoint.Y - (SystemInformation.DragSize.Height / 2),
				SystemInformation.DragSize.Width,
				SystemInformation.DragSize.Height);
				try
				{
					if (!dragRect.Contains(e.X, e.Y))
					{
						// A read-only system cancels the drag entirely.
						if (MappingDialogHelper.GetSysReadonly() != false)
						{
							m_mouseDownPoint = Point.Empty;
							return;
						}

						GridView gv = sender as GridView;
						string dropText = string.Empty;

						// apply selecting row color at drag time in Singleselected mode for RowStyle event of grid
						gv.GetSelectedRows();

						// In a modeless dialog with the Apply function off and map-edit display
						// unchecked, dragging first maps the selected items. On success it
						// refreshes the property grid and both grids' bindings before DoProcess
						// runs.
						if (DialogMode == DialogModeEnum.Modeless &&
							m_funcManager.ApplyFunc == false &&
							m_displayMapEditToolStripMenuItem.Checked == false)
						{
							if (MapItems(gv, true))
							{
								ChangeButtonApplyEnable(true);
								UpdatePropertyGrid();

								ResetBindingSource(m_allGridControl, false);
								ResetBindingSource(m_holdingGridControl, false);

								DoProcess();
							}
						}

						// Builds the drop text from CustomerName, or from ChannelName when that is
						// empty, with each value followed by ";". Settings with neither are
						// skipped, so two settings named A and B give "A;B;".
						var list = new List<SettingInfo>();
						var settingInfoList = GetSelectedSettingInfoList(gv);
						foreach (var settingInfo in settingInfoList)
						{
							if (!string.IsNullOrEmpty(settingInfo.CustomerName))
							{
								dropText += settingInfo.CustomerName + ";";
								list.Add(settingInfo);
							}
							else if (!string.IsNullOrEmpty(settingInfo.ChannelName))
							{
								dropText += settingInfo.ChannelName + ";";
								list.Add(settingInfo);
							}
						}

						// The same text goes to the clipboard and to the drag data. When the XML
						// generator returns content for the collected settings, it is added under
						// the custom "CF_ADDPANEL" format.
						if (!string.IsNullOrEmpty(dropText))
						{
							SendClipboard(dropText);
							DataObject drag = new DataObject();
							drag.SetData(DataFormats.Text,dropText);
							string addXml = AddPanelXmlGenerator.GenerateFromSettingInfos(list);
							if (!string.IsNullOrWhiteSpace(addXml))
							{
								drag.SetData("CF_ADDPANEL",addXml);
							}
							gv.GridControl.DoDragDrop(drag,DragDropEffects.Copy | DragDropEffects.Move);
						}
						// Cleared after the drag so further movement does not start a second drag.
						m_mouseDownPoint = Point.Empty;
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Routes MouseUp from in-place editors to the grid handler, so releasing the button over
		/// an editor still clears the pending drag point.
		/// </summary>
		private void GridView_ShownEditor(object sender, EventArgs e)
		{
			(sender as GridView).ActiveEditor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ActiveEditor_MouseUp);
		}

		private void ActiveEditor_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				BaseEdit baseEdit = sender as BaseEdit;
				// GridView_MouseUp ignores its sender, so passing the editor's parent is enough.
				GridView_MouseUp(baseEdit.Parent, e);
			}
			catch (Exception)
			{
			}
		}

		private void GridView_MouseUp(object sender, MouseEventArgs e)
		{
			m_mouseDownPoint = Point.Empty;
		}

		/// <summary>
		/// Bolds rows whose setting is Connected, and greys rows treated as array elements that
		/// have no setting info.
		/// </summary>
		private void GridView_RowStyle(object sender, RowStyleEventArgs e)
		{
			GridView gridView = sender as GridView;
			if (gridView == null)
			{
				return;
			}
			// Negative handles are not data rows and are left unstyled.
			if (e.RowHandle < 0)
			{
				return;
			}
			try
			{
				SettingInfo settingInfo = null;
				bool isArrayElement = false;
				// Detail rows are ArrayElement objects. Signal or parameter is chosen by whether
				// the view belongs to m_signalGridControl, and the element's index is then looked
				// up in the current driver's core.
				if (gridView.IsDetailView)
				{
					eRemoteType rt = eRemoteType.None;
					if (m_signalGridControl.Views.Contains(gridView))
					{
						rt = eRemoteType.Signal;
					}
					else
					{
						rt = eRemoteType.Parameter;
					}

					Object arrayElement = gridView.GetRow(e.RowHandle);
					ArrayElement el = arrayElement as ArrayElement;
					if (el != null)
					{
						isArrayElement = true;
						settingInfo = ModelCoreList[m_currentDriverName].GetSettingInfoByIndex(rt,el.Index);
					}
				}
				else
				{
					DataRow rowData = gridView.GetDataRow(e.RowHandle);
					if (rowData != null)
					{
						// Master rows are looked up by DataRow. When nothing is found, a scalar
						// row is still marked for grey text.
						var list = ModelCoreList[m_currentDriverName].GetSettingInfoFromAll(new List<DataRow>() { rowData });
						if (list.Count < 1)
						{
							if (ModelBasicInfo.IsScalar(rowData))
							{
								isArrayElement = true;
							}
						}
						else
						{
							settingInfo = list.First();
						}
					}
				}
				if (settingInfo == null)
				{
					if (isArrayElement)
					{
						e.Appearance.ForeColor = Color.LightGray;
					}
				}
				else
				{
					// Builds a bold copy of the row's current font for connected settings.
					if (settingInfo.MapStatus == MapStatusEnum.Connected)
						e.Appearance.Font = new Font(e.Appearance.Font,FontStyle.Bold);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Clears the expand button in the first visible column for rows whose "Elements" cell is
		/// not a BindingList&lt;ArrayElement&gt;, unless the view's smart detail mode is
		/// AlwaysEnabled.
		/// </summary>
		private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			try
			{
				GridView gridView = sender as GridView;
				if (e.Column.VisibleIndex == 0
				&& gridView.OptionsDetail.SmartDetailExpandButtonMode != DetailExpandButtonMode.AlwaysEnabled
				&& !(gridView.GetRowCellValue(e.RowHandle,"Elements") is BindingList<ArrayElement>)
				)
				{
					(e.Cell as GridCellInfo).CellButtonRect = Rectangle.Empty;
				}
			}
			catch (Exception) { }
		}
		#endregion

		#region GridControl - Keydown Event

		/// <summary>
		/// Extends arrow-key navigation across master and detail views. Comparing KeyData means
		/// only unmodified arrows are handled. e.Handled is set only when a move is applied;
		/// otherwise the grid moves as usual.
		/// </summary>
		private void GridControl_ProcessGridKey(object sender, KeyEventArgs e)
		{
			if (e.KeyData != Keys.Up && e.KeyData != Keys.Down && e.KeyData != Keys.Left && e.KeyData != Keys.Right)
			{
				return;
			}
			GridControl gridControl = sender as GridControl;
			GridView activeGridView = gridControl.FocusedView as GridView;
			GridView curGridView = null;
			GridView detailGridView = null;
			GridView prevDetailGridView = null;
			// Nothing selected or focused returns a negative handle, and the key is left to the
			// grid.
			int focusedRowHandle = this.GridViewGetSelectedFirstRowHandle(activeGridView);
			if (focusedRowHandle < 0)
			{
				return;
			}
			ProcessMoveTypeEnum processKey = ProcessMoveTypeEnum.None;
			if (activeGridView == gridControl.MainView)
			{
				curGridView = activeGridView;
				if (HasDetailView(curGridView,focusedRowHandle))
				{
					detailGridView = curGridView.GetVisibleDetailView(focusedRowHandle) as GridView;
					// Right on the last column enters the open detail, or expands a closed one.
					if (e.KeyCode == Keys.Right && curGridView.FocusedColumn == curGridView.VisibleColumns.Last())
					{
						if (detailGridView != null)
						{
							processKey = ProcessMoveTypeEnum.JumpInOwnDetail;
						}
						else
						{
							processKey = ProcessMoveTypeEnum.ExpandOwnDetail;
						}
					}
					else if (e.KeyCode == Keys.Down)
					{
						// Down enters the detail only when it is already visible.
						if (detailGridView != null)
						{
							processKey = ProcessMoveTypeEnum.JumpInOwnDetail;
						}
					}
					else if (e.KeyCode == Keys.Left && curGridView.FocusedColumn == curGridView.VisibleColumns.First())
					{
						if (detailGridView != null)
						{
							processKey = ProcessMoveTypeEnum.CollapseOwnDetail;
						}
					}
					else if (e.KeyCode == Keys.Up || (e.KeyCode == Keys.Left && curGridView.FocusedColumn == curGridView.VisibleColumns.First()))
					{
						// Up moves into the bottom of the previous row's detail when that detail
						// is open.
						int prevRowHandle = curGridView.GetPrevVisibleRow(focusedRowHandle);
						if (HasDetailView(curGridView,prevRowHandle))
						{
							prevDetailGridView = curGridView.GetVisibleDetailView(prevRowHandle) as GridView;
							if (prevDetailGridView != null)
							{
								processKey = ProcessMoveTypeEnum.JumpInPrevDetail;
							}
						}
					}
				}
				else
				{
					if (e.KeyCode == Keys.Up || (e.KeyCode == Keys.Left && curGridView.FocusedColumn == curGridView.VisibleColumns.First()))
					{
						int prevRowHandle = curGridView.GetPrevVisibleRow(focusedRowHandle);
						if (HasDetailView(curGridView,prevRowHandle))
						{
							prevDetailGridView = curGridView.GetVisibleDetailView(prevRowHandle) as GridView;
							if (prevDetailGridView != null)
							{
								processKey = ProcessMoveTypeEnum.JumpInPrevDetail;
							}
						}
					}
				}
			}
			else
			{
				// Inside a detail view, the keys only matter at the edges: Up or Left on row 0, or
				// Down or Right on the last row, leaves the detail for the master view.
				detailGridView = activeGridView;
				if (focusedRowHandle == 0)
				{
					if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Left)
					{
						curGridView = gridControl.MainView as GridView;
						processKey = ProcessMoveTypeEnum.JumpOutOwnDetailUp;
					}
				}
				else if (focusedRowHandle == detailGridView.RowCount - 1)
				{
					if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Right)
					{
						curGridView = gridControl.MainView as GridView;
						processKey = ProcessMoveTypeEnum.JumpOutOwnDetailDown;
					}
				}
			}
			switch (processKey)
			{
				case ProcessMoveTypeEnum.ExpandOwnDetail:
					// After expanding, a single-select master regains focus appearance so the
					// focused row stays visible.
					curGridView.ExpandMasterRow(focusedRowHandle, "Elements");
					e.Handled = true;
					if (!(curGridView.OptionsSelection.MultiSelect))
					{
						this.GridViewFocusControl(curGridView,true);
					}
					break;
				case ProcessMoveTypeEnum.CollapseOwnDetail:
					curGridView.CollapseMasterRow(focusedRowHandle);
					e.Handled = true;
					break;
				case ProcessMoveTypeEnum.JumpInOwnDetail:
					if (detailGridView != null)
					{
						this.GridViewSelectRow(detailGridView,0);
						e.Handled = true;
					}
					break;
				case ProcessMoveTypeEnum.JumpInPrevDetail:
					if (curGridView != null && prevDetailGridView != null)
					{
						this.GridViewSelectRow(curGridView,focusedRowHandle - 1);
						// Selects the master row just above, then the last row of its open detail.
						this.GridViewSelectRow(prevDetailGridView,prevDetailGridView.RowCount - 1);
						e.Handled = true;
					}
					break;
				case ProcessMoveTypeEnum.JumpOutOwnDetailDown:
					if (curGridView != null)
					{
						// Moves to the master row after the one owning the detail.
						this.GridViewSelectRow(curGridView,this.GridViewGetSelectedFirstRowHandle(curGridView) + 1);
						e.Handled = true;
					}
					break;
				case ProcessMoveTypeEnum.JumpOutOwnDetailUp:
					if (curGridView != null)
					{
						// Returns to the master row that owns the detail.
						this.GridViewSelectRow(curGridView,this.GridViewGetSelectedFirstRowHandle(curGridView));
						e.Handled = true;
					}
					break;
				case ProcessMoveTypeEnum.None:
					break;
				default:
					break;
			}
		}
		#endregion

		#region GridControl - GridView Event

		/// <summary>
		/// Runs when the grid creates a detail view. It clears the master's selection, copies the
		/// multi-select mode and hides column headers. Unless DebugFunc is on, only the Name column
		/// stays visible. The detail view then receives the same handlers the master uses.
		/// </summary>
		private void GridControl_ViewRegistered(object sender, ViewOperationEventArgs e)
		{
			GridView masterGridView = ((GridControl)sender).MainView as GridView;
			GridView detailGridView = e.View as GridView;
			try
			{
				this.GridViewClearSelection(masterGridView);

				detailGridView.OptionsSelection.MultiSelect = masterGridView.OptionsSelection.MultiSelect;

				detailGridView.OptionsView.ShowColumnHeaders = false;
				if (!(m_funcManager.DebugFunc))
				{
					foreach (GridColumn column in detailGridView.Columns)
					{
						column.Visible = false;
					}
					detailGridView.Columns["Name"].Visible = true;
				}
				detailGridView.RowStyle += new RowStyleEventHandler(this.GridView_RowStyle);
				detailGridView.MouseDown += new MouseEventHandler(this.GridView_MouseDown);
				detailGridView.MouseUp += new MouseEventHandler(this.GridView_MouseUp);
				detailGridView.MouseMove += new MouseEventHandler(this.GridView_MouseMove);
				detailGridView.DoubleClick += new EventHandler(this.GridView_DoubleClick);
				detailGridView.GotFocus += new EventHandler(this.DetailGridView_GotFocus);
				detailGridView.SelectionChanged += new SelectionChangedEventHandler(this.GridView_SelectionChanged);
				detailGridView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.GridView_FocusedRowChanged);

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Detaches the eight handlers added in GridControl_ViewRegistered. Removing with new
		/// delegates works because delegate equality compares target and method.
		/// </summary>
		private void GridControl_ViewRemoved(object sender, ViewOperationEventArgs e)
		{
			GridView detailGridView = e.View as GridView;
			try
			{
				detailGridView.RowStyle -= new RowStyleEventHandler(this.GridView_RowStyle);
				detailGridView.MouseDown -= new MouseEventHandler(this.GridView_MouseDown);
				detailGridView.MouseUp -= new MouseEventHandler(this.GridView_MouseUp);
				detailGridView.MouseMove -= new MouseEventHandler(this.GridView_MouseMove);
				detailGridView.DoubleClick -= new EventHandler(this.GridView_DoubleClick);
				detailGridView.GotFocus -= new EventHandler(this.DetailGridView_GotFocus);
				detailGridView.SelectionChanged -= new SelectionChangedEventHandler(this.GridView_SelectionChanged);
				detailGridView.FocusedRowChanged -= new FocusedRowChangedEventHandler(this.GridView_FocusedRowChanged);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// A row has a detail view only if it can expand and its DataRow exists and is not scalar.
		/// </summary>
		private static bool HasDetailView(GridView gridView,int rowHandle)
		{
			if (gridView.CanExpandMasterRow(rowHandle))
			{
				DataRow rowData = gridView.GetDataRow(rowHandle);
				return rowData != null && !ModelBasicInfo.IsScalar(rowData);
			}
			return false;
		}
		#endregion

		#region GridView specific function

		/// <summary>
		/// The OK button is toggled only when the Map function is off.
		/// </summary>
		private void ChangeButtonOKEnable(bool enable)
		{
			if (m_funcManager.MapFunc == false)
			{
				buttonOK.Enabled = enable;
			}
		}

		/// <summary>
		/// The Apply button is toggled only when the Apply function is on.
		/// </summary>
		private void ChangeButtonApplyEnable(bool enable)
		{
			if (m_funcManager.ApplyFunc == true)
			{
				buttonApply.Enabled = enable;
			}
		}
		/// <summary>
		/// Multi-select views add the row to the selection and focus it. Single-select views just
		/// focus it. EnableFocus then restores focus appearance and notifies the focus handler.
		/// </summary>
		private void GridViewSelectRow(GridView gridView,int rowHandle)
		{
			if (gridView.OptionsSelection.MultiSelect)
			{
				gridView.SelectRow(rowHandle);
				gridView.FocusedRowHandle = rowHandle;
			}
			else
			{
				gridView.FocusedRowHandle = rowHandle;
			}
			this.EnableFocus(gridView,rowHandle);
		}

		/// <summary>
		/// Calls GridView_FocusedRowChanged directly whenever the requested row ended up focused,
		/// whether or not the grid raised the event itself.
		/// </summary>
		private void EnableFocus(GridView gridView,int rowHandle,bool isMouseEvent = false)
		{
			GridViewFocusControl(gridView,true,isMouseEvent);

			if (gridView.FocusedRowHandle == rowHandle)
			{
				GridView_FocusedRowChanged(gridView,new FocusedRowChangedEventArgs(gridView.FocusedRowHandle,rowHandle));
			}
		}

		/// <summary>
		/// With collapseDetail, only the given view is cleared after all details collapse.
		/// Otherwise every view of the control, details included, is cleared.
		/// </summary>
		private void GridViewClearSelections(GridView gridView,bool collapseDetail = false)
		{
			if (collapseDetail)
			{
				gridView.CollapseAllDetails();
				this.GridViewClearSelection(gridView);
			}
			else
			{
				foreach (GridView eachGridView in gridView.GridControl.Views)
				{
					this.GridViewClearSelection(eachGridView);
				}
			}
		}
		/// <summary>
		/// Multi-select clears the selection. Single-select unfocuses the row, removes focus
		/// styling, releases FocusedView and notifies the handler directly.
		/// </summary>
		private void GridViewClearSelection(GridView gridView)
		{
			if (gridView.OptionsSelection.MultiSelect)
			{
				gridView.ClearSelection();
			}
			else
			{
				gridView.FocusedRowHandle = -1;
				this.GridViewFocusControl(gridView,false);
				this.GridView_FocusedRowChanged(gridView,new FocusedRowChangedEventArgs(gridView.FocusedRowHandle,0));
			}
		}

		/// <summary>
		/// Switches the focus rectangle and focused-row appearance together. FocusedView is
		/// reassigned only for non-mouse calls, leaving mouse clicks to the grid's own handling.
		/// </summary>
		private void GridViewFocusControl(GridView gridView,bool getFocus,bool isMouseEvent = false)
		{
			gridView.FocusRectStyle = getFocus == true ? DrawFocusRectStyle.RowFocus : DrawFocusRectStyle.None;
			gridView.OptionsSelection.EnableAppearanceFocusedRow = getFocus;
			if (!isMouseEvent)
			{
				if (getFocus)
				{
					gridView.GridControl.FocusedView = gridView;
				}
				else
				{
					gridView.GridControl.FocusedView = null;
				}
			}
		}

		/// <summary>
		/// Returns the first selected row in multi-select mode and falls back to FocusedRowHandle
		/// when nothing is selected. Single-select always uses FocusedRowHandle.
		/// </summary>
		private int GridViewGetSelectedFirstRowHandle(GridView gridView)
		{
			int ret = -1;
			if (gridView.OptionsSelection.MultiSelect)
			{
				var selectedRows = gridView.GetSelectedRows();
				if (selectedRows != null && selectedRows.Length > 0)
				{
					ret = selectedRows.First();
				}
				else
				{
					ret = gridView.FocusedRowHandle;
				}
			}
			else
			{
				ret = gridView.FocusedRowHandle;
			}
			return ret;
		}
		#endregion

		#region PropertyGrid
		/// <summary>
		/// When PersistentValue changes on an array setting with more than one element, asks
		/// whether to apply the change to every element. OK copies the new bool to each element
		/// found by full path. Cancel puts the old value back on the selected object.
		/// </summary>
		private void m_propertyGridControl_PropertyValueChanged(object s,PropertyValueChangedEventArgs e)
		{
			PropertyGrid pg = s as PropertyGrid;
			if (e.ChangedItem.PropertyDescriptor?.Name == "PersistentValue")
			{
				SettingInfoRealParam prop = pg.SelectedObject as SettingInfoRealParam;
				if (prop != null && prop?.GetArraySize() > 1 && AdxSystemMDAccessor.GetIsArray(prop))
				{
					if (MessageBox.Show(Resources.QUESTION_CHANGE_PERSISTVALUE_ELEMENTS,prop?.DriverName,
						MessageBoxButtons.OKCancel,MessageBoxIcon.Question) == DialogResult.OK)
					{
						var settingInfos = this.ModelCoreList[prop.DriverName].GetSettingInfoElementsByFullPath(prop.Name);
						var newValue = (bool)e.ChangedItem.Value;
						foreach (var info in settingInfos)
						{
							info.PersistentValue = newValue;
						}
					}
					else
					{
						prop.PersistentValue = (bool)e.OldValue;
					}
				}
			}
		}
		#endregion

		#region Help
		private void m_openHelpToolStripMenuItem_Click(object sender,EventArgs e)
		{
			this.OpenHelp();
		}

		/// <summary>
		/// A ja-JP UI culture selects the Japanese help path, and any other culture selects the
		/// English one. A missing file shows an error instead of starting a process.
		/// </summary>
		public void OpenHelp()
		{
			try
			{
				string helpPath;
				if (Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
				{
					helpPath = DCEnvironment.HelpJHtmMappingDialogPath;
				}
				else
				{
					helpPath = DCEnvironment.HelpEHtmMappingDialogPath;
				}
				if (!File.Exists(helpPath))
				{
					MessageBox.Show(string.Format(Properties.Resources.Msg_NotFound_2,Properties.Resources.Term_File,helpPath),
						AssemblyHelper.AssemblyName,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
				Process process = new Process();
				process.StartInfo.FileName = helpPath;
				process.Start();
			}
			catch (Exception)
			{
			}
		}
		#endregion

		/// <summary>
		/// components is disposed only on the disposing path. Terminate runs on every Dispose call,
		/// before the base class cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			Terminate();
			base.Dispose(disposing);
		}
	}
}

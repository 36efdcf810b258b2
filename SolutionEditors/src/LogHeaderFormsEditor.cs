/*
 * Edits the rows of a LogHeaderForms object in a DevExpress grid bound directly to its Rows list.
 * A right-click menu, keyboard shortcuts and text drag-and-drop let the user add, insert, delete,
 * move, cut, copy and paste rows and pick channel names. Changes are recorded in the UndoManager
 * taken from the edited object, and a dirty flag is set. Item must be set first: it binds the
 * grid, applies the read-only setting and subscribes to UndoCalled, which is unsubscribed when the
 * handle is destroyed. ShowingEditor captures a cell's old value for CellValueChanged to record,
 * and _ContextRowHandle holds the row that menu commands act on.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using SolutionData;
using Console.Shared;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid;

namespace SolutionEditors
{
	/// <summary>
	/// Solution editor for the LogHeaderForms.
	/// </summary>
	public class LogHeaderFormsEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
	{
        /// <summary>
        /// The edited object; assigned only through the Item setter, and most handlers dereference
        /// it without a null check.
        /// </summary>
        private SolutionData.LogHeaderForms _LogHeaderForms;
		/// <summary>
		/// Undo manager owned by the edited object; kept so the UndoCalled subscription can be
		/// removed when Item changes or the handle is destroyed.
		/// </summary>
		private UndoManager _UndoManager;
        /// <summary>
        /// Each entry pairs the code stored in a row's Type property with a localized display text;
        /// the constructor feeds this table into cmbType.
        /// </summary>
        public static LookUpEditValue[] TypeValues = new LookUpEditValue[]
		{
			new LookUpEditValue("H", SolutionEditors.Properties.Resources.TYPE_HEADER),
			new LookUpEditValue("C", SolutionEditors.Properties.Resources.TYPE_CONTROL),
			new LookUpEditValue("I", SolutionEditors.Properties.Resources.TYPE_HIDDEN),
			new LookUpEditValue("R", SolutionEditors.Properties.Resources.TYPE_READONLY)

		};
		/// <summary>
		/// Stored Format values with their display texts, used by cmbFormat.
		/// </summary>
		public static LookUpEditValue[] FormatValues = new LookUpEditValue[]
		{
				new LookUpEditValue("Memo",    SolutionEditors.Properties.Resources.FORMAT_MEMO),
				new LookUpEditValue("Number",  SolutionEditors.Properties.Resources.FORMAT_NUMBER),
				new LookUpEditValue("String",  SolutionEditors.Properties.Resources.FORMAT_STRING),
				new LookUpEditValue("Label",   SolutionEditors.Properties.Resources.FORMAT_LABEL),
				new LookUpEditValue("Empty",   SolutionEditors.Properties.Resources.FORMAT_EMPTY)
		};
		/// <summary>
		/// The three allowed ColumnNumber values, stored as strings.
		/// </summary>
		public static LookUpEditValue[] ColumnNumberValues = new LookUpEditValue[]
		{
				new LookUpEditValue("1", SolutionEditors.Properties.Resources.COLUMNNUMBER_1),
				new LookUpEditValue("2", SolutionEditors.Properties.Resources.COLUMNNUMBER_2),
				new LookUpEditValue("3", SolutionEditors.Properties.Resources.COLUMNNUMBER_3)
		};
		/// <summary>
		/// Stored FormRecord values, "Yes" or "No".
		/// </summary>
		public static LookUpEditValue[] FormRecordValues = new LookUpEditValue[]
		{
				new LookUpEditValue("Yes",  SolutionEditors.Properties.Resources.FORMRECORD_YES),
				new LookUpEditValue("No",   SolutionEditors.Properties.Resources.FORMRECORD_NO)
		};
		/// <summary>
		/// Cell value captured when an editor opens; null means no undo entry is pending. It is
		/// cleared on focus changes and menu close so a stale value is never paired with another
		/// cell.
		/// </summary>
		private object _OldValue = null;
		/// <summary>
		/// Settings key checked both when Item is set (a failed check forces read-only) and by
		/// CheckSettingsShowError.
		/// </summary>
		private const string SettingName = "UserVariableListPath";
		private bool _ShowItems = true;
		/// <summary>
		/// Row handle that menu commands act on; int.MinValue (and any negative handle) means no
		/// data row, which disables the row-specific menu items.
		/// </summary>
		private int _ContextRowHandle = int.MinValue;

		private System.ComponentModel.IContainer components;
		private GridViewSolutionEditor gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn colChannelName;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.PopupMenu popupMenu1;
		private DevExpress.XtraBars.BarButtonItem btnAddToEnd;
		private DevExpress.XtraBars.BarButtonItem btnDelete;
		private DevExpress.XtraBars.BarButtonItem btnCut;
		private DevExpress.XtraBars.BarButtonItem btnCopy;
		private DevExpress.XtraBars.BarButtonItem btnPaste;
		private DevExpress.XtraBars.BarButtonItem btnUndo;
		private DevExpress.XtraBars.BarButtonItem btnRedo;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit channelNameButton;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkStepParam;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkStepOp;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkAssignable;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkDisplayable;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkLogged;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkLimits;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbSetpoint;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbLowLimit;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbHighLimit;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbDecimal;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbUnits;
		private GridControlSolutionEditor gridRows;
		private DevExpress.XtraGrid.Columns.GridColumn colType;
		private DevExpress.XtraGrid.Columns.GridColumn colFormat;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkFormat;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkMin;
		private DevExpress.XtraGrid.Columns.GridColumn colPicklist;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkPicklist;
		private DevExpress.XtraGrid.Columns.GridColumn colColumnNumber;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkColumnNumber;
		private DevExpress.XtraGrid.Columns.GridColumn colFormRecord;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkFormRecord;
		private DevExpress.XtraGrid.Columns.GridColumn colPrompt;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkPrompt;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkDataQuality;
		private DevExpress.XtraBars.BarButtonItem btnInsertBefore;
		private DevExpress.XtraBars.BarButtonItem barMoveUp;
		private DevExpress.XtraBars.BarButtonItem barMoveDown;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbType;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbFormat;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbColumnNumber;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbFormRecord;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbPicklist;
		private DevExpress.XtraBars.BarButtonItem btnSelectChannel;
		private DevExpress.XtraGrid.Columns.GridColumn colLen;
		private DevExpress.XtraGrid.Columns.GridColumn colDec;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEditLen;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEditDec;

		#region constructor
		public LogHeaderFormsEditor()
		{
			InitializeComponent();

			HandleDestroyed += LogHeaderFormsEditor_HandleDestroyed;
			// Attaches the popup to the grid so a right-click over it opens the menu through the
			// bar manager.
			barManager1.SetPopupContextMenu(gridRows, popupMenu1);
			popupMenu1.BeforePopup += PopupMenu1_BeforePopup;
			popupMenu1.CloseUp += PopupMenu1_CloseUp;

			// After an in-cell editor closes, the menu state is refreshed (deferred, see
			// GridView1_HiddenEditor).
			gridView1.HiddenEditor += GridView1_HiddenEditor;
			gridView1.FocusedColumnChanged += GridView1_FocusedColumnChanged;

			DataLogsEditor.CreateRepositoryItemLookUpEdit(cmbType, TypeValues);
			DataLogsEditor.CreateRepositoryItemLookUpEdit(cmbFormat, FormatValues);

			// The leading blank entry lets a row be set to no picklist; the remaining entries are
			// the solution's picklist names at construction time.
			cmbPicklist.Items.Add("");
			foreach (Picklist picklist in Solution.Picklists.List)
			{
				cmbPicklist.Items.Add(picklist.Name);
			}

			DataLogsEditor.CreateRepositoryItemLookUpEdit(cmbColumnNumber, ColumnNumberValues);
			DataLogsEditor.CreateRepositoryItemLookUpEdit(cmbFormRecord, FormRecordValues);

			// see if we should show the items in the user variable
			_ShowItems = CheckSettingsShowError();

			// this enables drag and drop from GridView
			gridRows.AllowDrop = true;
			// DragEnter and DragOver share one handler, so the allowed effect is recomputed as the
			// cursor moves.
			gridRows.DragEnter += gridRows_DragOver;
			gridRows.DragOver += gridRows_DragOver;
			gridRows.DragDrop += gridRows_DragDrop;
		}
		#endregion constructor

		#region drag_and_drop
		/// <summary>
		/// Shows a copy cursor only while CanDrop accepts the data at the current cursor position.
		/// </summary>
		private void gridRows_DragOver(object sender, DragEventArgs e)
		{
			// if there is something in the clipboard that can be dropped, let them drop it
			if (CanDrop(e.Data))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Can the clipboard contents be dropped
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private bool CanDrop(IDataObject data)
		{
			// Only text drags are accepted; the dropped text is parsed in gridRows_DragDrop as
			// channel names.
			if (!data.GetDataPresent(DataFormats.Text))
			{
				return false;  // clipboard does not contain text
			}

			// is it dropping on a valid item?
			GridHitInfo Info = gridView1.CalcHitInfo(gridRows.PointToClient(Cursor.Position));
			// Accepts a drop on a data cell (insert there) or on the blank area below the last row
			// (append); headers and other parts of the grid are refused.
			if (Info.InRowCell || Info.HitTest == GridHitTest.EmptyRow)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds the ';'-separated channel names from dropped text, skipping names already present
		/// and capping the total at MAX_UVL_CHANNELS.
		/// </summary>
		private void gridRows_DragDrop(object sender, DragEventArgs e)
		{
			string s = (string)e.Data.GetData(DataFormats.Text);

			// Refuses the drop outright when the list is already full; this check also guarantees
			// that room, computed below, is at least 1.
			if (_LogHeaderForms.Rows.Count >= calneNixLimits.MAX_UVL_CHANNELS)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(SolutionEditors.Properties.Resources.LOG_HEADER_MAX_UVL_CHANNELS, _LogHeaderForms.Rows.Count, calneNixLimits.MAX_UVL_CHANNELS));
				return;
			}

			// For example, "A;B;C" becomes ["A", "B", "C"].
			List<string> chanNames = s.ToString().Split(';').ToList();  /// convert drag string into a list

			string dupNames = "";
			int count = chanNames.Count;
			int k = 0;
			// Runs once per original name while k indexes the shrinking list: with existing B and
			// input [A, B, C], A keeps k=0 and k becomes 1, B is removed at k=1, and C is then
			// read at k=1. Names are compared only against existing rows.
			for (int i = 0; i < count; i++)
			{
				string newChanName = chanNames[k];                      /// add only unique channels
				bool duplicateChan = false;
				for (int m = 0; m < _LogHeaderForms.Rows.Count; m++)
				{
					if (_LogHeaderForms.Rows[m].ChannelName == newChanName)     /// channel exists
					{
						dupNames += newChanName + ", ";
						duplicateChan = true;
						break;
					}
				}
				if (duplicateChan)                                  /// remove any channel that is a duplicate
				{
					chanNames.RemoveAt(k);
				}
				else
				{
					k++;                                            /// unique channel - increment to next item
				}
			}
			if (dupNames.Length > 0)    /// provide message if dups exist
			{
				// Drops the trailing ", " so "A, B, " becomes "A, B" for the message.
				dupNames = dupNames.Substring(0, dupNames.Length - 2);
				DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(SolutionEditors.Properties.Resources.LOG_LIST_CHANS_EXIST, dupNames));
			}

			if (chanNames.Count == 0)									/// all channels added - nothing else to do
			{
				return;
			}

			// The limit check happens after duplicates are dropped so only new rows count; it
			// warns, and only the names that fit within the limit are added.
			if (_LogHeaderForms.Rows.Count + chanNames.Count > calneNixLimits.MAX_UVL_CHANNELS)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(SolutionEditors.Properties.Resources.LOG_LIST_CANNOT_ADD_ALL, calneNixLimits.MAX_UVL_CHANNELS));
				// Trims to the free slots, e.g. with 3 slots left and 5 names, room=3 and
				// RemoveRange(3, 2) keeps the first three names.
				int room = calneNixLimits.MAX_UVL_CHANNELS - _LogHeaderForms.Rows.Count;
				chanNames.RemoveRange(room, chanNames.Count - room);
			}

			// row stays -1 when dropped on empty space, which selects appending below.
			int row = -1;
			SolutionData.LogHeaderFormsRow contextRow = null;
			GridHitInfo Info = gridView1.CalcHitInfo(gridRows.PointToClient(Cursor.Position));
			if (Info.InRowCell)
			{
				row = Info.RowHandle;
				contextRow = gridView1.GetRow(_ContextRowHandle) as SolutionData.LogHeaderFormsRow;
				if (contextRow == null)
				{
					return;
				}
			}

			// The adds are bracketed by BatchBegin and BatchEnd so they are recorded together in
			// the undo manager.
			_UndoManager.BatchBegin(false);
			for (int i = 0; i < chanNames.Count; i++)
			{
				SolutionData.LogHeaderFormsRow logHeaderData = null;
				if (row == -1)							/// add to end of list
				{
					logHeaderData = _LogHeaderForms.Rows.AddNew();
					logHeaderData.ChannelName = chanNames[i];
				}
				else
				{                                  /// add to row with drag_drop
					// A drop on a cell inserts a new empty row at the hit row handle and then sets
					// its name.
					logHeaderData = new SolutionData.LogHeaderFormsRow(_LogHeaderForms, "");
					logHeaderData.ChannelName = chanNames[i];
					_LogHeaderForms.Rows.Insert(row, logHeaderData);
				}
				_UndoManager.Add(new UndoListAdd(_LogHeaderForms.Rows, logHeaderData, contextRow));
			}
			_UndoManager.BatchEnd();
			_LogHeaderForms.Collection.IsDirty = true;
		}
		#endregion drag_and_drop

		/// <summary>
		/// A column change means a different cell, so any captured old value no longer applies.
		/// </summary>
		private void GridView1_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
		{
			// Reset _OldValue when cell focus is changed
			_OldValue = null;
		}

		private void GridView1_HiddenEditor(object sender, EventArgs e)
		{
			// Posted with BeginInvoke so EnableMenuItems runs after the editor-hide event has
			// finished, not during it.
			BeginInvoke(new Action(EnableMenuItems));
		}

		private void PopupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A read-only or unset object gets no context menu at all.
			if (_LogHeaderForms == null || _LogHeaderForms.ReadOnly)
			{
				e.Cancel = true;
				return;
			}

			GridViewSolutionEditor view = this.gridView1;
			view.Focus();
			GridHitInfo Info = view.CalcHitInfo(gridRows.PointToClient(Cursor.Position));
			// The row under the cursor, not the focused row, becomes the target of menu commands.
			_ContextRowHandle = Info.RowHandle;
			// Closing the editor commits any in-progress edit (firing CellValueChanged) before a
			// menu command acts on the row.
			view.CloseEditor();
			EnableMenuItems();  // just in case Ctrl + C was pressed on an editor
		}

		private void PopupMenu1_CloseUp(object sender, EventArgs e)
		{
			_OldValue = null;
			// Reset context menu handle when menu is closed.  The focused row handle may not have been changed
			_ContextRowHandle = gridView1.FocusedRowHandle;
			EnableMenuItems();
		}

		#region ISolutionEditor implementation

		/// <summary>
		/// Setting Item binds the grid to the new object's Rows, applies read-only state and moves
		/// the UndoCalled subscription to the new object's undo manager.
		/// </summary>
		public object Item
		{
			get
			{
				return _LogHeaderForms;
			}
			set
			{
				_LogHeaderForms = value as SolutionData.LogHeaderForms;
				gridRows.DataSource = _LogHeaderForms.Rows;

				// A failed settings check makes the object read-only, which also disables the grid
				// editing and context menu through BeforePopup and EnableMenuItems.
				if (EditorHelper.CheckSettings(SettingName) == false)
				{
					_LogHeaderForms.ReadOnly = true;
				}

				gridView1.OptionsBehavior.ReadOnly = _LogHeaderForms.ReadOnly;

				// unregister for current undo manager 
				if (_UndoManager != null)
				{
					// Unsubscribing from the previous manager keeps undo events from another
					// object from reaching this editor.
					_UndoManager.UndoCalled -= new Console.Shared.UndoCalledEventHandler(UndoManager_UndoCalled);
				}

				_UndoManager = _LogHeaderForms.UndoManager;

				// register for new undo manager
				if (_UndoManager != null)
				{
					_UndoManager.UndoCalled += new Console.Shared.UndoCalledEventHandler(UndoManager_UndoCalled);
				}

			}
		}

		/// <summary>
		/// Focuses the cell named by a DelimitedFieldRowFindItem; other item types, rows not in the
		/// grid (FindRow returns int.MinValue) and unknown field names are ignored.
		/// </summary>
		public SolutionData.FindItem FindItem
		{
			set
			{
				SolutionData.DelimitedFieldRowFindItem item = value as SolutionData.DelimitedFieldRowFindItem;
				if (item == null) return;

				int row = this.gridView1.FindRow(item.Row);
				GridColumn field = this.gridView1.Columns.ColumnByFieldName(item.FieldName);

				if (int.MinValue != row &&
					 null != field)
				{
					this.gridView1.Focus();
					this.gridView1.FocusedRowHandle = row;
					this.gridView1.FocusedColumn = field;
				}
			}
		}

		/// <summary>
		/// Removes the undo subscription so the undo manager no longer calls back into a control
		/// without a handle.
		/// </summary>
		private void LogHeaderFormsEditor_HandleDestroyed(object sender, EventArgs e)
		{
			if (_UndoManager != null)
			{
				_UndoManager.UndoCalled -= new Console.Shared.UndoCalledEventHandler(UndoManager_UndoCalled);
			}
		}

		/// <summary>
		/// Runs after the undo manager undoes or redoes an item: refreshes the menu, then either
		/// rewrites moved rows or focuses the cell whose property changed.
		/// </summary>
		private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
		{
			Type type = Item.GetType();
			EnableMenuItems();

			if (type == typeof(LogHeaderFormsUndoListRowMove))
			{
				LogHeaderFormsUndoListRowMove undoItem = Item as LogHeaderFormsUndoListRowMove;
				int iMoveRow = undoItem.MovedRowIdx;
				int iMoveOffset = undoItem.MoveRowOffset;
				// Writes the stored rows into the two slots at MovedRowIdx and MovedRowIdx +
				// MoveRowOffset, then returns without moving focus.
				_LogHeaderForms.Rows[iMoveRow] = undoItem.MovedToRow;
				_LogHeaderForms.Rows[iMoveRow + iMoveOffset] = undoItem.MovedRow;
				return;
			}

			// Only single-property changes on a row of this grid, in a column this view has, lead
			// to refocusing; each failed lookup returns quietly.
			UndoPropertyChange item = Item as UndoPropertyChange;
			if (item == null) return;

			SolutionData.LogHeaderFormsRow row = item.Object as SolutionData.LogHeaderFormsRow;
			if (row == null) return;

			GridColumn field = this.gridView1.Columns.ColumnByFieldName(item.PropertyName);
			if (field == null) return;

			int handle = this.gridView1.FindRow(row);
			if (handle < 0) return;

			// set focus to column on control that was modified (undone)
			this.gridView1.Focus();
			this.gridView1.FocusedColumn = field;
			this.gridView1.FocusedRowHandle = handle;
		}

		/// <summary>
		/// Pairs the value captured in gridView1_ShowEditor with the new value as one
		/// UndoPropertyChange, then clears it so one edit records one entry.
		/// </summary>
		private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			if (_OldValue != null)
			{
				SolutionData.LogHeaderFormsRow row = (sender as GridView).GetRow(e.RowHandle) as SolutionData.LogHeaderFormsRow;
				string fieldName = e.Column.FieldName;
				_UndoManager.Add(new UndoPropertyChange(row, fieldName, _OldValue, e.Value, null, null));
				_LogHeaderForms.Collection.IsDirty = true;
				EnableMenuItems();
				_OldValue = null;
			}
			// The dirty flag is set on every value change, including changes for which no undo
			// entry was recorded.
			_LogHeaderForms.IsDirty = true;
		}

		/// <summary>
		/// This is called before a cell's editor is shown.   Capture the old value so it can be saved for undo
		/// </summary>
		private void gridView1_ShowEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			GridView view = sender as GridView;
			SolutionData.LogHeaderFormsRow row = view.GetRow(view.FocusedRowHandle) as SolutionData.LogHeaderFormsRow;
			GridColumn column = view.FocusedColumn;
			if (row != null && column != null)
			{
				// Reads the property named by the column's FieldName by reflection, so each
				// column's FieldName must match a property of LogHeaderFormsRow.
				_OldValue = row.GetType().GetProperty(column.FieldName).GetValue(row);  // save old value
			}
			else
			{
				_OldValue = null;
			}
		}

		/// <summary>
		/// Recomputes enabled state for every menu item from the read-only flag, _ContextRowHandle,
		/// the grid selection, the clipboard and the undo manager.
		/// </summary>
		private void EnableMenuItems()
		{
			GridView view = this.gridView1;
			bool rtEnabled = (_LogHeaderForms != null) && !_LogHeaderForms.ReadOnly;
			btnAddToEnd.Enabled = rtEnabled;

			// Insert, Delete and Select Channel need a real data row; negative handles such as the
			// initial int.MinValue do not count.
			bool onRow = _ContextRowHandle >= 0 && rtEnabled;
			btnInsertBefore.Enabled = onRow;
			btnDelete.Enabled = onRow;

			GridColumn column = view.FocusedColumn;
			// Channel selection is offered only while the Channel column is focused.
			btnSelectChannel.Enabled = (onRow && (column.FieldName == "ChannelName"));

			/// either a row or at least one cell is selected
			int[] rows;
			GridColumn[] columns;
			// Copy needs a target row or a cell selection; Cut and Paste additionally need the
			// object to be editable.
			bool selected = onRow || CopyPasteHelper.GetSelection(view, out rows, out columns);
			btnCopy.Enabled = selected;

			/// either a row or at least one cell is selected and RT isn't readonly
			selected = selected && rtEnabled;
			btnCut.Enabled = selected;

			/// text is on the clipboard and RT isn't readonly
			btnPaste.Enabled = selected && System.Windows.Forms.Clipboard.ContainsText();

			/// RT isn't readonly
			bool undoEnabled = rtEnabled && (_UndoManager != null);
			// The control is passed to CanUndoRedo, as it is to UndoRedo in the Undo and Redo
			// handlers.
			btnUndo.Enabled = undoEnabled && _UndoManager.CanUndoRedo(true, this);
			btnRedo.Enabled = undoEnabled && _UndoManager.CanUndoRedo(false, this);
		}

		/// <summary>
		/// Inserts an empty row at the list index of the context row, pushing that row down so the
		/// new row lands before it.
		/// </summary>
		private void btnInsertBefore_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (_ContextRowHandle < 0) return;

			SolutionData.LogHeaderFormsRow rowCopyFrom = gridView1.GetRow(_ContextRowHandle) as SolutionData.LogHeaderFormsRow;
			if (rowCopyFrom == null) return;

			if (_LogHeaderForms.Rows.Count >= calneNixLimits.MAX_UVL_CHANNELS) 
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(SolutionEditors.Properties.Resources.LOG_HEADER_MAX_UVL_CHANNELS, _LogHeaderForms.Rows.Count, calneNixLimits.MAX_UVL_CHANNELS));
				return;
			}

			// The list index comes from the row object rather than the handle, so the grid's
			// display order does not affect where the row goes.
			int row = _LogHeaderForms.Rows.IndexOf(rowCopyFrom);
			SolutionData.LogHeaderFormsRow logHeaderData = new SolutionData.LogHeaderFormsRow(_LogHeaderForms, "");
			_LogHeaderForms.Rows.Insert(row, logHeaderData);
			// The context row is passed to UndoListAdd along with the new row.
			_UndoManager.Add(new UndoListAdd(_LogHeaderForms.Rows, logHeaderData, rowCopyFrom));
			_LogHeaderForms.Collection.IsDirty = true;

		}

		/// <summary>
		/// Appends an empty row, subject to the same MAX_UVL_CHANNELS limit as Insert and drop.
		/// </summary>
		private void btnAddToEnd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (_LogHeaderForms.Rows.Count >= calneNixLimits.MAX_UVL_CHANNELS)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(SolutionEditors.Properties.Resources.LOG_HEADER_MAX_UVL_CHANNELS, _LogHeaderForms.Rows.Count, calneNixLimits.MAX_UVL_CHANNELS));
				return;
			}

			SolutionData.LogHeaderFormsRow logHeaderData = _LogHeaderForms.Rows.AddNew();
			_UndoManager.Add(new UndoListAdd(_LogHeaderForms.Rows, logHeaderData, null));
			_LogHeaderForms.Collection.IsDirty = true;
		}

		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			SolutionData.LogHeaderFormsRow row = gridView1.GetRow(_ContextRowHandle) as SolutionData.LogHeaderFormsRow;
			if (row == null) return;

			// The undo item is created while the row is still in the list, before it is removed.
			UndoListRemove undoItem = new UndoListRemove(_LogHeaderForms.Rows, row);
			_LogHeaderForms.Rows.Remove(row);
			_UndoManager.Add(undoItem);
			_LogHeaderForms.Collection.IsDirty = true;
		}

		/// <summary>
		/// Copies the grid's selection as text to the clipboard; when cutting, CopyPasteHelper.Cut
		/// records each cleared cell into one UndoPropertyChangeMany.
		/// </summary>
		private void CutCopy(bool Cut)
		{
			// An empty selection yields no text, and the clipboard is left untouched.
			string text = CopyPasteHelper.GetCopyText(this.gridView1);
			if (String.IsNullOrEmpty(text)) return;

			System.Windows.Forms.Clipboard.SetText(text);

			if (Cut)
			{
				UndoPropertyChangeMany undoItem = new UndoPropertyChangeMany(null);
				CopyPasteHelper.Cut(gridView1, undoItem);
				_UndoManager.Add(undoItem);
				_LogHeaderForms.IsDirty = true;
				EnableMenuItems();
			}
		}

		/// Check to see if the user can use the editor
		public static bool CheckSettingsShowError()
		{
			return EditorHelper.CheckSettingsShowError(SettingName);
		}

		private void btnCut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CutCopy(true);
		}

		private void btnCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CutCopy(false);
		}

		private void btnPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!System.Windows.Forms.Clipboard.ContainsText()) return;

			UndoPropertyChangeMany undoItem = new UndoPropertyChangeMany(null);

			// Undo and dirty state are recorded only when PasteText reports that the paste
			// applied.
			if (CopyPasteHelper.PasteText(gridView1, System.Windows.Forms.Clipboard.GetText(), undoItem))
			{
				_LogHeaderForms.IsDirty = true;
				_UndoManager.Add(undoItem);
				EnableMenuItems();
			}
		}

		/// <summary>
		/// A new focused row becomes the menu target and discards any old value captured for the
		/// previous cell.
		/// </summary>
		private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			_OldValue = null;
			_ContextRowHandle = e.FocusedRowHandle;
			EnableMenuItems();
		}

		private void btnUndo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (_UndoManager == null) return;
			_UndoManager.UndoRedo(true, this);
		}

		private void btnRedo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (_UndoManager == null) return;
			_UndoManager.UndoRedo(false, this);
		}

		/// <summary>
		/// Shades only non-editable columns, alternating two colours by row parity; any exception
		/// leaves the cell's default appearance.
		/// </summary>
		private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			try
			{
				SolutionData.LogHeaderFormsRow row = gridView1.GetRow(e.RowHandle) as SolutionData.LogHeaderFormsRow;

				if (!e.Column.OptionsColumn.AllowEdit)
				{
					bool odd = false;

					// The new-item row has a special handle, so its parity comes from the data row
					// count: with 4 data rows (even) it gets the first colour, continuing the
					// pattern after handle 3.
					if (e.RowHandle != GridControl.NewItemRowHandle)
					{
						if (e.RowHandle % 2 == 0)
						{
							odd = true;
						}
					}
					else
					{
						if (this.gridView1.DataRowCount % 2 == 0)
						{
							odd = true;
						}
					}

					if (odd)
					{
						e.Appearance.BackColor = Color.FromArgb(199, 211, 219);
					}
					else
					{
						e.Appearance.BackColor = Color.FromArgb(225, 225, 225);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Swaps the context row with the row at handle + offset (-1 for up, +1 for down), e.g.
		/// context 2 with offset -1 exchanges positions 2 and 1.
		/// </summary>
		private void MoveRow(int offset)
		{
			if (_ContextRowHandle < 0) return;

			GridView view = this.gridView1;
			SolutionData.LogHeaderFormsRow rtRow = view.GetRow(_ContextRowHandle) as SolutionData.LogHeaderFormsRow;
			if (rtRow == null) return;
			// If the target handle yields no row, nothing moves.
			SolutionData.LogHeaderFormsRow rtMoveToRow = gridView1.GetRow(_ContextRowHandle + offset) as SolutionData.LogHeaderFormsRow;
			if (rtMoveToRow == null) return;


			// The handles are used directly as list indexes for the swap.
			_LogHeaderForms.Rows[_ContextRowHandle] = rtMoveToRow;
			_LogHeaderForms.Rows[_ContextRowHandle + offset] = rtRow;
			_UndoManager.Add(new LogHeaderFormsUndoListRowMove(rtRow, rtMoveToRow, _ContextRowHandle, offset));
			_LogHeaderForms.IsDirty = true;
			// Both swapped rows are redrawn so the grid shows the new order.
			view.RefreshRow(_ContextRowHandle);
			view.RefreshRow(_ContextRowHandle + offset);
		}

		private void barMoveUp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MoveRow(-1);
		}

		private void barMoveDown_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MoveRow(1);
		}

		/// <summary>
		/// Opens the channel picker seeded with the focused cell's text; on acceptance the chosen
		/// name is written to every row that has a selected cell.
		/// </summary>
		private void btnSelectChannel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			int row = this.gridView1.FocusedRowHandle;
			GridColumn column = this.gridView1.FocusedColumn;
			String name = (String)this.gridView1.GetRowCellValue(row, column);

			// The builder's capacity and the size argument are both 256, so the picker's result
			// fits the buffer passed in.
			StringBuilder sb = new StringBuilder(256);
			// A return value of 1 means a name was chosen; any other result leaves the rows
			// unchanged.
			if (Displays.SelectChannelNameEx(name, sb, 256, 0, INI.IsSolutionBcTS(), "") == 1)
			{
				name = sb.ToString();
				// Change all selected rows
				foreach (int tempRowHandle in this.gridView1.GetSelectedRows())
				{
					// Each SetRowCellValue raises CellValueChanged, which sets the dirty flag.
					this.gridView1.SetRowCellValue(tempRowHandle, column, name);
				}
			}
			this.gridView1.RefreshData();
		}
		#endregion ISolutionEditor implementation

		/// <summary>
		/// Disposes the designer's component container, which owns the bar manager and the popup
		/// menu.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the grid, its nine bound columns and their editors, and the bar manager and popup
		/// menu with shortcuts. It also wires the ShowingEditor, CellValueChanged,
		/// FocusedRowChanged and RowCellStyle handlers that drive undo capture and menu state. Cell
		/// multi-select is enabled, so copy, paste and Select Channel work on rows that have
		/// selected cells.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.gridRows = new GridControlSolutionEditor();
			this.gridView1 = new GridViewSolutionEditor();
			this.colChannelName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cmbType = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.colFormat = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cmbFormat = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.colLen = new DevExpress.XtraGrid.Columns.GridColumn();
			this.textEditLen = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colDec = new DevExpress.XtraGrid.Columns.GridColumn();
			this.textEditDec = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colPicklist = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cmbPicklist = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colColumnNumber = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cmbColumnNumber = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.colFormRecord = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cmbFormRecord = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.colPrompt = new DevExpress.XtraGrid.Columns.GridColumn();
			this.channelNameButton = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.chkStepParam = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkAssignable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkStepOp = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkDisplayable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkLogged = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkLimits = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.cmbSetpoint = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.cmbLowLimit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.cmbHighLimit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.cmbDecimal = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.cmbUnits = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.chkFormat = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkMin = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkPicklist = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkColumnNumber = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkFormRecord = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkPrompt = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkDataQuality = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.btnAddToEnd = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnCut = new DevExpress.XtraBars.BarButtonItem();
			this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
			this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
			this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
			this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
			this.btnInsertBefore = new DevExpress.XtraBars.BarButtonItem();
			this.barMoveUp = new DevExpress.XtraBars.BarButtonItem();
			this.barMoveDown = new DevExpress.XtraBars.BarButtonItem();
			this.btnSelectChannel = new DevExpress.XtraBars.BarButtonItem();
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
			((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbFormat)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditDec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbPicklist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbColumnNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbFormRecord)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.channelNameButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkStepParam)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAssignable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkStepOp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDisplayable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLogged)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLimits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSetpoint)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbLowLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbHighLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbDecimal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbUnits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkFormat)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPicklist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkColumnNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkFormRecord)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPrompt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDataQuality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridRows
			// 
			this.gridRows.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridRows.Location = new System.Drawing.Point(0, 0);
			this.gridRows.MainView = this.gridView1;
			this.gridRows.Name = "gridRows";
			this.gridRows.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.channelNameButton,
			this.chkStepParam,
			this.chkAssignable,
			this.chkStepOp,
			this.chkDisplayable,
			this.chkLogged,
			this.chkLimits,
			this.cmbSetpoint,
			this.cmbLowLimit,
			this.cmbHighLimit,
			this.cmbDecimal,
			this.cmbUnits,
			this.chkFormat,
			this.chkMin,
			this.chkPicklist,
			this.chkColumnNumber,
			this.chkFormRecord,
			this.chkPrompt,
			this.chkDataQuality,
			this.cmbType,
			this.cmbFormat,
			this.cmbColumnNumber,
			this.cmbFormRecord,
			this.cmbPicklist});
			this.gridRows.Size = new System.Drawing.Size(343, 252);
			this.gridRows.TabIndex = 0;
			this.gridRows.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.ColumnOrder = "ChannelName,Type,Format,Len,Dec,Picklist,ColumnNumber,FormRecord,Prompt";
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colChannelName,
			this.colType,
			this.colFormat,
			this.colLen,
			this.colDec,
			this.colPicklist,
			this.colColumnNumber,
			this.colFormRecord,
			this.colPrompt});
			this.gridView1.GridControl = this.gridRows;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
			this.gridView1.OptionsMenu.EnableColumnMenu = false;
			this.gridView1.OptionsSelection.MultiSelect = true;
			this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
			this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowEditor);
			this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
			this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
			// 
			// colChannelName
			// 
			this.colChannelName.Caption = "Channel";
			this.colChannelName.FieldName = "ChannelName";
			this.colChannelName.Name = "colChannelName";
			this.colChannelName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colChannelName.OptionsColumn.FixedWidth = true;
			this.colChannelName.OptionsFilter.AllowFilter = false;
			this.colChannelName.Visible = true;
			this.colChannelName.VisibleIndex = 0;
			this.colChannelName.Width = 150;
			// 
			// colType
			// 
			this.colType.Caption = "Type";
			this.colType.ColumnEdit = this.cmbType;
			this.colType.FieldName = "Type";
			this.colType.Name = "colType";
			this.colType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colType.OptionsColumn.FixedWidth = true;
			this.colType.OptionsFilter.AllowFilter = false;
			this.colType.Visible = true;
			this.colType.VisibleIndex = 1;
			this.colType.Width = 50;
			// 
			// cmbType
			// 
			this.cmbType.AutoHeight = false;
			this.cmbType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbType.Name = "cmbType";
			this.cmbType.ValueMember = "Type";
			// 
			// colFormat
			// 
			this.colFormat.Caption = "Format";
			this.colFormat.ColumnEdit = this.cmbFormat;
			this.colFormat.FieldName = "Format";
			this.colFormat.Name = "colFormat";
			this.colFormat.OptionsColumn.FixedWidth = true;
			this.colFormat.Visible = true;
			this.colFormat.VisibleIndex = 2;
			this.colFormat.Width = 50;
			// 
			// cmbFormat
			// 
			this.cmbFormat.AutoHeight = false;
			this.cmbFormat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbFormat.Name = "cmbFormat";
			// 
			// colLen
			// 
			this.colLen.Caption = "Len";
			this.colLen.ColumnEdit = this.textEditLen;
			this.colLen.FieldName = "Len";
			this.colLen.Name = "colLen";
			this.colLen.OptionsColumn.FixedWidth = true;
			this.colLen.Visible = true;
			this.colLen.VisibleIndex = 3;
			this.colLen.Width = 20;
			// 
			// textEditLen
			// 
			this.textEditLen.Mask.EditMask = "d";
			this.textEditLen.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.textEditLen.Name = "textEditLen";
			// 
			// colDec
			// 
			this.colDec.Caption = "Dec";
			this.colDec.ColumnEdit = this.textEditDec;
			this.colDec.FieldName = "Dec";
			this.colDec.Name = "colDec";
			this.colDec.OptionsColumn.FixedWidth = true;
			this.colDec.Visible = true;
			this.colDec.VisibleIndex = 4;
			this.colDec.Width = 20;
			// 
			// textEditDec
			// 
			this.textEditDec.Mask.EditMask = "d";
			this.textEditDec.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.textEditDec.Name = "textEditDec";
			// 
			// colPicklist
			// 
			this.colPicklist.Caption = "Picklist";
			this.colPicklist.ColumnEdit = this.cmbPicklist;
			this.colPicklist.FieldName = "Picklist";
			this.colPicklist.Name = "colPicklist";
			this.colPicklist.OptionsColumn.FixedWidth = true;
			this.colPicklist.Visible = true;
			this.colPicklist.VisibleIndex = 5;
			this.colPicklist.Width = 50;
			// 
			// cmbPicklist
			// 
			this.cmbPicklist.AutoHeight = false;
			this.cmbPicklist.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbPicklist.Name = "cmbPicklist";
			this.cmbPicklist.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// colColumnNumber
			// 
			this.colColumnNumber.Caption = "Column Number";
			this.colColumnNumber.ColumnEdit = this.cmbColumnNumber;
			this.colColumnNumber.FieldName = "ColumnNumber";
			this.colColumnNumber.Name = "colColumnNumber";
			this.colColumnNumber.OptionsColumn.FixedWidth = true;
			this.colColumnNumber.Visible = true;
			this.colColumnNumber.VisibleIndex = 6;
			this.colColumnNumber.Width = 50;
			// 
			// cmbColumnNumber
			// 
			this.cmbColumnNumber.AutoHeight = false;
			this.cmbColumnNumber.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbColumnNumber.Name = "cmbColumnNumber";
			// 
			// colFormRecord
			// 
			this.colFormRecord.Caption = "Form Record";
			this.colFormRecord.ColumnEdit = this.cmbFormRecord;
			this.colFormRecord.FieldName = "FormRecord";
			this.colFormRecord.Name = "colFormRecord";
			this.colFormRecord.OptionsColumn.FixedWidth = true;
			this.colFormRecord.Visible = true;
			this.colFormRecord.VisibleIndex = 7;
			this.colFormRecord.Width = 50;
			// 
			// cmbFormRecord
			// 
			this.cmbFormRecord.AutoHeight = false;
			this.cmbFormRecord.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbFormRecord.Name = "cmbFormRecord";
			// 
			// colPrompt
			// 
			this.colPrompt.Caption = "Prompt";
			this.colPrompt.FieldName = "Prompt";
			this.colPrompt.Name = "colPrompt";
			this.colPrompt.OptionsColumn.FixedWidth = true;
			this.colPrompt.Visible = true;
			this.colPrompt.VisibleIndex = 8;
			this.colPrompt.Width = 50;
			// 
			// channelNameButton
			// 
			this.channelNameButton.AutoHeight = false;
			this.channelNameButton.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.channelNameButton.Name = "channelNameButton";
			// 
			// chkStepParam
			// 
			this.chkStepParam.AutoHeight = false;
			this.chkStepParam.Name = "chkStepParam";
			// 
			// chkAssignable
			// 
			this.chkAssignable.AutoHeight = false;
			this.chkAssignable.Name = "chkAssignable";
			// 
			// chkStepOp
			// 
			this.chkStepOp.AutoHeight = false;
			this.chkStepOp.Name = "chkStepOp";
			// 
			// chkDisplayable
			// 
			this.chkDisplayable.AutoHeight = false;
			this.chkDisplayable.Name = "chkDisplayable";
			// 
			// chkLogged
			// 
			this.chkLogged.AutoHeight = false;
			this.chkLogged.Name = "chkLogged";
			// 
			// chkLimits
			// 
			this.chkLimits.AutoHeight = false;
			this.chkLimits.Name = "chkLimits";
			// 
			// cmbSetpoint
			// 
			this.cmbSetpoint.AutoHeight = false;
			this.cmbSetpoint.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbSetpoint.Items.AddRange(new object[] {
			"",
			"Current",
			"Voltage",
			"Power",
			"Chamber"});
			this.cmbSetpoint.Name = "cmbSetpoint";
			this.cmbSetpoint.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// cmbLowLimit
			// 
			this.cmbLowLimit.AutoHeight = false;
			this.cmbLowLimit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbLowLimit.Name = "cmbLowLimit";
			// 
			// cmbHighLimit
			// 
			this.cmbHighLimit.AutoHeight = false;
			this.cmbHighLimit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbHighLimit.Name = "cmbHighLimit";
			// 
			// cmbDecimal
			// 
			this.cmbDecimal.AutoHeight = false;
			this.cmbDecimal.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbDecimal.Name = "cmbDecimal";
			this.cmbDecimal.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// cmbUnits
			// 
			this.cmbUnits.AutoHeight = false;
			this.cmbUnits.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbUnits.Name = "cmbUnits";
			// 
			// chkFormat
			// 
			this.chkFormat.AutoHeight = false;
			this.chkFormat.Name = "chkFormat";
			// 
			// chkMin
			// 
			this.chkMin.AutoHeight = false;
			this.chkMin.Name = "chkMin";
			// 
			// chkPicklist
			// 
			this.chkPicklist.AutoHeight = false;
			this.chkPicklist.Name = "chkPicklist";
			// 
			// chkColumnNumber
			// 
			this.chkColumnNumber.AutoHeight = false;
			this.chkColumnNumber.Name = "chkColumnNumber";
			// 
			// chkFormRecord
			// 
			this.chkFormRecord.AutoHeight = false;
			this.chkFormRecord.Name = "chkFormRecord";
			// 
			// chkPrompt
			// 
			this.chkPrompt.AutoHeight = false;
			this.chkPrompt.Name = "chkPrompt";
			// 
			// chkDataQuality
			// 
			this.chkDataQuality.AutoHeight = false;
			this.chkDataQuality.Name = "chkDataQuality";
			// 
			// barManager1
			// 
			this.barManager1.DockingEnabled = false;
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnAddToEnd,
			this.btnDelete,
			this.btnCut,
			this.btnCopy,
			this.btnPaste,
			this.btnUndo,
			this.btnRedo,
			this.btnInsertBefore,
			this.barMoveUp,
			this.barMoveDown,
			this.btnSelectChannel});
			this.barManager1.MaxItemId = 15;
			// 
			// btnAddToEnd
			// 
			this.btnAddToEnd.Caption = "Add to End";
			this.btnAddToEnd.Id = 3;
			this.btnAddToEnd.Name = "btnAddToEnd";
			this.btnAddToEnd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddToEnd_ItemClick);
			// 
			// btnDelete
			// 
			this.btnDelete.Caption = "Delete";
			this.btnDelete.Id = 4;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
			// 
			// btnCut
			// 
			this.btnCut.Caption = "Cut";
			this.btnCut.Id = 5;
			this.btnCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
			this.btnCut.Name = "btnCut";
			this.btnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCut_ItemClick);
			// 
			// btnCopy
			// 
			this.btnCopy.Caption = "Copy";
			this.btnCopy.Id = 6;
			this.btnCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy_ItemClick);
			// 
			// btnPaste
			// 
			this.btnPaste.Caption = "Paste";
			this.btnPaste.Id = 7;
			this.btnPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPaste_ItemClick);
			// 
			// btnUndo
			// 
			this.btnUndo.Caption = "Undo";
			this.btnUndo.Id = 8;
			this.btnUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
			// 
			// btnRedo
			// 
			this.btnRedo.Caption = "Redo";
			this.btnRedo.Id = 9;
			this.btnRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
			this.btnRedo.Name = "btnRedo";
			this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
			// 
			// btnInsertBefore
			// 
			this.btnInsertBefore.Caption = "Insert Before";
			this.btnInsertBefore.Id = 11;
			this.btnInsertBefore.Name = "btnInsertBefore";
			this.btnInsertBefore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnInsertBefore_ItemClick);
			// 
			// barMoveUp
			// 
			this.barMoveUp.Caption = "Move Up";
			this.barMoveUp.Id = 12;
			this.barMoveUp.Name = "barMoveUp";
			this.barMoveUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMoveUp_ItemClick);
			// 
			// barMoveDown
			// 
			this.barMoveDown.Caption = "Move Down";
			this.barMoveDown.Id = 13;
			this.barMoveDown.Name = "barMoveDown";
			this.barMoveDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMoveDown_ItemClick);
			// 
			// btnSelectChannel
			// 
			this.btnSelectChannel.Caption = "Select Channel";
			this.btnSelectChannel.Id = 14;
			this.btnSelectChannel.Name = "btnSelectChannel";
			this.btnSelectChannel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSelectChannel_ItemClick);
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.btnSelectChannel),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnInsertBefore, true),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnAddToEnd),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
			new DevExpress.XtraBars.LinkPersistInfo(this.barMoveUp, true),
			new DevExpress.XtraBars.LinkPersistInfo(this.barMoveDown),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy, true),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// LogHeaderFormsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridRows);
			this.Name = "LogHeaderFormsEditor";
			this.Size = new System.Drawing.Size(343, 252);
			((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbFormat)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditDec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbPicklist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbColumnNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbFormRecord)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.channelNameButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkStepParam)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAssignable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkStepOp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDisplayable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLogged)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLimits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSetpoint)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbLowLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbHighLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbDecimal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbUnits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkFormat)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPicklist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkColumnNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkFormRecord)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPrompt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDataQuality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			this.ResumeLayout(false);
		}

	}
}

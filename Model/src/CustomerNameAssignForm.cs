/*
 * Shows a grid of setting entries where the user gives each one an alias, customer name,
 * description, unit and time-history flag, then writes accepted edits back into those entries. The
 * caller builds the form, calls Init to bind one GridData per setting, and shows it.
 * ValidatingEditor checks each cell edit as it is committed, and a clipboard paste checks every
 * target row with CheckRow before ApplyRow writes any of them. OK runs DoProcess, which repeats
 * the alias, customer-name and time-history checks over the whole grid, copies changed rows into
 * the settings, fills AkaItems and AliasItems and sets DialogResult. A customer name can only be
 * edited on rows whose MapStatus is None.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using static Model.BaseManager;
using static Model.Map;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing;
using System.ComponentModel;

namespace Model
{
	public class CustomerNameAssignForm : Form
	{
		#region ClipBoard properties
		
		/// <summary>
		/// The getter returns the clipboard text, or an empty string when there is no data object
		/// or no text format, so callers never get null from it.
		/// </summary>
		private String ClipboardData
		{
			get
			{
				IDataObject _IDataObject = Clipboard.GetDataObject();

				if (_IDataObject == null)
					return "";

				if (_IDataObject.GetDataPresent(DataFormats.Text))
					return (String)_IDataObject.GetData(DataFormats.Text);
				else
					return "";
			}
			set
			{
				Clipboard.SetDataObject(value);
			}
		}
		#endregion

		#region Member variable.

        /// <summary>
        /// driver name 
        /// </summary>
        private string driverName = string.Empty;
		/// <summary>
		/// Source of existing names for the case-insensitive lookup in CheckDuplication.
		/// </summary>
		private AkaManager m_akaManager;
		/// <summary>
		/// The grid shows one GridData per entry, and DoProcess writes each row back to the entry
		/// at that row's data-source index.
		/// </summary>
		private List<SettingInfo> m_targetSettingInfoList;
		/// <summary>
		/// Extra names a customer name must not match; may be null, which CheckDuplication allows
		/// for.
		/// </summary>
		private List<string> m_duplicateList;

		/// <summary>
		/// Filled by DoProcess with one item per unmapped row, pairing the channel name with its
		/// customer name, for the caller to read after the dialog closes.
		/// </summary>
		internal List<FileItem> AkaItems = new List<FileItem>();
		/// <summary>
		/// Filled by DoProcess for unmapped rows and for mapped rows whose alias changed.
		/// </summary>
		internal List<FileItem> AliasItems = new List<FileItem>();

		/// <summary>
		/// While true, DoProcess shows a message and applies nothing.
		/// </summary>
		internal bool ReloadRequired { get; set; } = false;

		#endregion
		private const string k_title_NameAssign = "Map Edit";
		/// <summary>
		/// These are looked up with the view's Columns indexer, so each must match a field name of
		/// the bound GridData or no column is found.
		/// </summary>
		private const string COLUMN_MAPSTATUS = "MapStatus";
		private const string COLUMN_TYPE = "Type";
		private const string COLUMN_FULLPATH = "FullPath";
        private const string COLUMN_ALIAS = "Alias";
        private const string COLUMN_CUSTOMER = "CustomerName";
		private const string COLUMN_DESCRIPTION = "Description";
		private const string COLUMN_UNIT = "Unit";
		private const string COLUMN_TH = "TimeHistory";
        #region // Constructor

        /// <summary>
        /// Only stores references; the grid stays unbound until Init is called.
        /// </summary>
        internal CustomerNameAssignForm(string driverName, AkaManager akaManager, List<SettingInfo> targetSettingInfoList, List<string> duplicateList)
		{
			InitializeComponent();

			m_targetSettingInfoList = targetSettingInfoList;
			m_akaManager = akaManager;
			m_duplicateList = duplicateList;
			InitControl(driverName);
		}
		/// <summary>
		/// The driver name is appended only when non-empty, e.g. "Drv1" gives "Map Edit - Drv1".
		/// Cell-level multi-select is what lets paste and time-history clicks act on several
		/// selected rows, and grid copies include the column headers.
		/// </summary>
		private void InitControl(string driverName)
		{
			// Set form's text
			this.Text = k_title_NameAssign;
            if(!string.IsNullOrEmpty(driverName))
                this.Text += " - " + driverName;

			// Set grid view.
			m_assignGridView.OptionsSelection.MultiSelect = true;
			m_assignGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
			m_assignGridView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.True;
		}

		#endregion

		#region // Initializer
		/// <summary>
		/// Binds through a BindingSource, whose EndEdit the validation handler calls to commit a
		/// cell into its GridData. Must run before the form is shown; returns what
		/// InitializeColumnSettings returns.
		/// </summary>
		public bool Init()
        {
			// Set grid control with grid data.
			var gridDatas = new List<GridData>();
			foreach (var setting in m_targetSettingInfoList)
            {
				var gridData = new GridData(setting);
				gridDatas.Add(gridData);
			}
			m_assignGridControl.DataSource = new BindingSource(gridDatas, string.Empty);

			return InitializeColumnSettings();
		}
		/// <summary>
		/// Hides every column, then shows FullPath, Alias, CustomerName, Description, Unit and
		/// TimeHistory in that order. MapStatus and Type stay hidden but remain readable through
		/// GetRowCellValue. FullPath is read-only here, and CustomerName and TimeHistory are
		/// further limited per row by GridView_ShowingEditor. Returns false in every case.
		/// </summary>
		private bool InitializeColumnSettings()
		{
			foreach (GridColumn column in m_assignGridView.Columns)
			{
				column.Visible = false;
			}

			var fullPathColumn = m_assignGridView.Columns[COLUMN_FULLPATH];
			fullPathColumn.VisibleIndex = 0;
			fullPathColumn.OptionsColumn.AllowEdit = false;

			var aliasColumn = m_assignGridView.Columns[COLUMN_ALIAS];
			aliasColumn.VisibleIndex = 1;
			aliasColumn.OptionsColumn.AllowEdit = true;

			var customerColumn = m_assignGridView.Columns[COLUMN_CUSTOMER];
			customerColumn.VisibleIndex = 2;
			customerColumn.OptionsColumn.AllowEdit = true;

			var descriptionColumn = m_assignGridView.Columns[COLUMN_DESCRIPTION];
			descriptionColumn.VisibleIndex = 3;
			descriptionColumn.OptionsColumn.AllowEdit = true;

			var unitColumn = m_assignGridView.Columns[COLUMN_UNIT];
			unitColumn.VisibleIndex = 4;
			unitColumn.OptionsColumn.AllowEdit = true;

			var thColumn = m_assignGridView.Columns[COLUMN_TH];
			thColumn.VisibleIndex = 5;
			thColumn.OptionsColumn.AllowEdit = true;
			thColumn.Width = 30;

			return false;
		}
		#endregion

		#region // Check methods.
		/// <summary>
		/// Whole-grid mode: with a null name and index -1 no row is replaced, so every customer
		/// name is read from the grid.
		/// </summary>
		private string CheckCustomerNames()
		{
			return CheckCustomerName(null, -1);
		}

		/// <summary>
		/// When index names a row, name stands in for that row's cell, so a proposed edit is
		/// compared with the other rows before it is committed. An empty name fails, and so does a
		/// case-insensitive repeat of an earlier unmapped row's name, e.g. "Pump" then "PUMP".
		/// Returns the first failure message, or an empty string when valid.
		/// </summary>
		private string CheckCustomerName(string name, int index)
        {
			string checkResult = string.Empty;
			GridView gridView = m_assignGridControl.MainView as GridView;

			List<string> items = new List<string>();

			for (int rowHandle = 0; rowHandle < gridView.DataRowCount; rowHandle++)
			{
				string value = rowHandle == index ? name : gridView.GetRowCellDisplayText(rowHandle, gridView.Columns[COLUMN_CUSTOMER]);
				if (value == string.Empty)
				{
					checkResult = "The customer name cannot be emply : " + value;
					return checkResult;
				}
				else if (items.Contains(value, StringComparer.OrdinalIgnoreCase))
				{
					checkResult = "The customer name has already existed : " + value;
					return checkResult;
				}

				// Names on already-mapped rows never enter the list, so they are not compared with
				// later rows and are not sent to the outer checks below.
				if ((MapStatusEnum)gridView.GetRowCellValue(rowHandle, gridView.Columns[COLUMN_MAPSTATUS]) == MapStatusEnum.None)
				{
					items.Add(value);
					continue;
				}
			}

			// A non-empty proposed name replaces the list, so the outer checks run on it alone; in
			// whole-grid mode every collected name is checked.
			if (!string.IsNullOrEmpty(name))
			{
				items.Clear();
				items.Add(name);
			}
			foreach (var item in items)
			{
				checkResult = Channel.CheckInvalidCustomerName(item);
				if (!string.IsNullOrEmpty(checkResult))
					break;

				if (CheckDuplication(item))
				{
					checkResult = "The customer name has already existed : " + item;
					break;
				}
			}

			return checkResult;
		}

		/// <summary>
		/// Returns true at the first of three sources holding the name, ignoring case: AkaManager
		/// entries, the constructor's duplicate list (skipped when null), then
		/// AkaManager.RDBCustomerNameExists. Once one matches, the later sources are not consulted.
		/// </summary>
		private bool CheckDuplication(string customerName)
		{
			bool isDuplicated = false;

			// check the customer name is duplicated with other customer name of aka file
			var foundAkaItem = m_akaManager.Find(customerName, StringComparison.OrdinalIgnoreCase);
			if (foundAkaItem != null)
			{
				isDuplicated = true;
			}
			else if (m_duplicateList != null && m_duplicateList.Contains(customerName, StringComparer.OrdinalIgnoreCase))
			{
				isDuplicated = true;
			}
			else if (AkaManager.RDBCustomerNameExists(customerName))
			{
				isDuplicated = true;
			}

			return isDuplicated;
		}

		private string CheckAliasAll()
		{
			return CheckAlias(null, -1);
		}

		/// <summary>
		/// Collects every non-empty alias, or only the proposed name when it is non-empty, and
		/// passes each to Channel.CheckAlias until one returns a message. Aliases are not compared
		/// with each other here, and an empty alias passes. Clearing an alias (empty name) keeps
		/// the other rows' aliases in the list, so those are rechecked instead.
		/// </summary>
		private string CheckAlias(string name, int index)
        {
			string checkResult = string.Empty;
			GridView gridView = m_assignGridControl.MainView as GridView;
			
			List<string> items = new List<string>();
			for (int rowHandle = 0; rowHandle < gridView.DataRowCount; rowHandle++)
			{
				string value = rowHandle == index ? name : gridView.GetRowCellDisplayText(rowHandle, gridView.Columns[COLUMN_ALIAS]);

				if (value != string.Empty)
				{
					items.Add(value);
				}
			}

			if (!string.IsNullOrEmpty(name))
			{
				items.Clear();
				items.Add(name);
			}

			foreach (var item in items)
			{
				// Placed before the call so the loop ends right after the first non-empty result.
				if (!string.IsNullOrEmpty(checkResult))
					break;

				checkResult = Channel.CheckAlias(item);
			}

			return checkResult;
		}
		#endregion

		#region if validation is included in the column

		/// <summary>
		/// 사용자 편집이 끝나고 값 검증
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_assignGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			// The edited row is the focused row. A failing check sets Valid to false with the
			// message, which keeps the editor open. A passing check calls EndEdit on the
			// BindingSource, which pushes the value into the GridData. Columns other than
			// CustomerName, Alias and Description are not checked.
			try
			{
				string checkResult = string.Empty;
				GridView gridView = sender as GridView;

				GridColumn column = gridView.FocusedColumn;

				// The focused row is the row being validated, and the grid is in
				// cell-select mode. Validation is skipped when nothing is selected.
				int[] selectedRows = gridView.GetSelectedRows();
				int rowIndex = -1;
				if (selectedRows.Length > 0)
					rowIndex = gridView.FocusedRowHandle;
				if (rowIndex < 0)
					return;

				if (column.FieldName == COLUMN_CUSTOMER)
				{
					string value = e.Value.ToString();

					// The row index lets CheckCustomerName put the new value in place of the old
					// cell text, which the grid still holds at this point.
					checkResult = CheckCustomerName(value, rowIndex);
					if (!string.IsNullOrEmpty(checkResult))
					{
						e.Valid = false;
						e.ErrorText = checkResult;
						return;
					}
					else
					{
						((BindingSource)((GridControl)gridView.GridControl).DataSource).EndEdit();
						return;
					}
				}
				else if (column.FieldName == COLUMN_ALIAS)
				{
					string value = e.Value.ToString();

					checkResult = CheckAlias(value, rowIndex);
					if (!string.IsNullOrEmpty(checkResult))
					{
						e.Valid = false;
						e.ErrorText = checkResult;
						return;
					}
					else
					{
						((BindingSource)((GridControl)gridView.GridControl).DataSource).EndEdit();
						return;
					}
				}
				else if (column.FieldName == COLUMN_DESCRIPTION)
				{
					string value = e.Value.ToString();
					checkResult = Channel.CheckDescription(value);
					if(!string.IsNullOrEmpty(checkResult))
                    {
						e.Valid = false;
						e.ErrorText = checkResult;
						return;
					}
                    else
                    {
						((BindingSource)((GridControl)gridView.GridControl).DataSource).EndEdit();
						return;
					}
				}
			}
			catch (Exception)
			{
			}
		}
        #endregion if validation is included in the column Part

        #region // Okay process
        /// <summary>
        /// Returns true when no row has TimeHistory set; otherwise it returns Core.IsModelStop. It
        /// reads the bound GridData objects, so values toggled in the grid count.
        /// </summary>
        private bool CheckTHAvalable()
		{
			bool isExistTH = false;
			for (int rowHandle = 0; rowHandle < m_assignGridView.RowCount; rowHandle++)
			{
				var row = m_assignGridView.GetRow(rowHandle) as GridData;
				if (row.TimeHistory)
				{
					isExistTH = true;
					break;
				}
			}
			if (isExistTH)
            {
				return Core.IsModelStop();
			}
			return true;
		}

		/// <summary>
		/// Process check and assign the grid's input into setting info.
		/// </summary>
		internal void DoProcess()
		{
			// isChanged is not reassigned, so each |= below just marks that a change was found.
			bool isChanged = true;

			// Returns before anything touches the item lists or the settings.
			if (ReloadRequired)
				{
				MessageBox.Show("Mapping has been changed from out side of this dialog, so you need to re-open this dialog for mapping items.", this.Text);
				return;
			}

			bool isCompleteToAssign = false;

			// Each check runs only if the earlier ones passed (alias, then customer names, then
			// time history), so the user sees only the first failure.
			string checkResult = CheckAliasAll();
			if (string.IsNullOrEmpty(checkResult))
			{
				checkResult = CheckCustomerNames();
			}
            if (string.IsNullOrEmpty(checkResult) && !CheckTHAvalable())
            {
				checkResult = "Cannot assign item with TimeHistory true while the model is running.";
			}
			if (string.IsNullOrEmpty(checkResult))
			{
				for (int rowHandle = 0; rowHandle < m_assignGridView.RowCount; rowHandle++)
				{
					var row = m_assignGridView.GetRow(rowHandle) as GridData;
					// GetDataSourceRowIndex maps the view row back to its position in the bound
					// list, which was built in the same order as m_targetSettingInfoList.
					var targetSettingInfo = m_targetSettingInfoList[m_assignGridView.GetDataSourceRowIndex(rowHandle)];

					// Unmapped rows produce both an aka item and an alias item. Mapped rows
					// produce an alias item only when the alias differs from the stored one, e.g.
					// "T1" changed to "T2".
					if (row.MapStatus == MapStatusEnum.None)
					{
						AkaItems.Add(new FileItem(row.ChannelName, string.Empty, row.CustomerName, string.Empty));
						AliasItems.Add(new FileItem(row.ChannelName, string.Empty, row.Alias, string.Empty));
					}
					else if (targetSettingInfo.Alias != row.Alias)
                    {
						AliasItems.Add(new FileItem(row.ChannelName, string.Empty, row.Alias, string.Empty));
					}

					// A previously unmapped setting is marked Connected before the comparison.
					if (targetSettingInfo.MapStatus == MapStatusEnum.None)
					{
						targetSettingInfo.MapStatus = MapStatusEnum.Connected;
					}

					// All five editable fields are copied together whenever CompareToSettingInfo
					// reports a difference.
					if (!row.CompareToSettingInfo(targetSettingInfo))
					{
                        targetSettingInfo.CustomerName = row.CustomerName;
						targetSettingInfo.Alias = row.Alias;
                        targetSettingInfo.Description = row.Description;
						targetSettingInfo.Unit = row.Unit;
                        targetSettingInfo.TimeHistory = row.TimeHistory;

						isCompleteToAssign |= isChanged;
                    }
				}
				
				// Any queued item counts as a change even when no field differed. The dialog ends
				// with OK when something changed and Cancel otherwise; it stays open only when a
				// check failed.
				if(AkaItems.Count > 0 || AliasItems.Count > 0)
					isCompleteToAssign |= isChanged;

				if (isCompleteToAssign)
					DialogResult = DialogResult.OK;
				else
					DialogResult = DialogResult.Cancel;
				Close();
			}
			else
			{
				MessageBox.Show(checkResult, this.Text);
			}
		}
		private void m_okButton_Click(object sender, EventArgs e)
		{
			DoProcess();
		}
		private void m_cancelButton_Click(object sender, EventArgs e)
		{
			// Leaves the settings and the item lists untouched.
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion // Okay process

		#region // Context menu

		/// <summary>
		/// While a cell is being edited, copies only the selected text of a text editor, or a check
		/// editor's state name such as "Checked". Otherwise the grid copies its selected cells. An
		/// exception makes the copy do nothing.
		/// </summary>
		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_assignGridView.IsEditing)
				{
					if (m_assignGridView.ActiveEditor is TextEdit)
						ClipboardData = (m_assignGridView.ActiveEditor as TextEdit).SelectedText;
                    else if(m_assignGridView.ActiveEditor is CheckEdit)
						ClipboardData = (m_assignGridView.ActiveEditor as CheckEdit).CheckState.ToString();
                }
				else
					m_assignGridView.CopyToClipboard();
			}
            catch (Exception)
            {
			}
        }

		/// <summary>
		/// In an open text editor the clipboard replaces the selected text. In a check editor only
		/// the exact text "Checked" checks it and anything else unchecks it. Outside edit mode,
		/// PasteCells handles multi-cell data.
		/// </summary>
		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_assignGridView.IsEditing)
				{
					if (m_assignGridView.ActiveEditor is TextEdit)
						(m_assignGridView.ActiveEditor as TextEdit).SelectedText = ClipboardData;
                    else if (m_assignGridView.ActiveEditor is CheckEdit)
						(m_assignGridView.ActiveEditor as CheckEdit).CheckState = ClipboardData.ToString() == CheckState.Checked.ToString() ? CheckState.Checked : CheckState.Unchecked;
                }
				else
					PasteCells();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Lines are split on CR and LF with blanks dropped, so "a\tb\r\nc\td\r\n" gives two lines.
		/// Every target row is checked before any is written, and the first error is shown with
		/// nothing applied.
		/// </summary>
		private void PasteCells()
		{
			var rows = ClipboardData.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			if (rows.Length < 1)
				return;

			int rowIndex = m_assignGridView.FocusedRowHandle; 
			int currentIndex = rowIndex;
			int[] selectedRows = m_assignGridView.GetSelectedRows();

			// With more lines than selected rows, lines go to consecutive rows from the focused
			// row and stop at the end of the grid. E.g., three lines focused on row 8 of a 10-row
			// grid fill rows 8 and 9, and the third line is dropped.
			if (rows.Length > selectedRows.Length)
			{
				foreach (var row in rows)
				{
					var checkResult = CheckRow(row, currentIndex++);
					if (!string.IsNullOrEmpty(checkResult))
					{
						MessageBox.Show(checkResult, this.Text);
						return;
					}

					if (!m_assignGridView.IsValidRowHandle(currentIndex))
						break;
				}

				foreach (var row in rows)
				{
					ApplyRow(row, rowIndex++);
					if (!m_assignGridView.IsValidRowHandle(rowIndex))
						break;
				}
			}
			else
			{
				// Otherwise selected row i gets line i, and rows past the last line reuse it, e.g.
				// one line with three rows selected pastes that line into all three.
				for (int i = 0; i < selectedRows.Length; i++)
				{
					int realRowIndex = selectedRows[i];
					if (!m_assignGridView.IsValidRowHandle(realRowIndex))
						continue;

					var row = i < rows.Length ? rows[i] : rows.Last();
					var checkResult = CheckRow(row, realRowIndex);
					if(!string.IsNullOrEmpty(checkResult))
                    {
						MessageBox.Show(checkResult, this.Text);
						return;
                    }
				}
				for (int i = 0; i < selectedRows.Length; i++)
				{
					int realRowIndex = selectedRows[i];
					if (!m_assignGridView.IsValidRowHandle(realRowIndex))
						continue;
					var row = i < rows.Length ? rows[i] : rows.Last();
					ApplyRow(row, realRowIndex);
				}
			}
		}

		/// <summary>
		/// Tab-separated values map onto visible columns starting at the focused column. E.g., with
		/// Alias focused, "x\ty" checks x as an alias and y as a customer name. Values past the
		/// last visible column are ignored, and Unit has no rule. Stops at the first failing value;
		/// a message without " : " gets the value appended in quotes.
		/// </summary>
		private string CheckRow(string data, int rowHandle)
        {
			string checkResult = string.Empty;
			if (data == string.Empty)
				return string.Empty;
			var values = data.Split(new char[] { '\t' });
			int column_startIndex = m_assignGridView.FocusedColumn.VisibleIndex;
			for (int i = 0; i < values.Length; i++)
			{
				var value = values[i];
				if (column_startIndex + i >= m_assignGridView.VisibleColumns.Count)
					break;
				string fieldName = m_assignGridView.VisibleColumns[column_startIndex + i].FieldName;
				switch (fieldName)
				{
					case COLUMN_FULLPATH:
						checkResult = "It doesn't allow to paste to the Full Path columns.";
						break;
					case COLUMN_ALIAS:
						checkResult = Channel.CheckAlias(value);
						break;
					case COLUMN_CUSTOMER:
						// Customer names paste only into unmapped rows. Passing rowHandle makes
						// the pasted value replace that row's cell in the grid-wide duplicate
						// scan.
						if ((MapStatusEnum)m_assignGridView.GetRowCellValue(rowHandle, 
							m_assignGridView.Columns[COLUMN_MAPSTATUS]) != MapStatusEnum.None)
                        {
							checkResult = "It doesn't allow to paste to uneditable CustomerName columns.";
						}
						if (string.IsNullOrEmpty(checkResult))
							checkResult = Channel.CheckInvalidCustomerName(value);
						if (string.IsNullOrEmpty(checkResult))
							checkResult = CheckCustomerName(value, rowHandle);
						break;
					case COLUMN_DESCRIPTION:
						checkResult = Channel.CheckDescription(value);
						break;
					case COLUMN_TH:
						if (CheckReadonlyTH(m_assignGridView, rowHandle))
						{
							checkResult = "It doesn't allow to paste to uneditable Time History columns.";
						}
                        else if (value != CheckState.Checked.ToString() && value != CheckState.Unchecked.ToString())
                        {
							checkResult = "The paste data cannot be recognized to valid data for Time History columns.";
						}
						break;
				}
                if (string.IsNullOrEmpty(checkResult))
					continue;

				if (!checkResult.Contains(" : "))
					checkResult += " : \"" + value + "\"";
				break;
			}

			return checkResult;
		}

		/// <summary>
		/// Uses the same column mapping as CheckRow and reads the focused column again, so it
		/// relies on CheckRow having accepted the same data with the same focus. TimeHistory text
		/// is parsed to a CheckState; other values are written as raw strings.
		/// </summary>
		private void ApplyRow(string data, int currentRowHandle)
		{
			if (data == string.Empty)
				return;
			var values = data.Split(new char[] { '\t' });
			int column_startIndex = m_assignGridView.FocusedColumn.VisibleIndex;
			for (int i = 0; i < values.Length; i++)
			{
				if (column_startIndex + i >= m_assignGridView.VisibleColumns.Count)
					break;

				var column = m_assignGridView.VisibleColumns[column_startIndex + i];
				if (column != m_assignGridView.Columns[COLUMN_TH])
				{
					m_assignGridView.SetRowCellValue(currentRowHandle, column, values[i]);
				}
                else
                {
					m_assignGridView.SetRowCellValue(currentRowHandle, column, (CheckState)Enum.Parse(typeof(CheckState), values[i]));
				}
			}
		}
        #endregion // == Context menu

        #region // Grid's events
        private void GridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView view = sender as GridView;
            // Negative handles are not data rows, so they are skipped.
            if (view == null || e.RowHandle < 0) return;

            // Greys the cells the user cannot change: MapStatus and FullPath always, CustomerName
            // on mapped rows, and TimeHistory on read-only rows. These match the conditions
            // GridView_ShowingEditor uses.
            if ((MapStatusEnum)view.GetRowCellValue(e.RowHandle, view.Columns[COLUMN_MAPSTATUS]) == MapStatusEnum.None)
            {
                if (e.Column == view.Columns[COLUMN_MAPSTATUS])
                    e.Appearance.BackColor = Color.DarkGray;
                else if (e.Column == view.Columns[COLUMN_FULLPATH])
                    e.Appearance.BackColor = Color.DarkGray;
            }
            else
            {
                if (e.Column == view.Columns[COLUMN_MAPSTATUS])
                    e.Appearance.BackColor = Color.DarkGray;
                else if (e.Column == view.Columns[COLUMN_FULLPATH])
                    e.Appearance.BackColor = Color.DarkGray;
                else if (e.Column == view.Columns[COLUMN_CUSTOMER])
                    e.Appearance.BackColor = Color.DarkGray;
            }
            if (e.Column == view.Columns[COLUMN_TH])
            {
                if (CheckReadonlyTH(view, e.RowHandle))
					e.Appearance.BackColor = Color.DarkGray;
            }
        }
        /// <summary>
        /// Cancels the CustomerName editor on mapped rows. On an editable TimeHistory cell, opening
        /// the editor flips the focused value directly; on read-only rows the editor is cancelled.
        /// </summary>
        private void GridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            GridView view = sender as GridView;
            GridColumn focusedColumn = view.FocusedColumn;
            if (focusedColumn == view.Columns[COLUMN_CUSTOMER])
                e.Cancel = (MapStatusEnum)view.GetFocusedRowCellValue(view.Columns[COLUMN_MAPSTATUS]) != MapStatusEnum.None;
            else if (focusedColumn == view.Columns[COLUMN_TH])
			{
                int rowHandle = view.FocusedRowHandle;
                bool isReadOnly = CheckReadonlyTH(view, rowHandle);
                if (!isReadOnly)
                {
                    bool isChecked = (bool)view.GetRowCellValue(rowHandle, view.FocusedColumn);
                    view.SetRowCellValue(rowHandle, focusedColumn, !isChecked);
                }
                e.Cancel = isReadOnly;
            }
        }
        /// <summary>
        /// TimeHistory is read-only when the row's hidden Type is Parameter or SystemSet; every
        /// other type is editable.
        /// </summary>
        private bool CheckReadonlyTH(GridView gridView, int handle)
        {
            eRemoteType type = (eRemoteType)gridView.GetRowCellValue(handle, gridView.Columns[COLUMN_TYPE]);
            return type == eRemoteType.Parameter || type == eRemoteType.SystemSet;
        }
        /// <summary>
        /// Clicking an editable TimeHistory cell sets every editable selected row to the inverse of
        /// the focused row's value, so a mixed selection becomes uniform. E.g., focused true with
        /// others false makes all false. Read-only selected rows are skipped, and RefreshData
        /// redraws the grid.
        /// </summary>
        private void GridView_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            GridView view = sender as GridView;

            if (e.Column == view.Columns[COLUMN_TH])
            {
                int rowHandle = view.FocusedRowHandle;

                if (!CheckReadonlyTH(view, rowHandle))
                {
					var column = view.FocusedColumn;
                    bool isChecked = (bool)view.GetRowCellValue(rowHandle, column);
					foreach (int handle in view.GetSelectedRows())
					{
                        if (!CheckReadonlyTH(view, handle))
						{
							view.SetRowCellValue(handle, column, !isChecked);
						}
					}
					view.RefreshData();
				}
            }
        }
        #endregion // Grid's events

		#region // Designer

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraGrid.GridControl m_assignGridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView m_assignGridView;
		private DevExpress.XtraEditors.PanelControl panelControl2;
		private DevExpress.XtraEditors.SimpleButton m_cancelButton;
		private DevExpress.XtraEditors.SimpleButton m_okButton;
		private System.Windows.Forms.ContextMenuStrip m_gridViewContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;

		/// <summary>
		/// Disposing the designer container also releases the context menu created with it.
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
		/// Wires the Ctrl+C and Ctrl+V menu items, the OK and Cancel buttons and four grid events,
		/// and turns off sorting, filtering, grouping and column moving.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerNameAssignForm));
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.m_assignGridControl = new DevExpress.XtraGrid.GridControl();
			this.m_gridViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_assignGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
			this.m_cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_okButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_assignGridControl)).BeginInit();
			this.m_gridViewContextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_assignGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
			this.panelControl2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl1
			// 
			this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panelControl1.Controls.Add(this.m_assignGridControl);
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(541, 255);
			this.panelControl1.TabIndex = 0;
			// 
			// m_assignGridControl
			// 
			this.m_assignGridControl.ContextMenuStrip = this.m_gridViewContextMenuStrip;
			this.m_assignGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_assignGridControl.Location = new System.Drawing.Point(2, 2);
			this.m_assignGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_assignGridControl.MainView = this.m_assignGridView;
			this.m_assignGridControl.Name = "m_assignGridControl";
			this.m_assignGridControl.Size = new System.Drawing.Size(537, 251);
			this.m_assignGridControl.TabIndex = 0;
			this.m_assignGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.m_assignGridView});
			// 
			// m_gridViewContextMenuStrip
			// 
			this.m_gridViewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.copyToolStripMenuItem,
			this.pasteToolStripMenuItem});
			this.m_gridViewContextMenuStrip.Name = "m_gridViewContextMenuStrip";
			this.m_gridViewContextMenuStrip.Size = new System.Drawing.Size(145, 48);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.pasteToolStripMenuItem.Text = "Paste";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// m_assignGridView
			// 
			this.m_assignGridView.ActiveFilterEnabled = false;
			this.m_assignGridView.GridControl = this.m_assignGridControl;
			this.m_assignGridView.Name = "m_assignGridView";
			this.m_assignGridView.OptionsCustomization.AllowColumnMoving = false;
			this.m_assignGridView.OptionsCustomization.AllowFilter = false;
			this.m_assignGridView.OptionsCustomization.AllowGroup = false;
			this.m_assignGridView.OptionsCustomization.AllowQuickHideColumns = false;
			this.m_assignGridView.OptionsCustomization.AllowSort = false;
			this.m_assignGridView.OptionsFind.AllowFindPanel = false;
			this.m_assignGridView.OptionsFind.HighlightFindResults = false;
			this.m_assignGridView.OptionsHint.ShowColumnHeaderHints = false;
			this.m_assignGridView.OptionsHint.ShowFooterHints = false;
			this.m_assignGridView.OptionsMenu.EnableColumnMenu = false;
			this.m_assignGridView.OptionsMenu.EnableFooterMenu = false;
			this.m_assignGridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.m_assignGridView.OptionsMenu.ShowAutoFilterRowItem = false;
			this.m_assignGridView.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
			this.m_assignGridView.OptionsMenu.ShowGroupSortSummaryItems = false;
			this.m_assignGridView.OptionsMenu.ShowGroupSummaryEditorItem = true;
			this.m_assignGridView.OptionsMenu.ShowSplitItem = false;
			this.m_assignGridView.OptionsView.ShowGroupPanel = false;
			this.m_assignGridView.OptionsView.ShowIndicator = false;
			this.m_assignGridView.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.GridView_RowCellClick);
			this.m_assignGridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.GridView_RowCellStyle);
			this.m_assignGridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.GridView_ShowingEditor);
			this.m_assignGridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.m_assignGridView_ValidatingEditor);
			// 
			// panelControl2
			// 
			this.panelControl2.Controls.Add(this.m_cancelButton);
			this.panelControl2.Controls.Add(this.m_okButton);
			this.panelControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControl2.Location = new System.Drawing.Point(0, 255);
			this.panelControl2.LookAndFeel.UseDefaultLookAndFeel = false;
			this.panelControl2.Name = "panelControl2";
			this.panelControl2.Size = new System.Drawing.Size(541, 36);
			this.panelControl2.TabIndex = 1;
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cancelButton.Location = new System.Drawing.Point(461, 5);
			this.m_cancelButton.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_cancelButton.TabIndex = 1;
			this.m_cancelButton.Text = "&Cancel";
			this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
			// 
			// m_okButton
			// 
			this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_okButton.Location = new System.Drawing.Point(380, 5);
			this.m_okButton.LookAndFeel.UseDefaultLookAndFeel = false;
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.Size = new System.Drawing.Size(75, 23);
			this.m_okButton.TabIndex = 0;
			this.m_okButton.Text = "&OK";
			this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
			// 
			// CustomerNameAssignForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(541, 291);
			this.Controls.Add(this.panelControl2);
			this.Controls.Add(this.panelControl1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CustomerNameAssignForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = k_title_NameAssign;
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_assignGridControl)).EndInit();
			this.m_gridViewContextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_assignGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
			this.panelControl2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion // Designer
    }
}

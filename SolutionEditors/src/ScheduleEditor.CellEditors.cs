/*
 * Builds the DevExpress grid columns and per-type cell editors for schedule pages and handles the
 * grid events that gate, check and draw cells. Two layouts are served. In the matrix view, each
 * grid column is one page.aryCols entry and rows are data rows; row 0 is treated as fixed except
 * on battery test pages. In the list view, each row handle indexes page.aryCols and column 1 holds
 * that entry's value. CreateColumn calls CreateCellEditor, which fills combo boxes through
 * FillComboBox. The ShowingEditor handlers store _OldValue before an edit, and
 * GridMatrixView_ValidatingEditor writes it back when a channel is repeated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Export;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using SolutionData;
using Console.Shared;

namespace SolutionEditors
{
	public partial class ScheduleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
	{
		#region Column creation

		/// <summary>
		/// Adds or inserts the grid column for page.aryCols[iCol], sets its caption, editor,
		/// alignment, freeze, visibility and header icon, and returns true only when a second
		/// header line was appended, so the caller knows the header grew taller.
		/// </summary>
		public bool CreateColumn(ref GridView view, ref SchedulePage page, int iCol)	//returns whether to adjust the column width
		{
			GridColumn col = null;

			// An index equal to the column count appends the column; any other index inserts it in
			// front of the existing column.
			if (iCol == -1 || iCol == view.Columns.Count)
			{
				col = view.Columns.Add();
			}
			else
			{
				// The inserted column takes the visible index of the column that held that slot,
				// so it appears where that column was shown.
				int iVisIndex = view.Columns[iCol].VisibleIndex;
				col = view.Columns.Insert(iCol);
				col.VisibleIndex = iVisIndex;
			}
			// Tag carries the column definition, and FieldName "Column"+(iCol+1) names the unbound
			// field, e.g. iCol 0 gives "Column1".
			col.Tag = page.aryCols[iCol];
			col.UnboundType = UnboundColumnType.Object;
			string strDescription = page.aryCols[iCol].Description;
			
			bool bAdjustColWidth = false;
			// When an extra header field is configured, it is read for the column's channel. A
			// zero return whose text differs from the channel name (case-insensitive) adds a
			// second line, e.g. "Voltage" becomes "Voltage\n(Cell V)".
			if (strAdditionalHdrField != "")
			{
				StringBuilder sb = new StringBuilder(512);
				int iRet = RDB.RDBGetHandleRead(page.aryCols[iCol].Channel, strAdditionalHdrField, sb);
				if (iRet == 0)
				{
					string strAddDscr = sb.ToString();
					if (string.Compare(page.aryCols[iCol].Channel, strAddDscr, true) != 0)
					{
						strDescription += "\n(" + strAddDscr + ")";
						bAdjustColWidth = true;
					}
				}
			}
			// Battery test pages get a blank caption, since their headers show nothing.
			if (schdata.IsBatteryTestPage(page.PageName) || schdata.IsBatteryTypeTestPage(page.PageName))
				SetGridColumnProperties(ref col, "Column" + (iCol + 1).ToString(), " ", false);
			else
				SetGridColumnProperties(ref col, "Column" + (iCol + 1).ToString(), strDescription, false);
			// The width is measured from the caption just set, before any visibility change below.
			col.Width = col.GetBestWidth();
			
			
			// Columns described as EOS condition, action, goto or ignore-time stay in the grid but
			// are hidden.
			if (strDescription == ScheduleColType.EOSCONDITION || strDescription == ScheduleColType.EOSACTION || strDescription == ScheduleColType.EOSGOTO || strDescription == ScheduleColType.EOSIGNORETIME)
				col.Visible = false;

			col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			
			string strType = page.aryCols[iCol].Type;
			col.ColumnEdit = CreateCellEditor(strType, page.aryCols[iCol].TypeValue, page.aryCols[iCol].iDecimalPoints);
			// Numeric and time cells align right.
			if (ScheduleColDef.IsNumericColumn(strType) || ScheduleColDef.IsTimeColumn(strType))
				col.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;

			// Columns before iFreezeCol stay fixed on the left. Columns before iFirstCol-1 are
			// hidden, e.g. iFirstCol 3 hides columns 0 and 1.
			if (iCol < schdata.iFreezeCol)
				col.Fixed = FixedStyle.Left;
			if (iCol < schdata.iFirstCol - 1)
				col.Visible = false;
			
			// Icon 0 marks a column locked while online and icon 1 one not shown at runtime. When
			// both apply, icon 1 wins because it is set last.
			if (AppInfo.Online && page.aryCols[iCol].bLock)
			{
				view.Images = imageCollection1;
				col.ImageOptions.ImageIndex = 0;
			}
			if (!page.aryCols[iCol].bRuntimeShow)
			{
				view.Images = imageCollection1;
				col.ImageOptions.ImageIndex = 1;
			}
			return bAdjustColWidth;
		}

		/// <summary>
		/// Picks the repository editor for a column type. It returns null for unlisted types and
		/// for SETPOINT columns whose type value does not split into exactly three parts, leaving
		/// the column without a ColumnEdit.
		/// </summary>
		private RepositoryItem CreateCellEditor(string strColType, string strTypeValue, int numDecimalPoints)
		{
			
			// USERLIST choices come straight from the ';'-separated type value; the list types
			// below get their choices from schdata.
			if (strColType == ScheduleColType.USERLIST)
			{
				RepositoryItemComboBox cbo = new RepositoryItemComboBox();
				FillComboBox(ref cbo, strTypeValue);
				return cbo;
			}
			else if (strColType == ScheduleColType.EPICKLIST
				|| strColType == ScheduleColType.PICKLIST
				|| strColType == ScheduleColType.MODES
				|| strColType == ScheduleColType.TESTS
				|| strColType == ScheduleColType.LIMITS
				|| strColType == ScheduleColType.LOGS
				|| strColType == ScheduleColType.FILELIST
				|| strColType == ScheduleColType.PROCEDURELIST
				|| strColType == ScheduleColType.ECHANNEL_PKL)
			{
				RepositoryItemComboBox cbo = new RepositoryItemComboBox();
				// Drop-list types only allow picking an item, while the other list types also
				// accept typed text.
				if (ScheduleColDef.IsDropListComboBoxColumn(strColType))
					cbo.TextEditStyle = TextEditStyles.DisableTextEditor;		// dropdown, not editable
				
				FillComboBox(ref cbo, schdata.GetCboColumnChoiceList(strColType, strTypeValue));
				
				return cbo;
			}
			else if (ScheduleColDef.IsNumericColumn(strColType))
			{
				RepositoryItemTextEdit txt = new RepositoryItemTextEdit();
				// A decimal count of -1 leaves the text unmasked, and ValidateNUMCell then checks
				// NUM cells instead. A count of 2 gives the numeric mask "F2".
				if (numDecimalPoints != -1)
				{
					txt.Mask.MaskType = MaskType.Numeric;
					txt.Mask.EditMask = "F" + numDecimalPoints.ToString();
				}
				return txt;
			}
			else if (strColType == ScheduleColType.INT)
			{
				// Up to nine digits.
				return new RepositoryItemTextEdit() { Mask = { MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric, EditMask = "#########" } };
			}
			else if (strColType == ScheduleColType.TIME)
			{
				// Simple mask taking two digits for each of three fields.
				return new RepositoryItemTextEdit() { Mask = { MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple, EditMask = "00:00:00" } };
			}
			else if (strColType == ScheduleColType.RAMPTYPE)
			{
				RepositoryItemComboBox cbo = new RepositoryItemComboBox();
				cbo.TextEditStyle = TextEditStyles.DisableTextEditor;		// dropdown, not editable
				FillComboBox(ref cbo, schdata.GetCboColumnChoiceList(strColType, strTypeValue));
				return cbo;
			}
			else if (strColType == ScheduleColType.RAMPVALUE)
			{
				RepositoryItemComboBox cbo = new RepositoryItemComboBox();
				cbo.TextEditStyle = TextEditStyles.Standard;
				// Ramp values can be typed or picked, and the list is shown sorted.
				cbo.Sorted = true;
				FillComboBox(ref cbo, schdata.GetCboColumnChoiceList(strColType, strTypeValue));
				return cbo;
			}
			else if (strColType == ScheduleColType.STEPTIME)
			{
				// Time columns take free text; the Validating handler rewrites it into the
				// column's format.
				RepositoryItemTextEdit txt = new RepositoryItemTextEdit();
				txt.Validating += StepTime_Validating;
				return txt;
			}
			else if (strColType == ScheduleColType.TIMETEXTFULL)
			{
				RepositoryItemTextEdit txt = new RepositoryItemTextEdit();
				txt.Validating += TimeTextFull_Validating;
				return txt;
			}
			else if (strColType == ScheduleColType.TIMETEXT)
			{
				RepositoryItemTextEdit txt = new RepositoryItemTextEdit();
				txt.Validating += TimeText_Validating;
				return txt;
			}
			else if (strColType == ScheduleColType.CAPACITY ||
							strColType == ScheduleColType.SETPOINTOPTIONS ||
							strColType == ScheduleColType.EOS ||
							strColType == ScheduleColType.JUMPCOUNTER ||
							strColType == ScheduleColType.JUMPS ||
							strColType == ScheduleColType.JUMPTO ||
							strColType == ScheduleColType.CHANNEL)
			{
				// Read-only button editors; GridMatrixView_ShowingEditor cancels in-cell editing
				// for any read-only ColumnEdit.
				RepositoryItemButtonEdit txt = new RepositoryItemButtonEdit() { TextEditStyle = TextEditStyles.Standard };
				txt.ReadOnly = true;
				return txt;
			}
			else if (strColType == ScheduleColType.SETPOINT)
			{
				// The third ';' part of a SETPOINT type value selects its choice list.
				string[] aryTypeVals = strTypeValue.Split(new char[] { ';' });
				if (aryTypeVals.Length == 3)
				{
					RepositoryItemComboBox cbo = new RepositoryItemComboBox();
					FillComboBox(ref cbo, schdata.GetCboColumnChoiceList(strColType, aryTypeVals[2]));
					return cbo;
				}
			}
			else if (strColType == ScheduleColType.STEPLABEL)	// plain text editor
			{
				return new RepositoryItemTextEdit();
			}
			return null;
		}

		//the following 3 events respond to validations of cell editors by fixing the 
		//time format.
		private void StepTime_Validating(object sender, CancelEventArgs e)	//dd.hh:mm:ss
		{
			TextEdit txt = sender as TextEdit;
			string strInSeconds = schdata.GetTimeCellValueInSeconds(txt.Text);
			txt.Text = schdata.GetFormattedTimeText(strInSeconds, ScheduleColType.STEPTIME);
		}
		private void TimeTextFull_Validating(object sender, CancelEventArgs e)	//HH:MM:SS
		{
			TextEdit txt = sender as TextEdit;
			string strInSeconds = schdata.GetTimeCellValueInSeconds(txt.Text);
			txt.Text = schdata.GetFormattedTimeText(strInSeconds, ScheduleColType.TIMETEXTFULL);
		}
		private void TimeText_Validating(object sender, CancelEventArgs e)	//MM:SS
		{
			TextEdit txt = sender as TextEdit;
			string strInSeconds = schdata.GetTimeCellValueInSeconds(txt.Text);
			txt.Text = schdata.GetFormattedTimeText(strInSeconds, ScheduleColType.TIMETEXT);
		}
		/// <summary>
		/// Replaces the items with the trimmed ';'-separated parts. An empty string yields a single
		/// empty item.
		/// </summary>
		private void FillComboBox(ref RepositoryItemComboBox cbo, string strChoices)
		{
			cbo.Items.Clear();
			string[] aryOptions = strChoices.Split(new char[] { ';' });
			for (int i = 0; i < aryOptions.Length; i++)
			{
				cbo.Items.Add(aryOptions[i].Trim());
			}
		}
		/// <summary>
		/// Same as above for a ready array, trimming each entry.
		/// </summary>
		private void FillComboBox(ref RepositoryItemComboBox cbo, string[] aryItems)
		{
			cbo.Items.Clear();
			cbo.Items.AddRange(aryItems.Select(x => x.Trim()).ToArray());
		}
		#endregion

		#region Multi Line grid code

		/// <summary>
		/// Applies shared options, turning off column moving, filtering and menus and enabling
		/// multi-cell selection. Header grids auto-fit columns with no scrollbars or indicator.
		/// Data grids keep set widths, scroll live and start with a 30-pixel indicator that
		/// GridMatrixView_TopRowChanged widens.
		/// </summary>
		private void SetGridViewProperties(ref GridView view, bool bHeader)
		{
			view.GroupPanelText = "";

			view.OptionsCustomization.AllowColumnMoving = false;
			view.OptionsFilter.AllowColumnMRUFilterList = false;
			view.OptionsFilter.AllowFilterEditor = false;
			view.OptionsFilter.AllowFilterIncrementalSearch = false;
			view.OptionsFilter.AllowMRUFilterList = false;
			view.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
			view.OptionsFilter.FilterEditorUseMenuForOperandsAndOperators = false;
			view.OptionsMenu.EnableColumnMenu = false;
			view.OptionsMenu.EnableFooterMenu = false;
			view.OptionsMenu.EnableGroupPanelMenu = false;
			view.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
			view.OptionsMenu.ShowAutoFilterRowItem = false;
			view.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
			view.OptionsMenu.ShowGroupSortSummaryItems = false;
			view.OptionsMenu.ShowGroupSummaryEditorItem = false;
			view.OptionsMenu.ShowSplitItem = false;
			view.OptionsView.ShowAutoFilterRow = false;
			view.OptionsView.ShowGroupPanel = false;
			view.OptionsView.ShowDetailButtons = false;
			view.OptionsView.ShowGroupExpandCollapseButtons = false;
			view.OptionsView.EnableAppearanceEvenRow = true;
			view.OptionsView.EnableAppearanceOddRow = true;
			// Editing follows schdata.ReadOnly when schedule data exists, and is allowed
			// otherwise.
			if (schdata != null)
				view.OptionsBehavior.Editable = !schdata.ReadOnly;
			else
				view.OptionsBehavior.Editable = true;
			view.OptionsSelection.MultiSelect = true;
			view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
			view.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
						
			if (bHeader == true)
			{
				view.OptionsView.ColumnAutoWidth = true;
				view.HorzScrollVisibility = ScrollVisibility.Never;
				view.VertScrollVisibility = ScrollVisibility.Never;
				view.IndicatorWidth = 0;
			}
			else
			{
				view.OptionsView.ColumnAutoWidth = false;
				view.HorzScrollVisibility = ScrollVisibility.Auto;
				view.VertScrollVisibility = ScrollVisibility.Auto;
				view.ScrollStyle = ScrollStyleFlags.LiveVertScroll | ScrollStyleFlags.LiveHorzScroll;
				view.HorzScrollStep = 3;
				view.IndicatorWidth = 30;
			}
		}

		/// <summary>
		/// Sets the translated caption, field name, unsorted and editable state, and cell font.
		/// Header grids use the header font and centred text.
		/// </summary>
		private void SetGridColumnProperties(ref GridColumn column, string colName, string colCaption, bool bHeader)
		{
			column.Caption = Schedule.GetTranslatedColumnCaption(colCaption);
			column.FieldName = colName;
			column.OptionsColumn.ReadOnly = false;
			column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			column.Visible = true;
			column.AppearanceCell.Font = GridFont;
			if (bHeader == true)
			{
				column.AppearanceCell.Font = _HeaderGridFont;
				column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
				column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
			}
		}

		/// <summary>
		/// Battery pages number rows from 1 (handle 0 shows "1"). Other pages show the handle
		/// itself and leave row 0's indicator undrawn, so handle 1 shows "1".
		/// </summary>
		private void GridMatrixView_CustomDrawDataRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;
			string s = "";
			
			int iOffset = 0;
			if (schdata.IsBatteryTypeTestPage(view.Name) || schdata.IsBatteryTestPage(view.Name))
			{
				iOffset = 0;
				s = (e.RowHandle + 1).ToString();
			}
			else
			{
				iOffset = 1;
				s = e.RowHandle.ToString();
			}
			if (e.Info.IsRowIndicator && e.RowHandle >= iOffset)
			{
				e.Info.DisplayText = s;
				e.Info.ImageIndex = -1;
				e.Appearance.Font = new Font("Segoe UI", 10, FontStyle.Regular);
			}
		}
		/// <summary>
		/// Widens the indicator from the digit count of RowCount, e.g. 1500 rows means 4 digits and
		/// 70 pixels. It only ever grows.
		/// </summary>
		private void GridMatrixView_TopRowChanged(object sender, EventArgs e) 
		{
			GridView view = sender as GridView;
			int iLen = view.RowCount.ToString().Length;
			if (iLen > 4 && view.IndicatorWidth < 85)
				view.IndicatorWidth = 85;
			else if (iLen > 3 && view.IndicatorWidth < 70)
				view.IndicatorWidth = 70;
			else if (iLen > 2 && view.IndicatorWidth < 55)
				view.IndicatorWidth = 55;
			else if (iLen > 1 && view.IndicatorWidth < 45)
				view.IndicatorWidth = 45;
		}	
		/// <summary>
		/// Setting e.Cancel does not return, so the steps below still run after a cancel.
		/// </summary>
		private void GridMatrixView_ShowingEditor(object sender, CancelEventArgs e)
		{
			GridView view = sender as GridView;
			bool bBattPage = schdata.IsBatteryTypeTestPage(view.Name);
			bool bTestPage = schdata.IsBatteryTestPage(view.Name);
			// Row 0 of non-battery pages cannot be edited.
			if (view.FocusedRowHandle == 0 && !bBattPage && !bTestPage)
				e.Cancel = true;
			if (bBattPage || bTestPage)
			{
				// On battery pages the channel column of the first iBattTestPageRequiredRows rows
				// is fixed.
				if (view.FocusedRowHandle < schdata.iBattTestPageRequiredRows && view.FocusedColumn.AbsoluteIndex == 0)	// Set channels to MOD & LED can't be edited
					e.Cancel = true;
			}
			if (view.FocusedColumn.ColumnEdit != null && view.FocusedColumn.ColumnEdit.ReadOnly)
				e.Cancel = true;
			
			SchedulePage page = schdata.GetPage(view.Name);
			int iCol = view.FocusedColumn.AbsoluteIndex;
			
			// Check if the current column is locked. If it is, cancel the edit.
			if (page.aryCols[iCol].bLock && AppInfo.Online)
			{
				e.Cancel = true;
			}

			string strType = page.aryCols[view.FocusedColumn.AbsoluteIndex].Type;
			// These popup-edited types return before _OldValue is stored, so it keeps the previous
			// edit's value.
			if (strType == ScheduleColType.EOS || strType == ScheduleColType.JUMPS || strType == ScheduleColType.JUMPTO
				|| strType == ScheduleColType.JUMPCOUNTER || strType == ScheduleColType.SETPOINTOPTIONS
				|| strType == ScheduleColType.CAPACITY)
				return;

			_OldValue = view.GetFocusedValue();
			
			// The Temperature schedule will not work as needed if only the charge or discharge options are available in the dropdowns
			string strColDescr = page.aryCols[view.FocusedColumn.AbsoluteIndex].Description;
			if (strColDescr == "Current" || strColDescr == "Voltage" || strColDescr == "Power")
			{
				// A mode holding "charge" but not "discharge" drops choices containing "dischg" or
				// "discharge". A mode holding "dischg" or "discharge" drops choices with "charge"
				// but not "discharge". E.g. mode "Charge CC" removes "Dischg 1A".
				string strMode = GetModeCellValue(page,view.FocusedRowHandle).ToLower();
				bool bParseForChargeOption = strMode.IndexOf("charge") != -1 && strMode.IndexOf("discharge") == -1;
				bool bParseForDischargeOption = strMode.IndexOf("dischg") != -1 || strMode.IndexOf("discharge") != -1;
				RepositoryItemComboBox cbo = view.Columns[view.FocusedColumn.AbsoluteIndex].RealColumnEdit as RepositoryItemComboBox;
				string[] aryItems = schdata.GetCboColumnChoiceList(strType, page.aryCols[view.FocusedColumn.AbsoluteIndex].TypeValue);
				cbo.Items.Clear();
				
				for (int i = 0; i < aryItems.Length; i++)
				{
					string sLower = aryItems[i].ToLower();
					if (bParseForChargeOption == true && (sLower.IndexOf("dischg") != -1 || sLower.IndexOf("discharge") != -1))
						continue;
					if (bParseForDischargeOption == true && (sLower.IndexOf("charge") != -1 && sLower.IndexOf("discharge") == -1))
						continue;
					cbo.Items.Add(aryItems[i]);
				}
				
			}
			
		}
		/// <summary>
		/// Returns the text under the first column described "Mode" in data row iRow, treating the
		/// row handle as the data row index. It returns "" when no such column exists, and then no
		/// choice is filtered.
		/// </summary>
		private string GetModeCellValue(SchedulePage page, int iRow)
		{
			for (int iCol = 0; iCol < page.aryCols.Count; iCol++)
			{
				if (page.aryCols[iCol].Description == "Mode")
				{
					return page.gridData.Rows[iRow].ItemArray[iCol].ToString();
				}
			}
			return "";
		}
		/// <summary>
		/// Hides the first list-source row only for a view named "Test" whose page is a battery
		/// test page.
		/// </summary>
		private void GridMatrixView_CustomRowFilter(object sender, RowFilterEventArgs e)
		{
			GridView view = sender as GridView;
			if (view.Name == "Test")
			{
				if (schdata.IsBatteryTestPage(view.Name) || schdata.IsBatteryTypeTestPage(view.Name))	
				{
					if (e.ListSourceRow == 0)
					{
						e.Visible = false;
						e.Handled = true;
						return;
					}
				}
			}
		}
		private void GridMatrixView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			GridView view = sender as GridView;
			SchedulePage page = schdata.GetPage(view.Name);
			if (page == null)
				return;
			// Grid handle h maps to data row h+1 here, so the loop skips the edited row itself. On
			// a match it reports the row and restores _OldValue.
			if (schdata.IsBatteryTestPage(view.Name) || schdata.IsBatteryTypeTestPage(view.Name))	// make sure inputted channels aren't repeated
			{
				if (view.FocusedColumn.AbsoluteIndex == 0)
				{
					for (int i = 1; i < page.gridData.Rows.Count; i++)
					{
						if (i != view.FocusedRowHandle + 1 && page.gridData.Rows[i].ItemArray[0].ToString() == e.Value.ToString())
						{
							Solution.MsgBox(String.Format(Properties.Resources.ERR_BATTTYPE_CHAN_USED,
								e.Value.ToString(), i.ToString()), MessageBoxButtons.OK, MessageBoxIcon.None);
							e.Value = _OldValue.ToString();
							break;
						}
					}
				}
			}
			// NUM columns without a decimal mask get the empty and numeric checks.
			if (view.FocusedColumn.AbsoluteIndex >= 0 && view.FocusedColumn.AbsoluteIndex < page.aryCols.Count)
			{
				ScheduleColumn col = page.aryCols[view.FocusedColumn.AbsoluteIndex];
				if (col.Type == ScheduleColType.NUM && col.iDecimalPoints == -1)
				{
					ValidateNUMCell(ref e, col.Description, false);
				}
			}
		}

		#endregion

		#region List grid code

		/// <summary>
		/// In the list view the row handle picks the column definition, and only value column 1 is
		/// checked.
		/// </summary>
		private void GridListView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			GridView view = sender as GridView;
			SchedulePage page = schdata.GetPage(view.Name);
			if (page == null)
				return;
			if (view.FocusedColumn.AbsoluteIndex == 1)
			{
				if (view.FocusedRowHandle >= 0 && view.FocusedRowHandle < page.aryCols.Count)
				{
					ScheduleColumn col = page.aryCols[view.FocusedRowHandle];
					if (col.Type == ScheduleColType.NUM && col.iDecimalPoints == -1)
					{
						ValidateNUMCell(ref e, col.Description, true);
					}
				}
			}
		}

		/// <summary>
		/// Empty text or text that double.TryParse rejects marks the cell invalid; the message
		/// names a row for header grids and a column otherwise. A parsed value is not kept.
		/// </summary>
		private void ValidateNUMCell(ref BaseContainerValidateEditorEventArgs e, string strColDescr, bool bHeader)
		{
			string strVal = e.Value.ToString();
			double dVal = 0.0;
			if (String.IsNullOrEmpty(strVal))
			{
				if (bHeader)
					e.ErrorText = string.Format(Properties.Resources.SCHEDULE_EDITOR_NUM_CANOT_EMPTY , Properties.Resources.SCHEDULE_EDITOR_ROW, strColDescr); 
				else
					e.ErrorText = string.Format(Properties.Resources.SCHEDULE_EDITOR_NUM_CANOT_EMPTY , Properties.Resources.SCHEDULE_EDITOR_COLUMN , strColDescr); 
				e.Valid = false;
				return;
			}
			if (double.TryParse(strVal, out dVal) == false)
			{
				if (bHeader)
					e.ErrorText = string.Format(Properties.Resources.SCHEDULE_EDITOR_NUM_NUMERIC, Properties.Resources.SCHEDULE_EDITOR_ROW , strColDescr); 
				else
					e.ErrorText = string.Format(Properties.Resources.SCHEDULE_EDITOR_NUM_NUMERIC, Properties.Resources.SCHEDULE_EDITOR_COLUMN, strColDescr); 
				e.Valid = false;
				return;
			}
			
		}

		
		/// <summary>
		/// Rows below iBattLockedRows are fixed, as are entries locked while online or not allowing
		/// edits. _OldValue is stored even when the edit is cancelled.
		/// </summary>
		private void GridListView_ShowingEditor(object sender, CancelEventArgs e)
		{
			GridView view = sender as GridView;
			if (view.FocusedRowHandle < schdata.iBattLockedRows)
				e.Cancel = true;

			SchedulePage page = schdata.GetPage(view.Name);
			if (page.aryCols[view.FocusedRowHandle].bLock && AppInfo.Online || !page.aryCols[view.FocusedRowHandle].bAllowEdit)
			{
				e.Cancel = true;
			}
			_OldValue = view.GetFocusedValue();
		}

		#endregion

		/// <summary>
		/// Read-only schedules draw every cell light grey. Otherwise row 0 is shaded on all but
		/// battery-type pages.
		/// </summary>
		private void GridMatrixView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;
			if (schdata != null && schdata.ReadOnly)
				e.Appearance.BackColor = System.Drawing.Color.LightGray;
			else if (e.RowHandle == 0 && !schdata.IsBatteryTypeTestPage(view.Name))
				e.Appearance.BackColor = System.Drawing.Color.FromArgb(200, 200, 200);	// light grey
		}

		/// <summary>
		/// Required entries are bold, and values whose entry forbids editing are drawn grey.
		/// </summary>
		private void GridListView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;
			if (schdata != null && schdata.ReadOnly)
				e.Appearance.BackColor = System.Drawing.Color.LightGray;
			SchedulePage page = schdata.GetPage(view.Name);
			if (e.RowHandle < page.aryCols.Count)
			{
				if (page.aryCols[e.RowHandle].bRequired)
					e.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
				if (e.Column.AbsoluteIndex == 1 && !page.aryCols[e.RowHandle].bAllowEdit)
					e.Appearance.ForeColor = System.Drawing.Color.Gray;
			}
		}

	}
}

/*
 * Provides an editor control for one limit group. The left grid lists one limit row per channel,
 * with its limits, warnings, ignore times, action procedures, delay and active flag. The right
 * vertical grid shows the values the selected rows have in common and writes an edit back to all
 * of them. Setting Item binds the group's Rows, takes over the group's undo manager and rebuilds
 * the property grid. An edit passes through ValidatingEditor and ValidateLimitRow, and
 * CellValueChanged records undo using _OldValue, which is captured when an editor opens. In
 * non-legacy mode, adding or deleting a channel is also applied to the other limit groups inside
 * one undo batch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.DXErrorProvider;
using Console.Shared;
using SolutionData;
using static Console.MasterScheduleData;

namespace SolutionEditors
{
	public class LimitGroupsEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
	{
		/// <summary>
		/// Lookup entries for the action columns: a blank entry, "None", then one entry per test
		/// procedure. Each procedure entry's Display is replaced by the procedure's name with
		/// arguments. The array is also handed to DlgLimitEditor.
		/// </summary>
		private LookUpEditValue[] procedureValues;
        /// <summary>
        /// The two choices offered by the Active column. They are bound into cmbActive by the Item
        /// setter, but only when not in legacy mode.
        /// </summary>
        public static LookUpEditValue[] ActiveValues = new LookUpEditValue[]{
			new LookUpEditValue("Active", Properties.Resources.ACTIVE_ACTIVE),
			new LookUpEditValue("Inactive", Properties.Resources.ACTIVE_INACTIVE)
		};
		/// <summary>
		/// Set before each SetRowCellValue issued from the property grid. It tells
		/// gridView1_CellValueChanged not to rebuild the property grid in the middle of a push, and
		/// that handler clears it again.
		/// </summary>
		bool _bValueChangeFromPropGrid;
		#region Source 

		/// <summary>
		/// Backs the vertical grid with a single record whose properties mirror the grid columns.
		/// Values are fetched on demand through ValueNeeded and written back through ValuePushed.
		/// </summary>
		private DevExpress.Data.UnboundSource _SourceProperties = new DevExpress.Data.UnboundSource();
		#endregion

		private const string SettingsFileName = "settings.ini";

		/// <summary>
		/// Section and key under which the alias/customer-name choice is written in settings.ini in
		/// the solution directory.
		/// </summary>
		private const string ShowAliasSection = "TMSpreadSheet";
		private const string ShowAliasSetting = "LIMShowAlias";
		private bool _ShowAlias = true;		

		/// <summary>
		/// Handle of the row that the context menu acts on; int.MinValue means no row. It is set by
		/// the hit test before the popup opens, and reset to the focused row on close-up and on
		/// every focus change.
		/// </summary>
		int _ContextRowHandle = int.MinValue;

		/// <summary>
		/// The group being edited. It stays null until Item is set, and most handlers dereference
		/// it directly, so they rely on Item having been set first.
		/// </summary>
		private Limit _LimitGroups = null;

		UndoManager _UndoManager;

		/// <summary>
		/// Value of a cell before an edit, captured when an editor opens or per row in ValuePushed.
		/// CellValueChanged adds an undo entry only while it is non-null. Cut and paste clear it so
		/// that the helper's cell writes are not also recorded one by one.
		/// </summary>
		object _OldValue = null;

		public LimitGroupsEditor()
		{
			InitializeComponent();
			HandleDestroyed += new EventHandler(LimitGroupsEditor_HandleDestroyed);
			// Makes popupMenu1 the right-click menu of the row grid.
			barManager1.SetPopupContextMenu(gridRows, popupMenu1);
			popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(PopupMenu1_BeforePopup);
			popupMenu1.CloseUp += new EventHandler(PopupMenu1_CloseUp);
			gridView1.HiddenEditor += new EventHandler(GridView1_HiddenEditor);
			gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(gridView1_ShowingEditor);

			btnEdit.ItemClick += new ItemClickEventHandler(BtnEdit_ItemClick);
            string[] vclTests = SolutionData.Schedule.GetTests(false);
			gridView1.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(GridView1_SelectionChanged);			
			this.cboLimitAction.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;			
			this.cboLimitAction.Validating += new System.ComponentModel.CancelEventHandler(CboLimitAction_Validating);
			this.gridView1.InvalidValueException += new InvalidValueExceptionEventHandler(GridView1_InvalidValueException);
			this.vGridLimitProps.InvalidValueException += new InvalidValueExceptionEventHandler(VGridLimitProps_InvalidValueException);
			
			// Two extra slots hold the blank entry and "None", so three tests give an array of 5.
			int numProcs = vclTests.Length + 2;
			procedureValues = new LookUpEditValue[numProcs];
			int i = 0;
			procedureValues[i++] = new LookUpEditValue("", null);
			procedureValues[i++] = new LookUpEditValue("None", Properties.Resources.LIMITS_NONE);
			foreach (var strProcName in vclTests)
			{
				// Keeps the index inside the array that was sized from the same test list.
				if (i >= procedureValues.Length)
					break;
				else
					procedureValues[i++] = new LookUpEditValue(strProcName, null);
				var strProcFilePath = Solution.VCLScripts.GetProcedurePathName(strProcName);
				
				// Finds an open script whose file path matches the procedure path, compared
				// without case. SingleOrDefault throws if more than one script matches.
				var script = Solution.VCLScripts.List.SingleOrDefault(x => string.Compare(x.FilePath, strProcFilePath, true) == 0);
				string[] scriptText = null;
				// Only a dirty script passes its in-editor text, split into lines, so the argument
				// list reflects unsaved edits. Otherwise null is passed along with the path.
				if (script != null && script.IsDirty)
					scriptText = script.Text.Split('\n');
				var mschedfile = new MasterScheduleFile();
				mschedfile.Name = strProcName;
				mschedfile.SetPath(strProcFilePath, scriptText);
				// Index i - 1 is the entry just added; its display text becomes the parsed name
				// with arguments.
				procedureValues[i - 1].Display = mschedfile.NameWithArgs;
			}
			// The combo lists the display strings, so action cells hold the name-with-arguments
			// text.
			for (i = 0; i < procedureValues.Length; i++)
				cboLimitAction.Items.Add(procedureValues[i].Display);
			this.cboLimitAction.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.GridView1_CustomDrawRowIndicator);

			//Validation for showing data for sorting purpose is included for low limit,low warning,high warning,high limit 
			this.gridView1.CustomColumnSort += new CustomColumnSortEventHandler(this.GridView1_CustomColumnSort);
			this.gridView1.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.GridView1_ValidatingEditor);
			//fix for grid header not resizing // on RowCount changed 
			this.gridView1.RowCountChanged += new EventHandler(this.GridView1_RowCountChanged);
			// RowCountChanged needs the control's window handle, so the indicator width is
			// computed once more when the control loads.
			this.gridView1.GridControl.Load += new EventHandler(this.GridControl_Load);
			// Add, insert and delete stay hidden no matter what EnableMenuItems enables; their
			// click handlers stay attached.
			this.btnAddToEnd.Visibility = BarItemVisibility.Never;
			this.btnInsertBefore.Visibility = BarItemVisibility.Never;
			this.btnDelete.Visibility = BarItemVisibility.Never;
			// Must be bound before the ValueNeeded/ValuePushed handlers below can be called by the
			// vertical grid.
			this.vGridLimitProps.DataSource = this._SourceProperties;

			_SourceProperties.ValueNeeded += new EventHandler<UnboundSourceValueNeededEventArgs>(_SourceProperties_ValueNeeded);
			_SourceProperties.ValuePushed += new EventHandler<UnboundSourceValuePushedEventArgs>(_SourceProperties_ValuePushed);
			this.vGridLimitProps.CustomRecordCellEdit += new DevExpress.XtraVerticalGrid.Events.GetCustomRowCellEditEventHandler(vGridLimitProps_CustomRecordCellEdit);
			this.vGridLimitProps.ShowingEditor += new System.ComponentModel.CancelEventHandler(vGridLimitProps_ShowingEditor);
			this.vGridLimitProps.ValidatingEditor += new BaseContainerValidateEditorEventHandler(vGridLimitProps_ValidatingEditor);
			this.cmbActive.NullText = ""; // bug in xtrarepository item lookup, we want no nulltext
		}

		/// <summary>
		/// When a limit-action cell fails validation, no error is shown. The editor reverts to its
		/// old value and closes, while other columns keep the grid's default error handling.
		/// </summary>
		private void GridView1_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			DevExpress.XtraGrid.Columns.GridColumn column = view?.FocusedColumn;
			if (column?.ColumnEdit == cboLimitAction)
			{
				e.ExceptionMode = ExceptionMode.NoAction;
                BaseEdit be = view.ActiveEditor;
                be.EditValue = be.OldEditValue;
				view.HideEditor();				
			}
		}		

		/// <summary>
		/// The same revert-and-close behaviour for the vertical grid. The focused vertical row's
		/// index is used as a grid column index, which matches because UpdatePropertiesGrid creates
		/// one property per column in column order.
		/// </summary>
		private void VGridLimitProps_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
		{
			DevExpress.XtraVerticalGrid.VGridControl vGrid = sender as DevExpress.XtraVerticalGrid.VGridControl;
			DevExpress.XtraVerticalGrid.Rows.BaseRow focusedRow = vGrid.FocusedRow;
			GridColumn orgColumn = this.gridView1.Columns[focusedRow.Index];
			if (orgColumn?.ColumnEdit == cboLimitAction)
			{
				e.ExceptionMode = ExceptionMode.NoAction;
                BaseEdit be = vGrid.ActiveEditor;
                be.EditValue = be.OldEditValue;
                vGrid.HideEditor();
			}			
		}

		/// <summary>
		/// For any text other than "None", asks the solution to build the procedure's argument
		/// prototype into a 256-character buffer. On success (return 0) a differing prototype
		/// replaces the typed text, so a bare procedure name becomes its full prototype. An empty
		/// path or a failed build cancels validation, which raises the InvalidValueException
		/// handlers above and reverts the cell.
		/// </summary>
		private void CboLimitAction_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ComboBoxEdit cmb = sender as ComboBoxEdit;
            string display = cmb.EditValue.ToString();
            if (string.Compare(display, "None") != 0)
			{
				StringBuilder argPrototype = new StringBuilder(256);
				var strProcFilePath = SolutionData.Solution.VCLScripts.GetProcedurePathName(display);
				if (!string.IsNullOrEmpty(strProcFilePath) && SolutionData.Solution.BuildProcedureArgsProtoType(strProcFilePath, argPrototype, argPrototype.Capacity) == 0)
				{
					string proto = argPrototype.ToString();
					if (string.Compare(proto, display) != 0)
					{
						cmb.EditValue = proto;
					}
				}
				else
				{                       
					e.Cancel = true;
				}
			}

		}

		#region Binding LimitGroup To Properties Grid

		/// <summary>
		/// Supplies the vertical grid's cell value; a null value shows an empty cell when the
		/// selected rows differ.
		/// </summary>
		private void _SourceProperties_ValueNeeded(object sender, UnboundSourceValueNeededEventArgs e)
		{
			string value_s = null;
			GetVGridValue(e.PropertyName, out value_s);
			e.Value = value_s;
		}

		/// <summary>
		/// Returns the selected rows' common text for the column stored in the property's UserTag.
		/// For example, LowLimit values "5" and "5" give "5", while "5" and "6" give null. The
		/// method returns false when there is no selection or the property is unknown.
		/// </summary>
		private bool GetVGridValue(string PropertyName, out string sValue)
		{
			sValue = null;
			if (_SourceProperties == null)
			{
				return false;
			}
			// In CellSelect mode this yields the handles of rows that have any selected cell.
			int[] selectedRowsArr = this.gridView1.GetSelectedRows();
			if (selectedRowsArr.Length == 0)
			{
				if (-1 != this.gridView1.FocusedRowHandle) // add selected row				
					selectedRowsArr.Append(gridView1.FocusedRowHandle);				
			}
			if (selectedRowsArr.Length == 0)
				return false;
			var p = _SourceProperties.Properties[PropertyName];
			if (p == null)
				return false;
			DevExpress.XtraGrid.Columns.GridColumn orgColumn = p.UserTag as DevExpress.XtraGrid.Columns.GridColumn;
			sValue = gridView1.GetRowCellValue(selectedRowsArr[0], orgColumn).ToString();
			for (int i = 1; i < selectedRowsArr.Length; ++i)
			{
				if (gridView1.GetRowCellValue(selectedRowsArr[i], orgColumn).ToString() != sValue)
				{
					sValue = null;
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the vertical-grid value into the same column of every selected row inside one
		/// undo batch, so a single undo restores all of them. Null values and an empty selection
		/// change nothing.
		/// </summary>
		private void _SourceProperties_ValuePushed(object sender, UnboundSourceValuePushedEventArgs e)
		{
			if (_SourceProperties == null)
			{
				return;
			}
			if (e.Value == null)
				return;
			int[] selectedRowsArr = this.gridView1.GetSelectedRows();
			if (selectedRowsArr.Length == 0)
			{
				return;
			}
			DevExpress.XtraGrid.Columns.GridColumn orgColumn = this._SourceProperties.Properties[e.PropertyName].UserTag as DevExpress.XtraGrid.Columns.GridColumn;

			_UndoManager.BatchBegin(false);
			for (int i = 0; i < selectedRowsArr.Length; ++i)
			{
				SolutionData.LimitRow row = this.gridView1.GetRow(selectedRowsArr[i]) as SolutionData.LimitRow;
				// The old value is read by reflection from the property named by the column's
				// FieldName. SetRowCellValue then raises CellValueChanged, which records an
				// UndoPropertyChange with it.
				_OldValue = row.GetType().GetProperty(orgColumn.FieldName).GetValue(row, null);
				// Set on every pass because CellValueChanged clears it after each row.
				_bValueChangeFromPropGrid = true;
				this.gridView1.SetRowCellValue(selectedRowsArr[i], orgColumn, e.Value);				
			}
			this._UndoManager.BatchEnd();
			gridRows.RefreshDataSource();
		}

		/// <summary>
		/// Gives each vertical-grid row the same repository editor as its grid column: the action
		/// combo for action columns and the Active lookup for Active.
		/// </summary>
		void vGridLimitProps_CustomRecordCellEdit(object sender, DevExpress.XtraVerticalGrid.Events.GetCustomRowCellEditEventArgs e)
		{
			DevExpress.XtraVerticalGrid.Rows.BaseRow vRow = e.Row;
			DevExpress.XtraGrid.Columns.GridColumn orgColumn = this.gridView1.Columns[vRow.Index];
			if (orgColumn == null)
			{
				return;
			}
			string value_s = null;
			GetVGridValue(orgColumn.FieldName, out value_s);
			e.RepositoryItem = orgColumn.ColumnEdit;
		}

		/// <summary>
		/// Blocks editing in the property grid in these cases: the column is not editable, the
		/// focused row is group-only, the group is the default group and the column is not Active,
		/// or the row is digital and the column is not allowed. Only the focused grid row is
		/// checked, not every selected row.
		/// </summary>
		private void vGridLimitProps_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DevExpress.XtraVerticalGrid.Rows.BaseRow vRow = vGridLimitProps.FocusedRow;
			DevExpress.XtraGrid.Columns.GridColumn orgColumn = this.gridView1.Columns[vRow.Index];
			if (orgColumn == null || !orgColumn.OptionsColumn.AllowEdit)
			{
				e.Cancel = true;
				return;
			}

			LimitRow selectedRow = this.gridView1.GetRow(this.gridView1.FocusedRowHandle) as LimitRow;
			if(selectedRow.LimitChanInGroupStatus == LimitRow.LIMCHAN_IN_GROUP_ONLY)
			{
				e.Cancel = true;
				return;
			}
						
			if (_LimitGroups.DefaultLim && orgColumn.FieldName != "Active")
			{
				e.Cancel = true;
				return;
			}

			if(selectedRow.IsDigital && !CanEditColumnForDigital(selectedRow, orgColumn))
			{
				e.Cancel = true;
				return;
			}
							
		}

		/// <summary>
		/// Validates the pushed value against every selected row and joins the errors one per line.
		/// When several rows are selected, each error is prefixed with column 0, the channel label,
		/// for example "CH1: error" and "CH2: error" on two lines.
		/// </summary>
		void vGridLimitProps_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			if (e.Value == null)
				return;
			int[] selectedRowsArr = this.gridView1.GetSelectedRows();
			if (selectedRowsArr.Length == 0)
			{
				return;
			}
			string errors = "";
			string s = e.Value.ToString();

			DevExpress.XtraVerticalGrid.Rows.BaseRow vRow = vGridLimitProps.FocusedRow;
			DevExpress.XtraGrid.Columns.GridColumn orgColumn = this.gridView1.Columns[vRow.Index];
			for (int i = 0; i < selectedRowsArr.Length; ++i)
			{
				SolutionData.LimitRow row = this.gridView1.GetRow(selectedRowsArr[i]) as SolutionData.LimitRow;

				string error = ValidateLimitRow(ref orgColumn, ref row, s);
				if(!string.IsNullOrEmpty(error))
				{
					if(!string.IsNullOrEmpty(errors))
						errors += "\n";

					if(selectedRowsArr.Length > 1)
						errors += this.gridView1.GetRowCellValue(selectedRowsArr[i], this.gridView1.Columns[0]).ToString() + ": ";
					errors += error;
				}
			}
			if(!string.IsNullOrEmpty(errors))
			{
				e.ErrorText = errors;
				e.Valid = false;
			}
		}

		#endregion

		#region GridSelection 
		private void GridView1_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			UpdatePropertiesGrid();
		}

		/// <summary>
		/// Creates one property per grid column, hidden ones included, each tagged with its column,
		/// so vertical row indexes equal column indexes. BeginUpdate/EndUpdate avoids a repaint for
		/// every row, and Count = 1 gives the single record.
		/// </summary>
		private void UpdatePropertiesGrid()
		{
			List<DevExpress.Data.UnboundSourceProperty> propertyList = new List<DevExpress.Data.UnboundSourceProperty>();

			foreach (DevExpress.XtraGrid.Columns.GridColumn column in this.gridView1.Columns)
			{
				DevExpress.Data.UnboundSourceProperty p = new DevExpress.Data.UnboundSourceProperty(column.FieldName);
				p.DisplayName = column.Caption;
				p.UserTag = column;
				propertyList.Add(p);
			}
			this.vGridLimitProps.BeginUpdate();
			this.vGridLimitProps.Rows.Clear();
			_SourceProperties.Properties.ClearAndAddRange(propertyList);
			_SourceProperties.Count = 1; // only one row to display;
			vGridLimitProps.RefreshDataSource();
			this.vGridLimitProps.EndUpdate();
		}
		#endregion

		private void GridControl_Load(object sender, EventArgs e)
		{
			this.GridView1_RowCountChanged(sender, e);
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		//VALIDATION section
		
		private bool NeedsValidation(GridColumn col)
		{
			// Columns that go through ValidateLimitRow; label, alias, module ID and Active are
			// accepted without checks.
			return col == colLowLimit || col == colLowWarning || col == colHighWarning ||
				col == colHighLimit || col == colLowLimitIgnoreTime || col == colHighLimitIgnoreTime ||
				col == colDelay || col == colLowLimitAction ||
				col == colLowWarningAction || col == colHighWarningAction || col == colHighLimitAction
				|| col == colLowWarningIgnoreTime || col == colHighWarningIgnoreTime;
		}

		/// <summary>
		/// Trims string input and writes the trimmed text back into e.Value, so the trimmed form is
		/// what gets stored. Rows that are not LimitRow are skipped.
		/// </summary>
		private void GridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			if (e.Value == null)
			{
				return;
			}
			GridColumn col = this.gridView1.FocusedColumn;
			LimitRow row = (sender as DevExpress.XtraGrid.Views.Grid.GridView).GetRow((sender as DevExpress.XtraGrid.Views.Grid.GridView).FocusedRowHandle) as LimitRow;
			if (row == null)
				return;

			// A non-string value leaves s null, which the action branch of ValidateLimitRow skips.
			string s = e.Value as String;
			if (s != null)
			{
				//remove any leading or trailing whitespaces
				s = s.Trim();
				e.Value = s;
			}

			string errorText = ValidateLimitRow(ref col, ref row, s);
			if (!string.IsNullOrEmpty(errorText))
			{
				e.ErrorText = errorText;
				e.Valid = false;
			}
		}

        /// <summary>
        /// Sends the text to the LimitRow validator that matches the column and returns its
        /// message. It returns null when the value is valid or the column is not validated. Neither
        /// ref argument is reassigned.
        /// </summary>
        private string ValidateLimitRow(ref GridColumn col, ref LimitRow Row, string s)
        {
			string error = null;
			if (NeedsValidation(col))
			{
				if (col == colLowLimit)
				{
					error = Row.ValidateLowLimit(s);
				}
				else if (col == colLowWarning)
				{
					error = Row.ValidateLowWarning(s);
				}
				else if (col == colHighWarning)
				{
					error = Row.ValidateHighWarning(s);
				}
				else if (col == colHighLimit)
				{
					error = Row.ValidateHighLimit(s);
				}
				else if (col == colLowLimitIgnoreTime)
				{
					error = Row.ValidateIgnoreTime(s, "Low Limit Ignore Time");
				}
				else if (col == colHighLimitIgnoreTime)
				{
					error = Row.ValidateIgnoreTime(s, "High Limit Ignore Time");
				}
				else if (col == colLowWarningIgnoreTime)
				{
					// Warning ignore times are checked here by ValidIgnoreTime, which accepts a
					// number or a blank.
					if (!ValidIgnoreTime("Low Warning Ignore Time", s))
						error = string.Format(Properties.Resources.LIMITS_GROUP_WARNING_IGNORE_TIME_INVALID, "Low Warning Ignore Time");
				}
				else if (col == colHighWarningIgnoreTime)
				{
					if (!ValidIgnoreTime("High Warning Ignore Time", s))
						error = string.Format(Properties.Resources.LIMITS_GROUP_WARNING_IGNORE_TIME_INVALID, "High Warning Ignore Time");
				}
				else if (col == colDelay)
				{
					// The caption's parenthesised suffix is dropped for messages, so "Delay Time
					// (seconds)" becomes "Delay Time".
					string displayName = col.Caption;
					int startOfSecKeyword = displayName.IndexOf("(");
					if (startOfSecKeyword != -1)
					{
						displayName = displayName.Substring(0, startOfSecKeyword).Trim();
					}
					error = Row.ValidateIgnoreTime(s, displayName);
				}
				else if (col == colLowLimitAction || col == colLowWarningAction || col == colHighWarningAction || col == colHighLimitAction)
				{
					if (s != null)
					{
						error = DBFile.ValidateLimitAction(null, -1, col.Caption, s);
					}
				}
			}
			return error;
		}

		/// <summary>
		/// Sorts limit and ignore-time columns numerically when both values parse as doubles, so
		/// "9" sorts before "10" (a text sort would reverse them). If either parse throws, Handled
		/// stays false and the grid's default sort applies. The result is clamped to -1..1.
		/// </summary>
		private void GridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e) 
        {
            string val1 = e.Value1.ToString();
            string val2 = e.Value2.ToString();

            // check if we can mathematically compare
            try
            {
                double dVal1 = double.Parse(val1);
                double dVal2 = double.Parse(val2);
                // -1 if first value is less then second value. If equal - 0, and 1 if val1 > val2
                e.Result = dVal1.CompareTo(dVal2);
                e.Result = Math.Max(-1, e.Result);
                e.Result = Math.Min(1, e.Result);
                e.Handled = true;

            }
            catch (Exception) { /*blank symbolizes default logic*/ }
        }

        #region Show Alias Customer Name
        /// <summary>
        /// The button caption offers the other choice: while aliases are shown it offers customer
        /// names.
        /// </summary>
        private void SetShowAliasCustomerName(bool showAlias)
        {
            _ShowAlias = showAlias;
            this.btnShowAliasCustomerName.Caption = _ShowAlias ? Properties.Resources.SHOW_CUSTOMER_NAME : Properties.Resources.SHOW_ALIAS;
            ShowAliasCustomerName();
        }

        private void LoadShowAliasCustomerName()
        {
            string file = Path.Combine(SolutionData.Solution.Dir, SettingsFileName);
            // A missing key reads as 1, so aliases are shown by default.
            bool showAlias = (INI.ReadLong(ShowAliasSetting, 1, file) != 0) ? true : false;
            SetShowAliasCustomerName(showAlias);
        }

        private void SaveShowAliasCustomerName()
        {
            string file = Path.Combine(SolutionData.Solution.Dir, SettingsFileName);
            string showAlias = _ShowAlias ? "1" : "0";
            INI.Write(ShowAliasSection, ShowAliasSetting, showAlias, file);
        }


        /// <summary>
        /// Exactly one of Alias and CustomerName is visible. In each branch the column being shown
        /// is made visible before the other is hidden.
        /// </summary>
        private void ShowAliasCustomerName()
        {
            if (_ShowAlias)
            {
                this.gridView1.Columns["Alias"].Visible = _ShowAlias;
                this.gridView1.Columns["CustomerName"].Visible = !_ShowAlias;
            }
            else
            {
                this.gridView1.Columns["CustomerName"].Visible = !_ShowAlias;
                this.gridView1.Columns["Alias"].Visible = _ShowAlias;
            }
        }
        #endregion
        /// <summary>
        /// Numbers the row indicators from 1 (handle 0 shows "1"), right-aligned and without the
        /// indicator image. After the default drawing, it draws the grid's horizontal line along
        /// the bottom, one pen width above the edge.
        /// </summary>
        private void GridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
                e.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular);
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            }
            Pen pen = gridView1.PaintAppearance.HorzLine.GetBackPen(e.Cache);
            Point li_l = new Point(e.Bounds.Location.X, (e.Bounds.Bottom - (int)(pen.Width)));
            Point li_l2 = new Point(e.Bounds.Right, (e.Bounds.Bottom - (int)(pen.Width)));
            e.DefaultDraw();
            e.Cache.DrawLine(pen, li_l, li_l2);
        }

        /// <summary>
        /// Widens the indicator column to fit the row count's text, for example "150" for 150 rows.
        /// The measured width is rounded up by adding 0.999 before conversion, so 23.2 becomes 24.
        /// The indicator image width plus 15 pixels is added on top. Without a window handle
        /// Graphics.FromHwnd cannot run, so the method returns and GridControl_Load repeats it
        /// later.
        /// </summary>
        private void GridView1_RowCountChanged(object sender, EventArgs e)
        {
            if (!gridView1.GridControl.IsHandleCreated)
            {
                return;
            }
            SizeF size = System.Drawing.Graphics.FromHwnd(gridView1.GridControl.Handle).MeasureString(gridView1.RowCount.ToString(), gridView1.PaintAppearance.Row.GetFont());
            int single_width = Convert.ToInt32(size.Width + 0.999f);
            this.gridView1.IndicatorWidth = single_width + (DevExpress.XtraGrid.Views.Grid.Drawing.GridPainter.Indicator.ImageSize.Width) + 15;
        }

		/// <summary>
		/// Opens the detail dialog for a digital row under the context menu and ignores other rows.
		/// On OK, the dialog's undo item is applied through UndoRedo(false), the redo direction,
		/// then stored in the manager, and both the group and its collection are marked dirty.
		/// </summary>
		private void BtnEdit_ItemClick(object sender, ItemClickEventArgs e)
		{
			LimitRow selectedRow = this.gridView1.GetRow(this._ContextRowHandle) as LimitRow;
			if (selectedRow == null)
				return;

			if(!selectedRow.IsDigital)
				return;
			
			Limit defaultL = Solution.Limits.Default;

			DlgLimitEditor dlg = new DlgLimitEditor(selectedRow, procedureValues);
			if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
			{
				IUndoItem undoItem = dlg.CreateUndoItem();
				if(undoItem != null)
				{
					undoItem.UndoRedo(false);
					_UndoManager.Add(undoItem);
					this._LimitGroups.Collection.IsDirty = true;
					this._LimitGroups.IsDirty = true;
				}				
			}
		}

		/// <summary>
		/// In legacy mode every column is editable. Otherwise a digital high-limit row may edit
		/// only the high-limit action and ignore time, and a low row only the low-limit ones; every
		/// digital row may also edit Active and Delay. For example, a low digital row with the
		/// HighLimit column gives false.
		/// </summary>
		private bool CanEditColumnForDigital(LimitRow Row, GridColumn Col)
		{
			if (LegacyMode)
				return true;

			bool enabled = false;
			if ((Row).IsHighLimit)
			{
				enabled = (Col == colHighLimitAction || Col == colHighLimitIgnoreTime);
			}
			else
			{
				enabled = (Col == colLowLimitAction || Col == colLowLimitIgnoreTime);
			}
			if (!enabled)
				enabled = (Col == colActive || Col == colDelay);
			return enabled;
		}
		

		/// <summary>
		/// Deferred with BeginInvoke so the menu state is recomputed after the current
		/// editor-closing processing finishes.
		/// </summary>
		private void GridView1_HiddenEditor(object sender, EventArgs e)
		{
			this.BeginInvoke(new Action(EnableMenuItems));
		}

		/// <summary>
		/// Suppresses the menu when there is no group or the group is read-only. Otherwise it
		/// hit-tests the cursor to record the row under the mouse. A negative handle, such as a
		/// click below the rows, disables the row actions in EnableMenuItems.
		/// </summary>
		private void PopupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this._LimitGroups == null || this._LimitGroups.ReadOnly)
			{
				e.Cancel = true;
				return;
			}
			
			GridViewSolutionEditor gv = this.gridView1;
			gv.Focus();

			Point pt = this.gridRows.PointToClient(System.Windows.Forms.Cursor.Position);
			GridHitInfo hitInfo = gv.CalcHitInfo(pt);

			this._ContextRowHandle = hitInfo.RowHandle;
			EnableMenuItems();
		}

		private void PopupMenu1_CloseUp(object sender, EventArgs e)
		{
			this._ContextRowHandle = this.gridView1.FocusedRowHandle;
			this.EnableMenuItems();
		}

		/// <summary>
		/// The group must be assigned first because LegacyMode and DefaultLim read it. The old undo
		/// manager is unsubscribed before the new one is taken, so only the current manager
		/// notifies this editor. The first row is selected so that the property grid has values to
		/// show.
		/// </summary>
		public object Item
		{
			get
			{
				return this._LimitGroups;
			}
			set
			{
				this._LimitGroups = value as Limit;
				if (true == LegacyMode)
				{
					this.colDelay.Visible = false;
					this.colActive.Visible = false;
					this.colLowWarningIgnoreTime.Visible = false;
					this.colHighWarningIgnoreTime.Visible = false;
				}
				else
				{
					this.colDelay.Visible = true;
					this.colActive.Visible = true;
					this.colLowWarningIgnoreTime.Visible = true;
					this.colHighWarningIgnoreTime.Visible = true;
					// The Active lookup is filled only outside legacy mode, where the Active
					// column is visible.
					DataLogsEditor.CreateRepositoryItemLookUpEdit(this.cmbActive, ActiveValues);
				}
				if (this._LimitGroups.DefaultLim)
				{
					this.colDelay.Visible = false;
				}

				LoadShowAliasCustomerName();

				this.gridRows.DataSource = this._LimitGroups.Rows;
				this.gridView1.OptionsBehavior.ReadOnly = this._LimitGroups.ReadOnly;
				if (null != this._UndoManager)
					this._UndoManager.UndoCalled -= new UndoCalledEventHandler(UndoManager_UndoCalled);
				this._UndoManager = this._LimitGroups.UndoManager;
				if (null != this._UndoManager)
					this._UndoManager.UndoCalled += new UndoCalledEventHandler(UndoManager_UndoCalled);
				if (gridView1.RowCount > 0)
					gridView1.SelectRow(0);

				UpdatePropertiesGrid();
			}
		}

		/// <summary>
		/// Focuses the cell named by a delimited-field find result. Other item types are ignored,
		/// and int.MinValue is the handle FindRow returns for a row it cannot find.
		/// </summary>
		public SolutionData.FindItem FindItem
		{
			set
			{
				SolutionData.DelimitedFieldRowFindItem item = value as SolutionData.DelimitedFieldRowFindItem;
				if (item == null)
				{
					return;
				}
				int find_row_handle = this.gridView1.FindRow(item.Row);
				DevExpress.XtraGrid.Columns.GridColumn find_col = this.gridView1.Columns.ColumnByFieldName(item.FieldName);
				if ((int.MinValue != find_row_handle) && (null != find_col))
				{
					this.gridView1.Focus();
					this.gridView1.FocusedRowHandle = find_row_handle;
					this.gridView1.FocusedColumn = find_col;
				}
			}
		}

		/// <summary>
		/// False while no group is set; otherwise it reads the solution-wide flag, not a per-group
		/// one.
		/// </summary>
		public bool LegacyMode
		{
			get
			{
				if (this._LimitGroups == null)
					return false;
				return Solution.Limits.LegacyMode;
			}
		}

		#region UndoManager

		/// <summary>
		/// Detaches from the undo manager so that the manager no longer calls into this control
		/// after its handle is gone.
		/// </summary>
		private void LimitGroupsEditor_HandleDestroyed(object sender, EventArgs e)
		{
			if (null != this._UndoManager)
				this._UndoManager.UndoCalled -= new UndoCalledEventHandler(UndoManager_UndoCalled);
		}

		/// <summary>
		/// Refreshes the menu and, for row add/remove undo items, sets the label's "Limits Active"
		/// field in the first limit of the list. Undoing an add or redoing a remove writes "0.0";
		/// undoing a remove or redoing an add writes "1.0". For a property-change item it then
		/// focuses the changed cell and rebuilds the property grid to show the restored value.
		/// </summary>
		private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
		{
			this.EnableMenuItems();

			UndoListAddRemoveAssoc<LimitRow> undoAssoc;
			undoAssoc = Item as UndoListAddRemoveAssoc<LimitRow>;
			if (undoAssoc != null)
			{
				if(Solution.Limits.List.Count > 0)
				{
					LimitRow row = undoAssoc.Object as LimitRow;
					if (Undo)
					{ // Undoing              
						//if Undo-ing an Add
						if (undoAssoc.IsAdd())
						{
							Solution.Limits.List[0].SetField(row.Label, "Limits Active", "0.0");
						}
						else
						{
							Solution.Limits.List[0].SetField(row.Label, "Limits Active", "1.0");
						}
					}
					else
					{ //Redoing					
						if (undoAssoc.IsAdd())
						{
							Solution.Limits.List[0].SetField(row.Label, "Limits Active", "1.0");
						}
						else
						{
							Solution.Limits.List[0].SetField(row.Label, "Limits Active", "0.0");
						}
					}
				}
			}


			UndoPropertyChange undoProperty = Item as UndoPropertyChange;
			if (undoProperty == null)
			{
				return;
			}
			LimitRow limit = undoProperty.Object as LimitRow;
			if (limit == null)
			{
				return;
			}
			// Returns without moving focus when the property is not a grid column or the row is
			// not in this view.
			GridColumn col = this.gridView1.Columns.ColumnByFieldName(undoProperty.PropertyName);
			if (col == null)
			{
				return;
			}
			int rowHandle = this.gridView1.FindRow(limit);
			if (rowHandle < 0)
			{
				return;
			}
			this.gridView1.Focus();
			this.gridView1.FocusedColumn = col;
			this.gridView1.FocusedRowHandle = rowHandle;
			UpdatePropertiesGrid();
		}

		#endregion

		#region CellValueChanged Udpate
		/// <summary>
		/// Records an undo entry only when an old value was captured, then marks the collection
		/// dirty. The property grid is rebuilt only for edits made in the main grid, and the
		/// property-grid flag is cleared otherwise. The group is marked dirty on every change.
		/// </summary>
		private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (_OldValue != null)
			{
				LimitRow limit = (sender as DevExpress.XtraGrid.Views.Grid.GridView).GetRow(e.RowHandle) as LimitRow;
				string PropertyName = e.Column.FieldName;
				this._UndoManager.Add(new UndoPropertyChange(limit, PropertyName, _OldValue, e.Value));
				this._LimitGroups.Collection.IsDirty = true;
				this.EnableMenuItems();
				if (!_bValueChangeFromPropGrid)
				{
					UpdatePropertiesGrid();
				} 
				else
				{
					this._bValueChangeFromPropGrid = false;
				}
			}
			this._LimitGroups.IsDirty = true;
		}        
		
		/// <summary>
		/// Blocks editing of group-only rows, and of every column except Active in the default
		/// group. gridView1_ShowEditor is attached to the same event earlier, in
		/// InitializeComponent, so it runs first and may already have captured _OldValue.
		/// </summary>
		private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			LimitRow limitRow = gridView.GetRow(gridView.FocusedRowHandle) as LimitRow;
			if (limitRow.LimitChanInGroupStatus == LimitRow.LIMCHAN_IN_GROUP_ONLY)
			{
				e.Cancel = true;
				return;
			}

			if (_LimitGroups.DefaultLim && gridView.FocusedColumn.FieldName != "Active")
				e.Cancel = true;
		}
				
		/// <summary>
		/// Cancels disallowed columns on digital rows. When the editor may open, it captures the
		/// cell's current value by reflection on the property named by FieldName; when it may not,
		/// it clears the captured value.
		/// </summary>
		private void gridView1_ShowEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			LimitRow limitRow = gridView.GetRow(gridView.FocusedRowHandle) as LimitRow;
			GridColumn col = gridView.FocusedColumn;
			if (limitRow != null && col != null)
			{
				if (limitRow.IsDigital)
				{
					e.Cancel = !CanEditColumnForDigital(limitRow, col);
				}
				if (!e.Cancel)
				{
					_OldValue = limitRow.GetType().GetProperty(col.FieldName).GetValue(limitRow, null);
				} else
				{
					_OldValue = null;
				}
			}			
		}

		#endregion


		/// <summary>
		/// The menu is read-only when there is no group, the group is read-only, or it is the
		/// default group in legacy mode. Row actions need a valid context row. Copy needs that row
		/// or any selection, cut and paste also need a writable group, and paste needs text on the
		/// clipboard.
		/// </summary>
		private void EnableMenuItems()
		{
			DevExpress.XtraGrid.Views.Grid.GridView gridView = gridView1;
			bool bReadOnly = this._LimitGroups == null || this._LimitGroups.ReadOnly
				|| (_LimitGroups.DefaultLim && LegacyMode);
			this.btnAddToEnd.Enabled = !bReadOnly;
			bool bRowEd = (this._ContextRowHandle >= 0) && !bReadOnly;
			this.btnInsertBefore.Enabled = bRowEd;
			this.btnDelete.Enabled = bRowEd;
			int[] handles = new int[0];
			DevExpress.XtraGrid.Columns.GridColumn[] columns;
			// When bRowEd is true, GetSelection is skipped by the short-circuit, so handles stays
			// empty and the single-row test below passes.
			bool bHasSel = bRowEd || CopyPasteHelper.GetSelection(gridView, out handles, out columns);
			this.btnCopy.Enabled = bHasSel;
			bHasSel = bHasSel && !bReadOnly;
			this.btnCut.Enabled = bHasSel;
			this.btnPaste.Enabled = bHasSel && System.Windows.Forms.Clipboard.ContainsText();

			bool bReadOnlyWithUndo = !bReadOnly && (this._UndoManager != null);
			this.btnUndo.Enabled = bReadOnlyWithUndo && this._UndoManager.CanUndoRedo(true, this);
			this.btnRedo.Enabled = bReadOnlyWithUndo && this._UndoManager.CanUndoRedo(false, this);

			btnCopyLimitsTo.Enabled = this.gridView1.GetSelectedRows().Length > 0;

			//enable edit menu
			LimitRow row = null;
			// Edit is shown only for a digital context row outside legacy mode and outside the
			// default group.
			if (bRowEd && handles.Length <= 1)
				row = this.gridView1.GetRow(this._ContextRowHandle) as LimitRow;
			if (_LimitGroups.DefaultLim)
			{
				btnEdit.Visibility = BarItemVisibility.Never;
			}
			else
				btnEdit.Visibility = (!LegacyMode && bRowEd && row != null && row.IsDigital) ? BarItemVisibility.Always : BarItemVisibility.Never;
		}

		//Add, Insert Delete Undo Cut Copy Paste 
		#region Add
		private bool SelectChannel(LimitRow newRow)
		{
			// Shows the channel picker, and a return of 1 means a channel was chosen. In legacy
			// mode it rejects channels whose "Limits Active" reads 0 and swaps in the RDB "Channel
			// Name". Link channels are refused with a message. A channel already in the group gets
			// its message from ChannelExists; any other channel initialises newRow with SetDefault
			// and returns true.
			bool bChanAdded = false;
			string lim = "";
			StringBuilder szText = new StringBuilder(256);

			uint dwFlags = 2u;
			if (1 == Console.Shared.Displays.SelectChannelNameEx(lim, szText, 256, dwFlags, Console.Shared.INI.IsSolutionBcTS(), ""))
			{
				lim = szText.ToString();
				if (LegacyMode)
				{
					float LimActive = 0.0f;
					int  rdbGetHandleError = Console.Shared.RDB.RDBGetHandleRead(lim, "Limits Active", ref LimActive);

					// Rejects only when the read succeeded (0) and the value is zero; a failed
					// read lets the channel through.
					if( rdbGetHandleError == 0 && LimActive == 0)
					{                     
                        SolutionData.Solution.MsgBox(Properties.Resources.LIMITGROUP_ADD_LIMITS_NOT_ACTIVATED,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						return false;
					}
					// Check for an alias limit. If we find one, then swap the channel name. We need to swap
					// the channel name in legacy only since other limit groups don't have the alias limit option
					StringBuilder RDBChannelNameBuf = new StringBuilder(128);
					rdbGetHandleError = RDB.RDBGetHandleRead(lim, "Channel Name", RDBChannelNameBuf);
					if (rdbGetHandleError == 0)
					{
						lim = RDBChannelNameBuf.ToString();
					}
				}

				if(Console.Shared.RDB.IsLinkChannel(lim)) {
                    SolutionData.Solution.MsgBox(Properties.Resources.LINK_CHANNEL_ERROR, 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				else if (!this.ChannelExists(this._LimitGroups, lim, true))
				{
					newRow.SetDefault(lim);
					this.gridView1.RefreshData();
					bChanAdded = true;
				}
			}
			return bChanAdded;
		}

		/// <summary>
		/// Compares resolved names (the RDB "Channel Name" when readable, else the label) without
		/// case, so two labels for one channel count as duplicates. rowCount is the 1-based
		/// position shown in messages. For example, adding "ch1" when row 3 is "CH1" matches; since
		/// the labels differ exactly, the second message names row 3 and "CH1".
		/// </summary>
		private bool ChannelExists(Limit limit, string label, bool bShowExistMsg)
		{
			bool result = false;
			
			string addedLabel = label;
			StringBuilder szLongName = new StringBuilder(128);
			if(RDB.RDBGetHandleRead(label, "Channel Name", szLongName) == 0)
			{
				addedLabel = szLongName.ToString();					
			}

			int rowCount = 1;
			foreach (LimitRow row in limit.Rows)
			{	
				string existingLabel = row.Label;
				if(RDB.RDBGetHandleRead(row.Label, "Channel Name", szLongName) == 0)
				{
					existingLabel = szLongName.ToString();					
				}

				if (existingLabel.Equals(addedLabel, StringComparison.CurrentCultureIgnoreCase))
				{
					result = true;
                    if (!bShowExistMsg)
                        break;
                    if (row.Label == label)
                    {
                        SolutionData.Solution.MsgBox(string.Format( Properties.Resources.LIMITS_GROUP_CHANNEL_EXISTS, label, rowCount),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    else
                    {
                        SolutionData.Solution.MsgBox(string.Format( Properties.Resources.ERR_LIMIT_CHAN_EXIST_IN_GROUP, label,rowCount, row.Label),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    break;
				}
				rowCount = rowCount + 1;
			}
			return result;
		}

		/// <summary>
		/// Outside legacy mode, copies the new row's line into every group that lacks the channel,
		/// recording an undo entry for each. The current group already holds the row, so it is
		/// skipped. "Limits Active" is set to "1.0" once, through the first group that received a
		/// row. The caller's undo batch includes all of this.
		/// </summary>
		private void UpdateAllLimitGroups(LimitRow NewRow)
		{
			if (LegacyMode)
				return;
			
			bool bActive = false;
			foreach (Limit limit in Solution.Limits.List)
			{
				if (!ChannelExists(limit, NewRow.Label, false))
				{
					LimitRow row = new LimitRow(limit, NewRow.Line, true);
					limit.Rows.Add(row);
					this._UndoManager.Add(new UndoListAdd(limit.Rows, row, null));
					limit.Collection.IsDirty = true;
					if (!bActive)
					{
						limit.SetField(NewRow.Label, "Limits Active", "1.0");

						bActive = true;
					}
				}
			}
		}

		#endregion

		#region Delete

		/// <summary>
		/// Returns the first row whose label matches exactly (case-sensitive), or null if none
		/// does; long names are not resolved here.
		/// </summary>
		LimitRow FindRow(BindingList<LimitRow> rows, string label)
		{
			LimitRow row = null;
			foreach (LimitRow r in rows)
			{
				if (r.Label == label)
				{
					row = r;
					break;
				}
			}
			return row;
		}

		/// <summary>
		/// Outside legacy mode, removes same-label rows from every other group, recording an undo
		/// entry for each. "Limits Active" is set to "0.0" through the first other group visited,
		/// whether or not that group held the row.
		/// </summary>
		private void DeleteChannelAllLimitGroups(LimitRow row)
		{
			if (LegacyMode)
				return;
			bool bActive = false;
			foreach (Limit limit in Solution.Limits.List)
			{
				if(limit != this._LimitGroups)
				{
				LimitRow r = FindRow(limit.Rows, row.Label);
				if( r != null)
				{					
					limit.Rows.Remove(r);
					this._UndoManager.Add(new UndoListAddRemove<LimitRow>(limit.Rows, false, r, -1));

					limit.Collection.IsDirty = true;
				}
				if (!bActive)
				{					
                    limit.SetField(row.Label, "Limits Active", "0.0");
					bActive = true;					
				}

			}
			}
		}
		#endregion

		private void btnInsertBefore_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this._ContextRowHandle < 0)
				return;

			LimitRow selRow = this.gridView1.GetRow(this._ContextRowHandle) as LimitRow;
			if (selRow == null)
				return;

			// The list index comes from the row object, so insertion lands before the chosen row
			// even when the grid is sorted.
			int index = this._LimitGroups.Rows.IndexOf(selRow);
           
			LimitRow newRow = new LimitRow(this._LimitGroups, "", true);
			if (SelectChannel(newRow))
			{
				// Grouping the insert with its propagation lets one undo remove the row from every
				// group.
				_UndoManager.BatchBegin( false);
				this._LimitGroups.Rows.Insert(index, newRow);
				_UndoManager.Add(new UndoListAdd(this._LimitGroups.Rows, newRow, selRow));
				UpdateAllLimitGroups(newRow);
				_UndoManager.BatchEnd();
				this._LimitGroups.Collection.IsDirty = true;
               
			}
		}

		private void btnAddToEnd_ItemClick(object sender, ItemClickEventArgs e)
		{			
			LimitRow newRow = new LimitRow(this._LimitGroups, "", true);
			if (SelectChannel( newRow))
			{
                _UndoManager.BatchBegin(false);
                this._LimitGroups.Rows.Add( newRow);
                _UndoManager.Add(new UndoListAdd(this._LimitGroups.Rows, newRow, null));
                UpdateAllLimitGroups(newRow);
                _UndoManager.BatchEnd();
                this._LimitGroups.Collection.IsDirty = true;
            }
		}

		private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			LimitRow row = this.gridView1.GetRow(this._ContextRowHandle) as LimitRow;
			if (row == null)
				return;
			// One batch, so a single undo restores the row here and in the other groups.
			_UndoManager.BatchBegin(false);

            UndoListAddRemove<LimitRow> addRemove = new UndoListAddRemove<LimitRow>(this._LimitGroups.Rows, false, row, -1);
			this._LimitGroups.Rows.Remove(row);
			_UndoManager.Add(addRemove);
			DeleteChannelAllLimitGroups(row);
			_UndoManager.BatchEnd();
			this._LimitGroups.Collection.IsDirty = true;
		}

		/// <summary>
		/// Copies the selected cells as text and does nothing when no text is produced. A cut also
		/// clears the cells through the helper, collecting every change into one
		/// UndoPropertyChangeMany; _OldValue is cleared so those writes are not recorded again per
		/// cell.
		/// </summary>
		private void CutCopy(bool Cut)
		{
			string copyText = CopyPasteHelper.GetCopyText(gridView1);
			if (string.IsNullOrEmpty(copyText))
				return;
			System.Windows.Forms.Clipboard.SetText(copyText);
			if (Cut)
			{
                UndoPropertyChangeMany undoProperty = new UndoPropertyChangeMany(null);
				_OldValue = null;
				CopyPasteHelper.Cut(this.gridView1, undoProperty);
				_UndoManager.Add(undoProperty);
                this._LimitGroups.IsDirty = true;
			}
		}

		private void btnCut_ItemClick(object sender, ItemClickEventArgs e)
		{
			CutCopy(true);
		}

		private void btnCopy_ItemClick(object sender, ItemClickEventArgs e)
		{
			CutCopy(false);
		}

		/// <summary>
		/// Pasting is refused for the default group and into the channel-name column. The undo
		/// entry and dirty flag are kept only when PasteText reports success.
		/// </summary>
		private void btnPaste_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (!System.Windows.Forms.Clipboard.ContainsText() || _LimitGroups.DefaultLim)
				return;
			
			if (gridView1.FocusedColumn != null && gridView1.FocusedColumn.FieldName == "Label")
				return;

			UndoPropertyChangeMany undoProperty = new UndoPropertyChangeMany(null);
			_OldValue = null;
			if (CopyPasteHelper.PasteText(this.gridView1, System.Windows.Forms.Clipboard.GetText(), undoProperty))
			{
				this._LimitGroups.IsDirty = true;
				_UndoManager.Add(undoProperty);
				EnableMenuItems();
			}
		}

		private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			this._ContextRowHandle = e.FocusedRowHandle;
			this.EnableMenuItems();
		}

		private void btnUndo_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (null != this._UndoManager)
				this._UndoManager.UndoRedo(true, this);
		}

		private void btnRedo_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (null != this._UndoManager)
				this._UndoManager.UndoRedo(false, this);
		}

		/// <summary>
		/// Read-only, unselected cells get alternating gray backgrounds; the new-item row takes its
		/// parity from the data row count. Selected limit cells turn red and selected warning cells
		/// yellow. Disallowed columns on digital rows get gray text. Group-only rows present in the
		/// group file are struck out, and default-only rows are italic unless the undo manager
		/// holds an entry for them. Any exception leaves the default appearance.
		/// </summary>
		private void gridView1_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
		{
			try
			{			
				LimitRow row = (LimitRow)this.gridView1.GetRow(e.RowHandle);
				DevExpress.XtraGrid.Columns.GridColumn col = e.Column;
				bool isSelected = gridView1.IsCellSelected(e.RowHandle, e.Column);

				if(!col.OptionsColumn.AllowEdit && !isSelected)
				{
					bool isAlternate = false;
					if (e.RowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle)
					{
						// Even handles get the darker tint, so handle 0 uses (199, 211, 219) and
						// handle 1 uses (225, 225, 225).
						if (e.RowHandle % 2 == 0)
							isAlternate = true;
					}
					else
					{
						if (gridView1.DataRowCount % 2 == 0)
							isAlternate = true;
					}
					if(isAlternate)
						e.Appearance.BackColor = System.Drawing.Color.FromArgb(199, 211, 219);
					else
						e.Appearance.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
				}
				else if(isSelected)
				{
					if (col.FieldName == "LowLimit" || col.FieldName == "HighLimit")
					{
						e.Appearance.BackColor = System.Drawing.Color.Red;
						e.Appearance.ForeColor = System.Drawing.Color.Black;
					}
					else if (col.FieldName == "LowWarning" || col.FieldName == "HighWarning")
					{
						e.Appearance.BackColor = System.Drawing.Color.Yellow;
						e.Appearance.ForeColor = System.Drawing.Color.Black;
					}
				}

				if(row.IsDigital && e.Column != this.colChannelName)				
				{
					if (!CanEditColumnForDigital(row, e.Column))
						e.Appearance.ForeColor = System.Drawing.Color.DarkGray;
				}

				//italicize (strike out if deleted) text if current limit label is not in default limits file
				{
					Font currFont = e.Appearance.Font;
					if(row.LimitChanInGroupStatus == LimitRow.LIMCHAN_IN_GROUP_ONLY)
					{					
						if (row.LimitChanInGroupFile)
							e.Appearance.Font = new Font(currFont.Name, currFont.SizeInPoints, FontStyle.Strikeout);
					}
					else if(row.LimitChanInGroupStatus == LimitRow.LIMCHAN_IN_DEFAULT_ONLY)
					{
						if(_UndoManager.GetUndoFor( row) == null)						
							e.Appearance.Font = new Font(currFont.Name, currFont.SizeInPoints, FontStyle.Italic);
						else
							e.Appearance.Font = new Font(currFont.Name, currFont.SizeInPoints, FontStyle.Regular);
					}
					else
						e.Appearance.Font = new Font(currFont.Name, currFont.SizeInPoints, FontStyle.Regular);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Swaps the context row with its neighbour at the given offset. Grid handles are used
		/// directly as indices into Rows. When the neighbour handle has no LimitRow, for example
		/// past either end, nothing moves. The move is undoable and both rows are redrawn.
		/// </summary>
		private void MoveRow(int offset)
		{
			if (this._ContextRowHandle < 0)
				return;

			LimitRow selRow = this.gridView1.GetRow(this._ContextRowHandle) as LimitRow;
			if (selRow == null)
				return;

			LimitRow otherRow = this.gridView1.GetRow(this._ContextRowHandle + offset) as LimitRow;
			if (otherRow == null)
				return;

			this._LimitGroups.Rows[this._ContextRowHandle] = otherRow;
			this._LimitGroups.Rows[this._ContextRowHandle + offset] = selRow;
			this._UndoManager.Add(new LimitGroupsUndoListRowMove(selRow, otherRow, this._ContextRowHandle, offset));
			this._LimitGroups.IsDirty = true;
			this.gridView1.RefreshRow(this._ContextRowHandle);
			this.gridView1.RefreshRow(this._ContextRowHandle + offset);
		}

		private void barMoveUp_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.MoveRow(-1);
		}

		private void barMoveDown_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.MoveRow(1);
		}
		//returns true if string is valid , a number, a blank, or a null
		private bool ValidIgnoreTime(string FieldName, string ignoreTime)
		{
			// A parsable number is valid. For fields whose name contains "warning", in any case, a
			// null or empty string is also valid, so "" passes for "Low Warning Ignore Time" but
			// fails for limit fields.
			double dIgnoreTime = 0.0f;
			bool valid = Double.TryParse(ignoreTime, out dIgnoreTime);
			if (!valid && FieldName.ToLower().Contains("warning"))
			{
				string time = ignoreTime;
				time.Trim();
				if (String.IsNullOrEmpty(time))
					valid = true;
			}
			return valid;
		}

        /// <summary>
        /// Flips the choice, applies it and writes it to settings.ini right away.
        /// </summary>
        private void btnShowAliasCustomerName_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool showAlias = !_ShowAlias;
            SetShowAliasCustomerName(showAlias);
            SaveShowAliasCustomerName();
        }

        /// <summary>
        /// Serialises each selected row with ToString and offers every group except the current one
        /// and one named "Default", both compared without case. The dialog result is split on
        /// commas into group names. Each matching group is loaded from its file if needed and
        /// receives the rows through PasteCopiedLimitRows. This action adds nothing to the undo
        /// manager.
        /// </summary>
        private void btnCopyLimitsTo_ItemClick(object sender, ItemClickEventArgs e)
        {
            List<string> copiedLimits = new List<string>();
            int[] rowsToCopy = this.gridView1.GetSelectedRows();
            string rowString = "";
            for (int rowIter = 0; rowIter < rowsToCopy.Length; rowIter++)
            {
                rowString = this.gridView1.GetRow(rowsToCopy[rowIter]).ToString();
                copiedLimits.Add(rowString);
            }

            List<string> limitGroup = new List<string>();
            string currDisplayName = this._LimitGroups.DisplayName;
            foreach (Limit limit in Solution.Limits.List)
            {
                if (string.Compare(limit.DisplayName, currDisplayName, true) != 0 &&
                    string.Compare(limit.DisplayName, "Default", true) != 0)
                {
                    limitGroup.Add(limit.DisplayName);
                }
                
            }
            DlgList dlg = new DlgList();
            dlg.Title = "Copy to Limit Groups";
            dlg.Caption = "Check groups to paste the copied limit values to";
            dlg.RowSelectCheckbox = true;
            dlg.MulitpleSelection = true;
            dlg.RequireSelection = true;
            dlg.DataSource = limitGroup;
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            List<string> groupsToCopy = dlg.Selected.ToString().Split(',').ToList();
            for(int groupIter = 0; groupIter < groupsToCopy.Count; groupIter++)
            {
                foreach (Limit limit in Solution.Limits.List)
                {
                    if (string.Compare(limit.DisplayName, groupsToCopy[groupIter], true) == 0)
                    {
                        if (!limit.IsLoaded)
                        {
                            limit.Load(limit.FilePath);
                        }
                        limit.PasteCopiedLimitRows(copiedLimits);
                    }
                }
            }
        }

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private GridControlSolutionEditor gridRows;
		private GridViewSolutionEditor gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn colChannelName;
		private DevExpress.XtraGrid.Columns.GridColumn colAlias;
		private DevExpress.XtraGrid.Columns.GridColumn colCustomerName;
		private DevExpress.XtraGrid.Columns.GridColumn colModuleID;
		private DevExpress.XtraGrid.Columns.GridColumn colLowLimit;
		private DevExpress.XtraGrid.Columns.GridColumn colLowWarning;
		private DevExpress.XtraGrid.Columns.GridColumn colHighWarning;
		private DevExpress.XtraGrid.Columns.GridColumn colHighLimit;
		private DevExpress.XtraGrid.Columns.GridColumn colLowLimitIgnoreTime;
		private DevExpress.XtraGrid.Columns.GridColumn colLowWarningIgnoreTime;
		private DevExpress.XtraGrid.Columns.GridColumn colHighWarningIgnoreTime;
		private DevExpress.XtraGrid.Columns.GridColumn colHighLimitIgnoreTime;
		private DevExpress.XtraGrid.Columns.GridColumn colLowLimitAction;
		private DevExpress.XtraGrid.Columns.GridColumn colLowWarningAction;
		private DevExpress.XtraGrid.Columns.GridColumn colHighWarningAction;
		private DevExpress.XtraGrid.Columns.GridColumn colHighLimitAction;
		private DevExpress.XtraGrid.Columns.GridColumn colDelay;
		private DevExpress.XtraGrid.Columns.GridColumn colActive;
		/// <summary>
		/// Shared by all four action columns, so the validation and revert handlers above apply to
		/// each of them.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cboLimitAction;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbActive;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEditLen;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEditDec;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.PopupMenu popupMenu1;
		private DevExpress.XtraBars.BarButtonItem btnAddToEnd;
		private DevExpress.XtraBars.BarButtonItem btnDelete;
		private DevExpress.XtraBars.BarButtonItem btnCut;
		private DevExpress.XtraBars.BarButtonItem btnCopy;
		private DevExpress.XtraBars.BarButtonItem btnPaste;
		private DevExpress.XtraBars.BarButtonItem btnUndo;
		private DevExpress.XtraBars.BarButtonItem btnRedo;
		private DevExpress.XtraBars.BarButtonItem btnInsertBefore;
		private DevExpress.XtraBars.BarButtonItem barMoveUp;
		private DevExpress.XtraBars.BarButtonItem barMoveDown;
		private DevExpress.XtraBars.BarButtonItem btnEdit;
		private DevExpress.XtraBars.BarButtonItem btnShowAliasCustomerName;
		private DevExpress.XtraBars.BarButtonItem btnCopyLimitsTo;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
		private DevExpress.XtraVerticalGrid.VGridControl vGridLimitProps;

		/// <summary>
		/// Builds a split container with the row grid on the left and the property grid in the
		/// fixed right panel. The order of Columns.AddRange sets the column indexes that the
		/// property grid maps by, and column 0 (channel) labels multi-row errors. The action
		/// columns share one combo, and the ShowingEditor handler attached here runs before the one
		/// the constructor adds.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitGroupsEditor));
			this.gridRows = new GridControlSolutionEditor();
			this.gridView1 = new GridViewSolutionEditor();
			this.colChannelName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAlias = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCustomerName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colModuleID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colLowLimit = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colLowWarning = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colHighWarning = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colHighLimit = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colLowLimitIgnoreTime = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colLowWarningIgnoreTime = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colHighWarningIgnoreTime = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colHighLimitIgnoreTime = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colLowLimitAction = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cboLimitAction = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colLowWarningAction = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colHighWarningAction = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colHighLimitAction = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDelay = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colActive = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cmbActive = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.textEditLen = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.textEditDec = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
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
			this.btnEdit = new DevExpress.XtraBars.BarButtonItem();
			this.btnShowAliasCustomerName = new DevExpress.XtraBars.BarButtonItem();
			this.btnCopyLimitsTo = new DevExpress.XtraBars.BarButtonItem();
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
			this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
			this.vGridLimitProps = new DevExpress.XtraVerticalGrid.VGridControl();
			((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboLimitAction)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbActive)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditDec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
			this.splitContainerControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vGridLimitProps)).BeginInit();
			this.SuspendLayout();
			// 
			// gridRows
			// 
			this.gridRows.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridRows.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5);
			this.gridRows.Location = new System.Drawing.Point(0, 0);
			this.gridRows.MainView = this.gridView1;
			this.gridRows.Margin = new System.Windows.Forms.Padding(5);
			this.gridRows.Name = "gridRows";
			this.gridRows.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.cmbActive,
				this.cboLimitAction});
			this.gridRows.Size = new System.Drawing.Size(260, 564);
			this.gridRows.TabIndex = 0;
			this.gridRows.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.ColumnOrder = resources.GetString("gridView1.ColumnOrder");
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colChannelName,
				this.colAlias,
				this.colCustomerName,
				this.colModuleID,
				this.colLowLimit,
				this.colLowWarning,
				this.colHighWarning,
				this.colHighLimit,
				this.colLowLimitIgnoreTime,
				this.colLowWarningIgnoreTime,
				this.colHighWarningIgnoreTime,
				this.colHighLimitIgnoreTime,
				this.colLowLimitAction,
				this.colLowWarningAction,
				this.colHighWarningAction,
				this.colHighLimitAction,
				this.colDelay,
				this.colActive});
			this.gridView1.DetailHeight = 619;
			this.gridView1.FixedLineWidth = 4;
			this.gridView1.GridControl = this.gridRows;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
			this.gridView1.OptionsMenu.EnableColumnMenu = false;
			this.gridView1.OptionsSelection.MultiSelect = true;
			this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
			this.gridView1.OptionsView.ColumnAutoWidth = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
			this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowEditor);
			this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
			this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
			// 
			// colChannelName
			// 
			this.colChannelName.Caption = "Channel";
			this.colChannelName.FieldName = "Label";
			this.colChannelName.MinWidth = 167;
			this.colChannelName.Name = "colChannelName";
			this.colChannelName.OptionsColumn.AllowEdit = false;
			this.colChannelName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colChannelName.OptionsColumn.FixedWidth = true;
			this.colChannelName.OptionsFilter.AllowFilter = false;
			this.colChannelName.Visible = true;
			this.colChannelName.VisibleIndex = 0;
			this.colChannelName.Width = 250;
			// 
			// colAlias
			// 
			this.colAlias.Caption = "Alias";
			this.colAlias.FieldName = "Alias";
			this.colAlias.MinWidth = 33;
			this.colAlias.Name = "colAlias";
			this.colAlias.OptionsColumn.AllowEdit = false;
			this.colAlias.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colAlias.OptionsColumn.FixedWidth = true;
			this.colAlias.OptionsFilter.AllowFilter = false;
			this.colAlias.Visible = true;
			this.colAlias.VisibleIndex = 1;
			this.colAlias.Width = 250;
			// 
			// colCustomerName
			// 
			this.colCustomerName.Caption = "Customer Name";
			this.colCustomerName.FieldName = "CustomerName";
			this.colCustomerName.MinWidth = 33;
			this.colCustomerName.Name = "colCustomerName";
			this.colCustomerName.OptionsColumn.AllowEdit = false;
			this.colCustomerName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colCustomerName.OptionsColumn.FixedWidth = true;
			this.colCustomerName.OptionsFilter.AllowFilter = false;
			this.colCustomerName.Visible = true;
			this.colCustomerName.VisibleIndex = 2;
			this.colCustomerName.Width = 250;
			// 
			// colModuleID
			// 
			this.colModuleID.Caption = "Module ID";
			this.colModuleID.FieldName = "ModuleID";
			this.colModuleID.MinWidth = 33;
			this.colModuleID.Name = "colModuleID";
			this.colModuleID.OptionsColumn.AllowEdit = false;
			this.colModuleID.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colModuleID.OptionsColumn.FixedWidth = true;
			this.colModuleID.OptionsFilter.AllowFilter = false;
			this.colModuleID.Visible = true;
			this.colModuleID.VisibleIndex = 3;
			this.colModuleID.Width = 125;
			// 
			// colLowLimit
			// 
			this.colLowLimit.Caption = "Low Limit";
			this.colLowLimit.FieldName = "LowLimit";
			this.colLowLimit.MinWidth = 33;
			this.colLowLimit.Name = "colLowLimit";
			this.colLowLimit.OptionsFilter.AllowFilter = false;
			this.colLowLimit.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colLowLimit.Visible = true;
			this.colLowLimit.VisibleIndex = 4;
			this.colLowLimit.Width = 167;
			// 
			// colLowWarning
			// 
			this.colLowWarning.Caption = "Low Warning";
			this.colLowWarning.FieldName = "LowWarning";
			this.colLowWarning.MinWidth = 33;
			this.colLowWarning.Name = "colLowWarning";
			this.colLowWarning.OptionsFilter.AllowFilter = false;
			this.colLowWarning.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colLowWarning.Visible = true;
			this.colLowWarning.VisibleIndex = 5;
			this.colLowWarning.Width = 167;
			// 
			// colHighWarning
			// 
			this.colHighWarning.Caption = "High Warning";
			this.colHighWarning.FieldName = "HighWarning";
			this.colHighWarning.MinWidth = 33;
			this.colHighWarning.Name = "colHighWarning";
			this.colHighWarning.OptionsFilter.AllowFilter = false;
			this.colHighWarning.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colHighWarning.Visible = true;
			this.colHighWarning.VisibleIndex = 6;
			this.colHighWarning.Width = 167;
			// 
			// colHighLimit
			// 
			this.colHighLimit.Caption = "High Limit";
			this.colHighLimit.FieldName = "HighLimit";
			this.colHighLimit.MinWidth = 33;
			this.colHighLimit.Name = "colHighLimit";
			this.colHighLimit.OptionsFilter.AllowFilter = false;
			this.colHighLimit.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colHighLimit.Visible = true;
			this.colHighLimit.VisibleIndex = 7;
			this.colHighLimit.Width = 167;
			// 
			// colLowLimitIgnoreTime
			// 
			this.colLowLimitIgnoreTime.Caption = "LL Ignore Time";
			this.colLowLimitIgnoreTime.FieldName = "LowLimitIgnoreTime";
			this.colLowLimitIgnoreTime.MinWidth = 33;
			this.colLowLimitIgnoreTime.Name = "colLowLimitIgnoreTime";
			this.colLowLimitIgnoreTime.OptionsFilter.AllowFilter = false;
			this.colLowLimitIgnoreTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colLowLimitIgnoreTime.Visible = true;
			this.colLowLimitIgnoreTime.VisibleIndex = 8;
			this.colLowLimitIgnoreTime.Width = 167;
			// 
			// colLowWarningIgnoreTime
			// 
			this.colLowWarningIgnoreTime.Caption = "LW Ignore Time";
			this.colLowWarningIgnoreTime.FieldName = "LowWarningIgnoreTime";
			this.colLowWarningIgnoreTime.MinWidth = 33;
			this.colLowWarningIgnoreTime.Name = "colLowWarningIgnoreTime";
			this.colLowWarningIgnoreTime.OptionsFilter.AllowFilter = false;
			this.colLowWarningIgnoreTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colLowWarningIgnoreTime.Visible = true;
			this.colLowWarningIgnoreTime.VisibleIndex = 9;
			this.colLowWarningIgnoreTime.Width = 167;
			// 
			// colHighWarningIgnoreTime
			// 
			this.colHighWarningIgnoreTime.Caption = "HW Ignore Time";
			this.colHighWarningIgnoreTime.FieldName = "HighWarningIgnoreTime";
			this.colHighWarningIgnoreTime.MinWidth = 33;
			this.colHighWarningIgnoreTime.Name = "colHighWarningIgnoreTime";
			this.colHighWarningIgnoreTime.OptionsFilter.AllowFilter = false;
			this.colHighWarningIgnoreTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colHighWarningIgnoreTime.Visible = true;
			this.colHighWarningIgnoreTime.VisibleIndex = 10;
			this.colHighWarningIgnoreTime.Width = 167;
			// 
			// colHighLimitIgnoreTime
			// 
			this.colHighLimitIgnoreTime.Caption = "HL Ignore Time";
			this.colHighLimitIgnoreTime.FieldName = "HighLimitIgnoreTime";
			this.colHighLimitIgnoreTime.MinWidth = 33;
			this.colHighLimitIgnoreTime.Name = "colHighLimitIgnoreTime";
			this.colHighLimitIgnoreTime.OptionsFilter.AllowFilter = false;
			this.colHighLimitIgnoreTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colHighLimitIgnoreTime.Visible = true;
			this.colHighLimitIgnoreTime.VisibleIndex = 11;
			this.colHighLimitIgnoreTime.Width = 167;
			// 
			// colLowLimitAction
			// 
			this.colLowLimitAction.Caption = "Low Limit Action";
			this.colLowLimitAction.ColumnEdit = this.cboLimitAction;
			this.colLowLimitAction.FieldName = "LowLimitAction";
			this.colLowLimitAction.MinWidth = 33;
			this.colLowLimitAction.Name = "colLowLimitAction";
			this.colLowLimitAction.OptionsFilter.AllowFilter = false;
			this.colLowLimitAction.Visible = true;
			this.colLowLimitAction.VisibleIndex = 12;
			this.colLowLimitAction.Width = 250;
			// 
			// cboLimitAction
			// 
			this.cboLimitAction.AutoHeight = false;
			this.cboLimitAction.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cboLimitAction.Name = "cboLimitAction";
			// 
			// colLowWarningAction
			// 
			this.colLowWarningAction.Caption = "Low Warning Action";
			this.colLowWarningAction.ColumnEdit = this.cboLimitAction;
			this.colLowWarningAction.FieldName = "LowWarningAction";
			this.colLowWarningAction.MinWidth = 33;
			this.colLowWarningAction.Name = "colLowWarningAction";
			this.colLowWarningAction.OptionsFilter.AllowFilter = false;
			this.colLowWarningAction.Visible = true;
			this.colLowWarningAction.VisibleIndex = 13;
			this.colLowWarningAction.Width = 250;
			// 
			// colHighWarningAction
			// 
			this.colHighWarningAction.Caption = "High Warning Action";
			this.colHighWarningAction.ColumnEdit = this.cboLimitAction;
			this.colHighWarningAction.FieldName = "HighWarningAction";
			this.colHighWarningAction.MinWidth = 33;
			this.colHighWarningAction.Name = "colHighWarningAction";
			this.colHighWarningAction.OptionsFilter.AllowFilter = false;
			this.colHighWarningAction.Visible = true;
			this.colHighWarningAction.VisibleIndex = 14;
			this.colHighWarningAction.Width = 250;
			// 
			// colHighLimitAction
			// 
			this.colHighLimitAction.Caption = "High Limit Action";
			this.colHighLimitAction.ColumnEdit = this.cboLimitAction;
			this.colHighLimitAction.FieldName = "HighLimitAction";
			this.colHighLimitAction.MinWidth = 33;
			this.colHighLimitAction.Name = "colHighLimitAction";
			this.colHighLimitAction.OptionsFilter.AllowFilter = false;
			this.colHighLimitAction.Visible = true;
			this.colHighLimitAction.VisibleIndex = 15;
			this.colHighLimitAction.Width = 250;
			// 
			// colDelay
			// 
			this.colDelay.Caption = "Delay Time (seconds)";
			this.colDelay.FieldName = "Delay";
			this.colDelay.MinWidth = 33;
			this.colDelay.Name = "colDelay";
			this.colDelay.OptionsFilter.AllowFilter = false;
			this.colDelay.Visible = true;
			this.colDelay.VisibleIndex = 16;
			this.colDelay.Width = 125;
			// 
			// colActive
			// 
			this.colActive.Caption = "Active";
			this.colActive.ColumnEdit = this.cmbActive;
			this.colActive.FieldName = "Active";
			this.colActive.MinWidth = 83;
			this.colActive.Name = "colActive";
			this.colActive.OptionsFilter.AllowFilter = false;
			this.colActive.Visible = true;
			this.colActive.VisibleIndex = 17;
			this.colActive.Width = 83;
			// 
			// cmbActive
			// 
			this.cmbActive.AutoHeight = false;
			this.cmbActive.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbActive.Name = "cmbActive";
			// 
			// textEditLen
			// 
			this.textEditLen.Mask.EditMask = "d";
			this.textEditLen.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.textEditLen.Name = "textEditLen";
			// 
			// textEditDec
			// 
			this.textEditDec.Mask.EditMask = "d";
			this.textEditDec.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.textEditDec.Name = "textEditDec";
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
				this.btnEdit,
				this.btnShowAliasCustomerName,
				this.btnCopyLimitsTo});
			this.barManager1.MaxItemId = 18;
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
			// btnEdit
			// 
			this.btnEdit.Caption = "Edit";
			this.btnEdit.Id = 15;
			this.btnEdit.Name = "btnEdit";
			// 
			// btnShowAliasCustomerName
			// 
			this.btnShowAliasCustomerName.Caption = "Show Alias";
			this.btnShowAliasCustomerName.Id = 16;
			this.btnShowAliasCustomerName.Name = "btnShowAliasCustomerName";
			this.btnShowAliasCustomerName.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowAliasCustomerName_ItemClick);
			// 
			// btnCopyLimitsTo
			// 
			this.btnCopyLimitsTo.Caption = "Copy Limits To...";
			this.btnCopyLimitsTo.Id = 17;
			this.btnCopyLimitsTo.Name = "btnCopyLimitsTo";
			this.btnCopyLimitsTo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopyLimitsTo_ItemClick);
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.btnInsertBefore, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnAddToEnd),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnEdit),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnCopyLimitsTo),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnShowAliasCustomerName, true)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// splitContainerControl1
			// 
			this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
			this.splitContainerControl1.Name = "splitContainerControl1";
			this.splitContainerControl1.Panel1.Controls.Add(this.gridRows);
			this.splitContainerControl1.Panel1.Text = "Panel1";
			this.splitContainerControl1.Panel2.Controls.Add(this.vGridLimitProps);
			this.splitContainerControl1.Panel2.Text = "Panel2";
			this.splitContainerControl1.Size = new System.Drawing.Size(677, 564);
			this.splitContainerControl1.SplitterPosition = 400;
			this.splitContainerControl1.TabIndex = 1;
			// 
			// vGridLimitProps
			// 
			this.vGridLimitProps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vGridLimitProps.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
			this.vGridLimitProps.Location = new System.Drawing.Point(0, 0);
			this.vGridLimitProps.MenuManager = this.barManager1;
			this.vGridLimitProps.Name = "vGridLimitProps";
			this.vGridLimitProps.OptionsFilter.AllowFilter = false;
			this.vGridLimitProps.OptionsView.FixedLineWidth = 3;
			this.vGridLimitProps.OptionsView.MinRowAutoHeight = 14;
			this.vGridLimitProps.RecordWidth = 80;
			this.vGridLimitProps.RowHeaderWidth = 120;
			this.vGridLimitProps.Size = new System.Drawing.Size(400, 564);
			this.vGridLimitProps.TabIndex = 0;
			// 
			// LimitGroupsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 23F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerControl1);
			this.Margin = new System.Windows.Forms.Padding(5);
			this.Name = "LimitGroupsEditor";
			this.Size = new System.Drawing.Size(677, 564);
			((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboLimitAction)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbActive)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditDec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
			this.splitContainerControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vGridLimitProps)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}

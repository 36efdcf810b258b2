/*
 * Handles cell-level behaviour for the circuit monitor dialog's grids. It decides which cells may
 * open an editor and which button a step row gets, colours value cells and draws status icons, and
 * sends reset, logging and mode commands when grid buttons or combos are used. The draw and
 * showing-editor handlers are shared by several grids and tell them apart by the view's Name. Each
 * then indexes the matching row-item list (aryCirItems, aryCmdItems, aryFbkItems or aryChanItems)
 * by row handle, so each list's order must match its grid's rows. ShowManualControls expands or
 * collapses the lower panel from nShowMode, bSupervisorMode and bPack.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Localization;
using DevExpress.Skins;

using Console.Shared;

namespace Panels.BRIRIBEX
{
	public partial class CircuitMonitorDlg : XtraForm
	{
		/// <summary>
		/// Turns the focused row of gridViewOther into one of three ResetParameters argument
		/// patterns, each with a different position set to 1. With six entries in aryChanItems, row
		/// 5 sends "ResetParameters 1 0 0". If the last row is also 0 or 1, the earlier branches
		/// win. gridView_ShowingEditor allows the button only on these same three rows.
		/// </summary>
		protected virtual void OnReset_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// The row is taken from the focused row, which is the row whose button editor is
			// active, so the reset acts on the row of the pressed button.
			int rowHandle = gridViewOther.FocusedRowHandle;
			string cmd = "";

			if (rowHandle == 0)
			{
				cmd = "ResetParameters 0 1 0";
			}
			else if (rowHandle == 1)
			{
				cmd = "ResetParameters 0 0 1";
			}
			else if (rowHandle == (aryChanItems.Count-1))
			{
				cmd = "ResetParameters 1 0 0";
			}
			// Any other row leaves cmd empty, and nothing is sent.
			if (cmd.Length == 0)
			{
				return;
			}
			// The reset goes through the shared Mailbox rather than BcTS, addressed by
			// CIRCUIT_MONITOR_DLG and this circuit's ID.
			Console.Shared.Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, strCirID, cmd);
		}

		/// <summary>
		/// A Start caption writes 1 to the circuit's sbManLog channel and any other caption writes
		/// 0. The transient handler writes 2 to the same channel, so only one manual log value is
		/// held at a time.
		/// </summary>
		protected virtual void OnSnapshotLog_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if (e.Button.Caption == Resource1.CIRMON_START)
			{
				BcTS.SetCircuitChanInt("sbManLog", idxCirID, 1);
			}
			else
			{
				BcTS.SetCircuitChanInt("sbManLog", idxCirID, 0);
			}
			// Blocks the UI thread for 50 ms after the channel write and before MoveCellFocus runs
			// on gridViewCmd.
			Thread.Sleep(50);
			MoveCellFocus(ref gridViewCmd);
		}

		/// <summary>
		/// Same flow as the snapshot handler, but Start writes 2 to sbManLog; stopping either log
		/// writes the same 0.
		/// </summary>
		protected virtual void OnTransientLog_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if (e.Button.Caption == Resource1.CIRMON_START)
			{
				BcTS.SetCircuitChanInt("sbManLog", idxCirID, 2);
			}
			else
			{
				BcTS.SetCircuitChanInt("sbManLog", idxCirID, 0);
			}
			Thread.Sleep(50);
			MoveCellFocus(ref gridViewCmd);
		}

		/// <summary>
		/// Writes the chosen mode text to vsSchMode first. It then checks every saved setpoint
		/// entry whose mode and circuit ID both match against the setpoints shown in rows 3 to 5 of
		/// column 2 in gridViewCmd.
		/// </summary>
		protected virtual void onMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string mode = (sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue.ToString();
			BcTS.SetCircuitChanStr("vsSchMode", idxCirID, mode);

			for (int i = 0; i < lstSchSetpoints.Count; i++)
			{
				if (lstSchSetpoints[i].mode == mode && lstSchSetpoints[i].strCirID == strCirID)
				{
					DevExpress.XtraGrid.Columns.GridColumn gridColumn = gridViewCmd.Columns[2];
					string cellText = gridViewCmd.GetRowCellValue(3, gridColumn).ToString();
					// The last character of each cell text is dropped before parsing, so a cell
					// reading "12.5V" parses as 12.5. An empty cell text makes Substring throw.
					double current = System.Convert.ToDouble(cellText.Substring(0, cellText.Length - 1));
					cellText = gridViewCmd.GetRowCellValue(4, gridColumn).ToString();
					double voltage = System.Convert.ToDouble(cellText.Substring(0, cellText.Length - 1));
					cellText = gridViewCmd.GetRowCellValue(5, gridColumn).ToString();
					double power = System.Convert.ToDouble(cellText.Substring(0, cellText.Length - 1));

					// Exact double comparison: one differing field out of the three is enough to
					// raise the prompt.
					if (current != System.Convert.ToDouble(lstSchSetpoints[i].current) ||
						voltage != System.Convert.ToDouble(lstSchSetpoints[i].voltage) ||
						power != System.Convert.ToDouble(lstSchSetpoints[i].power))
					{
						string msg = string.Format(Resource1.CIRMON_DLG_PREVIOUS_SETPOINTS, strCirID, mode, lstSchSetpoints[i].current, lstSchSetpoints[i].voltage, lstSchSetpoints[i].power);
						// Only OK writes the stored setpoints through rows 3 to 5 of aryCmdItems.
						// If more than one entry matches, the user is asked once per entry.
						if (DialogResult.OK == XtraMessageBox.Show(msg, "", MessageBoxButtons.OKCancel))
						{
							aryCmdItems[3].rtv.Write(System.Convert.ToDouble(lstSchSetpoints[i].current), true);
							aryCmdItems[4].rtv.Write(System.Convert.ToDouble(lstSchSetpoints[i].voltage), true);
							aryCmdItems[5].rtv.Write(System.Convert.ToDouble(lstSchSetpoints[i].power), true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only step rows in the indicator column of gridView1 get a button editor. It is the
		/// disabled one when CctStatus is not 1, in supervisor mode, or while a manual or
		/// cell-balancing panel is open. Handles outside aryCirItems, including negative ones,
		/// return early.
		/// </summary>
		private void gridView1_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if (e.RowHandle < 0 || e.RowHandle >= aryCirItems.Count)
			{
				return;
			}

			if (e.Column == gridView1.Columns[COL_INDICATOR] && aryCirItems[e.RowHandle].iFieldType == FIELD_TYPE_STEP)
			{
				if (BcTS.GetCircuitChanIntValue("CctStatus", idxCirID) != 1 || bSupervisorMode == true)
				{
					e.RepositoryItem = btnNextStepDisabled;
				}
				else
				{
					if (nShowMode != MODE_NONE)
						e.RepositoryItem = btnNextStepDisabled;
					else
						e.RepositoryItem = btnNextStep;
				}
				// ShowAlways makes the button visible without focusing the cell. It is reapplied
				// to the column each time a step row is processed.
				gridView1.Columns[COL_INDICATOR].ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			}
		}

		/// <summary>
		/// Value cells in every grid get their back colour from their row item. Indicator cells are
		/// custom drawn only in gridView1. Any view not named here falls back to aryChanItems.
		/// </summary>
		private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;
			if (e.Column == view.Columns[COL_VALUE])
			{
				CIRMON_ROW_ITEM item = null;

				if (view.Name == "gridView1")
				{
					item = aryCirItems[e.RowHandle];
				}
				else if (view.Name == "gridViewCmd")
				{
					item = aryCmdItems[e.RowHandle];
				}
				else if (view.Name == "gridViewFdbk")
				{
					item = aryFbkItems[e.RowHandle];
				}
				else
				{
					item = aryChanItems[e.RowHandle];
				}

				// UpdateCellBackColor only changes Appearance.BackColor and leaves Handled false,
				// so the grid still paints the text in the new colour.
				UpdateCellBackColor(item, e);
			}
			else if(e.Column == view.Columns[COL_INDICATOR])
			{
				if (view.Name == "gridView1")
				{
					CIRMON_ROW_ITEM item = aryCirItems[e.RowHandle];
					DevExpress.XtraGrid.Columns.GridColumn gridColumn = gridView1.Columns[COL_VALUE];
					string gridCell = gridView1.GetRowCellValue(e.RowHandle, gridColumn).ToString();
					Image img = null;

					if (item.iFieldType == FIELD_TYPE_TEST_STATUS)
					{
						// Handled stops the default painting, so the cell shows only the icon.
						// Text matching no known status leaves img null and the cell blank.
						e.Handled = true;

						if (gridCell == Resource1.CIRMON_DLG_STATUS_IDLE)
						{
							img = Resource1.TestStatusIdle;
						}
						else if (gridCell == Resource1.CIRMON_DLG_STATUS_RUNNING)
						{
							img = Resource1.TestStatusRunning;
						}
						else if (gridCell == Resource1.CIRMON_DLG_STATUS_PAUSED)
						{
							img = Resource1.TestStatusPaused;
						}
						else if (gridCell == Resource1.CIRMON_DLG_STATUS_COMPLETED)
						{
							img = Resource1.TestStatusCompleted;
						}
						else if (gridCell == Resource1.CIRMON_DLG_STATUS_FAULTED)
						{
							img = Resource1.TestStatusFaulted;
						}
						else if (gridCell == Resource1.CIRMON_DLG_STATUS_MANUAL)
						{
							img = Resource1.TestStatusManual;
						}
					}
					else if (item.iFieldType == FIELD_TYPE_BATTERY_STATUS)
					{
						e.Handled = true;

						if (gridCell == Resource1.CIRMON_DLG_STATUS_REST)
						{
							img = Resource1.BattStatusRest;
						}
						else if (gridCell == Resource1.CIRMON_DLG_STATUS_CHARGE)
						{
							img = Resource1.BattStatusCharge;
						}
						else if (gridCell == Resource1.CIRMON_DLG_STATUS_DISCHARGE)
						{
							img = Resource1.BattStatusDischarge;
						}
					}
					else if (item.iFieldType == FIELD_TYPE_LIMIT)
					{
						// The LIMITS field uses the same ranges as UpdateCellBackColor: warning,
						// then alarm, otherwise OK. With no rtv or inactive limits, no icon is
						// drawn.
						if(item.rtv != null && item.rtv.LimitsActive == true)
						{
							float limitState = 0;
							item.rtv.GetFieldValue(RealtimeValue.RTField.LIMITS, ref limitState);

							if (limitState >= (float)RealtimeValue.LimitsState.LIMITS_WARNING_START && limitState <= (float)RealtimeValue.LimitsState.LIMITS_WARNING_END)
							{
								img = Resource1.LimitsWarning;
							}
							else if (limitState >= (float)RealtimeValue.LimitsState.LIMITS_ALARM_START && limitState <= (float)RealtimeValue.LimitsState.LIMITS_ALARM_END)
							{
								img = Resource1.LimitsLimit;
							}
							else
							{
								img = Resource1.LimitsOK;
							}
						}
					}
					else
					{
						e.Appearance.DrawString(e.Cache, "", e.Bounds);
					}

					if (img != null)
					{
						// The icon is centred in the cell bounds, see CalcPosition.
						Point pos = CalcPosition(e, img);
						e.Graphics.DrawImage(img, pos);
					}
				}
			}
		}

		/// <summary>
		/// The null rtv check applies to every field type, including state, setpoint and log rows
		/// whose colours don't read rtv. Those rows keep the default colour when they have no rtv.
		/// </summary>
		private void UpdateCellBackColor(CIRMON_ROW_ITEM item, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			if (item.rtv == null)
			{
				return;
			}

			if (item.iFieldType == FIELD_TYPE_LIMIT)
			{
				if (item.rtv.LimitsActive == true)
				{
					float limitState = 0;
					item.rtv.GetFieldValue(RealtimeValue.RTField.LIMITS, ref limitState);

					if (limitState >= (float)RealtimeValue.LimitsState.LIMITS_WARNING_START && limitState <= (float)RealtimeValue.LimitsState.LIMITS_WARNING_END)
					{
						e.Appearance.BackColor = Color.LightYellow;
					}
					else if (limitState >= (float)RealtimeValue.LimitsState.LIMITS_ALARM_START && limitState <= (float)RealtimeValue.LimitsState.LIMITS_ALARM_END)
					{
						e.Appearance.BackColor = Color.Red;
					}
					else
					{
						e.Appearance.BackColor = Color.LightGreen;
					}
				}
			}
			else if (item.iFieldType == FIELD_TYPE_CYCLER_STATUS)
			{
				// Cycler status values 0 to 3 map to grey, red, yellow and green. Any other value
				// keeps the default colour.
				int nVal = System.Convert.ToInt32(item.rtv.Value);
				if (nVal == 0)
				{
					e.Appearance.BackColor = Color.LightGray;
				}
				else if (nVal == 1)
				{
					e.Appearance.BackColor = Color.Red;
				}
				else if (nVal == 2)
				{
					e.Appearance.BackColor = Color.LightYellow;
				}
				else if (nVal == 3)
				{
					e.Appearance.BackColor = Color.LightGreen;
				}
			}
			else if (item.iFieldType == FIELD_TYPE_STATE)
			{
				if (e.CellValue.ToString() == Resource1.CIRMON_DLG_RUN)
				{
					e.Appearance.BackColor = Color.LightGreen;
				}
			}
			else if (item.iFieldType == FIELD_TYPE_LIMIT_BTN)
			{
				if (rtvCyclerState != null)
				{
					// Refreshed on every paint before its Value is compared as the string "1". ON
					// and OFF are coloured only in that state.
					rtvCyclerState.OnUpdateData();

					if (rtvCyclerState.Value == "1")
					{
						if (e.CellValue.ToString() == Resource1.CIRMON_DLG_ON)
						{
							e.Appearance.BackColor = Color.LightGreen;
						}
						else if (e.CellValue.ToString() == Resource1.CIRMON_DLG_OFF)
						{
							e.Appearance.BackColor = Color.Red;
						}
					}
				}
			}
			else if (item.iFieldType == FIELD_TYPE_CMD_SETPOINT)
			{
				// White marks a setpoint cell as editable. The rule matches
				// gridView_ShowingEditor: row 0 reads Run and row 2 is not "Rest".
				string state = gridViewCmd.GetRowCellValue(0, e.Column).ToString();
				string mode = gridViewCmd.GetRowCellValue(2, e.Column).ToString();
				if (state == Resource1.CIRMON_DLG_RUN && mode != "Rest")
				{
					e.Appearance.BackColor = Color.White;
				}
			}
			else if (item.iFieldType == FIELD_TYPE_MANUAL_LOGFILE)
			{
				if (rtvCmdLog != null)
				{
					rtvCmdLog.OnUpdateData();

					// White appears only at 0, the same value at which gridView_ShowingEditor lets
					// the log file cell be edited.
					int val = System.Convert.ToInt32(rtvCmdLog.Value);
					if (val == 0)
					{
						e.Appearance.BackColor = Color.White;
					}
				}
			}
			else if (item.iFieldType == FIELD_TYPE_SSLOG || item.iFieldType == FIELD_TYPE_TRLOG)
			{
				// Substring search, so any cell text containing the Active resource string turns
				// green.
				if (gridViewCmd.GetRowCellValue(e.RowHandle, e.Column).ToString().IndexOf(Resource1.CIRMON_DLG_ACTIVE) != -1)
				{
					e.Appearance.BackColor = Color.LightGreen;
				}
			}
		}

		/// <summary>
		/// Returns the top-left point that centres the image. For bounds X=100 and Width=40 with a
		/// 16-pixel image, X is 100+(40-16)/2=112. A null image gives the cell's centre point.
		/// </summary>
		private Point CalcPosition(DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e, Image img)
		{
			Point pos = new Point();
			if (img == null)
			{
				pos.X = e.Bounds.Location.X + e.Bounds.Width / 2;
				pos.Y = e.Bounds.Location.Y + e.Bounds.Height / 2;
			}
			else
			{
				pos.X = e.Bounds.Location.X + (e.Bounds.Width - img.Width) / 2;
				pos.Y = e.Bounds.Location.Y + (e.Bounds.Height - img.Height) / 2;
			}
			return pos;
		}

		/// <summary>
		/// In the indicator column, only button rows may open an editor. In the value column, only
		/// gridViewCmd rows may, each under its own state check.
		/// </summary>
		private void gridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			GridView view = sender as GridView;
			if (view.FocusedColumn == view.Columns[COL_INDICATOR])
			{
				if (view.Name == "gridView1")
				{
					if (aryCirItems[view.FocusedRowHandle].iFieldType != FIELD_TYPE_STEP)
					{
						e.Cancel = true;
					}
				}
				else if (view.Name == "gridViewOther")
				{
					// Same three rows that OnReset_Clicked acts on.
					if (view.FocusedRowHandle != 0 && view.FocusedRowHandle != 1 && view.FocusedRowHandle != (aryChanItems.Count-1))
					{
						e.Cancel = true;
					}
				}
				else if (view.Name == "gridViewCmd")
				{
					if (aryCmdItems[view.FocusedRowHandle].iFieldType != FIELD_TYPE_TRLOG && 
						aryCmdItems[view.FocusedRowHandle].iFieldType != FIELD_TYPE_SSLOG &&
						aryCmdItems[view.FocusedRowHandle].iFieldType != FIELD_TYPE_STATE && 
						aryCmdItems[view.FocusedRowHandle].iFieldType != FIELD_TYPE_LIMIT_BTN &&
						aryCmdItems[view.FocusedRowHandle].iFieldType != FIELD_TYPE_SEND_SETPOINT)
					{
						e.Cancel = true;
					}
				}
				else
				{
					e.Cancel = true;
				}
			}
			else if (view.FocusedColumn == view.Columns[COL_VALUE])
			{
				if (view.Name == "gridViewCmd")
				{
					// Setpoints can be edited only while row 0 reads Run and row 2 is not "Rest".
					if (aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_CMD_SETPOINT)
					{
						string state = gridViewCmd.GetRowCellValue(0, view.FocusedColumn).ToString();
						string mode = gridViewCmd.GetRowCellValue(2, view.FocusedColumn).ToString();
						if (state != Resource1.CIRMON_DLG_RUN || mode == "Rest")
						{
							e.Cancel = true;
						}
					}
					else if (aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_MANUAL_LOGFILE)
					{
						// With no rtvCmdLog, or with a nonzero value, the log file name can't be
						// edited.
						if (rtvCmdLog != null)
						{
							rtvCmdLog.OnUpdateData();

							int val = System.Convert.ToInt32(rtvCmdLog.Value);
							if (val != 0)
							{
								e.Cancel = true;
							}
						}
						else
						{
							e.Cancel = true;
						}
					}
					else if (aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_MODE)
					{
						string state = gridViewCmd.GetRowCellValue(0, view.FocusedColumn).ToString();
						if (state != Resource1.CIRMON_DLG_RUN)
						{
							e.Cancel = true;
						}
					}
					else if (aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_SSLOG)
					{
						string state = gridViewCmd.GetRowCellValue(0, view.FocusedColumn).ToString();
						// The snapshot log value can be edited only when row 0's text contains the
						// Idle status string.
						if (state.IndexOf(Resource1.CIRMON_DLG_STATUS_IDLE) == -1)
						{
							e.Cancel = true;
						}
					}
					else if (aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_TRLOG || 
						aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_STATE ||
						aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_LIMIT_BTN ||
						aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_SEND_SETPOINT)
					{
						// These types act only through their indicator-column buttons, so their
						// value cells stay read-only.
						e.Cancel = true;
					}
				}
				else
				{
					// Value cells in every other grid are never editable.
					e.Cancel = true;
				}
			}
		}

		private void gridView_ShownEditor(object sender, System.EventArgs e)
		{
			GridView view = sender as GridView;
			if (view.FocusedColumn == view.Columns[COL_VALUE] && view.Name == "gridViewCmd")
			{
				// Cuts the editor text at its first space, so "3.50 A" becomes "3.50", then
				// selects all so typing replaces it.
				if (aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_CMD_SETPOINT || aryCmdItems[view.FocusedRowHandle].iFieldType == FIELD_TYPE_MANUAL_LOGFILE)
				{
					DevExpress.XtraEditors.TextEdit textBox = view.ActiveEditor as DevExpress.XtraEditors.TextEdit;
					int idx = textBox.Text.IndexOf(" ");
					if (idx != -1)
					{
						textBox.Text = textBox.Text.Substring(0, idx);
					}
					textBox.SelectAll();
				}
			}
		}

		/// <summary>
		/// Stores the mode in nShowMode, which gridView1_CustomRowCellEdit reads to disable the
		/// step button. It then sets button captions and enabled states; supervisor mode always
		/// disables the manual button.
		/// </summary>
		public void ShowManualControls(int mode)
		{
			nShowMode = mode;

			if (mode == MODE_MANUAL)
			{
				btnCellBal.Text = Resource1.CIRMON_DLG_CELL_BALANCING + ">>";
				btnManual.Text = Resource1.CIRMON_DLG_MANUAL + " <<";
				btnCellBal.Enabled = false;
				btnManual.Enabled = !bSupervisorMode;
				labelManualControl.Text = Resource1.CIRMON_DLG_MANUAL_CONTROL;
			}
			else if (mode == MODE_CELLBAL)
			{
				btnCellBal.Text = Resource1.CIRMON_DLG_CELL_BALANCING + "<<";
				btnManual.Text = Resource1.CIRMON_DLG_MANUAL + " >>";
				btnCellBal.Enabled = true;
				btnManual.Enabled = false;
				labelManualControl.Text = Resource1.CIRMON_DLG_MANUAL_CELL_BALANCING;
			}
			else
			{
				btnCellBal.Text = Resource1.CIRMON_DLG_CELL_BALANCING + ">>";
				btnManual.Text = Resource1.CIRMON_DLG_MANUAL + " >>";
				btnCellBal.Enabled = true;
				btnManual.Enabled = !bSupervisorMode;
			}

			// Every control whose top is at or below labelManualControl counts as part of the
			// lower panel. It is shown for manual or cell balancing and hidden for MODE_NONE.
			int MoveTopPos = labelManualControl.Top;
			int nMaxBottom = 0;
			foreach (System.Windows.Forms.Control ctrl in this.Controls)
			{
				if (ctrl.Top >= MoveTopPos)
				{
					if (mode != MODE_NONE)
					{
						ctrl.Show();
						if (ctrl.Bottom > nMaxBottom)
						{
							nMaxBottom = ctrl.Bottom;
						}
					}
					else
					{
						ctrl.Hide();
					}
				}
			}

			// Runs after the loop, so it overrides the Show calls. Pack circuits show these grids
			// only in manual mode and the pack grids only in cell balancing.
			gridCmd.Visible = (!bPack || mode == MODE_MANUAL);
			gridFbk.Visible = (!bPack || mode == MODE_MANUAL);
			gridOther.Visible = (!bPack || mode == MODE_MANUAL);

			gridPackBattSpec.Visible = (bPack && mode == MODE_CELLBAL);
			gridPackLiveData.Visible = (bPack && mode == MODE_CELLBAL);
			gridPackCellBal.Visible = (bPack && mode == MODE_CELLBAL);
			btnBalance.Visible = (bPack && mode == MODE_CELLBAL);
			btnForceStop.Visible = (bPack && mode == MODE_CELLBAL);
			layoutCellBal.Visible = (bPack && mode != MODE_NONE);

			if (bPack == true && mode != MODE_NONE)
			{
				lblCellVoltMin.Visible = true;
				lblCellVoltMax.Visible = true;
				txtCellVoltMin.Visible = true;
				txtCellVoltMax.Visible = true;
			}
			else
			{
				lblCellVoltMin.Visible = false;
				lblCellVoltMax.Visible = false;
				txtCellVoltMin.Visible = false;
				txtCellVoltMax.Visible = false;
			}

			if (mode == MODE_NONE)
			{
				// Shrinks the form to just below the label; other modes do not set the height
				// here.
				this.Height = labelManualControl.Top + 25;
			}
		}

		private void btnManualClose_Click(object sender, System.EventArgs e)
		{
			// Clears both circuit flags before collapsing the panel.
			Console.Shared.BcTS.SetCircuitChanInt("flgCyclerState", idxCirID, 0);
			Console.Shared.BcTS.SetCircuitChanInt("flgManualTest", idxCirID, 0);
			ShowManualControls(MODE_NONE);
		}
	}
}

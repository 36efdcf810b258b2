/*
 * Handles the circuit grid's right-click menu, its header clicks and its row edits. The grid keeps
 * four parallel lists in the same row order: aryCirData, the DataTable data, iRebuildTestList and
 * iRebuildBatteryList. popupMenuActions_BeforePopup records the clicked row in idxPopupMenuRow and
 * sets which items are enabled and what they contain. Several click handlers then read that index
 * and reset it to -1. Group-label rows split the circuits into segments. Group-scoped apply
 * actions and sorting work on one segment at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;
using System.Data;
using System.Xml.Serialization;

using DevExpress.Data.ExpressionEditor;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraBars.Ribbon;
using Console;
using Console.Shared;

namespace Panels.BRIRIBEX
{
public partial class CircuitMonitorPanel : ConsoleGridBase, IXmlNodeSerialize
{
		#region Popup Menu functions

		private void popupMenuActions_BeforePopup(object sender, CancelEventArgs e)
		{
			// find grid location
			Point pt = gridControl1.PointToClient(Control.MousePosition);

			// get grid hit information
			GridHitInfo hit = gridView1.CalcHitInfo(pt);
			
			// check hit info
			if (hit.RowHandle < 0 || hit.RowHandle >= aryCirData.Count)
			{
				e.Cancel = true;
				return;
			}
			// The item handlers run after the popup closes, so they read the row from this field
			// rather than from the mouse position.
			idxPopupMenuRow = hit.RowHandle;

			// get row data
			CI_CIRCUIT_DATA cirData = aryCirData[hit.RowHandle];

			// The same menu items are reused on every popup, so all five are re-enabled here
			// before this row's rules turn some off again.
			menuAddGroup.Enabled = true;
			menuRenameGroup.Enabled = true;
			menuDeleteGroup.Enabled = true;
			menuMoveUp.Enabled = true;
			menuMoveDown.Enabled = true;

			// On a label row only rename and delete apply. On a circuit row, rename and delete are
			// turned off instead.
			if(cirData.bGroupLabel == true)
			{
				menuAddGroup.Enabled = false;
				menuMoveDown.Enabled = false;
				menuMoveUp.Enabled = false;
				menuUnAssignBattID.Enabled = false;
			}
			else
			{
				menuRenameGroup.Enabled = false;
				menuDeleteGroup.Enabled = false;

				if (hit.RowHandle == aryCirData.Count - 1)
					menuMoveDown.Enabled = false;

				if (hit.RowHandle == 0)
					menuMoveUp.Enabled = false;

				// A circuit just below a label at row 0 cannot move up. Swapping with a label
				// moves the label below the circuit, which would leave the circuit at the top
				// outside any group.
				if (hit.RowHandle == 1 && aryCirData[0].bGroupLabel == true)
					menuMoveUp.Enabled = false;

				// Adding a group here would insert a label directly under another label.
				if(hit.RowHandle > 0 && aryCirData[hit.RowHandle - 1].bGroupLabel == true)
				   menuAddGroup.Enabled = false;

				// Unassigning follows the enabled state of the row's start button.
				menuUnAssignBattID.Enabled = cirData.bBtnEnabled[BTN_START];
			}

			// Outside supervisor mode, the apply submenus are rebuilt on every popup from the
			// current aryTestNames and aryBattNames. Each clearing loop removes index 0 once per
			// original link.
			if (bSupervisorMode == false)
			{
				int cnt = menuApplyTest.ItemLinks.Count;
				for (int i = 0; i < cnt; i++)
					menuApplyTest.ItemLinks.RemoveAt(0);

				foreach (string strPlan in aryTestNames)
				{
					BarButtonItem menuItem = new BarButtonItem();
					// The caption is the plan name that the click handler applies.
					menuItem.Caption = strPlan;
					menuItem.ItemClick += new ItemClickEventHandler(menuApplyTest_ItemClick);
					menuApplyTest.AddItem(menuItem);
				}

				cnt = menuApplyBattery.ItemLinks.Count;
				for (int i = 0; i < cnt; i++)
					menuApplyBattery.ItemLinks.RemoveAt(0);

				foreach (string strPlan in aryBattNames)
				{
					BarButtonItem menuItem = new BarButtonItem();
					menuItem.Caption = strPlan;
					menuItem.ItemClick += new ItemClickEventHandler(menuApplyBattery_ItemClick);
					menuApplyBattery.AddItem(menuItem);
				}

				cnt = menuApplyTestInGroup.ItemLinks.Count;
				for (int i = 0; i < cnt; i++)
					menuApplyTestInGroup.ItemLinks.RemoveAt(0);

				cnt = menuApplyBatteryInGroup.ItemLinks.Count;
				for (int i = 0; i < cnt; i++)
					menuApplyBatteryInGroup.ItemLinks.RemoveAt(0);

				// Group names are collected in row order. A group-scoped handler later matches the
				// first label with the chosen name.
				List<string> aryGroup = new List<string>();
				for (int i = 0; i < aryCirData.Count; i++)
				{
					if (aryCirData[i].bGroupLabel == true)
						aryGroup.Add(aryCirData[i].szGroupLabel);
				}

				if (aryGroup.Count == 0)
				{
					menuApplyTestInGroup.Enabled = false;
					menuApplyBatteryInGroup.Enabled = false;
				}
				else
				{
					menuApplyTestInGroup.Enabled = true;
					menuApplyBatteryInGroup.Enabled = true;

					// setup apply test in group menu
					foreach (string strGroup in aryGroup)
					{
						BarSubItem submenu = new BarSubItem();
						submenu.Caption = strGroup;
						menuApplyTestInGroup.AddItem(submenu);

						foreach (string strPlan in aryTestNames)
						{
							BarButtonItem menuItem = new BarButtonItem();
							menuItem.Caption = strPlan;
							// One handler serves every group, so Description carries the group
							// name for it to find.
							menuItem.Description = strGroup;

							menuItem.ItemClick += new ItemClickEventHandler(menuApplyTestGroup_ItemClick);
							submenu.ItemLinks.Add(menuItem);
						}
					}

					// setup apply battery in group menu
					foreach (string strGroup in aryGroup)
					{
						BarSubItem submenu = new BarSubItem();
						submenu.Caption = strGroup;
						menuApplyBatteryInGroup.AddItem(submenu);

						foreach (string strPlan in aryBattNames)
						{
							BarButtonItem menuItem = new BarButtonItem();
							menuItem.Caption = strPlan;
							menuItem.Description = strGroup;

							menuItem.ItemClick += new ItemClickEventHandler(menuApplyBatteryGroup_ItemClick);
							submenu.ItemLinks.Add(menuItem);
						}
					}
				}
			}
			else
			{
				// In supervisor mode, three links starting at index 2 are removed. After that the
				// count is no longer 10, so later popups skip this block.
				if (popupMenuActions.ItemLinks.Count == 10)
				{
					popupMenuActions.ItemLinks.RemoveAt(2);//RefreshBattery
					popupMenuActions.ItemLinks.RemoveAt(2);//Apply
					popupMenuActions.ItemLinks.RemoveAt(2);//Battery

					menuRefreshTestBatt.Caption = Resource1.CIRMON_REFRESH_TEST;
				}
			}

			menuMoveSpecimen.Enabled = CanMoveSpecimen();

			// BMS Import/Export

			var aryCircuitIDs = this.CheckedCircuitRows;
			// The BMS items are visible only when the INI BatteryType is "Pack", compared
			// case-insensitively. They are enabled only when exactly one circuit is checked and
			// IsBatteryRunning is false for it.
			bool isBatteryPack = String.Compare("Pack",
				Console.Shared.INI.Read("BatteryType", "", ""), true) == 0;
			bool isExportImportEnabled = (isBatteryPack && 1 == aryCircuitIDs.Count && !this.IsBatteryRunning(aryCircuitIDs[0]));
			var visibility = isBatteryPack
				? BarItemVisibility.Always
				: BarItemVisibility.Never;
			this.menuExportBMSMapping.Visibility = visibility;
			this.menuExportBMSMapping.Enabled = isExportImportEnabled;
			this.menuImportBMSMapping.Visibility = visibility;
			this.menuImportBMSMapping.Enabled = isExportImportEnabled;
		}

		/// <summary>
		/// The new label is inserted at the clicked row, pushing that row down. The saved row is
		/// cleared whether the dialog is confirmed or cancelled.
		/// </summary>
		private void menuAddGroup_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (idxPopupMenuRow != -1)
			{
				AddRenameGroupDlg dlg = new AddRenameGroupDlg();
				dlg.bAdd = true;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					gridView1.BeginUpdate();
					AddGroup(idxPopupMenuRow, dlg.strCurGroupName);
					gridView1.EndUpdate();
				}

				idxPopupMenuRow = -1;
			}
		}
		private void menuRenameGroup_ItemClick(object sender, ItemClickEventArgs e)
		{
			gridView1.BeginUpdate();
			if (idxPopupMenuRow != -1)
			{
				AddRenameGroupDlg dlg = new AddRenameGroupDlg();
				dlg.bAdd = false;

				CI_CIRCUIT_DATA cirData = aryCirData[idxPopupMenuRow];
				dlg.strCurGroupName = cirData.szGroupLabel;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					cirData.szGroupLabel = dlg.strCurGroupName;

					// The loop starts at column 1 and leaves column 0 unchanged. It indexes
					// gridView1.Columns by DataTable column position, so the view's columns must
					// match the table's order.
					for (int i = 1; i < data.Columns.Count; i++)
					{
						gridView1.SetRowCellValue(idxPopupMenuRow, 
							gridView1.Columns[i], cirData.szGroupLabel);
					}

					// This keeps the merged label cell across the row in step with the new text.
					GridMergeHandler.UpdateMergeRowText(cirData.szGroupLabel, idxPopupMenuRow);
				}

				idxPopupMenuRow = -1;
			}
			gridView1.EndUpdate();

			if(UndoManager == null)
				_Dirty = true;
			else
				UndoManager.Add(new UndoItemNull(false, this));
		}

		/// <summary>
		/// Only the label row is removed, so its circuits join the group above. All four parallel
		/// lists drop the same index to stay aligned.
		/// </summary>
		private void menuDeleteGroup_ItemClick(object sender, ItemClickEventArgs e)
		{
			gridView1.BeginUpdate();
			if (idxPopupMenuRow != -1)
			{
				aryCirData.RemoveAt(idxPopupMenuRow);
				data.Rows.RemoveAt(idxPopupMenuRow);

				iRebuildBatteryList.RemoveAt(idxPopupMenuRow);
				iRebuildTestList.RemoveAt(idxPopupMenuRow);

				gridView1.RefreshRow(idxPopupMenuRow);
				GridMergeHandler.RemoveRowMerge(idxPopupMenuRow);

				idxPopupMenuRow = -1;
			}
			gridView1.EndUpdate();

			if(UndoManager == null)
				_Dirty = true;
			else
				UndoManager.Add(new UndoItemNull(false, this));
		}

		void menuApplyTest_ItemClick(object sender, EventArgs e)
		{
			ItemClickEventArgs args = (ItemClickEventArgs)e;

			string strError = String.Empty;
			for (int i = 0; i < aryCirData.Count; i++)
			{
				CI_CIRCUIT_DATA cirData = aryCirData[i];

				if (cirData.bGroupLabel == true || cirData.bSlave == true)
					continue;

				if(_ShowSelectTRCol)
				{
					string tr = BcTS.GetCircuitChanStrValue("vsTestRequest", cirData.iCircuitIdx);
					if(tr.Length != 0 && string.Compare(tr, "none", true) != 0 && string.Compare(tr, "<none>", true) != 0)
						continue;
				}

				// The column at idxColMode + 1 holds the test name. It is compared with the chosen
				// caption so unchanged circuits are not reapplied.
				GridColumn colMode = gridView1.Columns[idxColMode + 1];

				string mode = (gridView1.GetRowCellValue(i, colMode)).ToString();
				if (mode != args.Item.Caption)
				{
					string status = GetStatus(i);
					if (status == STATUS_RUNNING || status == STATUS_PAUSED)
					{
						strError = String.Format(Resource1.CIRMON_CANNOT_CHANGE_TEST, cirData.szCirID);
						XtraMessageBox.Show(strError);
					}
					else
					{
						gridView1.SetRowCellValue(i, colMode, args.Item.Caption);
						cirData.szTest = args.Item.Caption;
						ApplyTestToCircuit(ref cirData, args.Item.Caption);
						SetTestData(i);

						// strError is reused as the mailbox text that asks Softpanel to refresh
						// the viewer for this circuit index.
						strError = "$RefreshCircuitTestViewer;" + cirData.iCircuitIdx;
						Mailbox.Send(MailBoxSentBy, "Softpanel", strError);
					}
				}
			}
			SetDirtyForSolutionBuilder();
		}

		/// <summary>
		/// When no UndoManager is present, nothing is recorded and _Dirty is left alone.
		/// </summary>
		void SetDirtyForSolutionBuilder()
		{
			if (UndoManager != null)
			{
				UndoManager.Add(new UndoItemNull(false, this));
			}
		}

		/// <summary>
		/// The scan turns on at the first label whose text is the chosen group and stops at the
		/// next label with a different text. Example: for rows [L"A", c1, c2, L"B", c3] and group
		/// "A", only c1 and c2 are updated.
		/// </summary>
		void menuApplyTestGroup_ItemClick(object sender, EventArgs e)
		{
			ItemClickEventArgs args = (ItemClickEventArgs)e;

			string strTest = args.Item.Caption;
			string strGroup = args.Item.Description;

			string strError = String.Empty;
			bool bGroup = false;

			for (int i = 0; i < aryCirData.Count; i++)
			{
				CI_CIRCUIT_DATA cirData = aryCirData[i];

				if (bGroup == false && cirData.bGroupLabel == true && cirData.szGroupLabel == strGroup)
				{
					bGroup = true;

					continue;
				}

				if (bGroup == true && cirData.bGroupLabel == true && cirData.szGroupLabel != strGroup)
				{
					break;
				}

				if (bGroup == true && cirData.bSlave == false)
				{
					if(_ShowSelectTRCol)
					{
						string tr = BcTS.GetCircuitChanStrValue("vsTestRequest", cirData.iCircuitIdx);
						if(tr.Length != 0 && string.Compare(tr, "none", true) != 0 && string.Compare(tr, "<none>", true) != 0)
							continue;
					}

					GridColumn colMode = gridView1.Columns[idxColMode + 1];

					string mode = (gridView1.GetRowCellValue(i, colMode)).ToString();
					if (mode != strTest)
					{
						string status = GetStatus(i);
						if (status == STATUS_RUNNING || status == STATUS_PAUSED)
						{
							strError = String.Format(Resource1.CIRMON_CANNOT_CHANGE_TEST, cirData.szCirID);
							XtraMessageBox.Show(strError);
						}
						else
						{
							gridView1.SetRowCellValue(i, colMode, args.Item.Caption);
							cirData.szTest = args.Item.Caption;
							ApplyTestToCircuit(ref cirData, args.Item.Caption);
							SetTestData(i);

							strError = "$RefreshCircuitTestViewer;" + cirData.iCircuitIdx;
							Mailbox.Send(MailBoxSentBy, "Softpanel", strError);
						}
					}
				}
			}
			SetDirtyForSolutionBuilder();
		}

		/// <summary>
		/// The battery ID check runs once at the end, and only if some circuit that changed had its
		/// battery ID cleared.
		/// </summary>
		void menuApplyBattery_ItemClick(object sender, EventArgs e)
		{
			ItemClickEventArgs args = (ItemClickEventArgs)e;

			bool bFinalCheck = false;
			for (int i = 0; i < aryCirData.Count; i++)
			{
				if(aryCirData[i].bGroupLabel == false)
					if(ApplyBatteryToCircuit(i, args.Item.Caption)	== true)
						bFinalCheck = true;
			}
			
			if(bFinalCheck == true)
				CheckCircuitBatteryID("all", -1);

			SetDirtyForSolutionBuilder();
		}

		/// <summary>
		/// Returns true only when the spec actually changed and the circuit had a battery ID other
		/// than "None". In that case the ID is reset to "None". Slave rows, rows with an assigned
		/// test request, and running or paused rows return false.
		/// </summary>
		private bool ApplyBatteryToCircuit(int idx, string strBatt)
		{
			bool bFinalReturn = false;
			bool bConnect = false;
			CI_CIRCUIT_DATA cirData = aryCirData[idx];
			
			if(cirData.bSlave == true)
				return bFinalReturn;

			if(_ShowSelectTRCol)
			{
				string tr = BcTS.GetCircuitChanStrValue("vsTestRequest", cirData.iCircuitIdx);
				if(tr.Length != 0 && string.Compare(tr, "none", true) != 0 && string.Compare(tr, "<none>", true) != 0)
					return bFinalReturn;
			}

			// The column at idxColMode + 3 holds the battery spec name.
			GridColumn colSpec = gridView1.Columns[idxColMode + 3];

			string spec = (gridView1.GetRowCellValue(idx, colSpec)).ToString();
			if (spec != strBatt)
			{
				string status = GetStatus(idx);
				if (status == STATUS_RUNNING || status == STATUS_PAUSED)
				{
					MessageBox.Show (String.Format(Resource1.CIRMON_CANNOT_CHANGE_BATT, cirData.szCirID));
				}
				else
				{
					gridView1.SetRowCellValue(idx, colSpec, strBatt);
					cirData.szSpec = strBatt;
					SetBatterySpecData(idx);

					string strID = BcTS.GetCircuitChanStrValue("vsBattID", cirData.iCircuitIdx);
					if (String.Compare(strID, "None", true) != 0)
					{
						// The connection result is passed to SetCircuitBatteryID as its last
						// argument.
						if(bFinalReturn == false)
							bConnect = iCentralAPI.ConnectToiCentral("", "", "", 0);
					
						BcTS.SetCircuitBatteryID(cirData.szCirID, "None", strID, cirData.iCircuitIdx, false, bConnect);
						bFinalReturn = true;
					}
				}
			}

			return bFinalReturn;
		}

		/// <summary>
		/// This uses the same label-bounded scan as menuApplyTestGroup_ItemClick.
		/// ApplyBatteryToCircuit itself skips slave rows.
		/// </summary>
		void menuApplyBatteryGroup_ItemClick(object sender, EventArgs e)
		{
			ItemClickEventArgs args = (ItemClickEventArgs)e;

			string strBatt = args.Item.Caption;
			string strGroup = args.Item.Description;

			bool bGroup = false;
			bool bFinalCheck = false;
			for (int i = 0; i < aryCirData.Count; i++)
			{
				CI_CIRCUIT_DATA cirData = aryCirData[i];

				if (bGroup == false && cirData.bGroupLabel == true && cirData.szGroupLabel == strGroup)
				{
					bGroup = true;
					continue;
				}

				if (bGroup == true && cirData.bGroupLabel == true && cirData.szGroupLabel != strGroup)
					break;

				if(bGroup == true && ApplyBatteryToCircuit(i, strBatt) == true)
				   bFinalCheck = true;
			}

			if(bFinalCheck == true)
				CheckCircuitBatteryID("all", -1);

			SetDirtyForSolutionBuilder();

		}
		private void menuUnAssignBattID_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (idxPopupMenuRow != -1)
			{
				// If the battery is running, idxPopupMenuRow is left set.
				if (IsBatteryRunning(idxPopupMenuRow) == true)
				{
					XtraMessageBox.Show("Batteries under test may not be unassigned.");
				}
				else
				{
					CI_CIRCUIT_DATA cirData = aryCirData[idxPopupMenuRow];
					if(IsTRAssigned(idxPopupMenuRow) == true)
					{					   
						// The test request is released using the current vsBattID value, so this
						// must run before that value is overwritten with "None".
						ReleaseTestRequest(BcTS.GetCircuitChanStrValue("vsBattID", cirData.iCircuitIdx), cirData.strTR);
						cirData.strTR = String.Empty;
						cirData.strTRDescr = String.Empty;
					}

					BcTS.SetCircuitChanStr("vsBattID", cirData.iCircuitIdx, "None");
					idxPopupMenuRow = -1;
				}
			}
		}
			
		/// <summary>
		/// The popup's enable rules stop both moves from reaching past either end of the list.
		/// </summary>
		private void menuMoveUp_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (idxPopupMenuRow != -1)
			{
				SwapRows(idxPopupMenuRow, idxPopupMenuRow - 1);
				idxPopupMenuRow = -1;
			}
		}
		private void menuMoveDown_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (idxPopupMenuRow != -1)
			{
				SwapRows(idxPopupMenuRow, idxPopupMenuRow + 1);
				idxPopupMenuRow = -1;
			}
		}
		
		/// <summary>
		/// The label gets a new CI_CIRCUIT_DATA with bGroupLabel set. Every DataTable column is
		/// filled with the label text. The rebuild lists get a 0 at the same index so all four
		/// lists stay aligned. The collected columns let the merge handler span the label across
		/// the row.
		/// </summary>
		private void AddGroup(int idxRow, string strGroupLabel)
		{
			CI_CIRCUIT_DATA newCiData = new CI_CIRCUIT_DATA();
			newCiData.bGroupLabel = true;
			newCiData.szGroupLabel = strGroupLabel;
			aryCirData.Insert(idxRow, newCiData);

			DataRow dataRow = data.NewRow();
			dataRow.SetField<bool>(data.Columns[IDX_CHECK], false);

			GridColumn[] aryColumns = new GridColumn[data.Columns.Count];
			for (int i = 0; i < data.Columns.Count; i++)
			{
				dataRow.SetField<string>(data.Columns[i], strGroupLabel);
				aryColumns[i] = gridView1.Columns[i];
			}
			data.Rows.InsertAt(dataRow, idxRow);

			iRebuildTestList.Insert(idxRow, 0);
			iRebuildBatteryList.Insert(idxRow, 0);

			GridMergeHandler.AddMergeRow(strGroupLabel, idxRow, aryColumns);
			
			if(UndoManager == null)
				_Dirty = true;
			else
				UndoManager.Add(new UndoItemNull(false, this));
		}
		/// <summary>
		/// When both rows are circuits, the higher index is removed first so the lower index still
		/// points at the right row. The loop after the swap then rewrites the ID, index, mode, test
		/// and spec cells for every circuit row from aryCirData. When either row is a label, the
		/// circuit and label trade places instead.
		/// </summary>
		private void SwapRows(int iRow1, int iRow2)
		{
			CI_CIRCUIT_DATA ci1 = aryCirData[iRow1];
			CI_CIRCUIT_DATA ci2 = aryCirData[iRow2];
			DataRow dataRow1 = data.Rows[iRow1];
			DataRow dataRow2 = data.Rows[iRow2];
			
			if (ci1.bGroupLabel == false && ci2.bGroupLabel == false)
			{
				if (iRow1 > iRow2)
				{
					data.Rows.RemoveAt(iRow1);
					data.Rows.RemoveAt(iRow2);
				}
				else
				{
					data.Rows.RemoveAt(iRow2);
					data.Rows.RemoveAt(iRow1);
				}
				data.Rows.InsertAt(dataRow2, iRow1);
				data.Rows.InsertAt(dataRow1, iRow2);

				aryCirData[iRow1] = ci2;
				aryCirData[iRow2] = ci1;

				int idx = -1;
				foreach (CI_CIRCUIT_DATA item in aryCirData)
				{
					idx++;

					if (item.bGroupLabel == true) continue;

					gridView1.SetRowCellValue(idx, gridView1.Columns[IDX_CIRCUIT_ID], 
						item.szCirID);

					gridView1.SetRowCellValue(idx,
						gridView1.Columns[IDX_CIRCUIT_INDEX], item.iCircuitIdx.ToString());

					gridView1.SetRowCellValue(idx, gridView1.Columns[idxColMode],
						item.szMode);

					gridView1.SetRowCellValue(idx, gridView1.Columns[idxColMode + 1],
						item.szTest);

					gridView1.SetRowCellValue(idx, gridView1.Columns[idxColMode + 3],
						item.szSpec);
				}

				UpdateGridChannelValues();
			}
			else
			{
				// The label at iRow2 is deleted and re-added at iRow1. Example: moving a circuit
				// at 3 up past a label at 2 removes the label, which puts the circuit at 2, and
				// then inserts the label at 3. The circuit ends up at the end of the group above.
				if(ci2.bGroupLabel == true)
				{
					aryCirData.RemoveAt(iRow2);
					data.Rows.RemoveAt(iRow2);

					iRebuildBatteryList.RemoveAt(iRow2);
					iRebuildTestList.RemoveAt(iRow2);

					gridView1.RefreshRow(iRow2);
					GridMergeHandler.RemoveRowMerge(iRow2);
					AddGroup(iRow1, ci2.szGroupLabel);	
				}
			}
			UpdateChannelValues(null, null);

			if(UndoManager == null)
				_Dirty = true;
			else
				UndoManager.Add(new UndoItemNull(false, this));
		}


		#endregion

		#region Format Grid functions
		private void gridView1_DoubleClick(object sender, EventArgs e)
		{
			GridView view = gridView1;

			GridHitInfo hi = view.CalcHitInfo(gridControl1.PointToClient(System.Windows.Forms.Control.MousePosition));

			DevExpress.Utils.DXMouseEventArgs argss = (DevExpress.Utils.DXMouseEventArgs)e;
			// Only a left double-click on a column header sorts. Repeating the same column flips
			// the direction, and a new column starts ascending.
			if (!(hi.InRowCell) && hi.InColumn && argss.Button == MouseButtons.Left)
			{
				string strColTitle = hi.Column.ToString();

				if (strColTitle == this.strSortColTitle)
				{
					bSortAscending = !bSortAscending;
				}
				else
				{
					this.strSortColTitle = strColTitle;
					bSortAscending = true;
				}
				
				SortColumn(this.strSortColTitle, bSortAscending);
			}
		}
		private void gridView1_Click(object sender, EventArgs e)
		{
			GridView view = gridView1;

			GridHitInfo hi = view.CalcHitInfo(gridControl1.PointToClient(System.Windows.Forms.Control.MousePosition));

			DevExpress.Utils.DXMouseEventArgs mouseEventArgs = (DevExpress.Utils.DXMouseEventArgs)e;
			// A left click on the check header toggles all rows. When checking, only non-label,
			// non-slave rows are set, and outside supervisor mode each row must also pass
			// CheckTestBattery. When unchecking, every non-label row is cleared, slaves included.
			if (!(hi.InRowCell) && hi.InColumn && hi.Column == view.Columns[Resource1.CIRMON_CHECK] &&
				mouseEventArgs.Button == MouseButtons.Left)
			{

				bHeaderChecked = !bHeaderChecked;

				GridColumn column = view.Columns[IDX_CHECK];
				if (bHeaderChecked == true)
				{
					for (int idx = 0; idx < aryCirData.Count; idx++)
					{
						if (aryCirData[idx].bGroupLabel == false && aryCirData[idx].bSlave == false)
						{
							if (bSupervisorMode == true || CheckTestBattery(idx) == true)
							{
								view.SetRowCellValue(idx, column, 1);
							}
							else
							{
								view.SetRowCellValue(idx, column, 0);
							}
						}
					}
				}
				else
				{
					for (int idx = 0; idx < aryCirData.Count; idx++)
					{
						if (aryCirData[idx].bGroupLabel == false)
							view.SetRowCellValue(idx, column, 0);
					}
				}
			}
			else if(hi.RowHandle >= 0)
			{
				// A click in a row's check cell goes to CheckCircuit. Clicks on the button
				// columns, including the one at idxColMode + 2, go to GridButtonClicked.
				if (hi.Column == view.Columns[Resource1.CIRMON_CHECK])
				{
					CheckCircuit(hi.RowHandle);
					return;
				}
			
				if (hi.Column == view.Columns[IDX_BTN_START] || hi.Column == view.Columns[IDX_BTN_STOP]
					|| hi.Column == view.Columns[IDX_BTN_PAUSE] || hi.Column == view.Columns[IDX_BTN_DETAIL] ||
					hi.Column == view.Columns[IDX_BTN_SELTR] || hi.Column == view.Columns[idxColMode + 2])
				{
					GridButtonClicked(hi.RowHandle, hi.Column);
				}
			}
		}
	
		/// <summary>
		/// Each run of circuits between labels is sorted on its own, so rows never cross a label.
		/// Example: for [c0, c1, L2, c3, c4], the label at 2 sorts range 0–1, and the last row
		/// sorts range 3–4. A label at row 0 passes the range 0 to -1.
		/// </summary>
		void SortColumn(string strColTitle, bool bAscending)
			{
				Cursor.Current = Cursors.WaitCursor;

				int iHead = 0, iTail = 0;
				for (int i = 0; i < aryCirData.Count; i++)
				{
					if (aryCirData[i].bGroupLabel == true)
					{
						iTail = i - 1;
						SortColumnRange(strColTitle, iHead, iTail, bAscending);

						iHead = i + 1;
					}
					else if (i == aryCirData.Count - 1)
					{
						iTail = i;
						SortColumnRange(strColTitle, iHead, iTail, bAscending);
					}
				}

				Cursor.Current = Cursors.Default;
			}


		#endregion

	}

}

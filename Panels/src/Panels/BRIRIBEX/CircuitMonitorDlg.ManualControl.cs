using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;

using Console.Shared;

namespace Panels.BRIRIBEX
{
	/// <summary>
	/// Summary description for CircuitMonitorDlg.
	/// </summary>
	public partial class CircuitMonitorDlg : DevExpress.XtraEditors.XtraForm
	{
		private void gridViewCmd_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			// Negative handles belong to group or new-item rows, and the row handle is used
			// directly as an index into aryCmdItems, so anything outside the list is skipped.
			if(e.RowHandle < 0 || e.RowHandle >= aryCmdItems.Count) return;

			bool bCyclerRunning = false;

			if(rtvCyclerState != null)
			{
				// The cycler state is re-read every time a cell editor is chosen, so the buttons
				// follow the live state rather than a cached value.
				rtvCyclerState.OnUpdateData();
				if(rtvCyclerState.Value == "1")
				{
					bCyclerRunning = true;
				}
			}

			CIRMON_ROW_ITEM curItem = aryCmdItems[e.RowHandle];

			if(e.Column == gridViewCmd.Columns[COL_VALUE])
			{
				if(curItem.iFieldType == FIELD_TYPE_MODE ||
				  curItem.iFieldType == FIELD_TYPE_MODE_FBK)
				{
					e.RepositoryItem = cboMode;
				}
			}
			else if(e.Column == gridViewCmd.Columns[COL_INDICATOR])
			{
				if(curItem.iFieldType == FIELD_TYPE_STATE)
				{
					if(bCyclerRunning == true)
					{
						e.RepositoryItem = btnStateStop;
						// Choosing the state button also writes "1" or "0" into row 0, column 0,
						// keeping the grid data in step with the cycler state that was just read.
						dataCmdGrid.Rows[0][0] = "1";
					}
					else
					{
						e.RepositoryItem = btnStateRun;
						dataCmdGrid.Rows[0][0] = "0";
					}

					e.Column.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
				}
				else if(curItem.iFieldType == FIELD_TYPE_LIMIT_BTN)
				{
					bool bLimitsOn = false;

					if(curItem.rtv != null)
					{
						curItem.rtv.OnUpdateData();
						// Any positive value counts as limits on. A value that does not convert to
						// an integer throws here.
						if(System.Convert.ToInt32(curItem.rtv.Value) > 0)
						{
							bLimitsOn = true;
						}
					}

					if(bCyclerRunning == true)
					{
						if(bLimitsOn)
						{
							e.RepositoryItem = btnLimitsOff;
						}
						else
						{
							e.RepositoryItem = btnLimitsOn;
						}
					}
					else
					{
						if(bLimitsOn)
						{
							e.RepositoryItem = btnLimitsOffDisabled;
						}
						else
						{
							e.RepositoryItem = btnLimitsOnDisabled;
						}
					}
				}
				else if(curItem.iFieldType == FIELD_TYPE_SEND_SETPOINT)
				{
					if(bCyclerRunning == true)
					{
						e.RepositoryItem = btnSendSetpoint;
					}
					else
					{
						e.RepositoryItem = btnSendSetpointDisabled;
					}
				}
				else if(curItem.iFieldType == FIELD_TYPE_SSLOG)
				{
					// If rtvCmdLog is null while the cycler runs, no editor is assigned and the
					// column's default editor is used.
					if(bCyclerRunning == true)
					{
						if(rtvCmdLog != null)
						{
							rtvCmdLog.OnUpdateData();

							// The log channel holds one shared mode: 1 is the snapshot log and 2
							// is the transient log, so only one of the two stop buttons can show
							// at a time.
							if(System.Convert.ToInt32(rtvCmdLog.Value) == 1)
							{
								e.RepositoryItem = btnLogSnapshotStop;
							}
							else
							{
								e.RepositoryItem = btnLogSnapshotStart;
							}
						}
					}
					else
					{
						e.RepositoryItem = btnLogSnapshotStartDisabled;
					}
				}
				else if(curItem.iFieldType == FIELD_TYPE_TRLOG)
				{
					if(bCyclerRunning == true)
					{
						if(rtvCmdLog != null)
						{
							rtvCmdLog.OnUpdateData();

							if(System.Convert.ToInt32(rtvCmdLog.Value) == 2)
							{
								e.RepositoryItem = btnLogTransientStop;
							}
							else
							{
								e.RepositoryItem = btnLogTransientStart;
							}
						}
					}
					else
					{
						e.RepositoryItem = btnLogTransientStartDisabled;
					}
				}
			}
		}

		private void gridViewOther_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if(e.RowHandle < 0 || e.RowHandle >= aryChanItems.Count) return;


			if(e.Column == gridViewOther.Columns[COL_INDICATOR])
			{
				// Only the first two rows and the last row get a reset button. The rows in between
				// keep the default editor.
				if(e.RowHandle == 0 || e.RowHandle == 1 || e.RowHandle == aryChanItems.Count-1)
				{
					e.RepositoryItem = btnReset;
				}
			}
		}

		/// <summary>
		/// Focus moves to column 1, row 2, and the view is refreshed so the moved focus and any new
		/// values are drawn at once.
		/// </summary>
		private void MoveCellFocus(ref DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridView)
		{
			gridView.FocusedColumn = gridView.Columns[1];
			gridView.FocusedRowHandle = 2;
			gridView.RefreshData();
			gridView.Invalidate();

		}

		private void gridViewCmd_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			if(e.Column == gridViewCmd.Columns[COL_VALUE])
			{
				if(e.RowHandle < 0 || e.RowHandle >= aryCmdItems.Count) return;

				CIRMON_ROW_ITEM curItem = aryCmdItems[e.RowHandle];

				//VALUE
				if(curItem.iFieldType == FIELD_TYPE_SSLOG ||
					 curItem.iFieldType == FIELD_TYPE_CMD_SETPOINT)
				{
					if(curItem.rtv != null)
					{
						string strVal = (e.Value).ToString();

						// Anything after the first space is dropped as a units suffix. For
						// example, "12.5 A" becomes "12.5" before it is converted.
						int iUnitsIdx = strVal.IndexOf(" ");
						if(iUnitsIdx != -1)
						{
							strVal = strVal.Substring(0, iUnitsIdx);
						}

						strVal = strVal.Trim();

						try
						{
							// A value that does not parse as a double throws into the empty catch,
							// so neither the channel nor the schedule defaults change.
							curItem.rtv.Write(System.Convert.ToDouble(strVal), true);

							//Set up schedule defaults of setpoint changes typed in from the mode
							//chosen by the user for instance if they changed the CURRENT value
							//after selecting DISCHARGE mode add it to the schedule defaults list
							//those defaults are loaded when the mode value is changed.
							if(curItem.strLabel == "Current" ||
								curItem.strLabel == "Voltage" ||
								curItem.strLabel == "Power")
							{
								// Row 2 holds the mode currently selected in this grid.
								string strMode = (gridViewCmd.GetRowCellValue(2, e.Column)).ToString();

								bool bFound = false;

								//update existing
								for(int i=0; i < lstSchSetpoints.Count; i++)
								{
									// There is one entry per mode and circuit pair, and it is
									// updated in place, so repeated edits never add duplicates.
									if((lstSchSetpoints[i]).mode == strMode &&
										 (lstSchSetpoints[i]).strCirID == strCirID)
									{
										lstSchSetpoints[i].SetValue(curItem.strLabel, strVal);
										bFound = true;
										break;
									}
								}

								//create a new one
								if(bFound == false)
								{
									SchSetPoints schSetpoint = new SchSetPoints();
									schSetpoint.mode = strMode;
									schSetpoint.strCirID = strCirID;
									schSetpoint.SetValue(curItem.strLabel, strVal);
									lstSchSetpoints.Add(schSetpoint);
								}
							}
						}
						catch{}
					}
				}
				else if(curItem.iFieldType == FIELD_TYPE_MANUAL_LOGFILE)
				{
					//Manual Logging Logfile Name - The user can tag the log files with a string
					if(curItem.rtv != null)
					{
						string strVal = ((e.Value).ToString()).Trim();

						//Poor mans validation of the log file name
						if(strVal.Length > 0 && strVal.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
						{
							RDB.RDBGetHandleWriteStr(curItem.rtv.GetName(), strVal);
						}
					}
				}
			}
		}

		private void cboCirIDs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The previous circuit is kept so the combo can be switched back if the new circuit
			// has no battery.
			string strOldCirID = strCirID;

			strCirID = cboCirIDs.Text;

			for(int i=0; i < aryCirID.Count; i++)
			{
				if(strCirID == aryCirID[i])
				{
					// If the text matches no entry, idxCirID keeps its previous value.
					idxCirID = aryCirIdx[i];
					break;
				}
			}
			string strSpecFile = BcTS.GetCircuitChanStrValue("vsSpecFile", idxCirID);
			//make sure this circuit has its own battery selected before going on to show it.
			//this also catches chambers that may have something assigned
			if ((strSpecFile == "") || (string.Compare(strSpecFile, "None", true) == 0))
			{
				// Supervisors may view a circuit with no spec file. Other users are sent back to
				// the previous circuit.
				if (bSupervisorMode == false)
				{
					XtraMessageBox.Show(string.Format(Resource1.CIRMON_DLG_NO_BATTERY, strCirID));
					DevExpress.XtraEditors.Controls.ComboBoxItemCollection items = cboCirIDs.Properties.Items;

					for (int i = 0; i < items.Count; i++)
					{
						if (strOldCirID == items[i].ToString())
						{
							cboCirIDs.SelectedItem = items[i];
							break;
						}
					}
					return;
				}
			}

			ShowCircuit();
		}

		private void GotoNextStep(string strCirID)
		{
			int cctStatus = BcTS.GetCircuitChanIntValue("CctStatus", idxCirID);

			// The next step is only offered when the circuit status is 1. For any other status
			// this does nothing.
			if(cctStatus != 1)
			{
				return;
			}

			if(MessageBox.Show(Resource1.CIRMON_DLG_NEXT, "", MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				BcTS.SetCircuitChanInt("NextStepStatus", idxCirID, 1);
			}
		}

		private bool ShowManualMode()
		{
			//check to see if there are any system ranges that are not ready, fail if so
			double sysRangesOk = 0;
			
			// The range flag is indexed by the circuit's cycler driver. For example, driver 2
			// reads "flgSysRangesOK[2]".
			string strSysRanges = "flgSysRangesOK[" + BcTS.GetCircuitChanIntValue("numCyclerDriver", idxCirID).ToString() + "]";

			RDB.RDBGetHandleRead(strSysRanges, "dEU", ref sysRangesOk);

			if(System.Convert.ToInt32(sysRangesOk) != 1)
			{
				MessageBox.Show(Resource1.CIRINFO_ERR_RANGE);
				return false;
			}

			//Update INI file for this circuit
			//we think we want this because if we do Cycler setup and do not push OK, the
			//changed file name remains in the tscfg file.
			string strIniFile = Console.Shared.INI.Read("", "$SUPPORTDIR\\", "") + strCirID + ".ini";
			

			//Check current status to make sure that we are not standby, if so ignore
			//this will prevent changes to the Spec File and Battery ID and allows us to
			//view what just ran, batttery, file, logfile name etc
			if(rtvCircuitStatus != null)
			{
				rtvCircuitStatus.OnUpdateData();

				// Only statuses 0, 5 and 3 allow manual control. Any other status means an auto
				// test owns the circuit.
				if(rtvCircuitStatus.Value != "0" && 
				   rtvCircuitStatus.Value != "5" && 
				   rtvCircuitStatus.Value != "3")
				{
					MessageBox.Show("Can not show Cell Balancing or Manual controls when auto test is running.");
					return false;
				}
			}
			{
				//Check to make sure the vsStatusReason is 0 aka ready to run manual test, if it is
				//not but we passed the above gates it is because we are in the middle of a utilization check
				if(BcTS.GetCircuitChanIntValue("vsStatusReason", idxCirID) > 0)
				{
					MessageBox.Show("Please finish Utilization updates before starting manual control");
					return false;
				}

				if(BcTS.GetCircuitChanStrValue("vsSpecFile", idxCirID).Length == 0 ||
					string.Compare(BcTS.GetCircuitChanStrValue("vsSpecFile", idxCirID), "none", true) == 0)
				{
					MessageBox.Show("No Spec File selected");
					return false;
				}

				// The non-short-circuit | is used here, so both sides are evaluated before the
				// test.
				if((BcTS.GetCircuitChanStrValue("vsBattID", idxCirID).Length == 0) |
					(string.Compare(BcTS.GetCircuitChanStrValue("vsBattID", idxCirID), "none", true) == 0)) 
				{
					MessageBox.Show("No Battery ID assigned");
					return false;
				}

				//If the Spec file changed, but the Spec Prev flag is None, this means that the user
				//has not done anything but use the DL to select the Spec File and then change the battery ID
				//without the Battery ID being validated by the DCC so we need to clear out the Battery
				//Most importantly we must Reset the Battery Sub so that the Assignor script 
				//makes us select a new set of Ranges, also - if validateDevicelineSpec
				//fails the user will see batteries weighted to zero and they have no idea why or what to do
				if(string.Compare(BcTS.GetCircuitChanStrValue("vsSpecFile", idxCirID), 
					BcTS.GetCircuitChanStrValue("vsSpecFilePrev", idxCirID)) != 0 &&
					string.Compare(BcTS.GetCircuitChanStrValue("vsSpecFilePrev", idxCirID), "none", true) == 0 &&
					string.Compare(BcTS.GetCircuitChanStrValue("vsBattID", idxCirID), 
					BcTS.GetCircuitChanStrValue("vsBattIDPrev", idxCirID)) != 0)
				{
					MessageBox.Show("Battery spec file has changed, clearing Battery ID " + BcTS.GetCircuitChanStrValue("vsBattID", idxCirID));
					
					// The current battery ID is saved as the previous ID before it is replaced
					// with "None", so the INI write below records what was there.
					BcTS.SetCircuitChanStr("vsBattIDPrev", idxCirID, BcTS.GetCircuitChanStrValue("vsBattID", idxCirID));
					BcTS.SetCircuitChanStr("vsBattID", idxCirID, "None");
					string strCmd = "SetArrayNum(BattNotAssigned, " + idxCirID.ToString() + ", 1)";
					Console.Shared.Mailbox.Send(Panels.BRIRIBEX.Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine",
					"sequence start " + strCmd);
					
					// This runs after the clear, so the data engine receives "None" as the battery
					// ID.
					strCmd = "SetArrayStr(BattID, " + idxCirID.ToString() + ", " + BcTS.GetCircuitChanStrValue("vsBattID", idxCirID) + ")";
					Console.Shared.Mailbox.Send(Panels.BRIRIBEX.Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine",
					"sequence start " + strCmd);
					
					BcTS.SetCircuitChanStr("vsSpecFilePrev", idxCirID, BcTS.GetCircuitChanStrValue("vsSpecFile", idxCirID));

					// There is a short pause before the values are read back and written to the
					// circuit's INI file.
					Thread.Sleep(50);

					Console.Shared.INI.Write("", "vsSpecFilePrev", BcTS.GetCircuitChanStrValue("vsSpecFilePrev", idxCirID), strIniFile);
					Console.Shared.INI.Write("", "vsBattIDPrev", BcTS.GetCircuitChanStrValue("vsBattIDPrev", idxCirID), strIniFile);
				}
				else
				{
					BcTS.SetCircuitChanStr("vsBattIDPrev", idxCirID, BcTS.GetCircuitChanStrValue("vsBattID", idxCirID));
					BcTS.SetCircuitChanStr("vsSpecFilePrev", idxCirID, BcTS.GetCircuitChanStrValue("vsSpecFile", idxCirID));

					Thread.Sleep(50);

					Console.Shared.INI.Write("", "vsSpecFilePrev", BcTS.GetCircuitChanStrValue("vsSpecFilePrev", idxCirID), strIniFile);
					Console.Shared.INI.Write("", "vsBattIDPrev", BcTS.GetCircuitChanStrValue("vsBattIDPrev", idxCirID), strIniFile);
					//if they pick None - this returns a -1 but it is not a failure
					//so return false now, if you want to make sure user is fully aware of
					//what is going on take IFs 1 - 3 above and copy them over to here
					//even if user chooses None, at least the Battery ID will be cleared
					if(BcTS.GetCircuitChanIntValue("vsSpecFile", idxCirID) < 0 )
					{
						return false;
					}
				}
			}

			// From here on, every path that passed the checks commits to manual mode.
			BcTS.SetCircuitChanInt("flgManual", idxCirID, 1);

			// When no cycler maximum is set, the maximum channels are pointed at the system
			// driver's channels. For example, driver 3 maps "iCyclerMaxLo" to "iSysDrv3Lo".
			if(BcTS.GetCircuitChanIntValue("vCyclerMax", idxCirID) == 0)
			{
				string strDriver = BcTS.GetCircuitChanIntValue("numCyclerDriver", idxCirID).ToString();
				string strTemp;

				strTemp = "vSysDrv" + strDriver + "Mid";
				BcTS.SetCircuitChanChan("vvCyclerMaxMax", idxCirID, strTemp);

				strTemp = "iSysDrv" + strDriver + "Lo";
				BcTS.SetCircuitChanChan("iCyclerMaxLo", idxCirID, strTemp);

				strTemp = "iSysDrv" + strDriver + "Mid";
				BcTS.SetCircuitChanChan("iCyclerMaxMid", idxCirID, strTemp);

				strTemp = "iSysDrv" + strDriver + "Hi";
				BcTS.SetCircuitChanChan("iCyclerMaxHi", idxCirID, strTemp);

				strTemp = "pwrSysDrv" + strDriver + "Lo";
				BcTS.SetCircuitChanChan("pwrCyclerMaxLo", idxCirID, strTemp);

				strTemp = "pwrSysDrv" + strDriver + "Mid";
				BcTS.SetCircuitChanChan("pwrCyclerMaxMid", idxCirID, strTemp);

				strTemp = "pwrSysDrv" + strDriver + "Hi";
				BcTS.SetCircuitChanChan("pwrCyclerMaxHi", idxCirID, strTemp);
			}


			//Note the Default Mode has to go first, because if we do IQ 0 the Scalers
			//verify to make sure the mode selected up and is right, if the System Range
			//or VQ was 5 not 10 the mode reverts to Rest
			BcTS.SetCircuitChanStr("vsSchMode", idxCirID, "Rest");
			

			BcTS.SetCircuitChanInt("iSch", idxCirID, 0);

			//V Setpoint
			BcTS.SetCircuitChanInt("vSch", idxCirID, 0);
			//power/kW Setpoint
			BcTS.SetCircuitChanInt("pwrSch", idxCirID, 0);

			// Limits start at -1, which the limit button treats as off because only positive
			// values count as on.
			BcTS.SetCircuitChanInt("sbLimitsOn", idxCirID, -1);

			BcTS.SetCircuitChanInt("flgManualTest", idxCirID, 1);

			return true;
		}

		private void toolTipCtrlCmd_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gridViewCmd.CalcHitInfo(e.ControlMousePosition);

			string strToolTip = "";

			if(hitInfo.InRowCell)
			{
				// Row 0 column 2 holds the state text and row 2 column 2 holds the mode. Rows 3 to
				// 5 are the setpoint rows, labelled in column 1.
				string strState = dataCmdGrid.Rows[0][2].ToString();
				string strMode = dataCmdGrid.Rows[2][2].ToString();

				int iColVal = hitInfo.Column.ColumnHandle;
				int iRowVal = hitInfo.RowHandle;

				if(iRowVal == 2 && strState == Resource1.CIRMON_DLG_STOP)
				{
					strToolTip = Resource1.CIRMON_DLG_MODE_TOOLTIP;
				}
				else if(iRowVal >= 3 && iRowVal <= 5)
				{
					string strLabel = dataCmdGrid.Rows[iRowVal][1].ToString();

					if(strMode != "Rest")
					{
						strToolTip = string.Format(Resource1.CIRMON_DLG_VALUE_CHANGE_TOOLTIP, strLabel);
					}
					else
					{
						strToolTip = string.Format(Resource1.CIRMON_DLG_VALUE_CHANGE_TOOLTIP2, strLabel);
					}
				}
			}

			if(strToolTip.Length > 0)
			{
				// The tooltip key combines the hit area and the row, so moving to another row
				// counts as a new object and the tooltip text is refreshed.
				DevExpress.Utils.ToolTipControlInfo info = new DevExpress.Utils.ToolTipControlInfo(hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(), strToolTip);
				e.Info = info;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);                  
		}
	}
}

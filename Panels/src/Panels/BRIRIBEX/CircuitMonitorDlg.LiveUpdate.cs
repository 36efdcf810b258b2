/*
 * Refreshes the circuit monitor form on each timer tick. Each real-time value object is refreshed
 * with OnUpdateData before its Value is read, then formatted into grid rows, text boxes and a
 * two-series chart. Both chart tables share one X column, so SetupChart must run first: it creates
 * the columns, binds the series and adds the secondary right-hand axis that later code reaches as
 * SecondaryAxesY[0]. ClearChartData empties the tables and sets xAxisStartValue, which both chart
 * updaters subtract from every sample time; the value -1 tells the buffered updater to take the
 * origin from its first sample. Y1Min/Y1Max/Y2Min/Y2Max are only ever widened in this code, and
 * they are pushed to the axes after each update. The grid button handlers write 0 or 1 to a value
 * and send sequence commands through Mailbox.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.Linq;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraCharts;
using DevExpress.XtraBars;

using Console;
using Console.Shared;


namespace Panels.BRIRIBEX
{
   public partial class CircuitMonitorDlg : DevExpress.XtraEditors.XtraForm
   {
#region -  SetupChart -

		/// <summary>
		/// Binds series 0 to dataChart1 on the primary Y axis and series 1 to dataChart2 on a new
		/// secondary Y axis, so two quantities with different scales share one x axis. Automatic
		/// ranging is turned off, so the axes show only the Y1/Y2 limits that
		/// UpdateChartYAxisRanges sets. Calling it twice would add duplicate column names, which
		/// DataTable rejects, so it must run once per table.
		/// </summary>
		private void SetupChart()
		{

			// Both tables use the same CHART_XAXIS column name, so both series plot against the
			// same relative time argument.
			dataChart1.Columns.Add(CHART_XAXIS, typeof(double));
			dataChart1.Columns.Add(CHART_YAXIS1, typeof(double));

			// The series reads the DataTable directly; later row edits in the update methods
			// appear only after chartControl1.RefreshData.
			chartControl1.Series[0].DataSource = dataChart1;
			chartControl1.Series[0].ArgumentScaleType = ScaleType.Numerical;
			chartControl1.Series[0].ArgumentDataMember = CHART_XAXIS;
			chartControl1.Series[0].ValueScaleType = ScaleType.Numerical;
			chartControl1.Series[0].ValueDataMembers.AddRange(new string[] { CHART_YAXIS1 });

			((XYDiagram)chartControl1.Diagram).AxisY.WholeRange.Auto = false;
			((XYDiagram)chartControl1.Diagram).AxisY.VisualRange.Auto = false;
			((XYDiagram)chartControl1.Diagram).AxisY.WholeRange.MinValue = Y1Min;
			((XYDiagram)chartControl1.Diagram).AxisY.WholeRange.MaxValue = Y1Max;
			((XYDiagram)chartControl1.Diagram).AxisY.VisualRange.MinValue = Y1Min;
			((XYDiagram)chartControl1.Diagram).AxisY.VisualRange.MaxValue = Y1Max;


			// The second table mirrors the first: the same X column, with its own Y column for the
			// right-hand axis.
			dataChart2.Columns.Add(CHART_XAXIS, typeof(double));
			dataChart2.Columns.Add(CHART_YAXIS2, typeof(double));

			chartControl1.Series[1].DataSource = dataChart2;
			chartControl1.Series[1].ArgumentScaleType = ScaleType.Numerical;
			chartControl1.Series[1].ArgumentDataMember = CHART_XAXIS;
			chartControl1.Series[1].ValueScaleType = ScaleType.Numerical;
			chartControl1.Series[1].ValueDataMembers.AddRange(new string[] { CHART_YAXIS2 });
			((XYDiagram)chartControl1.Diagram).AxisY.Title.Text = chartControl1.Series[0].Name;				// Y Axis for field 1

			//Set up the y-axis units color to match the series
			((LineSeriesView)chartControl1.Series[0].View).AxisY = ((XYDiagram)chartControl1.Diagram).AxisY;
			((LineSeriesView)chartControl1.Series[0].View).Color = Color.DarkBlue;
			((XYDiagram)chartControl1.Diagram).AxisY.Color = Color.DarkBlue;
			((XYDiagram)chartControl1.Diagram).AxisY.Title.TextColor = Color.DarkBlue;
			((XYDiagram)chartControl1.Diagram).AxisY.Title.Visible = true;
			// The secondary axis takes series 1's name; ClearChartData later replaces its title
			// with an alias or label plus units.
			SecondaryAxisY axisX3 = new SecondaryAxisY(chartControl1.Series[1].Name);	// Y Axis for the secondary"right" axis
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY.Add(axisX3);

			//Set up the y-axis units color to match the series
			((LineSeriesView)chartControl1.Series[1].View).AxisY = axisX3;
			// The title and colour match the series line, so each axis can be read against its own
			// line without a legend.
			axisX3.Title.Text = chartControl1.Series[1].Name;
			axisX3.Title.Visible = true;
			((LineSeriesView)chartControl1.Series[1].View).Color = Color.DarkOrange;
			axisX3.Title.TextColor = Color.DarkOrange;
			axisX3.Color = Color.DarkOrange;

			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].WholeRange.Auto = false;
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].VisualRange.Auto = false;
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].WholeRange.MinValue = Y2Min;
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].WholeRange.MaxValue = Y2Max;
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].VisualRange.MinValue = Y2Min;
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].VisualRange.MaxValue = Y2Max;

			// The legend is hidden because the coloured axis titles already name both series.
			chartControl1.Legend.Visible = false;
		}

		/// <summary>
		/// Resets the chart for a new run. It removes every row, chooses the x origin, and then
		/// rebuilds both axis titles from aliases and units. Both updaters call it indirectly
		/// through xAxisStartValue: UpdateChart calls it when x goes negative, and the buffered
		/// path relies on the -1 sentinel it sets.
		/// </summary>
		private void ClearChartData()
		{
			// The count is taken before the loop, so removing row 0 repeatedly empties the table
			// even though Rows.Count shrinks as it goes.
			int nRows = dataChart1.Rows.Count;
			for (int i = 0; i < nRows; i++)
			{
				dataChart1.Rows.RemoveAt(0);
			}
			nRows = dataChart2.Rows.Count;
			for (int i = 0; i < nRows; i++)
			{
				dataChart2.Rows.RemoveAt(0);
			}
			// With either Y value missing, the rows are still cleared, but the origin and titles
			// are left as they were.
			if(rtvY1 == null || rtvY2 == null)
			{
				return;
			}
			if (rtvX != null)
			{
				// Buffered mode sets the origin to -1, and UpdateChartWithBufferedData replaces it
				// with the first sample's timestamp.
				if (rtvY1.IsBuffered && rtvY2.IsBuffered)
				{
					xAxisStartValue = -1;
				}
				else
				{
					// rtvX is refreshed first so that the origin is its current value; the next
					// UpdateChart then plots at about x = 0.
					rtvX.OnUpdateData();			// start new chart with x axis = 0
					rtvX.GetDisplayValue(ref xAxisStartValue);
				}
			}
			else
			{
				// Without an x value object, the origin is read from the CLOCK_TIME record's "dEU"
				// field.
				RDB.RDBGetHandleRead("CLOCK_TIME", "dEU", ref xAxisStartValue);   // Displayed engineering units of CLOCK_TIME
			}

			// One buffer receives the alias for both series; each successful read overwrites its
			// previous contents.
			StringBuilder alias = new StringBuilder(RDB.MaxStrLength + 1);
			string strAxisTitle = rtvY1.Label;
			// A zero return is treated as success, and the alias then replaces the raw label as
			// the axis title.
			if (RDB.RDBGetHandleRead(rtvY1.Label, "Alias", alias) == 0)
			{
				strAxisTitle = alias.ToString();
			}
			// Units are appended unless they are empty or "none" (compared case-insensitively).
			// For example, units "V" give "<label> (V)".
			if ((string.Compare(rtvY1.Units, "") != 0) && (string.Compare(rtvY1.Units, "none", true) != 0))
				strAxisTitle += " (" + rtvY1.Units + ")";

			((XYDiagram)chartControl1.Diagram).AxisY.Title.Text = strAxisTitle;				// Y Axis for field 1
			// The series name is kept equal to the axis title.
			chartControl1.Series[0].Name = strAxisTitle;

			// The secondary axis follows the same rules: alias if available, otherwise label, plus
			// any units.
			strAxisTitle = rtvY2.Label;
			if (RDB.RDBGetHandleRead(rtvY2.Label, "Alias", alias) == 0)
			{
				strAxisTitle = alias.ToString();
			}
			if ((string.Compare(rtvY2.Units, "") != 0) && (string.Compare(rtvY2.Units, "none", true) != 0))
				strAxisTitle += " (" + rtvY2.Units + ")";
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].Title.Text = strAxisTitle;	// Y Axis for the secondary"right" axis
			chartControl1.Series[1].Name = strAxisTitle;
		}

		#endregion

		#region -  Events -

		/// <summary>
		/// This event is called when the form timer is activated.
        /// It updates the circuit monitor dialug with updated values from the recipe
        /// and channel parameter in the circuit.
		/// </summary>
		/// <param name="sender">Sender object of the event.</param>
		/// <param name="e">Parameters specific to the event calling this method</param>
		private void timer1_Tick(object sender, EventArgs e)
        {

            // Rows of dataGrid correspond index for index to aryCirItems, so the grid must hold at
            // least aryCirItems.Count rows.
            DataColumn colValue = dataGrid.Columns[COL_VALUE];
            string strVal = "";

			// Each item with a value object is refreshed and formatted by field type; items
			// without one show "----".
			for (int i = 0; i < aryCirItems.Count; i++)
			{
				DataRow row = dataGrid.Rows[i];
				if (aryCirItems[i].rtv != null)
				{
					// Value is read only after OnUpdateData, so the grid always shows the value
					// fetched on this tick.
					aryCirItems[i].rtv.OnUpdateData();

					strVal = aryCirItems[i].rtv.Value;
					// Test status codes 0–5 map to localized texts. Any other number is shown raw,
					// and a non-numeric Value makes Convert.ToInt32 throw.
					if (aryCirItems[i].iFieldType == FIELD_TYPE_TEST_STATUS)
					{
						int nStatus = Convert.ToInt32(strVal);
						if (nStatus == 0)
						{
							strVal = Resource1.CIRMON_DLG_STATUS_IDLE;
						}
						else if (nStatus == 1)
						{
							strVal = Resource1.CIRMON_DLG_STATUS_RUNNING;
						}
						else if (nStatus == 2)
						{
							strVal = Resource1.CIRMON_DLG_STATUS_PAUSED;
						}
						else if (nStatus == 3)
						{
							strVal = Resource1.CIRMON_DLG_STATUS_COMPLETED;
						}
						else if (nStatus == 4)
						{
							strVal = Resource1.CIRMON_DLG_STATUS_FAULTED;
						}
                        else if (nStatus == 5)
                        {
                            strVal = Resource1.CIRMON_DLG_STATUS_MANUAL;
                        }
                    }
					else if (aryCirItems[i].iFieldType == FIELD_TYPE_BATTERY_STATUS)
					{
						int nStatus = Convert.ToInt32(strVal);
						if (nStatus == 0)
						{
							strVal = Resource1.CIRMON_DLG_STATUS_REST;
						}
						else if (nStatus == 1)
						{
							strVal = Resource1.CIRMON_DLG_STATUS_CHARGE;
						}
						else if (nStatus == 2)
						{
							strVal = Resource1.CIRMON_DLG_STATUS_DISCHARGE;
						}
					}
					else if (aryCirItems[i].iFieldType == FIELD_TYPE_TIME)
					{
						// The numeric value is converted to a double and formatted by
						// BcTS.GetTimeFormat with argument 1; no units are appended.
						strVal = BcTS.GetTimeFormat(Convert.ToDouble(strVal), 1);
					}
					else if (aryCirItems[i].iFieldType == FIELD_TYPE_STEP)
					{
						// The step total is appended when available, giving text such as "3 of
						// 12"; without rtvSteps, only the current step is shown.
						if(rtvSteps != null)
						{
							rtvSteps.OnUpdateData();
							strVal += " of " + rtvSteps.Value;
						}
					}
					else if ((string.Compare(aryCirItems[i].rtv.Units, "", StringComparison.InvariantCultureIgnoreCase) != 0) && (string.Compare(aryCirItems[i].rtv.Units, "none", StringComparison.InvariantCultureIgnoreCase) != 0))
					{ 
						// Other fields get their units after a space, unless the units are empty
						// or "none".
						strVal += " " + aryCirItems[i].rtv.Units;
					}

                    row.SetField<string>(colValue, strVal);

                }
				else
				{
                    // The placeholder marks rows whose value could not be bound to a real-time
                    // value.
                    row.SetField<string>(colValue, "----");
                }
			}
			// The chart is updated only when both Y values exist. The buffered path needs both to
			// be buffered; otherwise UpdateChart runs, and it also reads rtvX.
			if (rtvY1 != null && rtvY2 != null)
			{
				if (rtvY1.IsBuffered && rtvY2.IsBuffered)
				{
					UpdateChartWithBufferedData();
				}
				else
				{
					UpdateChart();
				}
			}

			#region -  Update Extended Battery Info -

			// The pack grids are refreshed only for battery packs; the command, feedback and
			// channel grids are refreshed on every tick.
			if (bPack)                        // Display Battery Pack Values
			{
				UpdateGrid(ref dataPackBattSpecGrid, ref aryBattSpecItems);
				UpdateGrid(ref dataPackLiveDataGrid, ref aryLiveDataItems);
				UpdateGrid(ref dataPackCellBalGrid, ref aryCellBalItems);
			}

			UpdateGrid(ref dataCmdGrid, ref aryCmdItems);			// Update Command display
			UpdateGrid(ref dataFbkGrid, ref aryFbkItems);			// Update Feedback display
			UpdateGrid(ref dataChanGrid, ref aryChanItems);         // Update Channel display

            #endregion

            #region - Get Misc RealtimeValues and Update

            // Array positions are fixed: 0 is capacity, 1 and 2 are min/max voltage, and 3 and 4
            // are min/max cell voltage. Null entries leave their text box unchanged, and entries
            // past index 4 are refreshed but not shown.
            for (int i = 0; i < aryMiscRtvs.Length; i++)
            {
				if (aryMiscRtvs[i] != null)
				{
					aryMiscRtvs[i].OnUpdateData();

					if (i == 0)				// Capacity is the 1st item
					{
						txtCapacity.Text = aryMiscRtvs[i].Value;
					}
					else if (i == 1)		// Min voltage is the 2nd item
					{
						txtVoltMin.Text = aryMiscRtvs[i].Value;
					}
					else if (i == 2)		// Max voltage is the 3rd item
					{
						txtVoltMax.Text = aryMiscRtvs[i].Value;
					}
					else if (i == 3)	// Cell Volt min
					{
						txtCellVoltMin.Text = aryMiscRtvs[i].Value;
					}
					else if (i == 4)	// Cell Volt max
					{
						txtCellVoltMax.Text = aryMiscRtvs[i].Value;
					}
				}
			}

            #endregion

            // Circuit selection is locked while the pack has started or the cycler is running;
            // CanSwitchCircuit reports this same enabled flag to callers.
            if (bPack)
			{
				if (BcTS.GetCircuitChanIntValue("flgPackStarted", idxCirID) == 1)
				{
                    cboCirIDs.Enabled = false;
				}
				else
				{
                    cboCirIDs.Enabled = true;
                }
			}
			else
			{
				// With no cycler state value, the selector keeps whatever enabled state it already
				// had.
				if (rtvCyclerState != null)
				{
					rtvCyclerState.OnUpdateData();
					if (string.Compare(rtvCyclerState.Value, "1", false) == 0)			// if the cycler is running - prevent changing cirID in command display
					{
						cboCirIDs.Enabled = false;
					}
					else
					{
                        cboCirIDs.Enabled = true;
                    }
                }
			}
			// Command buttons are enabled only when the status string is exactly "0", "3" or "5";
			// any other value disables all four.
			if (rtvCircuitStatus != null)
			{
				rtvCircuitStatus.OnUpdateData();
				if ((string.Compare(rtvCircuitStatus.Value, "0", false) == 0) || (string.Compare(rtvCircuitStatus.Value, "5", false) == 0) || (string.Compare(rtvCircuitStatus.Value, "3", false) == 0))		// commands available when status is 0, 3 or 5
				{                                        // show Cell Balance command set
					// Cell-balance mode disables the manual button, and manual mode disables cell
					// balance. Supervisor mode always keeps the manual button disabled.
					if (nShowMode == MODE_CELLBAL)
                    {
                        btnCellBal.Enabled = true;
                        btnManual.Enabled = false;
                    }
                    else if (nShowMode == MODE_MANUAL)
                    {
                        btnCellBal.Enabled = false;
                        btnManual.Enabled = !bSupervisorMode;
                    }
                    else
                    {
						btnCellBal.Enabled = true;
						btnManual.Enabled = !bSupervisorMode;
					}
					btnStartup.Enabled = true;
					btnShutdown.Enabled = true;
				}
				else                // otherwise disable the command buttons
				{
					btnCellBal.Enabled = false;
					btnManual.Enabled = false;
					btnStartup.Enabled = false;
					btnShutdown.Enabled = false;
				}
			}

			// handle the changes in the manual/command diplay mode here
			bool bDataChanged = false;
			// A change also counts when the first command grid cell differs from the cached cycler
			// state, so a stale grid is redrawn even if the value itself did not move.
			if (rtvCyclerState != null)
			{
			rtvCyclerState.OnUpdateData();
			if ((strCyclerState != rtvCyclerState.Value) || (strCyclerState != dataCmdGrid.Rows[0][0].ToString()))
			{
				bDataChanged = true;
				strCyclerState = rtvCyclerState.Value;
			}
			}
			// The cached strings hold the values seen on the previous tick; comparing against them
			// keeps LayoutChanged from running on every tick.
			rtvCmdLog.OnUpdateData();
			if (strManualLogState != rtvCmdLog.Value)
			{
				bDataChanged = true;
				strManualLogState = rtvCmdLog.Value;
			}
			rtvLimitsOn.OnUpdateData();
			if (strCmdLimitBtnState != rtvLimitsOn.Value)
			{
				bDataChanged = true;
				strCmdLimitBtnState = rtvLimitsOn.Value;
			}
			// LayoutChanged makes gridViewCmd redraw only when the cycler state, log state or
			// limits state has changed.
			if (bDataChanged)
			{
				this.gridViewCmd.LayoutChanged();
			}
		}
        #endregion


        #region - Event -

        /// <summary>
        /// This event is called to determine if the circuit monitor dialog commands should be enabled or disabled.
        /// </summary>
        /// <returns>Returns boolean value indicating whether the commands should be enabled or disabled. </returns>
        public bool CanSwitchCircuit()
        {
            // The result mirrors the selector's enabled flag, which timer1_Tick sets from the
            // pack-started flag or the cycler-running state.
            return cboCirIDs.Enabled;
        }

        #endregion


        #region -  UpdateChart -


        /// <summary>
        /// Updates the chart with buffered data.
        /// </summary>
        private void UpdateChartWithBufferedData()
        {
            // The next fetch starts 1 ms after the last element already plotted. For example, an
            // end of 10 s + 999,500,000 ns gives 999 ms, then 1000, which rolls over to 11 s 0 ms.
            int iCount = 0;
            UInt32 timeSecs = _CircBufferEnd.ulTimeSecs;
            UInt16 timeMSecs = (UInt16)(_CircBufferEnd.ulTimeNSecs / 1000000);      // convert to Mili Secs
            timeMSecs += 1;     // RDB clock has ms accuracy
            if (timeMSecs == 1000)
            {
                timeMSecs = 0;
                timeSecs++;
            }

            // Both buffers are filled from the same start time with up to _MaxPoints elements.
            // iCount keeps the second call's count, and that count indexes both buffers below.
            iCount = rtvY1.OnUpdateDataBuffered(timeSecs, (UInt32)timeMSecs, _MaxPoints, _CircBufferPtrY1);
            iCount = rtvY2.OnUpdateDataBuffered(timeSecs, (UInt32)timeMSecs, _MaxPoints, _CircBufferPtrY2);

			//get last element in buffer
			unsafe {
				// The last Y1 element is saved as _CircBufferEnd so the next tick resumes after
				// it; a count of zero leaves it unchanged.
				RDB.GBMBufferElement* ptr = (RDB.GBMBufferElement*)(void*)_CircBufferPtrY1;
				if (iCount > 0)
				{
					ptr = ptr + (iCount-1);
					_CircBufferEnd = (*ptr);
				}
            }

			// Add the new points to the end of the plot buffer
			// Remove iCount points from front of plot buffer
			DataRow row = null;

			// Chart x values are in seconds relative to xAxisStartValue, built from the seconds
			// and nanoseconds of each element.
			double xvalNew = 0;

			int nRows = 0;
			bool bRemovedOld = false;
			int nAddToRemove = 0;
			
			unsafe {
				for (int i = 0; i < iCount; i++)
				{
					RDB.GBMBufferElement *pElement = (RDB.GBMBufferElement*)(void*)_CircBufferPtrY1 + i;
					RDB.GBMBufferElement *pElement2 = (RDB.GBMBufferElement*)(void*)_CircBufferPtrY2 + i;
					
					// The -1 sentinel set by ClearChartData makes the first buffered sample the x
					// origin, so that sample plots at x = 0.
					if (xAxisStartValue == -1)
					{
						xAxisStartValue = (*pElement).ulTimeSecs + (double)(*pElement).ulTimeNSecs / 1000000000;
					}

					// For example, an origin of 100.5 and a sample at 102 s + 250,000,000 ns give
					// 102.25 − 100.5 = 1.75.
					xvalNew = (*pElement).ulTimeSecs + (double)(*pElement).ulTimeNSecs / 1000000000 - xAxisStartValue;

					//update the axis ranges
					if (Y1Min > (*pElement).dVal)
					{
						Y1Min = (*pElement).dVal;
					}
					if (Y1Max < (*pElement).dVal)
					{
						Y1Max = (*pElement).dVal;
					}
					if (Y2Min > (*pElement2).dVal)
					{
						Y2Min = (*pElement2).dVal;
					}
					if (Y2Max < (*pElement2).dVal)
					{
						Y2Max = (*pElement2).dVal;
					}

					// The tables grow one row per sample until they hold _MaxPoints rows; after
					// that, existing rows are reused.
					if (dataChart1.Rows.Count < _MaxPoints)
					{
						row = dataChart1.NewRow();
						row[CHART_XAXIS] = xvalNew;
						row[CHART_YAXIS1] = (*pElement).dVal;
						dataChart1.Rows.Add(row);

						row = dataChart2.NewRow();
						row[CHART_XAXIS] = xvalNew;
						row[CHART_YAXIS2] = (*pElement2).dVal;
						dataChart2.Rows.Add(row);
						nRows++;
					}
					else
					{
						// The first sample that does not fit shifts all rows left by nAddToRemove,
						// the number of samples still to place. For example, with _MaxPoints 5, 3
						// rows and iCount 4, two samples are appended, rows 2..4 move to 0..2, and
						// the last two samples go to rows 3 and 4.
						if (!bRemovedOld)
						{
							nAddToRemove = iCount - nRows;
							for (int j = nAddToRemove; j < _MaxPoints; j++)
							{
								row = dataChart1.Rows[j];
								DataRow row2 = dataChart1.Rows[j - nAddToRemove];
								row2[CHART_XAXIS] = row[CHART_XAXIS];
								row2[CHART_YAXIS1] = row[CHART_YAXIS1];

								row = dataChart2.Rows[j];
								DataRow row3 = dataChart2.Rows[j - nAddToRemove];
								row3[CHART_XAXIS] = row[CHART_XAXIS];
								row3[CHART_YAXIS2] = row[CHART_YAXIS2];
								nRows = 0;
							}
							bRemovedOld = true;
						}
						// After the shift, nRows counts from 0 again, so the index _MaxPoints −
						// nAddToRemove + nRows walks through the freed tail slots.
						row = dataChart1.Rows[_MaxPoints - nAddToRemove + nRows];
						row[CHART_XAXIS] = xvalNew;
						row[CHART_YAXIS1] = (*pElement).dVal;

						row = dataChart2.Rows[_MaxPoints - nAddToRemove + nRows];
						row[CHART_XAXIS] = xvalNew;
						row[CHART_YAXIS2] = (*pElement2).dVal;
						nRows++;

					}
				}

				// The axis limits are updated before RefreshData so that the new points fall
				// inside the visible range.
				UpdateChartYAxisRanges();
				chartControl1.RefreshData();
			}
		}

		/// <summary>
		/// Adds one point per call from the current x, y1 and y2 values. Once the table is full, it
		/// shifts every row one place earlier to keep a rolling window.
		/// </summary>
		private void UpdateChart()
		{
			DataRow row = null;
			rtvX.OnUpdateData();
			rtvY1.OnUpdateData();
			rtvY2.OnUpdateData();

			double xval = 0;		// x axis
			rtvX.GetDisplayValue(ref xval);
			// x is relative to the origin chosen in ClearChartData.
			xval = xval - xAxisStartValue;

			// A negative x, meaning the x source is now below the origin, resets the chart and its
			// origin; this tick adds no point.
			if (xval < 0)			// if we start a new chart, clear the existing chart data
			{
				ClearChartData();
				return;
			}

			double yval;

			// Because the test uses <=, the table reaches MaxChartPoints + 1 rows before scrolling
			// starts. With MaxChartPoints 3, for instance, rows are added up to 4 rows, and then
			// the table shifts.
			if (dataChart1.Rows.Count <= MaxChartPoints)
			{
				row = dataChart1.NewRow();
				row[CHART_XAXIS] = xval;
				// Unparsable text plots as 0, which can also widen the Y range to include 0.
				if (double.TryParse(rtvY1.Value, out yval) == false)
				{
					yval = 0;
				}
				row[CHART_YAXIS1] = yval;	// y1 value
				dataChart1.Rows.Add(row);

				if (Y1Min > yval)
				{
					Y1Min = yval;
				}
				if (Y1Max < yval)
				{
					Y1Max = yval;
				}

				row = dataChart2.NewRow();
				row[CHART_XAXIS] = xval;
				if (double.TryParse(rtvY2.Value, out yval) == false)
				{
					yval = 0;
				}
				row[CHART_YAXIS2] = yval;	// y2 value
				dataChart2.Rows.Add(row);

				if (Y2Min > yval)
				{
					Y2Min = yval;
				}
				if (Y2Max < yval)
				{
					Y2Max = yval;
				}
			}
			else
			{
				// Each row takes the values of the next row, dropping the oldest point, and the
				// freed last row then receives the new sample.
				for (int i = 1; i < dataChart1.Rows.Count; i++)
				{
					row = dataChart1.Rows[i];
					DataRow row1 = dataChart1.Rows[i - 1];
					row1[CHART_XAXIS] = row[CHART_XAXIS];
					row1[CHART_YAXIS1] = row[CHART_YAXIS1];	// move y1 data to previous element

				}
				row = dataChart1.Rows[dataChart1.Rows.Count - 1];
				row[CHART_XAXIS] = xval;
				if (double.TryParse(rtvY1.Value, out yval) == false)
				{
					yval = 0;
				}
				row[CHART_YAXIS1] = yval;	// set last y1 value
				if (Y1Min > yval)
				{
					Y1Min = yval;
				}
				if (Y1Max < yval)
				{
					Y1Max = yval;
				}

				// The same shift is applied to the second table, so both series keep identical x
				// values and row counts.
				for (int i = 1; i < dataChart2.Rows.Count; i++)
				{
					row = dataChart2.Rows[i];
					DataRow row2 = dataChart2.Rows[i - 1];
					row2[CHART_XAXIS] = row[CHART_XAXIS];
					row2[CHART_YAXIS2] = row[CHART_YAXIS2];	// move y2 data to previous element
				}
				row = dataChart2.Rows[dataChart2.Rows.Count - 1];
				row[CHART_XAXIS] = xval;
				if (double.TryParse(rtvY2.Value, out yval) == false)
				{
					yval = 0;
				}
				row[CHART_YAXIS2] = yval;	// set last y2 value
				if (Y2Min > yval)
				{
					Y2Min = yval;
				}
				if (Y2Max < yval)
				{
					Y2Max = yval;
				}
			}
			// The limits are applied and the chart is refreshed after either branch.
			UpdateChartYAxisRanges();
			chartControl1.RefreshData();
		}

        /// <summary>
        /// Update the y- axis range for the Circuit Monitor Dialog.
        /// </summary>
        private void UpdateChartYAxisRanges()
        {
            ((XYDiagram)chartControl1.Diagram).AxisY.VisualRange.MinValue = Y1Min;
            ((XYDiagram)chartControl1.Diagram).AxisY.VisualRange.MaxValue = Y1Max;
            ((XYDiagram)chartControl1.Diagram).AxisY.WholeRange.MinValue = Y1Min;
			((XYDiagram)chartControl1.Diagram).AxisY.WholeRange.MaxValue = Y1Max;

			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].WholeRange.MinValue = Y2Min;
            ((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].WholeRange.MaxValue = Y2Max;
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].VisualRange.MinValue = Y2Min;
			((XYDiagram)chartControl1.Diagram).SecondaryAxesY[0].VisualRange.MaxValue = Y2Max;
		}

		/// <summary>
		/// Rows of data correspond by index to aryItems. The first item's bPackItem selects the
		/// pack or standard column names. With an empty list, the standard columns are looked up
		/// and nothing is written. Labels are rewritten on every call.
		/// </summary>
		private void UpdateGrid(ref DataTable data, ref List<CIRMON_ROW_ITEM> aryItems)
		{
			DataColumn colField = null;
			DataColumn colValue = null;

			if ((aryItems.Count > 0) && (aryItems[0].bPackItem))
			{
				colField = data.Columns[COL_FIELD_PACK];
				colValue = data.Columns[COL_VALUE_PACK];
			}
			else
			{
				colField = data.Columns[COL_FIELD];
				colValue = data.Columns[COL_VALUE];
			}

            string strVal = "";
			for (int i = 0; i < aryItems.Count; i++)
			{
				DataRow row = data.Rows[i];
                row.SetField<string>(colField, aryItems[i].strLabel);

				if (aryItems[i].rtv != null)
				{
					aryItems[i].rtv.OnUpdateData();

					strVal = aryItems[i].rtv.Value;
					if (aryItems[i].iFieldType == FIELD_TYPE_TIME)
					{
						strVal = BcTS.GetTimeFormat(Convert.ToDouble(strVal), 1);
					}
					else if (aryItems[i].iFieldType == FIELD_TYPE_MODE_FBK)
					{

						// Mode feedback shows rtvFbkModeVS's value when that object exists;
						// otherwise the item's own raw value is kept.
						if(rtvFbkModeVS != null )
						{
							rtvFbkModeVS.OnUpdateData();
							strVal = rtvFbkModeVS.Value;
						}
					}
					else if (aryItems[i].iFieldType == FIELD_TYPE_STATE)
					{
						// The state field shows stop only for 0; every other integer shows run.
						if (Convert.ToInt32(strVal) == 0)
						{
							strVal = Resource1.CIRMON_DLG_STOP;
						}
						else
						{
							strVal = Resource1.CIRMON_DLG_RUN;
						}
					}
					else if (aryItems[i].iFieldType == FIELD_TYPE_LIMIT_BTN)
					{
						// Any positive value shows on; zero or a negative value shows off.
						if (Convert.ToInt32(strVal) > 0)
						{
							strVal = Resource1.CIRMON_DLG_ON;
						}
						else
						{
							strVal = Resource1.CIRMON_DLG_OFF;
						}						
					}
					else if (aryItems[i].iFieldType == FIELD_TYPE_CYCLER_STATUS)
					{
						// Cycler status codes 0–3 map to stop, fault, standby and run; other
						// numbers are shown raw.
						int nStatus = Convert.ToInt32(strVal);
						if (nStatus == 0)
						{
							strVal = Resource1.CIRMON_DLG_STOP;
						}
						else if (nStatus == 1)
						{
							strVal = Resource1.CIRMON_DLG_FAULT;
						}
						else if (nStatus == 2)
						{
							strVal = Resource1.CIRMON_DLG_STANDBY;
						}
						else if (nStatus == 3)
						{
							strVal = Resource1.CIRMON_DLG_RUN;
						}
					}
					else if (aryItems[i].iFieldType == FIELD_TYPE_SSLOG)
					{
						// The logging field appends its units and then "(Active)" when rtvCmdLog
						// is 1; any other value shows "(Idle)".
						strVal += " " + aryItems[i].rtv.Units;
						if (rtvCmdLog != null)
						{
							rtvCmdLog.OnUpdateData();
							if (Convert.ToInt32(rtvCmdLog.Value) == 1)		// s/s logging
							{
								strVal += " (Active)";
							}
							else
							{
								strVal += " (Idle)";
							}
						}
					}
					else if (aryItems[i].iFieldType == FIELD_TYPE_TRLOG)
					{
						// The trace row always reads "10 Hz" and is active only when rtvCmdLog is
						// 2. Without rtvCmdLog, the cell is blanked.
						if (rtvCmdLog != null)
						{
							rtvCmdLog.OnUpdateData();

							if (Convert.ToInt32(rtvCmdLog.Value) == 2)		// trace
							{
								strVal = "10 Hz (Active)";
							}
							else
							{
								strVal = "10 Hz (Idle)";
							}
						}
						else
						{
							strVal = "";
						}
					}
					else if ((string.Compare(aryItems[i].rtv.Units, "", StringComparison.InvariantCultureIgnoreCase) != 0) && (string.Compare(aryItems[i].rtv.Units, "none", StringComparison.InvariantCultureIgnoreCase) != 0))
					{ 
						strVal += " " + aryItems[i].rtv.Units;
					}

					row.SetField<string>(colValue, strVal);
				}

				else if (aryItems[i].strChanName.Length > 0)
				{
                    row.SetField<string>(colValue, "----");
				}
			}
		}
        #endregion

        #region -   OnNextStepButton_Clicked -

        /// <summary>
        /// The hit test uses the current cursor position to find the clicked row. Only a click on
        /// the step row sends the circuit to its next step.
        /// </summary>
        protected virtual void OnNextStep_Clicked(object sender, ButtonPressedEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo ghi = gridView1.CalcHitInfo(gridCircuit.PointToClient(System.Windows.Forms.Cursor.Position));
			if ((ghi.RowHandle >=0) && (ghi.RowHandle <aryCirItems.Count) && (aryCirItems[ghi.RowHandle].iFieldType == FIELD_TYPE_STEP))
			{
				GotoNextStep(strCirID);
			}
		}
		#endregion

		#region -  OnManualGridButton_Clicked -

        /// <summary>
        /// The button caption is compared with localized texts to decide what is written. Run
        /// writes 1 and starts the CctState sequence, while Stop only writes 0. Clicks outside the
        /// command rows are ignored.
        /// </summary>
        protected virtual void OnManualGridButton_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
            //Set in manual mode up state or down state, hide/show buttons based on off/on or stop/run
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo ghi = gridViewCmd.CalcHitInfo(gridCmd.PointToClient(System.Windows.Forms.Cursor.Position));
            if ((ghi.RowHandle >= 0) && (ghi.RowHandle < aryCmdItems.Count))
            {
				CircuitMonitorDlg.CIRMON_ROW_ITEM item = aryCmdItems[ghi.RowHandle];
                if (item.iFieldType == FIELD_TYPE_STATE)
                {
                    if (e.Button.Caption == Resource1.CIRMON_DLG_STOP)
                    {
                        if (item.rtv != null)
                        {
                            item.rtv.Write(0d, true);
                        }
                    }
                    else if (e.Button.Caption == Resource1.CIRMON_DLG_RUN)
                    {
                        if (item.rtv != null)
                        {
                            item.rtv.Write(1d, true);
                        }
                        Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", "sequence start CctState(" + idxCirID.ToString() + ")");
                    }

                    MoveCellFocus(ref gridViewCmd);
                }
                // Channel Limits Button
                else if (item.iFieldType == FIELD_TYPE_LIMIT_BTN)
                {
                    if (e.Button.Caption == Resource1.CIRMON_DLG_OFF)
                    {
                        if (item.rtv != null)
                        {
                            item.rtv.Write(0d, true);
                        }
						// Both limit directions write the value and also start CctLimits with the
						// circuit index and 0 or 1.
						Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", "sequence start CctLimits(" + idxCirID.ToString() + ", 0)");
					}
					else if (e.Button.Caption == Resource1.CIRMON_DLG_ON)
					{
						if (item.rtv != null)
						{
							item.rtv.Write(1d, true);
						}
						Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", "sequence start CctLimits(" + idxCirID.ToString() + ", 1)");
					}

					MoveCellFocus(ref gridViewCmd);
				}
				else if (item.iFieldType == FIELD_TYPE_SEND_SETPOINT)
				{
					//set value of set parameter based on textbox being filled
					string strMailTarget = "Sequence Start  CctManCtl(" + idxCirID.ToString() + ")";
					// For the set-point row, nothing is written here; only the CctManCtl sequence
					// for this circuit index is started.
					Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", strMailTarget);
				}
			}
		}
        #endregion
    }
}

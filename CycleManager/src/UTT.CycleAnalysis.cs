/*
 * Runs a regression analysis of a recorded test cycle over a range of time shifts, checks each
 * shift against limits, and writes the results into the Report rich text box and three scatter
 * charts. The analysis handler works on the shared previouscycle object, which
 * txtPreviousFilename2_TextChanged rebuilds from disk. It also changes that object in place,
 * resampling data with a rate below 10 up to a rate of 10. Each of 41 shifts from -2.0 to 2.0
 * seconds gets its own regression, which RegressionValidityCheck grades and formats. Then either a
 * full per-shift table is written, or GetBestPassIndex and GetBestIndividualShift pick the shifts
 * shown in a summary. All report text goes through UpdateReport, which appends at the end of the
 * box, and the save handler writes that text as RTF or plain text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SoftwareFX.ChartFX.Lite;

namespace CycleManager
{
	public partial class UTT : Form
	{
		/// <summary>
		/// Reads the option buttons and the form's shared state, regresses the cycle at each time
		/// shift, and reports either a per-shift table or a summary with charts. The existence test
		/// is on txtPreviousFilename, but the data analyzed is whatever previouscycle already
		/// holds.
		/// </summary>
		private void btnAnalyzePreviousCycle_Click(object sender, EventArgs e)
		{
			if (!File.Exists(txtPreviousFilename.Text.Trim()))
			{
				MsgBox(resources.GetString("$this.PrevNotFound.Text"), MsgType.Information);
				return;
			}
			// The AppStarting cursor marks the form busy; it is set back to Default at the end of
			// both finishing paths.
			Cursor = Cursors.AppStarting;
			Report.Clear();
			// AllPoints is the default when none of the four option buttons is checked; each later
			// branch overrides it.
			functions.RLA_OPTION rla_OPTION = functions.RLA_OPTION.AllPoints;
			if (optAllPoints.Checked)
			{
				rla_OPTION = functions.RLA_OPTION.AllPoints;
			}
			else if (optNoIdle.Checked)
			{
				rla_OPTION = functions.RLA_OPTION.NoIdlePoints;
			}
			else if (optStdPointDeletion.Checked)
			{
				rla_OPTION = functions.RLA_OPTION.StdPointDeletion;
			}
			else if (optPointRetention.Checked)
			{
				rla_OPTION = functions.RLA_OPTION.PointRetention;
			}
			// The charts are cleared up front, so the early return below leaves no plot from an
			// earlier run on screen.
			chart_r2Torque.ClearData(ClearDataFlag.AllData);
			chart_r2Speed.ClearData(ClearDataFlag.AllData);
			chart_r2Power.ClearData(ClearDataFlag.AllData);
			// A zero rate would make the interpolation factor below infinite, so analysis
			// stops here.
			if (previouscycle.FileRate == 0.0)
			{
				return;
			}
			// Slower data is resampled with factor 10 / rate; for example, a rate of 5 gives
			// factor 2. Every channel and the tag array get the same factor so they stay aligned,
			// and FileRate is then set to 10 so a repeat run on the same object does not resample
			// again.
			if (previouscycle.FileRate < 10.0)
			{
				double interpolation = 10.0 / previouscycle.FileRate;
				previouscycle.SpeedFeedback = functions.Interpolate(previouscycle.SpeedFeedback, interpolation);
				previouscycle.TorqueFeedback = functions.Interpolate(previouscycle.TorqueFeedback, interpolation);
				previouscycle.ThrottleFeedback = functions.Interpolate(previouscycle.ThrottleFeedback, interpolation);
				previouscycle.SpeedReference = functions.Interpolate(previouscycle.SpeedReference, interpolation);
				previouscycle.TorqueReference = functions.Interpolate(previouscycle.TorqueReference, interpolation);
				previouscycle.DataTagArray = functions.Interpolate(previouscycle.DataTagArray, interpolation);
				previouscycle.FileRate = 10.0;
			}
			// Both indices start at the full range of the tag array; FindCycleStartEnd receives
			// them by reference so it can narrow them to the cycle.
			int idxStart = 0;
			int idxEnd = previouscycle.DataTagArray.Length - 1;
			FindCycleStartEnd(ref idxStart, ref idxEnd);
			// A negative value means the free-idle end index has not been found yet; once it is
			// set, later runs keep the stored value.
			if (MainMDI.idxEndFreeIdle < 0.0)
			{
				MainMDI.idxEndFreeIdle = GetFreeIdleEndIdx();
			}
			// The 41 slots hold shifts i = -20 to 20, stored at i + 20, so slot 0 is -2.0 s, slot
			// 20 is no shift and slot 40 is +2.0 s.
			functions.RegressionWithShift[] aryShifts = new functions.RegressionWithShift[41];
			functions.RegressionValidRange valRange = new functions.RegressionValidRange(previouscycle, idxStart);
			int firstShift = -20;
			int endShift = 21;
			// Debug mode runs a single shift: a debug time of 0.5 gives i = 5 only, filling slot
			// 25 and leaving the other slots null. The time must round to -20..20, or the slot
			// index falls outside the array.
			if (MainMDI.bDebugMode)
			{
				firstShift = Convert.ToInt32(MainMDI.dblDebugShiftTime * 10.0);
				endShift = firstShift + 1;
			}
			for (int i = firstShift; i < endShift; i++)
			{
				double shiftTime = (double)i * 0.1;
				aryShifts[i + 20] = new functions.RegressionWithShift(previouscycle, MainMDI.channels, rla_OPTION, shiftTime, idxStart, idxEnd);
				// The integrated feedback power is the same for every shift, and it must be set
				// before the validity check below reads it.
				aryShifts[i + 20].IntegratedFdbkPwr = previouscycle.IntegratedPower;
				aryShifts[i + 20].fShiftTime = shiftTime;
				// The check both fills the slot's display strings and clears its pass flags, so it
				// must run after the regression fields are set.
				aryShifts[i + 20].strPassStatus = RegressionValidityCheck(ref aryShifts[i + 20], ref valRange, bSP: false);
			}
			// With shift tracking on, the per-shift table replaces the summary report, and the
			// charts are not drawn.
			if (chkShiftTracking.Checked)
			{
				DoRegressionWithShiftTrack(ref aryShifts, ref valRange, bSP: false);
				Cursor = Cursors.Default;
				return;
			}
			Report.Clear();
			UpdateReport("************************************************************************", bold: true, Color.DarkBlue);
			UpdateReport("                   " + "Regression Analysis Summary Report" + "                                                  ", bold: true, Color.DarkBlue);
			UpdateReport("************************************************************************", bold: true, Color.DarkBlue);
			string strPassShifts = "";
			int idxSpeed = 0;
			int idxTorque = 0;
			int idxPower = 0;
			// Returns the passing slot with the highest R2 sum, or -1 when no slot passes, and
			// collects the passing shift times as text.
			int bestPassIndex = GetBestPassIndex(ref aryShifts, ref strPassShifts);
			// With no overall pass, each channel is reported at its own best-R2 shift, with its
			// pass flag shown separately.
			if (bestPassIndex == -1)
			{
				UpdateReport("Overall Pass: Fail", bold: true, Color.DarkBlue);
				GetBestIndividualShift(ref aryShifts, ref idxSpeed, ref idxTorque, ref idxPower);
				UpdateReport("", bold: true, Color.DarkBlue);
				if (aryShifts[idxSpeed].bSpdPass)
				{
					UpdateReport("Speed Pass: Pass", bold: true, Color.DarkBlue);
				}
				else
				{
					UpdateReport("Speed Pass: Fail", bold: true, Color.DarkBlue);
				}
				if (aryShifts[idxTorque].bTqPass)
				{
					UpdateReport("Torque Pass: Pass", bold: true, Color.DarkBlue);
				}
				else
				{
					UpdateReport("Torque Pass: Fail", bold: true, Color.DarkBlue);
				}
				if (aryShifts[idxPower].bPwrPass)
				{
					UpdateReport("Power Pass: Pass", bold: true, Color.DarkBlue);
				}
				else
				{
					UpdateReport("Power Pass: Fail", bold: true, Color.DarkBlue);
				}
			}
			else
			{
				// strPassShifts ends with ", ", so the line reads like "-0.3, -0.2, seconds".
				UpdateReport("Overall Pass: Pass", bold: true, Color.DarkBlue);
				UpdateReport("@ Time Shifts: " + strPassShifts + "seconds", bold: true, Color.DarkBlue);
				// A passing shift is used for all three channels, so all reported values come from
				// one regression.
				idxSpeed = bestPassIndex;
				idxTorque = bestPassIndex;
				idxPower = bestPassIndex;
			}
			string text = "";
			// The options are tested in the same priority as the branches that chose rla_OPTION,
			// so the label matches the option used.
			text = (optStdPointDeletion.Checked ? "Standard Point Deletion" : (optNoIdle.Checked ? "No Idle Points" : (optPointRetention.Checked ? "Point Retention" : "All Points")));
			UpdateReport("", bold: true, Color.DarkBlue);
			UpdateReport("Selected Regression Option: " + text, bold: false, Color.Black);
			if (previouscycle.IsColdCycle)
			{
				UpdateReport("Cold Cycle: True", bold: false, Color.Black);
			}
			else
			{
				UpdateReport("Cold Cycle: False", bold: false, Color.Black);
			}
			UpdateReport("", bold: true, Color.DarkBlue);
			UpdateReport("BEST SPEED R2: " + Math.Round(aryShifts[idxSpeed].SpeedR2, 4).ToString() + " @ " + Math.Round(aryShifts[idxSpeed].SpeedR2Time, 4).ToString() + " seconds", bold: true, Color.DarkBlue);
			UpdateReport("\tSLOPE: " + Math.Round(aryShifts[idxSpeed].SpeedSlope, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tINTERCEPT: " + Math.Round(aryShifts[idxSpeed].SpeedIntercept, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tERROR: " + Math.Round(aryShifts[idxSpeed].SpeedError, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tR2: " + Math.Round(aryShifts[idxSpeed].SpeedR2, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tR2 TIME: " + Math.Round(aryShifts[idxSpeed].SpeedR2Time, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tPoints Deleted: " + aryShifts[idxSpeed].NumPointsDeletedSpd.ToString(), bold: false, Color.Black);
			UpdateReport("", bold: true, Color.DarkBlue);
			UpdateReport("BEST TORQUE R2: " + Math.Round(aryShifts[idxTorque].TorqueR2, 4).ToString() + " @ " + Math.Round(aryShifts[idxTorque].TorqueR2Time, 4).ToString() + " seconds", bold: true, Color.DarkBlue);
			UpdateReport("\tSLOPE: " + Math.Round(aryShifts[idxTorque].TorqueSlope, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tINTERCEPT: " + Math.Round(aryShifts[idxTorque].TorqueIntercept, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tERROR: " + Math.Round(aryShifts[idxTorque].TorqueError, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tR2: " + Math.Round(aryShifts[idxTorque].TorqueR2, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tR2 TIME: " + Math.Round(aryShifts[idxTorque].TorqueR2Time, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tPoints Deleted: " + aryShifts[idxTorque].NumPointsDeletedTq.ToString(), bold: false, Color.Black);
			UpdateReport("", bold: true, Color.DarkBlue);
			UpdateReport("BEST POWER R2: " + Math.Round(aryShifts[idxPower].PowerR2, 4).ToString() + " @ " + Math.Round(aryShifts[idxPower].PowerR2Time, 4).ToString() + " seconds", bold: true, Color.DarkBlue);
			UpdateReport("\tSLOPE: " + Math.Round(aryShifts[idxPower].PowerSlope, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tINTERCEPT: " + Math.Round(aryShifts[idxPower].PowerIntercept, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tERROR: " + Math.Round(aryShifts[idxPower].PowerError, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tR2: " + Math.Round(aryShifts[idxPower].PowerR2, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tR2 TIME: " + Math.Round(aryShifts[idxPower].PowerR2Time, 4).ToString(), bold: false, Color.Black);
			UpdateReport("\tPoints Deleted: " + aryShifts[idxPower].NumPointsDeletedPower.ToString(), bold: false, Color.Black);
			UpdateReport("", bold: true, Color.DarkBlue);
			if (MainMDI.UnitType == "Metric")
			{
				UpdateReport(string.Format("Reference Test Work: {0:0.0} kW-hr", previouscycle.IntegratedRefPower), bold: false, Color.DarkBlue);
				UpdateReport(string.Format("Actual Test Work: {0:0.0} kW-hr", previouscycle.IntegratedPower), bold: false, Color.DarkBlue);
			}
			else
			{
				UpdateReport(string.Format("Reference Test Work: {0:0.0} Hp-hr", previouscycle.IntegratedRefPower), bold: false, Color.DarkBlue);
				UpdateReport(string.Format("Actual Test Work: {0:0.0} Hp-hr", previouscycle.IntegratedPower), bold: false, Color.DarkBlue);
			}
			// The ratio is printed only for a positive reference work, which avoids division by
			// zero; for example, 95.0 actual over 100.0 reference prints 95.0 %.
			if (previouscycle.IntegratedRefPower > 0.0)
			{
				UpdateReport(string.Format("(Act/Ref)x100%: {0:0.0} %", previouscycle.IntegratedPower / previouscycle.IntegratedRefPower * 100.0), bold: false, Color.DarkBlue);
			}
			UpdateReport("", bold: true, Color.DarkBlue);
			// The fail branch writes five lines (status, blank, three channel lines) and the pass
			// branch writes two, so three blank lines keep File Information at the same row either
			// way.
			if (bestPassIndex != -1)
			{
				UpdateReport("", bold: true, Color.DarkBlue);
				UpdateReport("", bold: true, Color.DarkBlue);
				UpdateReport("", bold: true, Color.DarkBlue);
			}
			UpdateReport("File Information:", bold: true, Color.DarkBlue);
			UpdateReport("\tTestCellName: " + previouscycle.TestCellName, bold: false, Color.Black);
			UpdateReport("\tFilename: " + previouscycle.Filename, bold: false, Color.Black);
			UpdateReport("\tFileDate: " + previouscycle.FileDate, bold: false, Color.Black);
			UpdateReport("\tFileTime: " + previouscycle.FileTime, bold: false, Color.Black);
			UpdateReport("\tFileRate: " + previouscycle.FileRate.ToString(), bold: false, Color.Black);
			UpdateReport("\tIdleSpeed: " + previouscycle.IdleSpeedSpec.ToString(), bold: false, Color.Black);
			UpdateReport("\tMaxSpeed: " + previouscycle.MaxSpeed.ToString(), bold: false, Color.Black);
			UpdateReport("\tBaro: " + previouscycle.Baro.ToString(), bold: false, Color.Black);
			// Each chart plots the chosen shift's feedback RLAPoints against its setpoint
			// RLAPoints. The title shows the unrounded R2 and time, unlike the rounded report
			// lines.
			functions.UpdateChart(ref chart_r2Speed, "Speed R2 Value\r\n" + aryShifts[idxSpeed].SpeedR2.ToString() + " @ " + aryShifts[idxSpeed].SpeedR2Time.ToString() + " seconds", aryShifts[idxSpeed].SpeedFeedback_RLAPoints, Color.Red, null, aryShifts[idxSpeed].SpeedSetpoint_RLAPoints, "", "", Gallery.Scatter);
			functions.UpdateChart(ref chart_r2Torque, "Torque R2 Value\r\n" + aryShifts[idxTorque].TorqueR2.ToString() + " @ " + aryShifts[idxTorque].TorqueR2Time.ToString() + " seconds", aryShifts[idxTorque].TorqueFeedback_RLAPoints, Color.DarkBlue, null, aryShifts[idxTorque].TorqueSetpoint_RLAPoints, "", "", Gallery.Scatter);
			functions.UpdateChart(ref chart_r2Power, "Power R2 Value\r\n" + aryShifts[idxPower].PowerR2.ToString() + " @ " + aryShifts[idxPower].PowerR2Time.ToString() + " seconds", aryShifts[idxPower].PowerFeedback_RLAPoints, Color.DarkGreen, null, aryShifts[idxPower].PowerSetpoint_RLAPoints, "", "", Gallery.Scatter);
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Writes a tab-separated table with one row per slot: shift time, pass status, then slope,
		/// intercept, standard error and R2 for speed, torque and power, plus integrated work. The
		/// limits from OutputVaidRange sit under the header so each row can be read against them.
		/// With bSP set, the torque columns are left blank.
		/// </summary>
		private void DoRegressionWithShiftTrack(ref functions.RegressionWithShift[] aryShifts, ref functions.RegressionValidRange ValRange, bool bSP)
		{
			string returnstring;
			// The header units follow UnitType; any value other than "Metric" gets imperial units.
			if (MainMDI.UnitType == "Metric")
			{
				returnstring = "\t\tSpeed[rpm]\t\t\tTorque[Nm]\t\t\tPower[kW]\t\t\tWork[kW-hr]";
			}
			else
			{
				returnstring = "\t\tSpeed[rpm]\t\t\tTorque[ft-lb]\t\t\tPower[Hp]\t\t\tWork[Hp-hr]";
			}
			UpdateReport(returnstring, bold: true, Color.Black);
			UpdateReport("", bold: false, Color.Black);
			returnstring = "\t\tSlope\tY Inter\tStdErr\tR2\tSlope\tY Inter\tStdErr\tR2\tSlope\tY Inter\tStdErr\tR2\tIntegrated";
			UpdateReport(returnstring, bold: false, Color.Black);
			OutputVaidRange(ValRange, bSP);
			UpdateReport("", bold: false, Color.Black);
			string speedStats = "";
			string torqueStats;
			string powerStats = (torqueStats = "");
			// Walks the slots in order, so rows run from -2.0 s to +2.0 s.
			for (int i = 0; i < aryShifts.Length; i++)
			{
				// Out-of-range values already carry parentheses from RegressionValidityCheck, so
				// failures show in the table without extra marks.
				returnstring = string.Format("{0:0.0}", aryShifts[i].fShiftTime) + "\t" + aryShifts[i].strPassStatus;
				speedStats = aryShifts[i].SpdSlopeStr + "\t" + aryShifts[i].SpdYInterStr + "\t" + aryShifts[i].SpdStdErrStr + "\t" + aryShifts[i].SpdR2Str;
				if (bSP)
				{
					// Three tabs make four empty cells in place of the four torque values, keeping
					// the power columns aligned.
					torqueStats = "\t\t\t";
				}
				else
				{
					torqueStats = aryShifts[i].TqSlopeStr + "\t" + aryShifts[i].TqYInterStr + "\t" + aryShifts[i].TqStdErrStr + "\t" + aryShifts[i].TqR2Str;
				}
				powerStats = aryShifts[i].PwrSlopeStr + "\t" + aryShifts[i].PwrYInterStr + "\t" + aryShifts[i].PwrStdErrStr + "\t" + aryShifts[i].PwrR2Str + "\t" + aryShifts[i].IntegPwrStr;
				returnstring = returnstring + "\t" + speedStats + "\t" + torqueStats + "\t" + powerStats;
				UpdateReport(returnstring, bold: false, Color.Black);
			}
			UpdateReport("", bold: false, Color.Black);
			// The maximum test speed line is printed only in US1065 mode.
			if (MainMDI.ActiveMode == "US1065")
			{
				returnstring = string.Format("Maximum Test Speed: {0:0.0} RPM", previouscycle.MaxTestSpeed);
				UpdateReport(returnstring, bold: false, Color.Black);
			}
			if (MainMDI.UnitType == "Metric")
			{
				// With bSP set, the torque map figure is left out, just as the torque columns are.
				if (!bSP)
				{
					returnstring = string.Format("Reference Test Work: {0:0.0} kW-hr\t\t\t", previouscycle.IntegratedRefPower) + string.Format("Maximum Map Torque: {0:0.0} Nm", previouscycle.PeakMapTorque);
				}
				else
				{
					returnstring = string.Format("Reference Test Work: {0:0.0} kW-hr", previouscycle.IntegratedRefPower);
				}
				UpdateReport(returnstring, bold: false, Color.Black);
				returnstring = string.Format("Actual Test Work: {0:0.0} kW-hr\t\t\t\t", previouscycle.IntegratedPower) + string.Format("Maximum Map Power: {0:0.0} kW", previouscycle.PeakMapPower);
				UpdateReport(returnstring, bold: false, Color.Black);
				if (previouscycle.IntegratedRefPower > 0.0)
				{
					returnstring = string.Format("(Act/Ref)x100%: {0:0.0} %", previouscycle.IntegratedPower / previouscycle.IntegratedRefPower * 100.0);
					UpdateReport(returnstring, bold: false, Color.Black);
				}
			}
			else
			{
				if (!bSP)
				{
					returnstring = string.Format("Reference Test Work: {0:0.0} Hp-hr\t\t\t\t", previouscycle.IntegratedRefPower) + string.Format("Maximum Map Torque: {0:0.0} ft-lb", previouscycle.PeakMapTorque);
				}
				else
				{
					returnstring = string.Format("Reference Test Work: {0:0.0} Hp-hr", previouscycle.IntegratedRefPower);
				}
				UpdateReport(returnstring, bold: false, Color.Black);
				returnstring = string.Format("Actual Test Work: {0:0.0} Hp-hr\t\t\t\t", previouscycle.IntegratedPower) + string.Format("Maximum Map Power: {0:0.0} Hp", previouscycle.PeakMapPower);
				UpdateReport(returnstring, bold: false, Color.Black);
				if (previouscycle.IntegratedRefPower > 0.0)
				{
					returnstring = string.Format("(Act/Ref)x100% : {0:0.0} %", previouscycle.IntegratedPower / previouscycle.IntegratedRefPower * 100.0);
					UpdateReport(returnstring, bold: false, Color.Black);
				}
			}
		}

		/// <summary>
		/// Prints two rows of limits in the table's column layout. The "Min&gt;" row has the
		/// minimum slope and intercept and the R2 floor; the "Max&gt;" row has the maximum slope
		/// and intercept and the standard error ceiling. R2 and standard error are one-sided
		/// limits, so each appears in only one row, matching how RegressionValidityCheck tests
		/// them, while integrated work shows both a minimum and a maximum.
		/// </summary>
		private void OutputVaidRange(functions.RegressionValidRange ValRange, bool bSP)
		{
			string rowText = "FB\tMin>\t";
			string speedLimits = string.Format("{0:0.000}\t{1:0.0}\t\t{2:0.000}", ValRange.SpdSlopeMin, ValRange.SpdYInterMin, ValRange.SpdR2);
			string returnstring;
			if (bSP)
			{
				returnstring = "\t\t\t";
			}
			else
			{
				returnstring = string.Format("{0:0.000}\t{1:0.0}\t\t{2:0.000}", ValRange.TqSlopeMin, ValRange.TqYInterMin, ValRange.TqR2);
			}
			string powerLimits = string.Format("{0:0.000}\t{1:0.0}\t\t{2:0.000}\t{3:0.00}", ValRange.PwrSlopeMin, ValRange.PwrYInterMin, ValRange.PwrR2, ValRange.IntegratedPwrMin);
			rowText = rowText + speedLimits + "\t" + returnstring + "\t" + powerLimits;
			UpdateReport(rowText, bold: false, Color.Black);
			rowText = "Adv\tMax>\t";
			speedLimits = string.Format("{0:0.000}\t{1:0.0}\t{2:0}\t", ValRange.SpdSlopeMax, ValRange.SpdYInterMax, ValRange.SpdStdErr);
			if (bSP)
			{
				returnstring = "\t\t\t";
			}
			else
			{
				returnstring = string.Format("{0:0.000}\t{1:0.0}\t{2:0.0}\t", ValRange.TqSlopeMax, ValRange.TqYInterMax, ValRange.TqStdErr);
			}
			powerLimits = string.Format("{0:0.000}\t{1:0.0}\t{2:0.0}\t\t{3:0.0}", ValRange.PwrSlopeMax, ValRange.PwrYInterMax, ValRange.PwrStdErr, ValRange.IntegratedPwrMax);
			rowText = rowText + speedLimits + "\t" + returnstring + "\t" + powerLimits;
			UpdateReport(rowText, bold: false, Color.Black);
		}

		/// <summary>
		/// Tests each regression value against its limit in ValRange, writing every value as text
		/// and wrapping any out-of-range value in parentheses. A failing value clears its channel's
		/// pass flag, but the method never sets a flag, so the result also depends on the flags'
		/// values on entry. Each channel checks slope and intercept against a min-max band, error
		/// against a ceiling and R2 against a floor; integrated work has its own flag. Returns
		/// "pass" only when all four flags hold, otherwise an empty string.
		/// </summary>
		private string RegressionValidityCheck(ref functions.RegressionWithShift RegData, ref functions.RegressionValidRange ValRange, bool bSP)
		{
			// Example: a slope of 1.050 with limits 0.950 to 1.030 is written "(1.050)" and fails
			// speed.
			if (RegData.SpeedSlope < ValRange.SpdSlopeMin || RegData.SpeedSlope > ValRange.SpdSlopeMax)
			{
				RegData.SpdSlopeStr = string.Format("({0:0.000})", RegData.SpeedSlope);
				RegData.bSpdPass = false;
			}
			else
			{
				RegData.SpdSlopeStr = string.Format("{0:0.000}", RegData.SpeedSlope);
			}
			if (RegData.SpeedIntercept < ValRange.SpdYInterMin || RegData.SpeedIntercept > ValRange.SpdYInterMax)
			{
				RegData.SpdYInterStr = string.Format("({0:0.0})", RegData.SpeedIntercept);
				RegData.bSpdPass = false;
			}
			else
			{
				RegData.SpdYInterStr = string.Format("{0:0.0}", RegData.SpeedIntercept);
			}
			if (RegData.SpeedError > ValRange.SpdStdErr)
			{
				RegData.SpdStdErrStr = string.Format("({0:0.0})", RegData.SpeedError);
				RegData.bSpdPass = false;
			}
			else
			{
				RegData.SpdStdErrStr = string.Format("{0:0.0}", RegData.SpeedError);
			}
			if (RegData.SpeedR2 < ValRange.SpdR2)
			{
				RegData.SpdR2Str = string.Format("({0:0.000})", RegData.SpeedR2);
				RegData.bSpdPass = false;
			}
			else
			{
				RegData.SpdR2Str = string.Format("{0:0.000}", RegData.SpeedR2);
			}
			// With bSP set, torque is not checked, so its strings and flag keep whatever they held
			// before.
			if (!bSP)
			{
				if (RegData.TorqueSlope < ValRange.TqSlopeMin || RegData.TorqueSlope > ValRange.TqSlopeMax)
				{
					RegData.TqSlopeStr = string.Format("({0:0.000})", RegData.TorqueSlope);
					RegData.bTqPass = false;
				}
				else
				{
					RegData.TqSlopeStr = string.Format("{0:0.000}", RegData.TorqueSlope);
				}
				if (RegData.TorqueIntercept < ValRange.TqYInterMin || RegData.TorqueIntercept > ValRange.TqYInterMax)
				{
					RegData.TqYInterStr = string.Format("({0:0.0})", RegData.TorqueIntercept);
					RegData.bTqPass = false;
				}
				else
				{
					RegData.TqYInterStr = string.Format("{0:0.0}", RegData.TorqueIntercept);
				}
				if (RegData.TorqueError > ValRange.TqStdErr)
				{
					RegData.TqStdErrStr = string.Format("({0:0.0})", RegData.TorqueError);
					RegData.bTqPass = false;
				}
				else
				{
					RegData.TqStdErrStr = string.Format("{0:0.0}", RegData.TorqueError);
				}
				if (RegData.TorqueR2 < ValRange.TqR2)
				{
					RegData.TqR2Str = string.Format("({0:0.000})", RegData.TorqueR2);
					RegData.bTqPass = false;
				}
				else
				{
					RegData.TqR2Str = string.Format("{0:0.000}", RegData.TorqueR2);
				}
			}
			if (RegData.PowerSlope < ValRange.PwrSlopeMin || RegData.PowerSlope > ValRange.PwrSlopeMax)
			{
				RegData.PwrSlopeStr = string.Format("({0:0.000})", RegData.PowerSlope);
				RegData.bPwrPass = false;
			}
			else
			{
				RegData.PwrSlopeStr = string.Format("{0:0.000}", RegData.PowerSlope);
			}
			if (RegData.PowerIntercept < ValRange.PwrYInterMin || RegData.PowerIntercept > ValRange.PwrYInterMax)
			{
				RegData.PwrYInterStr = string.Format("({0:0.0})", RegData.PowerIntercept);
				RegData.bPwrPass = false;
			}
			else
			{
				RegData.PwrYInterStr = string.Format("{0:0.0}", RegData.PowerIntercept);
			}
			if (RegData.PowerError > ValRange.PwrStdErr)
			{
				RegData.PwrStdErrStr = string.Format("({0:0.0})", RegData.PowerError);
				RegData.bPwrPass = false;
			}
			else
			{
				RegData.PwrStdErrStr = string.Format("{0:0.0}", RegData.PowerError);
			}
			if (RegData.PowerR2 < ValRange.PwrR2)
			{
				RegData.PwrR2Str = string.Format("({0:0.000})", RegData.PowerR2);
				RegData.bPwrPass = false;
			}
			else
			{
				RegData.PwrR2Str = string.Format("{0:0.000}", RegData.PowerR2);
			}
			// Integrated work clears only its own flag, but that flag still takes part in the
			// overall result below.
			if (RegData.IntegratedFdbkPwr < ValRange.IntegratedPwrMin || RegData.IntegratedFdbkPwr > ValRange.IntegratedPwrMax)
			{
				RegData.IntegPwrStr = string.Format("({0:0.0})", RegData.IntegratedFdbkPwr);
				RegData.bIntPwrPass = false;
			}
			else
			{
				RegData.IntegPwrStr = string.Format("{0:0.0}", RegData.IntegratedFdbkPwr);
			}
			if (RegData.bSpdPass && RegData.bTqPass && RegData.bPwrPass && RegData.bIntPwrPass)
			{
				return "pass";
			}
			return "";
		}

		/// <summary>
		/// Among passing slots, picks the one with the largest sum of speed, torque and power R2.
		/// The comparison is strict and starts from zero, so ties keep the earlier slot, and a
		/// passing slot whose sum is not above zero is never picked. Every passing shift is added
		/// to strPassShifts, each followed by ", ".
		/// </summary>
		private int GetBestPassIndex(ref functions.RegressionWithShift[] aryShifts, ref string strPassShifts)
		{
			int bestIndex = -1;
			double r2Sum = 0.0;
			double bestR2Sum = 0.0;
			string shiftText = "";
			int firstIndex = 0;
			int endIndex = aryShifts.Length;
			// In debug mode only the slot of the debug shift is examined.
			if (MainMDI.bDebugMode)
			{
				// Maps the debug time to its slot the same way the analysis loop does; for
				// example, -1.2 gives slot 8.
				firstIndex = Convert.ToInt32(MainMDI.dblDebugShiftTime * 10.0) + 20;
				endIndex = firstIndex + 1;
			}
			for (int i = firstIndex; i < endIndex; i++)
			{
				if (!(aryShifts[i].strPassStatus == ""))
				{
					// Example: R2 values of 0.97, 0.95 and 0.96 sum to 2.88, which beats an
					// earlier passing slot at 2.85.
					r2Sum = aryShifts[i].SpeedR2 + aryShifts[i].TorqueR2 + aryShifts[i].PowerR2;
					if (r2Sum > bestR2Sum)
					{
						bestIndex = i;
						bestR2Sum = r2Sum;
					}
					shiftText = string.Format("{0:0.0}", aryShifts[i].fShiftTime);
					strPassShifts += shiftText;
					strPassShifts += ", ";
				}
			}
			return bestIndex;
		}

		/// <summary>
		/// Finds the best R2 for each channel on its own. The comparison is strict, so ties keep
		/// the lowest index. Slot 0 is the starting candidate, or the debug shift's slot in debug mode.
		/// </summary>
		private void GetBestIndividualShift(ref functions.RegressionWithShift[] aryShifts, ref int idxSpeed, ref int idxTorque, ref int idxPower)
		{
			idxSpeed = 0;
			idxTorque = 0;
			idxPower = 0;
			int endIndex = aryShifts.Length;
			if (MainMDI.bDebugMode)
			{
				idxSpeed = idxTorque = idxPower = Convert.ToInt32(MainMDI.dblDebugShiftTime * 10.0) + 20;
				endIndex = idxSpeed + 1;
			}
			// The loop starts one past the starting candidate; in debug mode endIndex is that
			// candidate plus one, so the loop does not run and all three indices stay at the debug
			// slot.
			for (int i = idxSpeed + 1; i < endIndex; i++)
			{
				if (aryShifts[i].SpeedR2 > aryShifts[idxSpeed].SpeedR2)
				{
					idxSpeed = i;
				}
				if (aryShifts[i].TorqueR2 > aryShifts[idxTorque].TorqueR2)
				{
					idxTorque = i;
				}
				if (aryShifts[i].PowerR2 > aryShifts[idxPower].PowerR2)
				{
					idxPower = i;
				}
			}
		}

		/// <summary>
		/// Moving an empty selection to the end makes the color and font set here apply to the text
		/// appended next, so earlier report text keeps its formatting. A new Font is built for each
		/// line from the box's family and size.
		/// </summary>
		private void UpdateReport(string text, bool bold, Color color)
		{
			System.Drawing.Font font = Report.Font;
			float size = Report.Font.Size;
			Report.Select(Report.Text.Length, 0);
			Report.SelectionColor = color;
			if (bold)
			{
				Report.SelectionFont = new System.Drawing.Font(font.FontFamily, size, FontStyle.Bold);
			}
			else
			{
				Report.SelectionFont = new System.Drawing.Font(font.FontFamily, size, FontStyle.Regular);
			}
			Report.AppendText(text + "\r\n");
		}

		/// <summary>
		/// Unlike the other overload, this one replaces the box's own Font rather than the
		/// selection font, and always writes in regular black.
		/// </summary>
		private void UpdateReport(string text)
		{
			System.Drawing.Font font = Report.Font;
			float size = Report.Font.Size;
			Report.Select(Report.Text.Length, 0);
			Report.SelectionColor = Color.Black;
			Report.Font = new System.Drawing.Font(font.FontFamily, size, FontStyle.Regular);
			Report.AppendText(text + "\r\n");
		}

		/// <summary>
		/// A name ending in .rtf, in any case, is saved with its formatting; any other name is
		/// written as plain text.
		/// </summary>
		private void btnSaveReport_Click(object sender, EventArgs e)
		{
			if (txtReportFilename.Text.Trim() == "")
			{
				MsgBox(resources.GetString("$this.NoReportName.Text"), MsgType.Information);
				return;
			}
			Cursor = Cursors.AppStarting;
			if (Path.GetExtension(txtReportFilename.Text).ToLower() == ".rtf")
			{
				// Only the RTF branch creates a missing folder; an empty directory part means a
				// bare file name, so that case is skipped.
				if (!string.IsNullOrEmpty(Path.GetDirectoryName(txtReportFilename.Text)) && !Directory.Exists(Path.GetDirectoryName(txtReportFilename.Text)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(txtReportFilename.Text));
				}
				Report.SaveFile(txtReportFilename.Text);
			}
			else
			{
				// The rich text box separates lines with "\n", so each one is widened to "\r\n"
				// for the plain-text file.
				files.WriteFile(txtReportFilename.Text, Report.Text.Replace("\n", "\r\n"), true);
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// For an existing file the text-changed handler is called directly, so the typed path is
		/// loaded again without the text changing.
		/// </summary>
		private void btnLoadPowerMap_Click(object sender, EventArgs e)
		{
			if (!File.Exists(txtMapFilename.Text))
			{
				MsgBox(resources.GetString("$this.MapNotExistUnable.Text") + "\r\n" + resources.GetString("$this.PrevNotExist2.Text"), MsgType.Error);
				ClearMapChartAndData();
			}
			else
			{
				txtMapFilename_TextChanged(null, null);
			}
		}

		/// <summary>
		/// Loading a new file replaces the shared previouscycle that the analysis works on and
		/// resets both learn options. A missing file clears the two charts and resets the delay
		/// times to 0.0, but leaves previouscycle as it was.
		/// </summary>
		private void txtPreviousFilename2_TextChanged(object sender, EventArgs e)
		{
			if (!File.Exists(txtPreviousFilename2.Text))
			{
				functions.ClearChart(ref chart_PreviousCycleTorque);
				functions.ClearChart(ref chart_PreviousCycleSpeed);
				LearnOption_Speed.Text = "Reset";
				LearnOption_Torque.Text = "Reset";
				txtSpeedDelayTime.Text = "0.0";
				txtTorqueDelayTime.Text = "0.0";
				return;
			}
			LearnOption_Speed.Text = "Reset";
			LearnOption_Torque.Text = "Reset";
			Cursor = Cursors.AppStarting;
			previouscycle = new functions.PreviousCycle(txtPreviousFilename2.Text, MainMDI.channels);
			functions.UpdateChart(ref chart_PreviousCycleSpeed, "", previouscycle.SpeedReference, "Speed Setpoint", Color.DarkGray, previouscycle.SpeedFeedback, "Actual Speed", Color.Red, "Speed (rpm)");
			functions.UpdateChart(ref chart_PreviousCycleTorque, "", previouscycle.TorqueReference, "Torque Setpoint", Color.DarkGray, previouscycle.TorqueFeedback, "Actual Torque", Color.DarkBlue, "Torque (" + lblTorqueUnits.Text + ")");
			Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Deleting first makes AppendText start a fresh file; values are written one per line in
		/// the current culture's number format.
		/// </summary>
		private void WriteArray(string filename, double[] Array)
		{
			if (File.Exists(filename))
			{
				File.Delete(filename);
			}
			TextWriter textWriter = File.AppendText(filename);
			for (int i = 0; i < Array.Length; i++)
			{
				textWriter.WriteLine(Array[i].ToString());
			}
			textWriter.Close();
		}

		/// <summary>
		/// An existing path is offered as the dialog's starting file; otherwise the dialog opens
		/// with no file name. RestoreDirectory puts the working directory back after the dialog
		/// closes.
		/// </summary>
		private void BrowsePreviousFilename_Click(object sender, EventArgs e)
		{
			if (File.Exists(txtPreviousFilename.Text))
			{
				openFileDlg.FileName = txtPreviousFilename.Text;
			}
			else
			{
				openFileDlg.FileName = "";
			}
			openFileDlg.Filter = "data file (*.dat)|*.dat|comma seperated file (*.csv)|*.csv|all files (*.*)|*.*";
			openFileDlg.RestoreDirectory = true;
			if (openFileDlg.ShowDialog(this) == DialogResult.OK)
			{
				txtPreviousFilename.Text = openFileDlg.FileName;
			}
		}

		/// <summary>
		/// Steady-state cycles pick a lookup table file and other cycle types pick a normalized
		/// file; the chosen name goes to the matching text box.
		/// </summary>
		private void BrowseNormalizedFilename_Click(object sender, EventArgs e)
		{
			if (MainMDI.CycleType == "Steady State")
			{
				openFileDlg.FileName = txtLookupTablePath.Text;
				openFileDlg.Filter = "lookup table file (*.cfg)|*.cfg|all files (*.*)|*.*";
			}
			else
			{
				openFileDlg.FileName = txtNormalizedFilename.Text;
				openFileDlg.Filter = "normalized file (*.nrm)|*.nrm|all files (*.*)|*.*";
			}
			openFileDlg.RestoreDirectory = true;
			if (openFileDlg.ShowDialog(this) == DialogResult.OK)
			{
				string fileName = openFileDlg.FileName;
				if (MainMDI.CycleType == "Steady State")
				{
					txtLookupTablePath.Text = fileName;
				}
				else
				{
					txtNormalizedFilename.Text = fileName;
				}
			}
		}
	}
}

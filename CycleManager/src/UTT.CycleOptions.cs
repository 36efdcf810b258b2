/*
 * Builds proposed speed and torque setpoint arrays for a test cycle from a normalized cycle file,
 * optional learn corrections taken from a previous run, and the engine's power map, then charts
 * them against that run's feedback. The apply handler checks the form's inputs and stops early on
 * any error. It then resamples the learn and normalized data to the output rate and scales them to
 * rpm and torque by cycle type and mode. Next it applies the CITT floor, the TSA factor and the
 * delay shifts, and marks idle points. The handler stores its results in instance arrays and in
 * the static previouscycle and MainMDI.idxEndFreeIdle, which the free-idle helper computes only
 * when the index is still negative. The reset handler only reloads and plots the previous run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CycleManager
{
	public partial class UTT : Form
	{
		/// <summary>
		/// Every check appends a line to text rather than returning, so one message lists all bad
		/// inputs. Conversions later in the method depend on these checks having passed.
		/// </summary>
		private void btnApplyCycleOptions_Click(object sender, EventArgs e)
		{
			if (MainMDI.CycleType == "Steady State")
			{
				return;
			}
			this.Cursor = Cursors.AppStarting;
			string text = "";
			if (!File.Exists(this.txtNormalizedFilename.Text))
			{
				text += "Normalized file does NOT exist\r\n";
			}
			// A missing previous file forces both learn options to Reset, so the learn loops below
			// never read previous-cycle data.
			if (!File.Exists(this.txtPreviousFilename.Text.Trim()))
			{
				functions.ClearChart(ref this.chart_PreviousCycleTorque);
				functions.ClearChart(ref this.chart_PreviousCycleSpeed);
				this.LearnOption_Torque.Text = "Reset";
				this.LearnOption_Speed.Text = "Reset";
			}
			if (this.optSpecIdle.Checked)
			{
				try
				{
					Convert.ToDouble(this.lblSpecIdle.Text);
				}
				catch
				{
					text += "Spec Idle speed is NOT valid.\r\n";
				}
			}
			else if (this.optMeasIdle.Checked)
			{
				try
				{
					Convert.ToDouble(this.lblMeasIdle.Text);
				}
				catch
				{
					text += "Measured Idle speed is NOT valid.\r\n";
				}
			}
			if (this.optSpecRated.Checked)
			{
				try
				{
					Convert.ToDouble(this.lblSpecRated.Text);
				}
				catch
				{
					text += "Spec Rated speed is NOT valid.\r\n";
				}
			}
			else if (this.optMeasRated.Checked)
			{
				try
				{
					Convert.ToDouble(this.lblMeasRated.Text);
				}
				catch
				{
					text += "Measured Rated speed is NOT valid.\r\n";
				}
			}
			try
			{
				Convert.ToDouble(this.txtSpeedPercent.Text);
			}
			catch
			{
				text += "Speed Learn Percent is NOT valid.\r\n";
			}
			try
			{
				Convert.ToDouble(this.txtTorquePercent.Text);
			}
			catch
			{
				text += "Torque Learn Percent is NOT valid.\r\n";
			}
			// Only 1, 10 and 100 are accepted, so later ratios are always quotients of these (for
			// example 10 / 1 = 10 or 10 / 100 = 0.1).
			if (this.cboNormalizedArrayFrequency.Text != "1" && this.cboNormalizedArrayFrequency.Text != "10" && this.cboNormalizedArrayFrequency.Text != "100")
			{
				text += "Normalized File frequency is NOT valid.\r\n";
			}
			else
			{
				try
				{
					Convert.ToDouble(this.cboNormalizedArrayFrequency.Text);
				}
				catch
				{
					text += "Normalized File frequency is NOT valid.\r\n";
				}
			}
			if (this.cboOutputFileFrequency.Text != "1" && this.cboOutputFileFrequency.Text != "10" && this.cboOutputFileFrequency.Text != "100")
			{
				text += "Output File frequency is NOT valid.\r\n";
			}
			else
			{
				try
				{
					Convert.ToDouble(this.cboOutputFileFrequency.Text);
				}
				catch
				{
					text += "Output File frequency is NOT valid.\r\n";
				}
			}
			if (this.LearnOption_Speed.Text != "Reset" && this.LearnOption_Speed.Text != "Hold" && this.LearnOption_Speed.Text != "Apply % Learn")
			{
				text += "Learn option for Speed is NOT valid\r\n";
			}
			if (this.LearnOption_Torque.Text != "Reset" && this.LearnOption_Torque.Text != "Hold" && this.LearnOption_Torque.Text != "Apply % Learn")
			{
				text += "Learn option for Torque is NOT valid\r\n";
			}
			// In auto-generate mode no message box is shown; the status channel reports the
			// failure.
			if (text != "")
			{
				if (!MainMDI.bAutoGenSc2File)
					MsgBox("Apply cycle options FAILED due to:\r\n" + text, UTT.MsgType.Error);
				this.Cursor = Cursors.Arrow;
				// -1 on the auto-generate status channel signals the failed apply.
				SetVOChannel(MainMDI.AutoSc2StatusChan, -1);
				return;
			}
			bool cursorChanged = false;
			// Loads the previous run into the static previouscycle, which the learn loops,
			// resampling and final charts all read.
			UTT.previouscycle = new functions.PreviousCycle(this.txtPreviousFilename.Text, MainMDI.channels);
			// A FileRate of 0 is taken as "no usable previous data" and forces Reset, matching the
			// check that guards the learn-array allocation below.
			if (UTT.previouscycle.FileRate == 0.0)
			{
				this.LearnOption_Speed.Text = "Reset";
				this.LearnOption_Torque.Text = "Reset";
			}
			// Only a Default cursor is switched here; cursorChanged records that it must be restored later.
			if (this.Cursor == Cursors.Default)
			{
				this.Cursor = Cursors.AppStarting;
				cursorChanged = true;
			}
			this.OutputFileFrequency = Convert.ToDouble(this.cboOutputFileFrequency.Text);
			double normalizedFrequency = Convert.ToDouble(this.cboNormalizedArrayFrequency.Text);
			int cycleStart = 0;
			int cycleEnd = 0;
			double maxValue = 0.0;
			double minValue = 0.0;
			double avgValue = 0.0;
			// cycleStart and cycleEnd bound the slice of the previous run that the learn loops
			// copy and the charts show.
			this.FindCycleStartEnd(ref cycleStart, ref cycleEnd);
			if (UTT.previouscycle.FileRate != 0.0)
			{
				this.SpeedLearnArray = new double[UTT.previouscycle.PreviousSpeedLearn.Length];
				this.TorqueLearnArray = new double[UTT.previouscycle.PreviousTorqueLearn.Length];
			}
			if (!(this.LearnOption_Speed.Text == "Reset"))
			{
				// Hold copies the previous learn slice unchanged, starting at index 1, so index 0
				// of the learn array stays 0.
				if (this.LearnOption_Speed.Text == "Hold")
				{
					int num7 = 1;
					for (int i = cycleStart; i <= cycleEnd; i++)
					{
						this.SpeedLearnArray[num7] = UTT.previouscycle.PreviousSpeedLearn[i];
						num7++;
					}
				}
				else if (this.LearnOption_Speed.Text == "Apply % Learn")
				{
					// Each point adds a percentage of the previous tracking error to the old
					// learn. For example, reference 1000, feedback 990, 50 % and old learn 4 gives
					// 10 * 0.5 + 4 = 9.
					double speedLearnPercent = Convert.ToDouble(this.txtSpeedPercent.Text);
					int num9 = 1;
					for (int j = cycleStart; j <= cycleEnd; j++)
					{
						this.SpeedLearnArray[num9] = (UTT.previouscycle.SpeedReference[j] - UTT.previouscycle.SpeedFeedback[j]) * (speedLearnPercent / 100.0) + UTT.previouscycle.PreviousSpeedLearn[j];
						num9++;
					}
				}
			}
			if (!(this.LearnOption_Torque.Text == "Reset"))
			{
				if (this.LearnOption_Torque.Text == "Hold")
				{
					int num10 = 1;
					for (int k = cycleStart; k <= cycleEnd; k++)
					{
						this.TorqueLearnArray[num10] = UTT.previouscycle.PreviousTorqueLearn[k];
						num10++;
					}
				}
				else if (this.LearnOption_Torque.Text == "Apply % Learn")
				{
					double torqueLearnPercent = Convert.ToDouble(this.txtTorquePercent.Text);
					int num12 = 1;
					for (int l = cycleStart; l <= cycleEnd; l++)
					{
						this.TorqueLearnArray[num12] = (UTT.previouscycle.TorqueReference[l] - UTT.previouscycle.TorqueFeedback[l]) * (torqueLearnPercent / 100.0) + UTT.previouscycle.PreviousTorqueLearn[l];
						num12++;
					}
				}
			}
			// Ratios passed to Interpolate are target rate over source rate. For example, output
			// 10 Hz over a 100 Hz previous file gives 0.1.
			double rateRatio = Convert.ToDouble(this.cboOutputFileFrequency.Text) / Convert.ToDouble(this.cboNormalizedArrayFrequency.Text);
			if (UTT.previouscycle.FileRate != 0.0)
			{
				rateRatio = this.OutputFileFrequency / UTT.previouscycle.FileRate;
				if (rateRatio != 1.0)
				{
					if (MainMDI.CycleType == "Ramped Modal" && rateRatio > 1.0)
					{
						// Ramped Modal uses its own interpolation, which only spreads points; a previous
						// file faster than the output is taken down as every cycle type does. The last
						// argument is true for torque and false for speed.
						this.SpeedLearnArray = functions.InterpolateRampedModal(this.SpeedLearnArray, rateRatio, false);
						this.TorqueLearnArray = functions.InterpolateRampedModal(this.TorqueLearnArray, rateRatio, true);
					}
					else
					{
						this.SpeedLearnArray = functions.Interpolate(this.SpeedLearnArray, rateRatio);
						this.TorqueLearnArray = functions.Interpolate(this.TorqueLearnArray, rateRatio);
					}
				}
			}
			double idleSpeed = 0.0;
			double ratedSpeed = 0.0;
			double firstPositiveTorque = 0.0;
			// The Spec value is used when its option is checked; in every other case the Measured
			// label is converted.
			if (this.optSpecIdle.Checked)
			{
				idleSpeed = Convert.ToDouble(this.lblSpecIdle.Text);
			}
			else
			{
				idleSpeed = Convert.ToDouble(this.lblMeasIdle.Text);
			}
			if (this.optSpecRated.Checked)
			{
				ratedSpeed = Convert.ToDouble(this.lblSpecRated.Text);
			}
			else
			{
				ratedSpeed = Convert.ToDouble(this.lblMeasRated.Text);
			}
			// firstPositiveTorque becomes the first positive entry of the torque curve. The torque
			// lookups below use it to stand in for zero entries, and it stays 0 when there is no
			// curve.
			if (UTT.powermap.TorqueCurve == null)
			{
				firstPositiveTorque = 0.0;
			}
			else
			{
				for (int m = 0; m < UTT.powermap.TorqueCurve.Length; m++)
				{
					if (UTT.powermap.TorqueCurve[m] > 0.0)
					{
						firstPositiveTorque = UTT.powermap.TorqueCurve[m];
						break;
					}
				}
			}
			double[] loggedTime = functions.GetLoggedData(this.txtNormalizedFilename.Text, "Time", ref maxValue, ref minValue, ref avgValue);
			double[] loggedSpeed = functions.GetLoggedData(this.txtNormalizedFilename.Text, "Speed", ref maxValue, ref minValue, ref avgValue);
			double[] loggedTorque = functions.GetLoggedData(this.txtNormalizedFilename.Text, "Torque", ref maxValue, ref minValue, ref avgValue);
			double[] loggedWeight = functions.GetLoggedData(this.txtNormalizedFilename.Text, "Weight", ref maxValue, ref minValue, ref avgValue);
			// A one-element result is treated as a missing column. Weight falls back to a second
			// column name and then to an all-zero array as long as Time.
			if (loggedWeight.Length == 1)
			{
				loggedWeight = functions.GetLoggedData(this.txtNormalizedFilename.Text, "numCym1DataTag", ref maxValue, ref minValue, ref avgValue);
			}
			int upperBound = loggedTime.GetUpperBound(0);
			if (loggedWeight.Length == 1)
			{
				loggedWeight = new double[upperBound + 1];
			}
			// Each array is one element longer than the logged data. Logged elements 1..n move up
			// to 2..n+1, element 0 stays at 0, and slot 1 keeps its default 0.
			this.NormalizedTime = new double[loggedTime.Length + 1];
			this.NormalizedSpeed = new double[loggedSpeed.Length + 1];
			this.NormalizedTorque = new double[loggedTorque.Length + 1];
			this.NormalizedWeight = new double[loggedWeight.Length + 1];
			for (int n = upperBound; n > 0; n--)
			{
				this.NormalizedTime[n + 1] = loggedTime[n];
				this.NormalizedSpeed[n + 1] = loggedSpeed[n];
				this.NormalizedTorque[n + 1] = loggedTorque[n];
				this.NormalizedWeight[n + 1] = loggedWeight[n];
			}
			this.NormalizedTime[0] = loggedTime[0];
			this.NormalizedSpeed[0] = loggedSpeed[0];
			this.NormalizedTorque[0] = loggedTorque[0];
			this.NormalizedWeight[0] = loggedWeight[0];
			this.GetExtralColumnsInDenormalFile(this.txtNormalizedFilename.Text);
			// Reads four further columns by the titles held in UNColTitle1 to UNColTitle4.
			this.NormalizedUNCol1 = functions.GetLoggedData(this.txtNormalizedFilename.Text, this.UNColTitle1, ref maxValue, ref minValue, ref avgValue);
			this.NormalizedUNCol2 = functions.GetLoggedData(this.txtNormalizedFilename.Text, this.UNColTitle2, ref maxValue, ref minValue, ref avgValue);
			this.NormalizedUNCol3 = functions.GetLoggedData(this.txtNormalizedFilename.Text, this.UNColTitle3, ref maxValue, ref minValue, ref avgValue);
			this.NormalizedUNCol4 = functions.GetLoggedData(this.txtNormalizedFilename.Text, this.UNColTitle4, ref maxValue, ref minValue, ref avgValue);
			if (this.DEBUG_MODE)
			{
				WriteArray(".\\NormalizedSpeed_PRE.ary", this.NormalizedSpeed);
				WriteArray(".\\NormalizedTorque_PRE.ary", this.NormalizedTorque);
			}
			// Resamples the normalized speed and torque to the output rate. For example, a 1 Hz
			// file with 10 Hz output gives ratio 10.
			rateRatio = this.OutputFileFrequency / normalizedFrequency;
			int speedIndex;
			if (rateRatio != 1.0)
			{
				// As for the learn data above, a normalized file faster than the output is taken
				// down as every cycle type does.
				if (MainMDI.CycleType == "Ramped Modal" && rateRatio > 1.0)
				{
					this.NormalizedSpeed = functions.InterpolateRampedModal(this.NormalizedSpeed, rateRatio, false);
					this.NormalizedTorque = functions.InterpolateRampedModal(this.NormalizedTorque, rateRatio, true);
				}
				else
				{
					this.NormalizedSpeed = functions.Interpolate(this.NormalizedSpeed, rateRatio);
					this.NormalizedTorque = functions.Interpolate(this.NormalizedTorque, rateRatio);
				}
			}
			if (this.DEBUG_MODE)
			{
				WriteArray(".\\NormalizedSpeed.ary", this.NormalizedSpeed);
				WriteArray(".\\NormalizedTorque.ary", this.NormalizedTorque);
			}
			// NumOutputItems follows the resampled speed length, and every denormalizing loop
			// below runs up to it.
			this.NumOutputItems = this.NormalizedSpeed.Length;
			double speedPercentBase = 100.0;
			if (this.txtNormalizedFilename.Text.ToLower().IndexOf("hddt") >= 0)
			{
				speedPercentBase = 112.0;
			}
			this.DeNormalizedSpeed = new double[this.NumOutputItems];
			double rampStart = 0.0;
			double rampTarget = 0.0;
			int targetIndex = 0;
			bool unMode = false;
			bool us1065RampedModal = false;
			// UN mode uses a weighted reference speed, and US1065 with Ramped Modal uses a
			// Weight-coded mapping. All other cases scale linearly from idle to rated.
			if (MainMDI.ActiveMode == "UN")
			{
				unMode = true;
			}
			else if (MainMDI.ActiveMode == "US1065" && MainMDI.CycleType == "Ramped Modal")
			{
				us1065RampedModal = true;
			}
			double speedCmInter = UTT.powermap.SpeedCmInter;
			double maxTestSpeed = UTT.powermap.MaxTestSpeed;
			if (MainMDI.CycleType == "Ramped Modal")
			{
				for (int num22 = 1; num22 < this.NumOutputItems; num22++)
				{
					// In Ramped Modal, -100 and -200 are codes for the power map's SpeedCmInter
					// and MaxTestSpeed, not percentages.
					if (this.NormalizedSpeed[num22] == -100.0)
					{
						this.DeNormalizedSpeed[num22] = speedCmInter;
						continue;
					}
					if (this.NormalizedSpeed[num22] == -200.0)
					{
						this.DeNormalizedSpeed[num22] = maxTestSpeed;
						continue;
					}
					// A speed of -1000 or lower marks a ramp. Each point is placed between the
					// last setpoint (rampStart) and the next real target (rampTarget) as rampStart + (rampStart -
					// rampTarget) * (v + 1000) / 100. For example, with prev 800, target 1800 and v =
					// -1025, the point is 800 + (-1000) * (-0.25) = 1050.
					if (this.NormalizedSpeed[num22] <= -1000.0)
					{
						// For a ramp at index 1 the start value is element 0, which is still 0 at
						// this point.
						rampStart = this.DeNormalizedSpeed[num22 - 1];
						rampTarget = rampStart;
						targetIndex = this.NumOutputItems;
						for (int num23 = num22 + 1; num23 < this.NumOutputItems; num23++)
						{
							if (this.NormalizedSpeed[num23] == -100.0)
							{
								targetIndex = num23;
								rampTarget = speedCmInter;
								break;
							}
							if (this.NormalizedSpeed[num23] == -200.0)
							{
								targetIndex = num23;
								rampTarget = maxTestSpeed;
								break;
							}
							if (this.NormalizedSpeed[num23] >= 0.0)
							{
								targetIndex = num23;
								if (unMode)
								{
									// The UN reference is 45 % of the 55 %-power rpm plus 45 % of
									// rated plus 10 % of the 70 %-power rpm. With idle 600, a
									// reference of 2000 and 50 %, the result is 600 + 1400 * 50 *
									// 0.020327 ≈ 2022.9 rpm.
									rampTarget = idleSpeed + (UTT.powermap.Pct55PeakPowerRPM * 0.45 + ratedSpeed * 0.45 + UTT.powermap.Pct70PeakPowerRPM * 0.1 - idleSpeed) * this.NormalizedSpeed[num23] * 0.020327;
								}
								else
								{
									rampTarget = idleSpeed + (ratedSpeed - idleSpeed) * (this.NormalizedSpeed[num23] / 100.0);
								}
								break;
							}
						}
						for (int num24 = num22; num24 < targetIndex; num24++)
						{
							this.DeNormalizedSpeed[num24] = rampStart + (rampStart - rampTarget) * (this.NormalizedSpeed[num24] + 1000.0) / 100.0;
						}
						// Jumps to the target index, so the ramp points just written are not
						// processed again. If no target is found, the last setpoint is held to the end.
						num22 = targetIndex - 1;
						continue;
					}
					if (unMode)
					{
						this.DeNormalizedSpeed[num22] = idleSpeed + (UTT.powermap.Pct55PeakPowerRPM * 0.45 + ratedSpeed * 0.45 + UTT.powermap.Pct70PeakPowerRPM * 0.1 - idleSpeed) * this.NormalizedSpeed[num22] * 0.020327;
						continue;
					}
					if (us1065RampedModal)
					{
						// Maps the output index back to the normalized index through the rate
						// ratio rateRatio, plus 1 for the shifted copy. For example, at ratio 10,
						// output index 25 reads Weight index 3; at ratio 0.1, output index 2 reads 21.
						int num25 = (int)(num22 / rateRatio) + 1;
						// Zero percent maps to idle. Weight codes 701 and 725 select divisors 0.25
						// and 0.75 on the idle-to-50 %-power part. Any other weight maps between
						// the 50 % and 70 %-power rpm, so with 1500, 1900 and 50 % the result is
						// 1700.
						if (this.NormalizedSpeed[num22] == 0.0)
						{
							this.DeNormalizedSpeed[num22] = idleSpeed;
						}
						else if (this.NormalizedWeight.Length > num25 && this.NormalizedWeight[num25] == 701.0)
						{
							this.DeNormalizedSpeed[num22] = (UTT.powermap.Pct70PeakPowerRPM - UTT.powermap.Pct50PeakPowerRPM) * this.NormalizedSpeed[num22] / 100.0 + idleSpeed + (UTT.powermap.Pct50PeakPowerRPM - idleSpeed) * this.NormalizedSpeed[num22] / 100.0 / 0.25;
						}
						else if (this.NormalizedWeight.Length > num25 && this.NormalizedWeight[num25] == 725.0)
						{
							this.DeNormalizedSpeed[num22] = (UTT.powermap.Pct70PeakPowerRPM - UTT.powermap.Pct50PeakPowerRPM) * this.NormalizedSpeed[num22] / 100.0 + idleSpeed + (UTT.powermap.Pct50PeakPowerRPM - idleSpeed) * this.NormalizedSpeed[num22] / 100.0 / 0.75;
						}
						else
						{
							this.DeNormalizedSpeed[num22] = UTT.powermap.Pct50PeakPowerRPM + (UTT.powermap.Pct70PeakPowerRPM - UTT.powermap.Pct50PeakPowerRPM) * this.NormalizedSpeed[num22] / 100.0;
						}
						continue;
					}
					// Linear scaling from idle to rated. With idle 600, rated 2100, 50% and speedPercentBase
					// = 100, the setpoint is 1350. A "hddt" file divides by 112 instead.
					this.DeNormalizedSpeed[num22] = idleSpeed + (ratedSpeed - idleSpeed) * (this.NormalizedSpeed[num22] / speedPercentBase);
				}
			}
			else if (unMode)
			{
				for (int num26 = 1; num26 < this.NumOutputItems; num26++)
				{
					this.DeNormalizedSpeed[num26] = idleSpeed + (UTT.powermap.Pct55PeakPowerRPM * 0.45 + ratedSpeed * 0.45 + UTT.powermap.Pct70PeakPowerRPM * 0.1 - idleSpeed) * this.NormalizedSpeed[num26] * 0.020327;
				}
			}
			else
			{
				for (int num27 = 1; num27 < this.NumOutputItems; num27++)
				{
					this.DeNormalizedSpeed[num27] = idleSpeed + (ratedSpeed - idleSpeed) * (this.NormalizedSpeed[num27] / speedPercentBase);
				}
			}
			// Torque is a percentage of the curve torque at the already denormalized speed, so the
			// speed array must be complete before this loop.
			this.DeNormalizedTorque = new double[this.NumOutputItems];
			// -1 stands for "no torque curve", and every lookup then yields 0 before the
			// firstPositiveTorque fallback.
			int torqueCurveUpperBound = (UTT.powermap.TorqueCurve == null) ? -1 : UTT.powermap.TorqueCurve.GetUpperBound(0);
			for (int num28 = 1; num28 < this.NumOutputItems; num28++)
			{
				if (this.NormalizedTorque[num28] <= -1000.0)
				{
					// Torque ramps use the same formula as speed ramps. Their target is the next
					// point above -1000, scaled from the curve at that point's speed.
					rampStart = this.DeNormalizedTorque[num28 - 1];
					rampTarget = rampStart;
					targetIndex = this.NumOutputItems;
					for (int num29 = num28 + 1; num29 < this.NumOutputItems; num29++)
					{
						if (this.NormalizedTorque[num29] > -1000.0)
						{
							targetIndex = num29;
							// The rounded rpm is used as an index into TorqueCurve. Speeds above
							// the table use its last entry, and a zero entry falls back to the
							// first positive torque (firstPositiveTorque). For example, 1350.4 rpm reads
							// TorqueCurve[1350].
							speedIndex = Convert.ToInt32(Math.Round(this.DeNormalizedSpeed[num29]));
							double curveTorque;
							if (torqueCurveUpperBound < 0)
							{
								curveTorque = 0.0;
							}
							else if (speedIndex > torqueCurveUpperBound)
							{
								curveTorque = UTT.powermap.TorqueCurve[torqueCurveUpperBound];
							}
							else
							{
								curveTorque = UTT.powermap.TorqueCurve[speedIndex];
							}
							if (curveTorque == 0.0)
							{
								curveTorque = firstPositiveTorque;
							}
							rampTarget = curveTorque * (this.NormalizedTorque[num29] / 100.0);
							break;
						}
					}
					for (int num31 = num28; num31 < targetIndex; num31++)
					{
						this.DeNormalizedTorque[num31] = rampStart + (rampStart - rampTarget) * (this.NormalizedTorque[num31] + 1000.0) / 100.0;
					}
					num28 = targetIndex - 1;
				}
				else
				{
					// For example, 1350.4 rpm rounds to 1350; with TorqueCurve[1350] = 800 and a
					// value of 50 %, the setpoint is 400.
					speedIndex = Convert.ToInt32(Math.Round(this.DeNormalizedSpeed[num28]));
					double curveTorque;
					if (torqueCurveUpperBound < 0)
					{
						curveTorque = 0.0;
					}
					else if (speedIndex > torqueCurveUpperBound)
					{
						curveTorque = UTT.powermap.TorqueCurve[torqueCurveUpperBound];
					}
					else
					{
						curveTorque = UTT.powermap.TorqueCurve[speedIndex];
					}
					if (curveTorque == 0.0)
					{
						curveTorque = firstPositiveTorque;
					}
					this.DeNormalizedTorque[num28] = curveTorque * (this.NormalizedTorque[num28] / 100.0);
				}
			}
			// CITT is the minimum torque applied after the free-idle end. The end index is
			// computed once and then kept in the static MainMDI.idxEndFreeIdle.
			double cittTorque = Convert.ToDouble(this.txtCITT.Text);
			if (MainMDI.idxEndFreeIdle < 0.0)
			{
				MainMDI.idxEndFreeIdle = this.GetFreeIdleEndIdx();
			}
			bool inLeadingRun = true;
			if (cittTorque != 0.0 && MainMDI.CycleType != "Ramped Modal")
			{
				for (int num33 = 1; num33 < this.NumOutputItems; num33++)
				{
					// Non-negative torque below CITT is raised to CITT once past the free-idle
					// end. When dblDelayCITTSec is -1, the leading run of such points is set to 0
					// instead, until the first point that fails the test clears inLeadingRun.
					if (this.DeNormalizedTorque[num33] >= 0.0 && this.DeNormalizedTorque[num33] < cittTorque && (double)num33 >= MainMDI.idxEndFreeIdle)
					{
						if (MainMDI.dblDelayCITTSec == -1.0 & inLeadingRun)
						{
							this.DeNormalizedTorque[num33] = 0.0;
							continue;
						}
						this.DeNormalizedTorque[num33] = cittTorque;
					}
					else
					{
						inLeadingRun = false;
					}
				}
			}
			else
			{
				// With CITT off or in Ramped Modal, cittTorque becomes 0, so the idle tests below
				// compare against zero torque.
				cittTorque = 0.0;
			}
			// The loops above start at index 1, so element 0 copies its neighbour to avoid a
			// leading zero.
			this.DeNormalizedSpeed[0] = this.DeNormalizedSpeed[1];
			this.DeNormalizedTorque[0] = this.DeNormalizedTorque[1];
			// The reference arrays keep the setpoints before the TSA factor and the delay shifts
			// change them.
			this.SpeedReferenceArray = new double[this.DeNormalizedSpeed.Length];
			Array.Copy(this.DeNormalizedSpeed, this.SpeedReferenceArray, this.SpeedReferenceArray.Length);
			this.TorqueReferenceArray = new double[this.DeNormalizedTorque.Length];
			Array.Copy(this.DeNormalizedTorque, this.TorqueReferenceArray, this.TorqueReferenceArray.Length);
			if (this.DEBUG_MODE)
			{
				WriteArray(".\\SpeedReferenceArray.ary", this.SpeedReferenceArray);
				WriteArray(".\\TorqueReferenceArray.ary", this.TorqueReferenceArray);
			}
			this.IdleArray = new double[this.DeNormalizedSpeed.Length];
			for (int num34 = 1; num34 < this.NumOutputItems; num34++)
			{
				// A point is idle when its torque is at CITT or 0 and its speed is exactly the
				// idle speed, or when it lies before the free-idle end.
				if (((this.DeNormalizedTorque[num34] == cittTorque || this.DeNormalizedTorque[num34] == 0.0) && this.DeNormalizedSpeed[num34] == idleSpeed) || (double)num34 < MainMDI.idxEndFreeIdle)
				{
					this.IdleArray[num34] = 1.0;
				}
				else
				{
					this.IdleArray[num34] = 0.0;
				}
			}
			this.IdleArray[0] = this.IdleArray[1];
			// TSA scales only non-idle torque. For example, 5 % turns 400 into 420.
			double tsaPercent = Convert.ToDouble(this.txtTSA.Text);
			if (tsaPercent != 0.0)
			{
				for (int num36 = 0; num36 < this.NumOutputItems; num36++)
				{
					if (this.IdleArray[num36] == 0.0)
					{
						this.DeNormalizedTorque[num36] = this.DeNormalizedTorque[num36] * (1.0 + tsaPercent / 100.0);
					}
				}
			}
			// The delay in seconds times 10 gives a shift in 10 Hz samples, so the data is taken
			// to 10 Hz, shifted, then returned to the output rate. For example, 0.5 s gives 5
			// samples at 10 Hz.
			double delaySamples = Convert.ToDouble(this.txtSpeedDelayTime.Text) * 10.0;
			if (delaySamples != 0.0)
			{
				rateRatio = 10.0 / this.OutputFileFrequency;
				if (rateRatio != 1.0)
				{
					this.DeNormalizedSpeed = functions.Interpolate(this.DeNormalizedSpeed, rateRatio);
					this.NumOutputItems = this.DeNormalizedSpeed.Length;
				}
				double[] array = new double[this.DeNormalizedSpeed.Length];
				Array.Copy(this.DeNormalizedSpeed, array, array.Length);
				// A negative delay reads earlier samples, and index 0 is repeated where that would
				// fall before the start. For example, -3 samples makes element 5 read copy element
				// 2.
				if (delaySamples <= 0.0)
				{
					for (int num38 = 0; num38 < this.NumOutputItems; num38++)
					{
						if (Convert.ToDouble(num38) + delaySamples > 0.0)
						{
							this.DeNormalizedSpeed[num38] = array[num38 + Convert.ToInt32(Math.Round(delaySamples))];
						}
						else
						{
							this.DeNormalizedSpeed[num38] = array[0];
						}
					}
				}
				else
				{
					// A positive delay reads later samples, and the last sample is held where the
					// shift runs past the end.
					for (int num39 = 0; num39 < this.NumOutputItems; num39++)
					{
						if (Convert.ToDouble(num39) + delaySamples >= (double)this.NumOutputItems)
						{
							this.DeNormalizedSpeed[num39] = array[this.NumOutputItems - 1];
						}
						else
						{
							this.DeNormalizedSpeed[num39] = array[num39 + Convert.ToInt32(Math.Round(delaySamples))];
						}
					}
				}
				rateRatio = this.OutputFileFrequency / 10.0;
				if (rateRatio != 1.0)
				{
					this.DeNormalizedSpeed = functions.Interpolate(this.DeNormalizedSpeed, rateRatio);
					this.NumOutputItems = this.DeNormalizedSpeed.Length;
				}
			}
			delaySamples = Convert.ToDouble(this.txtTorqueDelayTime.Text) * 10.0;
			if (delaySamples != 0.0)
			{
				rateRatio = 10.0 / this.OutputFileFrequency;
				if (rateRatio != 1.0)
				{
					this.DeNormalizedTorque = functions.Interpolate(this.DeNormalizedTorque, rateRatio);
				}
				// Unlike speed, NumOutputItems is reset to the torque length even when no
				// resampling took place.
				this.NumOutputItems = this.DeNormalizedTorque.Length;
				double[] array2 = new double[this.DeNormalizedTorque.Length];
				Array.Copy(this.DeNormalizedTorque, array2, array2.Length);
				if (delaySamples <= 0.0)
				{
					for (int num40 = 0; num40 < this.NumOutputItems; num40++)
					{
						if (Convert.ToDouble(num40) + delaySamples > 0.0)
						{
							this.DeNormalizedTorque[num40] = array2[num40 + Convert.ToInt32(Math.Round(delaySamples))];
						}
						else
						{
							this.DeNormalizedTorque[num40] = array2[0];
						}
					}
				}
				else
				{
					for (int num41 = 0; num41 < this.NumOutputItems; num41++)
					{
						if (Convert.ToDouble(num41) + delaySamples >= (double)this.NumOutputItems)
						{
							this.DeNormalizedTorque[num41] = array2[this.NumOutputItems - 1];
						}
						else
						{
							this.DeNormalizedTorque[num41] = array2[num41 + Convert.ToInt32(Math.Round(delaySamples))];
						}
					}
				}
				rateRatio = this.OutputFileFrequency / 10.0;
				if (rateRatio != 1.0)
				{
					this.DeNormalizedTorque = functions.Interpolate(this.DeNormalizedTorque, rateRatio);
					this.NumOutputItems = this.DeNormalizedTorque.Length;
				}
			}
			if (this.DEBUG_MODE)
			{
				WriteArray(".\\DenormalizedSpeed.ary", this.DeNormalizedSpeed);
				WriteArray(".\\DenormalizedTorque.ary", this.DeNormalizedTorque);
			}
			// The idle flags are rebuilt from index 0 with the same rule, because the TSA factor
			// and the delay shifts may have changed lengths and values.
			this.IdleArray = new double[this.NumOutputItems];
			for (int num42 = 0; num42 < this.NumOutputItems; num42++)
			{
				if (((this.DeNormalizedTorque[num42] == cittTorque || this.DeNormalizedTorque[num42] == 0.0) && this.DeNormalizedSpeed[num42] == idleSpeed) || (double)num42 < MainMDI.idxEndFreeIdle)
				{
					this.IdleArray[num42] = 1.0;
				}
				else
				{
					this.IdleArray[num42] = 0.0;
				}
			}
			if (this.DEBUG_MODE)
			{
				WriteArray(".\\IdleArray.ary", this.IdleArray);
			}
			if (cursorChanged)
			{
				this.Cursor = Cursors.Default;
			}
			// The previous-run feedback charted here starts at cycleStart and stops one sample
			// short of its last element.
			int previousCount = UTT.previouscycle.SpeedFeedback.GetUpperBound(0) - cycleStart;
			double[] previousSpeed = new double[previousCount];
			for (int num44 = 0; num44 < previousCount; num44++)
			{
				previousSpeed[num44] = UTT.previouscycle.SpeedFeedback[num44 + cycleStart];
			}
			double[] previousTorque = new double[previousCount];
			for (int num45 = 0; num45 < previousCount; num45++)
			{
				previousTorque[num45] = UTT.previouscycle.TorqueFeedback[num45 + cycleStart];
			}
			// Previous feedback is drawn in grey beside the proposed setpoint, so the two can be
			// compared before use.
			functions.UpdateChart(ref this.chart_PreviousCycleSpeed, "", previousSpeed, "Previous Cycle\r\nSpeed Feedback", Color.DarkGray, this.DeNormalizedSpeed, "Proposed\r\nSpeed Setpoint", Color.Red, "Speed (rpm)");
			functions.UpdateChart(ref this.chart_PreviousCycleTorque, "", previousTorque, "Previous Cycle\r\nTorque Feedback", Color.DarkGray, this.DeNormalizedTorque, "Proposed\r\nTorque Setpoint", Color.DarkBlue, "Torque (" + this.lblTorqueUnits.Text + ")");
			this.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Returns the free-idle end as a sample index: seconds times the output-file frequency. A
		/// positive CITT delay gives its own seconds (2 s at 10 Hz gives 20), and 0 or -1 give 0.
		/// Any other negative delay uses a default by mode: 25 s for US, 16 s for EU, otherwise 6
		/// s.
		/// </summary>
		private double GetFreeIdleEndIdx()
		{
			double result = Convert.ToDouble(this.cboOutputFileFrequency.Text);
			double num;
			if (MainMDI.dblDelayCITTSec > 0.0)
			{
				num = MainMDI.dblDelayCITTSec * result;
			}
			else if (MainMDI.dblDelayCITTSec == 0.0)
			{
				num = 0.0;
			}
			else if (MainMDI.dblDelayCITTSec == -1.0)
			{
				num = 0.0;
			}
			else if (MainMDI.ActiveMode == "US")
			{
				num = 25.0 * result;
			}
			else if (MainMDI.ActiveMode == "EU")
			{
				num = 16.0 * result;
			}
			else
			{
				num = 6.0 * result;
			}
			return num;
		}

		/// <summary>
		/// Shows the previous run's setpoint against its feedback without computing anything new.
		/// It also replaces the static previouscycle that the apply handler reads.
		/// </summary>
		private void btnResetCycle_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.AppStarting;
			if (!File.Exists(this.txtPreviousFilename.Text))
			{
				functions.ClearChart(ref this.chart_PreviousCycleTorque);
				functions.ClearChart(ref this.chart_PreviousCycleSpeed);
				// The message text comes from the form's resources under two keys, joined by a
				// line break.
				MsgBox(this.resources.GetString("$this.PrevNotExist.Text") + "\r\n" + this.resources.GetString("$this.PrevNotExist2.Text"), UTT.MsgType.Error);
				this.Cursor = Cursors.Arrow;
			}
			else
			{
				UTT.previouscycle = new functions.PreviousCycle(this.txtPreviousFilename.Text, MainMDI.channels);
				functions.UpdateChart(ref this.chart_PreviousCycleSpeed, "", UTT.previouscycle.SpeedReference, "Speed Setpoint", Color.DarkGray, UTT.previouscycle.SpeedFeedback, "Actual Speed", Color.Red, "Speed (rpm)");
				functions.UpdateChart(ref this.chart_PreviousCycleTorque, "", UTT.previouscycle.TorqueReference, "Torque Setpoint", Color.DarkGray, UTT.previouscycle.TorqueFeedback, "Actual Torque", Color.DarkBlue, "Torque (" + this.lblTorqueUnits.Text + ")");
				this.Cursor = Cursors.Default;
			}
		}
	}
}

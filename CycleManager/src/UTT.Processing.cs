/*
 * Screen logic for building and checking engine test cycles, driven by form events. Browse buttons
 * fill the path text boxes, and the mode and cycle-type radio buttons set the shared
 * MainMDI.ActiveMode and MainMDI.CycleType strings and toggle controls.
 * GenerateOutputFileWithoutMap expands a normalized cycle file by linear interpolation between
 * consecutive rows. GenerateLookupTable rewrites a table file through a temporary copy, putting in
 * torque values from the loaded powermap. DoGETRegression reads settings from CycleManager.ini and
 * loads logged channels into the shared previouscycle object, then trims them to the tagged cycle
 * and runs 41 time-shifted regressions. It reports the results and sends them over the Data_Engine
 * mailslot.
 */
using BRARANIX;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;

namespace CycleManager
{
	public partial class UTT : Form
	{
		/// <summary>
		/// Severity passed with each MsgBox call in this file.
		/// </summary>
		private enum MsgType : int
		{
			Error = 0,
			Information = 1,
			Warning = 2
		}
		private enum IniOption : int
		{
			READ = 0,
			WRITE = 1
		}

		/// <summary>
		/// Seeds the open dialog with the current map path unless the box is blank or holds error
		/// text, then copies the chosen file back into the box.
		/// </summary>
		private void BrowseMapFilename_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (txtMapFilename.Text.Trim() == "")
			{
				openFileDlg.FileName = "";
			}
			else if (txtMapFilename.Text.IndexOf("Error:", 0, 6) == 0)
			{
				openFileDlg.FileName = "";
			}
			else
			{
				// Collapses doubled backslashes, so the text C:\\maps\\a.dat becomes C:\maps\a.dat
				// before the dialog sees it.
				openFileDlg.FileName = txtMapFilename.Text.Replace("\\\\", "\\");
			}
			openFileDlg.Filter = "data file (*.dat)|*.dat|all files (*.*)|*.*";
			// Restores the process working directory after the dialog closes; DoGETRegression
			// locates CycleManager.ini through Directory.GetCurrentDirectory().
			openFileDlg.RestoreDirectory = true;
			if (openFileDlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				txtMapFilename.Text = openFileDlg.FileName;
			}
		}

		private void BrowsePreviousFilename2_Click(System.Object eventSender, System.EventArgs eventArgs)
		{

			BrowsePreviousFilename_Click(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// Blanks every power-map result label and empties the power-map chart, leaving the screen
		/// with no map values shown.
		/// </summary>
		private void ClearMapChartAndData()
		{
			lblCurrentTime.Text = "";
			lblCurrentDate.Text = "";
			lblCurrentBaro.Text = "";
			lblMapTime.Text = "";
			lblMapDate.Text = "";
			lblMapBaro.Text = "";
			lblTestCell.Text = "";
			lblTCGTime.Text = "";
			lblLow98.Text = "";
			lblHigh98.Text = "";
			lblAverage98.Text = "";
			lblPeakTorque.Text = "";
			lblPeakTorqueRPM.Text = "";
			lblPeakSpeed.Text = "";
			lblPeakPower.Text = "";
			lblPeakPowerRPM.Text = "";
			lblBaroMin.Text = "";
			lblBaroMax.Text = "";
			lblBaroAverage.Text = "";
			lblIntakeAirMin.Text = "";
			lblIntakeAirMax.Text = "";
			lblIntakeAirAverage.Text = "";
			lblDewpointMin.Text = "";
			lblDewpointMax.Text = "";
			lblDewpointAverage.Text = "";
			lblSpecIdle.Text = "";
			lblMeasIdle.Text = "";
			lblSpecRated.Text = "";
			lblMeasRated.Text = "";
			lblIdleSpeedSpec.Text = "";
			lblIdleSpeedMeas.Text = "";
			lblRatedSpeedSpec.Text = "";
			lblRatedSpeedMeas.Text = "";
			functions.ClearChart(ref chart_powermap);
		}

		/// <summary>
		/// Same seeding rules as the map browse, but the filter depends on the output type: the
		/// *.sc2 schedule filter when rdoTypeCalneNix is checked, otherwise CSV/dat.
		/// </summary>
		private void BrowseOutputFilename_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (txtOutputFilename.Text.Trim() == "")
			{
				saveFileDlg.FileName = "";
			}
			else if (txtOutputFilename.Text.IndexOf("Error:", 0, 6) == 0)
			{
				saveFileDlg.FileName = "";
			}
			else
			{
				saveFileDlg.FileName = txtOutputFilename.Text;
			}
			if (rdoTypeCalneNix.Checked)
			{
				saveFileDlg.Filter = "calneNix schedule file (*.sc2)|*.sc2|all files (*.*)|*.*";
			}
			else
			{
				saveFileDlg.Filter = "CSV file (*.csv)|*.csv|data file (*.dat)|*.dat|all files (*.*)|*.*";
			}
			saveFileDlg.RestoreDirectory = true;
			if (saveFileDlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				txtOutputFilename.Text = saveFileDlg.FileName;
			}
		}

		/// <summary>
		/// Rows per input step are the output frequency divided by the normalized frequency,
		/// rounded by Convert.ToInt32; for example 10 / 1 gives 10. When the ratio rounds to 0, the
		/// inner loop never runs and numeric pairs produce no rows.
		/// </summary>
		private void GenerateOutputFileWithoutMap()
		{
			int nArraysPerRampedMode = System.Convert.ToInt32(System.Convert.ToDouble(cboOutputFileFrequency.Text) / System.Convert.ToDouble(cboNormalizedArrayFrequency.Text));
			System.IO.TextReader readTemp;
			try
			{
				readTemp = System.IO.File.OpenText(txtNormalizedFilename.Text);
			}
			catch
			{
				MsgBox(resources.GetString("$this.ErrOnNormal.Text"), MsgType.Error);
				return;
			}
			// The old output is deleted first so AppendText starts an empty file instead of
			// extending the previous one.
			if (System.IO.File.Exists(txtOutputFilename.Text))
			{
				System.IO.File.Delete(txtOutputFilename.Text);
			}
			System.IO.TextWriter writeTemp;
			try
			{
				writeTemp = System.IO.File.AppendText(txtOutputFilename.Text);
			}
			catch
			{
				// The reader is already open at this point and must be closed before leaving.
				readTemp.Close();
				MsgBox(resources.GetString("$this.ErrOpenWrite.Text"), MsgType.Error);
				return;
			}
			string strTemp1 = "";
			string strTemp2 = "";
			string strTemp3 = "";
			string[] strSplit, strSplit2;
			bool SkipNext;
			// The separator is detected again for every line: a comma if the line contains one,
			// otherwise a tab.
			char cSeperator = '0';
			strTemp1 = readTemp.ReadLine();
			while (strTemp1 != null)
			{
				SkipNext = false;
				strSplit = strTemp1.Split(',');
				if (strSplit.Length == 1)
				{
					strSplit = strTemp1.Split('\t');
					cSeperator = '\t';
				}
				else
				{
					cSeperator = ',';
				}
				// Lines with a single field, such as blank lines, are copied unchanged.
				if (strSplit.Length > 1)
				{
					try
					{
						// Acts only as a check: a non-numeric first field (a header) throws and
						// the outer catch copies the line verbatim. The following line is read
						// only when this check succeeds.
						System.Convert.ToDouble(strSplit[0]);
						strTemp2 = readTemp.ReadLine();
						// A numeric last line has no partner to interpolate toward, so it is
						// written as-is and processing stops.
						if (strTemp2 == null)
						{
							writeTemp.WriteLine(strTemp1);
							break;
						}
						// The second row is split with the first row's separator. When field
						// counts differ, no row is written for the first line, but it is still
						// consumed.
						strSplit2 = strTemp2.Split(cSeperator);
						if (strSplit2.Length == strSplit.Length)
						{
							double dblTemp1, dblTemp2, dblTemp3;
							// Writes n rows from ii = 0 to n-1. The end row itself is not written
							// here; it starts the next pair instead.
							for (int ii = 0; ii < nArraysPerRampedMode; ii++)
							{
								strTemp3 = "";
								for (int jj = 0; jj < strSplit.Length; jj++)
								{
									try
									{
										dblTemp1 = System.Convert.ToDouble(strSplit[jj]);
									}
									catch
									{
										// A non-numeric field in the start row, such as a label
										// column, is repeated unchanged in every generated row.
										if (jj < strSplit.Length - 1)
										{
											strTemp3 = strTemp3 + strSplit[jj] + cSeperator.ToString();
										}
										else
										{
											strTemp3 = strTemp3 + strSplit[jj];
										}
										continue;
									}
									try
									{
										dblTemp2 = System.Convert.ToDouble(strSplit2[jj]);
									}
									catch
									{
										if (jj < strSplit.Length - 1)
										{
											strTemp3 = strTemp3 + dblTemp1.ToString() + cSeperator.ToString();
										}
										else
										{
											strTemp3 = strTemp3 + dblTemp1.ToString();
										}
										continue;
									}
									// Linear step: with a start value of 0, an end value of 10 and
									// n = 10, the rows carry 0, 1, 2 … 9.
									dblTemp3 = dblTemp1 + (((dblTemp2 - dblTemp1) / nArraysPerRampedMode) * ii);
									if (jj < strSplit.Length - 1)
									{
										strTemp3 = strTemp3 + dblTemp3.ToString() + cSeperator.ToString();
									}
									else
									{
										strTemp3 = strTemp3 + dblTemp3.ToString();
									}
								}
								writeTemp.WriteLine(strTemp3);
							}
						}
						// Marks that strTemp2 is already read, so the next pass reuses it as the
						// new start row rather than reading another line.
						SkipNext = true;
					}
					catch
					{
						writeTemp.WriteLine(strTemp1);
					}
				}
				else
				{
					writeTemp.WriteLine(strTemp1);
				}
				if (SkipNext)
				{
					strTemp1 = strTemp2;
				}
				else
				{
					strTemp1 = readTemp.ReadLine();
				}
			}
			readTemp.Close();
			writeTemp.Close();
			this.Cursor = Cursors.Arrow;
		}

		private void rdoUS_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			this.SetActiveMode();
		}

		private void rdoTransient_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			this.SetCycleType();
		}

		/// <summary>
		/// True (Transient and Ramped Modal) shows the normalized-cycle and delay/learn controls.
		/// False (Steady State) hides them and shows only the lookup-table path box; label16 is
		/// relabelled to match.
		/// </summary>
		private void ShowControls(bool bTransient)
		{
			chart_PreviousCycleSpeed.Visible = bTransient;
			chart_PreviousCycleTorque.Visible = bTransient;
			Label72.Visible = bTransient;
			txtPreviousFilename.Visible = bTransient;
			BrowsePreviousFilename.Visible = bTransient;
			groupBox3.Visible = bTransient;
			label42.Visible = bTransient;
			txtCITT.Visible = bTransient;
			Label1.Visible = bTransient;
			label43.Visible = bTransient;
			txtTSA.Visible = bTransient;
			label48.Visible = bTransient;
			label44.Visible = bTransient;
			txtSpeedDelayTime.Visible = bTransient;
			Label2.Visible = bTransient;
			label45.Visible = bTransient;
			txtTorqueDelayTime.Visible = bTransient;
			Label3.Visible = bTransient;
			groupBox2.Visible = bTransient;
			label46.Visible = bTransient;
			LearnOption_Speed.Visible = bTransient;
			txtSpeedPercent.Visible = bTransient;
			Label71.Visible = bTransient;
			label47.Visible = bTransient;
			LearnOption_Torque.Visible = bTransient;
			txtTorquePercent.Visible = bTransient;
			Label67.Visible = bTransient;
			label50.Visible = bTransient;
			cboNormalizedArrayFrequency.Visible = bTransient;
			label51.Visible = bTransient;
			cboOutputFileFrequency.Visible = bTransient;
			btnResetCycle.Visible = bTransient;
			txtNormalizedFilename.Visible = bTransient;
			txtLookupTablePath.Visible = !bTransient;
			btnApplyCycleOptions.Visible = bTransient;
			if (bTransient)
			{
				label16.Text = "Normalized Cycle Filename:";
			}
			else
			{
				label16.Text = "Lookup Table Filename:";
			}
		}

		/// <summary>
		/// Speed range starts at the specified or measured idle, depending on optSpecIdle, and ends
		/// at the power map's peak speed.
		/// </summary>
		private void GenerateLookupTable()
		{
			int speedStart;
			int speedEnd;
			if (optSpecIdle.Checked)
			{
				speedStart = System.Convert.ToInt32(powermap.IdleSpeedSpec);
			}
			else
			{
				speedStart = System.Convert.ToInt32(powermap.IdleSpeedMeasured);
			}

			speedEnd = System.Convert.ToInt32(powermap.PeakSpeed);

			int tableStart = 0;
			int tableEnd = 10000;

			// Rounds the start up to a multiple of 10; for example, an idle of 655 gives 660.
			for (; tableStart < speedStart; tableStart += 10)
			{
			}

			// Rounds the end down from 10000 to a multiple of 10; for example, a peak of 2187
			// gives 2180. A peak above 10000 leaves 10000.
			for (; tableEnd > speedEnd; tableEnd -= 10)
			{
			}

			// In auto-generate mode the error box is suppressed, but the status channel is still
			// set to -1 for the data engine.
			if (txtLookupTablePath.Text.Trim().Length == 0)
			{
				if (MainMDI.bAutoGenSc2File == false)
				{
					MsgBox(resources.GetString("$this.LookupEmpty.Text"), MsgType.Error);
				}
				SetVOChannel(MainMDI.AutoSc2StatusChan, -1);
				return;
			}
			if (powermap.TorqueCurve == null)
			{
				if (MainMDI.bAutoGenSc2File == false)
				{
					MsgBox("Can not generate lookup table. Powermap not loaded", MsgType.Error);
				}
				SetVOChannel(MainMDI.AutoSc2StatusChan, -1);
				return;
			}

			// All output goes to a .tmp file that is copied over the original only after writing
			// finishes.
			string strTempFilepath = txtLookupTablePath.Text + ".tmp";

			System.IO.TextReader readTempFile = null;
			System.IO.TextWriter writeTemp;

			bool bTableExists = System.IO.File.Exists(txtLookupTablePath.Text);

			if (bTableExists)
			{
				readTempFile = System.IO.File.OpenText(txtLookupTablePath.Text);
			}

			writeTemp = System.IO.File.CreateText(strTempFilepath);

			string strTemp;
			bool bFoundTable = false;

			// Copies every line ahead of an existing "$TABLE SSTable" header unchanged; the header
			// line itself is dropped because a new one is written below.
			if (bTableExists)
			{
				while (true)
				{
					strTemp = readTempFile.ReadLine();
					if (strTemp == null)
					{
						break;
					}
					if (strTemp.StartsWith("$TABLE SSTable"))
					{
						bFoundTable = true;
						break;
					}
					writeTemp.WriteLine(strTemp);
				}
			}

			// Puts a blank line before a table that is appended rather than replacing an existing
			// one.
			if (bFoundTable == false)
			{
				writeTemp.WriteLine("");
			}

			// Keeps the xparam of the file's first xparam-bearing $TABLE line if there is one;
			// otherwise it uses the default channel name.
			string strLookupTableXParam = GetLookupTableXParam(txtLookupTablePath.Text.Trim());
			if (strLookupTableXParam == "")
			{
				writeTemp.WriteLine("$TABLE SSTable type=0 xparam=spdSysTestLookup");
			}
			else
			{
				writeTemp.WriteLine("$TABLE SSTable type=0 xparam=" + strLookupTableXParam);
			}

			// Rows are "torque speed" pairs, with TorqueCurve indexed directly by rpm, so the
			// curve must cover indices up to tableEnd.
			writeTemp.WriteLine("0 0");
			for (int ii = tableStart; ii <= tableEnd; ii += 10)
			{
				writeTemp.WriteLine(Convert.ToString((powermap.TorqueCurve[ii])) + " " + Convert.ToString(ii));
			}
			// Ramped Modal adds an exact peak-speed row when the peak is not a multiple of 10; for
			// example, a row for 2187 after the one for 2180.
			if (MainMDI.CycleType == "Ramped Modal" && speedEnd != tableEnd)
			{
				writeTemp.WriteLine(Convert.ToString((powermap.TorqueCurve[speedEnd])) + " " + Convert.ToString(speedEnd));
			}
			writeTemp.WriteLine("$END-TABLE");
			// Skips the old table body up to and including its $END-TABLE line, then copies
			// everything after it.
			if ((bTableExists == true) & bFoundTable == true)
			{
				do
				{
					strTemp = readTempFile.ReadLine();
				}
				while (!(strTemp == null || strTemp.StartsWith("$END-TABLE")));
				while (true)
				{
					strTemp = readTempFile.ReadLine();
					if (strTemp == null)
					{
						break;
					}
					writeTemp.WriteLine(strTemp);
				}
			}

			writeTemp.Flush();
			writeTemp.Close();
			if (bTableExists)
			{
				readTempFile.Close();
			}
			System.IO.File.Copy(strTempFilepath, txtLookupTablePath.Text, true);
			System.IO.File.Delete(strTempFilepath);
			// LastIndexOf != -1 means the lowercased path contains \vxi\tables.cfg anywhere. That
			// case also sends the reload message to the data engine.
			if (txtLookupTablePath.Text.ToLower().LastIndexOf("\\vxi\\tables.cfg") != -1)
			{
				PromptUserToRebuild();
				if (MainMDI.bAutoGenSc2File == false)
				{
					MsgBox(resources.GetString("$this.RampedCreated.Text"), MsgType.Information);
				}
			}
			else if (MainMDI.bAutoGenSc2File == false)
			{
				MsgBox(resources.GetString("$this.SteadyStateCreated.Text"), MsgType.Information);
			}
		}

		/// <summary>
		/// Returns the trimmed text after "xparam=" on the first line starting with "$TABLE" that
		/// has one; for example, "$TABLE SSTable type=0 xparam=spdA" gives "spdA". A missing file
		/// or no match gives "".
		/// </summary>
		private string GetLookupTableXParam(string strLookupTableFile)
		{
			if (System.IO.File.Exists(strLookupTableFile) == false)
			{
				return "";
			}

			System.IO.TextReader readTemp;
			string strTemp;

			readTemp = System.IO.File.OpenText(strLookupTableFile);
			strTemp = readTemp.ReadLine();
			while (strTemp != null)
			{
				if (strTemp.IndexOf("$TABLE") == 0)
				{
					int InPos = strTemp.IndexOf("xparam=");
					if (InPos != -1)
					{
						string strXParameter = strTemp.Substring(InPos + 7).Trim();
						readTemp.Close();
						return strXParameter;
					}
				}
				strTemp = readTemp.ReadLine();
			}
			readTemp.Close();
			return "";
		}

		/// <summary>
		/// Sends the "Load Tables.Cfg" command to the Data_Engine mailslot.
		/// </summary>
		private void PromptUserToRebuild()
		{
			BRARANIX.mailslot.Send("CycleManager", "\\\\.\\mailslot\\Data_Engine", "Load Tables.Cfg");
		}

		private void btnLaunchiTestReport_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			// The report is saved before the report program is launched with the data files.
			btnSaveReport_Click(null, null);

			string strFilename1Avg = txtPreviousFilename2.Text;
			if (strFilename1Avg != "")
			{
				// Replaces the last four characters, normally the extension, with "Avg.dat"; for
				// example, run1.dat becomes run1Avg.dat. The name is kept only if that file
				// exists.
				strFilename1Avg = strFilename1Avg.Substring(0, strFilename1Avg.Length - 4) + "Avg.dat";
				if (System.IO.File.Exists(strFilename1Avg) == false)
				{
					strFilename1Avg = "";
				}
			}

			System.Diagnostics.Process process1 = new Process();
			process1.EnableRaisingEvents = false;
			process1.StartInfo.FileName = "calneNixReport";
			if (strFilename1Avg == "")
			{
				// /df2 is passed only when the averaged file was found.
				process1.StartInfo.Arguments = " /rf CycleManager.rpt" + " /df1 \"" + txtPreviousFilename2.Text + "\"";
			}
			else
			{
				process1.StartInfo.Arguments = " /rf CycleManager.rpt" + " /df1 \"" + txtPreviousFilename2.Text + "\"" + " /df2 \"" + strFilename1Avg + "\"";

			}
			// /df3 always points at CycleManager.ini in the application startup folder, not at the
			// working directory.
			process1.StartInfo.Arguments = process1.StartInfo.Arguments + " /df3 \"" + Application.StartupPath + "\\" + "CycleManager.ini" + "\"";
			try
			{
				process1.Start();
			}
			catch (System.ComponentModel.Win32Exception)
			{
				MsgBox("Error sending report to calneNixReport.", MsgType.Error);
			}

		}

		private void rdoEU_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			this.SetActiveMode();
		}

		private void rdoUN_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			this.SetActiveMode();
		}

		private void rdoUS1065_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			this.SetActiveMode();
		}

		/// <summary>
		/// Checks buttons in a fixed order with UN as the fallback, and renames the speed group
		/// only for US1065. It then runs the map-filename handler again under the new mode.
		/// </summary>
		private void SetActiveMode()
		{
			this.groupRatedSpeed.Text = "Denorm. Speed";
			if (rdoUS.Checked)
			{
				MainMDI.ActiveMode = "US";
			}
			else if (rdoUS1065.Checked)
			{
				MainMDI.ActiveMode = "US1065";
				this.groupRatedSpeed.Text = "Max Test Speed";
			}
			else if (rdoJE05.Checked)
			{
				MainMDI.ActiveMode = "JE05";
			}
			else if (rdoEU.Checked)
			{
				MainMDI.ActiveMode = "EU";
			}
			else
			{
				MainMDI.ActiveMode = "UN";
			}
			txtMapFilename_TextChanged(null, null);
		}

		/// <summary>
		/// Steady State is the fallback when neither Transient nor Ramped Modal is checked, and it
		/// is the only case that hides the cycle controls.
		/// </summary>
		private void SetCycleType()
		{
			if (rdoTransient.Checked)
			{
				MainMDI.CycleType = "Transient";
				ShowControls(true);
			}
			else if (rdoRampedModal.Checked)
			{
				MainMDI.CycleType = "Ramped Modal";
				ShowControls(true);
			}
			else
			{
				MainMDI.CycleType = "Steady State";
				ShowControls(false);
			}
		}

		private void rdoSteadyState_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			this.SetCycleType();
		}

		private void rdoRampedModal_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			this.SetCycleType();
		}

		/// <summary>
		/// Reads only the first line of the file, split on tabs. Columns from the fourth onward, up
		/// to the seventh, become UNColTitle1 to UNColTitle4; for example, 5 columns fill titles 1
		/// and 2 and leave 3 and 4 empty.
		/// </summary>
		private void GetExtralColumnsInDenormalFile(string strFileName)
		{
			System.IO.StreamReader sr_temp = System.IO.File.OpenText(strFileName);
			string strTemp = sr_temp.ReadLine();
			sr_temp.Close();

			string[] strSplit = strTemp.Split('\t');
			int nNumOfColumns = strSplit.Length;

			UNColTitle1 = "";
			UNColTitle2 = "";
			UNColTitle3 = "";
			UNColTitle4 = "";

			if (nNumOfColumns >= 7)
			{
				UNColTitle1 = strSplit[3];
				UNColTitle2 = strSplit[4];
				UNColTitle3 = strSplit[5];
				UNColTitle4 = strSplit[6];
			}
			else if (nNumOfColumns == 6)
			{
				UNColTitle1 = strSplit[3];
				UNColTitle2 = strSplit[4];
				UNColTitle3 = strSplit[5];
			}
			else if (nNumOfColumns == 5)
			{
				UNColTitle1 = strSplit[3];
				UNColTitle2 = strSplit[4];
			}
			else if (nNumOfColumns == 4)
			{
				UNColTitle1 = strSplit[3];
			}
		}

		private void DoGETRegression(bool bDeletePoints)
		{
			string strFullIniPath = Directory.GetCurrentDirectory() + "\\" + "CycleManager.ini";

			string ChannelConfiguration = "Channel Configuration";

			string txtSpeedFeedbackName = files.iniRead(strFullIniPath, ChannelConfiguration, "txtSpeedFeedbackName");
			string txtReferenceSpeed = files.iniRead(strFullIniPath, ChannelConfiguration, "txtReferenceSpeed");
			string txtPowerFeedbackName = files.iniRead(strFullIniPath, ChannelConfiguration, "txtPowerFeedbackName");
			string txtReferencePower = files.iniRead(strFullIniPath, ChannelConfiguration, "txtReferencePower");
			string txtDataTagName = files.iniRead(strFullIniPath, ChannelConfiguration, "txtDataTagName");
			files.iniRead(strFullIniPath, ChannelConfiguration, "txtFileRateName");

			int nSamplingRate;
			// A non-numeric or missing sampling rate falls back to 1, and so does any value below
			// 1.
			try
			{
				nSamplingRate = System.Convert.ToInt32(files.iniRead(strFullIniPath, ChannelConfiguration, "txtFileRateName"));
			}
			catch
			{
				nSamplingRate = 1;
			}
			if (nSamplingRate < 1)
			{
				nSamplingRate = 1;
			}

			string UniversalTransientTest = "UniversalTransientTest";
			string txtPreviousFilename2 = files.iniRead(strFullIniPath, UniversalTransientTest, "txtPreviousFilename2");
			string txtOutputFilename = files.iniRead(strFullIniPath, UniversalTransientTest, "txtOutputFilename");
			System.Convert.ToDouble(files.iniRead(strFullIniPath, UniversalTransientTest, "PreviousFileFrequency"));

			previouscycle.IdleSpeedMeas = System.Convert.ToDouble(files.iniRead(strFullIniPath, UniversalTransientTest, "WarmIdle"));
			previouscycle.PeakMapPower = System.Convert.ToDouble(files.iniRead(strFullIniPath, UniversalTransientTest, "MaxMappedPower"));
			previouscycle.MaxTestSpeed = System.Convert.ToDouble(files.iniRead(strFullIniPath, UniversalTransientTest, "MaxTestedSpd"));
			// Peak torque is fixed at 100, while idle, peak power and max test speed come from the
			// INI.
			previouscycle.PeakMapTorque = 100;

			if (System.IO.File.Exists(txtPreviousFilename2) == false)
			{
				return;
			}

			// The same range and period variables are passed to all five reads. Any empty channel
			// ends the method with nothing reported or sent.
			double dMinX = 0;
			double dMaxX = 1e30;
			double dSamplePeriod = 0;


			//Read in data tag channel
			previouscycle.DataTagArray = functions.GetLoggedData(txtPreviousFilename2, txtDataTagName, ref dMinX, ref dMaxX,
				ref dSamplePeriod);
			if (previouscycle.DataTagArray.Length == 0)
			{
				return;
			}

			//Read in speedfeedback channel
			previouscycle.SpeedFeedback = functions.GetLoggedData(txtPreviousFilename2, txtSpeedFeedbackName, ref dMinX, ref dMaxX,
				ref dSamplePeriod);
			if (previouscycle.SpeedFeedback.Length == 0)
			{
				return;
			}

			//Read in speedReference channel
			previouscycle.SpeedReference = functions.GetLoggedData(txtPreviousFilename2, txtReferenceSpeed, ref dMinX, ref dMaxX,
				ref dSamplePeriod);
			if (previouscycle.SpeedReference.Length == 0)
			{
				return;
			}

			//Read in PowerFeedback
			previouscycle.PowerFeedback = functions.GetLoggedData(txtPreviousFilename2, txtPowerFeedbackName, ref dMinX, ref dMaxX,
				ref dSamplePeriod);
			if (previouscycle.PowerFeedback.Length == 0)
			{
				return;
			}

			//Read in PowerReference
			previouscycle.PowerReference = functions.GetLoggedData(txtPreviousFilename2, txtReferencePower, ref dMinX, ref dMaxX,
				ref dSamplePeriod);
			if (previouscycle.PowerReference.Length == 0)
			{
				return;
			}

			// Resamples every channel to 10 per second; for example, a rate of 1 gives a factor of
			// 10 and a rate of 20 gives 0.5.
			if (nSamplingRate != 10)
			{
				double UpsampleBy = 10.0 / nSamplingRate;

				previouscycle.DataTagArray = functions.Interpolate(previouscycle.DataTagArray, UpsampleBy);
				previouscycle.SpeedFeedback = functions.Interpolate(previouscycle.SpeedFeedback, UpsampleBy);
				previouscycle.SpeedReference = functions.Interpolate(previouscycle.SpeedReference, UpsampleBy);
				previouscycle.PowerFeedback = functions.Interpolate(previouscycle.PowerFeedback, UpsampleBy);
				previouscycle.PowerReference = functions.Interpolate(previouscycle.PowerReference, UpsampleBy);
			}

			//Now find the start and end of the cycle
			int CycleStart = 0;
			int CycleEnd = 0;
			FindCycleStartEnd(ref CycleStart, ref CycleEnd);
			// Sums only positive feedback and reference samples from start to end inclusive, then
			// divides each sum by 36000.
			previouscycle.IntegratedPower = 0.0;
			previouscycle.IntegratedRefPower = 0.0;
			for (int ii = CycleStart; ii <= CycleEnd; ii++)
			{
				if (previouscycle.PowerFeedback[ii] > 0)
				{
					previouscycle.IntegratedPower = previouscycle.IntegratedPower + previouscycle.PowerFeedback[ii];
				}
				if (previouscycle.PowerReference[ii] > 0)
				{
					previouscycle.IntegratedRefPower = previouscycle.IntegratedRefPower + previouscycle.PowerReference[ii];
				}
			}
			previouscycle.IntegratedPower = previouscycle.IntegratedPower / 36000;
			previouscycle.IntegratedRefPower = previouscycle.IntegratedRefPower / 36000;
			// After deletion the arrays are compacted to start at 0, so the start resets and the
			// end becomes the last kept index.
			if (bDeletePoints)
			{
				CycleEnd = DeleteSPPoints(CycleStart, CycleEnd);
				CycleStart = 0;
			}

			// 41 shifts from -2.0 to +2.0 in 0.1 steps; slot ii + 20 maps -20 to 0 and +20 to 40.
			functions.RegressionWithShift[] shiftreg = new functions.RegressionWithShift[41];

			functions.RLA_OPTION RLASelection = functions.RLA_OPTION.AllPoints;
			double dShiftPoint = 0;

			RLASelection = functions.RLA_OPTION.AllPoints;

			// Built once from the cycle and passed by reference to every validity check.
			functions.RegressionValidRange rRange = new functions.RegressionValidRange(previouscycle, CycleStart);
			double MaxR2 = 0;
			int PassCount = 0;
			for (int ii = -20; ii < 21; ii++)
			{
				dShiftPoint = ii * 0.1;
				shiftreg[ii + 20] = new functions.RegressionWithShift(previouscycle, MainMDI.channels, RLASelection, dShiftPoint, CycleStart, CycleEnd);
				shiftreg[ii + 20].IntegratedFdbkPwr = previouscycle.IntegratedPower;
				shiftreg[ii + 20].fShiftTime = dShiftPoint;
				shiftreg[ii + 20].strPassStatus = RegressionValidityCheck(ref shiftreg[ii + 20], ref rRange, true);
				// The pass test ignores case.
				if (shiftreg[ii + 20].strPassStatus.ToLower() == "pass")
				{
					PassCount++;
				}
				if (shiftreg[ii + 20].PowerR2 > MaxR2)
				{
					MaxR2 = shiftreg[ii + 20].PowerR2;
				}
			}

			DoRegressionWithShiftTrack(ref shiftreg, ref rRange, true);

			string strTemp;

			strTemp = String.Format("Warm Idle: {0:0 rpm}", previouscycle.IdleSpeedMeas);
			UpdateReport(strTemp, false, Color.Black);

			strTemp = String.Format("Max Test Speed: {0:0 rpm}", previouscycle.MaxTestSpeed);
			UpdateReport(strTemp, false, Color.Black);

			strTemp = String.Format("Pass Count: {0:0}", PassCount);
			UpdateReport(strTemp, false, Color.Black);

			int iLoop;
			iLoop = 0;

			double[] dTested_Time = new double[41];

			// Collects every shift whose R² equals the maximum and reports the middle one. Ties at
			// -0.1, 0.0 and 0.1 give index 1, so 0.0. With no tie entries the index is 0 and the
			// unset slot reports 0.0.
			for (int ii = -20; ii < 21; ii++)
			{
				if (shiftreg[ii + 20].PowerR2 == MaxR2)
				{
					dTested_Time[iLoop] = ii * 0.1;
					iLoop++;
				}
			}

			int PostEvent_Fdbk_Pwr_Index;
			PostEvent_Fdbk_Pwr_Index = iLoop / 2;

			strTemp = String.Format("Max R2 Power @: {0:0.0 sec}", dTested_Time[PostEvent_Fdbk_Pwr_Index]);
			UpdateReport(strTemp, false, Color.Black);

			// Writes the report text with CRLF line endings to the INI-configured output file.
			files.WriteFile(txtOutputFilename, Report.Text.Replace("\n", "\r\n"), true);

			// Completion status, pass count and best-R² shift are sent as separate mailslot
			// commands in this order.
			strTemp = "SET VS vsSysCmStatus Complete";
			mailslot.Send("CycleManager", "\\\\.\\mailslot\\Data_Engine", strTemp);

			strTemp = String.Format("SET VO numSysCmPass {0:0}", PassCount);
			mailslot.Send("CycleManager", "\\\\.\\mailslot\\Data_Engine", strTemp);

			strTemp = String.Format("SET VO timSysCmPwrR2Max {0:0.0}", dTested_Time[PostEvent_Fdbk_Pwr_Index]);
			mailslot.Send("CycleManager", "\\\\.\\mailslot\\Data_Engine", strTemp);
		}

		/// <summary>
		/// Finds the first and last samples with tag 102; for example, tags [0,102,102,102,0] give
		/// 1 and 3. With no 102 the whole array is used. With a single 102 at index k, the start is
		/// k and the end stays at the last index.
		/// </summary>
		private void FindCycleStartEnd(ref int CycleStart, ref int CycleEnd)
		{
			CycleStart = 0;
			CycleEnd = previouscycle.DataTagArray.Length - 1;

			//Find the first instance of having a datatag of 102
			for (int ii = 0; ii < previouscycle.DataTagArray.Length; ii++)
			{
				if (previouscycle.DataTagArray[ii] == 102)
				{
					CycleStart = ii;
					break;
				}
			}

			//Find the last instance of having a datatag of 102
			for (int ii = previouscycle.DataTagArray.Length - 1; ii > CycleStart; ii--)
			{
				if (previouscycle.DataTagArray[ii] == 102)
				{
					CycleEnd = ii;
					return;
				}
			}
		}

		/// <summary>
		/// Filters samples between the bounds. At or below idle speed, power points with negative
		/// reference are dropped. Both points are dropped when power feedback is within ±2% of peak
		/// map power, or when feedback exceeds reference, unless speed is over 102% and power over
		/// 2%. Above idle, only samples with power reference at or above peak are checked.
		/// </summary>
		private int DeleteSPPoints(int CycleStart, int CycleEnd)
		{
			bool DeleteSpeedPoint;
			bool DeletePowerPoint;

			int iNumPoints = previouscycle.SpeedReference.Length;

			double[] dTempSpdRef = new double[iNumPoints];
			double[] dTempSpeed = new double[iNumPoints];
			double[] dTempPwrRef = new double[iNumPoints];
			double[] dTempPwr = new double[iNumPoints];

			int SpeedIndex = 0;
			int PowerIndex = 0;

			double dPwrOffset = 0;
			// With a peak map power of 200, the near-zero band is -4 to 4.
			double pwr2PCLow = dPwrOffset - (previouscycle.PeakMapPower * 0.02);
			double pwr2PCHigh = dPwrOffset + (previouscycle.PeakMapPower * 0.02);

			for (int ii = CycleStart; ii <= CycleEnd; ii++)
			{
				DeleteSpeedPoint = false;
				DeletePowerPoint = false;

				if (previouscycle.SpeedReference[ii] <= previouscycle.IdleSpeedMeas)
				{
					if (previouscycle.PowerReference[ii] < 0)
					{
						DeletePowerPoint = true;
					}

					if (previouscycle.PowerFeedback[ii] > pwr2PCLow && previouscycle.PowerFeedback[ii] < pwr2PCHigh)
					{
						DeletePowerPoint = true;
						DeleteSpeedPoint = true;
					}
					else if ((previouscycle.SpeedFeedback[ii] > previouscycle.SpeedReference[ii] || previouscycle.PowerFeedback[ii] > previouscycle.PowerReference[ii])
						&& !((previouscycle.SpeedFeedback[ii] > (previouscycle.SpeedReference[ii] * 1.02)) && previouscycle.PowerFeedback[ii] > (previouscycle.PeakMapPower * 0.02)))
					{
						DeletePowerPoint = true;
						DeleteSpeedPoint = true;
					}
				}
				else
				{
					//Speed was over idle
					if (previouscycle.PowerReference[ii] >= previouscycle.PeakMapPower)
					{
						// Drops both points when speed is below max test speed or power is below
						// reference. The exception is a sample more than 2% below the speed
						// reference and more than 2% of peak below the power reference.
						if (previouscycle.SpeedFeedback[ii] < previouscycle.MaxTestSpeed || previouscycle.PowerFeedback[ii] < previouscycle.PowerReference[ii])
						{
							if (!((previouscycle.SpeedFeedback[ii] < previouscycle.SpeedReference[ii] * 0.98) &&
								previouscycle.PowerFeedback[ii] < (previouscycle.PowerReference[ii] - previouscycle.PeakMapPower * 0.02)))
							{
								DeletePowerPoint = true;
								DeleteSpeedPoint = true;
							}
						}
					}
				}

				if (DeleteSpeedPoint == false)
				{
					//Should Keep this point
					dTempSpdRef[SpeedIndex] = previouscycle.SpeedReference[ii];
					dTempSpeed[SpeedIndex] = previouscycle.SpeedFeedback[ii];
					SpeedIndex++;
				}

				if (DeletePowerPoint == false)
				{
					//Should Keep this point
					dTempPwrRef[PowerIndex] = previouscycle.PowerReference[ii];
					dTempPwr[PowerIndex] = previouscycle.PowerFeedback[ii];
					PowerIndex++;
				}
			}

			//Determines how many points to keep from the shorter of the two arrays
			iNumPoints = SpeedIndex;
			if (iNumPoints > PowerIndex)
			{
				iNumPoints = PowerIndex;
			}

			//Now move these back into the preivous cycle array
			for (int ii = 0; ii < iNumPoints; ii++)
			{
				previouscycle.SpeedReference[ii] = dTempSpdRef[ii];
				previouscycle.SpeedFeedback[ii] = dTempSpeed[ii];
				previouscycle.PowerReference[ii] = dTempPwrRef[ii];
				previouscycle.PowerFeedback[ii] = dTempPwr[ii];
			}

			//return the new end of the cycle
			return iNumPoints - 1;
		}

		/// <summary>
		/// In auto-generate mode the form writes the output file as soon as it is shown and then
		/// exits the application.
		/// </summary>
		private void UTT_Shown(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (MainMDI.bAutoGenSc2File)
			{
				this.btnWriteOutputFile_Click(null, null);
				Application.Exit();
			}
		}

        /// <summary>
        /// Sends "SET VO &lt;name&gt; &lt;value&gt;", for example "SET VO statusChan -1". An empty
        /// channel name sends nothing.
        /// </summary>
        public static void SetVOChannel(string channame, int value)
        {
            if (channame.Length == 0)
            {
                return;
            }

            String strSend;
            strSend = "SET VO " + channame + " " + value.ToString();
            mailslot.Send("CycleManager", "\\\\.\\mailslot\\Data_Engine", strSend);
        }
    }
}

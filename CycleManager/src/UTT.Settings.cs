/*
 * Handles the UTT form's background painting, message boxes and settings persistence. Load first
 * reads CycleManager.ini into MainMDI state and the form's controls, and only then checks the SP
 * modes, so those modes come from the ini. Either SP mode runs the regression and exits; otherwise
 * Load mirrors the mode and cycle type onto radio buttons and clicks the power-map load button.
 * Closing writes the controls and mode back. Changing the map file name builds a PowerMap from
 * that file and the ini barometer and fills labels and a scatter chart; bIgnoreTextChange keeps
 * this from running during the ini read.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Drawing2D = System.Drawing.Drawing2D;


namespace CycleManager
{
    public partial class UTT : Form
    {
        // Paints the Gradient Background for Tab 1 - Power Map
        private void tabPage1_Paint(object sender, PaintEventArgs e)
        {
            // Width and Height here are the form's, not the tab page's, so the gradient spans the
            // form's full size and the page shows the part that covers it.
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            Drawing2D.LinearGradientBrush gBrush = new Drawing2D.LinearGradientBrush(rect, Color.White, Color.Silver, Drawing2D.LinearGradientMode.ForwardDiagonal);
            e.Graphics.FillRectangle(gBrush, rect);
        }

        // Paints the Gradient Background for the Main Form
        private void UTT_Paint(object sender, PaintEventArgs e)
        {
            // White in the top-left corner shades diagonally to silver in the bottom-right over
            // the whole form area.
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            Drawing2D.LinearGradientBrush gBrush = new Drawing2D.LinearGradientBrush(rect, Color.White, Color.Silver, Drawing2D.LinearGradientMode.ForwardDiagonal);
            e.Graphics.FillRectangle(gBrush, rect);
        }

        /// <summary>
        /// Invalidate marks the form for repainting, so the gradient is redrawn to fit the new size
        /// rather than stretched or left partly stale.
        /// </summary>
        private void UTT_Resize(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Invalidate belongs to the form, so a tab page resize repaints the whole form.
        /// </summary>
        private void tabPage1_Resize(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        private void tabPage2_Paint(object sender, PaintEventArgs e)
        {
            // Same gradient as tab 1 and the main form, sized from the form rather than this page.
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            Drawing2D.LinearGradientBrush gBrush = new Drawing2D.LinearGradientBrush(rect, Color.White, Color.Silver, Drawing2D.LinearGradientMode.ForwardDiagonal);
            e.Graphics.FillRectangle(gBrush, rect);
        }

        private void tabPage2_Resize(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Same gradient as the other pages, sized from the form.
        /// </summary>
        private void tabPage3_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            Drawing2D.LinearGradientBrush gBrush = new Drawing2D.LinearGradientBrush(rect, Color.White, Color.Silver, Drawing2D.LinearGradientMode.ForwardDiagonal);
            e.Graphics.FillRectangle(gBrush, rect);
        }

        private void tabPage3_Resize(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Picks the icon from the message type and shows an OK-only box titled "Cycle Manager".
        /// </summary>
        private void MsgBox(string Message, MsgType type)
        {
            // Information is the fallback, so any MsgType other than Error or Warning gets the
            // information icon.
            var windowsIcon = MessageBoxIcon.Information;
            if (type == MsgType.Error)
            {
                windowsIcon = MessageBoxIcon.Error;
            }
            else if (type == MsgType.Warning)
            {
                windowsIcon = MessageBoxIcon.Warning;
            }
            // DefaultDesktopOnly shows the box on the default desktop.
            MessageBox.Show(Message, "Cycle Manager", MessageBoxButtons.OK, windowsIcon, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        //// Checking Debug Mode
        private void UTT_Load(object sender, EventArgs e)
        {
            // Element 0 is the program itself, so the first real argument is at index 1; "debug"
            // matches in any letter case.
            string[] Args = Environment.GetCommandLineArgs();
            if ((Args.Length > 1) && (Args[1].ToLower() == "debug"))
                DEBUG_MODE = true;

            // Must run before the checks below, because it fills MainMDI.ActiveMode and CycleType
            // and restores the file name boxes used later in this method.
            ReadWriteIni(IniOption.READ);

            if (MainMDI.bSPDelMode)
            {
                // Delete-mode regression; Exit plus return skips the rest of form setup, as does
                // the non-delete branch below.
                DoGETRegression(true);
                Application.Exit();
                return;
            }

            if (MainMDI.bSPMode)
            {
                DoGETRegression(false);
                Application.Exit();
                return;
            }

            // Default caption; only the US1065 branch replaces it.
            groupRatedSpeed.Text = "Denorm. Speed";

            if (MainMDI.ActiveMode == "EU")
            {
                rdoEU.Checked = true;
            }
            else if (MainMDI.ActiveMode == "US1065")
            {
                rdoUS1065.Checked = true;
                groupRatedSpeed.Text = "Max Test Speed";
            }
            else if (MainMDI.ActiveMode == "JE05")
            {
                rdoJE05.Checked = true;
            }
            else if (MainMDI.ActiveMode == "UN")
            {
                rdoUN.Checked = true;
            }
            else
            {
                // Any mode other than EU, US1065, JE05 or UN lands on US, matching the "US"
                // default the ini read applies to empty or "utt" values.
                rdoUS.Checked = true;
            }

            if (MainMDI.CycleType == "Transient")
            {
                // Steady State is the only cycle type that hides the transient controls; Transient
                // and the fallback Ramped Modal both pass true.
                rdoTransient.Checked = true;
                ShowControls(true);
            }
            else if (MainMDI.CycleType == "Steady State")
            {
                rdoSteadyState.Checked = true;
                ShowControls(false);
            }
            else
            {
                rdoRampedModal.Checked = true;
                ShowControls(true);
            }

            // Reset Previous Cycle Chart
            if (!System.IO.File.Exists(txtPreviousFilename.Text))
            {
                // The previous-cycle file name was just restored from the ini; if it no longer
                // exists, both previous charts and their learn options are reset. Load then
                // simulates a click on the power-map load button to load the map.
                functions.ClearChart(ref chart_PreviousCycleTorque);
                functions.ClearChart(ref chart_PreviousCycleSpeed);

                LearnOption_Torque.Text = "Reset";
                LearnOption_Speed.Text = "Reset";

                // Clear These if Cal Process is Not Running
                if (!MainMDI.bAutoGenSc2File)
                {
                    // Delay times are kept while bAutoGenSc2File is set, so an auto-generation run
                    // keeps the values it relies on.
                    txtSpeedDelayTime.Text = "0.0";
                    txtTorqueDelayTime.Text = "0.0";
                }
            }

            //// Verify the Power Map is loaded
            InvokeOnClick(btnLoadPowerMap, EventArgs.Empty);
        }

        private void UTT_Closing(object sender, CancelEventArgs e)
        {
            // Saves the current control values and mode on close so the next Load restores them.
            ReadWriteIni(IniOption.WRITE);
        }

        /// <summary>
        /// Reads or writes one ini file in the current working directory, not necessarily the
        /// executable's folder. Controls are stored in the UniversalTransientTest section keyed by
        /// their Name property, so adding a control to an array below is enough to persist it.
        /// </summary>
        private void ReadWriteIni(IniOption ReadOrWrite)
        {
            // Declarations
            string cmmngFilesPath = Directory.GetCurrentDirectory() + @"\CycleManager.ini";

            // The TextBox, RadioButton and ComboBox arrays are shared by both directions, so a
            // control added to one array is saved and restored under the same key.
            string section = "UniversalTransientTest";

            // Here you can add or remove controls to be saved to the ini file
            TextBox[] txtArray = { txtMapFilename, txtPreviousFilename, txtPreviousFilename2, txtOutputFilename,
                                   txtNormalizedFilename, txtCITT, txtTSA, txtSpeedDelayTime, txtTorqueDelayTime,
                                   txtSpeedPercent, txtTorquePercent, txtReportFilename, txtLookupTablePath};

            RadioButton[] rdbArray = { optAllPoints, optNoIdle, optStdPointDeletion, optPointRetention, optSpecIdle,
                                       optMeasIdle, optSpecRated, optMeasRated, rdoTypeCalneNix, rdoTypeCSV };

            ComboBox[] cboArray = { cboNormalizedArrayFrequency, cboOutputFileFrequency };

            if (ReadOrWrite == IniOption.WRITE)
            {
                for (int i = 0; i < txtArray.Length; ++i)
                {
                    // Text is written as is, so an empty box is saved as an empty value and read
                    // back empty.
                    files.iniWrite(cmmngFilesPath, section, txtArray[i].Name, txtArray[i].Text);
                }

                for (int i = 0; i < rdbArray.Length; ++i)
                {
                    // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back
                    // in the read branch.
                    files.iniWrite(cmmngFilesPath, section, rdbArray[i].Name, rdbArray[i].Checked.ToString());
                }

                for (int i = 0; i < cboArray.Length; ++i)
                {
                    files.iniWrite(cmmngFilesPath, section, cboArray[i].Name, cboArray[i].Text);
                }

                // Mode and cycle type go to the CycleManager section, where the read branch looks
                // for them.
                files.iniWrite(cmmngFilesPath, "CycleManager", "ActiveMode", MainMDI.ActiveMode);
                files.iniWrite(cmmngFilesPath, "CycleManager", "CycleType", MainMDI.CycleType);
            }
            else if (ReadOrWrite == IniOption.READ)
            {
                // Debug Mode
                string iniPath = files.iniRead(cmmngFilesPath, "CycleManager", "DebugOutputFile");
                // Debug output turns on when the DebugOutputFile key has any non-empty value; it
                // names the file the regression writes its debug lines to.
                if (iniPath != "")
                {
                    // Both flags are shared through MainMDI; an empty or missing key leaves debug
                    // mode unchanged here.
                    MainMDI.bDebugMode = true;
                    MainMDI.strDebugOutputFile = iniPath;
                }

                // Active Mode
                MainMDI.ActiveMode = files.iniRead(cmmngFilesPath, "CycleManager", "ActiveMode");
                // Empty or "utt" in any case becomes "US", e.g. "UTT" reads back as US.
                if (MainMDI.ActiveMode.Length == 0 || MainMDI.ActiveMode.ToLower() == "utt")
                    MainMDI.ActiveMode = "US";

                // Cycle Type
                MainMDI.CycleType = files.iniRead(cmmngFilesPath, "CycleManager", "CycleType");
                // A missing cycle type falls back to Transient; the Metric unit default below
                // works the same way.
                if (MainMDI.CycleType.Length == 0)
                    MainMDI.CycleType = "Transient";

                // Unit Type
                MainMDI.UnitType = files.iniRead(cmmngFilesPath, "CycleManager", "UnitType");
                // Only the exact string "English" selects the 5252 coefficient; "Metric", an empty
                // value made Metric, or any other text gets 9549.3.
                if (MainMDI.UnitType.Length == 0)
                    MainMDI.UnitType = "Metric";
                
                // Power Coefficient
                if (MainMDI.UnitType == "English")
                    MainMDI.dblPowerCoeff = 5252;
                else
                    MainMDI.dblPowerCoeff = 9549.3;
                
                // Power Calibration Factor
                iniPath = files.iniRead(cmmngFilesPath, "EUPowerMap", "PowerCalFactor");
                if (iniPath.Length == 0 || iniPath.StartsWith("Error:"))
                    powermap.PowerCalFactor = 0;
                else
                    powermap.PowerCalFactor = Convert.ToDouble(iniPath);

                // iniRead and set all the TextBoxes
                bIgnoreTextChange = true;

                // User Settings
                for (int i = 0; i < txtArray.Length; ++i)
                {
                    // bIgnoreTextChange, raised just above, makes txtMapFilename_TextChanged
                    // return at once, so restoring the map name here does not load the map; Load's
                    // button click does that.
                    string iniValue = files.iniRead(cmmngFilesPath, section, txtArray[i].Name);
                    txtArray[i].Text = iniValue;
                }

                // Toggle all the RadioButtons
                for (int i = 0; i < rdbArray.Length; ++i)
                {
                    try
                    {
                        // Convert.ToBoolean accepts "True"/"False" in any case; an empty or other
                        // value throws and the catch leaves the button unchecked.
                        string iniValue = files.iniRead(cmmngFilesPath, section, rdbArray[i].Name);
                        rdbArray[i].Checked = Convert.ToBoolean(iniValue);
                    }
                    catch
                    {
                        rdbArray[i].Checked = false;
                    }
                }

                // Toggle all the ComboBoxes
                for (int i = 0; i < cboArray.Length; ++i)
                {
                    string iniValue = files.iniRead(cmmngFilesPath, section, cboArray[i].Name);
                    // Setting Text restores the saved frequency even if it is not one of the list
                    // items.
                    cboArray[i].Text = iniValue;
                }

                // File Delimiter
                string ret = files.iniRead(cmmngFilesPath, section, "FileDelimiter");
                // Stored exactly as read, including an empty string when the key is missing.
                DELIMITER = ret;

                // Output File Header
                ret = files.iniRead(cmmngFilesPath, section, "OutputFileHeader");
                // Only "false" in any case turns the header off; missing or other values keep it
                // on.
                if (ret.ToLower() == "false")
                    OutputFileHeader = false;
                else
                    OutputFileHeader = true;

                // Throttle Positions: No Load, Full Load
                iniPath = files.iniRead(cmmngFilesPath, "UniversalTransientTest", "NoLoadThrottle");
                // Throttle and CITT delay values are overwritten only when the key has text, so
                // otherwise MainMDI keeps its existing values; non-numeric text throws.
                if (iniPath.Length > 0)
                    MainMDI.dblNoLoadThrott = Convert.ToDouble(iniPath);
                iniPath = files.iniRead(cmmngFilesPath, "UniversalTransientTest", "FullLoadThrottle");
                if (iniPath.Length > 0)
                    MainMDI.dblFullLoadThrott = Convert.ToDouble(iniPath);

                // Add Delay Time to CITT
                iniPath = files.iniRead(cmmngFilesPath, "UniversalTransientTest", "txtDelayCITTSec");
                if (iniPath.Length > 0)
                    MainMDI.dblDelayCITTSec = Convert.ToDouble(iniPath);

                // Re-enabled only at the end, after every control has been restored.
                bIgnoreTextChange = false;
            }
        }


        /// <summary>
        /// Loads and displays the power map when the user changes the file name.
        /// </summary>
        private void txtMapFilename_TextChanged(object sender, System.EventArgs e)
        {
            // Only Perform this Action, if the file Exists and is not being changed via the ini
            if (bIgnoreTextChange)
            {
                return;
            }
            else if (!System.IO.File.Exists(txtMapFilename.Text))
            {
                // A name that points to no file wipes the map chart and data instead of leaving a
                // stale map on screen.
                ClearMapChartAndData();
                return;
            }

            // Read the ini and convert to a double
            string iniPath = files.iniRead(Directory.GetCurrentDirectory() + @"\CycleManager.ini", "UniversalTransientTest", "Baro");
            // A missing or non-numeric Baro value is swallowed and the map is built with 0.0.
            double dblCurrentBaro = 0.0;
            try
            {
                dblCurrentBaro = Convert.ToDouble(iniPath);
            }
            catch
            { }

            //// Verify the power map can be loaded
            powermap = new functions.PowerMap(txtMapFilename.Text, MainMDI.channels, dblCurrentBaro);
            // A peak speed of zero or less counts as a failed load; the method stops and earlier
            // labels and chart stay as they were.
            if (powermap.PeakSpeed <= 0)
            {
                return;
            }

            //// Setup the Power Map Labels
            lblCurrentTime.Text = powermap.CurrentTime;
            // The Current values come from the PowerMap built with the ini barometer; the Map
            // values come from the map file itself.
            lblCurrentDate.Text = powermap.CurrentDate;
            lblCurrentBaro.Text = powermap.CurrentBaro.ToString();
            lblMapTime.Text = powermap.PowerMapTime;
            lblMapDate.Text = powermap.PowerMapDate;
            lblMapBaro.Text = powermap.PowerMapBaro.ToString();
            lblTestCell.Text = powermap.TestCellNumber;
            
            // A zero length hides the TCG time value and its caption Label15 rather than showing
            // 0.
            if (powermap.PowerMapLength == 0)
            {
                lblTCGTime.Visible = false;
                Label15.Visible = false;
            }
            else
            {
                lblTCGTime.Text = powermap.PowerMapLength.ToString();
            }
            

            if (MainMDI.UnitType == "English")
            {
                // Only English changes the unit labels; other unit types keep the labels they
                // already show.
                lblTorqueUnits.Text = "ft-lb";
                lblPowerUnits.Text = "hp";
                Pct98PowerUnit.Text = "hp";
                Label1.Text = "ft-lb";
            }
            
            if (MainMDI.ActiveMode == "US1065")
            {
                // Convert.ToInt32 rounds to the nearest integer with halves going to the even
                // neighbour, e.g. 1799.5 shows 1800 and 1800.5 also shows 1800.
                lblLow98.Text = Convert.ToInt32(powermap.Low98Speed1065).ToString();
                lblHigh98.Text = Convert.ToInt32(powermap.High98Speed1065).ToString();
                lblAverage98.Text = powermap.Average98Power1065.ToString();
            }
            else
            {
                lblLow98.Text = Convert.ToInt32(powermap.Low98Speed).ToString();
                lblHigh98.Text = Convert.ToInt32(powermap.High98Speed).ToString();
                lblAverage98.Text = powermap.Average98Power.ToString();
            }
            lblPeakTorque.Text = powermap.PeakTorque.ToString();
            lblPeakTorqueRPM.Text = Convert.ToInt32(powermap.PeakTorqueRPM).ToString();
            lblPeakSpeed.Text = powermap.PeakSpeed.ToString();
            lblPeakPower.Text = powermap.PeakPower.ToString();
            lblPeakPowerRPM.Text = Convert.ToInt32(powermap.PeakPowerRPM).ToString();
            lblBaroMin.Text = powermap.BaroMin.ToString();
            lblBaroMax.Text = powermap.BaroMax.ToString();
            lblBaroAverage.Text = powermap.BaroAvg.ToString();

            // Optional Values
            if ((powermap.AirIntakeTempAvg == 0) && (powermap.AirIntakeTempMax == 0) && (powermap.AirIntakeTempMin == 0))
            {
                // All three intake temperatures at zero are treated as absent, so captions are
                // hidden and values blanked; any non-zero value shows all three. Dewpoint below
                // uses the same rule.
                Label31.Visible = false;
                Label33.Visible = false;
                Label35.Visible = false;
                lblIntakeAirMin.Text = "";
                lblIntakeAirMax.Text = "";
                lblIntakeAirAverage.Text = "";
            }
            else
            {
                Label31.Visible = true;
                Label33.Visible = true;
                Label35.Visible = true;
                lblIntakeAirMin.Text = powermap.AirIntakeTempMin.ToString();
                lblIntakeAirMax.Text = powermap.AirIntakeTempMax.ToString();
                lblIntakeAirAverage.Text = powermap.AirIntakeTempAvg.ToString();

            }

            if ((powermap.DewpointAvg == 0) && (powermap.DewpointMax == 0) && (powermap.DewpointMin == 0))
            {
                Label37.Visible = false;
                Label39.Visible = false;
                Label41.Visible = false;
                lblDewpointMin.Text = "";
                lblDewpointMax.Text = "";
                lblDewpointAverage.Text = "";
            }
            else
            {
                Label37.Visible = true;
                Label39.Visible = true;
                Label41.Visible = true;
                lblDewpointMin.Text = powermap.DewpointMin.ToString();
                lblDewpointMax.Text = powermap.DewpointMax.ToString();
                lblDewpointAverage.Text = powermap.DewpointAvg.ToString();
            }

            // Update the Idle and Rated Speed Specifications/Measurements
            lblSpecIdle.Text = powermap.IdleSpeedSpec.ToString();
            // Measured idle is shown unrounded here but rounded to an integer in lblIdleSpeedMeas
            // below.
            lblMeasIdle.Text = powermap.IdleSpeedMeasured.ToString();
            lblSpecRated.Text = powermap.RatedPowerSpeedSpec.ToString();

            // Find the rated speed based on the cycle type
            if (MainMDI.ActiveMode == "US1065")
            {
                // The measured rated label shows the speed each mode uses: max test speed for
                // US1065, reference speed for EU, preferred speed for UN, and rated power speed
                // otherwise.
                lblMeasRated.Text = Convert.ToInt32(powermap.MaxTestSpeed).ToString();
            }
            else if (MainMDI.ActiveMode == "EU")
            {
                lblMeasRated.Text = Convert.ToInt32(powermap.ReferenceSpeed).ToString();
            }
            else if (MainMDI.ActiveMode == "UN")
            {
                lblMeasRated.Text = Convert.ToInt32(powermap.PreferredSpeed).ToString();
            }
            else
            {
                lblMeasRated.Text = Convert.ToInt32(powermap.RatedPowerSpeedMeasured).ToString();
            }


            lblIdleSpeedSpec.Text = powermap.IdleSpeedSpec.ToString();
            lblIdleSpeedMeas.Text = Convert.ToInt32(powermap.IdleSpeedMeasured).ToString();
            lblRatedSpeedSpec.Text = powermap.RatedPowerSpeedSpec.ToString();

            if (MainMDI.ActiveMode == "US1065")
            {
                // This second rated label differs from lblMeasRated: US1065 shows its own rated
                // power speed here, while every other mode, EU and UN included, shows the general
                // measured rated power speed.
                lblRatedSpeedMeas.Text = Convert.ToInt32(powermap.RatedPowerSpeedMeasured1065).ToString();
            }
            else
            {
                lblRatedSpeedMeas.Text = Convert.ToInt32(powermap.RatedPowerSpeedMeasured).ToString();
            }


            // Plots torque feedback against speed feedback as a red scatter; the torque axis title
            // uses the current lblTorqueUnits text, which reads ft-lb after the English switch
            // above.
            functions.UpdateChart(ref chart_powermap, "Power Map Data", powermap.TorqueFeedbackArray, Color.Red, null,
                 powermap.SpeedFeedbackArray, "Torque (" + lblTorqueUnits.Text + ")", "Speed (rpm)", SoftwareFX.ChartFX.Lite.Gallery.Scatter);
        }


        private void txtPreviousFilename_TextChanged(object sender, EventArgs e)
        {
            // During the ini read, txtPreviousFilename2 comes after txtPreviousFilename in the
            // array, so its own saved value replaces the copy made here.
            txtPreviousFilename2.Text = txtPreviousFilename.Text;
        }

    }
}

/*
 * Builds a cycle output file from the loaded power map and the processed cycle arrays, and reports
 * the outcome on a status channel. The button handler checks its inputs and refreshes the cycle
 * options. It then writes a [HEADER] block of map and mode values, and either stops there for
 * steady-state cycles or appends a [DATA] table with one row per output step. The format radio
 * button and OutputFileHeader decide whether the header goes into the output file or into a
 * separate .ini file. ConvertFileToAnsi re-encodes each finished file, and a tagged transient file
 * may then be copied to a remote support directory by an external process.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using SoftwareFX.ChartFX.Lite;

namespace CycleManager
{
    public partial class UTT : Form
    {
        /// <summary>
        /// Runs the whole write in one pass inside the click handler. Every normal exit path
        /// restores the cursor. All paths except the zero-item one write to AutoSc2StatusChan: -1
        /// when the map or output name is missing, 0 after a file is written. Message boxes are
        /// skipped whenever MainMDI.bAutoGenSc2File is set, so in that case the status value is the
        /// only sign of the outcome.
        /// </summary>
        private void btnWriteOutputFile_Click(object sender, EventArgs e)
        {
            // AppStarting is shown while writing. Each branch below sets the cursor back itself,
            // so any new exit path must do the same.
            Cursor = Cursors.AppStarting;
            string strOutputFileName = txtOutputFilename.Text;
            // Path.GetFileNameWithoutExtension drops the directory as well as the extension, so
            // the .ini name is relative and resolves against the current working directory. For
            // example, an output of C:\cycles\run.txt gives run.ini there, not beside the output
            // file.
            string strIniFileName = Path.GetFileNameWithoutExtension(strOutputFileName) + ".ini";
            int torqueDelay = (int)(Convert.ToDouble(this.txtTorqueDelayTime.Text) * 10.0);
            int speedDelay = (int)(Convert.ToDouble(this.txtSpeedDelayTime.Text) * 10.0);
            // Without a map file, a cycle can still be produced from the normalized file alone.
            // The write is abandoned only when both files are missing.
            if (!File.Exists(this.txtMapFilename.Text))
            {
                if (!File.Exists(this.txtNormalizedFilename.Text))
                {
                    // Error path: nothing is written and the status channel receives -1.
                    if (!MainMDI.bAutoGenSc2File)
                        this.MsgBox(this.resources.GetString("$this.MapNotExist.Text") + "\r\n" + this.resources.GetString("$this.MapNotExist2.Text"), UTT.MsgType.Error);
                    this.Cursor = Cursors.Arrow;
                    SetVOChannel(MainMDI.AutoSc2StatusChan, -1);
                }
                else
                {
                    // This path calls GenerateOutputFileWithoutMap, yet it still writes -1 to the
                    // status channel, the same value as the error path above.
                    if (!MainMDI.bAutoGenSc2File)
                        this.MsgBox(this.resources.GetString("$this.MapNotExistConvert.Text") + "\r\n" + this.resources.GetString("$this.MapNotExistConvert2.Text"), UTT.MsgType.Information);
                    // Both previous-cycle charts are cleared before the map-free generation, so
                    // they no longer show data from an earlier map-based write.
                    functions.ClearChart(ref this.chart_PreviousCycleTorque);
                    functions.ClearChart(ref this.chart_PreviousCycleSpeed);
                    this.GenerateOutputFileWithoutMap();
                    this.Cursor = Cursors.Default;
                    SetVOChannel(MainMDI.AutoSc2StatusChan, -1);
                }
            }
            else if (this.txtOutputFilename.Text.Trim() == "")
            {
                if (!MainMDI.bAutoGenSc2File)
                    this.MsgBox(this.resources.GetString("$this.NoOutputName.Text"), UTT.MsgType.Information);
                this.Cursor = Cursors.Default;
                SetVOChannel(MainMDI.AutoSc2StatusChan, -1);
            }
            else
            {
                // The apply-options handler runs first, with a null sender and null event
                // arguments, so it must not rely on either. It runs before NumOutputItems is
                // tested below.
                this.btnApplyCycleOptions_Click(null, null);
                // Transient and Ramped Modal cycles need at least one output item. With none, the
                // method returns without writing a file and without touching the status channel.
                // Steady State continues even with zero items, because it writes no data rows.
                if ((MainMDI.CycleType == "Transient" || MainMDI.CycleType == "Ramped Modal") && this.NumOutputItems == 0)
                {
                    this.Cursor = Cursors.Default;
                }
                else
                {
                    // Learn arrays are only ever grown here. A newly created array is zero-filled,
                    // while an existing array that is already long enough keeps its contents, so
                    // values from an earlier run stay in use.
                    if (this.SpeedLearnArray == null || this.SpeedLearnArray.GetLength(0) < this.NumOutputItems)
                        this.SpeedLearnArray = new double[this.NumOutputItems];
                    if (this.TorqueLearnArray == null || this.TorqueLearnArray.GetLength(0) < this.NumOutputItems)
                        this.TorqueLearnArray = new double[this.NumOutputItems];
                    // The separator applies only to the [DATA] rows; the header always uses
                    // key=value lines.
                    string separator;
                    // The tagged format always uses tabs. Otherwise DELIMITER is kept only if it
                    // is a comma or a tab, and any other value falls back to a comma; a semicolon,
                    // for example, becomes ','.
                    if (this.rdoTypeCalneNix.Checked)
                    {
                        separator = "\t";
                    }
                    else
                    {
                        separator = this.DELIMITER;
                        if (separator != "," && separator != "\t")
                            separator = ",";
                    }
                    // Any cycle type other than exactly "Steady State" counts as transient. Ramped
                    // Modal therefore follows the transient path and gets a data table.
                    bool isTransient = true;
                    if (MainMDI.CycleType == "Steady State")
                        isTransient = false;
                    // The writer is reassigned once on the path without OutputFileHeader, so each
                    // stream must be flushed and closed before the variable is replaced.
                    TextWriter writer;
                    // There are three destinations. The tagged format writes a definition block
                    // and then the header into the output file. Otherwise the header goes to the
                    // .ini file when OutputFileHeader is false, or to the top of the output file
                    // when it is true. Each File.Delete before File.AppendText makes the target
                    // start empty, and deleting a file that does not exist does not throw.
                    if (this.rdoTypeCalneNix.Checked)
                    {
                        File.Delete(strOutputFileName);
                        writer = File.AppendText(strOutputFileName);
                        // The definition block describes the schedule's pages before
                        // [STARTCONTENTS]. Transient cycles get a data matrix page plus a header
                        // list page; steady-state cycles get the header list only.
                        writer.WriteLine("[STARTDEFINITION]");
                        writer.WriteLine("definitiontype= SCHEDULE");
                        writer.WriteLine("definitionname= " + MainMDI.ActiveMode + " " + MainMDI.CycleType + " Schedule");
                        if (isTransient)
                        {
                            writer.WriteLine("pagecount= 2");
                            writer.WriteLine("[PAGE1]");
                            writer.WriteLine("name= Data");
                            writer.WriteLine("pagetype= MATRIX");
                            // The column count is 8 fixed columns plus one per UN title, chosen
                            // from the highest-numbered non-empty title. If UNColTitle3 is set and
                            // UNColTitle4 is empty, the count is 11.
                            if (this.UNColTitle4.Length > 0)
                                writer.WriteLine("Columns= 12");
                            else if (this.UNColTitle3.Length > 0)
                                writer.WriteLine("Columns= 11");
                            else if (this.UNColTitle2.Length > 0)
                                writer.WriteLine("Columns= 10");
                            else if (this.UNColTitle1.Length > 0)
                                writer.WriteLine("Columns= 9");
                            else
                                writer.WriteLine("Columns= 8");
                            // Each column entry gives channel, type, required flag, default,
                            // description and show flag, in the order the ColumnDefFields line
                            // declares. CycleTime is the only column written with show flag 0.
                            writer.WriteLine("ColumnDefFields= Channel, Type, Required/Not required, Default, Description, Show/Hide");
                            writer.WriteLine("Column.1= \"" + MainMDI.channels.CycleTime + "\" NUM 0 0 \"CycleTime\" 0");
                            writer.WriteLine("Column.2= \"" + MainMDI.channels.SpeedSetpoint + "\" NUM 0 0 \"spDemand\" 1");
                            writer.WriteLine("Column.3= \"" + MainMDI.channels.TorqueSetpoint + "\" NUM 0 0 \"tqDemand\" 1");
                            writer.WriteLine("Column.4= \"" + MainMDI.channels.IdleFlag + "\" NUM 0 0 \"IdleFlag\" 1");
                            writer.WriteLine("Column.5= \"" + MainMDI.channels.ReferenceSpeed + "\" NUM 0 0 \"spReference\" 1");
                            writer.WriteLine("Column.6= \"" + MainMDI.channels.ReferenceTorque + "\" NUM 0 0 \"tqReference\" 1");
                            writer.WriteLine("Column.7= \"" + MainMDI.channels.PreviousSpeedLearn + "\" NUM 0 0 \"spLearn\" 1");
                            writer.WriteLine("Column.8= \"" + MainMDI.channels.PreviousTorqueLearn + "\" NUM 0 0 \"tqLearn\" 1");
                            // Each optional UN column uses its title as both channel and
                            // description. The data rows below append these columns in the same
                            // order.
                            if (this.UNColTitle1.Length > 0)
                                writer.WriteLine("Column.9= \"" + this.UNColTitle1 + "\" NUM 0 0 \"" + this.UNColTitle1 + "\" 1");
                            if (this.UNColTitle2.Length > 0)
                                writer.WriteLine("Column.10= \"" + this.UNColTitle2 + "\" NUM 0 0 \"" + this.UNColTitle2 + "\" 1");
                            if (this.UNColTitle3.Length > 0)
                                writer.WriteLine("Column.11= \"" + this.UNColTitle3 + "\" NUM 0 0 \"" + this.UNColTitle3 + "\" 1");
                            if (this.UNColTitle4.Length > 0)
                                writer.WriteLine("Column.12= \"" + this.UNColTitle4 + "\" NUM 0 0 \"" + this.UNColTitle4 + "\" 1");
                            // PAGE2 is opened here and finished by the shared name and pagetype
                            // lines below. The header list is therefore page 2 for transient
                            // cycles and page 1 for steady state.
                            writer.WriteLine("[PAGE2]");
                        }
                        else
                        {
                            // Steady state has no data matrix page, so the header list is the only
                            // page.
                            writer.WriteLine("pagecount= 1");
                            writer.WriteLine("[PAGE1]");
                        }
                        writer.WriteLine("name= Header");
                        writer.WriteLine("pagetype= LIST");
                        // Total parameters are the mode's own count plus the trailing shared
                        // entries. Steady state adds 3 (ScheduleStatusChannel, Limits, TestType);
                        // transient adds 5 (also ScheduleRunner and StepTime). EU transient gives
                        // 23 + 5 = 28, and JE05 steady state gives 16 + 3 = 19.
                        int paramCount = -1;
                        int extraParams = 3;
                        if (isTransient)
                            extraParams = 5;
                        // paramCount is the number of the last mode-specific parameter. That is
                        // the 16 common entries plus 1 for US, 7 for EU and US1065, none for JE05,
                        // and 8 for UN and any mode not listed.
                        if (MainMDI.ActiveMode == "US")
                            paramCount = 17;
                        else if (MainMDI.ActiveMode == "EU")
                            paramCount = 23;
                        else if (MainMDI.ActiveMode == "US1065")
                            paramCount = 23;
                        else if (MainMDI.ActiveMode == "JE05")
                            paramCount = 16;
                        else
                            paramCount = 24;
                        // This count must equal the number of Parameter lines that follow.
                        writer.WriteLine("Parameters=" + (paramCount + extraParams).ToString());
                        writer.WriteLine("ColumnDefFields= Channel, Type, Required/Not required, Default");
                        // Parameters 1 to 16 are listed for every mode, in the same order the
                        // [HEADER] section below writes its keys.
                        writer.WriteLine("Parameter.1= \"ActiveMode\" TEXT 0");
                        writer.WriteLine("Parameter.2= \"MapFilename\" TEXT 0");
                        writer.WriteLine("Parameter.3= \"MapBaro\" NUM 0");
                        writer.WriteLine("Parameter.4= \"MapDate\" TEXT 0");
                        writer.WriteLine("Parameter.5= \"MapTime\" TEXT 0");
                        writer.WriteLine("Parameter.6= \"NormalizedFilename\" TEXT 0");
                        writer.WriteLine("Parameter.7= \"NormalizedFreq\" NUM 0");
                        writer.WriteLine("Parameter.8= \"OutputFreq\" NUM 0");
                        writer.WriteLine("Parameter.9= \"IdleSpeed\" NUM 0");
                        writer.WriteLine("Parameter.10= \"RatedSpeed\" NUM 0");
                        writer.WriteLine("Parameter.11= \"IdleTorque\" NUM 0");
                        writer.WriteLine("Parameter.12= \"PeakTorque\" NUM 0");
                        writer.WriteLine("Parameter.13= \"PeakPower\" NUM 0");
                        writer.WriteLine("Parameter.14= \"TorqueDelay\" NUM 0");
                        writer.WriteLine("Parameter.15= \"SpeedDelay\" NUM 0");
                        writer.WriteLine("Parameter.16= \"TSA\" NUM 0");
                        // Mode-specific parameters continue the numbering from 17. Their names
                        // match the keys written for the same mode in the [HEADER] section.
                        if (MainMDI.ActiveMode == "US")
                            writer.WriteLine("Parameter.17= \"spdCym1TestMax\" NUM 0");
                        if (MainMDI.ActiveMode == "EU")
                        {
                            writer.WriteLine("Parameter.17= \"pwrCmMax\" NUM 0");
                            writer.WriteLine("Parameter.18= \"spdCmPowerMax\" NUM 0");
                            writer.WriteLine("Parameter.19= \"spdCmTorqueMax\" NUM 0");
                            writer.WriteLine("Parameter.20= \"spdCmLo\" NUM 0");
                            writer.WriteLine("Parameter.21= \"spdCmHi\" NUM 0");
                            writer.WriteLine("Parameter.22= \"spdCmRef\" NUM 0");
                            writer.WriteLine("Parameter.23= \"spdCym1TestMax\" NUM 0");
                        }
                        else if (MainMDI.ActiveMode == "UN")
                        {
                            writer.WriteLine("Parameter.17= \"pwrCmMax\" NUM 0");
                            writer.WriteLine("Parameter.18= \"spdCmPowerMax\" NUM 0");
                            writer.WriteLine("Parameter.19= \"spdCmTorqueMax\" NUM 0");
                            writer.WriteLine("Parameter.20= \"spdCmLo\" NUM 0");
                            writer.WriteLine("Parameter.21= \"spdCmHi\" NUM 0");
                            writer.WriteLine("Parameter.22= \"spdCmRef\" NUM 0");
                            writer.WriteLine("Parameter.23= \"spdCmPref\" NUM 0");
                            writer.WriteLine("Parameter.24= \"spdCym1TestMax\" NUM 0");
                        }
                        else if (MainMDI.ActiveMode == "US1065")
                        {
                            writer.WriteLine("Parameter.17= \"spdCmPowerMax\" NUM 0");
                            writer.WriteLine("Parameter.18= \"spdCmTorqueMax\" NUM 0");
                            writer.WriteLine("Parameter.19= \"spdCmInter\" NUM 0");
                            writer.WriteLine("Parameter.20= \"spdCmLo\" NUM 0");
                            writer.WriteLine("Parameter.21= \"spdCmHi\" NUM 0");
                            writer.WriteLine("Parameter.22= \"spdCmRef\" NUM 0");
                            writer.WriteLine("Parameter.23= \"spdCym1TestMax\" NUM 0");
                        }
                        // The trailing shared entries are numbered from paramCount, so they follow
                        // the mode-specific ones without a gap. For US, ScheduleStatusChannel
                        // becomes Parameter.18; for JE05 it becomes Parameter.17.
                        writer.WriteLine("Parameter." + (paramCount + 1).ToString() + "= \"ScheduleStatusChannel\" TEXT 0");
                        writer.WriteLine("Parameter." + (paramCount + 2).ToString() + "= \"Limits\" TEXT 0");
                        if (isTransient)
                        {
                            writer.WriteLine("Parameter." + (paramCount + 3).ToString() + "= \"ScheduleRunner\" TEXT 0");
                            writer.WriteLine("Parameter." + (paramCount + 4).ToString() + "= \"TestType\" TEXT 0");
                            writer.WriteLine("Parameter." + (paramCount + 5).ToString() + "= \"StepTime\" NUM 0");
                        }
                        else
                            writer.WriteLine("Parameter." + (paramCount + 3).ToString() + "= \"TestType\" TEXT 0");
                        // The header values and any data table that follow form the contents
                        // section, which is closed with [ENDCONTENTS] once writing ends.
                        writer.WriteLine("[ENDDEFINITION]");
                        writer.WriteLine("[STARTCONTENTS]");
                    }
                    else if (!this.OutputFileHeader)
                    {
                        // With OutputFileHeader false, the header goes to the relative .ini path
                        // computed at the start, and the output file is opened later for the data.
                        File.Delete(strIniFileName);
                        writer = File.AppendText(strIniFileName);
                    }
                    else
                    {
                        // With OutputFileHeader true, the header and the data share the output
                        // file.
                        File.Delete(strOutputFileName);
                        writer = File.AppendText(strOutputFileName);
                    }
                    // Header keys are written as key=value lines in the same order as the
                    // definition's parameter list. Values come from the static power map and the
                    // form's text boxes. Numeric ToString calls use the current culture, so
                    // decimal separators follow the machine's regional settings.
                    writer.WriteLine("[HEADER]");
                    writer.WriteLine("ActiveMode=" + MainMDI.ActiveMode);
                    // Map details are read from the static UTT.powermap, so they reflect whichever
                    // map was last loaded into it.
                    writer.WriteLine("MapFilename=" + UTT.powermap.Filename);
                    writer.WriteLine("MapBaro=" + UTT.powermap.BaroAvg.ToString());
                    writer.WriteLine("MapDate=" + UTT.powermap.PowerMapDate);
                    writer.WriteLine("MapTime=" + UTT.powermap.PowerMapTime);
                    // The normalized-file keys are written only for Transient and Ramped Modal
                    // cycles.
                    if (MainMDI.CycleType == "Transient" || MainMDI.CycleType == "Ramped Modal")
                    {
                        writer.WriteLine("NormalizedFilename=" + this.txtNormalizedFilename.Text);
                        writer.WriteLine("NormalizedFreq=" + this.cboNormalizedArrayFrequency.Text);
                        writer.WriteLine("OutputFreq=" + this.cboOutputFileFrequency.Text);
                    }
                    // Idle and rated speed use the specification values when the matching Spec
                    // option is checked, and the measured map values otherwise. For a measured
                    // rated speed, US1065 reads its own 1065 field.
                    if (this.optSpecIdle.Checked)
                        writer.WriteLine("IdleSpeed=" + UTT.powermap.IdleSpeedSpec.ToString());
                    else
                        writer.WriteLine("IdleSpeed=" + UTT.powermap.IdleSpeedMeasured.ToString());
                    if (this.optSpecRated.Checked)
                        writer.WriteLine("RatedSpeed=" + UTT.powermap.RatedPowerSpeedSpec.ToString());
                    else if (MainMDI.ActiveMode == "US1065")
                        writer.WriteLine("RatedSpeed=" + UTT.powermap.RatedPowerSpeedMeasured1065.ToString());
                    else
                        writer.WriteLine("RatedSpeed=" + UTT.powermap.RatedPowerSpeedMeasured.ToString());
                    // IdleTorque, the delays and TSA are copied from the text boxes as typed, not
                    // from parsed numbers. A delay typed as 0.25 is written as 0.25, while the row
                    // offset computed from it at the start is 2.
                    writer.WriteLine("IdleTorque=" + this.txtCITT.Text);
                    writer.WriteLine("PeakTorque=" + UTT.powermap.PeakTorque.ToString());
                    writer.WriteLine("PeakPower=" + UTT.powermap.PeakPower.ToString());
                    writer.WriteLine("TorqueDelay=" + this.txtTorqueDelayTime.Text);
                    writer.WriteLine("SpeedDelay=" + this.txtSpeedDelayTime.Text);
                    writer.WriteLine("TSA=" + this.txtTSA.Text);
                    // Each mode adds its own speed and power points, and spdCym1TestMax repeats a
                    // value it has already written. That is rated speed for US, ReferenceSpeed for
                    // EU, PreferredSpeed for UN and MaxTestSpeed for US1065. JE05 and unlisted
                    // modes add nothing here.
                    if (MainMDI.ActiveMode == "US")
                    {
                        if (this.optSpecRated.Checked)
                            writer.WriteLine("spdCym1TestMax=" + UTT.powermap.RatedPowerSpeedSpec.ToString());
                        else
                            writer.WriteLine("spdCym1TestMax=" + UTT.powermap.RatedPowerSpeedMeasured.ToString());
                    }
                    // EU and US1065 both use the 50% and 70% peak-power speeds for spdCmLo and
                    // spdCmHi, while UN uses the 55% and 70% speeds.
                    if (MainMDI.ActiveMode == "EU")
                    {
                        writer.WriteLine("pwrCmMax=" + UTT.powermap.PeakPower.ToString());
                        writer.WriteLine("spdCmPowerMax=" + UTT.powermap.PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmTorqueMax=" + UTT.powermap.PeakTorqueRPM.ToString());
                        writer.WriteLine("spdCmLo=" + UTT.powermap.Pct50PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmHi=" + UTT.powermap.Pct70PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmRef=" + UTT.powermap.ReferenceSpeed.ToString());
                        writer.WriteLine("spdCym1TestMax=" + UTT.powermap.ReferenceSpeed.ToString());
                    }
                    else if (MainMDI.ActiveMode == "UN")
                    {
                        writer.WriteLine("pwrCmMax=" + UTT.powermap.PeakPower.ToString());
                        writer.WriteLine("spdCmPowerMax=" + UTT.powermap.PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmTorqueMax=" + UTT.powermap.PeakTorqueRPM.ToString());
                        writer.WriteLine("spdCmLo=" + UTT.powermap.Pct55PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmHi=" + UTT.powermap.Pct70PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmRef=" + UTT.powermap.Pct95PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmPref=" + UTT.powermap.PreferredSpeed.ToString());
                        writer.WriteLine("spdCym1TestMax=" + UTT.powermap.PreferredSpeed.ToString());
                    }
                    else if (MainMDI.ActiveMode == "US1065")
                    {
                        writer.WriteLine("spdCmPowerMax=" + UTT.powermap.PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmTorqueMax=" + UTT.powermap.PeakTorqueRPM.ToString());
                        writer.WriteLine("spdCmInter=" + UTT.powermap.SpeedCmInter.ToString());
                        writer.WriteLine("spdCmLo=" + UTT.powermap.Pct50PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmHi=" + UTT.powermap.Pct70PeakPowerRPM.ToString());
                        writer.WriteLine("spdCmRef=" + UTT.powermap.MaxTestSpeed.ToString());
                        writer.WriteLine("spdCym1TestMax=" + UTT.powermap.MaxTestSpeed.ToString());
                    }
                    // These trailing keys are fixed text. StepTime 0.10 matches the
                    // tenth-of-a-second units the delay offsets were converted to at the start.
                    writer.WriteLine("ScheduleStatusChannel=numSysSchBlueBar");
                    writer.WriteLine("Limits=");
                    if (isTransient)
                    {
                        writer.WriteLine("ScheduleRunner=Internal");
                        writer.WriteLine("TestType=Transient");
                        writer.WriteLine("StepTime=0.10");
                    }
                    else
                        writer.WriteLine("TestType=SteadyState");
                    // Without OutputFileHeader, the header stream is flushed and closed here, and
                    // the output file is then deleted and reopened. Whatever follows therefore
                    // goes into a newly emptied output file.
                    if (!this.OutputFileHeader)
                    {
                        writer.Flush();
                        writer.Close();
                        File.Delete(strOutputFileName);
                        writer = File.AppendText(strOutputFileName);
                    }
                    // Steady-state files stop after the header, with no [DATA] section. A lookup
                    // table is generated only after the file is closed and converted.
                    if (!isTransient)
                    {
                        if (this.rdoTypeCalneNix.Checked)
                            writer.WriteLine("[ENDCONTENTS]");
                        // Flush and Close must come before ConvertFileToAnsi, which reopens the
                        // same path to read and rewrite it.
                        writer.Flush();
                        writer.Close();
                        this.ConvertFileToAnsi(strOutputFileName);
                        this.GenerateLookupTable();
                        this.Cursor = Cursors.Default;
                        // Status 0 signals a completed steady-state write.
                        SetVOChannel(MainMDI.AutoSc2StatusChan, 0);
                    }
                    else
                    {
                        // Ramped Modal cycles take the transient path but also get a lookup table,
                        // generated before the data rows are written.
                        if (MainMDI.CycleType == "Ramped Modal")
                            this.GenerateLookupTable();
                        // The data section has two heading rows, channel names and then units,
                        // followed by one row per output step.
                        writer.WriteLine("[DATA]");
                        // The channel-name row must list the same columns as the value rows below.
                        // The same highest-title-present test chooses among the five layouts in
                        // both places.
                        if (this.UNColTitle4.Length > 0)
                            writer.WriteLine(MainMDI.channels.CycleTime + separator + MainMDI.channels.SpeedSetpoint + separator + MainMDI.channels.TorqueSetpoint + separator + MainMDI.channels.IdleFlag + separator + MainMDI.channels.ReferenceSpeed + separator + MainMDI.channels.ReferenceTorque + separator + MainMDI.channels.PreviousSpeedLearn + separator + MainMDI.channels.PreviousTorqueLearn + separator + this.UNColTitle1 + separator + this.UNColTitle2 + separator + this.UNColTitle3 + separator + this.UNColTitle4);
                        else if (this.UNColTitle3.Length > 0)
                            writer.WriteLine(MainMDI.channels.CycleTime + separator + MainMDI.channels.SpeedSetpoint + separator + MainMDI.channels.TorqueSetpoint + separator + MainMDI.channels.IdleFlag + separator + MainMDI.channels.ReferenceSpeed + separator + MainMDI.channels.ReferenceTorque + separator + MainMDI.channels.PreviousSpeedLearn + separator + MainMDI.channels.PreviousTorqueLearn + separator + this.UNColTitle1 + separator + this.UNColTitle2 + separator + this.UNColTitle3);
                        else if (this.UNColTitle2.Length > 0)
                            writer.WriteLine(MainMDI.channels.CycleTime + separator + MainMDI.channels.SpeedSetpoint + separator + MainMDI.channels.TorqueSetpoint + separator + MainMDI.channels.IdleFlag + separator + MainMDI.channels.ReferenceSpeed + separator + MainMDI.channels.ReferenceTorque + separator + MainMDI.channels.PreviousSpeedLearn + separator + MainMDI.channels.PreviousTorqueLearn + separator + this.UNColTitle1 + separator + this.UNColTitle2);
                        else if (this.UNColTitle1.Length > 0)
                            writer.WriteLine(MainMDI.channels.CycleTime + separator + MainMDI.channels.SpeedSetpoint + separator + MainMDI.channels.TorqueSetpoint + separator + MainMDI.channels.IdleFlag + separator + MainMDI.channels.ReferenceSpeed + separator + MainMDI.channels.ReferenceTorque + separator + MainMDI.channels.PreviousSpeedLearn + separator + MainMDI.channels.PreviousTorqueLearn + separator + this.UNColTitle1);
                        else
                            writer.WriteLine(MainMDI.channels.CycleTime + separator + MainMDI.channels.SpeedSetpoint + separator + MainMDI.channels.TorqueSetpoint + separator + MainMDI.channels.IdleFlag + separator + MainMDI.channels.ReferenceSpeed + separator + MainMDI.channels.ReferenceTorque + separator + MainMDI.channels.PreviousSpeedLearn + separator + MainMDI.channels.PreviousTorqueLearn);
                        // The units row covers only the eight fixed columns. lblTorqueUnits
                        // supplies the three torque units, and no units are written for UN
                        // columns.
                        writer.WriteLine("sec" + separator + "rpm" + separator + this.lblTorqueUnits.Text + separator + "state" + separator + "rpm" + separator + this.lblTorqueUnits.Text + separator + "rpm" + separator + this.lblTorqueUnits.Text);
                        // The loop starts at row 1, so row 0 is never written. At an
                        // OutputFileFrequency of 10, the first time value is 0.1 and row 25 shows
                        // 2.5.
                        int unIndex = 0;
                        for (int row = 1; row < this.NumOutputItems; ++row)
                        {
                            // UN columns advance one entry per ten rows through integer division,
                            // so rows 10 to 19 all read index 1.
                            unIndex = row / 10;
                            // The five branches differ only in how many UN columns they append.
                            // Each one treats idle and non-idle rows in the same way, and UN
                            // values are rounded to 3 places while the fixed columns use 2.
                            if (this.UNColTitle4.Length > 0)
                            {
                                // An idle row (IdleArray exactly 1.0) sends the denormalized
                                // demand without learn correction and writes 0 in both learn
                                // columns. The idle flag itself is rounded to a whole number.
                                if (this.IdleArray[row] == 1.0)
                                    writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + Math.Round(this.DeNormalizedSpeed[row], 2).ToString() + separator + Math.Round(this.DeNormalizedTorque[row], 2).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + "0" + separator + "0" + separator + Math.Round(this.NormalizedUNCol1[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol2[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol3[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol4[unIndex], 3).ToString());
                                else
                                    writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + (Math.Round(this.DeNormalizedSpeed[row], 2) + Math.Round(this.SpeedLearnArray[row + speedDelay], 2)).ToString() + separator + (Math.Round(this.DeNormalizedTorque[row], 2) + Math.Round(this.TorqueLearnArray[row + torqueDelay], 2)).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + Math.Round(this.SpeedLearnArray[row], 2).ToString() + separator + Math.Round(this.TorqueLearnArray[row], 2).ToString() + separator + Math.Round(this.NormalizedUNCol1[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol2[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol3[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol4[unIndex], 3).ToString());
                            }
                            else if (this.UNColTitle3.Length > 0)
                            {
                                // In every branch, a non-idle row adds a learn value taken delay
                                // rows ahead, and each term is rounded to 2 places before the sum.
                                // With speedDelay 2, row 10 writes round(DeNormalizedSpeed[10]) +
                                // round(SpeedLearnArray[12]). The learn columns still show the
                                // value at the row's own index.
                                if (this.IdleArray[row] == 1.0)
                                    writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + Math.Round(this.DeNormalizedSpeed[row], 2).ToString() + separator + Math.Round(this.DeNormalizedTorque[row], 2).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + "0" + separator + "0" + separator + Math.Round(this.NormalizedUNCol1[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol2[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol3[unIndex], 3).ToString());
                                else
                                    writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + (Math.Round(this.DeNormalizedSpeed[row], 2) + Math.Round(this.SpeedLearnArray[row + speedDelay], 2)).ToString() + separator + (Math.Round(this.DeNormalizedTorque[row], 2) + Math.Round(this.TorqueLearnArray[row + torqueDelay], 2)).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + Math.Round(this.SpeedLearnArray[row], 2).ToString() + separator + Math.Round(this.TorqueLearnArray[row], 2).ToString() + separator + Math.Round(this.NormalizedUNCol1[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol2[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol3[unIndex], 3).ToString());
                            }
                            else if (this.UNColTitle2.Length > 0)
                            {
                                // Two UN columns: the learn and delay handling is the same as in
                                // the wider branches.
                                if (this.IdleArray[row] == 1.0)
                                    writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + Math.Round(this.DeNormalizedSpeed[row], 2).ToString() + separator + Math.Round(this.DeNormalizedTorque[row], 2).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + "0" + separator + "0" + separator + Math.Round(this.NormalizedUNCol1[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol2[unIndex], 3).ToString());
                                else
                                    writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + (Math.Round(this.DeNormalizedSpeed[row], 2) + Math.Round(this.SpeedLearnArray[row + speedDelay], 2)).ToString() + separator + (Math.Round(this.DeNormalizedTorque[row], 2) + Math.Round(this.TorqueLearnArray[row + torqueDelay], 2)).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + Math.Round(this.SpeedLearnArray[row], 2).ToString() + separator + Math.Round(this.TorqueLearnArray[row], 2).ToString() + separator + Math.Round(this.NormalizedUNCol1[unIndex], 3).ToString() + separator + Math.Round(this.NormalizedUNCol2[unIndex], 3).ToString());
                            }
                            else if (this.UNColTitle1.Length > 0)
                            {
                                // One UN column: the row layout is the same as the next case, plus
                                // UN column 1 at the ten-row index.
                                if (this.IdleArray[row] == 1.0)
                                    writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + Math.Round(this.DeNormalizedSpeed[row], 2).ToString() + separator + Math.Round(this.DeNormalizedTorque[row], 2).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + "0" + separator + "0" + separator + Math.Round(this.NormalizedUNCol1[unIndex], 3).ToString());
                                else
                                    writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + (Math.Round(this.DeNormalizedSpeed[row], 2) + Math.Round(this.SpeedLearnArray[row + speedDelay], 2)).ToString() + separator + (Math.Round(this.DeNormalizedTorque[row], 2) + Math.Round(this.TorqueLearnArray[row + torqueDelay], 2)).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + Math.Round(this.SpeedLearnArray[row], 2).ToString() + separator + Math.Round(this.TorqueLearnArray[row], 2).ToString() + separator + Math.Round(this.NormalizedUNCol1[unIndex], 3).ToString());
                            }
                            else if (this.IdleArray[row] == 1.0)
                            {
                                // With no UN titles, an idle row has exactly the eight fixed
                                // columns, and zeros stand in the learn positions.
                                writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + Math.Round(this.DeNormalizedSpeed[row], 2).ToString() + separator + Math.Round(this.DeNormalizedTorque[row], 2).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + "0" + separator + "0");
                            }
                            else
                            {
                                // A non-idle row without UN columns: the demand is the
                                // denormalized value plus the delayed learn value, and the
                                // reference values follow unchanged.
                                writer.WriteLine((Convert.ToDouble(row) / this.OutputFileFrequency).ToString() + separator + (Math.Round(this.DeNormalizedSpeed[row], 2) + Math.Round(this.SpeedLearnArray[row + speedDelay], 2)).ToString() + separator + (Math.Round(this.DeNormalizedTorque[row], 2) + Math.Round(this.TorqueLearnArray[row + torqueDelay], 2)).ToString() + separator + Math.Round(this.IdleArray[row]).ToString() + separator + Math.Round(this.SpeedReferenceArray[row], 2).ToString() + separator + Math.Round(this.TorqueReferenceArray[row], 2).ToString() + separator + Math.Round(this.SpeedLearnArray[row], 2).ToString() + separator + Math.Round(this.TorqueLearnArray[row], 2).ToString());
                            }
                        }
                        // Only the tagged format needs the closing tag. The file must be closed
                        // before ConvertFileToAnsi reopens it.
                        if (this.rdoTypeCalneNix.Checked)
                            writer.WriteLine("[ENDCONTENTS]");
                        writer.Flush();
                        writer.Close();
                        this.ConvertFileToAnsi(strOutputFileName);
                        this.Cursor = Cursors.Default;
                        // Status 0 is reported as soon as the local file is converted, before any
                        // remote copy is tried, so an early return below still leaves 0 on the
                        // channel.
                        SetVOChannel(MainMDI.AutoSc2StatusChan, 0);
                        // A tagged file may also be pushed to a remote support directory. Any
                        // missing setting ends the method quietly, and the local file is kept.
                        if (this.rdoTypeCalneNix.Checked)
                        {
                            // config.ini is looked for in the parent of the current working
                            // directory. A current directory of C:\app\bin gives
                            // C:\app\config.ini.
                            string strConfigFile = Directory.GetCurrentDirectory();
                            int slashIndex = strConfigFile.LastIndexOf(Path.DirectorySeparatorChar);
                            strConfigFile = strConfigFile.Substring(0, slashIndex) + "\\config.ini";
                            // SUPPORTDIR is read from the sectionless part first and then from the
                            // ADT section. The next lookup appends a file name to it directly, so
                            // the value must end with a directory separator.
                            string strSupportDir = files.iniRead(strConfigFile, "", "SUPPORTDIR");
                            if (strSupportDir.Length == 0)
                            {
                                strSupportDir = files.iniRead(strConfigFile, "ADT", "SUPPORTDIR");
                                if (strSupportDir.Length == 0)
                                    return;
                            }
                            // Only a SystemType of vxi or rtx_dist, in any letter case, leads to a
                            // remote copy.
                            string strSystemType = files.iniRead(strSupportDir + "zenrelia.ini", "", "SystemType");
                            if (strSystemType.ToLower() != "vxi" && strSystemType.ToLower() != "rtx_dist")
                                return;
                            // remotesupportdir uses the same two-place lookup as SUPPORTDIR.
                            string strRemoteDir = files.iniRead(strConfigFile, "", "remotesupportdir");
                            if (strRemoteDir.Length == 0)
                            {
                                strRemoteDir = files.iniRead(strConfigFile, "ADT", "remotesupportdir");
                                if (strRemoteDir.Length == 0)
                                    return;
                            }
                            // A trailing backslash is added so the subfolder name can be appended
                            // directly.
                            if (strRemoteDir[strRemoteDir.Length - 1] != '\\')
                                strRemoteDir += "\\";
                            // The remote path keeps only the source's immediate parent folder. A
                            // source of D:\cycles\setA\run.txt with a remote directory of
                            // R:\support\ gives R:\support\setA\run.txt.
                            string strSourceFile = this.txtOutputFilename.Text;
                            slashIndex = strSourceFile.LastIndexOf("\\");
                            string strFileOnly = strSourceFile.Substring(slashIndex + 1, strSourceFile.Length - slashIndex - 1);
                            string strSourceDir = strSourceFile.Substring(0, slashIndex);
                            slashIndex = strSourceDir.LastIndexOf("\\");
                            // strSubDir is the last folder name of the source path, with a
                            // backslash appended.
                            string strSubDir = strSourceDir.Substring(slashIndex + 1, strSourceDir.Length - slashIndex - 1) + "\\";
                            string strRemoteFile = strRemoteDir + strSubDir + strFileOnly;
                            // The copy runs as a separate process started through the shell, with
                            // the source and destination paths quoted. The method neither waits
                            // for it nor checks its exit code.
                            Process process = new Process();
                            process.StartInfo.FileName = "vxinftpcopy.exe";
                            process.StartInfo.UseShellExecute = true;
                            process.StartInfo.Arguments = "\"" + strSourceFile + "\" \"" + strRemoteFile + "\"";
                            process.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the file in Encoding.Default (the system ANSI code page on .NET Framework)
        /// unless files.DetectFileEncoding already reports that encoding. The writers above use
        /// File.AppendText, which writes UTF-8, so every finished file passes through here. The
        /// whole file is held in memory, and characters the code page cannot represent may be
        /// replaced.
        /// </summary>
        private void ConvertFileToAnsi(string strFile)
        {
            Encoding encodingFromFile = files.DetectFileEncoding(strFile);
            // Files already detected as the default encoding are left as they are.
            if (encodingFromFile == Encoding.Default)
                return;
            // The reader is closed before the writer opens the same path, since both need the
            // file.
            StreamReader streamReader = new StreamReader(strFile, encodingFromFile);
            string str = streamReader.ReadToEnd();
            streamReader.Close();
            // append is false, so the writer truncates the file and replaces its old content with
            // the re-encoded text.
            StreamWriter streamWriter = new StreamWriter(strFile, false, Encoding.Default);
            streamWriter.Write(str);
            streamWriter.Close();
        }
    }
}

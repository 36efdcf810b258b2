/*
 * Tests that drive the CycleManager form UTT and the static MainMDI settings on a private copy of
 * the sample tree. The constructor copies the samples into a new temp folder and points
 * MAILSLOT_DIR at a slots folder inside it. It makes that folder the current directory, resets the
 * static MainMDI flags and loads the channel names before any test opens the form. Tests run
 * private click handlers through Call, read private controls and arrays through Field, and read
 * back messages for the data engine as .msg files through Mail. MainMDI state is static and the
 * current directory belongs to the whole process, so each test relies on the constructor resetting
 * both.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CycleManager;
using Xunit;

namespace Tools.Tests
{
    /// <summary>CycleManager jobs on the sample files of CycleManager/samples (run with MONO_IOMAP=all under xvfb).</summary>
    public class CycleManagerTests : IDisposable
    {
        /// <summary>
        /// dir is this test's copy of the samples; oldDir is the working directory to restore in
        /// Dispose.
        /// </summary>
        readonly string dir, oldDir;

        public CycleManagerTests()
        {
            oldDir = Directory.GetCurrentDirectory();
            // The "N" format gives 32 hex digits with no dashes, so every test instance gets its
            // own folder and no test sees another's output files.
            dir = Path.Combine(Path.GetTempPath(), "cmtests-" + Guid.NewGuid().ToString("N"));
            string samples = Path.Combine(Root(), "CycleManager", "samples");
            foreach (string f in Directory.GetFiles(samples, "*", SearchOption.AllDirectories))
            {
                // Cutting samples.Length + 1 characters drops the samples path and its separator,
                // so samples/sp/x lands at dir/sp/x with subfolders kept.
                string to = Path.Combine(dir, f.Substring(samples.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // Mail lists this folder, and Directory.GetFiles throws DirectoryNotFoundException on
            // a missing folder, so it must exist even when a test sends nothing.
            Directory.CreateDirectory(Path.Combine(dir, "slots", "data_engine"));
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(dir, "slots"));
            // Relative names used by the form and the tests, such as normalized.csv, cycle.sc2 and
            // report.txt, resolve against the copied tree from here on.
            Directory.SetCurrentDirectory(dir);
            // These statics outlive a test, so a flag set by one test (SP mode, auto generation)
            // would otherwise carry into the next.
            MainMDI.bSPMode = MainMDI.bSPDelMode = MainMDI.bAutoGenSc2File = MainMDI.bDebugMode = false;
            MainMDI.AutoSc2StatusChan = "";
            MainMDI.idxEndFreeIdle = -1;
            MainMDI.CycleManagerIniEncoding = null;
            new functions();
            // LoadChannels reads the channel names from the ini in the copied tree;
            // StartReadsIniChannelsAndPowerMap checks them before any form is opened.
            MainMDI.LoadChannels();
        }

        public void Dispose()
        {
            // The working directory is moved back first, so the tree being deleted is no longer
            // the process's current directory.
            Directory.SetCurrentDirectory(oldDir);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Walks up from the test binary's folder to the first folder that holds a CycleManager
        /// subfolder; PIDTuneTests uses it too. At the top, GetDirectoryName returns null and
        /// Path.Combine then throws ArgumentNullException.
        /// </summary>
        internal static string Root()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(d, "CycleManager"))) d = Path.GetDirectoryName(d);
            return d;
        }

        static object Call(object o, string method, params object[] args)
        {
            // With no arguments the method is called as (null, EventArgs.Empty), the shape of a
            // click handler, so tests can name a handler alone. The lookup is by name only, so an
            // overloaded name throws AmbiguousMatchException.
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args.Length == 0 ? new object[] { null, EventArgs.Empty } : args);
        }

        static T Field<T>(object o, string name)
        {
            // Reads an instance field by name, private or public. A wrong name gives a null
            // FieldInfo and a NullReferenceException, and a wrong T gives an InvalidCastException.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        string[] Mail()
        {
            // Each message is one .msg file; sorting by file name gives the tests a fixed order to
            // compare whole arrays against.
            return Directory.GetFiles(Path.Combine(dir, "slots", "data_engine"), "*.msg").OrderBy(f => f).Select(File.ReadAllText).ToArray();
        }

        static UTT Open()
        {
            // Show runs the form's Load, which reads the ini and the power map; the tests read
            // their results right after Open returns.
            UTT utt = new UTT();
            utt.Show();
            // Pumps pending window messages so the form is fully shown before its controls are
            // read.
            Application.DoEvents();
            return utt;
        }

        [Fact]
        public void StartReadsIniChannelsAndPowerMap()
        {
            Assert.Equal("fbkSpeed", MainMDI.channels.SpeedFeedback);
            Assert.Equal("specRatedSpeed", MainMDI.channels.RatedSpecSpeed);
            using (UTT utt = Open())
            {
                Assert.Equal("normalized.csv", Field<TextBox>(utt, "txtNormalizedFilename").Text);
                // peak power 1800 rpm * 700 Nm / 9549.3 = 131.947 kW; 98 %: 129.308 kW, only 1900 rpm (130.138) is above it
                Assert.Equal(131.947, UTT.powermap.PeakPower);
                Assert.Equal(1800, UTT.powermap.PeakPowerRPM);
                Assert.Equal(700, UTT.powermap.PeakTorque);
                Assert.Equal(1900, UTT.powermap.High98Speed);
                // 950 rpm lies between the 900 rpm (450 Nm) and 1000 rpm (500 Nm) samples
                Assert.Equal(475, UTT.powermap.TorqueCurve[950], 6);
                // The label holds the peak-power speed as text, so 1800 rpm shows as "1800".
                Assert.Equal("1800", Field<Label>(utt, "lblPeakPowerRPM").Text);
            }
        }

        [Fact]
        public void Us1065MapWithNoSpeedAbovePeakPowerAt98PercentSetsTheStatusToMinus2()
        {
            // above the peak-power speed (1800) the map falls to 1900 rpm * 600 Nm = 119.4 kW, under 98 % of 131.9 kW
            string map = Path.Combine(dir, "powermap.csv");
            // The replace only hits a row with 1900 and 650 between commas; if the text were
            // missing, the map would stay unchanged and the status would not be -2.
            File.WriteAllText(map, File.ReadAllText(map).Replace(",1900,650,", ",1900,600,"));
            using (UTT utt = Open())
            {
                Field<RadioButton>(utt, "rdoUS1065").Checked = true;
                MainMDI.bAutoGenSc2File = true;   // no message boxes; the status goes to the channel
                MainMDI.AutoSc2StatusChan = "stsCycleManager";
                // With US1065 checked, loading the map looks for a speed above 1800 rpm still at
                // 98 % of peak power; finding none, it sends -2 to the status channel.
                Call(utt, "btnLoadPowerMap_Click");
            }
            // The whole array is compared, so the -2 status must be the only message sent.
            Assert.Equal(new[] { "SET VO stsCycleManager -2" }, Mail());
        }

        [Fact]
        public void AutoGenerationWithAnInvalidOutputFrequencySetsTheStatusToMinus1()
        {
            using (UTT utt = Open())
            {
                MainMDI.bAutoGenSc2File = true;   // no message boxes; the status goes to the channel
                MainMDI.AutoSc2StatusChan = "stsCycleManager";
                // "1O" ends in a capital letter O, not a zero, so the frequency is not a number.
                Field<ComboBox>(utt, "cboOutputFileFrequency").Text = "1O";
                Call(utt, "btnWriteOutputFile_Click");
            }
            Assert.Equal(new[] { "SET VO stsCycleManager -1" }, Mail());
            // On status -1 no output file is written at all.
            Assert.False(File.Exists(Path.Combine(dir, "cycle.sc2")));
        }

        [Fact]
        public void ModeAndCycleTypeAreKeptInIni()
        {
            using (UTT utt = Open())
            {
                Field<RadioButton>(utt, "rdoEU").Checked = true;
                Field<RadioButton>(utt, "rdoRampedModal").Checked = true;
                // Checking the radio buttons updates the static MainMDI values at once, before the
                // form is closed.
                Assert.Equal("EU", MainMDI.ActiveMode);
                Assert.Equal("Ramped Modal", MainMDI.CycleType);
                // Closing the form is what writes ActiveMode and CycleType to the ini; the asserts
                // after the using block read them back from the file.
                utt.Close();
            }
            // The path is built with a backslash, which relies on MONO_IOMAP=all when the tests
            // run under Mono.
            Assert.Equal("EU", files.iniRead(dir + "\\CycleManager.ini", "CycleManager", "ActiveMode"));
            Assert.Equal("Ramped Modal", files.iniRead(dir + "\\CycleManager.ini", "CycleManager", "CycleType"));
        }

        [Fact]
        public void DenormalisesCycleAndWritesOutputFile()
        {
            using (UTT utt = Open())
            {
                // Applying the cycle options fills DeNormalizedSpeed and DeNormalizedTorque from
                // normalized.csv, the power map and the idle and rated speeds.
                Call(utt, "btnApplyCycleOptions_Click");
                double[] speed = Field<double[]>(utt, "DeNormalizedSpeed");
                double[] torque = Field<double[]>(utt, "DeNormalizedTorque");
                // idle 600, rated 2000: speed = 600 + 1400 * n%; torque = curve(speed) * t%
                Assert.Equal(1300, speed[3], 6);   // 50 %
                Assert.Equal(325, torque[3], 6);   // 50 % of 650 Nm
                Assert.Equal(2000, speed[4], 6);   // 100 %
                Assert.Equal(150, torque[4], 6);   // 25 % of 600 Nm
                Assert.Equal(950, speed[5], 6);    // 25 %
                Assert.Equal(475, torque[5], 6);   // 100 % of 475 Nm

                // Writing the output needs the denormalised arrays filled by the apply above.
                Call(utt, "btnWriteOutputFile_Click");
                string sc2 = File.ReadAllText(Path.Combine(dir, "cycle.sc2"));
                Assert.Contains("definitionname= US Transient Schedule", sc2);
                Assert.Contains("[DATA]", sc2);
                // Speed and torque are tab-separated in the data rows; \b keeps a value such as
                // 3250 from matching 325.
                Assert.Matches(@"\t1300\t325\b", sc2);
            }
        }

        [Fact]
        public void EuDenormalisationWithMeasuredRatedSpeedTakesTheTorqueCurveUpToItsTopSpeed()
        {
            using (UTT utt = Open())
            {
                Field<RadioButton>(utt, "rdoEU").Checked = true;
                // Measured rated speed makes the form take the reference speed from the power map
                // and show it in lblMeasRated, instead of using the rated speed of 2000.
                Field<RadioButton>(utt, "optMeasRated").Checked = true;
                Call(utt, "btnApplyCycleOptions_Click");
                // above its peak-power speed (1800) the map never falls to 70 % of peak power, up to its
                // top speed (2400, 400 Nm: 100.5 kW), so the 70 % speed is 1.02 * 1800 = 1836 and the
                // reference speed 1122.5 (50 %) + 0.95 * (1836 - 1122.5) = 1800
                Assert.Equal("1800", Field<Label>(utt, "lblMeasRated").Text);
                // 100 % speed is now the 1800 rpm reference; torque there is 25 % of the 700 Nm
                // curve value at 1800 rpm, which is 175 Nm.
                Assert.Equal(1800, Field<double[]>(utt, "DeNormalizedSpeed")[4], 6);   // 100 %
                Assert.Equal(175, Field<double[]>(utt, "DeNormalizedTorque")[4], 6);   // 25 % of 700 Nm
            }
        }

        [Fact]
        public void RampedModalTakesTheLearnOfThe10HzPreviousCycleInto1HzOutput()
        {
            using (UTT utt = Open())
            {
                Field<RadioButton>(utt, "rdoRampedModal").Checked = true;
                Field<ComboBox>(utt, "LearnOption_Speed").Text = "Apply % Learn";   // learn = 50 % of the previous cycle's speed error
                Call(utt, "btnApplyCycleOptions_Click");
                Assert.Equal(1300, Field<double[]>(utt, "DeNormalizedSpeed")[3], 6);
                // the 10 Hz learn, from the first DataTag 102 on, is taken every 10th sample
                var prev = UTT.previouscycle;
                // If no tag 102 is present, IndexOf returns -1 and the indexes below would point
                // at the wrong samples.
                int start = Array.IndexOf(prev.DataTagArray, 102.0);
                double[] learn = Field<double[]>(utt, "SpeedLearnArray");
                for (int k = 1; k <= 3; k++)
                {
                    // For k = 1 the 1 Hz learn point compares with 10 Hz sample start + 9, for k =
                    // 2 with start + 19, one point per second of the previous cycle.
                    int j = start + 10 * k - 1;
                    // Expected learn = (reference - feedback) * 0.5 + previous learn; for example,
                    // an error of 4 rpm over a previous learn of 1 gives 3.
                    Assert.Equal((prev.SpeedReference[j] - prev.SpeedFeedback[j]) * 0.5 + prev.PreviousSpeedLearn[j], learn[k], 6);
                }
                // The timer answers the modal box that the write opens; leaving the using block
                // disposes the timer.
                using (PIDTuneTests.AnswerMessageBoxes(DialogResult.OK))   // "The ramped modal lookup table was created."
                    Call(utt, "btnWriteOutputFile_Click");
            }
            Assert.Contains("definitionname= US Ramped Modal Schedule", File.ReadAllText(Path.Combine(dir, "cycle.sc2")));
        }

        [Fact]
        public void RampedModalRampsSpeedAndTorqueBetweenModes()
        {
            // idle, a two-second ramp (-1) to the 50 % / 50 % mode, back to idle; the output at 10 Hz
            File.WriteAllText(Path.Combine(dir, "rmc.csv"), "Time,Speed,Torque\r\ns,%,%\r\n0,0,0\r\n1,0,0\r\n2,-1,-1\r\n3,-1,-1\r\n4,50,50\r\n5,50,50\r\n6,0,0\r\n");
            using (UTT utt = Open())
            {
                Field<RadioButton>(utt, "rdoRampedModal").Checked = true;
                Field<TextBox>(utt, "txtNormalizedFilename").Text = "rmc.csv";
                // At 10 Hz each index is a tenth of a second, so speed[20] is 2 s and speed[50] is
                // 5 s, inside the 50 % mode.
                Field<ComboBox>(utt, "cboOutputFileFrequency").Text = "10";
                Call(utt, "btnApplyCycleOptions_Click");
                double[] speed = Field<double[]>(utt, "DeNormalizedSpeed");
                double[] torque = Field<double[]>(utt, "DeNormalizedTorque");
                Assert.Equal(600, speed[20], 6);
                Assert.Equal(950, speed[35], 6);    // half way from idle (600) to 50 % (1300)
                Assert.Equal(1300, speed[50], 6);
                Assert.Equal(325, torque[50], 6);   // 50 % of 650 Nm at 1300 rpm
                // 162.5 Nm is half of the 325 Nm that the mode reaches.
                Assert.Equal(162.5, torque[35], 6); // half way up the ramp
            }
        }

        [Fact]
        public void RampedModalEndingInARampHoldsTheLastSetpoint()
        {
            // ramp points (-1050: half way) to the 50 % / 50 % mode, then ramp points with no mode after them
            File.WriteAllText(Path.Combine(dir, "rmc.csv"), "Time,Speed,Torque\r\ns,%,%\r\n0,0,0\r\n1,-1050,-1050\r\n2,50,50\r\n3,50,50\r\n4,-1050,-1050\r\n5,-1050,-1050\r\n");
            using (UTT utt = Open())
            {
                Field<RadioButton>(utt, "rdoRampedModal").Checked = true;
                Field<TextBox>(utt, "txtNormalizedFilename").Text = "rmc.csv";
                // The apply runs on its own thread so that a hang when the file ends on a ramp
                // fails the test after 30 s instead of blocking the run; IsBackground lets the
                // process exit even if the thread never ends.
                var apply = new System.Threading.Thread(() => Call(utt, "btnApplyCycleOptions_Click")) { IsBackground = true };
                apply.Start();
                Assert.True(apply.Join(30000), "Apply Cycle Options did not finish");
                double[] speed = Field<double[]>(utt, "DeNormalizedSpeed");
                double[] torque = Field<double[]>(utt, "DeNormalizedTorque");
                Assert.Equal(950, speed[2], 6);      // half way from idle (600) to 50 % (1300)
                Assert.Equal(162.5, torque[2], 6);
                // From index 5 on, exactly two points are left, and both hold the last mode's
                // setpoint of 1300 rpm.
                Assert.Equal(new[] { 1300.0, 1300.0 }, speed.Skip(5));
                Assert.Equal(new[] { 325.0, 325.0 }, torque.Skip(5));
            }
        }

        [Fact]
        public void Us1065RampedModalTakesA10HzNormalizedFileInto1HzOutput()
        {
            // 10 Hz: two seconds of idle, two of the 50 % mode, one of idle
            var csv = new System.Text.StringBuilder("Time,Speed,Torque\r\ns,%,%\r\n");
            for (int i = 0; i < 50; i++)
                csv.Append(i / 10.0).Append(i >= 20 && i < 40 ? ",50,50" : ",0,0").Append("\r\n");
            File.WriteAllText(Path.Combine(dir, "rmc.csv"), csv.ToString());
            using (UTT utt = Open())
            {
                Field<RadioButton>(utt, "rdoUS1065").Checked = true;
                Field<RadioButton>(utt, "rdoRampedModal").Checked = true;
                Field<TextBox>(utt, "txtNormalizedFilename").Text = "rmc.csv";
                // The input is read at 10 Hz and the output built at 1 Hz, so ten input rows make
                // one output point.
                Field<ComboBox>(utt, "cboNormalizedArrayFrequency").Text = "10";
                Field<ComboBox>(utt, "cboOutputFileFrequency").Text = "1";
                Call(utt, "btnApplyCycleOptions_Click");
                // one output point a second; the 50 % mode lies half way from 50 % (1122.5) to 70 % (1836) peak-power speed
                double[] speed = Field<double[]>(utt, "DeNormalizedSpeed");
                Assert.Equal(6, speed.Length);
                Assert.Equal(600, speed[1], 6);
                // 1122.5 + 0.5 * 713.5 = 1479.25 rpm, checked to two decimal places.
                Assert.Equal(1122.5 + 0.5 * (1836 - 1122.5), speed[3], 2);
                Assert.Equal(600, speed[5], 6);
            }
        }

        [Fact]
        public void SteadyStateWritesLookupTableAndAsksDataEngineToLoadIt()
        {
            using (UTT utt = Open())
            {
                MainMDI.bAutoGenSc2File = true;   // no message boxes; the status goes to the channel
                MainMDI.AutoSc2StatusChan = "stsCycleManager";
                Field<RadioButton>(utt, "rdoSteadyState").Checked = true;
                // In steady-state mode, writing builds a lookup table in vxi/tables.cfg instead of
                // a cycle file, then asks the data engine to load it and sets the status to 0.
                Call(utt, "btnWriteOutputFile_Click");
            }
            string table = File.ReadAllText(Path.Combine(dir, "vxi", "tables.cfg"));
            Assert.Contains("$TABLE Other type=0 xparam=spdLookup", table);
            Assert.Contains("$TABLE SSTable type=0 xparam=spdLookup", table);
            // Splitting on both CR and LF makes "650 1300" match only as a whole line; the empty
            // strings between CR and LF do no harm.
            Assert.Contains("650 1300", table.Split('\r', '\n'));
            Assert.Equal(new[] { "Load Tables.Cfg", "SET VO stsCycleManager 0" }, Mail());
        }

        [Fact]
        public void AnalysesPreviousCycleAndSavesReport()
        {
            // a DebugOutputFile in the ini turns debug mode on: one shift, its points written to that file
            files.iniWrite(dir + "\\CycleManager.ini", "CycleManager", "DebugOutputFile", "regression.dbg");
            using (UTT utt = Open())
            {
                // With shift tracking off only one shift, 0 s, is analysed; the debug file checks
                // this.
                Field<CheckBox>(utt, "chkShiftTracking").Checked = false;
                Call(utt, "btnAnalyzePreviousCycle_Click");
                Call(utt, "btnSaveReport_Click");
            }
            string report = File.ReadAllText(Path.Combine(dir, "report.txt"));
            Assert.Contains("Regression Analysis Summary Report", report);
            string debug = File.ReadAllText(Path.Combine(dir, "regression.dbg"));
            Assert.Contains("Points shift = 0 seconds", debug);
            Assert.Contains("The following are points for power regression", debug);
        }

        [Fact]
        public void SpModeRunsRegressionWithShiftTrackingAndReports()
        {
            // SP mode must be set before the form is built; the sp subfolder's own ini and
            // previous.log are used from there, and Dispose still restores oldDir.
            MainMDI.bSPMode = true;
            Directory.SetCurrentDirectory(Path.Combine(dir, "sp"));
            MainMDI.CycleManagerIniEncoding = null;
            UTT utt = new UTT();
            // Load runs the whole SP job and ends the application, which disposes the form, so
            // Show throws.
            Assert.Throws<ObjectDisposedException>(() => utt.Show());   // Load runs it and ends the application
            // the feedback of previous.log lags its reference by 3 samples (0.3 s at 10 Hz): only the -0.3 s shift fits exactly
            string[] mail = Mail();
            // The messages come in this order: completion status, pass count, then the
            // best-fitting shift in seconds.
            Assert.Equal("SET VS vsSysCmStatus Complete", mail[0]);
            Assert.StartsWith("SET VO numSysCmPass ", mail[1]);
            Assert.Equal("SET VO timSysCmPwrR2Max -0.3", mail[2]);
            Assert.Contains("Max R2 Power @: -0.3 sec", File.ReadAllText(Path.Combine(dir, "sp", "sp_report.txt")));
        }

        [Fact]
        public void LoadPowerMapOfAMissingFileSaysItCannotLoadIt()
        {
            string shown = null;
            using (UTT utt = Open())
            using (var t = new Timer { Interval = 100, Enabled = true })
            {
                // Every 100 ms the timer looks for Mono's MessageBoxForm, keeps its private
                // msgbox_text and sets OK, which closes the modal box so the click handler can
                // return. If no box appears, shown stays null.
                t.Tick += (s, e) => { foreach (Form f in Application.OpenForms) if (f.GetType().Name == "MessageBoxForm") { shown = (string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f); f.DialogResult = DialogResult.OK; return; } };
                Field<TextBox>(utt, "txtMapFilename").Text = "missing.csv";
                Call(utt, "btnLoadPowerMap_Click");
            }
            Assert.Equal("The power map file does not exist: unable to load the power map.\r\nPlease select an existing file.", shown);
        }

        [Fact]
        public void ChannelConfigurationSavesNamesTheCycleReads()
        {
            using (ChannelConfiguration cc = new ChannelConfiguration())
            {
                cc.Show();
                Field<TextBox>(cc, "txtSpeedFeedbackName").Text = "nSpeed";
                // OK saves the names in the dialog's text boxes; only the speed feedback name was
                // changed.
                cc.OKBtn.PerformClick();
            }
            // The channels are reloaded from the saved ini, so the assert checks what was stored,
            // not what the dialog holds in memory.
            MainMDI.LoadChannels();
            Assert.Equal("nSpeed", MainMDI.channels.SpeedFeedback);
            // A field left unchanged in the dialog keeps its earlier name after the save.
            Assert.Equal("fbkTorque", MainMDI.channels.TorqueFeedback);
        }
    }
}

/*
 * Tests that drive the PIDTune main form, Form1, and its PIDTunePanel on a private copy of the
 * PIDTune samples. The constructor copies the samples, sets SUPPORTDIR, MAILSLOT_DIR, RDB_DIR and
 * RDB_CHANNELS for the process, opens the form and sets the RDB channel pDyno to 50. Tests run
 * private menu handlers through Call, passing ItemClickEventArgs whose BarButtonItem name carries
 * a file path. Results are read from the rewritten loop files, from RDB channels through Rdb, and
 * from .msg files in the data_engine and softpanel slots. rdbDir is static and never deleted here,
 * so RDB values carry from one test to the next, and each constructor sets pDyno again.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraBars;
using PIDTune;
using Xunit;

namespace Tools.Tests
{
    /// <summary>PIDTune jobs on the samples of PIDTune/samples ($SUPPORTDIR) against the RDB and mailslot stand-ins (xvfb).</summary>
    public class PIDTuneTests : IDisposable
    {
        static readonly string rdbDir = Path.Combine(Path.GetTempPath(), "pidtests-rdb-" + Guid.NewGuid().ToString("N"));
        // PT format: P shown = s * proportional band + o (PidData.PTConvertP)
        static readonly double s = 100 / (0.009999999776482582 - 1000), o = 100 - s * 0.009999999776482582;
        /// <summary>
        /// dyno and throttle are the two loop files in the copied pid folder; their extensions .hs1
        /// and .hs2 are the loop types named in the menus.
        /// </summary>
        readonly string dir, dyno, throttle;
        readonly Form1 form;

        public PIDTuneTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "pidtests-" + Guid.NewGuid().ToString("N"));
            string samples = Path.Combine(CycleManagerTests.Root(), "PIDTune", "samples");
            foreach (string f in Directory.GetFiles(samples, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(dir, f.Substring(samples.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            foreach (string slot in new[] { "data_engine", "softpanel" })
                Directory.CreateDirectory(Path.Combine(dir, "slots", slot));
            // SUPPORTDIR ends in a slash; the tests look for the ini at dir + "/PIDTune.ini".
            Environment.SetEnvironmentVariable("SUPPORTDIR", dir + "/");
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(dir, "slots"));
            Environment.SetEnvironmentVariable("RDB_DIR", rdbDir);
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(dir, "pidtune_channels.txt"));
            dyno = Path.Combine(dir, "pid", "Dyno.hs1");
            throttle = Path.Combine(dir, "pid", "Throttle.hs2");
            form = new Form1();
            form.Show();
            // Written after Show, so the P that OpenEditSaveWritesFileAndRdbChannel reads from
            // this channel is 50.
            RDB.RDBGetHandleWriteDouble("pDyno", 50);
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Tests that close the form have already disposed it.
            if (!form.IsDisposed) form.Dispose();
            Directory.Delete(dir, true);
        }

        static object Call(object o, string method, params object[] args)
        {
            // Unlike CycleManagerTests.Call, the arguments are passed exactly as given, so every
            // call names the sender and the event args.
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static ItemClickEventArgs Item(string name)
        {
            // Handlers read the file path or loop name from the clicked item's Name; no link is
            // given.
            return new ItemClickEventArgs(new BarButtonItem { Name = name }, null);
        }

        /// <summary>
        /// The panel is read again on each use, so a panel the form has replaced is still seen.
        /// </summary>
        PIDTunePanel Panel { get { return Field<PIDTunePanel>(form, "PIDPanel"); } }

        string[] Mail(string slot)
        {
            return Directory.GetFiles(Path.Combine(dir, "slots", slot), "*.msg").OrderBy(f => f).Select(File.ReadAllText).ToArray();
        }

        static double Rdb(string chan)
        {
            double v = 0;
            // A nonzero return from the read fails the test here, so a missing channel never
            // passes as 0.
            Assert.Equal(0, RDB.RDBGetHandleRead(chan, "dEU", ref v));
            return v;
        }

        internal static Timer AnswerMessageBoxes(DialogResult answer)
        {
            // Every 200 ms the first open form whose type name contains "MessageBox" gets the
            // given result, which closes it and lets the blocked call return. It is returned for a
            // using block, whose disposal stops it.
            Timer t = new Timer { Interval = 200 };
            t.Tick += (x, e) => { foreach (Form f in Application.OpenForms) if (f.GetType().FullName.Contains("MessageBox")) { f.DialogResult = answer; return; } };
            t.Start();
            return t;
        }

        [Fact]
        public void OpenEditSaveWritesFileAndRdbChannel()
        {
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));
            Assert.Equal(dyno, Panel.strCurPidFile);
            // P comes from its RDB channel pDyno (50), the I and D from the file
            Assert.Equal(50, Field<Console.FloatTrackBarCtrl>(Panel, "fltTrackBarP").Value, 6);
            Field<Console.FloatTrackBarCtrl>(Panel, "fltTrackBarP").Value = 60;
            Call(form, "menuFileSave_ItemClick", null, null);
            string[] lines = File.ReadAllLines(dyno);
            Assert.Equal(35, lines.Length);
            Assert.Equal((60 - o) / s, double.Parse(lines[5]), 6);   // proportional band 400.006
            Assert.Equal(60, Rdb("pDyno"), 6);
            // Saving also asks the data engine to parse the file again.
            Assert.Contains("PID Parse Dyno.hs1", Mail("data_engine"));
            // After a save the panel no longer reports changes.
            Assert.False(Panel.IsModified());
        }

        [Fact]
        public void SingleInstanceAndRecentFilesAcrossStarts()
        {
            // Init takes the single-instance lock and announces the running instance in the
            // softpanel slot.
            Assert.True(form.Init());
            Assert.Contains("RUNNING@\\\\.\\mailslot\\PIDTune", Mail("softpanel"));
            using (Form1 second = new Form1())
            using (AnswerMessageBoxes(DialogResult.OK))
                Assert.False(second.Init());   // the Lock_BRARANIX_PIDTune mutex is taken
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));
            Call(form, "barMenuHelpAbout_ItemClick", null, null);   // torsanor's about box
            // Closing saves the recent-file list to PIDTune.ini and sends the closing commands to
            // the data engine and the soft panel.
            form.Close();
            Assert.Equal("1", INI.Read("NumRecentFiles", "0", dir + "/PIDTune.ini"));
            Assert.Equal(dyno, INI.Read("RecentFile1", "", dir + "/PIDTune.ini"));
            Assert.Contains("Mode Auto", Mail("data_engine"));
            Assert.Contains("$RESETPIDCONTROL", Mail("softpanel"));
            using (Form1 again = new Form1())
            {
                again.Show();
                Application.DoEvents();
                BarSubItem menuFile = Field<BarSubItem>(again, "menuFile");
                // A restarted form rebuilds the File menu from the ini, and each recent-file link
                // carries "RecentFile" in its Data.
                Assert.Contains(menuFile.ItemLinks.Cast<BarItemLink>(), l => l.Caption == dyno && "RecentFile".Equals(l.Data));
            }
        }

        [Fact]
        public void SimultaneousWindowFollowsMainLoop()
        {
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));
            Call(form, "itemSimultaneousLoop_ItemClick", null, Item(throttle));
            SimultaneousPIDDlg sim = form.pidSimultaneousDlg;
            Assert.Equal("Throttle.hs2", sim.GetSimultaneousPIDName());
            PIDTunePanel simPanel = Field<PIDTunePanel>(sim, "PIDPanel");
            // The simultaneous loop is set to the main loop's rate when it is opened.
            Assert.Equal(Panel.GetLoopRate(), simPanel.GetLoopRate());
            // Setpoint mode chosen on the main form is passed on to the simultaneous loop too.
            Call(form, "menuSetpointSquareWave_ItemClick", null, null);
            Assert.Equal(PIDTunePanel.PID_MODE_SQUAREWAVE, Panel.iPidMode);
            Assert.Equal(PIDTunePanel.PID_MODE_SQUAREWAVE, simPanel.iPidMode);
            Call(form, "menuSetpointManual_ItemClick", null, null);
            Assert.Equal(PIDTunePanel.PID_MODE_MANUAL, simPanel.iPidMode);
            // a loop open in the simultaneous window is not opened as secondary
            using (AnswerMessageBoxes(DialogResult.OK))
                Call(form, "itemLoop_ItemClick", null, Item(throttle));
            // The box is answered, and no secondary window is made for the loop that is already
            // open.
            Assert.Null(form.pidSecondaryDlg);
            sim.Close();
            // Closing the simultaneous window clears the form's reference to it.
            Assert.Null(form.pidSimultaneousDlg);
        }

        [Fact]
        public void SecondaryWindowShowsLoopAndListsTheOthers()
        {
            Call(form, "RecentFiles_ItemClick", null, Item(throttle));
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));   // each open builds the loop menus anew
            // With Dyno.hs1 open, only the other loop type, hs2, is offered as secondary.
            Assert.Equal(new[] { "hs2" }, Field<BarSubItem>(form, "menuOpenSecondaryPID").ItemLinks.Cast<BarItemLink>().Select(l => l.Item.Caption).ToArray());
            Call(form, "itemLoop_ItemClick", null, Item(throttle));
            SecondaryPIDDlg sec = form.pidSecondaryDlg;
            Assert.True(sec.IsPIDShownAsSecondaryPID(throttle));
            Assert.False(sec.IsPIDShownAsSecondaryPID(dyno));
            PopupMenu menu = sec.GetPopupMen();
            // The popup lists the other loops and then Close.
            Assert.Equal(new[] { "hs2", "Close" }, menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item.Caption).ToArray());
            // a right click on the loop's chart, which covers the window, opens the menu
            Control chart = Field<Control>(Field<PIDTunePanel>(sec, "PIDPanel"), "chartPID");
            // OnMouseUp is protected, so reflection stands in for a right-button release at (20,
            // 20) on the chart.
            chart.GetType().GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 20, 20, 0) });
            Assert.True(menu.Visible);
            sec.Close();
            Assert.Null(form.pidSecondaryDlg);
        }

        [Fact]
        public void AdvancedTuningSetsFeedForwardChannel()
        {
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));
            using (AdvTuningDlg dlg = new AdvTuningDlg())
            {
                dlg.parent = Panel;
                dlg.Show();
                Assert.Contains("outThrottle", Field<ComboBox>(dlg, "cboFeedForwardChanMainPID").Items.Cast<object>());
                Field<ComboBox>(dlg, "cboFeedForwardChanMainPID").Text = "outThrottle";
                Field<CheckBox>(dlg, "chkReverseMainPID").Checked = true;
                // OK copies the dialog's choices into the panel's loop data and marks the panel as
                // modified.
                Call(dlg, "btnOK_Click", null, EventArgs.Empty);
            }
            Assert.Equal("outThrottle", Panel.GetPIDDataValue(PidData.PIDFILE_ITEM.FEEDFORWARD));
            Assert.Equal("0", Panel.GetPIDDataValue(PidData.PIDFILE_ITEM.REVERSE));
            Assert.Equal("outThrottle", form.strAdvSettingFeedForwardChan);
            Assert.True(Panel.IsModified());
        }

        [Fact]
        public void ParameterGroupsSaveAndLoad()
        {
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));
            // The channel is set first, so the channel and the slider agree before the group save.
            RDB.RDBGetHandleWriteDouble("pDyno", s * 450 + o);   // P as its channel shows it: proportional band 450
            Field<Console.FloatTrackBarCtrl>(Panel, "fltTrackBarP").Value = s * 450 + o;
            // File > Save Settings To Group: the group is picked in the dialog and OK closes it before the save
            Timer pick = new Timer { Interval = 200 };
            pick.Tick += (x, e) =>
            {
                PIDGroupDlg dlg = Application.OpenForms.OfType<PIDGroupDlg>().FirstOrDefault();
                if (dlg == null) return;
                pick.Stop();
                TreeView tree = Field<TreeView>(dlg, "treeGroups");
                tree.SelectedNode = tree.Nodes[0];
                Field<Button>(dlg, "btnGroupOK").PerformClick();
            };
            pick.Start();
            Call(form, "menuFileSaveGroup_ItemClick", null, null);
            // Single throws unless exactly one line of the group file is for Dyno.hs1.
            string saved = File.ReadAllLines(Path.Combine(dir, "pid", "pidgroups.cfg")).Single(l => l.StartsWith("Dyno.hs1\t"));
            // The second tab field carries a two-character prefix before the value, and that value
            // is the band, 450, not the displayed P.
            Assert.Equal(450, double.Parse(saved.Split('\t')[1].Substring(2)), 3);
            using (PIDGroupDlg load = new PIDGroupDlg { bOpen = true, strPIDName = "Dyno.hs1" })
            {
                load.Show();
                TreeView tree = Field<TreeView>(load, "treeGroups");
                tree.SelectedNode = tree.Nodes[0];
                Call(load, "btnGroupOK_Click", null, EventArgs.Empty);
                Assert.Equal(450, double.Parse(load.strP), 3);
                // Applying the band from the group turns it back into the displayed P and writes
                // it to the P channel.
                Panel.ApplyPIDParameters(load.strP, load.strI, load.strD);
            }
            // band 450 shows as P = s * 450 + o = 55.0006, and the P channel gets it
            Assert.Equal(s * 450 + o, Field<Console.FloatTrackBarCtrl>(Panel, "fltTrackBarP").Value, 6);
            Assert.Equal(s * 450 + o, Rdb("pDyno"), 6);
        }

        [Fact]
        public void YAxisRangesGoToChart()
        {
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));
            using (YAxisRangeDlg dlg = new YAxisRangeDlg { parent = Panel, bAutoRange = true })
            {
                dlg.Show();
                Field<CheckBox>(dlg, "chkAutoRange").Checked = false;
                Field<TextBox>(dlg, "txtLeftLow").Text = "100";
                Field<TextBox>(dlg, "txtLeftHigh").Text = "2500";
                Field<TextBox>(dlg, "txtRightLow").Text = "-10";
                Field<TextBox>(dlg, "txtRightHigh").Text = "90";
                Field<Button>(dlg, "btnOK").PerformClick();
            }
            Assert.False(Panel.bAutoRange);
            // Turning auto range off makes OK hand all four limits to the panel as the chart's
            // base ranges.
            Assert.Equal(new[] { 100.0, 2500, -10, 90 }, new[] { Panel.yAxisLeftLowOrg, Panel.yAxisLeftHighOrg, Panel.yAxisRightLowOrg, Panel.yAxisRightHighOrg });
        }

        [Fact]
        public void SaveAfterRevertKeepsTheGainsOfTheFile()
        {
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));
            string integral = File.ReadAllLines(dyno)[6];
            Field<Console.FloatTrackBarCtrl>(Panel, "fltTrackBarI").Value = 7;
            // Reverting reloads the gains from the file, so the slider change to 7 is dropped
            // before the save.
            Panel.RevertPIDChangesFromFile();
            Panel.SavePIDLoop();
            Assert.Equal(double.Parse(integral), double.Parse(File.ReadAllLines(dyno)[6]), 6);
        }

        [Fact]
        public void PidChangedOutsideClosesOnlyThatLoopType()
        {
            Call(form, "RecentFiles_ItemClick", null, Item(dyno));
            // The sender string names a loop type and file; a change to an hs2 loop leaves the
            // open hs1 loop alone.
            Call(form, "OnPIDModifiedOutsidePIDTune", "MODIFYPID;HS2 Throttle.hs2", EventArgs.Empty);
            Assert.Equal(dyno, Panel.strCurPidFile);
            using (AnswerMessageBoxes(DialogResult.OK))
                Call(form, "OnPIDModifiedOutsidePIDTune", "MODIFYPID;HS1 Dyno.hs1", EventArgs.Empty);
            // A change to the open loop's own type closes it after a box, which leaves no current
            // file.
            Assert.Equal("", Panel.strCurPidFile);
        }
    }
}

/*
 * Runs the BRIRIBEX panels against the sample circuits Cct1 and Cct2 of samples/Briribex, with the
 * realtime database connected once for the class. The tests set circuit channels through BcTS or
 * RDB and push them into a panel through its IConsolePanel update calls. They then act through
 * panel messages, buttons, grid cells or simulated mouse clicks. The checks cover CctControl and
 * NextStepStatus values, "sequence start" mail to data_engine, grid cells and dialogs. Modal
 * dialogs are answered by a WinForms timer, which ticks inside the dialog's message loop while the
 * call that opened it is still blocked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Console.Shared;
using Panels.BRIRIBEX;
using Xunit;

namespace PanelPlugins.Tests
{
    /// <summary>The BRIRIBEX panels (Panels.dll) against the two sample circuits of samples/Briribex.</summary>
    public class BriribexPanelsTests
    {
        /// <summary>
        /// Runs once, before the class's first test. It copies the sample's support files into the
        /// test folder under the same relative paths and appends the sample's Config.ini to the
        /// test folder's own. It then adds the sample's channel list to RDB_CHANNELS before
        /// connecting, so that the circuit channels exist when the database opens.
        /// </summary>
        static BriribexPanelsTests()
        {
            string src = Path.Combine(Env.Root, "samples/Briribex");
            foreach (string f in Directory.GetFiles(Path.Combine(src, "support"), "*", SearchOption.AllDirectories))
            {
                // The path relative to the sample folder, e.g. "support/Cct2.ini", is kept under
                // Env.Dir; overwriting lets the copy run again over an earlier run's files.
                string to = Path.Combine(Env.Dir, f.Substring(src.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to, true);
            }
            File.AppendAllText(Path.Combine(Env.Dir, "Config.ini"), File.ReadAllText(Path.Combine(src, "Config.ini")));
            // RDB_CHANNELS is a ':'-separated list; the sample's list is appended to whatever the
            // environment already names.
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Environment.GetEnvironmentVariable("RDB_CHANNELS") + ":" + Path.Combine(src, "channels.txt"));
            RDB.RDBConnect(".");
        }

        /// <summary>
        /// Saved properties with an empty sort column and ascending order, given to every circuit
        /// monitor that the tests create.
        /// </summary>
        const string Props = "<Properties><sort><column></column><ascending>true</ascending></sort></Properties>";

        [Fact]
        public void CircuitMonitor_StartStopPauseNextStep()
        {
            var p = Env.Create<CircuitMonitorPanel>("Panels.dll", Props);
            using (Env.Show(p))
            {
                var grid = Env.Field<DevExpress.XtraGrid.Views.Grid.GridView>(p, "gridView1");
                // The sample has two circuits, with Cct1 in row 0.
                Assert.Equal(2, grid.RowCount);
                Assert.Equal("Cct1", grid.GetRowCellValue(0, grid.Columns[CircuitMonitorPanel.IDX_CIRCUIT_ID]));
                IConsolePanel cp = p;
                // Cct1 takes its test from the sample; with a battery ID set as well, it can
                // start.
                BcTS.SetCircuitChanStr("vsBattID", 1, "B-001");
                // Earlier mail is drained so that the Mail checks below see only this test's
                // messages.
                Env.Drain("Data_Engine");

                cp.OnMessage("$StartCircuit;Cct1");
                // A start mails data_engine a sequence start with the circuit number and its test
                // name, and writes 1 to the circuit's CctControl.
                Assert.Equal("sequence start CctControl(1, \"Charge\")", Env.Mail("data_engine"));
                Assert.Equal(1, Env.Read("CctControl[1]"));

                // The panel takes the running status only after OnUpdateData reads it. Pause then
                // writes 2, and stop writes 3 and mails a CctStop sequence.
                BcTS.SetCircuitChanInt("CctStatus", 1, 1);   // running
                cp.OnUpdateData();
                cp.OnMessage("$PauseCircuit;Cct1");
                Assert.Equal(2, Env.Read("CctControl[1]"));
                cp.OnMessage("$StopCircuit;Cct1");
                Assert.Equal(3, Env.Read("CctControl[1]"));
                Assert.Equal("sequence start CctStop(1)", Env.Mail("data_engine"));

                // next step asks first; OK sets the circuit's NextStepStatus
                var t = new Timer { Interval = 200 };
                // The confirmation box is modal, so GridButtonClicked does not return until the
                // box closes. The timer ticks inside the box's message loop, finds the box as the
                // modal open form and answers OK.
                t.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (box != null) { t.Stop(); box.DialogResult = DialogResult.OK; }
                };
                t.Start();
                p.GridButtonClicked(0, grid.Columns[CircuitMonitorPanel.IDX_BTN_NEXT]);
                t.Stop();
                // OK writes 1 to Cct1's NextStepStatus.
                Assert.Equal(1, Env.Read("NextStepStatus[1]"));

                // a circuit without test and battery is not started
                Env.Drain("Data_Engine");
                BcTS.SetCircuitChanStr("vsBattID", 2, "B-002");
                cp.OnMessage("$StartCircuit;Cct2");
                // Cct2 has a battery ID but no test in the sample, so no sequence mail may arrive
                // within 300 ms.
                Assert.Null(Env.Mail("data_engine", "sequence", 300));
            }
        }

        [Fact]
        public void CircuitMonitor_TopStartAsksBatteryIDsAndStartsTickedCircuits_StopOnlyTicked()
        {
            var p = Env.Create<CircuitMonitorPanel>("Panels.dll", Props);
            using (Env.Show(p))
            {
                var grid = Env.Field<DevExpress.XtraGrid.Views.Grid.GridView>(p, "gridView1");
                // idxColMode is read from the panel. As the picks written here show, the test-name
                // column is the one after it and the battery-spec column is three after it.
                int mode = Env.Field<int>(p, "idxColMode");
                grid.SetRowCellValue(1, grid.Columns[mode + 1], "Charge");
                grid.SetRowCellValue(1, grid.Columns[mode + 3], "Cell18650");
                IConsolePanel cp = p;
                // Both circuits start idle, with "None" as battery ID, and ticked, so Start must
                // ask for both IDs.
                for (int i = 1; i <= 2; i++)
                {
                    BcTS.SetCircuitChanStr("vsBattID", i, "None");
                    BcTS.SetCircuitChanInt("CctStatus", i, 0);
                    grid.SetRowCellValue(i - 1, grid.Columns[CircuitMonitorPanel.IDX_CHECK], 1);
                }
                cp.OnUpdateData();
                cp.OnUpdateUI();
                Env.Drain("Data_Engine");

                // the battery ID dialog lists both; IDs given, OK
                int listed = 0;
                var t = new Timer { Interval = 200 };
                // Fills the ID dialog once it is open and presses its first button, which the test
                // takes as OK; until the dialog appears each tick returns and the timer keeps
                // running.
                t.Tick += (s, e) =>
                {
                    var dlg = Application.OpenForms.OfType<CircuitInfoDlg>().FirstOrDefault();
                    if (dlg == null) return;
                    t.Stop();
                    // The dialog's ID text boxes, one per ticked circuit; their count is recorded
                    // to check that both circuits were listed.
                    var edits = Env.Field<List<TextBox>>(dlg, "_edits");
                    listed = edits.Count;
                    edits[0].Text = "B-101"; edits[1].Text = "B-102";
                    dlg.Controls.OfType<Button>().First().PerformClick();
                };
                t.Start();
                // PerformClick returns only after the ID dialog has closed and the circuits have
                // been started.
                Env.Field<DevExpress.XtraEditors.SimpleButton>(p, "btnStart").PerformClick();
                t.Stop();
                Assert.Equal(2, listed);
                // The sequences are mailed in circuit order, and the IDs typed in are written to
                // each circuit's vsBattID.
                Assert.Equal("sequence start CctControl(1, \"Charge\")", Env.Mail("data_engine"));
                Assert.Equal("sequence start CctControl(2, \"Charge\")", Env.Mail("data_engine"));
                Assert.Equal(new[] { "B-101", "B-102" }, new[] { 1, 2 }.Select(i => BcTS.GetCircuitChanStrValue("vsBattID", i)));
                Assert.Equal(new[] { 1.0, 1.0 }, new[] { Env.Read("CctControl[1]"), Env.Read("CctControl[2]") });

                // both running; Stop with Cct1 alone ticked stops Cct1 only
                BcTS.SetCircuitChanInt("CctStatus", 1, 1);
                BcTS.SetCircuitChanInt("CctStatus", 2, 1);
                cp.OnUpdateData();
                // Unticks Cct2 so that Stop acts on Cct1 alone: Cct1's CctControl becomes 3 while
                // Cct2's stays 1.
                grid.SetRowCellValue(1, grid.Columns[CircuitMonitorPanel.IDX_CHECK], 0);
                Env.Field<DevExpress.XtraEditors.SimpleButton>(p, "btnStop").PerformClick();
                Assert.Equal(new[] { 3.0, 1.0 }, new[] { Env.Read("CctControl[1]"), Env.Read("CctControl[2]") });
            }
        }

        /// <summary>A left click at a point of the grid, handed to the control under the mouse as the window system does.</summary>
        static void ClickUnderTheMouse(DataGridView dgv, Point at)
        {
            // Moves the real cursor, then walks down to the deepest visible child under it,
            // because the messages must reach the control the window system would pick.
            Cursor.Position = dgv.PointToScreen(at);
            Control under = dgv;
            for (Control c; (c = under.GetChildAtPoint(under.PointToClient(Cursor.Position))) != null && c.Visible; ) under = c;
            var pt = under.PointToClient(Cursor.Position);
            // wParam 1 marks the left button as held on the down message. lParam packs the client
            // point, with y in the high 16 bits and x in the low 16.
            foreach (int msg in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP
                typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(under, new object[] { Message.Create(under.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)(pt.Y << 16 | pt.X)) });
        }

        /// <summary>Two clicks on the focused row's tick button, each handed to the control under the mouse as the window
        /// system does: each toggles the tick, nothing is thrown, and the cell is left to the grid's drawing (no editor over it).</summary>
        [Fact]
        public void CircuitMonitor_TickButtonOfTheFocusedRowTogglesOnEachClick()
        {
            var p = Env.Create<CircuitMonitorPanel>("Panels.dll", Props);
            using (Env.Show(p))
            {
                var grid = Env.Field<DevExpress.XtraGrid.Views.Grid.GridView>(p, "gridView1");
                // The grid view draws through a DataGridView inside its grid control, and each of
                // its columns carries the view's column as its Tag.
                var dgv = grid.GridControl.Controls.OfType<DataGridView>().Single();
                var tick = grid.Columns[CircuitMonitorPanel.IDX_CHECK];
                grid.FocusedRowHandle = 0;   // Cct1, which has its test and battery
                var r = dgv.GetCellDisplayRectangle(dgv.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == tick).Index, 0, false);
                // The click lands 8 pixels in from the cell's right edge, at its vertical middle,
                // where the button is drawn; both clicks use this point.
                var at = new Point(r.Right - 8, r.Top + r.Height / 2);
                var seen = new List<string>();
                for (int i = 0; i < 2; i++)
                {
                    ClickUnderTheMouse(dgv, at);
                    // Records the cell value after each click, marked when an editor is left open
                    // over the cell. "1" then "0" means each click toggled the tick once and left
                    // no editor.
                    seen.Add(grid.GetRowCellValue(0, tick) + (grid.ActiveEditor == null ? "" : " under an editor"));
                }
                Assert.Equal(new[] { "1", "0" }, seen);
            }
        }

        /// <summary>One click on Cct1's Start button, handed to the control under the mouse as the window system does: the
        /// circuit is started once (one sequence start to data_engine).</summary>
        [Fact]
        public void CircuitMonitor_OneClickOnARowsStartStartsTheCircuitOnce()
        {
            var p = Env.Create<CircuitMonitorPanel>("Panels.dll", Props);
            using (Env.Show(p))
            {
                var grid = Env.Field<DevExpress.XtraGrid.Views.Grid.GridView>(p, "gridView1");
                var dgv = grid.GridControl.Controls.OfType<DataGridView>().Single();
                var start = grid.Columns[CircuitMonitorPanel.IDX_BTN_START];
                // Cct1 is made idle with a battery ID so that Start can run, and OnUpdateData lets
                // the panel read both values.
                BcTS.SetCircuitChanStr("vsBattID", 1, "B-001");
                BcTS.SetCircuitChanInt("CctStatus", 1, 0);
                ((IConsolePanel)p).OnUpdateData();
                Env.Drain("Data_Engine");
                var r = dgv.GetCellDisplayRectangle(dgv.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == start).Index, 0, false);
                ClickUnderTheMouse(dgv, new Point(r.Right - 8, r.Top + r.Height / 2));
                // The first sequence mail must be Cct1's start, and no second one may follow
                // within 300 ms, so a click that started the circuit twice fails.
                Assert.Equal("sequence start CctControl(1, \"Charge\")", Env.Mail("data_engine", "sequence"));
                Assert.Null(Env.Mail("data_engine", "sequence", 300));
            }
        }

        /// <summary>One click on Cct1's detail button, handed to the control under the mouse as the window system does, with
        /// Cct1's battery spec and battery ID set as data_engine and the panel set them: the detail dialog opens on Cct1 without
        /// a box, shows the circuit's values and refreshes them.</summary>
        [Fact]
        public void CircuitMonitor_DetailButtonOpensTheCircuitsDialogFilledAndRefreshed()
        {
            var p = Env.Create<CircuitMonitorPanel>("Panels.dll", Props);
            using (Env.Show(p))
            {
                var grid = Env.Field<DevExpress.XtraGrid.Views.Grid.GridView>(p, "gridView1");
                var dgv = grid.GridControl.Controls.OfType<DataGridView>().Single();
                // Cct1's spec, battery ID and a TestTimer of 65 seconds, shown as "00:01:05.0",
                // are set before the dialog opens.
                BcTS.SetCircuitChanStr("vsSpecFile", 1, "Cell18650");
                BcTS.SetCircuitChanStr("vsBattID", 1, "B-001");
                BcTS.SetCircuitChanInt("TestTimer", 1, 65);
                var boxes = new List<string>();
                var t = new Timer { Interval = 200 };
                t.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    // Records any modal box and answers it OK, taking a message box's text from
                    // its msgbox_text field and any other form's caption; the list must stay
                    // empty.
                    if (box != null) { boxes.Add(box.GetType().Name == "MessageBoxForm" ? Env.Field<string>(box, "msgbox_text") : box.Text); box.DialogResult = DialogResult.OK; }
                };
                t.Start();
                var detail = grid.Columns[CircuitMonitorPanel.IDX_BTN_DETAIL];
                var r = dgv.GetCellDisplayRectangle(dgv.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == detail).Index, 0, false);
                try
                {
                    ClickUnderTheMouse(dgv, new Point(r.Right - 8, r.Top + r.Height / 2));
                    // The detail dialog is not modal: the click returns with it open, and it must
                    // be the only one.
                    var dlg = Application.OpenForms.OfType<CircuitMonitorDlg>().Single();
                    var items = Env.Field<List<CircuitMonitorDlg.CIRMON_ROW_ITEM>>(dlg, "aryCirItems");
                    var rows = Env.Field<System.Data.DataTable>(dlg, "dataGrid").Rows;
                    // Finds the channel's position in the dialog's item list and reads column 2,
                    // the value column, of the data table row at that position.
                    Func<string, string> shown = chan => rows[items.FindIndex(i => i.strChanName == chan)][2] as string;   // the value column
                    // The dialog fills in its values asynchronously, so the test waits until
                    // TestTimer shows.
                    Env.Until(() => shown("TestTimer") == "00:01:05.0");
                    Assert.Equal(new[] { "Cct1", "B-001", "00:01:05.0" }, new[] { dlg.strCirID, shown("vsBattID"), shown("TestTimer") });
                    // the dialog's timer shows the circuit's next value, read as the host's update reads it
                    BcTS.SetCircuitChanInt("TestTimer", 1, 66);
                    RealtimeValue.SharedDoubleReader.ReadMany();
                    Env.Until(() => shown("TestTimer") == "00:01:06.0");
                    Assert.Equal("00:01:06.0", shown("TestTimer"));
                    Assert.Empty(boxes);
                }
                finally
                {
                    t.Stop();
                    // The dialogs are disposed even when an assertion fails, so that later tests
                    // find none open.
                    foreach (var d in Application.OpenForms.OfType<CircuitMonitorDlg>().ToList()) d.Dispose();
                }
            }
        }

        [Fact]
        public void CircuitMonitor_EachColumnOnce()
        {
            var p = Env.Create<CircuitMonitorPanel>("Panels.dll", Props);
            using (Env.Show(p))
                Assert.Equal(Env.Field<List<string>>(p, "ColNames"), Env.Field<DevExpress.XtraGrid.Views.Grid.GridView>(p, "gridView1").Columns.Select(c => c.FieldName));
        }

        [Fact]
        public void CircuitMonitor_PickTestAndBatteryInTheGrid_CircuitStarts()
        {
            var p = Env.Create<CircuitMonitorPanel>("Panels.dll", Props);
            using (Env.Show(p))
            {
                var grid = Env.Field<DevExpress.XtraGrid.Views.Grid.GridView>(p, "gridView1");
                int mode = Env.Field<int>(p, "idxColMode");
                IConsolePanel cp = p;
                // Cct2 starts idle and, in the sample, has neither test nor battery.
                BcTS.SetCircuitChanInt("CctStatus", 2, 0);
                // a new battery spec asks the circuit's battery ID: one given, OK (any other box: OK)
                var t = new Timer { Interval = 200 };
                // Handles both kinds of box a pick can raise: the battery ID dialog gets "B-202"
                // and its first button pressed, and any other modal box is answered OK.
                t.Tick += (s, e) =>
                {
                    var dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (dlg is CircuitInfoDlg) { Env.Field<List<TextBox>>(dlg, "_edits")[0].Text = "B-202"; dlg.Controls.OfType<Button>().First().PerformClick(); }
                    else if (dlg != null) dlg.DialogResult = DialogResult.OK;
                };
                t.Start();
                // Cct2's test and battery cells: the editor opens, stays through the panel's refresh, the pick is taken
                foreach (var (col, pick) in new[] { (mode + 1, "Charge"), (mode + 3, "Cell18650") })
                {
                    // For each cell the editor is opened and the panel's UI update runs while it
                    // is open. The editor must still be the active combo box afterwards, so that
                    // the pick is taken when it closes.
                    grid.FocusedRowHandle = 1;
                    grid.FocusedColumn = grid.Columns[col];
                    grid.ShowEditor();
                    cp.OnUpdateUI();
                    var ed = (DevExpress.XtraEditors.ComboBoxEdit)grid.ActiveEditor;
                    ed.SelectedIndex = ed.Properties.Items.IndexOf(pick);
                    grid.CloseEditor();
                }
                t.Stop();
                Env.Drain("Data_Engine");
                cp.OnMessage("$StartCircuit;Cct2");
                Assert.Equal("sequence start CctControl(2, \"Charge\")", Env.Mail("data_engine"));
                // The start mail carries the picked test, and the ID typed into the dialog is
                // written to Cct2's vsBattID.
                Assert.Equal("B-202", BcTS.GetCircuitChanStrValue("vsBattID", 2));
                string ini = Path.Combine(Env.Dir, "support/Cct2.ini");
                // The picks are saved to the circuit's ini file under support. The sample's copy
                // is then put back, so that the picks do not carry over into other tests.
                Assert.Equal(new[] { "vsTestName=Charge", "vsSpecFile=Cell18650" }, File.ReadAllLines(ini).Where(l => l.StartsWith("vs")));
                File.Copy(Path.Combine(Env.Root, "samples/Briribex/support/Cct2.ini"), ini, true);
            }
        }

        [Fact]
        public void CellVoltage_ChartPerCircuitWithABarPerCell_PlainAxisWithoutCells()
        {
            // Element 2 of circuit 1's cell voltages shows as row 1 of its chart table, the second
            // of its four cells.
            RDB.RDBGetHandleWriteDouble("vCellPack1CAN[2]", 3.71);
            // circuit 1 has the sample's four cells, circuit 2 none
            BcTS.SetCircuitChanInt("numCellPack", 2, 0);
            var p = Env.Create<CellVoltagePanel>("Panels.dll");
            using (Env.Show(p))
            {
                // The chart tables are built asynchronously; the wait is for circuit 1's table to
                // hold its four cells, for up to five seconds.
                Env.Until(() => Env.Field<System.Data.DataTable[]>(p, "chartData")?[0]?.Rows.Count == 4, 5000);
                var data = Env.Field<System.Data.DataTable[]>(p, "chartData");
                Assert.Equal(2, data.Length);
                ((IConsolePanel)p).OnUpdateUI();
                // The value reaches the table after OnUpdateUI and is compared to three decimal
                // places.
                Assert.Equal(3.71, (double)data[0].Rows[1]["Value"], 3);

                // the labels each chart draws, X and Y
                var charts = Env.Field<DevExpress.XtraCharts.ChartControl[]>(p, "charts");
                // For each chart, the X and Y axis values at which it draws its labels.
                var labels = charts.Select(c => new[] { new List<double>(), new List<double>() }).ToArray();
                for (int i = 0; i < charts.Length; i++)
                {
                    // n holds this iteration's index, so each handler writes to its own chart's
                    // lists.
                    int n = i;
                    charts[i].CustomDrawAxisLabel += (s, e) => labels[n][e.Item.Axis is DevExpress.XtraCharts.AxisX ? 0 : 1].Add(e.Item.AxisValueInternal);
                    // Drawing into a bitmap makes the chart lay out and draw its labels, which
                    // raises CustomDrawAxisLabel.
                    charts[i].DrawToBitmap(new Bitmap(charts[i].Width, charts[i].Height), charts[i].ClientRectangle);
                }
                // the chart without cells: a plain X axis, and the panel's Y range (widened to the 3.71 V cell) as circuit 1's chart has
                Assert.All(labels[1][0], v => Assert.InRange(v, 0, 1));
                Assert.Equal(labels[0][1], labels[1][1]);
            }
        }

        [Fact]
        public void Limits_SavedListsBecomeTabsAndRename()
        {
            // Two saved user lists, Pack A and Pack B, each of which becomes a tab in saved order.
            var p = Env.Create<Console.Panels.BRIRIBEXLimitsPanel>("Panels.dll",
                "<Properties><ChannelLists><ChannelList><Label>Pack A</Label><Type>USER</Type><TypeParam /><RDBFields /></ChannelList>" +
                "<ChannelList><Label>Pack B</Label><Type>USER</Type><TypeParam /><RDBFields /></ChannelList></ChannelLists></Properties>");
            using (Env.Show(p))
            {
                var tabs = Env.Field<DevExpress.XtraTab.XtraTabControl>(p, "xtraTabCtrl1");
                Assert.Equal(new[] { "Pack A", "Pack B" }, tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Select(t => t.Text));

                var t2 = new Timer { Interval = 200 };
                t2.Tick += (s, e) =>
                {
                    // Answers the rename dialog with "Cells" and OK once it opens.
                    var dlg = Application.OpenForms.OfType<DlgText>().FirstOrDefault();
                    if (dlg == null) return;
                    t2.Stop();
                    Env.Field<DevExpress.XtraEditors.TextEdit>(dlg, "textEdit1").Text = "Cells";
                    dlg.DialogResult = DialogResult.OK;
                };
                t2.Start();
                // the tab menu's Rename
                p.GetType().GetMethod("menuTabEditRename_ItemClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(p, new object[] { null, null });
                // The menu handler, called by reflection with a null sender and null arguments,
                // renames the first tab and marks the panel as changed.
                Assert.Equal("Cells", tabs.TabPages[0].Text);
                Assert.True(p.IsDirty);
            }
        }

        /// <summary>A battery panel in its frame reads its saved properties (vertical, as saved): the frame keeps its place and size.</summary>
        [Fact]
        public void Battery_ReadingSavedPropertiesLeavesItsFrame()
        {
            // The frame is placed at 10,20 and is 119 by 250, taller than wide.
            var p = Env.Create<BatteryPanel>("Panels.dll");
            using (var frame = new Panel { Bounds = new Rectangle(10, 20, 119, 250) })
            {
                frame.Controls.Add(p);
                var doc = new System.Xml.XmlDocument();
                doc.LoadXml("<Properties />");
                ((IXmlNodeSerialize)p).ReadWrite(false, doc.DocumentElement);
                ((IXmlNodeSerialize)p).ReadWrite(true, doc.DocumentElement);
                // ReadWrite(false) writes the panel's properties into the element and
                // ReadWrite(true) reads them back; reading them must neither move nor resize the
                // frame that holds the panel.
                Assert.Equal(new Rectangle(10, 20, 119, 250), frame.Bounds);
            }
        }

        [Fact]
        public void Limits_SaveWritesTheChannelLists()
        {
            var p = Env.Create<Console.Panels.BRIRIBEXLimitsPanel>("Panels.dll",
                "<Properties><ChannelLists><ChannelList><Label>Pack A</Label><Type>USER</Type><TypeParam /><RDBFields /></ChannelList></ChannelLists></Properties>");
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<Properties />");
            ((IXmlNodeSerialize)p).ReadWrite(false, doc.DocumentElement);
            // The check reads only the document, after the panel is disposed, so it rests on what
            // the save wrote.
            p.Dispose();
            Assert.Equal("Pack A", doc.SelectSingleNode("Properties/ChannelLists/ChannelList/Label")?.InnerText);
        }
    }
}

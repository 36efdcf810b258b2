using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Console;
using Console.Shared;
using Xunit;

namespace Panels.Tests
{
    /// <summary>Each panel family made the way the panel picker and a layout make it (type name), writing and reading its properties.</summary>
    public class PanelFamilyTests
    {
        public PanelFamilyTests() { Env.Init(); }

        static Control Create(string TypeName)
        {
            Type t = PanelItem.GetPanelType(TypeName + ", AutomationPanel.Panels");
            Assert.NotNull(t);
            return (Control)Activator.CreateInstance(t);
        }

        static XmlElement Write(Control panel)
        {
            var doc = new XmlDocument();
            var node = doc.CreateElement("Properties");
            doc.AppendChild(node);
            ((IXmlNodeSerialize)panel).ReadWrite(false, node);
            return node;
        }

        [Theory]
        [InlineData("Console.Panels.TilePanel")]
        [InlineData("Console.Panels.SimpleButtonPanel")]
        [InlineData("Console.Panels.SimpleChannelPanel")]
        [InlineData("Console.Panels.SimpleComboBoxPanel")]
        [InlineData("Console.Panels.SimpleDigitalMeterPanel")]
        [InlineData("Console.Panels.SimpleIndicatorPanel")]
        [InlineData("Console.Panels.SimpleTextPanel")]
        [InlineData("Console.Panels.ChannelListPanel")]
        [InlineData("Console.Panels.GaugePanel")]
        [InlineData("Console.BarPanel")]
        [InlineData("Console.SimpleGaugePanel")]
        [InlineData("Console.SimpleMeterPanel")]
        [InlineData("Console.DriversAidPanel")]
        [InlineData("Console.ScheduleViewerPanel")]
        [InlineData("Console.DataLogPanel")]
        [InlineData("Console.DataQualityPanel")]
        [InlineData("Console.HTMLPanel")]
        [InlineData("Console.Panels.BrowserPanel")]
        [InlineData("Console.ImagePanel")]
        [InlineData("Console.Panels.VideoPanel")]
        [InlineData("Console.Panels.CameraPanel")]
        [InlineData("Console.Panels.DeviceMonitorPanel")]
        [InlineData("Console.Panels.MessagesPanel")]
        [InlineData("Console.SimpleChartPanel")]
        [InlineData("Console.SimpleBarPanel")]
        [InlineData("Console.ArrayChartPanel")]
        [InlineData("Console.StatisticalBoxPlotPanel")]
        [InlineData("Console.ChartPanel")]
        public void PanelWritesItsPropertiesAndReadsThemBack(string TypeName)
        {
            RoundTrip(TypeName);
        }

        /// <summary>The master schedule panel asks for the builder licence as it is made; the stand-in refuses and the
        /// refusal box is answered, then the panel works unlicensed.</summary>
        [Fact]
        public void MasterSchedulePanelWorksPastTheRefusedLicence()
        {
            using (var answer = new Timer { Interval = 100 })
            {
                answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                answer.Start();
                RoundTrip("Console.MasterSchedulePanel");
            }
        }

        /// <summary>A right press on the master schedule picker drops no list (the left button and Alt+Down or F4 do).</summary>
        [Fact]
        public void MasterSchedulePickerOpensNoListOnARightPress()
        {
            InShownMasterSchedulePanel(800, (form, panel) =>
            {
                var picker = DuplicateTests.Items(form).OfType<ComboBox>().Single(c => c.Parent.Parent is DevExpress.XtraEditors.ComboBoxEdit);
                // on its text and on its arrow
                foreach (int x in new[] { 5, picker.Width - 5 })
                    typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(picker, new object[] { Message.Create(picker.Handle, 0x204, (IntPtr)2, (IntPtr)(5 << 16 | x)) });
                Assert.False(picker.DroppedDown);
            });
        }

        /// <summary>The schedule viewer's test list filter takes brackets and parentheses, which file names may hold, as
        /// themselves: "Test(1)" lists Test(1) alone, not Test1.</summary>
        [Fact]
        public void ScheduleViewerFilterWithParenthesesListsThatSchedule()
        {
            string dir = Path.Combine(Path.GetTempPath(), "schview-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Schedules"));
            foreach (string name in new[] { "Test(1)", "Test1", "Cap[2]" })
                File.Copy(Path.Combine(Env.Root, "samples/solution/Schedules/Charge.sc2"), Path.Combine(dir, "Schedules", name + ".sc2"));
            Environment.SetEnvironmentVariable("SUPPORTDIR", dir);
            try
            {
                using (var panel = (ScheduleViewerPanel)Create("Console.ScheduleViewerPanel"))
                {
                    var tests = (ToolStripComboBox)typeof(ScheduleViewerPanel).GetField("toolStripCboTests", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                    panel.CtrlBarFileFilter = "Test(1)";
                    Assert.Equal(new[] { "Test(1)" }, tests.Items.Cast<string>());
                    panel.CtrlBarFileFilter = "Cap[2]*";
                    Assert.Equal(new[] { "Cap[2]" }, tests.Items.Cast<string>());
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("SUPPORTDIR", null);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>A master schedule panel filling a form of the given width, shown; modal boxes it opens are answered.</summary>
        static void InShownMasterSchedulePanel(int width, Action<Form, Control> act)
        {
            using (var answer = new Timer { Interval = 100 })
            using (var form = new Form { ClientSize = new System.Drawing.Size(width, 300) })
            {
                answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                answer.Start();
                var panel = Create("Console.MasterSchedulePanel");
                panel.Dock = DockStyle.Fill;
                form.Controls.Add(panel);
                form.Show();
                act(form, panel);
            }
        }

        /// <summary>A master schedule panel of three steps whose schedule data_engine can report running (its master schedule
        /// channels); the status is Loaded again afterwards, as for the other tests.</summary>
        static void InRunnableMasterSchedule(Action<MasterSchedulePanel, TreeView> Test)
        {
            string chans = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(chans, "MasterScheduleStatus, System, dEU=1\nMasterScheduleStepNumber, System, dEU=0\nMasterScheduleName, Virtual String\n");
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Environment.GetEnvironmentVariable("RDB_CHANNELS") + ":" + chans);
            RDB.RDBConnect(".");
            try
            {
                InMasterSchedule(new[] { "Charge", "Drive", "Soak" }, (panel, rows, shown) =>
                {
                    var data = (MasterScheduleData)typeof(MasterSchedulePanel).GetField("_data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                    data.RuntimeInfo.Name = data.name;
                    Test(panel, rows);
                });
            }
            finally { Env.Write("MasterScheduleStatus", 1); }   // Loaded, as for the other tests
        }

        /// <summary>The Console's master schedule panel on a form with a schedule of the steps named, in edit mode; its
        /// messages (the licence message first) are closed and counted.</summary>
        static void InMasterSchedule(string[] Steps, Action<MasterSchedulePanel, TreeView, Func<int>> Test)
        {
            string msf = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".msf");
            File.WriteAllText(msf, "<masterschedule><steps>" + string.Concat(Steps.Select(n => "<step><type>Schedule</type><name>" + n + "</name><element>" + n + "</element><steptasks /></step>")) + "</steps></masterschedule>");
            int shown = 0;
            using (var answer = new Timer { Interval = 100 })
            using (var form = new Form { ClientSize = new System.Drawing.Size(800, 300) })
            {
                answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { shown++; f.Close(); } };
                answer.Start();
                var panel = (MasterSchedulePanel)Create("Console.MasterSchedulePanel");
                panel.Dock = DockStyle.Fill;
                form.Controls.Add(panel);
                form.Show();
                var file = new MasterScheduleData.MasterScheduleFile();
                file.SetPath(msf);
                panel.RefreshFiles(new System.Collections.Generic.List<MasterScheduleData.MasterScheduleFile> { file });
                DuplicateTests.Items(form).OfType<ComboBox>().Single(c => c.Parent.Parent is DevExpress.XtraEditors.ComboBoxEdit).SelectedItem = file;
                EditButton(panel).PerformClick();
                Test(panel, DuplicateTests.Items(panel.treeList1).OfType<TreeView>().Single(), () => shown);
            }
            File.Delete(msf);
        }

        static DevExpress.XtraBars.BarButtonItem EditButton(MasterSchedulePanel Panel) => (DevExpress.XtraBars.BarButtonItem)typeof(MasterSchedulePanel).GetField("barButtonEdit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Panel);

        static void Send(Control c, int Msg, int W, int L) => typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { Message.Create(c.Handle, Msg, (IntPtr)W, (IntPtr)L) });

        /// <summary>A new name typed over the first step's, then a press and release on the second step's name, as the window system hands them on.</summary>
        static void RenameFirstStepAndClickTheSecond(DevExpress.XtraTreeList.TreeList Tree, TreeView Rows, string Name)
        {
            Tree.FocusedNode = Tree.Nodes[0];
            Tree.FocusedColumn = Tree.Columns["name"];
            Tree.ShowEditor();
            Tree.ActiveEditor.EditValue = Name;
            Send(Rows, 0x201, 1, (Rows.Nodes[1].Bounds.Y + 5) << 16 | Rows.Nodes[1].Bounds.X + 5);
            Send(Rows, 0x202, 0, (Rows.Nodes[1].Bounds.Y + 5) << 16 | Rows.Nodes[1].Bounds.X + 5);
        }

        [Fact]
        public void MasterScheduleWithAStepOfAnUnknownTypeLoadsItsOtherSteps()
        {
            string msf = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".msf");
            File.WriteAllText(msf, "<masterschedule><steps><step><type>Schedule</type><name>Charge</name><element>Charge</element><steptasks /></step>" +
                "<step><type>Rest</type><name>Wait</name></step>" +
                "<step><type>Schedule</type><name>Drive</name><element>Drive</element><steptasks /></step></steps></masterschedule>");
            var data = new MasterScheduleData(0);
            try { Assert.True(data.Load(msf)); }
            finally { File.Delete(msf); }
            Assert.Equal(new[] { "Charge", "Drive" }, data.Steps.Select(s => s.name));
        }

        /// <summary>A step name the schedule has (in other case) typed over the first step's, then a click on the second step:
        /// the message once, the editor stays open in its own cell, and Esc gives the old name back.</summary>
        [Fact]
        public void MasterScheduleKeepsARefusedStepNameInItsCellWhenAnotherStepIsClicked()
        {
            InMasterSchedule(new[] { "Charge", "Drive" }, (panel, rows, shown) =>
            {
                var tree = panel.treeList1;
                int was = shown();
                RenameFirstStepAndClickTheSecond(tree, rows, "drive");
                Assert.Equal(was + 1, shown());
                Assert.Same(tree.Nodes[0], tree.FocusedNode);
                Assert.Equal("name", tree.FocusedColumn.FieldName);
                Send(DuplicateTests.Items(tree.ActiveEditor).OfType<TextBox>().Single(), 0x100, (int)Keys.Escape, 0);
                Assert.Null(tree.ActiveEditor);
                Assert.Equal("Charge", tree.Nodes[0].GetDisplayText("name"));
            });
        }

        /// <summary>A step name the schedule has (in other case) typed over the first step's, then Enter: the message once, the
        /// editor stays open with the keyboard, and Esc gives the old name back.</summary>
        [Fact]
        public void MasterScheduleKeepsARefusedStepNameInItsEditorOnEnter()
        {
            InMasterSchedule(new[] { "Charge", "Drive" }, (panel, rows, shown) =>
            {
                var tree = panel.treeList1;
                tree.FocusedNode = tree.Nodes[0];
                tree.FocusedColumn = tree.Columns["name"];
                tree.ShowEditor();
                tree.ActiveEditor.EditValue = "drive";
                int was = shown();
                Send(DuplicateTests.Items(tree.ActiveEditor).OfType<TextBox>().Single(), 0x100, (int)Keys.Enter, 0);
                Assert.Equal(was + 1, shown());
                Assert.True(tree.ActiveEditor.ContainsFocus);
                Send(DuplicateTests.Items(tree.ActiveEditor).OfType<TextBox>().Single(), 0x100, (int)Keys.Escape, 0);
                Assert.Null(tree.ActiveEditor);
                Assert.Equal("Charge", tree.Nodes[0].GetDisplayText("name"));
            });
        }

        /// <summary>A new step name typed over the first step's, then a click on the second step: the name is posted and the keyboard is with the tree.</summary>
        [Fact]
        public void MasterScheduleLeavesTheKeyboardWithTheTreeWhenAnotherStepIsClicked()
        {
            InMasterSchedule(new[] { "Charge", "Drive" }, (panel, rows, shown) =>
            {
                RenameFirstStepAndClickTheSecond(panel.treeList1, rows, "Park");
                Assert.Equal("Park", panel.treeList1.Nodes[0].GetDisplayText("name"));
                Assert.True(rows.Focused);
            });
        }

        /// <summary>A step renamed, then Ctrl+Z while the second step's name editor has the keyboard: the name is undone and the
        /// keyboard is with the tree.</summary>
        [Fact]
        public void MasterScheduleLeavesTheKeyboardWithTheTreeWhenAnUndoTakesOutTheEditor()
        {
            InMasterSchedule(new[] { "Charge", "Drive" }, (panel, rows, shown) =>
            {
                var tree = panel.treeList1;
                // the schedule's own undo history, as SolutionBuilder's editor gives it (MasterSchedule.Load)
                AppInfo.DesignMode = true;
                ((MasterScheduleData)typeof(MasterSchedulePanel).GetField("_data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel)).UndoManager = new UndoManager();
                try
                {
                    RenameFirstStepAndClickTheSecond(tree, rows, "Park");
                    tree.ShowEditor();
                    Assert.True(tree.ActiveEditor.ContainsFocus);
                    ((DevExpress.XtraBars.BarButtonItem)typeof(MasterSchedulePanel).GetField("btnUndo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel)).PerformClick();   // as Ctrl+Z does
                    Assert.Equal("Charge", tree.Nodes[0].GetDisplayText("name"));
                    Assert.True(rows.Focused);
                }
                finally { AppInfo.DesignMode = false; }
            });
        }

        /// <summary>Key messages (WM_KEYDOWN or WM_KEYUP) for the keys in order, put to the control by the window system.</summary>
        static void Input(Control C, int Msg, params Keys[] Keys)
        {
            Assembly swf = typeof(Control).Assembly;
            Type msg = swf.GetType("System.Windows.Forms.MSG");
            FieldInfo message = msg.GetField("message", BindingFlags.Instance | BindingFlags.NonPublic);
            var queue = new System.Collections.Queue();
            foreach (Keys key in Keys)
            {
                object m = Activator.CreateInstance(msg);
                message.SetValue(m, Enum.ToObject(message.FieldType, Msg));
                msg.GetField("wParam", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m, (IntPtr)(int)key);
                queue.Enqueue(m);
            }
            swf.GetType("System.Windows.Forms.XplatUI").GetMethod("SendInput", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { C.Handle, queue });
        }

        /// <summary>A step renamed, then Ctrl+Z in the second step's name editor, in SolutionBuilder's editable panel: the name is
        /// undone and the second step, the focused one, is the only step selected.</summary>
        [Fact]
        public void MasterScheduleSelectsOnlyTheFocusedStepWhenCtrlZTakesOutTheEditor()
        {
            InMasterSchedule(new[] { "Charge", "Drive" }, (panel, rows, shown) =>
            {
                var tree = panel.treeList1;
                AppInfo.DesignMode = true;
                ((MasterScheduleData)typeof(MasterSchedulePanel).GetField("_data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel)).UndoManager = new UndoManager();
                panel.Editable = true;   // as MasterScheduleEditor sets it: the undo button and its shortcut
                try
                {
                    RenameFirstStepAndClickTheSecond(tree, rows, "Park");
                    tree.ShowEditor();
                    Input(DuplicateTests.Items(tree.ActiveEditor).OfType<TextBox>().Single(), 0x100, Keys.ControlKey, Keys.Z);
                    for (DateTime end = DateTime.Now.AddSeconds(10); tree.Nodes[0].GetDisplayText("name") != "Charge" && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
                    Input(rows, 0x101, Keys.Z, Keys.ControlKey);   // released where the keyboard now is
                    for (DateTime end = DateTime.Now.AddSeconds(10); Control.ModifierKeys != Keys.None && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
                    Assert.Equal("Charge", tree.Nodes[0].GetDisplayText("name"));
                    Assert.Equal(new[] { tree.Nodes[1] }, tree.Nodes.Where(tree.Selection.Contains));
                }
                finally { AppInfo.DesignMode = false; }
            });
        }

        /// <summary>Edit mode on shows the steps' check boxes at once, edit mode off hides them; a checked step stays checked.</summary>
        [Fact]
        public void MasterScheduleShowsItsCheckBoxesAsEditModeOpensAndHidesThemAsItEnds()
        {
            InMasterSchedule(new[] { "Charge" }, (panel, rows, shown) =>
            {
                ((IConsolePanel)panel).OnUpdateUI();   // as the Console's timer does
                Assert.True(rows.CheckBoxes);
                rows.Nodes[0].Checked = true;   // as a click on its box
                EditButton(panel).PerformClick();
                ((IConsolePanel)panel).OnUpdateUI();
                Assert.False(rows.CheckBoxes);
                Assert.True(panel.treeList1.Nodes[0].Checked);
            });
        }

        /// <summary>A checked step disabled from the menu is drawn struck out: across its name runs a dark line longer than
        /// half the name.</summary>
        [Fact]
        public void MasterScheduleDrawsADisabledStepStruckOut()
        {
            InMasterSchedule(new[] { "Charge", "Drive" }, (panel, rows, shown) =>
            {
                rows.Nodes[1].Checked = true;   // as a click on its box
                ((DevExpress.XtraBars.BarButtonItem)typeof(MasterSchedulePanel).GetField("menuEnable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel)).PerformClick();
                using (var bmp = new System.Drawing.Bitmap(rows.Width, rows.Height))
                {
                    rows.DrawToBitmap(bmp, new System.Drawing.Rectangle(System.Drawing.Point.Empty, rows.Size));
                    var b = rows.Nodes[1].Bounds;
                    int longest = 0;
                    for (int y = b.Top; y < b.Bottom - 1; y++)
                        for (int x = b.Left, run = 0; x < rows.ClientSize.Width; x++)
                            longest = Math.Max(longest, run = bmp.GetPixel(x, y).GetBrightness() < 0.75 ? run + 1 : 0);
                    Assert.True(longest > TextRenderer.MeasureText("Drive", rows.Font).Width / 2, "longest dark run " + longest);
                }
            });
        }

        /// <summary>A checked step disabled from the menu, once the rows were drawn: the repaint that follows, and no other,
        /// strikes out its Element cell on the screen as well as its name.</summary>
        [Fact]
        public void MasterScheduleRepaintsTheWholeRowOfADisabledStep()
        {
            InMasterSchedule(new[] { "Charge", "Drive" }, (panel, rows, shown) =>
            {
                bool drawn = false;
                rows.DrawNode += (s, e) => drawn |= e.Node == rows.Nodes[1];
                var until = DateTime.UtcNow.AddSeconds(20);
                while (!drawn && DateTime.UtcNow < until) Application.DoEvents();
                rows.Nodes[1].Checked = true;   // as a click on its box
                while (drawn && DateTime.UtcNow < until) { drawn = false; Application.DoEvents(); }   // till no paint of the step is pending
                ((DevExpress.XtraBars.BarButtonItem)typeof(MasterSchedulePanel).GetField("menuEnable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel)).PerformClick();
                while (!drawn && DateTime.UtcNow < until) Application.DoEvents();
                var b = rows.Nodes[1].Bounds;
                var r = rows.RectangleToScreen(new System.Drawing.Rectangle(b.Left, b.Top, rows.ClientSize.Width - b.Left, b.Height - 1));
                using (var shot = new System.Drawing.Bitmap(r.Width, r.Height))
                {
                    using (var g = System.Drawing.Graphics.FromImage(shot)) g.CopyFromScreen(r.Location, System.Drawing.Point.Empty, r.Size);
                    // the columns under a dark line longer than half the name, and the separate stretches they make
                    int half = TextRenderer.MeasureText("Drive", rows.Font).Width / 2, stretches = 0;
                    var struck = new bool[r.Width];
                    for (int y = 0; y < r.Height; y++)
                        for (int x = 0, run = 0; x < r.Width; x++)
                            if ((run = shot.GetPixel(x, y).GetBrightness() < 0.75 ? run + 1 : 0) > half) for (int i = x - run + 1; i <= x; i++) struck[i] = true;
                    for (int x = 0; x < r.Width; x++) if (struck[x] && (x == 0 || !struck[x - 1])) stretches++;
                    Assert.Equal(2, stretches);   // name and Element
                }
            });
        }

        /// <summary>While data_engine reports the schedule running at its second step (its master schedule channels), the
        /// panel draws that step's row as its CustomDrawNodeCell sets it: white text on blue.</summary>
        [Fact]
        public void MasterScheduleDrawsTheRunningStepWhiteOnBlue()
        {
            InRunnableMasterSchedule((panel, rows) =>
            {
                Env.Write("MasterScheduleStepNumber", 2);
                Env.Write("MasterScheduleStatus", 2);   // Running
                panel.OnUpdateUI();
                using (var bmp = new System.Drawing.Bitmap(rows.Width, rows.Height))
                {
                    rows.DrawToBitmap(bmp, new System.Drawing.Rectangle(System.Drawing.Point.Empty, rows.Size));
                    var b = rows.Nodes[1].Bounds;
                    int blue = 0, white = 0;
                    for (int y = b.Top; y < b.Bottom - 1; y++)
                        for (int x = b.Left; x < b.Right; x++)
                        {
                            var p = bmp.GetPixel(x, y);
                            if (p.B > 200 && p.R < 80 && p.G < 80) blue++;
                            else if (p.GetBrightness() > 0.9) white++;
                        }
                    Assert.True(blue > (b.Bottom - 1 - b.Top) * b.Width / 2 && white > 0, "blue " + blue + ", white " + white + " in " + b);
                }
            });
        }

        /// <summary>A step clicked, then data_engine reports the schedule running at another step: the panel turns the
        /// focused row's appearance off, so the clicked row is drawn as the others beside the running step's; idle again,
        /// it shows as focused.</summary>
        [Fact]
        public void MasterScheduleDrawsAClickedStepAsTheOthersWhileRunning()
        {
            InRunnableMasterSchedule((panel, rows) =>
            {
                var b = rows.Nodes[2].Bounds;
                Send(rows, 0x201, 1, (b.Y + 5) << 16 | b.X + 5);
                Send(rows, 0x202, 0, (b.Y + 5) << 16 | b.X + 5);
                Assert.Same(panel.treeList1.Nodes[2], panel.treeList1.FocusedNode);
                // the pixels of the clicked row in the tree's own back colour
                Func<int> plain = () =>
                {
                    using (var bmp = new System.Drawing.Bitmap(rows.Width, rows.Height))
                    {
                        rows.DrawToBitmap(bmp, new System.Drawing.Rectangle(System.Drawing.Point.Empty, rows.Size));
                        int n = 0;
                        for (int y = b.Top; y < b.Bottom - 1; y++)
                            for (int x = 0; x < rows.ClientSize.Width; x++) if (bmp.GetPixel(x, y).ToArgb() == rows.BackColor.ToArgb()) n++;
                        return n;
                    }
                };
                int half = (b.Bottom - 1 - b.Top) * rows.ClientSize.Width / 2;
                Env.Write("MasterScheduleStepNumber", 2);
                Env.Write("MasterScheduleStatus", 2);   // Running
                panel.OnUpdateUI();
                int running = plain();
                Env.Write("MasterScheduleStatus", 1);   // Loaded
                panel.OnUpdateUI();
                int idle = plain();
                Assert.True(running > half && idle < half, "plain pixels of " + 2 * half + " in the clicked row: " + running + " while running, " + idle + " idle");
            });
        }

        /// <summary>The Step Element column's right header edge dragged 54 px to the right, the columns filling the panel's width
        /// (auto width): the edge lands where the mouse let go, Step Name keeps its width and the columns on the right share the rest.</summary>
        [Fact]
        public void MasterSchedulesDraggedHeaderEdgeLandsWhereTheMouseLetGo()
        {
            InMasterSchedule(new[] { "Charge" }, (panel, rows, shown) =>
            {
                var cols = panel.treeList1.Columns.VisibleColumnsOrdered;
                var header = DuplicateTests.Items(panel.treeList1).Single(c => c.GetType().Name == "HeaderStrip");
                int name = cols[0].VisibleWidth, edge = name + cols[1].VisibleWidth;
                foreach (var (msg, w, x) in new[] { (0x200, 0, edge), (0x201, 1, edge), (0x200, 1, edge + 54), (0x202, 0, edge + 54) })
                    Send(header, msg, w, 5 << 16 | x);
                Assert.Equal(new[] { name, edge + 54, rows.ClientSize.Width }, new[] { cols[0].VisibleWidth, name + cols[1].VisibleWidth, cols.Sum(c => c.VisibleWidth) });
            });
        }

        /// <summary>A master schedule panel made small, as New Panel… makes it, then enlarged step by step: at every size the
        /// status bar shows its items in their order, none over another (the loop-progress box too).</summary>
        [Fact]
        public void MasterScheduleStatusBarKeepsItsItemsApartAsThePanelIsEnlarged()
        {
            InShownMasterSchedulePanel(150, (form, panel) =>
            {
                ((IConsolePanel)panel).OnUpdateUI();   // as the Console's timer does: the edit mode's status caption
                var bar = DuplicateTests.Items(panel).OfType<StatusStrip>().Single();
                for (int width = 150; width <= 900; width += 10)
                {
                    form.ClientSize = new System.Drawing.Size(width, 300);
                    int right = 0;
                    foreach (ToolStripItem item in bar.Items)
                    {
                        var shown = item is ToolStripControlHost host ? (host.Control.Visible ? host.Control.Bounds : System.Drawing.Rectangle.Empty)
                            : item.Placement == ToolStripItemPlacement.Main && item.Available ? item.Bounds : System.Drawing.Rectangle.Empty;
                        if (shown.IsEmpty) continue;
                        Assert.True(shown.Left >= right, "at " + width + ": " + (item.Text == "" ? item.GetType().Name : item.Text) + " at " + shown.Left + ", over the item before it up to " + right);
                        right = shown.Right;
                    }
                }
                Assert.True(bar.Items.OfType<ToolStripControlHost>().Single().Control.Visible);   // the loop box, last, where all fit
            });
        }

        /// <summary>A statistical box plot loads a fixed range of -5 .. 0 as it was saved.</summary>
        [Fact]
        public void StatisticalBoxPlotLoadsARangeEndingAtZero()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><MaximumValue>0</MaximumValue><MinimumValue>-5</MinimumValue></Properties>");
            using (Control panel = Create("Console.StatisticalBoxPlotPanel"))
            {
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                Assert.Equal("0", Write(panel).SelectSingleNode("MaximumValue").InnerText);
            }
        }

        /// <summary>A box plot's channel list holds 12: a 13th put in front of them is the one left out.</summary>
        [Fact]
        public void TwelveChannelsKeepThemselvesWhenOneIsInsertedInFront()
        {
            var channels = new ObservableCollectionEx<int>();
            for (int i = 0; i < 12; i++)
                channels.Add(i);
            channels.Insert(0, 99);
            Assert.Equal(Enumerable.Range(0, 12), channels);
        }

        static void RoundTrip(string TypeName)
        {
            // a panel may settle a default on the first read (a setting its solution does not offer), so
            // what a loaded panel writes must load into the same panel again
            using (Control first = Create(TypeName))
            using (Control second = Create(TypeName))
            using (Control third = Create(TypeName))
            {
                ((IXmlNodeSerialize)second).ReadWrite(true, Write(first));
                XmlElement saved = Write(second);
                ((IXmlNodeSerialize)third).ReadWrite(true, saved);
                Assert.Equal(saved.OuterXml, Write(third).OuterXml);
            }
        }

        /// <summary>A new channel list panel shows its order, name and value columns, which its designer takes from the resources.</summary>
        [Fact]
        public void FreshChannelListShowsItsColumns()
        {
            using (Control panel = Create("Console.Panels.ChannelListPanel"))
            {
                var grid = DuplicateTests.Items(panel).OfType<DevExpress.XtraGrid.GridControl>().Single();
                Assert.Equal(new[] { "Order", "Name", "Value" }, ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).VisibleColumns.Select(c => c.Caption));
            }
        }

        /// <summary>A new device monitor shows its eight columns in the designer's order, a row for the system and each
        /// device module of the solution (samples/modules/Pump), and empty fault info boxes and spacers.</summary>
        [Fact]
        public void FreshDeviceMonitorShowsItsColumnsAndModules()
        {
            WithPumpModule(dir =>
            {
                using (Control panel = Create("Console.Panels.DeviceMonitorPanel"))
                {
                    var items = DuplicateTests.Items(panel).ToList();
                    var grid = items.OfType<DevExpress.XtraGrid.GridControl>().Single();
                    Assert.Equal(new[] { "Module ID", "Module Name", "Enable", "Display", "Connection", "Busy", "Fault", "Reset" },
                        ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).VisibleColumns.Select(c => c.Caption));
                    Assert.Equal(new[] { "Sys System", "PMP Pump" }, ((System.Data.DataTable)grid.DataSource).Rows.Cast<System.Data.DataRow>().Select(r => r[0] + " " + r[1]));
                    Assert.Equal(new[] { "", "", "", "", "" }, new[] { "textInfo", "textMID", "textAction", "labelControl1", "labelControl2" }.Select(n => items.Single(c => c.Name == n).Text));
                }
            });
        }

        /// <summary>Body with a solution of the sample device module (samples/modules/Pump) as SUPPORTDIR.</summary>
        static void WithPumpModule(Action<string> Body)
        {
            string dir = Path.Combine(Path.GetTempPath(), "devmon-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Modules", "Device", "Pump"));
            File.Copy(Path.Combine(Env.Root, "samples/modules/Pump/module.xml"), Path.Combine(dir, "Modules", "Device", "Pump", "module.xml"));
            Environment.SetEnvironmentVariable("SUPPORTDIR", dir);
            try { Body(dir); }
            finally
            {
                Environment.SetEnvironmentVariable("SUPPORTDIR", null);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>The grid of a device monitor shown in Form, and the index of its column Caption.</summary>
        static DataGridView ShowDeviceMonitor(Form Form, string Caption, out int Column)
        {
            var panel = Create("Console.Panels.DeviceMonitorPanel");
            panel.Dock = DockStyle.Fill;
            Form.Controls.Add(panel);
            Form.Show();
            Application.DoEvents();
            var dgv = DuplicateTests.Items(panel).OfType<DataGridView>().Single();
            Column = dgv.Columns.Cast<DataGridViewColumn>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).Caption == Caption).Index;
            return dgv;
        }

        /// <summary>A click on a module row's Reset button, at the mouse as the window system hands it on, sends that
        /// module's fault reset sequence to the data engine.</summary>
        [Fact]
        public void DeviceMonitorResetButtonResetsItsRowsModule()
        {
            WithPumpModule(dir =>
            {
                using (var form = new Form { ClientSize = new System.Drawing.Size(1000, 300) })
                {
                    var dgv = ShowDeviceMonitor(form, "Reset", out int col);
                    var cell = dgv.GetCellDisplayRectangle(col, 1, false);
                    var at = new System.Drawing.Point(cell.Right - 8, cell.Top + cell.Height / 2);
                    string slot = Mailbox.SlotPath("Data_Engine");
                    Directory.CreateDirectory(slot);
                    var before = Directory.GetFiles(slot, "*.msg");
                    Cursor.Position = dgv.PointToScreen(at);
                    foreach (int msg in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP
                        typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dgv, new object[] { Message.Create(dgv.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)(at.Y << 16 | at.X)) });
                    Assert.Equal(new[] { "Sequence Start PMPResetFaults" }, Directory.GetFiles(slot, "*.msg").Except(before).Select(File.ReadAllText));
                }
            });
        }

        /// <summary>A row's Display button is drawn disabled (no dark glyph) while the module's display file is missing,
        /// and enabled when it is there.</summary>
        [Fact]
        public void DeviceMonitorDrawsTheDisplayButtonOfAMissingFileDisabled()
        {
            WithPumpModule(dir =>
            {
                Directory.CreateDirectory(Path.Combine(dir, "EXECUTE", "CUSTOM"));
                File.WriteAllText(Path.Combine(dir, "EXECUTE", "CUSTOM", "Pump"), "");
                using (var form = new Form { ClientSize = new System.Drawing.Size(1000, 300) })
                using (var bmp = new System.Drawing.Bitmap(1000, 300))
                {
                    var dgv = ShowDeviceMonitor(form, "Display", out int col);
                    dgv.DrawToBitmap(bmp, new System.Drawing.Rectangle(System.Drawing.Point.Empty, dgv.Size));
                    Func<int, int> dark = row =>
                    {
                        var r = dgv.GetCellDisplayRectangle(col, row, false);
                        int n = 0;
                        for (int x = r.Right - 16; x < r.Right - 2; x++)
                            for (int y = r.Top + 2; y < r.Bottom - 2; y++)
                                if (bmp.GetPixel(x, y).GetBrightness() < 0.3) n++;
                        return n;
                    };
                    Assert.Equal(0, dark(0));
                    Assert.NotEqual(0, dark(1));
                }
            });
        }

        /// <summary>The items of a panel's menu, which the layout's panel menu takes in, carry their captions.</summary>
        [Fact]
        public void PanelMenuItemsHaveTheirCaptions()
        {
            using (Control panel = Create("Console.Panels.ChannelListPanel"))
            {
                var captions = ((IConsolePanel)panel).Actions.ItemLinks.Select(l => l.Caption).ToList();
                Assert.Contains("Add Channels", captions);
                Assert.DoesNotContain("", captions);
            }
        }

        /// <summary>The panels of the sample layout keep their channels through a write and a read.</summary>
        [Fact]
        public void SampleLayoutPanelsKeepTheirChannels()
        {
            var doc = new XmlDocument();
            doc.Load(Env.Sample);
            foreach (XmlNode p in doc.SelectNodes("Layout/Panels/Panel"))
            {
                using (Control panel = (Control)Activator.CreateInstance(PanelItem.GetPanelType(p.SelectSingleNode("Type").InnerText)))
                {
                    ((IXmlNodeSerialize)panel).ReadWrite(true, p.SelectSingleNode("Properties"));
                    string xml = Write(panel).OuterXml;
                    foreach (XmlNode ch in p.SelectNodes("Properties//Channel[text()] | Properties//CH | Properties//CurrentValue"))
                        Assert.Contains(">" + ch.InnerText + "<", xml);
                }
            }
        }

        /// <summary>A chart panel plots the value its channel holds in the RDB and shows it in its title.</summary>
        [Fact]
        public void SimpleChartPanelPlotsTheChannelValue()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><ChartChannel>Torque</ChartChannel><ShowChannelValue>True</ShowChannelValue></Properties>");
            using (var form = new Form())
            {
                var panel = Create("Console.SimpleChartPanel");
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                form.Controls.Add(panel);
                form.Show();
                Env.Write("Torque", 123.4);
                RealtimeValue.SharedDoubleReader.ReadMany();
                ((IConsolePanel)panel).OnUpdateData();
                ((IConsolePanel)panel).OnUpdateUI();
                var chart = DuplicateTests.Items(panel).OfType<Arction.WinForms.Charting.LightningChartUltimate>().Single();
                Assert.Contains("123.4", chart.Title.Text);
                Assert.Equal(123.4, chart.ViewXY.AreaSeries[0].Points.Last().Y, 3);
            }
        }

        /// <summary>A bar panel lights the segments up to its channel's value on the panel's scale and shows the value.</summary>
        [Fact]
        public void SimpleBarPanelLightsSegmentsUpToTheChannelValue()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Channel>Torque</Channel><Scaling>Fixed</Scaling><ScaleMin>0</ScaleMin><ScaleMax>100</ScaleMax></Properties>");
            using (var form = new Form())
            {
                var panel = Create("Console.SimpleBarPanel");
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                form.Controls.Add(panel);
                form.Show();
                Env.Write("Torque", 50);
                RealtimeValue.SharedDoubleReader.ReadMany();
                ((IConsolePanel)panel).OnUpdateData();
                ((IConsolePanel)panel).OnUpdateUI();
                var view = DuplicateTests.Items(panel).OfType<Arction.WinForms.Charting.LightningChartUltimate>().Single().ViewXY;
                Assert.StartsWith("50", view.Annotations[0].Text);
                var lit = view.PolygonSeries.Select(p => p.Fill.Color).ToList();
                int n = lit.Count(c => c == lit[0]);
                Assert.InRange(n, lit.Count * 4 / 10, lit.Count * 6 / 10);
            }
        }

        /// <summary>A messages panel fills its page, copies the notices of the Softpanel queue into its grid and counts them by type.</summary>
        [Fact]
        public void MessagesPanelListsAndCountsNotices()
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(800, 400) })
            {
                var panel = Create("Console.Panels.MessagesPanel");
                panel.Dock = DockStyle.Fill;
                form.Controls.Add(panel);
                form.Show();
                int id = MessageQueues.Softpanel.LastID;
                MessageQueues.Softpanel.Add(new SoftpanelMsg(SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING, "test", "Coolant low") { _id = id + 1 });
                MessageQueues.Softpanel.Add(new SoftpanelMsg(SoftpanelMsg.MSG_TYPE.MSG_TYPE_OTHER, "test", "Started") { _id = id + 2 });
                ((IConsolePanel)panel).OnUpdateData();
                Application.DoEvents();
                var items = DuplicateTests.Items(panel).ToList();
                var table = items.Single(c => c.Name == "tableLayoutPanelSys");
                Assert.Equal(table.Parent.ClientSize, table.Size);
                Assert.Contains(items, c => c.Text == "Warnings (1)");
                Assert.Contains(items, c => c.Text == "Other (1)");
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)((DevExpress.XtraGrid.GridControl)items.Single(c => c.Name == "gridControlSys")).MainView;
                Assert.Equal(new[] { "Coolant low", "Started" }, Enumerable.Range(0, view.RowCount).Select(h => view.GetRowCellValue(h, "displaymsg")));
            }
        }

        /// <summary>The messages panel's Errors button hides the error notices while it is down and shows them again as it comes up.</summary>
        [Fact]
        public void MessagesPanelErrorsButtonHidesTheErrorsAndShowsThemAgain()
        {
            var E = SoftpanelMsg.MSG_TYPE.MSG_TYPE_ERROR;
            WithNotices((panel, view, cells) =>
            {
                var errors = (Button)DuplicateTests.Items(panel).Single(c => c.Name == "checkButtonSysErrors");
                Func<object[]> shown = () => Enumerable.Range(0, view.RowCount).Select(h => view.GetRowCellValue(h, "displaymsg")).ToArray();
                errors.PerformClick();
                Assert.Equal(new[] { "Coolant low" }, shown());
                errors.PerformClick();
                Assert.Equal(new[] { "Overheat", "Coolant low", "Pump fault" }, shown());
            }, (E, "Overheat"), (SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING, "Coolant low"), (E, "Pump fault"));
        }

        /// <summary>A messages panel of forty notices, its Errors button down, up (the newest notice focused, in view) and down again,
        /// which leaves the first three: they are drawn, the first at the top.</summary>
        [Fact]
        public void MessagesPanelShowsTheFirstNoticeWhenTheErrorsButtonLeavesFewerThanFill()
        {
            WithNotices((panel, view, cells) =>
            {
                var errors = (Button)DuplicateTests.Items(panel).Single(c => c.Name == "checkButtonSysErrors");
                Func<int> top = () => cells.HitTest(5, cells.ColumnHeadersHeight + 3).RowIndex;
                errors.PerformClick();
                errors.PerformClick();
                Application.DoEvents();
                Assert.True(top() > 0);
                errors.PerformClick();
                Application.DoEvents();
                Assert.Equal(3, view.RowCount);
                Assert.Equal(0, top());
            }, Enumerable.Range(1, 40).Select(i => (i <= 3 ? SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING : SoftpanelMsg.MSG_TYPE.MSG_TYPE_ERROR, "N" + i)).ToArray());
        }

        /// <summary>A channel list panel of Pump and DspStatus (or of Channels), shown in the form.</summary>
        static Control ShowChannelList(Form form, params string[] Channels)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><ChannelLists><ChannelList><Label>Out</Label><Type>USER</Type><CHs>" + string.Concat((Channels.Length > 0 ? Channels : new[] { "Pump", "DspStatus" }).Select(c => "<CH>" + c + "</CH>")) + "</CHs></ChannelList></ChannelLists></Properties>");
            var panel = Create("Console.Panels.ChannelListPanel");
            ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            form.Show();
            return panel;
        }

        /// <summary>A channel list row chosen in its grid stays chosen through the panel's updates, and a number typed on
        /// its value (Enter) is written to the channel.</summary>
        [Fact]
        public void ChannelListRowChosenAndValueTyped()
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(400, 300) })
            {
                var panel = ShowChannelList(form);
                var grid = DuplicateTests.Items(panel).OfType<DevExpress.XtraGrid.GridControl>().Single();
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
                // the list's tab strip above the grid is no taller than its tab headers
                var tabs = DuplicateTests.Items(panel).OfType<DevExpress.XtraTab.XtraTabControl>().Single();
                Assert.InRange(grid.Top - tabs.Top, 0, tabs.GetTabRect(0).Bottom + 8);
                var cells = DuplicateTests.Items(panel).OfType<DataGridView>().Single();
                cells.Focus();
                // the user's click on the second row's value
                cells.CurrentCell = cells[cells.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Value").Index, 1];
                ((IConsolePanel)panel).OnUpdateUI();
                Assert.Equal(new[] { 1 }, view.GetSelectedRows());
                Assert.Equal("DspStatus", ((Console.Panels.Record)view.GetFocusedRow()).Name);
                Key(cells, "OnKeyPress", new KeyPressEventArgs('1'));
                ((DevExpress.XtraEditors.TextEdit)view.ActiveEditor).SelectedText = "2";
                Key(cells, "ProcessDialogKey", Keys.Enter);
                Assert.Equal(12, Env.Read("DspStatus"));
                Assert.Equal(1, view.FocusedRowHandle);
            }
        }

        /// <summary>A right-click on a channel list row other than the one chosen chooses it, so the menu's Remove takes it.</summary>
        [Fact]
        public void ChannelListRemoveTakesTheRowRightClicked()
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(400, 300) })
            {
                var panel = ShowChannelList(form);
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)DuplicateTests.Items(panel).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
                var cells = DuplicateTests.Items(panel).OfType<DataGridView>().Single();
                cells.CurrentCell = cells[0, 0];
                var r = cells.GetCellDisplayRectangle(0, 1, false);
                Key(cells, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, r.X + 2, r.Y + 2, 0));
                var remove = (DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuActionRemoveChannels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
                remove.PerformClick();
                Assert.Equal("Pump", ((Console.Panels.Record)view.GetRow(0)).Name);
                Assert.Equal(1, view.RowCount);
            }
        }

        /// <summary>Keys, a modifier first, pressed together, Act done while they are down, and the keys let go, as the window
        /// system hands them on.</summary>
        static void Held(Control C, Keys[] Keys, Action Act = null)
        {
            Input(C, 0x100, Keys);
            for (DateTime end = DateTime.Now.AddSeconds(10); Control.ModifierKeys == System.Windows.Forms.Keys.None && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
            Act?.Invoke();
            Input(C, 0x101, Keys.Reverse().ToArray());
            for (DateTime end = DateTime.Now.AddSeconds(10); Control.ModifierKeys != System.Windows.Forms.Keys.None && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
        }

        /// <summary>A press and release of the left button on a row of Cells, as the window system hands them on.</summary>
        static void ClickRow(DataGridView Cells, int Row)
        {
            var r = Cells.GetCellDisplayRectangle(Cells.Columns.Cast<DataGridViewColumn>().Last(c => c.Visible).Index, Row, false);
            Send(Cells, 0x201, 1, (r.Y + 3) << 16 | r.X + 3);
            Send(Cells, 0x202, 0, (r.Y + 3) << 16 | r.X + 3);
        }

        /// <summary>A channel list of four channels: a Ctrl+click adds a row to the one clicked, Shift+Down adds the next row
        /// to the one clicked, and the menu's Copy takes the rows chosen.</summary>
        [Fact]
        public void ChannelListCopiesTheRowsCtrlClickedAndShiftDownAdded()
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(400, 300) })
            {
                var panel = ShowChannelList(form, "Speed", "Torque", "CoolantTemp", "Pump");
                Application.DoEvents();
                var cells = DuplicateTests.Items(panel).OfType<DataGridView>().Single();
                var copy = (DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuActionCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
                cells.Focus();
                ClickRow(cells, 0);
                Held(cells, new[] { Keys.ControlKey }, () => ClickRow(cells, 2));
                copy.PerformClick();
                Assert.Equal("Speed\nCoolantTemp", Clipboard.GetText());
                ClickRow(cells, 1);
                Held(cells, new[] { Keys.ShiftKey, Keys.Down });
                copy.PerformClick();
                Assert.Equal("Torque\nCoolantTemp", Clipboard.GetText());
            }
        }

        /// <summary>A channel list of four channels, the first to the third (Speed, Torque, CoolantTemp) chosen by a click and a
        /// Shift+click: those channels stay chosen and drawn chosen, as its view gives them, after the panel's refresh and after a
        /// click on the Label header sorts the rows by name, and the menu's Copy takes them.</summary>
        [Fact]
        public void ChannelListDrawsTheRowsChosenAfterItsRefreshAndASort()
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(400, 300) })
            {
                var panel = ShowChannelList(form, "Speed", "Torque", "CoolantTemp", "Pump");
                Application.DoEvents();
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)DuplicateTests.Items(panel).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
                var cells = DuplicateTests.Items(panel).OfType<DataGridView>().Single();
                Func<int[]> drawn = () => Enumerable.Range(0, cells.RowCount).Where(i => cells.Rows[i].Selected).ToArray();
                cells.Focus();
                ClickRow(cells, 0);
                Held(cells, new[] { Keys.ShiftKey }, () => ClickRow(cells, 2));
                ((IConsolePanel)panel).OnUpdateUI();
                Assert.Equal(new[] { 0, 1, 2 }, view.GetSelectedRows());
                Assert.Equal(new[] { 0, 1, 2 }, drawn());
                var h = cells.GetCellDisplayRectangle(cells.Columns.Cast<DataGridViewColumn>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == "Label").Index, -1, true);
                Send(cells, 0x201, 1, (h.Y + 3) << 16 | h.X + 5);
                Send(cells, 0x202, 0, (h.Y + 3) << 16 | h.X + 5);
                Assert.Equal("CoolantTemp", ((Console.Panels.Record)view.GetRow(0)).Name);
                Assert.Equal(new[] { "CoolantTemp", "Speed", "Torque" }, drawn().Select(r => ((Console.Panels.Record)view.GetRow(r)).Name));
                Assert.Equal(view.GetSelectedRows(), drawn());
                ((DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuActionCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
                Assert.Equal("CoolantTemp\nSpeed\nTorque", Clipboard.GetText());
            }
        }

        /// <summary>In a messages panel of five notices, the second to the fourth chosen, a right-click on the third and
        /// the menu's Remove: the three are removed.</summary>
        [Fact]
        public void MessagesPanelRemovesTheRowsChosenWhenOneOfThemIsRightClicked()
        {
            WithNotices((panel, view, cells) =>
            {
                ClickRow(cells, 1);
                Held(cells, new[] { Keys.ShiftKey }, () => ClickRow(cells, 3));
                var r = cells.GetCellDisplayRectangle(1, 2, false);
                Send(cells, 0x204, 2, (r.Y + 3) << 16 | r.X + 3);
                Send(cells, 0x205, 0, (r.Y + 3) << 16 | r.X + 3);
                ((DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuActionRemove", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
                Assert.Equal(new[] { "N1", "N5" }, Enumerable.Range(0, view.RowCount).Select(h => view.GetRowCellValue(h, "displaymsg")));
            });
        }

        /// <summary>In a messages panel of five notices shown newest first (its New Message Order), N4 and N2 (focused) chosen
        /// and removed: the focus goes to N1, the row shown next after N2, and N1 alone is chosen.</summary>
        [Fact]
        public void MessagesPanelFocusesTheRowShownNextAfterARemoveInASortedList()
        {
            WithNotices((panel, view, cells) =>
            {
                var order = panel.GetType().GetProperty("NewMessageOrder");
                order.SetValue(panel, Enum.Parse(order.PropertyType, "NewPrepend"));
                ClickRow(cells, 1);
                Held(cells, new[] { Keys.ControlKey }, () => ClickRow(cells, 3));
                ((DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuActionRemove", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
                Assert.Equal(new[] { "N5", "N3", "N1" }, Enumerable.Range(0, view.RowCount).Select(r => view.GetRowCellValue(r, "displaymsg")));
                Assert.Equal("N1", view.GetRowCellValue(view.FocusedRowHandle, "displaymsg"));
                Assert.Equal(new[] { view.FocusedRowHandle }, view.GetSelectedRows());
            });
        }

        /// <summary>A messages panel, whose list the program makes unsortable (the panel's New Message Order keeps its order): a
        /// right-click on the message column's header opens the column menu with Best Fit and no sort item.</summary>
        [Fact]
        public void MessagesPanelColumnMenuOffersNoSortingTheListForbids()
        {
            WithNotices((panel, view, cells) =>
            {
                DevExpress.Utils.Menu.DXPopupMenu menu = null;
                view.PopupMenuShowing += (s, e) => menu = e.Menu;
                var h = cells.GetCellDisplayRectangle(cells.Columns.Cast<DataGridViewColumn>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == "displaymsg").Index, -1, true);
                Send(cells, 0x204, 2, (h.Y + 3) << 16 | h.X + 5);
                Send(cells, 0x205, 0, (h.Y + 3) << 16 | h.X + 5);
                Assert.Equal(new[] { "Best Fit", "Best Fit (all columns)" }, menu?.Items.Select(i => i.Caption));
            });
        }

        /// <summary>In a messages panel of five notices, a click on the second, Shift+Down twice and Shift+Up: the range shrinks
        /// back to the second and the third, and the menu's Remove takes those two.</summary>
        [Fact]
        public void MessagesPanelShiftUpShrinksTheRangeShiftDownGrew()
        {
            WithNotices((panel, view, cells) =>
            {
                ClickRow(cells, 1);
                Held(cells, new[] { Keys.ShiftKey, Keys.Down, Keys.Down, Keys.Up });
                ((DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuActionRemove", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
                Assert.Equal(new[] { "N1", "N4", "N5" }, Enumerable.Range(0, view.RowCount).Select(h => view.GetRowCellValue(h, "displaymsg")));
            });
        }

        /// <summary>In a messages panel of eleven notices, N4, N7 and N9 removed (N10 focused), the Sys Id header's edge dragged far
        /// right and the panel's refresh (which turns its column auto width off): N10 stays focused, the grid's current row.</summary>
        [Fact]
        public void MessagesPanelKeepsTheFocusedRowThroughAHeaderEdgeDrag()
        {
            WithNotices((panel, view, cells) =>
            {
                ((IConsolePanel)panel).OnUpdateUI();
                ClickRow(cells, 3);
                Held(cells, new[] { Keys.ControlKey }, () => { ClickRow(cells, 6); ClickRow(cells, 8); });
                ((DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuActionRemove", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
                Assert.StartsWith("N10 ", (string)view.GetRowCellValue(view.FocusedRowHandle, "displaymsg"));
                var r = cells.GetCellDisplayRectangle(0, -1, false);
                foreach (var (on, x) in new[] { ("OnMouseMove", r.Right - 1), ("OnMouseDown", r.Right - 1), ("OnMouseMove", r.Left + 699), ("OnMouseUp", r.Left + 699) })
                    Key(cells, on, new MouseEventArgs(on == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, x, r.Top + 5, 0));
                ((IConsolePanel)panel).OnUpdateUI();
                ((IConsolePanel)panel).OnUpdateUI();
                Assert.StartsWith("N10 ", (string)view.GetRowCellValue(view.FocusedRowHandle, "displaymsg"));
                Assert.Equal(view.FocusedRowHandle, cells.CurrentCellAddress.Y);
            }, Enumerable.Range(1, 11).Select(i => (SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING, "N" + i + " from the bench")).ToArray());
        }

        /// <summary>A messages panel of ten notices, whose columns fill its grid (Sys Id and Sys Msg sharing what the FixedWidth Sys
        /// Type, Sys Time and Sys Source leave): the Sys Type|Sys Time header edge dragged 60 px to the right, and the panel's refresh
        /// (which then turns its column auto width off and best-fits Sys Msg): the edge stays where the mouse let go, Sys Id, left of
        /// it, keeping its width, and the columns stay within the grid.</summary>
        [Fact]
        public void MessagesPanelLeavesADraggedFixedWidthHeaderEdgeWhereTheMouseLetGo()
        {
            WithNotices((panel, view, cells) =>
            {
                ((IConsolePanel)panel).OnUpdateUI();
                ((IConsolePanel)panel).OnUpdateUI();
                Assert.True(view.Columns["MsgIcon"].OptionsColumn.FixedWidth);
                int id = cells.Columns[0].Width;
                var r = cells.GetCellDisplayRectangle(1, -1, false);
                foreach (var (on, x) in new[] { ("OnMouseMove", r.Right - 1), ("OnMouseDown", r.Right - 1), ("OnMouseMove", r.Right + 59), ("OnMouseUp", r.Right + 59) })
                    Key(cells, on, new MouseEventArgs(on == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, x, r.Top + 5, 0));
                ((IConsolePanel)panel).OnUpdateUI();
                Assert.Equal(new[] { id, r.Right + 60 }, new[] { cells.Columns[0].Width, cells.GetCellDisplayRectangle(1, -1, false).Right });
                Assert.True(cells.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width) <= cells.ClientSize.Width - cells.RowHeadersWidth);
            }, Enumerable.Range(1, 10).Select(i => (SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING, "N" + i + " from the bench")).ToArray());
        }

        /// <summary>A messages panel of ten notices, whose columns fill its grid: Best Fit (all columns) leaves the FixedWidth Sys
        /// Type, Sys Time and Sys Source at their widths.</summary>
        [Fact]
        public void MessagesPanelBestFitOfAllColumnsLeavesItsFixedWidthColumnsWidths()
        {
            WithNotices((panel, view, cells) =>
            {
                ((IConsolePanel)panel).OnUpdateUI();
                ((IConsolePanel)panel).OnUpdateUI();
                Func<int[]> fixedWidths = () => cells.Columns.Cast<DataGridViewColumn>().Where(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).OptionsColumn.FixedWidth).Select(c => c.Width).ToArray();
                var given = fixedWidths();
                Assert.Equal(3, given.Length);
                view.BestFitColumns();
                Assert.Equal(given, fixedWidths());
            }, Enumerable.Range(1, 10).Select(i => (SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING, "N" + i + " from the bench")).ToArray());
        }

        /// <summary>In a messages panel of warnings and errors, an error and two warnings chosen (a click and two Ctrl+clicks) and the
        /// Errors button pressed (errors hidden): the two warnings are drawn chosen, as the view gives them; a right-click on one and
        /// the menu's Remove removes those two alone, and then the focused row alone (no row that slid into their places) is drawn
        /// chosen.</summary>
        [Fact]
        public void MessagesPanelKeepsTheRowsChosenThroughTheErrorsFilterAndRemove()
        {
            var E = SoftpanelMsg.MSG_TYPE.MSG_TYPE_ERROR;
            var W = SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING;
            WithNotices((panel, view, cells) =>
            {
                Func<int[]> drawn = () => Enumerable.Range(0, cells.RowCount).Where(i => cells.Rows[i].Selected).ToArray();
                Func<int[], object[]> texts = rows => rows.Select(h => view.GetRowCellValue(h, "displaymsg")).ToArray();
                ClickRow(cells, 1);
                Held(cells, new[] { Keys.ControlKey }, () => ClickRow(cells, 2));
                Held(cells, new[] { Keys.ControlKey }, () => ClickRow(cells, 6));
                ((Button)DuplicateTests.Items(panel).Single(c => c.Name == "checkButtonSysErrors")).PerformClick();
                Assert.Equal(new[] { "N3", "N7" }, texts(drawn()));
                Assert.Equal(view.GetSelectedRows(), drawn());
                var r = cells.GetCellDisplayRectangle(1, 1, false);
                Send(cells, 0x204, 2, (r.Y + 3) << 16 | r.X + 3);
                Send(cells, 0x205, 0, (r.Y + 3) << 16 | r.X + 3);
                ((DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuActionRemove", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
                Assert.Equal(new[] { "N1", "N4", "N5", "N6" }, texts(Enumerable.Range(0, view.RowCount).ToArray()));
                Assert.Equal(new[] { view.FocusedRowHandle }, view.GetSelectedRows());
                Assert.Equal(view.GetSelectedRows(), drawn());
            }, (W, "N1"), (E, "E2"), (W, "N3"), (W, "N4"), (W, "N5"), (W, "N6"), (W, "N7"));
        }

        /// <summary>Body with a messages panel, shown in a form, listing the Notices (by default the warnings N1 to N5), its view and its cell grid.</summary>
        static void WithNotices(Action<Control, DevExpress.XtraGrid.Views.Grid.GridView, DataGridView> Body, params (SoftpanelMsg.MSG_TYPE Type, string Text)[] Notices)
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(800, 400) })
            {
                var panel = Create("Console.Panels.MessagesPanel");
                panel.Dock = DockStyle.Fill;
                form.Controls.Add(panel);
                form.Show();
                // the process's queue holds these alone, and nothing of theirs is left to other tests
                MessageQueues.Softpanel.Clear();
                int id = MessageQueues.Softpanel.LastID;
                if (Notices.Length == 0) Notices = Enumerable.Range(1, 5).Select(i => (SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING, "N" + i)).ToArray();
                for (int i = 0; i < Notices.Length; i++)
                    MessageQueues.Softpanel.Add(new SoftpanelMsg(Notices[i].Type, "test", Notices[i].Text) { _id = id + i + 1 });
                try
                {
                    ((IConsolePanel)panel).OnUpdateData();
                    Application.DoEvents();
                    var grid = DuplicateTests.Items(panel).OfType<DevExpress.XtraGrid.GridControl>().Single(g => g.Name == "gridControlSys");
                    var cells = grid.Controls.OfType<DataGridView>().Single();
                    cells.Focus();
                    Body(panel, (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView, cells);
                }
                finally { MessageQueues.Softpanel.Clear(); }
            }
        }

        /// <summary>The set value dialog of an output channel shows its name, slider, note and value rows one under
        /// another inside it, and writes the value typed when Enter is pressed.</summary>
        [Fact]
        public void SetValueDialogWritesTheValueTyped()
        {
            using (var dlg = new SetValueDlg("DspStatus", "F0", "", false, RealtimeValue.UNIT_SYSTEM_TYPE.AUTO, ""))
            {
                dlg.Show();
                Application.DoEvents();
                var parts = new[] { "labelName", "trackBarControl1", "labelWarning", "tableLayoutPanel1" }.Select(n => DuplicateTests.Items(dlg).Single(c => c.Name == n)).ToList();
                for (int i = 0; i < parts.Count; i++)
                {
                    Assert.True(parts[i].Parent.ClientRectangle.Contains(parts[i].Bounds), parts[i].Name);
                    if (i > 0) Assert.True(parts[i - 1].Bottom <= parts[i].Top, parts[i].Name);
                }
                // the user types the value and presses Enter
                var box = DuplicateTests.Items(dlg).OfType<DevExpress.XtraEditors.TextBoxMaskBox>().Single();
                box.Focus();
                box.Text = "7";
                Key(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal(7, Env.Read("DspStatus"));
            }
        }

        /// <summary>The set value dialog of a long string channel shows the string the channel holds.</summary>
        [Fact]
        public void SetValueDialogShowsTheLongStringTheChannelHolds()
        {
            Assert.Equal(0, RDB.RDBGetHandleWriteStr("vsSysProjectFolder", "Projects/Cell4"));
            using (var dlg = new SetValueDlg("vsSysProjectFolder", "", "", false, RealtimeValue.UNIT_SYSTEM_TYPE.AUTO, ""))
                Assert.Equal("Projects/Cell4", DuplicateTests.Items(dlg).Single(c => c.Name == "valueNew").Text);
        }

        /// <summary>Automation sets the value of a channel tile edited in place: that value is written to the channel.</summary>
        [Fact]
        public void ChannelTileWritesTheValueAutomationSets()
        {
            using (var panel = new Console.Panels.SimpleChannelPanel())
            {
                var item = DuplicateTests.Items(panel).OfType<Console.Panels.Components.ChannelTableItem>().Single();
                item.Channel = "DspStatus";
                item.EditType = Console.Panels.Components.ChannelTableItem.EDIT_TYPE.INPLACE;
                Env.Write("DspStatus", 1);
                item.DisplayedValue = "5";
                Assert.Equal(5, Env.Read("DspStatus"));
            }
        }

        /// <summary>An older channel list layout that allows setting values opens editing them in the set value dialog.</summary>
        [Fact]
        public void OlderChannelListLayoutAllowingSetValueEditsInTheDialog()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><AllowSetValue>true</AllowSetValue></Properties>");
            using (var panel = new Console.Panels.ChannelListPanel())
            {
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                Assert.Equal(Console.Panels.ChannelListPanel.CHANNEL_EDIT_TYPE.Popup, panel.EditType);
            }
        }

        /// <summary>Removing the separators of groups 1 and 2 of a channel list keeps the third, which becomes group 1.</summary>
        [Fact]
        public void ChannelListRemovingTwoSeparatorsKeepsTheThird()
        {
            var list = new Console.Panels.ChannelList("Out");
            list.AddSeparator(0, "A");
            list.AddSeparator(1, "B");
            list.AddSeparator(2, "C");
            list.RemoveSeparators(new System.Collections.Generic.List<int> { 1, 2 });
            Assert.Equal("C", list.LookupSeparator(1)?.Name);
            Assert.Null(list.LookupSeparator(2));
        }

        /// <summary>A data log panel shows the file given to it in a grid under its buttons, inside the panel, its values
        /// drawn in the cells; Refresh stays hidden while no data-reduction service says it can restart the file.</summary>
        [Fact]
        public void DataLogPanelShowsTheFileUnderItsButtons()
        {
            string file = Path.Combine(Path.GetTempPath(), "datalog-" + Guid.NewGuid().ToString("N") + ".dat");
            File.WriteAllText(file, "Test\tWarmup\nTime\tSpeed\tTorque\tCoolantTemp\tChannel Name\n0.0\t800\t10.5\t40.1\tDATA\n0.5\t1200\t25.0\t41.0\tDATA\n");
            using (var form = new Form { ClientSize = new System.Drawing.Size(600, 300) })
            {
                var panel = (DataLogPanel)Create("Console.DataLogPanel");
                panel.Dock = DockStyle.Fill;
                form.Controls.Add(panel);
                form.Show();
                panel.FilePath = file;
                DataGridView grid = null;
                for (int i = 0; i < 100 && (grid = DuplicateTests.Items(panel).OfType<DataGridView>().FirstOrDefault()) == null; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                Assert.NotNull(grid);
                Assert.True(panel.ClientRectangle.Contains(grid.Bounds));
                var buttons = DuplicateTests.Items(panel).OfType<DevExpress.XtraEditors.SimpleButton>().ToList();
                Assert.True(buttons.Single(b => b.Name == "btnSelectFile").Bottom <= grid.Top);
                Assert.False(buttons.Single(b => b.Name == "btnRefresh").Visible);
                Assert.Equal("1200", grid[1, 1].FormattedValue);
                // and shows it in its cell on the screen
                Application.DoEvents();
                var r = grid.RectangleToScreen(grid.GetCellDisplayRectangle(1, 1, false));
                using (var shot = new System.Drawing.Bitmap(r.Width, r.Height))
                {
                    using (var g = System.Drawing.Graphics.FromImage(shot))
                        g.CopyFromScreen(r.Location, System.Drawing.Point.Empty, r.Size);
                    Assert.Contains(Enumerable.Range(0, r.Width * r.Height), i => shot.GetPixel(i % r.Width, i / r.Width).GetBrightness() < 0.4f);
                }
            }
            File.Delete(file);
        }

        static void Key(Control c, string method, object e)
        {
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new[] { e });
        }

        /// <summary>A camera panel whose device can't be opened here shows its error in a shown window and closes what it
        /// had opened.</summary>
        [Fact]
        public void CameraPanelWithoutItsCameraShowsItsError()
        {
            var doc = new XmlDocument();
            doc.LoadXml(@"<Properties><DevicePath>\\?\usb#vid_046d&amp;pid_0825</DevicePath></Properties>");
            using (var form = new Form())
            {
                var panel = Create("Console.Panels.CameraPanel");
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                form.Controls.Add(panel);
                form.Show();
                var label = DuplicateTests.Items(panel).OfType<DevExpress.XtraEditors.LabelControl>().Single();
                Assert.True(label.Visible);
                Assert.NotEqual(PanelsResources.MSG_NO_CAMERA, label.Text);
            }
        }

        /// <summary>An HTML panel in a shown window renders its source.</summary>
        [Fact]
        public void HtmlPanelShowsItsSource()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Source>&lt;p&gt;Cell 4 ready&lt;/p&gt;</Source></Properties>");
            using (var form = new Form())
            {
                var panel = Create("Console.HTMLPanel");
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                form.Controls.Add(panel);
                form.Show();
                var html = DuplicateTests.Items(panel).OfType<HtmlRenderer.HtmlPanel>().Single();
                Assert.True(html.IsHandleCreated);
                Assert.Equal("<p>Cell 4 ready</p>", html.Text);
            }
        }

        /// <summary>An array chart panel draws one bar an element of its array channel, each at the element's value.</summary>
        [Fact]
        public void ArrayChartPanelShowsABarPerElement()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><ValueChannel>vCellPack</ValueChannel><ShowChannelValue>True</ShowChannelValue></Properties>");
            using (var form = new Form())
            {
                var panel = Create("Console.ArrayChartPanel");
                form.Controls.Add(panel);
                form.Show();
                Env.Write("vCellPack[3]", 3.75);
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                var view = DuplicateTests.Items(panel).OfType<Arction.WinForms.Charting.LightningChartUltimate>().Single().ViewXY;
                // the value axis spans the values the elements have when the channel is set (0 .. 3.75, padded)
                Assert.InRange(view.YAxes[0].Maximum, 3.75, 5);
                RealtimeValue.SharedDoubleReader.ReadMany();
                ((IConsolePanel)panel).OnUpdateData();
                ((IConsolePanel)panel).OnUpdateUI();
                var bars = view.BarSeries[0];
                Assert.Equal(16, bars.ValuesCount);
                Assert.Equal(3.75, bars.Values[3].Value, 3);
            }
        }

        /// <summary>A chart panel loaded with a series on a channel keeps it, plots the channel's value against time and
        /// shows it in the series' legend title.</summary>
        [Fact]
        public void ChartPanelPlotsItsSeriesChannel()
        {
            using (var form = new Form())
            {
                XmlElement props;
                using (Control made = Create("Console.ChartPanel")) props = Write(made);
                props.SelectSingleNode("AxesY/AxisY/SeriesCollection/Series/Channel").InnerText = "Torque";
                var panel = Create("Console.ChartPanel");
                form.Controls.Add(panel);
                form.Show();
                ((IXmlNodeSerialize)panel).ReadWrite(true, props);
                Assert.Equal("Torque", Write(panel).SelectSingleNode("AxesY/AxisY/SeriesCollection/Series/Channel").InnerText);
                Env.Write("Torque", 123.4);
                RealtimeValue.SharedDoubleReader.ReadMany();
                System.Threading.Thread.Sleep(110); // the panel takes a value at most every 100 ms (10 Hz) from when it is made
                ((IConsolePanel)panel).OnUpdateData();
                ((IConsolePanel)panel).OnUpdateUI();
                var series = DuplicateTests.Items(panel).OfType<Arction.WinForms.Charting.LightningChartUltimate>().Single().ViewXY.PointLineSeries.Single();
                Assert.Equal(123.4, series.Points.Last().Y, 3);
                Assert.Contains("123.4", series.Title.Text);
            }
        }

        [System.Runtime.InteropServices.DllImport("remotedb.dll")] static extern int GBMCreateBuffer(string name, string chans, int nelem, double dt, int nsamples);
        [System.Runtime.InteropServices.DllImport("remotedb.dll")] static extern int GBMWriteSample(int inst, uint secs, uint nsecs, double[] vals);
        [System.Runtime.InteropServices.DllImport("remotedb.dll")] static extern int GBMReleaseBuffer(int inst);

        /// <summary>At 100 Hz (buffered) a chart panel plots every sample its channel got in the global buffer.</summary>
        [Fact]
        public void ChartPanelPlotsTheBufferedSamples()
        {
            int inst = GBMCreateBuffer("ChartTestBuffer", "Torque", 1, 0.01, 100);
            Assert.True(inst >= 0);
            try
            {
                using (var form = new Form())
                {
                    XmlElement props;
                    using (Control made = Create("Console.ChartPanel")) props = Write(made);
                    props.SelectSingleNode("AxesY/AxisY/SeriesCollection/Series/Channel").InnerText = "Torque";
                    props.SelectSingleNode("Frequency").InnerText = "Hz100";
                    props.SelectSingleNode("GlobalBuffer").InnerText = "ChartTestBuffer";
                    var panel = Create("Console.ChartPanel");
                    form.Controls.Add(panel);
                    form.Show();
                    ((IXmlNodeSerialize)panel).ReadWrite(true, props);
                    Action update = () => { System.Threading.Thread.Sleep(20); ((IConsolePanel)panel).OnUpdateData(); Application.DoEvents(); ((IConsolePanel)panel).OnUpdateUI(); };
                    System.Threading.Thread.Sleep(5000); // the panel tries the buffer 5 s after it is made, then every 5 s
                    update(); // connects to the buffer
                    uint secs = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
                    for (uint i = 0; i < 3; i++) GBMWriteSample(inst, secs, i * 10000000, new[] { 10.0 + i });
                    update();
                    var series = DuplicateTests.Items(panel).OfType<Arction.WinForms.Charting.LightningChartUltimate>().Single().ViewXY.PointLineSeries.Single();
                    Assert.Equal(new[] { 10.0, 11.0, 12.0 }, series.Points.Select(p => p.Y).ToArray());
                }
            }
            finally { GBMReleaseBuffer(inst); }
        }

        /// <summary>What a chart panel exports (Speed against Torque) a series reading that file plots again.</summary>
        [Fact]
        public void ChartPanelExportLoadsBackIntoAFileSeries()
        {
            string file = Path.Combine(Path.GetTempPath(), "chart-export-" + Guid.NewGuid().ToString("N") + ".dat");
            using (var form = new Form())
            {
                XmlElement props;
                using (Control made = Create("Console.ChartPanel")) props = Write(made);
                props.SelectSingleNode("AxesY/AxisY/SeriesCollection/Series/Channel").InnerText = "Torque";
                props.SelectSingleNode("AxisX/Channel").InnerText = "Speed";
                Func<Control> show = () => { var p = Create("Console.ChartPanel"); form.Controls.Add(p); form.Show(); ((IXmlNodeSerialize)p).ReadWrite(true, props); return p; };
                Action<Control> update = p => { System.Threading.Thread.Sleep(110); ((IConsolePanel)p).OnUpdateData(); ((IConsolePanel)p).OnUpdateUI(); };
                Control live = show();
                for (int i = 0; i < 3; i++)
                {
                    Env.Write("Torque", 10 * i);
                    Env.Write("Speed", 1000 + 100 * i);
                    RealtimeValue.SharedDoubleReader.ReadMany();
                    update(live);
                }
                Assert.True((bool)live.GetType().GetMethod("Export", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(live, new object[] { file }));
                props.SelectSingleNode("AxesY/AxisY/SeriesCollection/Series/DataSource").InnerText = "FILE";
                props.SelectSingleNode("AxesY/AxisY/SeriesCollection/Series/File").InnerText = file;
                Control loaded = show();
                update(loaded);
                update(loaded);
                var series = DuplicateTests.Items(loaded).OfType<Arction.WinForms.Charting.LightningChartUltimate>().Single().ViewXY.FreeformPointLineSeries.Single();
                Assert.Equal(new[] { "1000/0", "1100/10", "1200/20" }, series.Points.Take(series.PointCount).Select(p => p.X + "/" + p.Y).ToArray());
            }
            File.Delete(file);
        }

        /// <summary>A tile panel loads its known items and skips an item it does not know; a saved list without items loads none.</summary>
        [Fact]
        public void TilePanelSkipsUnknownItemsAndMissingItemList()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Items><Text><Text>Hello</Text></Text><Unknown/><Channel><Channel>Speed</Channel></Channel></Items></Properties>");
            using (var tile = (Console.Panels.TilePanel)Create("Console.Panels.TilePanel"))
            {
                ((IXmlNodeSerialize)tile).ReadWrite(true, doc.DocumentElement);
                XmlElement items = (XmlElement)Write(tile).SelectSingleNode("Items");
                Assert.Equal(new[] { "Text", "Channel" }, items.ChildNodes.Cast<XmlNode>().Select(n => n.Name).ToArray());

            }
            doc.LoadXml("<Properties><ItemWidth>90</ItemWidth></Properties>");
            using (var tile = (Console.Panels.TilePanel)Create("Console.Panels.TilePanel"))
            {
                ((IXmlNodeSerialize)tile).ReadWrite(true, doc.DocumentElement);
                Assert.Equal(0, Write(tile).SelectSingleNode("Items").ChildNodes.Count);
            }
        }

        /// <summary>An image indicator whose Speed crosses from one state to the other lets go of the image it showed
        /// (the loaded file, or the copy scaled to the tile).</summary>
        [Theory]
        [InlineData("MiddleCenter")]
        [InlineData("ScaleImage")]
        public void AnImageIndicatorReleasesTheImageItShowedWhenItsStateChanges(string Placement)
        {
            string dir = Path.Combine(Path.GetTempPath(), "indicator-images-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(dir);
            string State(int Value)
            {
                string file = Path.Combine(dir, Value + ".png");
                using (var bmp = new System.Drawing.Bitmap(8, 8)) bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                return "<State><Value>" + Value + "</Value><Text /><ImagePath>" + file + "</ImagePath><ForegroundColor>Black</ForegroundColor><BackgroundColor>White</BackgroundColor></State>";
            }
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Item><IndicatorType>IMAGE</IndicatorType><ImageLocation>" + Placement + "</ImageLocation><Channel>Speed</Channel><States>" +
                State(1) + State(2) + "</States></Item></Properties>");
            using (var form = new Form { ClientSize = new System.Drawing.Size(200, 120) })
            using (var panel = Create("Console.Panels.SimpleIndicatorPanel"))
            {
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                panel.Dock = DockStyle.Fill;
                form.Controls.Add(panel);
                form.Show();
                var indicator = DuplicateTests.Items(panel).OfType<Console.Panels.Components.IndicatorPanelIndicator>().Single();
                Env.Write("Speed", 1);
                RealtimeValue.SharedDoubleReader.ReadMany();
                ((IConsolePanel)panel).OnUpdateUI();
                System.Drawing.Image shown = indicator.Image;
                Assert.Equal(1, indicator.DisplayedIndex);
                Assert.NotNull(shown);
                Env.Write("Speed", 2);
                RealtimeValue.SharedDoubleReader.ReadMany();
                ((IConsolePanel)panel).OnUpdateUI();
                Assert.Equal(2, indicator.DisplayedIndex);
                Assert.NotSame(shown, indicator.Image);
                Assert.Throws<ArgumentException>(() => shown.Width);   // disposed
            }
        }

        /// <summary>An indicator state of 2,5 (a layout saved today under de-DE) reads as 2.5 there; saved again under de-DE,
        /// the layout reads 2.5 under en-US too.</summary>
        [Fact]
        public void IndicatorStateSavedUnderADecimalCommaReadsTheSameUnderADecimalDot()
        {
            var thread = System.Threading.Thread.CurrentThread;
            var was = thread.CurrentCulture;
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Item><Channel>Speed</Channel><States><State><Value>2,5</Value><Text /><ImagePath />" +
                "<ForegroundColor>Black</ForegroundColor><BackgroundColor>White</BackgroundColor></State></States></Item></Properties>");
            Func<Control, double> value = p => DuplicateTests.Items(p).OfType<Console.Panels.Components.IndicatorPanelIndicator>().Single().States.Single().Value;
            try
            {
                using (var saved = Create("Console.Panels.SimpleIndicatorPanel"))
                using (var loaded = Create("Console.Panels.SimpleIndicatorPanel"))
                {
                    thread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    ((IXmlNodeSerialize)saved).ReadWrite(true, doc.DocumentElement);
                    Assert.Equal(2.5, value(saved));
                    XmlElement layout = Write(saved);
                    thread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                    ((IXmlNodeSerialize)loaded).ReadWrite(true, layout);
                    Assert.Equal(2.5, value(loaded));
                }
            }
            finally { thread.CurrentCulture = was; }
        }

        /// <summary>A bar's and a gauge's scale of 2,5 to 7,5 and the bar's steps of 2,5 and 0,5 (a layout saved today under
        /// de-DE) read so there; saved again under de-DE, the layout reads the same under en-US too. (The gauge panel's scale
        /// colour is a named one: an RGB one is written with the culture's list separator.)</summary>
        [Fact]
        public void BarAndGaugeScaleSavedUnderADecimalCommaReadsTheSameUnderADecimalDot()
        {
            var thread = System.Threading.Thread.CurrentThread;
            var was = thread.CurrentCulture;
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Bars><Bar><ScaleMin>2,5</ScaleMin><ScaleMax>7,5</ScaleMax><LargeIncrement>2,5</LargeIncrement><SmallIncrement>0,5</SmallIncrement></Bar></Bars>" +
                "<ScaleColor>Cyan</ScaleColor><Gauges><Gauge><ScaleMin>2,5</ScaleMin><ScaleMax>7,5</ScaleMax></Gauge></Gauges></Properties>");
            Func<Control, double[]> values = p => DuplicateTests.Items(p).OfType<Console.Bar>().SelectMany(b => new[] { b.ScaleMin, b.ScaleMax, b.LargeIncrement, b.SmallIncrement })
                .Concat(DuplicateTests.Items(p).OfType<Console.Panels.Components.Gauge>().SelectMany(g => new double[] { g.ScaleMin, g.ScaleMax })).ToArray();
            try
            {
                foreach (var kind in new[] { "Console.BarPanel", "Console.Panels.GaugePanel" })
                {
                    var expected = kind == "Console.BarPanel" ? new[] { 2.5, 7.5, 2.5, 0.5 } : new[] { 2.5, 7.5 };
                    using (var saved = Create(kind))
                    using (var loaded = Create(kind))
                    {
                        thread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                        ((IXmlNodeSerialize)saved).ReadWrite(true, doc.DocumentElement);
                        Assert.Equal(expected, values(saved));
                        XmlElement layout = Write(saved);
                        thread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                        ((IXmlNodeSerialize)loaded).ReadWrite(true, layout);
                        Assert.Equal(expected, values(loaded));
                    }
                }
            }
            finally { thread.CurrentCulture = was; }
        }

        /// <summary>"MessageColor 300,0,0" in the drivers aid slot breaks no data cycle: the cycle goes on to the next message.
        /// (A slot folder of its own: panels made without a window, as by the round trip, keep theirs open.)</summary>
        [Fact]
        public void DriversAidColourOutOfRangeBreaksNoDataCycle()
        {
            string slots = Environment.GetEnvironmentVariable("MAILSLOT_DIR");
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(slots, "driversaid"));
            try
            {
                using (var form = new Form { ClientSize = new System.Drawing.Size(300, 200) })
                using (var panel = new DriversAidPanel { Dock = DockStyle.Fill })
                {
                    form.Controls.Add(panel);
                    form.Show();
                    Assert.NotNull(typeof(DriversAidPanel).GetField("_Mailslot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel));
                    const string slot = @"\\.\mailslot\DriverAid";
                    Mailbox.Send("", slot, "MessageColor 300,0,0");
                    Mailbox.Send("", slot, "MessageShow Check oil");
                    Assert.Null(Record.Exception(() => panel.OnUpdateData()));
                    string from, text;
                    Assert.False(Mailbox.Receive(slot, out from, out text));   // the message after it was taken in the same cycle
                }
            }
            finally { Environment.SetEnvironmentVariable("MAILSLOT_DIR", slots); }
        }
    }
}

namespace Panels.Tests
{
    /// <summary>Duplicating an item of a panel, as the panels' Duplicate menus do.</summary>
    public class DuplicateTests
    {
        public DuplicateTests() { Env.Init(); }

        internal static System.Collections.Generic.IEnumerable<Control> Items(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control x in Items(child))
                    yield return x;
            }
        }

        /// <summary>A digital meter's Edit Limits… opens its channel's limits; a limit changed there is the channel's limit in the RDB.</summary>
        [Fact]
        public void EditLimitsChangesTheChannelLimit()
        {
            float before = 0, after = 0;
            using (var panel = new Console.Panels.SimpleDigitalMeterPanel())
            using (var edit = new Timer { Interval = 50 })
            {
                Items(panel).OfType<Console.Panels.Components.DigitalMeter>().Single().Channel = "OilTemp";
                edit.Tick += (s, e) =>
                {
                    var dlg = Application.OpenForms.OfType<PropertiesForm>().FirstOrDefault(f => f.Modal);
                    if (dlg == null) return;
                    edit.Stop();
                    var limit = System.ComponentModel.TypeDescriptor.GetProperties(dlg.SelectedObject).Cast<System.ComponentModel.PropertyDescriptor>().Single(p => p.DisplayName == "High Limit");
                    before = (float)limit.GetValue(dlg.SelectedObject);
                    limit.SetValue(dlg.SelectedObject, 130f);
                    dlg.Close();
                };
                edit.Start();
                ((DevExpress.XtraBars.BarItem)typeof(Console.Panels.SimpleTilePanel).GetField("menuEditLimits", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
            }
            RDB.RDBGetHandleRead("OilTemp", "High Limit", ref after);
            Assert.Equal(120f, before);
            Assert.Equal(130f, after);
        }

        [Fact]
        public void DuplicatedGaugeKeepsItsChannel()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Gauges><Gauge><CurrentValue>Speed</CurrentValue><Label>Engine speed</Label></Gauge></Gauges></Properties>");
            using (var panel = new Console.Panels.GaugePanel())
            {
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                var gauge = Items(panel).OfType<Console.Panels.Components.Gauge>().Single(g => g.CurrentValue == "Speed");
                Console.Panels.Components.Gauge copy = Clonable.Clone(gauge, null);
                Assert.NotSame(gauge, copy);
                Assert.Equal("Speed", copy.CurrentValue);
                Assert.Equal("Engine speed", copy.Label);
            }
        }
    }
}

namespace Panels.Tests
{
    /// <summary>The combo box tile: picking an entry writes its value to the channel, and the list follows the channel.</summary>
    public class ComboBoxTileTests
    {
        public ComboBoxTileTests() { Env.Init(); }

        [Fact]
        public void PickedEntryIsWrittenAndChannelValueIsShown()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Items><ComboBox><Channel>Pump</Channel><PicklistItemsExtra>" +
                "<Item Label=\"Off\" Value=\"0\" Message=\"\" /><Item Label=\"On\" Value=\"1\" Message=\"\" /></PicklistItemsExtra></ComboBox></Items></Properties>");
            using (var form = new Form())
            using (var tile = new Console.Panels.TilePanel())
            {
                ((IXmlNodeSerialize)tile).ReadWrite(true, doc.DocumentElement);
                form.Controls.Add(tile);
                form.Show();
                var combo = DuplicateTests.Items(tile).OfType<Console.Panels.Components.ComboBoxPanelComboBox>().Single();
                Assert.Equal(2, combo.Properties.Items.Count);

                combo.SelectedIndex = 1;
                Assert.Equal(1, Env.Read("Pump"));

                Env.Write("Pump", 0);
                RealtimeValue.SharedDoubleReader.ReadMany();
                combo.OnUpdateData();
                combo.OnUpdateUI();
                Assert.Equal(0, combo.SelectedIndex);
            }
        }
    }
}

namespace Panels.Tests
{
    /// <summary>A panel's own menu, opened by a right click on one of its items, acts on that item.</summary>
    public class ItemMenuTests
    {
        public ItemMenuTests() { Env.Init(); }

        /// <summary>A right click at (5,5) on C as the window system hands it on: press, then release.</summary>
        static void RightClick(Control C)
        {
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (int msg in new[] { 0x204, 0x205 }) // WM_RBUTTONDOWN, WM_RBUTTONUP
                wndProc.Invoke(C, new object[] { Message.Create(C.Handle, msg, (IntPtr)(msg == 0x204 ? 2 : 0), (IntPtr)(5 << 16 | 5)) });
        }

        static void Click(Control panel, string item)
        {
            ((DevExpress.XtraBars.BarItem)panel.GetType().GetField(item, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel)).PerformClick();
        }

        [Fact]
        public void TileRemoveItemRemovesTheButtonRightClicked()
        {
            using (var form = new Form())
            using (var tile = new Console.Panels.TilePanel())
            {
                form.Controls.Add(tile);
                form.Show();
                Click(tile, "menuAddButton");
                Click(tile, "menuAddButton");
                var buttons = tile.Items.ToList();

                RightClick(buttons[0]);
                Click(tile, "menuRemoveItem");

                Assert.Equal(new[] { buttons[1] }, tile.Items.ToArray());
            }
        }

        [Fact]
        public void GaugeAddedToThePanelIsTheOneItsRemoveRemoves()
        {
            using (var form = new Form())
            using (var panel = new Console.Panels.GaugePanel())
            {
                form.Controls.Add(panel);
                form.Show();
                var first = panel.Gauges.Single();
                Click(panel, "menuActionAddGauge");
                var added = panel.Gauges.Last();

                RightClick(added.Controls[0]);
                Click(panel, "menuActionRemoveGauge");

                Assert.Equal(new[] { first }, panel.Gauges.ToArray());
            }
        }

        /// <summary>Speed > Move Next, then OilTemp > Remove: Torque, Speed are shown and saved in that order.</summary>
        [Fact]
        public void GaugeMovedNextKeepsItsPlaceThroughARemoveAndASave()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Gauges><Gauge><CurrentValue>Speed</CurrentValue></Gauge><Gauge><CurrentValue>Torque</CurrentValue></Gauge>" +
                "<Gauge><CurrentValue>OilTemp</CurrentValue></Gauge></Gauges></Properties>");
            using (var form = new Form { ClientSize = new System.Drawing.Size(600, 200) })
            using (var panel = new Console.Panels.GaugePanel { Dock = DockStyle.Fill })
            {
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                form.Controls.Add(panel);
                form.Show();
                RightClick(panel.Gauges.Single(g => g.CurrentValue == "Speed").Controls[0]);
                Click(panel, "menuMoveNext");
                Assert.Equal(new[] { "Torque", "Speed", "OilTemp" }, panel.Gauges.OrderBy(g => g.Left).Select(g => g.CurrentValue).ToArray());
                RightClick(panel.Gauges.Single(g => g.CurrentValue == "OilTemp").Controls[0]);
                Click(panel, "menuActionRemoveGauge");

                Assert.Equal(new[] { "Torque", "Speed" }, panel.Gauges.OrderBy(g => g.Left).Select(g => g.CurrentValue).ToArray());
                var saved = new XmlDocument().CreateElement("Properties");
                ((IXmlNodeSerialize)panel).ReadWrite(false, saved);
                Assert.Equal(new[] { "Torque", "Speed" }, saved.SelectNodes("Gauges/Gauge/CurrentValue").Cast<XmlNode>().Select(n => n.InnerText).ToArray());
            }
        }

        /// <summary>Torque, Speed, OilTemp: Copy Speed, Paste on Torque, Remove the first Speed: the copy stays second, shown, listed and saved.</summary>
        [Fact]
        public void ItemPastedBesideAnotherKeepsItsPlaceThroughARemoveAndASave()
        {
            foreach (var kind in new[] { "Gauge", "Bar" })
            {
                var doc = new XmlDocument();
                doc.LoadXml("<Properties><" + kind + "s><" + kind + "><CurrentValue>Torque</CurrentValue></" + kind + "><" + kind + "><CurrentValue>Speed</CurrentValue></" + kind + ">" +
                    "<" + kind + "><CurrentValue>OilTemp</CurrentValue></" + kind + "></" + kind + "s></Properties>");
                using (var form = new Form { ClientSize = new System.Drawing.Size(600, 300) })
                using (Control panel = kind == "Gauge" ? (Control)new Console.Panels.GaugePanel { Dock = DockStyle.Fill } : new Console.BarPanel { Dock = DockStyle.Fill })
                {
                    ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                    form.Controls.Add(panel);
                    form.Show();
                    Func<System.Collections.Generic.IList<Control>> items = () => kind == "Gauge" ? ((Console.Panels.GaugePanel)panel).Gauges.Cast<Control>().ToList() : ((Console.BarPanel)panel).Bars.Cast<Control>().ToList();
                    Func<Control, string> name = c => c is Console.Bar ? ((Console.Bar)c).CurrentValue : ((Console.Panels.Components.Gauge)c).CurrentValue;
                    var first = items();
                    RightClick(first[1].Controls[0]);
                    Click(panel, "menuCopy");
                    RightClick(first[0].Controls[0]);
                    Click(panel, "menuPaste");
                    RightClick(first[1].Controls[0]);
                    Click(panel, "menuActionRemove" + kind);

                    var shown = new[] { "Torque", "Speed", "OilTemp" };
                    Assert.Equal(shown, items().OrderBy(c => c.Left + c.Top).Select(name).ToArray());
                    Assert.Equal(shown, items().Select(name).ToArray());
                    var saved = new XmlDocument().CreateElement("Properties");
                    ((IXmlNodeSerialize)panel).ReadWrite(false, saved);
                    Assert.Equal(shown, saved.SelectNodes(kind + "s/" + kind + "/CurrentValue").Cast<XmlNode>().Select(n => n.InnerText).ToArray());
                }
            }
        }

        /// <summary>A bar's value box edited to text that is no number: Enter writes nothing to the channel.</summary>
        [Fact]
        public void BarEditedToTextThatIsNoNumberWritesNothingToTheChannel()
        {
            Env.Write("DspStatus", 5);
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Bars><Bar><CurrentValue>DspStatus</CurrentValue><Slider>true</Slider></Bar></Bars></Properties>");
            using (var form = new Form { ClientSize = new System.Drawing.Size(300, 300) })
            using (var panel = new Console.BarPanel { Dock = DockStyle.Fill })
            {
                ((IXmlNodeSerialize)panel).ReadWrite(true, doc.DocumentElement);
                form.Controls.Add(panel);
                form.Show();
                var bar = panel.Bars.Single();
                typeof(Console.Bar).GetProperty("Editing", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bar, true);   // a double click on the value
                var box = (DevExpress.XtraEditors.TextEdit)typeof(Console.Bar).GetField("editValue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
                Assert.True(box.Enabled);
                box.Text = "5x";
                box.DoValidate();   // Enter
                Assert.Equal(5, Env.Read("DspStatus"));
            }
        }

        /// <summary>Move Next on the last gauge (Torque) and on a bar panel's only bar is greyed, and a move there moves nothing.</summary>
        [Fact]
        public void MoveNextIsGreyedAndMovesNothingOnTheLastGaugeOrBar()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Properties><Gauges><Gauge><CurrentValue>Speed</CurrentValue></Gauge><Gauge><CurrentValue>Torque</CurrentValue></Gauge></Gauges></Properties>");
            using (var form = new Form { ClientSize = new System.Drawing.Size(600, 200) })
            using (var gauges = new Console.Panels.GaugePanel { Dock = DockStyle.Fill })
            using (var bars = new Console.BarPanel { Dock = DockStyle.Right })
            {
                ((IXmlNodeSerialize)gauges).ReadWrite(true, doc.DocumentElement);
                form.Controls.Add(gauges);
                form.Controls.Add(bars);
                form.Show();
                foreach (var item in new Control[] { gauges.Gauges.Single(g => g.CurrentValue == "Torque"), bars.Bars.Single() })
                {
                    var panel = item.Parent.Parent;
                    var cell = ((TableLayoutPanel)item.Parent).GetPositionFromControl(item);
                    RightClick(item.Controls[0]);
                    Assert.False(((DevExpress.XtraBars.BarItem)panel.GetType().GetField("menuMoveNext", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel)).Enabled, panel.GetType().Name);
                    Click(panel, "menuMoveNext");
                    Assert.Equal(cell, ((TableLayoutPanel)item.Parent).GetPositionFromControl(item));
                }
            }
        }
    }
}

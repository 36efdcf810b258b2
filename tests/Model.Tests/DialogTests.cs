using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Model.Tests
{
    [Collection("solution")]
    public class DialogTests
    {
        static DataGridView SignalCells(Form form) => form.Controls.Find("m_signalGridControl", true).Single().Controls.OfType<DataGridView>().Single();

        static void ClickRow(Form form, int row)
        {
            DataGridView cells = SignalCells(form);
            var at = cells.GetCellDisplayRectangle(0, row, false);
            var click = new MouseEventArgs(MouseButtons.Left, 1, at.X + 5, at.Y + 5, 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cells, new object[] { click });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cells, new object[] { click });
        }

        /// <summary>
        /// Runs <paramref name="show"/>; once the mapping dialog it opens lists the signals, <paramref name="act"/> is done on
        /// it and OK clicked. The message boxes that come up are closed and their captions returned; a dialog still open a
        /// tick after OK is closed, and <paramref name="stayedOpen"/> tells of it.
        /// </summary>
        static List<string> ClickOk(Action show, Action<MappingForm> act, out bool stayedOpen)
        {
            var boxes = new List<string>();
            bool clicked = false, done = false, open = false;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                MappingForm form = Application.OpenForms.OfType<MappingForm>().FirstOrDefault();
                if (form != null && !clicked && SignalCells(form).RowCount >= 2)
                {
                    clicked = true;
                    act(form);
                    form.BeginInvoke((MethodInvoker)(() =>
                    {
                        ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick();
                        done = true;
                    }));
                }
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => clicked && !(f is MappingForm) && f.Visible).ToArray())
                {
                    boxes.Add(box.Text);
                    box.Close();
                }
                if (done && form != null && form.Visible)
                {
                    open = true;
                    form.Close();
                }
            };
            timer.Start();
            try { show(); }
            finally { timer.Dispose(); }
            stayedOpen = open;
            return boxes;
        }

        /// <summary>A mapping whose model item is gone is moved to another item with the re-mapping dialog and saved.</summary>
        [Fact]
        public void LostMappingIsRemappedAndSaved()
        {
            using (var sol = new SampleSolution())
            {
                File.WriteAllText(Path.Combine(sol.Dir, "AD-XPRTS", "M1Model", "Model.setting"),
                    "<?xml version=\"1.0\"?><ArrayOfSettingInfo><SettingInfo><l>EngTorque</l><r>Model/Control/OldGain/Gain</r><t>Parameter</t></SettingInfo></ArrayOfSettingInfo>");
                Core core = sol.LoadCore();
                var lost = Core.GetModelErrorList(core);
                Assert.Equal("Model/Control/OldGain/Gain", Assert.Single(lost).Key);

                var form = new ReMappingForm(core, lost, lost.Keys.First());
                form.Shown += (s, e) =>
                {
                    var grid = (DataGridView)form.Controls.Find("m_grid", true).Single();
                    grid.Rows[0].Cells[2].Value = "Model/Control/Gain/Gain";
                    ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick();
                };
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.True(MappingForm.ApplyRemapping(core));

                SettingInfo saved = Assert.Single(sol.LoadCore().SettingInfoList.Values);
                Assert.Equal("Model/Control/Gain/Gain", saved.Name);
                Assert.Equal("EngTorque", saved.ChannelName);
                Assert.Equal(Map.MapStatusEnum.Connected, saved.MapStatus);
            }
        }

        /// <summary>The layout the mapping dialog saves on closing (Model.dll.config beside Model.dll) is what it loads on opening.</summary>
        [Fact]
        public void DialogLayoutIsKeptInTheSettingsFile()
        {
            string config = typeof(AppConfig).Assembly.Location + ".config";
            string shipped = File.ReadAllText(config);
            try
            {
                AppConfig.ModelessMappingLocation = new System.Drawing.Point(40, 50);
                AppConfig.Save();
                AppConfig.ModelessMappingLocation = System.Drawing.Point.Empty;
                AppConfig.Load();
                Assert.Equal(new System.Drawing.Point(40, 50), AppConfig.ModelessMappingLocation);
            }
            finally
            {
                File.WriteAllText(config, shipped);
                AppConfig.Load();
            }
        }

        /// <summary>A row clicked in the mapping dialog's signal list shows its item in the Property pane (where its alias
        /// and customer name are typed): the row focused on opening, then another.</summary>
        [Fact]
        public void RowClickedShowsItsProperties()
        {
            using (var sol = new SampleSolution())
            {
                var form = new MappingForm(MappingForm.DialogModeEnum.Modeless, MappingForm.FuncFilterEnum.DispApplyButton);
                form.RequiredUpdateCoreListEvent += (s, e) => e.CoreList = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile(), false);
                var shown = new System.Collections.Generic.List<string>();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    if (SignalCells(form).RowCount < 2) return;
                    timer.Stop();
                    var pane = (PropertyGrid)form.Controls.Find("m_propertyGridControl", true).Single();
                    foreach (int row in new[] { 0, 1 })
                    {
                        ClickRow(form, row);
                        shown.Add(((SettingInfo)pane.SelectedObjects.Single()).Name);
                    }
                    form.Close();
                };
                form.Shown += (s, e) => timer.Start();
                form.ShowDialog(string.Empty, string.Empty, true);
                Assert.Equal(new[] { "Model/Speed/o0", "Model/Torque/o0" }, shown);
            }
        }

        /// <summary>The mapping dialog's All list, whose columns fill its width, opens with Map Status and Type (given widths of 10
        /// and 5) no narrower than their MinWidth.</summary>
        [Fact]
        public void AllListOpensWithNoColumnNarrowerThanItsMinWidth()
        {
            using (var sol = new SampleSolution())
            {
                var form = new MappingForm(MappingForm.DialogModeEnum.Modeless, MappingForm.FuncFilterEnum.DispApplyButton);
                form.RequiredUpdateCoreListEvent += (s, e) => e.CoreList = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile(), false);
                var grid = (DevExpress.XtraGrid.GridControl)form.Controls.Find("m_allGridControl", true).Single();
                var cells = grid.Controls.OfType<DataGridView>().Single();
                var narrow = new List<string>();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    if (cells.RowCount < 2) return;
                    timer.Stop();
                    var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
                    foreach (DataGridViewColumn c in cells.Columns)
                        if (c.Width < view.Columns.Single(x => x.Caption == c.HeaderText).MinWidth) narrow.Add(c.HeaderText + " " + c.Width);
                    form.Close();
                };
                form.Shown += (s, e) => timer.Start();
                form.ShowDialog(string.Empty, string.Empty, true);
                Assert.Empty(narrow);
            }
        }

        /// <summary>The mapping dialog's All list, whose columns fill its width, opens with its columns in the proportions of the
        /// widths the dialog gives them in an update (Map Status 10 and Type 5, taken as their MinWidth 20, label 30, the others
        /// 75): each within a pixel of its share of the list's width.</summary>
        [Fact]
        public void AllListOpensWithItsColumnsInTheProportionsOfTheWidthsGiven()
        {
            using (var sol = new SampleSolution())
            {
                var form = new MappingForm(MappingForm.DialogModeEnum.Modeless, MappingForm.FuncFilterEnum.DispApplyButton);
                form.RequiredUpdateCoreListEvent += (s, e) => e.CoreList = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile(), false);
                var grid = (DevExpress.XtraGrid.GridControl)form.Controls.Find("m_allGridControl", true).Single();
                var cells = grid.Controls.OfType<DataGridView>().Single();
                var given = new Dictionary<string, int> { { "MapStatus", 20 }, { "Type", 20 }, { "SigLabel", 30 } };
                List<string> widths = null, shares = null;
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    if (cells.RowCount < 2) return;
                    timer.Stop();
                    var columns = cells.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).ToList();
                    Func<DataGridViewColumn, int> weight = c => given.TryGetValue(((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName, out int w) ? w : 75;
                    double room = columns.Sum(c => c.Width), total = columns.Sum(weight);
                    widths = columns.Select(c => c.HeaderText + " " + c.Width).ToList();
                    shares = columns.Select(c => c.HeaderText + " " + (Math.Abs(c.Width - room * weight(c) / total) <= 1 ? c.Width : Math.Round(room * weight(c) / total))).ToList();
                    form.Close();
                };
                form.Shown += (s, e) => timer.Start();
                form.ShowDialog(string.Empty, string.Empty, true);
                Assert.Equal(shares, widths);
            }
        }

        /// <summary>The mapping dialog's All list (as /DEBUG opens it), whose columns fill its width: the Customer Name|ChannelName
        /// header edge dragged far right (ChannelName at its MinWidth), then the Alias|Customer Name edge until Customer Name is
        /// 54 px, narrower than its caption; Best Fit of Customer Name gives it its content width, the others sharing the rest.</summary>
        [Fact]
        public void AllListBestFitsAColumnWhoseRightHandNeighbourIsAtItsMinWidth()
        {
            using (var sol = new SampleSolution())
            {
                var form = new MappingForm(MappingForm.DialogModeEnum.Modeless, MappingForm.FuncFilterEnum.DispApplyButton | MappingForm.FuncFilterEnum.EnableDebug);
                form.RequiredUpdateCoreListEvent += (s, e) => e.CoreList = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile(), false);
                var grid = (DevExpress.XtraGrid.GridControl)form.Controls.Find("m_allGridControl", true).Single();
                var cells = grid.Controls.OfType<DataGridView>().Single();
                int[] narrow = null, fit = null;
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    if (cells.RowCount < 2) return;
                    timer.Stop();
                    var customer = cells.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Customer Name");
                    foreach (var column in new[] { customer.Index, customer.Index - 1 })
                    {
                        var r = cells.GetCellDisplayRectangle(column, -1, false);
                        int x = column == customer.Index ? cells.ClientSize.Width + 100 : r.Right - 1 + customer.Width - 54;
                        foreach (var (on, at) in new[] { ("OnMouseMove", r.Right - 1), ("OnMouseDown", r.Right - 1), ("OnMouseMove", x), ("OnMouseUp", x) })
                            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cells, new object[] { new MouseEventArgs(on == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, at, r.Top + 5, 0) });
                    }
                    narrow = new[] { customer.Width, cells.Columns[customer.Index + 1].Width };
                    ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).Columns["CustomerName"].BestFit();
                    // the content width as Mono's grid measures it (its header by its content bounds), and the width of all the columns
                    int content = cells.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[customer.Index].PreferredSize.Width).Append(customer.HeaderCell.ContentBounds.Width).Max();
                    var bar = cells.Controls.OfType<VScrollBar>().Single();
                    fit = new[] { customer.Width - content, cells.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width) - (cells.ClientSize.Width - (cells.RowHeadersVisible ? cells.RowHeadersWidth : 0) - (bar.Visible ? bar.Width : 0)) };
                    form.Close();
                };
                form.Shown += (s, e) => timer.Start();
                form.ShowDialog(string.Empty, string.Empty, true);
                Assert.Equal(new[] { 54, 20 }, narrow);
                Assert.Equal(new[] { 0, 0 }, fit);
            }
        }

        /// <summary>OK in the mapping dialog (as /displaymapping opens it) with two items on one channel shows the error
        /// and keeps the dialog open with the edits.</summary>
        [Fact]
        public void OkWithADuplicatedChannelKeepsTheDialogOpen()
        {
            using (var sol = new SampleSolution())
            {
                CoreList cores = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile());
                var form = new MappingForm(cores, MappingForm.DialogModeEnum.Explicit, 0);
                List<string> boxes = ClickOk(() => form.ShowDialog(string.Empty, string.Empty, true),
                    f => cores.AllSigParamSettingInfoList.Take(2).ToList().ForEach(si => si.ChannelName = "EngSpeed"), out bool stayedOpen);
                Assert.Equal(new[] { "Explicit" }, boxes);
                Assert.True(stayedOpen);
            }
        }

        /// <summary>OK in the mapping dialog on the sample saves the mapping made, with no error on the way.</summary>
        [Fact]
        public void OkSavesTheMappingOfTheSample()
        {
            using (var sol = new SampleSolution())
            {
                CoreList cores = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile());
                var form = new MappingForm(cores, MappingForm.DialogModeEnum.Explicit, 0);
                DialogResult result = DialogResult.None;
                List<string> boxes = ClickOk(() => result = form.ShowDialog(string.Empty, string.Empty, true),
                    f => cores.AllSigParamSettingInfoList.Single(si => si.Name == "Model/Speed/o0").ChannelName = "EngSpeed", out _);
                Assert.Empty(boxes);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("EngSpeed", sol.LoadCore().SettingInfoList["Model/Speed/o0"].ChannelName);
            }
        }

        /// <summary>The signal picker (as the data-log editor's Add… opens it) hands back the signal selected when OK is clicked.</summary>
        [Fact]
        public void SignalPickerOkHandsBackTheSelectedSignal()
        {
            using (var sol = new SampleSolution())
            {
                MappingDialogHelper.CreateStaticMappingForm(new CoreList { { "ADXPRTSComm1", sol.LoadCore() } }, MappingForm.DialogModeEnum.Select, MappingForm.FuncFilterEnum.NOP);
                List<SettingInfo> picked = null;
                ClickOk(() => picked = MappingDialogHelper.DisplayStaticMappingForm(string.Empty, string.Empty, true, MappingForm.PaneFilterEnum.Inport | MappingForm.PaneFilterEnum.Outport),
                    f => ClickRow(f, 1), out _);
                Assert.Equal("Model/Torque/o0", Assert.Single(picked).Name);
            }
        }

        /// <summary>The channel editor lists the RDB channels and OK hands back the channel it was opened on.</summary>
        [Fact]
        public void ChannelEditorReturnsTheChosenChannel()
        {
            using (var sol = new SampleSolution())
            {
                Core core = sol.LoadCore();
                var form = new SelectiTestChannelForm(core.AllSigParamSettingInfoList.Values.ToList(), "EngTorque", false);
                form.Shown += (s, e) => form.BeginInvoke((MethodInvoker)(() => ((Button)form.Controls.Find("m_okButton", true).Single()).PerformClick()));
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal("EngTorque", form.SelectedChannels);
            }
        }

        /// <summary>The channel editor opens on a solution whose DB folder has no Customer folder.</summary>
        [Fact]
        public void ChannelEditorOpensWithoutACustomerFolder()
        {
            using (var sol = new SampleSolution())
            {
                Core core = sol.LoadCore();
                Directory.Delete(Path.Combine(sol.Dir, "DB", "Customer"), true);
                Assert.Null(Record.Exception(() => new SelectiTestChannelForm(core.AllSigParamSettingInfoList.Values.ToList(), "EngTorque", false).Dispose()));
            }
        }

        /// <summary>A tab shown again after earlier tabs were hidden takes its place among the tabs shown.</summary>
        [Fact]
        public void TabShownAgainAfterEarlierTabsWereHiddenKeepsItsPlace()
        {
            using (var tabs = new TabControl())
            {
                foreach (string text in new[] { "A", "B", "C" }) tabs.TabPages.Add(new TabPage(text));
                var manager = new TabPageManager(tabs);
                manager.ChangeTabPageVisible("A", false);
                manager.ChangeTabPageVisible("B", false);
                manager.ChangeTabPageVisible("B", true);
                manager.ChangeTabPageVisible("A", true);
                Assert.Equal("A B C", string.Join(" ", tabs.TabPages.Cast<TabPage>().Select(p => p.Text)));
            }
        }
    }
}

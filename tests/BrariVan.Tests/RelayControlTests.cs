/*
 * Tests the relay control panel against a fake driver interface built on a remoting proxy. The
 * fake answers name queries with "P" plus the index, serves values from a dictionary and records
 * every SetParam as "name=value". Each test instance writes a relay config to a fresh temp folder:
 * one relay with a switch parameter, one power unit and an "Update" system parameter. Open loads
 * that config through SetRelayCfg and PostInitialize, shows the control and returns its execute
 * panel. Clicks go through the grid's protected mouse handlers via reflection, and the tests then
 * check what the fake recorded. Dispose terminates the control and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using ADXPRTSCommIF;
using BrariVan.RelayControl;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using NordaTec.TcNgi.Components.RelayCfgInfo;
using NordaTec.TcNgi.Components.RelayCfgInfoFile;
using NordaTec.TcNgi.Components.RelayCommon;
using Xunit;

namespace BrariVan.Tests
{
    /// <summary>The driver side of the relay panel: parameter names "P&lt;index&gt;", values kept, SetParam calls recorded.</summary>
    public class FakeDriver : RealProxy
    {
        /// <summary>
        /// Holds the last value written for each name; a name never set reads back as 0 in the Get
        /// cases.
        /// </summary>
        public readonly Dictionary<string, double> Values = new Dictionary<string, double>();
        /// <summary>
        /// Holds every written pair in call order, such as "P101=1", so tests can compare exact
        /// write sequences; tests clear it to look only at later writes.
        /// </summary>
        public readonly List<string> Sets = new List<string>();
        public FakeDriver() : base(typeof(IComAccess)) { }
        /// <summary>
        /// Every call made through this transparent proxy is routed to Invoke below.
        /// </summary>
        public IComAccess Com => (IComAccess)GetTransparentProxy();

        /// <summary>
        /// Out-parameters are filled by writing into the argument array, which the ReturnMessage
        /// hands back so the caller sees them.
        /// </summary>
        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object[] a = call.Args;
            object ret = 0;
            switch (call.MethodName)
            {
                case "GetParamNameByIndex":
                // An index of 5 becomes "P5", the same form the Get and Set cases use for index
                // arrays.
                case "GetSignalNameByIndex": a[1] = "P" + a[0]; break;
                case "GetParam":
                case "GetSignal":
                    // Accepts either an index array, mapped to "P<i>", or a name array. For
                    // example, indices {101, 103} with only P101=1 stored give {1, 0}.
                    a[1] = (a[0] is int[] idx ? idx.Select(i => "P" + i) : (string[])a[0])
                        .Select(n => Values.TryGetValue(n, out double v) ? v : 0).ToArray();
                    break;
                case "SetParam":
                    string[] names = a[0] is int[] ids ? ids.Select(i => "P" + i).ToArray() : (string[])a[0];
                    double[] vals = (double[])a[1];
                    // The names and values arrays are read pairwise by position. If a name repeats
                    // within one call, its last value is the one kept.
                    for (int i = 0; i < names.Length; i++) { Values[names[i]] = vals[i]; Sets.Add(names[i] + "=" + vals[i]); }
                    break;
                // Event add/remove accessors are void and get null; any other unhandled method
                // returns 0.
                default: ret = call.MethodName.StartsWith("add_") || call.MethodName.StartsWith("remove_") ? null : (object)0; break;
            }
            return new ReturnMessage(ret, a, a.Length, call.LogicalCallContext, call);
        }
    }

    public class RelayControlTests : IDisposable
    {
        /// <summary>
        /// Gives each test its own folder, because xUnit creates a new class instance for every
        /// test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "relay-" + Guid.NewGuid().ToString("N"));
        readonly FakeDriver drv = new FakeDriver();
        /// <summary>
        /// Kept so that Dispose can call PreTerminate on whatever control Open created.
        /// </summary>
        cTALSATORRelayControl ctl;

        public RelayControlTests()
        {
            Directory.CreateDirectory(dir);
            // Uses relay parameter 1, switch 3, power 2 and update 9. With the parameter bounds of
            // 100..109 passed in Open, these appear as P101, P103, P102 and P109 in the fake.
            var cfg = new RelayCfg { Enable = true };
            var relay = new RelayConfigInfo { Enable = true, SignalName = "Sig1" };
            relay.RelayConfigParameterList.Add(new RelayConfigParameterInfo { RelayType = RelayType.General, ParameterIndex = 1, Relay0Label = "OFF", Relay1Label = "ON" });
            relay.SwitchParameterList.Add(new SwitchParameterInfo { Index = 3, Value = 0 });
            cfg.RelayConfigList.Add(relay);
            var power = new PowerConfigInfo { Enable = true, Name = "Unit1" };
            power.PowerConfigParameterList.Add(new PowerConfigParameterInfo { ParameterIndex = 2 });
            cfg.PowerConfigList.Add(power);
            var update = new SystemConfigInfo { Enable = true, Name = "Update" };
            update.SystemConfigParameterList.Add(new SystemConfigParameterInfo { ParameterIndex = 9 });
            cfg.SystemConfigList.Add(update);
            // Writes the file as Bench.relaycfg, the name SetRelayCfg receives as "Bench"; a
            // return of 0 means the write succeeded.
            Assert.Equal(0, RelayCfgFile.Write(Path.Combine(dir, "Bench.relaycfg"), cfg));
        }

        public void Dispose()
        {
            ctl?.PreTerminate();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Searches depth first through all descendants of c, but not c itself, and returns every
        /// control of type T.
        /// </summary>
        static IEnumerable<T> Find<T>(Control c) where T : Control
            => c.Controls.Cast<Control>().SelectMany(x => (x is T t ? new[] { t } : new T[0]).Concat(Find<T>(x)));

        fTALSATORExecutePanel Open()
        {
            ctl = new cTALSATORRelayControl(null, drv.Com);
            Assert.Equal(cTALSATORRelayControl.RelayCfgStatus.Success, ctl.SetRelayCfg(dir, "Bench"));
            Assert.True(ctl.PostInitialize(new IndexBounds(0, 9), new IndexBounds(100, 109), dir, "drv"));
            ctl.Show();
            // Single fails if more than one panel is open, for example one left behind by an
            // earlier test.
            return Application.OpenForms.OfType<fTALSATORExecutePanel>().Single();
        }

        // a left click on the first row's cell of the column, as the grid's DataGridView gets it
        static void Click(GridControl grid, string column)
        {
            DataGridView dgv = Find<DataGridView>(grid).Single();
            // Matches a DataGridView column to its grid column through the GridColumn stored in
            // the column's Tag, compared by field name.
            int col = dgv.Columns.Cast<DataGridViewColumn>().First(c => (c.Tag as GridColumn)?.FieldName == column).Index;
            // the press, then the click, as a click on the cell gives them
            var r = dgv.GetCellDisplayRectangle(col, 0, false);
            // The press lands at the centre of the cell so that hit testing picks that cell; the
            // click arguments name the column and row directly.
            typeof(DataGridView).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(dgv, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
            typeof(DataGridView).GetMethod("OnCellMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(dgv, new object[] { new DataGridViewCellMouseEventArgs(col, 0, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
        }

        [Fact]
        public void RelayCfgLoadsIntoThePanelAndASwitchedRelaySendsSetParam()
        {
            var panel = Open();
            // start-up: each switch parameter written, the update parameter flipped
            Assert.Equal(new[] { "P103=0", "P109=1" }, drv.Sets);
            drv.Sets.Clear();

            var grid = Find<GridControl>(Find<RelayCtrl>(panel).Single()).Single();
            Click(grid, "General");
            // Each change also raises the update parameter, here from 1 to 2, after the relay
            // write of 1.
            Assert.Equal(new[] { "P101=1", "P109=2" }, drv.Sets);
            Click(grid, "General");
            // A second click on the same cell toggles the relay back to 0.
            Assert.Equal(0, drv.Values["P101"]);
        }

        [Fact]
        public void RelayAndPowerSettingsRoundTripThroughExportAndImport()
        {
            var panel = Open();
            var relay = Find<RelayCtrl>(panel).Single();
            var power = Find<PowerCtrl>(panel).Single();
            Click(Find<GridControl>(relay).Single(), "General");
            // Power parameter index 2 plus the lower bound of 100 gives P102.
            Click(Find<GridControl>(power).Single(), "DCPower");
            Assert.Equal(1, drv.Values["P101"]);
            Assert.Equal(1, drv.Values["P102"]);

            string relayFile = Path.Combine(dir, "relay.xml"), powerFile = Path.Combine(dir, "power.xml");
            relay.Export(relayFile);
            power.Export(powerFile);
            // Toggles both back to 0, so the asserts after the import show that the import
            // restored the exported states.
            Click(Find<GridControl>(relay).Single(), "General");
            Click(Find<GridControl>(power).Single(), "DCPower");
            Assert.Equal(0, drv.Values["P101"]);
            Assert.Equal(0, drv.Values["P102"]);

            ctl.ImportRelaySetting(relayFile);
            ctl.ImportPowerSetting(powerFile);
            Assert.Equal(1, drv.Values["P101"]);
            Assert.Equal(1, drv.Values["P102"]);
        }
        [Fact]
        public void AnExportToAPathThatCannotBeWrittenIsReportedToTheUser()
        {
            var panel = Open();
            // Bench.relaycfg is a file, so a path that uses it as a folder cannot be created.
            string file = Path.Combine(dir, "Bench.relaycfg", "relay.xml"), shown = null;   // its folder is a file
            const System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            var dlg = (SaveFileDialog)typeof(fTALSATORExecutePanel).GetField("svDlgExport", any).GetValue(panel);
            object Field(object o, Type t, string name) => t.GetField(name, any).GetValue(o);
            // The save dialog and the message box are modal. A Windows Forms timer ticks on the UI
            // thread inside their message loops, which lets it operate them while PerformClick is
            // still blocked.
            using (var t = new Timer { Interval = 100 })
            {
                // the file name typed into the save dialog and Save pressed, then the message box read and closed
                t.Tick += (s, e) =>
                {
                    // Reads private fields of the dialog implementation by name; its form is
                    // visible only while the dialog is up.
                    if (((Form)Field(dlg, typeof(FileDialog), "form"))?.Visible == true)
                    {
                        ((ComboBox)Field(dlg, typeof(FileDialog), "fileNameComboBox")).Text = file;
                        ((Button)Field(dlg, typeof(FileDialog), "openSaveButton")).PerformClick();
                        return;
                    }
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box != null) { shown = (string)Field(box, box.GetType(), "msgbox_text"); box.Close(); }
                };
                t.Start();
                // Returns only after the dialog and the message box have both closed.
                Find<Button>(panel).Single(b => b.Name == "btnExport").PerformClick();
            }
            Assert.False(File.Exists(file));
            Assert.NotNull(shown);
        }

            [Fact]
        public void RelayCfgStatusTellsMissingDisabledAndNewerFilesAndLeavesThePanelOff()
        {
            var relay = new cTALSATORRelayControl(null, drv.Com);
            // Reports NotExist because no Other.relaycfg exists in the folder.
            Assert.Equal(cTALSATORRelayControl.RelayCfgStatus.NotExist, relay.SetRelayCfg(dir, "Other"));

            string file = Path.Combine(dir, "Bench.relaycfg");
            var doc = new System.Xml.XmlDocument();
            doc.Load(file);
            // Rewrites the version element of the file written in the constructor to 2, which
            // SetRelayCfg reports as OlderRelayConfigExist.
            doc.SelectSingleNode("/relaycfg/version").InnerText = "2";
            doc.Save(file);
            Assert.Equal(cTALSATORRelayControl.RelayCfgStatus.OlderRelayConfigExist, relay.SetRelayCfg(dir, "Bench"));

            Assert.Equal(0, RelayCfgFile.Write(file, new RelayCfg { Enable = false }));
            Assert.Equal(cTALSATORRelayControl.RelayCfgStatus.Disabled, relay.SetRelayCfg(dir, "Bench"));
            // With a disabled config PostInitialize returns false, and the empty Sets shows that
            // nothing was written to the driver.
            Assert.False(relay.PostInitialize(new IndexBounds(0, 9), new IndexBounds(100, 109), dir, "drv"));
            Assert.Empty(drv.Sets);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Console;
using Console.Shared;
using Console.Shared.TopBar;
using Xunit;

namespace Console.Tests
{
    /// <summary>A panel as the panel libraries write them.</summary>
    [ConsolePanel]
    public class TestPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize
    {
        [ConsoleBrowsable(true, false)]
        public string Caption { get; set; } = "";
        public void OnUpdateData() { }
        public void OnUpdateUI() { }
        public void OnMessage(string Message) { }
        public int CircuitIndex { set { } }
        public bool IsDirty { get; set; }
        public DevExpress.XtraBars.PopupMenu Actions { get { return null; } }
        public bool ReadOnly { get; set; }
        public void ReadWrite(bool Read, XmlNode node) { Xml.ReadWritePropertyElement(Read, node, this, "Caption", ""); }
    }

    /// <summary>The Console's main window over a solution folder made for each test.</summary>
    public class ConsoleTests : IDisposable
    {
        static readonly string PanelType = typeof(TestPanel).AssemblyQualifiedName;
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "console-tests-" + Guid.NewGuid().ToString("N"));
        frmMain _Main;

        public ConsoleTests()
        {
            Directory.CreateDirectory(Path.Combine(_Dir, "Layouts"));
            File.WriteAllText(Path.Combine(_Dir, "zenrelia.ini"), "[na]\n");
            Environment.SetEnvironmentVariable("SUPPORTDIR", _Dir);
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "zenrelia.ini"));
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(_Dir, "ms"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Dir, "rdb"));
        }

        public void Dispose()
        {
            if (_Main != null && !_Main.IsDisposed)
                _Main.Close();
            Program.mainWnd = null;
            try { Directory.Delete(_Dir, true); } catch (IOException) { }
        }

        void WriteLayout(string Name, string Extra, string Caption = null)
        {
            string panels = Caption == null ? "" : "<Panel><Type>" + PanelType + "</Type><Position><X>10</X><Y>10</Y><Width>200</Width>" +
                "<Height>100</Height></Position><Properties><Caption>" + Caption + "</Caption></Properties></Panel>";
            File.WriteAllText(Path.Combine(_Dir, "Layouts", Name + ".layout"),
                "<Layout><DisplayName>" + Name + "</DisplayName>" + Extra + "<Panels>" + panels + "</Panels><Connectors /></Layout>");
        }

        frmMain Start()
        {
            _Main = new frmMain(new[] { "/skipselectsupport" });
            Program.mainWnd = _Main;
            _Main.Show();
            Pump(() => false, 300);
            return _Main;
        }

        static void Pump(Func<bool> Until, int Ms = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(Ms);
            while (!Until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Posts Text to the Softpanel slot from a shell, as another program does.</summary>
        void SendFromOtherProcess(string Text)
        {
            string dir = Path.Combine(_Dir, "ms", "softpanel");
            var psi = new ProcessStartInfo("/bin/sh", "-c 'n=$(date +%s%N)-$$-1; printf \"%s\" \"$0\" > \"$1/$n.tmp\" && mv \"$1/$n.tmp\" \"$1/$n.msg\"' '" + Text + "' '" + dir + "'")
            { UseShellExecute = false };
            using (var p = Process.Start(psi))
                p.WaitForExit();
        }

        static string Caption(LayoutForm lf) => ((TestPanel)lf.Panels.Single().Panel).Caption;

        [Fact]
        public void StartOpensTheLayoutsMarkedForStartupAndTheDefaultLayout()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            WriteLayout("B", "<LoadOnStartup>false</LoadOnStartup><DefaultLayout>true</DefaultLayout>");
            WriteLayout("C", "<LoadOnStartup>false</LoadOnStartup>");
            var main = Start();

            Assert.Equal(new[] { "A", "B" }, main.Layouts.Select(l => l.FileName).OrderBy(n => n));
            Assert.Equal("B", main.DefaultLayout.FileName);
            Assert.Equal("rpm", Caption(main.FindLayoutByFileName("A")));
            Assert.True(main.FindLayoutByFileName("A").IsMdiChild);
            Assert.False(main.FindLayoutByFileName("A").IsDirty);
        }

        [Fact]
        public void PanelAddedAndSavedComesBackWhenReloadLayoutIsSentByAnotherProcess()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            var main = Start();
            LayoutForm lf = main.FindLayoutByFileName("A");
            ChildForm cf = lf.AddPanel(PanelType, null);
            ((TestPanel)cf.Panel).Caption = "torque";
            Assert.True(lf.Save());

            SendFromOtherProcess("$RELOADLAYOUT;A");
            Pump(() => main.FindLayoutByFileName("A") != lf);

            LayoutForm again = main.FindLayoutByFileName("A");
            Assert.NotSame(lf, again);
            Assert.True(lf.IsDisposed);
            Assert.Equal("torque", Caption(again));
            Assert.Same(again, main.DefaultLayout);
        }

        [Fact]
        public void ToolbarsAndStatusItemsAreReadAndWrittenBackWhenExitIsSentByAnotherProcess()
        {
            string id = Guid.NewGuid().ToString();
            File.WriteAllText(Path.Combine(_Dir, "AutomationPanel.xml"),
                "<Console><Toolbars><Toolbar module=\"m1\"><DisplayName>Tools</DisplayName><ID>" + id + "</ID><Type>" + PanelType +
                "</Type><Properties><Caption>tb</Caption></Properties></Toolbar></Toolbars>" +
                "<StatusBar><Indicator><Name>Speed</Name></Indicator><MailMsg><Text>Go</Text><Message>$GO</Message></MailMsg></StatusBar></Console>");
            var main = Start();

            var tp = main._DockManager.Panels.OfType<DevExpress.XtraBars.Docking.DockPanel>().Single();
            Assert.Equal("Tools", tp.Text);
            Assert.Equal("tb", ((TestPanel)PanelHelper.GetPanelUserControl(tp)).Caption);
            Assert.Equal(new[] { "Indicator", "MailMsg" }, main.StatusItems.Select(i => i.GetType().Name));

            SendFromOtherProcess("$EXIT");
            Pump(() => main.IsDisposed || !main.Visible);
            Assert.True(main.IsDisposed || !main.Visible);

            var doc = new XmlDocument();
            doc.Load(Path.Combine(_Dir, "AutomationPanel.xml"));
            XmlNode t = doc.SelectSingleNode("Console/Toolbars/Toolbar");
            Assert.Equal(id, t.SelectSingleNode("ID").InnerText);
            Assert.Equal("m1", t.Attributes["module"].Value);
            Assert.Equal("tb", t.SelectSingleNode("Properties/Caption").InnerText);
            Assert.NotNull(doc.SelectSingleNode("Console/DockManager/XtraSerializer"));
            Assert.Equal("Speed", doc.SelectSingleNode("Console/StatusBar/Indicator/Name").InnerText);
            Assert.Equal("$GO", doc.SelectSingleNode("Console/StatusBar/MailMsg/Message").InnerText);
        }

        [Fact]
        public void PropertySearchFindsValuesInOpenAndUnopenedLayouts()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            WriteLayout("B", "<LoadOnStartup>false</LoadOnStartup>", "rpm2");
            var main = Start();

            main.PanelProperties(null);
            var pm = Application.OpenForms.OfType<Form>().SelectMany(f => f.Controls.OfType<ConsolePropertyManager>()).Single();
            pm.AddSearchText(" rpm ");
            pm.FindType = Shared.PropertyManager.FindTypeEnum.Text;
            pm.Search();

            Assert.Equal(new[] { "A:rpm", "B:rpm2" }, pm.SearchResults.Where(r => r.Name == "Caption").Select(r => r.LayoutName + ":" + r.Text).OrderBy(s => s));
            Assert.Null(main.FindLayoutByFileName("B"));
        }

        [Fact]
        public void StatusBarItemsEditedInTheListDialogAreShownAndSaved()
        {
            var main = Start();
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dlg = Application.OpenForms.OfType<ListPropertiesForm>().FirstOrDefault();
                if (dlg == null) return;
                timer.Stop();
                dlg.Objects.Add(new Ticker { Name = "Speed", Width = 80 });
                dlg.DialogResult = DialogResult.OK;
            };
            timer.Start();
            main.EditStatusBar();

            Assert.Equal(1, main.StatusBar.ItemLinks.Count);
            main.ReadWriteSettings(false);
            var doc = new XmlDocument();
            doc.Load(Path.Combine(_Dir, "AutomationPanel.xml"));
            Assert.Equal("80", doc.SelectSingleNode("Console/StatusBar/Ticker/Width").InnerText);
        }
    }
}

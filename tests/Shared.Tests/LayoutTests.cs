/*
 * Runs a layout form against a minimal panel and host. It loads a layout from XML, writes it back
 * out, and reloads it into a second form to check that panels, groups, positions and connectors
 * survive. It also checks that the scratchpad dialog's undo chain reaches its own manager, and how
 * the panel picker scans an assembly. TestPanel and TestApp supply only the interface members the
 * layout needs; most of them do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Console;
using Console.Shared;
using Xunit;

namespace Shared.Tests
{
    /// <summary>A panel as the panel libraries write them.</summary>
    [ConsolePanel, DisplayName("Test Panel"), SingleInstance(true)]
    public class TestPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize
    {
        public string Caption { get; set; } = "";
        public string LastMessage;
        public void OnUpdateData() { }
        public void OnUpdateUI() { }
        /// <summary>
        /// Keeps only the most recent message, so a later message overwrites an earlier one.
        /// </summary>
        public void OnMessage(string Message) { LastMessage = Message; }
        /// <summary>
        /// The setter ignores the index; circuits play no part in these tests.
        /// </summary>
        public int CircuitIndex { set { } }
        public bool IsDirty { get; set; }
        /// <summary>
        /// No actions menu is offered.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu Actions { get { return null; } }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Caption is the only property stored, as a child element with "" as its default.
        /// Position, DisplayName and GroupID are handled by the layout itself.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node) { Xml.ReadWritePropertyElement(Read, node, this, "Caption", ""); }
    }

    /// <summary>The host a layout talks to, as the Console programs build it.</summary>
    public class TestApp : IConsoleApp, IMessageBox
    {
        /// <summary>
        /// Follows the host callbacks: a panel is added on OnPanelAdded and removed on
        /// OnPanelRemoved.
        /// </summary>
        public List<object> Added = new List<object>();
        public bool ReadOnly { get; set; }
        public string MessageBoxTitle { get { return "Test"; } }
        public void SubObjectsSelected(IEnumerable<object> SubObjects) { }
        public void PanelActivated(object uc, object subobject) { }
        public bool HandleHotKey(ref Message msg, Keys keyData) { return false; }
        public void DuplicatePanel(LayoutForm lf, object p, Rectangle Bounds, string DisplayName) { }
        public void LayoutClosed(LayoutForm lf, bool Dirty = true) { }
        public bool CanAddPanel(string strPanelType, bool Precheck) { return true; }
        public void UpdatePanelBackground(object o) { }
        public bool CanClosePanel() { return true; }
        public void PanelProperties(object uc, string DisplayName = null) { }
        public void FillDuplicateMenu(DevExpress.XtraBars.BarSubItem menuDuplicate, DevExpress.XtraBars.ItemClickEventHandler Handler, LayoutForm Layout) { }
        public bool IsLayoutFloating(LayoutForm lf) { return false; }
        /// <summary>
        /// Always answers No, so no export runs before an import.
        /// </summary>
        public DialogResult Toolbar_ExportBeforeImport() { return DialogResult.No; }
        public void _MsgNotify(string sMessage, MsgLog.eMsgType eType = MsgLog.eMsgType.MSGLOG_TYPE_ERROR) { }
        public void OnPanelAdded(object ucPanelAdded) { Added.Add(ucPanelAdded); }
        public void OnPanelRemoved(object ucPanelRemoved) { Added.Remove(ucPanelRemoved); }
        /// <summary>
        /// Each host has its own undo manager, so two forms in one test do not share history.
        /// </summary>
        public UndoManager UndoManager { get; } = new UndoManager();
        public bool IsPanelToHide(string strPanelType) { return false; }
        public bool IsPropertyToHide(string strType, string strPropName, object[] objects) { return false; }
        public void MessageBox(string Message) { }
    }

    /// <summary>A layout hosting panels: save and load, and the panel picker.</summary>
    public class LayoutTests
    {
        /// <summary>
        /// The layout's Type element has to carry the assembly-qualified name so the loader can
        /// find and create the panel type.
        /// </summary>
        static readonly string PanelType = typeof(TestPanel).AssemblyQualifiedName;

        [Fact]
        public void LayoutSavedAndLoadedKeepsPanelsAndConnectors()
        {
            var doc = new XmlDocument();
            // The layout holds one panel at (30,40), 200×120, in group G1 with Caption "rpm", and
            // one CDLine connector from (1,2) to (50,60).
            doc.LoadXml("<Layout><DisplayName>Main</DisplayName><Panels><Panel><Type>" + PanelType + "</Type>" +
                "<Position><X>30</X><Y>40</Y><Width>200</Width><Height>120</Height></Position><DisplayName>Speed</DisplayName>" +
                "<GroupID>G1</GroupID><Properties><Caption>rpm</Caption></Properties></Panel></Panels>" +
                "<Connectors><Connector Type=\"CDLine\"><P1><X>1</X><Y>2</Y></P1><P2><X>50</X><Y>60</Y></P2></Connector></Connectors></Layout>");
            var app = new TestApp();
            using (var lf = new LayoutForm(app))
            {
                // ReadWrite loads when its first argument is true and saves when it is false,
                // using the same element paths in both directions.
                lf.ReadWrite(true, doc.DocumentElement);
                Assert.Single(lf.Panels);
                var panel = (TestPanel)lf.Panels[0].Panel;
                Assert.Equal("rpm", panel.Caption);
                Assert.Equal("Speed", panel.DisplayName);
                Assert.Equal("G1", panel.GroupID);
                // The loaded panel is linked back to the form that owns it.
                Assert.Same(lf, lf.Panels[0].ParentLayout);
                Assert.Equal(1, lf.Connectors.ItemCount);

                var outDoc = new XmlDocument();
                // The Layout element has to exist before saving, because ReadWrite writes its
                // children into the node it is given.
                var root = outDoc.AppendChild(outDoc.CreateElement("Layout"));
                lf.ReadWrite(false, root);
                Assert.Equal("rpm", root.SelectSingleNode("Panels/Panel/Properties/Caption").InnerText);
                Assert.Equal(PanelType, root.SelectSingleNode("Panels/Panel/Type").InnerText);
                Assert.Equal("G1", root.SelectSingleNode("Panels/Panel/GroupID").InnerText);
                Assert.Equal("50", root.SelectSingleNode("Connectors/Connector/P2/X").InnerText);

                using (var lf2 = new LayoutForm(new TestApp()))
                {
                    lf2.ReadWrite(true, root);
                    // The form reloaded from the saved XML must give the same panel bounds as the
                    // first form, which shows that Position was written as well as read.
                    Assert.Equal(lf.Panels[0].Bounds, lf2.Panels[0].Bounds);
                    Assert.Equal("Main", lf2.DisplayName);
                }
            }
        }

        [Fact]
        public void ScratchpadPropertyEditMarksTheScratchpadsUndoManagerDirty()
        {
            using (var dlg = new DlgLayoutScratchpad())
            {
                // Reads the private "pm" field by reflection. If the field is renamed, GetField
                // returns null and this line throws.
                var pm = (Console.Shared.PropertyManager)typeof(DlgLayoutScratchpad).GetField("pm", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dlg);
                Assert.False(dlg.UndoManager.IsDirty);
                // The change is added to the property manager's own undo manager, but the
                // scratchpad's manager is the one checked. It turns dirty only through the parent
                // link.
                pm.UndoManager.Add(new UndoPropertyChange(new Item(), "Name", "a", "b"));
                Assert.True(dlg.UndoManager.IsDirty, "the property manager's undo is chained under the scratchpad's");
            }
        }

        [Fact]
        public void PanelPickerFindsConsolePanelsAndSkipsMissingLibraries()
        {
            var list = new List<PanelItem>();
            // Scans the assembly file for console panel types and adds one PanelItem for each to
            // the list. The null argument means nothing is excluded.
            PanelSelect.LoadAssemblyPanels(typeof(TestPanel).Assembly.Location, null, ref list);
            var item = Assert.Single(list);
            Assert.Equal("Test Panel", item.DisplayName);
            Assert.True(item.SingleInstance);
            // A file that does not exist adds nothing and does not throw, so the list keeps its
            // single item.
            PanelSelect.LoadAssemblyPanels(Path.Combine(Path.GetTempPath(), "AutomationPanel.Panels.Chart.dll"), null, ref list);
            Assert.Single(list);
            // Without the exclusion this second scan would add another TestPanel. Excluding by
            // short class name keeps the count at one.
            PanelSelect.LoadAssemblyPanels(typeof(TestPanel).Assembly.Location, new HashSet<string> { "TestPanel" }, ref list);
            Assert.Single(list);
        }
    }
}

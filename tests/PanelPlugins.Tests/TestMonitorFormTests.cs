/*
 * Drives the test monitor panel through its IConsolePanel messages. Selecting a schedule mails the
 * softpanel slot, start and stop mail the data engine, and the values written to numSysSchState,
 * read back on OnUpdateUI, set which buttons are enabled. A procedure test sends its own start
 * mail instead, and an exit message clears the selection. The inner test control, its combo and
 * its buttons are reached through private fields.
 */
using System.Linq;
using Console.Shared;
using DevExpress.XtraEditors;
using Panels.Engine;
using Xunit;

namespace PanelPlugins.Tests
{
    [Collection("env")]
    public class TestMonitorFormTests
    {
        const string Engine = @"\\.\mailslot\Data_Engine", Softpanel = @"\\.\mailslot\Softpanel";

        [Fact]
        public void ListsTheToolbarTestsSendsTheirCommandsAndFollowsTheScheduleState()
        {
            var panel = Env.Create<TestMonitorForm>("Panels.Engine.dll", "<Properties><Offset>0, 0</Offset></Properties>");
            var form = Env.Show(panel);
            var monitor = (IConsolePanel)panel;
            try
            {
                object ctrl = Env.Field<object>(panel, "testctrl");
                var combo = Env.Field<ComboBoxEdit>(ctrl, "cboTests");
                var start = Env.Field<SimpleButton>(ctrl, "Button1");
                var stop = Env.Field<SimpleButton>(ctrl, "Button2");
                // Sorted before comparing, so the order in which the toolbar lists the tests does
                // not matter.
                Assert.Equal(new[] { "Sweep", "Warmup" }, combo.Properties.Items.Cast<object>().Select(o => o.ToString()).OrderBy(s => s).ToArray());
                Env.Drain(Engine);
                Env.Drain(Softpanel);
                // Writes 0 to the state channel and expects a zero return, so the schedule starts
                // from that state.
                Assert.Equal(0, RDB.RDBGetHandleWriteDouble("numSysSchState", 0));

                // a schedule: start and stop run the INI's procedures, the state channel drives the buttons
                monitor.OnMessage("SelectTest: Warmup");
                Assert.Equal("$ShowSchedule;Warmup", Env.Mail(Softpanel));
                monitor.OnMessage("StartTest");
                Assert.Equal("sequence start SchStart", Env.Mail(Engine));
                // With the state at 3 after start, the next OnUpdateUI disables Start and enables
                // Stop.
                Assert.Equal(0, RDB.RDBGetHandleWriteDouble("numSysSchState", 3));
                monitor.OnUpdateUI();
                Assert.False(start.Enabled);
                Assert.True(stop.Enabled);
                // Selecting Sweep while Warmup runs leaves the combo on Warmup.
                monitor.OnMessage("SelectTest: Sweep"); // refused while running
                Assert.Equal("Warmup", combo.Text);
                monitor.OnMessage("StopTest");
                Assert.Equal("sequence start SchStop", Env.Mail(Engine));
                // State 4 after stop lets Start enable again.
                Assert.Equal(0, RDB.RDBGetHandleWriteDouble("numSysSchState", 4));
                monitor.OnUpdateUI();
                Assert.True(start.Enabled);

                // a procedure: its buttons send the .bar file's mail
                monitor.OnMessage("SelectTest: Sweep");
                Assert.Equal("Sweep", combo.Text);
                monitor.OnMessage("StartTest");
                Assert.Equal("proc start Sweep", Env.Mail(Engine));
                monitor.OnMessage("SchExit: Sweep");
                // SchExit for the selected test leaves no item selected.
                Assert.Equal(-1, combo.SelectedIndex);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ATestFileMissingOnDiskHasNoStatusChannel()
        {
            var panel = Env.Create<TestMonitorForm>("Panels.Engine.dll", "<Properties><Offset>0, 0</Offset></Properties>");
            object ctrl = Env.Field<object>(panel, "testctrl");
            var get = ctrl.GetType().GetMethod("GetScheduleStatusChannel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // Calls the private lookup with an absent file under support/tests and expects an
            // empty channel name.
            Assert.Equal("", get.Invoke(ctrl, new object[] { System.IO.Path.Combine(Env.Dir, "support/tests/Missing.tsc") }));
            panel.Dispose();
        }
    }
}

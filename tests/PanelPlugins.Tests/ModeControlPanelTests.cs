/*
 * Runs the engine mode control panel against the data engine slot and the copied support folder.
 * Its first mode pair is applied on start, and typed setpoints land on RDB channels. The effects
 * of messages passed to OnMessage are awaited with Until rather than read at once. Two further
 * tests build the panel without showing it: one checks the range rows' column layout, the other
 * that a mode file ending in a blank line yields one entry. Every test drains the engine slot, so
 * mail left by one panel cannot satisfy another test's Mail.
 */
using System.IO;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraEditors;
using Panels.Tools.Engine;
using Xunit;

namespace PanelPlugins.Tests
{
    [Collection("env")]
    public class ModeControlPanelTests
    {
        const string Engine = @"\\.\mailslot\data_engine";

        [Fact]
        public void SwitchesToTheFirstModePairWritesTypedSetpointsAndObeysMail()
        {
            // Cleared before the panel exists, so the PID mails read next come from this panel.
            Env.Drain(Engine);
            var panel = Env.Create<ModeControlPanel>("Panels.Tools.Engine.dll");
            var form = Env.Show(panel);
            try
            {
                // mode.lst line 1: the pair's pid files go to the data engine and master.ini
                Assert.Equal("PID Modify HS1 DynoSpeed.pid", Env.Mail(Engine));
                Assert.Equal("PID Modify HS2 ThrottleTorque.pid", Env.Mail(Engine));
                Assert.Contains("CurrentPidControlLoopGroup1Name=DynoSpeed.pid", File.ReadAllText(Path.Combine(Env.Dir, "support/master.ini")));
                var slider = Env.Field<TrackBarControl>(panel, "trackBarControl1");
                Assert.Equal(300000, slider.Properties.Maximum); // 3000 rpm at two decimals

                // a typed setpoint (Enter) is written to the loop's setpoint channel, clamped to its range
                var edit = Env.Field<TextEdit>(panel, "textEditValue1");
                // Text and IsModified are both set before Enter is raised through the protected
                // OnKeyPress.
                edit.Text = "1500";
                edit.IsModified = true;
                Env.Raise(edit, "OnKeyPress", new KeyPressEventArgs('\r'));
                // Compared to three decimals, since the channel value is a double.
                Assert.Equal(1500, Env.Read("SpeedSP"), 3);
                edit.Text = "9000";
                edit.IsModified = true;
                Env.Raise(edit, "OnKeyPress", new KeyPressEventArgs('\r'));
                // 9000 is above the loop's 3000 maximum, so the setpoint written is 3000.
                Assert.Equal(3000, Env.Read("SpeedSP"), 3);

                panel.OnMessage("$DISABLEPIDSLIDERS");
                // Polled because the message's effect does not appear at once.
                Assert.True(Env.Until(() => !slider.Enabled, 2000));
                panel.OnMessage("$ENABLEPIDSLIDERS");
                Assert.True(Env.Until(() => slider.Enabled, 2000));
                panel.OnMessage("$AUTO");
                // $AUTO sets Auto_Mode to 1 and also leaves the slider disabled.
                Assert.True(Env.Until(() => Env.Read("Auto_Mode") == 1, 2000));
                Assert.False(slider.Enabled);
                panel.OnMessage("$MANUAL");
                Assert.True(Env.Until(() => Env.Read("Auto_Mode") == 0, 2000));

                // a pair with a procedure switches by starting it
                panel.OnMessage("LOADMODEFILE mode.lst DynoTorque ThrottleSpeed");
                // Only mail starting with "Sequence" is matched; any other mail before it is
                // dropped.
                Assert.Equal("Sequence Start ModeSwitch", Env.Mail(Engine, "Sequence"));
                // The second pair's name is written to the Group2 entry of master.ini.
                Assert.Contains("CurrentPidControlLoopGroup2Name=ThrottleSpeed.pid", File.ReadAllText(Path.Combine(Env.Dir, "support/master.ini")));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void EachRangeRowShowsMinUnitsAndMaxInItsThreeColumns()
        {
            var panel = Env.Create<ModeControlPanel>("Panels.Tools.Engine.dll");
            try
            {
                foreach (string n in new[] { "1", "2" })
                {
                    // Rows and labels are found by name, with the suffix 1 or 2.
                    var row = Env.Field<TableLayoutPanel>(panel, "tableLayoutPanelRange" + n);
                    Assert.Equal(0, row.GetPositionFromControl(Env.Field<LabelControl>(panel, "labelMin" + n)).Column);
                    Assert.Equal(1, row.GetPositionFromControl(Env.Field<LabelControl>(panel, "labelUnits" + n)).Column);
                    Assert.Equal(2, row.GetPositionFromControl(Env.Field<LabelControl>(panel, "labelMax" + n)).Column);
                }
            }
            finally
            {
                panel.Dispose();
                Env.Drain(Engine);
            }
        }

        [Fact]
        public void ModeFileWithABlankLastLineListsItsPair()
        {
            string file = Path.Combine(Env.Dir, "support/blank.lst");
            // One pair line, then an empty line, both ending in CRLF.
            File.WriteAllText(file, "DynoSpeed.pid\tThrottleTorque.pid\r\n\r\n");
            var panel = Env.Create<ModeControlPanel>("Panels.Tools.Engine.dll");
            try
            {
                // The private method is called directly, with the file and two null arguments.
                panel.GetType().GetMethod("InitializeModeDropDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(panel, new object[] { file, null, null });
                // The blank line adds no menu entry, which leaves just the pair.
                Assert.Equal(1, Env.Field<DevExpress.XtraBars.PopupMenu>(panel, "popupMenuModes").ItemLinks.Count);
            }
            finally
            {
                panel.Dispose();
                Env.Drain(Engine);
            }
        }
    }
}

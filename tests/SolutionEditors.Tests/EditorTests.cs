using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Console;
using Console.Shared;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SolutionData;
using Xunit;

namespace SolutionEditors.Tests
{
    /// <summary>
    /// The editors on the sample solution's items: a value changed through the editor's own handlers is
    /// in the file after the solution is saved. (The editors are made directly, as SolutionBuilder does
    /// behind its licence check.)
    /// </summary>
    public class EditorTests : IDisposable
    {
        readonly string _Root = Path.Combine(Path.GetTempPath(), "solutioneditors-" + Guid.NewGuid().ToString("N"));
        readonly string _Dir;
        readonly Form _Form = new Form();

        public EditorTests()
        {
            _Dir = Path.Combine(_Root, "Sample");
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "solution"), _Dir);
            // a limit group (limits version 3.2) and a log order list beside the sample's items
            File.AppendAllText(Path.Combine(_Dir, "zenrelia.ini"), "LimitsVer=3.2\r\n");
            Directory.CreateDirectory(Path.Combine(_Dir, "Limits"));
            File.WriteAllText(Path.Combine(_Dir, "Limits", "default.lim"), "Voltage\t2.5\t2.8\t4.2\t4.3\t0.0\t0.0\tNone\tNone\tNone\tNone\t0\t1\r\n");
            File.WriteAllText(Path.Combine(_Dir, "Limits", "Hot.LIM"), "Voltage\t2.5\t2.8\t4.2\t4.3\t0.0\t0.0\tNone\tNone\tNone\tNone\t0\t1\r\n");
            Directory.CreateDirectory(Path.Combine(_Dir, "Data"));
            File.WriteAllText(Path.Combine(_Dir, "Data", "Main.lol"), "Voltage\tV\r\nCurrent\tV\r\n");
            Directory.CreateDirectory(Path.Combine(_Dir, "DigitalOutConds"));
            File.WriteAllText(Path.Combine(_Dir, "DigitalOutConds", "Out.dco"), "+0.00 SET Voltage 1.0\r\n");
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "zenrelia.ini"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Root, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(_Dir, "DB", "Channels.fil"));
            // the system folder with the installation's files, as out/'s programs find it (the repository root)
            Environment.SetEnvironmentVariable("SYSTEMDIR", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..")));
            AppInfo.DesignMode = true;
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
        }

        public void Dispose()
        {
            _Form.Dispose();
            Solution.Reset();
            Environment.SetEnvironmentVariable("ZENRELIA_INI", null);
            Environment.SetEnvironmentVariable("RDB_DIR", null);
            Environment.SetEnvironmentVariable("RDB_CHANNELS", null);
            Environment.SetEnvironmentVariable("SYSTEMDIR", null);
            try { Directory.Delete(_Root, true); } catch (IOException) { }
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(to + d.Substring(from.Length));
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(f, to + f.Substring(from.Length));
        }

        static T Item<T>(SolutionFileCollection<T> c, string name) where T : SolutionFile, new()
        {
            return c.List.Single(x => string.Compare(x.Name, name, true) == 0);
        }

        /// <summary>Shows the editor on a form, as SolutionBuilder's view host does.</summary>
        T Show<T>(T editor, object item) where T : Control, ISolutionEditor
        {
            editor.Dock = DockStyle.Fill;
            _Form.Controls.Add(editor);
            _Form.Show();
            editor.Item = item;
            Application.DoEvents();
            return editor;
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>Clicks one of the editor's bar buttons.</summary>
        static void Click(object editor, string button)
        {
            ((DevExpress.XtraBars.BarItem)Field(editor, button)).PerformClick();
        }

        string Saved(params string[] path)
        {
            Assert.True(Solution.Save());
            return File.ReadAllText(Path.Combine(_Dir, Path.Combine(path)));
        }

        [Fact]
        public void ScheduleEditorWritesAnEditedCellToTheSchedule()
        {
            var sc = Item(Solution.Schedules, "Charge");
            var editor = Show(new ScheduleEditor(), sc);
            GridView view = ControlsOf(editor).OfType<GridControl>().Select(g => g.MainView).OfType<GridView>().Single(v => v.Name == "Steps");
            view.SetRowCellValue(1, view.Columns[2], "Rest");
            string saved = Saved("Schedules", "Charge.sc2");
            Assert.Contains("60\t3.60\tRest\tVoltage", saved);
            Assert.Equal(saved.IndexOf("[STARTDEFINITION]"), saved.LastIndexOf("[STARTDEFINITION]"));
        }

        [Fact]
        public void ScheduleEditorFormatsATypedStepTimeAndSavesIt()
        {
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            GridView view = ControlsOf(editor).OfType<GridControl>().Select(g => g.MainView).OfType<GridView>().Single(v => v.Name == "Steps");
            Edit(view, 1, view.Columns[0].FieldName, "90");
            Assert.Equal("000:01:30.00", view.GetRowCellValue(1, view.Columns[0]));
            Assert.Contains("90\t3.60\tCharge", Saved("Schedules", "Charge.sc2"));
        }

        /// <summary>Shows the Set Value Tables editor on Out.dco with the cell's editor open, the text typed in its box.</summary>
        GridView TypeInSetValueTable(string field, string text)
        {
            var view = (GridView)Field(Show(new SetValueTablesEditor(), Item(Solution.SetValueTables, "Out")), "gridView1");
            view.FocusedRowHandle = 0;
            view.FocusedColumn = view.Columns.ColumnByFieldName(field);
            view.ShowEditor();
            ControlsOf(view.ActiveEditor).OfType<TextBox>().Single().Text = text;
            return view;
        }

        [Fact]
        public void SetValueTablesEditorTakesATypedDelay()
        {
            var view = TypeInSetValueTable("Delay", "1.5");
            Assert.True(view.PostEditor());
            Assert.Contains("\n+1.5 SET Voltage", Saved("DigitalOutConds", "Out.dco"));
        }

        [Fact]
        public void SetValueTablesEditorShowsWhyATypedValueIsRefused()
        {
            var view = TypeInSetValueTable("SetValue", "abc");
            string shown = null;
            using (var ok = new Timer { Interval = 100, Enabled = true })
            {
                ok.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) { shown = (string)Field(f, "msgbox_text"); f.Close(); } };
                view.PostEditor();
            }
            Assert.Equal("Set value invalid value", shown);
            Assert.NotNull(view.ActiveEditor);
        }

        /// <summary>A click on another cell (whose column has no check) with a refused value: the message once, the editor
        /// stays open in its own cell, and Esc gives the old value back.</summary>
        [Fact]
        public void SetValueTablesEditorKeepsARefusedValueInItsCellWhenAnotherCellIsClicked()
        {
            var view = TypeInSetValueTable("SetValue", "abc");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            var r = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == view.Columns.ColumnByFieldName("Alias")).Index, 0, false);
            int shown = 0;
            using (var ok = new Timer { Interval = 100, Enabled = true })
            {
                ok.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) { shown++; f.Close(); } };
                foreach (int msg in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP on the Alias cell, as the window system hands them on
                    typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(table, new object[] { Message.Create(table.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)((r.Y + 5) << 16 | r.X + 5)) });
            }
            Assert.Equal(1, shown);
            Assert.Equal("SetValue", view.FocusedColumn.FieldName);
            Press(ControlsOf(view.ActiveEditor).OfType<TextBox>().Single(), Keys.Escape);
            Assert.Null(view.ActiveEditor);
            Assert.Equal("1.0", view.GetRowCellValue(0, "SetValue"));
        }

        /// <summary>A good value typed, then a click on another cell: the value is posted and the keyboard is with the grid.</summary>
        [Fact]
        public void SetValueTablesEditorLeavesTheKeyboardWithTheGridWhenAnotherCellIsClicked()
        {
            var view = TypeInSetValueTable("SetValue", "2.5");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            var r = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == view.Columns.ColumnByFieldName("Alias")).Index, 0, false);
            foreach (int msg in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP on the Alias cell, as the window system hands them on
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(table, new object[] { Message.Create(table.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)((r.Y + 5) << 16 | r.X + 5)) });
            Assert.Equal("2.5", view.GetRowCellValue(0, "SetValue"));
            Assert.True(table.Focused);
        }

        /// <summary>A posted value, then Ctrl+Z with a cell's editor open: the undo takes the editor out and the keyboard is with
        /// the grid, where Ctrl+Y redoes.</summary>
        [Fact]
        public void SetValueTablesEditorLeavesTheKeyboardWithTheGridAfterCtrlZInACellsEditor()
        {
            var view = TypeInSetValueTable("SetValue", "4.5");
            view.CloseEditor();
            view.ShowEditor();
            Press(ControlsOf(view.ActiveEditor).OfType<TextBox>().Single(), Keys.ControlKey, Keys.Z);
            Assert.Equal("1.0", view.GetRowCellValue(0, "SetValue"));
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            Assert.True(table.Focused);
            Press(table, Keys.ControlKey, Keys.Y);
            Assert.Equal("4.5", view.GetRowCellValue(0, "SetValue"));
        }

        /// <summary>F2 on a cell with no editor open opens its editor, and Enter in the editor posts it.</summary>
        [Fact]
        public void SetValueTablesEditorOpensACellsEditorOnF2AndPostsItOnEnter()
        {
            var view = (GridView)Field(Show(new SetValueTablesEditor(), Item(Solution.SetValueTables, "Out")), "gridView1");
            view.FocusedRowHandle = 0;
            view.FocusedColumn = view.Columns.ColumnByFieldName("SetValue");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            PressInTheLoop(table, Keys.F2);
            Assert.NotNull(view.ActiveEditor);
            var box = ControlsOf(view.ActiveEditor).OfType<TextBox>().Single();
            box.Text = "2.5";
            PressInTheLoop(box, Keys.Enter);
            Assert.Null(view.ActiveEditor);
            Assert.Equal("2.5", view.GetRowCellValue(0, "SetValue"));
        }

        /// <summary>In a grid whose view has no Enter handler of its own, Enter on a cell with no editor open opens its editor.</summary>
        [Fact]
        public void DataQualityGroupEditorOpensACellsEditorOnEnter()
        {
            var view = (GridView)Field(Show(new DataQualityGroupEditor(), Item(Solution.DataQualityGroups, "Pack")), "gridView1");
            view.FocusedRowHandle = 0;
            view.FocusedColumn = view.Columns.ColumnByFieldName("High");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            PressInTheLoop(table, Keys.Enter);
            Assert.NotNull(view.ActiveEditor);
            Assert.Equal(0, view.FocusedRowHandle);
        }

        /// <summary>In a row editor's grid (GridViewSolutionEditor) Enter ends one row down and Shift+Enter one row up, in the same
        /// column, with no editor open and from an open editor (its value posted first); on the first row Shift+Enter stays.</summary>
        [Fact]
        public void SetValueTablesEditorMovesARowOnEnterAndBackOnShiftEnter()
        {
            File.WriteAllText(Path.Combine(_Dir, "DigitalOutConds", "Out.dco"), "+0.00 SET Voltage 1.0\r\n+1.00 SET Voltage 2.0\r\n+2.00 SET Voltage 3.0\r\n+3.00 SET Voltage 4.0\r\n");
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            var view = (GridView)Field(Show(new SetValueTablesEditor(), Item(Solution.SetValueTables, "Out")), "gridView1");
            view.FocusedRowHandle = 1;
            view.FocusedColumn = view.Columns.ColumnByFieldName("SetValue");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            PressInTheLoop(table, Keys.Enter);
            Assert.Equal(2, view.FocusedRowHandle);
            Assert.Null(view.ActiveEditor);
            PressInTheLoop(table, Keys.ShiftKey, Keys.Enter);
            Assert.Equal(1, view.FocusedRowHandle);
            view.ShowEditor();
            ControlsOf(view.ActiveEditor).OfType<TextBox>().Single().Text = "2.5";
            // keys sent to the grid's window: Mono's keyboard hands them to the focused control, the editor's text box (and the
            // key-ups to the grid once the box is gone)
            PressInTheLoop(table, Keys.Enter);
            Assert.Equal("2.5", view.GetRowCellValue(1, "SetValue"));
            Assert.Equal(2, view.FocusedRowHandle);
            view.ShowEditor();
            ControlsOf(view.ActiveEditor).OfType<TextBox>().Single().Text = "3.5";
            PressInTheLoop(table, Keys.ShiftKey, Keys.Enter);
            Assert.Equal("3.5", view.GetRowCellValue(2, "SetValue"));
            Assert.Equal(1, view.FocusedRowHandle);
            Assert.Null(view.ActiveEditor);
            Assert.Equal("SetValue", view.FocusedColumn.FieldName);
            view.FocusedRowHandle = 0;
            PressInTheLoop(table, Keys.ShiftKey, Keys.Enter);
            Assert.Equal(0, view.FocusedRowHandle);
        }

        /// <summary>The set value table Out with four rows (Delays 1.25, 1.00, 0.00, 3.00) in its editor; its cell grid, which has the keyboard.</summary>
        DataGridView FourRowOut(out GridView view)
        {
            File.WriteAllText(Path.Combine(_Dir, "DigitalOutConds", "Out.dco"), "+1.25 SET Voltage 1.0\r\n+1.00 SET Voltage 2.0\r\n+0.00 SET Voltage 3.0\r\n+3.00 SET Voltage 4.0\r\n");
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            view = (GridView)Field(Show(new SetValueTablesEditor(), Item(Solution.SetValueTables, "Out")), "gridView1");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            return table;
        }

        /// <summary>Ctrl+X on a cell after another row's editor was opened and left with Esc is one undo step: Ctrl+Z gives back the
        /// cut value, and a second Ctrl+Z has nothing left to undo; a Ctrl+V on another row is one step too, undone at once.</summary>
        [Fact]
        public void SetValueTablesEditorUndoesACutAndAPasteInOneStepEach()
        {
            var table = FourRowOut(out GridView view);
            view.FocusedRowHandle = 0;
            view.FocusedColumn = view.Columns.ColumnByFieldName("Delay");
            view.ShowEditor();
            Press(ControlsOf(view.ActiveEditor).OfType<TextBox>().Single(), Keys.Escape);
            Assert.Null(view.ActiveEditor);
            view.FocusedRowHandle = 2;
            Press(table, Keys.ControlKey, Keys.X);
            Assert.Equal("", view.GetRowCellValue(2, "Delay"));
            Press(table, Keys.ControlKey, Keys.Z);
            Assert.Equal("0.00", view.GetRowCellValue(2, "Delay"));
            Press(table, Keys.ControlKey, Keys.Z);
            Assert.Equal("0.00", view.GetRowCellValue(2, "Delay"));
            Assert.Equal("1.25", view.GetRowCellValue(0, "Delay"));
            view.FocusedRowHandle = 0;
            Press(table, Keys.ControlKey, Keys.C);
            view.FocusedRowHandle = 3;
            Press(table, Keys.ControlKey, Keys.V);
            Assert.Equal("1.25", view.GetRowCellValue(3, "Delay"));
            Press(table, Keys.ControlKey, Keys.Z);
            Assert.Equal("3.00", view.GetRowCellValue(3, "Delay"));
        }

        /// <summary>A click on row 1's Delay and Shift+Down choose the Delay cells of rows 1 and 2; Ctrl+X, which sets the Delay
        /// column's caption (its total) and so rebuilds the columns, leaves those two cells chosen: after Ctrl+Z Copy takes them alone.</summary>
        [Fact]
        public void SetValueTablesEditorKeepsTheCellsChosenThroughACut()
        {
            var table = FourRowOut(out GridView view);
            ClickCell(table, table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == view.Columns.ColumnByFieldName("Delay")).Index, 1);
            PressInTheLoop(table, Keys.ShiftKey, Keys.Down);
            Press(table, Keys.ControlKey, Keys.X);
            Assert.Equal("", view.GetRowCellValue(2, "Delay"));
            Press(table, Keys.ControlKey, Keys.Z);
            Press(table, Keys.ControlKey, Keys.C);
            Assert.Equal("1.00\n0.00", Clipboard.GetText());
        }

        /// <summary>In Set Value Tables' cell-select grid, a click on row 0's Set Value and then on row 2's header: row 2 is the focused
        /// row and the one chosen, and Copy takes its cells.</summary>
        [Fact]
        public void SetValueTablesEditorChoosesTheRowWhoseHeaderIsClicked()
        {
            var table = FourRowOut(out GridView view);
            ClickCell(table, table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == view.Columns.ColumnByFieldName("SetValue")).Index, 0);
            PressInTheLoop(table, Keys.Escape);
            var r = table.GetRowDisplayRectangle(2, false);
            var click = new MouseEventArgs(MouseButtons.Left, 1, 5, r.Top + r.Height / 2, 0);
            foreach (string on in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" }) Raise(table, on, click);
            Assert.Equal(2, view.FocusedRowHandle);
            Press(table, Keys.ControlKey, Keys.C);
            Assert.Equal("0.00\tVoltage\t\t3.0", Clipboard.GetText());
        }

        /// <summary>Voltage with an alias and a customer name; the row menu's Show Customer Name ticked: the third column shows
        /// "Customer Name" over the customer name, and unticked "Alias" over the alias, at once.</summary>
        [Fact]
        public void SetValueTablesEditorShowsTheCaptionOfTheNamesShownAtOnce()
        {
            string fil = Path.Combine(_Dir, "DB", "Channels.fil");
            File.WriteAllText(fil, File.ReadAllText(fil).Replace("Description=Pack voltage", "Alias=PackV, Customer Name=Pack Volts, Description=Pack voltage"));
            // a new channel database, which loads the channels anew
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Root, "rdb2"));
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            var editor = Show(new SetValueTablesEditor(), Item(Solution.SetValueTables, "Out"));
            var table = ((GridView)Field(editor, "gridView1")).GridControl.Controls.OfType<DataGridView>().Single();
            Func<string> shown = () => table.Columns[2].HeaderText + ": " + table.Rows[0].Cells[2].FormattedValue;
            Assert.Equal("Alias: PackV", shown());
            Click(editor, "menuShowCustomerName");
            Assert.Equal("Customer Name: Pack Volts", shown());
            Click(editor, "menuShowCustomerName");
            Assert.Equal("Alias: PackV", shown());
        }

        /// <summary>The sample's Charge schedule with four steps (Voltage 3.60, 3.75, 3.80, 4.20) in its editor; its steps' view and
        /// cell grid, which has the keyboard.</summary>
        DataGridView FourStepCharge(out ScheduleEditor editor, out GridView view)
        {
            string sc = Path.Combine(_Dir, "Schedules", "Charge.sc2");
            File.WriteAllText(sc, File.ReadAllText(sc).Replace("30\t4.20\tTop up\tCellTemp\r\n", "30\t3.75\tTop up\tCellTemp\r\n30\t3.80\tRest\tVoltage\r\n30\t4.20\tTop up\tCellTemp\r\n"));
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            view = ControlsOf(editor).OfType<GridControl>().Select(g => g.MainView).OfType<GridView>().Single(v => v.Name == "Steps");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            return table;
        }

        /// <summary>A left click on the Voltage cell of a row of the schedule's cell grid.</summary>
        static void ClickVoltage(DataGridView Table, int Row) => ClickCell(Table, 1, Row);

        /// <summary>A left click on a cell of a cell grid (Row -1: on the column's header).</summary>
        static void ClickCell(DataGridView Table, int Column, int Row)
        {
            var r = Table.GetCellDisplayRectangle(Column, Row, false);
            var click = new MouseEventArgs(MouseButtons.Left, 1, r.Left + 5, r.Top + 5, 0);
            foreach (string on in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" }) Raise(Table, on, click);
        }

        /// <summary>In the schedule's cell-select grid, a click on step 1's Voltage, Esc, Enter, Enter: Copy takes step 3's
        /// Voltage, the cell the focus (and the selection) moved to; a Shift+click on step 4's Voltage then selects the range from
        /// that focused cell, not from the cell clicked last.</summary>
        [Fact]
        public void ScheduleEditorCopiesTheCellEnterMovedTo()
        {
            var table = FourStepCharge(out ScheduleEditor editor, out GridView view);
            ClickVoltage(table, 1);
            PressInTheLoop(table, Keys.Escape);
            PressInTheLoop(table, Keys.Enter);
            PressInTheLoop(table, Keys.Enter);
            Assert.Equal(3, view.FocusedRowHandle);
            Click(editor, "menuMatrixCopy");
            Assert.StartsWith("3.80" + Environment.NewLine + "[ColumnTypes]", Clipboard.GetText());
            Held(table, Keys.ShiftKey, () => ClickVoltage(table, 4));
            Click(editor, "menuMatrixCopy");
            Assert.StartsWith("3.80" + Environment.NewLine + "4.20" + Environment.NewLine + "[ColumnTypes]", Clipboard.GetText());
        }

        /// <summary>In the schedule's cell-select grid, whose editor opens on a press, a click on step 1's Voltage and Shift+Down
        /// in its editor: Copy takes steps 1 and 2; a Shift+click on step 3's Voltage then opens no editor, and Copy takes the
        /// three cells from step 1 to step 3.</summary>
        [Fact]
        public void ScheduleEditorCopiesTheCellsShiftDownAndShiftClickSelect()
        {
            var table = FourStepCharge(out ScheduleEditor editor, out GridView view);
            ClickVoltage(table, 1);
            Assert.NotNull(view.ActiveEditor);
            PressInTheLoop(table, Keys.ShiftKey, Keys.Down);
            Click(editor, "menuMatrixCopy");
            Assert.StartsWith("3.60" + Environment.NewLine + "3.75" + Environment.NewLine + "[ColumnTypes]", Clipboard.GetText());
            Held(table, Keys.ShiftKey, () => ClickVoltage(table, 3));
            Assert.Null(view.ActiveEditor);
            Click(editor, "menuMatrixCopy");
            Assert.StartsWith("3.60" + Environment.NewLine + "3.75" + Environment.NewLine + "3.80" + Environment.NewLine + "[ColumnTypes]", Clipboard.GetText());
        }

        /// <summary>Key pressed (a modifier), Act done while it is down, and the key let go, as Mono's keyboard hands them on.</summary>
        static void Held(Control C, Keys Key, Action Act)
        {
            Assembly swf = typeof(Control).Assembly;
            Type msg = swf.GetType("System.Windows.Forms.MSG");
            FieldInfo message = msg.GetField("message", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (int m in new[] { 0x100, 0x101 })
            {
                object key = Activator.CreateInstance(msg);
                message.SetValue(key, Enum.ToObject(message.FieldType, m));
                msg.GetField("wParam", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(key, (IntPtr)(int)Key);
                var queue = new System.Collections.Queue();
                queue.Enqueue(key);
                swf.GetType("System.Windows.Forms.XplatUI").GetMethod("SendInput", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { C.Handle, queue });
                for (DateTime end = DateTime.Now.AddSeconds(10); (Control.ModifierKeys == Keys.None) == (m == 0x100) && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
                if (m == 0x100) Act();
            }
        }

        [Fact]
        public void OneClickOnASetValueCellWithAButtonPutsTheFocusInItsText()
        {
            var view = (GridView)Field(Show(new SetValueTablesEditor(), Item(Solution.SetValueTables, "Out")), "gridView1");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            var r = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Set Value").Index, 0, false);
            Raise(table, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, r.Left + 5, r.Top + 5, 0));
            Raise(table, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, r.Left + 5, r.Top + 5, 0));
            Raise(table, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, r.Left + 5, r.Top + 5, 0));
            Assert.True(ControlsOf(view.ActiveEditor).OfType<TextBox>().Single().Focused);
        }

        [Fact]
        public void DBFileEditorWritesAnEditedChannelFieldToTheDBFile()
        {
            var db = Item(Solution.DBFiles, "Channels");
            var editor = Show(new DBFileEditor(), db);
            GridView view = (GridView)Field(editor, "gridView1");
            var sb = new System.Text.StringBuilder(256);
            int row = Enumerable.Range(0, db.GetNumChannels()).Single(r => db.GetChannelName(r, sb) && sb.ToString() == "Current");
            view.SetRowCellValue(row, view.Columns[DBFile.CFields.Description], "Charge current");
            Assert.Contains("Description=Charge current", Saved("DB", "Channels.fil"));
            // undo through the editor puts the old text back
            Click(editor, "btnUndo");
            Assert.Contains("Description=Pack current", Saved("DB", "Channels.fil"));
        }

        /// <summary>Keys pressed together and let go, as Mono's keyboard hands them to the focused control (with the modifier state
        /// they set); a single key (Delete: Mono's keyboard would make it the keypad's '.') as the window system posts it. Waits till the first is let go.</summary>
        static void Press(Control C, params Keys[] Keys)
        {
            Assembly swf = typeof(Control).Assembly;
            Type msg = swf.GetType("System.Windows.Forms.MSG"), xplat = swf.GetType("System.Windows.Forms.XplatUI");
            var queue = new System.Collections.Queue();
            FieldInfo message = msg.GetField("message", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var (key, up) in Keys.Select(k => (k, false)).Concat(Keys.Reverse().Select(k => (k, true))))
            {
                object m = Activator.CreateInstance(msg);
                message.SetValue(m, Enum.ToObject(message.FieldType, up ? 0x101 : 0x100));
                msg.GetField("wParam", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m, (IntPtr)(int)key);
                queue.Enqueue(m);
            }
            var last = new KeyUpOf(Keys[0]);
            Application.AddMessageFilter(last);
            if (Keys.Length > 1)
                xplat.GetMethod("SendInput", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { C.Handle, queue });
            else
                foreach (int m in new[] { 0x100, 0x101 })
                    xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), message.FieldType, typeof(IntPtr), typeof(IntPtr) }, null)
                        .Invoke(null, new object[] { C.Handle, Enum.ToObject(message.FieldType, m), (IntPtr)(int)Keys[0], IntPtr.Zero });
            for (DateTime end = DateTime.Now.AddSeconds(10); !last.Seen && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
            Application.RemoveMessageFilter(last);
        }

        /// <summary>Keys as Application.Run's loop hands them on (Application.DoEvents skips this step): pressed as Press does, each
        /// key-down offered to its control's pre-processing (command and dialog keys) first, and handed on only if that leaves it.</summary>
        static void PressInTheLoop(Control C, params Keys[] Keys)
        {
            var loop = new PreProcessing();
            Application.AddMessageFilter(loop);
            try { Press(C, Keys); }
            finally { Application.RemoveMessageFilter(loop); }
        }

        class PreProcessing : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m) => m.Msg == 0x100 && Control.FromHandle(m.HWnd)?.PreProcessControlMessage(ref m) == PreProcessControlState.MessageProcessed;
        }

        class KeyUpOf : IMessageFilter
        {
            readonly Keys _Key;
            public bool Seen;
            public KeyUpOf(Keys Key) { _Key = Key; }
            public bool PreFilterMessage(ref Message m) { Seen |= m.Msg == 0x101 && (Keys)(int)m.WParam == _Key; return false; }
        }

        [Fact]
        public void DeleteKeyInTheChannelGridAsksOnceAsTheMenusDeleteDoes()
        {
            // with the development licence (simulated) channels can be deleted
            typeof(SolutionBuilderLock).GetField("_AllowDevelopmentFeatures", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            int asked = 0;
            Solution.HandleMsgBox = (text, buttons, icon, parent) => { asked++; return DialogResult.No; };
            try
            {
                var db = Item(Solution.DBFiles, "Channels");
                GridView view = (GridView)Field(Show(new DBFileEditor(), db), "gridView1");
                int channels = db.GetNumChannels();
                view.FocusedRowHandle = 1;
                view.SelectRow(1);
                var table = view.GridControl.Controls.OfType<DataGridView>().Single();
                table.Focus();
                Press(table, Keys.Delete);
                Assert.Equal(1, asked);
                Assert.Equal(channels, view.RowCount);
            }
            finally { Solution.HandleMsgBox = null; SolutionBuilderLock.ResetDevelopmentFeaturesCache(); }
        }

        [Fact]
        public void DownKeyInAChannelCellsEditorMovesTheFocusedRow()
        {
            // with the development licence (simulated) the cells can be edited
            typeof(SolutionBuilderLock).GetField("_AllowDevelopmentFeatures", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                GridView view = (GridView)Field(Show(new DBFileEditor(), Item(Solution.DBFiles, "Channels")), "gridView1");
                view.FocusedColumn = view.Columns[DBFile.CFields.Description];
                view.ShowEditor();
                Press(ControlsOf(view.ActiveEditor).OfType<TextBox>().Single(), Keys.Down);
                Assert.Equal(1, view.FocusedRowHandle);
                Assert.Equal(new[] { 1 }, view.GetSelectedRows());
            }
            finally { SolutionBuilderLock.ResetDevelopmentFeaturesCache(); }
        }

        [Fact]
        public void ARowHeaderClickInTheChannelGridFocusesThatRowAndDownGoesOnFromIt()
        {
            GridView view = (GridView)Field(Show(new DBFileEditor(), Item(Solution.DBFiles, "Channels")), "gridView1");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            var r = table.GetRowDisplayRectangle(3, false);
            Raise(table, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, r.Top + r.Height / 2, 0));
            Raise(table, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, r.Top + r.Height / 2, 0));
            Assert.Equal(3, view.FocusedRowHandle);
            Press(table, Keys.Down);
            Assert.Equal(4, view.FocusedRowHandle);
        }

        [Fact]
        public void DeleteKeyInAScheduleGridRemovesNoStep()
        {
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            GridView view = ControlsOf(editor).OfType<GridControl>().Select(g => g.MainView).OfType<GridView>().Single(v => v.Name == "Steps");
            int steps = view.RowCount;
            view.FocusedRowHandle = 2;
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            view.HideEditor();
            Press(table, Keys.Delete);
            Assert.Equal(steps, view.RowCount);
        }

        /// <summary>Ctrl+X in a schedule grid clicks the notes menu's Cut, whose handler fails with no notes page: the exception
        /// goes to Application.ThreadException, as one from a clicked item's handler does, and not out of the message loop.</summary>
        [Fact]
        public void AnExceptionInAShortcutsHandlerInAScheduleGridGoesToThreadException()
        {
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            GridView view = ControlsOf(editor).OfType<GridControl>().Select(g => g.MainView).OfType<GridView>().Single(v => v.Name == "Steps");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            Exception seen = null;
            System.Threading.ThreadExceptionEventHandler handler = (s, e) => seen = e.Exception;
            Application.ThreadException += handler;
            try { Press(table, Keys.ControlKey, Keys.X); }
            finally { Application.ThreadException -= handler; }
            Assert.IsType<NullReferenceException>(seen);
        }

        /// <summary>On a schedule's notes page, Home, Shift+End, Ctrl+X cuts the first line; Ctrl+Z gives it back whole and Ctrl+Y
        /// cuts it again; the same for a word cut by the menu's Cut.</summary>
        [Fact]
        public void ScheduleNotesPageUndoesACutWholeAndRedoesIt()
        {
            var note = ChargeNotes(out ScheduleEditor editor);
            string text = note.Text;
            note.Select(3, 0);
            Press(note, Keys.Home);
            Press(note, Keys.ShiftKey, Keys.End);
            Press(note, Keys.ControlKey, Keys.X);
            Assert.Equal(text.Substring("First note line".Length), note.Text);
            Press(note, Keys.ControlKey, Keys.Z);
            Assert.Equal(text, note.Text);
            Press(note, Keys.ControlKey, Keys.Y);
            Assert.Equal(text.Substring("First note line".Length), note.Text);
            Press(note, Keys.ControlKey, Keys.Z);
            note.Select(text.IndexOf("note"), 4);
            Click(editor, "menuNoteCut");
            Assert.Equal(text.Replace("First note", "First "), note.Text);
            Press(note, Keys.ControlKey, Keys.Z);
            Assert.Equal(text, note.Text);
        }

        /// <summary>The sample's Charge schedule with a notes page ("First note line", "Second note line") in its editor, on that
        /// page; the page's text editor, which has the keyboard.</summary>
        ScintillaNET.Scintilla ChargeNotes(out ScheduleEditor editor)
        {
            string sc = Path.Combine(_Dir, "Schedules", "Charge.sc2");
            File.WriteAllText(sc, File.ReadAllText(sc).Replace("[ENDDEFINITION]", "[PAGE2]\r\npagetype= NOTE\r\nname= Notes\r\n[ENDDEFINITION]")
                .Replace("[ENDCONTENTS]", "[Notes]\r\nFirst note line\r\nSecond note line\r\n[ENDCONTENTS]"));
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            ((DevExpress.XtraTab.XtraTabControl)Field(editor, "SchTabCtrl")).SelectedTabPageIndex = 1;
            var note = ControlsOf(editor).OfType<ScintillaNET.Scintilla>().Single();
            note.Focus();
            return note;
        }

        /// <summary>A schedule's notes page: its text editor fills the page, also after the editor is made larger.</summary>
        [Fact]
        public void ScheduleNotesPageEditorFillsItsPage()
        {
            var note = ChargeNotes(out ScheduleEditor editor);
            _Form.Size = new System.Drawing.Size(_Form.Width + 120, _Form.Height + 80);
            Application.DoEvents();
            Assert.Equal(note.Parent.ClientRectangle, note.Bounds);
        }

        /// <summary>On the notes page, "Hello" typed and two Ctrl+X with nothing selected: the cuts change nothing and add no undo
        /// step, so one Ctrl+Z takes "Hello" away.</summary>
        [Fact]
        public void ScheduleNotesPageAddsNoUndoStepForACutOfNothing()
        {
            var note = ChargeNotes(out ScheduleEditor editor);
            string text = note.Text;
            note.Select(0, 0);
            Press(note, Keys.ShiftKey, Keys.H);
            foreach (Keys k in new[] { Keys.E, Keys.L, Keys.L, Keys.O }) Press(note, k);
            Assert.Equal("Hello" + text, note.Text);
            Press(note, Keys.ControlKey, Keys.X);
            Press(note, Keys.ControlKey, Keys.X);
            Press(note, Keys.ControlKey, Keys.Z);
            Assert.Equal(text, note.Text);
        }

        /// <summary>Runs Act on the first open form of type T once it shows (a modal dialog the job opens).</summary>
        static void OnDialog<T>(Action<T> Act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dlg == null) return;
                timer.Dispose();
                Act(dlg);
            };
            timer.Start();
        }

        /// <summary>The tab strip menu's Add List Page or Add Matrix Page (Handler: its item's handler, as the menu is a context
        /// menu whose Show keeps the thread until it closes), the template page chosen in its list (index 0: none).</summary>
        static void AddPage(ScheduleEditor Editor, string Handler, object Template)
        {
            OnDialog<DlgList>(d =>
            {
                var list = (CheckedListBox)Field(d, "lstItems");
                if (Template is int) list.SelectedIndex = (int)Template; else list.SelectedItem = Template;
                ((Button)d.AcceptButton).PerformClick();
            });
            typeof(ScheduleEditor).GetMethod(Handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Editor, new object[] { null, EventArgs.Empty });
        }

        static string[] Pages(ScheduleEditor Editor) =>
            ((DevExpress.XtraTab.XtraTabControl)Field(Editor, "SchTabCtrl")).TabPages.Select(p => p.Text).ToArray();

        /// <summary>The grid of a schedule page's tab, which has the keyboard.</summary>
        static DataGridView PageTable(ScheduleEditor Editor, string Page)
        {
            var table = ((DevExpress.XtraTab.XtraTabControl)Field(Editor, "SchTabCtrl")).TabPages.Single(p => p.Text == Page).Controls.OfType<GridControl>().Single().Controls.OfType<DataGridView>().Single();
            table.Focus();
            return table;
        }

        static string[][] Cells(ScheduleEditor Editor, string Page)
        {
            var view = (GridView)((DevExpress.XtraTab.XtraTabControl)Field(Editor, "SchTabCtrl")).TabPages.Single(p => p.Text == Page).Controls.OfType<GridControl>().Single().MainView;
            return Enumerable.Range(0, view.RowCount).Select(r => view.Columns.Select(c => Convert.ToString(view.GetRowCellValue(r, c))).ToArray()).ToArray();
        }

        /// <summary>On the Charge schedule's tab strip, Add List Page (no template) adds NewListPage1, and Delete Page (its item's
        /// handler) on Steps deletes that page; Ctrl+Z takes each back (Steps with its steps) and Ctrl+Y does it again.</summary>
        [Fact]
        public void ScheduleEditorAddsAndDeletesAPageAndUndoesAndRedoesEach()
        {
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            var steps = Cells(editor, "Steps");
            AddPage(editor, "onAddListPage", 0);
            Assert.Equal(new[] { "Steps", "NewListPage1" }, Pages(editor));
            Press(PageTable(editor, "NewListPage1"), Keys.ControlKey, Keys.Z);
            Assert.Equal(new[] { "Steps" }, Pages(editor));
            Press(PageTable(editor, "Steps"), Keys.ControlKey, Keys.Y);
            Assert.Equal(new[] { "Steps", "NewListPage1" }, Pages(editor));

            ((DevExpress.XtraTab.XtraTabControl)Field(editor, "SchTabCtrl")).SelectedTabPageIndex = 0;
            typeof(ScheduleEditor).GetMethod("onDeletePage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { null, EventArgs.Empty });
            Assert.Equal(new[] { "NewListPage1" }, Pages(editor));
            Press(PageTable(editor, "NewListPage1"), Keys.ControlKey, Keys.Z);
            Assert.Equal(new[] { "Steps", "NewListPage1" }, Pages(editor));
            Assert.Equal(steps, Cells(editor, "Steps"));
            Press(PageTable(editor, "Steps"), Keys.ControlKey, Keys.Y);
            Assert.Equal(new[] { "NewListPage1" }, Pages(editor));
        }

        /// <summary>Add Matrix Page with the Steps page as its template adds NewMatrixPage1 with Steps' columns and steps; Ctrl+Z
        /// takes it away.</summary>
        [Fact]
        public void ScheduleEditorAddsAMatrixPageFromATemplatePage()
        {
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            AddPage(editor, "onAddMatrixPage", "Steps");
            Assert.Equal(new[] { "Steps", "NewMatrixPage1" }, Pages(editor));
            Assert.Equal(Cells(editor, "Steps"), Cells(editor, "NewMatrixPage1"));
            Press(PageTable(editor, "NewMatrixPage1"), Keys.ControlKey, Keys.Z);
            Assert.Equal(new[] { "Steps" }, Pages(editor));
        }

        /// <summary>A right-click on a cell of a cell grid (Row -1: on the column's header), as the window system hands it on, and
        /// the editor's menu that opens closed on its item Menu.</summary>
        static void RightClickAndChoose(ScheduleEditor Editor, DataGridView Table, int Column, int Row, string Menu)
        {
            var r = Table.GetCellDisplayRectangle(Column, Row, false);
            foreach (int msg in new[] { 0x204, 0x205 })
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Table, new object[] { Message.Create(Table.Handle, msg, (IntPtr)(msg == 0x204 ? 2 : 0), (IntPtr)((r.Top + 5) << 16 | r.Left + 5)) });
            ((ToolStripDropDown)typeof(Application).GetProperty("KeyboardCapture", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Close();
            Click(Editor, Menu);
        }

        /// <summary>The Steps page's Message column: its header menu's Edit Column, the title changed to "Note", OK: the header
        /// says Note; the menu's Undo gives back the title it had, and Redo Note again.</summary>
        [Fact]
        public void ScheduleEditorEditsAMatrixColumnAndUndoesAndRedoesIt()
        {
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            var table = PageTable(editor, "Steps");
            var view = (GridView)((GridControl)table.Parent).MainView;
            OnDialog<DlgColumnSetup>(d =>
            {
                ((Control)Field(d, "txtDescription")).Text = "Note";
                ((Button)d.AcceptButton).PerformClick();
            });
            RightClickAndChoose(editor, table, 2, -1, "menuEditColumn");
            Assert.Equal("Note", view.Columns[2].Caption);
            Click(editor, "menuMatrixUndo");
            Assert.Equal("Operator message", view.Columns[2].Caption);
            Click(editor, "menuMatrixRedo");
            Assert.Equal("Note", view.Columns[2].Caption);
        }

        /// <summary>The Charge schedule with a list page Setup after Steps, of the text parameters given with their values; the
        /// solution opened again.</summary>
        void ChargeWithASetupPage(params (string Name, string Description, string Value)[] Rows)
        {
            string sc = Path.Combine(_Dir, "Schedules", "Charge.sc2");
            File.WriteAllText(sc, File.ReadAllText(sc).Replace("[ENDDEFINITION]", "[PAGE2]\r\npagetype= LIST\r\nname= Setup\r\nParameters=" + Rows.Length + "\r\n" +
                "ColumnDefFields= Channel, Type, Required, Default, Description, Runtime Show, Lock Column, Allow Edit, TM Hide, Col Width\r\n" +
                string.Concat(Rows.Select((r, i) => "Parameter." + (i + 1) + "= \"" + r.Name + "\" TEXT 0 ? \"" + r.Description + "\" 1 0 1 0 16\r\n")) + "[ENDDEFINITION]")
                .Replace("[ENDCONTENTS]", "[Setup]\r\n" + string.Concat(Rows.Select(r => r.Name + "= " + r.Value + "\r\n")) + "[ENDCONTENTS]"));
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
        }

        /// <summary>The Charge schedule with a list page Setup of one parameter (Operator, a text), in its editor on that page: the
        /// row's menu Edit, its name and description changed, OK: the row has them; the menu's Undo gives back the name and
        /// description it had, and Redo the new ones again.</summary>
        [Fact]
        public void ScheduleEditorEditsAListRowAndUndoesAndRedoesIt()
        {
            ChargeWithASetupPage(("Operator", "Operator name", "Ann"));
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            ((DevExpress.XtraTab.XtraTabControl)Field(editor, "SchTabCtrl")).SelectedTabPageIndex = 1;
            var table = PageTable(editor, "Setup");
            Func<object[]> row = () => ((GridView)((GridControl)table.Parent).MainView).GetDataRow(0).ItemArray;
            OnDialog<DlgColumnSetup>(d =>
            {
                ((Control)Field(d, "txtChannel")).Text = "Shift";
                ((Control)Field(d, "txtDescription")).Text = "Shift leader";
                ((Button)d.AcceptButton).PerformClick();
            });
            RightClickAndChoose(editor, table, 0, 0, "menuListEdit");
            Assert.Equal(new object[] { "Shift", "Ann", "Shift leader" }, row());
            Click(editor, "menuListUndo");
            Assert.Equal(new object[] { "Operator", "Ann", "Operator name" }, row());
            Click(editor, "menuListRedo");
            Assert.Equal(new object[] { "Shift", "Ann", "Shift leader" }, row());
        }

        /// <summary>Lets the paints asked for so far be done: the form invalidated, and the loop run until it has painted (paints
        /// are done in the order they were asked for).</summary>
        void Painted()
        {
            bool painted = false;
            PaintEventHandler paint = (s, e) => painted = true;
            _Form.Paint += paint;
            _Form.Invalidate();
            for (DateTime end = DateTime.Now.AddSeconds(10); !painted && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
            _Form.Paint -= paint;
            Assert.True(painted);
        }

        /// <summary>The Charge schedule with a list page Setup of two rows, in its editor on that page: Delete Page (its grid still to
        /// be drawn, as where the tab strip's menu closed over it), Ctrl+Z and Ctrl+Y of it, then Add List Page with Setup as the
        /// template, Ctrl+Z and Ctrl+Y of that: each leaves the pages it should, and no exception reaches Application.ThreadException
        /// while the pages left are drawn.</summary>
        [Fact]
        public void ScheduleEditorDeletesAListPageWithRowsAndUndoesAndRedoesItWithNoException()
        {
            ChargeWithASetupPage(("Operator", "Operator name", "Ann"), ("Shift", "Shift leader", "Day"));
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            ((DevExpress.XtraTab.XtraTabControl)Field(editor, "SchTabCtrl")).SelectedTabPageIndex = 1;
            Painted();
            string step = null;
            var seen = new List<string>();
            System.Threading.ThreadExceptionEventHandler handler = (s, e) => seen.Add(step + ": " + e.Exception.GetType().Name + " in " + e.Exception.TargetSite?.Name);
            Application.ThreadException += handler;
            try
            {
                PageTable(editor, "Setup").Invalidate();
                var steps = new (string Step, Action Do, string[] Pages)[]
                {
                    ("Delete Page", () => typeof(ScheduleEditor).GetMethod("onDeletePage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { null, EventArgs.Empty }), new[] { "Steps" }),
                    ("Ctrl+Z of Delete Page", () => Press(PageTable(editor, "Steps"), Keys.ControlKey, Keys.Z), new[] { "Steps", "Setup" }),
                    ("Ctrl+Y of Delete Page", () => Press(PageTable(editor, "Setup"), Keys.ControlKey, Keys.Y), new[] { "Steps" }),
                    ("Ctrl+Z of Delete Page", () => Press(PageTable(editor, "Steps"), Keys.ControlKey, Keys.Z), new[] { "Steps", "Setup" }),
                    ("Add List Page from Setup", () => AddPage(editor, "onAddListPage", "Setup"), new[] { "Steps", "Setup", "NewListPage1" }),
                    ("Ctrl+Z of Add List Page", () => Press(PageTable(editor, "NewListPage1"), Keys.ControlKey, Keys.Z), new[] { "Steps", "Setup" }),
                    ("Ctrl+Y of Add List Page", () => Press(PageTable(editor, "Setup"), Keys.ControlKey, Keys.Y), new[] { "Steps", "Setup", "NewListPage1" }),
                };
                foreach (var (Step, Do, Left) in steps)
                {
                    step = Step;
                    Do();
                    Painted();
                    Assert.Equal(Left, Pages(editor));
                }
            }
            finally { Application.ThreadException -= handler; }
            Assert.True(seen.Count == 0, string.Join("; ", seen));
        }

        /// <summary>The Charge schedule with a list page Setup after Steps, in its editor on Steps: Delete Page selects Setup and shows
        /// it with its grid.</summary>
        [Fact]
        public void ScheduleEditorShowsTheNextPageWithItsGridAfterDeletingTheSelectedFirstPage()
        {
            ChargeWithASetupPage(("Operator", "Operator name", "Ann"), ("Shift", "Shift leader", "Day"));
            var editor = Show(new ScheduleEditor(), Item(Solution.Schedules, "Charge"));
            var tabs = (DevExpress.XtraTab.XtraTabControl)Field(editor, "SchTabCtrl");
            tabs.SelectedTabPageIndex = 0;
            typeof(ScheduleEditor).GetMethod("onDeletePage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { null, EventArgs.Empty });
            Assert.Equal(new[] { "Setup" }, Pages(editor));
            Assert.Equal("Setup", tabs.SelectedTabPage.Text);
            Assert.True(PageTable(editor, "Setup").Visible, "Setup's grid is not shown");
        }

        [Fact]
        public void LimitGroupsEditorPutsAnEditedLimitInTheGroup()
        {
            // (saving a group runs its limit actions through the procedure parser, vxin_exec.exe, that is not here)
            var lim = Item(Solution.Limits, "Hot");
            var editor = Show(new LimitGroupsEditor(), lim);
            GridView view = (GridView)Field(editor, "gridView1");
            int row = Enumerable.Range(0, view.RowCount).Single(r => ((LimitRow)view.GetRow(r)).Label == "Voltage");
            view.SetRowCellValue(row, view.Columns["HighLimit"], "4.35");
            Assert.Equal("4.35", lim.Rows.Single(r => r.Label == "Voltage").HighLimit);
            Assert.True(lim.IsDirty);
        }

        /// <summary>The limit groups Hot and Cold over the default limits of Voltage, Current, CellTemp and StepTime, Hot in its
        /// editor; its channel grid's view and cell grid, which has the keyboard, and a click on a row's Channel cell.</summary>
        DataGridView LimitGroupsOfFourChannels(out LimitGroupsEditor editor, out GridView view, out Action<int> clickChannel)
        {
            File.WriteAllText(Path.Combine(_Dir, "Limits", "default.lim"), string.Concat(new[] { "Voltage", "Current", "CellTemp", "StepTime" }.Select(c => c + "\t2.5\t2.8\t4.2\t4.3\t0.0\t0.0\tNone\tNone\tNone\tNone\t0\t1\r\n")));
            File.Copy(Path.Combine(_Dir, "Limits", "Hot.LIM"), Path.Combine(_Dir, "Limits", "Cold.LIM"));
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            _Form.ClientSize = new System.Drawing.Size(1000, 500);
            editor = Show(new LimitGroupsEditor(), Item(Solution.Limits, "Hot"));
            view = (GridView)Field(editor, "gridView1");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            var channel = view.Columns["Label"];
            int column = table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == channel).Index;
            clickChannel = row => ClickCell(table, column, row);
            return table;
        }

        /// <summary>In the limit groups' cell-select grid, Voltage's and CellTemp's Channel cells chosen (a click and a Ctrl+click)
        /// and a click on the Channel header (the rows sorted by name): those two cells are drawn chosen, and Copy takes them.</summary>
        [Fact]
        public void LimitGroupsEditorCopiesTheCellsChosenAfterASort()
        {
            var table = LimitGroupsOfFourChannels(out LimitGroupsEditor editor, out GridView view, out Action<int> clickChannel);
            Func<string, int> row = label => Enumerable.Range(0, view.RowCount).Single(r => ((LimitRow)view.GetRow(r)).Label == label);
            clickChannel(row("Voltage"));
            Held(table, Keys.ControlKey, () => clickChannel(row("CellTemp")));
            clickChannel(-1);
            Assert.Equal(new[] { "CellTemp", "Current", "StepTime", "Voltage" }, Enumerable.Range(0, view.RowCount).Select(r => ((LimitRow)view.GetRow(r)).Label));
            Assert.Equal(new[] { "CellTemp", "Voltage" }, table.SelectedCells.Cast<DataGridViewCell>().OrderBy(c => c.RowIndex).Select(c => c.FormattedValue));
            Click(editor, "btnCopy");
            Assert.Equal("CellTemp\nVoltage", Clipboard.GetText());
        }

        /// <summary>In the limit groups' grid, whose list the user may sort, a click on the Channel header sorts the rows by name,
        /// and a Ctrl+click on it clears that sort: the rows come back in the list's own order.</summary>
        [Fact]
        public void LimitGroupsEditorCtrlClickOnTheSortedHeaderClearsItsSort()
        {
            var table = LimitGroupsOfFourChannels(out LimitGroupsEditor editor, out GridView view, out Action<int> clickChannel);
            Func<string[]> labels = () => Enumerable.Range(0, view.RowCount).Select(r => ((LimitRow)view.GetRow(r)).Label).ToArray();
            var own = labels();
            clickChannel(-1);
            Assert.Equal(new[] { "CellTemp", "Current", "StepTime", "Voltage" }, labels());
            Held(table, Keys.ControlKey, () => clickChannel(-1));
            Assert.Equal(own, labels());
        }

        /// <summary>The four channels of LimitGroupsOfFourChannels with the aliases D, B, A, C (the list's order Voltage, Current,
        /// CellTemp, StepTime); the grid's Alias column.</summary>
        DataGridView LimitGroupsOfFourAliasedChannels(out GridView view, out Action<int> clickChannel, out int alias)
        {
            string fil = Path.Combine(_Dir, "DB", "Channels.fil");
            File.WriteAllText(fil, File.ReadAllText(fil).Replace("Description=Pack voltage", "Alias=D, Description=Pack voltage").Replace("Description=Pack current", "Alias=B, Description=Pack current")
                .Replace("Description=Cell temperature", "Alias=A, Description=Cell temperature").Replace("Description=Time in step", "Alias=C, Description=Time in step"));
            // a new channel database, which loads the channels anew
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Root, "rdb2"));
            var table = LimitGroupsOfFourChannels(out LimitGroupsEditor editor, out view, out clickChannel);
            var column = view.Columns["Alias"];
            alias = table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == column).Index;
            return table;
        }

        /// <summary>A click on Channel, a Shift+click on Alias and a Shift+click on Channel: the rows are sorted by Channel
        /// descending, then by Alias; Channel keeps its place among the sort keys.</summary>
        [Fact]
        public void LimitGroupsEditorShiftClickOnASortedHeaderFlipsItsOrderInItsPlace()
        {
            var table = LimitGroupsOfFourAliasedChannels(out GridView view, out Action<int> clickChannel, out int alias);
            clickChannel(-1);
            Held(table, Keys.ShiftKey, () => ClickCell(table, alias, -1));
            Held(table, Keys.ShiftKey, () => clickChannel(-1));
            Assert.Equal(new[] { "Voltage", "StepTime", "Current", "CellTemp" }, Enumerable.Range(0, view.RowCount).Select(r => ((LimitRow)view.GetRow(r)).Label));
        }

        /// <summary>A press on the Channel header let go over the Alias header (as Mono hands on the release and its click
        /// there) sorts nothing: the rows stay in the list's order.</summary>
        [Fact]
        public void LimitGroupsEditorSortsNothingOnAPressOnOneHeaderLetGoOverAnother()
        {
            var table = LimitGroupsOfFourAliasedChannels(out GridView view, out Action<int> clickChannel, out int alias);
            var from = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == view.Columns["Label"]).Index, -1, false);
            var to = table.GetCellDisplayRectangle(alias, -1, false);
            Raise(table, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.Right - 8, from.Top + 5, 0));
            foreach (string on in new[] { "OnMouseMove", "OnMouseClick", "OnMouseUp" }) Raise(table, on, new MouseEventArgs(MouseButtons.Left, 1, to.Left + 20, to.Top + 5, 0));
            Assert.Equal(new[] { "Voltage", "Current", "CellTemp", "StepTime" }, Enumerable.Range(0, view.RowCount).Select(r => ((LimitRow)view.GetRow(r)).Label));
        }

        /// <summary>In the limit group Hot all four rows chosen (a click and a Shift+click), then the group Cold opened in the same
        /// editor: its first row alone is chosen, and a Delay Time typed in the property panel is written to that row alone.</summary>
        [Fact]
        public void LimitGroupsEditorWritesADelayTypedAfterAGroupSwitchToTheRowDrawn()
        {
            var table = LimitGroupsOfFourChannels(out LimitGroupsEditor editor, out GridView view, out Action<int> clickChannel);
            clickChannel(0);
            Held(table, Keys.ShiftKey, () => clickChannel(3));
            Assert.Equal(new[] { 0, 1, 2, 3 }, view.GetSelectedRows());
            var cold = Item(Solution.Limits, "Cold");
            editor.Item = cold;
            Assert.Equal(new[] { 0 }, view.GetSelectedRows());
            Assert.Equal(new[] { 0 }, table.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct());
            var props = (DevExpress.XtraVerticalGrid.VGridControl)Field(editor, "vGridLimitProps");
            props.FocusedRow = props.GetRowByFieldName("Delay");
            props.ShowEditor();
            props.ActiveEditor.EditValue = "7";
            props.CloseEditor();
            Assert.Equal(new[] { "7", "0", "0", "0" }, Enumerable.Range(0, view.RowCount).Select(r => ((LimitRow)view.GetRow(r)).Delay));
        }

        /// <summary>A channel of the group file that the default limits lack is drawn struck out: across its name runs a
        /// dark line longer than half the name.</summary>
        [Fact]
        public void LimitGroupsEditorDrawsAGroupOnlyChannelStruckOut()
        {
            File.AppendAllText(Path.Combine(_Dir, "Limits", "Hot.LIM"), "Current\t2.5\t2.8\t4.2\t4.3\t0.0\t0.0\tNone\tNone\tNone\tNone\t0\t1\r\n");
            _Form.ClientSize = new System.Drawing.Size(1000, 500);
            GridView view = (GridView)Field(Show(new LimitGroupsEditor(), Item(Solution.Limits, "Hot")), "gridView1");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            int row = Enumerable.Range(0, view.RowCount).Single(r => ((LimitRow)view.GetRow(r)).Label == "Current");
            view.FocusedRowHandle = row == 0 ? 1 : 0;
            using (var bmp = new System.Drawing.Bitmap(table.Width, table.Height))
            {
                table.DrawToBitmap(bmp, new System.Drawing.Rectangle(System.Drawing.Point.Empty, table.Size));
                var cell = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == view.Columns["Label"]).Index, row, false);
                int longest = 0;
                for (int y = cell.Top; y < cell.Bottom - 1; y++)
                    for (int x = cell.Left, run = 0; x < cell.Right - 1; x++)
                        longest = Math.Max(longest, run = bmp.GetPixel(x, y).GetBrightness() < 0.75 ? run + 1 : 0);
                Assert.True(longest > TextRenderer.MeasureText("Current", table.Font).Width / 2, "longest dark run " + longest);
            }
        }

        [Fact]
        public void LogOrderListEditorMovesAChannelDownAndUndoesTheMove()
        {
            var lol = Item(Solution.LogOrderLists, "Main");
            var editor = Show(new LogOrderListEditor(), lol);
            GridView view = (GridView)Field(editor, "gridView1");
            view.FocusedRowHandle = 0;
            Click(editor, "barMoveDown");
            Assert.StartsWith("Current\tV\nVoltage\tV", Saved("Data", "Main.lol").Replace("\r", ""));
            Click(editor, "btnUndo");
            Assert.Equal("Voltage", view.GetRowCellValue(0, "ChannelName"));
        }

        [Fact]
        public void LogOrderListEditorUndoesATickedBoxAndRedoesIt()
        {
            var editor = Show(new LogOrderListEditor(), Item(Solution.LogOrderLists, "Main"));
            GridView view = (GridView)Field(editor, "gridView1");
            view.FocusedRowHandle = 0;
            view.FocusedColumn = view.Columns.ColumnByFieldName("Min");
            view.ShowEditor();  // a check box's cell ticks at once
            Click(editor, "btnUndo");
            Assert.Equal(false, view.GetRowCellValue(0, "Min"));
            Click(editor, "btnRedo");
            Assert.Equal(true, view.GetRowCellValue(0, "Min"));
        }

        [Fact]
        public void ScriptEditorShowsTheScriptAndWithoutTheLicenceRefusesEdits()
        {
            var script = Item(Solution.VCLScripts, "Startup");
            var editor = Show(new ScriptEditor(script), script);
            TextEditorControl text = ControlsOf(editor).OfType<TextEditorControl>().Single();
            Assert.Contains("Voltage = 0;", text.Text);
            Assert.False(SolutionBuilderLock.AllowDevelopmentFeatures);
            Assert.True(text.ReadOnly);
            Click(editor, "btnComment");
            Assert.False(editor.Modified);
            Assert.DoesNotContain("*Voltage", Saved("Test", "User", "Startup.tsc"));
        }

        [Fact]
        public void CtrlFInTheProcedureEditorOpensOneFindWindow()
        {
            // with the development licence (simulated) the editor's menu items are enabled
            typeof(SolutionBuilderLock).GetField("_AllowDevelopmentFeatures", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                var script = Item(Solution.VCLScripts, "Startup");
                TextEditorControl text = ControlsOf(Show(new ScriptEditor(script), script)).OfType<TextEditorControl>().Single();
                text.Focus();
                Press(text, Keys.ControlKey, Keys.F);
                var finds = Application.OpenForms.Cast<Form>().Where(f => f.Text == "Find").ToList();
                finds.ForEach(f => f.Close());
                Assert.Single(finds);
            }
            finally { SolutionBuilderLock.ResetDevelopmentFeaturesCache(); }
        }

        [Fact]
        public void ProcedureHelperBarListsTheCommandsOfTheSystemCommandList()
        {
            var script = Item(Solution.VCLScripts, "Startup");
            var bar = (HelperBarCtrl)Field(Show(new CalcEditor(script), script), "_HelperBar");
            ((DevExpress.XtraEditors.ComboBoxEdit)Field(bar, "cbSelect")).SelectedItem = "Commands";
            Assert.Contains("Execute <procedure>", ((DevExpress.XtraEditors.ListBoxControl)Field(bar, "lbChannels")).Items.Cast<object>());
        }

        [Fact]
        public void ProcedureEditorTakesAHelperBarEntryDroppedOnItAtTheDropPoint()
        {
            // with the development licence (simulated) the procedure is editable
            typeof(SolutionBuilderLock).GetField("_AllowDevelopmentFeatures", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                var script = Item(Solution.VCLScripts, "Startup");
                TextEditorControl text = ControlsOf(Show(new CalcEditor(script), script)).OfType<TextEditorControl>().Single();
                // the helper bar's drag (its entry as text) dropped at the start of the third line
                var at = text.PointToScreen(text.GetPositionFromCharIndex(text.Lines[2].Position));
                var data = new DataObject(DataFormats.Text, "Execute <procedure>");
                foreach (string on in new[] { "OnDragEnter", "OnDragOver", "OnDragDrop" })
                    Raise(text, on, new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.None));
                Assert.Contains("Voltage = 0;\nExecute <procedure>Current = 0;", script.Text);
            }
            finally { SolutionBuilderLock.ResetDevelopmentFeaturesCache(); }
        }

        [Fact]
        public void ProcedureEditorRedoPutsBackTheEditThatUndoTookOut()
        {
            typeof(SolutionBuilderLock).GetField("_AllowDevelopmentFeatures", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                var script = Item(Solution.VCLScripts, "Startup");
                var editor = Show(new ScriptEditor(script), script);
                TextEditorControl text = ControlsOf(editor).OfType<TextEditorControl>().Single();
                text.Select(text.Lines[2].Position, 0);
                text.SelectedText = "Power = 0;\n";
                Click(editor, "btnUndo");
                Assert.DoesNotContain("Power", script.Text);
                Click(editor, "btnRedo");
                Assert.Contains("Voltage = 0;\nPower = 0;\nCurrent = 0;", script.Text.Replace("\r", ""));
            }
            finally { SolutionBuilderLock.ResetDevelopmentFeaturesCache(); }
        }

        [Fact]
        public void ProcedureEditorCtrlF2BookmarksTheCaretsLine()
        {
            var script = Item(Solution.VCLScripts, "Startup");
            TextEditorControl text = ControlsOf(Show(new ScriptEditor(script), script)).OfType<TextEditorControl>().Single();
            text.Lines[1].Goto();
            Raise(text, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.F2));
            Assert.Equal(new uint[] { 0, 2, 0 }, Enumerable.Range(0, 3).Select(i => text.Lines[i].MarkerGet()));
        }

        [Fact]
        public void DynamicCalcInsertFunctionPutsTheChosenSystemFormulaFunctionIntoTheFormula()
        {
            Directory.CreateDirectory(Path.Combine(_Dir, "Calculations", "Dynamic"));
            File.WriteAllText(Path.Combine(_Dir, "Calculations", "Dynamic", "Pack.dat"), "+0.0 SET Power Voltage*Current\r\n");
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            var editor = Show(new DynamicCalcEditor(), Item(Solution.DynamicCalculations, "Pack"));
            GridView view = (GridView)Field(editor, "gridView1");
            view.FocusedRowHandle = 0;
            view.FocusedColumn = (DevExpress.XtraGrid.Columns.GridColumn)Field(editor, "colFormula");
            view.ShowEditor();
            bool textMenu = false;
            ((DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit)Field(editor, "editFormula")).BeforeShowMenu += (s, e) => textMenu = true;
            // a right click on the open editor's text box as the window system hands it on (press, release) opens the grid's menu
            var box = view.ActiveEditor.Controls.OfType<TextBoxBase>().Single();
            Cursor.Position = box.PointToScreen(new System.Drawing.Point(5, 5));
            foreach (int msg in new[] { 0x204, 0x205 })
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { Message.Create(box.Handle, msg, (IntPtr)(msg == 0x204 ? 2 : 0), (IntPtr)(5 << 16 | 5)) });
            var shown = (ContextMenuStrip)typeof(DevExpress.XtraBars.PopupMenuBase).GetField("shown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Field(editor, "popupMenu1"));
            using (var ok = new Timer { Interval = 100, Enabled = true })
            {
                ok.Tick += (s, e) => { foreach (var d in Application.OpenForms.OfType<DlgDynaCalcFunctions>().ToList()) ((Button)Field(d, "btnOK")).PerformClick(); };
                shown.Items.OfType<ToolStripMenuItem>().Single(i => i.Visible && i.Tag is DevExpress.XtraBars.BarItemLink l && l.Item == Field(editor, "menuSelectFunc")).PerformClick();
            }
            Assert.Equal("abs()Voltage*Current", view.GetRowCellValue(0, "Formula"));
            Assert.False(textMenu, "the text box's own menu");
        }

        /// <summary>Types a cell value through the grid's in-place editor, as a user does.</summary>
        static void Edit(GridView view, int row, string field, object value)
        {
            view.FocusedRowHandle = row;
            view.FocusedColumn = view.Columns.ColumnByFieldName(field);
            view.ShowEditor();
            view.ActiveEditor.EditValue = value;
            Assert.True(view.PostEditor());
        }

        /// <summary>Raises a control's own event (Validating, Validated, PropertyValueChanged, ...).</summary>
        static void Raise(object control, string onEvent, EventArgs e)
        {
            control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        [Fact]
        public void PicklistEditorWritesAnEditedLabelAndUndoesIt()
        {
            var editor = Show(new PicklistEditor(), Item(Solution.Picklists, "Modes"));
            var view = (GridView)Field(editor, "gridView1");
            Edit(view, 0, "Label", "Charge fast");
            Assert.StartsWith("Charge fast,1,Charge the pack", Saved("Picklist", "Modes.pkl"));
            // undo with the cell's editor still open: the cell shows the old label
            Click(editor, "btnUndo");
            Assert.Equal("Charge", view.GetRowCellDisplayText(0, "Label"));
            Assert.StartsWith("Charge,1,Charge the pack", Saved("Picklist", "Modes.pkl"));
        }

        /// <summary>A right-click on the Modes picklist's Label header, as the window system hands it on (press, release), opens
        /// the grid's column menu alone, not the editor's menu over it.</summary>
        [Fact]
        public void RightClickOnAListColumnHeaderOpensTheColumnMenuAlone()
        {
            var editor = Show(new PicklistEditor(), Item(Solution.Picklists, "Modes"));
            var view = (GridView)Field(editor, "gridView1");
            var shown = GridMenuType.User;
            view.PopupMenuShowing += (s, e) => shown = e.MenuType;
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            var r = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Label").Index, -1, false);
            foreach (int msg in new[] { 0x204, 0x205 })
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, new object[] { Message.Create(table.Handle, msg, (IntPtr)(msg == 0x204 ? 2 : 0), (IntPtr)((r.Top + 5) << 16 | r.Left + 5)) });
            Assert.Equal(GridMenuType.Column, shown);
            Assert.False(((DevExpress.XtraBars.PopupMenu)Field(editor, "popupMenu1")).Visible, "the editor's menu");
            // the menu that Mono hands keys and outside clicks to (Application.KeyboardCapture, which Escape closes) is the column menu
            var menu = (ToolStripDropDown)typeof(Application).GetProperty("KeyboardCapture", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.Contains("Sort Ascending", menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            menu.Close();
        }

        /// <summary>In the picklist's grid, whose columns fill its width, Best Fit (all columns), then a click on a Messages cell that
        /// opens its editor, a click on the Label header (a sort) and a refresh: the columns keep their best widths, and the editor
        /// is drawn over its cell.</summary>
        [Fact]
        public void PicklistEditorKeepsTheBestFitWidthsWhenACellEditorOpens()
        {
            _Form.ClientSize = new System.Drawing.Size(1000, 500);
            var view = (GridView)Field(Show(new PicklistEditor(), Item(Solution.Picklists, "Modes")), "gridView1");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            table.Focus();
            view.BestFitColumns();
            Func<int[]> widths = () => table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToArray();
            var best = widths();
            ClickCell(table, 2, 0);
            Assert.NotNull(view.ActiveEditor);
            Assert.Equal(best, widths());
            Assert.Equal(table.GetCellDisplayRectangle(2, 0, false), view.ActiveEditor.Bounds);
            ClickCell(table, 0, -1);
            view.RefreshData();
            Application.DoEvents();
            Assert.Equal(best, widths());
        }

        /// <summary>In Set Value Tables' grid, whose columns fill its width, the Delay header's right edge dragged to 150 px, then
        /// Ctrl+X on a Delay cell, which sets the Delay column's caption (its total) and so rebuilds the columns: Delay keeps the width
        /// dragged and the others theirs.</summary>
        [Fact]
        public void SetValueTablesEditorKeepsADraggedWidthThroughACut()
        {
            _Form.ClientSize = new System.Drawing.Size(1000, 500);
            var table = FourRowOut(out GridView view);
            Func<int[]> widths = () => table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToArray();
            var r = table.GetCellDisplayRectangle(0, -1, false);
            foreach (var (on, x) in new[] { ("OnMouseMove", r.Right - 1), ("OnMouseDown", r.Right - 1), ("OnMouseMove", r.Left + 149), ("OnMouseUp", r.Left + 149) })
                Raise(table, on, new MouseEventArgs(on == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, x, r.Top + 5, 0));
            var dragged = widths();
            Assert.Equal(150, dragged[0]);
            view.FocusedRowHandle = 2;
            view.FocusedColumn = view.Columns.ColumnByFieldName("Delay");
            Press(table, Keys.ControlKey, Keys.X);
            Assert.Equal("Delay (5.25)", table.Columns[0].HeaderText);
            Assert.Equal(dragged, widths());
        }

        /// <summary>Set Value Tables' grid, whose four columns fill its width, opened 1003 px wide (979 px for the columns, where
        /// shares rounded on their own would make 4 x 245), drawn, then a cell of the last column focused: the columns fill the
        /// width exactly, with no horizontal scroll bar, and the grid is not scrolled sideways.</summary>
        [Fact]
        public void SetValueTablesEditorFillsItsWidthWithNoHorizontalScrollBar()
        {
            _Form.ClientSize = new System.Drawing.Size(1003, 500);
            var table = FourRowOut(out GridView view);
            table.Refresh();
            view.FocusedColumn = view.VisibleColumns.Last();
            table.Refresh();
            Assert.False(table.Controls.OfType<HScrollBar>().Single().Visible, "horizontal scroll bar");
            Assert.Equal(0, table.HorizontalScrollingOffset);
            Assert.Equal(table.ClientSize.Width - table.RowHeadersWidth, table.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width));
        }

        /// <summary>In Set Value Tables' grid (1000 px wide, four columns of 244 px) the second header's right edge dragged 40 px to
        /// the right: the edge stays where the mouse let go, the first column keeping its width and the two on the right sharing
        /// the rest.</summary>
        [Fact]
        public void SetValueTablesEditorLeavesADraggedHeaderEdgeWhereTheMouseLetGo()
        {
            _Form.ClientSize = new System.Drawing.Size(1000, 500);
            var table = FourRowOut(out GridView view);
            var r = table.GetCellDisplayRectangle(1, -1, false);
            foreach (var (on, x) in new[] { ("OnMouseMove", r.Right - 1), ("OnMouseDown", r.Right - 1), ("OnMouseMove", r.Right + 39), ("OnMouseUp", r.Right + 39) })
                Raise(table, on, new MouseEventArgs(on == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, x, r.Top + 5, 0));
            Assert.Equal(r.Right + 40, table.GetCellDisplayRectangle(1, -1, false).Right);
            Assert.Equal(new[] { 244, 284, 224, 224 }, table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
        }

        /// <summary>In Set Value Tables' grid (1000 px wide, four columns of 244 px) the Alias header's right edge dragged 200 px to
        /// the left, then Channel Name's 400 px to the right, which leaves Alias (44 px) and Set Value (444 px) 88 px, where Alias's
        /// share would be under its MinWidth (20 px): the edge stays where the mouse let go, Delay keeping its width, Alias at its
        /// MinWidth and Set Value taking the rest.</summary>
        [Fact]
        public void SetValueTablesEditorLeavesADraggedHeaderEdgeWhereTheMouseLetGoOverAColumnAtItsMinWidth()
        {
            _Form.ClientSize = new System.Drawing.Size(1000, 500);
            var table = FourRowOut(out GridView view);
            foreach (var (column, by) in new[] { (2, -200), (1, 400) })
            {
                var r = table.GetCellDisplayRectangle(column, -1, false);
                foreach (var (on, x) in new[] { ("OnMouseMove", r.Right - 1), ("OnMouseDown", r.Right - 1), ("OnMouseMove", r.Right - 1 + by), ("OnMouseUp", r.Right - 1 + by) })
                    Raise(table, on, new MouseEventArgs(on == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, x, r.Top + 5, 0));
            }
            Assert.Equal(new[] { 244, 644, 20, 68 }, table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
        }

        /// <summary>In the picklist's grid, whose columns fill its width (1000 px), Best Fit of the last column (Messages): it takes
        /// its content's width and the other columns share the rest.</summary>
        [Fact]
        public void PicklistEditorBestFitsItsLastColumn()
        {
            _Form.ClientSize = new System.Drawing.Size(1000, 500);
            var view = (GridView)Field(Show(new PicklistEditor(), Item(Solution.Picklists, "Modes")), "gridView1");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            view.VisibleColumns.Last().BestFit();
            var last = table.Columns.Cast<DataGridViewColumn>().Last();
            Assert.Equal(table.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[last.Index].PreferredSize.Width).Append(last.HeaderCell.PreferredSize.Width).Max(), last.Width);
            Assert.Equal(table.ClientSize.Width - table.RowHeadersWidth, table.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width));
        }

        /// <summary>The Log Order List's grid, whose columns fill its width and are all FixedWidth, opened 1000 px wide, then widened
        /// to 1200 px: the columns keep the widths they are given.</summary>
        [Fact]
        public void LogOrderListEditorKeepsItsFixedWidthColumnsWidths()
        {
            _Form.ClientSize = new System.Drawing.Size(1000, 500);
            var view = (GridView)Field(Show(new LogOrderListEditor(), Item(Solution.LogOrderLists, "Main")), "gridView1");
            var table = view.GridControl.Controls.OfType<DataGridView>().Single();
            var given = view.VisibleColumns.Select(c => c.Width).ToArray();
            Assert.Equal(given, table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
            _Form.ClientSize = new System.Drawing.Size(1200, 500);
            Application.DoEvents();
            Assert.Equal(given, table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
        }

        /// <summary>The Log Order List's grid (Channel Name, Alias, Module ID, ...), Show customer name, then Show alias: the column
        /// shown again each time goes back to its place, second.</summary>
        [Fact]
        public void LogOrderListEditorShowsCustomerNameAndAliasAgainInTheirPlace()
        {
            var editor = Show(new LogOrderListEditor(), Item(Solution.LogOrderLists, "Main"));
            var table = ((GridView)Field(editor, "gridView1")).GridControl.Controls.OfType<DataGridView>().Single();
            foreach (var shown in new[] { "CustomerName", "Alias" })
            {
                Click(editor, "btnShowAliasCustomerName");
                Assert.Equal(new[] { "ChannelName", shown, "ModuleID" }, table.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Take(3).Select(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName));
            }
        }


        [Fact]
        public void DataLogsEditorUndoesAnEditOnceAndRedoesIt()
        {
            var editor = Show(new DataLogsEditor(), Solution.DataLogs.List.Single());
            var view = (GridView)Field(editor, "gridView1");
            var undo = (DevExpress.XtraBars.BarItem)Field(editor, "btnUndo");
            Edit(view, 0, "OutputFilename", "Snap.dat");
            view.CloseEditor();
            Assert.True(undo.Enabled);
            Click(editor, "btnUndo");
            Assert.Equal("Snapshot.dat", view.GetRowCellValue(0, "OutputFilename"));
            Assert.False(undo.Enabled);
            Assert.True(((DevExpress.XtraBars.BarItem)Field(editor, "btnRedo")).Enabled);
            Click(editor, "btnRedo");
            Assert.Equal("Snap.dat", view.GetRowCellValue(0, "OutputFilename"));
        }

        [Fact]
        public void CircuitEditorPastesCanSignalsToABusWithoutLinesAndKeepsTheRestOfConfigDrv()
        {
            File.WriteAllText(Path.Combine(_Dir, "zenrelia.ini"), File.ReadAllText(Path.Combine(_Dir, "zenrelia.ini")).Replace("SystemType=", "SystemType=Pack"));
            File.AppendAllText(Path.Combine(_Dir, "config.drv"), "CanNeo1_1,SIGNAL,\"Pack1Volt,0x100,0\",0\r\n");
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            Solution.Circuits.Rows.Add(new CircuitRow(Solution.Circuits, "", "1", "Cct1", "", "", "", "", "CanNeo1_1", "", ""));
            Solution.Circuits.Rows.Add(new CircuitRow(Solution.Circuits, "", "2", "Cct2", "", "", "", "", "CanNeo1_2", "", ""));
            var editor = new CircuitEditor();
            Show(editor, Solution.Circuits);
            GridView view = (GridView)Field(editor, "gridView1");
            view.FocusedColumn = (DevExpress.XtraGrid.Columns.GridColumn)Field(editor, "colCanBus1");
            editor.GetType().GetField("_ContextRowHandle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, 1);
            editor.GetType().GetField("CopiedCanBus", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, "CanNeo1_1");
            int asked = 0;
            // Yes to the paste, No to copying the CAN message file
            Solution.HandleMsgBox = (text, buttons, icon, parent) => ++asked == 1 ? DialogResult.Yes : DialogResult.No;
            try { Click(editor, "menuPasteCirCanSig"); }
            finally { Solution.HandleMsgBox = null; }
            string drv = File.ReadAllText(Path.Combine(_Dir, "config.drv"));
            Assert.Contains("CanNeo1_2,SIGNAL,\"Pack2Volt,0x100,0\",0", drv);
            Assert.Contains("Chamber1,DEVICE_ID,1,0", drv);
        }

        /// <summary>A wait channel typed as "]x" (a closing bracket, no opening one) is refused with the index format message.</summary>
        [Fact]
        public void DataLogsEditorRefusesAWaitChannelWithAClosingBracketOnly()
        {
            var editor = Show(new DataLogsEditor(), Solution.DataLogs.List.Single());
            var view = (GridView)Field(editor, "gridView1");
            string shown = null;
            Solution.HandleMsgBox = (text, buttons, icon, parent) => { shown = text; return DialogResult.OK; };
            try
            {
                view.FocusedRowHandle = 0;
                view.FocusedColumn = view.Columns.ColumnByFieldName("ChannelWaitFor");
                view.ShowEditor();
                view.ActiveEditor.EditValue = "]x";
                view.PostEditor();
            }
            finally { Solution.HandleMsgBox = null; }
            Assert.Equal("Datalog channel invalid index format", shown);
        }

        [Fact]
        public void PlotBufferEditorDeletesAChannel()
        {
            var editor = Show(new PlotBufferEditor(), Solution.PlotBuffer.List.Single());
            ((GridView)Field(editor, "gridView1")).FocusedRowHandle = 0;
            Click(editor, "btnDelete");
            Assert.Equal("10 Hz\nCurrent\n", Saved("VXBuffer.cfg").Replace("\r", ""));
        }

        [Fact]
        public void DataQualityGroupEditorWritesAnEditedLimit()
        {
            var editor = Show(new DataQualityGroupEditor(), Item(Solution.DataQualityGroups, "Pack"));
            Edit((GridView)Field(editor, "gridView1"), 0, "High", "4.3");
            Assert.StartsWith("Voltage\tActive\t2.5\t4.3\t3", Saved("DataQuality", "Pack.dqg"));
        }

        [Fact]
        public void LookupTableEditorWritesAnEditedCell()
        {
            var editor = Show(new LookupTableEditor(), Item(Solution.LookupTables, "Gain"));
            GridView view = (GridView)Field(editor, "gridView1");
            view.SetRowCellValue(1, view.Columns[2], "2.5");
            Assert.Contains("0\t1.0\t2.5", Saved("Maps", "Gain.2dt"));
        }

        [Fact]
        public void Lookup1DTableEditorDeletesOnlyTheSelectedColumns()
        {
            Directory.CreateDirectory(Path.Combine(_Dir, "VXI"));
            File.WriteAllText(Path.Combine(_Dir, "VXI", "tables.cfg"), "$TABLE Curve type=1 xparam=Voltage\r\n1\t10\r\n2\t20\r\n3\t30\r\n4\t40\r\n$END-TABLE\r\n");
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            var editor = Show(new Lookup1DTableEditor(), Solution.Lookup1DTables.List.Single());
            GridView view = (GridView)Field(editor, "gridView1");
            view.FocusedRowHandle = 0;
            view.ClearSelection();
            view.SelectCell(0, view.Columns[1]);
            view.SelectCell(0, view.Columns[3]);
            editor.GetType().GetField("_ContextRowHandle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, 0);
            Click(editor, "menuDelete");
            Assert.Contains("Voltage\n2\t20\n4\t40\n$END-TABLE", Saved("VXI", "tables.cfg").Replace("\r", ""));
        }

        [Fact]
        public void WebReportEditorStoresTheEditedText()
        {
            var editor = Show(new WebReportEditor(), Item(Solution.WebReports, "Summary"));
            var memo = (DevExpress.XtraEditors.MemoEdit)Field(editor, "memoText");
            Assert.Contains("<title>Summary</title>", memo.Text);
            memo.Text = "<report><title>Totals</title></report>";
            Raise(memo, "OnValidated", EventArgs.Empty);
            Assert.EndsWith("?><report><title>Totals</title></report>", Saved("WebReports", "Summary.wrpt"));
        }

        [Fact]
        public void PIDSettingsEditorWritesASwitchToTheSolutionIni()
        {
            var editor = new PIDSettingsEditor();
            _Form.Controls.Add(editor);
            _Form.Show();
            ((DevExpress.XtraEditors.CheckEdit)Field(editor, "checkInternalPIDs")).Checked = true;
            Assert.Contains("InternalPIDs=TRUE", Saved("zenrelia.ini"));
            var s = new PIDSettings();
            s.Load();
            Assert.True(s.InternalPIDs);
        }

        [Fact]
        public void TopBarEditorWritesAnEditedProperty()
        {
            var item = ((System.Collections.IEnumerable)Solution.TopBar.Items).Cast<TopBarItem>().Single();
            var editor = Show(new TopBarEditor(), item);
            var grid = (PropertyGrid)Field(editor, "propertyGrid1");
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            GridItem text = Flatten(root).Single(g => g.PropertyDescriptor?.Name == "Text");
            Assert.Equal("Start", text.Value);
            text.PropertyDescriptor.SetValue(item.Item, "Go");
            Raise(grid, "OnPropertyValueChanged", new PropertyValueChangedEventArgs(text, "Start"));
            Assert.Contains("<Text>Go</Text>", Saved("AutomationPanel.xml"));
        }

        static System.Collections.Generic.IEnumerable<GridItem> Flatten(GridItem g)
        {
            yield return g;
            foreach (GridItem c in g.GridItems)
                foreach (GridItem d in Flatten(c))
                    yield return d;
        }

        [Fact]
        public void OptionPageEditorWritesAnEditedOptionToTheDriverFile()
        {
            // the installation's chamber definition (an install section and its option page) beside the solution
            Directory.CreateDirectory(Path.Combine(_Root, "Installation", "Devices"));
            File.Copy(Path.Combine(Solution.SystemDir, "Installation", "Devices", "Chamber.xml"), Path.Combine(_Root, "Installation", "Devices", "Chamber.xml"));
            var device = Solution.Devices.Devices.Single(d => d.Name == "Chamber1");
            var editor = Show(new OptionPageEditor(), device);
            var rows = ControlsOf(editor).OfType<OptionPageItem>().ToList();
            Assert.Equal(3, rows.Count);
            Assert.False(rows[2].Visible);
            // without the development licence only the rows the code names stay editable
            var setpoint = ControlsOf(rows[0]).OfType<DevExpress.XtraEditors.TextEdit>().Single();
            Assert.Equal("25", setpoint.Text);
            Assert.True(setpoint.ReadOnly);
            var messages = ControlsOf(rows[1]).OfType<DevExpress.XtraEditors.TextEdit>().Single();
            Assert.False(messages.ReadOnly);
            messages.EditValue = "Door open";
            Raise(messages, "OnValidating", new System.ComponentModel.CancelEventArgs());
            Assert.Contains("Chamber1,MESSAGES,Door open", Saved("config.drv"));
            // the row that shows for that value now shows
            Assert.True(rows[2].Visible);
        }

        /// <summary>The layout editor on the sample's Main layout with three gauge panels added; the last one, c, is selected.</summary>
        LayoutForm LayoutEditorWithThreePanels(out ChildForm a, out ChildForm b, out ChildForm c)
        {
            _Form.Size = new System.Drawing.Size(1280, 1024);
            var editor = Show(new LayoutEditor(), Item(Solution.Layouts, "Main"));
            var lf = ((IBaseLayout)editor.Item).Form;
            const string Gauge = "Console.Panels.GaugePanel, AutomationPanel.Panels";
            a = lf.AddPanel(Gauge, null, null, lf.PointToScreen(new System.Drawing.Point(40, 40)));
            b = lf.AddPanel(Gauge, null, null, lf.PointToScreen(new System.Drawing.Point(a.Right + 40, 80)));
            c = lf.AddPanel(Gauge, null, null, lf.PointToScreen(new System.Drawing.Point(40, b.Bottom + 40)));
            foreach (ChildForm cf in lf.Panels) editor.OnPanelAdded(cf.Panel); // as the layout's own adds tell its host
            return lf;
        }

        /// <summary>A message on a panel's caption (the frame's non-client area under Mono), as the window system hands it on.</summary>
        static void OnCaption(ChildForm cf, int Msg)
        {
            System.Drawing.Point p = cf.PointToScreen(new System.Drawing.Point(cf.ClientSize.Width / 2, -5));
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(cf, new object[] { Message.Create(cf.Handle, Msg, (IntPtr)2 /* HTCAPTION */, (IntPtr)(p.Y << 16 | p.X)) });
        }

        [Fact]
        public void LayoutEditorSelectsPanelsByBandAndClickAndAlignsThem()
        {
            var lf = LayoutEditorWithThreePanels(out ChildForm a, out ChildForm b, out ChildForm c);
            // a band dragged rightwards on the empty canvas selects the panels wholly inside it
            Raise(lf, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, a.Left - 5, a.Top - 5, 0));
            Raise(lf, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, b.Right + 5, b.Bottom + 5, 0));
            Raise(lf, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, b.Right + 5, b.Bottom + 5, 0));
            Assert.Equal(new[] { b, a }, lf.SelectedPanels); // front to back
            lf.Panel_ContextMenu(a, EventArgs.Empty);
            ((DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1")).HidePopup();
            Click(lf, "menuAlignLeft");
            Assert.Equal(a.Left, b.Left);
            // a click on a panel selects it alone
            Raise(c.Panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(new[] { c }, lf.SelectedPanels);
        }

        [Fact]
        public void LayoutEditorWithoutPanelBordersClearsTheSelectionOnTheFirstCanvasClickAfterPanelPresses()
        {
            var lf = LayoutEditorWithThreePanels(out ChildForm a, out ChildForm b, out ChildForm c);
            lf.ShowPanelBorder = false;
            var empty = new MouseEventArgs(MouseButtons.Left, 1, b.Right + 20, c.Top + 10, 0);
            // a click on the empty canvas, then presses on a and on b; while a pressed panel's window is made anew for its frame,
            // Mono hands the canvas a move with the left button down where the press was
            Raise(lf, "OnMouseDown", empty);
            Raise(lf, "OnMouseUp", empty);
            foreach (ChildForm cf in new[] { a, b })
            {
                Raise(cf.Panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                for (DateTime end = DateTime.Now.AddSeconds(5); cf.FormBorderStyle == FormBorderStyle.None && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
                System.Drawing.Point at = lf.PointToClient(cf.Panel.PointToScreen(new System.Drawing.Point(5, 5)));
                Raise(lf, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, at.X, at.Y, 0));
                Assert.Equal(new[] { cf }, lf.SelectedPanels);
            }
            // the next click on the empty canvas clears the selection
            Raise(lf, "OnMouseDown", empty);
            Raise(lf, "OnMouseUp", empty);
            Assert.Empty(lf.SelectedPanels);
        }

        [Fact]
        public void LayoutEditorDragOfACaptionMovesThatPanelAlone()
        {
            var lf = LayoutEditorWithThreePanels(out ChildForm a, out ChildForm b, out ChildForm c);
            System.Drawing.Point at = c.Location;
            OnCaption(b, 0xA1); // WM_NCLBUTTONDOWN: Mono's frame takes the drag from here
            b.Location += new System.Drawing.Size(40, 30);
            OnCaption(b, 0x202); // WM_LBUTTONUP drops it
            Assert.Equal(at, c.Location);
            Assert.Equal(new[] { b }, lf.SelectedPanels);
        }

        [Fact]
        public void LayoutEditorRemoveOnACaptionsMenuRemovesThatPanel()
        {
            var lf = LayoutEditorWithThreePanels(out ChildForm a, out ChildForm b, out ChildForm c);
            // after a drag and its Undo (then the canvas was left unpainted around a removed panel)
            OnCaption(b, 0xA1);
            b.Location += new System.Drawing.Size(40, 30);
            OnCaption(b, 0x202);
            Click(lf, "menuUndo");
            OnCaption(a, 0xA4); // WM_NCRBUTTONDOWN
            OnCaption(a, 0xA5); // WM_NCRBUTTONUP opens the menu
            ((DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1")).HidePopup();
            for (DateTime end = DateTime.Now.AddSeconds(5); !Marked(lf, a) && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
            Assert.True(Marked(lf, a));
            Click(lf, "menuRemove");
            Assert.Equal(new[] { b, c }, lf.Panels);
            // and its selection mark went with it
            for (DateTime end = DateTime.Now.AddSeconds(3); Marked(lf, a) && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
            Assert.False(Marked(lf, a));
        }

        [Fact]
        public void LayoutEditorShowsTheSelectedPanelsMark()
        {
            var lf = LayoutEditorWithThreePanels(out ChildForm a, out ChildForm b, out ChildForm c);
            Func<ChildForm, bool> marked = cf => Marked(lf, cf);
            for (DateTime end = DateTime.Now.AddSeconds(5); !marked(c) && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
            Assert.True(marked(c), "the selected panel");
            Assert.False(marked(a), "a panel not selected");
        }

        /// <summary>A gauge moved with Move Next, then Ctrl+Z and Ctrl+Y on it as the program gets keys: the panel shows, and lists
        /// (its Gauges, as the property tree does), the old order and then the moved one again.</summary>
        [Fact]
        public void LayoutEditorUndoesAndRedoesAGaugesMoveWithCtrlZAndCtrlY()
        {
            LayoutEditorWithThreePanels(out ChildForm a, out ChildForm b, out ChildForm c);
            var panel = (Console.Panels.GaugePanel)a.Panel;
            Click(panel, "menuActionAddGauge");
            Click(panel, "menuActionAddGauge");
            var table = (TableLayoutPanel)Field(panel, "tableLayoutPanel1");
            var gauges = table.Controls.Cast<Control>().ToArray();
            Func<Control[]> shown = () => gauges.OrderBy(g => table.GetPositionFromControl(g).Column).ToArray();
            var moved = new[] { gauges[1], gauges[0], gauges[2] };
            // Move Next on the first gauge, as its menu's item does
            panel.GetType().GetField("_gaugePopupTarget", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, gauges[0]);
            Click(panel, "menuMoveNext");
            Assert.Equal(moved, shown());
            PressInTheLoop(gauges[0], Keys.ControlKey, Keys.Z);
            Assert.Equal(gauges, shown());
            Assert.Equal(gauges, panel.Gauges.ToArray<Control>());
            PressInTheLoop(gauges[0], Keys.ControlKey, Keys.Y);
            Assert.Equal(moved, shown());
            Assert.Equal(moved, panel.Gauges.ToArray<Control>());
        }

        /// <summary>The screen's row just above where the panel's frame is (or was) holds the selection's colour.</summary>
        static bool Marked(LayoutForm lf, ChildForm cf)
        {
            var r = lf.RectangleToScreen(new System.Drawing.Rectangle(cf.Left - 2, cf.Top - 2, cf.Width + 4, 1));
            using (var bmp = new System.Drawing.Bitmap(r.Width, 1))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp)) g.CopyFromScreen(r.Location, System.Drawing.Point.Empty, r.Size);
                return Enumerable.Range(0, r.Width).Any(x => bmp.GetPixel(x, 0).ToArgb() == System.Drawing.SystemColors.Highlight.ToArgb());
            }
        }

        static System.Collections.Generic.IEnumerable<Control> ControlsOf(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control d in ControlsOf(child))
                    yield return d;
            }
        }
    }
}

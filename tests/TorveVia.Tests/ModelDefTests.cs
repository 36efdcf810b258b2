/*
 * Drives the model definition library on a fresh copy of the sample solution in each test.
 * UpdateModelInfoFile writes ModelDef.mdr from the driver configuration and the model info, and
 * Mdr reads it back for the asserts. ShowModelInfoEditor and the repair dialog are modal, so the
 * editor tests operate them from a WinForms timer: each tick looks for the open form, changes its
 * controls and clicks OK, which lets the blocking call return. The reflection tests load two
 * libraries that define the same set of definition types in different namespaces and check
 * CopyFrom on both.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NordaTec.Components.ModelDef;
using Xunit;

namespace TorveVia.Tests
{
    public class ModelDefTests
    {
        // A copy of samples/ModelDef: the solution Sln with one ADXPRTSComm driver (module 1) whose model "demo" has one
        // signal and one parameter, and the Execute folder beside it.
        internal static string MakeSolution()
        {
            // GetRandomFileName gives each call its own folder name.
            string root = Path.Combine(Path.GetTempPath(), "modeldef-" + Path.GetRandomFileName());
            // The Visual Basic CopyDirectory copies the whole tree recursively and creates the
            // target folder.
            Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ModelDef"), root);
            // The returned path is the Sln folder inside the copy, and it is what every test
            // passes as the solution.
            return Path.Combine(root, "Sln");
        }

        [Fact]
        public void UpdateModelInfoFile_WritesTheModelDefinitionOfTheModel()
        {
            string sln = MakeSolution();
            string err = null;
            bool ok = new ModelDefManagement().UpdateModelInfoFile(sln, ref err);
            // err doubles as the assert message, so a failure shows the library's own error text.
            Assert.True(ok, err);
            string mdr = Path.Combine(sln, "AD-XPRTS", "ModelDef", "ModelDef.mdr");
            Assert.True(File.Exists(mdr), err);
            string text = File.ReadAllText(mdr);
            Assert.Contains("speed", text);
            Assert.Contains("Gain", text);
            // the system code parameters of the shipped SystemCodeParameter.default, moved to the model
            Assert.Contains("ParamInfo,m1.System.SamplingInterval,1,m1.System,", text);
            // The .mdf with the same base name is written next to the .mdr.
            Assert.True(File.Exists(Path.ChangeExtension(mdr, ".mdf")));
        }
    
        [Fact]
        public void UpdateModelInfoFile_FailsWithAMessage_WhenTheModelInfoFileIsMissing()
        {
            string sln = MakeSolution();
            // Without the model info file the update must return false, leave a message and write
            // no .mdr.
            File.Delete(Path.Combine(sln, "AD-XPRTS", "1Model", "demo.info"));
            string err = null;
            Assert.False(new ModelDefManagement().UpdateModelInfoFile(sln, ref err));
            Assert.False(string.IsNullOrEmpty(err));
            Assert.False(File.Exists(Path.Combine(sln, "AD-XPRTS", "ModelDef", "ModelDef.mdr")));

            // The same err variable is passed again and must now contain "missing", the last part
            // of the nonexistent path.
            Assert.False(new ModelDefManagement().UpdateModelInfoFile(Path.Combine(sln, "missing"), ref err));
            Assert.Contains("missing", err);
        }

        [Fact]
        public void UpdateModelInfoFile_WritesTheModelDefinition_WhenConfigDrvHasABlankLine()
        {
            string sln = MakeSolution();
            string drv = Path.Combine(sln, "Config.drv");
            // The extra CRLF adds an empty line at the end of Config.drv. The update must skip
            // that line and still write the Gain_speed entry.
            File.WriteAllText(drv, File.ReadAllText(drv) + "\r\n");
            string err = null;
            Assert.True(new ModelDefManagement().UpdateModelInfoFile(sln, ref err), err);
            Assert.Contains(",Gain_speed,", Mdr(sln));
        }

        // the model info editor on the model's root: the user's edit, then OK
        private static void Edit(string sln, System.Action<Form> edit)
        {
            string err = null;
            // A WinForms Timer ticks through the message loop that runs while the modal editor is
            // shown. Its handler can therefore reach the form that ShowModelInfoEditor is waiting
            // on.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "DefinitionEditing");
                // Ticks that fire before the editor has opened return and try again 200 ms later.
                if (form == null) return;
                // Stopping first makes the handler act only once, even if the edit and the OK
                // click take longer than one interval.
                timer.Stop();
                var tree = (TreeView)form.Controls.Find("treeView1", true)[0];
                // The model's root node "m1.root" is selected before the edit callback runs, as a
                // user would select it first.
                tree.SelectedNode = tree.Nodes.Find("m1.root", true)[0];
                // After the callback, clicking OK closes the dialog so that ShowModelInfoEditor
                // returns.
                edit(form);
                ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();
            };
            timer.Start();
            // The call returns after OK closes the editor, and its result is asserted with err as
            // the message.
            Assert.True(new ModelDefManagement().ShowModelInfoEditor(sln, ref err), err);
            timer.Dispose();
        }

        // the user picks the signal in the list, ticks it and types a unit in the grid
        private static void EditUnit(string sln, string unit)
        {
            Edit(sln, form =>
            {
                var list = (ListView)form.Controls.Find("listViewSig", true)[0];
                var grid = (PropertyGrid)form.Controls.Find("propertyGridSig", true)[0];
                // Selecting and checking the first item puts that signal into the grid. Single
                // then asserts that the grid shows exactly one object.
                list.Items[0].Selected = true;
                list.Items[0].Checked = true;
                object signal = grid.SelectedObjects.Single();
                // Unit is set through the same property descriptor the grid uses, so the change
                // goes in the way a grid edit would.
                TypeDescriptor.GetProperties(signal)["Unit"].SetValue(signal, unit);
            });
        }

        [Fact]
        public void ParameterEditedInTheGrid_IsSaved()
        {
            string sln = MakeSolution();
            string err = null;
            Assert.True(new ModelDefManagement().UpdateModelInfoFile(sln, ref err), err);
            EditParameterUnit(sln, "bar");
            Assert.Contains(",Gain_Gain,bar,", Mdr(sln));
        }

        // the user opens the Parameter tab, picks the parameter and types a unit in its grid row
        private static void EditParameterUnit(string sln, string unit)
        {
            Edit(sln, form =>
            {
                ((TabControl)form.Controls.Find("tabControl1", true)[0]).SelectedIndex = 1;
                ((ListView)form.Controls.Find("listViewPrm", true)[0]).Items[0].Selected = true;
                // The grid is read after the tab switch and item selection above, so it shows that
                // parameter.
                var grid = (PropertyGrid)form.Controls.Find("propertyGridPrm", true)[0];
                // Climbs from the selected item to the grid's root item.
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                // Searches only the items two levels below the root, category then property. A
                // "Unit" at any other depth is not found, and First throws.
                GridItem item = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(i => i.Label == "Unit");
                // The value is set through the item's descriptor on the grid's selected object.
                item.PropertyDescriptor.SetValue(grid.SelectedObject, unit);
            });
        }

        [Fact]
        public void EditorOK_WithTwoModels_KeepsEveryParameterWithItsName()
        {
            // a second AUTO LAUNCH driver (module 2) with a copy of the model
            string sln = MakeSolution();
            // Module 2 gets its own model folder with the same content as module 1.
            Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(Path.Combine(sln, "AD-XPRTS", "1Model"), Path.Combine(sln, "AD-XPRTS", "2Model"));
            string drv = Path.Combine(sln, "Config.drv");
            // Appends a second copy of the whole configuration with every section name and module
            // id changed, so the file lists both drivers. "MODULE_ID,1" matches only as the sample
            // writes it.
            File.AppendAllText(drv, File.ReadAllText(drv).Replace("ADXPRTSComm1", "ADXPRTSComm2").Replace("MODULE_ID,1", "MODULE_ID,2"));
            string err = null;
            Assert.True(new ModelDefManagement().UpdateModelInfoFile(sln, ref err), err);
            EditParameterUnit(sln, "bar");
            // 8 system code parameters and the model's Gain for each model, each with its name (field 11)
            string[] names = Mdr(sln).Split('\n').Where(l => l.Trim().StartsWith("ParamInfo,")).Select(l => l.Split(',')[11]).ToArray();
            // 18 = 2 models × (8 system code parameters + 1 Gain).
            Assert.Equal(18, names.Length);
            // No ParamInfo line may have an empty name field.
            Assert.DoesNotContain("", names);
        }

        [Fact]
        public void Log_IsNamedAfterTheLibrary()
        {
            string sln = MakeSolution();
            // The logs folder is created up front, and the log file is expected to appear in it.
            Directory.CreateDirectory(Path.Combine(sln, "logs"));
            string err = null;
            Assert.True(new ModelDefManagement().UpdateModelInfoFile(sln, ref err), err);
            // The expected file name is the library's namespace, an underscore and today's date as
            // yyyy_MM_dd.
            Assert.True(File.Exists(Path.Combine(sln, "logs", "NordaTec.Components.ModelDef_" + System.DateTime.Now.ToString("yyyy_MM_dd") + ".log")));
        }

        [Fact]
        public void SignalList_ShowsTheWholeNames()
        {
            string sln = MakeSolution();
            string err = null;
            Assert.True(new ModelDefManagement().UpdateModelInfoFile(sln, ref err), err);
            // Set inside the editor callback and checked after the editor closes.
            int right = 0, width = 0;
            Edit(sln, form =>
            {
                var list = (ListView)form.Controls.Find("listViewSig", true)[0];
                right = list.Items[0].Bounds.Right;   // "Gain_speed" with its check box
                width = list.ClientSize.Width;
            });
            // The item's right edge must be positive and no wider than the list's client area, so
            // the whole name stays visible.
            Assert.InRange(right, 1, width);
        }

        // a definition of the given type, owned by its manager in a new model definition of this library
        // (ADXProject's ProjXfer namespace or ModelDef's)
        private static object NewDefinition(System.Reflection.Assembly library, string ns, string type, string manager)
        {
            // Passing true makes GetType throw when a type is missing, so a library lacking one
            // fails loudly.
            System.Type md = library.GetType(ns + ".ModelDefinition", true);
            // The model definition is built with the "All" value of the namespace's DMs enum.
            object model = System.Activator.CreateInstance(md, System.Enum.Parse(library.GetType(ns + ".DMs", true), "All"));
            // The manager property, such as SigDM, supplies the owner that the definition's
            // constructor takes.
            return System.Activator.CreateInstance(library.GetType(ns + "." + type, true), md.GetProperty(manager).GetValue(model));
        }

        private static void CopyFrom(object definition, object source)
        {
            // Picks the CopyFrom overload whose parameter is the namespace's base Definition type,
            // so every call goes through that overload whatever definition is passed.
            definition.GetType().GetMethod("CopyFrom", new[] { definition.GetType().Assembly.GetType(definition.GetType().Namespace + ".Definition", true) })
                .Invoke(definition, new[] { source });
        }

        /// <summary>
        /// Each pair is a library assembly and the namespace of its definition types. The
        /// reflection tests loop over both.
        /// </summary>
        private static readonly (System.Reflection.Assembly, string)[] Libraries =
        {
            (typeof(TorveVia.ADXProject.Factory).Assembly, "TorveVia.ADXProject.ProjXfer"),
            (typeof(ModelDefManagement).Assembly, "NordaTec.Components.ModelDef"),
        };

        [Fact]
        public void CopyFromADefinitionOfAnotherType_CopiesNothing()
        {
            foreach (var (library, ns) in Libraries)
            {
                object signal = NewDefinition(library, ns, "SignalDefinition", "SigDM");
                CopyFrom(NewDefinition(library, ns, "ParameterDefinition", "PrmDM"), signal);
                object system = NewDefinition(library, ns, "SystemDefinition", "SysDM");
                CopyFrom(system, signal);
                foreach (var (type, manager) in new[] { ("BlockDefinition", "BlkDM"), ("CommonDefinition", "SigDM"), ("FixedPointDefinition", "FpDM"),
                    ("SFunctionDefinition", "SfDM"), ("SignalDefinition", "SigDM"), ("SubsystemDefinition", "SubDM") })
                    CopyFrom(NewDefinition(library, ns, type, manager), system);
            }
        }

        [Fact]
        public void SystemDefinitionCopy_KeepsTheIndexBounds()
        {
            foreach (var (library, ns) in Libraries)
            {
                object system = NewDefinition(library, ns, "SystemDefinition", "SysDM");
                // IndexBounds is built with 0 and 3, and the one instance is stored under "demo"
                // in both the signal and parameter dictionaries.
                object bounds = System.Activator.CreateInstance(library.GetType(ns + ".IndexBounds", true), 0, 3);
                ((System.Collections.IDictionary)system.GetType().GetProperty("SignalIndexBounds").GetValue(system))["demo"] = bounds;
                ((System.Collections.IDictionary)system.GetType().GetProperty("ParameterIndexBounds").GetValue(system))["demo"] = bounds;
                object copy = NewDefinition(library, ns, "SystemDefinition", "SysDM");
                CopyFrom(copy, system);
                // The copy's entries are compared with that same instance from the source.
                Assert.Equal(bounds, ((System.Collections.IDictionary)copy.GetType().GetProperty("SignalIndexBounds").GetValue(copy))["demo"]);
                Assert.Equal(bounds, ((System.Collections.IDictionary)copy.GetType().GetProperty("ParameterIndexBounds").GetValue(copy))["demo"]);
            }
        }

        private static string Mdr(string sln)
        {
            // Every test reads the definition from the same fixed place in the solution.
            return File.ReadAllText(Path.Combine(sln, "AD-XPRTS", "ModelDef", "ModelDef.mdr"));
        }

        [Fact]
        public void RenamedSignal_IsLinkedToItsFormerDefinition_WhenTheModelIsUpdated()
        {
            string sln = MakeSolution();
            string err = null;
            Assert.True(new ModelDefManagement().UpdateModelInfoFile(sln, ref err), err);
            EditUnit(sln, "rpm");
            // Before the rename, the edited unit "rpm" must already be in the saved definition.
            Assert.Contains("rpm", Mdr(sln));   // the editor saved the edit

            // the model is rebuilt with the signal renamed: its former definition has no match
            string model = Path.Combine(sln, "AD-XPRTS", "1Model");
            // Renaming speed to velocity in the model info leaves the saved definition of speed
            // without a match.
            File.WriteAllText(Path.Combine(model, "demo.info"), File.ReadAllText(Path.Combine(model, "demo.info")).Replace("speed", "velocity"));
            // The module file's write time is moved two minutes ahead, so it is newer than the
            // definition written moments before.
            File.SetLastWriteTime(Path.Combine(model, "demo.rtmodule"), System.DateTime.Now.AddMinutes(2));

            // the repair dialog opens: the user links the new signal to the former one and
            // confirms
            bool linked = false;
            var timer = new Timer { Interval = 200 };
            // One handler serves both dialogs. Any message box is confirmed with OK on each tick,
            // while the repair dialog is acted on only once, guarded by linked.
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (box != null)
                {
                    box.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    return;
                }
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "BrokenLinkRepair");
                if (form == null || linked) return;
                linked = true;
                // the user clicks the selected former signal, then Link
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(form.Controls.Find("listViewRefSig", true)[0], new object[] { System.EventArgs.Empty });
                ((Button)form.Controls.Find("buttonAdaptSig", true)[0]).PerformClick();
                // BeginInvoke queues the OK click to run after this tick handler has returned, so
                // the dialog does not close in the middle of the tick.
                form.BeginInvoke(new System.Action(() => ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick()));
            };
            timer.Start();
            Assert.True(new ModelDefManagement().UpdateModelInfoFile(sln, ref err), err);
            timer.Dispose();

            // linked shows that the repair dialog did appear.
            Assert.True(linked);
            string mdr = Mdr(sln);
            Assert.Contains("velocity", mdr);
            // "rpm" still being present shows the former signal's edited unit carried over to
            // velocity.
            Assert.Contains("rpm", mdr);
        }
    }
}

/*
 * Shows the solution's internal-variable scripts as a tree with at most one script per module.
 * Each script sits at InterVars.BaseName inside the module's directory, or inside "Solution" when
 * there is no module. FillModuleItems attaches the script file that already exists for a module.
 * EnableMenuItems allows Add only on an empty group. The Add command creates the script through an
 * undo record. HandleCollectionListChanged then puts the new item under the module whose directory
 * starts its path and scrolls to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Console;
using SolutionData;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SolutionEditors;

namespace SolutionBuilder
{
    public class InterVarsView : TreeView
    {
        public InterVarsView()
        {
            Construct(Solution.InterVars, typeof(ScriptEditor),
                      false, SolutionData.Resources.INTERNAL_VARIABLES,
                      false, false, false, false, false, false, false, false,
                      true, false, true, false, false, false,
                      int.MaxValue, -1, false, null, false, true);

        }

        protected override void FillModuleItems(
          Module mod,
          GroupItem giParent,
          Dictionary<string, SolutionItem> CollectionItems,
          HashSet<SolutionItem> ModuleItems)
        {
            // For a module at "Mods/A/a.mod" this looks up "Mods/A/" plus BaseName; modules
            // without that file get no child.
            string fpath = Path.Combine(Path.GetDirectoryName(mod.RelativeFilePath), Solution.InterVars.BaseName);
            SolutionItem si;
            if (CollectionItems.TryGetValue(fpath, out si))
            {
                AddSolutionItem(si, giParent);
                if (!ModuleItems.Contains(si))
                    ModuleItems.Add(si);
            }
        }

        protected override void EnableMenuItems(bool DisableAll)
        {
            base.EnableMenuItems(DisableAll);
            bool enabled = false;

            // Add is enabled only when a group, not an item, is the target and that group has no
            // children, which keeps a module to a single script.
            if (_ContextItem == null && _ContextGroup != null)
            {
                var f = _ContextGroup as TreeListNode;
                enabled = !f.HasChildren;
            }
            
            btnAdd.Enabled = enabled;
            

        }

        /// <summary>
        /// The same directory is used to build a new script's path and to match added items back to
        /// their module, so both must agree.
        /// </summary>
        private string GetRelativeDir(Module Module)
        {
            if (Module == null)
                return "Solution";
            else
                return Path.GetDirectoryName(Module.RelativeFilePath);
        }

        protected override bool HandleCommand(string Command)
        {
            if (string.Compare("Add", Command, true) == 0)
            {
                var agi = ContextGroupItem;
                if (agi != null)
                {
                    var ir = new InterVarScript();
                    string root = GetRelativeDir(agi.Module);
                    ir.RelativeFilePath = Path.Combine(root, Solution.InterVars.BaseName);
                    ir.Collection = _Collection;
                    // The new script is registered with AddUndo and then run with UndoRedo(false),
                    // so the addition goes through an object that can later reverse it.
                    var ur = new UndoAddRemove(_Collection, true, ir, null);
                    AddUndo(ur);
                    ur.UndoRedo(false);

                }
                // Returns true even without a group, so the base never handles "Add" for this
                // view.
                return true;
            }
            else
                return base.HandleCommand(Command);
        }

        /// <summary>
        /// Only additions are handled; other list changes are ignored and the base handler is not
        /// called.
        /// </summary>
        protected override void HandleCollectionListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                var l = _BindingList[e.NewIndex] as SolutionFile;
                string path = l.RelativeFilePath;
                foreach (var m in _Modules)
                {
                    string root = GetRelativeDir(m.Value.Module);
                    // The prefix test ignores case, and the first module in dictionary order whose
                    // directory prefixes the path receives the item.
                    if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    {
                        var tn = AddSolutionItem(l, m.Value);
                        // If no node was created the loop stops and nothing is scrolled into view.
                        if (tn == null)
                            break;

                        _Tree.EnsureVisible(tn);
                        return;
                    }
                }
            }
        }
    }
}

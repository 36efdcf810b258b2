/*
 * Shows lookup tables as a tree and handles the Add command. The user picks a size in a dialog,
 * and a new table is added with one more row and column than entered, placed in the context
 * group's module.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SolutionData;
using SolutionEditors;
using SolutionBuilder;

namespace SolutionBuilder
{
    class LookupTablesView : TreeView
    {
        public LookupTablesView()
            :base(Solution.LookupTables, typeof(LookupTableEditor), true, Resources.LOOKUP_TABLES, false, false)
        { }

        protected override bool HandleCommand(string Command)
        {
            if (String.Compare(Command, "Add", true) == 0)
            {
                DlgTableSize d = new DlgTableSize();
                d.Columns = 5;
                d.Rows = 10;
                // Cancelling the dialog adds nothing but still reports the command as handled.
                if (DialogResult.OK == d.ShowDialog())
                {
                    LookupTableCollection.AddRemoveItemModule a = new LookupTableCollection.AddRemoveItemModule();
                    // Example: the default 5 columns and 10 rows produce a 6 by 11 table.
                    a.NumCols = (1 + d.Columns);
                    a.NumRows = (1 + d.Rows);

                    GroupItem g = ContextGroupItem;
                    if (g != null)
                        a.Module = GetGroupModule(g.Tag as TreeListNode);
                    AddItem(a);
                }
                return true;
            }
            // Every other command is reported as unhandled; base.HandleCommand is not called.
            return false;
        }
    }
}

/*
 * Shows a calculation collection as a tree and adds three things to the base view: an Order
 * command, sorting of group children by rate, and red text for scripts with build errors. The
 * constructor builds the base view and adds the Order button. It then makes sure a folder exists
 * for each rate, sorts each module's node with RateComparer and hooks cell drawing. The view and
 * the comparer both read the shared static table BaseCalculationCollection.RateInfo.Rates.
 * EnableMenuItems checks group sub-directories against that table's keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using Console;
using SolutionData;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SolutionEditors;

namespace SolutionBuilder
{
    public class CalculationsView : TreeView
    {
        private BaseCalculationCollection _collection;
        private BarButtonItem btnOrder;

        /// <summary>
        /// Rate table keyed by folder name; EnableMenuItems only allows Add in groups whose SubDir
        /// is one of these keys.
        /// </summary>
        private Dictionary<string, BaseCalculationCollection.RateInfo> _Rates = BaseCalculationCollection.RateInfo.Rates;

        public CalculationsView(string RootLabel, BaseCalculationCollection collection,
          Type EditorType)
        {
            _collection = collection;
            Construct(_collection, EditorType,
              false, RootLabel,
              false, false, true, true, true, true, true, true,
              false, false, true, true, true, false,
              int.MaxValue, -1, false, null, true, false);

            btnOrder = AddButton(Resources.CALCULATION_ORDER, "Order",
              false, btnRemove, false);

            EnsureFoldersExist(_Rates.Select(x => x.Value.Folder));

            // We want to add a sorter to sort by "Rate"..
            var bc = new RateComparer();
            foreach (var kvp in _Modules)
            {
                var gi = kvp.Value;
                var tl = _Tree.Control as TreeList;
                // Sorts the module node's children with RateComparer, so each compared child's
                // "Name" must be a key of the rate table or the comparer's indexer throws.
                tl.Sort(gi.Tag as TreeListNode, bc, false);

                tl.CustomDrawNodeCell += Tl_CustomDrawNodeCell;
            }
        }

        /// <summary>
        /// Only nodes tagged with a Script are drawn here; other nodes keep the default drawing
        /// because Handled stays false.
        /// </summary>
        private void Tl_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            var oo = e.Node.Tag as Script;
            if (oo != null)
            {
                var oc = e.Appearance.ForeColor;
                if (Console.Shared.BuildErrors.ScriptHasBuildError(oo.Name))
                {
                    e.Appearance.ForeColor = Color.Red;
                }
                else
                {
                    e.Appearance.ForeColor = Color.Black;
                }
                e.DefaultDraw();
                // Restores the colour after DefaultDraw so the appearance object passed in is not
                // left red or black for later cells, and Handled stops the grid drawing the cell a
                // second time.
                e.Appearance.ForeColor = oc;
                e.Handled = true;
            }
        }

        protected override void EnableMenuItems(bool DisableAll = false)
        {
            base.EnableMenuItems(DisableAll);
            // With no item selected, Add is turned off unless the target group is a rate folder,
            // so new calculations are only created inside a rate folder.
            if (_ContextItem == null)
            {
                var gi = ContextGroupItem;
                if (gi == null || !_Rates.Keys.Contains(gi.SubDir))
                    btnAdd.Enabled = false;
            }

            if (_ContextItem == null)
            {
                btnRemove.Enabled = false;
            }
        }

        protected override bool HandleCommand(string Command)
        {
            // The command name is compared case-insensitively, and true is returned even when
            // there is no group or no order file, so the base never processes "Order".
            if (string.Compare(Command, "Order", true) == 0)
            {
                var gi = ContextGroupItem;
                if (gi == null)
                    return true;
                var Module = GetGroupModule(gi.Tag as TreeListNode);
                var of = _collection.GetOrderFile(Module, gi.SubDir);
                if (of == null)
                    return true;
                // SyncFiles is called on the order file before the same object is passed to the
                // dialog.
                of.SyncFiles();
                var dc = new DlgCalculationsOrder(of, gi.SubDir);
                dc.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                dc.ShowDialog();
                return true;
            }
            return base.HandleCommand(Command);
        }

        /// <summary>
        /// Orders tree nodes by the Order of the RateInfo found under each node's "Name" value; for
        /// example, Orders 1 and 3 give 1 - 3 = -2, so the first node sorts before the second.
        /// </summary>
        protected class RateComparer : IComparer<TreeListNode>
        {
            private Dictionary<string, BaseCalculationCollection.RateInfo> _Rates;
            public RateComparer()
            {
                _Rates = BaseCalculationCollection.RateInfo.Rates;
            }

            public int Compare(TreeListNode x, TreeListNode y)
            {
                string sx = x.GetValue("Name") as string;
                string sy = y.GetValue("Name") as string;

                BaseCalculationCollection.RateInfo rx = _Rates[sx];
                BaseCalculationCollection.RateInfo ry = _Rates[sy];
                return rx.Order - ry.Order;
            }
        }
    }
}

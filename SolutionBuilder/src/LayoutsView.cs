/*
 * Shows the solution's layouts as a tree, with an extra Set-as-default check command and a rich
 * tooltip for each layout node. Tooltip info is built lazily on hover, cached per node, and filled
 * with the layout's current display name and preview image just before it shows. Setting the
 * default layout is recorded as an undoable property change. When the layout's form did not load
 * on startup, it is switched on as well, and that second change goes into the layout's own undo
 * history.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Drawing;
using SolutionData;
using Console.Shared;
using DevExpress.XtraLayout;
using SolutionEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;

namespace SolutionBuilder
{
    internal class LayoutsView : TreeView
    {
        /// <summary>
        /// Its Checked state mirrors whether the context layout is the current default.
        /// </summary>
        BarCheckItem btnSetDefault;
        /// <summary>
        /// Per-node tooltip cache; a node without a Layout tag is stored with a null entry, so it
        /// is never rebuilt and never shows a tip.
        /// </summary>
        Dictionary<TreeListNode, ToolTipControlInfo> _NodeToolTipInfo = new Dictionary<TreeListNode, ToolTipControlInfo>();
        /// <summary>
        /// Pairs the standard cell tooltip data for one layout cell with a super tooltip holding a
        /// title item and an image item.
        /// </summary>
        private class MyTreeListCellToolTipInfo : DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo
        {
            public SuperToolTip SuperTip;
            public ToolTipTitleItem Title;
            public ToolTipItem Content;

            public MyTreeListCellToolTipInfo(TreeListNode Node, DevExpress.XtraTreeList.Columns.TreeListColumn Col, Layout l) : base(Node, Col, l)
            {
                SuperTip = new SuperToolTip();
                Title = new ToolTipTitleItem();
                Content = new ToolTipItem();
                SuperTip.Items.Add(Title);
                SuperTip.Items.Add(Content);
            }

            /// <summary>
            /// The layout is read back from CellObject when the tip shows, not when it is cached,
            /// so a later rename or new preview still appears.
            /// </summary>
            public void Update()
            {
                Layout l = CellObject as Layout;
                Title.Text = l.DisplayName;
                Content.ImageOptions.Image = l.Preview;
            }
        }
        public LayoutsView()
        {
            Construct(Solution.Layouts, typeof(LayoutEditor), false, "Layouts", false, false, true, true, true, true, true, true, true, false, true, true, true, false, int.MaxValue, -1, false, null, true, true);

            btnSetDefault = AddCheck(Resources.SET_AS_DEFAULT, "SetDefault");

            // The tree gets its own active controller, so both events fire on hover over the tree.
            ToolTipController toolTipController = new ToolTipController();
            (_Tree.Control as TreeList).ToolTipController = toolTipController;
            toolTipController.Active = true;
            toolTipController.GetActiveObjectInfo += ToolTip_GetActiveObjectInfo;
            toolTipController.BeforeShow += ToolTip_BeforeShow;

        }
        private void ToolTip_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {
            MyTreeListCellToolTipInfo info = e.SelectedObject as MyTreeListCellToolTipInfo;
            // Tips are hidden by default; only cells that got a MyTreeListCellToolTipInfo show
            // one, always as a super tooltip.
            e.Show = false;
            if (info != null)
            {
                e.Show = true;
                e.ToolTipType = ToolTipType.SuperTip;
                info.Update();
                e.SuperTip = info.SuperTip;
            }
        }

        private void ToolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            var tl = e.SelectedControl as TreeList;
            // Hit-testing gives the node and column under the mouse; anything other than a cell
            // leaves e.Info null.
            TreeListHitInfo info = tl.CalcHitInfo(e.ControlMousePosition);
            ToolTipControlInfo obj = null;

            // check the show condition
            if (HitInfoType.Cell == info.HitInfoType && !_NodeToolTipInfo.TryGetValue(info.Node, out obj))
            {
                // if the object is the same then there is nothing to update
                Layout l = info.Node.Tag as Layout;
                if(null != l)
                {
                    obj = new ToolTipControlInfo(new MyTreeListCellToolTipInfo(info.Node, info.Column, l), "");
                }
                _NodeToolTipInfo[info.Node] = obj;
            }
            e.Info = obj;
        }

        protected override bool HandleCommand(string Command)
        {
            // The command name is compared ignoring case; any other command returns false, meaning
            // not handled.
            if (string.Compare("SetDefault", Command, true) == 0)
            {
                Layout lay = ContextSolutionItem as Layout;
                if (lay != null && Solution.Layouts.DefaultLayout != lay)
                {
                    // The undo item is added first and then applied in the redo direction, which
                    // sets DefaultLayout to lay; undoing it restores the previous default.
                    var undo = new UndoPropertyChange(Solution.Layouts, "DefaultLayout",
                        Solution.Layouts.DefaultLayout, lay);
                    AddUndo(undo);
                    undo.UndoRedo(false);

                    // Changing default layout, should also change the "Open on startup"
                    if(!lay.Form.LoadOnStartup)
                    {
                        // This change goes to the layout's own UndoManager, not this view's, so
                        // undoing the default does not switch LoadOnStartup back off.
                        undo = new UndoPropertyChange(lay.Form, "LoadOnStartup", false, true);
                        lay.UndoManager.Add(undo);
                        undo.UndoRedo(false);

                        LayoutEditor ed = lay.Editor as LayoutEditor;
                        // An open editor reloads its properties to show the new LoadOnStartup;
                        // without an editor nothing is refreshed.
                        ed?.RefreshProperties();
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        protected override void EnableMenuItems(bool DisableAll = false)
        {
            // Until the constructor has added the button, this returns before even the base update
            // runs.
            if (btnSetDefault == null)
                return;

            base.EnableMenuItems(DisableAll);
            bool fActive = !DisableAll && ContextSolutionItem != null;
            Layout lay = ContextSolutionItem as Layout;
            bool DefaultLayoutChecked = false;
            if (lay != null)
            {
                DefaultLayoutChecked = (lay == Solution.Layouts.DefaultLayout);
            }

            // Enabled for any context item, so the current default can still be clicked, and
            // HandleCommand then changes nothing.
            btnSetDefault.Enabled = fActive;
            btnSetDefault.Checked = DefaultLayoutChecked;
        }
    }
}

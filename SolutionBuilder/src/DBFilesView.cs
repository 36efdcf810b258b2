/*
 * Shows the solution's database files as a tree and adds an Active toggle and a channel-assignment
 * button to the base toolbar. The constructor registers both buttons and a cell-draw hook that
 * greys out inactive, non-default files. EnableMenuItems sets the buttons' state from the current
 * context item. HandleCommand turns the Active command into one undoable step that flips
 * IsDBPreload and applies any limit-group changes, recorded as a single undo entry with sub-items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using System.Drawing;
using SolutionData;
using Console.Shared;

namespace SolutionBuilder
{
    class DBFilesView : TreeView
    {
        private DevExpress.XtraBars.BarCheckItem btnActive;
        private DevExpress.XtraBars.BarButtonItem btnChanAssign;
        
        public DBFilesView()
            : base(Solution.DBFiles, typeof(SolutionEditors.DBFileEditor), true, "Channel Definitions", false, false, true, false)
        {
            // EnableMenuItems returns at once until btnActive is set, so any refresh that runs
            // before this point leaves the buttons alone.
            btnActive = AddCheck(Resources.ACTIVE, "Active");
            // Greying is hooked only when the underlying control is a TreeList; with any other
            // control, every row draws normally.
            TreeList t = _Tree.Control as TreeList;
            if (t!=null)
                t.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(GridView1_CustomDrawCell);
            btnChanAssign = AddButton(Resources.CHANNEL_ASSIGNMENT, "ChanAssignDlg", false, btnAddGroup);
            btnChanAssign.ItemClick += new ItemClickEventHandler(ChanAssign_ItemClick);
        }

        private void ChanAssign_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool bChange;
            if (ContextGroupItem.Name == "Sys")     // system-level assignment
                bChange = Module.ChanAssignDlg("", "SysChanAssignDlg");
            else    // Sub-level assignment
            {
                // The module name is the group name up to its first dot: "Mod1.Sub" gives "Mod1",
                // and a name with no dot is used whole.
                int i = ContextGroupItem.Name.IndexOf('.');
                bChange = Module.ChanAssignDlg((i == -1 ? ContextGroupItem.Name : ContextGroupItem.Name.Substring(0,i)), "ChanAssignDlg");
            }

            if (bChange)
            {   //  Delay this until after the queued events UpdateAfterListChange and FocusedItemChanged.
                BeginInvoke((Action)(() => {
                    (Application.OpenForms[0] as MainForm).SelectSupport(Solution.Dir, true);
                }));
            }
        }

        private void GridView1_CustomDrawCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            DBFile d = e.Node.Tag as DBFile;
            if (d == null)
                return;
            // A default database file is drawn normally even when inactive.
            if (!d.Active && !d.DefaultDatabaseFile)
            {
                // The original fore colour is put back after drawing so the grey applies only to
                // this cell, and Handled stops a second, normal draw.
                Color c = e.Appearance.ForeColor;
                e.Appearance.ForeColor = Color.Gray;
                e.DefaultDraw();
                e.Appearance.ForeColor = c;
                e.Handled = true;
            }
        }

        protected override void EnableMenuItems(bool DisableAll = false)
        {
            if (btnActive == null)
                return;

            // Without development features, the base disables everything and this view's own
            // button logic is skipped.
            if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
            {
                base.EnableMenuItems(true);
                return;
            }

            base.EnableMenuItems(DisableAll);

            // The channel button shows only in modular solutions, when a group other than
            // "Modules" is in context and no single item is.
            if (!Solution.Modularity || ContextGroupItem == null || ContextGroupItem.Name == "Modules" || _ContextItem != null)
                btnChanAssign.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            else
                btnChanAssign.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;

            DBFile d = ContextSolutionItem as DBFile;
            bool b = ContextSolutionItem!=null;
            bool e = !DisableAll & b;
            btnActive.Enabled = e;
            btnActive.Checked = d != null && d.Active;

            // The default file is always treated as active and cannot be toggled, cut or removed.
            if (d != null && d.DefaultDatabaseFile)
            {
                btnActive.Enabled = false;
                btnActive.Checked = true;
                btnCut.Enabled = false;
                btnRemove.Enabled = false;
            }
        }

        protected override bool HandleCommand(string Command)
        {
            DBFile d = ContextSolutionItem as DBFile;
            if (String.Compare(Command, "Active", true) == 0)
            {
                if (d != null && !d.DefaultDatabaseFile)
                {
                    // The limit is checked only when activating, and the INI key
                    // CheckMaxDBFilesLimit (default TRUE) can turn it off. For example, if the
                    // limit were 10 and 10 files were active, the message is shown and nothing
                    // changes.
                    if(!d.Active && Convert.ToBoolean(INI.INIReadBOOL("", "CheckMaxDBFilesLimit", "TRUE")))
                    {
                        int cur = d.GetNumActiveDBFiles();
                        if (cur >= calneNixLimits.MAX_DATABASE_FILES)
                        {
                            MsgBox.Show(String.Format(SolutionBuilder.Resources.ERR_CANNOT_ACTIVATE_DBFILE, cur, calneNixLimits.MAX_DATABASE_FILES), MessageBoxButtons.OK);
                            return true;
                        }
                    }

                    List<IUndoItem> list = new List<IUndoItem>();
                    // Limit groups are updated for the flipped preload value, and their undo
                    // records are collected into list.
                    d.UpdateLimitGroups(!d.IsDBPreload, list);

                    UndoDBFileActive u = new UndoDBFileActive(d, list);
                    // Calling UndoRedo(false) applies the change now. Adding it to the manager
                    // lets a later undo reverse the flag and all the limit-group changes together.
                    u.UndoRedo(false);
                    d.Collection.UndoManager.Add(u);
                    d.IsDirty = true;
                    _Tree.Invalidate(_ContextItem);
                }
                // The Active command counts as handled even when nothing changed, so the base
                // never acts on it.
                return true;
            }

            return base.HandleCommand(Command);
        }

        class UndoDBFileActive : UndoPropertyChange, IUndoItemsObject
        {
            private List<IUndoItem> _list;

            public UndoDBFileActive(DBFile item, List<IUndoItem> list)
                : base(item, "IsDBPreload", item.IsDBPreload, !item.IsDBPreload)
            {
                // An empty list is stored as null, so it behaves the same as no sub-items.
                if (list != null && list.Count > 0)
                    _list = list;
            }

            /// <summary>
            /// Returns true when any limit-group sub-item refers to Object; the result is false
            /// whenever _Object or the list is null.
            /// </summary>
            public bool ContainsObject(object Object)
            {
                bool found = false;
                if (_Object!=null && _list != null)
                {
                    foreach (IUndoItem x in _list)
                    {
                        IUndoItemObject o = x as IUndoItemObject;
                        if (o != null && o.Object == Object)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                return found;
            }

            public override bool UndoRedo(bool Undo)
            {
                // The preload flag is switched first, then each sub-item, in the same order for
                // both undo and redo.
                base.UndoRedo(Undo);

                if (_list != null)
                {
                    foreach (IUndoItem i in _list)
                        i.UndoRedo(Undo);
                }
                
                return true;
            }

            public bool RemoveObject(object o, bool bUndo)
            {
                // Sub-items are never removed individually.
                return false;
            }

            public IUndoItem[] SubItems
            {
                // Returns a fresh array, or an empty one when there are no sub-items.
                get { return _list != null ? _list.ToArray() : new IUndoItem[0]; }
            }
        }
    }
}

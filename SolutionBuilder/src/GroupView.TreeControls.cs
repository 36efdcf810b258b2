/*
 * Defines the group record, the undoable move entry and the ITreeCtrl interface that GroupView
 * drives its tree through, along with two adapters that implement it over a NavBarControl and a
 * TreeList. GroupView passes the opaque node objects returned by AddItem back into the adapter. A
 * group node's Tag holds its GroupItem and an item node's Tag holds its SolutionItem, while
 * GroupItem.Tag points back at the node. NavBarTree has one level of bar groups holding item
 * links; TreeListTree nests group nodes by path and puts items under their group's node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.ViewInfo;
using DevExpress.Utils;
using System.IO;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using System.Windows.Forms;
using SolutionData;

namespace SolutionBuilder
{
    public partial class GroupView
    {
        /// <summary>
        /// Pairs a group's SubDir key with its tree node (Tag) and its label; SubDir is "" for the
        /// root group.
        /// </summary>
        public class GroupItem
        {
            public string SubDir;
            public object Tag;
            public string Name;
        }

        /// <summary>
        /// Property-change entry on SubDir whose base takes the item's current SubDir as the old
        /// value, so it must be built before SubDir changes; UpdateTree tells GroupView whether
        /// undo should move the node too.
        /// </summary>
        public class UndoMoveItem : UndoPropertyChange
        {
            public bool UpdateTree;

            public UndoMoveItem(SolutionItem si, string NewSubDir, bool UpdateTree)
                : base(si, "SubDir", si.SubDir, NewSubDir)
            {
                this.UpdateTree = UpdateTree;
            }
        }

        /// <summary>
        /// Node parameters and return values are adapter-specific objects, so callers pass back
        /// only objects they got from the same adapter.
        /// </summary>
        public interface ITreeCtrl
        {
            /// <summary>
            /// Called with true before filling and with false afterwards.
            /// </summary>
            void FillList(bool Begin);

            object AddItem(string Name, object Tag, object Parent, int Image, int SelectedImage);
            void RemoveItem(object Item);

            object FindSolutionItem(SolutionData.SolutionItem si);
            SolutionData.SolutionItem GetSelectedSolutionItem();
            object GetSelectedGroup();

            void SelectItem(object Item);
            void SelectItemByName(string SubDir, string Name, bool IsFlatView);

            void MoveItem(object Item, GroupItem gi);

            void SetItemName(object Item, string Name);
            string GetGroupName(object Group);
            void SetGroupName(GroupItem gi, string Name);

            int GetNumGroupItems(GroupItem gi);

            void EnsureVisible(object Item);
            void ExpandGroup(GroupItem gi, bool Expand);

            /// <summary>
            /// Sets the context item and group refs from a screen point; Groups and IsFlatView let
            /// an adapter choose a default group.
            /// </summary>
            void CalcHitInfo( Point pt, bool IsFlatView, Dictionary<string,GroupItem> Groups, ref object ContextItem, ref object ContextGroup );

            GroupItem GetGroupItem(object Group);
            SolutionData.SolutionItem GetSolutionItem(object Item);

            void Invalidate(object Item);
            Control Control { get; }
        }

        /// <summary>
        /// Each group is a NavBarGroup and each item a NavBarItem linked into one group; item
        /// lookups return links.
        /// </summary>
        private class NavBarTree : ITreeCtrl
        {
            private NavBarControl _nbc;

            public NavBarTree(NavBarControl nbc, bool AllowDrop)
            {
                _nbc = nbc;
                _nbc.AllowDrop = AllowDrop;

                _nbc.Appearance.GroupHeader.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                _nbc.Appearance.GroupHeader.Options.UseFont = true;
                _nbc.Appearance.Item.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                _nbc.Appearance.Item.Options.UseFont = true;
                _nbc.Appearance.ItemActive.Font = new Font("Segoe UI", 9F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
                _nbc.Appearance.ItemActive.Options.UseFont = true;
                _nbc.Appearance.ItemDisabled.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                _nbc.Appearance.ItemDisabled.Options.UseFont = true;
                _nbc.Appearance.ItemHotTracked.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                _nbc.Appearance.ItemHotTracked.Options.UseFont = true;
                _nbc.Appearance.ItemPressed.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                _nbc.Appearance.ItemPressed.FontStyleDelta = FontStyle.Bold;
                _nbc.Appearance.ItemPressed.ForeColor = Color.FromArgb(0, 115, 196);
                _nbc.Appearance.ItemPressed.Options.UseFont = true;
                _nbc.Appearance.ItemPressed.Options.UseForeColor = true;

                _nbc.Dock = DockStyle.Fill;
                // Drag flags follow AllowDrop; otherwise the control's defaults apply.
                _nbc.DragDropFlags = AllowDrop ? (NavBarDragDrop.AllowDrag | NavBarDragDrop.AllowDrop) : NavBarDragDrop.Default;
                _nbc.Location = new Point(0, 0);
                _nbc.Name = "navBarControl1";
                _nbc.OptionsNavPane.ExpandedWidth = 217;
                _nbc.Size = new Size(217, 284);
                _nbc.TabIndex = 0;
                _nbc.View = new StandardSkinExplorerBarViewInfoRegistrator("Metropolis");
            }

            public Control Control
            {
                get { return _nbc; }
            }

            /// <summary>
            /// Link selection is off while filling; afterwards it allows one selection per control
            /// and selects the first link of the first group.
            /// </summary>
            public void FillList(bool Begin)
            {
                if (Begin)
                {
                    _nbc.LinkSelectionMode = LinkSelectionModeType.None;
                }
                else
                {
                    _nbc.LinkSelectionMode = LinkSelectionModeType.OneInControl;
                    if (_nbc.Groups.Count > 0)
                        _nbc.Groups[0].SelectedLinkIndex = 0;
                }
            }

            /// <summary>
            /// A null Parent means a group; otherwise Parent must be a NavBarGroup and the item
            /// gets a link in it. The group or the item is returned, not the link.
            /// </summary>
            public object AddItem(string Name, object Tag, object Parent, int Image, int SelectedImage)
            {
                if (Parent == null)
                {
                    NavBarGroup grp = new NavBarGroup(Name);
                    grp.Expanded = true;
                    _nbc.Groups.Add(grp);
                    grp.Tag = Tag;
                    return grp;
                }

                NavBarItem item = new NavBarItem(Name);
                item.Tag = Tag;
                NavBarGroup parentGroup = Parent as NavBarGroup;
                parentGroup.ItemLinks.Add(item);
                return item;
            }

            /// <summary>
            /// Removes a bar group, or removes an item's first link from that link's group.
            /// </summary>
            public void RemoveItem(object Item)
            {
                NavBarGroup grp = Item as NavBarGroup;
                if (grp != null)
                {
                    _nbc.Groups.Remove(grp);
                    return;
                }

                NavBarItem item = Item as NavBarItem;
                if (item != null)
                    item.Links[0].Group.ItemLinks.Remove(item);
            }

            /// <summary>
            /// Linear scan over every link, comparing Tag by reference; returns the link or null.
            /// </summary>
            public object FindSolutionItem(SolutionItem si)
            {
                foreach (NavBarGroup grp in _nbc.Groups)
                {
                    foreach (NavBarItemLink link in grp.ItemLinks)
                    {
                        if (link.Item.Tag == si)
                            return link;
                    }
                }
                return null;
            }

            public SolutionItem GetSelectedSolutionItem()
            {
                NavBarItemLink link = _nbc.SelectedLink;
                if (link == null)
                    return null;
                return link.Item.Tag as SolutionItem;
            }

            public object GetSelectedGroup()
            {
                NavBarItemLink link = _nbc.SelectedLink;
                if (link == null)
                    return null;
                return link.Group;
            }

            public void SelectItem(object Item)
            {
                NavBarItemLink link = Item as NavBarItemLink;
                _nbc.SelectedLink = link;
                if (link != null && link.Group != null)
                    link.Group.SelectedLink = link;
            }

            /// <summary>
            /// In grouped view only groups whose caption equals SubDir are searched, ignoring case;
            /// in flat view all groups are searched. The first link with a matching caption in each
            /// searched group is selected.
            /// </summary>
            public void SelectItemByName(string SubDir, string Name, bool IsFlatView)
            {
                foreach (NavBarGroup grp in _nbc.Groups)
                {
                    if (!IsFlatView && !grp.Caption.Equals(SubDir, StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    foreach (NavBarItemLink link in grp.ItemLinks)
                    {
                        if (link.Caption.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            grp.SelectedLink = link;
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Takes the link out of its current group and adds it to the target group's links.
            /// </summary>
            public void MoveItem(object Item, GroupItem gi)
            {
                NavBarItemLink link = Item as NavBarItemLink;
                link.Group.ItemLinks.Remove(link);
                (gi.Tag as NavBarGroup).ItemLinks.Add(link);
            }

            public void SetItemName(object Item, string Name)
            {
                NavBarItemLink link = Item as NavBarItemLink;
                NavBarItem item = null;
                if (link != null)
                    item = link.Item;
                else
                    item = Item as NavBarItem;

                item.Caption = Name;
            }

            public string GetGroupName(object Group)
            {
                return (Group as NavBarGroup).Caption;
            }

            public void SetGroupName(GroupItem gi, string Name)
            {
                (gi.Tag as NavBarGroup).Caption = Name;
            }

            /// <summary>
            /// Counts links, or returns 0 when the tag is not a bar group.
            /// </summary>
            public int GetNumGroupItems(GroupItem gi)
            {
                NavBarGroup grp = gi.Tag as NavBarGroup;
                if (grp != null)
                    return grp.ItemLinks.Count;
                return 0;
            }

            /// <summary>
            /// Only GroupItem arguments scroll; anything else is ignored.
            /// </summary>
            public void EnsureVisible(object Item)
            {
                GroupItem gi = Item as GroupItem;
                if (gi == null)
                    return;

                NavBarGroup grp = gi.Tag as NavBarGroup;
                _nbc.GetViewInfo().MakeGroupVisible(grp);
            }

            public void ExpandGroup(GroupItem gi, bool Expand)
            {
                (gi.Tag as NavBarGroup).Expanded = true;
            }

            /// <summary>
            /// When nothing is hit, the caller's refs are kept. A hit group sets the context group;
            /// otherwise flat view falls back to the root group or the only group. A hit link
            /// overrides both and is selected. If nothing is set after that, the last group is
            /// used, e.g. for a click below all groups.
            /// </summary>
            public void CalcHitInfo(Point pt, bool IsFlatView, Dictionary<string, GroupItem> Groups, ref object ContextItem, ref object ContextGroup)
            {
                NavBarHitInfo hi = _nbc.CalcHitInfo(_nbc.PointToClient(pt));
                if (hi == null)
                    return;

                if (hi.Group != null)
                    ContextGroup = hi.Group;
                else if (IsFlatView)
                {
                    if (Groups.ContainsKey(""))
                        ContextGroup = Groups[""].Tag;
                    else if (Groups.Count == 1)
                        ContextGroup = Groups.Values.First().Tag;
                }

                if (hi.Link != null)
                {
                    ContextGroup = hi.Link.Group;
                    ContextItem = hi.Link.Item;
                    if (ContextItem != null && _nbc.SelectedLink != hi.Link)
                        _nbc.SelectedLink = hi.Link;
                }

                // fall back to the last group when nothing was hit
                int count = _nbc.Groups.Count;
                if (ContextGroup == null && ContextItem == null && count > 0)
                    ContextGroup = _nbc.Groups[count - 1];
            }

            public GroupItem GetGroupItem(object Group)
            {
                NavBarGroup grp = Group as NavBarGroup;
                if (grp == null)
                    return null;
                return grp.Tag as GroupItem;
            }

            /// <summary>
            /// Accepts either a link or an item and returns the SolutionItem in its Tag.
            /// </summary>
            public SolutionItem GetSolutionItem(object Item)
            {
                NavBarItemLink link = Item as NavBarItemLink;
                NavBarItem item = null;
                if (link != null)
                    item = link.Item;
                else
                    item = Item as NavBarItem;

                if (item == null)
                    return null;
                return item.Tag as SolutionItem;
            }

            public void Invalidate(object Item)
            {
                if (Item == null)
                    _nbc.Invalidate();
            }
        }

        /// <summary>
        /// Single read-only Name column with no sorting, filtering or menus; group and item nodes
        /// share the column and differ only in their Tag type.
        /// </summary>
        private class TreeListTree : ITreeCtrl
        {
            private TreeList _tl;
            private TreeListColumn _colName;

            public TreeListTree(TreeList tl, string RootName)
            {
                _tl = tl;
                _tl.Dock = DockStyle.Fill;
                _tl.Location = new Point(0, 0);

                _tl.OptionsBehavior.Editable = false;
                _tl.OptionsCustomization.AllowFilter = false;
                _tl.OptionsCustomization.AllowSort = false;
                _tl.OptionsDragAndDrop.DragNodesMode = DragNodesMode.Single;
                _tl.OptionsDragAndDrop.DropNodesMode = DropNodesMode.Standard;
                _tl.OptionsFilter.AllowFilterEditor = false;
                _tl.OptionsMenu.EnableColumnMenu = false;
                _tl.OptionsMenu.EnableFooterMenu = false;
                _tl.OptionsMenu.EnableNodeMenu = false;
                _tl.OptionsView.ShowIndicator = false;
                _tl.OptionsView.ShowTreeLines = DefaultBoolean.True;
                _tl.OptionsView.ShowVertLines = false;
                _tl.OptionsView.ShowHorzLines = false;
                _tl.OptionsView.ShowColumns = false;

                _tl.Appearance.FocusedCell.Options.UseForeColor = true;
                _tl.Appearance.FocusedCell.Options.UseBackColor = true;
                // Focused cells use the shared ThemeSelectionColor with black text.
                _tl.Appearance.FocusedCell.BackColor = GroupView.ThemeSelectionColor;
                _tl.Appearance.FocusedCell.ForeColor = Color.Black;

                _colName = _tl.Columns.AddVisible("Name");
                _colName.Caption = RootName;
            }

            public Control Control
            {
                get { return _tl; }
            }

            /// <summary>
            /// Null repaints the whole tree; a node repaints only that node.
            /// </summary>
            public void Invalidate(object Item)
            {
                if (Item == null)
                {
                    _tl.Invalidate();
                    return;
                }

                TreeListNode node = Item as TreeListNode;
                if (node != null)
                    _tl.InvalidateNode(node);
            }

            /// <summary>
            /// A null Parent makes a root node; the Name goes into the column and Tag links the
            /// node to its GroupItem or SolutionItem.
            /// </summary>
            public object AddItem(string Name, object Tag, object Parent, int Image, int SelectedImage)
            {
                TreeListNode parentNode = Parent as TreeListNode;
                TreeListNode node = _tl.AppendNode(null, parentNode);
                node.SetValue(_colName, Name);
                node.ImageIndex = Image;
                node.SelectImageIndex = SelectedImage;
                node.Tag = Tag;
                return node;
            }

            /// <summary>
            /// Clears both refs first, and only a hit on a row cell sets them: a group node becomes
            /// the context group, while an item node becomes the context item, with its parent
            /// group's node as context group, and is focused.
            /// </summary>
            public void CalcHitInfo(Point pt, bool IsFlatView, Dictionary<string, GroupItem> Groups, ref object ContextItem, ref object ContextGroup)
            {
                ContextItem = null;
                ContextGroup = null;

                TreeListHitInfo hi = _tl.CalcHitInfo(_tl.PointToClient(pt));
                if (hi == null || !hi.InRowCell)
                    return;

                SolutionItem si = hi.Node.Tag as SolutionItem;
                if (si == null)
                {
                    ContextGroup = hi.Node;
                    return;
                }

                ContextItem = hi.Node;
                GroupItem gi = hi.Node.ParentNode.Tag as GroupItem;
                ContextGroup = gi.Tag;

                if (_tl.FocusedNode != hi.Node)
                    _tl.FocusedNode = hi.Node;
            }

            public void ExpandGroup(GroupItem gi, bool Expand)
            {
                TreeListNode node = gi.Tag as TreeListNode;
                if (Expand && !node.Expanded)
                    node.Expand(false);
                else if (!Expand && node.Expanded)
                    node.Collapse(false);
            }

            /// <summary>
            /// After filling, sizes the column to its content and expands the root node when there
            /// is only one.
            /// </summary>
            public void FillList(bool Begin)
            {
                if (Begin)
                    return;

                _tl.BestFitColumns();
                if (_tl.Nodes.Count == 1)
                    _tl.Nodes[0].Expand(false);
            }

            /// <summary>
            /// Walks every node, nested ones included, comparing Tag by reference.
            /// </summary>
            public object FindSolutionItem(SolutionItem si)
            {
                foreach (TreeListNode node in _tl.NodesIterator.All)
                {
                    if ((node.Tag as SolutionItem) == si)
                        return node;
                }
                return null;
            }

            public GroupItem GetGroupItem(object Group)
            {
                TreeListNode node = Group as TreeListNode;
                if (node == null)
                    return null;
                return node.Tag as GroupItem;
            }

            public string GetGroupName(object Group)
            {
                TreeListNode node = Group as TreeListNode;
                if (node == null)
                    return "";
                return node.GetValue(_colName).ToString();
            }

            /// <summary>
            /// Counts direct children, so subgroups count too; a nonzero count keeps group removal
            /// disabled in the menu.
            /// </summary>
            public int GetNumGroupItems(GroupItem gi)
            {
                if (gi == null)
                    return 0;
                return (gi.Tag as TreeListNode).Nodes.Count;
            }

            /// <summary>
            /// A focused group node is returned as it is; a focused item returns its parent.
            /// </summary>
            public object GetSelectedGroup()
            {
                TreeListNode node = _tl.FocusedNode;
                if (node == null)
                    return null;

                SolutionItem si = node.Tag as SolutionItem;
                if (si == null)
                    return node;
                return node.ParentNode;
            }

            public SolutionItem GetSelectedSolutionItem()
            {
                return GetSolutionItem(_tl.FocusedNode);
            }

            public SolutionItem GetSolutionItem(object Item)
            {
                TreeListNode node = Item as TreeListNode;
                if (node == null)
                    return null;
                return node.Tag as SolutionItem;
            }

            /// <summary>
            /// Accepts a node or a GroupItem, which is resolved to its node, and scrolls to it.
            /// </summary>
            public void EnsureVisible(object Item)
            {
                TreeListNode node = Item as TreeListNode;
                if (node == null)
                {
                    GroupItem gi = Item as GroupItem;
                    if (gi != null)
                        node = gi.Tag as TreeListNode;
                }

                if (node != null)
                    _tl.MakeNodeVisible(node);
            }

            /// <summary>
            /// Moves the node only when its parent differs from the target group's node.
            /// </summary>
            public void MoveItem(object Item, GroupItem gi)
            {
                TreeListNode node = Item as TreeListNode;
                TreeListNode groupNode = gi.Tag as TreeListNode;
                if (groupNode != node.ParentNode)
                    _tl.MoveNode(node, groupNode);
            }

            public void RemoveItem(object Item)
            {
                TreeListNode node = Item as TreeListNode;
                if (node != null)
                    _tl.Nodes.Remove(node);
            }

            public void SelectItem(object Item)
            {
                _tl.FocusedNode = Item as TreeListNode;
            }

            /// <summary>
            /// Matches the item Name and its parent group's SubDir, both ignoring case, and selects
            /// the first match.
            /// </summary>
            public void SelectItemByName(string SubDir, string Name, bool IsFlatView)
            {
                foreach (TreeListNode node in _tl.NodesIterator.All)
                {
                    SolutionItem si = node.Tag as SolutionItem;
                    if (si == null)
                        continue;

                    GroupItem gi = node.ParentNode.Tag as GroupItem;
                    if (gi != null
                        && string.Compare(si.Name, Name, true) == 0
                        && string.Compare(gi.SubDir, SubDir, true) == 0)
                    {
                        SelectItem(node);
                        return;
                    }
                }
            }

            /// <summary>
            /// Takes the full SubDir and shows only its last segment, e.g. "A\B" shows "B".
            /// </summary>
            public void SetGroupName(GroupItem gi, string SubDir)
            {
                string Name = Path.GetFileName(SubDir);
                SetItemName(gi.Tag, Name);
            }

            public void SetItemName(object Item, string Name)
            {
                (Item as TreeListNode).SetValue(_colName, Name);
            }
        }
    }
}

/*
 * Shows the items of a solution collection in a tree on the left, grouped by sub-directory, and
 * shows an editor for the focused item on the right. The constructor builds a tree adapter behind
 * ITreeCtrl, hooks the collection's list events and calls FillList, which fills _Groups with one
 * GroupItem per sub-directory and _SolutionItems with one node per shown item. Focus changes and
 * right-click hit tests set _ContextGroup and _ContextItem, which ShowItem, EnableMenuItems and
 * the menu handlers then read. Moves, renames, adds and removals are recorded on the collection's
 * undo manager, and UndoManager_UndoCalled applies undone or redone group and move changes back to
 * the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.ViewInfo;
using DevExpress.Utils;
using System.IO;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using System.Windows.Forms;
using SolutionEditors;
using System.ComponentModel;
using SolutionData;
using System.Text.RegularExpressions;

namespace SolutionBuilder
{
    public partial class GroupView : XtraUserControl, IFileView, ISolutionBuilderView, ISolutionEditor
    {
        /// <summary>
        /// Editor type that GetCreateEditor instantiates per item when there is no shared editor;
        /// when it is null, GetEditorType(si) supplies the type instead.
        /// </summary>
        private Type _EditorType;
        /// <summary>
        /// Shared editor reused for every item; while it is set, GetCreateEditor returns it instead
        /// of building per-item editors, and IsEditorShared is true.
        /// </summary>
        protected XtraUserControl _Editor;
        protected ISolutionCollection _Collection;
        /// <summary>
        /// When true, FilterFile hides items whose Name ends with "_h", ignoring case, so they get
        /// no tree node.
        /// </summary>
        private bool _HideHidden = false;
        /// <summary>
        /// Obtained from _Collection.UndoManager on first use; its UndoCalled event is hooked there
        /// and unhooked when the handle is destroyed.
        /// </summary>
        private UndoManager _UndoManager;

        /// <summary>
        /// Adapter-specific group object (a TreeListNode or NavBarGroup) that menu commands act on;
        /// it is set by focus changes, by the popup hit test and by the popup close-up, and is
        /// turned into a GroupItem through _Tree.GetGroupItem.
        /// </summary>
        protected object _ContextGroup;
        /// <summary>
        /// Adapter-specific node or link for the item that is focused or right-clicked; it is null
        /// when a group or nothing is targeted, and the remove and rename handlers read that as a
        /// group operation.
        /// </summary>
        protected object _ContextItem;

        /// <summary>
        /// Adapter over either a TreeList or a NavBarControl; every node lookup and change in this
        /// class goes through it.
        /// </summary>
        protected ITreeCtrl _Tree;

        private string _RootLabel;
        /// <summary>
        /// When true, IsFlatView is forced to false and the Add Group command can be shown.
        /// </summary>
        private bool _AddGroup = false;
        /// <summary>
        /// Set only when export was requested and iCentralAPI.GetServerName returns a non-empty
        /// name; it controls whether the export command appears for items.
        /// </summary>
        private bool _AllowExportToLabCentral = false;
        /// <summary>
        /// Limits ValidateName to ASCII letters, digits and underscores.
        /// </summary>
        private bool _AllowOnlyAlphaNumUnderscore = false;

        /// <summary>
        /// Returns the GroupItem stored in the context group's tag, or null when no group is
        /// targeted.
        /// </summary>
        public GroupItem ContextGroupItem
        {
            get
            {
                if (_ContextGroup != null)
                    return _Tree.GetGroupItem(_ContextGroup);
                return null;
            }
        }
        public SolutionItem ContextSolutionItem
        {
            get
            {
                if (_ContextItem != null)
                    return _Tree.GetSolutionItem(_ContextItem);
                return null;
            }
        }
        public Type EditorType
        {
            set { _EditorType = value; }
        }
        public XtraUserControl Editor
        {
            set { _Editor = value; }
        }
        /// <summary>
        /// True once a shared editor exists; GroupView_HandleDestroyed then leaves the editor
        /// panel's controls in place instead of clearing them.
        /// </summary>
        protected bool IsEditorShared
        {
            get { return _Editor != null; }
        }
        public event FileChangedHandler FileChanged;

        /// <summary>
        /// Gives the item's display name in flat view, or "group\name" otherwise, e.g. item "Main"
        /// in group "Screens" gives "Screens\Main"; it is empty when no item is targeted, or in
        /// grouped view when no group is set.
        /// </summary>
        public string FilePath
        {
            get
            {
                string s = "";
                if (_ContextItem != null)
                {
                    SolutionItem si = _Tree.GetSolutionItem(_ContextItem);
                    if (IsFlatView)
                        s = si.DisplayName;
                    else
                    {
                        if (_ContextGroup != null)
                            s = _Tree.GetGroupItem(_ContextGroup).Name + "\\" + si.DisplayName;
                    }
                }

                return s;
            }

            // Splits the path and selects the matching item; exceptions from bad paths are
            // swallowed, so the selection stays as it was.
            set
            {
                try
                {
                    string directory = Path.GetDirectoryName(value);
                    string FileName = Path.GetFileName(value);

                    // A directory equal to the file name is treated as no directory, so the search
                    // uses the empty root group key.
                    if (directory == FileName)
                        directory = "";

                    // The TreeList adapter compares the item Name and its parent GroupItem.SubDir,
                    // both ignoring case; the NavBar adapter compares group captions only outside
                    // flat view.
                    _Tree.SelectItemByName(directory, FileName, IsFlatView);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Raises FileChanged with null arguments after the shown item changes and after an item
        /// rename.
        /// </summary>
        private void FireFileChanged()
        {
            if (FileChanged != null)
                FileChanged(this, null);
        }
        /// <summary>
        /// True only when the context item is a SolutionFile flagged ReadOnly; other item types
        /// report false.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                SolutionFile sf = ContextSolutionItem as SolutionData.SolutionFile;
                return (sf != null && sf.ReadOnly);
            }
        }
        public KeyValuePair<object, string>? FileID
        {
            get
            {
                return null;
            }
            set { }
        }

        /// <summary>
        /// Gets the focused item from the tree; setting it looks up the item's node and selects it
        /// through the adapter.
        /// </summary>
        public object Item
        {
            get { return _Tree.GetSelectedSolutionItem(); }
            set
            {
                SolutionItem si = value as SolutionItem;
                object o = _Tree.FindSolutionItem(si);
                _Tree.SelectItem(o);
            }
        }
        /// <summary>
        /// Passed on only to a shared editor that implements ISolutionEditor; with per-item editors
        /// the value is dropped.
        /// </summary>
        public FindItem FindItem
        {
            set
            {
                if (_Editor != null)
                {
                    ISolutionEditor ise = _Editor as ISolutionEditor;
                    if (ise != null)
                        ise.FindItem = value;
                }
            }
        }   

        /// <summary>
        /// Null when the collection's Items is not an IBindingList; ListChanged is then not hooked,
        /// so the tree does not follow additions or renames.
        /// </summary>
        private IBindingList _BindingList
        {
            get { return _Collection.Items as IBindingList; }
        }
        /// <summary>
        /// Optional list extension exposing BeforeRemove, which lets the view drop an item's node
        /// while the item can still be read at its index.
        /// </summary>
        private IBindingListEx _BindingListEx
        {
            get { return _Collection.Items as IBindingListEx; }
        }

        #region Standard
        /// <summary>
        /// Maps a sub-directory path to its GroupItem, ignoring case; during FillList a key can map
        /// to null until its group node is created, and its Count drives IsFlatView.
        /// </summary>
        private Dictionary<string, GroupItem> _Groups = new Dictionary<string, GroupItem>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Maps each shown item to its tree node or link; AddSolutionItem fills it and
        /// Collection_BeforeRemove empties it.
        /// </summary>
        private Dictionary<SolutionItem, object> _SolutionItems = new Dictionary<SolutionItem, object>();
        private bool _AllowRenameItem = true;
        private bool _AllowDuplicate = true;
        private bool _AllowCutCopy = true;
        private bool _AllowPaste = true;
        private bool _AllowUndo = true;
        private bool _AllowRenameGroup = true;

        private bool _AllowSpacesInName = true;
        /// <summary>
        /// int.MaxValue turns off the extension-length check on rename.
        /// </summary>
        private int _MaximumExtensionLength = int.MaxValue;

        /// <summary>
        /// A negative value means Add Group has no limit.
        /// </summary>
        private int _MaxGroups = -1;
        private bool _AllowAdd = true;
        private bool _AllowRemove = true;
        
        /// <summary>
        /// Image indices shared by all instances; each constructor rewrites them from its own image
        /// collection before any node is added.
        /// </summary>
        public static int ImageDefaultItem;
        public static int ImageFolderClosed;
        public static int ImageFolderOpen;

        /// <summary>
        /// Flat when group adding is off and at most one group key exists, e.g. a collection whose
        /// items all share one sub-directory; flat view labels the group with the root label and
        /// blocks group collapse and group rename.
        /// </summary>
        bool IsFlatView
        {
            get
            {
                if (_AddGroup)
                    return false;
                return _Groups.Count <= 1;
            }
        }
        /// <summary>
        /// Order matters here: InitializeComponent creates the image collection and menu used
        /// below, the tree adapter must exist before FillList, and _Collection must be stored
        /// before the binding-list properties are read.
        /// </summary>
        public GroupView(
              ISolutionCollection Collection
            , Type EditorType
            , bool bEditorShared
            , string RootLabel
            , bool HideHidden = false
            , bool AddGroup = false
            , bool SkipFillList = false
            , bool AllowRenameItem = true
            , bool AllowDuplicate = true
            , bool AllowCutCopy = true
            , bool AllowUndo = true
            , bool AllowDragDrop = false
            , bool AllowPaste = true
            , bool AllowRenameGroup = true
            , bool AllowExportToLabCentral = false
            , bool AllowSpacesInName = true
            , bool AllowAdd = true
            , bool AllowRemove = true
            , bool AllowOnlyAlphaNumUnderscore = false
            , int MaximumExtensionLength = int.MaxValue
            , int MaxGroups = -1
            , bool UseTreeList = false
            )
        {
            // Sets the static current collection before any controls or editors are created.
            SolutionData.Solution.CurrentCollection = Collection;

            InitializeComponent();

            Control c = null;
            NavBarControl nb = null;
            TreeList tl = null;

            // temporary hack for now
            UseTreeList = true;

            if (UseTreeList)
            {
                // load images into the treelist
                // NOTE: These need to be loaded in this order.

                var im = imageCollection1;
                // Each index is read before its AddImage, so it equals the slot that image lands
                // in; e.g. with one image already loaded, the default item is 0, the closed folder
                // 1 and the open folder 2.
                ImageDefaultItem = im.Images.Count - 1;

                ImageFolderClosed = im.Images.Count;
                im.AddImage(Resources.folder_closed);

                ImageFolderOpen = im.Images.Count;
                im.AddImage(Resources.folder_open);

                tl = new TreeList();
                tl.SelectImageList = im;

                // Expanding and collapsing swap the node's folder image between open and closed.
                tl.AfterExpand += TreeList_AfterExpand;
                tl.AfterCollapse += TreeList_AfterCollapse;

                // Item nodes show their decorated display name at draw time.
                tl.CustomColumnDisplayText += TreeList1_CustomColumnDisplayText;

                tl.FocusedNodeChanged += TreeList_FocusedNodeChanged;

                // Only item nodes can be dragged, and drops are handled by hand in
                // TreeList_BeforeDropNode.
                tl.BeforeDragNode += TreeList_BeforeDragNode;
                tl.DragOver += TreeList_DragOver;
                tl.BeforeDropNode += TreeList_BeforeDropNode;

                splitContainerControl1.Panel1.Controls.Add(tl);

                // The adapter docks the TreeList, hides the column headers and adds the single
                // Name column captioned with RootLabel.
                _Tree = new TreeListTree(tl, RootLabel);
                c = tl;
            }
            else
            {
                // In the NavBar path, groups become bar groups and items become links; drag and
                // drop is allowed only when AllowDragDrop is set.
                nb = new NavBarControl();

                nb.GroupCollapsed += navBarControl1_GroupCollapsed;
                nb.SelectedLinkChanged += navBarControl1_SelectedLinkChanged;
                nb.NavDragOver += navBarControl1_NavDragOver;
                nb.NavDragDrop += navBarControl1_NavDragDrop;
                nb.DragLeave += navBarControl1_DragLeave;

                splitContainerControl1.Panel1.Controls.Add(nb);

                _Tree = new NavBarTree(nb, AllowDragDrop);
                c = nb;
            }
            // Settings are saved and event subscriptions removed when the handle is destroyed.
            this.HandleDestroyed += GroupView_HandleDestroyed;

            _Collection = Collection;
            _HideHidden = HideHidden;

            // The tree follows additions and renames through ListChanged, and deletions through
            // BeforeRemove when the list offers it.
            if (_BindingList != null)
                _BindingList.ListChanged += new ListChangedEventHandler(Collection_ListChanged);
            if (_BindingListEx != null)
                _BindingListEx.BeforeRemove += new EventHandler<ListChangedEventArgs>(Collection_BeforeRemove);

            _EditorType = EditorType;
            // The shared editor is created once here from EditorType, so EditorType must be set
            // and have a public parameterless constructor when bEditorShared is true.
            if (bEditorShared)
                _Editor = Activator.CreateInstance(_EditorType) as XtraUserControl;

            _RootLabel = RootLabel;
            _AddGroup = AddGroup;
            _AllowRenameItem = AllowRenameItem;
            _AllowDuplicate = AllowDuplicate;
            _AllowCutCopy = AllowCutCopy;
            _AllowPaste = AllowPaste;
            _AllowUndo = AllowUndo;
            _AllowRenameGroup = AllowRenameGroup;

            _AllowAdd = AllowAdd;
            _AllowRemove = AllowRemove;

            // Export is allowed only when it was requested and a server name is configured.
            if (AllowExportToLabCentral && !String.IsNullOrEmpty(iCentralAPI.GetServerName()))
                _AllowExportToLabCentral = AllowExportToLabCentral;

            _AllowSpacesInName = AllowSpacesInName;
            _AllowOnlyAlphaNumUnderscore = AllowOnlyAlphaNumUnderscore;
            _MaximumExtensionLength = MaximumExtensionLength;
            _MaxGroups = MaxGroups;

            // With SkipFillList the tree stays empty until a derived class calls FillList.
            if ( !SkipFillList )
                FillList();

            // BeforePopup points the context at the right-click target, and CloseUp resets it to
            // the selection.
            popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(PopupMenu1_BeforePopup);
            popupMenu1.CloseUp += new EventHandler(PopupMenu1_CloseUp);
            // Shows the popup menu on right-click of the tree control.
            barManager1.SetPopupContextMenu(c, popupMenu1);

            if ( !UseTreeList ) 
            { 
                nb.GroupCollapsing += new NavBarGroupCancelEventHandler(NavBarControl1_GroupCollapsing);
                nb.CustomDrawLink += new CustomDrawNavBarElementEventHandler(NavBarControl1_CustomDrawLink);
            }

            // Losing focus disables every popup item; gaining focus works out again which ones are
            // enabled.
            c.GotFocus += NavBarControl1_GotFocus;
            c.LostFocus += NavBarControl1_LostFocus;

            // A saved width of 0 or less keeps the designer size; a saved width W sets the
            // splitter to W and the control to W + 100, e.g. 200 gives a width of 300.
            int nWidth = SolutionData.Settings.Read(SolutionData.Settings.GetCollectionWidthName(_Collection), -1);
            if ( nWidth > 0 )
            {
                Width = nWidth + 100;    // add a little width for the margins and scroll bar
                splitContainerControl1.SplitterPosition = nWidth;
            }

            // Hooks the collection's undo manager now, so UndoCalled updates this tree for any
            // undo or redo through that manager.
            CreateUndoManager();
        }
        #endregion


        #region TreeListStuff

        private void TreeList_CustomDrawRow(object sender, CustomDrawRowEventArgs e)
        {
            if (e.Info.IsFocused)
            {
                e.Appearance.BackColor = Color.Transparent;
                e.DefaultDraw();
                e.Handled = true;
            }
        }

        private void TreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            TreeList tl = sender as TreeList;
            if (e.Node != tl.FocusedNode)
                return;
         
            SizeF size = e.Cache.CalcTextSize(e.CellText, e.Appearance.Font);
            int TextPadding = 4;
            int drawnWidth = (int)size.Width + (TextPadding * 2);

            // Draw selection rectangle 
            Rectangle rectangle = new Rectangle(e.Bounds.X, e.Bounds.Y, drawnWidth, e.Bounds.Height);
            e.Cache.FillRectangle(ThemeSelectionColor, rectangle);
            if (e.Focused)
                e.Cache.DrawFocusRectangle(rectangle, Color.Black, Color.Transparent);

            //Draw text in selection rectangle 
            rectangle = new Rectangle(e.Bounds.X + TextPadding, e.Bounds.Y, drawnWidth -TextPadding, e.Bounds.Height);
            e.Cache.DrawString(e.CellText, e.Appearance.Font, e.Appearance.ForeColor, rectangle, e.Appearance.GetStringFormat());
            e.Handled = true;
        }

        private void TreeList_AfterCollapse(object sender, NodeEventArgs e)
        {
            // Sets both the normal and the selected image, so the folder icon stays the same while
            // the node is focused.
            e.Node.SelectImageIndex = e.Node.ImageIndex = GroupView.ImageFolderClosed;
        }
        private void TreeList_AfterExpand(object sender, NodeEventArgs e)
        {
            e.Node.SelectImageIndex = e.Node.ImageIndex = GroupView.ImageFolderOpen;
        }

        /// <summary>
        /// Item nodes show DisplayNameDecorated; group nodes keep their stored column value.
        /// </summary>
        private void TreeList1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Node == null)
                return;
            
            SolutionData.SolutionItem si = e.Node.Tag as SolutionItem;
            if (si == null)
                return;

            e.DisplayText = si.DisplayNameDecorated;
        }

        /// <summary>
        /// Cancels the control's own move, records an undoable SubDir change and then moves the
        /// node through the adapter; dropping on an item node targets that item's parent group.
        /// </summary>
        private void TreeList_BeforeDropNode(object sender, BeforeDropNodeEventArgs e)
        {
            // cancel the callback end handle everything manually
            e.Cancel = true;

            SolutionItem si = e.SourceNode.Tag as SolutionItem;
            GroupItem gi = e.DestinationNode.Tag as GroupItem;
            if ( gi == null && e.DestinationNode.ParentNode != null )
                gi = e.DestinationNode.ParentNode.Tag as GroupItem;

            if (si == null || gi == null )
                return;

            // MoveItem records UndoMoveItem with UpdateTree true, so undo moves the node back as
            // well.
            MoveItem(si, gi.SubDir, true);
            _Tree.MoveItem(e.SourceNode, gi);
        }

        /// <summary>
        /// Refuses drops outside a node, outside any group, or onto the dragged node's current
        /// group; otherwise the default effect stands.
        /// </summary>
        private void TreeList_DragOver(object sender, DragEventArgs e)
        {
            TreeList tl = sender as TreeList;
            DXDragEventArgs ea = e.GetDXDragEventArgs(tl);

            // the order of checks is important to avoid null reference
            if ( ea == null || ea.TargetNode == null )
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            GroupItem gi = ea.TargetNode.Tag as GroupItem;
            if ( gi == null && ea.TargetNode.ParentNode != null )
                gi = ea.TargetNode.ParentNode.Tag as GroupItem;

            // gi.Tag is the group's node, so comparing it with the dragged node's parent rejects a
            // drop that would not change the group.
            if ( gi == null || gi.Tag == ea.Node.ParentNode )
            {
                e.Effect = DragDropEffects.None;
                return;
            }
        }

        private void TreeList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            SolutionItem si = e.Node.Tag as SolutionItem;
            if ( si == null )
                e.CanDrag = false;
        }

        /// <summary>
        /// A focused group node becomes the context group with no item, a focused item makes its
        /// parent the context group, and then the editor for the new context is shown.
        /// </summary>
        private void TreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // e.Node is null when no node has focus; the context is then cleared.
            SolutionItem si = e.Node == null ? null : e.Node.Tag as SolutionItem;
            if (si == null)
            {
                _ContextItem = null;
                _ContextGroup = e.Node;
            }
            else
            {
                _ContextItem = e.Node;
                _ContextGroup = e.Node.ParentNode;
            }

            ShowItem();
        }

        #endregion


        #region NavBarStuff

        /// <summary>
        /// Draws each file link with its decorated name, resizes the caption rectangle to the
        /// measured text width and greys out read-only files.
        /// </summary>
        private void NavBarControl1_CustomDrawLink(object sender, DevExpress.XtraNavBar.ViewInfo.CustomDrawNavBarElementEventArgs e)
        {
            NavLinkInfoArgs li = e.ObjectInfo as NavLinkInfoArgs;
            if (li == null || li.Link == null || li.Link.Item == null)
                return;

            SolutionFile sf = li.Link.Item.Tag as SolutionFile;
            if (sf == null)
                return;

            SizeF size = li.Cache.CalcTextSize(sf.DisplayNameDecorated, e.Appearance.Font);
            int width = (int)size.Width;
            if (width != li.CaptionRectangle.Width)
                li.CaptionRectangle = new Rectangle(li.CaptionRectangle.X, li.CaptionRectangle.Y, width, li.CaptionRectangle.Height);

            e.Caption = sf.DisplayNameDecorated;
            if (sf.ReadOnly)
            {
                e.Appearance.ForeColor = Color.Gray;
            }
        }

        /// <summary>
        /// Groups cannot be collapsed in flat view, where the single group holds every item.
        /// </summary>
        private void NavBarControl1_GroupCollapsing(object sender, NavBarGroupCancelEventArgs e)
        {
            if (IsFlatView)
                e.Cancel = true;
        }

        private void NavBarControl1_LostFocus(object sender, EventArgs e)
        {
            EnableMenuItems( true );
        }
        private void NavBarControl1_GotFocus(object sender, EventArgs e)
        {
            EnableMenuItems();
        }
        /// <summary>
        /// A NavBar selection sets both context fields; a null link leaves only the group.
        /// </summary>
        private void navBarControl1_SelectedLinkChanged(object sender, NavBarSelectedLinkChangedEventArgs e)
        {
            _ContextGroup = e.Group;
            _ContextItem = e.Link == null ? null : e.Link.Item;
            ShowItem();
        }
        /// <summary>
        /// Group under the cursor during a drag; if the control collapses it mid-drag,
        /// GroupCollapsed expands it again.
        /// </summary>
        NavBarGroup _DragItemGroup;
        private void navBarControl1_NavDragOver(object sender, NavBarDragDropEventArgs e)
        {
            _DragItemGroup = e.Group;
            if (!e.Data.GetDataPresent(typeof(NavBarItemLink)))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            NavBarItemLink li = e.Data.GetData(typeof(NavBarItemLink)) as NavBarItemLink;
            if (li == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            NavBarControl nb = sender as NavBarControl;
            // Rejects drops onto the link's own group or from a group that is not in this control.
            if (li.Group == e.Group || !nb.Groups.Contains(li.Group))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
        }

        /// <summary>
        /// Moves the dragged item's SubDir to the target group with an undo entry; failures while
        /// reading the drag data are ignored, and the target group is expanded in any case.
        /// </summary>
        private void navBarControl1_NavDragDrop(object sender, NavBarDragDropEventArgs e)
        {
            if (e == null || e.Group == null)
                return;

            NavBarItemLink li = null;
            try
            {
                li = e.Data.GetData(typeof(NavBarItemLink)) as NavBarItemLink;
            }
            catch (Exception) {}
            if (li != null)
            {
                SolutionItem si = li.Item.Tag as SolutionItem;
                GroupItem gi = e.Group.Tag as GroupItem;
                if (si != null && gi != null)
                    MoveItem(si, gi.SubDir, true);
            }

            e.Group.Expanded = true;
        }

        private void navBarControl1_GroupCollapsed(object sender, NavBarGroupEventArgs e)
        {
            if (_DragItemGroup != null)
            {
                _DragItemGroup.Expanded = true;
                _DragItemGroup = null;
            }
        }

        private void navBarControl1_DragLeave(object sender, EventArgs e)
        {
            _DragItemGroup = null;
        }

        #endregion

        #region ItemHandling
        /// <summary>
        /// Runs while the item is still in the list, so it can be read at e.NewIndex; its node is
        /// removed and its mapping dropped, and items with no mapping, such as filtered ones, are
        /// skipped.
        /// </summary>
        private void Collection_BeforeRemove(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                SolutionItem si = _BindingList[e.NewIndex] as SolutionItem;
                object ct = null;
                if (_SolutionItems.TryGetValue(si, out ct))
                {
                    if (ct != null)
                        _Tree.RemoveItem(ct);
                    _SolutionItems.Remove(si);
                }
            }
        }

        /// <summary>
        /// On ItemAdded a node is added only when the item's SubDir already has a created group; on
        /// ItemChanged the node's text is refreshed; deletions are handled in
        /// Collection_BeforeRemove.
        /// </summary>
        private void Collection_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                SolutionItem si = _BindingList[e.NewIndex] as SolutionItem;
                GroupItem gi;
                if (_Groups.TryGetValue(si.SubDir, out gi)
                    && gi != null)
                {
                    AddSolutionItem(si, gi);
                    return;
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                // when an item name changes, refresh the name in the lsit
                SolutionItem si = _BindingList[e.NewIndex] as SolutionItem;
                if (si != null)
                {
                    object o = _Tree.FindSolutionItem(si);
                    _Tree.SetItemName(o, si.DisplayNameDecorated);
                }
            }
        }

        /// <summary>
        /// Resets the context to the current selection after the menu closes, because BeforePopup
        /// pointed it at the right-click target.
        /// </summary>
        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            SolutionItem si = _Tree.GetSelectedSolutionItem();

            _ContextItem = null;
            if (si != null)
                _SolutionItems.TryGetValue(si, out _ContextItem);

            _ContextGroup = _Tree.GetSelectedGroup();

            EnableMenuItems();
        }

        /// <summary>
        /// Clears the context and lets the adapter fill it from the cursor position, so menu
        /// commands act on what was right-clicked rather than on the selection.
        /// </summary>
        private void PopupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _ContextGroup = null;
            _ContextItem = null;

            _Tree.CalcHitInfo(Cursor.Position, IsFlatView, _Groups, ref _ContextItem, ref _ContextGroup);

            EnableMenuItems();
        }

        /// <summary>
        /// Saves the splitter position under the collection's width setting, which the constructor
        /// reads back, then detaches the handlers this view added to the undo manager, the list and
        /// each item.
        /// </summary>
        private void GroupView_HandleDestroyed(object sender, EventArgs e)
        {
            // save the settings
            SolutionData.Settings.Save(SolutionData.Settings.GetCollectionWidthName(_Collection), splitContainerControl1.SplitterPosition);

            if (_UndoManager != null)
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;

            IBindingList List = _BindingList;
            if (List != null)
                List.ListChanged -= new ListChangedEventHandler(Collection_ListChanged);
            if (_BindingListEx != null)
                _BindingListEx.BeforeRemove -= new EventHandler<ListChangedEventArgs>(Collection_BeforeRemove);

            foreach (object o in List)
            {
                INotifyPropertyChanged ip = o as INotifyPropertyChanged;
                if (ip != null)
                    ip.PropertyChanged -= new PropertyChangedEventHandler(Item_PropertyChanged);
            }

            // A shared editor stays in its panel; otherwise the panel is emptied.
            if ( ! IsEditorShared )
                splitContainerControl1.Panel2.Controls.Clear();
        }

        /// <summary>
        /// Undo replays old values and redo replays new ones, so each case below swaps its values
        /// when Undo is true.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            UndoRenameGroup rg = Item as UndoRenameGroup;
            if (rg != null)
            {
                // Example: a rename from A to B, when undone, calls RenameGroupUpdateUI("B", "A").
                string OldName = Undo ? rg.NewName : rg.OldName;
                string NewName = Undo ? rg.OldName : rg.NewName;

                RenameGroupUpdateUI(OldName, NewName);
            }

            UndoMoveItem mi = Item as UndoMoveItem;
            // Only moves recorded with UpdateTree are replayed on the tree; RenameGroup records
            // false because the group's node is renamed in place.
            if (mi != null && mi.UpdateTree )
            {
                // The value is the target SubDir, and the node moves only when that group is
                // registered in _Groups.
                string value = (Undo ? mi.OldValue : mi.NewValue) as string;

                SolutionItem si = mi.Object as SolutionItem;
                object o = _Tree.FindSolutionItem(si);

                GroupItem gi = null;
                if (si != null &&
                    o != null &&
                    _Groups.TryGetValue(value, out gi) &&
                    gi != null)
                {
                    _Tree.MoveItem(o, gi);
                }
            }

            UndoAddRemoveSubDir us = Item as UndoAddRemoveSubDir;
            if (us != null)
            {
                // Redoing an add or undoing a remove recreates the group; the other two cases
                // remove it.
                if (!Undo && us.Adding ||
                     Undo && !us.Adding)
                {
                    AddGroupHelper(us.SubDir);
                }
                else
                {
                    GroupItem gi = null;
                    _Groups.TryGetValue(us.SubDir, out gi);
                    RemoveGroupHelper(gi);
                }
            }
        }

        /// <summary>
        /// Hook for derived views to choose a per-item editor type when EditorType is null; the
        /// base returns null.
        /// </summary>
        protected virtual Type GetEditorType(SolutionItem si)
        {
            return null;
        }
        /// <summary>
        /// Returns the shared editor if there is one, otherwise the item's cached editor, creating
        /// and caching one on first use; the editor is then given the item, and null is returned
        /// when no item is in context.
        /// </summary>
        protected virtual XtraUserControl GetCreateEditor()
        {
            object o = ContextSolutionItem;
            XtraUserControl Editor = null;

            if (o != null)
            {
                SolutionItem si = o as SolutionItem;

                if ( _Editor != null )
                {
                    Editor = _Editor;
                }
                else if ( si != null )
                {
                    Editor = si.Editor as XtraUserControl;
                    if (Editor == null)
                    {
                        // The per-item type comes from GetEditorType only when EditorType is null.
                        Type editorType = _EditorType == null ? GetEditorType( si ) : _EditorType;
                        Editor = Activator.CreateInstance(editorType) as XtraUserControl;
                    }
                    // Caching on the item means selecting it again reuses the same editor
                    // instance.
                    si.Editor = Editor;
                }


                ISolutionEditor ise = Editor as ISolutionEditor;
                if (ise != null)
                    ise.Item = o;
            }

            return Editor;
        }

        /// <summary>
        /// Shows the context item's editor, refreshes the menu state and raises FileChanged; for
        /// the layouts and toolbars collections a wait indicator wraps the work.
        /// </summary>
        private void ShowItem()
        {
            bool bWait = _Collection == Solution.Layouts || _Collection == Solution.Toolbars;

            if (bWait)
                MainForm.LoadWaitBegin();

            var Editor = GetCreateEditor();
            ShowEditor(Editor);

            EnableMenuItems();

            if (bWait)
                MainForm.LoadWaitEnd();

            FireFileChanged();
        }
        private void btnAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddItem(null);
        }

        /// <summary>
        /// Adds a new item to the context group's SubDir, using o as the source passed to the
        /// collection, records an undo entry and scrolls to the node that ListChanged created; it
        /// does nothing when no group is in context.
        /// </summary>
        public virtual void AddItem(object o)
        {
            GroupItem gi = ContextGroupItem;
            if (gi == null)
                return;

            object ct = _Collection.AddNew(gi.SubDir, o);
            AddUndo(new UndoAddRemove(_Collection, true, ct, null, null));
            if (ct != null)
            {
                SolutionItem si = ct as SolutionItem;
                object o2;
                // The node exists only if Collection_ListChanged added it, which needs the item's
                // group in _Groups.
                if (si != null && _SolutionItems.TryGetValue(si, out o2))
                    _Tree.EnsureVisible(o2);
            }
        }

        /// <summary>
        /// Removes the group's node and its _Groups key; the collection's sub-directory is left as
        /// it is.
        /// </summary>
        private void RemoveGroupHelper(GroupItem gi)
        {
            if (gi == null)
                return;

            _Tree.RemoveItem(gi.Tag);
            _Groups.Remove(gi.SubDir);
        }
        /// <summary>
        /// With only a group in context, removes the group node and, when the collection supports
        /// sub-directories, the sub-directory too, with an undo entry; otherwise removes the
        /// context item.
        /// </summary>
        private void btnRemove_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_ContextItem == null && _ContextGroup != null)
            {
                GroupItem gi = ContextGroupItem;
                if (gi == null)
                    return;

                RemoveGroupHelper(gi);

                // try to remove it from the collection
                ISolutionCollection2 Collection2 = _Collection as ISolutionCollection2;
                if (Collection2 != null)
                {
                    Collection2.RemoveSubDir(null, gi.SubDir);
                    AddUndo(new UndoAddRemoveSubDir(false, Collection2, gi.SubDir));
                }
            }
            else
                RemoveItem(ContextSolutionItem);
        }

        /// <summary>
        /// Renames only the UI side: the node caption, the GroupItem's SubDir and its _Groups key;
        /// RenameGroup moves the items. An unknown old name does nothing.
        /// </summary>
        private void RenameGroupUpdateUI(string OldName, string NewName)
        {
            GroupItem gi = null;

            _Groups.TryGetValue(OldName, out gi);
            if (gi != null)
            {
                _Tree.SetGroupName(gi, NewName);
                gi.SubDir = NewName;
                _Groups.Remove(OldName);
                _Groups.Add(NewName, gi);
            }
        }
        /// <summary>
        /// Inside one BatchUndo pair, moves every item whose SubDir matches the old name (ignoring
        /// case) and records the group rename; after the batch is closed, the UI is updated.
        /// </summary>
        private void RenameGroup(GroupItem Group, string NewName)
        {
            var listEx = _Collection.Items as IList;
            if (listEx == null)
                return;

            string OldName = Group.SubDir;
            BatchUndo(true, true);

            foreach (object o in listEx)
            {
                SolutionItem si = o as SolutionItem;
                // Moves are recorded with UpdateTree false, so the item nodes stay under the
                // renamed group node.
                if (si != null && string.Compare(si.SubDir, OldName, true) == 0)
                    MoveItem(si, NewName, false);
            }

            AddUndo(new UndoRenameGroup(_Collection as ISolutionCollection2, OldName, NewName ));
            BatchUndo(false);

            RenameGroupUpdateUI(OldName, NewName);
        }

        /// <summary>
        /// The undo entry is built before SubDir changes, because UndoMoveItem takes the item's
        /// current SubDir as the old value.
        /// </summary>
        private void MoveItem(SolutionItem si, string NewSubDir, bool UpdateTree)
        {
            AddUndo(new UndoMoveItem(si, NewSubDir, UpdateTree));
            si.SubDir = NewSubDir;
            si.IsDirty = true;
            _Collection.IsDirty = true;
        }
        /// <summary>
        /// One dialog serves item and group renames; an item in context takes precedence over a
        /// group.
        /// </summary>
        private void btnRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            DlgText dlg = new DlgText(Resources.RENAME_TITLE, Resources.RENAME_DESCRIPTION, "");

            if (_ContextItem != null)
            {
                SolutionItem si = ContextSolutionItem;
                dlg.Value = si.Name;
            }
            else if (_ContextGroup != null)
                dlg.Value = _Tree.GetGroupName(_ContextGroup);

            if (DialogResult.OK != dlg.ShowDialog())
                return;

            string NewName = dlg.Value.Trim();

            // global group rename 
            if (_ContextItem == null && _ContextGroup != null)
            {
                // The group name is trimmed and must pass ValidateName, contain no path-invalid or
                // wildcard characters and no separators, and not already be a key.
                if (!CheckGroupName(ref NewName))
                    return;

                GroupItem gi = ContextGroupItem;
                if (gi != null)
                {
                    // prepend the old path since it's left out in the dialog
                    NewName = Path.Combine(Path.GetDirectoryName(gi.SubDir), NewName);
                    // Example: renaming group "Screens\Old" to "New" checks and uses
                    // "Screens\New".
                    if (_Groups.ContainsKey(NewName))
                    {
                        MsgBox.Show(string.Format(Resources.ERR_ADDGROUP_IN_USE, Path.GetFileName(NewName)));
                        return;
                    }
                    RenameGroup(gi, NewName);
                }
            }
            else
            {
                // Item names are checked by ValidateName, then by the extension limit, then by the
                // collection's FindItem.
                string ErrString = ValidateName(NewName);
                if (!string.IsNullOrEmpty(ErrString))
                {
                    MsgBox.Show(ErrString);
                    return;
                }

                // The extension length excludes the dot: with a limit of 3, "a.json" has extension
                // ".json" of length 5, and 5 - 1 = 4 > 3, so it is refused.
                if (_MaximumExtensionLength < int.MaxValue && (Path.GetExtension(NewName).Length - 1 > _MaximumExtensionLength ))
                {
                    MsgBox.Show(string.Format(Resources.ERR_RENAME_MAXIMUM_EXTENSION_LENGTH, _MaximumExtensionLength));
                    return;
                }

                SolutionItem si = ContextSolutionItem;
                // FindItem with RenameError returns null when the name is free, or else an
                // Exception to show or the item that already uses the name.
                string SubDir = Path.Combine(si.SubDir, NewName);
                object o = _Collection.FindItem( SubDir, FindItemReason.RenameError );

                if ( o != null )
                {
                    // The name can't be used, so alert the user.
                    // This could be an Exception or an in-use File Name
                    Exception ex = o as Exception;
                    if (ex != null)
                        MsgBox.Show(ex.Message);
                    else
                    {
                        SolutionFile sf = o as SolutionFile;
                        MsgBox.Show(string.Format((sf != null && sf.IsExternal) ? Resources.ERR_RENAME_NAME_EXTERNAL : Resources.ERR_RENAME_NAME_IN_USE, NewName));
                    }
                    return;
                }

                // Name is set directly, the node text is updated and an undo entry is recorded;
                // ItemRenamed then lets derived views react.
                string OldName = si.Name;
                si.Name = NewName;
                si.IsDirty = true;
                _Tree.SetItemName(_ContextItem, NewName);
                FireFileChanged();

                // Recorded on the context item, which may differ from the selected Item after a
                // right-click.
                AddUndo(new UndoPropertyChange(si, "Name", OldName, NewName));
                ItemRenamed(si, OldName);
            }
        }

        /// <summary>
        /// Override hooks called after a rename and after a duplicate; they are empty here.
        /// </summary>
        virtual public void ItemRenamed(SolutionItem Item, string OldName)
        {
        }
        virtual public void ItemDuplicated(SolutionItem Item)
        {
        }

        /// <summary>
        /// Returns an error message, or an empty string when the name is valid; the checks run in
        /// order: empty, whitespace when spaces are not allowed, character set, then the
        /// collection's length limit.
        /// </summary>
        private string ValidateName(string NewName)
        {
            if (string.IsNullOrEmpty(NewName))
                return Resources.ERR_RENAME_IS_EMPTY;

            if (!_AllowSpacesInName )
            { 
                // Rejects the name whenever BeforeFirstWhitespace returns something other than the
                // whole name.
                if ( NewName != NewName.BeforeFirstWhitespace() )
                return Resources.ERR_RENAME_SPACES_NOT_ALLOWED;
            }

            if (_AllowOnlyAlphaNumUnderscore &&
                !Regex.IsMatch(NewName, @"^[a-zA-Z0-9_]+$"))
            {
                return Resources.ERR_RENAME_INVALID_CHARS_NOT_ALLOWED;
            }

            // The limit comes from a public MaxNameLen property found on the collection by
            // reflection; when the property is missing or cannot be read, the length stays
            // unlimited.
            int MaxNameLength = int.MaxValue;
            try
            {
                var i = _Collection.GetType();
                var pi = i.GetProperty("MaxNameLen");
                if (pi != null)
                    MaxNameLength = (int)pi.GetValue(_Collection);
            }
            catch (Exception)
            { }

            if (NewName.Length > MaxNameLength)
                return string.Format(Resources.ERR_RENAME_MAXIMUM_LENGTH, MaxNameLength);

            return string.Empty;
        }

        /// <summary>
        /// AddNew with the existing item as source creates a copy in the same SubDir; the undo
        /// entry is added only when a copy comes back.
        /// </summary>
        private void btnDuplicate_ItemClick(object sender, ItemClickEventArgs e)
        {
            SolutionItem si = ContextSolutionItem;
            object o = _Collection.AddNew(si.SubDir, si);
            if (o != null)
                AddUndo(new UndoAddRemove(_Collection, true, o, null, null));

            SolutionItem si2 = o as SolutionItem;
            ItemDuplicated(si2);
        }

        private void btnCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(true);
        }
        private void btnCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(false);
        }
        /// <summary>
        /// Hands the whole clipboard data object to AddNew, which turns it into a new item in the
        /// context group; the menu enables Paste only when the clipboard holds the collection's
        /// CopyPasteFormat.
        /// </summary>
        private void btnPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            IDataObject o = Clipboard.GetDataObject();
            GroupItem gi = ContextGroupItem;
            if (gi == null)
                return;

            object ct = _Collection.AddNew(gi.SubDir, o);
            if (ct != null)
                AddUndo(new UndoAddRemove(_Collection, true, ct, null, null));
        }
        private void btnUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoRedo(true);
        }
        private void btnRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoRedo(false);
        }
        /// <summary>
        /// First enables or disables every popup link at once; then, unless DisableAll is set, sets
        /// each command's visibility and enabled state from the context and the Allow flags. A
        /// group context has a group but no item, and the root group has an empty SubDir.
        /// </summary>
        virtual protected void EnableMenuItems(bool DisableAll = false)
        {
            foreach (BarItemLink m in popupMenu1.ItemLinks)
                m.Item.Enabled = !DisableAll;

            if (DisableAll)
                return;

            bool bSolutionItem = false;
            SolutionItem si = null;
            if (_ContextItem != null)
            {
                si = _Tree.GetSolutionItem(_ContextItem);
                bSolutionItem = si != null;
            }

            bool bGroup = !bSolutionItem && _ContextGroup != null;

            bool bRootGroup = false;
            // -1 stays for the root group or for no group, which keeps group removal disabled,
            // since removing a group needs exactly zero items.
            int NumGroupItems = -1;
            GroupItem gi = null;
            if (_ContextGroup != null)
            {
                gi = ContextGroupItem;
                if (gi != null)
                {
                    if (string.IsNullOrEmpty(gi.SubDir))
                        bRootGroup = true;
                    else
                        NumGroupItems = _Tree.GetNumGroupItems(gi);
                }
            }

            btnAdd.Enabled = _ContextGroup != null && _AllowAdd;
            if (bSolutionItem)
            {
                // Read-only and user items hide Remove entirely rather than greying it out.
                if (si.ReadOnly || si.IsUser)
                {
                    btnRemove.Visibility = BarItemVisibility.Never;
                    btnRemove.Enabled = false;
                }
                else
                {
                    btnRemove.Visibility = BarItemVisibility.Always;
                    btnRemove.Enabled = !si.ReadOnly && _AllowRemove;
                }
            }
            else
            {
                btnRemove.Visibility = BarItemVisibility.Always;
                btnRemove.Enabled = (bSolutionItem || (!bSolutionItem && NumGroupItems == 0) && _AllowRemove);
            }

            if ((!_AllowRenameGroup && bGroup) ||
                (bSolutionItem && (!_AllowRenameItem || si.ReadOnly || si.IsUser)))
            {
                btnRename.Visibility = BarItemVisibility.Never;
                btnRename.Enabled = false;
            }
            else
            {
                // Rename is shown for items and for non-root groups, and for groups it is enabled
                // only outside flat view.
                btnRename.Visibility = bSolutionItem || (gi != null && !bRootGroup) ?
                    BarItemVisibility.Always : BarItemVisibility.Never;

                btnRename.Enabled = bSolutionItem || ((!IsFlatView && (btnRename.Visibility == BarItemVisibility.Always)));
            }

            if (!_AllowDuplicate)
            {
                btnDuplicate.Visibility = BarItemVisibility.Never;
                btnDuplicate.Enabled = false;
            }
            else
            {
                btnDuplicate.Visibility = BarItemVisibility.Always;
                btnDuplicate.Enabled = bSolutionItem;
            }

            if (!_AllowCutCopy)
            {
                btnCut.Visibility = BarItemVisibility.Never;
                btnCopy.Visibility = BarItemVisibility.Never;
            }
            else
            {
                // Cut is offered only for writable, non-user items, since it removes the source.
                bool bCut = (bSolutionItem && (!si.ReadOnly && !si.IsUser));
                btnCut.Visibility = bCut ?
                                BarItemVisibility.Always : BarItemVisibility.Never;
                btnCut.Enabled = bCut;

                btnCopy.Visibility = BarItemVisibility.Always;
                btnCopy.Enabled = bSolutionItem;
            }

            if (!_AllowPaste)
            {
                btnPaste.Visibility = BarItemVisibility.Never;
            }
            else
            {
                btnPaste.Visibility = BarItemVisibility.Always;
                // Paste needs a non-empty clipboard format on the collection and data in that
                // format on the clipboard.
                btnPaste.Enabled = ( ! string.IsNullOrEmpty(_Collection.CopyPasteFormat)
                    &&
                       (Clipboard.ContainsData(_Collection.CopyPasteFormat))
                    );
            }

            if (!_AllowUndo)
            {
                btnUndo.Visibility = BarItemVisibility.Never;
                btnUndo.Enabled = false;

                btnRedo.Visibility = BarItemVisibility.Never;
                btnRedo.Enabled = false;
            }
            else
            {
                btnUndo.Visibility = BarItemVisibility.Always;
                btnUndo.Enabled = _UndoManager != null && _UndoManager.CanUndoRedo(true);
                btnRedo.Visibility = BarItemVisibility.Always;
                btnRedo.Enabled = _UndoManager != null && _UndoManager.CanUndoRedo(false);
            }

            // IsFlatView returns false whenever _AddGroup is set, so this visibility follows
            // _AddGroup alone.
            btnAddGroup.Visibility = _AddGroup && !IsFlatView ?
                          BarItemVisibility.Always : BarItemVisibility.Never;

            // Export Item to LabCentral only on singular item selected.
            if (_AllowExportToLabCentral)
            {
                btnExportToLabCentral.Visibility = bSolutionItem ?
                              BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Creates a group node labelled with the last path segment and registers it; the key must
        /// not already be in _Groups, because Dictionary.Add rejects duplicates.
        /// </summary>
        private void AddGroupHelper(string SubDir)
        {
            string Name = "";
            if (!string.IsNullOrEmpty(SubDir))
                Name = Path.GetFileName(SubDir);

            GroupItem gi = AddGroup(SubDir, Name);
            _Groups.Add(SubDir, gi);
            _Tree.EnsureVisible(gi);
        }
        /// <summary>
        /// Validation runs in the dialog's FormClosing handler, so an invalid name keeps the dialog
        /// open; afterwards the group is created under the context group's path, added to the
        /// collection if it supports sub-directories, and recorded for undo.
        /// </summary>
        private void btnAddGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Example: with MaxGroups 3 and three keys in _Groups, an error is shown instead of
            // the dialog.
            if (_MaxGroups >= 0 && _Groups.Count >= _MaxGroups)
            {
                Solution.MsgBox(string.Format(Resources.ERR_ADDGROUP_TOO_MANY, _MaxGroups));
                return;
            }

            DlgText dlg = new DlgText(Resources.ADD_GROUP, Resources.ADD_GROUP_DESC, "");
            dlg.FormClosing += btnAddGroup_FormClosing;

            DialogResult dr = dlg.ShowDialog();

            dlg.FormClosing -= btnAddGroup_FormClosing;

            if (DialogResult.OK == dr)
            {
                // The value is already trimmed and checked, because btnAddGroup_FormClosing writes
                // the checked name back.
                string NewName = dlg.Value;

                // include the current path since it's left out of the dialog
                GroupItem gi = ContextGroupItem;
                if (gi != null && !string.IsNullOrEmpty( gi.SubDir ) )
                    NewName = Path.Combine(gi.SubDir, NewName);

                AddGroupHelper(NewName );

                ISolutionCollection2 Collection2 = _Collection as ISolutionCollection2;
                if (Collection2 != null)
                {
                    Collection2.AddSubDir( null, NewName );
                    AddUndo(new UndoAddRemoveSubDir(true, Collection2, NewName) );
                }
            }
        }

        /// <summary>
        /// Trims Name in place, shows a message for the first rule that fails and returns false in
        /// that case; only single-level names pass, so callers add the parent path themselves.
        /// </summary>
        private bool CheckGroupName(ref string Name)
        {
            Name = Name.Trim();

            string ErrString = ValidateName(Name);
            if (!string.IsNullOrEmpty(ErrString))
            {
                MsgBox.Show(ErrString);
                return false;
            }

            char[] Ch = Path.GetInvalidPathChars();
            char[] Ch2 = new char[] { '?', '*' };

            if (Name.IndexOfAny(Ch) >= 0 || Name.IndexOfAny(Ch2) >= 0)
            {
                MsgBox.Show(Resources.ERR_ADDGROUP_INVALID_CHAR);
                return false;
            }

            if (Name.IndexOf(Path.AltDirectorySeparatorChar) >= 0
                || Name.IndexOf(Path.DirectorySeparatorChar) >= 0)
            {
                MsgBox.Show(Resources.ERR_ADDGROUP_ONE_LEVEL);
                return false;
            }

            // Checks the bare name; callers also check the combined path against _Groups.
            if (_Groups.ContainsKey(Name))
            {
                MsgBox.Show(string.Format(Resources.ERR_ADDGROUP_IN_USE, Name));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cancel closes the dialog without checks; otherwise the name must pass CheckGroupName and
        /// its full path under the context group must be free, or e.Cancel keeps the dialog open.
        /// </summary>
        private void btnAddGroup_FormClosing(object sender, FormClosingEventArgs e)
        {
            DlgText dlg = sender as DlgText;
            if (dlg == null || dlg.DialogResult == DialogResult.Cancel)
                return;

            string NewName = dlg.Value;

            if (!CheckGroupName(ref NewName))
            {
                e.Cancel = true;
                return;
            }

            string FullName = NewName;
            GroupItem gi = ContextGroupItem;
            if (gi != null && !string.IsNullOrEmpty(gi.SubDir))
                FullName = Path.Combine(gi.SubDir, NewName);
            if (_Groups.ContainsKey(FullName))
            {
                MsgBox.Show(string.Format(Resources.ERR_ADDGROUP_IN_USE, NewName));
                e.Cancel = true;
                return;
            }

            // Writes back the trimmed name for btnAddGroup_ItemClick to use.
            dlg.Value = NewName;
        }
        #endregion

        #region NonStandard
        /// <summary>
        /// Runs its body once per view; later calls keep the same manager and subscription.
        /// </summary>
        private void CreateUndoManager()
        {
            if (_UndoManager == null)
            {
                _UndoManager = _Collection.UndoManager;
                _UndoManager.UndoCalled += new UndoCalledEventHandler(UndoManager_UndoCalled);
            }
        }

        /// <summary>
        /// Repaints the tree so decorated names show the current dirty state; it is skipped before
        /// the control is created or when no group is in context.
        /// </summary>
        public void UpdateDirtyMarks()
        {
            // source editors for layout panes may call here
            // before the file tree has CREATED itself.
            // if not created, return.
            if (!this.Created)
                return;

            if (_ContextGroup == null)
                return;

            (splitContainerControl1.Panel1.Controls[0] as Control).Invalidate();
        }

        #region Undo
        /// <summary>
        /// Begin true opens a batch with CheckSubItems and Begin false closes it, so the calls must
        /// be paired.
        /// </summary>
        private void BatchUndo(bool Begin, bool CheckSubItems = false)
        {
            // Lazy initialize the Undo manager
            CreateUndoManager();

            if (Begin)
                _UndoManager.BatchBegin(CheckSubItems);
            else
                _UndoManager.BatchEnd();
        }
        protected void AddUndo(IUndoItem Item)
        {
            // Lazy initialize the Undo manager
            CreateUndoManager();

            if (_UndoManager != null)
                _UndoManager.Add(Item);
        }
        #endregion

        /// <summary>
        /// Returns true to hide an item: "_h"-suffixed names when hiding is on, and external files
        /// only when an external folder is configured; e.g. "Menu_H" is hidden when HideHidden is
        /// set.
        /// </summary>
        public virtual bool FilterFile(SolutionItem file)
        {
            if (_HideHidden && file.Name.EndsWith("_h", StringComparison.InvariantCultureIgnoreCase))
                return true;

            if (string.IsNullOrEmpty(Solution.ExternalFolder))
                return false;

            SolutionFile sf = file as SolutionFile;
            if (sf == null)
                return false;

            return sf.IsExternal;
        }
        /// <summary>
        /// Builds the tree in three passes: sub-directories reported by the collection, then a null
        /// placeholder in _Groups for each shown item's SubDir, then the items sorted by SubDir and
        /// Name, with group nodes created as needed; the adapter's FillList(true) and
        /// FillList(false) bracket the work.
        /// </summary>
        protected void FillList()
        {
            _Tree.FillList(true);

            // add the sub directories first, to ensure we have all of them
            ISolutionCollection2 Collection2 = _Collection as ISolutionCollection2;
            if (Collection2 != null)
            {
                IEnumerable<string> subdirs = Collection2.GetSubDirs(null);
                if (subdirs != null)
                {
                    List<string> list = subdirs.ToList();
                    // Sorting lists groups alphabetically, with a parent before its children, e.g.
                    // "A" before "A\B".
                    list.Sort(StringComparer.OrdinalIgnoreCase);
                    foreach (string sd in list)
                    {
                        if (!_Groups.ContainsKey(sd))
                        {
                            string sdLabel = string.Empty;
                            if (!string.IsNullOrEmpty(sd))
                            {
                                sdLabel = Path.GetFileName(sd);
                            }

                            GroupItem gi = AddGroup(sd, sdLabel);
                            if (gi != null)
                            {
                                // Groups reported by the collection start expanded.
                                _Tree.ExpandGroup(gi, true);
                                _Groups.Add(sd, gi);
                            }
                        }
                    }
                }
            }

            // Next, add the collection items
            IBindingList BindingList = _Collection.Items as IBindingList;
            List<SolutionItem> Files = new List<SolutionItem>();

            foreach (SolutionItem file in BindingList)
            {
                if (FilterFile(file))
                    continue;

                // The placeholders make _Groups.Count reflect every SubDir in use, so IsFlatView
                // is settled before AddGroup(sf) labels any item's group.
                Files.Add(file);

                // We may have a group with no items, so only add the subdir if we don't already have it.  0 should
                // be a valid sub-dir name if none are defined in the xml.
                if (!_Groups.ContainsKey(file.SubDir))
                    _Groups.Add(file.SubDir, null);
            }

            // If no groups exist, be sure to add a new root group
            if (_Groups.Count == 0)
            {
                // A collection with no items and no sub-directories still gets one root group
                // under the empty key, so Add has a target.
                GroupItem gi = AddGroup(null);
                _Groups.Add("", gi);
            }

            // Items sort by SubDir, then by Name, both ignoring case, so each group lists its
            // items alphabetically.
            Files.Sort((SolutionItem a, SolutionItem b) =>
            {
                int res = string.Compare(a.SubDir, b.SubDir, true);
                if (res != 0)
                    return res;

                return string.Compare(a.Name, b.Name, true);
            });

            foreach (SolutionItem sf in Files)
            {
                GroupItem gi = null;
                // A null placeholder is replaced by a real group the first time one of its items
                // is placed.
                if (!_Groups.TryGetValue(sf.SubDir, out gi) || gi == null)
                {
                    gi = AddGroup(sf);
                    _Groups[sf.SubDir] = gi;
                }

                AddSolutionItem(sf, gi);
            }

            _Tree.FillList(false);
        }
        /// <summary>
        /// Labels the group with the root label in flat view or for an empty SubDir, otherwise with
        /// the last path segment; a null item gives the root group.
        /// </summary>
        private GroupItem AddGroup(SolutionItem sf)
        {
            string SubDir = sf == null ? "" : sf.SubDir;
            string Name = "";

            if (IsFlatView || string.IsNullOrEmpty(SubDir))
                Name = _RootLabel;
            else
                Name = Path.GetFileName(SubDir);

            return AddGroup(SubDir, Name);            
        }

        /// <summary>
        /// With the TreeList adapter, a nested SubDir first gets its parent group created
        /// recursively and the new node goes under the parent's node; otherwise the group is top
        /// level. Example: "A\B\C" with nothing present creates "A", then "B" under it, then "C"
        /// under "B".
        /// </summary>
        private GroupItem AddGroup(string SubDir, string Name)
        {
            string Parent;
            if (string.IsNullOrEmpty(SubDir))
                Parent = string.Empty;
            else
                Parent = Path.GetDirectoryName(SubDir);

            // Figure out the correct parent object if this is the tree list.
            object pNavObj = null;

            GroupItem parentGroup = null;
            if (typeof(TreeListTree) == _Tree.GetType() && !string.IsNullOrEmpty(Parent))
            {
                if (!_Groups.TryGetValue(Parent, out parentGroup) || parentGroup == null)
                {
                    string ParentName = Path.GetFileName(Parent);
                    parentGroup = AddGroup(Parent, ParentName);

                    if (!_Groups.ContainsKey(Parent))
                        _Groups.Add(Parent, parentGroup);
                }
            }
            if (parentGroup != null)
            {
                pNavObj = parentGroup.Tag;
            }

            // Now add the group
            GroupItem gi = new GroupItem();
            // The adapter returns the node or bar group, which is stored in Tag; every later tree
            // call for this group goes through that Tag.
            gi.Tag = _Tree.AddItem(Name, gi, pNavObj, ImageFolderClosed, ImageFolderOpen);
            gi.SubDir = SubDir;
            gi.Name = Name;

            return gi;
        }
        /// <summary>
        /// Appends the item's node under the group's node, maps it in _SolutionItems and subscribes
        /// to its property changes so the caption stays current; an item that is already mapped is
        /// rejected by Dictionary.Add.
        /// </summary>
        private void AddSolutionItem(SolutionItem sf, GroupItem gi)
        {
            object Parent = gi.Tag;
            object o = _Tree.AddItem(sf.DisplayNameDecorated, sf, Parent, ImageDefaultItem, ImageDefaultItem);
            _SolutionItems.Add(sf, o);

            INotifyPropertyChanged ip = sf as INotifyPropertyChanged;
            if (ip != null) ip.PropertyChanged += new PropertyChangedEventHandler(Item_PropertyChanged);
        }

        /// <summary>
        /// Only Name, DisplayName and IsDirty changes matter; they refresh the node caption and
        /// mark the item's collection dirty.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SolutionItem si = sender as SolutionItem;
            if (si == null)
                return;

            if (string.Compare(e.PropertyName, "Name", true) != 0
                && string.Compare(e.PropertyName, "DisplayName", true) != 0
                && string.Compare(e.PropertyName, "IsDirty", true) != 0)
                return;

            object o = _Tree.FindSolutionItem(si);
            if (o == null)
                return;

            _Tree.SetItemName(o, si.DisplayNameDecorated);
            si.Collection.IsDirty = true;
        }
        /// <summary>
        /// Leaves the panel alone when this editor is already shown; otherwise it replaces the
        /// panel's contents, leaving the panel empty for a null editor.
        /// </summary>
        private void ShowEditor(XtraUserControl Editor)
        {
            if (splitContainerControl1.Panel2.Controls.Count > 0)
            {
                if (Editor == splitContainerControl1.Panel2.Controls[0])
                    return;

                splitContainerControl1.Panel2.Controls.Clear();
            }

            if (Editor != null)
            {
                Editor.Dock = DockStyle.Fill;
                splitContainerControl1.Panel2.Controls.Add(Editor);
            }
        }
        #endregion

    }
}

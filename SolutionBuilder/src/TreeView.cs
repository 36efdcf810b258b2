/*
 * Shows the items of an ISolutionCollection as a tree of folder groups, with one tree per module
 * when modules are shown, beside a panel that holds the editor for the selected item. Construct
 * builds a TreeList, wraps it in TreeListTree behind ITreeCtrl, and subscribes to the collection's
 * binding list. FillList then creates group nodes, registered in _Groups by module and SubDir, and
 * places each item node under its group. Focus and popup events set _ContextItem and
 * _ContextGroup, which ShowItem and the menu commands read. Every edit goes through the collection
 * and its shared UndoManager, and UndoManager_UndoCalled replays undo steps onto the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using Console;
using Console.Shared;
using SolutionData;
using SolutionEditors;
using Module = SolutionData.Module;

namespace SolutionBuilder
{
  /// <summary>
  /// Base class for user control which renders collection items in a treeview in a split container with
  /// a property grid.
  /// </summary>
  public class TreeView : DevExpress.XtraEditors.XtraUserControl, IFileView, ISolutionBuilderView, ISolutionEditor
  {
    /// <summary>
    /// Stores all of the groups for fast access
    /// </summary>
    protected Dictionary<GroupKey, GroupItem> _Groups = new Dictionary<GroupKey, GroupItem>(new GroupKey.EqualityComparer());
    /// <summary>
    /// Maps a root node (GroupItem.Tag) to its root group: the system root plus one entry per
    /// module. An item can appear under any root, so every search for an item's nodes loops over
    /// these values.
    /// </summary>
    protected Dictionary<Object, GroupItem> _Modules = new Dictionary<Object, GroupItem>();
    /// <summary>
    /// Static, so a collection's expansion state outlives this control. TreeView_ParentChanged
    /// writes it when the view is detached and FillList reads it back when the same collection is
    /// shown again.
    /// </summary>
    static Dictionary<ISolutionCollection, string> _TreeSettings = new Dictionary<ISolutionCollection, string>();
    public static Color ThemeSelectionColor = Color.FromArgb(206, 221, 245);

    protected ISolutionCollection _Collection;
    private UndoManager _UndoManager;
    private object _ModulesNode;
    /// <summary>
    /// Both context fields hold tree nodes, not data objects. An item's group is always its parent
    /// node. The fields are set on focus change, by the popup hit test, and again when the popup
    /// closes.
    /// </summary>
    protected object _ContextGroup;
    protected object _ContextItem;
    protected ITreeCtrl _Tree;
    private string _RootLabel;
    private bool _AddGroup = false;
    private bool _AllowExportToLabCentral = false;
    private bool _AllowOnlyAlphaNumUnderscore = false;
    private bool _SaveEmptySubDirs = false;
    /// <summary>
    /// These image indices are static, and every Construct overwrites them with positions in its
    /// own image collection.
    /// </summary>
    public static int ImageDefaultItem;
    public static int ImageFolderClosed;
    public static int ImageFolderOpen;
    public static int ImageFolderInactive;
    private GroupItem _giSolution;

    /// <summary>
    /// Turns the context node into its GroupItem through the tree. The result is null when no group
    /// is in context or the node carries no GroupItem.
    /// </summary>
    public GroupItem ContextGroupItem { get { if (null != _ContextGroup) return _Tree.GetGroupItem(_ContextGroup); else return null; } }
    public SolutionItem ContextSolutionItem { get { if (null != _ContextItem) return _Tree.GetSolutionItem(_ContextItem); else return null; } }

    /// <summary>
    /// Type of user control which renders a selected item
    /// </summary>
    private Type _EditorType;
    public Type EditorType { set { _EditorType = value; } }

    /// <summary>
    /// User control which renders a selected item used in lieu of a user control in each item
    /// </summary>
    protected DevExpress.XtraEditors.XtraUserControl _Editor;
    public DevExpress.XtraEditors.XtraUserControl Editor { set { _Editor = value; } }
    protected bool IsEditorShared { get { return _Editor != null; } }

    /// <summary>
    /// Event which notifies listeners that this object has been updated
    /// </summary>
    public event FileChangedHandler FileChanged;

    /// <summary>
    /// PGRF files cannot be opened from this view so return a dummy filepath
    /// </summary>
    public string FilePath { get { return ""; } set {} }
    private void FireFileChanged()
    {
      if (null != FileChanged)
        FileChanged(this, null);
    }

    /// <summary>
    /// Determines whether the selected item is read only
    /// </summary>
    private bool _ReadOnly = false;
    /// <summary>
    /// True when the view was built read-only, or when the selected item is a SolutionFile that
    /// reports itself read-only.
    /// </summary>
    public bool ReadOnly { get { if (_ReadOnly) return true; SolutionFile sf = ContextSolutionItem as SolutionFile; return sf != null && sf.ReadOnly; } }

    /// <summary>
    /// Gets and sets a sort of identifier for the currently selected object
    /// In this case an item and its group.  Is used to restore the selection and view position in a
    /// collection after it is closed and reopened.
    /// </summary>
    public KeyValuePair<object, string>? FileID { get { return OnGetFileID(); }  set { OnSetFileID(value); } }

    /// <summary>
    /// A result exists only when both an item and its group are in context. For group "Sub" and
    /// item "A" the pair is (item, "Sub\A"). Otherwise the result is null.
    /// </summary>
    protected virtual KeyValuePair<object, string>? OnGetFileID()
    {
      if (null != _ContextItem)
      {
        SolutionItem si = _Tree.GetSolutionItem(_ContextItem);
        if (null != _ContextGroup)
        {
          string path = _Tree.GetGroupItem(_ContextGroup).Name + '\\' + si.DisplayName;
          return new KeyValuePair<object, string>(si, path);
        }
      }
      return null;
    }

    /// <summary>
    /// See FileID.
    /// Selects the item if it exists
    /// </summary>
    /// <param name="Pair"></param>
    protected virtual void OnSetFileID(KeyValuePair<object, string>? Pair)
    {
      // The selection is restored by finding the stored key object among the collection's items.
      // If the items cannot be enumerated as objects, or the object is no longer there, nothing is
      // selected.
      if (Pair.HasValue && Pair.HasValue)
      {
        IEnumerable<object> Items = _Collection.Items as IEnumerable<object>;
        if (null != Items)
        {
          if (Items.Contains(Pair.Value.Key))
          {
            // Select it
            Item = Pair.Value.Key;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Gets and sets the selected item
    /// </summary>
    public object Item
    {
      get
      {
        // Gives the item on the focused node. When a group node has focus, GetSolutionItem returns
        // null.
        object Node = _Tree.GetSelectedNode();
        return _Tree.GetSolutionItem(Node);
      }
      set
      {
        // Looks through each root's subtree for the node whose Tag is this exact object and
        // focuses the first match. A value that is not a SolutionItem becomes null and matches no
        // item node.
        SolutionItem si = value as SolutionItem;
        foreach (GroupItem gi in _Modules.Values)
        {
          object Node = _Tree.FindSolutionItem(gi.Tag, si);
          if (Node != null)
          {
            _Tree.SelectItem(Node);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Sets the item to find when the editor has been opened and the form is ready to go.  If for example,
    /// the currently selected item is a 900 analytic and you want to select a message, then the message must
    /// be found after the analytic editors has been opened.
    /// </summary>
    public FindItem FindItem
    {
      set
      {
        // The shared editor takes precedence. Otherwise the selected item's own editor is used. If
        // neither implements ISolutionEditor, the request is dropped.
        ISolutionEditor se = null;
        if (null != _Editor)
          se = _Editor as ISolutionEditor;
        else
        {
          SolutionItem si = ContextSolutionItem;
          if (null != si)
            se = si.Editor as ISolutionEditor;
        }
        if (null != se)
          se.FindItem = value;
      }
    }

    /// <summary>
    /// Encapsulates the actual data being used between all of the views
    /// </summary>
    protected IBindingList _BindingList { get { return _Collection.Items as IBindingList; } }

    /// <summary>
    /// Encapsulates the actual data being used between all of the views
    /// </summary>
    protected IBindingListEx _BindingListEx { get { return _Collection.Items as IBindingListEx; } }

    /// <summary>
    /// _Tree and _Collection stay null until Construct runs, so Construct must be called before
    /// this instance is used.
    /// </summary>
    public TreeView()
    {
    }

    /// <summary>
    /// Passes its arguments to Construct and leaves every other option at its default.
    /// </summary>
    public TreeView(ISolutionCollection Collection, Type EditorType, bool bEditorShared, string RootLabel,
      bool HideHidden = false, bool SkipFillList = false, bool AllowRenameItem = true, bool AllowDuplicate = true)
    {
      Construct(Collection, EditorType, bEditorShared, RootLabel, HideHidden, SkipFillList, AllowRenameItem, AllowDuplicate);
    }

    private bool _AllowRenameItem = true;
    private bool _AllowDuplicate = true;
    private bool _AllowCutCopy = true;
    private bool _AllowPaste = true;
    private bool _AllowUndo = true;
    private bool _AllowRenameGroup = true;
    private bool _AllowSpacesInName = true;
    /// <summary>
    /// int.MaxValue means no limit on extension length. The rename check is skipped entirely at
    /// that value.
    /// </summary>
    private int _MaximumExtensionLength = int.MaxValue;
    /// <summary>
    /// A negative value means any number of groups may be added.
    /// </summary>
    private int _MaxGroups = -1;
    private bool _AllowAdd = true;
    private bool _AllowRemove = true;
    private bool _AllowDropOnRoot = true;

    /// <summary>
    /// The order matters. The module flags must be known before FillList runs, the tree must exist
    /// before the list is bound, all permission fields must be set before the first fill, and the
    /// undo manager is attached last.
    /// </summary>
    public void Construct(ISolutionCollection Collection, Type EditorType, bool bEditorShared, string RootLabel,
      bool HideHidden = false, bool SkipFillList = false, bool AllowRenameItem = true, bool AllowDuplicate = true, bool AllowCutCopy = true,
      bool AllowUndo = true, bool AllowDragDrop = true, bool AllowPaste = true, bool AllowRenameGroup = true, bool AllowExportToLabCentral = false,
      bool AllowSpacesInName = true, bool AllowAdd = true, bool AllowRemove = true, bool AllowOnlyAlphaNumUnderscore = false, int MaximumExtensionLength = int.MaxValue,
      int MaxGroups = -1, bool ReadOnly = false, bool? ShowModules = null, bool AllowContextMenu = true, bool AllowDropOnRoot = true)
    {
      _ReadOnly = ReadOnly;

      // Runs only when the solution supports modules. It walks up the collection's type hierarchy
      // and looks for a SolutionFileCollection<> generic definition: a class deriving from
      // SolutionFileCollection<X> matches at that base. Reflection failures are swallowed and
      // leave _IsFileEditor false.
      if (Solution.Modularity)
      {
        try
        {
          Type tMe = Collection.GetType();
          Type tGenericDef = typeof(SolutionFileCollection<>).GetGenericTypeDefinition();
          while (null != tMe)
          {
            try
            {
              if (tMe.IsGenericType || tMe.IsGenericTypeDefinition)
              {
                if (tMe.GetGenericTypeDefinition() == tGenericDef)
                {
                  _IsFileEditor = true;
                  break;
                }
              }
            }
            catch (Exception) { }
            tMe = tMe.BaseType;
          }
        }
        catch (Exception) { }

        // An explicit ShowModules argument wins. Otherwise file-based collections show their
        // modules.
        if (ShowModules.HasValue)
          _ShowModules = ShowModules.Value;  // Testing purposes only
        else
        {
          if (_IsFileEditor)
            _ShowModules = true;
        }

        if (_ShowModules)
        {
          // Reads the optional bool properties AllowAddSubDir and SaveEmptySubDirs by reflection,
          // so collections that lack them keep false. SaveEmptySubDirs is read only when adding
          // subdirectories is allowed.
          Type t = Collection.GetType();
          PropertyInfo pi = t.GetProperty("AllowAddSubDir");
          if (null != pi)
            _AddGroup = (bool)pi.GetValue(Collection);
          if (_AddGroup)
          {
            pi = t.GetProperty("SaveEmptySubDirs");
            if (null != pi)
              _SaveEmptySubDirs = (bool)pi.GetValue(Collection);
          }
        }
      }

      InitializeComponent();

      // Set up icon list
      ImageCollection images = this.imageCollection1;
      // The default item image is the last image loaded by the designer, and the three folder
      // images are appended after it. With one designer image this gives default 0, closed 1, open
      // 2 and inactive 3.
      ImageDefaultItem = images.Images.Count - 1;
      ImageFolderClosed = images.Images.Count; images.AddImage(Resources.folder_closed);
      ImageFolderOpen = images.Images.Count; images.AddImage(Resources.folder_open);
      ImageFolderInactive = images.Images.Count; images.AddImage(Resources.folder_inactive);

      TreeList tl = new TreeList();
      tl.SelectImageList = images;
      tl.AfterExpand += new NodeEventHandler(TreeList_AfterExpand);
      tl.AfterCollapse += new NodeEventHandler(TreeList_AfterCollapse);
      tl.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(this.TreeList1_CustomColumnDisplayText);
      tl.FocusedNodeChanged += new FocusedNodeChangedEventHandler(TreeList_FocusedNodeChanged);
      // The drag handlers are added only when drag and drop is allowed. TreeListTree enables its
      // drag modes under the same flag.
      if (AllowDragDrop)
      {
        tl.BeforeDragNode += new BeforeDragNodeEventHandler(TreeList_BeforeDragNode);
        tl.DragOver += new DragEventHandler(TreeList_DragOver);
        tl.BeforeDropNode += new BeforeDropNodeEventHandler(TreeList_BeforeDropNode);
      }

      this.splitContainerControl1.Panel1.Controls.Add(tl);

      _Tree = new TreeListTree(tl, RootLabel, AllowDragDrop);
      // Detaching the control saves the expansion state. Destroying the handle saves the splitter
      // width and undoes the subscriptions made here.
      this.ParentChanged += new EventHandler(TreeView_ParentChanged);
      this.HandleDestroyed += new EventHandler(TreeView_HandleDestroyed);

      _Collection = Collection;
      _HideHidden = HideHidden;
      // These subscriptions keep the tree in step with the collection. TreeView_HandleDestroyed
      // removes them again.
      if (null != _BindingList)
        _BindingList.ListChanged += new ListChangedEventHandler(Collection_ListChanged);
      if (null != _BindingListEx)
        _BindingListEx.BeforeRemove += new EventHandler<ListChangedEventArgs>(Collection_BeforeRemove);

      _EditorType = EditorType;
      // The shared editor is created once from the editor type. If that type is not an
      // XtraUserControl the cast gives null, and the view then behaves as if the editor were not
      // shared.
      if (bEditorShared)
        _Editor = Activator.CreateInstance(_EditorType) as DevExpress.XtraEditors.XtraUserControl;
      _RootLabel = RootLabel;
      _AllowRenameItem = AllowRenameItem;
      _AllowDuplicate = AllowDuplicate;
      _AllowCutCopy = AllowCutCopy;
      _AllowPaste = AllowPaste;
      _AllowUndo = AllowUndo;
      _AllowRenameGroup = AllowRenameGroup;
      _AllowAdd = AllowAdd;
      _AllowRemove = AllowRemove;
      _AllowDropOnRoot = AllowDropOnRoot;

      // The export command is enabled only when the caller asks for it and a server name is
      // configured.
      if (AllowExportToLabCentral && !string.IsNullOrEmpty(iCentralAPI.GetServerName()))
        _AllowExportToLabCentral = AllowExportToLabCentral;

      _AllowSpacesInName = AllowSpacesInName;
      _AllowOnlyAlphaNumUnderscore = AllowOnlyAlphaNumUnderscore;
      _MaximumExtensionLength = MaximumExtensionLength;

      _MaxGroups = MaxGroups;

      // With SkipFillList, the tree stays empty until a derived class calls FillList itself.
      if (!SkipFillList)
        FillList();

      // Without the context menu, the popup handlers never run, so the context fields change only
      // through focus changes.
      if (!ReadOnly && AllowContextMenu)
      {
        this.popupMenu1.BeforePopup += new CancelEventHandler(PopupMenu1_BeforePopup);
        this.popupMenu1.CloseUp += new EventHandler(PopupMenu1_CloseUp);
        barManager1.SetPopupContextMenu(tl, popupMenu1);
      }

      // A stored width of -1 or less means no width was saved. Otherwise the control is made 100
      // pixels wider than the tree part. For example, a saved 250 gives Width 350 and
      // SplitterPosition 250.
      int SavedTreeWidth = Settings.Read(Settings.GetCollectionWidthName(_Collection), -1);
      if (SavedTreeWidth > 0)
      {
        this.Width = SavedTreeWidth + 100;
        splitContainerControl1.SplitterPosition = SavedTreeWidth;
      }

      Solution.CurrentCollection = Collection;  // Supports cross collection find
      // Attaching here means undo events are replayed onto this tree even before the first edit is
      // made in this view.
      CreateUndoManager();  // 2016-12-16 Moved here to make module editors undo able.
    }

    /// <summary>
    /// Runs on every parent change, but only detaching does any work. An empty settings string is
    /// not stored, so a value saved earlier for this collection survives.
    /// </summary>
    private void TreeView_ParentChanged(object sender, EventArgs e)
    {
      if (null != Parent)
        return;
      // Closed
      string TreeSettings = "";
      _Tree.ReadWriteSettings(false, ref TreeSettings);
      if (!string.IsNullOrEmpty(TreeSettings))  // Goes back to MainForm::CleanupTreeSettings
        _TreeSettings[_Collection] = TreeSettings;
    }

    /// <summary>
    /// For the focused row, clears the background, draws the default contents and marks the event
    /// handled, so the built-in focused-row colour is not painted.
    /// </summary>
    private void TreeList_CustomDrawRow(object sender, CustomDrawRowEventArgs e)
    {
      if (e.Info.IsFocused)
      {
        e.Appearance.BackColor = Color.Transparent;            // Eliminates the default focused row color
        e.DefaultDraw();
        e.Handled = true;
      }
    }

    /// <summary>
    /// The highlight is only as wide as the text plus a 4-pixel pad on each side. Text 60 pixels
    /// wide gets a 68-pixel rectangle, and the text is drawn from X+4 in a 64-pixel box. Only the
    /// focused node is custom drawn.
    /// </summary>
    private void TreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      TreeList tree = sender as TreeList;
      if (e.Node != tree.FocusedNode)
        return;

      Rectangle rect;
      SizeF size = e.Cache.CalcTextSize(e.CellText, e.Appearance.Font);
      int Pad = 4;
      int Width = (int)size.Width + 2 * Pad;

      rect = new Rectangle(e.Bounds.X, e.Bounds.Y, Width, e.Bounds.Height);
      e.Cache.FillRectangle(ThemeSelectionColor, rect);                      // Use theme column color instead
      if (e.Focused)
        e.Cache.DrawFocusRectangle(rect, Color.Black, Color.Transparent);   // Use theme column border color

      // The text (must be last because it clips the outline)
      rect = new Rectangle(e.Bounds.X + Pad, e.Bounds.Y, Width - Pad, e.Bounds.Height);
      e.Cache.DrawString(e.CellText, e.Appearance.Font, e.Appearance.ForeColor, rect, e.Appearance.GetStringFormat());

      // A maze of twisty passages, all alike.  If this is not set then odd things happen such as
      // drawn layers get erased by the later operation in DevExpress::XtraTreeList::ViewInfo::CellInfo::ViewDraw
      e.Handled = true;
    }

    /// <summary>
    /// Collapsing swaps the folder icon back to closed, or inactive.
    /// </summary>
    private void TreeList_AfterCollapse(object sender, NodeEventArgs e)
    {
      UpdateNodeImages(e.Node);
    }

    /// <summary>
    /// Expanding swaps the folder icon to open, or inactive.
    /// </summary>
    private void TreeList_AfterExpand(object sender, NodeEventArgs e)
    {
      UpdateNodeImages(e.Node);
    }

    /// <summary>
    /// Inactive groups always keep the inactive icon. Otherwise the icon follows the expanded
    /// state. A node without a GroupItem counts as active.
    /// </summary>
    protected void UpdateNodeImages(TreeListNode node)
    {
      if (null == node)
        return;
      GroupItem gi = node.Tag as GroupItem;
      if (node.Expanded)
      {
        if (null != gi && gi.Active == false)
          node.SelectImageIndex = node.ImageIndex = ImageFolderInactive;
        else
          node.SelectImageIndex = node.ImageIndex = ImageFolderOpen;
      }
      else
      {
        if (null != gi && gi.Active == false)
          node.SelectImageIndex = node.ImageIndex = ImageFolderInactive;
        else
          node.SelectImageIndex = node.ImageIndex = ImageFolderClosed;
      }
    }

    /// <summary>
    /// Item nodes show DisplayNameDecorated in place of their stored value, so dirty marks appear
    /// without relabelling. Group nodes keep their stored name.
    /// </summary>
    private void TreeList1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
      if (e.Node == null)
        return;
      SolutionItem si = e.Node.Tag as SolutionItem;
      if (si == null)
        return;
      e.DisplayText = si.DisplayNameDecorated;
    }

    /// <summary>
    /// The built-in drop is always cancelled. The move is recorded through MoveItem, which changes
    /// the collection and adds undo, and then the node is reparented. Dropping onto an item targets
    /// that item's parent group. Source and target modules are found by walking up, so a move
    /// between modules also updates each module's file list.
    /// </summary>
    private void TreeList_BeforeDropNode(object sender, BeforeDropNodeEventArgs e)
    {
      e.Cancel = true;
      SolutionItem si = e.SourceNode.Tag as SolutionItem;

      GroupItem gi = e.DestinationNode.Tag as GroupItem;
      if (null == gi && null != e.DestinationNode.ParentNode)
        gi = e.DestinationNode.ParentNode.Tag as GroupItem;

      if (null == si || null == gi)
        return;

      Module OldModule = GetGroupModule(e.SourceNode);
      Module NewModule = GetGroupModule(e.DestinationNode);

      MoveItem(OldModule, NewModule, si, gi.SubDir, true);
      _Tree.MoveItem(e.SourceNode, gi);
    }

    /// <summary>
    /// Refuses the drop when there is no target group, or when the target group is the node's
    /// current parent, which would move nothing. When drops on the root are disallowed, it also
    /// refuses the root group, identified by its empty SubDir.
    /// </summary>
    private void TreeList_DragOver(object sender, DragEventArgs e)
    {
      TreeList tl = sender as TreeList;
      DXDragEventArgs args = e.GetDXDragEventArgs(tl);
      if (null == args || null == args.TargetNode)
      {
        e.Effect = DragDropEffects.None;
        return;
      }

      GroupItem gi = args.TargetNode.Tag as GroupItem;
      if (null == gi && null != args.TargetNode.ParentNode)
        gi = args.TargetNode.ParentNode.Tag as GroupItem;

      bool bAllow = true;
      if (null == gi || gi.Tag == args.Node.ParentNode)
        bAllow = false;
      if (!_AllowDropOnRoot && null != gi && string.IsNullOrEmpty(gi.SubDir))
        bAllow = false;
      if (!bAllow)
        e.Effect = DragDropEffects.None;
    }

    /// <summary>
    /// Group nodes have no SolutionItem tag, so only writable items can be dragged.
    /// </summary>
    private void TreeList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
    {
      SolutionItem si = e.Node.Tag as SolutionItem;
      if (null == si || si.ReadOnly)
        e.CanDrag = false;
    }

    /// <summary>
    /// Acts only for layouts and toolbars. In both cases the form, or the toolbar's panel, is
    /// closed and disposed before the editor, and then a collection is forced. A layout returns
    /// early, so the toolbar steps never run for it. Other collections keep their cached editors.
    /// </summary>
    private void CloseEditor(SolutionItem si)
    {
      if (_Collection == Solution.Layouts)
      {
        Layout Layout = si as Layout;
        if (null != Layout)
        {
          LayoutEditor LayoutEditor = si.Editor as LayoutEditor;
          LayoutForm Form = Layout.Form;
          Layout.Form = null;
          Form.Close();
          Form.Dispose();
          si.Editor = null;
          LayoutEditor.Dispose();
          GC.Collect();  // Edit form has to be closed first
          return;  // The rest of this is for toolbars
        }
      }
      else if (_Collection == Solution.Toolbars)
      {
        Toolbar Toolbar = si as Toolbar;
        if (null != Toolbar)
        {
          ToolbarEditor ToolbarEditor = si.Editor as ToolbarEditor;
          System.Windows.Forms.UserControl p = Toolbar.Panel;
          LayoutForm Form = Toolbar.Form;
          if (null != Form)
          {
            Toolbar.Form = null;
            Form.Close();
            Form.Dispose();
          }
          else if (null != p)
          {
            Toolbar.Panel = null;
            p.Dispose();
          }
          si.Editor = null;
          ToolbarEditor.Dispose();
          GC.Collect();  // Edit form has to be closed first
        }
      }
    }

    /// <summary>
    /// An item node sets the item and its parent group. A group node sets only the group. A node
    /// carrying neither, such as the Modules container whose Tag is null, clears both. The old
    /// item's editor is closed only when the item is not dirty, so unsaved edits keep their editor.
    /// </summary>
    private void TreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
      SolutionItem si = e.Node?.Tag as SolutionItem;
      if (null == si)
      {
        _ContextItem = null;
        GroupItem gi = e.Node?.Tag as GroupItem;
        if (null == gi)
          _ContextGroup = null;
        else
          _ContextGroup = e.Node;
      }
      else
      {
        _ContextItem = e.Node;
        _ContextGroup = e.Node.ParentNode;
      }

      ShowItem();

      SolutionItem OldItem = e.OldNode?.Tag as SolutionItem;
      if (null != OldItem && !OldItem.IsDirty)  // Closes layout and toolbar editors if they are not dirty
        CloseEditor(OldItem);
    }

    /// <summary>
    /// The PGRF editor needs to remove a sample for Solution::RemovedSamples but can get this automatically
    /// if it handles Collection_BeforeRemove for it.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Collection_BeforeRemove(object sender, ListChangedEventArgs e)
    {
      // Raised before the removal, while the item is still at NewIndex, so it can still be read
      // from the list. Every node showing it is removed from every root.
      if (e.ListChangedType == ListChangedType.ItemDeleted)
      {
        SolutionItem si = _BindingList[e.NewIndex] as SolutionItem;
        foreach (GroupItem gi in _Modules.Values)
        {
          object Node = _Tree.FindSolutionItem(gi.Tag, si);
          if (Node != null)
            _Tree.RemoveItem(Node);
        }
      }
    }

    private void Collection_ListChanged(object sender, ListChangedEventArgs e)
    {
      HandleCollectionListChanged(sender, e);
    }

    /// <summary>
    /// Can be overridden by child classes to handle specific list change types
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected virtual void HandleCollectionListChanged(object sender, ListChangedEventArgs e)
    {
      // An added SolutionFile goes under each module that lists its relative path, compared
      // case-insensitively, in the group for that module and SubDir. For example, "Sub\a.txt"
      // listed in module M goes under key (M, "Sub"). If no module group takes it, the non-module
      // group for its SubDir is used. If that group is missing too, the item is not shown.
      if (e.ListChangedType == ListChangedType.ItemAdded)
      {
        SolutionItem si = _BindingList[e.NewIndex] as SolutionItem;
        SolutionFile sf = si as SolutionFile;

        bool Handled = false;
        GroupItem gi = null;
        GroupKey key;
        key.SubDir = si.SubDir;

        if (null != sf && _ShowModules)
        {
          foreach (GroupItem gm in _Modules.Values)
          {
            if (null != gm.Module)
            {
              if (gm.Module.Files.FindIndex(x => string.Compare(sf.RelativeFilePath, x, true) == 0) >= 0)
              {
                key.Module = gm.Module;
                if (_Groups.TryGetValue(key, out gi) && null != gi)
                {
                  AddSolutionItem(sf, gi);
                  Handled = true;
                }
              }
            }
          }
        }

        if (!Handled)
        {
          key.Module = null;
          if (_Groups.TryGetValue(key, out gi) && null != gi)
            AddSolutionItem(si, gi);
        }

        // Only the group found last is re-sorted. The new node was appended at its end.
        if (null != gi)
        {
          TreeListNode tln = gi.Tag as TreeListNode;
          _Tree.Sort(tln, false);  // Sort by display name, excluding asterisk mark for after save
        }
      }
      else if (e.ListChangedType == ListChangedType.ItemChanged)
      {
        // An item change can flip its dirty mark, so the whole tree is repainted.
        _Tree.Invalidate(null);  // redraw all of the dirty marks
      }
    }

    /// <summary>
    /// Once the menu closes, the context is rebuilt from the real focus. A right-click on empty
    /// space therefore does not leave stale context behind.
    /// </summary>
    private void PopupMenu1_CloseUp(object sender, EventArgs e)
    {
      _ContextItem = null;
      object Node = _Tree.GetSelectedNode();
      SolutionItem si = _Tree.GetSolutionItem(Node);
      if (null != si)
        _ContextItem = Node;
      _ContextGroup = _Tree.GetSelectedGroup();
      EnableMenuItems(false);
    }

    /// <summary>
    /// Select the item and its group then show the popup menu
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
    {
      // The context comes from the node under the mouse. CalcHitInfo also focuses that node. The
      // menu is suppressed over empty space, where there is no group, and on read-only items.
      _ContextGroup = null;
      _ContextItem = null;
      Point pt = Cursor.Position;
      _Tree.CalcHitInfo(pt, ref _ContextItem, ref _ContextGroup);
      EnableMenuItems(false);

      SolutionItem si = ContextSolutionItem;
      if (null == ContextGroupItem || (null != si && si.ReadOnly))
        e.Cancel = true;
    }

    /// <summary>
    /// Saves the splitter width, then unsubscribes from the undo manager, the list, BeforeRemove
    /// and each item's PropertyChanged. A shared editor stays in the panel. Per-item editors are
    /// removed from it.
    /// </summary>
    private void TreeView_HandleDestroyed(object sender, EventArgs e)
    {
      Settings.Save(Settings.GetCollectionWidthName(_Collection), splitContainerControl1.SplitterPosition);

      if (_UndoManager != null)
      {
        _UndoManager.UndoCalled -= new UndoCalledEventHandler(UndoManager_UndoCalled);
      }

      IBindingList bl = _BindingList;
      if (null != bl)
        bl.ListChanged -= new ListChangedEventHandler(Collection_ListChanged);

      if (null != _BindingListEx)
        _BindingListEx.BeforeRemove -= new EventHandler<ListChangedEventArgs>(Collection_BeforeRemove);

      foreach (object o in bl)
      {
        INotifyPropertyChanged pc = o as INotifyPropertyChanged;
        if (null != pc)
          pc.PropertyChanged -= new PropertyChangedEventHandler(Item_PropertyChanged);
      }

      if (!IsEditorShared)
        this.splitContainerControl1.Panel2.Controls.Clear();
    }

    /// <summary>
    /// A derived view returns true to take over an undo step completely, which skips the base tree
    /// updates below.
    /// </summary>
    public virtual bool UndoCalled(bool Undo, IUndoItem Item)  // Returns true if derived cls handled it
    {
      return false;
    }

    /// <summary>
    /// Undo items come from the collection's manager. Each kind found is replayed onto the tree,
    /// and Undo swaps the old and new sides.
    /// </summary>
    private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
    {
      if (UndoCalled(Undo, Item))
        return;

      // Undoing a rename relabels the group from NewName back to OldName. Redo does the reverse.
      UndoRenameGroup grp = Item as UndoRenameGroup;
      if (null != grp)
      {
        string sOldName = Undo ? grp.NewName : grp.OldName;
        string sNewName = Undo ? grp.OldName : grp.NewName;
        RenameGroupUpdateUI(grp.Module, sOldName, sNewName);
      }

      UndoMoveItem umi = Item as UndoMoveItem;
      // Only moves recorded with UpdateTree are replayed here. RenameGroup records its moves with
      // false, because re-keying the group already covers them. Undoing a move from A to B removes
      // the node under B and adds one under A, unless one is already there.
      if (null != umi && umi.UpdateTree)
      {
        // Undoing a new group add will delete the group and all of the contents.
        Module OldModule = Undo ? umi.OldModule : umi.NewModule;
        Module NewModule = Undo ? umi.NewModule : umi.OldModule;
        string OldSubDir = Undo ? umi.OldValue.ToString() : umi.NewValue.ToString();
        string NewSubDir = Undo ? umi.NewValue.ToString() : umi.OldValue.ToString();
        SolutionItem si = umi.Object as SolutionItem;
        GroupKey key;

        key.Module = NewModule;
        key.SubDir = NewSubDir;
        GroupItem gi;
        object Node;
        if (_Groups.TryGetValue(key, out gi) && null != gi)
        {
          Node = _Tree.FindSolutionItem(gi.Tag, si);
          if (null != Node)
            _Tree.RemoveItem(Node);
        }

        key.Module = OldModule;
        key.SubDir = OldSubDir;
        if (_Groups.TryGetValue(key, out gi) && null != gi)
        {
          Node = _Tree.FindSolutionItem(gi.Tag, si);
          if (null == Node)
            AddSolutionItem(si, gi);
        }
      }

      UndoAddRemoveSubDir ards = Item as UndoAddRemoveSubDir;
      if (null != ards)
      {
        // Undoing a removal, or redoing an add, recreates the group. Otherwise the group is looked
        // up and removed, and RemoveGroupHelper ignores a missing one.
        if ((!Undo && ards.Adding) || (Undo && !ards.Adding))
          AddGroupHelper(ards.Module, ards.SubDir);
        else
        {
          GroupItem gi = null;
          GroupKey key;
          key.Module = ards.Module;
          key.SubDir = ards.SubDir;
          _Groups.TryGetValue(key, out gi);
          RemoveGroupHelper(gi);
        }
      }
    }

    /// <summary>
    /// Called by ShowItem to retrieve a type given the selected item
    /// </summary>
    /// <param name="si"></param>
    /// <returns></returns>
    protected virtual Type GetEditorType(SolutionItem si)
    {
      return null;
    }

    /// <summary>
    /// Perform editor initialization.  ShowItem calls this every time a new object is selected.
    /// </summary>
    /// <param name="Editor"></param>
    protected virtual void InitEditor(DevExpress.XtraEditors.XtraUserControl Editor)
    {
    }

    /// <summary>
    /// Called by ShowItem to get the selected object to pass to the editor
    /// </summary>
    /// <returns></returns>
    protected virtual DevExpress.XtraEditors.XtraUserControl GetCreateEditor()
    {
      // The shared editor comes first. Next comes the editor cached on the item. Only then is a
      // new one created, from the configured type or from GetEditorType, and cached on the item.
      // InitEditor and the Item assignment run on every selection. The result is null when no item
      // is selected, for example when a group is.
      object Item = ContextSolutionItem;
      DevExpress.XtraEditors.XtraUserControl Editor = null;
      if (null != Item)
      {
        SolutionItem si = Item as SolutionItem;
        if (null != _Editor)
          Editor = _Editor;
        else if (null != si)
        {
          Editor = si.Editor as DevExpress.XtraEditors.XtraUserControl;
          if (null == Editor)
          {
            Type EditorType;
            if (null == _EditorType)
              EditorType = GetEditorType(si);
            else
              EditorType = _EditorType;
            Editor = Activator.CreateInstance(EditorType) as DevExpress.XtraEditors.XtraUserControl;
          }
          si.Editor = Editor;
        }

        InitEditor(Editor);

        ISolutionEditor se = Editor as ISolutionEditor;
        if (null != se)
          se.Item = Item;
      }
      return Editor;
    }

    /// <summary>
    /// Called when a new Item is selected in the treeview
    /// </summary>
    private void ShowItem()
    {
      // There is a long delay when this editor is created
      if (_Collection == Solution.Layouts || _Collection == Solution.Toolbars || _Collection == Solution.Schedules)
        MainForm.LoadWaitBegin();

      // If the editor exposes a SetItemComplete event, the tree is disabled and FinishShowItem is
      // attached to that event, so the view finishes only when the editor says its load is done.
      // Otherwise it finishes at once. The wait indicator started for slow collections is ended in
      // FinishShowItem.
      DevExpress.XtraEditors.XtraUserControl Editor = GetCreateEditor();
      _ShowItemEditor = Editor;
      ShowEditor(Editor);

      EventInfo ei = null;
      if (null != Editor)
        ei = Editor.GetType().GetEvent(SET_ITEM_COMPLETE);
      if (null != ei)
      {
        _Tree.Control.Enabled = false;  // Prevent the nodes from being selected, etc during a potentially long load
        // The delegate is built once, by method name, and reused. The same instance can then be
        // detached in FinishShowItem.
        if (null == _FinishShowItemDelegate)
          _FinishShowItemDelegate = Delegate.CreateDelegate(typeof(System.Action), this, "FinishShowItem");
        ei.AddEventHandler(Editor, _FinishShowItemDelegate);
      }
      else
        FinishShowItem();
    }

    Delegate _FinishShowItemDelegate = null;
    DevExpress.XtraEditors.XtraUserControl _ShowItemEditor = null;
    private const string SET_ITEM_COMPLETE = "SetItemComplete";

    /// <summary>
    /// When the editor raises its completion event on another thread, the call is posted back to
    /// the UI thread. The tree is re-enabled, and the handler detached, only for editors that have
    /// the event.
    /// </summary>
    private void FinishShowItem()
    {
      if (InvokeRequired)
      {
        this.BeginInvoke(_FinishShowItemDelegate);
        return;
      }

      EventInfo ei = null;
      if (null != _ShowItemEditor)
        ei = _ShowItemEditor.GetType().GetEvent(SET_ITEM_COMPLETE);
      if (null != ei)
      {
        _Tree.Control.Enabled = true;
        ei.RemoveEventHandler(_ShowItemEditor, _FinishShowItemDelegate);
      }
      
      EnableMenuItems();
      MainForm.LoadWaitEnd();
      FireFileChanged();
    }

    /// <summary>
    /// A derived class can take over the Add command by returning true from HandleCommand.
    /// </summary>
    private void btnAdd_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (HandleCommand("Add"))
        return;  // Derived class handles this command
      AddItem(null);
    }

    /// <summary>
    /// Walks up from the node to the first group that has a module. Nodes under the system root
    /// find none and return null.
    /// </summary>
    protected Module GetGroupModule(TreeListNode Node)
    {
      while (null != Node)
      {
        GroupItem gi = Node.Tag as GroupItem;
        if (null != gi && null != gi.Module)
          return gi.Module;
        Node = Node.ParentNode;
      }
      return null;
    }

    /// <summary>
    /// Add a new item to the associated ISolutionCollection
    /// </summary>
    /// <param name="o">Optional object that could be a suitable starting point for a new ISolutionCollection item</param>
    public virtual void AddItem(object o)
    {
      // Requires a context group. In a module group, o is wrapped in AddRemoveItemModule so the
      // collection can register the new item with that module, and an already wrapped argument is
      // passed through unchanged. After AddNew, ListChanged has normally placed the node already,
      // so it is focused and scrolled into view.
      GroupItem gi = ContextGroupItem;
      if (null != gi)
      {
        AddRemoveItemModule mod = null;
        Module Module = null;
        if (_ShowModules)
        {
          mod = o as AddRemoveItemModule;
          if (null == mod)
          {
            Module = GetGroupModule(gi.Tag as TreeListNode);
            if (null != Module)
            {
              mod = new AddRemoveItemModule();
              mod.Item = o;
              mod.Module = Module;
            }
          }
        }

        object Item = _Collection.AddNew(gi.SubDir, mod != null ? (object)mod : (object)o);
        if (null != Item)
        {
          AddUndo(new UndoAddRemove(_Collection, true, Item, Module));

          SolutionItem si = Item as SolutionItem;
          if (null != si)
          {
            object Node = _Tree.FindSolutionItem(gi.Tag, si);
            if (null != Node)
              _Tree.EnsureVisible(Node);
          }
        }
      }
    }

    /// <summary>
    /// Removes the group node with all its children and drops its key. The module is found again by
    /// walking up from the node.
    /// </summary>
    private void RemoveGroupHelper(GroupItem gi)
    {
      if (null == gi)
        return;
      _Tree.RemoveItem(gi.Tag);
      GroupKey key;
      key.Module = GetGroupModule(gi.Tag as TreeListNode);
      key.SubDir = gi.SubDir;
      _Groups.Remove(key);
    }

    /// <summary>
    /// With only a group in context, the group is removed. EnableMenuItems allows this only when
    /// the group has no children. The collection drops the subdirectory, and undo is recorded only
    /// when empty subdirectories are saved. For the VCLScripts collection, an active group also
    /// leaves the allowed folder list.
    /// </summary>
    private void btnRemove_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_ContextItem == null && _ContextGroup != null)
      {
        // Group removal only works if the group is empty.
        GroupItem gi = ContextGroupItem;
        if (null == gi)
          return;
        RemoveGroupHelper(gi);
        ISolutionCollection2 sc2 = _Collection as ISolutionCollection2;
        if (null != sc2)
        {
          sc2.RemoveSubDir(gi.Module, gi.SubDir);
          if (_SaveEmptySubDirs)
            AddUndo(new UndoAddRemoveSubDir(false, sc2, gi.SubDir, gi.Module));
          if (_Collection == Solution.VCLScripts && gi.Active)
            Solution.VCLScripts.RemoveAllowedSubDir(gi.Name);
        }
        return;
      }
      RemoveItem(ContextSolutionItem);
    }
    
    /// <summary>
    /// Re-keys the group from its old SubDir to the new one and relabels the node with the last
    /// path segment. For example, key (M, "A\B") becomes (M, "A\C") with the label "C". A missing
    /// old key does nothing.
    /// </summary>
    private void RenameGroupUpdateUI(Module Module, string OldName, string NewName)
    {
      GroupItem gi = null;
      GroupKey key;
      key.Module = Module;
      key.SubDir = OldName;
      _Groups.TryGetValue(key, out gi);
      if (null != gi)
      {
        _Tree.SetGroupName(gi, NewName);
        gi.SubDir = NewName;
        if (_Groups.Keys.Contains(key))
          _Groups.Remove(key);
        key.SubDir = NewName;
        _Groups.Add(key, gi);
      }
    }
    /// <summary>
    /// One undo batch covers the whole rename. Each item whose SubDir matches the old name
    /// case-insensitively, and which sits under this group node, gets a new SubDir without moving
    /// its node. The rename undo item is applied and then recorded, the batch is closed, and the UI
    /// is re-keyed last.
    /// </summary>
    private void RenameGroup(GroupItem Group, string NewName)
    {
      IList list = _Collection.Items as IList;
      if (null == list)
        return;

      Module Module = GetGroupModule(Group.Tag as TreeListNode);
      string OldName = Group.SubDir;

      BatchUndo(true, true);  // Lets undo update groups
      // Update each item in the group
      foreach (object o in list)
      {
        SolutionItem si = o as SolutionItem;
        if (null != si && string.Compare(si.SubDir, OldName, true) == 0 && null != _Tree.FindSolutionItem(Group.Tag, si))
        {
          MoveItem(Module, Module, si, NewName, false);
        }
      }
      UndoRenameGroup undorename = new UndoRenameGroup(this._Collection as ISolutionCollection2, OldName, NewName, Module);
      undorename.UndoRedo(false);
      AddUndo(undorename);
      BatchUndo(false);  // Close undo batch before updating dirty marks to save states

      // Update the group
      RenameGroupUpdateUI(Module, OldName, NewName);
    }

    /// <summary>
    /// Move an item from one module to another or from one group to another within the same module.
    /// The undo object reverses the effect.
    /// </summary>
    /// <param name="OldModule"></param>
    /// <param name="NewModule"></param>
    /// <param name="si"></param>
    /// <param name="NewSubDir"></param>
    /// <param name="UpdateTree"></param>
    private void MoveItem(Module OldModule, Module NewModule, SolutionItem si, string NewSubDir, bool UpdateTree)
    {
      // The undo item captures the current SubDir as the old value, so it must be created before
      // anything changes. UndoRedo(false) then performs the move itself, in the redo direction.
      IUndoItem undoitem = new UndoMoveItem(si, NewSubDir, UpdateTree, OldModule, NewModule);
      AddUndo(undoitem);
      undoitem.UndoRedo(false);
      si.IsDirty = true;
      _Collection.IsDirty = true;
    }

    private void btnRename_ItemClick(object sender, ItemClickEventArgs e)
    {
      // File-based collections make the dialog reject characters that are invalid in file names.
      DlgText dlg = new DlgText(Resources.RENAME_TITLE, Resources.RENAME_DESCRIPTION, "");
      dlg.CheckInvalidFileNameChars = (_IsFileEditor);

      SolutionItem si;
      if (_ContextItem != null)
      {
        si = ContextSolutionItem;
        dlg.Value = si.Name;
      }
      else if (_ContextGroup != null)
      {
        dlg.Value = _Tree.GetGroupName(_ContextGroup);
      }

      string OldValue = dlg.Value;

      if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog())
        return;

      string NewValue = dlg.Value.Trim();

      // For ControlGroupEditor views, renaming a group to "CFG" is refused in any letter case.
      if (_EditorType?.Name == "ControlGroupEditor" && _ContextItem == null)
      {
        if (string.Compare(NewValue, "CFG", true) == 0)
        {
          Solution.MsgBox(string.Format(Resources.PIDGROUP_NAME_NOT_ALLOWED, NewValue));
          return;
        }
      }

      Module Module = GetGroupModule(_ContextGroup as TreeListNode);
      // The names are compared case-insensitively, so a rename that only changes letter case does
      // nothing.
      if (string.Compare(OldValue, NewValue, true) == 0)
        return;

      if (_ContextItem == null && _ContextGroup != null)
      {
        // The new name must be a single valid level. It replaces only the last path segment:
        // renaming "A\B" to "C" gives "A\C", and a top-level "B" gives "C". The full path must not
        // already be a group in this module.
        if (!CheckGroupName(Module, ref NewValue))
          return;
        // Rename group
        GroupItem gi = ContextGroupItem;
        if (null != gi)
        {
          NewValue = Path.Combine(Path.GetDirectoryName(gi.SubDir), NewValue);
          if (!CheckGroupPath(Module, NewValue))
            return;
          if (_Collection == Solution.VCLScripts && gi.Active)
            Solution.VCLScripts.RenameAllowedSubDir(gi.SubDir, NewValue);
          RenameGroup(gi, NewValue);
        }
        return;
      }

      // Check for spaces and illegal characters and long extensions before WB crashes
      string ErrorMessage = ValidateName(NewValue);
      if (!string.IsNullOrEmpty(ErrorMessage))
      {
        MsgBox.Show(ErrorMessage);
        return;
      }

      if (_MaximumExtensionLength < int.MaxValue)
      {
        string ext = Path.GetExtension(NewValue);
        if (ext.Length - 1 > _MaximumExtensionLength)
        {
          MsgBox.Show(string.Format(Resources.ERR_RENAME_MAXIMUM_EXTENSION_LENGTH, _MaximumExtensionLength));
          return;
        }
      }

      si = ContextSolutionItem;
      // The collection checks the target path in the item's own SubDir. Any non-null result blocks
      // the rename: an Exception's message is shown, and otherwise a name-in-use or external-file
      // message.
      string path = Path.Combine(si.SubDir, NewValue);
      object Item = _Collection.FindItem(path, FindItemReason.Rename);
      if (null != Item)
      {
        if (Item is Exception)
        {
          MsgBox.Show((Item as Exception).Message);
        }
        else
        {
          SolutionFile sf = Item as SolutionFile;
          MsgBox.Show(string.Format((null != sf && sf.IsExternal) ? Resources.ERR_RENAME_NAME_EXTERNAL : Resources.ERR_RENAME_NAME_IN_USE, NewValue));
        }
        return;
      }

      // The module's file list holds relative paths, as HandleCollectionListChanged shows, so the
      // entry is taken out under the old name before the change and put back under the new one
      // afterwards.
      string OldName = si.Name;

      // remove from old group
      if (null != Module)
        Module.UpdateFiles(false, si);

      // Below this point, the rename is legit
      si.Name = NewValue;
      si.IsDirty = true;
      _Tree.SetItemName(_ContextItem, NewValue);
      FireFileChanged();
      AddUndo(new UndoPropertyChangeModule(si, "Name", OldName, NewValue, Module));
      // needs to call this after the AddUndo so that UpdateFiles can set the Module.IsDirty flag if necessary
      // Update the module, if any
      if (null != Module)
        Module.UpdateFiles(true, si);

      ItemRenamed(si, OldName);
    }

    /// <summary>
    /// Brackets the base property change with module file list updates in both directions: out of
    /// the module before the change, back in after it.
    /// </summary>
    public class UndoPropertyChangeModule : UndoPropertyChange
    {
        public Module Module;
        public UndoPropertyChangeModule(object Object, string PropertyName, object OldValue, object NewValue, Module Module) :
            base(Object, PropertyName, OldValue, NewValue, null)
        {
            this.Module = Module;
        }
        public override bool UndoRedo(bool Undo)
        {
            SolutionItem si = base.Object as SolutionItem;
            if (null != Module)
            {
                // remove from old group
                Module.UpdateFiles(false, si);
            }
            base.UndoRedo(Undo);
            if (null != Module)
            {
                // add to new group
                Module.UpdateFiles(true, si);
            }
            return true;
        }

    }
    /// <summary>
    /// Records a SubDir change together with the source and target modules. The old SubDir is read
    /// at construction.
    /// </summary>
    public class UndoMoveItem : UndoPropertyChange
    {
      public bool UpdateTree;
      public Module OldModule;
      public Module NewModule;
      public UndoMoveItem(SolutionItem si, string NewSubDir, bool UpdateTree, Module OldModule, Module NewModule) : 
        base(si, "SubDir", si.SubDir, NewSubDir, null)
      {
        this.UpdateTree = UpdateTree;
        this.OldModule = OldModule;
        this.NewModule = NewModule;
      }

      public override bool UndoRedo(bool Undo)
      {
        SolutionItem si = base.Object as SolutionItem;
        // The locals are named opposite to the fields. On redo (Undo false), the item leaves
        // this.OldModule and joins this.NewModule. On undo it goes back.
        Module OldModule = Undo ? this.OldModule : this.NewModule;
        Module NewModule = Undo ? this.NewModule : this.OldModule;
        if (null != NewModule)
        {
            // remove from old group
            NewModule.UpdateFiles(false, si);
        }
        base.UndoRedo(Undo);
        if (null != OldModule)
        {
            // add to new group
            OldModule.UpdateFiles(true, si);
        }
        return true;
      }
    }

    /// <summary>
    /// Carries the target module into btnAddGroup_FormClosing, so that duplicate checks there use
    /// the right key.
    /// </summary>
    private class DlgTextModule : DlgText
    {
      public Module Module { get; set; }
      public DlgTextModule(string Title, string Description, string InitialValue) : base(Title, Description, InitialValue) { }
    }

    /// <summary>
    /// Called from Rename_ItemClick to validate the new item name
    /// </summary>
    /// <param name="NewName"></param>
    /// <returns></returns>
    private string ValidateName(string NewName)
    {
        // Returns an empty string when the name passes, otherwise the first failing message. The
        // rules run in order: not empty; no whitespace when spaces are disallowed ("a b" differs
        // from "a", so it fails); letters, digits and underscore only when required; then the
        // collection's optional MaxNameLen, read by reflection, with any failure meaning no limit.
        if (string.IsNullOrEmpty(NewName))
            return Resources.ERR_RENAME_IS_EMPTY;

        if (!_AllowSpacesInName && NewName != NewName.BeforeFirstWhitespace())
            return Resources.ERR_RENAME_SPACES_NOT_ALLOWED;

        if (_AllowOnlyAlphaNumUnderscore)
        {
            Regex regex = new Regex(@"^[a-zA-Z0-9_]+$");
            if (!regex.IsMatch(NewName))
                return Resources.ERR_RENAME_INVALID_CHARS_NOT_ALLOWED;
        }

        int iMaxLen = int.MaxValue;
        try
        {
            PropertyInfo pi = _Collection.GetType().GetProperty("MaxNameLen");
            if (null != pi)
            {
                iMaxLen = (int)pi.GetValue(_Collection);
            }
        } catch (Exception) { }

        if (NewName.Length > iMaxLen)
            return string.Format(Resources.ERR_RENAME_MAXIMUM_LENGTH, iMaxLen);

        return string.Empty;
    }

    /// <summary>
    /// Empty base class virtual so that derived classes can do something after a selected item has been renamed.
    /// </summary>
    /// <param name="Item"></param>
    /// <param name="OldName"></param>
    public virtual void ItemRenamed(SolutionItem Item, string OldName)
    {
    }

    /// <summary>
    /// Empty base class virtual so that derived classes can do something after a selected item has been duplicated.
    /// </summary>
    /// <param name="Item"></param>
    public virtual void ItemDuplicated(SolutionItem Item)
    {
    }

    /// <summary>
    /// Derived views may handle Duplicate themselves. Otherwise the selected item is passed to
    /// AddNew as the template, in its own SubDir and wrapped with its module when modules are
    /// shown. ItemDuplicated runs even when AddNew returns null, so overrides can receive null.
    /// </summary>
    private void btnDuplicate_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (HandleCommand("Duplicate"))
        return;  // Derived class handles this command

      SolutionItem si = ContextSolutionItem;
      AddRemoveItemModule mod = null;
      Module Module = null;
      if (_ShowModules)
      {
        Module = GetGroupModule(_ContextGroup as TreeListNode);
        if (null != Module)
        {
          mod = new AddRemoveItemModule();
          mod.Item = si;
          mod.Module = Module;
        }
      }
      object Item = _Collection.AddNew(si.SubDir, mod != null ? (object)mod : (object)si);
      if (null != Item)
      {
        AddUndo(new UndoAddRemove(_Collection, true, Item, Module));
      }
      SolutionItem si2 = Item as SolutionItem;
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
    /// Requires a context group. The clipboard data object goes to AddNew, wrapped with the group's
    /// module when modules are shown.
    /// </summary>
    private void btnPaste_ItemClick(object sender, ItemClickEventArgs e)
    {
      IDataObject data = Clipboard.GetDataObject();
      GroupItem gi = ContextGroupItem;
      if (null == gi)
        return;
      AddRemoveItemModule mod = null;
      Module Module = null;
      if (_ShowModules)
      {
        Module = GetGroupModule(gi.Tag as TreeListNode);
        if (null != Module)
        {
          mod = new AddRemoveItemModule();
          mod.Item = data;
          mod.Module = Module;
        }
      }

      // For DBFileEditor views, the clipboard stream is read once to get the item's name, and
      // pasting is refused when any item already has that name, compared case-insensitively. The
      // stream is rewound afterwards because AddNew reads it again.
      if (_EditorType?.Name == "DBFileEditor")
      {
        MemoryStream ms = data.GetData(_Collection.CopyPasteFormat) as MemoryStream;
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SolutionFileCollection<DBFile>.ItemBinder();
        object item = bf.Deserialize(ms);
        ms.Seek(0, SeekOrigin.Begin);  // AddNew reads the same stream again
        System.Reflection.PropertyInfo piName = item.GetType().GetProperty("Name");
        string Name = piName ?.GetValue(item, null) as string;

        IList List = _Collection.Items as IList;
        if (null != List)
        {
          foreach (object o in List)
          {
            SolutionItem si = o as SolutionItem;
            if (null != si && string.Compare(si.Name, Name, true) == 0)
            {
              MsgBox.Show(string.Format(Resources.DBFILE_CANNOT_PASTE, si.Name));
              return;
            }
          }
        }

        if (null != mod)
          mod.AutoPrefixMIDforNewItem = false;
      }

      object NewItem = _Collection.AddNew(gi.SubDir, mod != null ? (object)mod : (object)data);
      if (null != NewItem)
        AddUndo(new UndoAddRemove(_Collection, true, NewItem, Module));
    }

    /// <summary>
    /// Both Undo and Redo go through the collection's manager, which raises UndoCalled so this tree
    /// is updated.
    /// </summary>
    private void btnUndo_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (null != _UndoManager)
        _UndoManager.UndoRedo(true);
    }

    private void btnRedo_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (null != _UndoManager)
        _UndoManager.UndoRedo(false);
    }

    /// <summary>
    /// On success the editor is shown again for the reloaded item. A missing file shows a message.
    /// Other failures leave things as they are.
    /// </summary>
    protected void RevertSolutionItem(SolutionItem si)
    {
      SolutionItem.ReloadResult rr = si.Reload();
      if (SolutionItem.ReloadResult.Success != rr)
      {
        if (SolutionItem.ReloadResult.FileNotFound == rr)
          Solution.MsgBox(string.Format(Resources.ERR_RELOAD_NOFILE));
        return;
      }
      ShowItem();
    }

    /// <summary>
    /// Works on the context fields, not the focus. Everything is disabled when there is no group or
    /// the item is read-only. Python and VCL script collections also stay disabled unless
    /// development features are allowed, except items whose names start with "user" when the
    /// solution flag checked here is set.
    /// </summary>
    protected virtual void EnableMenuItems(bool DisableAll = false)
    {
      bool ItemSelected = false;
      SolutionItem Item = null;
      if (null != _ContextItem)
      {
        Item = _Tree.GetSolutionItem(_ContextItem);
        ItemSelected = null != Item;
      }

      if (null == ContextGroupItem || (null != Item && Item.ReadOnly))
        DisableAll = true;

      bool isPythonUserFile;
      if ((Solution.IsBRIRIBEX) && ((_Collection is PythonScriptCollection) || (_Collection is VCLScriptCollection)))
      {
        isPythonUserFile = ((Item != null) && (Item.Name != null)) ? Item.Name.StartsWith("user", StringComparison.CurrentCultureIgnoreCase) : false;
      }
      else
        isPythonUserFile = false;

      // Admin mode check for remove and rename acess for all tree views in Model-4000
      if (!isPythonUserFile && _Collection != null)
      {
        if(_Collection is PythonScriptCollection || _Collection is VCLScriptCollection)
        {
          if (!SolutionBuilderLock.AllowDevelopmentFeatures)
            DisableAll = true;
        }
      }

      // Disable all menu items if there is a problem
      foreach (BarItemLink link in popupMenu1.ItemLinks)
        link.Item.Enabled = !DisableAll;

      if (DisableAll)
        return;

      // GroupCount stays -1 for the root group or when there is no group. Removing a group
      // requires exactly 0, so the root can never be removed.
      bool GroupSelected = !ItemSelected && _ContextGroup != null;
      bool GroupIsRoot = false;
      int GroupCount = -1;
      GroupItem gi = null;
      if (_ContextGroup != null)
      {
        gi = ContextGroupItem;
        if (null != gi)
        {
          if (string.IsNullOrEmpty(gi.SubDir))
            GroupIsRoot = true;
          else
            GroupCount = _Tree.GetNumGroupItems(gi);
        }
      }

      btnAdd.Enabled = _ContextGroup != null && _AllowAdd;
      // The default limits item cannot be removed or renamed, just like read-only or user items.
      bool TopLevelDefaultItem = ItemSelected && Item == Solution.Limits.Default;

      // 2016-05-02 Disable removing default item
      if ((ItemSelected && (Item.ReadOnly || Item.IsUser)) || TopLevelDefaultItem)
      {
        btnRemove.Visibility = BarItemVisibility.Never;
        btnRemove.Enabled = false;
      }
      else
      {
        btnRemove.Visibility = BarItemVisibility.Always;
        // Remove is available for any item, and for a group with no children. A group with two
        // children gives GroupCount 2 and stays disabled.
        btnRemove.Enabled = (ItemSelected || (!ItemSelected && GroupCount == 0))
          && _AllowRemove;
      }

      if ((!_AllowRenameGroup && GroupSelected) || (ItemSelected && (!_AllowRenameItem || Item.ReadOnly || Item.IsUser))
        || TopLevelDefaultItem)
      {
        btnRename.Visibility = BarItemVisibility.Never;
        btnRename.Enabled = false;
      }
      else
      {
        // Rename is shown for items and non-root groups, and then enabled whenever it is shown.
        btnRename.Visibility = (ItemSelected || (gi != null && !GroupIsRoot)) ? BarItemVisibility.Always : BarItemVisibility.Never;
        btnRename.Enabled = ItemSelected || (btnRename.Visibility == BarItemVisibility.Always);
      }

      if (!_AllowDuplicate)
      {
        btnDuplicate.Visibility = BarItemVisibility.Never;
        btnDuplicate.Enabled = false;
      }
      else
      {
        btnDuplicate.Visibility = BarItemVisibility.Always;
        btnDuplicate.Enabled = ItemSelected;
      }

      if (!_AllowCutCopy)
      {
        btnCut.Visibility = BarItemVisibility.Never;
        btnCopy.Visibility = BarItemVisibility.Never;
      }
      else
      {
        bool UserCanCut = ItemSelected && !Item.ReadOnly && !Item.IsUser;
        btnCut.Visibility = UserCanCut ? BarItemVisibility.Always : BarItemVisibility.Never;
        btnCut.Enabled = UserCanCut;
        btnCopy.Visibility = BarItemVisibility.Always;
        btnCopy.Enabled = ItemSelected;
      }

      if (!_AllowPaste)
      {
        btnPaste.Visibility = BarItemVisibility.Never;
      }
      else
      {
        btnPaste.Visibility = BarItemVisibility.Always;
        // Paste is enabled only when the clipboard holds data in this collection's own format.
        btnPaste.Enabled = !string.IsNullOrEmpty(_Collection.CopyPasteFormat) && Clipboard.ContainsData(_Collection.CopyPasteFormat);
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
        btnUndo.Enabled = null != _UndoManager && _UndoManager.CanUndoRedo(true);
        btnRedo.Visibility = BarItemVisibility.Always;
        btnRedo.Enabled = null != _UndoManager && _UndoManager.CanUndoRedo(false);
      }

      TreeListNode tln = gi.Tag as TreeListNode;
      // Add Group is shown only when the group's parent node has no tag. That is true for the
      // system root, whose parent is null, and for module roots, whose parent is the Modules node
      // with a null Tag. Subgroups have a GroupItem parent and never show the command.
      if (_AddGroup && (null == tln.ParentNode ?.Tag))
        btnAddGroup.Visibility = BarItemVisibility.Always;
      else
        btnAddGroup.Visibility = BarItemVisibility.Never;

      if (_AllowExportToLabCentral)
        btnExportToLabCentral.Visibility = ItemSelected ? BarItemVisibility.Always : BarItemVisibility.Never;
    }

    /// <summary>
    /// The label is the last path segment. The node starts under the root group of the module,
    /// where a null module picks the first root without a module. AddGroup creates any missing
    /// parent folders. The new key is registered and the node focused.
    /// </summary>
    private void AddGroupHelper(Module Module, string SubDir, bool bNewGroup = false)
    {
      string SubDirName = "";
      if (!string.IsNullOrEmpty(SubDir))
        SubDirName = Path.GetFileName(SubDir);
      GroupItem gi = _Modules.Values.First(x => x.Module == Module);
      object ParentNode = null != gi ? gi.Tag : null;
      GroupItem NewGi = AddGroup(Module, SubDir, SubDirName, ParentNode, bNewGroup);

      GroupKey key = new GroupKey();
      key.Module = Module;
      key.SubDir = SubDir;
      _Groups.Add(key, NewGi);
      _Tree.EnsureVisible(NewGi);
    }

    /// <summary>
    /// The group limit counts every registered group, roots included. The dialog's FormClosing
    /// handler validates the name, so the dialog stays open on a bad one. The name is joined to the
    /// context group's SubDir, the collection records the subdirectory, and undo is added only when
    /// empty subdirectories are saved.
    /// </summary>
    private void btnAddGroup_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_MaxGroups >= 0 && _Groups.Count >= _MaxGroups)
      {
        Solution.MsgBox(string.Format(Resources.ERR_ADDGROUP_TOO_MANY, _MaxGroups));
        return;
      }
      DlgTextModule dlg = new DlgTextModule(Resources.ADD_GROUP, Resources.ADD_GROUP_DESC, "");
      dlg.Module = GetGroupModule(_ContextGroup as TreeListNode);
      dlg.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.btnAddGroup_FormClosing);
      DialogResult dr = dlg.ShowDialog();
      dlg.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(this.btnAddGroup_FormClosing);
      if (DialogResult.OK == dr)
      {
        if (_EditorType?.Name == "ControlGroupEditor")
        {
          if (string.Compare(dlg.Value, "CFG", true) == 0)
          {
            Solution.MsgBox(string.Format(Resources.PIDGROUP_NAME_NOT_ALLOWED, dlg.Value));
            return;
          }
        }

        // Handle subgroups too
        string NewValue = dlg.Value;
        GroupItem gi = ContextGroupItem;
        if (null != gi && !string.IsNullOrEmpty(gi.SubDir))
          NewValue = Path.Combine(gi.SubDir, NewValue);

        TreeListNode tln = gi.Tag as TreeListNode;
        Module Module = GetGroupModule(tln);
        AddGroupHelper(Module, NewValue, true);
        ISolutionCollection2 sc2 = _Collection as ISolutionCollection2;
        if (null != sc2)
        {
          sc2.AddSubDir(gi.Module, NewValue);
          if (_SaveEmptySubDirs)
            AddUndo(new UndoAddRemoveSubDir(true, sc2, NewValue, Module));
        }

        // The parent is re-sorted so the new folder takes its place among the groups, which come
        // before the items, and the parent is then expanded.
        if (null != tln)
        {
          _Tree.Sort(tln, false);
          tln.Expand(false);
        }
      }
    }

    /// <summary>
    /// Check the name chosen by user with existing names for invalid names and inform in message box if invalid.
    /// </summary>
    /// <param name="Name"></param>
    /// <returns></returns>
    private bool CheckGroupName(Module Module, ref string Name)
    {
      // Trims the name and hands it back through ref. The rules run in order: ValidateName,
      // invalid path characters and ? or *, a single level only with no separators, and then the
      // bare name must not already be a group key in this module. The full nested path is checked
      // separately by CheckGroupPath.
      Name = Name.Trim();

      string ErrorMessage = ValidateName(Name);
      if (!string.IsNullOrEmpty(ErrorMessage))
      {
          MsgBox.Show(ErrorMessage);
          return false;
      }

      char[] DisallowedPathChars = Path.GetInvalidPathChars();
      char[] DisallowedNameChars = new char[] { '?', '*' };
      if (Name.IndexOfAny(DisallowedPathChars) >= 0 || Name.IndexOfAny(DisallowedNameChars) >= 0)
      {
        MsgBox.Show(Resources.ERR_ADDGROUP_INVALID_CHAR);
        return false;
      }

      if (Name.IndexOf(Path.AltDirectorySeparatorChar) >= 0 || Name.IndexOf(Path.DirectorySeparatorChar) >= 0)
      {
        MsgBox.Show(Resources.ERR_ADDGROUP_ONE_LEVEL);
        return false;
      }

      GroupKey key = new GroupKey();
      key.Module = Module;
      key.SubDir = Name;
      if (_Groups.ContainsKey(key))
      {
        MsgBox.Show(string.Format(Resources.ERR_ADDGROUP_IN_USE, Name));
        return false;
      }

      return true;
    }

    /// <summary>
    /// Setting e.Cancel keeps the dialog open, so the user can fix the name. On success the trimmed
    /// name is written back for btnAddGroup_ItemClick to use.
    /// </summary>
    private void btnAddGroup_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      DlgTextModule dlg = sender as DlgTextModule;
      if (null == dlg || dlg.DialogResult == DialogResult.Cancel)
        return;
      string s = dlg.Value;
      if (!CheckGroupName(dlg.Module, ref s))
      {
        e.Cancel = true;
        return;
      }
      GroupItem gi = ContextGroupItem;
      string SubDir = (null != gi && !string.IsNullOrEmpty(gi.SubDir)) ? Path.Combine(gi.SubDir, s) : s;
      if (!CheckGroupPath(dlg.Module, SubDir))
      {
        e.Cancel = true;
        return;
      }
      dlg.Value = s;
    }

    /// <summary>
    /// Checks the complete path, for example "A\New", against existing keys. The message shows only
    /// the last segment.
    /// </summary>
    private bool CheckGroupPath(Module Module, string SubDir)
    {
      GroupKey key = new GroupKey();
      key.Module = Module;
      key.SubDir = SubDir;
      if (_Groups.ContainsKey(key))
      {
        MsgBox.Show(string.Format(Resources.ERR_ADDGROUP_IN_USE, Path.GetFileName(SubDir)));
        return false;
      }
      return true;
    }

    /// <summary>
    /// Created lazily and only once. The manager belongs to the collection, so every view of that
    /// collection shares one undo history.
    /// </summary>
    private void CreateUndoManager()
    {
      if (null == _UndoManager)
      {
        _UndoManager = _Collection.UndoManager;
        _UndoManager.UndoCalled += new UndoCalledEventHandler(UndoManager_UndoCalled);
      }
    }

    /// <summary>
    /// Called by a derived class when the dirty state of an item has changed.  Could be made virtual
    /// and overridden by derived classes but we've not done any need
    /// </summary>
    public void UpdateDirtyMarks()
    {
      // Does nothing before the control exists or when no group is in context. The tree control is
      // repainted, and a shared editor is asked to refresh its own marks.
      if (!Created)
        return;
      if (null == _ContextGroup)
        return;

      // There is only one control in the splitter and it's the TreeListTree (see the constructor)
      splitContainerControl1.Panel1.Controls[0].Invalidate();
      if (null != _Editor)
      {
        ISolutionBuilderView sb = _Editor as ISolutionBuilderView;
        if (null != sb)
          sb.UpdateDirtyMarks();
      }
    }

    /// <summary>
    /// The undo manager is created on first use, so a batch can open even when the view was never
    /// fully constructed.
    /// </summary>
    private void BatchUndo(bool Begin, bool CheckSubItems = false)
    {
      CreateUndoManager();
      if (Begin)
        _UndoManager.BatchBegin(CheckSubItems);
      else
        _UndoManager.BatchEnd();
    }

    protected void AddUndo(IUndoItem Item)
    {
      CreateUndoManager();
      if (null != _UndoManager)
        _UndoManager.Add(Item);
    }

    private bool _HideHidden = false;
    /// <summary>
    /// Returns true to hide an item. Names ending in "_h" are hidden in any case, so "cfg_H" is
    /// hidden, but only when hiding is enabled. External files are hidden only when an external
    /// folder is configured.
    /// </summary>
    public virtual bool FilterFile(SolutionItem file)
    {
      // Default implementation hides files that end with _h
      if (_HideHidden && file.Name.EndsWith("_h", StringComparison.InvariantCultureIgnoreCase))
        return true;

      if (string.IsNullOrEmpty(Solution.ExternalFolder))
        return false;
      SolutionFile sf = file as SolutionFile;
      if (null == sf)
        return false;
      return sf.IsExternal;
    }

    /// <summary>
    /// Each path in the module's file list is looked up case-insensitively among the visible
    /// collection items, and paths that are not found are skipped. A found item is recorded in
    /// ModuleItems, so it is not shown again under the system root. Its group is created under the
    /// module root on first use.
    /// </summary>
    protected virtual void FillModuleItems(Module mod, GroupItem giParent, Dictionary<string, SolutionItem> CollectionItems,
      HashSet<SolutionItem> ModuleItems)
    {
      foreach (string file in mod.Files)
      {
        SolutionItem si;
        if (CollectionItems.TryGetValue(file, out si))
        {
          ModuleItems.Add(si);  // Don't show in additional AddGroup(null, vf) below
          string SubDir = si.SubDir;
          string Name = Path.GetFileName(SubDir);

          GroupItem gi = null;
          GroupKey key;
          key.Module = mod;
          key.SubDir = SubDir;
          if (!_Groups.TryGetValue(key, out gi) || null == gi)
          {
            gi = AddGroup(mod, SubDir, Name, giParent.Tag);
            key.SubDir = gi.SubDir;
            _Groups.Add(key, gi);
          }

          AddSolutionItem(si, gi);
        }
      }
    }

    // Fills the list with objects from the collection
    protected void FillList()
    {
      // The order is: begin the fill, create the system root under key (null, ""), add its
      // subdirectories, collect the visible items by relative path, add one root per module under
      // a single Modules node, put the remaining items under system groups, end the fill to sort,
      // and restore expansion last.
      _Tree.FillList(true);

      _giSolution = AddGroup(null, (SolutionItem)null);  // Root System group
      _Modules[_giSolution.Tag] = _giSolution;
      
      GroupKey key;
      key.Module = null;
      key.SubDir = "";
      _Groups.Add(key, _giSolution);
      AddModuleSubDirs(_giSolution);

      IBindingList blist = _Collection.Items as IBindingList;
      List<SolutionItem> NonModuleItems = new List<SolutionItem>();
      Dictionary<string, SolutionItem> CollectionItems = new Dictionary<string, SolutionItem>(StringComparer.OrdinalIgnoreCase);

      // Filter out external files
      foreach (object o in blist)
      {
        SolutionItem si = o as SolutionItem;
        if (!FilterFile(si))
        {
          NonModuleItems.Add(si);
          SolutionFile sf = si as SolutionFile;
          if (null != sf)
            CollectionItems.Add(sf.RelativeFilePath, si);
        }
      }

      HashSet<SolutionItem> ModuleItems = new HashSet<SolutionItem>();
      if (_ShowModules)
      {
        // Each module gets its own root because if there are any top level files that are not included in
        // modules, then those are listed at the global System (e.g. with _giSolution) root.
        foreach (Module mod in ((SolutionFileCollection<Module>)Solution.Modules).List)
        {
          if (null == _ModulesNode)
            _ModulesNode = _Tree.AddItem(Resources.MODULES, null, null, ImageFolderClosed, ImageFolderOpen);
          GroupItem gi = AddGroup(mod, "", mod.ModuleName, _ModulesNode);
          key.Module = mod;
          key.SubDir = gi.SubDir;
          _Groups.Add(key, gi);
          gi.Module = mod;
          _Modules[gi.Tag] = gi;

          // Empty subdirectories are added before the files, so folders exist even when no file
          // uses them.
          AddModuleSubDirs(gi);  // Add all subdirs in the collection before adding files to groups

          FillModuleItems(mod, gi, CollectionItems, ModuleItems);
        }
      }

      // Add the remaining items to the root
      key.Module = null;
      foreach (SolutionItem si in NonModuleItems)
      {
        // Items that appear in any module are left out of the system tree.
        if (ModuleItems.Count <= 0 || !ModuleItems.Contains(si))
        {
          key.SubDir = si.SubDir;
          GroupItem gi;
          if (!_Groups.TryGetValue(key, out gi) || null == gi)
          {
            gi = AddGroup(null, si);
            _Groups[key] = gi;
          }

          AddSolutionItem(si, gi);
        }
      }

      // Ending the fill sorts every group, groups before items, and fits the column width.
      _Tree.FillList(false);

      // A collection with no saved entry gives null here, and ReadWriteSettings then just expands
      // the top-level nodes.
      string TreeSettings = "";
      _TreeSettings.TryGetValue(_Collection, out TreeSettings);
      _Tree.ReadWriteSettings(true, ref TreeSettings);
    }

    /// <summary>
    /// Only collections that implement ISolutionCollection2 report their subdirectories. These are
    /// sorted case-insensitively, keys that already exist are skipped, and each new group is
    /// expanded and registered.
    /// </summary>
    private void AddModuleSubDirs(GroupItem giParent)
    {
      // Add empty SubDir if collections support that
      ISolutionCollection2 sc2 = _Collection as ISolutionCollection2;
      if (null == sc2)
        return;
      IEnumerable<string> sds = sc2.GetSubDirs(giParent.Module);
      if (null == sds)
        return;
      List<string> l = sds.ToList();
      l.Sort(StringComparer.OrdinalIgnoreCase);
      GroupKey key;
      key.Module = giParent.Module;
      foreach (string SubDir in l)
      {
        key.SubDir = SubDir;
        if (!_Groups.ContainsKey(key))
        {
          string Name;
          if (string.IsNullOrEmpty(SubDir))
            Name = "";
          else
            Name = Path.GetFileName(SubDir);
          GroupItem giNew = AddGroup(giParent.Module, SubDir, Name, giParent.Tag);
          if (null != giNew)
          {
            _Tree.ExpandGroup(giNew, true);
            _Groups.Add(key, giNew);
          }
        }
      }
    }

    /// <summary>
    /// Adds a new GroupItem that shows the display name and for which new items are added to the current directory
    /// </summary>
    /// <param name="Module"></param>
    /// <param name="sf"></param>
    GroupItem AddGroup(Module Module, SolutionItem sf)
    {
      // A null item creates the top-level system root with the SYS label. Otherwise the group goes
      // under the system root and is named after the last segment of the item's SubDir.
      string SubDir = (null == sf) ? "" : sf.SubDir;
      string Name = "";
      object ParentNode = null;
      if (null == sf)
        Name = Resources.SYS;
      else
      {
        ParentNode = _giSolution.Tag; // Can't use _ModulesNode because this could become a module root folder if Module == null
        Name = Path.GetFileName(SubDir);
      }

      return AddGroup(Module, SubDir, Name, ParentNode);
    }

    /// <summary>
    /// Nested paths build their parents first, recursively: "A\B\C" ensures "A\B", which in turn
    /// ensures "A". Each parent is registered and nested under its own parent. The returned group
    /// itself is left for the caller to register. Only in the VCLScriptsView is a group marked
    /// inactive.
    /// </summary>
    protected GroupItem AddGroup(Module Module, string SubDir, string Name, object ParentNode = null, bool bNewGroup = false)
    {
      string SubDirParent;
      if (string.IsNullOrEmpty(SubDir))
        SubDirParent = "";
      else
        SubDirParent = Path.GetDirectoryName(SubDir);
      object ParentNode2 = ParentNode;
      GroupItem gi = null;
      GroupKey key;
      key.Module = Module;
      // For groups within groups
      // This is only supported for TreeListTree!
      if (typeof(TreeListTree) == _Tree.GetType() && !string.IsNullOrEmpty(SubDirParent))
      {
        key.SubDir = SubDirParent;
        if (!_Groups.TryGetValue(key, out gi) || null == gi)
        {
          string NestedName = Path.GetFileName(SubDirParent);
          gi = AddGroup(Module, SubDirParent, NestedName, ParentNode);
          if (!_Groups.ContainsKey(key))
            _Groups.Add(key, gi);
        }
      }
      if (null != gi)
        ParentNode2 = gi.Tag;

      GroupItem giNew = new GroupItem();
      if (this.GetType().Name == "VCLScriptsView")
      {
        VCLScriptCollection vc = _Collection as VCLScriptCollection;
        if (bNewGroup)
        {
          giNew.Active = true;
          vc.AddAllowedSubDir(Name);
        }
        else
        {
          // Groups outside modules are active when VCLScriptCollection.IsFolderIndcluded accepts
          // the name, or when the name is "Sys". A group inside a module is also active when its
          // name equals the module's display name.
          if (Module == null)
            giNew.Active = vc.IsFolderIndcluded(Name) || (Name == "Sys") ? true : false;
          else  // If this is a module, activate regardless
          {
            if (Module.DisplayName == Name)
              giNew.Active = true;
            else
              giNew.Active = vc.IsFolderIndcluded(Name);
          }
        }
      }
      else
        giNew.Active = true;

      // Inactive groups use the inactive icon for both states, which UpdateNodeImages keeps when
      // the node expands or collapses.
      if (giNew.Active)
        giNew.Tag = _Tree.AddItem(Name, giNew, ParentNode2, ImageFolderClosed, ImageFolderOpen);
      else
        giNew.Tag = _Tree.AddItem(Name, giNew, ParentNode2, ImageFolderInactive, ImageFolderInactive);

      giNew.SubDir = SubDir;
      giNew.Name = Name;
      giNew.Module = Module;
      return giNew;
    }

    /// <summary>
    /// Each call subscribes to PropertyChanged again, so an item shown under several roots is
    /// subscribed once per node.
    /// </summary>
    protected object AddSolutionItem(SolutionItem sf, GroupItem gi)
    {
      object ParentNode = gi.Tag;
      object Item = _Tree.AddItem(sf.DisplayNameDecorated, sf, ParentNode, ImageDefaultItem, ImageDefaultItem);
      INotifyPropertyChanged pc = sf as INotifyPropertyChanged;
      if (null != pc)
        pc.PropertyChanged += new PropertyChangedEventHandler(Item_PropertyChanged);

      return Item;
    }

    private bool _IsFileEditor = false;
    private bool _ShowModules = false;

    /// <summary>
    /// Only changes to Name, DisplayName or IsDirty, in any letter case, relabel the item's nodes
    /// in every root. The item's collection is then marked dirty.
    /// </summary>
    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      SolutionItem sf = sender as SolutionItem;
      if (null == sf)
        return;
      if (string.Compare(e.PropertyName, "Name", true) != 0 && string.Compare(e.PropertyName, "DisplayName", true) != 0 &&
        string.Compare(e.PropertyName, "IsDirty", true) != 0)
        return;

      foreach (GroupItem gi in _Modules.Values)
      {
        object Item = _Tree.FindSolutionItem(gi.Tag, sf);
        if (Item != null)
          _Tree.SetItemName(Item, sf.DisplayNameDecorated);
      }
      sf.Collection.IsDirty = true;
    }

    /// <summary>
    /// Does nothing when this editor is already the first control in the panel. Otherwise the panel
    /// is cleared and the editor docked in it. A null editor leaves the panel empty.
    /// </summary>
    private void ShowEditor(DevExpress.XtraEditors.XtraUserControl Editor)
    {
      if (splitContainerControl1.Panel2.Controls.Count > 0)
      {
        if (Editor == splitContainerControl1.Panel2.Controls[0])
          return;
        splitContainerControl1.Panel2.Controls.Clear();
      }
      if (null != Editor)
      {
        Editor.Dock = System.Windows.Forms.DockStyle.Fill;
        splitContainerControl1.Panel2.Controls.Add(Editor);
      }
    }

    /// <summary>
    /// Checks whether an item can be removed.  Can be overridden by a derived class
    /// </summary>
    /// <param name="si"></param>
    /// <returns></returns>
    public virtual bool CanRemove(SolutionItem si)
    {
      return true;
    }

    /// <summary>
    /// A derived CanRemove can veto the removal. The removal itself runs inside an undo batch: the
    /// UndoAddRemove is applied with false, which removes the item, and then recorded. The tree
    /// nodes go away through Collection_BeforeRemove. The module comes from the context group.
    /// </summary>
    public virtual void RemoveItem(object Item)
    {
      if (!CanRemove(Item as SolutionItem))
        return;

      INotifyPropertyChanged pc = Item as INotifyPropertyChanged;
      if (null != pc)
        pc.PropertyChanged -= new PropertyChangedEventHandler(Item_PropertyChanged);

      _UndoManager.BatchBegin(true);
      _ContextItem = null;
      Module Module = GetGroupModule(_ContextGroup as TreeListNode);
      IUndoItem item = new UndoAddRemove(_Collection, false, Item, Module);
      item.UndoRedo(false);
      AddUndo(item);
      _UndoManager.BatchEnd();
    }

    /// <summary>
    /// The selected item is serialized into a stream that is put on the clipboard in the
    /// collection's format, and the data stays there after the application exits. Cut removes the
    /// item only after the copy succeeds. Any exception shows a message, and nothing is removed.
    /// </summary>
    private void CutCopy(bool Cut)
    {
      if (Cut)
      {
        // Verify parent is not BRIRIBEX for cut
        if (!CanRemove(Item as SolutionItem))
          return;
      }

      try
      {
        SolutionItem si = ContextSolutionItem;
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        formatter.Serialize(ms, si);
        ms.Seek(0, SeekOrigin.Begin);  // the paste reads the stream from its start
        DataObject data = new DataObject();
        data.SetData(_Collection.CopyPasteFormat, ms);
        Clipboard.SetDataObject(data, true);

        if (Cut)
          RemoveItem(si);
      }
      catch (Exception)
      {
        MsgBox.Show(Resources.ERR_COPY_SOLUTIONITEM);  // Never know when serializing a DevExpress.XtraGrid.GridControl
      }
    }

    private void btnExportToLabCentral_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Passes the selected item to MainForm's export. An item that is not a SolutionFile arrives
      // there as null.
      MainForm.ExportToLabCentral(ContextSolutionItem as SolutionFile);
    }

    /// <summary>
    /// Helper function for adding a command, 90% of the code is in the HandleCommand function
    /// It enables derived classes to handle multiple commands in one function thus reducing
    /// the amount of code in the derived classes' EnableMenuItems function
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="Command"></param>
    /// <param name="AddToTop"></param>
    /// <param name="After"></param>
    protected void AddButton(BarBaseButtonItem btn, string Command, bool AddToTop = false, BarItem After = null, bool BeginGroup = false)
    {
      // The command string is stored in Tag, and btn_ItemClick sends it to HandleCommand. The link
      // goes at the top, right after After, or at the end. If After is given but not found, the
      // button never enters the menu.
      btn.Tag = Command; // It'll be easier to determine what control was clicked 
      btn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_ItemClick);  // Add handler
      LinkPersistInfo lp = new LinkPersistInfo(btn);
      if (BeginGroup)
        lp.BeginGroup = true;
      if (AddToTop)
        this.popupMenu1.LinksPersistInfo.Insert(0, lp);
      else
      {
        if (null != After)
        {
          // Look it up
          for (int i = 0; i < this.popupMenu1.LinksPersistInfo.Count; ++i)
          {
            if (this.popupMenu1.LinksPersistInfo[i].Item == After)
            {
              this.popupMenu1.LinksPersistInfo.Insert(i + 1, lp);
              break;
            }
          }
        }
        else
          this.popupMenu1.LinksPersistInfo.Add(lp);
      }
    }
    /// <summary>
    /// Creates a plain button on the popup's bar manager and places it through AddButton.
    /// </summary>
    protected BarButtonItem AddButton(string Caption, string Command, bool AddToTop = false, BarItem After = null, bool BeginGroup = false)
    {
      BarButtonItem btn = new BarButtonItem(this.popupMenu1.Manager, Caption);
      AddButton(btn, Command, AddToTop, After, BeginGroup);
      return btn;
    }
    /// <summary>
    /// Creates an unchecked check item and places it like a button. It can only be added at the top
    /// or the end.
    /// </summary>
    protected BarCheckItem AddCheck(string Caption, string Command, bool AddToTop = false)
    {
      BarCheckItem btn = this.popupMenu1.Manager.Items.CreateCheckItem(Caption, false);
      AddButton(btn, Command, AddToTop);
      return btn;
    }
    private void btn_ItemClick(object sender, ItemClickEventArgs e)
    {
      string Command = e.Item.Tag as string;
      if (string.IsNullOrEmpty(Command))
        return;  // Shouldn't happen!
      HandleCommand(Command);
    }

    protected virtual bool HandleCommand(string Command) { return false; }

    /// <summary>
    /// Recursively get the path to all expanded nodes and save them into a "\" and "\t" delimited string then
    /// save it to the solution settings file.
    /// </summary>
    /// <param name="Node"></param>
    /// <param name="col"></param>
    /// <returns></returns>
    public static string GetExpandedNodes(TreeListNode Node, TreeListColumn col, string Delimiter)
    {
      if (!Node.HasChildren || !Node.Expanded)
        return "";
      string Names = "";
      foreach (TreeListNode child in Node.Nodes)
      {
        string s = GetExpandedNodes(child, col, Delimiter);
        if (!string.IsNullOrEmpty(s))
        {
          if (!string.IsNullOrEmpty(Names))
            Names += Delimiter;
          Names += s;
        }
      }
      if (string.IsNullOrEmpty(Names))
      {
        while (null != Node)
        {
          if (!string.IsNullOrEmpty(Names))
            Names = '\\' + Names;
          Names = Node.GetValue(col).ToString() + Names;
          Node = Node.ParentNode;
        }
      }
      return Names;
    }

    /// <summary>
    /// Helper function for expanding the nodes from a previous session.  Searches the pairs and then certain number of levels
    /// until a match is found and no more levels to traverse.
    /// </summary>
    /// <param name="Nodes"></param>
    /// <param name="col"></param>
    /// <param name="Paths"></param>
    public static void SetExpandedNodes(TreeListNodes Nodes, TreeListColumn col, string[] Paths)
    {
      // Each path is split on '\' and followed one level at a time, matching names
      // case-insensitively and expanding each match. Following stops at the first missing name, so
      // the expansions made above it remain.
      foreach (string Path in Paths)
      {
        string[] Fields = Path.Split(new char[] { '\\' });
        TreeListNodes nodes = Nodes;

        foreach (string Field in Fields)
        {
          TreeListNode Node = nodes.FirstOrDefault(x => string.Compare(x.GetValue(col).ToString(), Field, true) == 0);
          if (Node == null)
            break;
          Node.Expand(false);
          nodes = Node.Nodes;
        }
      }
    }

    /// <summary>
    /// Identifies a group by its module reference and its SubDir compared case-insensitively. The
    /// hash adds the module's hash, or 0 for a null module, to a case-insensitive string hash, so
    /// "Sub" and "SUB" in the same module fall on one key.
    /// </summary>
    public struct GroupKey
    {
      public class EqualityComparer : IEqualityComparer<GroupKey>
      {
        public bool Equals(GroupKey x, GroupKey y)
        {
          // Make sure they are in the same module, if any
          if (x.Module != y.Module)
            return false;

          return string.Compare(x.SubDir, y.SubDir, true) == 0;
        }

        public int GetHashCode(GroupKey obj)
        {
          int hashIM = 0;
          if (null != obj.Module)
            hashIM += obj.Module.GetHashCode();
          if (null != obj.SubDir)
            hashIM += StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.SubDir);
          return hashIM;
        }
      }
      /// <summary>
      /// Back reference to the module, if any
      /// </summary>
      public Module Module;
      public string SubDir;
    }

    /// <summary>
    /// Tag holds the group's tree node. Name is its label, SubDir its full relative path, and
    /// Active decides between the normal and inactive folder icons.
    /// </summary>
    public class GroupItem
    {
      public Module Module;  // Not set for root system node because the root can contain non-module items
      public string SubDir;
      public object Tag;
      public string Name;
      public bool Active;
    }

    /// <summary>
    /// Creates each listed folder under every root, the system root and each module root, when its
    /// key is missing. Existing groups are left unchanged.
    /// </summary>
    public void EnsureFoldersExist(IEnumerable<string> Folders)
    {
      foreach (var pair in _Modules)
      {
        GroupItem gi = pair.Value;
        foreach (string folder in Folders)
        {
          GroupKey key = new GroupKey();
          key.Module = gi.Module;
          key.SubDir = folder;
          GroupItem gi2;
          if (!_Groups.TryGetValue(key, out gi2))
          {
            gi2 = AddGroup(gi.Module, key.SubDir, folder, gi.Tag);
            _Groups.Add(key, gi2);
          }
        }
      }
    }

    #region Component Designer generated code

    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
    private DevExpress.XtraBars.BarManager barManager1;
    protected DevExpress.XtraBars.BarButtonItem btnAdd;
    protected DevExpress.XtraBars.PopupMenu popupMenu1;
    protected DevExpress.XtraBars.BarButtonItem btnRemove;
    protected DevExpress.XtraBars.BarButtonItem btnRename;
    protected DevExpress.XtraBars.BarButtonItem btnCut;
    protected DevExpress.XtraBars.BarButtonItem btnCopy;
    protected DevExpress.XtraBars.BarButtonItem btnPaste;
    protected DevExpress.XtraBars.BarButtonItem btnUndo;
    protected DevExpress.XtraBars.BarButtonItem btnRedo;
    protected DevExpress.XtraBars.BarButtonItem btnDuplicate;
    protected DevExpress.XtraBars.BarButtonItem btnAddGroup;
    protected DevExpress.XtraBars.BarButtonItem btnExportToLabCentral;
    protected DevExpress.Utils.ImageCollection imageCollection1;

    /// <summary>
    /// The designer's components are disposed. Other resources are released through HandleDestroyed
    /// and CloseEditor.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup. The popup order is Add, Remove, Rename, Duplicate, the export command, Add
    /// Group, Cut, Copy, Paste, Undo, Redo, with separators before Add Group, Cut and Undo. The
    /// export button starts hidden, and the image stream names image 0. Construct appends the
    /// folder images after it.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeView));
      this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
      this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
      this.btnAdd = new DevExpress.XtraBars.BarButtonItem();
      this.btnRemove = new DevExpress.XtraBars.BarButtonItem();
      this.btnRename = new DevExpress.XtraBars.BarButtonItem();
      this.btnCut = new DevExpress.XtraBars.BarButtonItem();
      this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
      this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
      this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
      this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
      this.btnDuplicate = new DevExpress.XtraBars.BarButtonItem();
      this.btnAddGroup = new DevExpress.XtraBars.BarButtonItem();
      this.btnExportToLabCentral = new DevExpress.XtraBars.BarButtonItem();
      this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
      this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
      this.splitContainerControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainerControl1
      // 
      this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
      this.splitContainerControl1.Name = "splitContainerControl1";
      this.splitContainerControl1.Panel1.Text = "Panel1";
      this.splitContainerControl1.Panel2.Text = "Panel2";
      this.splitContainerControl1.Size = new System.Drawing.Size(320, 284);
      this.splitContainerControl1.SplitterPosition = 217;
      this.splitContainerControl1.TabIndex = 0;
      this.splitContainerControl1.Text = "splitContainerControl1";
      // 
      // barManager1
      // 
      this.barManager1.DockingEnabled = false;
      this.barManager1.Form = this;
      this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
        this.btnAdd,
        this.btnRemove,
        this.btnRename,
        this.btnCut,
        this.btnCopy,
        this.btnPaste,
        this.btnUndo,
        this.btnRedo,
        this.btnDuplicate,
        this.btnAddGroup,
        this.btnExportToLabCentral});
      this.barManager1.MaxItemId = 15;
      // 
      // btnAdd
      // 
      this.btnAdd.Caption = "Add";
      this.btnAdd.Id = 0;
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAdd_ItemClick);
      // 
      // btnRemove
      // 
      this.btnRemove.Caption = "Remove";
      this.btnRemove.Id = 1;
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRemove_ItemClick);
      // 
      // btnRename
      // 
      this.btnRename.Caption = "Rename...";
      this.btnRename.Id = 2;
      this.btnRename.Name = "btnRename";
      this.btnRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRename_ItemClick);
      // 
      // btnCut
      // 
      this.btnCut.Caption = "Cut";
      this.btnCut.Id = 3;
      this.btnCut.Name = "btnCut";
      this.btnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCut_ItemClick);
      // 
      // btnCopy
      // 
      this.btnCopy.Caption = "Copy";
      this.btnCopy.Id = 4;
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy_ItemClick);
      // 
      // btnPaste
      // 
      this.btnPaste.Caption = "Paste";
      this.btnPaste.Id = 5;
      this.btnPaste.Name = "btnPaste";
      this.btnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPaste_ItemClick);
      // 
      // btnUndo
      // 
      this.btnUndo.Caption = "Undo";
      this.btnUndo.Id = 6;
      this.btnUndo.Name = "btnUndo";
      this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
      // 
      // btnRedo
      // 
      this.btnRedo.Caption = "Redo";
      this.btnRedo.Id = 7;
      this.btnRedo.Name = "btnRedo";
      this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
      // 
      // btnDuplicate
      // 
      this.btnDuplicate.Caption = "Duplicate";
      this.btnDuplicate.Id = 8;
      this.btnDuplicate.Name = "btnDuplicate";
      this.btnDuplicate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDuplicate_ItemClick);
      // 
      // btnAddGroup
      // 
      this.btnAddGroup.Caption = "Add Group...";
      this.btnAddGroup.Id = 9;
      this.btnAddGroup.Name = "btnAddGroup";
      this.btnAddGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddGroup_ItemClick);
      // 
      // btnExportToLabCentral
      // 
      this.btnExportToLabCentral.Caption = "Export to LabCentral...";
      this.btnExportToLabCentral.Id = 11;
      this.btnExportToLabCentral.Name = "btnExportToLabCentral";
      this.btnExportToLabCentral.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      this.btnExportToLabCentral.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportToLabCentral_ItemClick);
      // 
      // popupMenu1
      // 
      this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(this.btnAdd),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnRemove),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnRename),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnDuplicate),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnExportToLabCentral),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnAddGroup, true),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnCut, true),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo)});
      this.popupMenu1.Manager = this.barManager1;
      this.popupMenu1.Name = "popupMenu1";
      // 
      // imageCollection1
      // 
      this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
      this.imageCollection1.Images.SetKeyName(0, "textbox_16x16.png");
      // 
      // TreeView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainerControl1);
      this.Name = "TreeView";
      this.Size = new System.Drawing.Size(320, 284);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
      this.splitContainerControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    #region Tree Control Helper Class

    /// <summary>
    /// Interface to abstract the difference between TreeViewEx (not used anymore) and TreeListTree
    /// </summary>
    public interface ITreeCtrl
    {
      /// <summary>
      /// The node objects passed through this interface are the control's own nodes, and callers
      /// treat them as opaque handles.
      /// </summary>
      System.Windows.Forms.Control Control { get; }
      void FillList(bool Begin);
      object AddItem(string Name, object Tag, object Parent, int Image, int SelectedImage);
      void RemoveItem(object Item);
      object FindSolutionItem(object Node, SolutionItem si);
      object GetSelectedNode();
      object GetSelectedGroup();
      void SelectItem(object Item);
      void SelectItemByName(string SubDir, string Name);
      void MoveItem(object Item, GroupItem gi);
      void SetItemName(object Item, string Name);
      string GetGroupName(object Group);
      void SetGroupName(GroupItem gi, string Name);
      int GetNumGroupItems(GroupItem gi);
      void EnsureVisible(object Item);
      void ExpandGroup(GroupItem gi, bool Expand);
      /// <summary>
      /// Resolves a screen point to an item node and its group node. Either result can be null.
      /// </summary>
      void CalcHitInfo(Point pt, ref object ContextItem, ref object ContextGroup);
      GroupItem GetGroupItem(object Group);
      SolutionItem GetSolutionItem(object Item);
      void Invalidate(object Item);
      void ReadWriteSettings(bool Read, ref string Settings);
      void Sort(object Node, bool Recursive);
    }

    /// <summary>
    /// Tree control for this dialog based on TreeList.  Constructor takes a TreeList already created since
    /// caller needs it for other stuff.
    /// </summary>
    private class TreeListTree : ITreeCtrl
    {
      TreeList _tl;
      TreeListColumn _colName;

      /// <summary>
      /// Sets up a read-only, single-column tree whose column stores each node's label. Column
      /// headers, indicators, lines and the built-in menus are switched off. Dragging several nodes
      /// is enabled only when drag and drop is allowed.
      /// </summary>
      public TreeListTree(TreeList tl, string RootName, bool AllowDragDrop)
      {
        _tl = tl;
        // 
        // _tl
        // 
        _tl.Dock = System.Windows.Forms.DockStyle.Fill;
        _tl.Location = new System.Drawing.Point(0, 0);

        _tl.OptionsBehavior.Editable = false;
        _tl.OptionsCustomization.AllowFilter = false;
        _tl.OptionsCustomization.AllowSort = false;
        if (AllowDragDrop)
        {
          _tl.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Multiple;
          _tl.OptionsDragAndDrop.DropNodesMode = DevExpress.XtraTreeList.DropNodesMode.Standard;
        }
        _tl.OptionsFilter.AllowFilterEditor = false;
        _tl.OptionsMenu.EnableColumnMenu = false;
        _tl.OptionsMenu.EnableFooterMenu = false;
        _tl.OptionsMenu.EnableNodeMenu = false;

        _tl.OptionsView.ShowIndicator = false;
        _tl.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.False;
        _tl.OptionsView.ShowVertLines = false;
        _tl.OptionsView.ShowHorzLines = false;
        _tl.OptionsView.ShowColumns = false;

        _tl.Appearance.FocusedCell.Options.UseForeColor = true;
        _tl.Appearance.FocusedCell.Options.UseBackColor = true;
        _tl.Appearance.FocusedCell.BackColor = ThemeSelectionColor;
        _tl.Appearance.FocusedCell.ForeColor = Color.Black;

        _colName = _tl.Columns.AddVisible("Name");
        _colName.Caption = RootName;
      }

      /// <summary>
      /// Reading an empty string expands each top-level node and leaves its children alone.
      /// Otherwise the tab-separated paths are expanded. Writing joins each top-level node's
      /// expanded paths with tabs.
      /// </summary>
      public void ReadWriteSettings(bool Read, ref string Settings)
      {
        char chDelimiter = '\t';
        
        if (Read)
        {
          if (string.IsNullOrEmpty(Settings))
          {
            // Default: Expand 1st group only
            foreach (TreeListNode tln in _tl.Nodes)
            {
              tln.Expand(false);  // Don't care about child nodes
            }
            return;
          }
          string[] asn = Settings.Split(new char[] { chDelimiter });
          TreeView.SetExpandedNodes(_tl.Nodes, _colName, asn);
        }
        else
        {
          Settings = "";
          foreach (TreeListNode child in _tl.Nodes)
          {
            string sChild = TreeView.GetExpandedNodes(child, _colName, chDelimiter.ToString());
            if (!string.IsNullOrEmpty(sChild))
            {
              if (!string.IsNullOrEmpty(Settings))
                Settings += chDelimiter;
              Settings += sChild;
            }
          }
        }
      }

      public System.Windows.Forms.Control Control { get { return _tl; } }

      public void Invalidate(object Item)
      {
        if (null == Item)
          _tl.Invalidate();
        else
        {
          TreeListNode tln = Item as TreeListNode;
          if (null != tln)
            _tl.InvalidateNode(tln);
        }
      }

      /// <summary>
      /// A null parent appends a top-level node. The label goes into the Name column, and the tag
      /// identifies the node as a group or an item.
      /// </summary>
      public object AddItem(string Name, object Tag, object Parent, int Image, int SelectedImage)
      {
        TreeListNode p = Parent as TreeListNode;
        TreeListNode n = _tl.AppendNode(null, p);
        n.SetValue(_colName, Name);
        n.ImageIndex = Image;
        n.SelectImageIndex = SelectedImage;
        n.Tag = Tag;
        return n;
      }

      /// <summary>
      /// Converts screen coordinates to client coordinates first. A hit on a group sets only the
      /// group. A hit on an item sets the item and its parent's group node. The hit node is then
      /// focused, so focus handlers run before the menu acts. A hit outside any cell leaves both
      /// null.
      /// </summary>
      public void CalcHitInfo(Point pt, ref object ContextItem, ref object ContextGroup)
      {
        ContextItem = null;
        ContextGroup = null;
        DevExpress.XtraTreeList.TreeListHitInfo Info = _tl.CalcHitInfo(_tl.PointToClient(pt));
        if (null != Info && Info.InRowCell)
        {
          SolutionItem si = Info.Node.Tag as SolutionItem;
          if (null == si)  // Handles clicking on a sub-group tag but 2016-07-25 no need to traverse down the chain since AddGroup is fixed
            ContextGroup = Info.Node;  // Not the root, maybe should pass back GroupItem instead, if the root node is needed..
          else
          {
            ContextItem = Info.Node;
            GroupItem gi = Info.Node.ParentNode.Tag as GroupItem;
            ContextGroup = gi.Tag;
          }
          // 2016-03-02 Even though the item is selected, the node does not have focus.  This is a problem for the PGRF
          // editor when BRIRIBEX is open, etc.  There are other potential problems for the task bar menus
          if (_tl.FocusedNode != Info.Node)
            _tl.FocusedNode = Info.Node;
        }
      }

      public void ExpandGroup(GroupItem gi, bool Expand)
      {
        TreeListNode n = gi.Tag as TreeListNode;
        if (Expand)
        {
          if (!n.Expanded)
            n.Expand(false);
        }
        else
        {
          if (n.Expanded)
            n.Collapse(false);
        }
      }

      /// <summary>
      /// Sorts all of the nodes
      /// </summary>
      /// <param name="Begin"></param>
      public void FillList(bool Begin)
      {
        // Begin does nothing. At the end, every top-level node is sorted recursively and the
        // column fitted. When only one top-level node exists, it is expanded by one level.
        if (!Begin)
        {
          // Speed it up every so often and should be transparent to the users since it is only called when
          // the entire list has been filled just once
          NodeComparer comparer = new NodeComparer(_colName);
          // Sort individual group's nodes
          foreach (TreeListNode Group in _tl.Nodes)
          {
            Group.Sort(comparer, true);
          }
          _tl.BestFitColumns();
          if (1 == _tl.Nodes.Count)
          {
            TreeListNode tln = _tl.Nodes[0];
            tln.Expand(false);  // Expand the top group only if necessary and not children
          }
        }
      }

      /// <summary>
      /// Depth-first search under Node, or the whole tree when Node is null, comparing Tag by
      /// reference. The first match is returned, and null when there is none.
      /// </summary>
      public object FindSolutionItem(object Node, SolutionItem si)
      {
        TreeListNode tln = Node as TreeListNode;
        foreach (TreeListNode child in null == Node ? _tl.Nodes : tln.Nodes)
        {
          if (child.Tag == si)
            return child;
          object o = FindSolutionItem(child, si);
          if (null != o)
            return o;
        }
        return null;
      }

      public GroupItem GetGroupItem(object Group)
      {
        TreeListNode tln = Group as TreeListNode;
        if (null == tln)
          return null;
        return tln.Tag as GroupItem;
      }

      public string GetGroupName(object Group)
      {
        TreeListNode tln = Group as TreeListNode;
        if (null == tln)
          return "";
        return tln.GetValue(_colName).ToString();
      }

      /// <summary>
      /// Get the current number of items in a group
      /// </summary>
      /// <param name="gi"></param>
      /// <returns></returns>
      public int GetNumGroupItems(GroupItem gi)
      {
        // Counts direct children, subgroups included, so a group that holds only a subfolder is
        // not empty.
        if (null == gi)
          return 0;
        return (gi.Tag as TreeListNode).Nodes.Count;
      }

      /// <summary>
      /// On an item node, the result is its parent group. On any other node, it is that node
      /// itself.
      /// </summary>
      public object GetSelectedGroup()
      {
        TreeListNode tln = _tl.FocusedNode;
        if (null == tln)
          return null;
        SolutionItem si = tln.Tag as SolutionItem;
        if (null == si)  // No item selected, must be the group node
          return tln;  // Positioned on a group node OR no item in the list
        return tln.ParentNode;  // Positioned on an item node
      }

      public object GetSelectedNode()
      {
        return _tl.FocusedNode;
      }

      public SolutionItem GetSolutionItem(object Item)
      {
        TreeListNode tln = Item as TreeListNode;
        if (null == tln)
          return null;
        return tln.Tag as SolutionItem;
      }

      /// <summary>
      /// Accepts either a node or a GroupItem. The node is scrolled into view and focused, which
      /// raises FocusedNodeChanged.
      /// </summary>
      public void EnsureVisible(object Item)
      {
        GroupItem gi = null;
        TreeListNode tln = Item as TreeListNode;
        if (null == tln)
        {
          gi = Item as GroupItem;
          if (null != gi)
            tln = gi.Tag as TreeListNode;
        }
        if (null != tln)
        {
          _tl.MakeNodeVisible(tln);
          _tl.FocusedNode = tln;
        }
      }

      /// <summary>
      /// Moves the node only when its parent actually changes.
      /// </summary>
      public void MoveItem(object Item, GroupItem gi)
      {
        TreeListNode tln = Item as TreeListNode;
        TreeListNode NewParent = gi.Tag as TreeListNode;
        if (NewParent != tln.ParentNode)
          _tl.MoveNode(tln, NewParent);
      }

      public void RemoveItem(object Item)
      {
        TreeListNode tln = Item as TreeListNode;
        if (null != tln)
          _tl.Nodes.Remove(tln);
      }

      public void SelectItem(object Item)
      {
        TreeListNode tln = Item as TreeListNode;
        _tl.FocusedNode = tln;
      }

      /// <summary>
      /// Used by WB to establish a message reference when searching for a message definition that is in use
      /// by an item in the collection.
      /// </summary>
      /// <param name="SubDir"></param>
      /// <param name="Name"></param>
      public void SelectItemByName(string SubDir, string Name)
      {
        // Find the node for this item and select it.
        foreach (TreeListNode node in _tl.NodesIterator.All)
        {
          SolutionItem si = node.Tag as SolutionItem;
          if (null != si)
          {
            GroupItem gi = node.ParentNode.Tag as GroupItem;
            if (null != gi && string.Compare(si.Name, Name, true) == 0 && string.Compare(gi.SubDir, SubDir, true) == 0)
            {
              SelectItem(node);
              break;
            }
          }
        }
      }

      /// <summary>
      /// Only the last path segment is shown, so "A\C" is labelled "C".
      /// </summary>
      public void SetGroupName(GroupItem gi, string SubDir)
      {
        string Name = Path.GetFileName(SubDir);
        SetItemName(gi.Tag, Name);
      }

      public void SetItemName(object Item, string Name)
      {
        TreeListNode tln = Item as TreeListNode;
        tln.SetValue(_colName, Name);
      }

      /// <summary>
      /// For qtr and disableflags
      /// </summary>
      /// <param name="Node">Must be a GroupItem.Tag</param>
      /// <param name="Recursive"></param>
      public void Sort(object Node, bool Recursive)
      {
        // Sorts the children of a group node with NodeComparer. Recursive also sorts deeper
        // levels.
        TreeListNode tln = Node as TreeListNode;
        if (null == tln)
          return;  // Shouldn't happen
        tln.Sort(new NodeComparer(_colName), Recursive);
      }
      /// <summary>
      /// Post FillList sort so that group items are always sorted by their display name. The display name
      /// is not known when they are created because the new item is added to the tree first via
      /// ListChanged event then updated later when the Name property is updated.
      /// </summary>
      public class NodeComparer : IComparer<TreeListNode>
      {
        /// <summary>
        /// Groups, or any node that has children, sort before items. After that, labels compare
        /// case-insensitively with one leading '*' dirty mark ignored, so "*b" sorts after "a". A
        /// label that is just "*" is left as it is.
        /// </summary>
        TreeListColumn _col;
        public NodeComparer(TreeListColumn col)
        {
          _col = col;

        }
        void RemoveAsterisk(ref string Name)
        {
          if (Name.Length > 1 && '*' == Name[0])
            Name = Name.Substring(1);
        }

        public int Compare(TreeListNode x, TreeListNode y)
        {
          bool b1 = x.HasChildren || x.Tag is GroupItem;
          bool b2 = y.HasChildren || y.Tag is GroupItem;
          if (b1 && !b2)
            return -1;
          if (!b1 && b2)
            return 1;
          string Name1 = x.GetValue(_col) as string;
          RemoveAsterisk(ref Name1);  // For dirty names
          string Name2 = y.GetValue(_col) as string;
          RemoveAsterisk(ref Name2);  // For dirty names
          return System.String.Compare(Name1, Name2, true);
        }
      }
    }
    #endregion
  }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;

namespace Console.Shared
{
    /// <summary>
    /// The property editor of the Console: a tree of the objects (layouts, panels, items, ...)
    /// above a property grid that shows the [ConsoleBrowsable] properties of the objects
    /// selected in the tree, with a description below. Changes made in the grid go to the
    /// manager's UndoManager.
    /// </summary>
    public class PropertyManager : XtraUserControl
    {
        public enum FindTypeEnum { All, Text, FindText, Whole, WholeWord, Invalid, System, Changed }

        /// <summary>The object behind a tree node (loaded on demand when it is an IPropertiesObject).</summary>
        public class ObjectData
        {
            public object Object;
            public IPropertiesObject PropertiesObject;
            public string Name;
            public IconType Icon;

            public void Load()
            {
                if (PropertiesObject != null && !PropertiesObject.Loaded)
                    PropertiesObject.Load();
                if (PropertiesObject != null)
                    Object = PropertiesObject.GetObject();
            }
        }

        public class OnObjectActivatedArgs : EventArgs
        {
            public object SubObject;
            public OnObjectActivatedArgs(object SubObject) { this.SubObject = SubObject; }
        }

        public delegate void OnObjectActivatedHandler(object o, OnObjectActivatedArgs args);

        /// <summary>The host app (selection and undo of the panels).</summary>
        public IConsoleApp _ap;
        protected readonly IPropertiesRoot _ipr;

        public SplitContainerControl splitContainerControl1;
        public TreeList treeList1;
        public PropertyGridControl propertyGridControl1;
        public PropertyDescriptionControl propertyDescriptionControl1;

        private readonly UndoManager _UndoManager = new UndoManager();
        private string _PendingName;
        private readonly List<KeyValuePair<TreeListNode, object>> _PendingOld = new List<KeyValuePair<TreeListNode, object>>();
        private bool _ReadOnly;
        private bool _Selecting;

        public PropertyManager(IPropertiesRoot ipr)
        {
            _ipr = ipr;
            splitContainerControl1 = new SplitContainerControl();
            treeList1 = new TreeList();
            propertyGridControl1 = new PropertyGridControl();
            propertyDescriptionControl1 = new PropertyDescriptionControl();

            splitContainerControl1.Dock = DockStyle.Fill;
            splitContainerControl1.Horizontal = false;
            splitContainerControl1.FixedPanel = SplitFixedPanel.Panel2; // the description (and search) pane keeps its height
            splitContainerControl1.SplitterPosition = 150;

            treeList1.Dock = DockStyle.Top;
            treeList1.Height = 160;
            treeList1.Columns.Add(new DevExpress.XtraTreeList.Columns.TreeListColumn { FieldName = "Name", Caption = "Name", Visible = true });
            treeList1.OptionsSelection.MultiSelect = true;
            treeList1.OptionsSelection.SelectNodesOnRightClick = true;   // the node whose actions a right-click opens is the one shown
            treeList1.OptionsView.ShowColumns = false;
            treeList1.OptionsBehavior.Editable = false;
            treeList1.SelectionChanged += (s, e) => ShowSelectedNodes();
            treeList1.FocusedNodeChanged += (s, e) => ShowSelectedNodes();
            treeList1.BeforeExpand += (s, e) => HandleBeforeExpand(s, e);
            treeList1.DoubleClick += (s, e) => { if (treeList1.FocusedNode != null) OnShow(treeList1.FocusedNode); };
            treeList1.MouseUp += TreeList1_MouseUp;

            propertyGridControl1.Dock = DockStyle.Fill;
            propertyGridControl1.BrowsableAttributes = new AttributeCollection(new ConsoleBrowsableAttribute(true));
            propertyGridControl1.CellValueChanging += PropertyGridControl1_CellValueChanging;
            propertyGridControl1.CellValueChanged += PropertyGridControl1_CellValueChanged;

            propertyDescriptionControl1.Dock = DockStyle.Fill;
            propertyDescriptionControl1.PropertyGrid = propertyGridControl1;

            splitContainerControl1.Panel1.Controls.Add(propertyGridControl1);
            splitContainerControl1.Panel1.Controls.Add(treeList1);
            splitContainerControl1.Panel2.Controls.Add(propertyDescriptionControl1);
            Controls.Add(splitContainerControl1);
            Size = new Size(300, 500);
            VisibleChanged += (s, e) => { if (!Visible) OnHide(); };
        }

        public UndoManager UndoManager { get { return _UndoManager; } }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set
            {
                _ReadOnly = value;
                propertyGridControl1.OptionsBehavior.Editable = !value;
            }
        }

        #region Tree
        /// <summary>Adds an object node (below Parent, or at the root) named Name, with the items of the object below it.</summary>
        public TreeListNode AddObject(object o, TreeListNode Parent, string Name, bool Select = true, IconType Icon = IconType.Other, IPropertiesObject PropertiesObject = null)
        {
            var od = new ObjectData { Object = o, Name = Name, Icon = Icon, PropertiesObject = PropertiesObject ?? o as IPropertiesObject };
            TreeListNode node = treeList1.AppendNode(new object[] { Name }, Parent);
            node.Tag = od;
            AddItems(node);
            // listed again when a collection changes (a handler of a node no longer in the tree takes itself off)
            foreach (var ncc in ItemCollections(o).OfType<INotifyCollectionChanged>())
            {
                NotifyCollectionChangedEventHandler h = null;
                h = (s, e) =>
                {
                    if (node.TreeList == null) { ncc.CollectionChanged -= h; return; }
                    var selected = SelectedObjects;
                    _Selecting = true;
                    try { AddItems(node); }
                    finally { _Selecting = false; }
                    SelectSubItems(selected);
                    if (selected.Count > 0 && treeList1.Selection.Count == 0) SelectNode(node, true);   // a removed item's parent shows in its place
                };
                ncc.CollectionChanged += h;
            }
            if (Select) SelectNode(node, true);
            return node;
        }

        /// <summary>The collections of an object's items: its properties marked [ConsoleBrowsableObjects].</summary>
        private static IEnumerable<IEnumerable<object>> ItemCollections(object o)
        {
            if (o == null) return Enumerable.Empty<IEnumerable<object>>();
            return o.GetType().GetProperties().Where(p => Attribute.IsDefined(p, typeof(ConsoleBrowsableObjectsAttribute)))
                .Select(p => p.GetValue(o, null) as IEnumerable<object>).Where(c => c != null);
        }

        /// <summary>Lists the items of a node's object below it (chart > Y axes > series), in place of those listed before.</summary>
        private void AddItems(TreeListNode node)
        {
            foreach (TreeListNode n in node.Nodes) n.Remove();
            foreach (var items in ItemCollections((node.Tag as ObjectData)?.Object))
                foreach (object item in items.ToList())
                    AddObject(item, node, GetName(item), false);
        }

        /// <summary>A right-click on the node of an object with actions opens its menu, for that object (the items' Tag, as their handlers read it).</summary>
        private void TreeList1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            object o = (treeList1.CalcHitInfo(e.Location).Node?.Tag as ObjectData)?.Object;
            PopupMenu menu = (o as IPropertyManagerSupport)?.ContextMenuActions;
            if (menu == null) return;
            foreach (BarItemLink l in menu.ItemLinks) l.Item.Tag = o;
            menu.ShowPopup(treeList1.PointToScreen(e.Location));
        }

        private IEnumerable<TreeListNode> AllNodes(TreeListNodes nodes)
        {
            foreach (TreeListNode n in nodes)
            {
                yield return n;
                foreach (var c in AllNodes(n.Nodes)) yield return c;
            }
        }

        public TreeListNode FindNode(object o)
        {
            if (o == null) return null;
            Func<TreeListNode> find = () => AllNodes(treeList1.Nodes).FirstOrDefault(n => (n.Tag as ObjectData)?.Object == o || (n.Tag as ObjectData)?.PropertiesObject == o);
            TreeListNode node = find();
            if (node != null) return node;
            // not listed yet: the panels of an open layout (and their items) are listed when its node is expanded
            foreach (TreeListNode n in AllNodes(treeList1.Nodes).Where(n => n.HasChildren && n.FirstNode == null && (n.Tag as ObjectData)?.Object is Control).ToList())
                HandleBeforeExpand(treeList1, new BeforeExpandEventArgs(n));
            return find();
        }

        /// <summary>Shows the whole tree (uc null) or the object uc (added when not in the tree) with its sub-object selected.</summary>
        public virtual TreeListNode ShowProperties(object uc, string Name = null, object subobject = null)
        {
            if (uc == null)
            {
                RefreshTree();
                return null;
            }
            TreeListNode node = FindNode(uc) ?? AddObject(uc, null, Name ?? GetName(uc), false);
            TreeListNode sub = subobject != null ? FindNode(subobject) : null;
            SelectNode(sub ?? node, true);
            return node;
        }

        /// <summary>Builds the tree again from the root (IPropertiesRoot.ShowAllProperties), keeping the selection and the expanded nodes.</summary>
        public void RefreshTree()
        {
            var selected = SelectedObjects;
            var expanded = AllNodes(treeList1.Nodes).Where(n => n.Expanded).Select(n => (n.Tag as ObjectData)?.Object).ToList();   // a parent before its children
            _Selecting = true;
            try
            {
                treeList1.BeginUpdate();
                treeList1.ClearNodes();
                _ipr?.ShowAllProperties(this);
                treeList1.EndUpdate();
                foreach (object o in expanded)
                {
                    var n = FindNode(o);
                    if (n != null) n.Expanded = true;
                }
            }
            finally
            {
                _Selecting = false;
            }
            SelectSubItems(selected);
        }

        public void RefreshProperties()
        {
            propertyGridControl1.Refresh();
        }

        public virtual void HandleBeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            (e.Node.Tag as ObjectData)?.Load();
        }

        /// <summary>Called when the manager is hidden.</summary>
        public virtual void OnHide() { }

        /// <summary>What can be brought into view for a node (null: nothing).</summary>
        public virtual object CanShow(TreeListNode n) { return null; }

        /// <summary>Brings a node's object into view.</summary>
        public virtual void OnShow(TreeListNode n) { }
        #endregion

        #region Selection
        public List<object> SelectedObjects
        {
            get
            {
                var list = new List<object>();
                foreach (TreeListNode n in treeList1.Selection)
                {
                    var od = n.Tag as ObjectData;
                    if (od?.Object != null) list.Add(od.Object);
                }
                return list;
            }
        }

        public void ClearSelection()
        {
            treeList1.Selection.Clear();
            ShowSelectedNodes();
        }

        private void SelectNode(TreeListNode node, bool Only)
        {
            if (node == null) return;
            if (Only) treeList1.Selection.Clear();
            treeList1.Selection.Add(node);
            treeList1.FocusedNode = node;
            treeList1.MakeNodeVisible(node);
            ShowSelectedNodes();
        }

        public void SelectSubItem(object o, bool Only)
        {
            SelectNode(FindNode(o), Only);
        }

        public void SelectSubItems(IEnumerable<object> list)
        {
            treeList1.Selection.Clear();
            if (list != null)
                foreach (var o in list)
                {
                    var n = FindNode(o);
                    if (n == null) continue;
                    treeList1.Selection.Add(n);
                    treeList1.MakeNodeVisible(n);
                }
            ShowSelectedNodes();
        }

        /// <summary>Focuses the grid row of a property.</summary>
        public void SelectProperty(string PropertyName, bool Focus)
        {
            var row = propertyGridControl1.GetRowByFieldName(PropertyName);
            if (row == null) return;
            propertyGridControl1.MakeRowVisible(row);
            propertyGridControl1.FocusedRow = row;
            if (Focus) propertyGridControl1.Focus();
        }

        /// <summary>Selects the node of an object activated elsewhere (and its sub-object); one already selected keeps the selection.</summary>
        public void OnObjectActivated(object o, OnObjectActivatedArgs args)
        {
            TreeListNode node = (args?.SubObject != null ? FindNode(args.SubObject) : null) ?? FindNode(o);
            SelectNode(node, !treeList1.Selection.Contains(node));
        }

        private void ShowSelectedNodes()
        {
            if (_Selecting) return;
            var objs = new List<object>();
            foreach (TreeListNode n in treeList1.Selection)
            {
                var od = n.Tag as ObjectData;
                if (od == null) continue;
                od.Load();
                if (od.Object != null) objs.Add(od.Object);
            }
            propertyGridControl1.SelectedObjects = objs.ToArray();
            // in design mode the layout's panels are selected (LayoutForm.SelectedPanels) as in the tree
            foreach (var cpb in AllNodes(treeList1.Nodes).Select(n => (n.Tag as ObjectData)?.Object).OfType<ConsolePanelBase>())
                cpb.Selected = AppInfo.DesignMode && objs.Contains(cpb);
        }
        #endregion

        #region Edits
        /// <summary>The old values of the property being edited (taken when its edit starts).</summary>
        private void PropertyGridControl1_CellValueChanging(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            string name = e.Row?.Properties?.FieldName;
            if (string.IsNullOrEmpty(name) || name == _PendingName) return;
            _PendingName = name;
            _PendingOld.Clear();
            foreach (TreeListNode n in treeList1.Selection)
            {
                object old = null;
                var od = n.Tag as ObjectData;
                if (od != null && GetCompoundProperty(od.Object, name, ref old))
                    _PendingOld.Add(new KeyValuePair<TreeListNode, object>(n, old));
            }
        }

        /// <summary>A changed value becomes an undo step (old value per object) and marks the panels dirty.</summary>
        private void PropertyGridControl1_CellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            string name = e.Row?.Properties?.FieldName;
            if (string.IsNullOrEmpty(name)) return;
            var undo = new UndoSetProperty(e.Row.Properties.Caption, name, e.Value);
            if (_PendingName == name)
                foreach (var kv in _PendingOld) undo.Add(kv.Key, kv.Value);
            _PendingName = null;
            _PendingOld.Clear();
            _UndoManager.Add(undo);
            foreach (TreeListNode n in treeList1.Selection)
            {
                var cp = (n.Tag as ObjectData)?.Object as IConsolePanel;
                if (cp != null) cp.IsDirty = true;
            }
        }
        #endregion

        #region Static helpers
        /// <summary>Sets a property by name; "A.B" sets B of the value of A (written back when A is a value).</summary>
        public static bool SetCompoundProperty(object obj, string Name, object Value)
        {
            if (obj == null || string.IsNullOrEmpty(Name)) return false;
            int dot = Name.IndexOf('.');
            PropertyDescriptor pd = TypeDescriptor.GetProperties(obj)[dot < 0 ? Name : Name.Substring(0, dot)];
            if (pd == null) return false;
            if (dot >= 0)
            {
                object sub = pd.GetValue(obj);
                if (!SetCompoundProperty(sub, Name.Substring(dot + 1), Value)) return false;
                if (sub != null && sub.GetType().IsValueType && !pd.IsReadOnly) pd.SetValue(obj, sub);
                return true;
            }
            if (pd.IsReadOnly) return false;
            if (Value != null && !pd.PropertyType.IsInstanceOfType(Value))
            {
                var tc = pd.Converter;
                if (tc != null && tc.CanConvertFrom(Value.GetType())) Value = tc.ConvertFrom(Value);
                else Value = Convert.ChangeType(Value, pd.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
            }
            pd.SetValue(obj, Value);
            return true;
        }

        public static bool GetCompoundProperty(object obj, string Name, ref object Value)
        {
            if (obj == null || string.IsNullOrEmpty(Name)) return false;
            int dot = Name.IndexOf('.');
            PropertyDescriptor pd = TypeDescriptor.GetProperties(obj)[dot < 0 ? Name : Name.Substring(0, dot)];
            if (pd == null) return false;
            object v = pd.GetValue(obj);
            if (dot >= 0) return GetCompoundProperty(v, Name.Substring(dot + 1), ref Value);
            Value = v;
            return true;
        }

        /// <summary>The name an object is listed under (DisplayName, Name, else its text).</summary>
        public static string GetName(object o)
        {
            if (o == null) return "";
            foreach (string p in new[] { "DisplayName", "Name" })
            {
                var pi = o.GetType().GetProperty(p, BindingFlags.Instance | BindingFlags.Public);
                string s = pi?.GetValue(o, null) as string;
                if (!string.IsNullOrEmpty(s)) return s;
            }
            return o.ToString();
        }

        /// <summary>True when a channel of that name is in the channel database.</summary>
        public static bool ChannelExists(string ChannelName)
        {
            if (string.IsNullOrEmpty(ChannelName)) return false;
            short type = 0;
            int h = 0;
            try { return RDB.RDBGetHandle(ChannelName, "Channel Name", ref type, ref h) == 0; }
            catch (DllNotFoundException) { return false; }
        }

        /// <summary>
        /// Whether a property's text matches a search: All/Changed every text (Changed: only a
        /// value other than its default), Text/FindText a text containing a search string,
        /// Whole/WholeWord/System a channel name standing alone, Invalid a channel property naming
        /// no channel.
        /// </summary>
        public static bool IsMatch(FindTypeEnum FindType, List<string> SearchText, PropertyInfo pi, string Text)
        {
            switch (FindType)
            {
                case FindTypeEnum.All:
                    return true;
                case FindTypeEnum.Changed:
                    {
                        var dv = pi?.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() as DefaultValueAttribute;
                        return dv == null || !string.Equals(Convert.ToString(dv.Value, System.Globalization.CultureInfo.InvariantCulture), Text, StringComparison.Ordinal);
                    }
                case FindTypeEnum.Invalid:
                    {
                        var ed = pi?.GetCustomAttributes(typeof(EditorAttribute), true).OfType<EditorAttribute>().FirstOrDefault();
                        bool isChannel = ed != null && ed.EditorTypeName.IndexOf("ChannelEditor", StringComparison.Ordinal) >= 0;
                        return isChannel && Text.Length > 0 && !ChannelExists(Text);
                    }
                case FindTypeEnum.Text:
                case FindTypeEnum.FindText:
                    return SearchText != null && SearchText.Any(s => Text.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0);
                default:
                    return SearchText != null && SearchText.Any(s => FindHelper.FindChanInLine(Text, s) != null);
            }
        }
        #endregion
    }
}

/*
 * Hosts one solution layout item for editing: setting Item loads or reuses its LayoutForm, places
 * it in the left panel of the split container and creates a PropertyManager in the right panel.
 * The editor also acts as the IConsoleApp host for that form, so panel additions, removals,
 * activations and selections come back here and are turned into property-tree refreshes and
 * selections. Through IPropertiesRoot it supplies the tree itself: the layout form as root, with a
 * child for each panel user control and each connector. Callbacks that use pm without a null check
 * need Item to have been set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using SolutionData;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid.Events;
using Console;
using Console.Shared;
using static Console.ConnectorDraw;
using System.Drawing;
using PropertyManager = Console.Shared.PropertyManager;

namespace SolutionEditors
{
    public partial class LayoutEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor, Console.Shared.IConsoleApp, Console.Shared.IPropertiesRoot
    {
        /// <summary>
        /// Layout being edited; Item is cast to both this and _Item, so one object normally fills
        /// both.
        /// </summary>
        private IBaseLayout _Layout = null;
        private SolutionItem _Item = null;
        private PropertyManager pm;
        /// <summary>
        /// Root node added by ShowAllProperties; UpdateDisplayName writes the layout's DisplayName
        /// into its "Name" value.
        /// </summary>
        private TreeListNode ParentNode;
        /// <summary>
        /// True only while LoadFromXml runs, so CanAddPanel accepts the saved panels even for a
        /// read-only item.
        /// </summary>
        private bool _IsLoading = false;
        private LayoutForm LayoutForm { get { return _Layout == null ? null : _Layout.Form; } }

        /// <summary>
        /// PropsHide is a field initializer, so it already exists when this constructor body runs.
        /// </summary>
        public LayoutEditor()
        {
            InitializeComponent();

            PropsHide.LoadPropertiesToHide();
        }

        public object Item
        {
            get
            {
                return _Layout;
            }

            // Loads the form on first open, re-hosts it if another main frame owns it, then shows
            // it and attaches the property manager.
            set
            {
                _Item = value as SolutionItem;
                _Layout = value as IBaseLayout;
                Application.UseWaitCursor = true;
                bool bNewLayout = false;

                if (_Layout.Form == null)
                {
                    bNewLayout = true;
                    LayoutForm lf = new LayoutForm(this);
                    _Layout.Form = lf;
                    // The flag is cleared right after loading, before the result is checked.
                    _IsLoading = true;
                    bool ok = lf.LoadFromXml(_Layout.Xml);

                    if (_Layout.Form.IsToolbar)
                        _Layout.Form.DisplayName = _Item.DisplayName;

                    _IsLoading = false;

                    // Clearing Form lets a later set try the XML again; the return happens before
                    // pm is created, so the editor stays without properties.
                    if (!ok)
                    {
                        _Layout.Form = null;
                        Application.UseWaitCursor = false;
                        Solution.MsgBox(Properties.Resources.LAYOUT_LOAD_ERROR, MessageBoxButtons.OK, MessageBoxIcon.None);
                        return;
                    }

                    // Read-only is pushed to each panel that implements IConsolePanel; null panel
                    // entries are skipped.
                    if (_Item.ReadOnly)
                        foreach (var pf in lf.Panels)
                            if (pf != null)
                            {
                                var ip = pf.Panel as IConsolePanel;
                                if (ip != null) ip.ReadOnly = true;
                            }

                    // Cleared so that loading and the read-only pass do not show up as unsaved
                    // changes.
                    lf.IsDirty = false;
                }
                else
                    if ((_Layout.Form.MainFrame).GetType() != typeof(LayoutEditor))
                {
                    // A form already hosted by a main frame of another type is taken over and
                    // embedded like a new one.
                    bNewLayout = true;
                    _Layout.Form.MainFrame = this;
                }

                if (bNewLayout)
                {
                    // A Form must stop being top-level before it can be added to another control's
                    // Controls collection.
                    _Layout.Form.TopLevel = false;
                    _Layout.Form.Dock = DockStyle.Fill;
                    splitContainerControl1.Panel1.Controls.Add(_Layout.Form);
                }

                LayoutForm.Show();
                LayoutForm.OnUpdateData();
                LayoutForm.OnUpdateUI();


                // Returns at once after the first call, so pm and its event handlers are created
                // once per editor.
                AddPropertyManager();
                bool ForceRefresh = LayoutForm.IsToolbar;

                if (bNewLayout && !_Item.ReadOnly)
                {
                    // During load some panels may not have been initialized with their proper settings, 
                    // so call Fixup
                    List<String> FixupMessages = new List<string>();
                    // Runs only for newly embedded, writable layouts; each message becomes one
                    // line of the warning, e.g. two messages give two lines, and the property grid
                    // is then refreshed.
                    _Layout.Fixup(FixupMessages, pm);
                    if (FixupMessages.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var sMessage in FixupMessages)
                            sb.AppendLine(sMessage);
                        Solution.MsgBox(string.Format(Resource1.LAYOUT_FIXUP, sb.ToString()),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ForceRefresh = true;
                    }
                }

                if (ForceRefresh)
                    pm.RefreshProperties();

                Application.UseWaitCursor = false;
            }
        }

        public FindItem FindItem
        {
            // Values other than PanelFindItem are ignored; the sub-object is preferred, otherwise
            // the child form's panel is selected before the named property.
            set
            {
                PanelFindItem pfi = value as PanelFindItem;
                if (pfi == null)
                    return;

                object o = pfi._SubObject == null ? pfi._ChildForm.Panel : pfi._SubObject;
                pm.SelectSubItem(o, true);
                pm.SelectProperty(pfi._PropertyName, true);
            }
        }

        #region IEditorView Members

        public void RefreshProperties()
        {
            if (pm != null)
                pm.RefreshProperties();
        }

        public bool ReadOnly
        {
            get
            {
                // Counts as read-only until an item is set; the setter ignores its value.
                return _Item == null || _Item.ReadOnly;
            }

            set
            {
            }
        }

        public string MessageBoxTitle
        {
            get { return global::SolutionEditors.Properties.Resources.LAYOUT_DIALOG_CAPTION; }
        }
        #endregion

        #region IConsoleApp Members

        public bool CanAddPanel(string strPanelType, bool Precheck)
        {
            // Read-only items refuse new panels except during XML loading.
            if (ReadOnly && !_IsLoading)
                return false;

            Type t = null;
            string DisplayName = "";
            bool SingleInstance = false;
            int count = Int32.MaxValue;
            if (!PanelItem.GetPanelTypeInfo(strPanelType, ref t, ref DisplayName, ref SingleInstance, ref count))
                return false;

            // A single-instance type that already has one panel is refused with a message, e.g.
            // asking for a second such panel shows PANEL_ALREADY_EXIST and returns false.
            if (_Layout.Form.GetPanelTypeCount(strPanelType) == 1 && SingleInstance)
            {
                string sMessage = String.Format(Console.Shared.Resources.PANEL_ALREADY_EXIST, DisplayName);
                XtraMessageBox.Show(this, sMessage, Console.Shared.AppInfo.Name);
                return false;
            }

            return true;
        }

        public bool CanClosePanel()
        {
            return !ReadOnly;
        }

        /// <summary>
        /// Duplication does nothing in this editor and the duplicate menu is left unfilled.
        /// </summary>
        public void DuplicatePanel(LayoutForm lf, object p, Rectangle Bounds, String DisplayName)
        {
        }

        public void FillDuplicateMenu(BarSubItem menuDuplicate, ItemClickEventHandler Handler, LayoutForm Layout)
        {

        }

        /// <summary>
        /// No hot keys are handled here, and every layout reports itself as floating.
        /// </summary>
        public bool HandleHotKey(ref Message msg, Keys keyData)
        {
            return false;
        }

        public bool IsLayoutFloating(LayoutForm lf)
        {
            return true;
        }

        public void LayoutClosed(LayoutForm lf, bool Dirty = true)
        {
        }

        public void PanelActivated(object o, object subobject)
        {
            if (o == null) return;

            Control c = o as Control;
            if (c != null)
                c.Focus();

            // BeginInvoke posts the activation to pm's message queue, so it runs after the current
            // event handler returns.
            pm.BeginInvoke(new PropertyManager.OnObjectActivatedHandler(pm.OnObjectActivated), new object[] { o, new Console.Shared.PropertyManager.OnObjectActivatedArgs(subobject) });
        }

        #endregion

        public void AddPropertyManager()
        {
            if (pm != null)
                return;

            pm = new PropertyManager(this);
            pm.ReadOnly = _Item.ReadOnly;

            // Adding pm to Panel2 afterwards moves it out of fp, because a control has only one
            // parent.
            XtraForm fp = new XtraForm();
            fp.Text = Console.Shared.Resources.PropertyManager;
            fp.KeyPreview = true;
            Point p = Location;

            fp.Controls.Add(pm);
            pm.Dock = DockStyle.Fill;

            splitContainerControl1.Panel2.Controls.Add(pm);
            pm._ap = this;

            pm.ShowProperties(null, null, null);
            // Chaining to the collection's undo manager makes property edits part of that
            // manager's undo history.
            pm.UndoManager.Parent = _Item.Collection.UndoManager;
            pm.UndoManager.UndoCalled += UndoManager_UndoCalled;

            pm.propertyGridControl1.CellValueChanged += PropertyGridControl1_CellValueChanged;
        }

        /// <summary>
        /// An undo or redo of a DisplayName set updates the tree node, as a direct edit in the grid
        /// does.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            UndoSetProperty usp = Item as UndoSetProperty;
            if (usp != null && "DisplayName" == usp.Name)
                UpdateDisplayName();
        }

        private void PropertyGridControl1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if ("DisplayName" == e.Row.Properties.FieldName)
                UpdateDisplayName();
            else
                if ("LoadOnStartup" == e.Row.Properties.FieldName)
                if (LayoutForm != null)
                {
                    // Switching LoadOnStartup off also clears the solution's default layout when
                    // that default is this item.
                    if (!LayoutForm.LoadOnStartup)
                    {
                        if (SolutionData.Solution.Layouts.DefaultLayout == _Item)
                            SolutionData.Solution.Layouts.DefaultLayout = null;
                    }
                }
        }

        private void UpdateDisplayName()
        {
            if (LayoutForm != null)
            {
                if (ParentNode != null)
                    ParentNode.SetValue("Name", LayoutForm.DisplayName);
            }
        }

        /// <summary>
        /// DisplayName is not used; the control is activated with no sub-object.
        /// </summary>
        public void PanelProperties(object uc, String DisplayName = null)
        {
            if (pm != null && uc != null)
                pm.BeginInvoke(new PropertyManager.OnObjectActivatedHandler(pm.OnObjectActivated), new object[] { uc, new Console.Shared.PropertyManager.OnObjectActivatedArgs(null) });
        }

        public void SubObjectsSelected(IEnumerable<object> SubObjects)
        {
            // If any given object is not yet selected, the selection is cleared once before
            // selecting; an empty sequence clears nothing.
            foreach (object o in SubObjects)
                if (!pm.SelectedObjects.Contains(o))
                {
                    pm.ClearSelection();
                    break;
                }

            pm.SelectSubItems(SubObjects);
        }

        public DialogResult Toolbar_ExportBeforeImport()
        {
            return DialogResult.None;
        }

        public void UpdatePanelBackground(Object o)
        {
            ConsoleAppHelper.UpdatePanelBackground(o, Solution.Layouts.PanelBackground);
        }

        /// <summary>
        /// The message type is ignored; every message is shown with OK and no icon.
        /// </summary>
        public void _MsgNotify(string sMessage, MsgLog.eMsgType eType = MsgLog.eMsgType.Information)
        {
            Solution.MsgBox(sMessage, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public void OnPanelAdded(object ucPanelAdded)
        {
            // Only a user control hosted in a ChildForm, or a connector, is handled; anything else
            // is ignored.
            ChildForm cf = (ucPanelAdded as UserControl)?.ParentForm as ChildForm;
            CDItem connector = null;
            if (cf == null)
                connector = ucPanelAdded as CDItem;
            if (cf != null || connector != null)
            {
                (ucPanelAdded as IConsolePanel)?.OnUpdateData();

                 pm.RefreshTree();

                object toSelect = null;
                if (cf != null)
                {
                    // A panel that belongs to a group selects the whole group; otherwise the panel
                    // itself is selected.
                    var o = LayoutForm.GetGroup(cf);
                    if (o.Count > 0)
                        pm.SelectSubItems(o);
                    else
                        toSelect = cf.Panel;
                }

                if (connector != null)
                    toSelect = connector;

                if (toSelect != null)
                    pm.SelectSubItem(toSelect, true);
            }
        }

        public void OnPanelRemoved(object ucPanelRemoved)
        {
            object o = null;

            // A user control whose parent form is not a ChildForm leaves o null, so the tree is
            // not refreshed.
            UserControl uc = ucPanelRemoved as UserControl;
            if (uc != null)
                o = uc.ParentForm as ChildForm;

            if (uc == null)
                o = ucPanelRemoved as CDItem;

            if (o != null)
                pm.RefreshTree();
        }

        public UndoManager UndoManager
        {
            // Null until AddPropertyManager has run.
            get { return pm?.UndoManager; }
        }

        PropertiesHide PropsHide = new PropertiesHide();
        public bool IsPanelToHide(string strPanelType)
        {
            return PropsHide.IsPanelToHide(strPanelType);
        }

        public bool IsPropertyToHide(string strType, string strPropName, object[] objects)
        {
            return PropsHide.IsPropertyToHide(strType, strPropName, objects);
        }

        /// <summary>
        /// The pm parameter is used here, not the field; ParentNode is stored for later DisplayName
        /// updates.
        /// </summary>
        void Console.Shared.IPropertiesRoot.ShowAllProperties(Console.Shared.PropertyManager pm)
        {
            LayoutForm lf = _Layout.Form;
            ParentNode =
                pm.AddObject(lf, null, lf.Text);

            foreach (var p in lf.Panels)
            {
                // Panels without a user control are left out of the tree.
                var uc = PanelHelper.GetPanelUserControl(p);
                if (uc != null)
                    pm.AddObject(uc,
                        ParentNode,
                        p.Text);
            }

            // Every connector gets the same CONNECTOR label.
            foreach (var cd in lf.Connectors.Items)
                pm.AddObject(cd, ParentNode, Resource1.CONNECTOR);
        }
    }
}

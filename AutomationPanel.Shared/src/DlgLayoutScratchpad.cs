/*
 * Hosts a layout editor as a scratchpad: a LayoutForm runs as a docked, non-top-level child of
 * panel1 with the snap grid on, and a hidden PropertyManager sits in the same panel. The dialog
 * acts as the layout's host, answering most host callbacks permissively or with no action. Panel
 * activation, addition, removal and selection become PropertyManager tree refreshes and
 * selections. ShowAllProperties builds that tree from the layout, its panels and its connectors.
 * The constructor creates the UndoManager before AddPropertyManager and refreshes the tree only
 * once both the layout and the manager exist.
 */
using static Console.ConnectorDraw;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Console.Shared
{
    public partial class DlgLayoutScratchpad : Form, IConsoleApp, IPropertiesRoot
    {
        private LayoutForm _layoutForm;
        private PropertyManager pm;
        public string MessageBoxTitle => Text;
        public bool ReadOnly { get; set; }
        public UndoManager UndoManager { get; set; }
        private TreeListNode ParentNode;
        public DlgLayoutScratchpad()
        {
            InitializeComponent();
            _layoutForm = new LayoutForm(this);
            _layoutForm.IsInScratchpad = true;
            _layoutForm.Dock = DockStyle.Fill;
            _layoutForm.ShowSnapGrid = true;
            _layoutForm.SnapToGrid = true;
            // A form can be added to another control's Controls only when TopLevel is false, and
            // the panel1 add further down relies on that.
            _layoutForm.TopLevel = false;
            _layoutForm.Show();
            _layoutForm.OnUpdateData();
            _layoutForm.OnUpdateUI();
            this.UndoManager = new UndoManager();
            AddPropertyManager();
            panel1.Controls.Add(this._layoutForm);
            pm.RefreshTree();

        }

        /// <summary>
        /// Closing by the user or from code only hides the dialog and cancels the close, so the
        /// layout, its panels and the undo history stay alive for the next Show; application and
        /// system closes go ahead.
        /// </summary>
        private void ScratchPadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
            {
                this.Hide();
                e.Cancel = true;
            }
        }

        public void AddPropertyManager()
        {
            if (pm != null) return;
            pm = new PropertyManager(this);
            pm.ReadOnly = false;
            XtraForm form = new XtraForm();
            form.Text = Resources.PropertyManager;
            form.KeyPreview = true;
            form.Controls.Add(pm);
            pm.Dock = DockStyle.Fill;
            pm.Visible = false;
            // A control has one parent, so this add moves pm out of the XtraForm created above and
            // into panel1, where it stays invisible.
            panel1.Controls.Add(pm);
            pm._ap = this;
            pm.ShowProperties(null, null, null);
            // Chains the manager's undo stack under the dialog's own UndoManager, which the
            // constructor creates before this method runs.
            pm.UndoManager.Parent = this.UndoManager;
        }

        /// <summary>
        /// The host callbacks from here on mostly allow everything or do nothing: messages are
        /// dropped, any panel may be added or closed, nothing is hidden and no hot key is handled.
        /// </summary>
        public void _MsgNotify(string sMessage, MsgLog.eMsgType eType = MsgLog.eMsgType.MSGLOG_TYPE_ERROR)
        {
        }

        public bool CanAddPanel(string strPanelType, bool Precheck)
        {
            return true;
        }

        public bool CanClosePanel()
        {
            return true;
        }

        public void DuplicatePanel(LayoutForm lf, object p, Rectangle Bounds, string DisplayName)
        {
        }

        public void FillDuplicateMenu(DevExpress.XtraBars.BarSubItem menuDuplicate, DevExpress.XtraBars.ItemClickEventHandler Handler, LayoutForm Layout)
        {

        }

        public bool HandleHotKey(ref Message msg, Keys keyData)
        {
            return false;
        }

        public bool IsLayoutFloating(LayoutForm lf)
        {
            return true;
        }

        public bool IsPanelToHide(string strPanelType)
        {
            return false;
        }

        public bool IsPropertyToHide(string strType, string strPropName, object[] objects)
        {
            return false;
        }

        public void LayoutClosed(LayoutForm lf, bool Dirty = true)
        {
        }

        public void PanelActivated(object o, object subobject)
        {
            if (o == null)
            {
                return;
            }

            (o as Control)?.Focus();
            // BeginInvoke queues the activation on the manager's UI thread, so the property view
            // updates after the current handler has returned.
            pm.BeginInvoke(new PropertyManager.OnObjectActivatedHandler(pm.OnObjectActivated), new object[] { o, new PropertyManager.OnObjectActivatedArgs(subobject) });
        }

        /// <summary>
        /// Accepts a user control whose parent form is a ChildForm, or a connector item; anything
        /// else is ignored. The ChildForm case is checked first.
        /// </summary>
        public void OnPanelAdded(object ucPanelAdded)
        {
            ChildForm cf = (ucPanelAdded as UserControl)?.ParentForm as ChildForm;
            CDItem? cdi = null;
            if (cf == null && ucPanelAdded is CDItem)
            {
                cdi = (CDItem)ucPanelAdded;
            }
            if (cf != null || cdi != null)
            {
                // Refresh tree
                (ucPanelAdded as IConsolePanel)?.OnUpdateData();
                pm.RefreshTree();
                object? so = null;
                // Come up in group of items in the ParentForm
                if (cf != null)
                {
                    var layout = _layoutForm;
                    List<object> objs = layout.GetGroup(cf);
                    // A panel in a layout group selects every member of the group; a panel outside
                    // any group selects its ChildForm's Panel object instead.
                    if (objs.Count > 0)
                    {
                        pm.SelectSubItems(objs);
                    }
                    else
                    {
                        so = cf.Panel;
                    }
                }
                if (cdi != null)
                {
                    so = cdi;
                }
                if (so != null)
                {
                    pm.SelectSubItem(so, true);
                }
            }
        }

        /// <summary>
        /// A user control triggers a refresh only while it still has a ChildForm parent; any other
        /// input counts only if it is a CDItem.
        /// </summary>
        public void OnPanelRemoved(object ucPanelRemoved)
        {
            object? cf = null;
            var uc = ucPanelRemoved as UserControl;
            if (uc != null)
            {
                cf = uc.ParentForm as ChildForm;
            }
            if (uc == null)
            {
                cf = (ucPanelRemoved as CDItem);
            }
            if (cf != null)
            {
                // Refresh tree
                pm.RefreshTree();
            }
        }

        public void PanelProperties(object uc, string DisplayName = null)
        {
        }

        /// <summary>
        /// Clears the current selection when any incoming object is not already selected. Example:
        /// with A and B selected, passing [A, C] clears before selecting, while passing [A] selects
        /// without clearing.
        /// </summary>
        public void SubObjectsSelected(IEnumerable<object> SubObjects)
        {
            foreach (var s in SubObjects)
            {
                if (!pm.SelectedObjects.Contains(s))
                {
                    pm.ClearSelection();
                    break;
                }
            }
            pm.SelectSubItems(SubObjects);
        }

        public DialogResult Toolbar_ExportBeforeImport()
        {
            return DialogResult.None;
        }

        public void UpdatePanelBackground(object o)
        {
        }

        /// <summary>
        /// Builds the tree with one root for the layout, a child for each panel whose user control
        /// lookup is not null, and a child named Connector for each connector item.
        /// </summary>
        public void ShowAllProperties(PropertyManager pm)
        {
            var form = _layoutForm;
            ParentNode = pm.AddObject(form, null, form.Text, false, IconType.Other, null);
            foreach (ChildForm cf in form.Panels)
            {
                var uc = PanelHelper.GetPanelUserControl(cf);
                if (uc != null)
                {
                    pm.AddObject(uc, ParentNode, cf.Text, false, IconType.Other, null);
                }
            }
            foreach (CDItem cdi in form.Connectors.Items)
            {
                pm.AddObject(cdi, ParentNode, "Connector", false, IconType.Other, null);
            }
        }
    }
}

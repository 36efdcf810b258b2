/*
 * Gives grids one shared look and behaviour: alternating row colours, bold Segoe UI fonts, gray
 * grid lines, fixed column positions and Enter / Shift+Enter row navigation. The grid view also
 * saves and restores its column layout as a comma-separated field list. Its HiddenEditor event
 * passes through to subscribers only while the grid's parent control has a window handle. Each
 * subscriber is wrapped, and _HiddenEditorHandlers keeps the wrappers so that a later remove can
 * detach the right one. The grid control swallows Ctrl+Z and Ctrl+Y before the grid acts on them.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolutionEditors
{
    /// <summary>
    /// This is the standard Solution DX Grid
    /// </summary>
    class GridViewSolutionEditor : GridView
    {
        /// <summary>
        /// Shift+Enter moves up only while the focused row handle is greater than this value. With
        /// the default 0, Shift+Enter on row handle 0 does nothing.
        /// </summary>
        public int idxFirstRow = 0; // 0

        public GridViewSolutionEditor()
        {
            PreInit();
        }

        /// <summary>
        /// Maps each subscriber delegate to the wrapper lambdas actually attached to
        /// base.HiddenEditor. It holds a list because the same handler may be added several times,
        /// and each add makes its own wrapper.
        /// </summary>
        Dictionary<EventHandler, List<EventHandler>> _HiddenEditorHandlers = new Dictionary<EventHandler, List<EventHandler>>();
        public new event EventHandler HiddenEditor
        {
            add
            {
                EventHandler _value = value;
                // The handle check runs each time the event is raised, not when the handler
                // subscribes. Raises that arrive before the parent's handle exists, or after it is
                // gone, are dropped.
                EventHandler _lambda = (s,a) => 
                {
                    var parent = this?.GridControl?.Parent;
      				if (parent != null && parent.IsHandleCreated)
                        _value(s,a);	// Handle must be created.  
                };
                base.HiddenEditor += _lambda;
                List<EventHandler> lst=null;
                if (_HiddenEditorHandlers.ContainsKey(_value))
                    _HiddenEditorHandlers.TryGetValue(_value, out lst);
                else
                { 
                    lst = new List<EventHandler>();
                    _HiddenEditorHandlers.Add(_value, lst);
                }
                lst.Add(_lambda);
            }

            remove
            {
                List<EventHandler> v=null;
                // Delegate equality compares target and method, so a new delegate for the same
                // method finds its entry. The oldest wrapper is detached first. Removing a handler
                // that was never added does nothing.
                if (_HiddenEditorHandlers.TryGetValue(value, out v) && v != null && v.Count > 0)
                {
                    EventHandler handler = v[0];
                    v.RemoveAt(0);
                    base.HiddenEditor -= handler;
                }
            }
        }
        public void PreInit()
        {
            this.OptionsView.EnableAppearanceEvenRow = true;
            this.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(229, 241, 249);
            this.Appearance.EvenRow.Options.UseBackColor = true;
            this.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.Appearance.OddRow.Options.UseBackColor = true;
            this.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Appearance.HeaderPanel.ForeColor = System.Drawing.Color.FromArgb(0, 115, 196);
            this.Appearance.HeaderPanel.Options.UseFont = true;
            this.Appearance.HeaderPanel.Options.UseForeColor = true;
            this.Appearance.Row.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Appearance.Row.Options.UseFont = true;
            this.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(25, 158, 216);
            this.Appearance.SelectedRow.Options.UseBackColor = true;
            this.Appearance.SelectedRow.ForeColor = System.Drawing.Color.White;
            this.Appearance.SelectedRow.Options.UseForeColor = true;
            this.Appearance.SelectedRow.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Appearance.SelectedRow.Options.UseFont = true;
            // Copies the selected-row look to HideSelectionRow, so the selection looks the same
            // after the grid loses focus.
            this.Appearance.HideSelectionRow.Assign(this.Appearance.SelectedRow);
            this.Appearance.HorzLine.BackColor = System.Drawing.Color.Gray;
            this.Appearance.HorzLine.Options.UseBackColor = true;
            this.Appearance.VertLine.BackColor = System.Drawing.Color.Gray;
            this.Appearance.VertLine.Options.UseBackColor = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridViewSolutionEditor_KeyDown);
            this.OptionsCustomization.AllowColumnMoving = false;
        }

        /// <summary>
        /// Enter with no modifier, or with any combination other than Shift alone, moves to the
        /// next row. Shift+Enter clears the selection and moves up, bounded by idxFirstRow. Setting
        /// Handled stops the grid's own Enter handling.
        /// </summary>
        private void GridViewSolutionEditor_KeyDown(object sender, KeyEventArgs e)
        {
            GridView dgv = sender as GridView;
            if (e.KeyCode == Keys.Return)
            {
                Keys i = e.Modifiers;
                if (i == Keys.Shift)
                {
                    if (dgv.FocusedRowHandle > idxFirstRow)
                    {
                        dgv.ClearSelection();
                        dgv.MovePrev();
                    }
                }
                else
                {
                    dgv.MoveNext();
                }
                e.Handled = true;
            }
        }
        #region Column Order
        /// <summary>
        /// Comma-separated field names in visible order. Hidden columns have VisibleIndex -1, so
        /// they are left out.
        /// </summary>
        public string ColumnOrder
        {
            get
            {
                string Ret = "";
                List<GridColumn> lstOrd = new List<GridColumn>(Columns);
                // Hidden columns (VisibleIndex -1) sort first and are skipped below. For example,
                // A(1), B(-1), C(0) gives "C,A".
                lstOrd.Sort((x, y) => x.VisibleIndex - y.VisibleIndex);
                foreach (GridColumn gc in lstOrd)
                {
                    if (gc.VisibleIndex < 0)
                        continue;
                    if (!string.IsNullOrEmpty(Ret))
                        Ret += ",";
                    Ret += gc.FieldName;
                }

                return Ret;
            }
            set
            {
                // Assigns consecutive positions in the listed order and skips names that match no
                // column. For example, "C,X,A" gives C=0 and A=1. This loop never touches columns
                // missing from the list.
                string[] lstOrd = value.Split(',');
                int Pos = 0;
                for (int i = 0; i < lstOrd.Length; i++)
                {
                    GridColumn gc = Columns.ColumnByFieldName(lstOrd[i]);
                    if (gc == null)
                        continue;
                    gc.VisibleIndex = Pos;
                    Pos++;
                }
            }
        }

        #endregion
    }

    public class GridControlSolutionEditor : DevExpress.XtraGrid.GridControl
    {
        public GridControlSolutionEditor()
        {
            this.ProcessGridKey += new KeyEventHandler(GridControlSolutionEditor_ProcessGridKey);
        }

        public void GridControlSolutionEditor_ProcessGridKey(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control)
            {
                // KeyValue for a letter key is its uppercase character code, so lowering it
                // compares 'z' and 'y' whatever the Shift state. Any Ctrl combination that
                // includes those keys is muted.
                char Ch=char.ToLower((char)e.KeyValue);
                if (Ch == 'z' || Ch == 'y')
                {
                    // Mute controll-z, controll-y so that keyboard doesn't move the last operation.
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }
            }
        }
    }
}

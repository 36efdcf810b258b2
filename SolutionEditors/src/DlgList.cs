/*
 * Lets the user pick one entry, or check several, from DataSource in a modal dialog. The caller
 * sets its properties before showing, and Load fills the list from DataSource. In single mode Load
 * also selects the first entry. On OK, multiple mode makes Selected a string of the checked
 * entries' ToString joined by commas. Single mode makes it the selected object itself.
 * Double-click acts as OK only in single mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolutionEditors
{
    /// <summary>
    /// Picks one entry of a list, or (MulitpleSelection with check boxes) several; Selected is the
    /// entry, or the checked entries joined with commas.
    /// </summary>
    public class DlgList : DevExpress.XtraEditors.XtraForm
    {
        public string Title { get { return Text; } set { Text = value; } }
        public string Caption { get { return lblCaption.Text; } set { lblCaption.Text = value; } }
        public bool RowSelectCheckbox { get; set; }
        public bool MulitpleSelection { get; set; }
        public bool RequireSelection { get; set; }
        public IEnumerable DataSource { get; set; }
        public object Selected { get; private set; }

        Label lblCaption;
        CheckedListBox lstItems;

        public DlgList()
        {
            lblCaption = new Label { Left = 12, Top = 8, Width = 300, Height = 32 };
            lstItems = new CheckedListBox { Left = 12, Top = 44, Width = 300, Height = 200, CheckOnClick = true, IntegralHeight = false };
            Button btnOK = new Button { Left = 156, Top = 252, Width = 75, Text = "OK" };
            Button btnCancel = new Button { Left = 237, Top = 252, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            // In multiple mode a double-click only toggles check boxes and never closes the
            // dialog.
            lstItems.DoubleClick += (s, e) => { if (!MulitpleSelection) btnOK_Click(s, e); };
            Controls.AddRange(new Control[] { lblCaption, lstItems, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(324, 286);
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += DlgList_Load;
        }

        void DlgList_Load(object sender, EventArgs e)
        {
            // This replaces the constructor's CheckOnClick = true. In plain single mode a click
            // then selects the entry without toggling its check box.
            lstItems.CheckOnClick = RowSelectCheckbox || MulitpleSelection;
            lstItems.Items.Clear();
            // A null DataSource leaves the list empty. In single mode OK then does nothing,
            // because nothing can be selected.
            if (DataSource != null)
                foreach (object o in DataSource)
                    lstItems.Items.Add(o);
            if (!MulitpleSelection && lstItems.Items.Count > 0)
                lstItems.SelectedIndex = 0;
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            if (MulitpleSelection)
            {
                List<string> sel = new List<string>();
                foreach (object o in lstItems.CheckedItems)
                    sel.Add(o.ToString());
                if (RequireSelection && sel.Count == 0)
                    return;
                // For example, checked "A" and "B" give "A,B". With RequireSelection off, no
                // checks give "" and still close with OK.
                Selected = string.Join(",", sel);
            }
            else
            {
                // Without a selected entry, OK is ignored and the dialog stays open.
                if (lstItems.SelectedItem == null)
                    return;
                Selected = lstItems.SelectedItem;
            }
            DialogResult = DialogResult.OK;
        }
    }
}

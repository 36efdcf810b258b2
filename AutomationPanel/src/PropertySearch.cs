/*
 * Builds the property manager's search tab in code: a top strip with the search text, a match-type
 * combo and a button, above a read-only results grid. A search clears the manager's search texts,
 * adds the typed text, copies the chosen match type and calls the manager's Search;
 * double-clicking a result hands its record to the manager to select.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Console
{
    /// <summary>
    /// The Search tab of the property manager: the text to find and how to match it, the
    /// results (layout, panel, property, value); a double-click on a result selects it in the tree.
    /// </summary>
    public class PropertySearch : XtraUserControl
    {
        private readonly ConsolePropertyManager _pm;
        public TextEdit textSearch;
        public ComboBoxEdit comboType;
        public SimpleButton btnSearch;
        public GridControl gridControl1;
        public GridView gridView1;

        public PropertySearch(ConsolePropertyManager pm)
        {
            _pm = pm;
            textSearch = new TextEdit { Dock = DockStyle.Fill };
            comboType = new ComboBoxEdit { Dock = DockStyle.Right, Width = 100 };
            // The combo lists every FindTypeEnum value and starts on the manager's current
            // FindType.
            foreach (Shared.PropertyManager.FindTypeEnum t in Enum.GetValues(typeof(Shared.PropertyManager.FindTypeEnum)))
                comboType.Properties.Items.Add(t);
            comboType.EditValue = pm.FindType;
            btnSearch = new SimpleButton { Dock = DockStyle.Right, Text = Resources.SearchTabName, Width = 75 };
            Panel top = new Panel { Dock = DockStyle.Top, Height = 24 };
            top.Controls.Add(textSearch);
            top.Controls.Add(comboType);
            top.Controls.Add(btnSearch);

            gridControl1 = new GridControl { Dock = DockStyle.Fill };
            gridView1 = new GridView(gridControl1);
            gridControl1.MainView = gridView1;
            gridView1.OptionsBehavior.Editable = false;
            foreach (string f in new[] { "LayoutName", "PanelName", "DisplayName", "Text" })
                gridView1.Columns.Add(new GridColumn { FieldName = f, Caption = f, Visible = true });
            Controls.Add(gridControl1);
            // WinForms docks the control added last first, so the strip takes the top and the grid
            // fills what is left.
            Controls.Add(top);

            btnSearch.Click += (s, e) => Search();
            textSearch.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Search(); };
            gridView1.DoubleClick += (s, e) =>
            {
                // A focused row that isn't a PropertySearchRecord, or no focused row, is ignored.
                if (gridView1.GetFocusedRow() is PropertySearchRecord r)
                    _pm.SelectSearchResult(r);
            };
        }

        private void Search()
        {
            _pm.SearchText.Clear();
            _pm.AddSearchText(textSearch.Text);
            // A combo value that isn't a FindTypeEnum leaves the manager's FindType as it was.
            if (comboType.EditValue is Shared.PropertyManager.FindTypeEnum t)
                _pm.FindType = t;
            _pm.Search();
        }

        public void Clear()
        {
            // Only unbinds the grid; the manager's search text and match type are kept.
            gridControl1.DataSource = null;
        }
    }
}

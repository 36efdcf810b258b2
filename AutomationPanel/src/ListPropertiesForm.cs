/*
 * Edits a caller-supplied list in place: the list box shows Objects, the property grid edits the
 * selected item, and the Add drop-down creates new instances of the types in AddTypes. Objects and
 * AddTypes must both be set before the form loads, because the Load handler binds the first and
 * enumerates the second. Moves set IgnoreChange so that reordering does not reload the grid, and
 * UpdateButtons enables each move button only where a move stays inside the list.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Console
{
    /// <summary>
    /// A small form to manage a list of something.
    /// </summary>
    public partial class ListPropertiesForm : XtraForm
    {
        /// <summary>
        /// True only while a move is reordering Objects; listItems_SelectedValueChanged then
        /// returns early, so the grid keeps the object it is editing.
        /// </summary>
        bool IgnoreChange = false;
        /// <summary>
        /// The same list instance the caller assigned; additions, removals and moves change it
        /// directly.
        /// </summary>
        public List<object> Objects { get; set; }

        /// <summary>
        /// A list of types which can be added to the list.
        /// </summary>
        public List<Type> AddTypes { get; set; }

        public ListPropertiesForm()
        {
            InitializeComponent();

            this.Load += ListPropertiesForm_Load;
            this.listItems.SelectedValueChanged += listItems_SelectedValueChanged;
            this.buttonRemove.Click += Remove_Click;
            this.btnMoveUp.Click += btnMoveUp_Click;
            this.btnMoveDown.Click += btnMoveDown_Click;
            this.propertyGridControl1.CellValueChanged += propertyGridControl1_CellValueChanged;
        }

        //If something in the property grid changed we need to refresh the list item name.
        private void propertyGridControl1_CellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            this.listItems.Refresh();
        }


        private void ListPropertiesForm_Load(object sender, EventArgs e)
        {
            this.listItems.DataSource = Objects;
            var popup = new DevExpress.Utils.Menu.DXPopupMenu();
            //add an Add menu item for each type we can support.
            foreach (Type type in AddTypes)
            {
                var btnItem = new DevExpress.Utils.Menu.DXMenuItem();
                btnItem.Caption = Shared.TypeHelper.GetDisplayName(type);
                // The Tag carries the Type, so the shared Add_Click knows what to create.
                btnItem.Tag = type;
                btnItem.Click += Add_Click;
                popup.Items.Add(btnItem);
            }
            this.buttonAdd.DropDownControl = popup;
        }


        private void Add_Click(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            // Activator.CreateInstance needs a public parameterless constructor on this type.
            Type typeToAdd = menuItem.Tag as Type;
            //create instance of type and add it to list.
            object itemAdd = Activator.CreateInstance(typeToAdd);
            this.Objects.Add(itemAdd);
            this.listItems.Refresh();
            // Selecting the new last item raises SelectedValueChanged, which loads that item into
            // the grid and updates the buttons.
            this.listItems.SelectedIndex = this.Objects.Count - 1;

        }
        private void listItems_SelectedValueChanged(object sender, EventArgs e)
        {
            if (IgnoreChange)
                return;
            this.propertyGridControl1.Rows.Clear();
            this.propertyGridControl1.SelectedObject = this.listItems.SelectedItem;
            this.propertyGridControl1.Refresh();
            UpdateButtons();
        }
        
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            object item = this.listItems.SelectedItem;
            if (item == null)
                return;
            IgnoreChange = true;
            // With A,B,C and C selected, index 2: C is removed and reinserted at 1, giving A,C,B,
            // and the selection follows to index 1.
            int index = Objects.IndexOf(item);
            Objects.RemoveAt(index);
            Objects.Insert(index - 1, item);
            this.listItems.Refresh();
            this.listItems.SelectedItem = item;
            this.listItems.SelectedIndex = index - 1;
            IgnoreChange = false;
            UpdateButtons();
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            object item = this.listItems.SelectedItem;
            if (item == null)
                return;
            IgnoreChange = true;
            // This is the mirror of the move up; with A,B,C and A selected, the result is B,A,C
            // with index 1 selected.
            int index = Objects.IndexOf(item);
            Objects.RemoveAt(index);
            Objects.Insert(index + 1, item);
            this.listItems.Refresh();
            this.listItems.SelectedItem = item;
            this.listItems.SelectedIndex = index + 1;
            IgnoreChange = false;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            int index = this.listItems.SelectedIndex;
            // With 3 items, index 0 enables only down, index 2 only up, index 1 both, and -1 (no
            // selection) neither.
            this.btnMoveUp.Enabled = index > 0 && index < this.listItems.ItemCount;
            this.btnMoveDown.Enabled = index >= 0 && index < this.listItems.ItemCount - 1;
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            var item = this.listItems.SelectedItem;
            if (item == null)
                return;
            this.Objects.Remove(item);
            listItems.Refresh();
            // Calling the handler directly makes the grid show whatever item is now selected, or
            // nothing, instead of the removed object.
            listItems_SelectedValueChanged(listItems, new EventArgs());
        }

    }
}

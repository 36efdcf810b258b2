/*
 * Shows the wrapped object of a TopBarItem in a DevExpress property grid and records each property
 * the grid changes as an undo step on that item's undo manager. Setting Item moves the UndoCalled
 * subscription from the previous item to the new one, so undo and redo on the shown item refresh
 * the grid.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using SolutionData;

namespace SolutionEditors
{
    /// <summary>
    /// The properties of one top bar item (mailslot message, ticker or indicator). A changed property
    /// is recorded as the item's own undo step.
    /// </summary>
    public class TopBarEditor : XtraUserControl, ISolutionEditor
    {
        private PropertyGridControl propertyGrid1;
        private TopBarItem _Item;

        public TopBarEditor()
        {
            propertyGrid1 = new PropertyGridControl { Dock = DockStyle.Fill };
            propertyGrid1.PropertyValueChanged += PropertyGrid1_PropertyValueChanged;
            Controls.Add(propertyGrid1);
        }

        public object Item
        {
            get { return _Item; }
            set
            {
                if (_Item != null)
                    _Item.UndoManager.UndoCalled -= UndoManager_UndoCalled;
                _Item = value as TopBarItem;
                propertyGrid1.SelectedObject = _Item?.Item;
                if (_Item != null)
                    _Item.UndoManager.UndoCalled += UndoManager_UndoCalled;
            }
        }

        /// <summary>
        /// This editor ignores find results.
        /// </summary>
        public FindItem FindItem { set { } }

        private void UndoManager_UndoCalled(bool Undo, Console.Shared.IUndoItem Item)
        {
            propertyGrid1.Refresh();
        }

        private void PropertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Changes with no property descriptor are not recorded, since the undo step needs the
            // property name.
            if (_Item == null || e.ChangedItem.PropertyDescriptor == null)
                return;
            // The grid has already set the new value; the step only records the old and new values
            // so undo and redo can restore either one.
            _Item.UndoManager.Add(new TopBarItem.UndoPropertyChange
            {
                Item = _Item,
                PropertyName = e.ChangedItem.PropertyDescriptor.Name,
                OldValue = e.OldValue,
                NewValue = e.ChangedItem.Value
            });
            _Item.IsDirty = true;
        }
    }
}

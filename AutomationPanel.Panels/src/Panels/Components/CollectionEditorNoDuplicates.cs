/*
 * Collection editor that creates IndicatorState items, attaches each to the collection the open
 * form is editing, then sets its initial value; storing the items is left to the base editor.
 */
using Console.Shared;
using System;

namespace Console.Panels.Components
{
    public class CollectionEditorNoDuplicates : CollectionEditorNoCancel
    {
        public CollectionEditorNoDuplicates(Type type) 
            : base(type)
        {
        }

        protected override object CreateInstance(Type itemType)
        {
            IndicatorState item = (IndicatorState)base.CreateInstance(itemType);
            // The cast throws InvalidCastException if the form's edit value is some other
            // collection type.
            item.Collection = (ObservableCollectionWithItemNotify<IndicatorState>)base.CollectionFormInstance.EditValue;
            item.SetInitialValue();
            return item;
        }

        protected virtual object SetItems(object editValue, object[] value)
        {
            return base.SetItems(editValue, value);
        }
    }
}

/*
 * Builds the property list a property grid shows for a signal definition. GetProperties starts
 * from the type descriptor's properties and lets the inherited overload remove or lock entries. It
 * then adds an Enabled2D entry placed relative to Unit and drops the row and column size entries.
 * GetEnabled2DDescriptor decides whether that Enabled2D entry can be edited.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using NordaTec.Components.ModelDef.Properties;
using NordaTec.Components.ModelDef.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
    class SignalDefinitionConverter : CommonDefinitionConverter
    {
        protected const string K_PROPERTYNAME_ENABLED2D = "Enabled2D";

        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            // 元になるプロパティを作成します。
            PropertyDescriptorCollection originalCollection =
                TypeDescriptor.GetProperties(value, attributes);
            SignalDefinition definition = value as SignalDefinition;

            // プロパティを削除・ReadOnly化するプロパティを作成します。
            PropertyDescriptorCollection collection = GetProperties(
                context, value, attributes, originalCollection);
            
            // Read once, so this call's Enabled2D decision uses a single value.
            bool vSATestingMode = VSATestingMode;

            // Signal only.
            InsertPropertyDescriptor(collection, GetEnabled2DDescriptor(
                                                     originalCollection,
                                                     vSATestingMode,
                                                     definition),
                                                   K_PROPERTYNAME_UNIT);
            // Removal comes after the inherited overload, so row and column size never reach the
            // grid for a signal.
            RemovePropertyDescriptor(collection, K_PROPERTYNAME_ROWSIZE);
            RemovePropertyDescriptor(collection, K_PROPERTYNAME_COLUMNSIZE);

            return collection;
        }

        protected PropertyDescriptor GetEnabled2DDescriptor(
            PropertyDescriptorCollection propertyDs,
            bool vSATestingMode,
            SignalDefinition definition)
        {
            PropertyDescriptor propertyD =
                propertyDs[K_PROPERTYNAME_ENABLED2D];

            // The entry is wrapped read-only when the signal is disabled, when testing mode is on,
            // or when the definition marks Enabled2D read-only. For example, a disabled signal
            // gets a locked entry even outside testing mode. In every other case the original
            // descriptor is returned unchanged.
            if (!definition.Enabled | vSATestingMode || definition.IsEnabled2DReadOnly)
            {
                return new ReadOnlyPropertyDescriptor(propertyD);
            }

            return propertyD;
        }
    }
}

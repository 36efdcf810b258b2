/*
 * Provides two TypeConverter subclasses that list an object's properties in the order
 * Type.GetProperties returns them, instead of alphabetically. Both fetch the value's
 * PropertyDescriptors, collect the names from reflection, and pass that name array to
 * PropertyDescriptorCollection.Sort. Sort places the named descriptors first, in array order. The
 * generic converter also wraps each descriptor so its display name is looked up as a static
 * non-public string property on RESOURCES, falling back to the plain display name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Model
{
    /// <summary>
    /// プロパティを宣言順に並べるためのクラスです
    /// </summary>
    internal class DefinitionOrderTypeConverter : TypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // The descriptors are filtered by the attributes the caller passes, so this list may
            // hold fewer entries than the reflected names collected below.
            var properties = TypeDescriptor.GetProperties(value, attributes);
            // 各プロパティと各プロパティの宣言順をリストアップします
            var t = value.GetType();
            var names = new List<string>();
            // With no binding flags, GetProperties returns public properties, including inherited
            // ones.
            foreach(var p in t.GetProperties())
            {
                names.Add(p.Name);
            }

            // Named descriptors come first in array order and any others follow alphabetically;
            // for example, names {"B","A"} over descriptors A, B, C give B, A, C.
            return properties.Sort(names.ToArray());
        }

        /// <summary>
        /// Returning true tells callers that GetProperties is implemented, so the object can be
        /// expanded into its properties.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }

    /// <summary>
    /// プロパティを宣言順に並べるためのクラスです（こっちは表示名のリソース化版）
    /// </summary>
    public class LocalizableDefinitionOrderTypeConverterConverter<RESOURCES> : TypeConverter
    {
        /// <summary>
        /// Forwards every member to the wrapped descriptor except DisplayName, so values and
        /// metadata are unchanged and only the shown label differs.
        /// </summary>
        public class LocalazablePropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor original;

            /// <summary>
            /// The base constructor copies the name and attributes of original, which is what
            /// base.DisplayName reads later.
            /// </summary>
            public LocalazablePropertyDescriptor(PropertyDescriptor original)
                : base(original)
            {
                this.original = original;
            }

            public override bool CanResetValue(object component)
            {
                return original.CanResetValue(component);
            }

            public override Type ComponentType
            {
                get { return original.ComponentType; }
            }

            public override object GetValue(object component)
            {
                return original.GetValue(component);
            }

            public override string Description
            {
                get
                {
                    return original.Description;
                }
            }

            public override string Category
            {
                get
                {
                    return original.Category;
                }
            }

            public override bool IsReadOnly
            {
                get { return original.IsReadOnly; }
            }

            public override void ResetValue(object component)
            {
                original.ResetValue(component);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return original.ShouldSerializeValue(component);
            }

            public override void SetValue(object component, object value)
            {
                original.SetValue(component, value);
            }

            public override Type PropertyType
            {
                get { return original.PropertyType; }
            }

            public override string DisplayName
            {
                get
                {
                    // This comes from the copied attributes, which means a DisplayNameAttribute if
                    // present and otherwise the property name.
                    string name = base.DisplayName;

                    // Only static non-public properties match, such as the internal static strings
                    // of a generated resource class; the display name must equal the property name
                    // exactly.
                    var prop = typeof(RESOURCES).GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic);
                    if (prop != null)
                    {
                        // A static property takes a null target; the cast throws if the found
                        // property is not a string.
                        return (string)prop.GetValue(null,null);
                    }
                    else
                    {
                        // With no matching resource property, the unlocalized name is shown.
                        return name;
                    }
                }
            }
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Passing true ignores any ICustomTypeDescriptor on the value and reads the type's own
            // properties; each descriptor is then wrapped.
            var properties = new PropertyDescriptorCollection(
                (from PropertyDescriptor original in TypeDescriptor.GetProperties(value, attributes, true)
                 select new LocalazablePropertyDescriptor(original)).ToArray()
                );

            // 各プロパティと各プロパティの宣言順をリストアップします
            var t = value.GetType();
            var names = new List<string>();
            foreach (var p in t.GetProperties())
            {
                names.Add(p.Name);
            }

            // The same reflected-order sort as the non-generic converter is applied to the wrapped
            // descriptors.
            return properties.Sort(names.ToArray());
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}

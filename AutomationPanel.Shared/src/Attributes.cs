using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;

namespace Console.Shared
{
    /// <summary>
    /// Whether the property should be browsable in the Console
    /// property grid, for any selected panel.
    /// 
    /// Defaults to true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class ConsoleBrowsableObjectsAttribute : Attribute
    {
        public ConsoleBrowsableObjectsAttribute()
        {
        }
    }

    /// <summary>
    /// Whether the property's value is automatically persisted by the
    /// Data Set Editor
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class AutomationEnabledAttribute : Attribute
    {
        public AutomationEnabledAttribute()
        {
        }
    }

    /// <summary>
    /// <para>This class attribute indicates an AutomationPanel.  Such panels are not
    /// allowed to have variables as initializing parameters.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ConsolePanelAttribute : Attribute
    {
        public ConsolePanelAttribute()
        {
        }
    }


    /// <summary>
    /// This attribute indicates that a built-in AutomationPanel 
    /// variable should be visible in the Console property grid when
    /// the panel is selected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class ConsoleBrowsableAttribute : Attribute
    {
        /// <summary>
        /// With bDesignerOnly set, the property shows only while AppInfo.DesignMode is true.
        /// </summary>
        public ConsoleBrowsableAttribute(bool bConsoleBrowsable = true, bool bDesignerOnly = false, bool allowMacro = true)
        {
            _ConsoleBrowsable = bConsoleBrowsable;
            _DesignModeOnly = bDesignerOnly;
            AllowMacro = allowMacro;
        }

        /// <summary>Whether the value may hold macros ($SUPPORTDIR, ...); false where the property keeps them itself.</summary>
        public bool AllowMacro { get; set; }

        private bool _DesignModeOnly;
        private bool _ConsoleBrowsable = true;

        public bool ConsoleBrowsable
        {
            get
            {
                // Evaluated on every read, so the result follows runtime changes to
                // AppInfo.DesignMode.
                if (_DesignModeOnly)
                    return (_ConsoleBrowsable && AppInfo.DesignMode);
                else
                    return _ConsoleBrowsable;
            }
            set { _ConsoleBrowsable = value; }
        }

        /// <summary>
        /// Not-browsable counts as the default, so an attribute that filters to false is treated
        /// like the attribute being absent.
        /// </summary>
        public override bool IsDefaultAttribute()
        {
            return !ConsoleBrowsable;
        }

        /// <summary>
        /// Matches any two instances whose effective browsability is equal, whatever their
        /// designer-only flags. A null or other attribute type never matches.
        /// </summary>
        public override bool Match(object obj)
        {
            try
            {
                ConsoleBrowsableAttribute consoleBrowsable = obj as ConsoleBrowsableAttribute;

                if (consoleBrowsable == null)
                    return false;

                if (this == obj)
                    return true;

                return (consoleBrowsable.ConsoleBrowsable == this.ConsoleBrowsable);
            }
            catch (Exception)
            {
            }

            return false;
        }
    }


    /// <summary>
    /// This attribute indicates that a built-in AutomationPanel 
    /// variable can not be manually entered in the Console property grid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class TextEditSuppressedAttribute : Attribute
    {
        public TextEditSuppressedAttribute()
        {
        }
    }


    /// <summary>
    /// Displays the specified text with the property in the property grid when 
    /// the user selects the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DisplayNameLocalizedAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// 
        /// Defines the text to be associated with the property when it is 
        /// selected in any graphical user interface property browsing view, 
        /// using a resource to localize the text.
        /// 
        /// </summary>
        /// <param name="resourceKey">
        /// The resource entry whose value is used as the display name string in 
        /// the property grid.
        /// </param>
        public DisplayNameLocalizedAttribute(Type resourceManagerProvider, string resourceKey) : base(AttributeHelper.LookupResource(resourceManagerProvider, resourceKey)) { }

    }

    /// <summary>
    /// Specifies a description to display in a designer, such as the PropertyGrid, when referencing a property, event, or extender.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DescriptionLocalizedAttribute : DescriptionAttribute
    {
        /// <summary>
        /// 
        /// Specifies the description for the property or event that is displayed 
        /// when the PropertyGrid control's toolbar Description button is enabled, 
        /// using a resource to localize the text.
        /// 
        /// </summary>
        public DescriptionLocalizedAttribute(Type resourceManagerProvider, string resourceKey) : base(AttributeHelper.LookupResource(resourceManagerProvider, resourceKey)) { }

    }

    /// <summary>
    /// Specifies the name of the category, using a resource to localize the text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CategoryLocalizedAttribute : CategoryAttribute
    {
        public CategoryLocalizedAttribute(Type resourceManagerProvider, string resourceKey) : base(AttributeHelper.LookupResource(resourceManagerProvider, resourceKey)) { }
    }

    /// <summary>
    /// Specifies the filter string to use when asking the user for a file or folder 
    /// name for file-based variable types, using a resource to localize the text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FilterStringLocalizedAttribute : Attribute
    {
        public FilterStringLocalizedAttribute(Type resourceManagerProvider, string resourceKey)
        {
            FilterString = AttributeHelper.LookupResource(resourceManagerProvider, resourceKey);
        }

        public string FilterString { get; set; }
    }


    /// <summary>
    /// Indicates the SecurityManager permission that must be assigned to the Console.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SecurityOptionAttribute : Attribute
    {
        public SecurityOptionAttribute(string option)
        {
            SecurityOption = option;
        }
        public string SecurityOption { get; set; }
    }


    /// <summary>
    /// This class attribute indicates that a Dialog may be open
    /// simultaneously by multiple layouts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class AllowMultiInstanceDialogAttribute : Attribute
    {
        public AllowMultiInstanceDialogAttribute()
        {
        }
    }

    /// <summary>
    /// This class attribute indicates that a Dialog may be resized. If specified,
    /// we save its size and location when reopened.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ResizableDialogAttribute : Attribute
    {
        /// <summary>
        /// False is treated as the default state through IsDefaultAttribute.
        /// </summary>
        public ResizableDialogAttribute(bool bResizable = true)
        {
            ResizableDialog = bResizable;
        }


        public bool ResizableDialog { get; set; }


        public override bool IsDefaultAttribute()
        {
            return !ResizableDialog;
        }
    }

    /// <summary>
    /// This class attribute indicates that a Dialog may be preloaded in the AutomationPanel. 
    /// If specified, we preload it whenever the the console is opened making it faster
    /// to open dialogs the first time or after open the the first instance was closed. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class PreloadedDialogAttribute : Attribute
    {
        /// <summary>
        /// The parameter name says resizable, but it sets PreloadedDialog.
        /// </summary>
        public PreloadedDialogAttribute(bool bResizable = true)
        {
            PreloadedDialog = bResizable;
        }


        public bool PreloadedDialog { get; set; }


        public override bool IsDefaultAttribute()
        {
            return !PreloadedDialog;
        }
    }

    /// <summary>
    /// This class attribute indicates that only one instance of the
    /// dialog class is allowed to be open simultaneously.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class SingleInstanceAttribute : Attribute
    {
        public SingleInstanceAttribute(bool bSingle = true)
        {
            SingleInstance = bSingle;
        }
        public bool SingleInstance { get; set; }
}

    /// <summary>
    /// This class attribute indicates that only one instance of the
    /// Layouts are allower to be open simultaneously.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class LayoutInstanceLimitAttribute : Attribute
    {
        /// <summary>
        /// No range check; callers decide what zero or a negative count means.
        /// </summary>
        public LayoutInstanceLimitAttribute(int nMaxCount)
        {
            MaxCount = nMaxCount;
        }

        public int MaxCount { get; set; }
    }

    /// <summary>
    /// This class attribute indicates whether a Dialog can be opened from the
    /// Console's Tools menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class HideOnToolsMenuAttribute : Attribute
    {
        public HideOnToolsMenuAttribute(bool bHide = false)
        {
            HideOnToolsMenu = bHide;
        }

        public bool HideOnToolsMenu { get; set; }
    }

    /// <summary>
    /// This class attribute enables you to specify an image to display in the Console's toolbar.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ImageAttribute : Attribute
    {
        public ImageAttribute(Type resourceManagerProvider, string iconResourceKey)
        {
            // Image stays null when the resource is missing or is not a Bitmap.
            object image = AttributeHelper.LookupObject(resourceManagerProvider, iconResourceKey);
            if (image != null)
                Image = image as Bitmap;
        }

        public Bitmap Image { get; set; }
    }


    /// <summary>
    /// This attribute indicates the class-specific help ID string to implement
    /// displaying context-specific help.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HelpIDAttribute : Attribute
    {
        public HelpIDAttribute(string ID)
        {
            this.ID = ID;
        }
        public string ID { get; set; }
    }

    /// <summary>
    /// Helper class to lookup values in Resources.resx files using 
    /// dynamicly bound Type objects rather than strongly typed (static)
    /// type references.
    /// </summary>
    public static class AttributeHelper
    {
        /// <summary>
        /// Looks up a resource value for a particular type.
        /// </summary>
        /// <param name="resourceManagerProvider">
        /// The Type stongly typed resource class to lookup.
        /// </param>
        /// <param name="resourceKey">
        /// Key to a string value within the resourceManagerProvider.
        /// </param>
        /// <returns>value of resource if it exists; resourceKey if it doesn't exist.</returns>
        internal static string LookupResource(Type resourceManagerProvider, string resourceKey)
        {
            // Uses the first public static ResourceManager property found. The key is returned
            // as-is only when the type has no such property. If a manager exists but lacks the
            // key, GetString returns null.
            foreach (System.Reflection.PropertyInfo property in resourceManagerProvider.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
            {
                if (property.PropertyType == typeof(System.Resources.ResourceManager))
                {
                    System.Resources.ResourceManager resourceManager = (System.Resources.ResourceManager)property.GetValue(null, null);

                    return (resourceManager.GetString(resourceKey));
                }
            }

            return resourceKey;
        }

        /// <summary>
        /// Same lookup as LookupResource, but returns null instead of the key when no
        /// ResourceManager property exists.
        /// </summary>
        internal static object LookupObject(Type resourceManagerProvider, string resourceKey)
        {
            foreach (System.Reflection.PropertyInfo property in resourceManagerProvider.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
            {
                if (property.PropertyType == typeof(System.Resources.ResourceManager))
                {
                    System.Resources.ResourceManager resourceManager = (System.Resources.ResourceManager)property.GetValue(null, null);

                    return (resourceManager.GetObject(resourceKey));
                }
            }

            return null;
        }
    }
}

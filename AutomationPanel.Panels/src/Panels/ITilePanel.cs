/*
 * Declares a panel contract for positioning items, resizing controls, passing selection focus and
 * starting drags, plus an extension adding a settable HideUndefinedValues flag, and two localized
 * enums.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Console.Shared;

namespace Console.Panels
{
    public interface ITilePanel
    {
        bool ShowGreenLimit { get; }
        void SetTablePos(IConsolePanelItem item);
        void ResizeItem(Control c);
        void HandleSelectedFocus(Control item, bool Selected);
        bool StartDragging(Control sender);
    }

    public interface ITilePanel2 : ITilePanel
    {
        bool HideUndefinedValues { get; set; }
    }

    /// <summary>
    /// The TypeConverter attribute makes property grids and designers use EnumDescriptionConverter
    /// rather than the default enum converter for these values.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionConverter))]
    public enum SCALING_TYPE
    {
        [DescriptionLocalized(typeof(PanelsResources), "AUTO")]
        AUTO,
        [DescriptionLocalized(typeof(PanelsResources), "FIXED")]
        FIXED
    }


    [TypeConverter(typeof(EnumDescriptionConverter))]
    public enum STACKING_TYPE
    {
        [DescriptionLocalized(typeof(PanelsResources), "HORIZONTAL")]
        HORIZONTAL,
        [DescriptionLocalized(typeof(PanelsResources), "VERTICAL")]
        VERTICAL
    }

}

/*
 * Declares the contracts a console panel keeps: data and UI refresh hooks, a message hook, a
 * write-only circuit index, dirty and read-only flags and a popup menu of actions, with tool
 * panels adding CanShow. A separate hook refreshes handles, and a border-style enum reuses
 * BorderStyles numbers.
 */
using DevExpress.XtraGrid.Columns;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Console.Shared
{
    /// <summary>
    /// Each member takes its number from the Console.Shared BorderStyles enum in the same
    /// namespace, so Default is 7, Simple 1, Office2003 6 and UltraFlat 4.
    /// </summary>
    [TypeConverterAttribute(typeof(EnumDescriptionConverter))]
    public enum PANEL_ITEM_BORDER_STYLE
    {
        Default = (int)BorderStyles.Default,
        Simple = (int)BorderStyles.Simple,
        Office2003 = (int)BorderStyles.Office2003,
        UltraFlat = (int)BorderStyles.UltraFlat,
    }

    public interface IUpdateHandles
    {
        void UpdateHandles();
    }

    public interface IConsolePanel
    {
        void OnUpdateData();
        void OnUpdateUI();
        void OnMessage(string Message);
        int CircuitIndex { set; }
        bool IsDirty { get; set; }
        DevExpress.XtraBars.PopupMenu Actions { get; }
        bool ReadOnly { get; set; }
    }

    public interface IConsoleToolPanel : IConsolePanel
    {
        bool CanShow { get; }
    }
}

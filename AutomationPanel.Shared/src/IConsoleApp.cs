/*
 * Declares the console's shared types: a hot-key enum built from WinForms Keys combinations, and
 * contracts between panels, their host and the application. It also declares contracts for undo,
 * selection, permissions and XML read/write, a border-style enum with hidden aliases, and a packed
 * structure whose field comments describe a log file's counters and offsets. Nothing here runs.
 * The interfaces fix the calls an implementation must accept, and the enums fix the numbers behind
 * each name.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

namespace Console.Shared
{
    /// <summary>
    /// Each value is a Keys flag combination, so it can be compared with a Keys value cast to int.
    /// Keys.Control is 0x20000 and D0 is 0x30, so Ctrl_0 is 0x20030. Adding Keys.Alt, 0x40000,
    /// makes Ctrl_Alt_0 0x60030, and Ctrl_Alt_9 is 0x60039.
    /// </summary>
    [TypeConverterAttribute(typeof(EnumDescriptionConverter))]
    public enum HotKeyType
    {
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_NONE")]
        None = 0,
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_0")]
        Ctrl_0 = (int)(Keys.Control | Keys.D0),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_1")]
        Ctrl_1 = (int)(Keys.Control | Keys.D1),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_2")]
        Ctrl_2 = (int)(Keys.Control | Keys.D2),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_3")]
        Ctrl_3 = (int)(Keys.Control | Keys.D3),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_4")]
        Ctrl_4 = (int)(Keys.Control | Keys.D4),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_5")]
        Ctrl_5 = (int)(Keys.Control | Keys.D5),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_6")]
        Ctrl_6 = (int)(Keys.Control | Keys.D6),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_7")]
        Ctrl_7 = (int)(Keys.Control | Keys.D7),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_8")]
        Ctrl_8 = (int)(Keys.Control | Keys.D8),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_9")]
        Ctrl_9 = (int)(Keys.Control | Keys.D9),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_0")]
        Ctrl_Alt_0 = (int)(Keys.Control | Keys.Alt | Keys.D0),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_1")]
        Ctrl_Alt_1 = (int)(Keys.Control | Keys.Alt | Keys.D1),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_2")]
        Ctrl_Alt_2 = (int)(Keys.Control | Keys.Alt | Keys.D2),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_3")]
        Ctrl_Alt_3 = (int)(Keys.Control | Keys.Alt | Keys.D3),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_4")]
        Ctrl_Alt_4 = (int)(Keys.Control | Keys.Alt | Keys.D4),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_5")]
        Ctrl_Alt_5 = (int)(Keys.Control | Keys.Alt | Keys.D5),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_6")]
        Ctrl_Alt_6 = (int)(Keys.Control | Keys.Alt | Keys.D6),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_7")]
        Ctrl_Alt_7 = (int)(Keys.Control | Keys.Alt | Keys.D7),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_8")]
        Ctrl_Alt_8 = (int)(Keys.Control | Keys.Alt | Keys.D8),
        [DescriptionLocalized(typeof(Resources), "HOT_KEY_CTRL_ALT_9")]
        Ctrl_Alt_9 = (int)(Keys.Control | Keys.Alt | Keys.D9),
    };

    public interface IPanelButton
    {
        void PerformClick();
        /// <summary>
        /// Typed as HotKeyType, so the named values are None and the Ctrl or Ctrl+Alt digit
        /// combinations above.
        /// </summary>
        HotKeyType HotKey { get; }
    }

    /// <summary>
    /// This interface and IConsoleApp declare SubObjectsSelected with the same signature, so a
    /// class implementing both satisfies them with one public method.
    /// </summary>
    public interface IConsolePanelHost
    {
        void UpdatePanel(Control uc, XmlNode n);

        void SubObjectsSelected(IEnumerable<object> SubObjects);
    }

    /// <summary>
    /// The optional defaults declared here (Dirty = true, eType = MSGLOG_TYPE_ERROR, DisplayName =
    /// null) are the ones a call through this interface uses, whatever defaults an implementing
    /// class declares.
    /// </summary>
    public interface IConsoleApp
    {
        bool ReadOnly { get; set; }
        string MessageBoxTitle { get; }
        void SubObjectsSelected(IEnumerable<object> SubObjects);
        void PanelActivated(object uc, object subobject);
        /// <summary>
        /// The message is passed by ref, so an implementation can change the caller's Message as
        /// well as returning whether the key was handled.
        /// </summary>
        bool HandleHotKey(ref System.Windows.Forms.Message msg, Keys keyData);
        void DuplicatePanel(LayoutForm lf, object p, Rectangle Bounds, string DisplayName);
        void LayoutClosed(LayoutForm lf, bool Dirty = true);
        /// <summary>
        /// Takes the panel type as a string plus a Precheck flag, so the same question can be asked
        /// before and at the time of adding.
        /// </summary>
        bool CanAddPanel(string strPanelType, bool Precheck);
        void UpdatePanelBackground(object o);
        bool CanClosePanel();
        void PanelProperties(object uc, string DisplayName = null);
        void FillDuplicateMenu(BarSubItem menuDuplicate, ItemClickEventHandler Handler, LayoutForm Layout);
        bool IsLayoutFloating(LayoutForm lf);
        DialogResult Toolbar_ExportBeforeImport();
        void _MsgNotify(string sMessage, MsgLog.eMsgType eType = MsgLog.eMsgType.MSGLOG_TYPE_ERROR);
        void OnPanelAdded(object ucPanelAdded);
        void OnPanelRemoved(object ucPanelRemoved);
        UndoManager UndoManager { get; }
        bool IsPanelToHide(string strPanelType);
        /// <summary>
        /// Receives the owning type name, the property name and the array of objects being shown
        /// together, so a decision can depend on the whole selection.
        /// </summary>
        bool IsPropertyToHide(string strType, string strPropName, object[] objects);
    }

    public interface IBindingListEx
    {
        event EventHandler<ListChangedEventArgs> BeforeRemove;
    }

    public interface IPropertyManagerSupport
    {
        PopupMenu ContextMenuActions { get; }
    }

    /// <summary>
    /// One ReadWrite method serves both directions, with the Read flag choosing which.
    /// IXmlNodeSerialize uses the same pattern.
    /// </summary>
    public interface IConsolePanelItem
    {
        string NodeName { get; }
        string DisplayName { get; set; }
        string DisplayNameFormat { get; }
        bool IsDirty { get; set; }
        /// <summary>
        /// Write-only, as in IConsolePanel, so implementers must keep their own copy if they need
        /// to read it back.
        /// </summary>
        int CircuitIndex { set; }
        int WidthMultiplier { get; set; }
        int HeightMultiplier { get; set; }
        BorderStyles BorderStyleEx { get; set; }
        TableLayoutPanelCellPosition TablePos { get; set; }
        void ReadWrite(bool Read, XmlNode node);
        void OnUpdateData();
        void OnUpdateUI();
        void OnMessage(string Message);
    }

    public interface IConsolePanelItemEditor
    {
        bool Editing { get; set; }
    }

    public interface IPropertiesObject
    {
        object GetObject();

        bool Loaded { get; }
        bool Load();
    }

    public interface ISelectChannelContext
    {
        object GetObject(string objectname);
    }

    /// <summary>
    /// A single method covers both undo and redo, chosen by the flag, and returns a bool to the
    /// caller.
    /// </summary>
    public interface IUndoItem
    {
        bool UndoRedo(bool Undo);
    }

    public interface IConsoleItemManager
    {
        void SetItems(List<Control> items);
    }

    public interface IPermissionProvider
    {
        bool HasPermission(string Name);
    }

    /// <summary>
    /// The values begin at WinForms BorderStyle.None (0) and FixedSingle (1) and continue in steps
    /// of one. The aliases reuse these numbers and are hidden from property grids by
    /// Browsable(false). Because values repeat, converting a value back to a name may give an alias
    /// rather than the primary name.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionConverter))]
    public enum BorderStyles
    {
        NoBorder = (int)BorderStyle.None,        //0
        Simple = (int)BorderStyle.FixedSingle,   //1
        Flat = (int)BorderStyle.FixedSingle + 1, //2
        HotFlat = (int)BorderStyle.FixedSingle + 2, //3
        UltraFlat = (int)BorderStyle.FixedSingle + 3,    //4
        Style3D = (int)BorderStyle.FixedSingle + 4,  //5
        Office2003 = (int)BorderStyle.FixedSingle + 5,   //6
        Default = (int)BorderStyle.FixedSingle + 6,   //7
        // names the panels use for the same styles
        [System.ComponentModel.Browsable(false)] DEFAULT = Default, [System.ComponentModel.Browsable(false)] None = NoBorder, [System.ComponentModel.Browsable(false)] NO_BORDER = NoBorder,
        [System.ComponentModel.Browsable(false)] SIMPLE = Simple, [System.ComponentModel.Browsable(false)] FLAT = Flat, [System.ComponentModel.Browsable(false)] FlatBorder = Flat,
        [System.ComponentModel.Browsable(false)] HOT_FLAT = HotFlat, [System.ComponentModel.Browsable(false)] ULTRA_FLAT = UltraFlat, [System.ComponentModel.Browsable(false)] STYLE_3D = Style3D,
        [System.ComponentModel.Browsable(false)] Sunken = Style3D, [System.ComponentModel.Browsable(false)] OFFICE_2003 = Office2003
    }

    #region EventLog

    /// <summary>
    /// Sequential with Pack = 1, so fields sit back to back in the declared order. Two ushorts and
    /// ten uints make 44 bytes with no padding, the size Marshal.SizeOf reports for this struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SL_INFO
    {
        public ushort cbSize;               // Size of this structure in bytes
        public ushort wVersion;            // WORD	SYSLOG file format version
        public uint dwNumEvents;            // DWORD	Current number of events
        public uint dwNumLogs;              // DWORD	Number of event logs since log file creation
        public uint dwNumComments;          // DWORD	Number of comments since log file creation
        public uint dwNumLimits;            // DWORD	Number of limit monitor errors since log file creation
        public uint dwNumSections;          // DWORD	Number of independent event log sections
        public uint dwSectionLen;           // DWORD	Number of WORDs in each event log section
        /// <summary>
        /// Together with dwCreateUSecs this gives the creation moment to the microsecond:
        /// dwCreateSecs seconds plus dwCreateUSecs divided by 1,000,000.
        /// </summary>
        public uint dwCreateSecs;           // DWORD	Log file creation time (Unix time: seconds since 1/1/1970)
        public uint dwCreateUSecs;          // DWORD	Microseconds of file creation time
        public uint dwSectionOffset;        // DWORD	Number of bytes from start of file to start of section 0
        public uint dwTypeTableOffset;      // DWORD	Number of bytes from start of file to Logger Event-Type-Color Table
    };

    #endregion
}

/*
 * Holds the state of a DevExpress form that lays out child panels and connector drawings. It keeps
 * designer-created dock, bar and popup-menu items, flags for dirty, read-only and grid-snapping
 * settings, and the drag and hover state used while connectors are edited. Dispose releases the
 * designer component container before the base form disposes itself.
 */
namespace Console
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class LayoutForm : DevExpress.XtraEditors.XtraForm, Shared.IXmlNodeSerialize, Shared.ICircuitSelect, Shared.IPermissionProvider, Shared.IConsolePanel
    {
        #region Designer Members
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarButtonItem menuRename;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem menuMoveToTop;
        private DevExpress.XtraBars.BarButtonItem menuMoveToBottom;
        private DevExpress.XtraBars.BarButtonItem menuProperties;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem menuNewPanel;
        private DevExpress.XtraBars.PopupMenu popupMenu2;
        private DevExpress.XtraBars.BarSubItem menuDuplicate;
        private DevExpress.XtraBars.BarButtonItem menuSaveAsTemplate;
        private DevExpress.XtraBars.BarButtonItem barButtonLayoutProperties;
        private DevExpress.XtraBars.BarCheckItem menuSnapToGrid;
        private DevExpress.XtraBars.BarCheckItem menuShowSnapGrid;
        private DevExpress.XtraBars.BarButtonItem menuEditLayout;
        private DevExpress.XtraBars.BarButtonItem menuCopy;
        private DevExpress.XtraBars.BarButtonItem menuCut;
        private DevExpress.XtraBars.BarButtonItem menuPaste;
        private DevExpress.XtraBars.BarButtonItem menuUndo;
        private DevExpress.XtraBars.BarButtonItem menuRedo;
        private DevExpress.XtraBars.BarButtonItem menuRemove;
        private DevExpress.XtraBars.BarSubItem menuAlign;
        private DevExpress.XtraBars.BarButtonItem menuAlignLeft;
        private DevExpress.XtraBars.BarButtonItem menuAlignCenter;
        private DevExpress.XtraBars.BarButtonItem menuAlignRight;
        private DevExpress.XtraBars.BarButtonItem menuAlignTop;
        private DevExpress.XtraBars.BarButtonItem menuAlignMiddle;
        private DevExpress.XtraBars.BarButtonItem menuAlignBottom;
        private DevExpress.XtraBars.BarSubItem menuMakeSameSize;
        private DevExpress.XtraBars.BarButtonItem menuMakeSameSizeWidth;
        private DevExpress.XtraBars.BarButtonItem menuMakeSameSizeHeight;
        private DevExpress.XtraBars.BarButtonItem menuMakeSameSizeBoth;
        private DevExpress.XtraBars.BarButtonItem menuSpaceEvenlyAcross;
        private DevExpress.XtraBars.BarButtonItem menuSpaceEvenlyDown;
        private DevExpress.XtraBars.BarSubItem menuSpaceEvenly;
        private DevExpress.XtraBars.BarCheckItem menuShowInvisiblePanels;
        private DevExpress.XtraBars.PopupMenu popupMenu3;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarButtonItem menuMoveConnectorToTop;
        private DevExpress.XtraBars.BarButtonItem menuMoveConnectorToBottom;
        private DevExpress.XtraBars.BarSubItem btnNewConnector;
        private DevExpress.XtraBars.BarButtonItem menuSavePanelTemplate;
        private DevExpress.Utils.WorkspaceManager workspaceManager1;
        private DevExpress.XtraBars.BarCheckItem menuShowScratchpad;
        private DevExpress.XtraBars.BarCheckItem menuShowPanelBorder;
        #endregion

        #region Data Members
        /// <summary>
        /// Public and not initialized here, so it stays null until other code assigns the host
        /// application; anything reading it earlier must allow for null.
        /// </summary>
        public Shared.IConsoleApp MainFrame;

        /// <summary>
        /// A public field with no property wrapper, so any caller can set or clear the dirty flag
        /// directly without the form being notified of the change.
        /// </summary>
        public bool _IsDirty;
        /// <summary>
        /// An instance field rather than a constant, so each form holds its own copy and its value
        /// can be changed at run time even though it starts at zero.
        /// </summary>
        private int ALIGN_LEFT = 0;
        private string _PanelTemplatePath;
        private bool _ReadOnly = false;
        private bool _IsToolbar = false;

        /// <summary>
        /// Declared without an access modifier, so C# makes it private; it starts as null.
        /// </summary>
        ChildForm _TargetPanel;

        /// <summary>
        /// Public and null until assigned, so any code that uses it must check for null first.
        /// </summary>
        public ConnectorDraw Connectors = null;
        private ConnectorDraw.DrawArgs _ConnectorDrawArgs;

        /// <summary>
        /// The drag handler, hit item and hover panel start as null, and the rectangle starts as an
        /// empty zero-sized rectangle at the origin, so there is no connector drag or hover until
        /// these fields are set.
        /// </summary>
        private ConnectorDraw.DragHandler _ConnectorDrag = null;
        private ConnectorDraw.CDItem _ConnectorHitItem = null;
        private Rectangle _ConnectorRect = new Rectangle();
        private ChildForm _ConnectorHoverPanel = null;
        /// <summary>
        /// Static, so a single cursor reference is shared by every LayoutForm in the process rather
        /// than held per form; it starts as null.
        /// </summary>
        private static Cursor _ConnectorAddSelect = null;

        /// <summary>
        /// These connector buttons are ordinary private fields declared outside the designer
        /// region.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem btnAddLine;
        private DevExpress.XtraBars.BarButtonItem btnAddCorner;
        private DevExpress.XtraBars.BarButtonItem btnAddVSCurve;
        private DevExpress.XtraBars.BarButtonItem btnAddHSCurve;
        private DevExpress.XtraBars.BarButtonItem btnAddImage;

        /// <summary>
        /// Each of these flags defaults to false, so a new form starts with updates not suspended,
        /// no arrow-key move in progress and every display or snapping option switched off.
        /// </summary>
        private bool _bSuspendUpdate;
        private bool _bMovingViaArrowKey;
        private bool _ShowInvisiblePanels;
        private bool _ShowSnapGrid;
        private bool _SnapToGrid;
        private bool _External;
        #endregion

        #region Disposal
        /// <summary>
        /// With disposing true, the components container is disposed only when it is not null; when
        /// disposing is false, managed components are left alone, and base.Dispose runs in both
        /// cases so the form still releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}

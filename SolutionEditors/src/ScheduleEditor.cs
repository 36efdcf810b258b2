/*
 * Runs a tabbed editor for a Schedule, where each SchedulePage in schdata.aryPages is shown as one
 * tab holding a grid (matrix or list pages) or a Scintilla text box (note pages). Tab order and
 * list order are kept equal through each page's TabIndex, which AddPage and DeletePage shift
 * whenever a page is inserted or removed. Setting Item loads a Schedule, reloads the editor
 * through ScheduleFile and moves the UndoCalled subscription to that schedule's UndoManager. After
 * each undo or redo, UndoManager_UndoCalled patches aryCols and grid cells, shows the affected tab
 * and marks the editor modified. Right-clicking the tab area opens page add, rename and delete
 * commands, each of which records an undo item, while setting FindItem moves the selection to a
 * search hit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Layout;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraTab;
using SolutionData;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using ScintillaNET;
using Console.Shared;
using Microsoft.VisualBasic;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraVerticalGrid;


namespace SolutionEditors
{
    public partial class ScheduleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        #region PInvokes

        /// <summary>
        /// Native export called with the cdecl convention; the out parameter is received as a BSTR,
        /// and the marshaler turns it into a managed string.
        /// </summary>
        [DllImport("schedulesupp.dll", EntryPoint = "AddScheduleComponent", CallingConvention = CallingConvention.Cdecl)]
        public extern static void AddScheduleComponent(string lpcszColsNames2, IntPtr pTableView,
                                                    [MarshalAs(UnmanagedType.BStr)]out string strAddColumns);

        #endregion

        /// <summary>
        /// Page-related fields; the constructor and Item setter shown here never assign this one.
        /// </summary>
        private SchedulePage notePage;
        GridView gridViewClicked;
        public Schedule schdata;
        private Color EvenRowForeColor = Color.FromArgb(0, 0, 0);
        private Color OddRowForeColor = Color.FromArgb(0, 0, 0);
        private System.Drawing.Font GridFont = SystemFonts.DefaultFont;
        private Color _HeaderGridForeColor = Color.Black;
        private Color _HeaderGridBackColor = Color.White;
        private Font _HeaderGridFont = Defaults.DefaultFont;
        /// <summary>
        /// Row and column indexes of the last clicked cell; -1 means no cell has been recorded.
        /// </summary>
        private int idxRowClicked = -1;
        private int idxColClicked = -1;
        private string strAdditionalHdrField = "";

        /// <summary>
        /// Borrowed from schdata.UndoManager in the Item setter; UndoCalled on it is subscribed
        /// only while it is the current manager.
        /// </summary>
        private UndoManager _UndoManager = null;
        private object _OldValue;
        private ScheduleNotesEditor editNote = null;

        private bool bPastingRows = false;
        private bool bAddingDeleting = false;
        private DlgProgress dlgProgress = null;
        private int numRowsToShowProgressBar = 1000;

        private GridControl gridFailCondition;

        private string _ScheduleFile = "";
        private bool _ScheduleEditorLoaded = false;

        /// <summary>
        /// Set only while onAddMatrixPage builds and adds a new matrix page.
        /// </summary>
        private bool _AddingPage = false;
        private bool _DoingUndoRedo = false;
        private bool _AddingColumn = false;
        private bool _InsertingColumn = false;
        private bool _MovingColumn = false;

        private List<string> lstParams = new List<string>();
        private List<string> lstOperands = new List<string>();

        private Dictionary<string, string> mapChanNames = new Dictionary<string, string>();

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTab.XtraTabControl SchTabCtrl;
        private DevExpress.XtraTab.XtraTabPage xtraTabSchPages;
        private DevExpress.Utils.ToolTipController toolTipCtrl;
        private DevExpress.XtraBars.PopupMenu popupMatrixPage;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem menuFreezeColumn;
        private DevExpress.XtraBars.BarButtonItem menuUnfreezeColumn;
        private DevExpress.XtraBars.BarButtonItem menuInsertStep;
        private DevExpress.XtraBars.BarButtonItem menuInsetManySteps;
        private DevExpress.XtraBars.BarButtonItem menuAddStep;
        private DevExpress.XtraBars.BarButtonItem menuAddManySteps;
        private DevExpress.XtraBars.BarButtonItem menuDeleteStep;
        private DevExpress.XtraBars.BarButtonItem menuMatrixCopy;
        private DevExpress.XtraBars.BarButtonItem menuMatrixPaste;
        private DevExpress.XtraBars.BarButtonItem menuListAddToEnd;
        private DevExpress.XtraBars.BarButtonItem menuListCopyRow;
        private DevExpress.XtraBars.BarButtonItem menuListPasteRow;
        private DevExpress.XtraBars.PopupMenu popupListPage;
        private DevExpress.XtraBars.BarButtonItem menuListInsertBefore;
        private DevExpress.XtraBars.BarButtonItem menuListEdit;
        private DevExpress.XtraBars.BarButtonItem menuListDelete;
        private DevExpress.XtraBars.BarButtonItem menuListMoveUp;
        private DevExpress.XtraBars.BarButtonItem menuListMoveDown;
        private DevExpress.XtraBars.BarButtonItem menuMatrixUndo;
        private DevExpress.XtraBars.BarButtonItem menuMatrixRedo;
        private DevExpress.XtraBars.BarButtonItem menuListUndo;
        private DevExpress.XtraBars.BarButtonItem menuListRedo;
        private DevExpress.XtraBars.BarButtonItem menuAddColumn;
        private DevExpress.XtraBars.BarButtonItem menuInsertColumn;
        private DevExpress.XtraBars.BarButtonItem menuDeleteColumn;
        private DevExpress.XtraBars.BarButtonItem menuNoteCut;
        private DevExpress.XtraBars.BarButtonItem menuNoteCopy;
        private DevExpress.XtraBars.BarButtonItem menuNotePaste;
        private DevExpress.XtraBars.BarButtonItem menuNoteUndo;
        private DevExpress.XtraBars.BarButtonItem menuNoteRedo;
        private DevExpress.XtraBars.PopupMenu popupNotePage;
        private DevExpress.XtraBars.BarButtonItem menuPreview;
        private DevExpress.XtraBars.BarButtonItem menuCopyToBatteries;
        private DevExpress.XtraBars.PopupMenu popupFailCond;
        private DevExpress.XtraBars.BarButtonItem menuFailCondClear;
        private DevExpress.XtraBars.BarButtonItem menuFailCondUndo;
        private DevExpress.XtraBars.BarButtonItem menuFailCondRedo;
        private DevExpress.XtraBars.BarButtonItem menuFailCondClearRow;
        private DevExpress.XtraBars.BarButtonItem menuEditColumn;
        private DevExpress.XtraBars.BarButtonItem menuMoveColumnRight;
        private DevExpress.XtraBars.BarButtonItem menuMoveColumnLeft;
        private DevExpress.XtraBars.BarButtonItem menuAddScheduleComponent;
        private DevExpress.Utils.ImageCollection imageCollection1;

        /// <summary>
        /// Setting Item replaces the edited schedule; the value must be a Schedule, because its
        /// FilePath is read without a null check.
        /// </summary>
        public object Item
        {
            get { return this.schdata; }
            set
            {
                Application.UseWaitCursor = true;
                schdata = value as Schedule;
                // Assigning ScheduleFile reloads the whole editor for the new schedule before the
                // undo manager is rewired.
                ScheduleFile = schdata.FilePath;

                // The handler is detached from the previous manager first, so only the current
                // schedule's undo events reach this control.
                if (_UndoManager != null)
                {
                    _UndoManager.UndoCalled -= UndoManager_UndoCalled;
                }

                _UndoManager = schdata.UndoManager;

                if (_UndoManager != null)
                {
                    _UndoManager.UndoCalled += UndoManager_UndoCalled;
                }

                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Moves the selection to a search hit on the page named by the find item; items that are
        /// not ScheduleFindItem are ignored.
        /// </summary>
        public SolutionData.FindItem FindItem
        {
            set
            {
                ScheduleFindItem fi = value as ScheduleFindItem;

                if (fi == null)
                {
                    return;
                }

                // The page's TabIndex is used directly as the tab index, which relies on aryPages
                // order matching the tab order.
                SchTabCtrl.SelectedTabPageIndex = fi.Page.TabIndex;

                if (fi.Page.PageType == SchedulePageType.MATRIX)
                {
                    GridControl gridCtrl = SchTabCtrl.SelectedTabPage.Controls[0] as GridControl;

                    if (null != gridCtrl)
                    {
                        GridView view = gridCtrl.MainView as GridView;

                        if (null != view)
                        {
                            // GetRowHandleByDataRow returns GridControl.InvalidRowHandle
                            // (Int32.MinValue) when the DataRow is not in the view, and then
                            // nothing is selected.
                            int rowHandle = view.GetRowHandleByDataRow(fi.Row);

                            if (Int32.MinValue == rowHandle)
                            {
                                return;
                            }

                            // The matching grid column is the one whose Tag is the same object as
                            // the hit's column, compared by reference.
                            GridColumn col = view.Columns.FirstOrDefault(x => (object)x.Tag == (object)fi.Col);

                            if (null != col)
                            {
                                view.ClearSelection();
                                view.SelectCell(rowHandle, col);
                            }
                        }
                    }
                }
                else if (fi.Page.PageType == SchedulePageType.LIST)
                {
                    GridControl gridCtrl = SchTabCtrl.SelectedTabPage.Controls[0] as GridControl;

                    if (null != gridCtrl)
                    {
                        GridView view = gridCtrl.MainView as GridView;

                        if (null != view)
                        {
                            int rowHandle = view.GetRowHandleByDataRow(fi.Row);

                            if (Int32.MinValue == rowHandle)
                            {
                                return;
                            }

                            view.ClearSelection();
                            // On list pages the hit is always shown in the second grid column,
                            // whatever field it came from.
                            view.SelectCell(rowHandle, view.Columns[1]);
                        }
                    }
                }
                else if (fi.Page.PageType == SchedulePageType.NOTE)
                {
                    Scintilla schTextBox = SchTabCtrl.SelectedTabPage.Controls[0] as Scintilla;

                    int nStartPosition = fi.Offset;

                    for (int nLineNo = 0; nLineNo < fi.Line - 1; nLineNo++)
                    {
                        nStartPosition += (fi.Page.aryNotesLines[nLineNo].Length + 2);
                    }

                    schTextBox.SetSelection(nStartPosition, nStartPosition + fi.Length);
                }
            }
        }

        /// <summary>
        /// Unsubscribing when the handle is destroyed stops the undo manager from calling into, and
        /// keeping a reference to, this control.
        /// </summary>
        private void ScheduleEditor_HandleDestroyed(object sender, EventArgs e)
        {
            if (_UndoManager != null)
            {
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;
            }
        }

        /// <summary>
        /// Runs after each undo or redo. It brings the edited tab back into view and updates what
        /// the undo item itself does not redraw, such as aryCols order, Description cells, captions
        /// and focus. Undo is true for an undo and false for a redo.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            int gridFocusedRow = -1;
            GridColumn gridColFocused = null;
            GridView gridViewFocused = null;

            int TabIdx = -1;
            Type t = Item.GetType();
            if (t == typeof(ScheduleEditorUndoPropertyChange))
            {
                ScheduleEditorUndoPropertyChange undo = Item as ScheduleEditorUndoPropertyChange;
                TabIdx = undo.PageTabIndex;

                DataRow undoRow = undo.Object as DataRow;

                if (null == undoRow || TabIdx == -1)
                {
                    return;
                }

                // The tab is shown before focusing, so the grid that receives focus is the visible
                // one.
                SchTabCtrl.TabPages[TabIdx].Show();

                string strPropName = undo.PropertyName;
                // A property name may carry a tab-separated suffix; only the part before the first
                // tab is the grid field name.
                int ndx = strPropName.IndexOf("\t");
                if (ndx != -1)
                {
                    strPropName = strPropName.Substring(0, ndx);
                }

                GridColumn CurrentColumn = undo.GridView.Columns.ColumnByFieldName(strPropName);
                if (CurrentColumn == null)
                {
                    return;
                }

                GridView CurrentView = undo.GridView;
                // The page is found by the view's Name, which RenamePage keeps equal to the page
                // name.
                SchedulePage sp = schdata.GetPage(CurrentView.Name);
                // The DataRow's index in the table is used as the row handle, so focus lands on
                // the right row only while the view shows rows in table order.
                int RowIndex = sp.gridData.Rows.IndexOf(undoRow);
                if (RowIndex < 0)
                {
                    return;
                }

                undo.GridView.Focus();
                undo.GridView.FocusedColumn = CurrentColumn;
                undo.GridView.FocusedRowHandle = RowIndex;
            }
            else if (t == typeof(ScheduleEditorUndoMatrixAdd))
            {
                ScheduleEditorUndoMatrixAdd undo = Item as ScheduleEditorUndoMatrixAdd;
                TabIdx = undo.PageTabIndex;

                int[] RowIdx = undo.RowIdx;
                GridView CurrentView = undo.GridView;
                SchedulePage CurrentPage = schdata.GetPage(CurrentView.Name);

                // Matrix row inserts and removals both go through UpdateJumpToGoToSteps, with the
                // direction flag inverted for removals, so undoing a removal is handled like
                // redoing an add.
                UpdateJumpToGoToSteps(RowIdx, CurrentPage, undo.IsUndo);
            }
            else if (t == typeof(ScheduleEditorUndoMatrixRemove))
            {
                ScheduleEditorUndoMatrixRemove undo = Item as ScheduleEditorUndoMatrixRemove;
                TabIdx = undo.PageTabIndex;

                int[] RowIdx = undo.RowIdx;
                GridView CurrentView = undo.GridView;
                SchedulePage CurrentPage = schdata.GetPage(CurrentView.Name);

                UpdateJumpToGoToSteps(RowIdx, CurrentPage, !undo.IsUndo);
            }
            else if (t == typeof(ScheduleEditorUndoListAdd))
            {
                ScheduleEditorUndoListAdd undo = Item as ScheduleEditorUndoListAdd;
                TabIdx = undo.PageTabIndex;

                // List pages keep one ScheduleColumn in aryCols per list row, so list edits are
                // mirrored there by row index.
                SchedulePage sp = schdata.aryPages[TabIdx];

                if (Undo)
                {
                    // An InsertBeforeRow of -1 means the row was appended. Undo then drops the
                    // last entry and redo appends it again; otherwise both act at the recorded
                    // index.
                    if (undo.InsertBeforeRow == -1)
                    {
                        sp.aryCols.RemoveAt(sp.aryCols.Count - 1);
                    }
                    else
                    {
                        sp.aryCols.RemoveAt(undo.InsertBeforeRow);
                    }
                }
                else
                {
                    if (undo.InsertBeforeRow == -1)
                    {
                        sp.aryCols.Add(undo.ColItem as ScheduleColumn);
                    }
                    else
                    {
                        sp.aryCols.Insert(undo.InsertBeforeRow, undo.ColItem as ScheduleColumn);
                    }
                }
            }
            else if (t == typeof(ScheduleEditorUndoListRemove))
            {
                ScheduleEditorUndoListRemove undo = Item as ScheduleEditorUndoListRemove;
                TabIdx = undo.PageTabIndex;

                SchedulePage sp = schdata.aryPages[TabIdx];

                object[] ColItems;
                int[] IdxRows;

                ColItems = undo.ColItems;
                IdxRows = undo.IdxRows;

                if (Undo)
                {
                    // Undo re-inserts removed rows at their original indexes. Going in ascending
                    // index order puts each back before later ones are placed.
                    for (int i = 0; i < ColItems.Length; i++)
                    {
                        sp.aryCols.Insert(IdxRows[i], ColItems[i] as ScheduleColumn);
                    }
                }
                else
                {
                    for (int i = 0; i < ColItems.Length; i++)
                    {
                        // Redo removes rows one at a time, and each removal shifts later rows up
                        // by one, so the i-th index is reduced by i. With IdxRows {2, 5}, it
                        // removes index 2 and then index 4, which was originally row 5.
                        sp.aryCols.RemoveAt(IdxRows[i] - i);
                    }
                }
            }
            else if (t == typeof(ScheduleEditorUndoListRowMove))
            {
                ScheduleEditorUndoListRowMove undo = Item as ScheduleEditorUndoListRowMove;
                TabIdx = undo.PageTabIndex;

                SchedulePage sp = schdata.aryPages[TabIdx];

                int MovedRowIdx = undo.MovedRowIdx;

                // Swaps the moved row with its neighbour at the recorded offset; a swap is its own
                // inverse, so undo and redo run the same code.
                ScheduleColumn temp = sp.aryCols[MovedRowIdx];
                sp.aryCols[MovedRowIdx] = sp.aryCols[MovedRowIdx + undo.MoveRowOffset];
                sp.aryCols[MovedRowIdx + undo.MoveRowOffset] = temp;
            }
            else if (t == typeof(ScheduleEditorUndoPaste))
            {
                ScheduleEditorUndoPaste undo = Item as ScheduleEditorUndoPaste;
                TabIdx = undo.PageTabIndex;

                // Focus is saved and cleared here, then restored at the end of this method after
                // the tab is shown.
                GridView view = undo.GridView;
                gridFocusedRow = view.FocusedRowHandle;
                gridColFocused = view.FocusedColumn;
                gridViewFocused = view;

                view.FocusedRowHandle = -1;
                view.FocusedColumn = null;
            }
            else if (t == typeof(ScheduleEditorUndoMatrixAddColumn))
            {
                ScheduleEditorUndoMatrixAddColumn undo = Item as ScheduleEditorUndoMatrixAddColumn;
                TabIdx = undo.PageTabIndex;
            }
            else if (t == typeof(ScheduleEditorUndoMatrixRemoveColumn))
            {
                ScheduleEditorUndoMatrixRemoveColumn undo = Item as ScheduleEditorUndoMatrixRemoveColumn;
                TabIdx = undo.PageTabIndex;
            }
            else if (t == typeof(ScheduleEditorUndoMoveColumn))
            {
                ScheduleEditorUndoMoveColumn undo = Item as ScheduleEditorUndoMoveColumn;
                TabIdx = undo.PageTabIndex;
            }
            else if (t == typeof(ScheduleEditorUndoListRowEdit))
            {
                ScheduleEditorUndoListRowEdit undo = Item as ScheduleEditorUndoListRowEdit;
                TabIdx = undo.PageTabIndex;

                SchedulePage sp = schdata.aryPages[TabIdx];

                // Column 2 of a list page's table is the Description column, in the Channel,
                // Value, Description order used when a list page is created. It is refreshed from
                // the ScheduleColumn the undo item restored.
                sp.gridData.Rows[undo.RowIndex][2] = sp.aryCols[undo.RowIndex].Description;
            }
            else if (t == typeof(ScheduleEditorUndoMatrixColumnEdit))
            {
                ScheduleEditorUndoMatrixColumnEdit undo = Item as ScheduleEditorUndoMatrixColumnEdit;
                TabIdx = undo.PageTabIndex;

                SchedulePage sp = schdata.aryPages[TabIdx];

                GridColumn gridCol = undo.GridView.Columns[undo.ColIndex];
                ScheduleColumn col = sp.aryCols[undo.ColIndex];
                // Row 0 of a matrix page's table holds each column's units; the grid column
                // caption shows the ScheduleColumn description.
                sp.gridData.Rows[0][undo.ColIndex] = col.ColUnits;
                gridCol.Caption = col.Description;

                RefreshColumnEditor(undo.ColIndex, col);
            }

            if (TabIdx != -1)
            {
                SchTabCtrl.TabPages[TabIdx].Show();
            }

            if (gridFocusedRow != -1 && gridColFocused != null && gridViewFocused != null)
            {
                gridViewFocused.FocusedRowHandle = gridFocusedRow;
                gridViewFocused.FocusedColumn = gridColFocused;
            }

            // Every undo or redo marks the schedule modified, including item types that need no
            // extra handling here.
            SetModified(true);
        }

        /// <summary>
        /// Reads or writes clipboard text; the getter returns an empty string when the clipboard is
        /// empty or holds no text format.
        /// </summary>
        private string ClipboardData
        {
            get
            {
                System.Windows.Forms.IDataObject dataObject = Clipboard.GetDataObject();
                if (dataObject == null)
                {
                    return "";
                }

                if (dataObject.GetDataPresent(DataFormats.Text))
                {
                    return (string)dataObject.GetData(DataFormats.Text);
                }

                return "";
            }
            set
            {
                Clipboard.SetDataObject(value);
            }
        }

        public string ScheduleFile
        {
            get { return _ScheduleFile; }
            // _ScheduleEditorLoaded is false only while LoadScheduleEditor runs, which lets other
            // code tell a load apart from user edits.
            set
            {
                _ScheduleFile = value;
                _ScheduleEditorLoaded = false;
                LoadScheduleEditor();
                _ScheduleEditorLoaded = true;
            }
        }

        public ScheduleEditor()
        {
            InitializeComponent();

            this.HandleDestroyed += new EventHandler(ScheduleEditor_HandleDestroyed);
            SchTabCtrl.MouseClick += new MouseEventHandler(SchTabCtrl_MouseClick);

            // Inserting matrix columns is only available when development features are allowed.
            if (!SolutionBuilderLock.AllowDevelopmentFeatures)
            {
                menuInsertColumn.Enabled = false; 
            }
        }

        /// <summary>
        /// True if the data file referenced by this control is a battery file.
        /// This schedule editor can be used for both solutions and battery data files.
        /// </summary>
        private bool IsBatteryEditor
        {
            get { return Solution.IsBRIRIBEX && (schdata.IsBatterySC2() || schdata.IsBatteryTypeSC2()); }
        }

        /// <summary>
        /// Offers the page commands on a right-click near the page area. The point is moved down 45
        /// pixels before being tested against the first page's bounds, so a click counts from 45
        /// pixels above the page area to 45 pixels short of its bottom.
        /// </summary>
        private void SchTabCtrl_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Rectangle rcGrid = SchTabCtrl.TabPages[0].Bounds;

                Point ptAdjustedGrid = e.Location;
                ptAdjustedGrid.Y += 45;  // 45 Additional height added by tab control
                if (rcGrid.Contains(ptAdjustedGrid))
                {
                    // Battery edites do not allow add/edit/delete
                    if (IsBatteryEditor == true)
                        return;

                    ContextMenu ctxMenu = new System.Windows.Forms.ContextMenu();
                    ctxMenu.MenuItems.AddRange(new MenuItem[]
                    {
                        new MenuItem(Properties.Resources.SCHEDULE_EDITOR_ADD_LIST_PAGE, new System.EventHandler(onAddListPage)),
                        new MenuItem(Properties.Resources.SCHEDULE_EDITOR_ADD_MATRIX_PAGE, new System.EventHandler(onAddMatrixPage)),
                        new MenuItem(Properties.Resources.SCHEDULE_EDITOR_RENAME_PAGE2, new System.EventHandler(onRenamePage)),
                        new MenuItem(Properties.Resources.SCHEDULE_EDITOR_DELETE_PAGE, new System.EventHandler(onDeletePage))
                    });

                    // Rename and delete act on the currently selected tab, not on the tab under
                    // the mouse.
                    ctxMenu.Show(SchTabCtrl, e.Location);
                }
            }
        }

        /// <summary>
        /// Appends the smallest counter, starting at 1, that no page name has yet, compared
        /// case-sensitively. With pages NewListPage1 and NewListPage2, the first pass finds
        /// NewListPage1 (counter 2), the next finds NewListPage2 (counter 3), and NewListPage3 is
        /// returned.
        /// </summary>
        private string GetUniquePageName(string strBaseName)
        {
            int nCtr = 1;
            string strName = strBaseName + nCtr.ToString();

            for (; ; )
            {
                bool bMatch = false;
                for (int i = 0; i < schdata.aryPages.Count; i++)
                {
                    if (strName == schdata.aryPages[i].PageName)
                    {
                        bMatch = true;
                        nCtr++;
                    }
                }

                if (bMatch == false)
                {
                    break;
                }

                strName = strBaseName + nCtr.ToString();
            }

            return strName;
        }

        /// <summary>
        /// Asks which existing page to copy. It returns an empty string on cancel, the "none"
        /// resource text for a blank page, or the name of a page of the same type.
        /// </summary>
        private string GetTempatePage(string pageType)
        {
            DlgList dlgList = new DlgList();

            if (pageType == SchedulePageType.LIST)
            {
                dlgList.Title = Properties.Resources.SCHEDULE_NEW_PAGE_LIST;
                dlgList.Caption = Properties.Resources.SCHEDULE_NEW_PAGE_LIST_DESCR;
            }
            else
            {
                dlgList.Title = Properties.Resources.SCHEDULE_NEW_PAGE_MATRIX;
                dlgList.Caption = Properties.Resources.SCHEDULE_NEW_PAGE_MATRIX_DESCR;
            }

            List<string> lstTemplates = new List<string>();
            lstTemplates.Add(Properties.Resources.SCHEDULE_TEMPLATE_PAGE_NONE);
            for (int ndx = 0; ndx < schdata.aryPages.Count; ndx++)
            {
                if (schdata.aryPages[ndx].PageType == pageType)
                {
                    lstTemplates.Add(schdata.aryPages[ndx].PageName);
                }
            }

            dlgList.DataSource = lstTemplates;

            if (dlgList.ShowDialog() == DialogResult.OK)
            {
                return dlgList.Selected.ToString();
            }

            return "";
        }

        private void onAddListPage(object sender, EventArgs e)
        {
            string strTemplatePage = GetTempatePage(SchedulePageType.LIST);
            if (strTemplatePage == "")
            {
                return;
            }

            SchedulePage newpage = null;
            string strPageName = GetUniquePageName("NewListPage");

            // A blank list page starts with an empty table of three untyped columns: Channel,
            // Value and Description.
            if (strTemplatePage == Properties.Resources.SCHEDULE_TEMPLATE_PAGE_NONE)
            {
                newpage = new SchedulePage();
                newpage.PageType = SchedulePageType.LIST;
                newpage.gridData = new DataTable();
                newpage.gridData.Columns.Add("Channel");
                newpage.gridData.Columns.Add("Value");
                newpage.gridData.Columns.Add("Description");
            }
            else
            {
                newpage = schdata.DuplicateSchedulePage(strTemplatePage);
            }

            newpage.PageName = strPageName;
            // Using the current tab count as TabIndex makes AddPage append the page after every
            // existing tab.
            newpage.TabIndex = SchTabCtrl.TabPages.Count;

            AddPage(newpage);

            // The undo record is added only after AddPage has put the page into aryPages and onto
            // a tab.
            _UndoManager.Add(new ScheduleEditorUndoAddPage(schdata, newpage));
        }

        private void onAddMatrixPage(object sender, EventArgs e)
        {
            string strTemplatePage = GetTempatePage(SchedulePageType.MATRIX);
            if (strTemplatePage == "")
            {
                return;
            }

            _AddingPage = true;

            SchedulePage newpage = null;
            string strPageName = GetUniquePageName("NewMatrixPage");

            if (strTemplatePage == Properties.Resources.SCHEDULE_TEMPLATE_PAGE_NONE)
            {
                newpage = new SchedulePage();
                newpage.PageType = SchedulePageType.MATRIX;
                newpage.gridData = new DataTable();

                //                   Add TimeStep column
                List<string> strParams = new List<string>();
                strParams.Add("A");         // col number
                strParams.Add("TEXT");      // type
                strParams.Add("False");     // derivable
                strParams.Add("");          // channel name
                strParams.Add("A");         // time units
                strParams.Add("True");      // show table view
                strParams.Add("False");     // show time view
                strParams.Add("true");
                strParams.Add("false");
                strParams.Add("16");        // data type
                strParams.Add("A");         // selected component command
                strParams.Add("<none>");    // edit command text
                strParams.Add("");          // Global value component

                //  Edit grid data to add new Row
                DataRow tblRow = newpage.gridData.NewRow();
                newpage.gridData.Rows.Add(tblRow);
                if (newpage.AddColumn(strParams.ToArray(), 0, false, "") == false)
                    return;
            }
            else
            {
                newpage = schdata.DuplicateSchedulePage(strTemplatePage);
            }

            newpage.PageName = strPageName;
            newpage.TabIndex = SchTabCtrl.TabPages.Count;

            AddPage(newpage);

            _UndoManager.Add(new ScheduleEditorUndoAddPage(schdata, newpage));
            _AddingPage = false;
        }

        /// <summary>
        /// Inserts the page into aryPages and the tab control at page.TabIndex, which must lie
        /// between 0 and the page count. It then selects the new tab and raises the TabIndex of
        /// every later page by one, so indexes keep matching positions.
        /// </summary>
        public void AddPage(SchedulePage page)
        {
            XtraTabPage newTabPage = new XtraTabPage();
            newTabPage.Text = page.PageName;
            newTabPage.ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;

            schdata.aryPages.Insert(page.TabIndex, page);

            if (page.PageType == SchedulePageType.MATRIX)
            {
                CreateMatrixPage(ref newTabPage, ref page);
            }
            else if (page.PageType == SchedulePageType.LIST)
            {
                CreateListPage(ref newTabPage, ref page);

            }
            else if (page.PageType == SchedulePageType.NOTE)
            {
                CreateNotePage(ref newTabPage, ref page);
            }

            SchTabCtrl.TabPages.Insert(page.TabIndex, newTabPage);
            SchTabCtrl.SelectedTabPageIndex = page.TabIndex;

            // For example, inserting at index 1 into pages 0, 1, 2 moves the old pages 1 and 2 to
            // list positions 2 and 3, and this loop sets their TabIndex to 2 and 3.
            for (int i = page.TabIndex + 1; i < schdata.aryPages.Count; i++)
            {
                schdata.aryPages[i].TabIndex += 1;
            }
        }

        /// <summary>
        /// Returns null for an out-of-range index, for a tab whose first control is not a
        /// GridControl (such as a note page), or when the grid's main view is not a GridView.
        /// </summary>
        public GridView GetPageGridView(int idxPage)
        {
            if (idxPage < 0 || idxPage >= this.SchTabCtrl.TabPages.Count)
            {
                return null;
            }

            GridView gridView = null;
            GridControl gridCtrl = this.SchTabCtrl.TabPages[idxPage].Controls[0] as GridControl;
            if (null != gridCtrl)
            {
                gridView = gridCtrl.MainView as GridView;
            }
            return gridView;
        }

        private void onRenamePage(object sender, EventArgs e)
        {
            XtraTabPage page = SchTabCtrl.SelectedTabPage;
            if (page == null)
            {
                return;
            }

            DlgAddStep dlgAdd = new DlgAddStep();
            dlgAdd.bRenamePage = true;
            dlgAdd.strPageNameOld = page.Text;

            if (dlgAdd.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            // The new name is trimmed before the empty and unchanged checks, so a name of only
            // spaces is rejected.
            string strNew = dlgAdd.strPageNameNew.Trim();
            if (strNew.Length == 0)
            {
                Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_RENAME_EMPTY);
                return;
            }

            // The schedule page is looked up by the tab caption, which RenamePage keeps equal to
            // PageName.
            SchedulePage pg = schdata.GetPage(page.Text);
            string strOld = pg.PageName;

            if (strOld == strNew)
            {
                return;
            }

            // An undo record holding the old name is added only when RenamePage accepts the new
            // name.
            if (RenamePage(pg, strNew))
            {
                _UndoManager.Add(new ScheduleEditorUndoRenamePage(schdata, pg, strOld));
            }
        }

        /// <summary>
        /// Finds the tab by the page's current name and rejects a new name that matches another
        /// tab's caption, ignoring case. Because the page's own tab is skipped, a change of case
        /// alone is allowed.
        /// </summary>
        public bool RenamePage(SolutionData.SchedulePage page, string strNameNew)
        {
            XtraTabPage tab = null;
            int ndxTab = -1;

            for (int i = 0; i < SchTabCtrl.TabPages.Count; i++)
            {
                if (SchTabCtrl.TabPages[i].Text == page.PageName)
                {
                    tab = SchTabCtrl.TabPages[i];
                    ndxTab = i;
                    break;
                }
            }

            if (tab == null)
            {
                return false;
            }

            for (int i = 0; i < SchTabCtrl.TabPages.Count; i++)
            {
                if (i != ndxTab)
                {
                    if (String.Compare(SchTabCtrl.TabPages[i].Text, strNameNew, true) == 0)
                    {
                        Solution.MsgBox(string.Format(Properties.Resources.SCHEDULE_EDITOR_PAGENAME_EXIST,
                                                      SchTabCtrl.TabPages[i].Text));
                        return false;
                    }
                }
            }

            page.PageName = strNameNew;
            tab.Text = strNameNew;

            GridControl gridCtrl = tab.Controls[0] as GridControl;
            if (null != gridCtrl)
            {
                // The grid view's Name must follow the page name, since the undo handler looks
                // pages up through GetPage(view.Name).
                gridCtrl.MainView.Name = page.PageName;
            }

            return true;
        }

        private void onDeletePage(object sender, EventArgs e)
        {
            XtraTabPage page = SchTabCtrl.SelectedTabPage;
            if (page == null)
            {
                return;
            }
            // The last remaining page cannot be deleted.
            if (SchTabCtrl.TabPages.Count == 1)
            {
                Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_DELETE_LASTPAGE);
                return;
            }

            SchedulePage pg = schdata.GetPage(page.Text);
            // The undo record is created before DeletePage removes the page from aryPages and the
            // tab control.
            _UndoManager.Add(new ScheduleEditorUndoDeletePage(schdata, pg));

            DeletePage(page.Text);
        }

        /// <summary>
        /// Removes the page and tab whose caption matches the name; an unknown name does nothing.
        /// The removal assumes aryPages order matches tab order, as AddPage keeps it.
        /// </summary>
        public void DeletePage(string strPageName)
        {
            XtraTabPage page = null;
            int ndxTab = -1;

            for (int i = 0; i < SchTabCtrl.TabPages.Count; i++)
            {
                if (SchTabCtrl.TabPages[i].Text == strPageName)
                {
                    page = SchTabCtrl.TabPages[i];
                    ndxTab = i;
                    break;
                }
            }

            if (page == null)
            {
                return;
            }

            SchedulePage pg = schdata.GetPage(page.Text);

            schdata.aryPages.Remove(pg);

            SchTabCtrl.TabPages.Remove(page);

            // Pages after the removed one move up one list position, so their TabIndex is lowered
            // to match. For example, deleting tab 1 of 0 to 3 turns TabIndex 2 and 3 into 1 and 2.
            for (int i = ndxTab; i < schdata.aryPages.Count; i++)
            {
                schdata.aryPages[i].TabIndex -= 1;
            }
        }
    }
}

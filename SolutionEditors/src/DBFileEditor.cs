/*
 * Implements a WinForms editor for one channel database file: a grid shows each channel as a row
 * with a column for every field, and a vertical property grid beside it edits the fields that all
 * selected rows share. Both grids read and write through unbound sources. Their ValueNeeded and
 * ValuePushed handlers call into the DBFile, and each write becomes an undo item in the file's
 * UndoManager, usually batched so that one undo reverts a whole operation. Add, edit, duplicate,
 * delete, copy/paste and drag/drop first check channel maximums and validation, then build
 * UndoAddChan, UndoEditChan or UndoDeleteChan items, and keep the solution's limit groups in step
 * through UpdateLimitGroups. Item must be set first, because it loads the file, builds the columns
 * and binds the sources. The one-row info cache, the shared scratch StringBuilder and the recorded
 * popup position are state that many handlers share.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Console.Shared;
using DevExpress.Data;
using DevExpress.XtraVerticalGrid;
using SolutionData;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System.IO;
using System.Runtime.InteropServices;

namespace SolutionEditors
{
  /// <summary>
  /// Hosts the channel grid, the property grid and a context menu. Through ISolutionEditor it
  /// receives a DBFile via Item and a search hit via FindItem.
  /// </summary>
  public class DBFileEditor : XtraUserControl, ISolutionEditor
  {
    /// <summary>
    /// Declares the native CheckChannelMaximums entry of torsanor.dll, called with the cdecl
    /// convention and taking eight int offsets in the same order that
    /// CheckChannelMaximumsWithValues builds them for
    /// SolutionData.DBFileCollection.CheckChannelMaximums.
    /// </summary>
    [DllImport("torsanor.dll", EntryPoint = "CheckChannelMaximums", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool CheckChannelMaximums(int nLimitsActiveOffset, int nStatisticsActiveOffset, int nDQActiveOffset, int n1KhzOffset, int nRealIOChannelsOffset, int nVSChannelOffset, int nTotalArraysOffset, int nDataSourcingOffset);

    #region DBFileEditor

    /// <summary>
    /// Data source for vGridProps. UpdatePropertiesGrid gives it a single record that stands for
    /// all selected grid rows, and one property per field those rows share, with that field's
    /// ColumnInfo kept in UserTag.
    /// </summary>
    private DevExpress.Data.UnboundSource SourceProperties = new UnboundSource();
    /// <summary>
    /// Row source for gridView1. It is created for the first non-null Item and reused afterwards;
    /// its row count is the channel count, and its properties are the column union built by
    /// InitColumns.
    /// </summary>
    private UnboundSource _Source;
    /// <summary>
    /// Record-type definitions of the loaded file. They are used to build columns and channel type
    /// names and to look up default field values.
    /// </summary>
    private Console.Shared.DataDef _DataDef;
    /// <summary>
    /// Settings key for the column widths, stored as a comma-separated list in the order the
    /// columns were created.
    /// </summary>
    private const string COLUMN_WIDTHS = "DBFileEditor_ColumnWidths";
    private DBFile _Item;
    /// <summary>
    /// Set while a group of undo items is applied. While it is set, UndoManager_UndoCalled skips
    /// its per-item cache clear and grid refresh, and the caller refreshes once at the end.
    /// </summary>
    private bool _IgnoreUndoCalled;
    /// <summary>
    /// Set by ValidateAllPhysicalChannels once it has begun an undo batch itself. It tells
    /// _Source_ValuePushed not to begin and end a batch of its own.
    /// </summary>
    private bool _supressBatchChanges;
    /// <summary>
    /// The shared limit-action editor. Both invalid-value handlers compare the focused field's
    /// editor with this instance by reference.
    /// </summary>
    private RepositoryItemLookUpEdit cboLimitAction;
    /// <summary>
    /// Screen point of the last right-click, double-click or selection anchor. The value (-1, -1)
    /// means none, and GetPopupRowCol then reports no row.
    /// </summary>
    private Point _PopupPosition = new Point(-1, -1);
    /// <summary>
    /// Column widths as first created, before saved widths were applied, in column order. Restore
    /// Column Widths copies them back.
    /// </summary>
    private List<int> _ColumnWidthsDefault = new List<int>();

    /// <summary>
    /// Drop-down item lists shared by every editor instance and built once, on first use.
    /// CheckeGateChannelFields swaps the linearization lists into the Linearization editor
    /// depending on the row's hardware device.
    /// </summary>
    private static List<LookUpEditValue> _listChannelType;
    private static List<LookUpEditValue> _listDecimalPoint;
    private static List<LookUpEditValue> _listYesNo;
    private static List<LookUpEditValue> _listRangeSelection;
    private static List<LookUpEditValue> _listDataQualityType;
    private static List<LookUpEditValue> _listLinearization;
    private static List<LookUpEditValue> _listLinearizationA1A2;
    private static List<LookUpEditValue> _listLinearizationA4;
    private static List<LookUpEditValue> _listLinearizationA5;
    private static List<LookUpEditValue> _listLinearizationA107;
    private static List<LookUpEditValue> _listLinearizationFieldIOTemp;
    private static List<LookUpEditValue> _listLinearizationFieldIORTD;

    /// <summary>
    /// Scratch buffer shared by most DBFile calls in this class. Each call overwrites it, so its
    /// text has to be read before the next call that uses it.
    /// </summary>
    private StringBuilder _sb = new StringBuilder(512);
    /// <summary>
    /// Editor per field name, built on the first GetColumnEditor call. Several field names map to
    /// the same editor instance, and keys compare case-insensitively.
    /// </summary>
    private Dictionary<string, RepositoryItem> _ColumnEditors = new Dictionary<string, RepositoryItem>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Per-field editor variants that include the different-values placeholder entry. They are
    /// built on demand and cached by field name.
    /// </summary>
    private Dictionary<string, RepositoryItem> _DifferentValueEditors = new Dictionary<string, RepositoryItem>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Sentinel for a property whose value differs among the selected rows. It is always tested by
    /// reference and shows as "*****" through ToString.
    /// </summary>
    private static object _DifferentValues = new DifferentValues();

    private class DifferentValues
    {
      public override string ToString()
      {
        return "*****";
      }
    }

    /// <summary>
    /// Hardware configuration drop-down entry that also carries the slot number parsed from the
    /// text after the last tab of a device line. The slot defaults to 0.
    /// </summary>
    public class DeviceID : LookUpEditValue
    {
      public int Slot;

      public DeviceID(string Value, string Display, int Slot = 0)
        : base(Value, Display)
      {
        this.Slot = Slot;
      }
    }

    /// <summary>
    /// Wires all grid, menu and property-grid events, binds vGridProps to SourceProperties, and
    /// makes both grids editable only when development features are allowed. No channel data is
    /// shown until Item is set.
    /// </summary>
    public DBFileEditor()
    {
      InitializeComponent();
      this.gridView1.DoubleClick += new EventHandler(GridView1_DoubleClick);
      this.gridView1.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(GridView1_CustomColumnDisplayText);
      this.gridView1.CustomRowCellEdit += new CustomRowCellEditEventHandler(GridView1_CustomRowCellEdit);
      this.gridView1.ColumnWidthChanged += new ColumnEventHandler(GridView1_ColumnWidthChanged);
      this.gridView1.CustomColumnSort += new CustomColumnSortEventHandler(GridView1_CustomColumnSort);
      // Right-clicks on the grid open popupMenu1, and QueryShowPopupMenu records where the click
      // happened.
      this.barManager1.SetPopupContextMenu(this.gridControl1, this.popupMenu1);
      this.barManager1.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(BarManager1_QueryShowPopupMenu);
      this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(UndoRedo_Click);
      this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(UndoRedo_Click);
      this.btnInsert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(Add_Click);
      this.btnAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(Add_Click);
      this.btnEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(Edit_Click);
      this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(Delete_Click);
      this.btnDuplicate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(Add_Click);
      this.btnDuplicateMany.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(DuplicateMany_Click);
      this.btnCopyChannels.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(CopyChannels_Click);
      this.btnInsertCopiedChannels.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(InsertCopiedChannels_Click);

      vGridProps.DataSource = SourceProperties;
      SourceProperties.ValueNeeded += new EventHandler<UnboundSourceValueNeededEventArgs>(_SourceProperties_ValueNeeded);
      SourceProperties.ValuePushed += new EventHandler<UnboundSourceValuePushedEventArgs>(_SourceProperties_ValuePushed);
      vGridProps.CustomRecordCellEdit += new DevExpress.XtraVerticalGrid.Events.GetCustomRowCellEditEventHandler(VGridProps_CustomRecordCellEdit);
      vGridProps.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(VGridProps_ValidatingEditor);
      vGridProps.ShowingEditor += new System.ComponentModel.CancelEventHandler(VGridProps_ShowingEditor);
      vGridProps.CustomColumnDisplayText += new DevExpress.XtraVerticalGrid.Events.CustomRecordDisplayTextEventHandler(VGridProps_CustomColumnDisplayText);
      this.vGridProps.OptionsBehavior.Editable = SolutionBuilderLock.AllowDevelopmentFeatures;

      this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.GridView1_ShowingEditor);
      this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridView1_CustomDrawCell);
      this.gridView1.ValidatingEditor += new BaseContainerValidateEditorEventHandler(GridView1_ValidatingEditor);
      this.gridView1.OptionsBehavior.Editable = SolutionBuilderLock.AllowDevelopmentFeatures;

      this.vGridProps.InvalidValueException += new InvalidValueExceptionEventHandler(VGridLimitProps_InvalidValueException);
      this.gridView1.InvalidValueException += new InvalidValueExceptionEventHandler(GridView1_InvalidValueException);

      // Clearing Item when the handle is destroyed detaches this control from the file's
      // UndoManager events.
      this.HandleDestroyed += new EventHandler(DBFileEditor_HandleDestroyed);

      // drag/drop
      gridControl1.AllowDrop = true;
      // DragEnter and DragOver share one handler, so the drop effect is set as soon as the drag
      // enters the grid.
      gridControl1.DragEnter += gridControl1_DragOver;
      gridControl1.DragOver += gridControl1_DragOver;
      gridControl1.DragDrop += gridControl1_DragDrop;
      barManager1.ShortcutItemClick += BarManager1_ShortcutItemClick;
    }

    /// <summary>
    /// Cancels the menu shortcuts (Delete, Ctrl+Z and Ctrl+Y, assigned in InitializeComponent)
    /// while either grid has an open cell editor. Those keys then act on the editor text instead of
    /// deleting channels or undoing.
    /// </summary>
    private void BarManager1_ShortcutItemClick(object sender, DevExpress.XtraBars.ShortcutItemClickEventArgs e)
    {
      if (gridView1.ActiveEditor != null || (vGridProps.ActiveEditor != null))
      {
        e.Cancel = true;
      }
    }

    // ###Drag/Drop
    private void gridControl1_DragOver(object sender, DragEventArgs e)
    {
      // Copy is offered only where CanDrop accepts the drop; everywhere else the drop is refused.
      if (CanDrop(e.Data))
      {
        e.Effect = DragDropEffects.Copy;
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }
    }

    /// <summary>
    /// Accepts text data only, and only while the cursor is over a grid cell or over the empty area
    /// below the last row. The check uses the current cursor position, not the point in the event.
    /// </summary>
    private bool CanDrop(IDataObject d)
    {
      if (!d.GetDataPresent(DataFormats.Text))
      {
        return false;
      }

      var hi = gridView1.CalcHitInfo(gridControl1.PointToClient(Cursor.Position));
      if (hi.InRowCell || hi.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.EmptyRow)
      {
        return true;
      }

      return false;
    }

    private void gridControl1_DragDrop(object sender, DragEventArgs e)
    {
      // The dropped text is a semicolon-separated list of channel names, so "T1;T2" yields two
      // names to add.
      var list = e.Data.GetData(DataFormats.Text).ToString().Split(';').ToList();
      // Over a cell, the new channels are inserted before that row's channel. Over empty space,
      // InsertBefore stays null.
      int InsertBefore = -1;
      string sInsertBefore = null;
      var hi = gridView1.CalcHitInfo(gridControl1.PointToClient(Cursor.Position));
      if (hi.InRowCell)
      {
        // The name of the channel under the cursor is read back through the shared _sb.
        InsertBefore = hi.RowHandle;
        var sb = new System.Text.StringBuilder(128);
        _Item.GetChannelName(InsertBefore, _sb);
        sInsertBefore = _sb.ToString();
      }

      // Collects the names chosen during this drop, so two dropped channels with the same base
      // name don't both receive the same new name.
      var Chans = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      var Undos = new List<SolutionData.DBFile.UndoAddChan>();
      // DropChannel only prepares UndoAddChan items; nothing in the file changes until the batch
      // below.
      for (int i = 0; i < list.Count(); ++i)
      {
        DropChannel(list[i], sInsertBefore, InsertBefore, ref Chans, ref Undos);
      }

      // Applies all prepared channels inside one undo batch, so a single undo removes the whole
      // drop. Channels with limits active join their limit groups inside the same batch.
      if (Undos.Count > 0)
      {
        _Item.UndoManager.BatchBegin(false);
        foreach (var undo in Undos)
        {
          _Item.UndoManager.Add(undo);
          undo.UndoRedo(false);

          if (undo.NewValues.LimitsActive)
          {
            UpdateLimitGroups(true, undo.NewValues.GetField("Channel Name"), undo.NewValues);
          }
        }
        _Item.UndoManager.BatchEnd();
        // Resets the row count because channels were added, then refreshes the select-channel
        // dialog and stores its new handle.
        RefreshGrid(true);
        SolutionData.Solution.HandleChannelSelectDlg = Displays.RefreshSelectChannelDlg();
      }
    }

    /// <summary>
    /// Reads a dropped channel's values from whichever solution DB file holds it and hands them, as
    /// copy data, to SetValuesForDroppedChannel. Names that no file has, and channels whose type
    /// can't be read, are skipped silently.
    /// </summary>
    private void DropChannel(string strChanName, string InsertBefore, int Index, ref HashSet<string> Chans, ref List<SolutionData.DBFile.UndoAddChan> Undos)
    {
      DBFile dbfFrom = null;

      // Find the dbfile containing the dropped channel
      foreach (DBFile m in SolutionData.Solution.DBFiles.List)
      {
        if (m.HasChannel(strChanName))
        {
          dbfFrom = m;
          break;
        }
      }
      if (dbfFrom == null)
      {
        return;
      }
      // Loads the source file from its own path if needed, so that its rows can be read.
      if (!dbfFrom.IsLoaded)
      {
        dbfFrom.Load(dbfFrom.FilePath);
      }

      // Get the dropped channel info
      short nChanType = 0;
      // A non-zero return from RDBGetHandleRead means the type couldn't be read, and the channel
      // is left out of the drop.
      if (RDB.RDBGetHandleRead(strChanName, "Channel Type", ref nChanType) != 0)
      {
        return;
      }

      var ci = dbfFrom.GetChannelInfo(nChanType);

      // Get all values for the dropped channel
      var sb = new StringBuilder(512);
      // GetChannelRow returns the row handle, and each column's value is then read from that row.
      int hChan = dbfFrom.GetChannelRow(strChanName, sb);
      string strChannelData = "";
      // Builds "FieldName=value\t" pairs for every column of the channel's type, for example
      // "Channel Name=T1\tDecimal Point=2\t", which is the form FromCopyData reads.
      for (int nCol = 0; nCol < ci.Count; ++nCol)
      {
        strChannelData += ci[nCol].FieldName + "=";
        dbfFrom.GetChannelValue(hChan, nCol, sb);
        strChannelData += sb.ToString() + "\t";
      }

      // Create the values to give the new channel
      var chanValues = new SolutionData.DBFile.ChannelValues();
      SetValuesForDroppedChannel(InsertBefore, chanValues, strChannelData, ref Chans, ref Undos);
    }

    /// <summary>
    /// Take the channel data and set up new values for the SolutionBuilder channel being dropped on
    /// </summary>
    private void SetValuesForDroppedChannel(string InsertBefore, SolutionData.DBFile.ChannelValues chanValues, string strChannelData, ref HashSet<string> Chans, ref List<SolutionData.DBFile.UndoAddChan> Undos)
    {
      // Nothing is added when FromCopyData rejects the data.
      if (chanValues.FromCopyData(strChannelData))
      {
        string NewName = chanValues.GetField("Channel Name");

        // Find name that is not being used, in this dbfile, or loaded from executive db or currently in the clipboard/drag-n-drop...
        int i = 1;
        // Tries the original name first, then NewName_1, NewName_2 and so on. The suffix is always
        // added to the original name, so if "T1" and "T1_1" are taken the result is "T1_2".
        string strTryChanName = NewName;
        for (;;)
        {
          // A name counts as taken in three cases: it was already chosen in this operation, RDB
          // returns status 0 with a handle above 0, or this file already has a row of that name.
          // The last check is skipped when the file is a DB preload.
          bool bChanExists = Chans.Contains(strTryChanName);
          if (!bChanExists)
          {
            short nChanType = -1;
            int hChan = -1;
            int nRead = RDB.RDBGetHandle(strTryChanName, "Channel Name", ref nChanType, ref hChan);
            if ((0 == nRead) && (0 < hChan))
            {
              bChanExists = true;
            }
          }
          if (!bChanExists && (!_Item.IsDBPreload))
          {
            var strTmp = new System.Text.StringBuilder();
            int hChan = _Item.GetChannelRow(strTryChanName, strTmp);
            bChanExists = (-1 != hChan);
          }

          if (!bChanExists)
          {
            break;
          }

          strTryChanName = NewName + "_" + i.ToString();
          ++i;
        }
        // Reserves the chosen name, so later channels in the same drop avoid it.
        Chans.Add(strTryChanName);
        chanValues.SetField("Channel Name", strTryChanName);

        // The undo item is only prepared here; the caller adds it to the UndoManager and applies
        // it.
        var undo = new SolutionData.DBFile.UndoAddChan();
        undo.DBFile = _Item;
        undo.NewValues = chanValues;
        undo.InsertBefore = InsertBefore;

        Undos.Add(undo);
      }
    }

    // special column sorting
    private void GridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
      // Null values sort as empty strings. Both sides are compared as text by
      // SortHelper.CompareNatural, which works because UpdateColumn sets every column to custom
      // sort mode.
      string strValue1 = e.Value1 == null ? "" : e.Value1.ToString();
      string strValue2 = e.Value2 == null ? "" : e.Value2.ToString();
      e.Result = Console.Shared.SortHelper.CompareNatural(strValue1, strValue2);
      e.Handled = true;
    }

    /// <summary>
    /// Setting Item to null detaches the UndoCalled handler and clears the row cache.
    /// </summary>
    private void DBFileEditor_HandleDestroyed(object sender, EventArgs e)
    {
      this.Item = null;
    }

    // Optimizing CicksUI is expensive when color coding a datasource.
    // Datasource_ValueNeeded is faster because it's called once for each data source column
    // CellDrawing is called for each displayed cell multiple times during redraw

    private class RowInfoCache
    {
      /// <summary>
      /// Data row the cached info belongs to. The value -1 means nothing is cached, and both
      /// queries then answer false.
      /// </summary>
      public int iDataRow = -1;
      /// <summary>
      /// Fields that are shown gray and can't be edited for this row. It is null unless the row's
      /// channel type is digital.
      /// </summary>
      public HashSet<string> ReadOnlyFields;
      public SolutionData.DBFile.ChannelInfo ChannelInfo;

      /// <summary>
      /// True only for a cached row whose read-only set contains the field name.
      /// </summary>
      public bool IsFieldReadOnly(string Name)
      {
        if (iDataRow < 0)
        {
          return false;
        }

        if (ReadOnlyFields == null)
        {
          return false;
        }

        return ReadOnlyFields.Contains(Name);
      }

      /// <summary>
      /// True when the cached row's channel type defines the field. Cells of fields the type lacks
      /// are drawn crossed out and can't be edited.
      /// </summary>
      public bool HasField(string Field)
      {
        if (iDataRow < 0)
        {
          return false;
        }

        if (ChannelInfo == null)
        {
          return false;
        }

        return ChannelInfo.GetColumnInfo(Field) != null;
      }
    }
    /// <summary>
    /// One-entry cache. GetRowInfoCache rebuilds it only when asked about a different data row, so
    /// repeated draws and editor checks on the same row reuse the lookups.
    /// </summary>
    private RowInfoCache _RowInfoCache = new RowInfoCache();

    /// <summary>
    /// Read-only fields for a digital channel whose limits are 0, 0, 2, 2. Low Limit Action and Low
    /// Limit Ignore Time stay editable.
    /// </summary>
    private static HashSet<string> _DigitalLowReadOnlyFields = new HashSet<string>()
    {
      "Low Limit",
      "Low Warning",
      "High Warning",
      "High Limit",

      "Low Warning Action",
      "High Warning Action",
      "High Limit Action",
      "High Limit Ignore Time",
    };

    /// <summary>
    /// Read-only fields for a digital channel whose limits are -2, -2, 1, 1. High Limit Action and
    /// High Limit Ignore Time stay editable.
    /// </summary>
    private static HashSet<string> _DigitalHighReadOnlyFields = new HashSet<string>()
    {
      "Low Limit",
      "Low Warning",
      "High Warning",
      "High Limit",

      "Low Limit Action",
      "Low Warning Action",
      "High Warning Action",

      "Low Limit Ignore Time",
    };

    /// <summary>
    /// Read-only fields for any other digital channel: all four limits, all four actions and both
    /// ignore times.
    /// </summary>
    private static HashSet<string> _DigitalReadOnlyFields = new HashSet<string>()
    {
      "Low Limit",
      "Low Warning",
      "High Warning",
      "High Limit",

      "Low Limit Action",
      "Low Warning Action",
      "High Warning Action",
      "High Limit Action",

      "Low Limit Ignore Time",
      "High Limit Ignore Time",
    };

    /// <summary>
    /// Returns the shared cache, recomputing it when iDataRow differs from the cached row. Passing
    /// -1 resets it to empty, with null channel info and no read-only fields.
    /// </summary>
    private RowInfoCache GetRowInfoCache(int iDataRow)
    {
      if (iDataRow != _RowInfoCache.iDataRow)
      {
        _RowInfoCache.iDataRow = iDataRow;
        HashSet<string> ReadOnlyFields = null;
        SolutionData.DBFile.ChannelInfo ci = null;
        if (-1 != iDataRow)
        {
          // Looks up the ChannelInfo for the row's channel type; only digital types go on to read
          // their limits.
          int ct = GetRowChanType(iDataRow);
          ci = _Item.GetChannelInfo(ct);

          // Digital Limits Special!
          if ((ci != null) && ci.IsDigital)
          {
            StringBuilder sb = new StringBuilder(256);
            var names = new HashSet<string>() { "Low Limit", "Low Warning", "High Warning", "High Limit" };
            var Values = new SolutionData.DBFile.ChannelValues();
            // Reads only the four limit fields, into a fresh ChannelValues.
            _Item.GetChannelValues(iDataRow, Values, sb, names);

            // Limits of 0, 0, 2, 2 select the low set and -2, -2, 1, 1 the high set. Any other
            // combination, for example 0, 0, 1, 1, locks all limits, actions and ignore times.
            if (SolutionData.DBFile.AreFieldsEqual("Low Limit", Values.GetField("Low Limit"), "0") &&
                SolutionData.DBFile.AreFieldsEqual("Low Limit", Values.GetField("Low Warning"), "0") &&
                SolutionData.DBFile.AreFieldsEqual("Low Limit", Values.GetField("High Warning"), "2") &&
                SolutionData.DBFile.AreFieldsEqual("Low Limit", Values.GetField("High Limit"), "2"))
            {
              ReadOnlyFields = _DigitalLowReadOnlyFields;
            }
            else
            if (SolutionData.DBFile.AreFieldsEqual("Low Limit", Values.GetField("Low Limit"), "-2") &&
                SolutionData.DBFile.AreFieldsEqual("Low Limit", Values.GetField("Low Warning"), "-2") &&
                SolutionData.DBFile.AreFieldsEqual("Low Limit", Values.GetField("High Warning"), "1") &&
                SolutionData.DBFile.AreFieldsEqual("Low Limit", Values.GetField("High Limit"), "1"))
            {
              ReadOnlyFields = _DigitalHighReadOnlyFields;
            }
            else
            {
              ReadOnlyFields = _DigitalReadOnlyFields;
            }
          }
        }
        // Non-digital rows end with ReadOnlyFields null, so IsFieldReadOnly is false for every
        // field of such rows.
        _RowInfoCache.ChannelInfo = ci;
        _RowInfoCache.ReadOnlyFields = ReadOnlyFields;
      }
      return _RowInfoCache;
    }

    /// <summary>
    /// Makes the next GetRowInfoCache call recompute. Call it after channels are added, edited or
    /// deleted, or when the file changes.
    /// </summary>
    private void ClearRowInfoCache()
    {
      GetRowInfoCache(-1);
    }

    /// <summary>
    /// Without development features, every cell is painted light gray. Otherwise, a cell whose
    /// field the row's type lacks gets a line from its bottom-left to its top-right corner, in the
    /// grid line colour at alpha 127, and default painting is skipped. Read-only digital-limit
    /// cells are painted light gray.
    /// </summary>
    private void GridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      bool useLightgray = !Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures;

      Color cr = Color.LightGray;
      if (useLightgray)
      {
        e.Appearance.BackColor = cr;
        return;
      }
      int iDataRow = gridView1.GetDataSourceRowIndex(e.RowHandle);
      RowInfoCache rc = GetRowInfoCache(iDataRow);
      if (!rc.HasField(e.Column.FieldName))
      {
        Pen p = new Pen(Color.FromArgb(127, this.gridView1.PaintAppearance.VertLine.ForeColor));
        e.Graphics.DrawLine(p, new Point(e.Bounds.Left, e.Bounds.Bottom), new Point(e.Bounds.Right, e.Bounds.Top));
        e.Handled = true;
      }
      else if (rc.IsFieldReadOnly(e.Column.FieldName))
      {
        e.Appearance.BackColor = cr;
      }
    }

    /// <summary>
    /// Blocks in-place editing in three cases: fields the row's type lacks, read-only columns
    /// (checked by the field's data base index), and digital-limit fields that the row cache locks.
    /// </summary>
    private void GridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
    {
      int Row = gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);
      string FieldName = gridView1.FocusedColumn.FieldName;
      SolutionData.DBFile.ColumnInfo ci = GetColumnInfo(Row, FieldName);
      if (ci == null)
      {
        // Extra unbound V.S. data type fields etc...
        e.Cancel = true;
        return;
      }

      if (IsReadOnlyColumn(ci.DataBaseField, ci.FieldName))
      {
        e.Cancel = true;
        return;
      }

      // Should this channel type have this editable field?
      RowInfoCache rc = GetRowInfoCache(Row);
      e.Cancel = rc.IsFieldReadOnly(FieldName);
    }

    #region IEditor Members

    /// <summary>
    /// Gets the edited DBFile; setting it switches the editor to another file.
    /// </summary>
    public object Item
    {
      get
      {
        return _Item;
      }
      set
      {
        var saveCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        // Detaches from the previous file's undo events first, so that file no longer refreshes
        // this view.
        if (_Item != null)
        {
          _Item.UndoManager.UndoCalled -= new Console.Shared.UndoCalledEventHandler(UndoManager_UndoCalled);
        }

        ClearRowInfoCache();
        // A value that isn't a DBFile leaves the editor with no file.
        _Item = value as DBFile;
        if (_Item != null)
        {
          _Item.UndoManager.UndoCalled += new Console.Shared.UndoCalledEventHandler(UndoManager_UndoCalled);
          // The file is loaded before its data def and channel count are read.
          _Item.Load(null);
          _DataDef = _Item.GetDataDef();

          // The row source is created once and reused for later files, so its handlers are
          // attached only once.
          if (_Source == null)
          {
            _Source = new UnboundSource();
            _Source.ValueNeeded += new EventHandler<UnboundSourceValueNeededEventArgs>(_Source_ValueNeeded);
            _Source.ValuePushed += new EventHandler<UnboundSourceValuePushedEventArgs>(_Source_ValuePushed);
          }

          _Item.GetNumChannels();
          // InitColumns builds columns only while the grid has none, so later files reuse the
          // columns built for the first file.
          InitColumns();
          // The row count is set before binding, so that the grid requests a value for each
          // channel row.
          _Source.SetRowCount(_Item.GetNumChannels());
          gridControl1.DataSource = _Source;
          gridControl1.RefreshDataSource();
          // Rebuilds the property grid for the current selection.
          UpdatePropertiesGrid();

          // Checks each row's physical channel against its hardware configuration. This can reset
          // configurations as undoable edits.
          ValidateAllPhysicalChannels();
        }
        Cursor = saveCursor;
      }
    }

    /// <summary>
    /// Builds one unbound string column per distinct field name across all record types, in
    /// first-seen order. For example, a type with fields P, N, T and another with P, N, X give
    /// columns P, N, T, X, and X's ColumnInfo gets Column 3. Column is set only on the ColumnInfo
    /// where a name first appears. Saved widths are then applied by that index, and all widths are
    /// saved again.
    /// </summary>
    private void InitColumns()
    {
      // Columns built for an earlier file are kept as they are.
      if (gridView1.Columns.Count > 0)
      {
        return;
      }

      StringCollection Cols = new StringCollection();

      String[] Widths = null;
      if (gridView1.Columns.Count == 0)
      {
        // Saved widths, such as "80,120,60". An empty setting gives one empty entry, which fails
        // to parse and is ignored.
        Widths = Settings.Read(COLUMN_WIDTHS, "").Split(new char[] { ',' });
      }

      for (int i = 0; i < _DataDef.GetNumRecords(); ++i)
      {
        SolutionData.DBFile.ChannelInfo ci = _Item.GetChannelInfo(_DataDef.GetRecordType(i));
        for (int j = 0; j < ci.Count; ++j)
        {
          SolutionData.DBFile.ColumnInfo cInfo = ci[j];

          if (!Cols.Contains(cInfo.FieldName))
          {
            Cols.Add(cInfo.FieldName);
            DevExpress.Data.UnboundSourceProperty usp = new DevExpress.Data.UnboundSourceProperty();
            usp.DisplayName = cInfo.FieldName;
            usp.Name = cInfo.FieldName;
            cInfo.Column = Cols.Count - 1;

            _Source.Properties.Add(usp);
            GridColumn col = gridView1.Columns.AddVisible(cInfo.FieldName);
            col.UnboundType = DevExpress.Data.UnboundColumnType.String;
            UpdateColumn(col, cInfo.Column, cInfo.FieldName);
            // The default is recorded before any saved width overrides it, so Restore Column
            // Widths goes back to these values.
            _ColumnWidthsDefault.Add(col.Width);

            if (Widths != null)
            {
              if (cInfo.Column < Widths.Length)
              {
                int wd = 0;
                // Only a positive integer overrides the default width.
                if (int.TryParse(Widths[cInfo.Column], out wd) && wd > 0)
                {
                  col.Width = wd;
                }
              }
            }

            if (cInfo.Column == 0)
            {
              // Physical Channel always has a non-zero width so that clickable
              col.Fixed = FixedStyle.Left;
            }
          }
        }
      }
      // Saves the widths back, so the stored list covers every column.
      SaveColumnWidths();
    }

    /// <summary>
    /// Focuses and selects the grid row of a search hit. If the property grid has a row for the
    /// hit's field, that row is selected and focused too. FindItem values of other types are
    /// ignored.
    /// </summary>
    public SolutionData.FindItem FindItem
    {
      set
      {
        SolutionData.DBFile.FindItem FindItem = value as SolutionData.DBFile.FindItem;
        if (FindItem == null)
        {
          return;
        }

        int rowHandle = gridView1.GetRowHandle(FindItem.Row);
        // GetRowHandle returns int.MinValue when the data row has no handle, and then nothing is
        // changed.
        if (int.MinValue != rowHandle)
        {
          gridView1.ClearSelection();
          gridView1.FocusedRowHandle = rowHandle;
          gridView1.SelectRow(rowHandle);
          gridView1.MakeRowVisible(rowHandle);

          DevExpress.XtraVerticalGrid.Rows.RowProperties rowProps = vGridProps.GetRowPropertiesByFieldName(FindItem.FieldName);
          if ((rowProps != null) && (rowProps.Row != null))
          {
            vGridProps.ClearSelection();
            vGridProps.SelectRow(rowProps.Row);
            vGridProps.FocusedRow = rowProps.Row;
          }
        }
      }
    }
    #endregion IEditor Members

    /// <summary>
    /// Adds an undo item to the file's UndoManager, applies it with UndoRedo(false), then calls
    /// UndoManager_UndoCalled directly so the grids refresh unless _IgnoreUndoCalled is set. An
    /// item added while a batch is open becomes part of that batch.
    /// </summary>
    private void AddUndo(Console.Shared.IUndoItem undo)
    {
      _Item.UndoManager.Add(undo);
      undo.UndoRedo(false);
      this.UndoManager_UndoCalled(false, undo);
    }

    /// <summary>
    /// Re-reads the grid data and the property grid. SetRowCount is needed only after adds or
    /// deletes, when the channel count has changed.
    /// </summary>
    private void RefreshGrid(bool SetRowCount)
    {
      if (SetRowCount)
      {
        _Source.SetRowCount(_Item.GetNumChannels());
      }
      gridView1.RefreshData();
      vGridProps.BeginUpdate();
      vGridProps.RefreshDataSource();
      vGridProps.EndUpdate();
    }

    /// <summary>
    /// During an undo or redo, finds the value being restored: the old value on undo, the new value
    /// on redo. For a Limits Active channel edit, or for an Active property change on the default
    /// limits, it calls ClearUndoRedoDeactivated for that channel or limit label when the restored
    /// value is inactive.
    /// </summary>
    private void HandleUndoDeactivateLimits(bool Undo, Console.Shared.IUndoItem Item)
    {
      // Changing Single Channel
      var ModifyChan = Item as SolutionData.DBFile.UndoModifyChan;
      if (ModifyChan != null && ModifyChan.FieldName.Equals("Limits Active"))
      {
        // For example, undoing a change of Limits Active from "0" to "1" restores "0", so
        // ClearUndoRedoDeactivated is called for that channel.
        string strLimitsActive = Undo ? ModifyChan.OldValue : ModifyChan.NewValue;
        if (SolutionData.DBFile.AreFieldsEqual("Limits Active", strLimitsActive, "0"))
        {
          SolutionData.Solution.Limits.ClearUndoRedoDeactivated(ModifyChan.ChanName);
        }
        return;
      }

      // Restoring Default Channel Limits Active toggle
      IUndoItemObject iuio = Item as IUndoItemObject;
      // Only undo items whose object is the default limits set are considered here.
      if (iuio != null && iuio.Object == SolutionData.Solution.Limits.Default)
      {
        // Many at once (edit operation on many channels)
        var many = Item as Console.Shared.UndoPropertyChangeMany;
        if (many != null)
        {
          // find Active property among common fields
          foreach (Console.Shared.UndoPropertyChange sub in many.SubItems)
          {
            if (sub.PropertyName == "Active")
            {
              LimitRow limitRow = sub.Object as LimitRow;

              string strNewValue = (Undo ? sub.OldValue.ToString() : sub.NewValue.ToString());
              if (strNewValue != "Active")
              {
                // go back to deactivated
                SolutionData.Solution.Limits.ClearUndoRedoDeactivated(limitRow.Label);
              }
              break;
            }
          }
          return;
        }

        // Single channel
        var one = Item as Console.Shared.UndoPropertyChange;
        if (one != null)
        {
          if (one.PropertyName == "Active")
          {
            string strNewValue = (Undo ? one.OldValue.ToString() : one.NewValue.ToString());
            if (strNewValue != "Active")
            {
              // go back to deactivated
              LimitRow limitRow = one.Object as LimitRow;
              SolutionData.Solution.Limits.ClearUndoRedoDeactivated(limitRow.Label);
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs after each undo or redo of this file's items and after each AddUndo. The limits
    /// handling always runs. The cache clear and refresh are skipped while _IgnoreUndoCalled is
    /// set, and the row count is reset only for added or deleted channels.
    /// </summary>
    private void UndoManager_UndoCalled(bool Undo, Console.Shared.IUndoItem Item)
    {
      HandleUndoDeactivateLimits(Undo, Item);

      // If we are already handling a undo/redo
      if (_IgnoreUndoCalled)
      {
        return;
      }

      ClearRowInfoCache();
      var addChan = Item as SolutionData.DBFile.UndoAddChan;
      var delChan = Item as SolutionData.DBFile.UndoDeleteChan;
      RefreshGrid((addChan != null) || (delChan != null));
    }

    /// <summary>
    /// Records the double-click point as the popup position. Double-clicking a cell of data base
    /// field 0 opens the channel edit dialog; BeginInvoke runs the click only after this event has
    /// finished.
    /// </summary>
    private void GridView1_DoubleClick(object sender, EventArgs e)
    {
      _PopupPosition = Cursor.Position;
      int Row;
      GridColumn Col;
      if (GetPopupRowCol(out Row, out Col))
      {
        if (Row >= 0)
        {
          if (Col != null)
          {
            SolutionData.DBFile.ColumnInfo ci = GetColumnInfo(Row, Col.FieldName);
            if ((ci != null) && (ci.DataBaseField == 0))
            {
              this.BeginInvoke(new Action(
                () =>
                  {
                    this.btnEdit.PerformClick();
                  }));
            }
          }
        }
      }
    }
    #region Columns

    /// <summary>
    /// Cell editors for IO channel types in grid display.
    /// </summary>
    private void GridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
    {
      // Gets the field name from the column's absolute index. Rows whose type lacks the field keep
      // the column's default editor; other rows get the field's editor from GetColumnEditor, which
      // is null for fields without a special editor.
      int nCol = e.Column.AbsoluteIndex;
      string FieldName = gridView1.Columns[nCol].FieldName;
      int Row = gridView1.GetDataSourceRowIndex(e.RowHandle);

      int ct = GetRowChanType(Row);
      SolutionData.DBFile.ColumnInfo ci = GetColumnInfo(Row, FieldName);
      if (ci == null)
      {
        // Extra unbound V.S. data type fields etc...
        return;
      }

      e.RepositoryItem = GetColumnEditor(FieldName);
    }

    /// <summary>
    /// Column info of a field for the row's channel type, or null when that type lacks the field.
    /// </summary>
    private SolutionData.DBFile.ColumnInfo GetColumnInfo(int iDataRow, string sFieldName)
    {
      int ct = GetRowChanType(iDataRow);
      return _Item.GetChannelInfo(ct).GetColumnInfo(sFieldName);
    }

    /// <summary>
    /// Display values for cells in the GridView.
    /// </summary>
    private void GridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
      // Cells of fields the row's type lacks show blank text. Other cells use GetCellDisplayText,
      // and fall back to the raw value's text when it returns null.
      SolutionData.DBFile.ColumnInfo ci = GetColumnInfo(e.ListSourceRowIndex, e.Column.FieldName);
      if (ci == null)
      {
        e.DisplayText = "";
        return;
      }

      string strDisplay = GetCellDisplayText(e.ListSourceRowIndex, ci.DataBaseField, e.Value);
      if (strDisplay != null)
      {
        e.DisplayText = strDisplay;
        return;
      }
      if (e.Value != null)
      {
        e.DisplayText = e.Value.ToString();
      }
    }

    /// <summary>
    /// Turns an in-grid cell edit into an UndoModifyChan. Fields the row's type lacks, and rows
    /// whose field 0 can't be read, are ignored. The edit is batched with any limit-group updates
    /// from ValidateLimitsFields, unless ValidateAllPhysicalChannels already holds a batch.
    /// </summary>
    private void _Source_ValuePushed(object sender, UnboundSourceValuePushedEventArgs e)
    {
      int ct = GetRowChanType(e.RowIndex);
      var ci = _Item.GetChannelInfo(ct).GetColumnInfo(e.PropertyName);
      if (ci == null)
      {
        return;
      }

      // The value of data base field 0 becomes the undo item's ChanName.
      if (!_Item.GetChannelValue(e.RowIndex, 0, _sb))
      {
        return;
      }

      if (!_supressBatchChanges) _Item.UndoManager.BatchBegin(true);
      SolutionData.DBFile.UndoModifyChan undo = new SolutionData.DBFile.UndoModifyChan();
      undo.DBFile = _Item;
      undo.ChanName = _sb.ToString();
      undo.FieldName = e.PropertyName;
      // The old value is read before AddUndo writes the new one, so the undo item can restore it.
      _Item.GetChannelValue(e.RowIndex, ci.DataBaseField, _sb);
      undo.OldValue = _sb.ToString();
      // Null edits are stored as empty strings.
      undo.NewValue = e.Value == null ? "" : e.Value.ToString();
      AddUndo(undo);

      // Decimal Point controls how the EU and limit cells of the same row are formatted, so the
      // whole row is redrawn.
      if (ci.FieldName == "Decimal Point")
      {
        gridView1.InvalidateRowByIndex(e.RowIndex);
      }

      ValidateLimitsFields(e.PropertyName, e.RowIndex, e.Value == null ? "" : e.Value.ToString());
      if (!_supressBatchChanges) _Item.UndoManager.BatchEnd();

      // When editing HarwareConfiguration can change fields themselves
      if (e.PropertyName == "Hardware Configuration")
      {
        CheckeGateChannelFields(e.RowIndex);
      }
    }

    /// <summary>
    /// Runs ValidatePhysChannelHWConfig on each grid row while IgnoreNegativeOne is set. For each
    /// row that returns a message, it shows the message and sets Hardware Configuration to "-1"
    /// through the grid. Those writes go to _Source_ValuePushed, which sees _supressBatchChanges
    /// and leaves batching to this method; the batch is ended after the loop.
    /// </summary>
    private void ValidateAllPhysicalChannels()
    {
      _Item.IgnoreNegativeOne = true;

      for (int i = 0; i < gridView1.RowCount; ++i)
      {
        string phys = (string)gridView1.GetRowCellValue(i, SolutionData.DBFile.CFields.PhysicalChannel);
        string hwconfig = SolutionData.DBFile.ValidatePhysChannelHWConfig(
          _Item,
          i,
          SolutionData.DBFile.CFields.PhysicalChannel,
          phys);
        if (hwconfig != null)
        {
          SolutionData.Solution.MsgBox(hwconfig, MessageBoxButtons.OK, MessageBoxIcon.None);
          _supressBatchChanges = true;
          _Item.UndoManager.BatchBegin(true);

          gridView1.SetRowCellValue(i, SolutionData.DBFile.CFields.HardwareConfiguration, "-1");
        }
      }

      _Item.IgnoreNegativeOne = false;

      if (_supressBatchChanges)
      {
        _supressBatchChanges = false;
        _Item.UndoManager.BatchEnd();
      }
    }

    /// <summary>
    /// Supplies a grid cell value from the file. It gives the field's text for the row's type,
    /// empty text when the row is past the source count or the read fails, and null for fields the
    /// type lacks.
    /// </summary>
    private void _Source_ValueNeeded(object sender, UnboundSourceValueNeededEventArgs e)
    {
      var RowIndex = e.RowIndex;
      int ct = GetRowChanType(RowIndex);
      var ci = _Item.GetChannelInfo(ct).GetColumnInfo(e.PropertyName);
      int field = ci == null ? -1 : ci.DataBaseField;
      if (-1 != field)
      {
        if ((RowIndex < _Source.Count) && _Item.GetChannelValue(RowIndex, field, _sb))
        {
          e.Value = _sb.ToString();
        }
        else
        {
          e.Value = string.Empty;
        }
        return;
      }
      e.Value = null;
    }

    /// <summary>
    /// Saves only the changed column's width. AbsoluteIndex follows creation order, which is the
    /// order of the saved list.
    /// </summary>
    private void GridView1_ColumnWidthChanged(object sender, ColumnEventArgs e)
    {
      GridColumn gc = e.Column;
      SaveColumnWidths(gc.AbsoluteIndex, gc.VisibleWidth);
    }

    /// <summary>
    /// Builds the channel type list once, from the first DataDef passed in. Each record type number
    /// is the value and its record name the display text. The list is bound to the editor, and the
    /// editor is set to parse values to integer strings.
    /// </summary>
    public static void FillChannelType(Console.Shared.DataDef DataDef, RepositoryItemLookUpEdit edit)
    {
      if (_listChannelType == null)
      {
        _listChannelType = new List<LookUpEditValue>();
        StringBuilder sb = new StringBuilder(256);
        for (int i = 0; i < DataDef.GetNumRecords(); ++i)
        {
          int ct = DataDef.GetRecordType(i);
          DataDef.GetRecordName(i, sb);
          LookUpEditValue v = new LookUpEditValue(ct.ToString(), sb.ToString());
          _listChannelType.Add(v);
        }
      }
      DataLogsEditor.CreateRepositoryItemLookUpEdit(edit, _listChannelType);
      edit.ParseEditValue += new ConvertEditValueEventHandler(Int_ParseEditValue);
    }

    /// <summary>
    /// Fifteen decimal point choices: value i shows i, a dot and i zeros. So 0 shows "0", 3 shows
    /// "3.000" and 14 shows "14." followed by fourteen zeros.
    /// </summary>
    public static void FillDecimalPoint(RepositoryItemLookUpEdit edit)
    {
      if (_listDecimalPoint == null)
      {
        _listDecimalPoint = new List<LookUpEditValue>();
        StringBuilder sb = new StringBuilder(32);
        for (int i = 0; i <= 14; ++i)
        {
          LookUpEditValue v = new LookUpEditValue();
          sb.Clear();
          sb.Append(i);
          if (i > 0)
            sb.Append(".");
          for (int n = 0; n < i; ++n)
          {
            sb.Append("0");
          }
          v.Value = i.ToString();
          v.Display = sb.ToString();
          _listDecimalPoint.Add(v);
        }
      }
      DataLogsEditor.CreateRepositoryItemLookUpEdit(edit, _listDecimalPoint);
      edit.ParseEditValue += new ConvertEditValueEventHandler(Int_ParseEditValue);
    }

    /// <summary>
    /// Yes/No choices, stored as "0" and "1" and shown with localized texts.
    /// </summary>
    public static void FillYesNo(RepositoryItemLookUpEdit edit)
    {
      if (_listYesNo == null)
      {
        _listYesNo = new List<LookUpEditValue>();
        _listYesNo.Add(new LookUpEditValue("0", SolutionEditors.Properties.Resources.NO));
        _listYesNo.Add(new LookUpEditValue("1", SolutionEditors.Properties.Resources.YES));
      }
      DataLogsEditor.CreateRepositoryItemLookUpEdit(edit, _listYesNo);
      edit.ParseEditValue += new ConvertEditValueEventHandler(Int_ParseEditValue);
    }

    /// <summary>
    /// Procedure and data-quality handler name lists, built once per editor instance.
    /// </summary>
    private List<string> _listProcedures;
    private List<string> _listDQHandlers;
    /// <summary>
    /// Lists each VCL script by its name with arguments, sorted, with "" and then "None" placed
    /// first. A script with unsaved changes passes its current text split into lines to SetPath;
    /// saved scripts pass null.
    /// </summary>
    public void FillProcedures(RepositoryItemLookUpEdit edit)
    {
      if (_listProcedures == null)
      {
        _listProcedures = new List<string>();
        foreach (Script s in Solution.VCLScripts.List)
        {
          string[] lines = null;
          if (s != null)
          {
            if (s.IsDirty)
            {
              lines = s.Text.Split(new char[] { '\n' });
            }
          }
          var file = new Console.MasterScheduleData.MasterScheduleFile();
          file.Name = s.Name;
          file.SetPath(s.FilePath, lines);
          _listProcedures.Add(file.NameWithArgs);
        }
        // Sorting happens before the two fixed entries are inserted, so they stay at the top: ""
        // first, then "None".
        _listProcedures.Sort();

        _listProcedures.Insert(0, "None");
        _listProcedures.Insert(0, "");
      }
      SetupProceduresEditor(edit);
      edit.DataSource = _listProcedures;
    }
    /// <summary>
    /// Lets users type values that aren't in the list, hides the header and footer, and shows up to
    /// 15 rows. Used for the procedure editor and its different-values variant.
    /// </summary>
    private void SetupProceduresEditor(RepositoryItemLookUpEdit edit)
    {
      edit.AcceptEditorTextAsNewValue = DefaultBoolean.True;
      edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      edit.ShowFooter = false;
      edit.ShowHeader = false;
      edit.DropDownRows = 15;
    }

    /// <summary>
    /// Lists data-quality handler names: every *.tsc file under the configured folder and its
    /// subfolders, without extension, sorted, with "" and then "DQHandlerDefault" placed first. A
    /// missing folder or an empty setting gives just the two fixed entries.
    /// </summary>
    public void FillDataQualityHandlers(RepositoryItemLookUpEdit edit)
    {
      if (_listDQHandlers == null)
      {
        _listDQHandlers = new List<string>();
        string path = Console.Shared.INI.Read("DataQualityProcedureFilePath", "");
        if (path.Length > 0)
        {
          // A path with no backslash, or whose first backslash is its last character, counts as
          // relative. So DQ\ is relative, while C:\DQ and DQ\Sub are not.
          int index = path.IndexOf("\\");
          // relative path
          if (index == -1 || index == path.Length - 1)
          {
            // A relative path is prefixed with the INI value read for an empty key with the
            // support-folder default.
            path = Console.Shared.INI.Read("", "$SUPPORTDIR\\Test\\") + path;
          }
          if (System.IO.Directory.Exists(path))
          {
            string[] dqFiles = System.IO.Directory.GetFiles(path, "*.tsc", System.IO.SearchOption.AllDirectories);
            for (int i = 0; i < dqFiles.Length; i++)
            {
              _listDQHandlers.Add(Path.GetFileNameWithoutExtension(dqFiles[i]));
            }
          }
        }
        _listDQHandlers.Sort();
        _listDQHandlers.Insert(0, "DQHandlerDefault");
        _listDQHandlers.Insert(0, "");
      }
      edit.AcceptEditorTextAsNewValue = DefaultBoolean.True;
      edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      edit.ShowFooter = false;
      edit.ShowHeader = false;
      edit.DataSource = _listDQHandlers;
      edit.DropDownRows = 15;
    }

    /// <summary>
    /// The units box accepts free text and offers Solution.Units as suggestions.
    /// </summary>
    public void FillUnitsLabel(DevExpress.XtraEditors.Repository.RepositoryItemComboBox edit)
    {
      edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      edit.Items.AddRange(SolutionData.Solution.Units);
    }

    /// <summary>
    /// Range selection values "4" to "8", each shown as its range text. Null values show blank.
    /// </summary>
    public static void FillRangeSelection(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit edit)
    {
      if (_listRangeSelection == null)
      {
        _listRangeSelection = new List<LookUpEditValue>();
        _listRangeSelection.Add(new LookUpEditValue("4", "-62-62 mV"));
        _listRangeSelection.Add(new LookUpEditValue("5", "-250-250 mV"));
        _listRangeSelection.Add(new LookUpEditValue("6", "-1-1 V"));
        _listRangeSelection.Add(new LookUpEditValue("7", "-4-4 V"));
        _listRangeSelection.Add(new LookUpEditValue("8", "-16-16 V"));
      }
      DataLogsEditor.CreateRepositoryItemLookUpEdit(edit, _listRangeSelection);
      edit.ParseEditValue += new ConvertEditValueEventHandler(Int_ParseEditValue);
      edit.NullText = "";
    }

    private static List<string> _listFilterType;
    /// <summary>
    /// Filter types "0" to "9" as plain strings, with the drop-down sized to show all ten.
    /// </summary>
    public static void FillFilterType(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit edit)
    {
      if (_listFilterType == null)
      {
        _listFilterType = new List<string>();
        for (int i = 0; i <= 9; ++i)
        {
          _listFilterType.Add(i.ToString());
        }
      }
      edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      edit.ShowFooter = false;
      edit.ShowHeader = false;
      edit.DataSource = _listFilterType;
      edit.DropDownRows = _listFilterType.Count;
      edit.ParseEditValue += new ConvertEditValueEventHandler(Int_ParseEditValue);
    }

    /// <summary>
    /// One entry per DQType member: its integer value as text, and its description as the display
    /// text.
    /// </summary>
    public static void FillDataQualityType(RepositoryItemLookUpEdit edit)
    {
      if (_listDataQualityType == null)
      {
        _listDataQualityType = new List<LookUpEditValue>();
        foreach (SolutionData.DBFile.DQType dqType in Enum.GetValues(typeof(SolutionData.DBFile.DQType)))
        {
          var value = ((int)dqType).ToString();
          string display = EnumDescriptionConverter.GetDescription(dqType);

          _listDataQualityType.Add(new LookUpEditValue(value, display));
        }
      }
      DataLogsEditor.CreateRepositoryItemLookUpEdit(edit, _listDataQualityType);
      edit.ParseEditValue += new ConvertEditValueEventHandler(Int_ParseEditValue);
    }

    /// <summary>
    /// Builds the general linearization list from the tab-separated string returned natively,
    /// skipping empty parts. It then prepares the device-specific lists that
    /// CheckeGateChannelFields chooses from.
    /// </summary>
    public static void FillLinearization(RepositoryItemLookUpEdit edit)
    {
      if (_listLinearization == null)
      {
        _listLinearization = new List<LookUpEditValue>();
        var sb = new StringBuilder(1024);
        // A non-zero return is taken as the needed length: the buffer is resized to length + 1 and
        // the call is repeated.
        int length = Console.Shared.DataBase.BuildLinearizationSelectionsStr(sb, sb.Capacity);
        if (0 != length)
        {
          sb.Capacity = length + 1;
          Console.Shared.DataBase.BuildLinearizationSelectionsStr(sb, sb.Capacity);
        }
        int i = 0;
        int Value = 0;
        foreach (string s in sb.ToString().Split('\t'))
        {
          // The nth non-empty entry gets value n for n from 0 to 10, then 16 and 17 for the next
          // two, then n + 17. So the 14th entry (n = 13) gets 30.
          if (i == 11)
          {
            Value = 16;
          }
          else if (i == 12)
          {
            Value = 17;
          }
          else if (i >= 13)
          {
            Value = i + 17;// skip 16, 17
          }
          else
          {
            Value = i;
          }

          if (!string.IsNullOrEmpty(s))
          {
            LookUpEditValue v = new LookUpEditValue(Value.ToString(), s);
            _listLinearization.Add(v);
            i++;
          }
        }
      }

      GeteGateLinearizations();
      GetFieldIOLinearizations();

      DataLogsEditor.CreateRepositoryItemLookUpEdit(edit, _listLinearization);
      edit.ParseEditValue += new ConvertEditValueEventHandler(Int_ParseEditValue);
      edit.NullText = "";
    }
    /// <summary>
    /// Fills the four device-specific linearization lists from one native call, once per process. A
    /// non-null A1A2 list marks them as built.
    /// </summary>
    public static void GeteGateLinearizations()
    {
      if (_listLinearizationA1A2 != null)
      {
        return;
      }

      _listLinearizationA1A2 = new List<LookUpEditValue>();
      _listLinearizationA4 = new List<LookUpEditValue>();
      _listLinearizationA5 = new List<LookUpEditValue>();
      _listLinearizationA107 = new List<LookUpEditValue>();

      StringBuilder sb1 = new StringBuilder(1024);
      StringBuilder sb2 = new StringBuilder(1024);
      StringBuilder sb3 = new StringBuilder(1024);
      StringBuilder sb4 = new StringBuilder(1024);
      Console.Shared.DataBase.BuildeGateLinearizationSelectionsStrs(sb1, sb2, sb3, sb4, sb1.Capacity);

      BuildeGateLinearizationArray(ref sb1, ref _listLinearizationA1A2);
      BuildeGateLinearizationArray(ref sb2, ref _listLinearizationA4);
      BuildeGateLinearizationArray(ref sb3, ref _listLinearizationA5);
      BuildeGateLinearizationArray(ref sb4, ref _listLinearizationA107);
    }
    /// <summary>
    /// Turns a tab-separated string into entries valued 0, 1, 2 and so on, in order, skipping empty
    /// parts. For example, "a\t\tb" gives a = 0 and b = 1.
    /// </summary>
    private static void BuildeGateLinearizationArray(ref StringBuilder sb, ref List<LookUpEditValue> list)
    {
      int i = 0;

      foreach (string s in sb.ToString().Split('\t'))
      {
        if (!string.IsNullOrEmpty(s))
        {
          LookUpEditValue v = new LookUpEditValue(i.ToString(), s);
          list.Add(v);
          ++i;
        }
      }
    }
    /// <summary>
    /// Builds the two Field IO linearization lists the same way, once per process. A non-null Temp
    /// list marks them as built.
    /// </summary>
    public static void GetFieldIOLinearizations()
    {
      if (_listLinearizationFieldIOTemp != null)
      {
        return;
      }

      _listLinearizationFieldIOTemp = new List<LookUpEditValue>();
      _listLinearizationFieldIORTD = new List<LookUpEditValue>();

      StringBuilder sb1 = new StringBuilder(1024);
      StringBuilder sb2 = new StringBuilder(1024);
      Console.Shared.DataBase.BuildFieldIOLinearizationSelectionsStrs(sb1, sb2, sb1.Capacity);

      BuildeGateLinearizationArray(ref sb1, ref _listLinearizationFieldIOTemp);
      BuildeGateLinearizationArray(ref sb2, ref _listLinearizationFieldIORTD);
    }

    /// <summary>
    /// Hardware configuration entries, built once per editor instance.
    /// </summary>
    private List<DeviceID> _listDeviceID;
    /// <summary>
    /// Reads device lines natively, retrying with a larger buffer when the returned length is
    /// positive, then adds the driver database's device IDs. It keeps lines that have an integer
    /// before a ':' that isn't the first character. For example, "12:Board\t3" gives value "12",
    /// display "12:Board" and slot 3; a line without a tab is shown whole, with slot 0. A "-1" No
    /// Device entry is appended last, and its text also serves as NullText.
    /// </summary>
    public void FillDeviceID(RepositoryItemLookUpEdit edit)
    {
      if (_listDeviceID == null)
      {
        _listDeviceID = new List<DeviceID>();
        StringBuilder sb = new StringBuilder(1024);

        int length = Console.Shared.ConsoleNativeUtil.DriverDB_ReadDeviceLines(sb, sb.Capacity);
        if (length > 0)
        {
          sb.Capacity = length + 1;
          length = Console.Shared.ConsoleNativeUtil.DriverDB_ReadDeviceLines(sb, sb.Capacity);
        }

        var strLines = new List<string>(sb.ToString().Split('\n'));
        var drv = new Console.Shared.DriverDB();
        drv.Load();
        strLines.AddRange(drv.GetDriverDeviceIDs());
        drv.Delete();

        foreach (var strDeviceID in strLines)
        {
          int index = strDeviceID.IndexOf(':');
          if (index > 0)
          {
            int Slot = 0;
            int tab = strDeviceID.LastIndexOf('\t');
            if (tab >= 0)
            {
              int.TryParse(strDeviceID.Substring(tab + 1), out Slot);
            }

            int devID = -1;
            if (int.TryParse(strDeviceID.Substring(0, index), out devID))
            {
              _listDeviceID.Add(new DeviceID(devID.ToString(), tab >= 0 ? strDeviceID.Substring(0, tab) : strDeviceID, Slot));
            }
          }
        }
        _listDeviceID.Add(new DeviceID("-1", SolutionEditors.Properties.Resources.NO_DEVICE));
      }
      DataLogsEditor.CreateRepositoryItemLookUpEdit(edit, (from d in _listDeviceID select (LookUpEditValue)d).ToList());
      edit.NullText = SolutionEditors.Properties.Resources.NO_DEVICE;
      edit.ParseEditValue += new ConvertEditValueEventHandler(Int_ParseEditValue);
    }

    /// <summary>
    /// Normalizes an edit value to integer text. The value is parsed as a double and truncated
    /// toward zero, so "2.9" becomes "2" and "-1.5" becomes "-1". Null or unparsable input becomes
    /// "0".
    /// </summary>
    private static void Int_ParseEditValue(object sender, ConvertEditValueEventArgs e)
    {
      double dVal = 0;
      if ((null == e.Value) || !double.TryParse(e.Value.ToString(), out dVal))
      {
        dVal = 0;
      }
      e.Value = ((int)dVal).ToString();
      e.Handled = true;
    }

    /// <summary>
    /// Channel type number of a data row. The shared _sb is used as scratch and overwritten.
    /// </summary>
    private int GetRowChanType(int Row)
    {
      return _Item.GetRowChanType(Row, _sb);
    }

    /// <summary>
    /// Display text of a cell, looked up by field name. If GetCellDisplayText gives null, the raw
    /// cell value is formatted as text instead.
    /// </summary>
    private string GetCellDisplayText(int Row, string FieldName)
    {
      int ct = GetRowChanType(Row);
      var ci = GetColumnInfo(Row, FieldName);

      object colValue = gridView1.GetRowCellValue(Row, FieldName);
      string ret = GetCellDisplayText(Row, ci.DataBaseField, colValue);
      if (ret == null)
      {
        ret = string.Format("{0}", colValue);
      }
      return ret;
    }

    /// <summary>
    /// colValue is a raw value such as "ON", "OFF", 1, 2
    /// </summary>
    private string GetCellDisplayText(int Row, int Col, object RawValue)
    {
      // Col is a data base field index that picks the ColumnInfo from the row's channel info. A
      // null RawValue shows blank. Null is returned when the type is unknown or Col isn't below
      // the grid's column count.
      if (RawValue == null)
      {
        return "";
      }
      int ct = GetRowChanType(Row);
      var info = _Item.GetChannelInfo(ct);
      if (info == null || Col >= gridView1.Columns.Count)
      {
        return null;
      }

      var ci = info[Col];
      return GetDisplayText(Row, ci.FieldName, info, RawValue);
    }

    /// <summary>
    /// Formats a raw value for display. The different-values sentinel shows "*****". Fields with a
    /// lookup list or integer format are normalized by Int_ParseEditValue and matched
    /// case-insensitively against the list values, falling back to the editor's NullText.
    /// Decimal-point fields get as many decimals as the row's Decimal Point field. A null result
    /// means the caller shows the raw text.
    /// </summary>
    private string GetDisplayText(int Row, string FieldName, SolutionData.DBFile.ChannelInfo info, object RawValue)
    {
      var lookup = GetColumnEditor(FieldName) as RepositoryItemLookUpEdit;
      IEnumerable<LookUpEditValue> items = null;
      if (lookup != null)
      {
        items = lookup.DataSource as IEnumerable<LookUpEditValue>;
      }

      FormatType eFormatType = FormatType.None;
      if (!_ColumnFormats.TryGetValue(FieldName, out eFormatType))
      {
        eFormatType = FormatType.None;
      }

      string result = null;
      // The sentinel is recognised by reference, not by its text.
      if (_DifferentValues == RawValue)
      {
        result = _DifferentValues.ToString();
      }
      else if (items != null || FormatType.Int == eFormatType)
      {
        ConvertEditValueEventArgs args = new ConvertEditValueEventArgs(RawValue);
        Int_ParseEditValue(null, args);
        if (items == null)
        {
          // Integer format without a list: for example, Physical Channel "7.0" shows as "7".
          result = args.Value.ToString();
        }
        else
        {
          // Format ON/OFF to simple 0, 1 for some columns
          var lookUpEditValue = items.FirstOrDefault(o => o.Value != null
                                                       ? string.Compare(o.Value.ToString(), args.Value.ToString(), true) == 0
                                                       : (args.Value == null || string.IsNullOrEmpty(args.Value.ToString())));

          if (lookUpEditValue != null)
          {
            result = lookUpEditValue.Display;
          }
          else if (lookup != null && lookup.NullText != null)
          {
            result = lookup.NullText;
          }
        }
      }
      else if (FormatType.UseDecimalPoint == eFormatType && info.DecimalPointField >= 0)
      {
        double dVal = 0;
        if (!double.TryParse(RawValue.ToString(), out dVal))
        {
          dVal = 0;
        }

        _Item.GetChannelValue(Row, info.DecimalPointField, _sb);
        double decPtVal = 0;
        if (double.TryParse(_sb.ToString(), out decPtVal))
        {
          // For example, raw "12.3456" with Decimal Point "2" uses format "{0:F2}" and shows
          // "12.35".
          result = string.Format("{0:F" + ((int)decPtVal).ToString() + "}", dVal);
        }
      }
      return result;
    }

    /// <summary>
    /// Display formats by field. Physical Channel is shown as an integer, and the EU range and
    /// limit fields follow the row's Decimal Point. All other fields have no format.
    /// </summary>
    private Dictionary<string, FormatType> _ColumnFormats = new Dictionary<string, FormatType>() {
      { SolutionData.DBFile.CFields.PhysicalChannel, FormatType.Int },
      { SolutionData.DBFile.CFields.LowEU, FormatType.UseDecimalPoint },
      { SolutionData.DBFile.CFields.HighEU, FormatType.UseDecimalPoint },
      { SolutionData.DBFile.CFields.LowLimit, FormatType.UseDecimalPoint },
      { SolutionData.DBFile.CFields.LowWarning, FormatType.UseDecimalPoint },
      { SolutionData.DBFile.CFields.HighLimit, FormatType.UseDecimalPoint },
      { SolutionData.DBFile.CFields.HighWarning, FormatType.UseDecimalPoint },
    };

    /// <summary>
    /// On the first call, builds every shared field editor. One Yes/No editor serves Limits Active,
    /// Statistics Available and Data Quality Active, and one procedure editor serves the four limit
    /// action fields. Unknown names return null. With DifferentValues set, it returns a cached
    /// variant that includes the placeholder, prepended to LookUpEditValue lists and appended to
    /// string lists.
    /// </summary>
    private RepositoryItem GetColumnEditor(string Name, bool DifferentValues = false)
    {
      if (_ColumnEditors.Count == 0)
      {
        RepositoryItemLookUpEdit lk = new RepositoryItemLookUpEdit();
        FillChannelType(_DataDef, lk);
        // Channel Type is read-only, and any change attempt is cancelled with a message.
        lk.ReadOnly = true;
        lk.EditValueChanging += new ChangingEventHandler(ChannelType_EditValueChanging);
        _ColumnEditors.Add("Channel Type", lk);

        lk = new RepositoryItemLookUpEdit();
        FillDecimalPoint(lk);
        _ColumnEditors.Add("Decimal Point", lk);

        DevExpress.XtraEditors.Repository.RepositoryItemComboBox comb = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
        FillUnitsLabel(comb);
        _ColumnEditors.Add("Units Label", comb);

        lk = new RepositoryItemLookUpEdit();
        FillYesNo(lk);
        _ColumnEditors.Add("Limits Active", lk);
        _ColumnEditors.Add("Statistics Available", lk);
        _ColumnEditors.Add("Data Quality Active", lk);

        lk = new RepositoryItemLookUpEdit();
        // Validating rewrites or rejects typed procedure names. Rejected values reach the
        // invalid-value handlers, which revert them without an error message.
        lk.Validating += new System.ComponentModel.CancelEventHandler(CboLimitAction_Validating);
        cboLimitAction = lk;
        FillProcedures(lk);
        _ColumnEditors.Add("Low Limit Action", lk);
        _ColumnEditors.Add("Low Warning Action", lk);
        _ColumnEditors.Add("High Warning Action", lk);
        _ColumnEditors.Add("High Limit Action", lk);

        lk = new RepositoryItemLookUpEdit();
        FillRangeSelection(lk);
        _ColumnEditors.Add("Range Selection", lk);

        lk = new RepositoryItemLookUpEdit();
        FillDeviceID(lk);
        _ColumnEditors.Add("Hardware Configuration", lk);

        lk = new RepositoryItemLookUpEdit();
        FillLinearization(lk);
        _ColumnEditors.Add("Linearization", lk);

        lk = new RepositoryItemLookUpEdit();
        FillDataQualityHandlers(lk);
        _ColumnEditors.Add("Data Quality Handler", lk);
      }

      #region Easiest Implementation

      // better to speed up search with HashSet and strings from DataDef
      // but we want to support palette in drop-down which is a join

      RepositoryItem ret = null;
      _ColumnEditors.TryGetValue(Name, out ret);

      if (ret != null && DifferentValues)
      {
        RepositoryItem errCombobox = null;
        if (!_DifferentValueEditors.TryGetValue(Name, out errCombobox))
        {
          var lookUp = ret as RepositoryItemLookUpEdit;
          if (lookUp != null)
          {
            var lkUps = lookUp.DataSource as IList<LookUpEditValue>;
            if (lkUps != null)
            {
              var diffLabel = _DifferentValues.ToString();
              var newLkUps = new List<LookUpEditValue>();
              // Have to put a special display value and value for this null value
              newLkUps.Add(new LookUpEditValue() { Display = diffLabel, Value = _DifferentValues });
              newLkUps.AddRange(lkUps);
              lookUp = new RepositoryItemLookUpEdit();
              DataLogsEditor.CreateRepositoryItemLookUpEdit(lookUp, newLkUps);
              lookUp.NullText = diffLabel;
              _DifferentValueEditors.Add(Name, lookUp);
              errCombobox = lookUp;
            }

            // The procedure editor's list holds plain strings, so its variant is built as an
            // object list with the placeholder added at the end.
            var strings = lookUp.DataSource as List<string>;
            if (strings != null)
            {
              var newItems = new List<object>();
              newItems.AddRange(strings);
              newItems.Add(_DifferentValues);

              lookUp = new RepositoryItemLookUpEdit();
              SetupProceduresEditor(lookUp);
              lookUp.DataSource = newItems;
              _DifferentValueEditors.Add(Name, lookUp);
              errCombobox = lookUp;
            }
          }
        }
        if (errCombobox != null)
        {
          ret = errCombobox;
        }
      }

      return ret;
      #endregion Easiest Implementation
    }

    /// <summary>
    /// For the limit-action editor only, hides the error, restores the editor's previous value and
    /// closes the editor. Other fields keep the default invalid-value handling.
    /// </summary>
    private void GridView1_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
    {
      var view = sender as GridView;
      var col = view != null ? view.FocusedColumn : null;
      var item = GetColumnEditor(col?.FieldName);
      if (item == cboLimitAction)
      {
        e.ExceptionMode = ExceptionMode.NoAction;
        e.ErrorText = "";
        var edit = view.ActiveEditor;
        edit.EditValue = edit.OldEditValue;
        view.HideEditor();
      }
    }

    /// <summary>
    /// Does the same revert in the property grid. The editor is found by using the focused property
    /// row's index as an index into the grid's columns.
    /// </summary>
    private void VGridLimitProps_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
    {
      var vGridControl = sender as DevExpress.XtraVerticalGrid.VGridControl;
      var row = vGridControl.FocusedRow;
      var col = gridView1.Columns[row.Index];
      var item = GetColumnEditor(col?.FieldName);
      if (item == cboLimitAction)
      {
        e.ExceptionMode = ExceptionMode.NoAction;
        e.ErrorText = "";
        var edit = vGridControl.ActiveEditor;
        edit.EditValue = edit.OldEditValue;
        vGridControl.HideEditor();
      }
    }

    /// <summary>
    /// Leaves null and "None" as they are. Any other value must resolve to a procedure path for
    /// which BuildProcedureArgsProtoType returns 0; that prototype replaces the typed text when the
    /// two differ. Otherwise validation is cancelled.
    /// </summary>
    private void CboLimitAction_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      var cboLimitActions = sender as DevExpress.XtraEditors.LookUpEdit;
      if (cboLimitActions.EditValue == null)
      {
        return;
      }
      string EditValue = cboLimitActions.EditValue.ToString();
      if (string.Compare(EditValue, "None") != 0)
      {
        string Path = Solution.VCLScripts.GetProcedurePathName(EditValue);
        StringBuilder sb = new StringBuilder(256);
        if (!string.IsNullOrEmpty(Path) && 0 == Solution.BuildProcedureArgsProtoType(Path, sb, sb.Capacity))
        {
          string Fixed = sb.ToString();
          if (string.Compare(Fixed, EditValue) != 0)
          {
            cboLimitActions.EditValue = Fixed;
          }
        }
        else
        {
          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// Cancels every channel type change with a message, so the type can't be changed from either
    /// grid.
    /// </summary>
    private void ChannelType_EditValueChanging(object sender, ChangingEventArgs e)
    {
      Solution.MsgBox(SolutionEditors.Properties.Resources.CHANPROP_CANNOT_CHANGETYPE, MessageBoxButtons.OK, MessageBoxIcon.None);
      e.Cancel = true;
    }

    /// <summary>
    /// Without development features, every column is read-only; otherwise only indices 0 and 2 are.
    /// The editing checks pass a data base field index here, while UpdateColumn passes the grid
    /// column index.
    /// </summary>
    private bool IsReadOnlyColumn(int Col, string Name)
    {
      if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
      {
        return true;
      }

      return (0 == Col) || (2 == Col);
    }

    /// <summary>
    /// Configures a column: a blank caption for an empty name, edit rights from IsReadOnlyColumn,
    /// custom sorting through GridView1_CustomColumnSort, and filtering by display text, so filters
    /// match what is shown, such as lookup display names.
    /// </summary>
    private void UpdateColumn(GridColumn col, int Col, string Name)
    {
      bool NameEmpty = string.IsNullOrEmpty(Name);
      col.Caption = NameEmpty ? " " : Name;
      col.FieldName = Name;
      bool ReadOnly = NameEmpty || IsReadOnlyColumn(Col, Name);
      col.OptionsColumn.AllowEdit = !ReadOnly;
      col.OptionsColumn.ReadOnly = ReadOnly;
      col.OptionsColumn.AllowSort = DefaultBoolean.True;
      col.OptionsFilter.AllowFilter = true;
      col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
      col.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
    }
    #endregion Columns

    #region Column Widths
    /// <summary>
    /// With no index, saves every column's visible width. With an index, replaces that one entry in
    /// the stored list and saves it; nothing is saved if the stored list is shorter. For example,
    /// stored "80,120,60" with column 1 resized to 150 becomes "80,150,60".
    /// </summary>
    private void SaveColumnWidths(int idxCol = -1, int wd = -1)
    {
      StringBuilder sb = new StringBuilder(gridView1.Columns.Count * 4);
      if (idxCol == -1)
      {
        for (int i = 0; i < gridView1.Columns.Count; i++)
        {
          if (i > 0)
          {
            sb.Append(",");
          }
          sb.Append(gridView1.Columns[i].VisibleWidth.ToString());
        }
        Settings.Save(COLUMN_WIDTHS, sb.ToString());
      }
      else
      {
        String[] Widths = null;
        Widths = Settings.Read(COLUMN_WIDTHS, "").Split(new char[] { ',' });

        if (idxCol >= 0 && idxCol < Widths.Length)
        {
          Widths[idxCol] = wd.ToString();
          for (int i = 0; i < Widths.Length; i++)
          {
            if (i > 0)
            {
              sb.Append(",");
            }
            sb.Append(Widths[i].ToString());
          }
          Settings.Save(COLUMN_WIDTHS, sb.ToString());
        }
      }
    }
    #endregion Column Widths

    #region Context Menu
    /// <summary>
    /// Records the click point for GetPopupRow, refuses the menu while a cell is being edited, and
    /// refreshes which items are enabled.
    /// </summary>
    private void BarManager1_QueryShowPopupMenu(object sender, DevExpress.XtraBars.QueryShowPopupMenuEventArgs e)
    {
      _PopupPosition = e.Position;

      if (gridView1.IsEditing)
      {
        e.Cancel = true;
        return;
      }

      EnableMenuItems();
    }

    /// <summary>
    /// Data row under the last popup position, or -1 when there is none.
    /// </summary>
    private int GetPopupRow()
    {
      int Row = -1;
      GridColumn Col;
      GetPopupRowCol(out Row, out Col);
      return Row;
    }

    /// <summary>
    /// Converts the stored screen point to grid coordinates. Row is the hit row's data source index
    /// or -1, and Col is the hit column or null. Returns false only when no position has been
    /// recorded.
    /// </summary>
    private bool GetPopupRowCol(out int Row, out GridColumn Col)
    {
      Row = -1;
      Col = null;
      if (_PopupPosition.X < 0 && _PopupPosition.Y < 0)
      {
        return false;
      }

      var pos = _PopupPosition;
      pos = gridControl1.PointToClient(pos);
      var hi = gridView1.CalcHitInfo(pos);

      if (hi.InRow)
      {
        Row = gridView1.GetDataSourceRowIndex(hi.RowHandle);
      }

      if (hi.InRowCell)
      {
        Col = hi.Column;
      }
      return true;
    }

    /// <summary>
    /// Enables items by context. Insert needs a row under the popup point; Edit and Duplicate need
    /// that row to be the only selected one; Duplicate Many also needs its channel type name to
    /// contain "Virtual". Delete and Copy need a selection, and Paste needs channel data on the
    /// clipboard. Without development features, every item is disabled.
    /// </summary>
    private void EnableMenuItems()
    {
      int Row = GetPopupRow();
      bool ValidRow = (0 <= Row);
      int[] aRows = gridView1.GetSelectedRows();
      bool ValidSelection = (0 < aRows.Length);
      bool OneRow = (ValidRow && (1 == aRows.Length) && (Row == (gridView1.GetDataSourceRowIndex(aRows[0]))));
      bool IsVirtual = false;
      if (OneRow)
      {
        int ct = GetRowChanType(Row);
        IsVirtual = (-1 != _Item.GetChannelTypeName("" + ct).IndexOf("Virtual"));
      }

      if (Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
      {
        btnAdd.Enabled = true;
        btnInsert.Enabled = ValidRow;
        btnDelete.Enabled = ValidSelection;
        btnEdit.Enabled = OneRow;

        btnUndo.Enabled = (_Item != null) && _Item.UndoManager.CanUndoRedo(true, null);
        btnRedo.Enabled = (_Item != null) && _Item.UndoManager.CanUndoRedo(false, null);

        btnDuplicate.Enabled = OneRow;
        btnDuplicateMany.Enabled = IsVirtual;
        btnCopyChannels.Enabled = ValidSelection;
        btnInsertCopiedChannels.Enabled = Clipboard.ContainsData(CF_CHANNELS);
      }
      else
      {
        btnAdd.Enabled = false;
        btnInsert.Enabled = false;
        btnDelete.Enabled = false;
        btnEdit.Enabled = false;
        btnUndo.Enabled = false;
        btnRedo.Enabled = false;

        btnDuplicate.Enabled = false;
        btnDuplicateMany.Enabled = false;
        btnCopyChannels.Enabled = false;
        btnInsertCopiedChannels.Enabled = false;
      }
    }

    /// <summary>
    /// Undoes or redoes one step with per-item refreshes suppressed. Afterwards it refreshes the
    /// grids, the property grid, the select-channel dialog if one is open, and the menu states,
    /// each once.
    /// </summary>
    private void UndoRedo_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      bool ItemUndo = (btnUndo == e.Item);
      _IgnoreUndoCalled = true;
      _Item.UndoManager.UndoRedo(ItemUndo, null);
      _IgnoreUndoCalled = false;
      RefreshGrid(true);
      UpdatePropertiesGrid();
      if (SolutionData.Solution.HandleChannelSelectDlg != -1)
      {
        SolutionData.Solution.HandleChannelSelectDlg = Displays.RefreshSelectChannelDlg();
      }
      EnableMenuItems();
    }

    /// <summary>
    /// Callback for the native edit dialog: returns 1 when any DB file in the solution has the
    /// name, otherwise 0.
    /// </summary>
    public int EditChannelCallback(string ChannelName)
    {
      return (SolutionData.Solution.DBFiles.HasChannel(ChannelName, null) ? 1 : 0);
    }

    /// <summary>
    /// Builds one offset per resource category for
    /// SolutionData.DBFileCollection.CheckChannelMaximums. An offset is numChans when the values
    /// count toward that category, and int.MinValue otherwise. For example, 5 copies of a channel
    /// that only has limits active and a scan rate of 1000 pass 5 as the first and fourth offsets
    /// and int.MinValue for the rest. Null or empty values return true without any check.
    /// </summary>
    private bool CheckChannelMaximumsWithValues(SolutionData.DBFile.ChannelValues channelValues, int numChans = 1)
    {
      bool ret = true;
      if (channelValues != null && channelValues.Count > 0)
      {
        int n1KhzOffset = int.MinValue;
        int nStatisticsActiveOffset = int.MinValue;
        int nDQActiveOffset = int.MinValue;
        int n1KhzSloOffset = int.MinValue;
        int nRealIOChannelsOffset = int.MinValue;
        int nVSChannelOffset = int.MinValue;
        int nTotalArraysOffset = int.MinValue;
        int nDataSourcingOffset = int.MinValue;

        if (channelValues.LimitsActive)
        {
          n1KhzOffset = numChans;
        }
        if (!SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.StatisticsAvailable, "0", channelValues.GetField(SolutionData.DBFile.CFields.StatisticsAvailable)))
        {
          nStatisticsActiveOffset = numChans;
        }
        if (!SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.DataQualityActive, "0", channelValues.GetField(SolutionData.DBFile.CFields.DataQualityActive)))
        {
          nDQActiveOffset = numChans;
        }
        int ScanRate = 0;
        if (int.TryParse(channelValues.GetField(SolutionData.DBFile.CFields.ScanRate), out ScanRate))
        {
          // A scan rate of 1000 or more counts; 999 does not.
          if (ScanRate >= 1000)
          {
            n1KhzSloOffset = numChans;
          }
        }

        string value = channelValues.GetField(SolutionData.DBFile.CFields.HardwareConfiguration);
        // A hardware configuration counts unless it is "No Device", empty or "-1.000000".
        if (!SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.HardwareConfiguration, "No Device", value))
        {
          if (!string.IsNullOrEmpty(value) && (value != "-1.000000"))
          {
            nRealIOChannelsOffset = numChans;
          }
        }

        string nChanTypeStr = channelValues.GetField(SolutionData.DBFile.CFields.ChannelType);
        string nVirtualString = RDB.RDBGetChanTypeNum("Virtual String").ToString();
        if (SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.ChannelType, nVirtualString, nChanTypeStr))
        {
          nVSChannelOffset = numChans;
        }

        string VSArrayStr = RDB.RDBGetChanTypeNum("Virtual String Array").ToString();
        string VOArrayStr = RDB.RDBGetChanTypeNum("Virtual Output Array").ToString();
        if (SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.ChannelType, VSArrayStr, nChanTypeStr) ||
            SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.ChannelType, VOArrayStr, nChanTypeStr))
        {
          nTotalArraysOffset = numChans;
        }

        // Target data sourcing uses the 'Data Source' column
        string TDSValue = channelValues.GetField(SolutionData.DBFile.CFields.DataSource);
        // Any non-empty Data Source counts.
        if (!string.IsNullOrEmpty(TDSValue))
        {
          nDataSourcingOffset = numChans;
        }

        if (!SolutionData.DBFileCollection.CheckChannelMaximums(n1KhzOffset,
                                                                nStatisticsActiveOffset,
                                                                nDQActiveOffset,
                                                                n1KhzSloOffset,
                                                                nRealIOChannelsOffset,
                                                                nVSChannelOffset,
                                                                nTotalArraysOffset,
                                                                nDataSourcingOffset))
        {
          ret = false;
        }
      }

      return ret;
    }

    /// <summary>
    /// NewValues must hold Channel Type as an integer string, because int.Parse throws otherwise.
    /// Limits are checked whenever limits are active; the EU range only when NewChanged contains
    /// Low EU or High EU. All messages are joined with newlines and shown in one box, and true
    /// means there were none.
    /// </summary>
    private bool ValidateValues(SolutionData.DBFile.ChannelValues NewValues, SolutionData.DBFile.ChannelValues NewChanged)
    {
      int nChanType = int.Parse(NewValues.GetField(SolutionData.DBFile.CFields.ChannelType));
      var ci = _Item.GetChannelInfo(nChanType);

      var Messages = new List<string>();
      string msg = "";
      if (NewValues.LimitsActive)
      {
        string strA = NewValues.GetField(SolutionData.DBFile.CFields.LowLimit);
        string strB = NewValues.GetField(SolutionData.DBFile.CFields.LowWarning);
        string strC = NewValues.GetField(SolutionData.DBFile.CFields.HighWarning);
        string strD = NewValues.GetField(SolutionData.DBFile.CFields.HighLimit);
        if (!SolutionData.DBFile.AreFourLimitValuesValid(strA, strB, strC, strD, out msg))
        {
          Messages.Add(msg);
        }
      }

      if (NewChanged.ContainsKey(SolutionData.DBFile.CFields.LowEU) || NewChanged.ContainsKey(SolutionData.DBFile.CFields.HighEU))
      {
        msg = SolutionData.DBFile.AreLowHighEUValid(ci, NewValues.GetField(SolutionData.DBFile.CFields.LowEU), NewValues.GetField(SolutionData.DBFile.CFields.HighEU));
        if (!string.IsNullOrEmpty(msg))
        {
          Messages.Add(msg);
        }
      }

      if (Messages.Count > 0)
      {
        string strMsg = "";
        for (int i = 0; i < Messages.Count; ++i)

        {
          if (i > 0)
          {
            strMsg += "\n";
          }
          strMsg += Messages[i];
        }
        Solution.MsgBox(strMsg, MessageBoxButtons.OK, MessageBoxIcon.None);
      }

      return Messages.Count == 0;
    }

    /// <summary>
    /// Serves Add, Insert and Duplicate. It opens the native channel dialog; when the dialog
    /// returns field values, it checks maximums and validation, then adds the channel and its
    /// limit-group entries in one undo batch. Insert places the new channel before the popup row's
    /// channel.
    /// </summary>
    private void Add_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
      {
        return;
      }

      bool Insert = (btnInsert == e.Item);
      bool Duplicate = (btnDuplicate == e.Item);

      int Row = GetPopupRow();
      int RowHandle = -1;
      if (Duplicate)
      {
        // Duplicate passes -2 - Row as the row handle, so row 5 becomes -7; Add and Insert pass
        // -1. With no row under the popup point, Row is -1, so Duplicate also passes -1.
        RowHandle = -2 - Row;
      }
      StringBuilder ChanInfo = new StringBuilder(4096);
      if (!Console.Shared.DataBase.EditChannel(this.Handle,
                                               _Item.Handle,
                                               _Item.FilePath,
                                               RowHandle,
                                               ChanInfo,
                                               ChanInfo.Capacity,
                                               new Console.Shared.DataBase.EditChannelCallback(EditChannelCallback)) ||
          ChanInfo.Length == 0)
      {
        return;
      }

      string strValues = ChanInfo.ToString();
      SolutionData.DBFile.ChannelValues NewValues = ParseNewValues(strValues);

      // Verify that default values currently fit within supported limits
      if (NewValues != null && NewValues.Count > 0)
      {
        if (!CheckChannelMaximumsWithValues(NewValues))
        {
          return;
        }

        // Both arguments are the new values, so the EU range is checked whenever the dialog
        // returned Low EU or High EU.
        if (!ValidateValues(NewValues, NewValues))
        {
          return;
        }

        ClearRowInfoCache();
        var undo = new SolutionData.DBFile.UndoAddChan();
        undo.DBFile = _Item;

        undo.NewValues = NewValues;
        if (Insert)
        {
          if (_Item.GetChannelName(Row, ChanInfo))
          {
            undo.InsertBefore = ChanInfo.ToString();
          }
        }

        _Item.UndoManager.BatchBegin(true);
        AddUndo(undo);
        string name = "";
        // The channel name, or null when the values lack it.
        NewValues.TryGetValue(SolutionData.DBFile.CFields.Name, out name);
        if (NewValues.LimitsActive)
        {
          UpdateLimitGroups(true, name, NewValues);
        }
        _Item.UndoManager.BatchEnd();

        // did user add Hardware_Configuration errors
        string PhysStr = "";
        string chanTypeStr = "";
        string HW_ConfigStr = "";
        NewValues.GetField(SolutionData.DBFile.CFields.PhysicalChannel, ref PhysStr);
        NewValues.GetField(SolutionData.DBFile.CFields.ChannelType, ref chanTypeStr);
        NewValues.GetField(SolutionData.DBFile.CFields.HardwareConfiguration, ref HW_ConfigStr);
        var dbf_new = this.Item as DBFile;
        // Checks the new channel's physical channel, type and hardware configuration strings,
        // passing the index of the last row.
        SolutionData.DBFile.ValidatePhysChannelHWConfig(dbf_new, dbf_new.GetNumChannels() - 1, PhysStr, chanTypeStr, HW_ConfigStr);

        // main form might have 'select a channel' dialog open
        Solution.HandleChannelSelectDlg = Displays.RefreshSelectChannelDlg();
      }
    }

    /// <summary>
    /// Parses "name=value" lines, splitting at the first '=' and trimming both parts. So "Channel
    /// Name = T1" gives ("Channel Name", "T1"), and a value may itself contain '='. Lines without
    /// '=', or starting with it, are skipped, and null is returned when nothing parses.
    /// </summary>
    private SolutionData.DBFile.ChannelValues ParseNewValues(string NewValues)
    {
      if (string.IsNullOrEmpty(NewValues))
      {
        return null;
      }

      SolutionData.DBFile.ChannelValues ret = null;
      foreach (string s in NewValues.Split(new char[] { '\n' }))
      {
        int equal = s.IndexOf('=');
        if (equal > 0)
        {
          string name = s.Substring(0, equal).Trim();
          string text = s.Substring(equal + 1).Trim();
          if (!string.IsNullOrEmpty(name))
          {
            if (null == ret)
            {
              ret = new SolutionData.DBFile.ChannelValues();
            }
            ret.Add(name, text);
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// Returns the entries of NewValues that are missing from OldValues or differ per
    /// AreFieldsEqual, and records the old values of those keys in OldChanged (null when missing).
    /// For example, old {Decimal Point=1, Channel Name=A} and new {Decimal Point=3, Channel Name=A}
    /// give {Decimal Point=3} and OldChanged {Decimal Point=1}. Null or empty OldValues return
    /// NewValues itself, and no differences return null.
    /// </summary>
    private SolutionData.DBFile.ChannelValues GetChangedValues(SolutionData.DBFile.ChannelValues OldValues, SolutionData.DBFile.ChannelValues NewValues, SolutionData.DBFile.ChannelValues OldChanged = null)
    {
      int? count = OldValues?.Count;
      if ((!count.HasValue) || (count.Value == 0))
      {
        return NewValues;
      }
      SolutionData.DBFile.ChannelValues ret = null;
      foreach (KeyValuePair<string, string> kvp in NewValues)
      {
        string strOldValue = null;
        if (!OldValues.TryGetValue(kvp.Key, out strOldValue) ||
            !SolutionData.DBFile.AreFieldsEqual(kvp.Key, strOldValue, kvp.Value))
        {
          if (ret == null)
          {
            ret = new SolutionData.DBFile.ChannelValues();
          }
          ret.SetField(kvp.Key, kvp.Value);

          if (OldChanged != null)
          {
            OldChanged.SetField(kvp.Key, strOldValue);
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// Fills every field of the channel type that Values lacks with its DataDef default. Nothing
    /// happens when Channel Type is not numeric or has no channel info.
    /// </summary>
    private void AddMissingValues(SolutionData.DBFile.ChannelValues Values)
    {
      double chantype = 0;
      if (!double.TryParse(Values.GetField(SolutionData.DBFile.CFields.ChannelType), out chantype))
      {
        return;
      }

      var ChanInfo = _Item.GetChannelInfo((int)chantype);
      if (ChanInfo == null)
      {
        return;
      }

      int ChanTypeIndex = _DataDef.GetChanTypeIndex((int)chantype);
      foreach (var ci in ChanInfo)
      {
        if (!Values.ContainsKey(ci.FieldName))
        {
          if (_DataDef.GetDefaultStr(ChanTypeIndex, ci.DataDefField, _sb))
          {
            Values.SetField(ci.FieldName, _sb.ToString());
          }
        }
      }
    }

    /// <summary>
    /// Edits the popup row's channel through the native dialog and records an UndoEditChan. When
    /// the channel type changes, defaults fill the fields the dialog didn't return, and the full
    /// old record becomes the old values; otherwise only the changed fields are stored. Limit
    /// groups follow inside the same batch, and the select-channel dialog is refreshed afterwards.
    /// </summary>
    private void Edit_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
      {
        return;
      }

      int Row = GetPopupRow();
      if (Row < 0)
      {
        return;
      }

      StringBuilder NewValues = new StringBuilder(4096);
      if (!Console.Shared.DataBase.EditChannel(this.Handle,
                                               _Item.Handle,
                                               _Item.FilePath,
                                               Row,
                                               NewValues,
                                               NewValues.Capacity,
                                               new Console.Shared.DataBase.EditChannelCallback(EditChannelCallback)))
      {
        return;
      }

      string strValues = NewValues.ToString();
      SolutionData.DBFile.ChannelValues NewChannelValues = ParseNewValues(strValues);
      if (NewChannelValues == null)
      {
        return;
      }

      var OldValues = new SolutionData.DBFile.ChannelValues();
      // The full current record, used for diffs and limit-group updates.
      _Item.GetChannelValues(Row, OldValues, _sb);

      // if the data type, the channel type has changed, we must read all 
      // values regardless if they have changed or not
      // because we only return the changed values
      bool PhysChanged = ((OldValues.ContainsKey(SolutionData.DBFile.CFields.PhysicalChannel) &&
                           NewChannelValues.ContainsKey(SolutionData.DBFile.CFields.PhysicalChannel) &&
                           !SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.PhysicalChannel,
                                                          OldValues.GetField(SolutionData.DBFile.CFields.PhysicalChannel),
                                                          NewChannelValues.GetField(SolutionData.DBFile.CFields.PhysicalChannel))));
      bool ChanTypeChanged = ((OldValues.ContainsKey(SolutionData.DBFile.CFields.ChannelType) &&
                               NewChannelValues.ContainsKey(SolutionData.DBFile.CFields.ChannelType) &&
                               !SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.ChannelType,
                                                          OldValues.GetField(SolutionData.DBFile.CFields.ChannelType),
                                                          NewChannelValues.GetField(SolutionData.DBFile.CFields.ChannelType))));
      bool HwConfigChanged = ((OldValues.ContainsKey(SolutionData.DBFile.CFields.HardwareConfiguration) &&
                               NewChannelValues.ContainsKey(SolutionData.DBFile.CFields.HardwareConfiguration) &&
                               !SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.HardwareConfiguration,
                                                          OldValues.GetField(SolutionData.DBFile.CFields.HardwareConfiguration),
                                                          NewChannelValues.GetField(SolutionData.DBFile.CFields.HardwareConfiguration))));

      SolutionData.DBFile.ChannelValues OldChanged;
      SolutionData.DBFile.ChannelValues Values;
      if (ChanTypeChanged)
      {
        AddMissingValues(NewChannelValues);
        OldChanged = OldValues;
        Values = NewChannelValues;
      }
      else
      {
        OldChanged = new SolutionData.DBFile.ChannelValues();
        Values = GetChangedValues(OldValues, NewChannelValues, OldChanged);
      }

      // The full new values are checked first, then the changed subset.
      if (!CheckChannelMaximumsWithValues(NewChannelValues)) return;

      // If something changed
      if (Values != null && Values.Count > 0)
      {
        // Verify that changed values still fit within supported limits
        if (!CheckChannelMaximumsWithValues(Values))
        {
          return;
        }

        string ChannelName = "";
        OldValues.GetField(SolutionData.DBFile.CFields.Name, ref ChannelName);

        if (!ValidateValues(NewChannelValues, Values))
        {
          return;
        }

        ClearRowInfoCache();
        SolutionData.DBFile.UndoEditChan undo = new SolutionData.DBFile.UndoEditChan();
        undo.DBFile = _Item;
        undo.ChannelName = ChannelName;
        undo.NewValues = Values;
        undo.OldValues = OldChanged;
        _Item.UndoManager.BatchBegin(true);

        AddUndo(undo);

        // changed the name of the channel, or changed the limits enabled
        bool UpdatedLimitChan = false;
        string OldName = "";
        string NewName = "";
        // A rename removes the old name from limit groups if the channel had limits, and adds the
        // new name if it has limits now.
        if (OldValues.ContainsKey(SolutionData.DBFile.CFields.Name) && NewChannelValues.ContainsKey(SolutionData.DBFile.CFields.Name))
        {
          OldName = OldValues[SolutionData.DBFile.CFields.Name];
          NewName = NewChannelValues[SolutionData.DBFile.CFields.Name];
          if (string.Compare(OldName, NewName, true) != 0)
          {
            UpdatedLimitChan = true;
          }
        }

        if (UpdatedLimitChan)
        {
          // ADD new and/or DELETE old name
          if (OldValues.LimitsActive)
          {
            UpdateLimitGroups(false, OldName, OldValues);
          }
          if (NewChannelValues.LimitsActive)
          {
            UpdateLimitGroups(true, NewName, NewChannelValues);
          }
        }
        else
        {
          // Without a rename, limit groups change only when a limits field changed. The channel is
          // added when limits become active, removed when they become inactive, and updated with
          // the changed values when they stay active.
          bool LimitsChanged = false;
          foreach (string key in Values.Keys)
          {
            if (SolutionData.DBFile.IsLimitsField(key))
            {
              LimitsChanged = true;
              break;
            }
          }
          if (LimitsChanged)
          {
            bool WasLimits = OldValues.LimitsActive;
            bool IsLimits = NewChannelValues.LimitsActive;
            if (!WasLimits && IsLimits)
            {
              UpdateLimitGroups(true, ChannelName, NewChannelValues);
            }
            else if (WasLimits && !IsLimits)
            {
              UpdateLimitGroups(false, ChannelName, Values);
            }
            else if (IsLimits)
            {
              UpdateLimitGroups(true, ChannelName, Values);
            }
          }
        }
        _Item.UndoManager.BatchEnd();

        // A type change alters which fields the selected rows share, so the property grid is
        // rebuilt.
        if (ChanTypeChanged)
        {
          UpdatePropertiesGrid();
        }

        // main form might have 'select a channel' dialog open
        if (SolutionData.Solution.HandleChannelSelectDlg != -1)
        {
          // The dialog is refreshed only when it is open and one of the fields it shows, or the
          // type, changed.
          if (ChanTypeChanged ||
              IsChannelFieldChanged(SolutionData.DBFile.CFields.Name, ref OldValues, ref NewChannelValues) ||
              IsChannelFieldChanged(SolutionData.DBFile.CFields.Alias, ref OldValues, ref NewChannelValues) ||
              IsChannelFieldChanged(SolutionData.DBFile.CFields.Description, ref OldValues, ref NewChannelValues) ||
              IsChannelFieldChanged(SolutionData.DBFile.CFields.LimitsActive, ref OldValues, ref NewChannelValues) ||
              IsChannelFieldChanged(SolutionData.DBFile.CFields.DataQualityActive, ref OldValues, ref NewChannelValues))
          {
            SolutionData.Solution.HandleChannelSelectDlg = Displays.RefreshSelectChannelDlg();
          }
        }
      }
    }

    /// <summary>
    /// True only when both sets hold the field and the values differ per AreFieldsEqual.
    /// </summary>
    private bool IsChannelFieldChanged(string strField, ref SolutionData.DBFile.ChannelValues OldValues,
                                                    ref SolutionData.DBFile.ChannelValues NewValues)
    {
      return ((OldValues.ContainsKey(strField) && (NewValues.ContainsKey(strField))) && !SolutionData.DBFile.AreFieldsEqual(strField, OldValues.GetField(strField), NewValues.GetField(strField)));
    }

    /// <summary>
    /// Asks for confirmation, then deletes each selected channel in one undo batch and removes it
    /// from limit groups.
    /// </summary>
    private void Delete_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      int[] Rows = gridView1.GetSelectedRows();
      if (Rows.Length < 1)
      {
        return;
      }

      string Msg;
      if (1 == Rows.Length)
      {
        int row = gridView1.GetDataSourceRowIndex(Rows[0]);
        _Item.GetChannelName(row, _sb);
        string ChanName = _sb.ToString();
        Msg = string.Format(SolutionEditors.Properties.Resources.DBFILEEDITOR_DELETE_CHAN, ChanName);
      }
      else
      {
        Msg = string.Format(SolutionEditors.Properties.Resources.DBFILEEDITOR_DELETE_MANY, Rows.Length);
      }

      if (DialogResult.Yes != SolutionData.Solution.MsgBox(Msg, MessageBoxButtons.YesNo, MessageBoxIcon.None))
      {
        return;
      }

      ClearRowInfoCache();
      var values = new List<SolutionData.DBFile.ChannelValues>();
      // Values of all selected rows are snapshotted before any deletion, and each UndoDeleteChan
      // works from its snapshot rather than from a row index.
      foreach (int Row in Rows)
      {
        SolutionData.DBFile.ChannelValues cv = new SolutionData.DBFile.ChannelValues();
        int index = gridView1.GetDataSourceRowIndex(Row);
        // Int32.MinValue marks a handle with no data row, which is skipped.
        if (Int32.MinValue != index)
        {
          _Item.GetChannelValues(index, cv, _sb);
          values.Add(cv);
        }
      }

      DlgProgress p = null;
      var start = DateTime.Now;
      // The progress dialog appears only once deleting has taken 500 ms, so short deletes show
      // none.
      TimeSpan delay = new TimeSpan(0, 0, 0, 0, 500);
      _IgnoreUndoCalled = true;
      _Item.UndoManager.BatchBegin(false);
      for (int i = 0; i < values.Count; ++i)
      {
        if (p == null)
        {
          if (DateTime.Now - start >= delay)
          {
            p = new DlgProgress();
            p.max = values.Count;
            p.StartPosition = FormStartPosition.CenterParent;
            p.Show(this);
          }
        }

        if (p != null)
        {
          p.SetValue(i + 1);
          p.SetTitle(string.Format("Deleting channel {0} of {1}...", i + 1, values.Count));
        }

        // Refreshes are suppressed until the last item, so only its AddUndo resets the row count
        // and redraws the grids.
        if (i == (values.Count - 1))
        {
          _IgnoreUndoCalled = false;
        }

        SolutionData.DBFile.ChannelValues v = values[i];
        var undo = new SolutionData.DBFile.UndoDeleteChan(this._Item, v);
        AddUndo(undo);

        string Name = "";
        if (v.GetField(SolutionData.DBFile.CFields.Name, ref Name) && !string.IsNullOrEmpty(Name))
        {
          UpdateLimitGroups(false, Name, v);
        }
      }

      _Item.UndoManager.BatchEnd();
      gridView1.ClearSelection();

      _IgnoreUndoCalled = false;
      if (p != null)
      {
        p.Close();
        p.Dispose();
      }

      // main form might have 'select a channel' dialog open
      SolutionData.Solution.HandleChannelSelectDlg = Displays.RefreshSelectChannelDlg();
    }

    /// <summary>
    /// Copies the popup row's values, with a blank alias, into an UndoAddChan that DlgDuplicateMany
    /// completes. After OK, maximums are checked for NumCopies channels and the copies are added in
    /// one batch. Each copy with limits active joins the limit groups under its own name from
    /// Undo.GetChannelName.
    /// </summary>
    private void DuplicateMany_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      int Row = GetPopupRow();
      if (Row < 0)
      {
        return;
      }

      var OldValues = new SolutionData.DBFile.ChannelValues();
      _Item.GetChannelValues(Row, OldValues, _sb);
      OldValues[SolutionData.DBFile.CFields.Alias] = "";

      // Spawn dialog to get the name and how many copies
      DlgDuplicateMany Dlg = new DlgDuplicateMany();
      Dlg.StartPosition = FormStartPosition.CenterParent;

      var Undo = new SolutionData.DBFile.UndoAddChan();
      Undo.DBFile = _Item;
      Undo.NewValues = OldValues;
      Dlg.Undo = Undo;
      if (DialogResult.OK != Dlg.ShowDialog())
      {
        return;
      }

      if (!CheckChannelMaximumsWithValues(Undo.NewValues, Undo.NumCopies))
      {
        return;
      }

      _Item.UndoManager.BatchBegin(false);
      AddUndo(Undo);
      if (OldValues.LimitsActive)
      {
        for (int i = 0; i < Undo.NumCopies; ++i)
        {
          UpdateLimitGroups(true, Undo.GetChannelName(i), Undo.NewValues);
        }
      }
      _Item.UndoManager.BatchEnd();
    }
    #endregion

    #region Copy/Paste
    // .NET internal clipboards are not independent of the applications
    private const string CF_CHANNELS = "CF_CHANNELS";
    /// <summary>
    /// Serializes each selected row that has a readable name with ToCopyData into one buffer, and
    /// puts the buffer on the clipboard in the CF_CHANNELS format. Values are cleared for each row,
    /// so no field carries over from the previous row.
    /// </summary>
    private void CopyChannels_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      var Rows = gridView1.GetSelectedRows();
      if (Rows.Length == 0)
      {
        return;
      }

      var values = new SolutionData.DBFile.ChannelValues();
      var sb = new StringBuilder(4096);
      foreach (int Row in Rows)
      {
        int index = gridView1.GetDataSourceRowIndex(Row);
        if (index >= 0)
        {
          if (_Item.GetChannelName(index, _sb))
          {
            values.Clear();
            _Item.GetChannelValues(index, values, _sb);
            values.ToCopyData(sb);
          }
        }
      }
      System.Windows.Forms.Clipboard.SetData(CF_CHANNELS, sb.ToString());
    }

    /// <summary>
    /// Reads the CF_CHANNELS text, treating clipboard errors as empty. Each channel is inserted
    /// before the popup row's channel, or with no insert point when there is none, and renamed to
    /// an unused name as in drag and drop. All channels are applied in one undo batch.
    /// </summary>
    private void InsertCopiedChannels_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      string clipboard = null;
      try
      {
        clipboard = System.Windows.Forms.Clipboard.GetData(CF_CHANNELS) as string;
      }
      catch (Exception)
      {
      }
      if (string.IsNullOrEmpty(clipboard))
      {
        return;
      }

      var Chans = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      var Undos = new List<SolutionData.DBFile.UndoAddChan>();
      string InsertBefore = null;
      int index = GetPopupRow();
      if (index >= 0)
      {
        _Item.GetChannelName(index, _sb);
        InsertBefore = _sb.ToString();
      }

      DBFile.ChannelValues chanValues = new SolutionData.DBFile.ChannelValues();
      int i = 0;
      for (;;)
      {
        if (i >= clipboard.Length)
        {
          break;
        }

        // Walks the text one '\n'-terminated segment at a time. The segment passed to FromCopyData
        // stops one character before the newline, or before the end for a final segment, so
        // "X=1\t\n" yields "X=1".
        int j = clipboard.IndexOf('\n', i);
        if (j < 0)
        {
          j = clipboard.Length;
        }

        chanValues.Clear();
        string chanData = clipboard.Substring(i, j - i - 1);
        if (chanValues.FromCopyData(chanData))
        {
          string NewName = chanValues.GetField("Channel Name");

          // Find name that is not being used, in this dbfile, or loaded from executive db or currently in the clipboard/drag-n-drop...
          int nTryCount = 1;
          string strTryChanName = NewName;
          for (;;)
          {
            bool bChanExists = Chans.Contains(strTryChanName);
            if (!bChanExists)
            {
              short nChanType = -1;
              int hChan = -1;
              int nRead = RDB.RDBGetHandle(strTryChanName, "Channel Name", ref nChanType, ref hChan);
              if ((0 == nRead) && (0 < hChan))
              {
                bChanExists = true;
              }
            }
            if (!bChanExists && (!_Item.IsDBPreload))
            {
              int hChan = _Item.GetChannelRow(strTryChanName, _sb);
              bChanExists = (-1 != hChan);
            }

            if (!bChanExists)
            {
              break;
            }

            strTryChanName = NewName + "_" + nTryCount.ToString();
            ++nTryCount;
          }
          Chans.Add(strTryChanName);
          chanValues.SetField("Channel Name", strTryChanName);

          var undo = new SolutionData.DBFile.UndoAddChan();
          undo.DBFile = _Item;

          undo.NewValues = chanValues;
          undo.InsertBefore = InsertBefore;
          Undos.Add(undo);

          // A fresh ChannelValues is created after each accepted channel, because the undo item
          // keeps a reference to the previous one. A failed parse reuses the cleared object.
          chanValues = new SolutionData.DBFile.ChannelValues();
        }
        i = j + 1;
      }

      if (Undos.Count > 0)
      {
        // Atomic undo
        _Item.UndoManager.BatchBegin(false);
        foreach (var undo in Undos)
        {
          _Item.UndoManager.Add(undo);
          undo.UndoRedo(false);
          if (undo.NewValues.LimitsActive)
          {
            UpdateLimitGroups(true, undo.NewValues.GetField("Channel Name"), undo.NewValues);
          }
        }
        _Item.UndoManager.BatchEnd();

        ClearRowInfoCache();
        RefreshGrid(true);
        // main form might have 'select a channel' dialog open
        SolutionData.Solution.HandleChannelSelectDlg = Displays.RefreshSelectChannelDlg();
      }
    }
    #endregion Copy/Paste

    /// <summary>
    /// Adds or updates (when Added) or removes a channel in the solution's limit groups, then adds
    /// and applies each resulting undo item in this file's UndoManager, so they join any open
    /// batch. Nothing happens when the file isn't active, or for Virtual Output Array channels when
    /// Values is given.
    /// </summary>
    private void UpdateLimitGroups(bool Added, string ChannelName, SolutionData.DBFile.ChannelValues Values)
    {
      if (!_Item.Active)
      {
        return;
      }

      // Virtual output arrays are not put into any limit group
      if ((Values != null) && (RDB.GetChannelType(ChannelName) == RDB.RDBGetChanTypeNum("Virtual Output Array")))
      {
        return;
      }

      var undos = new List<Console.Shared.IUndoItem>();
      if (Added)
      {
        SolutionData.Solution.Limits.UpdateChannel(ChannelName, Values, undos, true);
      }
      else
      {
        SolutionData.Solution.Limits.RemoveChannel(ChannelName, undos, true);
      }

      foreach (var undo in undos)
      {
        _Item.UndoManager.Add(undo);
        undo.UndoRedo(false);
      }
    }

    /// <summary>
    /// Intersects, by field name, the column infos of the selected rows' channel types, keeping the
    /// first row's order. For example, types with fields {P, N, T} and {P, X, N} give [P, N]. An
    /// empty selection returns null.
    /// </summary>
    private List<SolutionData.DBFile.ColumnInfo> GetCommonFields(int[] aSelRows)
    {
      List<SolutionData.DBFile.ColumnInfo> ret = null;
      for (int cnt = 0; cnt < aSelRows.Length; ++cnt)
      {
        int iDataRow = gridView1.GetDataSourceRowIndex(aSelRows[cnt]);
        int ct = GetRowChanType(iDataRow);
        SolutionData.DBFile.ChannelInfo CurrentInfo = _Item.GetChannelInfo(ct);

        if (cnt == 0)
        {
          ret = new List<SolutionData.DBFile.ColumnInfo>(CurrentInfo);
        }
        else
        {
          List<SolutionData.DBFile.ColumnInfo> Remove = new List<SolutionData.DBFile.ColumnInfo>();
          foreach (SolutionData.DBFile.ColumnInfo ci1 in ret)
          {
            bool Remains = false;
            for (int i = 0; i < CurrentInfo.Count && !Remains; ++i)
            {
              Remains = (CurrentInfo[i].FieldName == ci1.FieldName);
            }
            if (!Remains)
            {
              Remove.Add(ci1);
            }
          }
          foreach (SolutionData.DBFile.ColumnInfo ci1 in Remove)
          {
            ret.Remove(ci1);
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// Rebuilds the property grid for the selected rows. When they share no fields, the grid is
    /// cleared. Otherwise it picks the linearization list for the first selected row, creates one
    /// property per common field with its ColumnInfo in UserTag, and shows a single record.
    /// </summary>
    private void UpdatePropertiesGrid()
    {
      List<SolutionData.DBFile.ColumnInfo> Intersection = null;
      int[] Rows = gridView1.GetSelectedRows();
      if (Rows.Length == 0 && (-1 != gridView1.FocusedRowHandle))
      {
        Rows.Append(gridView1.FocusedRowHandle);
      }
      Intersection = GetCommonFields(Rows);

      // If any of columns are invalid show 'no row' in vgrid
      if ((Intersection == null) || (Intersection.Count == 0))
      {
        vGridProps.BeginUpdate();
        SourceProperties.Properties.Clear();
        vGridProps.RefreshDataSource();
        vGridProps.EndUpdate();
        return;
      }

      // Uses the data row index of the first selected grid row.
      CheckeGateChannelFields(gridView1.GetDataSourceRowIndex(Rows[0]));

      var props = new List<DevExpress.Data.UnboundSourceProperty>();
      foreach (SolutionData.DBFile.ColumnInfo ci in Intersection)
      {
        DevExpress.Data.UnboundSourceProperty usp = new DevExpress.Data.UnboundSourceProperty(ci.FieldName);
        usp.DisplayName = ci.FieldName;
        usp.UserTag = ci;
        props.Add(usp);
      }
      this.vGridProps.BeginUpdate();
      this.vGridProps.Rows.Clear();
      SourceProperties.Properties.ClearAndAddRange(props);
      SourceProperties.Count = 1;
      vGridProps.RefreshDataSource();
      this.vGridProps.EndUpdate();
    }

    /// <summary>
    /// Chooses the list shown by the shared Linearization editor, which both grids use. Temperature
    /// channels whose hardware device has a positive type get the list for that device type; all
    /// others get the general list. The device type comes from the property grid's Hardware
    /// Configuration value.
    /// </summary>
    private void CheckeGateChannelFields(int Row)
    {
      int ct = GetRowChanType(Row);
      SolutionData.DBFile.EBLOXX_TYPE eBloxxType = (SolutionData.DBFile.EBLOXX_TYPE)GeteBloxxType(Row);
      var edit = GetColumnEditor(SolutionData.DBFile.CFields.Linearization) as RepositoryItemLookUpEdit;
      if (edit == null)
      {
        return;
      }

      // A1, A2 -> a/d with resistance TC or voltage thermistor
      if (((int)eBloxxType > 0) &&
          Console.Shared.RDB.GetChanType(ct) == "Temperature")
      {
        if (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.A1 ||
           (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.A2) ||
           (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.VTHERM))
        {
          edit.DataSource = _listLinearizationA1A2;
        }
        // A5
        else if (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.DCVoltDigRead ||
                 (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.DCVoltRead) ||
                 (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.TcInput) ||
                 (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.DCVoltInput))
        {
          edit.DataSource = _listLinearizationA5;
        }
        // A107
        else if (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.DigSerialInput)
        {
          edit.DataSource = _listLinearizationA107;
        }
        // Field1
        else if (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.Field1)
        {
          edit.DataSource = _listLinearizationFieldIOTemp;
        }
        else if (eBloxxType == SolutionData.DBFile.EBLOXX_TYPE.Field2)
        {
          edit.DataSource = _listLinearizationFieldIORTD;
        }
        // A4
        else
        {
          edit.DataSource = _listLinearizationA4;
        }
      }
      else
      {
        edit.DataSource = _listLinearization;
      }
    }

    /// <summary>
    /// Device type for the selection's Hardware Configuration. It is 0 when the values differ or
    /// are unset; otherwise it is the native mapping of the value's display text, such as
    /// "12:Board" from FillDeviceID, formatted for Row's channel type.
    /// </summary>
    private int GeteBloxxType(int Row)
    {
      int eBloxxType = 0;
      object Value;
      GetVGridValue(SolutionData.DBFile.CFields.HardwareConfiguration, out Value);
      if (Value != _DifferentValues)
      {
        string DevID = Value == null ? null : Value.ToString();
        if (DevID != null)
        {
          int ct = GetRowChanType(Row);
          SolutionData.DBFile.ChannelInfo info = _Item.GetChannelInfo(ct);
          eBloxxType = Console.Shared.DataBase.GeteBloxxTypeFromDevice(GetDisplayText(Row, SolutionData.DBFile.CFields.HardwareConfiguration, info, DevID));
        }
      }
      return eBloxxType;
    }

    /// <summary>
    /// Gives the first selected row's text for the property, or the sentinel when another selected
    /// row reads a different text. Returns false with null when nothing is selected or the property
    /// isn't shown. If the first read fails, any later successful read counts as different.
    /// </summary>
    private bool GetVGridValue(string PropertyName, out object Value)
    {
      Value = null;
      if (SourceProperties == null)
      {
        return false;
      }

      int[] Rows = gridView1.GetSelectedRows();
      if (Rows.Length == 0)
      {
        return false;
      }

      var up = SourceProperties.Properties[PropertyName];
      if (up == null)
      {
        return false;
      }
      SolutionData.DBFile.ColumnInfo ci = up.UserTag as SolutionData.DBFile.ColumnInfo;
      string strValue = null;
      int index = gridView1.GetDataSourceRowIndex(Rows[0]);
      if (_Item.GetChannelValue(index, ci.DataBaseField, _sb))
      {
        strValue = _sb.ToString();
        Value = strValue;
      }
      for (int i = 1; i < Rows.Length; ++i)
      {
        index = gridView1.GetDataSourceRowIndex(Rows[i]);
        if (_Item.GetChannelValue(index, ci.DataBaseField, _sb) && (_sb.ToString() != strValue))
        {
          Value = _DifferentValues;
          break;
        }
      }
      return true;
    }

    /// <summary>
    /// The property grid shows the value the selected rows share, or the placeholder when they
    /// differ.
    /// </summary>
    private void _SourceProperties_ValueNeeded(object sender, UnboundSourceValueNeededEventArgs e)
    {
      object Value = null;
      GetVGridValue(e.PropertyName, out Value);
      e.Value = Value;
    }

    /// <summary>
    /// Writes a property-grid value to every selected row in one undo batch; the placeholder itself
    /// is ignored. Null is accepted only for fields ending in "Limit Action", where it is stored as
    /// blank; other nulls are ignored.
    /// </summary>
    private void _SourceProperties_ValuePushed(object sender, DevExpress.Data.UnboundSourceValuePushedEventArgs e)
    {
      if (SourceProperties == null)
      {
        return;
      }

      // User picked the placeholder for values that differ between the selected channels
      if (_DifferentValues == (object)e.Value)
      {
        return;
      }

      int[] Rows = gridView1.GetSelectedRows();
      if (Rows.Length == 0)
      {
        return;
      }

      SolutionData.DBFile.ColumnInfo ci = SourceProperties.Properties[e.PropertyName].UserTag as SolutionData.DBFile.ColumnInfo;
      string NewValue = e.Value as string;
      if (NewValue == null)
      {
        // Allow blank out Procedures
        if (e.PropertyName.EndsWith("Limit Action"))
        {
          NewValue = "";
        }
        else
        {
          return;
        }
      }

      _Item.UndoManager.BatchBegin(false);
      for (int i = 0; i < Rows.Length; ++i)
      {
        int index = gridView1.GetDataSourceRowIndex(Rows[i]);
        string ChanName = null;
        if (_Item.GetChannelName(index, _sb))
        {
          ChanName = _sb.ToString();
        }

        var undo = new SolutionData.DBFile.UndoModifyChan();
        // The old value is read before ModifyChan writes the new one. An undo item is added only
        // when ModifyChan succeeds, and AddUndo then runs the item's redo step as well.
        _Item.GetChannelValue(index, ci.DataBaseField, _sb);
        undo.OldValue = _sb.ToString();

        if (_Item.ModifyChan(ChanName, ci.FieldName, NewValue))
        {
          undo.DBFile = _Item;
          undo.ChanName = ChanName;
          undo.FieldName = ci.FieldName;
          undo.NewValue = NewValue;
          AddUndo(undo);
        }
        else
        {
          DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("Error setting '{0}.{1}' to '{2}'", ChanName, ci.FieldName, NewValue));
        }
        // Limit groups follow each row's change.
        ValidateLimitsFields(e.PropertyName, index, NewValue);
      }
      _Item.UndoManager.BatchEnd();
      // A change to data base field 2 rebuilds the property grid; every change refreshes the
      // channel grid.
      if (ci.DataBaseField == 2)
      {
        UpdatePropertiesGrid();
      }
      gridControl1.RefreshDataSource();

      // main form might have 'select a channel' dialog open
      if (SolutionData.Solution.HandleChannelSelectDlg != -1)
      {
        if (e.PropertyName == SolutionData.DBFile.CFields.Name ||
            e.PropertyName == SolutionData.DBFile.CFields.Alias ||
            e.PropertyName == SolutionData.DBFile.CFields.Description ||
            e.PropertyName == SolutionData.DBFile.CFields.LimitsActive ||
            e.PropertyName == SolutionData.DBFile.CFields.DataQualityActive)
        {
          SolutionData.Solution.HandleChannelSelectDlg = Displays.RefreshSelectChannelDlg();
        }
      }

      // A new hardware configuration can change the linearization list offered.
      if (e.PropertyName == SolutionData.DBFile.CFields.HardwareConfiguration)
      {
        CheckeGateChannelFields(gridView1.GetDataSourceRowIndex(Rows[0]));
      }
    }

    /// <summary>
    /// Column info for a property-grid row, looked up by its index in SourceProperties, or null
    /// when the index is out of range.
    /// </summary>
    private SolutionData.DBFile.ColumnInfo VGridProps_GetColumnInfo(BaseRow Row)
    {
      if (SourceProperties == null)
      {
        return null;
      }
      if (Row.Index >= SourceProperties.Properties.Count)
      {
        return null;
      }
      return SourceProperties.Properties[Row.Index].UserTag as SolutionData.DBFile.ColumnInfo;
    }

    /// <summary>
    /// Editing requires a selection. Channel Name can be edited only with exactly one row selected;
    /// any other field only when every selected row's type has the field and the field isn't locked
    /// by the digital-limit rules. Rows without column info are left to the default behaviour.
    /// </summary>
    private void VGridProps_ShowingEditor(object sender, CancelEventArgs e)
    {
      SolutionData.DBFile.ColumnInfo ci = VGridProps_GetColumnInfo(vGridProps.FocusedRow);
      if (ci == null)
      {
        return;
      }

      bool Cancel = false; ;
      var Rows = gridView1.GetSelectedRows();
      if (Rows.Length == 0)
      {
        Cancel = true;
      }
      else if (SolutionData.DBFile.CFields.Name == ci.FieldName)
      {
        Cancel = (1 != Rows.Length);
      }
      else
      {

        for (int i = 0; !Cancel && (i < Rows.Length); ++i)
        {
          int iDataRow = gridView1.GetDataSourceRowIndex(Rows[i]);
          RowInfoCache rc = GetRowInfoCache(iDataRow);
          if (!rc.HasField(ci.FieldName) || rc.IsFieldReadOnly(ci.FieldName))
          {
            Cancel = true;
          }
        }
      }

      if (Cancel)
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Uses the placeholder variant of the editor when the selected rows differ, so that the
    /// placeholder value has a matching entry.
    /// </summary>
    private void VGridProps_CustomRecordCellEdit(object sender, DevExpress.XtraVerticalGrid.Events.GetCustomRowCellEditEventArgs e)
    {
      SolutionData.DBFile.ColumnInfo ci = VGridProps_GetColumnInfo(e.Row);
      if (ci == null)
      {
        return;
      }

      bool DifferentValues = false;
      object Value = null;
      if (GetVGridValue(ci.FieldName, out Value))
      {
        DifferentValues = (_DifferentValues == Value);
      }
      e.RepositoryItem = GetColumnEditor(ci.FieldName, DifferentValues);
    }

    /// <summary>
    /// Null values show blank. Fields in the set below are formatted with GetDisplayText for the
    /// focused grid row's channel type; other fields keep their default text.
    /// </summary>
    private void VGridProps_CustomColumnDisplayText(object sender, DevExpress.XtraVerticalGrid.Events.CustomRecordDisplayTextEventArgs e)
    {
      if (e.Value == null)
      {
        e.DisplayText = "";
        return;
      }
      if (_CustomColumnDisplayText.Contains(e.Properties.FieldName))
      {
        int Row = gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);
        int ct = GetRowChanType(Row);
        SolutionData.DBFile.ChannelInfo info = _Item.GetChannelInfo(ct);
        e.DisplayText = GetDisplayText(Row, e.Properties.FieldName, info, e.Value);
      }
    }

    // custom column display text event does not set formats????
    private static HashSet<string> _CustomColumnDisplayText = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
      SolutionData.DBFile.CFields.DecimalPoint,
      SolutionData.DBFile.CFields.LimitsActive,
      SolutionData.DBFile.CFields.DataQualityActive,
      SolutionData.DBFile.CFields.StatisticsAvailable,
      SolutionData.DBFile.CFields.HardwareConfiguration,
      SolutionData.DBFile.CFields.Linearization,
      SolutionData.DBFile.CFields.RangeSelection,
    };

    /// <summary>
    /// Moves the popup position one pixel inside the top-left corner of the first selected row's
    /// first-column cell, in screen coordinates, so that menu actions using GetPopupRow act on that
    /// row. Without cell info it resets to (-1, -1).
    /// </summary>
    private void UpdatePopupPositionFromSelection()
    {
      var vi = (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)gridView1.GetViewInfo();
      DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo ci = null;
      var aRows = gridView1.GetSelectedRows();
      int Row = -1;
      if (0 < aRows.Length)
      {
        Row = aRows[0];
      }

      ci = vi.GetGridCellInfo(Row, gridView1.Columns[0]);
      if (ci != null)
      {
        _PopupPosition.X = ci.Bounds.Left + 1;
        _PopupPosition.Y = ci.Bounds.Top + 1;
        var ret = gridControl1.PointToScreen(_PopupPosition);
        _PopupPosition.X = ret.X;
        _PopupPosition.Y = ret.Y;
      }
      else
      {
        _PopupPosition.X = -1;
        _PopupPosition.Y = -1;
      }
    }

    /// <summary>
    /// Rebuilds the property grid, moves the popup point, then refreshes menu states.
    /// EnableMenuItems comes last because it reads the new popup point.
    /// </summary>
    private void gridView1_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
    {
      UpdatePropertiesGrid();
      UpdatePopupPositionFromSelection();
      EnableMenuItems();
    }

    private void menuClearSorting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      gridView1.SortInfo.ClearSorting();
    }

    /// <summary>
    /// Puts back the widths recorded when the columns were built. _ColumnWidthsDefault holds one
    /// entry per column, in the same order.
    /// </summary>
    private void menuRestoreColumnWidths_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      for (int i = 0; i < gridView1.Columns.Count; ++i)
      {
        gridView1.Columns[i].Width = _ColumnWidthsDefault[i];
      }
      SaveColumnWidths();
    }

    /// <summary>
    /// Rejects an in-grid edit when the file returns error text for that field and the trimmed
    /// value. Null values pass.
    /// </summary>
    private void GridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
    {
      if (e.Value == null)
      {
        return;
      }

      var View = sender as GridView;
      GridColumn Col = View.FocusedColumn;
      int Row = View.GetDataSourceRowIndex(View.FocusedRowHandle);
      string FieldName = Col.FieldName;
      string strErr = _Item.IsFieldValueValid(Row, FieldName, e.Value.ToString().Trim());
      if (!string.IsNullOrEmpty(strErr))
      {
        e.ErrorText = strErr;
        e.Valid = false;
      }
    }

    /// <summary>
    /// Validates the trimmed value against every selected row, naming each failing channel when
    /// several are selected, and joins the errors with newlines. The field name is the focused
    /// row's caption, which UpdatePropertiesGrid sets to the field name through DisplayName.
    /// </summary>
    private void VGridProps_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
    {
      if (e.Value == null)
      {
        return;
      }

      var aRows = gridView1.GetSelectedRows();
      if (aRows.Length == 0)
      {
        return;
      }

      string strErrorText = "";
      string strTrimVal = e.Value.ToString();
      string FieldName = this.vGridProps.FocusedRow.GetRowProperties(0).Caption;
      foreach (int i in aRows)
      {
        int Row = gridView1.GetDataSourceRowIndex(i);
        string strErrTmp = _Item.IsFieldValueValid(Row, FieldName, e.Value.ToString().Trim());
        if (!string.IsNullOrEmpty(strErrTmp))
        {
          if (!string.IsNullOrEmpty(strErrorText))
          {
            strErrorText += "\n";
          }

          if ((aRows.Length > 1) && _Item.GetChannelName(Row, _sb))
          {
            strErrorText += _sb.ToString() + ": ";
          }

          strErrorText += strErrTmp;
        }
      }
      if (!string.IsNullOrEmpty(strErrorText))
      {
        e.ErrorText = strErrorText;
        e.Valid = false;
      }
    }

    /// <summary>
    /// Passes a changed cell, with its data row index, to ValidateLimitsFields.
    /// </summary>
    private void GridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      int iDataRow = ((GridView)sender).GetDataSourceRowIndex(e.RowHandle);
      ValidateLimitsFields(e.Column.FieldName, iDataRow, e.Value.ToString());
    }

    /// <summary>
    /// Called when user edits a field.
    /// Updates the limits groups if channels has limits active
    /// strFieldName: Field name that user changed
    /// iRow: Data row index
    /// strValue: New value for field that user changed
    /// </summary>
    private void ValidateLimitsFields(string strFieldName, int iRow, string strValue)
    {
      // Fields other than limits fields are ignored.
      if (!SolutionData.DBFile.IsLimitsField(strFieldName))
      {
        return;
      }

      StringBuilder sbChan = new StringBuilder(512);
      _Item.GetChannelName(iRow, sbChan);
      string chanName = sbChan.ToString();
      // A Limits Active value of exactly "1" adds the channel to limit groups with all its values;
      // any other text removes it.
      if (strFieldName == SolutionData.DBFile.CFields.LimitsActive)
      {
        SolutionData.DBFile.ChannelValues values = new SolutionData.DBFile.ChannelValues();

        _Item.GetChannelValues(iRow, values, sbChan, null);
        if (strValue == "1")
        {
          UpdateLimitGroups(true, chanName, values);
        }
        else
        {
          UpdateLimitGroups(false, chanName, null);
        }
        return;
      }

      // Any other limits field updates limit groups only when the row's Limits Active reads "1",
      // and then sends just the changed field.
      int ct = GetRowChanType(iRow);
      SolutionData.DBFile.ChannelInfo info = _Item.GetChannelInfo(ct);
      _Item.GetChannelValue(iRow, info.LimitsActiveField, sbChan);
      bool LimitsActive = SolutionData.DBFile.AreFieldsEqual(SolutionData.DBFile.CFields.LimitsActive, sbChan.ToString(), "1");
      if (LimitsActive)
      {
        SolutionData.DBFile.ChannelValues values = new SolutionData.DBFile.ChannelValues();
        values.Add(strFieldName, strValue);
        UpdateLimitGroups(true, chanName, values);
      }
    }

    /// <summary>
    /// Hides the customization item from the property grid's context menu.
    /// </summary>
    private void vGridProps_PopupMenuShowing(object sender, DevExpress.XtraVerticalGrid.Events.PopupMenuShowingEventArgs e)
    {
      foreach (DevExpress.Utils.Menu.DXMenuItem item in e.Menu.Items)
      {
        if (item.Tag != null && (DevExpress.XtraVerticalGrid.Localization.VGridStringId)(item.Tag) == DevExpress.XtraVerticalGrid.Localization.VGridStringId.MenuCustomization)
        {
          item.Visible = false;
          break;
        }
      }
    }

    #endregion DBFileEditor

    #region Component Designer generated code

    /// <summary>
    /// Container for the components created with this control; Dispose releases them.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.BarButtonItem btnInsert;
    private DevExpress.XtraBars.BarButtonItem btnAdd;
    private DevExpress.XtraBars.BarButtonItem btnEdit;
    private DevExpress.XtraBars.BarButtonItem btnDelete;
    private DevExpress.XtraBars.PopupMenu popupMenu1;
    private DevExpress.XtraBars.BarButtonItem btnUndo;
    private DevExpress.XtraBars.BarButtonItem btnRedo;
    private DevExpress.XtraBars.BarButtonItem btnDuplicate;
    private DevExpress.XtraBars.BarButtonItem btnDuplicateMany;
    private DevExpress.XtraBars.BarButtonItem btnCopyChannels;
    private DevExpress.XtraBars.BarButtonItem btnInsertCopiedChannels;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
    private DevExpress.XtraGrid.GridControl gridControl1;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private DevExpress.XtraVerticalGrid.VGridControl vGridProps;
    private DevExpress.XtraBars.BarButtonItem menuClearSorting;
    private DevExpress.XtraBars.BarButtonItem menuRestoreColumnWidths;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

    /// <summary>
    /// Disposes the designer container when disposing, then the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the channel grid sits in the first split panel and the property grid in the
    /// fixed second panel. It also sets menu items with the Delete, Ctrl+Z and Ctrl+Y shortcuts,
    /// multi-select without column moving or grouping, and the SelectionChanged and
    /// PopupMenuShowing handlers.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBFileEditor));
      this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
      this.gridControl1 = new DevExpress.XtraGrid.GridControl();
      this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.vGridProps = new DevExpress.XtraVerticalGrid.VGridControl();
      this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.btnInsert = new DevExpress.XtraBars.BarButtonItem();
      this.btnAdd = new DevExpress.XtraBars.BarButtonItem();
      this.btnEdit = new DevExpress.XtraBars.BarButtonItem();
      this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
      this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
      this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
      this.btnDuplicate = new DevExpress.XtraBars.BarButtonItem();
      this.btnDuplicateMany = new DevExpress.XtraBars.BarButtonItem();
      this.btnCopyChannels = new DevExpress.XtraBars.BarButtonItem();
      this.btnInsertCopiedChannels = new DevExpress.XtraBars.BarButtonItem();
      this.menuClearSorting = new DevExpress.XtraBars.BarButtonItem();
      this.menuRestoreColumnWidths = new DevExpress.XtraBars.BarButtonItem();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
      this.splitContainerControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.vGridProps)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainerControl1
      // 
      resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
      this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
      this.splitContainerControl1.Name = "splitContainerControl1";
      // 
      // splitContainerControl1.Panel1
      // 
      this.splitContainerControl1.Panel1.Controls.Add(this.gridControl1);
      resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
      // 
      // splitContainerControl1.Panel2
      // 
      this.splitContainerControl1.Panel2.Controls.Add(this.vGridProps);
      resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
      this.splitContainerControl1.SplitterPosition = 218;
      // 
      // gridControl1
      // 
      resources.ApplyResources(this.gridControl1, "gridControl1");
      this.gridControl1.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("gridControl1.EmbeddedNavigator.Margin")));
      this.gridControl1.MainView = this.gridView1;
      this.gridControl1.Name = "gridControl1";
      this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
      // 
      // gridView1
      // 
      this.gridView1.DetailHeight = 503;
      this.gridView1.FixedLineWidth = 3;
      this.gridView1.GridControl = this.gridControl1;
      this.gridView1.Name = "gridView1";
      this.gridView1.OptionsCustomization.AllowColumnMoving = false;
      this.gridView1.OptionsCustomization.AllowGroup = false;
      this.gridView1.OptionsCustomization.AllowMergedGrouping = DevExpress.Utils.DefaultBoolean.False;
      this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
      this.gridView1.OptionsMenu.EnableColumnMenu = false;
      this.gridView1.OptionsSelection.MultiSelect = true;
      this.gridView1.OptionsView.ColumnAutoWidth = false;
      this.gridView1.OptionsView.ShowGroupPanel = false;
      this.gridView1.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridView1_SelectionChanged);
      // 
      // vGridProps
      // 
      resources.ApplyResources(this.vGridProps, "vGridProps");
      this.vGridProps.MenuManager = this.barManager1;
      this.vGridProps.Name = "vGridProps";
      this.vGridProps.OptionsFilter.AllowFilter = false;
      this.vGridProps.OptionsView.FixedLineWidth = 3;
      this.vGridProps.OptionsView.MinRowAutoHeight = 14;
      this.vGridProps.PopupMenuShowing += new DevExpress.XtraVerticalGrid.Events.PopupMenuShowingEventHandler(this.vGridProps_PopupMenuShowing);
      // 
      // barManager1
      // 
      this.barManager1.DockControls.Add(this.barDockControlTop);
      this.barManager1.DockControls.Add(this.barDockControlBottom);
      this.barManager1.DockControls.Add(this.barDockControlLeft);
      this.barManager1.DockControls.Add(this.barDockControlRight);
      this.barManager1.Form = this;
      this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnInsert,
            this.btnAdd,
            this.btnEdit,
            this.btnDelete,
            this.btnUndo,
            this.btnRedo,
            this.btnDuplicate,
            this.btnDuplicateMany,
            this.btnCopyChannels,
            this.btnInsertCopiedChannels,
            this.menuClearSorting,
            this.menuRestoreColumnWidths});
      this.barManager1.MaxItemId = 13;
      this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
      // 
      // barDockControlTop
      // 
      this.barDockControlTop.CausesValidation = false;
      resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
      this.barDockControlTop.Manager = this.barManager1;
      // 
      // barDockControlBottom
      // 
      this.barDockControlBottom.CausesValidation = false;
      resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
      this.barDockControlBottom.Manager = this.barManager1;
      // 
      // barDockControlLeft
      // 
      this.barDockControlLeft.CausesValidation = false;
      resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
      this.barDockControlLeft.Manager = this.barManager1;
      // 
      // barDockControlRight
      // 
      this.barDockControlRight.CausesValidation = false;
      resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
      this.barDockControlRight.Manager = this.barManager1;
      // 
      // btnInsert
      // 
      resources.ApplyResources(this.btnInsert, "btnInsert");
      this.btnInsert.Id = 0;
      this.btnInsert.Name = "btnInsert";
      // 
      // btnAdd
      // 
      resources.ApplyResources(this.btnAdd, "btnAdd");
      this.btnAdd.Id = 1;
      this.btnAdd.Name = "btnAdd";
      // 
      // btnEdit
      // 
      resources.ApplyResources(this.btnEdit, "btnEdit");
      this.btnEdit.Id = 2;
      this.btnEdit.Name = "btnEdit";
      // 
      // btnDelete
      // 
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.btnDelete.Id = 3;
      this.btnDelete.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
      this.btnDelete.Name = "btnDelete";
      // 
      // btnUndo
      // 
      resources.ApplyResources(this.btnUndo, "btnUndo");
      this.btnUndo.Id = 4;
      this.btnUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
      this.btnUndo.Name = "btnUndo";
      // 
      // btnRedo
      // 
      resources.ApplyResources(this.btnRedo, "btnRedo");
      this.btnRedo.Id = 5;
      this.btnRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
      this.btnRedo.Name = "btnRedo";
      // 
      // btnDuplicate
      // 
      resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
      this.btnDuplicate.Id = 6;
      this.btnDuplicate.Name = "btnDuplicate";
      // 
      // btnDuplicateMany
      // 
      resources.ApplyResources(this.btnDuplicateMany, "btnDuplicateMany");
      this.btnDuplicateMany.Id = 7;
      this.btnDuplicateMany.Name = "btnDuplicateMany";
      // 
      // btnCopyChannels
      // 
      resources.ApplyResources(this.btnCopyChannels, "btnCopyChannels");
      this.btnCopyChannels.Id = 8;
      this.btnCopyChannels.Name = "btnCopyChannels";
      // 
      // btnInsertCopiedChannels
      // 
      resources.ApplyResources(this.btnInsertCopiedChannels, "btnInsertCopiedChannels");
      this.btnInsertCopiedChannels.Id = 9;
      this.btnInsertCopiedChannels.Name = "btnInsertCopiedChannels";
      // 
      // menuClearSorting
      // 
      resources.ApplyResources(this.menuClearSorting, "menuClearSorting");
      this.menuClearSorting.Id = 10;
      this.menuClearSorting.Name = "menuClearSorting";
      this.menuClearSorting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuClearSorting_ItemClick);
      // 
      // menuRestoreColumnWidths
      // 
      resources.ApplyResources(this.menuRestoreColumnWidths, "menuRestoreColumnWidths");
      this.menuRestoreColumnWidths.Id = 12;
      this.menuRestoreColumnWidths.Name = "menuRestoreColumnWidths";
      this.menuRestoreColumnWidths.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRestoreColumnWidths_ItemClick);
      // 
      // repositoryItemTextEdit1
      // 
      resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
      this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
      // 
      // popupMenu1
      // 
      this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnInsert),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDuplicate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDuplicateMany),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCopyChannels),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnInsertCopiedChannels),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuClearSorting),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRestoreColumnWidths),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo)});
      this.popupMenu1.Manager = this.barManager1;
      this.popupMenu1.Name = "popupMenu1";
      // 
      // DBFileEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainerControl1);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Name = "DBFileEditor";
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
      this.splitContainerControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.vGridProps)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}

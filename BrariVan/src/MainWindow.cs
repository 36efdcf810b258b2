/*
 * Shows the signals of the loaded CAN configuration in a grid with a property grid beside it, and
 * turns user edits into parameter writes. ReadBinFile reads a Tx and an Rx CANdbCfg, and
 * UpdateGridItem adds one row per signal and direction; hidden key columns let the Get...Info
 * methods find the configuration object behind a row again. Manual, Switch, Operation and property
 * edits go through SetCANdbParam to the commander. A UI timer polls CANMonitor for live values,
 * and a receive callback maps externally changed parameters back onto rows. Direct DataRow cell
 * access goes through GetCellValue and SetCellValue under one static lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using NordaTec.TcNgi.Components.CANdbCfgBinFileAccessor;
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using NordaTec.TcNgi.Components.DbcFileAccessor;
using NordaTec.TcNgi.Components.Utility;
using NordaTec.Components.ARXMLAccessor;
using NordaTec.TcNgi.Components.CANMonitor;
using NordaTec.TcNgi.Components.ModelAccessor;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BrariVan.Properties;
using DevExpress.Data.Extensions;



namespace BrariVan
{
    /// <summary>
    /// When the user closes the form it is only hidden; monitoring is stopped and the window state
    /// saved only through Terminate.
    /// </summary>
    public class MainWindow : Form
    {
        #region column index

        /// <summary>
        /// Each index is used both as a DataRow column ordinal of the GridItem table and as an
        /// index into view.Columns, so the numbering must match that table's column order;
        /// COLUMN_DEVICE to COLUMN_PDU_KEY run from 0 to 27 with no gaps.
        /// </summary>
        internal const int COLUMN_DEVICE = 0;
        internal const int COLUMN_CH = 1;
        internal const int COLUMN_DIRECTION = 2;
        internal const int COLUMN_CANDB_FILE = 3;
        internal const int COLUMN_MESSAGE_ID = 4;
        internal const int COLUMN_MESSAGE_LABEL = 5;
        internal const int COLUMN_SIGNAL_LABEL = 6;
        internal const int COLUMN_SIGNAL = 7;       //変更不可。
        internal const int COLUMN_SIGNAL_VALUE = 8;
        internal const int COLUMN_MANUAL = 9;       //編集可。ダイレクトマニュアル入力。
        internal const int COLUMN_MANUAL_VALUE = 10;
        internal const int COLUMN_SWITCH = 11;
        internal const int COLUMN_SWITCH_INDEX = 12;
        internal const int COLUMN_VALTABLE_INDEX = 13;
        internal const int COLUMN_OPERATION = 14;
        internal const int COLUMN_OPERATION_INDEX = 15;
        internal const int COLUMN_LOGICAL_ID = 16;
        internal const int COLUMN_CH_IDX = 17;
        internal const int COLUMN_SIG_KEY = 18;
        internal const int  COLUMN_BASE_NUMBER = 19;
        internal const int COLUMN_ZERO_PADDING = 20;
        internal const int  COLUMN_ZERO_PADDING_DIGITS = 21;
        internal const int COLUMN_DECIMAL_DIGITS = 22;
        internal const int COLUMN_SIG_VALUE_TYPE = 23;
		
        /// <summary>
        /// Shown immediately to the right of the Signal column, because InitGrid sets its
        /// VisibleIndex to the signal column's plus one.
        /// </summary>
        internal const int COLUMN_UNIT = 24;

        /// <summary>
        /// The three ARXML key cells are set to null on CANdb rows and hold the CAN, frame and PDU
        /// keys on ARXML rows; which kind a row is comes from the runtime type of its SIG_KEY cell,
        /// not from these.
        /// </summary>
        internal const int COLUMN_CAN_KEY = 25;
        internal const int COLUMN_FRAME_KEY = 26;
        internal const int COLUMN_PDU_KEY = 27;
        #endregion

        #region enum value

        /// <summary>
        /// Compared with the integer GetControlType parses from CDPID_ControlType; in display-only
        /// mode the editable columns are hidden and the Reset parameter and attribute writes are
        /// skipped.
        /// </summary>
        private const int CONTROL_TYPE_DISPLAY = 0;         /*! Display */
        private const int CONTROL_TYPE_DISPLAY_AND_SET = 1; /*! Display and Set */

        #endregion

        #region 定数
        /// <summary>
        ///  GridViwe Message/Pdu Name 列名
        /// </summary>
        private const string COLUMN_TITLE_MESSAGE_LABEL = "Message/Pdu Name";

        /// <summary>
        /// 演算使用 不使用
        /// </summary>
        private const int USER_DEF_CALC_DISABLE = 0;

        /// <summary>
        /// 演算使用 使用
        /// </summary>
        private const int USER_DEF_CALC_ENABLE = 1;

        /// <summary>
        /// スイッチリスト要素
        /// </summary>
        private const string VALUE_LIST_SWITCH = "SwitchList";
        /// <summary>
        /// 演算リスト要素
        /// </summary>
        private const string VALUE_LIST_OPERATION = "OperationList";
        /// <summary>
        /// 演算操作 ダイレクト
        /// </summary>
        private const string OPERATION_DIRECT = "Direct";
        /// <summary>
        /// 演算操作 オフセット
        /// </summary>
        private const string OPERATION_OFFSET = "Offset";
        /// <summary>
        /// 演算操作 倍率
        /// </summary>
        private const string OPERATION_MAGNIFICATION = "Magnification";

        /// <summary>
        /// 属性［DLC］
        /// </summary>
        private const string ATTRIBUTE_DLC = "DLC";
        /// <summary>
        /// 属性［送信］
        /// </summary>
        private const string ATTRIBUTE_TX_ENABLE = "TxEnable";
        /// <summary>
        /// 属性［周期］
        /// </summary>
        private const string ATTRIBUTE_CYCLE_TIME = "CycleTime";
        /// <summary>
        /// 属性［演算使用］
        /// </summary>
        private const string ATTRIBUTE_MSG_UD_CALC_EN = "MsgUserDefCalcEnable";
        /// <summary>
        /// 属性［演算使用］
        /// </summary>
        private const string ATTRIBUTE_SIG_UD_CALC_EN = "SigUserDefCalcEnable";
        /// <summary>
        /// 信号の値表示設定 基数
        /// </summary>
        private const string ATTRIBUTE_BASE_NUMBER = "BaseNumber";
        /// <summary>
        /// 信号の値表示設定 ゼロ埋め
        /// </summary>
        private const string ATTRIBUTE_ZERO_PADDING = "ZeroPadding";
        /// <summary>
        /// 信号の値表示設定 ゼロ埋め設定桁数
        /// </summary>
        private const string ATTRIBUTE_ZP_DIGITS = "ZeroPaddingDigits";
        /// <summary>
        /// 信号の値表示設定 小数点以下表示解像度
        /// </summary>
        private const string ATTRIBUTE_DEC_DIGITS = "DecimalDigits";

        #endregion


        #region member

        /// <summary>
        /// Typed dataset whose GridItem table is the grid's data source; m_gridItem is that same
        /// table, kept for direct row access by data-source index.
        /// </summary>
        private CANDBDataSet m_candbPanelDataSet;
        private CANDBDataSet.GridItemDataTable m_gridItem;
        /// <summary>
        /// Static, so one lock is shared by every MainWindow instance; it guards row creation, row
        /// adds, clearing and each single cell access, not whole sequences of them.
        /// </summary>
        private static readonly object dataTableLock = new object();

        /// <summary>
        /// Live Tx configuration: attribute edits change its message, frame and PDU objects
        /// directly, and receive events are searched against it.
        /// </summary>
        private CANdbCfg m_txcandbcfg;
        /// <summary>
        /// Rx configuration read together with the Tx one; used to build Rx rows and to resolve
        /// lookups for Rx rows.
        /// </summary>
        private CANdbCfg m_rxcandbcfg;
        /// <summary>
        /// Deep snapshot of m_txcandbcfg taken right after each file read; Reset compares against
        /// it and then replaces m_txcandbcfg with a fresh clone of it.
        /// </summary>
        private CANdbCfg m_txcandbcfgForReset;
        private CANMonitor m_canMonitor;
        private System.Windows.Forms.Timer monitorTimer;
        /// <summary>
        /// Value returned by CANdbCfgBinFileReader.Read, passed to the SearchCANdbObject and
        /// SearchArxmlObject calls for receive events.
        /// </summary>
        private int version;

        private CANDBCommander commander;
        /// <summary>
        /// Sends every parameter write; its Enable flag takes the CDPID_SetParamEnable value during
        /// Reset and is set back to true afterwards.
        /// </summary>
        private SetCANdbParam candbParam;
        /// <summary>
        /// Index of the last CANdb entry accepted by the combo box, -1 until the first change;
        /// ChangeCANDB restores the selection to it when loading fails.
        /// </summary>
        private int currentCANdbIndex = -1;
        /// <summary>
        /// Guard for the combo box: while false, the SelectedIndexChanged handler and ChangeCANDB
        /// return at once, so programmatic selection changes do not load anything.
        /// </summary>
        private bool ftpEnable = false;
        /// <summary>
        /// Set by MainWindow_Shown around its Size assignment so the splitter move that resizing
        /// causes is not saved as the splitter distance.
        /// </summary>
        private bool splitflg = false;
        /// <summary>
        /// Set by UpdateSignalSetEnable from the execution mode; GetMonitorData polls only while it
        /// is true.
        /// </summary>
        private bool m_monitorEnable = false;  // true:モニタリング可能 false:モニタリング不可

        #endregion

        #region controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.ComboBox cboCANDBList;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button closeButton;

        #endregion

        #region 初期化

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainWindow(CANDBCommander candbCommander)
        {
            InitializeComponent();

            // The order matters: commander must be set before InitGrid and the Update... calls,
            // which read labels, captions and modes from it, and InitDataTable must create
            // m_gridItem before InitGrid binds it.
            commander = candbCommander; //参照を保持

            candbParam = new SetCANdbParam(); //設定クラスの初期化

            // Forces the window handle into existence now, so InvokeRequired and BeginInvoke in
            // the timer and receive paths work before the form is first shown.
            CreateHandle();

            // No rows are loaded here; the grid stays empty until ChangeCANDB calls ReadBinFile
            // after a CANDB entry is selected.
            InitDataTable();
            InitGrid();
            UpdateSignalSetEnable();
            UpdateColumnTitle();
            UpdateControlType();

            // True only when an address was configured, the callback registered and the version
            // check passed; the result is handed to the commander.
            commander.CANMessageMonitorEnable = InitMonitor();

            //位置、サイズ、スプリッターの位置
            Location = Settings.Default.CANMonitorLocation;
            // These values from the settings file come first; MainWindow_Shown later overwrites
            // location, size, state and splitter from the commander properties.
            Size = Settings.Default.CANMonitorClientSize;
            splitContainerMain.SplitterDistance = Settings.Default.CANMonitorSplitterDistance;
        }

        /// <summary>
        /// 動作モードが変更された場合
        /// </summary>
        internal void UpdateMdlExeMode()
        {
            GridView gv = gridControl1.MainView as GridView;
            // Re-applies editability for the new mode, then rebuilds the property grid only for a
            // Tx row, because only Tx rows get a mode-dependent attribute editor; with no
            // selection view row 0 is used.
            UpdateSignalSetEnable();
            if (gv.DataRowCount < 1)
            {
                return;
            }

            int[] selectIndexes = gv.GetSelectedRows();
            int rowIdx = selectIndexes.Length > 0 ? selectIndexes[0] : 0;
            // Converts the view handle to an index into m_gridItem.Rows; a negative result, such
            // as for a group row, leaves the property grid as it is.
            int rowCnt = gv.ViewRowHandleToDataSourceIndex(rowIdx);
            if (rowCnt >= 0)
            {
                DataRow row = m_gridItem.Rows[rowCnt];
                if ((string)GetCellValue(row, COLUMN_DIRECTION) == "Tx")
                {
                    UpdateTxPropertyGrid(row);
                }
            }
        }
        #endregion

        #region 終了処理
        /// <summary>
        /// 終了処理
        /// 
        /// </summary>
        internal void Terminate()
        {
            // Stops the timer and releases the receive callback before saving anything.
            ExitMonitor();

            // Location and size are saved only in the Normal state, so the stored bounds are never
            // the maximized or minimized ones; the state itself is always saved.
            if (WindowState == FormWindowState.Normal)
            {
                //Xした時
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowLocation, Location);
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowSize, Size);
            }
            commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowState, WindowState);
        }
        #endregion

        #region イベント処理

        private void MainWindow_LocationChanged(object sender, EventArgs e)
        {
            // Returns while commander is still null, which is the case until the constructor
            // assigns it.
            if (commander == null)
            {
                return;
            }

            // Each move is mirrored into the commander at once, so the last normal-state location
            // is kept even if Terminate is not reached.
            if (WindowState == FormWindowState.Normal)
            {
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowLocation, Location);
            }
            commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowState, WindowState);
        }

        private void MainWindow_SizeChanged(object sender, EventArgs e)
        {
            if (commander == null)
            {
                return;
            }

            if (WindowState == FormWindowState.Normal)
            {
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowSize, Size);
            }
            commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowState, WindowState);
        }

        private void splitContainerMain_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (commander == null)
            {
                return;
            }

            // SPLITTER位置保持
            if (splitflg == false)
            {
                // The splitter distance is stored as a string; MainWindow_Shown parses it back
                // with int.Parse and treats an empty string as no saved value.
                if (WindowState == FormWindowState.Normal)
                {
                    commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SplitterDistance, splitContainerMain.SplitterDistance.ToString());
                }
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowState, WindowState);
            }
        }

        private void MainWindow_Shown(object sender, EventArgs e)
        {
            // Restores the window from the commander properties that the move, resize and splitter
            // handlers keep current; these casts require the properties to hold a Point, a Size
            // and a FormWindowState.
            Point point = (Point)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowLocation);
            Left = point.X;
            Top = point.Y;

            // SPLITTER位置保持
            splitflg = true;
            Size = (Size)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowSize);
            splitflg = false;
            WindowState = (FormWindowState)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MainWindowState);
            // The splitter is restored only when a value was saved; a non-numeric string would
            // make int.Parse throw.
            if (commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SplitterDistance).ToString() != "")
            {
                splitContainerMain.SplitterDistance = int.Parse(commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SplitterDistance).ToString());
            }
            Activate();
        }

        /// <summary>
        /// CANモニタリングフォームがクローズされた場合
        ///
        /// FormClosingイベントの発生時かつ閉じる理由がユーザーの操作だった場合、キャンセルして非表示にする
        /// fromClosedの場合はgridViewのDisposeすると三回目の起動時にUIがフリーズしてしまうためDisposeしない
        /// </summary>
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user is cancelled and turned into hiding; closes for
            // other reasons go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                WrapClose();
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            WrapClose();
        }

        private void WrapClose()
        {
            // Shared by the Close button and a user close: drops the grid's customization form,
            // hides the window and, in the Normal state only, saves bounds and splitter to the
            // application settings that the constructor reads back.
            if (gridView1 != null)
            {
                gridView1.DestroyCustomization();
            }
            Hide();
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.CANMonitorLocation = Location;
                Settings.Default.CANMonitorClientSize = Size;
                Settings.Default.CANMonitorSplitterDistance = splitContainerMain.SplitterDistance;
                Settings.Default.Save();                
            }
        }
        /// <summary>
        /// Resetボタンが押された場合
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// フォーカス行が変わった時
        /// </summary>
        private void gridView1_FocusedRowObjectChanged(object sender, FocusedRowObjectChangedEventArgs e)
        {
            GridView view = sender as GridView;
            // Uses the first selected row; with no selection -1 is passed, which makes
            // UpdatePropertyGrid clear the property grid when the table has rows.
            int[] selectIndexes = view.GetSelectedRows();
            int rowIdx = -1;
            if (selectIndexes.Length > 0)
            {
                rowIdx = selectIndexes[0];
            }
            int viewListIndex = -1;
            // viewのindexをデータソースのindexに変換
            if (rowIdx > -1)
            {
                // View handles follow sorting, filtering and grouping while m_gridItem.Rows stays
                // in load order, so the handle must be mapped before indexing rows.
                viewListIndex = view.ViewRowHandleToDataSourceIndex(rowIdx);
            }
            else
            {
                viewListIndex = rowIdx;
            }
            UpdatePropertyGrid(viewListIndex);
        }
        /// <summary>
        /// セルが編集される時
        ///
        /// Rx行の編集を拒否する。
        /// </summary>
        private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            GridView view = sender as GridView;      
            int[] selectIndexes = view.GetSelectedRows();
            int rowIdx = -1;
            if (selectIndexes.Length > 0)
            {
                rowIdx = selectIndexes[0];
            }
            // The Direction is read from the first selected row; with no selection the editor is
            // allowed.
            if (rowIdx < 0)
            {
                return;
            }
            // Direction取得
            if (view.GetRowCellValue(rowIdx, view.Columns[COLUMN_DIRECTION]).ToString() == "Rx")
            {
                // Rx rows show received values only, so any editor on them is refused.
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// 入力値の検証
        /// </summary>
        private void gridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            try
            {
                GridView view = sender as GridView;

                GridColumn column = view.FocusedColumn; //選択列取得

                int[] selectIndexes = view.GetSelectedRows();
                int rowIdx = -1;
                if (selectIndexes.Length > 0)
                {
                    rowIdx = selectIndexes[0];
                }
                DataRow dataRow = null;

                if (rowIdx < 0)
                {
                    return;
                }
                // Only Manual edits are handled here; Switch and Operation changes go through
                // gridView1_CellValueChanging.
                if (column.ColumnHandle == COLUMN_MANUAL) //ダイレクトマニュアル入力
                {
                    // In decimal base a non-numeric entry is rejected with an error text;
                    // hexadecimal input is checked by UpdateNumString below.
                    if (view.GetRowCellValue(rowIdx, view.Columns[COLUMN_BASE_NUMBER]).ToString().Equals(BaseNumberType.Decimal.ToString()))
                    {
                        double decValue = 0;
                        if (!double.TryParse(e.Value.ToString(), out decValue))
                        {
                            e.Valid = false;
                            e.ErrorText = "The cell arrows numeric value only.";
                            return;
                        }
                    }
                    int rowIdxReal = view.ViewRowHandleToDataSourceIndex(rowIdx);
                    // Parses the text by the row's base and value type and stores the number as
                    // plain decimal text in MANUAL_VALUE; if parsing fails nothing is sent.
                    if (UpdateNumString(e.Value.ToString(), rowIdxReal, COLUMN_MANUAL_VALUE) == false)
                    {
                        return;
                    }
                    dataRow = m_gridItem.Rows[rowIdxReal];

                    // 信号値取得
                    double value = GetManualValue(dataRow);
                    // The value sent is the one just stored, read back as a double; for
                    // hexadecimal 'FF' on an unsigned signal it is 255. The current switch index
                    // is sent with it.
                    int switchIndex = (int)GetCellValue(dataRow, COLUMN_SWITCH_INDEX);

                    // 動作モードに応じて、set処理分岐
                    if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
                    {
                        // CANdb and ARXML rows reach their signal object through different key
                        // chains, but both are cast to ParamOffset to get the offset that
                        // addresses the parameter.
                        candbParam.SetManual(commander, ((ParamOffset)GetSigInfoCANdb(dataRow)).PrmOffset, value, switchIndex);
                    }
                    else
                    {
                        candbParam.SetManual(commander, ((ParamOffset)GetSigInfoArxml(dataRow)).PrmOffset, value, switchIndex);
                    }

                    //ManualにBaseNumber変換された値を記録
                    string manualStr = GetFormattedString(dataRow, value);
                    // The Manual cell is rewritten from the numeric value through
                    // GetFormattedString, so the shown text follows the row's base, padding and
                    // digit settings rather than the typed text.
                    SetCellValue(dataRow, COLUMN_MANUAL, manualStr);

                    //プロパティ更新
                    ((BindingSource)view.GridControl.DataSource).EndEdit();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a lookup returning null, is reported to the commander's
                // error log instead of propagating into the grid.
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, String.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        /// <summary>
        /// 値が変更された時
        ///
        /// プロパティのプロパティグリッドへの反映
        /// </summary>
         private void gridView1_CellValueChanging(object sender, CellValueChangedEventArgs e)
         {
             try
             {
                 GridView view = sender as GridView;

                 GridColumn column = view.FocusedColumn; //選択列取得
                 // Manual is skipped here because gridView1_ValidatingEditor parses and sends it.
                 if (column.ColumnHandle == COLUMN_MANUAL) //ダイレクトマニュアル入力、ValidatingEditorにて更新
                 {
                     return;
                 }
                 int[] selectIndexes = view.GetSelectedRows();
                 int rowIdx = -1;
                 if (selectIndexes.Length > 0)
                 {
                     rowIdx = selectIndexes[0];
                 }

                 if (rowIdx < 0)
                 {
                     return;
                 }

                 DataRow dataRow = null;
                 int rowIdxReal = view.ViewRowHandleToDataSourceIndex(rowIdx);
                 dataRow = m_gridItem.Rows[rowIdxReal];

                 if (column.ColumnHandle == COLUMN_SWITCH) //スイッチ信号選択
                 {
                     // The switch index is the position of the chosen text in the lookup list
                     // built in InitGrid: 0 to 3 for the four commander labels and 4 for
                     // 'Operation'; text not in the list gives -1.
                     int switchIndex = ((List<string>)((RepositoryItemLookUpEditBase)column.ColumnEdit).DataSource).IndexOf(e.Value.ToString());
                     int operationIndex = (int)GetCellValue(dataRow, COLUMN_OPERATION_INDEX);

                     SetCellValue(dataRow, COLUMN_SWITCH_INDEX, switchIndex);

                     // An index of 5 or more also records a value-table index, e.g. 7 stores 2;
                     // UpdateCANSigParamDisplay uses the same offset of 5 when mapping back.
                     if (switchIndex >= 5) //演算テーブル直接使用
                     {
                         SetCellValue(dataRow, COLUMN_VALTABLE_INDEX, switchIndex - 5);
                     }

                     // 動作モードに応じて、set処理分岐
                     if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
                     {
                         // Sends the current manual value and operation index along with the new
                         // switch index.
                         candbParam.SetSwitch(commander, ((ParamOffset)GetSigInfoCANdb(dataRow)).PrmOffset, GetManualValue(dataRow), switchIndex, operationIndex);
                     }
                     else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
                     {
                         candbParam.SetSwitch(commander, ((ParamOffset)GetSigInfoArxml(dataRow)).PrmOffset, GetManualValue(dataRow), switchIndex, operationIndex);
                     }
                 }
                 else if (column.ColumnHandle == COLUMN_OPERATION) //演算選択
                 {
                     // The operation index follows the list order Direct=0, Offset=1,
                     // Magnification=2.
                     int operationIndex = ((List<string>)((RepositoryItemLookUpEditBase)column.ColumnEdit).DataSource).IndexOf(e.Value.ToString());

                     SetCellValue(dataRow, COLUMN_OPERATION_INDEX, operationIndex);

                     // 動作モードに応じて、set処理分岐
                     if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
                     {
                         candbParam.SetOperation(commander, ((ParamOffset)GetSigInfoCANdb(dataRow)).PrmOffset, operationIndex);
                     }
                     else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
                     {
                         candbParam.SetOperation(commander, ((ParamOffset)GetSigInfoArxml(dataRow)).PrmOffset, operationIndex);
                     }
                 }
             }
             catch (Exception ex)
             {
                 if (commander != null)
                 {
                     commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, String.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                 }
             }
         }

        /// <summary>
        /// データグリットでキー入力があった時の処理
        /// [Enter] 押下でレコード内移動
        /// </summary>
        private void gridView1_KeyDown(object sender, KeyEventArgs e)
        {
            GridView view = sender as GridView;
            try
            {
                // Enter on any row but the last visible one moves focus on with MoveNext; on the
                // last visible row it closes the editor and commits the row. A HideException
                // raised by the grid meanwhile is swallowed.
                if (e.KeyCode == Keys.Return)
                {
                    if (!view.IsLastVisibleRow) // 行内右に動かす
                    {
                        view.MoveNext();
                    }
                    else // 一番右の列なら、行方向で下段へ移動
                    {
                        view.CloseEditor();
                        view.UpdateCurrentRow();
                        return;
                    }
                }
            }
            catch (DevExpress.Utils.HideException) { }
        }

        /// <summary>
        /// カラムヘッダエリアへの通知
        /// データビューのグループ化が終了したときのイベント
        /// </summary>
        private void gridView1_EndGrouping(object sender, EventArgs e)
        {
            GridView view = sender as GridView;
            // Net effect: the group panel is visible exactly while at least one column is grouped.
            if (!view.OptionsView.ShowGroupPanel)
            {
                view.OptionsView.ShowGroupPanel = true;
            }
            if (view.GroupCount < 1)
            {
                view.OptionsView.ShowGroupPanel = false;
            }
        }
        #endregion

        #region コントロールイベント

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            int[] selectIndexes = gridView1.GetSelectedRows();
            // Takes the first selected row, or view row 0 when nothing is selected, and maps it to
            // the data-source row whose attributes are updated.
            int rowIdx = selectIndexes.Length > 0 ? selectIndexes[0] : 0;

            int rowIdxReal = gridView1.ViewRowHandleToDataSourceIndex(rowIdx);
            DataRow dataRow = m_gridItem.Rows[rowIdxReal];

            string name = e.ChangedItem.PropertyDescriptor.Name;
            // The property's name selects the attribute handler; the old value is passed so an
            // out-of-range entry can be put back.
            UpdateAttributeInfo(dataRow, name, e.ChangedItem.Value, e.OldValue);
        }
        #endregion

        #region 項目設定

        /// <summary>
        /// グリットでの指定のカラムのソートを解除
        /// </summary>
        /// <param name="column"></param>
        private void UnSortColumn(GridColumn column)
        {
            try
            {
                // The column argument is not used: all sorting is cleared between BeginSort and
                // EndSort, so the grid re-sorts once.
                gridView1.BeginSort();

                // 表題を指定しても解除されなかったので、全部解除する
                gridView1.ClearSorting();
                gridView1.EndSort();
            }
            catch (Exception ex)
            {
                if (commander != null)
                {
                    commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, String.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                }
            }
        }

        private void UpdateControlType()
        {
            GridView view = gridControl1.MainView as GridView;
            // Only display-only mode hides the three editable columns; in any other mode their
            // visibility is left as it is.
            if (GetControlType() == CONTROL_TYPE_DISPLAY)
            {
                view.Columns[COLUMN_MANUAL].Visible = false;
                view.Columns[COLUMN_SWITCH].Visible = false;
                view.Columns[COLUMN_OPERATION].Visible = false;
            }
        }

        /// <summary>
        /// グリッドタイトル情報の更新
        /// </summary>
        private void UpdateColumnTitle()
        {
            GridView view = gridControl1.MainView as GridView;

            // The message label caption is fixed; the other four captions are read from commander
            // properties and cast to string.
            view.Columns[COLUMN_MESSAGE_LABEL].Caption = COLUMN_TITLE_MESSAGE_LABEL;
            view.Columns[COLUMN_SIGNAL_LABEL].Caption = (string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SignalTitleLabel);
            view.Columns[COLUMN_SIGNAL].Caption = (string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SignalValueTitle);
            view.Columns[COLUMN_MANUAL].Caption = (string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_ManualTitle);
            view.Columns[COLUMN_SWITCH].Caption = (string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SwitchTitle);
        }
        /// <summary>
        /// ダイレクトマニュアル入力欄文字列設定
        ///
        /// 基数情報を参考にしながら、文字列を変換し、内部の値, 表示値を変更する/// </summary>
        private bool UpdateNumString(string newValue, int rowIdx, int columnIdx)
        {
            double utilVal = 0;

            // Reads the row's base and, for hexadecimal, its value type to choose the parser; the
            // cells must hold names of BaseNumberType and SigValueType values, or Enum.Parse
            // throws.
            DataRow dataRow = m_gridItem.Rows[rowIdx];
            string baseStr = (string)GetCellValue(dataRow, COLUMN_BASE_NUMBER);
            BaseNumberType baseNumber = (BaseNumberType)Enum.Parse(typeof(BaseNumberType), baseStr);

            if (baseNumber == BaseNumberType.Decimal)
            {
                if (!double.TryParse(newValue, out utilVal))
                {
                    return false;
                }
            }
            else if (baseNumber == BaseNumberType.Hexadecimal)
            {
                // uintかもしれないから、差分を考慮する。
                string signalValueTypeStr = (string)GetCellValue(dataRow, COLUMN_SIG_VALUE_TYPE);
                SigValueType valueType = (SigValueType)Enum.Parse(typeof(SigValueType), signalValueTypeStr);

                if (valueType == SigValueType.Unsigned)
                {
                    uint utilUnsignedVal = 0;
                    // Unsigned hexadecimal is parsed into uint, so 'FFFFFFFF' gives 4294967295; a
                    // '0x' prefix is not accepted with HexNumber.
                    if (!uint.TryParse(newValue, System.Globalization.NumberStyles.HexNumber, null, out utilUnsignedVal))
                    {
                        return false;
                    }
                    utilVal = utilUnsignedVal;
                }
                else
                {
                    int utilIntVal = 0;
                    // Signed hexadecimal is read as a 32-bit two's complement pattern, so
                    // 'FFFFFFFF' gives -1 and '7F' gives 127.
                    if (!int.TryParse(newValue, System.Globalization.NumberStyles.HexNumber, null, out utilIntVal))
                    {
                        return false;
                    }
                    utilVal = utilIntVal;
                }
            }

            // A base other than Decimal or Hexadecimal leaves utilVal at 0 and still stores '0'
            // and returns true. The text written is double.ToString, which GetManualValue parses
            // back with double.Parse.
            SetCellValue(dataRow, columnIdx, utilVal.ToString());
            return true;
        }

        /// <summary>
        /// 信号値の文字列形式取得
        /// </summary>
        private string GetFormattedSignalValue(DataRow dataRow, double value)
        {
            // Gives the same result as GetFormattedString; UpdateMonitorData uses it for received
            // values.
            ViewSettingInfo viewSettingInfo = CreateViewSetting(dataRow);
            SigValueType valueType = (SigValueType)Enum.Parse(typeof(SigValueType), (string)GetCellValue(dataRow, COLUMN_SIG_VALUE_TYPE));
            return NumFormat.NumToString(value, viewSettingInfo, valueType);
        }
        #endregion


        #region データ設定

        /// <summary>
        /// binファイルの読み込み
        /// </summary>
        private void ReadBinFile()
        {
            // The temp path may come quoted, so quotes are stripped before the file name is
            // appended; '"D:\work"' becomes D:\work\candbcfg.bin.
            string binDir = (string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_CANDBtempPath);
            binDir = binDir.Replace("\"", "");
            string binFilePath = binDir + "\\candbcfg.bin";
            // Fills both configurations and returns the version used later when receive events are
            // searched.
            version = CANdbCfgBinFileReader.Read(binFilePath, out m_txcandbcfg, out m_rxcandbcfg);

            // グリット項目の読み込み
            UpdateGridItem();

            // After the rows are rebuilt, the property grid is refreshed for the first selected
            // view row, or view row 0 when there is none.
            int rowIdx = 0;
            int[] selectIndexes = gridView1.GetSelectedRows();
            if (selectIndexes.Length != 0)
            {
                rowIdx = selectIndexes[0];
            }
            // プロパティグリット項目の復旧
            UpdatePropertyGrid(gridView1.ViewRowHandleToDataSourceIndex(rowIdx));

            // The reset snapshot is cloned only after loading, so Reset returns to the state of
            // the last file read, not to edits made since.
            m_txcandbcfgForReset = (CANdbCfg)m_txcandbcfg.Clone();
        }

        /// <summary>
        /// Dataの初期化
        /// </summary>
        private void InitDataTable()
        {
            // m_gridItem aliases the dataset's GridItem table; the grid, the row builders and the
            // lookups all use this one table.
            m_candbPanelDataSet = new CANDBDataSet();
            m_gridItem = m_candbPanelDataSet.GridItem;
        }

        /// <summary>
        /// Gridの初期化
        /// </summary>
        private void InitGrid()
        {
            // The grid is bound through a BindingSource, which ValidatingEditor uses to commit
            // edits with EndEdit.
            BindingSource bindSource = new BindingSource();
            bindSource.DataSource = m_gridItem;
            gridControl1.DataSource = bindSource;
            GridView view = gridControl1.MainView as GridView;

            // Columns are looked up by the COLUMN_ indexes, so this setup assumes view.Columns
            // follows the table order. Visible columns other than Manual, Switch and Operation are
            // set read-only, and hidden columns with AllowShowHide false cannot be brought back
            // through column customization.
            GridColumn advDevice = view.Columns[COLUMN_DEVICE]; //デバイス名（表示なし）
            advDevice.OptionsColumn.AllowEdit = false;
            advDevice.Visible = false;
            advDevice.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;

            GridColumn advCh = view.Columns[COLUMN_CH]; //Ch名
            advCh.Width = 38;
            advCh.OptionsColumn.AllowEdit = false;
            advCh.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;

            GridColumn advDirection = view.Columns[COLUMN_DIRECTION]; //Tx/Rx
            advDirection.Width = 57;
            advDirection.OptionsColumn.AllowEdit = false;
            advDirection.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;

            GridColumn advPath = view.Columns[COLUMN_CANDB_FILE]; //CANdbフルパス（表示なし）
            advPath.OptionsColumn.AllowEdit = false;
            advPath.Visible = false;
            advPath.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;

            GridColumn advMsgID = view.Columns[COLUMN_MESSAGE_ID];
            advMsgID.Width = 66;
            advMsgID.OptionsColumn.AllowEdit = false;
            advMsgID.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            advMsgID.DisplayFormat.FormatType = FormatType.Numeric;
            advMsgID.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;

            GridColumn advMsgLabel = view.Columns[COLUMN_MESSAGE_LABEL]; //メッセージ名
            advMsgLabel.Width = 84;
            advMsgLabel.OptionsColumn.AllowEdit = false;
            advMsgLabel.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;

            GridColumn advSigLabel = view.Columns[COLUMN_SIGNAL_LABEL];
            advSigLabel.OptionsColumn.AllowEdit = false;
            advSigLabel.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;

            GridColumn advSig = view.Columns[COLUMN_SIGNAL];
            advSig.OptionsColumn.AllowEdit = false;
            advSig.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            advSig.DisplayFormat.FormatType = FormatType.Numeric;
            advSig.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            // Auto-filter on this column is applied when the filter cell is left rather than on
            // every keystroke.
            advSig.OptionsFilter.ImmediateUpdateAutoFilter = false;

            GridColumn advSigValue = view.Columns[COLUMN_SIGNAL_VALUE];
            advSigValue.OptionsColumn.AllowEdit = false;
            advSigValue.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            advSigValue.DisplayFormat.FormatType = FormatType.Numeric;
            // SIGNAL_VALUE and MANUAL_VALUE hold the raw numbers as text behind the formatted
            // Signal and Manual cells; they stay hidden and are the source for re-formatting.
            advSigValue.Visible = false;
            advSigValue.OptionsColumn.AllowShowHide = false;
            advSigValue.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            advSigValue.OptionsFilter.ImmediateUpdateAutoFilter = false;

            GridColumn advManual = view.Columns[COLUMN_MANUAL];
            advManual.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            advManual.DisplayFormat.FormatType = FormatType.Numeric;
            advManual.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            advManual.SortMode = ColumnSortMode.Custom;
            advManual.OptionsFilter.ImmediateUpdateAutoFilter = false;

            GridColumn advManualValue = view.Columns[COLUMN_MANUAL_VALUE];
            advManualValue.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            advManualValue.DisplayFormat.FormatType = FormatType.Numeric;
            advManualValue.Visible = false;
            advManualValue.OptionsColumn.AllowShowHide = false;

            //スイッチコンボボックスリストの供給
            List<string> listSwitch = new List<string>();
            // The list order defines the switch index sent to the parameter side: the four labels
            // from the commander take 0 to 3 and 'Operation' takes 4.
            listSwitch.Add((string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SwitchSignalLabel));
            listSwitch.Add((string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SwitchManualLabel));
            listSwitch.Add((string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SwitchSignalRawLabel));
            listSwitch.Add((string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SwitchManualRawLabel));
            listSwitch.Add("Operation");

            // CellValueChanging and UpdateCANSigParamDisplay read this DataSource back as a
            // List<string>, so it must stay one; DropDownRows equals the list size so every entry
            // fits in the drop-down.
            RepositoryItemLookUpEdit lookUpEditSwitch = new RepositoryItemLookUpEdit();
            lookUpEditSwitch.DataSource = listSwitch;
            lookUpEditSwitch.ShowHeader = false;
            lookUpEditSwitch.BestFitMode = BestFitMode.BestFitResizePopup; //文字幅可変
            lookUpEditSwitch.DropDownRows = listSwitch.Count;
            lookUpEditSwitch.SearchMode = SearchMode.AutoComplete;
            lookUpEditSwitch.AutoSearchColumnIndex = 0;

            view.Columns[COLUMN_SWITCH].ColumnEdit = lookUpEditSwitch;

            GridColumn advSwitchIndex = view.Columns[COLUMN_SWITCH_INDEX];
            advSwitchIndex.Visible = false;
            advSwitchIndex.OptionsColumn.AllowShowHide = false;

            GridColumn advValtableIndex = view.Columns[COLUMN_VALTABLE_INDEX];
            advValtableIndex.Visible = false;
            advValtableIndex.OptionsColumn.AllowShowHide = false;

            //演算コンボボックスリストの供給
            List<string> listOperation = new List<string>();
            // The position in this list is the operation index stored in OPERATION_INDEX and sent
            // with SetOperation.
            listOperation.Add(OPERATION_DIRECT);
            listOperation.Add(OPERATION_OFFSET);
            listOperation.Add(OPERATION_MAGNIFICATION);

            RepositoryItemLookUpEdit lookUpEditOperation = new RepositoryItemLookUpEdit();
            lookUpEditOperation.DataSource = listOperation;
            lookUpEditOperation.ShowHeader = false;
            lookUpEditOperation.BestFitMode = BestFitMode.BestFitResizePopup; //文字幅可変
            lookUpEditOperation.DropDownRows = listOperation.Count;
            lookUpEditOperation.SearchMode = SearchMode.AutoComplete;
            lookUpEditOperation.AutoSearchColumnIndex = 0;

            view.Columns[COLUMN_OPERATION].ColumnEdit = lookUpEditOperation;

            GridColumn advOperationIndex = view.Columns[COLUMN_OPERATION_INDEX];
            advOperationIndex.Visible = false;
            advOperationIndex.OptionsColumn.AllowShowHide = false;

            GridColumn advLogicalId = view.Columns[COLUMN_LOGICAL_ID];
            advLogicalId.Visible = false;
            advLogicalId.OptionsColumn.AllowShowHide = false;

            GridColumn advChIdx = view.Columns[COLUMN_CH_IDX];
            advChIdx.Visible = false;
            advChIdx.OptionsColumn.AllowShowHide = false;

            GridColumn advSigKey = view.Columns[COLUMN_SIG_KEY];
            advSigKey.Visible = false;
            advSigKey.OptionsColumn.AllowShowHide = false;

            GridColumn advBaseNumber = view.Columns[COLUMN_BASE_NUMBER];
            advBaseNumber.Visible = false;
            advBaseNumber.OptionsColumn.AllowShowHide = false;

            GridColumn advZeroPadding = view.Columns[COLUMN_ZERO_PADDING];
            advZeroPadding.Visible = false;
            advZeroPadding.OptionsColumn.AllowShowHide = false;

            GridColumn advZeroPaddingDigits = view.Columns[COLUMN_ZERO_PADDING_DIGITS];
            advZeroPaddingDigits.Visible = false;
            advZeroPaddingDigits.OptionsColumn.AllowShowHide = false;

            GridColumn advDecimalDigits = view.Columns[COLUMN_DECIMAL_DIGITS];
            advDecimalDigits.Visible = false;
            advDecimalDigits.OptionsColumn.AllowShowHide = false;

            GridColumn advSigValueType = view.Columns[COLUMN_SIG_VALUE_TYPE];
            advSigValueType.Visible = false;
            advSigValueType.OptionsColumn.AllowShowHide = false;
            
            GridColumn advUnitValue = view.Columns[COLUMN_UNIT];
            advUnitValue.Width = 40;
            advUnitValue.OptionsColumn.AllowEdit = false;
            advUnitValue.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            advUnitValue.VisibleIndex = view.Columns[COLUMN_SIGNAL].VisibleIndex + 1;

            GridColumn advCanKey = view.Columns[COLUMN_CAN_KEY];
            advCanKey.Visible = false;
            advCanKey.OptionsColumn.AllowShowHide = false;

            GridColumn advFrameKey = view.Columns[COLUMN_FRAME_KEY];
            advFrameKey.Visible = false;
            advFrameKey.OptionsColumn.AllowShowHide = false;

            GridColumn advPduKey = view.Columns[COLUMN_PDU_KEY];
            advPduKey.Visible = false;
            advPduKey.OptionsColumn.AllowShowHide = false;

            // Turns off the grid's own restoring of selection and focused row;
            // RefreshPropertyGridView re-selects the cell itself after Reset.
            gridControl1.AllowRestoreSelectionAndFocusedRow = DefaultBoolean.False;
        }

        /// <summary>
        /// グリッド項目の更新
        /// </summary>
        private void UpdateGridItem()
        {
            // Clears all rows before rebuilding; the Tx and Rx configurations are walked in
            // parallel, so device i and channel key k of m_txcandbcfg must also exist in
            // m_rxcandbcfg.
            lock (dataTableLock)
            {
                m_gridItem.Clear();
            }
            int devCount = m_txcandbcfg.DevList.Count;

            for (int devIdx = 0; devIdx < devCount; devIdx++)
            {
                int chCount = m_txcandbcfg.DevList[devIdx].CANChList.Count;

                // CANChList is a dictionary keyed by ushort, so indexing it with the counter 0 to
                // Count-1 needs the channel keys to be exactly those numbers; any other key throws
                // KeyNotFoundException.
                for (ushort chIdx = 0; chIdx < chCount; chIdx++)
                {
                    // Per channel, all Tx rows come before all Rx rows, e.g. dev0 ch0 Tx, dev0 ch0
                    // Rx, dev0 ch1 Tx, dev0 ch1 Rx.
                    UpdateGridItem(m_txcandbcfg.DevList[devIdx], m_txcandbcfg.DevList[devIdx].CANChList[chIdx], "Tx");
                    UpdateGridItem(m_rxcandbcfg.DevList[devIdx], m_rxcandbcfg.DevList[devIdx].CANChList[chIdx], "Rx");
                }
            }
        }

        /// <summary>
        /// グリッド項目の更新
        /// </summary>
        /// <param name="devInfo">デバイス情報</param>
        /// <param name="chInfo">Ch情報</param>
        private void UpdateGridItem(DevInfo devInfo, CANChInfo chInfo, string direction)
        {
            // CANdb rows come first, then ARXML rows; the signals of one message or PDU are added
            // one after another, which the per-message grouping in ResetAttributeCANdb and
            // ResetAttributeArxml relies on.
            foreach (CANdbFileInfo canDb in chInfo.CANdbList.Values)
            {
                foreach (CANMsgInfo msg in canDb.MsgList.Values)
                {
                    foreach (CANSigInfo sig in msg.SigList.Values)
                    {
                        UpdateDataRow(devInfo, chInfo, msg, sig, direction);
                        UpdateTxColumn(sig, direction);
                    }
                }
            }

            foreach (ArxmlCANInfo canInfo in chInfo.ArxmlList.Values)
            {
                foreach (ArxmlCANFrameInfo frame in canInfo.FrameList.Values)
                {
                    foreach (ArxmlCANPduInfo pdu in frame.PduList.Values)
                    {
                        foreach (ArxmlCANSigInfo sig in pdu.SigList.Values)
                        {
                            UpdateDataRow(devInfo, chInfo, canInfo, frame, pdu, sig, direction);
                            UpdateTxColumn(sig, direction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// グリッドの行に表示する項目の設定
        /// </summary>
        /// <param name="devInfo">デバイス情報</param>
        /// <param name="chInfo">Ch情報</param>
        private void UpdateDataRow(DevInfo devInfo, CANChInfo chInfo, CANMsgInfo msgInfo, CANSigInfo sigInfo, string direction)
        {
            DataRow dataRow = null;
            int rowCount = m_gridItem.Count;

            // The row is created under the lock, filled through SetCellValue, and added to the
            // table only once every cell is set.
            lock (dataTableLock)
            {
                dataRow = m_gridItem.NewRow();
            }

            SetCellValue(dataRow, COLUMN_DEVICE, devInfo.DeviceName);
            SetCellValue(dataRow, COLUMN_CH, chInfo.Label);
            SetCellValue(dataRow, COLUMN_DIRECTION, direction);
            SetCellValue(dataRow, COLUMN_CANDB_FILE, msgInfo.FileName);
            // The message ID is stored as text in the base chosen by CDPID_MsgIDHex; GetMsgID
            // parses it back under the same setting.
            SetCellValue(dataRow, COLUMN_MESSAGE_ID, GetMsgIDString(msgInfo.CANID));
            SetCellValue(dataRow, COLUMN_MESSAGE_LABEL, msgInfo.Name);
            // CANdb rows carry no ARXML keys; GetCANSigKeyType tells the two kinds apart by the
            // SIG_KEY cell's type.
            SetCellValue(dataRow, COLUMN_CAN_KEY, null);
            SetCellValue(dataRow, COLUMN_FRAME_KEY, null);
            SetCellValue(dataRow, COLUMN_PDU_KEY, null);

            string title = "";
            CANSigInfo sig = sigInfo;
            // Builds the signal title from its multiplex role: a multiplexer 'Mode' shows as 'Mode
            // :M', a signal multiplexed on value 3 as 'Speed  :m3', any other as the plain label.
            switch (sig.SigDef.MultiplexerType)
            {
                case SigMultiplexerType.NO_MULTIPLEXER:
                    title = sigInfo.SigDef.Label;
                    break;
                case SigMultiplexerType.MULTIPLEXER:
                    title = sigInfo.SigDef.Label + "  :M";
                    break;
                case SigMultiplexerType.MULTIPLEXED:
                    uint num = sig.SigDef.MultiplexValue;
                    title = sigInfo.SigDef.Label + "  :m" + num.ToString();
                    break;
                default:
                    title = sigInfo.SigDef.Label;
                    break;
            }
            SetCellValue(dataRow, COLUMN_SIGNAL_LABEL, title);
            // New rows start at zero with switch index 0 (the signal label), value-table index 0
            // and the Direct operation, the same state ResetGridItem returns them to.
            SetCellValue(dataRow, COLUMN_SIGNAL_VALUE, "0");
            SetCellValue(dataRow, COLUMN_MANUAL_VALUE, "0");
            SetCellValue(dataRow, COLUMN_SWITCH, GetSwitchSignalLabel());
            SetCellValue(dataRow, COLUMN_SWITCH_INDEX, 0); //信号
            SetCellValue(dataRow, COLUMN_VALTABLE_INDEX, 0);
            SetCellValue(dataRow, COLUMN_OPERATION, OPERATION_DIRECT);
            SetCellValue(dataRow, COLUMN_OPERATION_INDEX, 0);
            SetCellValue(dataRow, COLUMN_LOGICAL_ID, (int)devInfo.LogcalID);
            SetCellValue(dataRow, COLUMN_CH_IDX, (int)chInfo.Index);
            // The CANSigKey object itself is kept in the cell; GetSigInfoCANdb casts it back and
            // uses it as a dictionary key.
            SetCellValue(dataRow, COLUMN_SIG_KEY, sigInfo.SigKey);
            // View settings start from the commander defaults for base, zero padding, padding
            // digits and decimals, and can later be changed per row from the property grid.
            SetCellValue(dataRow, COLUMN_BASE_NUMBER, GetBaseNumberType());
            SetCellValue(dataRow, COLUMN_ZERO_PADDING, GetZeroPadding());
            SetCellValue(dataRow, COLUMN_ZERO_PADDING_DIGITS, GetZeroPaddingDigits());
            SetCellValue(dataRow, COLUMN_DECIMAL_DIGITS, GetDecimalDigits());
            SetCellValue(dataRow, COLUMN_SIG_VALUE_TYPE, sigInfo.SigDef.ValueType.ToString());
            SetCellValue(dataRow, COLUMN_UNIT, sigInfo.SigDef.Unit);

            // Formatting needs the view-setting and value-type cells just written, so these two
            // are set last.
            SetCellValue(dataRow, COLUMN_SIGNAL, GetFormattedString(dataRow, 0));
            SetCellValue(dataRow, COLUMN_MANUAL, GetFormattedString(dataRow, 0));

            lock (dataTableLock)
            {
                m_gridItem.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// グリッドの行に表示する項目の設定
        /// </summary>
        /// <param name="devInfo">デバイス情報</param>
        /// <param name="chInfo">Ch情報</param>
        private void UpdateDataRow(DevInfo devInfo, CANChInfo chInfo, ArxmlCANInfo canInfo, ArxmlCANFrameInfo frameInfo, ArxmlCANPduInfo pduinfo, ArxmlCANSigInfo sigInfo, string direction)
        {
            DataRow dataRow = null;
            int rowCount = m_gridItem.Count;

            lock (dataTableLock)
            {
                dataRow = m_gridItem.NewRow();
            }

            SetCellValue(dataRow, COLUMN_DEVICE, devInfo.DeviceName);
            SetCellValue(dataRow, COLUMN_CH, chInfo.Label);
            SetCellValue(dataRow, COLUMN_DIRECTION, direction);
            SetCellValue(dataRow, COLUMN_CANDB_FILE, pduinfo.FileName);
            SetCellValue(dataRow, COLUMN_MESSAGE_ID, GetMsgIDString(frameInfo.Id));
            SetCellValue(dataRow, COLUMN_SIGNAL_LABEL, sigInfo.Name);
            // ARXML rows keep the CAN, frame and PDU keys so the frame, PDU and signal can be
            // found again; the message ID comes from the frame.
            SetCellValue(dataRow, COLUMN_CAN_KEY, canInfo.Key);
            SetCellValue(dataRow, COLUMN_FRAME_KEY, frameInfo.Key);
            SetCellValue(dataRow, COLUMN_PDU_KEY, pduinfo.Key);

            // A PDU with a GatewayId of 0 or more gets ':R' after its name, e.g. 'Body' becomes
            // 'Body  :R'; -1 or below shows the plain name.
            int gateway = pduinfo.GatewayId;
            String title = "";
            if (gateway > -1)
            {
                title = pduinfo.Name + "  :R";
            }
            else
            {
                title = pduinfo.Name;
            }
            SetCellValue(dataRow, COLUMN_MESSAGE_LABEL, title);

            SetCellValue(dataRow, COLUMN_SIGNAL_VALUE, "0");
            SetCellValue(dataRow, COLUMN_MANUAL_VALUE, "0");
            SetCellValue(dataRow, COLUMN_SWITCH, GetSwitchSignalLabel());
            SetCellValue(dataRow, COLUMN_SWITCH_INDEX, 0); //信号
            SetCellValue(dataRow, COLUMN_VALTABLE_INDEX, 0);
            SetCellValue(dataRow, COLUMN_OPERATION, OPERATION_DIRECT);
            SetCellValue(dataRow, COLUMN_OPERATION_INDEX, 0);
            SetCellValue(dataRow, COLUMN_LOGICAL_ID, (int)devInfo.LogcalID);
            SetCellValue(dataRow, COLUMN_CH_IDX, (int)chInfo.Index);
            SetCellValue(dataRow, COLUMN_SIG_KEY, sigInfo.Key);
            SetCellValue(dataRow, COLUMN_BASE_NUMBER, GetBaseNumberType());
            SetCellValue(dataRow, COLUMN_ZERO_PADDING, GetZeroPadding());
            SetCellValue(dataRow, COLUMN_ZERO_PADDING_DIGITS, GetZeroPaddingDigits());
            SetCellValue(dataRow, COLUMN_DECIMAL_DIGITS, GetDecimalDigits());
            SetCellValue(dataRow, COLUMN_SIG_VALUE_TYPE, sigInfo.ValueType.ToString());
            SetCellValue(dataRow, COLUMN_UNIT, sigInfo.Unit);

            SetCellValue(dataRow, COLUMN_SIGNAL, GetFormattedString(dataRow, 0));
            SetCellValue(dataRow, COLUMN_MANUAL, GetFormattedString(dataRow, 0));

            lock (dataTableLock)
            {
                m_gridItem.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// データからDBCメッセージキーの取得
        /// </summary>
        private CANMsgKey GetMsgKey(DataRow dataRow)
        {
            // The CANdb message key is rebuilt from the displayed name and ID, so it finds the
            // message only while those cells keep the values written at row creation.
            CANMsgKey msgKey = new CANMsgKey();
            msgKey.Name = (string)GetCellValue(dataRow, COLUMN_MESSAGE_LABEL);
            msgKey.ID = GetMsgID(dataRow);
            return msgKey;
        }

        /// <summary>
        /// データからArxmlCANKeyの取得
        /// </summary>
        private ArxmlCANKey GetCANKey(DataRow dataRow)
        {
            // Casts the stored key object back; CANdb rows are given no key in this cell, so this
            // is for ARXML rows.
            return (ArxmlCANKey)GetCellValue(dataRow, COLUMN_CAN_KEY);
        }

        /// <summary>
        /// データからArxmlCANFrameKeyの取得
        /// </summary>
        private ArxmlCANFrameKey GetFrameKey(DataRow dataRow)
        {
            return (ArxmlCANFrameKey)GetCellValue(dataRow, COLUMN_FRAME_KEY);
        }

        /// <summary>
        /// データからArxmlCANPduKeyの取得
        /// </summary>
        private ArxmlCANPduKey GetPduKey(DataRow dataRow)
        {
            return (ArxmlCANPduKey)GetCellValue(dataRow, COLUMN_PDU_KEY);
        }

        /// <summary>
        /// データから送受信メッセージIDの取得
        /// </summary>
        private uint GetMsgID(DataRow dataRow)
        {
            uint msgID = 0;
            string msgIDStr = (string)GetCellValue(dataRow, COLUMN_MESSAGE_ID);
            // With hex on, '1A0' gives 416; with hex off, '416' gives 416. A string built under
            // the other setting parses to a different number or throws FormatException.
            if ((bool)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MsgIDHex))
            {
                msgID = uint.Parse(msgIDStr, System.Globalization.NumberStyles.HexNumber);
            }
            else
            {
                msgID = uint.Parse(msgIDStr);
            }
            return msgID;
        }

        /// <summary>
        /// 送受信メッセージIDの文字列を取得
        /// </summary>
        private string GetMsgIDString(uint msgID)
        {
            string msgIDStr = "";
            // 416 becomes '1A0' in hex mode (uppercase, no prefix) and '416' otherwise.
            if ((bool)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MsgIDHex))
            {
                msgIDStr = msgID.ToString("X");
            }
            else
            {
                msgIDStr = msgID.ToString();
            }
            return msgIDStr;
        }

        /// <summary>
        /// 画面動作指定
        /// </summary>
        private int GetControlType()
        {
            // The property is a string, e.g. '0' for display only and '1' for display and set;
            // non-numeric text throws.
            return int.Parse((string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_ControlType));
        }

        /// <summary>
        /// 基数管理
        /// </summary>
        private BaseNumberType GetBaseNumberType()
        {
            string baseNumberType = (string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_Deci);
            BaseNumberType baseType = BaseNumberType.Decimal;
            // Only the exact text 'True' selects Decimal; anything else, including 'true' or null,
            // selects Hexadecimal.
            if (baseNumberType == "True")
            {
                baseType = BaseNumberType.Decimal;
            }
            else
            {
                baseType = BaseNumberType.Hexadecimal;
            }
            return baseType;
        }

        /// <summary>
        /// ゼロ埋め管理
        /// </summary>
        private bool GetZeroPadding()
        {
            string zeroPadding = (string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_ZeroPadding);
            bool isZeroPadding = true;
            // Same rule: only the exact text 'True' turns zero padding on.
            if (zeroPadding != "True")
            {
                isZeroPadding = false;
            }
            return isZeroPadding;
        }

        /// <summary>
        /// ゼロ埋め桁数管理
        /// </summary>
        private int GetZeroPaddingDigits()
        {
            // The digit settings are stored as strings in the commander and parsed here; a
            // non-numeric value throws FormatException.
            return int.Parse((string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_ZeroPaddingDigits));
        }

        /// <summary>
        /// 小数点以下桁数管理
        /// </summary>
        private int GetDecimalDigits()
        {
            return int.Parse((string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_DecimalPlaces));
        }

        /// <summary>
        /// SwitchList非強制列挙子初期値文字列管理
        /// </summary>
        private string GetSwitchSignalLabel()
        {
            return (string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SwitchSignalLabel);
        }

        /// <summary>
        /// Txデータの設定
        /// </summary>
        /// <param name="sigInfo">信号情報</param>
        private void UpdateTxColumn(CANSigInfo sigInfo, string direction)
        {
            // Only Tx CANdb signals with a non-empty value table reach UpdateSwitchList.
            if (direction == "Tx")
            {
                DbcSig valDef = sigInfo.SigDef;
                List<ValueDef> valueTable = valDef.ValueTable;   //全信号取得
                if (valueTable.Count > 0)
                {
                    UpdateSwitchList(valueTable);
                }
            }
        }

        private void UpdateTxColumn(ArxmlCANSigInfo sigInfo, string direction)
        {
        }

        /// <summary>
        /// Rxの列を表示しない対応
        /// 3.1 Rxのセル色変更
        /// </summary>
        private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView view = sender as GridView;
            // Negative handles, such as group rows, are left unstyled.
            if (view == null || e.RowHandle < 0)
            {
                return;
            }
            else
            {

                // Direction取得
                string direction = (view.GetRowCellValue(e.RowHandle, view.Columns[COLUMN_DIRECTION])).ToString();

                // Rx rows grey out Manual, Switch and Operation, matching gridView1_ShowingEditor
                // refusing edits there; Tx rows get white on those columns. Other columns keep the
                // default look.
                if (direction.Equals("Rx"))
                {
                    if (e.Column == view.Columns[COLUMN_MANUAL])
                    {
                        e.Appearance.BackColor = Color.DarkGray;
                        return;
                    }
                    if (e.Column == view.Columns[COLUMN_SWITCH])
                    {
                        e.Appearance.BackColor = Color.DarkGray;
                        return;
                    }
                    if (e.Column == view.Columns[COLUMN_OPERATION])
                    {
                        e.Appearance.BackColor = Color.DarkGray;
                        return;
                    }
                }
                else if (direction.Equals("Tx"))
                {
                    if (e.Column == view.Columns[COLUMN_MANUAL])
                    {
                        e.Appearance.BackColor = Color.White;
                        return;
                    }
                    if (e.Column == view.Columns[COLUMN_SWITCH])
                    {
                        e.Appearance.BackColor = Color.White;
                        return;
                    }
                    if (e.Column == view.Columns[COLUMN_OPERATION])
                    {
                        e.Appearance.BackColor = Color.White;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 演算テーブル選択リスト更新
        /// </summary>
        private void UpdateSwitchList(List<ValueDef> valueTable)
        {
        }

        /// <summary>
        /// 信号列の編集抑制
        /// </summary>
        private void gridView1_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null || e.RowHandle < 0)
            {
                return;
            }
        
            // Direction取得
            string direction = (view.GetRowCellValue(e.RowHandle, view.Columns[COLUMN_DIRECTION])).ToString();
        }
        #endregion
        /// <summary>
        /// rowIidx is a data-source index: an empty table leaves the property grid untouched, a
        /// negative index clears it, Tx rows get the attribute editor and Rx rows only the view
        /// settings.
        /// </summary>
        private void UpdatePropertyGrid(int rowIidx)
        {
            if (m_gridItem.Rows.Count < 1)
            {
                return;
            }
            if (rowIidx < 0)
            {
                propertyGrid.SelectedObject = null;
                return;
            }
            DataRow dataRow = m_gridItem.Rows[rowIidx];

            // Direction取得
            string direction = (string)GetCellValue(dataRow, COLUMN_DIRECTION);
            if (direction == "Tx")
            {
                UpdateTxPropertyGrid(dataRow);  // [メッセージ属性]更新
            }
            else if (direction == "Rx")
            {
                UpdateRxPropertyGrid(dataRow);
            }
        }

        private void UpdateTxPropertyGrid(DataRow dataRow)
        {
            ExecMode mdlmode = (ExecMode)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode);
            // Attributes are editable only in the Common and CANdbMessage modes; any other mode
            // shows them read-only.
            if ((mdlmode == ExecMode.Common) || (mdlmode == ExecMode.CANdbMessage))
            {
                if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
                {
                    // A new attribute object is built each time and filled from the configuration
                    // by SetAttributeInfo.
                    SetAttributeInfo(new AttributeInfo(), dataRow);
                }
                else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
                {
                    ArxmlCANPduInfo pduInfo = GetPduInfo(dataRow);
                    //AUTOSARでUSEDORBYGENERATORかMIXEDでなければCycleTime設定を無効にする。
                    if ((pduInfo.TransmissionMode == eTransmissionMode.USEDORBYGENERATOR) ||
                        (pduInfo.TransmissionMode == eTransmissionMode.MIXED))
                    {
                        SetAttributeInfo(new AttributeInfo(), dataRow);
                    }
                    else
                    {
                        SetAttributeInfo(new ReadOnlyCycleTimeAttributeInfo(), dataRow);
                    }
                }
            }
            else
            {
                SetAttributeInfo(new ReadOnlyAttributeInfo(), dataRow);
            }
        }

        private void UpdateRxPropertyGrid(DataRow dataRow)
        {
            // Rx rows only show base, zero padding and digits; PropertyValueChanged still routes
            // their changes through UpdateAttributeInfo.
            propertyGrid.SelectedObject = CreateViewSetting(dataRow);
        }

        #region information

        private CANMsgInfo GetMsgInfo(CANdbCfg candbcfg, string direction, ushort logicalId, ushort chIdx, CANMsgKey msgKey)
        {
            // Walks devices in list order looking for the logical ID. The first device with that
            // ID that lacks the channel or the direction ends the search with null; one that has
            // them but not the message lets later devices with the same ID be tried.
            foreach (DevInfo devInfo in candbcfg.DevList)
            {
                if (devInfo.LogcalID == logicalId)
                {
                    Dictionary<ushort, CANChInfo> chList = devInfo.CANChList;

                    if (!chList.ContainsKey(chIdx))
                    {
                        return null;
                    }
                    Dictionary<string, CANdbFileInfo> canDbList = chList[chIdx].CANdbList;
                    // The CANdb file is looked up in CANdbList by the direction text itself, 'Tx'
                    // or 'Rx'.
                    if (!canDbList.ContainsKey(direction))
                    {
                        return null;
                    }
                    Dictionary<CANMsgKey, CANMsgInfo> msgList = canDbList[direction].MsgList;
                    if (msgList.ContainsKey(msgKey))
                    {
                        return msgList[msgKey];
                    }
                }
            }
            return null;
        }

        private CANMsgInfo GetMsgInfo(string direction, ushort logicalId, ushort chIdx, CANMsgKey msgKey)
        {
            CANdbCfg candbcfg = null;
            // direction must be 'Tx' or 'Rx'; any other value leaves candbcfg null and the device
            // loop in the overload throws NullReferenceException.
            if (direction == "Tx")
            {
                candbcfg = m_txcandbcfg;
            }
            else if (direction == "Rx")
            {
                candbcfg = m_rxcandbcfg;
            }
            return GetMsgInfo(candbcfg, direction, logicalId, chIdx, msgKey);
        }
        private CANMsgInfo GetMsgInfo(DataRow dataRow)
        {
            string direction = (string)GetCellValue(dataRow, COLUMN_DIRECTION);
            // Logical ID and channel index were stored as int and are narrowed back to ushort;
            // every key comes from the row's cells, so a lookup needs nothing but the row.
            ushort logicalId = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID));
            ushort chIdx = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX));
            CANMsgKey msgKey = GetMsgKey(dataRow);
            return GetMsgInfo(direction, logicalId, chIdx, msgKey);
        }

        private ArxmlCANFrameInfo GetFrameInfo(CANdbCfg candbcfg, string direction, ushort logicalId, ushort chIdx, ArxmlCANKey canKey, ArxmlCANFrameKey frameKey)
        {
            foreach (DevInfo devInfo in candbcfg.DevList)
            {
                if (devInfo.LogcalID == logicalId)
                {
                    Dictionary<ushort, CANChInfo> chList = devInfo.CANChList;

                    if (!chList.ContainsKey(chIdx))
                    {
                        return null;
                    }
                    // Same early-null rule as GetMsgInfo, with the CAN key in ArxmlList in place
                    // of the direction; direction only picks the configuration.
                    Dictionary<ArxmlCANKey, ArxmlCANInfo> canList = chList[chIdx].ArxmlList;
                    if (!canList.ContainsKey(canKey))
                    {
                        return null;
                    }
                    Dictionary<ArxmlCANFrameKey, ArxmlCANFrameInfo> frameList = canList[canKey].FrameList;
                    if (frameList.ContainsKey(frameKey))
                    {
                        return frameList[frameKey];
                    }
                }
            }
            return null;
        }
        private ArxmlCANFrameInfo GetFrameInfo(string direction, ushort logicalId, ushort chIdx, ArxmlCANKey canKey, ArxmlCANFrameKey frameKey)
        {
            CANdbCfg candbcfg = null;
            if (direction == "Tx")
            {
                candbcfg = m_txcandbcfg;
            }
            else if (direction == "Rx")
            {
                candbcfg = m_rxcandbcfg;
            }
            return GetFrameInfo(candbcfg, direction, logicalId, chIdx, canKey, frameKey);
        }

        private ArxmlCANFrameInfo GetFrameInfo(DataRow dataRow)
        {
            string direction = (string)GetCellValue(dataRow, COLUMN_DIRECTION);
            ushort logicalId = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID));
            ushort chIdx = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX));
            ArxmlCANKey canKey = GetCANKey(dataRow);
            ArxmlCANFrameKey frameKey = GetFrameKey(dataRow);
            return GetFrameInfo(direction, logicalId, chIdx, canKey, frameKey);
        }

        private ArxmlCANPduInfo GetPduInfo(CANdbCfg candbcfg, string direction, ushort logicalId, ushort chIdx, ArxmlCANKey canKey, ArxmlCANFrameKey frameKey, ArxmlCANPduKey pduKey)
        {
            // Descends CAN key, frame key and PDU key in turn; a missing CAN or frame key returns
            // null at once, a missing PDU key lets later devices with the same ID be tried.
            foreach (DevInfo devInfo in candbcfg.DevList)
            {
                if (devInfo.LogcalID == logicalId)
                {
                    Dictionary<ushort, CANChInfo> chList = devInfo.CANChList;

                    if (!chList.ContainsKey(chIdx))
                    {
                        return null;
                    }
                    Dictionary<ArxmlCANKey, ArxmlCANInfo> canList = chList[chIdx].ArxmlList;
                    if (!canList.ContainsKey(canKey))
                    {
                        return null;
                    }
                    Dictionary<ArxmlCANFrameKey, ArxmlCANFrameInfo> frameList = canList[canKey].FrameList;
                    if (!frameList.ContainsKey(frameKey))
                    {
                        return null;
                    }
                    Dictionary<ArxmlCANPduKey, ArxmlCANPduInfo> pduList = frameList[frameKey].PduList;
                    if (pduList.ContainsKey(pduKey))
                    {
                        return pduList[pduKey];
                    }
                }
            }
            return null;
        }
        private ArxmlCANPduInfo GetPduInfo(string direction, ushort logicalId, ushort chIdx, ArxmlCANKey canKey, ArxmlCANFrameKey frameKey, ArxmlCANPduKey pduKey)
        {
            CANdbCfg candbcfg = null;
            if (direction == "Tx")
            {
                candbcfg = m_txcandbcfg;
            }
            else if (direction == "Rx")
            {
                candbcfg = m_rxcandbcfg;
            }
            return GetPduInfo(candbcfg, direction, logicalId, chIdx, canKey, frameKey, pduKey);
        }

        private ArxmlCANPduInfo GetPduInfo(DataRow dataRow)
        {
            string direction = (string)GetCellValue(dataRow, COLUMN_DIRECTION);
            ushort logicalId = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID));
            ushort chIdx = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX));
            ArxmlCANKey canKey = GetCANKey(dataRow);
            ArxmlCANFrameKey frameKey = GetFrameKey(dataRow);
            ArxmlCANPduKey pduKey = GetPduKey(dataRow);
            return GetPduInfo(direction, logicalId, chIdx, canKey, frameKey, pduKey);
        }

        /// <summary>
        /// Four-level CANdb walk used by the reset routines, which pass m_txcandbcfg and the
        /// snapshot explicitly so the same keys are looked up in both.
        /// </summary>
        private CANSigInfo GetSigInfoCANdb(CANdbCfg candbcfg, string direction, ushort logicalId, ushort chIdx, CANMsgKey msgKey, CANSigKey sigKey)
        {
            foreach (DevInfo devInfo in candbcfg.DevList)
            {
                if (devInfo.LogcalID == logicalId)
                {
                    Dictionary<ushort, CANChInfo> chList = devInfo.CANChList;

                    if (!chList.ContainsKey(chIdx))
                    {
                        return null;
                    }
                    Dictionary<string, CANdbFileInfo> canDbList = chList[chIdx].CANdbList;
                    if (!canDbList.ContainsKey(direction))
                    {
                        return null;
                    }
                    Dictionary<CANMsgKey, CANMsgInfo> msgList = canDbList[direction].MsgList;
                    if (!msgList.ContainsKey(msgKey))
                    {
                        return null;
                    }
                    Dictionary<CANSigKey, CANSigInfo> sigList = msgList[msgKey].SigList;
                    if (sigList.ContainsKey(sigKey))
                    {
                        return sigList[sigKey];
                    }
                }
            }
            return null;
        }

        private CANSigInfo GetSigInfoCANdb(string direction, ushort logicalId, ushort chIdx, CANMsgKey msgKey, CANSigKey sigKey)
        {
            // Reaches the message through GetMsgInfo, so the device and channel rules are the
            // same, then takes the signal from its SigList.
            CANMsgInfo msg = GetMsgInfo(direction, logicalId, chIdx, msgKey);
            if (msg == null)
            {
                return null;
            }
            Dictionary<CANSigKey, CANSigInfo> sigList = msg.SigList;
            if (sigList.ContainsKey(sigKey))
            {
                return sigList[sigKey];
            }
            return null;
        }
        private CANSigInfo GetSigInfoCANdb(DataRow dataRow)
        {
            string direction = (string)GetCellValue(dataRow, COLUMN_DIRECTION);
            ushort logicalId = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID));
            ushort chIdx = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX));
            CANMsgKey msgKey = GetMsgKey(dataRow);
            // The cast assumes a CANdb row; every caller checks GetCANSigKeyType first.
            CANSigKey sigKey = (CANSigKey)GetCellValue(dataRow, COLUMN_SIG_KEY);
            return GetSigInfoCANdb(direction, logicalId, chIdx, msgKey, sigKey);
        }

        /// <summary>
        /// ARXML counterpart of the CANdb walk, also used by the reset routines with both the live
        /// and the snapshot configuration.
        /// </summary>
        private ArxmlCANSigInfo GetSigInfoArxml(CANdbCfg candbcfg, string direction, ushort logicalId, ushort chIdx, ArxmlCANKey canKey, ArxmlCANFrameKey frameKey, ArxmlCANPduKey pduKey, ArxmlCANSigKey sigKey)
        {
            foreach (DevInfo devInfo in candbcfg.DevList)
            {
                if (devInfo.LogcalID == logicalId)
                {
                    Dictionary<ushort, CANChInfo> chList = devInfo.CANChList;

                    if (!chList.ContainsKey(chIdx))
                    {
                        return null;
                    }
                    Dictionary<ArxmlCANKey, ArxmlCANInfo> canList = chList[chIdx].ArxmlList;
                    if (!canList.ContainsKey(canKey))
                    {
                        return null;
                    }
                    Dictionary<ArxmlCANFrameKey, ArxmlCANFrameInfo> frameList = canList[canKey].FrameList;
                    if (!frameList.ContainsKey(frameKey))
                    {
                        return null;
                    }
                    Dictionary<ArxmlCANPduKey, ArxmlCANPduInfo> pduList = frameList[frameKey].PduList;
                    if (!pduList.ContainsKey(pduKey))
                    {
                        return null;
                    }
                    Dictionary<ArxmlCANSigKey, ArxmlCANSigInfo> sigList = pduList[pduKey].SigList;
                    if (sigList.ContainsKey(sigKey))
                    {
                        return sigList[sigKey];
                    }
                }
            }
            return null;
        }

        private ArxmlCANSigInfo GetSigInfoArxml(string direction, ushort logicalId, ushort chIdx, ArxmlCANKey canKey, ArxmlCANFrameKey frameKey, ArxmlCANPduKey pduKey, ArxmlCANSigKey sigKey)
        {
            ArxmlCANPduInfo pdu = GetPduInfo(direction, logicalId, chIdx, canKey, frameKey, pduKey);
            if (pdu == null)
            {
                return null;
            }
            Dictionary<ArxmlCANSigKey, ArxmlCANSigInfo> sigList = pdu.SigList;
            if (sigList.ContainsKey(sigKey))
            {
                return sigList[sigKey];
            }
            return null;
        }

        private ArxmlCANSigInfo GetSigInfoArxml(DataRow dataRow)
        {
            string direction = (string)GetCellValue(dataRow, COLUMN_DIRECTION);
            ushort logicalId = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID));
            ushort chIdx = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX));
            ArxmlCANKey canKey = GetCANKey(dataRow);
            ArxmlCANFrameKey frameKey = GetFrameKey(dataRow);
            ArxmlCANPduKey pduKey = GetPduKey(dataRow);
            ArxmlCANSigKey sigKey = (ArxmlCANSigKey)GetCellValue(dataRow, COLUMN_SIG_KEY);
            return GetSigInfoArxml(direction, logicalId, chIdx, canKey, frameKey, pduKey, sigKey);
        }

        private double GetManualValue(DataRow dataRow)
        {
            // MANUAL_VALUE holds numeric text, so double.Parse reads it back; text that is not a
            // number throws FormatException.
            return double.Parse((string)GetCellValue(dataRow, COLUMN_MANUAL_VALUE));
        }

        private double GetSignalValue(DataRow dataRow)
        {
            return double.Parse((string)GetCellValue(dataRow, COLUMN_SIGNAL_VALUE));
        }

        private SigValueType GetSignalValueType(DataRow dataRow)
        {
            return (SigValueType)Enum.Parse(typeof(SigValueType), (string)GetCellValue(dataRow, COLUMN_SIG_VALUE_TYPE));
        }
        #endregion

        #region attribute

        //属性の変更
        private void UpdateAttributeInfo(DataRow dataRow, string propertyName, object value, object oldValue)
        {
            // Routes a changed property by name to its handler; names not listed change nothing,
            // but the property grid is refreshed in every case.
            switch (propertyName)
            {
                case ATTRIBUTE_DLC:
                    UpdateDLC(dataRow, value, oldValue);
                    break;
                case ATTRIBUTE_TX_ENABLE:
                    UpdateTxEnable(dataRow, value);
                    break;
                case ATTRIBUTE_CYCLE_TIME:
                    UpdateCycleTime(dataRow, value, oldValue);
                    break;
                case ATTRIBUTE_MSG_UD_CALC_EN:
                    UpdateMsgUserDefCalcEnable(dataRow, value);
                    break;
                case ATTRIBUTE_SIG_UD_CALC_EN:
                    UpdateSigUserDefCalcEnable(dataRow, value);
                    break;
                case ATTRIBUTE_BASE_NUMBER:
                    UpdateBaseNumber(dataRow, value);
                    break;
                case ATTRIBUTE_ZERO_PADDING:
                    UpdateZeroPadding(dataRow, value);
                    break;
                case ATTRIBUTE_ZP_DIGITS:
                    UpdateZeroPaddingDigits(dataRow, value, oldValue);
                    break;
                case ATTRIBUTE_DEC_DIGITS:
                    UpdateDecimalDigits(dataRow, value, oldValue);
                    break;
            }

            //グリッド値の更新
            propertyGrid.Refresh();
        }

        /// <summary>
        /// DLCの変更
        /// </summary>
        private void UpdateDLC(DataRow dataRow, object value, object oldValue)
        {
            // The property value arrives boxed as a byte. Above 15 an error is shown and the old
            // DLC put back into the property grid; nothing is written.
            byte dlc = (byte)value;
            if (dlc < 0 || dlc > 15)
            {
                MessageBox.Show(Resources.Msg_SpecifyNumberOfInteger_Between0And8, Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ((AttributeInfo)propertyGrid.SelectedObject).DLC = (byte)oldValue;
                return;
            }

            int prmOffset = -1;
            //メッセージの長さの変更
            if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
            {
                CANMsgInfo msgInfo = GetMsgInfo(dataRow);
                prmOffset = msgInfo.PrmOffset;
                // CANdb stores the new length on the message and ARXML on the frame, while the
                // parameter offset comes from the message or, for ARXML, the PDU.
                msgInfo.Length = AttributeInfo.ConvertDLCToLength(dlc);
            }
            else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
            {
                ArxmlCANFrameInfo frameInfo = GetFrameInfo(dataRow);
                prmOffset = GetPduInfo(dataRow).PrmOffset;
                frameInfo.Length = AttributeInfo.ConvertDLCToLength(dlc);
            }

            //WriteParameter
            int prmIndex = prmOffset + 2 + 0x10000000;
            // The parameter index is the object's offset plus a fixed field number plus
            // 0x10000000: DLC uses 2, cycle time 3, message calc enable 4, Tx enable 5 and signal
            // calc enable 11; with offset 0x40 the DLC goes to 0x10000042.
            candbParam.SetParam(commander, prmIndex, dlc);
        }

        /// <summary>
        /// Txの変更
        /// </summary>
        private void UpdateTxEnable(DataRow dataRow, object value)
        {
            int prmOffset = -1;
            double sendValue = 0;
            //送信メッセージの有効無効の変更
            if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
            {
                CANMsgInfo msgInfo = GetMsgInfo(dataRow);
                prmOffset = msgInfo.PrmOffset;
                // The model flag is updated first, then the parameter gets 1 for enabled and 0 for
                // disabled at offset plus 5.
                msgInfo.TxEnable = (bool)value;
                if (msgInfo.TxEnable)
                {
                    sendValue = 1;
                }
            }
            else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
            {
                ArxmlCANPduInfo pduInfo = GetPduInfo(dataRow);
                prmOffset = pduInfo.PrmOffset;
                pduInfo.TxEnable = (bool)value;
                if (pduInfo.TxEnable)
                {
                    sendValue = 1;
                }
            }
            //WriteParameter
            int prmIndex = prmOffset + 5 + 0x10000000;
            candbParam.SetParam(commander, prmIndex, sendValue);
        }

        /// <summary>
        /// 周期[ms]の変更
        /// </summary>
        private void UpdateCycleTime(DataRow dataRow, object value, object oldValue)
        {
            uint CycleTime = (uint)value;
            // Values above 50000 are refused and the old value restored; otherwise the message or
            // PDU cycle time is updated and written at offset plus 3.
            if (CycleTime < 0 || CycleTime > 50000)
            {
                MessageBox.Show(Resources.Msg_SpecifyNumberOfInteger_Between0And50000, Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ((AttributeInfo)propertyGrid.SelectedObject).CycleTime = (uint)oldValue;
                return;
            }

            int prmOffset = -1;
            //周期の変更
            if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
            {
                CANMsgInfo msgInfo = GetMsgInfo(dataRow);
                msgInfo.CycleTime = CycleTime;
                prmOffset = msgInfo.PrmOffset;
            }
            else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
            {
                ArxmlCANPduInfo pduInfo = GetPduInfo(dataRow);
                pduInfo.CycleTimeMs = CycleTime;
                prmOffset = pduInfo.PrmOffset;
            }
            //WriteParameter
            int prmIndex = prmOffset + 3 + 0x10000000;
            candbParam.SetParam(commander, prmIndex, CycleTime);
        }

        /// <summary>
        /// メッセージの演算使用の変更
        /// </summary>
        private void UpdateMsgUserDefCalcEnable(DataRow dataRow, object value)
        {
            int prmOffset = -1;
            int userDefCalcId = -1;
            //メッセージの演算使用の変更
            if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
            {
                CANMsgInfo msgInfo = GetMsgInfo(dataRow);
                prmOffset = msgInfo.PrmOffset;
                userDefCalcId = msgInfo.UserDefCalcID;
            }
            else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
            {
                ArxmlCANPduInfo pduInfo = GetPduInfo(dataRow);
                prmOffset = pduInfo.PrmOffset;
                userDefCalcId = pduInfo.UserDefCalcId;
            }

            int userDefCalcEnable = 0;
            // Enabling needs a user-defined calculation ID of 0 or more on the message or PDU;
            // with -1 an error is shown and the checkbox reset to false. Disabling always writes
            // 0.
            if ((bool)value)
            {
                if (userDefCalcId < 0)
                {
                    MessageBox.Show(Resources.Msg_UserDefNotSetup, Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ((AttributeInfo)propertyGrid.SelectedObject).MsgUserDefCalcEnable = false;
                    return;
                }
                userDefCalcEnable = USER_DEF_CALC_ENABLE;
            }
            else
            {
                userDefCalcEnable = USER_DEF_CALC_DISABLE;
            }
            //WriteParameter
            int prmIndex = prmOffset + 4 + 0x10000000;
            candbParam.SetParam(commander, prmIndex, userDefCalcEnable);
        }

        /// <summary>
        /// 信号の演算使用の変更
        /// </summary>
        private void UpdateSigUserDefCalcEnable(DataRow dataRow, object value)
        {
            int prmOffset = -1;
            int userDefCalcId = -1;
            //信号の演算使用の変更
            if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
            {
                // Same as the message variant but for the signal: its own offset and calculation
                // ID are used and the flag goes to offset plus 11.
                CANSigInfo sigInfo = GetSigInfoCANdb(dataRow);
                prmOffset = sigInfo.PrmOffset;
                userDefCalcId = sigInfo.UserDefCalcID;
            }
            else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
            {
                ArxmlCANSigInfo sigInfo = GetSigInfoArxml(dataRow);
                prmOffset = sigInfo.PrmOffset;
                userDefCalcId = sigInfo.UserDefCalcId;
            }

            int userDefCalcEnable = 0;
            if ((bool)value)
            {
                if (userDefCalcId < 0)
                {
                    MessageBox.Show(Resources.Msg_UserDefNotSetup, Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ((AttributeInfo)propertyGrid.SelectedObject).SigUserDefCalcEnable = false;
                    return;
                }
                userDefCalcEnable = USER_DEF_CALC_ENABLE;
            }
            else
            {
                userDefCalcEnable = USER_DEF_CALC_DISABLE;
            }
            //WriteParameter
            int prmIndex = prmOffset + 11 + 0x10000000;
            candbParam.SetParam(commander, prmIndex, userDefCalcEnable);
        }

        private void UpdateBaseNumber(DataRow dataRow, object value)
        {
            // Stores the new base as its enum name, the form CreateViewSetting parses, then
            // re-formats both Manual and Signal from their raw values.
            SetCellValue(dataRow, COLUMN_BASE_NUMBER, ((BaseNumberType)value).ToString());
            UpdateManualString(dataRow);
            UpdateSignalString(dataRow);
        }

        private void UpdateZeroPadding(DataRow dataRow, object value)
        {
            // Stored as 'True' or 'False' for bool.Parse in CreateViewSetting.
            SetCellValue(dataRow, COLUMN_ZERO_PADDING, ((bool)value).ToString());
            UpdateManualString(dataRow);
            UpdateSignalString(dataRow);
        }

        private void UpdateZeroPaddingDigits(DataRow dataRow, object value, object oldValue)
        {
            int zeroPaddingDigits = (int)value;
            // 1 to 8 digits are accepted; outside that range the old value is put back into the
            // property grid and the row is unchanged.
            if (zeroPaddingDigits < 1 || zeroPaddingDigits > 8)
            {
                MessageBox.Show(Resources.Msg_SpecifyNumberOfInteger_Between1And8, Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ((ViewSettingInfo)propertyGrid.SelectedObject).ZeroPaddingDigits = (int)oldValue;
                return;
            }

            SetCellValue(dataRow, COLUMN_ZERO_PADDING_DIGITS, zeroPaddingDigits.ToString());
            UpdateManualString(dataRow);
            UpdateSignalString(dataRow);
        }

        private void UpdateDecimalDigits(DataRow dataRow, object value, object oldValue)
        {
            int decimalDigits = (int)value;
            // 0 to 10 decimal digits are accepted; outside that range the old value is restored
            // and the row is unchanged.
            if (decimalDigits < 0 || decimalDigits > 10)
            {
                MessageBox.Show(Resources.Msg_SpecifyNumberOfInteger_Between0And10, Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ((ViewSettingInfo)propertyGrid.SelectedObject).DecimalDigits = (int)oldValue;
                return;
            }

            SetCellValue(dataRow, COLUMN_DECIMAL_DIGITS, decimalDigits.ToString());
            UpdateManualString(dataRow);
            UpdateSignalString(dataRow);
        }
        private void UpdateManualString(DataRow dataRow)
        {
            // Formatting starts from the raw MANUAL_VALUE or SIGNAL_VALUE, not from the shown
            // text, so switching view settings back and forth does not compound rounding.
            string str = GetFormattedString(dataRow, GetManualValue(dataRow));
            SetCellValue(dataRow, COLUMN_MANUAL, str);
        }

        private void UpdateSignalString(DataRow dataRow)
        {
            string str = GetFormattedString(dataRow, GetSignalValue(dataRow));
            SetCellValue(dataRow, COLUMN_SIGNAL, str);
        }

        #endregion

        #region other process


        private CANSigKeyType GetCANSigKeyType(DataRow dataRow)
        {
            // The row kind is decided by the runtime type of the SIG_KEY cell: CANSigKey for CANdb
            // rows, ArxmlCANSigKey for ARXML rows; anything else, including an empty cell, throws
            // InvalidOperationException.
            if (GetCellValue(dataRow, COLUMN_SIG_KEY).GetType() == typeof(CANSigKey))
            {
                return CANSigKeyType.CANSigKey;
            }
            else if (GetCellValue(dataRow, COLUMN_SIG_KEY).GetType() == typeof(ArxmlCANSigKey))
            {
                return CANSigKeyType.ArxmlCANSigKey;
            }
            else
            {
                throw new InvalidOperationException("Failed to convert SigKey");
            }
        }

        private string GetFormattedString(DataRow dataRow, double value)
        {
            // Formats by the row's own base, padding and digit cells and its signal value type.
            return NumFormat.NumToString(value, CreateViewSetting(dataRow), GetSignalValueType(dataRow));
        }

        private ViewSettingInfo CreateViewSetting(DataRow dataRow)
        {
            ViewSettingInfo ViewSetting = new ViewSettingInfo();
            // The four cells must hold text that Enum.Parse, bool.Parse and int.Parse accept, such
            // as 'Hexadecimal', 'True', '4' and '2'.
            ViewSetting.BaseNumber = (BaseNumberType)Enum.Parse(typeof(BaseNumberType), (string)GetCellValue(dataRow, COLUMN_BASE_NUMBER));
            ViewSetting.ZeroPadding = bool.Parse((string)GetCellValue(dataRow, COLUMN_ZERO_PADDING));
            ViewSetting.ZeroPaddingDigits = int.Parse((string)GetCellValue(dataRow, COLUMN_ZERO_PADDING_DIGITS));
            ViewSetting.DecimalDigits = int.Parse((string)GetCellValue(dataRow, COLUMN_DECIMAL_DIGITS));
            return ViewSetting;
        }
        #endregion

        #region reset processing

        private void ResetGridItem()
        {
            // Puts every row, Tx and Rx, back to its initial display state: zero in the current
            // view format, the default switch label with index 0, value-table index 0 and Direct.
            foreach (DataRow dataRow in m_gridItem.Rows)
            {
                string signalStr = GetFormattedString(dataRow, 0);
                SetCellValue(dataRow, COLUMN_SIGNAL, signalStr);
                // The raw-value cells also get the formatted zero text, which GetManualValue and
                // GetSignalValue later parse as numbers.
                SetCellValue(dataRow, COLUMN_SIGNAL_VALUE, signalStr);
                SetCellValue(dataRow, COLUMN_MANUAL, signalStr);
                SetCellValue(dataRow, COLUMN_MANUAL_VALUE, signalStr);
                SetCellValue(dataRow, COLUMN_SWITCH, GetSwitchSignalLabel());
                SetCellValue(dataRow, COLUMN_SWITCH_INDEX, 0); // 信号に戻す
                SetCellValue(dataRow, COLUMN_VALTABLE_INDEX, 0);
                SetCellValue(dataRow, COLUMN_OPERATION, OPERATION_DIRECT);
                SetCellValue(dataRow, COLUMN_OPERATION_INDEX, 0);
            }
        }

        private void ResetViewSetting()
        {
            // Restores the commander defaults on every row; Reset runs this before ResetGridItem
            // so the zero text is formatted with the defaults.
            foreach (DataRow dataRow in m_gridItem.Rows)
            {
                SetCellValue(dataRow, COLUMN_BASE_NUMBER, GetBaseNumberType());
                SetCellValue(dataRow, COLUMN_ZERO_PADDING, GetZeroPadding());
                SetCellValue(dataRow, COLUMN_ZERO_PADDING_DIGITS, GetZeroPaddingDigits());
                SetCellValue(dataRow, COLUMN_DECIMAL_DIGITS, GetDecimalDigits());
            }
        }

        private void ResetAttributeCANdb()
        {
            //変更対象外
            if (GetControlType() == CONTROL_TYPE_DISPLAY)
            {
                return;
            }

            // The last message key starts as null, so the first Tx CANdb row always has its
            // message compared.
            ushort oldLogicalId = 0;
            ushort oldChIdx = 0;
            CANMsgKey oldMsgKey = null;
            foreach (DataRow dataRow in m_gridItem.Rows)
            {
                //Rxは除外
                if ((string)GetCellValue(dataRow, COLUMN_DIRECTION) == "Rx")
                {
                    continue;
                }

                // Only Tx CANdb rows are handled; Rx and ARXML rows are skipped.
                if (GetCellValue(dataRow, COLUMN_SIG_KEY).GetType() != typeof(CANSigKey))
                {
                    continue;
                }

                ushort logicalId = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID));
                ushort chIdx = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX));
                CANMsgKey msgKey = GetMsgKey(dataRow);
                CANSigKey sigKey = (CANSigKey)GetCellValue(dataRow, COLUMN_SIG_KEY);

                CANSigInfo sigInfo = GetSigInfoCANdb(m_txcandbcfg, "Tx", logicalId, chIdx, msgKey, sigKey);
                CANSigInfo sigInfoForReset = GetSigInfoCANdb(m_txcandbcfgForReset, "Tx", logicalId, chIdx, msgKey, sigKey);
                // The signal-level calc flag is compared for every row; UpdateAttributeInfo then
                // writes the snapshot's value as if it had been set in the property grid.
                if (sigInfo.UserDefCalcEnable != sigInfoForReset.UserDefCalcEnable)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_SIG_UD_CALC_EN, sigInfoForReset.UserDefCalcEnable, null);
                }

                // Message-level attributes are compared once per run of consecutive rows with the
                // same logical ID, channel and message key, relying on UpdateGridItem adding a
                // message's signals together.
                if (logicalId == oldLogicalId && chIdx == oldChIdx && msgKey.Equals(oldMsgKey))
                {
                    continue;
                }
                oldLogicalId = logicalId;
                oldChIdx = chIdx;
                // A clone is kept so the remembered key is a separate object from the one stored
                // in the row.
                oldMsgKey = (CANMsgKey)msgKey.Clone();

                CANMsgInfo msgInfo = GetMsgInfo(m_txcandbcfg, "Tx", logicalId, chIdx, msgKey);
                CANMsgInfo msgInfoForReset = GetMsgInfo(m_txcandbcfgForReset, "Tx", logicalId, chIdx, msgKey);
                // The snapshot length is passed as ConvertLengthToDLC of it, the same conversion
                // SetAttributeInfo shows; oldValue is null for all these calls.
                if (msgInfo.Length != msgInfoForReset.Length)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_DLC, AttributeInfo.ConvertLengthToDLC(msgInfoForReset.Length), null);
                }
                if (msgInfo.TxEnable != msgInfoForReset.TxEnable)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_TX_ENABLE, msgInfoForReset.TxEnable, null);
                }
                if (msgInfo.CycleTime != msgInfoForReset.CycleTime)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_CYCLE_TIME, msgInfoForReset.CycleTime, null);
                }
                if (msgInfo.UserDefCalcEnable != msgInfoForReset.UserDefCalcEnable)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_MSG_UD_CALC_EN, msgInfoForReset.UserDefCalcEnable, null);
                }
            }
        }

        private void ResetAttributeArxml()
        {
            //変更対象外
            if (GetControlType() == CONTROL_TYPE_DISPLAY)
            {
                return;
            }

            // Same procedure for Tx ARXML rows, grouped by frame and PDU key; the DLC comes from
            // the frame length and the other message-level attributes from the PDU.
            ushort oldLogicalId = 0;
            ushort oldChIdx = 0;
            ArxmlCANFrameKey oldFrameKey = null;
            ArxmlCANPduKey oldPduKey = null;
            foreach (DataRow dataRow in m_gridItem.Rows)
            {
                //Rxは除外
                if ((string)GetCellValue(dataRow, COLUMN_DIRECTION) == "Rx")
                {
                    continue;
                }

                if (GetCellValue(dataRow, COLUMN_SIG_KEY).GetType() != typeof(ArxmlCANSigKey))
                {
                    continue;
                }

                ushort logicalId = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID));
                ushort chIdx = Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX));
                ArxmlCANKey canKey = GetCANKey(dataRow);
                ArxmlCANFrameKey frameKey = GetFrameKey(dataRow);
                ArxmlCANPduKey pduKey = GetPduKey(dataRow);
                ArxmlCANSigKey sigKey = (ArxmlCANSigKey)GetCellValue(dataRow, COLUMN_SIG_KEY);

                ArxmlCANSigInfo sigInfo = GetSigInfoArxml(m_txcandbcfg, "Tx", logicalId, chIdx, canKey, frameKey, pduKey, sigKey);
                ArxmlCANSigInfo sigInfoForReset = GetSigInfoArxml(m_txcandbcfgForReset, "Tx", logicalId, chIdx, canKey, frameKey, pduKey, sigKey);
                if (sigInfo.UserDefCalcEnable != sigInfoForReset.UserDefCalcEnable)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_SIG_UD_CALC_EN, sigInfoForReset.UserDefCalcEnable, null);
                }

                if (logicalId == oldLogicalId && chIdx == oldChIdx && frameKey.Equals(oldFrameKey) && pduKey.Equals(oldPduKey))
                {
                    continue;
                }
                oldLogicalId = logicalId;
                oldChIdx = chIdx;
                oldFrameKey = (ArxmlCANFrameKey)frameKey.Clone();
                oldPduKey = (ArxmlCANPduKey)pduKey.Clone();

                ArxmlCANFrameInfo frameInfo = GetFrameInfo(m_txcandbcfg, "Tx", logicalId, chIdx, canKey, frameKey);
                ArxmlCANFrameInfo frameInfoForReset = GetFrameInfo(m_txcandbcfgForReset, "Tx", logicalId, chIdx, canKey, frameKey);
                ArxmlCANPduInfo pduInfo = GetPduInfo(m_txcandbcfg, "Tx", logicalId, chIdx, canKey, frameKey, pduKey);
                ArxmlCANPduInfo pduInfoForReset = GetPduInfo(m_txcandbcfgForReset, "Tx", logicalId, chIdx, canKey, frameKey, pduKey);

                if (frameInfo.Length != frameInfoForReset.Length)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_DLC, AttributeInfo.ConvertLengthToDLC((byte)frameInfoForReset.Length), null);
                }
                if (pduInfo.TxEnable != pduInfoForReset.TxEnable)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_TX_ENABLE, pduInfoForReset.TxEnable, null);
                }
                if (pduInfo.CycleTimeMs != pduInfoForReset.CycleTimeMs)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_CYCLE_TIME, pduInfoForReset.CycleTimeMs, null);
                }
                if (pduInfo.UserDefCalcEnable != pduInfoForReset.UserDefCalcEnable)
                {
                    UpdateAttributeInfo(dataRow, ATTRIBUTE_MSG_UD_CALC_EN, pduInfoForReset.UserDefCalcEnable, null);
                }
            }
        }

        private void ResetGridParamCANdb()
        {
            //変更対象外
            if (GetControlType() == CONTROL_TYPE_DISPLAY)
            {
                return;
            }

            // Undoes signal-level edits on the parameter side for Tx CANdb rows: a nonzero manual
            // value is set to 0 with switch index 1, a switch other than the default label is
            // reset, and a nonzero operation index is set back to 0.
            foreach (DataRow dataRow in m_gridItem.Rows)
            {
                //CANdb以外は除外
                if (GetCANSigKeyType(dataRow) != CANSigKeyType.CANSigKey)
                {
                    continue;
                }

                //Rxは除外
                if ((string)GetCellValue(dataRow, COLUMN_DIRECTION) == "Rx")
                {
                    continue;
                }

                CANSigInfo sigInfo = null;

                double manualvalue = 0;
                // The current cells are compared with the initial values, so this must run before
                // ResetGridItem overwrites them.
                if (double.Parse((string)GetCellValue(dataRow, COLUMN_MANUAL_VALUE)) != manualvalue)
                {
                    if (sigInfo == null)
                    {
                        sigInfo = GetSigInfoCANdb(dataRow);
                    }
                    // The signal object is looked up at most once per row and only when something
                    // has to be written.
                    candbParam.SetManual(commander, ((ParamOffset)sigInfo).PrmOffset, manualvalue, 1);
                }

                if ((string)GetCellValue(dataRow, COLUMN_SWITCH) != GetSwitchSignalLabel())
                {
                    if (sigInfo == null)
                    {
                        sigInfo = GetSigInfoCANdb(dataRow);
                    }
                    candbParam.ResetSwitch(commander, ((ParamOffset)sigInfo).PrmOffset);
                }
                // The value-table index is only cleared in the grid; nothing is sent for it.
                if ((int)GetCellValue(dataRow, COLUMN_VALTABLE_INDEX) != 0)
                {
                    SetCellValue(dataRow, COLUMN_VALTABLE_INDEX, 0);
                }
                if ((int)GetCellValue(dataRow, COLUMN_OPERATION_INDEX) != 0)
                {
                    if (sigInfo == null)
                    {
                        sigInfo = GetSigInfoCANdb(dataRow);
                    }
                    candbParam.SetOperation(commander, ((ParamOffset)sigInfo).PrmOffset, 0);
                }
            }
        }

        private void ResetGridParamArxml()
        {
            //変更対象外
            if (GetControlType() == CONTROL_TYPE_DISPLAY)
            {
                return;
            }

            // ARXML counterpart of ResetGridParamCANdb with the same order and rules.
            foreach (DataRow dataRow in m_gridItem.Rows)
            {
                //ARXML以外は除外
                if (GetCANSigKeyType(dataRow) != CANSigKeyType.ArxmlCANSigKey)
                {
                    continue;
                }

                //Rxは除外
                if ((string)GetCellValue(dataRow, COLUMN_DIRECTION) == "Rx")
                {
                    continue;
                }

                ArxmlCANSigInfo sigInfo = null;

                double manualvalue = 0;
                if (double.Parse((string)GetCellValue(dataRow, COLUMN_MANUAL_VALUE)) != manualvalue)
                {
                    if (sigInfo == null)
                    {
                        sigInfo = GetSigInfoArxml(dataRow);
                    }
                    candbParam.SetManual(commander, ((ParamOffset)sigInfo).PrmOffset, manualvalue, 1);
                }

                if ((string)GetCellValue(dataRow, COLUMN_SWITCH) != GetSwitchSignalLabel())
                {
                    if (sigInfo == null)
                    {
                        sigInfo = GetSigInfoArxml(dataRow);
                    }
                    candbParam.ResetSwitch(commander, ((ParamOffset)sigInfo).PrmOffset);
                }
                if ((int)GetCellValue(dataRow, COLUMN_VALTABLE_INDEX) != 0)
                {
                    SetCellValue(dataRow, COLUMN_VALTABLE_INDEX, 0);
                }
                if ((int)GetCellValue(dataRow, COLUMN_OPERATION_INDEX) != 0)
                {
                    if (sigInfo == null)
                    {
                        sigInfo = GetSigInfoArxml(dataRow);
                    }
                    candbParam.SetOperation(commander, ((ParamOffset)sigInfo).PrmOffset, 0);
                }
            }
        }

        /// <summary>
        /// リセット処理
        /// </summary>
        public void Reset()
        {
            try
            {
                // Nothing to reset before a file has been read.
                if (m_gridItem.Count == 0)
                {
                    return;
                }
                // candbParam.Enable takes the CDPID_SetParamEnable value for the reset's writes
                // and is set to true again at the end; if an exception is caught it keeps the
                // reset value.
                candbParam.Enable = (bool)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_SetParamEnable);

                ResetAttributeCANdb(); //m_txcandbcfgの情報を変更。これを基準にしたパラメータ設定を変更する関数を呼び出すため。
                ResetGridParamCANdb(); //CDPID_SetParamEnable="false"を設定している時は、無効なはず。
                ResetAttributeArxml(); //m_txcandbcfgの情報を変更。これを基準にしたパラメータ設定を変更する関数を呼び出すため。
                ResetGridParamArxml(); //CDPID_SetParamEnable="false"を設定している時は、無効なはず。

                // The live Tx configuration is replaced only after the attribute resets have
                // compared against it, and with a clone so the snapshot stays as it is for the
                // next Reset.
                m_txcandbcfg = (CANdbCfg)m_txcandbcfgForReset.Clone();
                // View settings are reset before the row values so the zero text uses the default
                // format; then the selection is refreshed.
                ResetViewSetting();
                ResetGridItem();
                RefreshPropertyGridView();
                candbParam.Enable = true;
            }
            catch (Exception ex)
            {
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, String.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        /// <summary>
        /// プロパティグリット表示の更新
        /// </summary>
        private void RefreshPropertyGridView()
        {
            // Selecting row 0's first cell and then the previously selected cell moves the
            // selection away and back onto the same cell; nothing happens when no cell is
            // selected.
            GridCell[] selectedCells = gridView1.GetSelectedCells();
            if (selectedCells.Length < 1)
            {
                return;
            }
            int rowHandle = selectedCells[0].RowHandle;
            GridColumn column = selectedCells[0].Column;
            GridColumn firstColumn = gridView1.Columns[COLUMN_DEVICE];

            if (rowHandle >= 0)
            {
                //ソートが変更されたとき、一つ下のVisibleColumnは変わるため、先頭要素restoreを使わない。
                //SelectionChenged起動を防止するため先頭要素を呼び起しておく。
                gridView1.SelectCell(0, firstColumn);
                gridView1.SelectCell(rowHandle, column);
            }
        }

        #endregion

        #region mointoring function

        /// <summary>
        /// CANモニタリングの初期化
        /// </summary>
        private bool InitMonitor()
        {
            // The monitor object is created even when monitoring ends up off, so ExitMonitor calls
            // Release on it in either case.
            m_canMonitor = new CANMonitor();
            IPAddress remote_ip = (IPAddress)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_IPAddress);
            if (IPAddress.Parse("0.0.0.0").Equals(remote_ip))
            {
                return false;
            }

            try
            {
                // Registers the receive callback; a SystemException from registration leaves
                // monitoring off.
                m_canMonitor.Regist(remote_ip, new UpdateParamOnReceiveEvent(UpdateParamOnReceiveEvent));
            }
            catch (SystemException)
            {
                return false;
            }

            // This runs before any rows are loaded, so the version check sends an empty request
            // array; a negative result shows a version-mismatch message and leaves monitoring off.
            if (CheckCompatibility() < 0)
            {
                return false;
            }

            // タイマーの生成
            monitorTimer = new System.Windows.Forms.Timer();
            // A WinForms timer ticks on the UI thread; it is created only when the earlier steps
            // succeeded, and StartMonitorTimer and StopMonitorTimer do nothing while it is null.
            monitorTimer.Tick += new EventHandler(UpdateMonitor);
            StartMonitorTimer();

            return true;
        }

        /// <summary>
        /// 互換性のチェック
        /// </summary>
        private int CheckCompatibility()
        {
            MonitorInfo[] monitor = CreateMonitorValues();
            int result = m_canMonitor.GetMonitorValues(monitor);
            if (result < 0)
            {
                commander.ShowMessageBox(Resources.Msg_VersionMismatch, Resources.CANDBLibrary);
            }
            return result;
        }

        /// <summary>
        /// CANモニタリングの終了
        /// </summary>
        private void ExitMonitor()
        {
            // Stops polling first, then detaches the receive callback; a new delegate over the
            // same method and target compares equal to the registered one, so Release can match
            // it.
            if (monitorTimer != null)
            {
                monitorTimer.Dispose();
                monitorTimer = null;
            }

            if (gridView1 != null)
            {
                gridView1.DestroyCustomization();
            }

            //CANモニタリングの終了
            if (m_canMonitor != null)
            {
                try
                {
                    m_canMonitor.Release(new UpdateParamOnReceiveEvent(UpdateParamOnReceiveEvent));
                }
                catch (SystemException)
                {
                }
            }
        }

        /// <summary>
        /// 観測情報の更新
        /// </summary>
        private void UpdateMonitor(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped while polling and restarted in finally, so the next tick is
                // scheduled only after the poll finishes and the interval is re-read from
                // CDPID_Interval each time.
                StopMonitorTimer();
                try
                {
                    GetMonitorData();
                }
                finally
                {
                    StartMonitorTimer();
                }
            }
            catch (Exception ex)
            {
                if (commander != null)
                {
                    commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, String.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                }
            }
        }

        /// <summary>
        /// 外部から変更があった時のイベント通知
        /// </summary>
        /// <param name="prmIndex">パラメタのオフセットインデックス</param>
        /// <param name="prmValue">パラメタ値</param>
        private void UpdateParamOnReceiveEvent(int prmIndex, double prmValue)
        {
            ParamObjectKey paramObjectKey;
            // Can run off the UI thread. Searches the CANdb objects of m_txcandbcfg for the
            // parameter index first, then the ARXML ones, and hands the result to the UI thread
            // with BeginInvoke without waiting.
            try
            {
                // CANdbメッセージがある場合の検索
                paramObjectKey = candbParam.SearchCANdbObject(prmIndex, prmValue, m_txcandbcfg, version);
                if (paramObjectKey == null)
                {
                    // CANdbメッセージがない場合の検索
                    paramObjectKey = candbParam.SearchArxmlObject(prmIndex, prmValue, m_txcandbcfg, version);
                }

                // InvokeRequiredプロパティは、呼び出し先のControl(Form)と呼び出し元が
                // 同じスレッドが、別スレッドかを判定し、Falseなら同一で、Trueなら別スレッド。
                if (InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        UpdateParamDisplay(paramObjectKey, prmValue);
                    });
                }
                else
                {
                    UpdateParamDisplay(paramObjectKey, prmValue);
                }
            }
            catch (Exception ex)
            {
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, String.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        private void UpdateParamDisplay(ParamObjectKey paramObjectKey, double value)
        {
            // No matching object means nothing is updated.
            if (paramObjectKey == null)
            {
                return;
            }

            // A key without a signal part is a message-level parameter; otherwise the parameter
            // belongs to one signal.
            if ((paramObjectKey.CANSigKey == null) && (paramObjectKey.ArxmlCANSigKey == null))
            {
                UpdateCANMsgParamDisplay(paramObjectKey, value);
            }
            else
            {
                UpdateCANSigParamDisplay(paramObjectKey, value);
            }
        }

        private void UpdateCANMsgParamDisplay(ParamObjectKey paramObjectKey, double value)
        {
            // Message-level values are shown only when the property grid holds exactly an
            // AttributeInfo or ReadOnlyAttributeInfo, so other types such as
            // ReadOnlyCycleTimeAttributeInfo fail this test, and only when the selected row is the
            // notified message.
            Object SelectedObject = propertyGrid.SelectedObject;
            if (SelectedObject == null)
            {
                return;
            }

            Type objType = SelectedObject.GetType();
            if ((objType != typeof(AttributeInfo)) && (objType != typeof(ReadOnlyAttributeInfo)))
            {
                return;
            }

            if (!IsActiveRow(paramObjectKey))
            {
                return;
            }

            DataRow dataRow = GetDataRow(paramObjectKey);
            if (dataRow == null)
            {
                return;
            }

            // The shown values are re-read from the configuration objects; the received value
            // itself is not used here.
            AttributeInfo attributeInfo = (AttributeInfo)SelectedObject;
            if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
            {
                CANMsgInfo msgInfo = GetMsgInfo(dataRow);
                if (msgInfo == null)
                {
                    return;
                }

                //グリット項目を更新
                attributeInfo.DLC = AttributeInfo.ConvertLengthToDLC(msgInfo.Length);
                attributeInfo.TxEnable = msgInfo.TxEnable;
                attributeInfo.CycleTime = msgInfo.CycleTime;
                attributeInfo.MsgUserDefCalcEnable = msgInfo.UserDefCalcEnable;
            }
            else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
            {
                ArxmlCANFrameInfo frameInfo = GetFrameInfo(dataRow);
                ArxmlCANPduInfo pduInfo = GetPduInfo(dataRow);

                //グリット項目を更新
                attributeInfo.DLC = AttributeInfo.ConvertLengthToDLC((byte)frameInfo.Length);
                attributeInfo.TxEnable = pduInfo.TxEnable;
                attributeInfo.CycleTime = pduInfo.CycleTimeMs;
                attributeInfo.MsgUserDefCalcEnable = pduInfo.UserDefCalcEnable;
            }
            UpdatePropertyGrid(attributeInfo);
        }

        private void UpdatePropertyGrid(AttributeInfo attributeInfo)
        {
            // Called off the UI thread, it posts itself and waits at most 100 ms before returning
            // either way.
            if (InvokeRequired)
            {
                IAsyncResult iar = BeginInvoke(new DelegateUpdateParam(UpdatePropertyGrid), new object[] { attributeInfo });
                iar.AsyncWaitHandle.WaitOne(100);
                return;
            }

            propertyGrid.SelectedObject = attributeInfo;
            propertyGrid.Refresh();
        }

        private void RefreshUltraGrid()
        {
            ExecMode mdlmode = (ExecMode)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode);
            // Grid repaints from receive events are skipped in Common mode.
            if (mdlmode == ExecMode.Common)
            {
                return;
            }
            if (InvokeRequired)
            {
                IAsyncResult iar = BeginInvoke(new DelegateRefreshGrid(RefreshUltraGrid));
                iar.AsyncWaitHandle.WaitOne(100);
                return;
            }

            gridControl1.Refresh();
        }

        private void UpdateCANSigParamDisplay(ParamObjectKey paramObjectKey, double value)
        {
            try
            {
                DataRow dataRow = GetDataRow(paramObjectKey);
                if (dataRow == null)
                {
                    return;
                }
                // The index in the key decides what is updated: 12 Manual, 13 Switch, 15 the
                // value-table index, 14 Operation and 11 the signal calc flag in the property
                // grid; other indexes change nothing.
                int prmOffset = paramObjectKey.Index;

                //Index別にセット
                if (prmOffset == 12)
                {
                    // Both the formatted Manual text and the raw MANUAL_VALUE are written, so
                    // later re-formatting starts from the received number.
                    SetCellValue(dataRow, COLUMN_MANUAL, GetFormattedString(dataRow, value));  //セルベースの表示にするためにここも追記。
                    SetCellValue(dataRow, COLUMN_MANUAL_VALUE, value.ToString());

                    RefreshUltraGrid();
                }
                else if (prmOffset == 13) // スイッチ->テーブル
                {
                    // For switch value 5 the stored value-table index is added before looking up
                    // the label, e.g. value 5 with value-table index 2 looks up entry 7; other
                    // values look up their own entry. SWITCH_INDEX is always stored, the label
                    // only when the lookup succeeds.
                    int intValue = (int)value;
                    int offset = 0;
                    if (intValue == 5)
                    {
                        offset = (int)GetCellValue(dataRow, COLUMN_VALTABLE_INDEX);
                    }
                    SetCellValue(dataRow, COLUMN_SWITCH_INDEX, intValue);

                    RepositoryItemLookUpEdit edit = gridView1.Columns[COLUMN_SWITCH].ColumnEdit as RepositoryItemLookUpEdit;
                    if (edit != null)
                    {
                        string valueStr = string.Empty;
                        List<string> ValueStringList = edit.DataSource as List<string>;
                        if ((ValueStringList != null) && (ValueStringList.TryGetValue(intValue + offset, out valueStr)))
                        {
                            SetCellValue(dataRow, COLUMN_SWITCH, valueStr);
                            RefreshUltraGrid();
                        }
                    }
                }
                else if (prmOffset == 15)
                {
                    // With a switch index other than 5 only the value-table index is stored; with
                    // 5 the switch label also moves to entry 5 plus the new value.
                    if ((int)GetCellValue(dataRow, COLUMN_SWITCH_INDEX) != 5)
                    {
                        SetCellValue(dataRow, COLUMN_VALTABLE_INDEX, (int)value);
                        RefreshUltraGrid();
                    }
                    else
                    {
                        int switchIndex = 5 + (int)value;
                        SetCellValue(dataRow, COLUMN_VALTABLE_INDEX, (int)value);

                        RepositoryItemLookUpEdit edit = gridView1.Columns[COLUMN_SWITCH].ColumnEdit as RepositoryItemLookUpEdit;
                        if (edit != null)
                        {
                            string valueStr = string.Empty;
                            List<string> ValueStringList = edit.DataSource as List<string>;
                            if ((ValueStringList != null) && (ValueStringList.TryGetValue(switchIndex, out valueStr)))
                            {
                                SetCellValue(dataRow, COLUMN_SWITCH, valueStr);
                                RefreshUltraGrid();
                            }
                        }
                    }
                }
                else if (prmOffset == 14)
                {
                    // The operation text follows the index in the operation list, e.g. 1 shows
                    // 'Offset'.
                    SetCellValue(dataRow, COLUMN_OPERATION_INDEX, (int)value);

                    RepositoryItemLookUpEdit edit = gridView1.Columns[COLUMN_OPERATION].ColumnEdit as RepositoryItemLookUpEdit;
                    if (edit != null)
                    {
                        string valueStr = string.Empty;
                        List<string> ValueStringList = edit.DataSource as List<string>;
                        if ((ValueStringList != null) && (ValueStringList.TryGetValue((int)value, out valueStr)))
                        {
                            SetCellValue(dataRow, COLUMN_OPERATION, valueStr);
                            RefreshUltraGrid();
                        }
                    }
                }
                else if (prmOffset == 11)
                {
                    // The signal calc flag is taken from the configuration and shown only under
                    // the same property-grid type and active-row conditions as message-level
                    // values.
                    Object SelectedObject = propertyGrid.SelectedObject;
                    if (SelectedObject == null)
                    {
                        return;
                    }

                    Type objType = SelectedObject.GetType();
                    if ((objType != typeof(AttributeInfo)) && (objType != typeof(ReadOnlyAttributeInfo)))
                    {
                        return;
                    }

                    if (!IsActiveRow(paramObjectKey))
                    {
                        return;
                    }

                    bool userDefCalcEnable = false;
                    AttributeInfo attributeInfo;

                    if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
                    {
                        CANSigInfo sigInfo = GetSigInfoCANdb(dataRow);
                        if (sigInfo == null)
                        {
                            return;
                        }
                        userDefCalcEnable = sigInfo.UserDefCalcEnable;
                    }
                    else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
                    {
                        ArxmlCANSigInfo sigInfo = GetSigInfoArxml(dataRow);
                        if (sigInfo == null)
                        {
                            return;
                        }
                        userDefCalcEnable = sigInfo.UserDefCalcEnable;
                    }

                    attributeInfo = (AttributeInfo)SelectedObject;
                    attributeInfo.SigUserDefCalcEnable = userDefCalcEnable;
                    UpdatePropertyGrid(attributeInfo);
                }
            }
            catch (Exception ex)
            {
                commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, String.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        private void StartMonitorTimer()
        {
            // CDPID_Interval is a string giving milliseconds; a WinForms Timer rejects an interval
            // below 1.
            int intervalTime = int.Parse((string)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_Interval));
            StartMonitorTimer(intervalTime);
        }

        private void StartMonitorTimer(int interval)
        {
            if (monitorTimer != null)
            {
                // Off the UI thread the call is posted and waited for up to 100 ms.
                if (InvokeRequired)
                {
                    IAsyncResult iar = BeginInvoke(new DelegateStartMonitorTimer(StartMonitorTimer), new object[] { interval });
                    iar.AsyncWaitHandle.WaitOne(100);
                    return;
                }

                monitorTimer.Interval = interval;
                monitorTimer.Start();
            }
        }

        private void StopMonitorTimer()
        {
            if (monitorTimer != null)
            {
                if (InvokeRequired)
                {
                    IAsyncResult iar = BeginInvoke(new DelegateStopMonitorTimer(StopMonitorTimer));
                    iar.AsyncWaitHandle.WaitOne(100);
                    return;
                }

                monitorTimer.Stop();
            }
        }

        /// <summary>
        /// 選択中の行が通知されたメッセージ・信号の行ならtrue
        /// </summary>
        private bool IsActiveRow(ParamObjectKey paramObjectKey)
        {
            // True only if the first selected row has the event's logical ID, channel and message
            // ID and, when the event names a signal, the same signal key; with no selection or a
            // group row selected it is false.
            EventDataKey eventDataKey = paramObjectKey.EventDataKey;
            int[] selectIndexes = gridView1.GetSelectedRows();
            if (selectIndexes.Length < 1)
            {
                return false;
            }
            int rowIdx = gridView1.ViewRowHandleToDataSourceIndex(selectIndexes[0]);
            if (rowIdx < 0)
            {
                return false;
            }
            DataRow dataRow = m_gridItem.Rows[rowIdx];
            if (Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID)) != eventDataKey.LogicalID)
            {
                return false;
            }
            if (Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX)) != eventDataKey.Ch)
            {
                return false;
            }
            if (GetMsgID(dataRow) != eventDataKey.ID)
            {
                return false;
            }
            if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
            {
                CANSigKey sigKey = paramObjectKey.CANSigKey;
                // A message-level event carries no signal key and so matches any signal row of
                // that message.
                if (sigKey != null)
                {
                    CANSigKey current_sigKey = (CANSigKey)GetCellValue(dataRow, COLUMN_SIG_KEY);
                    CANSigComparer comparer = new CANSigComparer();
                    if (!comparer.Equals(sigKey, current_sigKey))
                    {
                        return false;
                    }
                }
            }
            else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
            {
                ArxmlCANSigKey sigKey = paramObjectKey.ArxmlCANSigKey;
                if (sigKey != null)
                {
                    ArxmlCANSigKey current_sigKey = (ArxmlCANSigKey)GetCellValue(dataRow, COLUMN_SIG_KEY);
                    if (sigKey.CompareTo(current_sigKey) != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private DataRow GetDataRow(ParamObjectKey paramObjectKey)
        {
            // Linear scan in load order returning the first Tx row that matches; for a
            // message-level event that is the first signal row of the message.
            EventDataKey eventDataKey = paramObjectKey.EventDataKey;

            DataRowCollection listDataRow = m_gridItem.Rows;

            int count = listDataRow.Count;
            for (int i = 0; i < count; i++)
            {
                DataRow dataRow = listDataRow[i];
                if ((string)GetCellValue(dataRow, COLUMN_DIRECTION) == "Rx")
                {
                    continue;
                }
                if (Convert.ToUInt16(GetCellValue(dataRow, COLUMN_LOGICAL_ID)) != eventDataKey.LogicalID)
                {
                    continue;
                }
                if (Convert.ToUInt16(GetCellValue(dataRow, COLUMN_CH_IDX)) != eventDataKey.Ch)
                {
                    continue;
                }
                if (GetMsgID(dataRow) != eventDataKey.ID)
                {
                    continue;
                }
                if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
                {
                    CANSigKey sigKey = paramObjectKey.CANSigKey;
                    if (sigKey != null)
                    {
                        CANSigKey current_sigKey = (CANSigKey)GetCellValue(dataRow, COLUMN_SIG_KEY);
                        CANSigComparer comparer = new CANSigComparer();
                        if (!comparer.Equals(sigKey, current_sigKey))
                        {
                            continue;
                        }
                    }
                }
                else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
                {
                    ArxmlCANSigKey sigKey = paramObjectKey.ArxmlCANSigKey;
                    if (sigKey != null)
                    {
                        ArxmlCANSigKey current_sigKey = (ArxmlCANSigKey)GetCellValue(dataRow, COLUMN_SIG_KEY);
                        if (sigKey.CompareTo(current_sigKey) != 0)
                        {
                            continue;
                        }
                    }
                }
                return dataRow;
            }
            return null;
        }

        private void UpdateSignalSetEnable()
        {
            // Common and CANdbMessage modes allow editing Manual, Switch and Operation and enable
            // polling; every other mode turns both off.
            ExecMode mdlmode = (ExecMode)commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode);
            bool canEditEnabled = false;
            if ((mdlmode == ExecMode.Common) || (mdlmode == ExecMode.CANdbMessage))
            {
                canEditEnabled = true;
                m_monitorEnable = true;
            }
            else
            {
                canEditEnabled = false;
                m_monitorEnable = false;
            }

            GridView view = gridControl1.MainView as GridView;
            view.Columns[COLUMN_MANUAL].OptionsColumn.AllowEdit = canEditEnabled;
            view.Columns[COLUMN_SWITCH].OptionsColumn.AllowEdit = canEditEnabled;
            view.Columns[COLUMN_OPERATION].OptionsColumn.AllowEdit = canEditEnabled;
        }

        private void SetAttributeInfo(AttributeInfo attributeInfo, DataRow dataRow)
        {
            // Copies message or PDU attributes and the signal calc flag into the given object;
            // objects that cannot be found leave those properties at their defaults. The row's own
            // view settings are always copied.
            if (GetCANSigKeyType(dataRow) == CANSigKeyType.CANSigKey)
            {
                CANMsgInfo msgInfo = GetMsgInfo(dataRow);
                if (msgInfo != null)
                {
                    attributeInfo.DLC = AttributeInfo.ConvertLengthToDLC(msgInfo.Length);
                    attributeInfo.TxEnable = msgInfo.TxEnable;
                    attributeInfo.CycleTime = msgInfo.CycleTime;
                    attributeInfo.MsgUserDefCalcEnable = msgInfo.UserDefCalcEnable;
                }
                CANSigInfo sigInfo = GetSigInfoCANdb(dataRow);
                if (sigInfo != null)
                {
                    attributeInfo.SigUserDefCalcEnable = sigInfo.UserDefCalcEnable;
                }
            }
            else if (GetCANSigKeyType(dataRow) == CANSigKeyType.ArxmlCANSigKey)
            {
                ArxmlCANFrameInfo frameInfo = GetFrameInfo(dataRow);
                ArxmlCANPduInfo pduInfo = GetPduInfo(dataRow);
                if ((frameInfo != null) && (pduInfo != null))
                {
                    attributeInfo.DLC = AttributeInfo.ConvertLengthToDLC((byte)frameInfo.Length);
                    attributeInfo.TxEnable = pduInfo.TxEnable;
                    attributeInfo.CycleTime = pduInfo.CycleTimeMs;
                    attributeInfo.MsgUserDefCalcEnable = pduInfo.UserDefCalcEnable;
                }
                ArxmlCANSigInfo sigInfo = GetSigInfoArxml(dataRow);
                if (sigInfo != null)
                {
                    attributeInfo.SigUserDefCalcEnable = sigInfo.UserDefCalcEnable;
                }
            }
            ViewSettingInfo viewSetting = CreateViewSetting(dataRow);
            attributeInfo.BaseNumber = viewSetting.BaseNumber;
            attributeInfo.ZeroPadding = viewSetting.ZeroPadding;
            attributeInfo.ZeroPaddingDigits = viewSetting.ZeroPaddingDigits;
            attributeInfo.DecimalDigits = viewSetting.DecimalDigits;

            propertyGrid.SelectedObject = attributeInfo;
        }

        /// <summary>
        /// CANモニタリング
        /// </summary>
        private void GetMonitorData()
        {
            // Polling is skipped while the execution mode disables monitoring; the timer keeps
            // running.
            if (!m_monitorEnable)
            {
                return;
            }

            // GetMonitorValues fills the entries, and each entry's value is then written to the
            // row at the entry's index.
            MonitorInfo[] monitor = CreateMonitorValues();
            if (monitor != null)
            {
                m_canMonitor.GetMonitorValues(monitor);
                UpdateMonitorData(monitor);
            }
        }

        /// <summary>
        /// モニターの情報管理配列作成
        /// </summary>
        private MonitorInfo[] CreateMonitorValues()
        {
            // One entry per data row the view currently shows, so filtered-out rows are not
            // polled; a filter leaving 3 of 10 rows gives 3 entries, each holding that row's index
            // in m_gridItem.Rows.
            int rowCount = gridView1.DataRowCount;

            MonitorInfo[] monitorInfos = new MonitorInfo[rowCount];

            for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
            {
                int versionListIndex = gridView1.ViewRowHandleToDataSourceIndex(rowIdx);
                monitorInfos[rowIdx].index = versionListIndex;
            }
            return monitorInfos;
        }

        /// <summary>
        /// 受信した値の画面反映機能
        /// </summary>
        private void UpdateMonitorData(MonitorInfo[] monitorValues)
        {
            DataRowCollection rows = m_gridItem.Rows;

            foreach (MonitorInfo monitor in monitorValues)
            {
                // A valid index updates both the formatted Signal text and the raw SIGNAL_VALUE; a
                // negative index is only logged.
                if (monitor.index > -1)
                {
                    DataRow dataRow = rows[monitor.index];
                    double value = monitor.value;
                    SetCellValue(dataRow, COLUMN_SIGNAL, GetFormattedSignalValue(dataRow, value));
                    SetCellValue(dataRow, COLUMN_SIGNAL_VALUE, value.ToString());
                }
                else
                {
                    commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, String.Format("Error occurred in {0}: Index is invalid", System.Reflection.MethodBase.GetCurrentMethod().Name));
                }
            }
        }

        #endregion
        #region process of cell value
        /// <summary>
        /// Each overload writes one cell under the shared lock; the overloads differ only in the
        /// value types callers pass.
        /// </summary>
        private void SetCellValue(DataRow dataRow, int column, string value)
        {
            lock (dataTableLock)
            {
                dataRow[column] = value;
            }
        }

        private void SetCellValue(DataRow dataRow, int column, int value)
        {
            lock (dataTableLock)
            {
                dataRow[column] = value;
            }
        }

        private void SetCellValue(DataRow dataRow, int column, object value)
        {
            lock (dataTableLock)
            {
                dataRow[column] = value;
            }
        }

        /// <summary>
        /// Reads one cell under the same lock; the caller casts the result, so a cell type other
        /// than the cast throws InvalidCastException.
        /// </summary>
        private object GetCellValue(DataRow dataRow, int column)
        {
            object value;
            lock (dataTableLock)
            {
                value = dataRow[column];
            }
            return value;
        }
        #endregion
        public void InitCANDBList(string in_Valus)
        {
            // ftpEnable is false while the item is added so the selection handler ignores any
            // change, and is true afterwards even if it was false before.
            ftpEnable = false;
            cboCANDBList.Items.Add(in_Valus);
            ftpEnable = true;
        }
        public int SelectCANDBIndex
        {
            get
            {
                return cboCANDBList.SelectedIndex;
            }
            set
            {
                // Values not below the item count are ignored; off the UI thread the selection is
                // posted without waiting, and a changed selection raises SelectedIndexChanged,
                // which loads that entry.
                if (cboCANDBList.Items.Count > value)
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke((MethodInvoker)delegate
                        {
                            cboCANDBList.SelectedIndex = value;
                        });
                    }
                    else
                    {
                        cboCANDBList.SelectedIndex = value;
                    }
                }
            }
        }
        private void cboCANDBList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the chosen entry, then records and reports the index now selected; after a
            // failed load that is the previous index ChangeCANDB restored.
            if (!ftpEnable)
            {
                return;
            }
            ChangeCANDB();
            currentCANdbIndex = cboCANDBList.SelectedIndex;
            commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SelectCANDBIndex, cboCANDBList.SelectedIndex);

        }

        private void ChangeCANDB()
        {
            if (!ftpEnable)
            {
                return;
            }
            int selectIndex = cboCANDBList.SelectedIndex;
            if (selectIndex >= 0)
            {

                // A negative result from the commander means the load failed: the combo box is set
                // back to the last good index with the guard off, so no second load starts, and
                // the grid keeps its rows.
                if (commander.LoadCANDBFile(selectIndex, cboCANDBList.Text) < 0)
                {
                    ftpEnable = false;
                    cboCANDBList.SelectedIndex = currentCANdbIndex;
                    ftpEnable = true;
                    return;
                }
                // On success the bin file is read again and the grid rebuilt from it.
                ReadBinFile();

            }
        }

        #region designer

        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components when called with disposing true; monitoring is
            // stopped separately through Terminate.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a three-row layout: a 50-pixel top strip with the CANDB selector and Reset, the
        /// grid and property grid side by side in a splitter filling the middle, and a 40-pixel
        /// bottom strip with Close. The window has no control box, and the grid, form and control
        /// event handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cboCANDBList = new System.Windows.Forms.ComboBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.closeButton = new System.Windows.Forms.Button();
            this.pnlTop.SuspendLayout();
            this.pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.label1);
            this.pnlTop.Controls.Add(this.cboCANDBList);
            this.pnlTop.Controls.Add(this.btnReset);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTop.Location = new System.Drawing.Point(3, 3);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(918, 44);
            this.pnlTop.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Switch CANDB:";
            // 
            // cboCANDBList
            // 
            this.cboCANDBList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCANDBList.FormattingEnabled = true;
            this.cboCANDBList.Location = new System.Drawing.Point(110, 15);
            this.cboCANDBList.Name = "cboCANDBList";
            this.cboCANDBList.Size = new System.Drawing.Size(229, 21);
            this.cboCANDBList.TabIndex = 1;
            this.cboCANDBList.SelectedIndexChanged += new System.EventHandler(this.cboCANDBList_SelectedIndexChanged);
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.Location = new System.Drawing.Point(834, 12);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 25);
            this.btnReset.TabIndex = 0;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // pnlGrid
            // 
            this.pnlGrid.Controls.Add(this.splitContainerMain);
            this.pnlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrid.Location = new System.Drawing.Point(3, 53);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(918, 405);
            this.pnlGrid.TabIndex = 3;
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.gridControl1);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainerMain.Size = new System.Drawing.Size(918, 405);
            this.splitContainerMain.SplitterDistance = 741;
            this.splitContainerMain.TabIndex = 1;
            this.splitContainerMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerMain_SplitterMoved);
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(741, 405);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
            this.gridView1.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEditForEditing);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView1.EndGrouping += new System.EventHandler(this.gridView1_EndGrouping);
            this.gridView1.FocusedRowObjectChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowObjectChangedEventHandler(this.gridView1_FocusedRowObjectChanged);
            this.gridView1.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanging);
            this.gridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridView1_KeyDown);
            this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ControlLight;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(173, 405);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pnlBottom, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnlTop, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlGrid, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(924, 501);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.closeButton);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBottom.Location = new System.Drawing.Point(3, 464);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(918, 34);
            this.pnlBottom.TabIndex = 5;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.Location = new System.Drawing.Point(834, 8);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 4;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(924, 501);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(700, 376);
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CAN";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.Shown += new System.EventHandler(this.MainWindow_Shown);
            this.LocationChanged += new System.EventHandler(this.MainWindow_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.MainWindow_SizeChanged);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlGrid.ResumeLayout(false);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Delegate types used to post timer, grid and property-grid updates to the UI thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void DelegateRefreshGrid();
        private delegate void DelegateStartMonitorTimer(int interval);
        private delegate void DelegateStopMonitorTimer();
        private delegate void DelegateUnSortColumn(GridColumn column);
        private delegate void DelegateUpdateParam(AttributeInfo attributeInfo);
    }
}

/*
 * A WinForms user control that shows one grid row per configured unit and lets the user switch
 * each unit's DC power parameter between Off and On. PostInitialize or ChangeTarget must be called
 * first. They store the index-to-name dictionary, the start index and the unit list, then
 * InternalChangeTarget rebuilds the rows and two lookup maps: parameter name to row, and unit name
 * to row. Clicks, Import and SetPowerSetting change rows through PowerButtonOn/Off, which queue
 * SetPrmEventArgs entries; RaiseChangePrmEvent hands these to ChangePrmNotify and then clears
 * them. ReflectPrm pushes outside values into the rows without queuing anything, while
 * GetPowerSetting, Export and PrmValueCol read the state back. Most methods catch and log their
 * own exceptions, but Import and Export let failures reach the caller.
 */
namespace BrariVan.RelayControl
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using BrariVan.RelayControl.RelayCtrlLib.PowerCtrl;
    using TorveVia.Interface.Common;
    using TorveVia.Interface.Enum.Log;

    using NordaTec.TcNgi.Components.RelayCfgInfo;

    using Model;
    using DevExpress.Utils;
    using DevExpress.XtraGrid.Columns;

    /// <summary>
    /// PMC調整用のコンポーネントクラス。
    /// </summary>
    public class PowerCtrl : UserControl
    {
        //--------------------------------------------------
        // Typedef
        //--------------------------------------------------
        #region Typedef

        /// <summary>
        /// UltraGridのColumn名称
        /// </summary>
        private const string k_bsColumnKey_UnitCh = "UnitCh";
        /// <summary>
        /// Name of the column holding each row's Off/On text. GetPowerSetting also writes this same
        /// string as PowerTypeName, so an exported file names a column that SetPowerSetting will
        /// find when the file is imported again.
        /// </summary>
        private const string k_bsColumnKey_DCPower = "DCPower";

        /// <summary>
        /// Column that stores a row's cCellTagInfo object. InitUltraGrid hides it, and a null value
        /// marks a row whose unit got no power parameter.
        /// </summary>
        private const string k_bsColumnKey_Tag = "Tag";

        /// <summary>
        /// UltraGridに表示するセルのラベル名称
        /// </summary>
        private const string k_bsCellLabel_Off = "Off";
        /// <summary>
        /// These labels go into every new cCellTagInfo and into DCPower. Every state check compares
        /// DCPower with the labels held by the tag, so a cell holding any other text counts as
        /// neither Off nor On.
        /// </summary>
        private const string k_bsCellLabel_On = "On";

        #endregion
        //--------------------------------------------------
        // Field
        //--------------------------------------------------
        #region Field

        /// <summary>
        /// ロガー
        /// </summary>
        internal static ILog Log
        {
            // Reads the logger from Configuration on every access. Callers use ?., so a null
            // logger drops the message without an error.
            get { return Configuration.Log; }
        }

        /// <summary>
        /// 変更パラメータ通知イベント
        /// </summary>
        public event SetPrmListDelegate ChangePrmNotify;

        /// <summary>
        /// Gcompの列インデックスからパラメータ名称変換用ディクショナリ
        /// </summary>
        private Dictionary<int, string> m_prmColFromIndex;

        /// <summary>
        /// パラメータ名称とセルを紐づけるディクショナリ
        /// </summary>
        private Dictionary<string, dtPower.dtPowerRow> m_cellColFromPrmName = new Dictionary<string, dtPower.dtPowerRow>();

        /// <summary>
        /// Maps the unit name shown in UnitCh to its row, so SetPowerSetting can find rows by the
        /// names in a loaded file. It holds every row, tagged or not. If two units share a name,
        /// the second Add fails and is logged, and the name keeps pointing to the first row.
        /// </summary>
        private Dictionary<string, dtPower.dtPowerRow> m_gridRowColFromUnitName = new Dictionary<string, dtPower.dtPowerRow>();

        /// <summary>
        /// リレー入力エリアの開始列インデックス
        /// </summary>
        private int m_relayPrmStartIndex;

        /// <summary>
        /// ユニット個別設定情報リスト
        /// </summary>
        private List<PowerConfigInfo> m_powerConfigInfoList;

        /// <summary>
        /// データテーブル
        /// </summary>
        private dtPower m_dtPower;

        /// <summary>
        /// パラメータ通知イベント引数
        /// </summary>
        private List<SetPrmEventArgs> m_prmListEventArgs = new List<SetPrmEventArgs>();

        /// <summary>
        /// 必要なデザイナー変数
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sits between the grid and the first table of m_dtPower; the constructor sets its
        /// DataSource.
        /// </summary>
        private System.Windows.Forms.BindingSource dtPowerBindingSource;
        /// <summary>
        /// Grid control docked over the whole user control; ugPower is its main view.
        /// </summary>
        private DevExpress.XtraGrid.GridControl ugPowerControl;
        /// <summary>
        /// The view whose row handles, selection and RowCount the methods here use. Its click,
        /// style and menu handlers are attached in InitializeComponent.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView ugPower;
        #endregion
        //--------------------------------------------------
        // Method
        //--------------------------------------------------
        #region Method

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PowerCtrl()
        {
            // Must run first, because it creates the BindingSource, grid and view that the
            // following lines configure.
            this.InitializeComponent();

            // 
            // データテーブル設定
            // 
            this.m_dtPower = new dtPower();
            m_dtPower.DataSetName = "m_dtPower";
            m_dtPower.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // The grid is bound to the table rather than the dataset. Rows added to Tables[0] by
            // AddPowerConfigToRow therefore show up directly, and ClearGridRow empties the grid.
            this.dtPowerBindingSource.DataSource = this.m_dtPower.Tables[0];
            // InitUltraGrid runs after this binding and configures the columns the view then has.
            this.ugPowerControl.DataSource = this.dtPowerBindingSource;

            // 
            // UltraGrid初期化
            // 
            this.InitUltraGrid();
        }

        /// <summary>
        /// パラメータ値一覧取得・設定
        /// </summary>
        /// <returns>パラメータ値</returns>
        public Dictionary<string, int> PrmValueCol
        {
            // Collects the current value of every tagged row, keyed by parameter name. For
            // example, a row tagged A with PrmValue 1 and a row tagged B with PrmValue 0 give
            // {A:1, B:0}. Rows without a tag are left out.
            get
            {
                try
                {
                    // グリッドの行が0行の場合はnull
                    if (this.ugPower.RowCount == 0)
                    {
                        // No rows gives null. Rows that all lack a tag give an empty dictionary
                        // instead.
                        return null;
                    }

                    Dictionary<string, int> prmValueCol = new Dictionary<string, int>();

                    // Indices 0 to RowCount-1 are used as row handles of the view, so rows are
                    // read in the order the view holds them.
                    for (int rowIndex = 0; rowIndex < this.ugPower.RowCount; rowIndex++)
                    {
                        dtPower.dtPowerRow dataRow = this.ugPower.GetDataRow(rowIndex) as dtPower.dtPowerRow;
                        if (dataRow.Tag != null)
                        {
                            cCellTagInfo cellTag = (cCellTagInfo)dataRow.Tag;
                            // Add throws if two rows carry the same parameter name. The catch
                            // below then returns null for the whole collection.
                            prmValueCol.Add(cellTag.PrmName, cellTag.PrmValue);
                        }
                    }

                    return prmValueCol;
                }
                catch (Exception ex)
                {
                    // Formats the resource message with the method name, the exception message and
                    // the stack trace. Every catch block in this control logs in this same way.
                    Log?.LogMessage(
                        LogLevel.Error,
                        string.Format(
                            Properties.Resources.Msg_ExceptionRelayControlMethod,
                            MethodBase.GetCurrentMethod().Name,
                            ex.Message,
                            ex.StackTrace),
                        false);
                    // Null here means failure, just as it means an empty grid above.
                    return null;
                }
            }
        }

        /// <summary>
        /// コンポーネント表示用設定情報の割り当て
        /// </summary>
        /// <param name="in_prmColFromIndex">Gcompの列インデックスからパラメータ名称変換用ディクショナリ</param>
        /// <param name="in_relayPrmStartIndex">リレー入力エリアの開始列インデックス</param>
        /// <param name="in_powerConfigInfoList">ユニット個別設定情報リスト</param>
        public void PostInitialize(
            Dictionary<int, string> in_prmColFromIndex,
            int in_relayPrmStartIndex,
            List<PowerConfigInfo> in_powerConfigInfoList)
        {
            try
            {
                // The inputs are stored before the rebuild because InternalChangeTarget and
                // GetPrmNameFromRelayIndex read them from these fields.
                this.m_prmColFromIndex = in_prmColFromIndex;
                this.m_relayPrmStartIndex = in_relayPrmStartIndex;
                this.m_powerConfigInfoList = in_powerConfigInfoList;

                // Clears and rebuilds all rows, so any earlier Off/On state is lost and every
                // enabled unit starts at Off.
                this.InternalChangeTarget();
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// コンポーネントの描画対象を変更する
        /// </summary>
        /// <param name="in_prmColFromIndex">Gcompの列インデックスからパラメータ名称変換用ディクショナリ</param>
        /// <param name="in_relayPrmStartIndex">リレー入力エリアの開始列インデックス</param>
        /// <param name="in_powerConfigInfoList">ユニット個別設定情報リスト</param>
        public void ChangeTarget(
            Dictionary<int, string> in_prmColFromIndex,
            int in_relayPrmStartIndex,
            List<PowerConfigInfo> in_powerConfigInfoList)
        {
            try
            {
                // Same steps as PostInitialize: the fields are replaced and the grid is rebuilt
                // from scratch. Entries already queued in m_prmListEventArgs are not cleared by
                // the rebuild.
                this.m_prmColFromIndex = in_prmColFromIndex;
                this.m_relayPrmStartIndex = in_relayPrmStartIndex;
                this.m_powerConfigInfoList = in_powerConfigInfoList;

                this.InternalChangeTarget();
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// PMC設定読込
        /// </summary>
        /// <param name="in_importFilePath">入力ファイルパス</param>
        public void Import(string in_importFilePath)
        {
            // selialize(System.xml.serialization)
            cPowerSetting powerSetting = null;
            // This method has no try/catch, so a missing file, malformed XML or a type mismatch
            // reaches the caller.
            System.Xml.Serialization.XmlSerializer serializer =
                new System.Xml.Serialization.XmlSerializer(typeof(cPowerSetting));

            // StreamReader still detects a byte order mark when the file has one. Without one, it
            // reads the file as UTF-8, which matches what Export writes.
            using (System.IO.StreamReader sReader =
                new System.IO.StreamReader(
                    in_importFilePath,
                    new System.Text.UTF8Encoding(false)))
            {
                powerSetting =
                    (cPowerSetting)serializer.Deserialize(sReader);
            }

            // 表示と書式設定の更新
            if (powerSetting != null)
            {
                // SetPowerSetting switches rows through PowerButtonOn/Off. These queue one entry
                // for each row whose state actually changes.
                this.SetPowerSetting(powerSetting);

                // The event fires only when the file changed something. A file that matches the
                // current state raises nothing.
                if (this.m_prmListEventArgs.Count > 0)
                {
                    this.RaiseChangePrmEvent();
                }
            }
        }

        /// <summary>
        /// PMC設定書込
        /// </summary>
        /// <param name="in_exportFilePath">出力ファイルパス</param>
        public void Export(string in_exportFilePath)
        {
            // Errors are logged and then rethrown, so the caller learns that the export failed.
            try
            {
                // GetPowerSetting returns null only when it caught an exception itself.
                cPowerSetting powerSetting = this.GetPowerSetting();
                if (powerSetting == null)
                {
                    throw new InvalidOperationException("Power settings could not be built.");
                }

                // 不要名前空間除去
                System.Xml.Serialization.XmlSerializerNamespaces namespace_ =
                    new System.Xml.Serialization.XmlSerializerNamespaces();
                // Mapping an empty prefix to an empty namespace keeps XmlSerializer from writing
                // the default xmlns:xsi and xmlns:xsd declarations on the root element.
                namespace_.Add(string.Empty, string.Empty);

                // シリアライズ
                System.Xml.Serialization.XmlSerializer serializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(cPowerSetting));
                // append is false, so an existing file is overwritten. The file is written as
                // UTF-8 without a byte order mark.
                using (System.IO.StreamWriter writer =
                          new System.IO.StreamWriter(
                              in_exportFilePath,
                              false,
                              new System.Text.UTF8Encoding(false)))
                {
                    serializer.Serialize(writer, powerSetting, namespace_);
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
                throw;
            }
        }

        /// <summary>
        /// PMC設定にパラメータを設定
        /// </summary>
        /// <param name="in_powerSetting">PMC設定</param>
        public void SetPowerSetting(cPowerSetting in_powerSetting)
        {
            try
            {
                // A null setting or a null list fails here and is caught below, and nothing is
                // applied.
                foreach (cPowerSettingInfo unitInfo in in_powerSetting.PowerSettingList)
                {
                    // Units in the file that match no UnitCh are ignored, so a file may list more
                    // units than the grid has.
                    if (!this.m_gridRowColFromUnitName.ContainsKey(unitInfo.Name))
                    {
                        continue;
                    }

                    foreach (cPowerTypeInfo powerTypeInfo in unitInfo.PowerTypeList)
                    {
                        // The same row serves every power type of this unit. A file written by
                        // Export holds only the DCPower type.
                        dtPower.dtPowerRow dataRow = this.m_gridRowColFromUnitName[unitInfo.Name];

                        // CSVヘッダーの識別する項目名(EESET1、EESET2)は、dataRowの項目にはないため、ここで無視
                        try
                        {
                            // The typed row's indexer throws for a name that is not a column of
                            // the table, and that exception serves as the existence test. The
                            // names UnitCh, DCPower and Tag pass; any other name is skipped.
                            var dummy = dataRow[powerTypeInfo.PowerTypeName];
                        }
                        catch
                        {
                            continue;
                        }

                        // Rows of disabled units have no tag and are not switched.
                        if (dataRow.Tag != null)
                        {
                            // Any non-zero value means On, so "2" switches a row on just like "1".
                            // A value that is not an integer makes int.Parse throw, which stops
                            // the remaining units; rows already switched stay as they are.
                            if (int.Parse(powerTypeInfo.Value) == 0)
                            {
                                // OFF
                                this.PowerButtonOff(dataRow);
                            }
                            else
                            {
                                // ON
                                this.PowerButtonOn(dataRow);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// PMC設定を取得
        /// </summary>
        /// <returns>取得したPMC設定</returns>
        public cPowerSetting GetPowerSetting()
        {
            try
            {
                // An empty grid returns this object with an empty list, unlike PrmValueCol, which
                // returns null in that case.
                cPowerSetting powerSetting = new cPowerSetting();

                // グリッドの行が0行の場合は、空の情報を返却
                if (this.ugPower.RowCount == 0)
                {
                    return powerSetting;
                }

                // 設定情報に変換
                for (int rowIndex = 0; rowIndex < this.ugPower.RowCount; rowIndex++)
                {
                    dtPower.dtPowerRow dataRow = this.ugPower.GetDataRow(rowIndex) as dtPower.dtPowerRow;
                    cPowerSettingInfo unitInfo = new cPowerSettingInfo();
                    unitInfo.Name = dataRow.UnitCh;

                    // Only tagged rows are added, each with exactly one power type named DCPower.
                    // For example, a row Unit1 at On becomes Name=Unit1, PowerTypeName=DCPower,
                    // Value="1".
                    if (dataRow.Tag != null)
                    {
                        cCellTagInfo cellTag = (cCellTagInfo)dataRow.Tag;
                        cPowerTypeInfo powerType = new cPowerTypeInfo();
                        powerType.PowerTypeName = k_bsColumnKey_DCPower;
                        powerType.Value = cellTag.PrmValue.ToString();
                        unitInfo.PowerTypeList.Add(powerType);
                        powerSetting.PowerSettingList.Add(unitInfo);
                    }

                }

                return powerSetting;
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
                // Null makes Export throw InvalidOperationException.
                return null;
            }
        }

        /// <summary>
        /// ユニットで使用するパラメータ名称を文字列配列で返却
        /// </summary>
        /// <returns>使用するパラメータ名称の文字列配列</returns>
        public List<string> UsePrmNameList
        {
            get
            {
                // Returns a copy of the keys, so the caller can change the list without touching
                // the map. Only parameters of enabled units appear.
                return new List<string>(this.m_cellColFromPrmName.Keys);
            }
        }

        /// <summary>
        /// 指定したパラメータ値にグリッド内のチェックボックスを同期
        /// </summary>
        /// <param name="in_prmCol">指定パラメータ値</param>
        public void ReflectPrm(Dictionary<string, int> in_prmCol)
        {
            try
            {
                foreach (KeyValuePair<string, int> prm in in_prmCol)
                {
                    // Names that no row uses are skipped, so the caller may pass a dictionary that
                    // also holds unrelated parameters.
                    if (this.m_cellColFromPrmName.ContainsKey(prm.Key))
                    {
                        dtPower.dtPowerRow cell = this.m_cellColFromPrmName[prm.Key];
                        cCellTagInfo cellTag = (cCellTagInfo)cell.Tag;

                        // Value=0はOFF、Value!=0はON
                        if (prm.Value == 0)
                        {
                            // The state and value change only when the cell shows the opposite
                            // label, so sending the current value again does nothing.
                            if (cell.DCPower == cellTag.LabelOn)
                            {
                                // Unlike PowerButtonOff, this path queues nothing and raises no
                                // event, so values pushed in from outside are not sent back
                                // through ChangePrmNotify.
                                cell.DCPower = cellTag.LabelOff;
                                cellTag.PrmValue = 0;
                            }
                        }
                        else
                        {
                            if (cell.DCPower == cellTag.LabelOff)
                            {
                                cell.DCPower = cellTag.LabelOn;
                                // Any non-zero input is stored as 1.
                                cellTag.PrmValue = 1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// Ultragrid初期化
        /// </summary>
        private void InitUltraGrid()
        {
            try
            {
                this.ugPower.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
                this.ugPower.OptionsSelection.EnableAppearanceFocusedCell = false;

                this.ugPower.OptionsMenu.EnableGroupPanelMenu = false;

                // The find panel, grouping, column moving and quick hiding are turned off.
                // Together with the sort items removed in ugPower_PopupMenuShowing, this keeps the
                // column menu from reshaping the grid.
                this.ugPower.OptionsFind.AllowFindPanel = false;
                this.ugPower.OptionsView.ShowGroupPanel = false;
                this.ugPower.OptionsCustomization.AllowGroup = false;
                this.ugPower.OptionsCustomization.AllowColumnMoving = false;
                this.ugPower.OptionsCustomization.AllowQuickHideColumns = false;



                // Row selection with MultiSelect lets the user select several rows, and one click
                // in SwitchPowerButton then switches all of them.
                this.ugPower.OptionsSelection.MultiSelect = true;
                this.ugPower.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;

                foreach (GridColumn columns in this.ugPower.Columns)
                {
                    // Tag holds the cCellTagInfo object, so it stays out of view.
                    if (columns.FieldName == k_bsColumnKey_Tag)
                    {
                        columns.Visible = false;
                    }

                    // Cells cannot be edited. The On/Off text changes only through
                    // ugPower_RowCellClick and the methods it calls, never by typing.
                    columns.OptionsColumn.AllowEdit = false;
                    columns.AppearanceCell.TextOptions.VAlignment = VertAlignment.Center;
                    columns.OptionsColumn.AllowShowHide = false;
                    columns.OptionsColumn.AllowMove = false;
                    columns.OptionsColumn.ShowInCustomizationForm = false;
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// リレー入力エリアのインデックスからパラメータ名称を取得
        /// </summary>
        /// <param name="in_relayPrmIndex">リレー入力エリアのインデックス</param>
        /// <returns>パラメータ名</returns>
        private string GetPrmNameFromRelayIndex(int in_relayPrmIndex)
        {
            try
            {
                // The relay index is relative to the start column. With m_relayPrmStartIndex 16
                // and index 3, the key looked up is 19. A missing key, or a dictionary that has
                // not been set, throws here and the catch returns null.
                return this.m_prmColFromIndex[this.m_relayPrmStartIndex + in_relayPrmIndex];
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
                return null;
            }
        }

        /// <summary>
        /// PowerのON/OFF切換
        /// </summary>
        /// <param name="dataRow">変更対象のセル</param>
        private void SwitchPowerButton(dtPower.dtPowerRow dataRow)
        {
            try
            {
                cCellTagInfo cellTag = (cCellTagInfo)dataRow.Tag;

                // The clicked row decides the direction. If it shows Off, every selected row is
                // switched On; if it shows On, every selected row is switched Off.
                // PowerButtonOn/Off leave rows already in the target state alone.
                if (dataRow.DCPower == cellTag.LabelOff)
                {
                    foreach (var rowHandle in this.ugPower.GetSelectedRows())
                    {
                        // PowerButtonOn catches failures on a single row itself, so the other
                        // selected rows are still processed.
                        this.PowerButtonOn(ugPower.GetDataRow(rowHandle) as dtPower.dtPowerRow);
                    }
                }
                else if (dataRow.DCPower == cellTag.LabelOn)
                {
                    foreach (var rowHandle in this.ugPower.GetSelectedRows())
                    {
                        this.PowerButtonOff(ugPower.GetDataRow(rowHandle) as dtPower.dtPowerRow);
                    }
                }

                // Raised after the loop, so one notification carries every row this click changed.
                // It is raised even when no row changed, and then carries an empty list.
                this.RaiseChangePrmEvent();
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// セルの表示をOnにする
        /// </summary>
        /// <param name="dataRow">変更対象のセル</param>
        private void PowerButtonOn(dtPower.dtPowerRow dataRow)
        {
            try
            {
                cCellTagInfo cellTag = (cCellTagInfo)dataRow.Tag;
                // Acts only on a cell that currently shows Off, so calling it again for the same
                // row queues nothing more.
                if (dataRow.DCPower == cellTag.LabelOff)
                {
                    dataRow.DCPower = cellTag.LabelOn;
                    cellTag.PrmValue = 1;
                    // The row text, the tag value and the queued entry are updated together.
                    // SetPrmOn adds the parameter with value 1 to the pending list that
                    // RaiseChangePrmEvent sends.
                    this.SetPrmOn(dataRow);
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// 指定したセルの表示をOffにする
        /// </summary>
        /// <param name="dataRow">変更対象のセル</param>
        private void PowerButtonOff(dtPower.dtPowerRow dataRow)
        {
            try
            {
                cCellTagInfo cellTag = (cCellTagInfo)dataRow.Tag;
                // Acts only on a cell that currently shows On; the counterpart of PowerButtonOn.
                if (dataRow.DCPower == cellTag.LabelOn)
                {
                    dataRow.DCPower = cellTag.LabelOff;
                    cellTag.PrmValue = 0;
                    // Queues the parameter with value 0 through SetPrmOff.
                    this.SetPrmOff(dataRow);
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// 指定したセルをONにしたことをパラメータに書き込む
        /// </summary>
        /// <param name="in_cell">ONに変更したセル</param>
        private void SetPrmOn(dtPower.dtPowerRow in_cell)
        {
            try
            {
                if (in_cell.Tag != null)
                {
                    cCellTagInfo cellTag = (cCellTagInfo)in_cell.Tag;
                    // Entries are only appended. The same parameter can appear more than once if
                    // it changes several times before the list is sent.
                    this.AddChangePrmToEventArgs(cellTag.PrmName, 1);
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// 指定したセルをOFFにしたことをパラメータに書き込む
        /// </summary>
        /// <param name="in_cell">OFFに変更したセル</param>
        private void SetPrmOff(dtPower.dtPowerRow in_cell)
        {
            try
            {
                if (in_cell.Tag != null)
                {
                    cCellTagInfo cellTag = (cCellTagInfo)in_cell.Tag;
                    // Value 0 marks Off, matching PrmValue after PowerButtonOff.
                    this.AddChangePrmToEventArgs(cellTag.PrmName, 0);
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// 変更パラメータに追加する
        /// </summary>
        /// <param name="in_prmName">パラメータ名称</param>
        /// <param name="in_value">値</param>
        private void AddChangePrmToEventArgs(string in_prmName, int in_value)
        {
            try
            {
                // All change paths share this list. It is emptied only after a notification call
                // returns without throwing.
                this.m_prmListEventArgs.Add(new SetPrmEventArgs(in_prmName, in_value));
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// 変更パラメータ情報を親ウィンドウに通知
        /// </summary>
        private void RaiseChangePrmEvent()
        {
            try
            {
                // With no handler attached, Invoke throws NullReferenceException. The catch logs
                // it, and because Clear is then skipped, the queued entries go out with the next
                // notification.
                this.ChangePrmNotify.Invoke(
                                    this,
                                    new SetPrmListEventArgs(this.m_prmListEventArgs));
                // Cleared only after the handlers have returned, so a queued entry is not dropped
                // between queuing and notifying.
                this.m_prmListEventArgs.Clear();
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// ユニット個別設定の初期化（生成されたグリッドの行をクリアする）
        /// </summary>
        private void ClearGridRow()
        {
            try
            {
                // Removes every row of the bound table and so empties the grid. The two row maps
                // are cleared separately by InternalChangeTarget.
                this.m_dtPower.Tables[0].Clear();
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// パラメータ名称からセルの紐づけリストを初期化する
        /// </summary>
        private void ClearCellColFromPrmName()
        {
            try
            {
                this.m_cellColFromPrmName.Clear();
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// パラメータ名称に対するセルの紐づけリストに追加する
        /// </summary>
        /// <param name="in_prmName">パラメータ名称</param>
        /// <param name="in_cell">紐づけるセル</param>
        private void AddCellColFromPrmName(string in_prmName, dtPower.dtPowerRow in_cell)
        {
            try
            {
                // A duplicate or null parameter name throws here and is only logged. A duplicated
                // name keeps pointing to the earlier row.
                this.m_cellColFromPrmName.Add(in_prmName, in_cell);
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        private void ClearGridRowColFromUnitName()
        {
            try
            {
                // Emptied before the rows are rebuilt, so SetPowerSetting cannot reach rows that
                // were removed from the table.
                this.m_gridRowColFromUnitName.Clear();
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        private void AddGridRowColFromUnitName(string in_unitName, dtPower.dtPowerRow in_row)
        {
            try
            {
                // Called for every row, enabled or not.
                m_gridRowColFromUnitName.Add(in_unitName, in_row);
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// コンポーネント表示用設定情報の割り当て
        /// </summary>
        private void InternalChangeTarget()
        {
            try
            {
                // 各種リストをクリア
                this.ClearGridRow();
                // All three stores are emptied before the rebuild, so the rows, the parameter map
                // and the unit map describe the same set of rows.
                this.ClearCellColFromPrmName();
                this.ClearGridRowColFromUnitName();

                // ユニット個別設定情報リストから追加行を作成
                foreach (PowerConfigInfo powerConfigInfo in this.m_powerConfigInfoList)
                {
                    // Rows are appended in list order. A null list throws on the foreach, leaving
                    // the grid empty.
                    this.AddPowerConfigToRow(powerConfigInfo);
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        /// <summary>
        /// パワー設定情報の行追加
        /// </summary>
        /// <param name="in_powerConfigInfo">パワー設定情報</param>
        private dtPower.dtPowerRow AddPowerConfigToRow(
            PowerConfigInfo in_powerConfigInfo)
        {
            try
            {
                dtPower.dtPowerRow dataRow =
                    (dtPower.dtPowerRow)this.m_dtPower.Tables[0].NewRow();

                // 1列目は個別設定名称
                dataRow.UnitCh = in_powerConfigInfo.Name;
                // The row joins the table before any tag is set, so rows of disabled units are
                // shown too, with no tag and no On/Off text.
                this.m_dtPower.Tables[0].Rows.Add(dataRow);
                this.AddGridRowColFromUnitName(in_powerConfigInfo.Name, dataRow);

                // 機能ONなら行追加
                if (in_powerConfigInfo.Enable)
                {
                    // 設定値行を追加
                    foreach (PowerConfigParameterInfo parameter in
                        in_powerConfigInfo.PowerConfigParameterList)
                    {
                        // XMLからパラメータ情報を取得
                        string powerPrm = string.Empty;

                        // Each parameter's relay index is turned into a name through
                        // m_prmColFromIndex; a missing entry yields null.
                        powerPrm = this.GetPrmNameFromRelayIndex(parameter.ParameterIndex);
                        // Tag and DCPower are replaced on each pass. With several parameters, the
                        // row ends up tied to the last one, while every name is still mapped to
                        // this same row.
                        dataRow.Tag = new cCellTagInfo(powerPrm, k_bsCellLabel_Off, k_bsCellLabel_On);
                        // Each enabled unit starts at Off, and nothing is queued for it.
                        dataRow.DCPower = k_bsCellLabel_Off;

                        // リレー入力エリアのインデックスとセル・パラメータ名称の紐づけ
                        this.AddCellColFromPrmName(powerPrm, dataRow);
                    }
                }

                return dataRow;
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
                return null;
            }
        }

        /// <summary>
        /// 変更パラメータ情報を親ウィンドウに通知
        /// </summary>
        private void NotifyChangePrmEvent()
        {
            try
            {
                // 親ウィンドウに引き渡し通知
                this.ChangePrmNotify.Invoke(
                                    this,
                                    new SetPrmListEventArgs(this.m_prmListEventArgs));
                // 引き渡し済みの変更パラメータは空にする
                this.m_prmListEventArgs.Clear();
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        private void ugPower_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView view =
                    sender as DevExpress.XtraGrid.Views.Grid.GridView;

                // 空セルは何もしない
                if (string.IsNullOrEmpty(e.CellValue.ToString()))
                {
                    return;
                }

                // Only the DCPower column toggles; clicks on other columns are ignored.
                if (e.Column.FieldName != k_bsColumnKey_DCPower)
                {
                    return;
                }

                dtPower.dtPowerRow row = view.GetDataRow(e.RowHandle) as dtPower.dtPowerRow;
                // The clicked row only picks the direction. SwitchPowerButton then applies it to
                // the whole selection and sends one notification.
                this.SwitchPowerButton(row);
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }

        private void ugPower_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView view =
                    sender as DevExpress.XtraGrid.Views.Grid.GridView;

                // Runs for every cell, so the coloring below applies to any column whose text
                // equals the row's On or Off label.
                string column = e.Column.FieldName;

                dtPower.dtPowerRow row = view.GetDataRow(e.RowHandle) as dtPower.dtPowerRow;

                // タグの値がなければ色付けしない
                if (row.Tag == null)
                {
                    // Rows of disabled units keep the grid's default colors.
                    return;
                }

                cCellTagInfo cellTag = (cCellTagInfo)row.Tag;

                string val = view.GetRowCellValue(e.RowHandle, column).ToString();
                // Cells showing On get Aqua and cells showing Off get White, so the state stays
                // visible even when the text is not read.
                if (val == cellTag.LabelOn)
                {
                    e.Appearance.BackColor = Color.Aqua;
                }
                else if (val == cellTag.LabelOff)
                {
                    e.Appearance.BackColor = Color.White;
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(
                    LogLevel.Error,
                    string.Format(
                        Properties.Resources.Msg_ExceptionRelayControlMethod,
                        MethodBase.GetCurrentMethod().Name,
                        ex.Message,
                        ex.StackTrace),
                    false);
            }
        }


        private void ugPower_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            // Band menus, and calls with no menu, are cancelled entirely.
            if (e.Menu == null || e.Menu is DevExpress.XtraGrid.Menu.GridViewBandMenu)
            {
                e.Allow = false;
                return;
            }
            // Matching items are collected first and removed afterwards. Removing them inside the
            // index loop would shift the remaining items and skip the one after each removal.
            List<DevExpress.Utils.Menu.DXMenuItem> item = new List<DevExpress.Utils.Menu.DXMenuItem>();
            for (int i = 0; i < e.Menu.Items.Count; i++)
            {
                // Each item's tag is read as a GridStringId to find the sort ascending, sort
                // descending and clear sorting commands.
                if ((DevExpress.XtraGrid.Localization.GridStringId)e.Menu.Items[i].Tag == DevExpress.XtraGrid.Localization.GridStringId.MenuColumnSortAscending
                    || (DevExpress.XtraGrid.Localization.GridStringId)e.Menu.Items[i].Tag == DevExpress.XtraGrid.Localization.GridStringId.MenuColumnSortDescending
                    || (DevExpress.XtraGrid.Localization.GridStringId)e.Menu.Items[i].Tag == DevExpress.XtraGrid.Localization.GridStringId.MenuColumnClearSorting)
                {
                    item.Add(e.Menu.Items[i]);
                }
            }
            if (item.Count > 0)
            {
                foreach (DevExpress.Utils.Menu.DXMenuItem items in item)
                {
                    e.Menu.Items.Remove(items);
                }
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components holds the BindingSource created in InitializeComponent, so disposing
                // it here releases it together with the control.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッド
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dtPowerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ugPowerControl = new DevExpress.XtraGrid.GridControl();
            this.ugPower = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.dtPowerBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugPowerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugPower)).BeginInit();
            this.SuspendLayout();
            // 
            // ugPowerControl
            // 
            this.ugPowerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugPowerControl.Location = new System.Drawing.Point(0, 0);
            this.ugPowerControl.MainView = this.ugPower;
            this.ugPowerControl.Name = "ugPowerControl";
            this.ugPowerControl.Size = new System.Drawing.Size(500, 163);
            this.ugPowerControl.TabIndex = 0;
            this.ugPowerControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ugPower});
            // 
            // ugPower
            // 
            this.ugPower.GridControl = this.ugPowerControl;
            this.ugPower.Name = "ugPower";
            this.ugPower.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.ugPower_RowCellClick);
            this.ugPower.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.ugPower_RowCellStyle);
            this.ugPower.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.ugPower_PopupMenuShowing);
            // 
            // PowerCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ugPowerControl);
            this.Name = "PowerCtrl";
            this.Size = new System.Drawing.Size(500, 163);
            ((System.ComponentModel.ISupportInitialize)(this.dtPowerBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugPowerControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugPower)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Runs a WinForms user control around a DevExpress banded grid. Each row is a signal, and each
 * relay column is either a two-state button cell or the CAN resistance combo cell; user edits
 * become batches of PRM name/value changes. PostInitialize or ChangeTarget must run before
 * anything else: they store the PRM index map and relay configs, then InternalChangeTarget
 * rebuilds the rows (fixed mode) or the signal lookup (dynamic mode) and hides unused columns and
 * bands. Each configured cell keeps its state in a per-row Tag dictionary keyed by column name,
 * which GetTag and AddTag read and write. Clicks and combo edits queue SetPrmEventArgs, and
 * RaiseChangePrmEvent hands the batch to ChangePrmNotify and then clears it; Export and Import
 * carry the same state as cRelaySetting XML.
 */
using NordaTec.TcNgi.Components.RelayCfgInfo;
using NordaTec.TcNgi.Components.RelayCfgInfoFile;
using NordaTec.TcNgi.Components.RelayCommon;
using BrariVan.RelayControl.Properties;
using TorveVia.Interface.Enum.Log;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using static BrariVan.RelayControl.RelayCtrlLib.RelayCtrl;
using static BrariVan.RelayControl.RelayCtrlLib.RelayCtrl.dtRelay;
using TorveVia.Interface.Common;

namespace BrariVan.RelayControl
{
  public class RelayCtrl : UserControl
  {
    /// <summary>
    /// Group keys name the four multi-column bands (Fail Relay, CAN, CAN Ch Connect, Serial).
    /// GetColumnKeyListInGroup expands each one into its member column keys, and they are used as
    /// band names and captions.
    /// </summary>
    private const string k_bsGroupKey_FailRelay = "Fail Relay";
    private const string k_bsGroupKey_CAN = "CAN";
    private const string k_bsGroupKey_CANChConnect = "CAN Ch Connect";
    private const string k_bsGroupKey_Serial = "Serial";

    /// <summary>
    /// Column keys are used in three places: as the grid's column field names, as the keys of each
    /// row's Tag dictionary, and as the RelayTypeName strings written to and read from the settings
    /// XML. Renaming one therefore affects lookups and saved files alike. SignalName, General,
    /// Open, HighLow, LIN and K-LINE also serve as band names, each for a single-column band.
    /// </summary>
    private const string k_bsColumnKey_SignalName = "SignalName";
    private const string k_bsColumnKey_General = "General";
    private const string k_bsColumnKey_Open = "Open";
    private const string k_bsColumnKey_FailOpen = "FailOpen";
    private const string k_bsColumnKey_FailGNDShort = "FailGNDShort";
    private const string k_bsColumnKey_FailVBShort = "FailVBShort";
    private const string k_bsColumnKey_FailLoadShort = "FailLoadShort";
    private const string k_bsColumnKey_HighLow = "HighLow";
    private const string k_bsColumnKey_CANResistance = "CANResistance";
    private const string k_bsColumnKey_CANOpen = "CANOpen";
    private const string k_bsColumnKey_CAN12ChConnect = "CAN1-2ChConnect";
    private const string k_bsColumnKey_CAN23ChConnect = "CAN2-3ChConnect";
    private const string k_bsColumnKey_CAN34ChConnect = "CAN3-4ChConnect";
    private const string k_bsColumnKey_SerialEXT1_2 = "SerialEXT1_2";
    private const string k_bsColumnKey_SerialEXT3_4 = "SerialEXT3_4";
    private const string k_bsColumnKey_SerialTTL = "SerialTTL";
    private const string k_bsColumnKey_LIN = "LIN";
    private const string k_bsColumnKey_KLINE = "K-LINE";
    private const string k_bsColumnKey_Tag = "Tag";
    private const uint k_lRelayCfgFileVersion_1 = 1;
    private const uint k_lRelayCfgFileVersion_2 = 2;
    /// <summary>
    /// Every log call goes through Log with the null-conditional operator, so when
    /// Configuration.Log is null, errors caught in this control are silently dropped.
    /// </summary>
    internal static ILog Log => Configuration.Log;
    /// <summary>
    /// In RAM_None, InternalChangeTarget builds one fixed row per enabled config. In RAM_Dynamic,
    /// rows are added on demand by AddRow or SetRelaySetting, and the signal-name lookup is filled
    /// instead. Only PostInitialize sets this field.
    /// </summary>
    private EnumDef.eRowAddMode m_rowAddMode;
    /// <summary>
    /// Maps a PRM name to the view row index its row had when AddRelayConfigToRow created it.
    /// ReflectPrm uses it to locate the row for an incoming PRM, and UsePrmNameList reports its
    /// keys. A CAN resistance cell contributes two PRM names that point at the same row.
    /// </summary>
    private Dictionary<string, int> m_cellColFromPrmName = new Dictionary<string, int>();
    /// <summary>
    /// Maps an absolute PRM index to its PRM name, as supplied by the caller.
    /// GetPrmNameFromRelayIndex reads it at m_relayPrmStartIndex plus a parameter's ParameterIndex.
    /// </summary>
    private Dictionary<int, string> m_prmColFromIndex;
    /// <summary>
    /// Only dynamic mode fills this, with enabled configs keyed by signal name. AddRow and
    /// SetRelaySetting use it to turn a signal name into a new row. In fixed mode nothing is added
    /// to it, so AddRow adds no rows.
    /// </summary>
    private Dictionary<string, RelayConfigInfo> m_relayCfgColFromSignalName = new Dictionary<string, RelayConfigInfo>();
    /// <summary>
    /// The config list for the current target. Both the row build and the column-visibility pass
    /// iterate it, so it must be non-null before InternalChangeTarget runs.
    /// </summary>
    private List<RelayConfigInfo> m_relayConfigInfoList;
    /// <summary>
    /// Offset added to every ParameterIndex before looking up m_prmColFromIndex.
    /// </summary>
    private int m_relayPrmStartIndex;
    /// <summary>
    /// Pending PRM changes. AddChangePrmToEventArgs appends to it, and RaiseChangePrmEvent delivers
    /// the list and then clears it. Anything queued without a later raise stays here and is
    /// delivered together with the next batch.
    /// </summary>
    private List<SetPrmEventArgs> m_prmListEventArgs = new List<SetPrmEventArgs>();
    /// <summary>
    /// A typed dataset whose first table is bound to the grid. Rows are created and cleared through
    /// this table, not through the view.
    /// </summary>
    private dtRelay m_dtRelay;
    /// <summary>
    /// The selected row handles as of the last SelectionChanged. ugRelay_ShownEditor uses them to
    /// restore a multi-row selection when the CAN combo editor opens.
    /// </summary>
    private int[] m_selection;
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraGrid.GridControl ugRelayControl;
    private System.Windows.Forms.BindingSource dtRelayBindingSource;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView ugRelay;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand tmpGridBand;
    /// <summary>
    /// Raised with the accumulated PRM changes after a button toggle, a CAN combo change, or an
    /// Import that produced changes.
    /// </summary>
    public event SetPrmListDelegate ChangePrmNotify;
    public RelayCtrl()
    {
      InitializeComponent();
      // IncludeSchema keeps the typed schema when the dataset is serialized. Only Tables[0] is
      // bound below.
      m_dtRelay = new dtRelay { DataSetName = "m_dtRelay", SchemaSerializationMode = SchemaSerializationMode.IncludeSchema };
      dtRelayBindingSource.DataSource = m_dtRelay.Tables[0];
      ugRelayControl.DataSource = dtRelayBindingSource;
      // Grid set-up runs after the binding is in place, because InitUltraGrid configures each
      // column in ugRelay.Columns by field name.
      InitUltraGrid();
    }

    /// <summary>
    /// 編集可不可
    /// </summary>
    public bool Readonly
    {
      // Readonly is the inverse of the view's Editable option. ugRelay_RowCellClick checks it
      // before toggling buttons or opening the combo.
      get => !ugRelay.OptionsBehavior.Editable;
      set
      {
        if (ugRelay != null)
        {
          ugRelay.OptionsBehavior.Editable = !value;
        }
      }
    }

    /// <summary>
    /// Dictionary(Key:PRM名、Value:変更値)
    /// </summary>
    public Dictionary<string, int> PrmValueCol
    {
      get
      {
        try
        {
          // With no rows, null is returned rather than an empty dictionary, so callers can tell
          // "no relay PRMs" apart from "none set".
          if (ugRelay.RowCount == 0)
          {
            // リレーPRM仕様なし
            return null;
          }

          // Collects every PRM name with its current 0/1 value from the Tag info of every tagged
          // row. Values come from PrmValue, not from the displayed cell text.
          Dictionary<string, int> prmValue = new Dictionary<string, int>();
          for (int row = 0; row < ugRelay.RowCount; row++)
          {
              dtRelayRow relayRow = ugRelay.GetDataRow(row) as dtRelayRow;
              // Rows without a Tag have no relay cells and contribute nothing.
              if (relayRow.Tag == null)
              {
                  continue;
              }
              // Every column of the view is visited, and GetTag returns that column's entry from
              // this row's Tag dictionary.
              foreach (GridColumn column in ugRelay.Columns)
              {
                  // リレー項目の全列から追加した行に情報があるリレー項目を取得
                  string key = column.FieldName;
                  object tag = GetTag(relayRow, key);
                  // Button columns hold a single cCellTagInfo. Any other column's tag is treated
                  // as the CAN pair dictionary and yields two entries, one for the 120 ohm PRM and
                  // one for the 60 ohm PRM.
                  if (IsButtonStyle(key))
                  {
                      cCellTagInfo tagInfo = (cCellTagInfo)tag;
                      prmValue.Add(tagInfo.PrmName, tagInfo.PrmValue);
                  }
                  else
                  {
                      // CANの場合は2つタグ情報があるので2つ分PRM名を取得
                      Dictionary<RelayType, cCellTagInfo> tagInfos = (Dictionary<RelayType, cCellTagInfo>)tag;
                      // PRM names must be unique across the grid: a repeated name makes
                      // Dictionary.Add throw, and the catch below then returns null for the whole
                      // property.
                      cCellTagInfo tagInfo120 = tagInfos[RelayType.CAN120OHMResistance];
                      cCellTagInfo tagInfo60 = tagInfos[RelayType.CAN60OHMResistance];
                      prmValue.Add(tagInfo120.PrmName, tagInfo120.PrmValue);
                      prmValue.Add(tagInfo60.PrmName, tagInfo60.PrmValue);
                  }
              }
          }
          return prmValue;
        }
        catch (Exception e)
        {
          // Any exception is logged and the property returns null.
          Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
          return null;
        }
      }
    }

    /// <summary>
    /// 配置しているリレーのPRM名リストを返却
    /// </summary>
    public List<string> UsePrmNameList
    {
      // Returns a new list built from the map's current keys, so later changes to the map do not
      // alter a list already handed out.
      get => new List<string>(m_cellColFromPrmName.Keys);
    }

    /// <summary>
    /// 初期化後の処理
    /// </summary>
    /// <param name="in_rowAddMode"></param>
    /// <param name="in_prmColFromIndex"></param>
    /// <param name="in_relayPrmStartIndex"></param>
    /// <param name="in_relayConfigInfoList"></param>
    public void PostInitialize(
        EnumDef.eRowAddMode in_rowAddMode,
        Dictionary<int, string> in_prmColFromIndex,
        int in_relayPrmStartIndex,
        List<RelayConfigInfo> in_relayConfigInfoList)
    {
      try
      {
        // The only place the row-add mode is set. The stored arguments are then used to rebuild
        // the rows, the signal lookup and column visibility.
        m_rowAddMode = in_rowAddMode;
        m_prmColFromIndex = in_prmColFromIndex;
        m_relayPrmStartIndex = in_relayPrmStartIndex;
        m_relayConfigInfoList = in_relayConfigInfoList;

        // Clears and rebuilds the grid. In fixed mode this discards every current cell state in
        // favour of fresh rows.
        InternalChangeTarget();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// 対象機器が変わった時に呼出し
    /// </summary>
    public void ChangeTarget(Dictionary<int, string> in_prmColFromIndex, int in_relayPrmStartIndex, List<RelayConfigInfo> in_relayConfigInfoList)
    {
      try
      {
        // Same as PostInitialize, except that the existing row-add mode is kept.
        m_prmColFromIndex = in_prmColFromIndex;
        m_relayPrmStartIndex = in_relayPrmStartIndex;
        m_relayConfigInfoList = in_relayConfigInfoList;

        InternalChangeTarget();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    /// <summary>
    /// グリッド行追加
    /// </summary>
    /// <param name="in_relayConfigList">追加するリレーリスト</param>
    public void AddRow(List<string> in_relayConfigList)
    {
      try
      {
        // Names not present in the dynamic-mode signal lookup are skipped. Disabled configs are
        // never in that lookup, so they add nothing.
        foreach (string relayConfig in in_relayConfigList)
        {
          if (m_relayCfgColFromSignalName.ContainsKey(relayConfig))
          {
            AddRelayConfigToRow(m_relayCfgColFromSignalName[relayConfig]);
          }
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// グリッド指定行削除
    /// </summary>
    /// <param name="in_row">削除する対象の行</param>
    private void RemoveRow(dtRelayRow in_row)
    {
      try
      {
        // The target is located in the current view order, then deleted through RemoveSelectedRow
        // so that its PRM mappings are removed exactly as for a user deletion. The returned signal
        // list is not needed here.
        ugRelay.ClearSelection();
        // Stays -1 if the row is not displayed, and in that case nothing is deleted.
        int targetRow = -1;
        for (int row = 0; row < ugRelay.RowCount; row++)
        {
            dtRelayRow relayRow = ugRelay.GetDataRow(row) as dtRelayRow;
            if (relayRow == in_row)
            {
                targetRow = row;
                break;
            }
        }

        if (targetRow > -1)
        {
          ugRelay.SelectRow(targetRow);
          RemoveSelectedRow();
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// グリッド選択行削除
    /// </summary>
    /// <returns>削除した行に表示されていた信号名リスト</returns>
    public List<string> RemoveSelectedRow()
    {
      try
      {
        // Returns null when nothing is selected; otherwise returns the signal names of every
        // selected row, including rows without relay cells.
        if (ugRelay.SelectedRowsCount == 0)
        {
          return null;
        }

        List<string> relayTypeList = new List<string>();
        foreach (int rowIndex in ugRelay.GetSelectedRows())
        {
            dtRelayRow relayRow = ugRelay.GetDataRow(rowIndex) as dtRelayRow;
            string signalName = relayRow.SignalName;
            relayTypeList.Add(signalName);
            // Before deleting, the PRM names of each button cell and of both CAN terminals are
            // removed from m_cellColFromPrmName, so ReflectPrm and UsePrmNameList no longer see
            // them.
            if (relayRow.Tag != null)
            {
                // リレー項目
                foreach (GridColumn column in ugRelay.Columns)
                {
                    string key = column.FieldName;
                    object tag = GetTag(relayRow, key);
                    if (tag != null)
                    {
                        if (IsButtonStyle(key))
                        {
                            // ボタン
                            cCellTagInfo tagInfo = (cCellTagInfo)tag;
                            RemoveCellColFromPrmName(tagInfo.PrmName);
                        }
                        else if (key == k_bsColumnKey_CANResistance)
                        {
                            // コンボボックス
                            Dictionary<RelayType, cCellTagInfo> tagInfos = (Dictionary<RelayType, cCellTagInfo>)tag;
                            // The CAN resistance cell carries two PRMs, so both names are
                            // unmapped.
                            cCellTagInfo tagInfo120 = tagInfos[RelayType.CAN120OHMResistance];
                            cCellTagInfo tagInfo60 = tagInfos[RelayType.CAN60OHMResistance];
                            RemoveCellColFromPrmName(tagInfo120.PrmName);
                            RemoveCellColFromPrmName(tagInfo60.PrmName);
                        }
                    }
                }
            }
        }
        // Deletion comes last, because the selected row handles read above would no longer refer
        // to the same rows afterwards.
        ugRelay.DeleteSelectedRows();
        return relayTypeList;
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
        return null;
      }
    }


    /// <summary>
    /// インポートボタン押下時の処理
    /// </summary>
    /// <param name="in_importFilePath">インポートファイルパス</param>
    public void Import(string in_importFilePath)
    {
      // Unlike Export, this method has no catch, so I/O and XML errors reach the caller.
      // Exceptions inside SetRelaySetting are still logged there and do not propagate.
      cRelaySetting fileInput = null;
      XmlSerializer xs = new XmlSerializer(typeof(cRelaySetting));
      using (System.IO.StreamReader sr = new System.IO.StreamReader(
        in_importFilePath, new System.Text.UTF8Encoding(false)))
      using (XmlReader reader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
      {
        fileInput = (cRelaySetting)xs.Deserialize(reader);
      }
      if (fileInput != null)
      {
        SetRelaySetting(fileInput);
        // The event is raised only when applying the file actually queued at least one PRM change.
        if (m_prmListEventArgs.Count > 0)
        {
          RaiseChangePrmEvent();
        }
      }

    }

    /// <summary>
    /// エクスポートボタン押下時の処理
    /// </summary>
    /// <param name="in_exportFilePath">エクスポートファイルパス</param>
    public void Export(string in_exportFilePath)
    {
      try
      {
        // GetRelaySetting returns null only when it failed internally. That case is turned into an
        // exception so the caller learns that nothing was written.
        cRelaySetting export = GetRelaySetting();
        if (export == null)
        {
          throw new InvalidOperationException("Relay settings could not be built.");
        }
        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
        // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing its
        // default xsi/xsd namespace declarations on the root element.
        ns.Add(string.Empty, string.Empty);
        XmlSerializer xs = new XmlSerializer(typeof(cRelaySetting));
        // The existing file is overwritten, and the UTF-8 output has no byte-order mark, matching
        // what Import reads.
        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(
          in_exportFilePath, false, new System.Text.UTF8Encoding(false)))
        {
          xs.Serialize(sw, export, ns);
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
        // The error is logged and then rethrown, so the caller still sees the failure.
        throw;
      }
    }

    /// <summary>
    /// リレー設定値を設定する
    /// </summary>
    /// <param name="in_relaySetting">リレー設定値</param>
    public void SetRelaySetting(cRelaySetting in_relaySetting)
    {
      try
      {
        // In dynamic mode, loading replaces the whole grid: all rows and PRM mappings are dropped,
        // and only signals named in the setting are recreated.
        if (m_rowAddMode == EnumDef.eRowAddMode.RAM_Dynamic)
        {
          m_dtRelay.Tables[0].Clear();
          ClearCellColFromPrmName();
        }

        Dictionary<string, dtRelayRow> settingRows = null;
        // 保存行の場合　
        if (m_rowAddMode == EnumDef.eRowAddMode.RAM_None)
        {
          // In fixed mode, the existing rows are indexed by signal name. Signal names must be
          // unique among the rows, because a repeat makes Add throw and the catch aborts the whole
          // load.
          settingRows = new Dictionary<string, dtRelayRow>();
          for (int row = 0; row < ugRelay.RowCount; row++)
          {
              dtRelayRow relayRow = ugRelay.GetDataRow(row) as dtRelayRow;
              settingRows.Add(relayRow.SignalName, relayRow);
          }
        }

        // Setting entries whose signal name matches no known config (dynamic mode) or no shown row
        // (fixed mode) leave relayRow null and are skipped.
        foreach (cRelaySettingInfo settingInfo in in_relaySetting.RelaySettingList)
        {
          dtRelayRow relayRow = null;
          if (m_rowAddMode == EnumDef.eRowAddMode.RAM_Dynamic)
          {
            if (m_relayCfgColFromSignalName.ContainsKey(settingInfo.SignalName))
            {
              // 行動的追加の場合は該当のRelayRowを追加
              relayRow = AddRelayConfigToRow(m_relayCfgColFromSignalName[settingInfo.SignalName]);
            }
          }
          else if (m_rowAddMode == EnumDef.eRowAddMode.RAM_None)
          {
            if (settingRows.ContainsKey(settingInfo.SignalName))
            {
              // 行固定の場合は既存行から取得
              relayRow = settingRows[settingInfo.SignalName];
            }
          }

          if (relayRow != null)
          {
            List<string> checkList = new List<string>();
            if (relayRow.Tag != null)
            {
                // リレー項目
                if (relayRow.Tag is Dictionary<string, object> tagCol)
                {
                    // The Tag keys are column keys, and the file's RelayTypeName values are column
                    // keys too. Comparing them checks that the file lists exactly the relay
                    // columns this row has, with the two CAN terminals counted once under
                    // CANResistance.
                    checkList.AddRange(tagCol.Keys);
                    List<string> inputList = new List<string>();
                    foreach (cRelayTypeInfo info in settingInfo.RelayTypeList)
                    {
                        inputList.Add(info.RelayTypeName);
                    }
                    // IsElementEqual sorts both lists in place. Neither list is used again
                    // afterwards, so the reordering has no effect here.
                    if (!IsElementEqual(checkList, inputList))
                    {
                        // 入力されたリレー項目が表示されている行に設定されているリレー項目と一致しなくなる場合は行を削除
                        if (m_rowAddMode == EnumDef.eRowAddMode.RAM_Dynamic)
                        {
                            // A dynamically added row whose relay set differs from the file is
                            // removed again. In fixed mode the row stays, with its current values
                            // untouched.
                            RemoveRow(relayRow);
                        }
                    }
                    else
                    {
                        // Each listed relay is applied through the same methods a click or combo
                        // edit uses, so every real change is queued as a PRM event.
                        foreach (cRelayTypeInfo info in settingInfo.RelayTypeList)
                        {
                            string key = info.RelayTypeName;
                            // For buttons, "0" switches off and any other integer switches on. A
                            // non-numeric value makes int.Parse throw, which ends the whole load
                            // in the catch below. CANResistance values are combo label texts and
                            // go to UpdateCANTerminalCell.
                            if (IsButtonStyle(key))
                            {
                                // ボタン
                                if (int.Parse(info.Value) == 0)
                                {
                                    RelayButtonOff(relayRow, key);
                                }
                                else
                                {
                                    RelayButtonOn(relayRow, key);
                                }
                            }
                            else if (key == k_bsColumnKey_CANResistance)
                            {
                                // コンボボックス
                                UpdateCANTerminalCell(relayRow, key, info.Value);
                            }
                        }
                    }
                }
            }
          }
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// リレー設定値を返却する
    /// </summary>
    /// <returns>リレー設定値</returns>
    public cRelaySetting GetRelaySetting()
    {
      try
      {
        // With no rows, an empty setting is returned, which Export writes as a file with an empty
        // list.
        cRelaySetting relaySetting = new cRelaySetting();
        if (ugRelay.RowCount == 0)
        {
          return relaySetting;
        }

        for (int row = 0; row < ugRelay.RowCount; row++)
        {
            dtRelayRow relayRow = ugRelay.GetDataRow(row) as dtRelayRow;
          cRelaySettingInfo settingInfo = new cRelaySettingInfo
          {
            SignalName = relayRow.SignalName,
          };
          // Only rows that carry relay cells are written. Rows without a Tag produce no entry at
          // all.
          if (relayRow.Tag != null)
          {
              foreach (GridColumn column in ugRelay.Columns)
              {
                  // リレー項目の全列から追加した行に情報があるリレー項目を取得
                  string relayTypeKey = column.FieldName;
                  object tag = GetTag(relayRow, relayTypeKey);
                  if (tag != null)
                  {
                      //リレー項目ボタンの場合
                      if (IsButtonStyle(relayTypeKey))
                      {
                          // A button is saved as its PrmValue, "0" or "1", which is the form
                          // SetRelaySetting parses back.
                          cCellTagInfo tagInfo = (cCellTagInfo)tag;
                          cRelayTypeInfo relayTypeInfo = new cRelayTypeInfo
                          {
                              RelayTypeName = relayTypeKey,
                              Value = tagInfo.PrmValue.ToString()
                          };
                          settingInfo.RelayTypeList.Add(relayTypeInfo);
                      }
                      else if (relayTypeKey == k_bsColumnKey_CANResistance)
                      {
                          // The CAN cell is saved as its displayed combo text, not as the two PRM
                          // values. On import the text is mapped back to the pair by
                          // UpdateCANTerminalCell.
                          cRelayTypeInfo relayTypeInfo = new cRelayTypeInfo
                          {
                              RelayTypeName = relayTypeKey,
                              Value = relayRow[relayTypeKey].ToString()
                          };
                          settingInfo.RelayTypeList.Add(relayTypeInfo);
                      }
                  }
              }
                relaySetting.RelaySettingList.Add(settingInfo);
          }
        }
        return relaySetting;
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
        // Returning null here makes Export throw InvalidOperationException.
        return null;
      }
    }

    /// <summary>
    /// 値を画面に反映
    /// </summary>
    /// <param name="in_prmCol">反映したいPRM名と値(Key:PRM名、Value:設定値)</param>
    public void ReflectPrm(Dictionary<string, int> in_prmCol)
    {
      try
      {
        // Applies externally supplied PRM values to the display. The PrmValue fields and cell text
        // are changed directly, and nothing is queued for ChangePrmNotify. PRM names with no row
        // mapping are ignored.
        foreach (KeyValuePair<string, int> prmCell in in_prmCol)
        {
          string prmName = prmCell.Key;
          if (m_cellColFromPrmName.ContainsKey(prmName))
          {
            // PRM名に対するセルが表示行に存在している場合
            int rowIndex = m_cellColFromPrmName[prmName];
            dtRelayRow relayRow = ugRelay.GetDataRow(rowIndex) as dtRelayRow;
            if (relayRow.Tag != null)
            {
                // リレー項目が表示行に存在している場合(リレーの名称は関係ない)
                foreach (string relayTypeKey in (relayRow.Tag as Dictionary<string, object>).Keys)
                {
                    // Only the cells present in this row's Tag are searched, looking for the one
                    // whose PRM name matches.
                    object tag = GetTag(relayRow, relayTypeKey);
                    if (IsButtonStyle(relayTypeKey))
                    {
                        // ボタン式のセルの場合
                        cCellTagInfo tagInfo = (cCellTagInfo)tag;
                        // A button changes only when its current label differs from the requested
                        // state, so repeating a value leaves the cell alone.
                        if (tagInfo.PrmName == prmName)
                        {
                            // PRM名が一致している、値に応じてボタン値更新
                            if (prmCell.Value == 0)
                            {
                                if (relayRow[relayTypeKey].ToString() == tagInfo.LabelOn)
                                {
                                    relayRow[relayTypeKey] = tagInfo.LabelOff;
                                    tagInfo.PrmValue = 0;
                                }
                            }
                            else
                            {
                                if (relayRow[relayTypeKey].ToString() == tagInfo.LabelOff)
                                {
                                    relayRow[relayTypeKey] = tagInfo.LabelOn;
                                    tagInfo.PrmValue = 1;
                                }
                            }
                            // The matching button is found, so the rest of the row is not
                            // searched.
                            break;
                        }
                    }
                    else if (relayTypeKey == k_bsColumnKey_CANResistance)
                    {
                        // コンボボックスの場合
                        Dictionary<RelayType, cCellTagInfo> tagInfos = (Dictionary<RelayType, cCellTagInfo>)tag;
                        // The CAN cell holds two PRMs. The incoming name selects which terminal's
                        // value to update, and a name belonging to neither leaves the cell
                        // untouched.
                        cCellTagInfo tagInfo120 = tagInfos[RelayType.CAN120OHMResistance];
                        cCellTagInfo tagInfo60 = tagInfos[RelayType.CAN60OHMResistance];
                        cCellTagInfo targetInfo;
                        if (tagInfo120.PrmName == prmName)
                        {
                            targetInfo = tagInfo120;
                        }
                        else if (tagInfo60.PrmName == prmName)
                        {
                            targetInfo = tagInfo60;
                        }
                        else
                        {
                            continue;
                        }
                        if (prmCell.Value == 0)
                        {
                            if (targetInfo.PrmValue == 1)
                            {
                                targetInfo.PrmValue = 0;
                                // The combo text is recomputed from both terminal values. Example:
                                // the combo shows the 60 ohm label (120 PRM = 1, 60 PRM = 0), and
                                // the 120 PRM arrives as 0. Both values are now 0, so
                                // AdjustCANComboItem sets the 120 ohm label.
                                AdjustCANComboItem(rowIndex, relayTypeKey, tagInfo120.PrmValue, tagInfo60.PrmValue);
                            }
                        }
                        else
                        {
                            if (targetInfo.PrmValue == 0)
                            {
                                targetInfo.PrmValue = 1;
                                AdjustCANComboItem(rowIndex, relayTypeKey, tagInfo120.PrmValue, tagInfo60.PrmValue);
                            }
                        }
                    }
                }
            }
          }
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    #region 初期化処理
    /// <summary>
    /// グリッド初期化処理
    /// </summary>
    private void InitUltraGrid()
    {
      try
      {
        // Rows are selected whole, and several at a time. Button clicks and combo changes are
        // applied to every selected row.
        ugRelay.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
        ugRelay.OptionsSelection.EnableAppearanceFocusedCell = false; //フォーカスセルの背景表示を抑止

        ugRelay.OptionsMenu.EnableGroupPanelMenu = false;

        ugRelay.OptionsFind.AllowFindPanel = false;

        ugRelay.OptionsView.ShowGroupPanel = false;

        ugRelay.OptionsCustomization.AllowGroup = false;

        ugRelay.OptionsCustomization.AllowColumnMoving = false;

        ugRelay.OptionsCustomization.ShowBandsInCustomizationForm = false;

        ugRelay.OptionsCustomization.AllowQuickHideColumns = false;

        ugRelay.OptionsSelection.MultiSelect = true;
        ugRelay.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;

        // The editor opens on mouse down, so a single click on the CAN cell opens the combo rather
        // than needing a second click.
        ugRelay.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;

        foreach (GridColumn column in ugRelay.Columns)
        {
          switch (column.FieldName)
          {
            // The signal column is never edited. Button columns are also non-editable because
            // their values change only through ugRelay_RowCellClick.
            case k_bsColumnKey_SignalName:
              column.Caption = k_bsColumnKey_SignalName;
              column.OptionsColumn.AllowEdit = false;
              break;
            case k_bsColumnKey_General:
            case k_bsColumnKey_HighLow:
            case k_bsColumnKey_Open:
            case k_bsColumnKey_FailOpen:
            case k_bsColumnKey_FailGNDShort:
            case k_bsColumnKey_FailVBShort:
            case k_bsColumnKey_FailLoadShort:
              column.OptionsColumn.AllowEdit = false;
              break;
            case k_bsColumnKey_CANResistance:
              // The CAN cell offers exactly three texts, and UpdateCANTerminalCell maps each one
              // to a pair of PRM values. DisableTextEditor prevents typing any other text.
              RepositoryItemComboBox combo = new RepositoryItemComboBox();
              combo.Items.Add(Resources.RelayControl_CANResistance_120OHM);
              combo.Items.Add(Resources.RelayControl_CANResistance_60OHM);
              combo.Items.Add(Resources.RelayControl_CANResistance_Open);
              combo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
              column.ColumnEdit = combo;
              column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
              // The drop-down button is shown only on the focused row.
              column.ShowButtonMode = ShowButtonModeEnum.ShowForFocusedRow;
              column.OptionsColumn.AllowEdit = true;
              break;
            // Any other column, including Tag and the CAN open and connect button columns, is
            // read-only too; the button columns still toggle through clicks.
            default:
                column.OptionsColumn.AllowEdit = false;
                break;
          }
          column.AppearanceCell.TextOptions.VAlignment = VertAlignment.Center;
          column.OptionsColumn.AllowShowHide = false;
          column.OptionsColumn.AllowMove = false;
        }
        // Bandの作成
        CreateBands();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// バンド初期化処理
    /// </summary>
    private void InitBands()
    {
      // MinBandPanelRowCount is fixed at 1; the existing comment gives this as fixing the row
      // count when the layout becomes a box.
      ugRelay.MinBandPanelRowCount = 1;//ボックスになった時の行数を固定
      // Bands are added in this order. Single-column entries expand to their own column, and group
      // keys expand to their member columns through GetColumnKeyListInGroup.
      List<string> columnList = new List<string>
      {
        k_bsColumnKey_SignalName,
        k_bsColumnKey_General,
        k_bsColumnKey_Open,
        k_bsGroupKey_FailRelay,
        k_bsColumnKey_HighLow,
        k_bsGroupKey_CAN,
        k_bsGroupKey_CANChConnect,
        k_bsGroupKey_Serial,
        k_bsColumnKey_LIN,
        k_bsColumnKey_KLINE,
      };
      foreach (string key in columnList)
      {
        GridBand band = new GridBand { Name = key, Caption = key };
        band.OptionsBand.AllowMove = false;
        band.OptionsBand.ShowInCustomizationForm = false;
        ugRelay.Bands.Add(band);
        List<string> bandColumnList = GetColumnKeyListInGroup(key);
        foreach (string columnKey in bandColumnList)
        {
          // Each column is placed under its band. The Tag column is not listed in any group, so it
          // joins no band here.
          band.Columns.Add(ugRelay.Columns[columnKey]);
        }
      }
    }
    #endregion
    /// <summary>
    /// PRMの開始リレー番号をもとにインデックスから開始リレー番号をマージしたPRM名を返す
    /// </summary>
    /// <param name="in_relayPrmIndex">リレーPRM並び番</param>
    /// <returns>PRM名</returns>
    private string GetPrmNameFromRelayIndex(int in_relayPrmIndex)
    {
      try
      {
        // Example: with a start index of 100 and a ParameterIndex of 3, the name is read at key
        // 103. A missing key is logged and null is returned.
        return m_prmColFromIndex[m_relayPrmStartIndex + in_relayPrmIndex];
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
        return null;
      }
    }

    #region リレー設定
    /// <summary>
    /// リレーボタン切換え処理
    /// </summary>
    /// <param name="row">対象の行</param>
    /// <param name="column">対象のカラム</param>
    private void SwitchRelayButton(dtRelayRow row, GridColumn column)
    {
      try
      {
        // Cells without a tag (no relay configured there) are ignored.
        object tag = GetTag(row, column.FieldName);
        if (tag == null)
        {
          return;
        }

        cCellTagInfo tagInfo = (cCellTagInfo)tag;
        // The clicked cell's current label decides the direction, and that direction is applied to
        // every selected row, whatever each row's own state is.
        string value = row[column.FieldName].ToString();

        if (value == tagInfo.LabelOff)
        {
          // Offの場合はOnに切り替える
          foreach (int selectedRowIndex in ugRelay.GetSelectedRows())
          {
              dtRelayRow selectedRow = ugRelay.GetDataRow(selectedRowIndex) as dtRelayRow;
              // Fail Relay columns are mutually exclusive within a row: switching one on first
              // switches the other three off in that row, and each switch-off that happens queues
              // its own PRM change.
              if (IsBelongToBand(k_bsGroupKey_FailRelay, column.FieldName))
              {
                  // Fail Relayグループに属する場合は、Fail Relayグループのほかの要素を全OFF
                  foreach (string key in GetColumnKeyListInGroup(k_bsGroupKey_FailRelay))
                  {
                      if (key != column.FieldName)
                      {
                          this.RelayButtonOff(selectedRow, key);
                      }
                  }
              }
              // Rows lacking this column, or already showing the on label, are left unchanged by
              // RelayButtonOn.
              this.RelayButtonOn(selectedRow, column.FieldName);
          }
        }
        else if (value == tagInfo.LabelOn)
        {
          // The switch-off is applied to every selected row. Rows already off queue nothing.
          foreach (int selectedRowIndex in ugRelay.GetSelectedRows())
          {
              RelayButtonOff(ugRelay.GetDataRow(selectedRowIndex) as dtRelayRow, column.FieldName);
          }
        }
        // The whole batch, including Fail Relay switch-offs, reaches ChangePrmNotify in one event.
        RaiseChangePrmEvent();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    /// <summary>
    /// リレーボタンON
    /// </summary>
    /// <param name="row">対象の行</param>
    /// <param name="columnName">対象カラム</param>
    private void RelayButtonOn(dtRelayRow row, string columnName)
    {
      try
      {
        // Changes the cell only if it currently shows the off label. This keeps PrmValue, the
        // displayed text and the queued change in step, and stops repeated calls from queuing
        // duplicates.
        object tag = GetTag(row, columnName);
        if (tag == null)
        {
          return;
        }

        cCellTagInfo tagInfo = (cCellTagInfo)tag;
        if (row[columnName].ToString() == tagInfo.LabelOff)
        {
          row[columnName] = tagInfo.LabelOn;
          tagInfo.PrmValue = 1;
          SetPrmOn(tag);
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    /// <summary>
    /// リレーボタンOFF
    /// </summary>
    /// <param name="row">対象の行</param>
    /// <param name="columnName">対象カラム</param>
    private void RelayButtonOff(dtRelayRow row, string columnName)
    {
      try
      {
        object tag = GetTag(row, columnName);
        if (tag == null)
        {
          return;
        }

        cCellTagInfo tagInfo = (cCellTagInfo)tag;

        // The mirror of RelayButtonOn: only a cell showing the on label is switched, setting
        // PrmValue to 0 and queuing the change.
        if (row[columnName].ToString() == tagInfo.LabelOn)
        {
          row[columnName] = tagInfo.LabelOff;
          tagInfo.PrmValue = 0;
          SetPrmOff(tag);
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    /// <summary>
    /// LabelOnボタンがON状態にあるときの処理
    /// </summary>
    private void SetPrmOn(object tag)
    {
      try
      {
        // Queues the cell's PRM with value 1. A null tag queues nothing.
        if (tag != null)
        {
          cCellTagInfo targetCell = (cCellTagInfo)tag;
          AddChangePrmToEventArgs(targetCell.PrmName, 1);
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    /// <summary>
    /// LabelOffボタンがON状態にあるときの処理
    /// </summary>
    private void SetPrmOff(object tag)
    {
      try
      {
        if (tag != null)
        {
          // Queues the cell's PRM with value 0. A null tag queues nothing.
          cCellTagInfo targetCell = (cCellTagInfo)tag;
          AddChangePrmToEventArgs(targetCell.PrmName, 0);
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    /// <summary>
    /// CANComボックスのセル変更
    /// </summary>
    /// <param name="column">対象カラム</param>
    /// <param name="value">値</param>
    private void ChangeCANComboItem(GridColumn column, string value)
    {
      try
      {
        // The chosen combo text is applied to every selected row, then all resulting terminal
        // changes are raised as one event.
        foreach (int selectedRowIndex in ugRelay.GetSelectedRows())
        {
          UpdateCANTerminalCell(ugRelay.GetDataRow(selectedRowIndex) as dtRelayRow, column.FieldName, value);
        }
        RaiseChangePrmEvent();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// Converts a CAN combo text into the pair of terminal PRM values, queuing only the values that
    /// actually change, then writes the text into the cell. Rows without a CAN tag are left alone.
    /// </summary>
    private void UpdateCANTerminalCell(dtRelayRow row, string in_cell, string in_setText)
    {
      try
      {
        object tag = GetTag(row, in_cell);
        if (tag == null)
        {
          return;
        }

        Dictionary<RelayType, cCellTagInfo> tagInfos = (Dictionary<RelayType, cCellTagInfo>)tag;
        cCellTagInfo tagInfo120 = tagInfos[RelayType.CAN120OHMResistance];
        cCellTagInfo tagInfo60 = tagInfos[RelayType.CAN60OHMResistance];

        // The 120 ohm text means 120 PRM = 0 and 60 PRM = 0.
        if (in_setText == Resources.RelayControl_CANResistance_120OHM)
        {
          if (tagInfo120.PrmValue != 0)
          {
            tagInfo120.PrmValue = 0;
            AddChangePrmToEventArgs(tagInfo120.PrmName, tagInfo120.PrmValue);
          }
          if (tagInfo60.PrmValue != 0)
          {
            tagInfo60.PrmValue = 0;
            AddChangePrmToEventArgs(tagInfo60.PrmName, tagInfo60.PrmValue);
          }
        }
        else if (in_setText == Resources.RelayControl_CANResistance_60OHM)
        {
          // The 60 ohm text means 120 PRM = 1 and 60 PRM = 0. For example, moving from the 120 ohm
          // text (0, 0) queues only the 120 PRM change, to 1.
          if (tagInfo120.PrmValue != 1)
          {
            tagInfo120.PrmValue = 1;
            AddChangePrmToEventArgs(tagInfo120.PrmName, tagInfo120.PrmValue);
          }
          if (tagInfo60.PrmValue != 0)
          {
            tagInfo60.PrmValue = 0;
            AddChangePrmToEventArgs(tagInfo60.PrmName, tagInfo60.PrmValue);
          }
        }
        else if (in_setText == Resources.RelayControl_CANResistance_Open)
        {
          // The Open text means 120 PRM = 0 and 60 PRM = 1. These three pairs are the inverse of
          // the mapping in AdjustCANComboItem.
          if (tagInfo120.PrmValue != 0)
          {
            tagInfo120.PrmValue = 0;
            AddChangePrmToEventArgs(tagInfo120.PrmName, tagInfo120.PrmValue);
          }
          if (tagInfo60.PrmValue != 1)
          {
            tagInfo60.PrmValue = 1;
            AddChangePrmToEventArgs(tagInfo60.PrmName, tagInfo60.PrmValue);
          }
        }

        // The text is written even if it matched none of the three labels; in that case no PRM
        // values change.
        row[in_cell] = in_setText;
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// 変更値をイベント引数のリストに追加
    /// </summary>
    /// <param name="in_prmName"></param>
    /// <param name="in_value"></param>
    private void AddChangePrmToEventArgs(string in_prmName, int in_value)
    {
      try
      {
        // Changes accumulate until RaiseChangePrmEvent. The queue is not de-duplicated, so two
        // changes of the same PRM are both delivered, in order.
        m_prmListEventArgs.Add(new SetPrmEventArgs(in_prmName, in_value));
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// 親コントロールにリレーControlの変更を通知するイベントを発火させる
    /// </summary>
    private void RaiseChangePrmEvent()
    {
      try
      {
        // The event is raised even when the list is empty, for example when a click changed
        // nothing. The queue is then cleared so the next batch starts empty.
        ChangePrmNotify?.Invoke(this, new SetPrmListEventArgs(m_prmListEventArgs));
        m_prmListEventArgs.Clear();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    #endregion
    #region 共通
    /// <summary>
    /// ボタン　or　コンボボックスかどうかの判定
    /// </summary>
    /// <param name="in_columnKey">カラムキー</param>
    /// <returns>ボタン Or falseはコンボボックス</returns>
    private bool IsButtonStyle(string in_columnKey)
    {
      bool result = false;
      try
      {
        // These 16 columns are two-state buttons backed by a single cCellTagInfo. CANResistance,
        // SignalName, Tag and any unknown key return false.
        switch (in_columnKey)
        {
          case k_bsColumnKey_General:
          case k_bsColumnKey_HighLow:
          case k_bsColumnKey_CANOpen:
          case k_bsColumnKey_Open:
          case k_bsColumnKey_FailOpen:
          case k_bsColumnKey_FailGNDShort:
          case k_bsColumnKey_SerialEXT1_2:
          case k_bsColumnKey_SerialEXT3_4:
          case k_bsColumnKey_FailVBShort:
          case k_bsColumnKey_FailLoadShort:
          case k_bsColumnKey_CAN12ChConnect:
          case k_bsColumnKey_CAN23ChConnect:
          case k_bsColumnKey_CAN34ChConnect:
          case k_bsColumnKey_SerialTTL:
          case k_bsColumnKey_LIN:
          case k_bsColumnKey_KLINE:
            result = true;
            break;
          default:
            result = false;
            break;
        }
        return result;
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
        return result;
      }
    }


    /// <summary>
    /// リレータイプからグリッドのカラム名を取得
    /// </summary>
    /// <param name="in_relayType">リレータイプ</param>
    /// <returns>グリッドのカラム名</returns>
    private string GetCellFromRelayType(RelayType in_relayType)
    {
      try
      {
        // Both CAN resistance types map to the single CANResistance column, which is why that
        // column's tag holds a dictionary keyed by RelayType. Unknown types return null.
        switch (in_relayType)
        {
          case RelayType.General:
            return k_bsColumnKey_General;
          case RelayType.Open:
            return k_bsColumnKey_Open;
          case RelayType.FailOpen:
            return k_bsColumnKey_FailOpen;
          case RelayType.FailGNDShort:
            return k_bsColumnKey_FailGNDShort;
          case RelayType.FailVBShort:
            return k_bsColumnKey_FailVBShort;
          case RelayType.FailLoadShort:
            return k_bsColumnKey_FailLoadShort;
          case RelayType.HighLow:
            return k_bsColumnKey_HighLow;
          case RelayType.CAN60OHMResistance:
          case RelayType.CAN120OHMResistance:
            return k_bsColumnKey_CANResistance;
          case RelayType.CANOpen:
            return k_bsColumnKey_CANOpen;
          case RelayType.CANCH12Connect:
            return k_bsColumnKey_CAN12ChConnect;
          case RelayType.CANCH23Connect:
            return k_bsColumnKey_CAN23ChConnect;
          case RelayType.CANCH34Connect:
            return k_bsColumnKey_CAN34ChConnect;
          case RelayType.SerialEXT1_2:
            return k_bsColumnKey_SerialEXT1_2;
          case RelayType.SerialEXT3_4:
            return k_bsColumnKey_SerialEXT3_4;
          case RelayType.SerialTTL:
            return k_bsColumnKey_SerialTTL;
          case RelayType.LIN:
            return k_bsColumnKey_LIN;
          case RelayType.KLINE:
            return k_bsColumnKey_KLINE;
          default:
            return null;
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
        return null;
      }
    }

    /// <summary>
    /// グループ内にあるカラムキーのリストを返却
    /// </summary>
    /// <param name="in_groupKey">グループキー</param>
    /// <returns>カラムキーリスト</returns>
    private List<string> GetColumnKeyListInGroup(string in_groupKey)
    {
      List<string> columnKeyList = new List<string>();
      // A single-column key returns itself, a group key returns its member columns, and any other
      // key returns an empty list.
      switch (in_groupKey)
      {
        case k_bsColumnKey_SignalName:
        case k_bsColumnKey_General:
        case k_bsColumnKey_HighLow:
        case k_bsColumnKey_Open:
        case k_bsColumnKey_LIN:
        case k_bsColumnKey_KLINE:
          columnKeyList.Add(in_groupKey);
          break;
        case k_bsGroupKey_FailRelay:
          columnKeyList.Add(k_bsColumnKey_FailOpen);
          columnKeyList.Add(k_bsColumnKey_FailGNDShort);
          columnKeyList.Add(k_bsColumnKey_FailVBShort);
          columnKeyList.Add(k_bsColumnKey_FailLoadShort);
          break;
        case k_bsGroupKey_CAN:
          columnKeyList.Add(k_bsColumnKey_CANResistance);
          columnKeyList.Add(k_bsColumnKey_CANOpen);
          break;
        case k_bsGroupKey_CANChConnect:
          columnKeyList.Add(k_bsColumnKey_CAN12ChConnect);
          columnKeyList.Add(k_bsColumnKey_CAN23ChConnect);
          columnKeyList.Add(k_bsColumnKey_CAN34ChConnect);
          break;
        case k_bsGroupKey_Serial:
          columnKeyList.Add(k_bsColumnKey_SerialEXT1_2);
          columnKeyList.Add(k_bsColumnKey_SerialEXT3_4);
          columnKeyList.Add(k_bsColumnKey_SerialTTL);
          break;
      }
      return columnKeyList;
    }
    /// <summary>
    /// 指定したバンドに属するセルかどうかの判定
    /// </summary>
    /// <param name="bandName"></param>
    /// <param name="columnName"></param>
    /// <returns></returns>
    private bool IsBelongToBand(string bandName, string columnName)
    {
      // True only for columns that are members of the named group, for example FailGNDShort in
      // Fail Relay.
      return GetColumnKeyListInGroup(bandName).Contains(columnName);
    }
    #region メンバ変数操作
    private void ClearGridRow()
    {
      try
      {
        // Clears the bound table, which removes every row from the grid. The PRM map is cleared
        // separately.
        m_dtRelay.Tables[0].Clear();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    private void ClearCellColFromPrmName()
    {
      try
      {
        m_cellColFromPrmName.Clear();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    private void AddCellColFromPrmName(string in_prmName, int in_cell)
    {
      try
      {
        // A duplicate PRM name makes Add throw. The catch logs it, and the earlier mapping stays.
        m_cellColFromPrmName.Add(in_prmName, in_cell);
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    private void RemoveCellColFromPrmName(string in_prmName)
    {
      try
      {
        m_cellColFromPrmName.Remove(in_prmName);
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    private void ClearRelayCfgColFromSignalName()
    {
      try
      {
        // Cleared only in dynamic mode, because only dynamic mode fills this lookup.
        if (m_rowAddMode == EnumDef.eRowAddMode.RAM_Dynamic)
        {
          m_relayCfgColFromSignalName.Clear();
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    private void AddRelayCfgColFromSignalName(RelayConfigInfo in_relayConfigInfo)
    {
      try
      {
        if (m_rowAddMode == EnumDef.eRowAddMode.RAM_Dynamic)
        {
          // SignalNameの重複はできない
          if (in_relayConfigInfo.Enable)
          {
            // Disabled configs are skipped. A repeated signal name makes Add throw, which is
            // logged, and the first config is kept.
            m_relayCfgColFromSignalName.Add(in_relayConfigInfo.SignalName, in_relayConfigInfo);
          }
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    #endregion


    /// <summary>
    /// 対象機器変更時に変更があった場合の初期化処理
    /// </summary>
    private void InternalChangeTarget()
    {
      // Rebuilds everything for the current target in order: grid rows and PRM map, signal lookup,
      // rows or lookup entries per config, then column and band visibility.
      try
      {
        // 行クリア、対象グループを開く
        ClearGridRow();
        ClearCellColFromPrmName();
        ClearRelayCfgColFromSignalName();
        foreach (RelayConfigInfo relayConfig in m_relayConfigInfoList)
        {
          // In fixed mode every config gets its row now; disabled ones are skipped inside
          // AddRelayConfigToRow.
          if (m_rowAddMode == EnumDef.eRowAddMode.RAM_None)
          {
            AddRelayConfigToRow(relayConfig);
          }
          // In dynamic mode this records the config so later AddRow or SetRelaySetting calls can
          // create its row.
          AddRelayCfgColFromSignalName(relayConfig);
        }
        // ヘッダー調整
        AdjustVisibleColumnHeaders();

        // グループ調整
        AdjustVisibleGroupHeaders();
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// 行にリレーコンフィグを追加
    /// </summary>
    /// <param name="in_relayConfigInfo"></param>
    /// <returns>追加した行</returns>
    private dtRelayRow AddRelayConfigToRow(RelayConfigInfo in_relayConfigInfo)
    {
      try
      {
        // Disabled configs produce no row and return null.
        if (in_relayConfigInfo.Enable)
        {
          dtRelayRow dr = (dtRelayRow)m_dtRelay.Tables[0].NewRow();
          dr[k_bsColumnKey_SignalName] = in_relayConfigInfo.SignalName;
          m_dtRelay.Tables[0].Rows.Add(dr);
          // The new row is assumed to be the view's last row. This index is what ReflectPrm later
          // uses to reach the row.
          int rowIndex = ugRelay.RowCount - 1;
          foreach (RelayConfigParameterInfo relayConfigParam in in_relayConfigInfo.RelayConfigParameterList)
          {
            string columnName = null;
            string prmName = "";
            switch (relayConfigParam.RelayType)
            {
              case RelayType.General:
              case RelayType.Open:
              case RelayType.FailOpen:
              case RelayType.FailGNDShort:
              case RelayType.FailVBShort:
              case RelayType.FailLoadShort:
              case RelayType.HighLow:
              case RelayType.CANOpen:
              case RelayType.CANCH12Connect:
              case RelayType.CANCH23Connect:
              case RelayType.CANCH34Connect:
              case RelayType.SerialEXT1_2:
              case RelayType.SerialEXT3_4:
              case RelayType.SerialTTL:
              case RelayType.LIN:
              case RelayType.KLINE:
                // Each button relay gets its own column, a cCellTagInfo built from its PRM name
                // and the two labels, a starting text of Relay0Label, and a PRM-to-row mapping.
                columnName = GetCellFromRelayType(relayConfigParam.RelayType);
                prmName = GetPrmNameFromRelayIndex(relayConfigParam.ParameterIndex);
                AddTag(dr, columnName, new cCellTagInfo(prmName, relayConfigParam.Relay0Label, relayConfigParam.Relay1Label));
                dr[columnName] = relayConfigParam.Relay0Label;
                AddCellColFromPrmName(prmName, rowIndex);
                break;
              case RelayType.CAN120OHMResistance:
              case RelayType.CAN60OHMResistance:
                // The 120 ohm and 60 ohm parameters share one column. The first creates the
                // RelayType dictionary and the second adds to it. A config listing the same CAN
                // type twice makes Add throw, and the catch then drops the rest of this row's
                // set-up.
                columnName = GetCellFromRelayType(relayConfigParam.RelayType);
                Dictionary<RelayType, cCellTagInfo> tagDict;
                object tag = GetTag(dr, columnName);
                if (tag == null)
                {
                  tagDict = new Dictionary<RelayType, cCellTagInfo>();
                }
                else
                {
                  tagDict = (Dictionary<RelayType, cCellTagInfo>)tag;
                }
                prmName = GetPrmNameFromRelayIndex(relayConfigParam.ParameterIndex);
                cCellTagInfo tagInfo = new cCellTagInfo(prmName, relayConfigParam.Relay0Label, relayConfigParam.Relay1Label);
                tagDict.Add(relayConfigParam.RelayType, tagInfo);
                AddTag(dr, columnName, tagDict);
                // The cell starts with the 120 ohm text, which UpdateCANTerminalCell maps to both
                // terminal PRMs being 0.
                dr[columnName] = Resources.RelayControl_CANResistance_120OHM;
                AddCellColFromPrmName(prmName, rowIndex);
                break;
            }
          }
          return dr;
        }
        return null;
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
        return null;
      }
    }

    /// <summary>
    /// 指定行のTagライクな領域からキーを探索して情報を取得する
    /// </summary>
    /// <param name="row">対象行</param>
    /// <param name="key">キー情報</param>
    /// <returns>Tag情報</returns>
    private object GetTag(dtRelayRow row, string key)
    {
      object result = null;
      // A row's Tag is a Dictionary from column key to that cell's info. Rows without a Tag, or
      // with a Tag of any other type, yield null for every key.
      if (row.Tag != null)
      {
          if (row.Tag is Dictionary<string, object> tags)
          {
              tags.TryGetValue(key, out result);
          }
      }
      return result;
    }
    /// <summary>
    /// 指定行のTagライクな領域にキーと情報を追加する
    /// </summary>
    /// <param name="row">対象行</param>
    /// <param name="key">キー情報</param>
    /// <param name="obj">Tag情報</param>
    private void AddTag(dtRelayRow row, string key, object obj)
    {
      // Creates the dictionary on first use, and replaces a Tag of any other type. An existing key
      // is overwritten, so re-adding the CAN dictionary after extending it is harmless.
      if (row.Tag == null)
      {
        row.Tag = new Dictionary<string, object> { { key, obj } };
        return;
      }
      if (!(row.Tag is Dictionary<string, object> tags))
      {
        row.Tag = new Dictionary<string, object> { { key, obj } };
        return;
      }

      if (tags.ContainsKey(key))
      {
        tags[key] = obj;
      }
      else
      {
        tags.Add(key, obj);
      }

    }

    /// <summary>
    /// 表示するBandを作成する
    /// </summary>
    private void CreateBands()
    {
      // The designer's placeholder band is removed before the real bands are built.
      ugRelay.Bands.Remove(tmpGridBand);
      InitBands();

      List<GridBand> bands = new List<GridBand>();
      foreach (GridBand band in ugRelay.Bands)
      {
        // Collects the single-column bands (signal, General, Open, HighLow, LIN, K-LINE) to pass
        // to MyPaintHelper.
        if (band.Name == k_bsColumnKey_SignalName
                       || band.Name == k_bsColumnKey_General
                       || band.Name == k_bsColumnKey_Open
                       || band.Name == k_bsColumnKey_HighLow
                       || band.Name == k_bsColumnKey_LIN
                       || band.Name == k_bsColumnKey_KLINE)
        {

          bands.Add(band);
        }
      }
      // The MyPaintHelper instance is constructed with the view and these bands and is not stored
      // here.
      new MyPaintHelper(ugRelay, bands.ToArray());
    }

    /// <summary>
    /// カラムヘッダ―の表示可否を決める処理
    /// </summary>
    private void AdjustVisibleColumnHeaders()
    {
      try
      {
        // A column is shown only if at least one enabled config uses its relay type. Rows built
        // later in dynamic mode can only use these configs, so the visibility holds for them too.
        bool flag_General = false;
        bool flag_Open = false;
        bool flag_FailOpen = false;
        bool flag_FailGNDShort = false;
        bool flag_FailVBShort = false;
        bool flag_FailLoadShort = false;
        bool flag_HalfSwitch = false;
        bool flag_CANResistance = false;
        bool flag_CANOpen = false;
        bool flag_CAN12ChConnect = false;
        bool flag_CAN23ChConnect = false;
        bool flag_CAN34ChConnect = false;
        bool flag_SerialEXT1_2 = false;
        bool flag_SerialEXT3_4 = false;
        bool flag_SerialTTL = false;
        bool flag_LIN = false;
        bool flag_KLINE = false;
        bool flag_Tag = false;
        foreach (RelayConfigInfo config in m_relayConfigInfoList)
        {
          if (config.Enable)
          {
            foreach (RelayConfigParameterInfo configParam in config.RelayConfigParameterList)
            {
              switch (configParam.RelayType)
              {
                case RelayType.General:
                  flag_General = true;
                  break;
                case RelayType.Open:
                  flag_Open = true;
                  break;
                case RelayType.FailOpen:
                  flag_FailOpen = true;
                  break;
                case RelayType.FailGNDShort:
                  flag_FailGNDShort = true;
                  break;
                case RelayType.FailVBShort:
                  flag_FailVBShort = true;
                  break;
                case RelayType.FailLoadShort:
                  flag_FailLoadShort = true;
                  break;
                case RelayType.HighLow:
                  flag_HalfSwitch = true;
                  break;
                case RelayType.CAN120OHMResistance:
                case RelayType.CAN60OHMResistance:
                  flag_CANResistance = true;
                  break;
                case RelayType.CANOpen:
                  flag_CANOpen = true;
                  break;
                case RelayType.CANCH12Connect:
                  flag_CAN12ChConnect = true;
                  break;
                case RelayType.CANCH23Connect:
                  flag_CAN23ChConnect = true;
                  break;
                case RelayType.CANCH34Connect:
                  flag_CAN34ChConnect = true;
                  break;
                case RelayType.SerialEXT1_2:
                  flag_SerialEXT1_2 = true;
                  break;
                case RelayType.SerialEXT3_4:
                  flag_SerialEXT3_4 = true;
                  break;
                case RelayType.SerialTTL:
                  flag_SerialTTL = true;
                  break;
                case RelayType.LIN:
                  flag_LIN = true;
                  break;
                case RelayType.KLINE:
                  flag_KLINE = true;
                  break;
              }
            }
            // Once all 17 relay flags are set, scanning further configs cannot change anything, so
            // the loop stops early.
            if (flag_General
               && flag_Open
               && flag_FailOpen
               && flag_FailGNDShort
               && flag_FailVBShort
               && flag_FailLoadShort
               && flag_HalfSwitch
               && flag_CANResistance
               && flag_CANOpen
               && flag_CAN12ChConnect
               && flag_CAN23ChConnect
               && flag_CAN34ChConnect
               && flag_SerialEXT1_2
               && flag_SerialEXT3_4
               && flag_SerialTTL
               && flag_LIN
               && flag_KLINE)
            {
              break;
            }
          }
        }
        // Both CAN resistance types share the CANResistance flag. HighLow uses the flag named
        // flag_HalfSwitch.
        AdjustVisibleColumnHeader(k_bsColumnKey_General, flag_General);
        AdjustVisibleColumnHeader(k_bsColumnKey_Open, flag_Open);
        AdjustVisibleColumnHeader(k_bsColumnKey_FailOpen, flag_FailOpen);
        AdjustVisibleColumnHeader(k_bsColumnKey_FailGNDShort, flag_FailGNDShort);
        AdjustVisibleColumnHeader(k_bsColumnKey_FailVBShort, flag_FailVBShort);
        AdjustVisibleColumnHeader(k_bsColumnKey_FailLoadShort, flag_FailLoadShort);
        AdjustVisibleColumnHeader(k_bsColumnKey_HighLow, flag_HalfSwitch);
        AdjustVisibleColumnHeader(k_bsColumnKey_CANResistance, flag_CANResistance);
        AdjustVisibleColumnHeader(k_bsColumnKey_CANOpen, flag_CANOpen);
        AdjustVisibleColumnHeader(k_bsColumnKey_CAN12ChConnect, flag_CAN12ChConnect);
        AdjustVisibleColumnHeader(k_bsColumnKey_CAN23ChConnect, flag_CAN23ChConnect);
        AdjustVisibleColumnHeader(k_bsColumnKey_CAN34ChConnect, flag_CAN34ChConnect);
        AdjustVisibleColumnHeader(k_bsColumnKey_SerialEXT1_2, flag_SerialEXT1_2);
        AdjustVisibleColumnHeader(k_bsColumnKey_SerialEXT3_4, flag_SerialEXT3_4);
        AdjustVisibleColumnHeader(k_bsColumnKey_SerialTTL, flag_SerialTTL);
        AdjustVisibleColumnHeader(k_bsColumnKey_LIN, flag_LIN);
        AdjustVisibleColumnHeader(k_bsColumnKey_KLINE, flag_KLINE);
        // flag_Tag is never set, so the Tag column, if present, is always hidden.
        AdjustVisibleColumnHeader(k_bsColumnKey_Tag, flag_Tag);
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// カラムヘッダ―の表示可否を決める処理のサブ
    /// </summary>
    /// <param name="in_columnKey"></param>
    /// <param name="in_isUseColumn"></param>
    private void AdjustVisibleColumnHeader(string in_columnKey, bool in_isUseColumn)
    {
      try
      {
        GridColumn column = null;
        column = ugRelay.Columns[in_columnKey];
        // Keys with no matching column are skipped.
        if (column == null)
        {
          return;
        }

        if (in_isUseColumn)
        {
          if (!column.Visible)
          {
            column.Visible = true;
          }
        }
        else
        {
          if (column.Visible)
          {
            column.Visible = false;
          }
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }
    /// <summary>
    /// バンドの表示可否を決める処理
    /// </summary>
    private void AdjustVisibleGroupHeaders()
    {
      // Must run after AdjustVisibleColumnHeaders, because each band's visibility is derived from
      // its columns' current visibility.
      AdjustVisibleGroupHeader(k_bsGroupKey_FailRelay);
      AdjustVisibleGroupHeader(k_bsGroupKey_CAN);
      AdjustVisibleGroupHeader(k_bsGroupKey_CANChConnect);
      AdjustVisibleGroupHeader(k_bsGroupKey_Serial);
      AdjustVisibleGroupHeader(k_bsColumnKey_General);
      AdjustVisibleGroupHeader(k_bsColumnKey_Open);
      AdjustVisibleGroupHeader(k_bsColumnKey_HighLow);
      AdjustVisibleGroupHeader(k_bsColumnKey_LIN);
      AdjustVisibleGroupHeader(k_bsColumnKey_KLINE);
    }
    /// <summary>
    /// バンドの表示可否を決める処理のサブ
    /// </summary>
    /// <param name="in_groupKey"></param>
    private void AdjustVisibleGroupHeader(string in_groupKey)
    {
      try
      {
        // A band is shown if any of its columns is visible, and hidden when all of them are
        // hidden.
        List<string> columnGroupList = GetColumnKeyListInGroup(in_groupKey);

        bool isShow = false;
        foreach (string columnKey in columnGroupList)
        {
          if (ugRelay.Columns[columnKey].Visible)
          {
            isShow = true;
            break;
          }
        }

        GridBand band = ugRelay.Bands[in_groupKey];
        if (isShow)
        {
          if (!band.Visible)
          {
            band.Visible = true;
          }
        }
        else
        {
          if (band.Visible)
          {
            band.Visible = false;
          }
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    /// <summary>
    /// CANコンボボックスのアイテムを値をもとに調整
    /// </summary>
    /// <param name="row"></param>
    /// <param name="columnName"></param>
    /// <param name="in_can1Value">１端子目の値</param>
    /// <param name="in_can2Value">２端子目の値</param>
    private void AdjustCANComboItem(int row, string columnName, int in_can1Value, int in_can2Value)
    {
      // Maps the two terminal values back to a combo text. (0,0) gives the 120 ohm text, (0,1)
      // gives Open, (1,0) gives the 60 ohm text, and (1,1), which UpdateCANTerminalCell never
      // produces, also shows the 120 ohm text.
      try
      {
        // １端子目60Ωの場合
        if (in_can1Value == 0)
        {
          // ２端子目60Ωの場合
          if (in_can2Value == 0)
          {
            ugRelay.SetRowCellValue(row, columnName, Resources.RelayControl_CANResistance_120OHM);
          }
          // ２端子目OPENの場合
          else
          {
            ugRelay.SetRowCellValue(row, columnName, Resources.RelayControl_CANResistance_Open);
          }
        }
        // １端子目OPENの場合
        else
        {
          // ２端子目60Ωの場合
          if (in_can2Value == 0)
          {
            ugRelay.SetRowCellValue(row, columnName, Resources.RelayControl_CANResistance_60OHM);
          }
          // ２端子目OPENの場合
          else
          {
            ugRelay.SetRowCellValue(row, columnName, Resources.RelayControl_CANResistance_120OHM);
          }
        }
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
      }
    }

    /// <summary>
    /// リストの要素が同一かどうか
    /// </summary>
    /// <param name="in_list1"></param>
    /// <param name="in_list2"></param>
    private bool IsElementEqual(List<string> in_list1, List<string> in_list2)
    {
      try
      {
        // Treats the lists as multisets: equal when, after sorting, they have the same count and
        // the same element at each position. Either list being null gives false.
        if (in_list1 == null || in_list2 == null)
        {
          return false;
        }
        // Both lists are sorted in place, so callers' lists come back reordered.
        in_list1.Sort();
        in_list2.Sort();
        if (in_list1.Count != in_list2.Count)
        {
          return false;
        }
        for (int i = 0; i < in_list1.Count; i++)
        {
          if (in_list1[i] != in_list2[i])
          {
            return false;
          }
        }

        return true;
      }
      catch (Exception e)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace));
        return false;
      }
    }
    #endregion

    #region イベント
    /// <summary>
    /// 右クリック時のポップアップメニュー作成
    /// </summary>
    private void ugRelay_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
      // Band header menus, and calls with no menu, are suppressed entirely.
      if (e.Menu == null || e.Menu is GridViewBandMenu)
      {
        e.Allow = false;
        return;
      }


      List<DXMenuItem> removeLike_ColumnsInfoItems = new List<DXMenuItem>();
      for (int j = 0; j < ((DXSubMenuItem)e.Menu).Items.Count; j++)
      {
        // Best Fit, Clear Sorting and Filter Editor are removed from the column menu. Items to
        // remove are collected first and then removed, so the collection is not modified while it
        // is being indexed.
        if ((GridStringId)((DXSubMenuItem)e.Menu).Items[j].Tag == GridStringId.MenuColumnBestFit ||
            (GridStringId)((DXSubMenuItem)e.Menu).Items[j].Tag == GridStringId.MenuColumnClearSorting ||
            (GridStringId)((DXSubMenuItem)e.Menu).Items[j].Tag == GridStringId.MenuColumnFilterEditor)
        {
          removeLike_ColumnsInfoItems.Add(((DXSubMenuItem)e.Menu).Items[j]);
        }
      }

      if (removeLike_ColumnsInfoItems.Count > 0)
      {
        foreach (DXMenuItem removeLike_ColumnsInfoItem in removeLike_ColumnsInfoItems)
        {
          ((DXSubMenuItem)e.Menu).Items.Remove(removeLike_ColumnsInfoItem);
        }
      }
    }

    /// <summary>
    /// セルクリック時の処理
    /// </summary>
    private void ugRelay_RowCellClick(object sender, RowCellClickEventArgs e)
    {
      try
      {
        // Only left clicks act, and only when the control is editable.
        if (e.Button.IsLeft() && !this.Readonly)
        {
          GridView view = sender as GridView;
          // Cells whose text is empty are not acted on.
          if (string.IsNullOrEmpty(e.CellValue.ToString()))
          {
            return;
          }

          // Button cells toggle immediately on click. The CAN cell instead opens its combo editor,
          // and the choice is handled in ugRelay_CellValueChanging.
          if (IsButtonStyle(e.Column.FieldName))
          {
            dtRelayRow row = view.GetDataRow(e.RowHandle) as dtRelayRow;
            this.SwitchRelayButton(row, e.Column);
          }
          else
          {
            if (e.Column.FieldName == k_bsColumnKey_CANResistance)
            {
              view.ShowEditor();

            }
          }
        }
      }
      catch (Exception ex)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace));
      }
    }

    /// <summary>
    /// セルスタイルを変更
    /// </summary>
    private void ugRelay_RowCellStyle(object sender, RowCellStyleEventArgs e)
    {
      try
      {
        GridView view = sender as GridView;
        string columnKey = e.Column.FieldName;
        dtRelayRow row = view.GetDataRow(e.RowHandle) as dtRelayRow;
        object tag = GetTag(row, columnKey);
        if (tag == null)
        {
          return;
        }

        // On-state button cells are drawn aqua and off-state cells white. Cells showing neither
        // label keep the default look.
        if (IsButtonStyle(columnKey))
        {
          cCellTagInfo tagInfo = (cCellTagInfo)tag;
          string value = view.GetRowCellValue(e.RowHandle, columnKey).ToString();
          if (value == tagInfo.LabelOn)
          {
            e.Appearance.BackColor = Color.Aqua;
          }
          else if (value == tagInfo.LabelOff)
          {
            e.Appearance.BackColor = Color.White;
          }
        }
      }
      catch (Exception ex)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace));
      }
    }

    /// <summary>
    /// セル値変更時の処理
    /// </summary>
    private void ugRelay_CellValueChanging(object sender, CellValueChangedEventArgs e)
    {
      try
      {
        GridView view = sender as GridView;
        string columnKey = e.Column.FieldName;
        // Only non-button columns with a tag, which in practice means the CAN resistance cell, go
        // on. The new text is applied to all selected rows, not just the edited one.
        if (!IsButtonStyle(columnKey))
        {
          dtRelayRow row = view.GetDataRow(e.RowHandle) as dtRelayRow;
          if (GetTag(row, columnKey) == null)
          {
            return;
          }
          this.ChangeCANComboItem(e.Column, e.Value.ToString());
        }
      }
      catch (Exception ex)
      {
        Log?.LogMessage(LogLevel.Error, string.Format(Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace));
      }
    }

    private void ugRelay_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      GridView view = sender as GridView;
      // Stores the selection so ugRelay_ShownEditor can restore it once the combo editor has
      // opened.
      m_selection = view.GetSelectedRows();
    }
    private void ugRelay_ShowingEditor(object sender, CancelEventArgs e)
    {
      GridView view = sender as GridView;
      // No editor opens on an empty cell, matching the click handler's rule.
      string value = view.GetFocusedValue().ToString();
      if (string.IsNullOrEmpty(value))
      {
        e.Cancel = true;
      }
    }
    private void ugRelay_ShownEditor(object sender, EventArgs e)
    {
      GridView view = sender as GridView;
      // For the combo editor, the rows saved by the last SelectionChanged are selected again, so
      // ChangeCANComboItem, which walks the selected rows, covers the whole multi-row selection.
      // The saved selection is then discarded.
      if (view.FocusedColumn.RealColumnEdit.GetType() == typeof(RepositoryItemComboBox))
      {
        if (m_selection != null)
        {
          foreach (int row in m_selection)
          {
            view.SelectRow(row);
          }
        }
        m_selection = null;
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      // Disposes the components container created in InitializeComponent, which owns the binding
      // source.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the grid, its banded view, a placeholder band (removed later by CreateBands), the
    /// binding source, and the seven view event handlers that the rest of the class relies on.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.ugRelayControl = new DevExpress.XtraGrid.GridControl();
      this.ugRelay = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
      this.tmpGridBand = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
      this.dtRelayBindingSource = new System.Windows.Forms.BindingSource(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.ugRelayControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ugRelay)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtRelayBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // ugRelayControl
      // 
      this.ugRelayControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ugRelayControl.Location = new System.Drawing.Point(0, 0);
      this.ugRelayControl.MainView = this.ugRelay;
      this.ugRelayControl.Name = "ugRelayControl";
      this.ugRelayControl.Size = new System.Drawing.Size(647, 330);
      this.ugRelayControl.TabIndex = 0;
      this.ugRelayControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ugRelay});
      // 
      // ugRelay
      // 
      this.ugRelay.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.tmpGridBand});
      this.ugRelay.GridControl = this.ugRelayControl;
      this.ugRelay.Name = "ugRelay";
      this.ugRelay.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.ugRelay_RowCellClick);
      this.ugRelay.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.ugRelay_RowCellStyle);
      this.ugRelay.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.ugRelay_PopupMenuShowing);
      this.ugRelay.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.ugRelay_SelectionChanged);
      this.ugRelay.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.ugRelay_ShowingEditor);
      this.ugRelay.ShownEditor += new System.EventHandler(this.ugRelay_ShownEditor);
      this.ugRelay.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.ugRelay_CellValueChanging);
      // 
      // tmpGridBand
      // 
      this.tmpGridBand.Caption = "tmpGridBand";
      this.tmpGridBand.Name = "tmpGridBand";
      this.tmpGridBand.VisibleIndex = 0;
      // 
      // RelayCtrl
      // 
      this.Controls.Add(this.ugRelayControl);
      this.Name = "RelayCtrl";
      this.Size = new System.Drawing.Size(647, 330);
      ((System.ComponentModel.ISupportInitialize)(this.ugRelayControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ugRelay)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtRelayBindingSource)).EndInit();
      this.ResumeLayout(false);
    }
  }

}

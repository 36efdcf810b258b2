/*
 * Shows the signal and parameter settings of one or more cores in DevExpress trees and grids, and
 * lets the user select, hold, map or remap them. The constructors store the dialog mode and build
 * a FuncManager, whose flags decide which grid options, tabs, menu items and buttons InitControls
 * shows. InitializeMemberData drops cores that have no settings, creates the holding list and, in
 * some modes, one file watcher per core, then fills the controls. InitializeMappingForm resets the
 * holding grid, selects any requested item and sets the starting tab and tree focus. File changes
 * only set ReloadRequired, and Terminate stops and disposes the watchers.
 */
using NordaTec.TcNgi.Components.InfoFileAccessor;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Model.Properties;
using Resources = Model.Properties.Resources;
using Console.Shared;
using TorveVia.Implementation.TestBench;
using DevExpress.XtraGrid.Columns;

namespace Model
{
    /// <summary>
    /// マッピング画面
    /// </summary>
    public partial class MappingForm : Form
    {
        #region フィールド
        /// <summary>
        /// Built once in the constructor from the dialog mode and the disabled-function flags. Its
        /// flags (DebugFunc, HoldFunc, ExplicitFunc, MapFunc, FilterFunc and others) decide control
        /// options in InitControls and whether InitializeMappingForm clears each core's deleted
        /// list.
        /// </summary>
        private FuncManager m_funcManager;                                                          // 機能マネージャ

        /// <summary>
        /// Allocated as a new empty dictionary every time InitializeMemberData runs, so any earlier
        /// entries are dropped. The outer key is a string and the inner dictionary maps int to int.
        /// </summary>
        private Dictionary<string, Dictionary<int, int>> m_multiSubSystemTreeNodeIDLookuptable;     // サブシステムTreeNodeID検索用辞書
        /// <summary>
        /// Null until InitializeMemberData creates it. InitializeMappingForm skips the holding-grid
        /// reset while it is still null.
        /// </summary>
        private List<SettingInfo> m_holdingSettingInfoList;                                         // Holding情報リスト

        /// <summary>
        /// Raised only while InitializeMemberData runs InitControls, SetDataToControls and
        /// FilterByFunc, and lowered straight after.
        /// </summary>
        private bool m_suspendUpdating;                                                                     // 再描画抑止フラグ
        public const uint SCF_MODELFULLPATH = 0x0010;                                                       // backing_model.clsのフルパスを取得するマクロ(Coregate.iniからフルパスを取得する時に使用)

        /// <summary>
        /// One watcher per core, created only in the Implicit, Modeless and Default dialog modes.
        /// In any other mode it stays null, so MonitorFiles and Terminate do nothing with watchers.
        /// </summary>
        private List<FileSystemWatcher> m_fileWatcherList;                                                  // ファイルウォッチャーリスト
        private const string k_message_Updatehandellist = "UPDATEHANDLELIST";
        /// <summary>
        /// Filled with a column name, this gives a DevExpress criteria string. For example, "Name"
        /// gives EndsWith([Name], ']'), which matches values whose last character is a closing
        /// bracket.
        /// </summary>
        private const string k_filter_format_Name_ArrayOnly = "EndsWith([{0}], ']')";
        private const char k_DriverNameFullPathSeparator = ';';

        /// <summary>
        /// When not null, InitializeMappingForm passes it to AddHoldingSettingInfoList, so these
        /// items are already in the holding list when the form opens.
        /// </summary>
        private List<string> m_specifiedHoldingItem = null;
        /// <summary>
        /// Decides whether SelectedItems joins every selected channel name or returns only the
        /// first. InitializeMappingForm also passes it to ChangeControlSetting.
        /// </summary>
        private bool m_multiSelect = false;                                                         // 複数選択可能フラグ
        /// <summary>
        /// True makes InitializeMappingForm open on bottom tab index 1. False makes it open on
        /// index 0.
        /// </summary>
        private bool m_holdingSelect = false;                                                       // Maped信号Holdingタブで開始するフラグ
        /// <summary>
        /// Passed to ChangeEnable while InitializeMappingForm runs.
        /// </summary>
        private PaneFilterEnum m_paneEnable;                                                        // 信号・パラメータペインの有効・無効設定
        private TabPageManager m_tabPageManager;                                                    // マッピングフォームTabPageマネージャー
        /// <summary>
        /// Owned by this form. FileWatcher_Changed also sets its ReloadRequired, and Terminate
        /// disposes it and sets the field to null.
        /// </summary>
        private CustomerNameAssignForm m_assignForm;                                                // カスタマ名割り当てフォーム

        #endregion

        #region コントロール
        private System.ComponentModel.IContainer components;
        private OpenFileDialog selectInfoFileDialog;
        private ImageList imlSubsystemTree;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonChannelEditor;
        private Panel gridPanel;
        private Label m_selectLabel;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.SplitterItem splitterItem1;
        private DevExpress.XtraLayout.SplitterItem splitterItem2;
        private DevExpress.XtraLayout.SplitterItem splitterItem3;
        private DevExpress.XtraLayout.SplitterItem splitterItem4;
        private DevExpress.XtraEditors.PanelControl bottomPanelControl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraTreeList.TreeList m_subSystemTreeList;
        private DevExpress.XtraGrid.GridControl m_blockGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_blockGridView;
        private TabControl m_signalParamTabControl;
        private TabPage m_signalTabPage;
        private DevExpress.XtraGrid.GridControl m_signalGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_signalGridView;
        private TabPage m_paramTabPage;
        private DevExpress.XtraGrid.GridControl m_paramGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_paramGridView;
        private TabPage m_systemTabPage;
        private DevExpress.XtraGrid.GridControl m_systemParamGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_systemParamGridView;
        private DevExpress.XtraTab.XtraTabControl m_bottomXtraTabControl;
        private DevExpress.XtraTab.XtraTabPage m_holdingTabPage;
        private DevExpress.XtraGrid.GridControl m_holdingGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_holdingGridView;
        private DevExpress.XtraTab.XtraTabPage m_allTabPage;
        private DevExpress.XtraGrid.GridControl m_allGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_allGridView;
        private ContextMenuStrip m_gridViewContextMenuStrip;
        private ToolStripMenuItem m_holdToolStripMenuItem;
        private ContextMenuStrip m_holdContextMenuStrip;
        private ToolStripMenuItem m_removeToolStripMenuItem;
        private DevExpress.XtraEditors.GroupControl groupControl5;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private ContextMenuStrip m_allContextMenuStrip;
        private ToolStripMenuItem m_holdAllToolStripMenuItem;
        private ToolStripMenuItem m_deleteItemsAllToolStripMenuItem;
        private ToolStripMenuItem m_baseModelToolStripMenuItem;
        private ToolStripMenuItem m_copyBlockPathToolStripMenuItem;
        private ToolStripMenuItem m_copyBlockPathAllToolStripMenuItem;
        private ToolStripMenuItem m_copyBlockPathHoldToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private PropertyGrid m_propertyGridControl;
        private ToolStripMenuItem m_remappingToolStripMenuItem;
        private ToolStripMenuItem m_mapHoldToolStripMenuItem;
        private ToolStripMenuItem m_mapToolStripMenuItem;
        private ToolStripMenuItem m_mapAllToolStripMenuItem;
        private ToolStripMenuItem m_deleteItemsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator5;
        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem m_visibleToolStripMenuItem;
        private ToolStripMenuItem m_blockToolStripMenuItem;
        private ToolStripMenuItem m_propInfoToolStripMenuItem;
        private ToolStripMenuItem m_allPaneToolStripMenuItem;
        private ToolStripMenuItem m_fileToolStripMenuItem;
        private ToolStripMenuItem m_exitToolStripMenuItem;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private ToolStripMenuItem toolTToolStripMenuItem;
        private ToolStripMenuItem m_displayMapEditToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem m_openHelpToolStripMenuItem;
        #endregion

        #region プロパティ
        public DialogModeEnum DialogMode { get; private set; }                                      // 画面モード

        /// <summary>
        /// Set only by FileWatcher_Changed here, and never set back to false. Once it is true,
        /// later change events return early.
        /// </summary>
        internal bool ReloadRequired { get; private set; }                                          // Core.Reloadが必要かどうか
        /// <summary>
        /// Keyed by driver name, since lookups use TryGetValue and Remove with driver names.
        /// InitializeMemberData prunes it, and Terminate sets it to null.
        /// </summary>
        internal CoreList ModelCoreList { get; set; }                                               // コアリスト(複数のModelを含むことあり)
        internal AdxSystemModelDefAccessor AdxSystemMDAccessor { get; set; }                        // AdxSystem.ModelDefアクセッサー

        /// <summary>
        /// Built from SelectedSettingInfoList on every read. In multi-select mode the channel names
        /// are joined by single spaces, so A, B and C give "A B C". Otherwise only the first
        /// entry's name is returned. A null or empty list gives an empty string.
        /// </summary>
        public string SelectedItems
        {
            get
            {
                string tar = string.Empty;
                if (SelectedSettingInfoList != null)
                {
                    if (m_multiSelect)
                    {
                        foreach (SettingInfo si in SelectedSettingInfoList)
                        {
                            tar += tar == string.Empty ? si.ChannelName : " " + si.ChannelName;
                        }
                    }
                    else
                    {
                        tar = SelectedSettingInfoList.Count > 0 ? SelectedSettingInfoList.First().ChannelName : string.Empty;
                    }
                }
                return tar;
            }
        }                                                                                           // 選択した項目
        public List<SettingInfo> SelectedSettingInfoList { get; private set; }                      // 選択した情報リスト
        #endregion

        #region イベント
        public event RequiredUpdateCoreListEventHandler RequiredUpdateCoreListEvent;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="coreList"></param>
        public MappingForm(CoreList coreList, DialogModeEnum dialogMode, FuncFilterEnum disableFuncFlags) : this(dialogMode, disableFuncFlags)
        {
            // The chained constructor runs first, so InitializeComponent and the FuncManager exist
            // before the core list is stored. No member data is built here.
            this.ModelCoreList = coreList;
        }
        #endregion

        #region フィールド
        /// <summary>
        /// Starts true for every new form instance.
        /// </summary>
        private bool m_blockSelectAll = true;                                          // ブロック信号全選択フラグ
        private string m_currentDriverName = string.Empty;                             // カレントドライバー名
        private Point m_mouseDownPoint = Point.Empty;                                  // 木構造がドラッグされた場所
        /// <summary>
        /// When not empty, it narrows FilerByTarget, replaces the All tab count with that core's
        /// count, and chooses the tree node focused at start.
        /// </summary>
        private string m_targetDriver = string.Empty;                                  // ターゲットのドライバー名
        /// <summary>
        /// When set, InitializeMappingForm looks up m_specifiedItemName only in this core.
        /// Otherwise it searches every core.
        /// </summary>
        private string m_specifiedDriver = string.Empty;                               // 指定ドライバー名
        /// <summary>
        /// The item to select when the form opens. It is matched as either a full path or a channel
        /// name, in an order that depends on m_specifiedDriver.
        /// </summary>
        private string m_specifiedItemName = string.Empty;                             // 指定名
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dialogMode"></param>
        public MappingForm(DialogModeEnum dialogMode, FuncFilterEnum disableFuncFlags)
        {
            // Creates all designer controls. Everything after this, and every method below,
            // assumes the controls already exist.
            InitializeComponent();

            // フィールド初期化
            this.DialogMode = dialogMode;
            // Built from the same mode and flags used for the whole lifetime of the form. Nothing
            // shown replaces it.
            m_funcManager = new FuncManager(dialogMode, disableFuncFlags);
        }

        /// <summary>
        /// フィールドを初期化する
        /// </summary>
        private void InitializeMemberData()
        {
            // With no core list this returns at once, leaving the holding list, lookup table and
            // watchers null. Later code checks those for null.
            if (ModelCoreList == null)
            {
                return;
            }

            // 不必要なCoreを削除
            List<string> needlessDriverList = new List<string>();
            // Driver names are gathered first and removed in a second loop, because removing from
            // a dictionary while enumerating its Values throws InvalidOperationException.
            foreach (Core core in ModelCoreList.Values)
            {
                // A null list and an empty list both mark the core for removal. The removal uses
                // core.DriverName as the key, so it relies on each core being stored under its own
                // driver name.
                if (core.AllSigParamSettingInfoList == null || core.AllSigParamSettingInfoList.Count == 0)
                {
                    needlessDriverList.Add(core.DriverName);
                }
            }
            foreach (string driverName in needlessDriverList)
            {
                ModelCoreList.Remove(driverName);
            }

            // カレントドライバー名初期化
            if (ModelCoreList != null && ModelCoreList.Count > 0)
            {
                // Takes the first remaining entry in the list's enumeration order. If every core
                // was pruned, the name keeps its previous value.
                m_currentDriverName = ModelCoreList.First().Value.DriverName;
            }

            // Model側コンポーネント初期化
            this.AdxSystemMDAccessor = new AdxSystemModelDefAccessor();

            // フィールド初期化
            m_multiSubSystemTreeNodeIDLookuptable = new Dictionary<string, Dictionary<int, int>>();
            m_holdingSettingInfoList = new List<SettingInfo>();

            // Only these three modes watch the setting files for changes.
            if (this.DialogMode == DialogModeEnum.Implicit || this.DialogMode == DialogModeEnum.Modeless || this.DialogMode == DialogModeEnum.Default)
            {
                m_fileWatcherList = new List<FileSystemWatcher>();
                // Several cores whose setting files share a folder each get their own watcher on
                // that folder, so one write can raise several events. The handler only sets a
                // flag, so repeats change nothing.
                foreach (Core core in this.ModelCoreList.Values)
                {
                    FileSystemWatcher watcher = new FileSystemWatcher();
                    // Watches the folder that holds the core's setting file, not the file itself.
                    // The handler filters by file name.
                    watcher.Path = Path.GetDirectoryName(core.SettingFilePath);
                    // Only last-write changes are reported. Creating, renaming or deleting a file
                    // raises no Changed event here.
                    watcher.NotifyFilter = NotifyFilters.LastWrite;
                    watcher.Filter = string.Empty;
                    watcher.IncludeSubdirectories = false;
                    // Events are marshalled onto this form's UI thread, so the handler can touch
                    // ReloadRequired and m_assignForm without extra locking.
                    watcher.SynchronizingObject = this;
                    // New watchers have EnableRaisingEvents false. Nothing fires until
                    // MonitorFiles(true) runs at the end of this method.
                    watcher.Changed += new FileSystemEventHandler(FileWatcher_Changed);
                    m_fileWatcherList.Add(watcher);
                }
            }

            // Mapping情報画面を初期化
            m_suspendUpdating = true;

            // These three steps run in order: build control options, load data into the controls,
            // then hide features by function flag. All three run while m_suspendUpdating is true.
            InitControls();                                                      // フォームの初期化
            SetDataToControls();                                               // コントロールに値を設定する
            FilterByFunc(m_funcManager);                                         // 機能フィルター

            // Lowered before monitoring starts, so change events after this point see a form that
            // is fully filled.
            m_suspendUpdating = false;

            // ファイルの監視設定
            MonitorFiles(true);

        }

        /// <summary>
        /// マッピング画面を初期化
        /// </summary>
        private void InitializeMappingForm()
        {
            // Returns when there are no cores. Every lookup below indexes or enumerates
            // ModelCoreList.
            if (this.ModelCoreList == null)
            {
                return;
            }

            // Modelホーディンググリッドビュー初期化
            if (m_holdingSettingInfoList != null)
            {
                // BeginUpdate and EndUpdate wrap the clear and the rebind so the grid redraws once
                // rather than after each step.
                m_holdingGridControl.BeginUpdate();
                m_holdingSettingInfoList.Clear();
                ResetBindingSource(m_holdingGridControl, true);
                m_holdingGridControl.EndUpdate();
                // Passing null strips the count suffix from the tab caption, so "Holding - 3"
                // becomes "Holding".
                UpdateTitleOnControl(m_holdingTabPage, null);
            }

            // Pending deletions are discarded on each open only when the explicit function is off.
            // With it on they are kept, and ApplyRemapping later writes the file if any remain.
            if (!m_funcManager.ExplicitFunc)
            {
                foreach(Core core in ModelCoreList.Values)
                {
                    core.DeletedSettingInfoList.Clear();
                }
            }

            // OK and Apply both start disabled each time the form is initialized.
            ChangeButtonOKEnable(false);                                                 // OKボタンをdisable
            ChangeButtonApplyEnable(false);                                              // Applyボタンをdisable
            ChangeControlSetting(m_multiSelect);                                         // 複数モードの画面に変更する
            FilerByTarget(m_targetDriver);                                               // 対象ドライバーによる絞り込み
            // Refreshes the All tab count after FilerByTarget has taken m_targetDriver into
            // account.
            UpdateTitleOnAllTab();

            ChangeEnable(m_paneEnable);

            if (!string.IsNullOrEmpty(m_specifiedItemName))
            {
                SettingInfo setting = null;
                // With a given driver, only that core is searched, full path first and then
                // channel name. An unknown driver leaves setting null, and nothing is selected.
                if (!string.IsNullOrEmpty(m_specifiedDriver))
                {
                    Core core;
                    if (ModelCoreList.TryGetValue(m_specifiedDriver, out core))
                    {
                        if ((setting = core.GetSettingInfoByFullPath(m_specifiedItemName)) == null)
                        {
                            setting = core.GetSettingInfoByChannelName(m_specifiedItemName);
                        }
                    }
                }
                else
                {
                    // Without a driver, each core is tried in turn, channel name first and then
                    // full path. The first core with a match wins. The priority here is the
                    // reverse of the driver-specific branch above.
                    foreach (Core core in ModelCoreList.Values)
                    {
                        if ((setting = core.GetSettingInfoByChannelName(m_specifiedItemName)) != null)
                        {
                            break;
                        }
                        if ((setting = core.GetSettingInfoByFullPath(m_specifiedItemName)) != null)
                        {
                            break;
                        }
                    }
                }

                if (setting != null)
                {
                    // A negative RemoteIndex sends the setting to SelectSpecifiedModelErr by
                    // channel name. Zero or more selects it directly as a signal or parameter.
                    if (setting.RemoteIndex < 0)
                    {
                        SelectSpecifiedModelErr(setting.ChannelName);                     // 指定Modelを選択
                    }
                    else
                    {
                        SelectSpecifiedSignalParam(setting);                              // 指定信号/パラメータを選択
                    }
                }
            }

            if (m_specifiedHoldingItem != null)
            {
                AddHoldingSettingInfoList(m_specifiedHoldingItem);                     // 指定信号情報をホールディングリストに追加
            }

            // Index 1 opens the Holding tab and index 0 opens the Mapped tab, following the order
            // of pages in m_bottomXtraTabControl.
            if (m_holdingSelect)
            {
                m_bottomXtraTabControl.SelectedTabPageIndex = 1;                   // Holdingタブを表示する
            }
            else
            {
                m_bottomXtraTabControl.SelectedTabPageIndex = 0;                   // Mapedタブを表示する
            }

            // Focus is set only if nothing is focused yet, so any selection made by the
            // specified-item steps above is kept.
            if (m_subSystemTreeList.FocusedNode == null)
            {
                if (!string.IsNullOrEmpty(m_targetDriver))
                {
                    // Finds the node whose "Name" field equals the target driver. If there is no
                    // match, FindNodeByFieldValue returns null and focus stays empty.
                    m_subSystemTreeList.FocusedNode = m_subSystemTreeList.FindNodeByFieldValue("Name", m_targetDriver);
                }
                else
                {
                    m_subSystemTreeList.FocusedNode = m_subSystemTreeList.Nodes.FirstNode;
                }

            }

            // Falls back to the first root node when the lookup above found nothing, so one node
            // can still be expanded.
            TreeListNode firstNode = null;
            if (m_subSystemTreeList.FocusedNode != null)
            {
                firstNode = m_subSystemTreeList.FocusedNode;
            }
            else
            {
                firstNode = m_subSystemTreeList.Nodes.FirstNode;
            }
            if (firstNode != null && firstNode.HasChildren)
            {
                // Expands only one level. Grandchildren stay collapsed.
                firstNode.Expanded = true;                                               // 最初のノードの子要素を開く
            }

            // Runs last, after focus and expansion are final.
            SetAlwaysVisibleAsync();
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        private void Terminate()
        {
            // Events are turned off before the handlers are detached and the watchers disposed.
            // Setting the list to null makes a second call skip this block.
            if (m_fileWatcherList != null)
            {
                MonitorFiles(false);
                foreach (FileSystemWatcher watcher in m_fileWatcherList)
                {
                    // A new delegate still removes the handler, because delegate equality compares
                    // target and method, not instance.
                    watcher.Changed -= new FileSystemEventHandler(FileWatcher_Changed);
                    watcher.Dispose();
                }
                m_fileWatcherList = null;
            }
            // The assign form is disposed here because this form owns it. Clearing the field stops
            // FileWatcher_Changed from touching it afterward.
            if (m_assignForm != null)
            {
                m_assignForm.Dispose();
                m_assignForm = null;
            }
            this.ModelCoreList = null;
        }

        /// <summary>
        /// Modelファイルの変更を検知する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // One detected change is enough, so later events return early until the form is
            // rebuilt.
            if (ReloadRequired)
            {
                return;
            }

            // The comparison ignores case under the current culture. For example, "MODEL.SETTING"
            // and "a.INFO" set the flag, but "Model.setting.bak" does not. Subfolders are not
            // watched, so e.Name is a plain file name.
            if (e.Name.Equals("Model.setting", StringComparison.CurrentCultureIgnoreCase) ||
                Path.GetExtension(e.Name).Equals(".info", StringComparison.CurrentCultureIgnoreCase))
            {
                ReloadRequired = true;
                if (this.m_assignForm != null)
                {
                    // Passes the same flag to the open assign form so it can also see that a
                    // reload is needed.
                    this.m_assignForm.ReloadRequired = true;
                }
            }

        }

        /// <summary>
        /// Modelファイルの変更を検知する設定を行う
        /// </summary>
        /// <param name="start">True:開始、False:停止</param>
        private void MonitorFiles(bool start)
        {
            // Does nothing when no watchers were created for this mode, or after Terminate has set
            // the list to null.
            if (m_fileWatcherList != null)
            {
                foreach (FileSystemWatcher watcher in m_fileWatcherList)
                {
                    watcher.EnableRaisingEvents = start;
                }
            }
        }

        /// <summary>
        /// SettingInfoクラスのプロパティを編集するためのダイアログを表示する
        /// </summary>
        /// <param name="core"></param>
        /// <param name="modelErrSettingInfo"></param>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        public static DialogResult ShowRemappingDialog(Core core, Dictionary<string, SettingInfo> modelErrSettingInfo, string selectedItem)
        {
            // The dialog is modal. A form shown with ShowDialog is not disposed when it closes, so
            // it is disposed here once the result has been read.
            ReMappingForm dialog = new ReMappingForm(core, modelErrSettingInfo, selectedItem);
            DialogResult result = dialog.ShowDialog();
            dialog.Dispose();

            return result;
        }

        /// <summary>
        /// Core
        /// </summary>
        /// <param name="modelCore"></param>
        /// <returns></returns>
        public static bool ApplyRemapping(Core modelCore)
        {
            // Returns false if any step throws, and the exception is discarded. Changes made by
            // calls before the exception are not rolled back here.
            bool result = true;
            try
            {
                modelCore.UpdateCustomerName();
                modelCore.UpdateAlias();
                // UpdateSettingInfoList always runs. Because || short-circuits, the deleted-list
                // count is checked only when it reports no change. The file is written when either
                // is true.
                if (modelCore.UpdateSettingInfoList(modelCore.AllSigParamSettingInfoList.Values.ToArray()) || modelCore.DeletedSettingInfoList.Count > 0)
                {
                    modelCore.WriteSettingInfo();
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        #region コントロールの操作
        /// <summary>
        /// [すべて]ペインの要素数表示を更新する
        /// </summary>
        private void UpdateTitleOnAllTab()
        {
            // Starts with the count of settings across all cores. It is replaced by the target
            // core's count only when a target is set and present, so an unknown target falls back
            // to the total.
            string text = ModelCoreList.AllSigParamSettingInfoList.Count.ToString();
            if (!string.IsNullOrEmpty(m_targetDriver) && ModelCoreList.ContainsKey(m_targetDriver))
            {
                text = ModelCoreList[m_targetDriver].AllSigParamSettingInfoList.Count.ToString();
            }
            UpdateTitleOnControl(m_allTabPage, text);
        }

        /// <summary>
        /// Modelコアを表示するタイトルを更新する
        /// </summary>
        /// <param name="control"></param>
        /// <param name="text"></param>
        private static void UpdateTitleOnControl(Control control, string text)
        {
            // Keeps the text before the first " - " as the base caption. For example, "Mapping -
            // DRV1" with "DRV2" becomes "Mapping - DRV2", and with null or empty text it becomes
            // "Mapping".
            string tarName = control.Text.Split(new string[] { " - " }, StringSplitOptions.None).First();
            control.Text = string.IsNullOrEmpty(text) ? tarName : tarName + " - " + text;
        }

        /// <summary>
        /// 最下段のステータスラベルにModelの状態を表示する
        /// </summary>
        /// <param name="modelCore"></param>
        private void UpdateStatusLabel(Core modelCore)
        {
        }

        /// <summary>
        /// フォームのコントロールの初期化
        /// </summary>
        private void InitControls()
        {
            // フォームタイトル
            this.Text = this.DialogMode == DialogModeEnum.Explicit || this.DialogMode == DialogModeEnum.Modeless ? Resources.Dialog_Title_Mapping : Resources.Dialog_Title_Select;
            // Appends the current driver name to the title chosen above. An empty name leaves the
            // base title unchanged.
            UpdateTitleOnControl(this, m_currentDriverName);
            if (!string.IsNullOrEmpty(m_currentDriverName))
            {
                UpdateStatusLabel(this.ModelCoreList[m_currentDriverName]);
            }

            // ツリーリスト共通設定
            m_subSystemTreeList.OptionsBehavior.Editable = false;
            // The tree is read-only. Focusing a node selects it without highlighting a single
            // cell.
            m_subSystemTreeList.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.Standard;
            m_subSystemTreeList.OptionsNavigation.MoveOnEdit = false;
            m_subSystemTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;

            // Column headers are shown only with the debug function on.
            if (!m_funcManager.DebugFunc)
            {
                m_subSystemTreeList.OptionsView.ShowColumns = false;               // 非表示
            }

            // With debug on, the filter panel is always shown, so the active tree filter can be
            // seen.
            if (m_funcManager.DebugFunc)
            {
                m_subSystemTreeList.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.ShowAlways;     // 常に表示
            }

            m_subSystemTreeList.OptionsFind.AllowFindPanel = false;
            m_subSystemTreeList.OptionsView.ShowIndicator = false;
            // Node state icons come from the designer image list imlSubsystemTree.
            m_subSystemTreeList.StateImageList = this.imlSubsystemTree;

            // ブロックグリッドビュー
            m_blockGridView.OptionsSelection.MultiSelect = true;
            // Rows are chosen by check boxes. The select-all check box in the header is turned off
            // on the next lines.
            m_blockGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            m_blockGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_blockGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            m_blockGridView.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DefaultBoolean.False;
            m_blockGridView.OptionsBehavior.Editable = false;
            m_blockGridView.OptionsCustomization.AllowGroup = false;
            m_blockGridView.OptionsCustomization.AllowColumnMoving = false;
            m_blockGridView.OptionsCustomization.AllowFilter = false;
            m_blockGridView.OptionsCustomization.AllowSort = false;

            if (!m_funcManager.DebugFunc)
            {
                m_blockGridView.OptionsFind.AllowFindPanel = false;                // 非表示
            }

            // Find filtering runs as the user types, without a Find button. The panel itself is
            // allowed only in debug mode.
            m_blockGridView.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
            m_blockGridView.OptionsFind.ShowFindButton = false;
            m_blockGridView.OptionsView.ShowGroupPanel = false;
            if (!m_funcManager.DebugFunc)
            {
                m_blockGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;       // 非表示
            }
            m_blockGridView.OptionsView.ShowIndicator = false;
            if (!m_funcManager.DebugFunc)
            {
                m_blockGridView.OptionsMenu.EnableColumnMenu = false;              // 非表示
            }
            // Selected block rows use the appearance back color, so checked rows stay visibly
            // marked.
            m_blockGridView.Appearance.SelectedRow.Options.UseBackColor = true;

            // 信号のグリッドビュー
            m_signalGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            m_signalGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_signalGridView.OptionsBehavior.Editable = false;
            m_signalGridView.OptionsCustomization.AllowGroup = false;
            m_signalGridView.OptionsCustomization.AllowColumnMoving = false;
            m_signalGridView.OptionsCustomization.AllowFilter = false;
            m_signalGridView.OptionsCustomization.AllowSort = false;
            m_signalGridView.OptionsFind.AllowFindPanel = false;
            m_signalGridView.OptionsView.ShowGroupPanel = false;
            if (!m_funcManager.DebugFunc)
            {
                m_signalGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;      // 非表示
            }
            m_signalGridView.OptionsView.ShowIndicator = false;
            if (!m_funcManager.DebugFunc)
            {
                m_signalGridView.OptionsMenu.EnableColumnMenu = false;             // 非表示
            }
            // Detail views are embedded inside the row, with no detail tabs and no zoom, so master
            // rows can only expand in place.
            m_signalGridView.OptionsDetail.ShowDetailTabs = false;
            m_signalGridView.OptionsDetail.AllowZoomDetail = false;
            m_signalGridView.OptionsDetail.DetailMode = DetailMode.Embedded;

            // パラメータのグリッドビュー
            m_paramGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            m_paramGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_paramGridView.OptionsBehavior.Editable = false;
            m_paramGridView.OptionsCustomization.AllowGroup = false;
            m_paramGridView.OptionsCustomization.AllowColumnMoving = false;
            m_paramGridView.OptionsCustomization.AllowFilter = false;
            m_paramGridView.OptionsCustomization.AllowSort = false;
            m_paramGridView.OptionsFind.AllowFindPanel = false;
            m_paramGridView.OptionsView.ShowGroupPanel = false;
            if (!m_funcManager.DebugFunc)
            {
                m_paramGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;        // 非表示
            }
            m_paramGridView.OptionsView.ShowIndicator = false;
            if (!m_funcManager.DebugFunc)
            {
                m_paramGridView.OptionsMenu.EnableColumnMenu = false;          // 非表示
            }
            m_paramGridView.OptionsDetail.ShowDetailTabs = false;
            m_paramGridView.OptionsDetail.AllowZoomDetail = false;
            m_paramGridView.OptionsDetail.DetailMode = DetailMode.Embedded;

            // システム情報バラメータのグリッドビュー
            m_systemParamGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            m_systemParamGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_systemParamGridView.OptionsBehavior.Editable = false;
            m_systemParamGridView.OptionsCustomization.AllowGroup = false;
            m_systemParamGridView.OptionsCustomization.AllowColumnMoving = false;
            m_systemParamGridView.OptionsCustomization.AllowFilter = false;
            m_systemParamGridView.OptionsCustomization.AllowSort = false;
            m_systemParamGridView.OptionsFind.AllowFindPanel = false;
            m_systemParamGridView.OptionsView.ShowGroupPanel = false;
            if (!m_funcManager.DebugFunc)
            {
                m_systemParamGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;      // 非表示
            }
            m_systemParamGridView.OptionsView.ShowIndicator = false;
            if (!m_funcManager.DebugFunc)
            {
                m_systemParamGridView.OptionsMenu.EnableColumnMenu = false;        // 非表示
            }

            // すべてのグリッドビュー
            m_allGridView.OptionsSelection.MultiSelect = true;
            // Several rows can be selected without the row indicator, which is hidden a few lines
            // below.
            m_allGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            m_allGridView.OptionsSelection.UseIndicatorForSelection = false;
            m_allGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_allGridView.OptionsBehavior.Editable = false;
            m_allGridView.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
            m_allGridView.OptionsFind.ShowFindButton = false;
            // Column filtering and the auto-filter row menu item are both controlled by
            // FilterFunc.
            m_allGridView.OptionsCustomization.AllowFilter = m_funcManager.FilterFunc;
            m_allGridView.OptionsMenu.ShowAutoFilterRowItem = m_funcManager.FilterFunc;
            m_allGridView.OptionsView.ShowIndicator = false;

            if (!m_funcManager.DebugFunc)
            {
                m_allGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;      // 非表示
            }

            // The group panel is hidden unless GroupPanelFunc is on. Grouping itself is not turned
            // off here.
            if (!m_funcManager.GroupPanelFunc)
            {
                m_allGridView.OptionsView.ShowGroupPanel = false;
            }

            // Adds a Count summary to each group. The empty field name means it counts rows, not
            // the values of a column.
            m_allGridView.GroupSummary.Add(DevExpress.Data.SummaryItemType.Count, string.Empty);
            // Sets the count right after the grid is configured. InitializeMappingForm sets it
            // again after target filtering.
            UpdateTitleOnAllTab();

            m_allGridView.OptionsFind.FindNullPrompt = Resources.FINDPANEL_NULLTEXT;

            // ホールディンググリッドビュー
            m_holdingGridView.OptionsSelection.MultiSelect = true;
            m_holdingGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            // The holding grid stays editable only when the explicit function is on.
            if (!m_funcManager.ExplicitFunc)
            {
                m_holdingGridView.OptionsBehavior.Editable = false;            // 編集不可なら編集できない
            }
            m_holdingGridView.OptionsCustomization.AllowGroup = false;
            m_holdingGridView.OptionsCustomization.AllowColumnMoving = false;
            m_holdingGridView.OptionsCustomization.AllowFilter = false;
            m_holdingGridView.OptionsCustomization.AllowSort = false;
            m_holdingGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_holdingGridView.OptionsFind.AllowFindPanel = false;
            m_holdingGridView.OptionsView.ShowGroupPanel = false;
            m_holdingGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;       // 常に非表示
            // Columns keep their own widths instead of shrinking to fit, so a wide holding list
            // scrolls horizontally.
            m_holdingGridView.OptionsView.ColumnAutoWidth = false;
            if (!m_funcManager.DebugFunc)

            {
                m_holdingGridView.OptionsMenu.EnableColumnMenu = false;            // 非表示
            }

            // アイコン
            ImageList iconList = new ImageList();
            // Icons are keyed by the enum names, and each tab's ImageKey must use the same string
            // to find its icon.
            iconList.Images.Add(Map.eRemoteType.Signal.ToString(), Resources.SignalIcon);
            iconList.Images.Add(Map.eRemoteType.Parameter.ToString(), Resources.ParamIcon);
            iconList.Images.Add(Map.eRemoteType.SystemGet.ToString(), Resources.SysGetIcon);
            m_signalParamTabControl.ImageList = iconList;
            m_signalTabPage.ImageKey = Map.eRemoteType.Signal.ToString();
            m_paramTabPage.ImageKey = Map.eRemoteType.Parameter.ToString();
            m_systemTabPage.ImageKey = Map.eRemoteType.SystemGet.ToString();

            // コンフィグファイル
            LoadAppConfig();

            // 言語を設定
            Console.Shared.ConsoleAppHelper.SetGUILanguage();

            // 機能適用
            if (!m_funcManager.HoldFunc)
            {
                // Without the hold function, the Holding page and every hold-related menu item and
                // separator are hidden together.
                m_holdingTabPage.PageVisible = false;                                      // Holdingページ
                m_holdToolStripMenuItem.Visible = false;                                   // Hold項目
                this.toolStripSeparator1.Visible = false;                                  // セパレータ
                m_removeToolStripMenuItem.Visible = false;                                 // 解除項目
                this.toolStripSeparator2.Visible = false;                                  // セパレータ
                m_holdAllToolStripMenuItem.Visible = false;                                // すべてをHold項目
                this.toolStripSeparator3.Visible = false;                                  // セパレータ
            }

            if (m_funcManager.ExplicitFunc)
            {
                m_propInfoToolStripMenuItem.Enabled = false;
                // Removes the first custom header button, so it relies on that button being at
                // index 0 and on the collection not being empty.
                this.groupControl4.CustomHeaderButtons.RemoveAt(0);                 // モデルバインドボタンを非表示にする
            }
            else
            {
                // Delete and remapping menu items are offered only with the explicit function.
                m_deleteItemsToolStripMenuItem.Visible = false;                            // 削除する項目を非表示にする
                this.m_deleteItemsAllToolStripMenuItem.Visible = false;                    // 削除する項目を非表示にする
                this.m_remappingToolStripMenuItem.Visible = false;                         // カスタムIDがを自動で割り当て
            }

            if (!m_funcManager.MapFunc)
            {

                // All three map entries are hidden together: signal, holding and All grid.
                m_mapToolStripMenuItem.Visible = false;                                    // Map項目を非表示にする
                m_mapHoldToolStripMenuItem.Visible = false;
                m_mapAllToolStripMenuItem.Visible = false;
            }

            if (!m_funcManager.ExplicitFunc && !m_funcManager.MapFunc)
            {
                // These separators are hidden only when both the explicit and the map functions
                // are off, since either one leaves menu items for them to divide.
                toolStripSeparator4.Visible = false;
                toolStripSeparator5.Visible = false;
                toolStripSeparator6.Visible = false;
            }

            //ボタン
            this.buttonChannelEditor.Visible = m_funcManager.ChEditFunc;
            this.buttonOK.Visible = m_funcManager.OKCancelFunc;
            this.buttonCancel.Visible = m_funcManager.OKCancelFunc;
            this.buttonApply.Visible = m_funcManager.ApplyFunc;

        }
        #endregion
    }
}

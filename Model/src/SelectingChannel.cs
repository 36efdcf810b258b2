/*
 * Lets the user pick measurement channels from a DevExpress grid in a modal dialog.
 * CreateChannelList builds one Channel per name in ImportedAPI.RDB.ChannelNames, fills it from the
 * optional setting list, then overwrites customer names and aliases from .aka and .als files under
 * the DB support folder. On Shown, the row whose Name or CustomerName matches the given name is
 * preselected, and OK stays disabled until a row gets focus. OK or a row double-click writes the
 * chosen names to SelectedChannels, and dragging selected rows exports them as text plus an
 * optional CF_ADDPANEL payload. SelectiTestChannelEditor opens the form in single-select mode as a
 * modal property editor.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using static Model.MappingDialogHelper;

namespace Model
{
    /// <summary>
    /// 測定チャンネル選択フォーム
    /// </summary>
    public class SelectiTestChannelForm : Form
    {
        /// <summary>
        /// 設定情報一覧
        /// </summary>
        private List<SettingInfo> m_settingInfoList;

        /// <summary>
        /// 指定した測定チャンネル名
        /// </summary>
        private string m_specifiedChName;

        /// <summary>
        /// 複数選択可否
        /// </summary>
        private bool m_multiSelect;

        /// <summary>
        /// マウス押下されたポインタ位置
        /// </summary>
        private Point m_mouseDownPoint = Point.Empty;

        /// <summary>
        /// Controls created, laid out and wired to their handlers in InitializeComponent.
        /// </summary>
        private IContainer components;
        private LayoutControl layoutControl1;
        private PanelControl panelControl1;
        private SimpleButton m_cancelButton;
        private SimpleButton m_okButton;
        private GridControl m_gridControl;
        private GridView m_gridView;
        private LayoutControlGroup layoutControlGroup1;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem2;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="settingInfoList">設定情報一覧</param>
        /// <param name="specifiedChName">指定した測定チャンネル名</param>
        /// <param name="multiSelect">複数選択可否</param>
        public SelectiTestChannelForm(List<SettingInfo> settingInfoList, string specifiedChName, bool multiSelect)
        {
            // InitializeComponent must run first because every later step uses m_gridView. The
            // fields are stored before CreateChannelList, which reads m_settingInfoList.
            // InitColumns runs last because it looks up columns by name on the grid that
            // CreateDataGrid has just bound.
            InitializeComponent();
            m_settingInfoList = settingInfoList;
            m_specifiedChName = specifiedChName;
            m_multiSelect = multiSelect;
            var channelList = CreateChannelList();
            InitControls();
            CreateDataGrid(channelList);
            InitColumns();
        }

        /// <summary>
        /// 選択した測定チャンネル名（複数の場合はスペース区切）
        /// </summary>
        public string SelectedChannels { get; set; }

        /// <summary>
        /// AKAファイル、ALSファイルから測定チャンネル名を抽出する場合の列名
        /// 先頭列は0カウント
        /// </summary>
        int k_nameColumn = 0;

        /// <summary>
        /// AKAファイルから顧客側の測定チャンネル名を抽出する場合の列名
        /// 先頭列は0カウント
        /// </summary>
        int k_customerColumn = 2;

        /// <summary>
        /// 列の調整
        /// </summary>
        private void InitColumns()
        {
            // Without setting info (as when the property editor opens the form), the Alias and
            // FullPath columns are hidden.
            if (this.m_settingInfoList == null)
            {
                this.m_gridView.Columns["Alias"].Visible = false;
                this.m_gridView.Columns["FullPath"].Visible = false;
            }
        }

        /// <summary>
        /// コントロールの初期化
        /// </summary>
        private void InitControls()
        {
            // The grid is read-only and always shows its find panel, and the constructor flag
            // decides whether rows can be multi-selected. The focused-row appearance turned on
            // here is switched off again on Shown by GridViewClearSelection.
            this.m_gridView.OptionsSelection.EnableAppearanceFocusedRow = true;
            this.m_gridView.OptionsSelection.MultiSelect = this.m_multiSelect;
            this.m_gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_gridView.OptionsBehavior.Editable = false;
            this.m_gridView.OptionsFind.FindMode = FindMode.Always;
            this.m_gridView.OptionsFind.ShowFindButton = false;
            this.m_gridView.OptionsView.ShowIndicator = false;
        }

        /// <summary>
        /// 測定チャンネル名一覧を作成する
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Channel> CreateChannelList()
        {
            // When the DB directory is missing this returns an empty list, so the form is shown
            // with no channels.
            string path = FileUtility.GetiTestMacroAbsolutePath(@"$SUPPORTDIR\DB");
            // Nothing else is read when the folder is missing, so the RDB channels are skipped
            // too.
            if (!Directory.Exists(path))
            {
                return new Dictionary<string, Channel>();
            }

            // Setting info is keyed by ChannelName, and entries with an empty name are skipped. A
            // second entry with the same ChannelName makes Dictionary.Add throw.
            Dictionary<string, SettingInfo> settingInfoDic = null;
            if (m_settingInfoList != null && m_settingInfoList.Count > 0)
            {
                settingInfoDic = new Dictionary<string, SettingInfo>();
                foreach (var item in m_settingInfoList)
                {
                    if (!string.IsNullOrEmpty(item.ChannelName))
                    {
                        settingInfoDic.Add(item.ChannelName, item);
                    }
                }
            }

            var channelList = new Dictionary<string, Channel>();
            // If a name appears twice in ChannelNames, only the first Channel is kept. A channel
            // with no matching setting info starts with empty name, customer name and alias.
            foreach (var channelName in ImportedAPI.RDB.ChannelNames)
            {
                string name = string.Empty;
                string customerName = string.Empty;
                string alias = string.Empty;

                if (settingInfoDic != null && settingInfoDic.TryGetValue(channelName, out SettingInfo settingInfo))
                {
                    name = settingInfo.Name;
                    customerName = settingInfo.CustomerName;
                    alias = settingInfo.Alias;
                }
                if (!channelList.ContainsKey(channelName))
                {
                    channelList.Add(channelName, new Channel(channelName, ImportedAPI.RDB.GetChannelType(channelName), customerName, alias, name));
                }
            }
            // AKAファイル（顧客側測定チャンネル名読込）
            foreach (var file in Directory.Exists(Path.Combine(path, "Customer")) ? Directory.GetFiles(Path.Combine(path, "Customer"), "*.aka", SearchOption.TopDirectoryOnly) : new string[0])
            {
                using (StreamReader sr = new StreamReader(file))
                {
                    var line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        string[] columns = line.Split('\t');
                        if (columns.Length > 3)
                        {
                            string channelName = columns[k_nameColumn];
                            if (channelList.ContainsKey(channelName))
                            {
                                channelList[channelName].CustomerName = columns[k_customerColumn];
                            }
                        }
                    }
                }
            }
            // ALSファイル（別名読込）
            foreach (var file in Directory.Exists(Path.Combine(path, "Alias")) ? Directory.GetFiles(Path.Combine(path, "Alias"), "*.als", SearchOption.TopDirectoryOnly) : new string[0])
            {
                using (StreamReader sr = new StreamReader(file))
                {
                    var line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        string[] columns = line.Split('\t');
                        if (columns.Length > 3)
                        {
                            string channelName = columns[k_nameColumn];
                            if (channelList.ContainsKey(channelName))
                            {
                                channelList[channelName].Alias = columns[2];
                            }
                        }
                    }
                }
            }

            return channelList;
        }

        /// <summary>
        /// データグリッド作成
        /// </summary>
        /// <param name="channelList"></param>
        private void CreateDataGrid(Dictionary<string, Channel> channelList)
        {
            // The grid is bound to the dictionary values, so each Channel is one row. BeginUpdate
            // and EndUpdate wrap the assignment so the grid refreshes only once.
            BindingSource bind = new BindingSource(channelList.Values, string.Empty);
            this.m_gridControl.BeginUpdate();
            this.m_gridControl.DataSource = bind;
            this.m_gridControl.EndUpdate();
        }

        /// <summary>
        /// OKボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_okButton_Click(object sender, EventArgs e)
        {
            this.OnOK();
        }

        /// <summary>
        /// 選択した測定チャンネル名を確定して閉じる
        /// </summary>
        private void OnOK()
        {
            // Names are appended to SelectedChannels, which starts as null. In multi-select mode
            // every name is followed by a space, so picking A and B gives "A B " with a trailing
            // space. If no row yields a Channel, SelectedChannels stays null even though the
            // result is OK.
            foreach (var selectedRow in this.m_gridView.GetSelectedRows())
            {
                var channel = this.m_gridView.GetRow(selectedRow) as Channel;
                if (channel != null)
                {
                    this.SelectedChannels += channel.Name;
                    if (m_multiSelect)
                    {
                        this.SelectedChannels += " ";
                    }
                }
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_cancelButton_Click(object sender, EventArgs e)
        {
            // SelectedChannels is left untouched, so callers should read it only after an OK
            // result.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void SelectiTestChannelForm_Shown(object sender, EventArgs e)
        {
            // The handle stays -1 when the name is empty or no row matches. Only the first row
            // whose Name or CustomerName equals the given name is used.
            int focusedRowHandle = -1;
            if (!string.IsNullOrEmpty(m_specifiedChName))
            {
                for (int rowHandle = 0; rowHandle < m_gridView.RowCount; rowHandle++)
                {
                    if (this.m_gridView.GetRow(rowHandle) is Channel channel)
                    {
                        if (channel.Name == this.m_specifiedChName || channel.CustomerName == this.m_specifiedChName)
                        {
                            focusedRowHandle = rowHandle;
                            break;
                        }
                    }
                }
            }

            // Clearing before selecting ensures that only the matched row ends up selected.
            // TopRowIndex then scrolls the match into view.
            this.m_gridView.BeginSelection();
            this.GridViewClearSelection(this.m_gridView);
            this.GridViewSelectRow(this.m_gridView, focusedRowHandle);
            this.m_gridView.EndSelection();
            this.m_gridView.TopRowIndex = focusedRowHandle;

            // OK is disabled only when nothing matched. m_gridView_FocusedRowChanged enables it
            // again once a row gains focus.
            if (focusedRowHandle < 0)
            {
                this.m_okButton.Enabled = false;
            }
        }

        /// <summary>
        /// 行を選択する
        /// 複数行選択が有効かで対応が異なる
        /// </summary>
        private void GridViewSelectRow(GridView gridView, int rowHandle)
        {
            // In multi-select mode the row is added to the selection, while in single-select mode
            // focusing the row is what selects it.
            if (gridView.OptionsSelection.MultiSelect)
            {
                gridView.SelectRow(rowHandle);
            }
            else
            {
                gridView.FocusedRowHandle = rowHandle;
            }
            // A handle of -1 means no row, so the focus appearance stays off.
            if (rowHandle > -1)
            {
                EnableFocus(gridView, rowHandle);
            }
        }

        /// <summary>
        /// データグリッドの選択解除
        /// 複数行選択が有効かで対応が異なる
        /// </summary>
        private void GridViewClearSelection(GridView gridView)
        {
            // FocusControl(false) hides the focus rectangle and focused-row appearance, so no row
            // looks current until EnableFocus turns them back on.
            if (gridView.OptionsSelection.MultiSelect)
            {
                gridView.ClearSelection();
            }
            else
            {
                gridView.FocusedRowHandle = -1;
            }
            FocusControl(gridView, false);
        }

        /// <summary>
        /// 行が選択された時にフォーカスの表示を有効にする
        /// </summary>
        private void EnableFocus(GridView gridView, int rowHandle)
        {
            // The appearance flag is set only by FocusControl, so after GridViewClearSelection
            // this method does its work once and then returns early on later calls.
            if (gridView.OptionsSelection.EnableAppearanceFocusedRow)
            {
                return;
            }
            FocusControl(gridView, true);
            // When the row already has focus, the grid raises no FocusedRowChanged event. The
            // handler is called directly so the OK button is still enabled.
            if (gridView.FocusedRowHandle == rowHandle)
            {
                m_gridView_FocusedRowChanged(gridView, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(gridView.FocusedRowHandle, rowHandle));
            }
        }

        /// <summary>
        /// フォーカスの表示を制御
        /// </summary>
        private void FocusControl(GridView gridView, bool isGridFocused)
        {
            gridView.FocusRectStyle = isGridFocused ? DrawFocusRectStyle.RowFocus : DrawFocusRectStyle.None;
            gridView.OptionsSelection.EnableAppearanceFocusedRow = isGridFocused;
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            var gridView = sender as GridView;
            // The hit test uses the current cursor position converted to grid-client coordinates.
            // A double-click confirms only on a row with a non-negative handle, and other areas
            // are ignored.
            var pitonP = gridView.GridControl.PointToClient(Control.MousePosition);
            var hInfo = gridView.CalcHitInfo(pitonP);
            if (!hInfo.InRow || hInfo.RowHandle < 0)
            {
                return;
            }
            OnOK();
        }

        private void m_gridView_MouseDown(object sender, MouseEventArgs e)
        {

            // A left press on a data row with positive coordinates records the drag origin, which
            // m_gridView_MouseMove checks. EnableFocus is called with whatever handle the hit test
            // gave, which may be negative off a row.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                GridView view = sender as GridView;
                GridHitInfo hit = view.CalcHitInfo(e.Location);
                if (hit.InDataRow && e.X > 0 && e.Y > 0)
                {
                    m_mouseDownPoint = new Point(e.X, e.Y);   // マウス押下されたポインタ位置
                }

                EnableFocus(view, hit.RowHandle);
            }
            else
            {
                // Any other button cancels a pending drag.
                m_mouseDownPoint = Point.Empty;
            }
        }

        /// <summary>
        /// マウスドラッグを開始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_gridView_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_mouseDownPoint != Point.Empty)
            {
                // The box has the system drag size and is centred on the press point. A drag
                // starts only once the cursor leaves it, so small jitter during a click does not
                // start one.
                var dragStartBounds = new Rectangle(
                    m_mouseDownPoint.X - (SystemInformation.DragSize.Width / 2),
                    m_mouseDownPoint.Y - (SystemInformation.DragSize.Height / 2),
                    SystemInformation.DragSize.Width,
                    SystemInformation.DragSize.Height);
                try
                {
                    // マウスドラッグ中（マウスがドラッグ判定領域を出た上でドラッグ開始）
                    if (!dragStartBounds.Contains(e.X, e.Y))
                    {
                        // A null result from GetSysReadonly counts as read-only, which cancels the
                        // drag.
                        if (GetSysReadonly() ?? true)
                        {
                            m_mouseDownPoint = Point.Empty;
                        }
                        else
                        {
                            var view = sender as GridView;
                            var selectedChannels = new List<Channel>();
                            var sb = string.Empty;
                            // Each selected channel adds its CustomerName, or its Name if that is
                            // empty, followed by ';'. For example, customer name "C1" and name
                            // "CH2" give "C1;CH2;". Channels with both empty are left out of the
                            // text and of the panel list.
                            foreach (var selectedRow in view.GetSelectedRows())
                            {
                                Channel channel = view.GetRow(selectedRow) as Channel;
                                if (channel != null)
                                {
                                    if (!string.IsNullOrEmpty(channel.CustomerName))
                                    {
                                        sb += $"{channel.CustomerName};";
                                        selectedChannels.Add(channel);
                                    }
                                    else if (!string.IsNullOrEmpty(channel.Name))
                                    {
                                        sb += $"{channel.Name};";
                                        selectedChannels.Add(channel);
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(sb))
                            {
                                // The same text goes to the clipboard and into the drag data.
                                // CF_ADDPANEL is added only when the generator returns non-blank
                                // XML.
                                Clipboard.SetText(sb);
                                DataObject data = new DataObject();
                                data.SetData(DataFormats.Text, sb);
                                string addPanelXml = AddPanelXmlGenerator.GenerateFromChannels(selectedChannels);
                                if (!string.IsNullOrWhiteSpace(addPanelXml))
                                {
                                    data.SetData("CF_ADDPANEL", addPanelXml);
                                }
                                view.GridControl.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
                            }
                            // Resetting the origin makes one press start at most one drag.
                            m_mouseDownPoint = Point.Empty;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void m_gridView_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends any pending drag.
            m_mouseDownPoint = Point.Empty;
        }

        private void m_gridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // The button is only enabled here, and only the Shown handler disables it.
            this.m_okButton.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the grid and the OK/Cancel panel. It also attaches all the event
        /// handlers, including Shown, which performs the initial selection.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectiTestChannelForm));
            this.layoutControl1 = new LayoutControl();
            this.panelControl1 = new PanelControl();
            this.m_cancelButton = new SimpleButton();
            this.m_okButton = new SimpleButton();
            this.m_gridControl = new GridControl();
            this.m_gridView = new GridView();
            this.layoutControlGroup1 = new LayoutControlGroup();
            this.layoutControlItem1 = new LayoutControlItem();
            this.layoutControlItem2 = new LayoutControlItem();
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.m_gridControl)).BeginInit();
            ((ISupportInitialize)(this.m_gridView)).BeginInit();
            ((ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Controls.Add(this.m_gridControl);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new Size(571, 463);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.m_cancelButton);
            this.panelControl1.Controls.Add(this.m_okButton);
            this.panelControl1.Location = new Point(12, 418);
            this.panelControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(547, 34);
            this.panelControl1.TabIndex = 5;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_cancelButton.Location = new Point(467, 5);
            this.m_cancelButton.LookAndFeel.UseDefaultLookAndFeel = false;
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new Size(75, 21);
            this.m_cancelButton.TabIndex = 1;
            this.m_cancelButton.Text = "&Cancel";
            this.m_cancelButton.Click += new EventHandler(this.m_cancelButton_Click);
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_okButton.Location = new Point(386, 5);
            this.m_okButton.LookAndFeel.UseDefaultLookAndFeel = false;
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new Size(75, 21);
            this.m_okButton.TabIndex = 0;
            this.m_okButton.Text = "&OK";
            this.m_okButton.Click += new EventHandler(this.m_okButton_Click);
            // 
            // m_gridControl
            // 
            this.m_gridControl.Location = new Point(12, 11);
            this.m_gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.m_gridControl.MainView = this.m_gridView;
            this.m_gridControl.Name = "m_gridControl";
            this.m_gridControl.Size = new Size(547, 403);
            this.m_gridControl.TabIndex = 4;
            this.m_gridControl.ViewCollection.AddRange(new BaseView[] { this.m_gridView });
            // 
            // m_gridView
            // 
            this.m_gridView.DetailHeight = 323;
            this.m_gridView.GridControl = this.m_gridControl;
            this.m_gridView.Name = "m_gridView";
            this.m_gridView.OptionsFind.AlwaysVisible = true;
            this.m_gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.m_gridView_FocusedRowChanged);
            this.m_gridView.MouseDown += new MouseEventHandler(this.m_gridView_MouseDown);
            this.m_gridView.MouseUp += new MouseEventHandler(this.m_gridView_MouseUp);
            this.m_gridView.MouseMove += new MouseEventHandler(this.m_gridView_MouseMove);
            this.m_gridView.DoubleClick += new EventHandler(this.OnDoubleClick);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new Size(571, 463);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.m_gridControl;
            this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItem1.Location = new Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new Size(551, 407);
            this.layoutControlItem1.TextSize = new Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.panelControl1;
            this.layoutControlItem2.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem2.Location = new Point(0, 407);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new Size(551, 38);
            this.layoutControlItem2.TextSize = new Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // SelectiTestChannelForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(571, 463);
            this.Controls.Add(this.layoutControl1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SelectiTestChannelForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Channel Select";
            this.Shown += new EventHandler(this.SelectiTestChannelForm_Shown);
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.m_gridControl)).EndInit();
            ((ISupportInitialize)(this.m_gridView)).EndInit();
            ((ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// 測定チャンネル選択コントロール
    /// </summary>
    public class SelectiTestChannelEditor : UITypeEditor
    {
        /// <summary>
        /// コントロールのスタイル
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button that opens the form through
            // EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// 測定チャンネル選択フォームを表示して値を編集する
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without an editor service no dialog can be shown, so the value is returned
            // unchanged.
            IWindowsFormsEditorService svc = null;
            if (provider != null)
            {
                svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }
            if (svc == null)
            {
                return value;
            }

            // The current value's text becomes the name the form tries to preselect.
            string specifiedChName = value != null ? value.ToString() : string.Empty;

            // No setting info is passed, so the Alias and FullPath columns are hidden.
            // Single-select mode means SelectedChannels holds one name with no trailing space.
            using (var selectTestChannelForm = new SelectiTestChannelForm(null, specifiedChName, false))
            {
                // On OK the value becomes SelectedChannels, which is null if no row produced a
                // channel. Cancel returns the original value.
                if (svc.ShowDialog(selectTestChannelForm) == System.Windows.Forms.DialogResult.OK)
                {
                    value = selectTestChannelForm.SelectedChannels;
                    return value;
                }

                return value;
            }
        }
    }
}

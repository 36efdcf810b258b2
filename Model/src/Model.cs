/*
 * Shows the mapping dialog's load step, decides which dialog features are on, shows and hides tab
 * pages while keeping their order, and sizes a message box to its text. On load, MappingForm
 * covers itself with an overlay and, if no core list is held yet, asks subscribers of
 * RequiredUpdateCoreListEvent for one on a thread-pool thread. It initializes its data and
 * controls only once a list is held. FuncManager turns feature switches on from a DialogModeEnum
 * and then clears them by FuncFilterEnum bits. TabPageManager removes and reinserts pages of one
 * TabControl using the index each page had when the manager was built, and MessageForm measures an
 * ErrorMessage's caption and item lines to set its row and form heights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using NordaTec.TcNgi.Components.InfoFileAccessor;
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;


namespace Model
{
    /// <summary>
    /// Mapping Form
    /// </summary>
    public partial class MappingForm : Form
    {
        #region 定義

        /// <summary>
        /// Feature switches read by FuncManager: each bit from 0x0001 to 0x0100 clears one feature
        /// the dialog mode turned on, while k_func_enableDebug (0x0200) turns debug on by itself;
        /// zero changes nothing.
        /// </summary>
        [Flags]
        public enum FuncFilterEnum
        {
            /// <summary>全機能サポート</summary>
            k_func_enableAll = 0,
            /// <summary>フィルター無効</summary>
            k_func_hideFilter = 0x0001,
            /// <summary>関係編集機能無効</summary>
            k_func_hideChEditor = 0x0002,
            /// <summary>確定・キャンセル無効</summary>
            k_func_hideOKCancel = 0x0004,
            /// <summary>引継ぎ情報機能無効</summary>
            k_func_hideMappingInfo = 0x0008,
            /// <summary>ホールド機能無効</summary>
            k_func_hideHold = 0x0010,
            /// <summary>ブロック機能無効</summary>
            k_func_hideBlock = 0x0020,
            /// <summary>グループ化パネル無効</summary>
            k_func_hideGroupPanel = 0x0040,
            /// <summary>適用機能無効</summary>
            k_func_hideApply = 0x0080,
            /// <summary>スカラー機能</summary>
            k_func_hideScalar = 0x0100,
            /// <summary>デバッグ機能</summary>
            k_func_enableDebug = 0x0200,    //デバッグ用

            // the names the drivers and the stand-alone dialog pass
            NOP = k_func_enableAll,
            /// <summary>
            /// Several aliases share a value, so a switch or comparison on this enum can't tell
            /// them apart; DispApplyButton, for example, is 0x0080 and FuncManager treats it as
            /// clearing ApplyFunc.
            /// </summary>
            FunctionAndVariable = k_func_enableAll,
            DispApplyButton = k_func_hideApply,
            Debug = k_func_enableDebug,
            EnableDebug = k_func_enableDebug,
        }

        /// <summary>
        /// Model sets both system parameter bits (0x0004 | 0x0008 = 0x000C), while Inport and
        /// Outport each set one of them.
        /// </summary>
        [Flags]
        public enum PaneFilterEnum
        {
            /// <summary>全機能サポート</summary>
            k_pane_enableAllSigParam = 0,
            k_pane_hideSignal = 0x0001,
            k_pane_hideParam = 0x0002,
            k_pane_hideSystemParamGet = 0x0004,
            k_pane_hideSystemParamSet = 0x0008,
            k_pane_showSearch = 0x0200,

            // data log item selection: model signals and parameters only
            Inport = k_pane_hideSystemParamGet,
            Outport = k_pane_hideSystemParamSet,
            Model = k_pane_hideSystemParamGet | k_pane_hideSystemParamSet,
        }

        /// <summary>
        /// Select through Modeless are 0 to 3 and are the only values FuncManager gives features
        /// to; None, Unknown and Default all equal 4, which falls to its default branch and leaves
        /// every feature off apart from debug.
        /// </summary>
        public enum DialogModeEnum
        {
            Select, // 選択（T＜－＞DUT関係追加・編集）モード
            Explicit, // 指定（明示的指定）モード
            Implicit, // 指定（暗示的指定）モード
            Modeless,	// TC再生（モードレス）モード

            // a mode none of the above: never set, laid out like Implicit
            None = Modeless + 1,
            Unknown = None,
            Default = None,
        }

        private enum ProcessMoveTypeEnum
        {
            None,
            ExpandOwnDetail,
            CollapseOwnDetail,
            JumpInOwnDetail,
            JumpOutOwnDetailUp,
            JumpOutOwnDetailDown,
            JumpInPrevDetail,
        }

        #endregion

        /// <summary>
        /// RequiredUpdateCoreListEventのハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void RequiredUpdateCoreListEventHandler(object sender, RequiredUpdateCoreListEventArgs e);

        /// <summary>
        /// Load EventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MappingForm_Load(object sender, EventArgs e)
        {
            // Declared outside the try so finally can see it; it stays null if ShowOverlayForm
            // throws.
            IOverlaySplashScreenHandle overlayHandle = null;
            try
            {
                // コア構造体リストが存在していない場合は取り込む（最初にこのフォームが開かれた時に１回だけ実行する）
                // ウェイトカーソル表示
                var overlayWindowOptions = new OverlayWindowOptions
                {
                    SkinName = "Basic",
                    CustomPainter = new OverlayWindowCompositePainter(
                    new IOverlayWindowPainter[]
                    {
                        new CenteredOverlayTextPainter(Properties.Resources.Msg_LoadingModelInfo)
                    })
                };
                // The overlay covers the form while the list is fetched and the controls are
                // built, and finally closes it even if either step throws.
                overlayHandle = SplashScreenManager.ShowOverlayForm(this, overlayWindowOptions);
                // Only a load with no list held fetches one; a list already held is reused.
                if (ModelCoreList == null)
                {
                    // The event runs on a thread-pool thread so the UI thread can keep painting
                    // the overlay; handlers must therefore not touch controls directly, and the
                    // await resumes here on the UI thread.
                    await Task.Run(() =>
                    {
                        // With no subscriber the null-conditional Invoke does nothing, and
                        // CoreList keeps whatever the args object starts with.
                        RequiredUpdateCoreListEventArgs args = new RequiredUpdateCoreListEventArgs();
                        RequiredUpdateCoreListEvent?.Invoke(sender, args);
                        // All subscribers share one args object, so the last value a handler left
                        // in CoreList wins.
                        ModelCoreList = args.CoreList;
                    });
                }

                // If no list came back, the member data and controls are left uninitialized and
                // the form opens without them.
                if (ModelCoreList != null)
                {
                    // コア構造体から情報を取りだしてフィルタリングを実行する
                    InitializeMemberData();
                    // コントロールの初期化
                    InitializeMappingForm();
                }
            }
            finally
            {
                // Null here means ShowOverlayForm threw, so there is nothing to close.
                if (overlayHandle != null)
                    SplashScreenManager.CloseOverlayForm(overlayHandle);
            }
        }
    }

    /// <summary>
    /// 機能フラグ管理
    /// </summary>
    internal class FuncManager
    {
        #region プロパティ

        /// <summary>フィルター機能 (true:有効,false:無効)</summary>
        public bool FilterFunc { get; private set; }

        /// <summary>明示指定機能 (true:有効,false:無効)</summary>
        public bool ExplicitFunc { get; private set; }

        /// <summary>暗示指定機能 (true:有効,false:無効)</summary>
        public bool ImplicitFunc { get; private set; }

        /// <summary>マップ機能 (true:有効,false:無効)</summary>
        public bool MapFunc { get; private set; }

        /// <summary>エラーダイアログ機能 (true:有効,false:無効)</summary>
        public bool ErrorDialogFunc { get; private set; }

        /// <summary>関係編集機能 (true:有効,false:無効)</summary>
        public bool ChEditFunc { get; private set; }

        /// <summary>確定・キャンセル機能 (true:有効,false:無効)</summary>
        public bool OKCancelFunc { get; private set; }

        /// <summary>引継ぎ情報機能 (true:有効,false:無効)</summary>
        public bool MappingInfoFunc { get; private set; }

        /// <summary>ホールド機能 (true:有効,false:無効)</summary>
        public bool HoldFunc { get; private set; }

        /// <summary>ブロック機能 (true:有効,false:無効)</summary>
        public bool BlockFunc { get; private set; }

        /// <summary>グループ化パネル機能 (true:有効,false:無効)</summary>
        public bool GroupPanelFunc { get; private set; }

        /// <summary>適用機能 (true:有効,false:無効)</summary>
        public bool ApplyFunc { get; private set; }

        /// <summary>スカラー変換機能 (true:有効,false:無効)</summary>
        public bool EnableScalar { get; private set; }

        /// <summary>デバッグ用機能 (true:有効,false:無効)</summary>
        public bool DebugFunc { get; private set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="disableFlags"></param>
        public FuncManager(MappingForm.DialogModeEnum mode, MappingForm.FuncFilterEnum disableFlags)
        {
            //モードによるフラグ初期化
            switch (mode)
            {
                // Each mode turns on its own set of features and anything not named stays false;
                // Select, for example, has no ExplicitFunc, ImplicitFunc, MapFunc, ErrorDialogFunc
                // or ApplyFunc.
                case MappingForm.DialogModeEnum.Select:
                    FilterFunc = true;
                    ChEditFunc = true;
                    OKCancelFunc = true;
                    MappingInfoFunc = true;
                    HoldFunc = true;
                    BlockFunc = true;
                    GroupPanelFunc = true;
                    EnableScalar = true;
                    break;
                // Explicit is the only mode with ExplicitFunc and ErrorDialogFunc, and it leaves
                // ChEditFunc off.
                case MappingForm.DialogModeEnum.Explicit:
                    FilterFunc = true;
                    ExplicitFunc = true;
                    ImplicitFunc = true;
                    MapFunc = true;
                    ErrorDialogFunc = true;
                    OKCancelFunc = true;
                    MappingInfoFunc = true;
                    HoldFunc = true;
                    BlockFunc = true;
                    GroupPanelFunc = true;
                    EnableScalar = true;
                    break;
                case MappingForm.DialogModeEnum.Implicit:
                    FilterFunc = true;
                    ImplicitFunc = true;
                    ChEditFunc = true;
                    OKCancelFunc = true;
                    MappingInfoFunc = true;
                    HoldFunc = true;
                    BlockFunc = true;
                    GroupPanelFunc = true;
                    EnableScalar = true;
                    break;
                // Modeless is the only mode with ApplyFunc and the one mode without OKCancelFunc.
                case MappingForm.DialogModeEnum.Modeless:
                    FilterFunc = true;
                    MapFunc = true;
                    ChEditFunc = true;
                    MappingInfoFunc = true;
                    HoldFunc = true;
                    BlockFunc = true;
                    GroupPanelFunc = true;
                    ApplyFunc = true;
                    EnableScalar = true;
                    break;
                // Any other value, such as None, starts with every feature off.
                default:
                    break;
            }

            //ビットフラグによるフラグの上書き
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideFilter))
            {
                // The flags can only clear what the mode set. Modeless with 0x0084 (hideApply |
                // hideOKCancel) clears ApplyFunc, and clearing OKCancelFunc changes nothing
                // because Modeless never set it.
                FilterFunc = false;
            }
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideChEditor))
            {
                ChEditFunc = false;
            }
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideOKCancel))
            {
                OKCancelFunc = false;
            }
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideMappingInfo))
            {
                MappingInfoFunc = false;
            }
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideHold))
            {
                HoldFunc = false;
            }
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideBlock))
            {
                BlockFunc = false;
            }
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideGroupPanel))
            {
                GroupPanelFunc = false;
            }
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideApply))
            {
                ApplyFunc = false;
            }
            if (CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_hideScalar))
            {
                EnableScalar = false;
            }

            // Debug is set from the bit alone, whatever the mode, so DebugFunc is true only when
            // 0x0200 is in the flags.
            DebugFunc = CheckEnable(disableFlags, MappingForm.FuncFilterEnum.k_func_enableDebug);
        }


        /// <summary>
        /// 機能が有効化を判定する
        /// </summary>
        /// <param name="disableFlags"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        private static bool CheckEnable(MappingForm.FuncFilterEnum disableFlags, MappingForm.FuncFilterEnum func)
        {
            // True when every bit of func is present in disableFlags: flags 0x0081 and func 0x0080
            // give 0x0081 & 0x0080 = 0x0080, so true. A func of zero would always match.
            return ((disableFlags & func) == func) ? true : false;
        }
    }

    #region TabPagesの表示を管理するクラス

    /// <summary>
    /// Hides a page by removing it from the control and shows it by reinserting the same TabPage
    /// object, so the page keeps its child controls while hidden.
    /// </summary>
    public class TabPageManager
    {
        /// <summary>
        /// Keyed by each page's Text at construction, so renaming a page later does not change its
        /// key, and two pages with the same text make the constructor throw on the duplicate key.
        /// </summary>
        Dictionary<string, TabPageInfo> _tabPageInfos;
        TabControl _tabControl;

        /// <summary>
        /// Index is the page's position when the manager was built and never changes; Visible
        /// records whether the manager has the page in the control.
        /// </summary>
        private class TabPageInfo
        {
            public TabPage TabPage;
            public int Index;
            public bool Visible;

            public TabPageInfo(TabPage page, int index, bool v)
            {
                TabPage = page;
                Index = index;
                Visible = v;
            }
        }

        /// <summary>
        /// Every page in crl at this point is recorded as visible at its current position; pages
        /// added to the control afterwards are not managed.
        /// </summary>
        public TabPageManager(TabControl crl)
        {
            _tabControl = crl;
            _tabPageInfos = new Dictionary<string, TabPageInfo>();
            for(int i = 0; i < _tabControl.TabPages.Count; i++)
            {
                _tabPageInfos.Add(_tabControl.TabPages[i].Text, new TabPageInfo(_tabControl.TabPages[i], i, true));
            }
        }


        /// <summary>
        /// An unknown key throws KeyNotFoundException from the dictionary indexer, and asking for
        /// the state a page already has returns before any layout work.
        /// </summary>
        public void ChangeTabPageVisible(String key, bool v)
        {
            //VISIBLE処理
            TabPageInfo info = _tabPageInfos[key];
            if (info.Visible == v)
            {
                return;
            }

            info.Visible = v;

            _tabControl.SuspendLayout();
            if (v)
            {
                // The page goes back after the visible pages that preceded it when the manager was created.
                int pos = _tabPageInfos.Values.Count(p => p.Visible && p.Index < info.Index);
                // With pages A, B, C at indexes 0, 1, 2 and B hidden, showing B counts only A
                // (visible, index 0 < 1), so pos is 1 and B lands between A and C; the page never
                // counts itself because its index is not less than its own.
                _tabControl.TabPages.Insert(pos,info.TabPage);
            }
            else
            {
                // Remove takes the page out of the control without disposing it, so it can be
                // inserted again later.
                _tabControl.TabPages.Remove(info.TabPage);
            }
            _tabControl.ResumeLayout();
        }

        /// <summary>
        /// Pages in the array stay or become visible and every other managed page is hidden;
        /// matching is by reference, and array entries the manager doesn't know are ignored.
        /// </summary>
        public void VisibleTabPages(TabPage[] visibleTabPages)
        {
            // Set only when a hidden page must come back; if no page returns, the pages left in
            // the control keep their current order.
            bool changed = false;
            try
            {
                // visibleTabPagesに含まれるタブを表示、それ以外を非表示
                _tabControl.SuspendLayout();

                foreach (var info in _tabPageInfos.Values)
                {
                    if (visibleTabPages.Contains(info.TabPage))
                    {
                        if (!info.Visible)
                        {
                            info.Visible = true;
                            changed = true;
                        }
                    }
                    else
                    {
                        // Each managed page not in the array is removed, whether or not it was
                        // shown.
                        info.Visible = false;
                        _tabControl.TabPages.Remove(info.TabPage);
                    }
                }

                // Instead of inserting each returning page at a computed position, the control is
                // cleared and every visible page is added again in the order the dictionary
                // enumerates them.
                if (changed)
                {
                    _tabControl.TabPages.Clear();
                    foreach (var info in _tabPageInfos.Values)
                    {
                        if (info.Visible)
                        {
                            _tabControl.TabPages.Add(info.TabPage);
                        }
                    }
                }
            }
            finally
            {
                // Layout is resumed even if Contains or a collection call throws, so the control
                // is not left suspended.
                _tabControl.ResumeLayout();
            }
        }
    }
    #endregion


    /// <summary>
    /// Dialog that shows an ErrorMessage's caption above its item list, with heights measured from
    /// the text rather than fixed.
    /// </summary>
    public class MessageForm : Form
    {
        /// <summary>
        /// In pixels: an items box measuring more than this is cut to it and gets a vertical scroll
        /// bar.
        /// </summary>
        const int k_listRowHeightMax = 120;    //項目テキストボックスの高さの最大値

        private System.ComponentModel.IContainer components = null;
        private Button m_okButton;
        private TextBox m_messageTextBox;
        private TextBox m_itemsTextBox;
        private TableLayoutPanel tableLayoutPanel1;

        public MessageForm(ErrorMessage errorMessage)
        {
            InitializeComponent();
            Text = Application.ProductName;
            m_messageTextBox.Text = errorMessage.Caption;

            // Each item is followed by a line break, the last one included, so the box shows one
            // item per line.
            foreach (string item in errorMessage.ItemList)
            {
                m_itemsTextBox.Text += item + System.Environment.NewLine;
            }

            // The part of the form height not given to the two text rows by their row styles. With
            // a Height of 360 and style heights 100 and 100 this is 160, and a 40-pixel caption
            // with 120 pixels of items then makes the form 320 high.
            int height = this.Height -
                         (int)this.tableLayoutPanel1.RowStyles[1].Height -
                         (int)this.tableLayoutPanel1.RowStyles[2].Height;

            //各コントロールを表示するために必要な高さを取得
            int messageHeight = GetTextBoxHight(m_messageTextBox);

            int itemsHeight = GetTextBoxHight(m_itemsTextBox);
            int maxRowCount = k_listRowHeightMax;
            // Items measuring 200 become 120 with a scroll bar, while 90 stays 90 with none.
            if (itemsHeight > maxRowCount)
            {
                itemsHeight = maxRowCount;
                m_itemsTextBox.ScrollBars = ScrollBars.Vertical;
            }

            //各コントロールの大きさを表示出来る高さに変更
            this.tableLayoutPanel1.RowStyles[1].Height = (float)messageHeight;
            this.tableLayoutPanel1.RowStyles[2].Height = (float)itemsHeight;

            //フォームの高さを変更
            this.Height = messageHeight + itemsHeight + height;
            // Fixing the minimum to the fitted size stops the user shrinking the form until text
            // is cut off.
            this.MinimumSize = this.Size;

            // Zero means the items box measured nothing; the fixed border style then keeps the
            // form from being resized.
            if (itemsHeight == 0)
            {
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            }
        }

        /// <summary>
        /// Closes the dialog with OK, so a ShowDialog caller gets that result.
        /// </summary>
        private void m_okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// テキストボックスを表示するのに必要な高さを取得する
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private int GetTextBoxHight(TextBox textBox)
        {
            // Stays 0, or holds a partial sum, if measuring throws, since the catch below swallows
            // every exception.
            int retVal = 0;

            try
            {
                //テキストボックスの各行の先頭文字の位置を格納
                List<int> firstCharIndexList = new List<int>();

                int lineHeight = 0;
                while (true)
                {
                    lineHeight = textBox.GetFirstCharIndexFromLine(firstCharIndexList.Count);

                    if (lineHeight < 0) /* textBoxは、あるlineの文字数-1を返さず-1を返す。 */
                    {
                        break;
                    }
                    firstCharIndexList.Add(lineHeight);
                }

                //テキストボックスの各行の高さを足し合わせて必要な高さを算出
                Font font = textBox.Font;

                // Each line's height is the rendered height of its first character in the box's
                // font; three lines measuring 15 each plus a vertical margin of 6 give 51.
                foreach (int firstCharIndex in firstCharIndexList)
                {
                    string charString = Convert.ToString(textBox.Text[firstCharIndex]);
                    retVal += TextRenderer.MeasureText(charString, font).Height;
                }
                //テキストボックスの上下の余白の高さを足し合わせる
                retVal += textBox.Margin.Vertical;
            }
            catch (Exception)
            {
            }

            // If an exception ended the measurement early, the margin was never added.
            return retVal;
        }

        /// <summary>
        /// Designer-style disposal: the components container, if any, then the base form.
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
        /// Builds a 5 by 5 table whose outer rows and columns are 10-pixel borders; the caption and
        /// items boxes span the three middle columns in rows 1 and 2, and the OK button sits alone
        /// in the 95-pixel middle column of row 3.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageForm));
            this.m_okButton = new Button();
            this.m_messageTextBox = new TextBox();
            this.m_itemsTextBox = new TextBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_okButton.Location = new Point(151, 274);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new Size(89, 27);
            this.m_okButton.TabIndex = 0;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new EventHandler(this.m_okButton_Click);
            // 
            // m_messageTextBox
            // 
            this.m_messageTextBox.BackColor = SystemColors.Control;
            this.m_messageTextBox.BorderStyle = BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.m_messageTextBox, 3);
            this.m_messageTextBox.Dock = DockStyle.Fill;
            this.m_messageTextBox.Location = new Point(13, 13);
            this.m_messageTextBox.Multiline = true;
            this.m_messageTextBox.Name = "m_messageTextBox";
            this.m_messageTextBox.Size = new Size(365, 94);
            this.m_messageTextBox.TabIndex = 2;
            // 
            // m_itemsTextBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.m_itemsTextBox, 3);
            this.m_itemsTextBox.Dock = DockStyle.Fill;
            this.m_itemsTextBox.Location = new Point(13, 113);
            this.m_itemsTextBox.Multiline = true;
            this.m_itemsTextBox.Name = "m_itemsTextBox";
            this.m_itemsTextBox.ReadOnly = true;
            this.m_itemsTextBox.Size = new Size(365, 155);
            this.m_itemsTextBox.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 95F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.Controls.Add(this.m_messageTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_itemsTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_okButton, 2, 3);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.Size = new Size(391, 314);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // MessageForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(391, 314);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "MessageForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Title";
            this.TopMost = true;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }


    /// <summary>
    /// Carries the text for one message; MessageForm reads Caption and ItemList from it.
    /// </summary>
    public class ErrorMessage
    {
        #region プロパティ
        /// <summary>
        /// エラーメッセージのタイトル
        /// </summary>
        public string Caption { set; get; }

        /// <summary>
        /// エラーメッセージのタイプ
        /// </summary>
        public MessageBoxIcon ErrorType { set; get; }

        /// <summary>
        /// エラーメッセージの項目リスト
        /// </summary>
        public List<string> ItemList { set; get; }

        #endregion
        /// <summary>
        /// The defaults let a fresh instance be shown without null checks: an empty caption, an
        /// Information icon and an empty item list.
        /// </summary>
        public ErrorMessage()
        {
            Caption = string.Empty;
            ErrorType = MessageBoxIcon.Information;
            ItemList = new List<string>();
        }
    }
}

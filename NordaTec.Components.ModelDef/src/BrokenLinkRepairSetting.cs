/*
 * Saves and restores the layout of the BrokenLinkRepair form: form-level values go through the
 * FormSetting base, and each of its two tab pages, signals and parameters, gets its own
 * TabPageSetting with a splitter distance and per-column widths. GetPropertyFrom captures values
 * from live controls, SetPropertyTo pushes them back, and CopyFrom duplicates values between
 * setting objects. Controls are found by position, not by name: a tab page's first control must be
 * a SplitContainer, each panel's first control a ListView, and columns are addressed by fixed
 * index. A value of -1 means not recorded and is skipped when restoring, so a fresh object leaves
 * the designer layout as it is.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// 壊れリンクを見つけるフォームの設定情報
    /// </summary>
    public class BrokenLinkRepairSetting : FormSetting
    {
        /// <summary>
        /// Each tab has its own instance, so signal and parameter layouts are stored independently.
        /// </summary>
        TabPageSetting _SigTabPage = new TabPageSetting();
        TabPageSetting _PrmTabPage = new TabPageSetting();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BrokenLinkRepairSetting()
        {
        }

        /// <summary>
        /// 信号情報の参照テーブルと信号情報のテーブルを設定
        /// </summary>
        public TabPageSetting SignalTabPage
        {
            // Assigning a new instance makes this object use it directly, whereas CopyFrom copies
            // values instead.
            get { return _SigTabPage; }
            set { _SigTabPage = value; }
        }

        /// <summary>
        /// パラメータ情報の参照テーブルとパラメータ情報のテーブルを設定
        /// </summary>
        public TabPageSetting ParameterTabPage
        {
            get { return _PrmTabPage; }
            set { _PrmTabPage = value; }
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="setting">コピー元</param>
        public void CopyFrom(BrokenLinkRepairSetting setting)
        {
            // Base values are copied first, then each tab page's values.
            base.CopyFrom(setting);

            // Values are copied into the existing instances, so this object never shares
            // TabPageSetting references with the source.
            this._SigTabPage.CopyFrom(setting.SignalTabPage);
            this._PrmTabPage.CopyFrom(setting.ParameterTabPage);
        }

        /// <summary>
        /// 形式から値へ変換(Formから値へ)
        /// </summary>
        /// <param name="form">フォームの実体</param>
        internal void GetPropertyFrom(BrokenLinkRepair form)
        {
            base.GetPropertyFrom(form);

            // TabPageSig pairs with the signal setting and TabPagePrm with the parameter setting;
            // swapping them would restore one tab's layout onto the other.
            this._SigTabPage.GetPropertyFrom(form.TabPageSig);
            this._PrmTabPage.GetPropertyFrom(form.TabPagePrm);
        }

        /// <summary>
        /// 値から形式へ変換(値からForm)
        /// </summary>
        /// <param name="form">フォームの実体</param>
        internal void SetPropertyTo(BrokenLinkRepair form)
        {
            base.SetPropertyTo(form);

            // Same pairing as GetPropertyFrom, so a capture followed by a restore round-trips
            // through matching tabs.
            this._SigTabPage.SetPropertyTo(form.TabPageSig);
            this._PrmTabPage.SetPropertyTo(form.TabPagePrm);
        }
    }

    /// <summary>
    /// タブページ情報
    /// </summary>
    public class TabPageSetting
    {
        /// <summary>
        /// スプリッタコンテナのインデックス
        /// </summary>
        const int K_INDEX_SPLITCONTAINER = 0;

        /// <summary>
        /// ListViewのインデックス
        /// </summary>
        const int K_INDEX_LISTVIEW = 0;

        /// <summary>
        /// 列ヘッダ・名前のインデックス
        /// </summary>
        const int K_INDEX_COLUMNHEADERNAME = 0;

        /// <summary>
        /// 列ヘッダ・パスのインデックス
        /// </summary>
        const int K_INDEX_COLUMNHEADERPATH = 1;

        /// <summary>
        /// 列ヘッダ・データ型のインデックス
        /// </summary>
        const int K_INDEX_COLUMNHEADERDATATYPE = 2;

        /// <summary>
        /// 列ヘッダ・サイズのインデックス
        /// </summary>
        const int K_INDEX_COLUMNHEADERSIZE = 3;

        /// <summary>
        /// 列ヘッダ・リンク先のインデックス
        /// </summary>
        const int K_INDEX_COLUMNHEADERLINKEDTO = 4;


        /// <summary>
        /// -1 means no value recorded; SetPropertyTo skips any field still at -1.
        /// </summary>
        int _SplitterDistance = -1;

        /// <summary>
        /// Widths of the Panel1 list view, columns 0 to 4 in the order name, path, data type, size
        /// and linked-to.
        /// </summary>
        int _RefNameColumnWidth = -1;
        int _RefPathColumnWidth = -1;
        int _RefDataTypeColumnWidth = -1;
        int _RefSizeColumnWidth = -1;
        int _RefLinkedToColumnWidth = -1;

        /// <summary>
        /// Widths of the Panel2 list view, columns 0 to 3; no linked-to width is stored for that
        /// pane.
        /// </summary>
        int _NameColumnWidth = -1;
        int _PathColumnWidth = -1;
        int _DataTypeColumnWidth = -1;
        int _SizeColumnWidth = -1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TabPageSetting()
        {
        }

        /// <summary>
        /// 上下ペインの境界値
        /// </summary>
        public int SplitterDistance
        {
            get { return _SplitterDistance; }
            set { _SplitterDistance = value; }
        }

        /// <summary>
        /// 参照ペインの名前列幅
        /// </summary>
        public int RefNameColumnWidth
        {
            get { return _RefNameColumnWidth; }
            set { _RefNameColumnWidth = value; }
        }

        /// <summary>
        /// 参照ペインのパス列幅
        /// </summary>
        public int RefPathColumnWidth
        {
            get { return _RefPathColumnWidth; }
            set { _RefPathColumnWidth = value; }
        }

        /// <summary>
        /// 参照ペインのデータ型列幅
        /// </summary>
        public int RefDataTypeColumnWidth
        {
            get { return _RefDataTypeColumnWidth; }
            set { _RefDataTypeColumnWidth = value; }
        }

        /// <summary>
        /// 参照ペインのサイズ列幅
        /// </summary>
        public int RefSizeColumnWidth
        {
            get { return _RefSizeColumnWidth; }
            set { _RefSizeColumnWidth = value; }
        }

        /// <summary>
        /// 参照ペインのリンク先列幅
        /// </summary>
        public int RefLinkedToColumnWidth
        {
            get { return _RefLinkedToColumnWidth; }
            set { _RefLinkedToColumnWidth = value; }
        }

        /// <summary>
        /// 定義ペインの名前列幅
        /// </summary>
        public int NameColumnWidth
        {
            get { return _NameColumnWidth; }
            set { _NameColumnWidth = value; }
        }

        /// <summary>
        /// 定義ペインのパス列幅
        /// </summary>
        public int PathColumnWidth
        {
            get { return _PathColumnWidth; }
            set { _PathColumnWidth = value; }
        }

        /// <summary>
        /// 定義ペインのデータ型列幅
        /// </summary>
        public int DataTypeColumnWidth
        {
            get { return _DataTypeColumnWidth; }
            set { _DataTypeColumnWidth = value; }
        }

        /// <summary>
        /// 定義ペインのサイズ列幅
        /// </summary>
        public int SizeColumnWidth
        {
            get { return _SizeColumnWidth; }
            set { _SizeColumnWidth = value; }
        }

        /// <summary>
        /// 値のコピー
        /// </summary>
        /// <param name="setting">コピー元</param>
        public void CopyFrom(TabPageSetting setting)
        {
            // All ten values are copied as they are, including -1, so an unrecorded source value
            // stays unrecorded in the target.
            this.SplitterDistance = setting.SplitterDistance;

            this.RefNameColumnWidth = setting.RefNameColumnWidth;
            this.RefPathColumnWidth = setting.RefPathColumnWidth;
            this.RefDataTypeColumnWidth = setting.RefDataTypeColumnWidth;
            this.RefSizeColumnWidth = setting.RefSizeColumnWidth;
            this.RefLinkedToColumnWidth = setting.RefLinkedToColumnWidth;

            this.NameColumnWidth = setting.NameColumnWidth;
            this.PathColumnWidth = setting.PathColumnWidth;
            this.DataTypeColumnWidth = setting.DataTypeColumnWidth;
            this.SizeColumnWidth = setting.SizeColumnWidth;
        }

        /// <summary>
        /// form情報の格納
        /// </summary>
        /// <param name="tabPage">形式</param>
        internal void GetPropertyFrom(TabPage tabPage)
        {
            // Captures the current layout; every field is overwritten from the controls, so values
            // from an earlier restore or copy are replaced.
            SplitContainer splitContainer = GetSplitContainer(tabPage);

            this.SplitterDistance = splitContainer.SplitterDistance;

            ColumnHeader[] panel1ColumnHeader = GetColumnHeader(splitContainer.Panel1);
            // Panel1's list view must have at least five columns and Panel2's at least four, or
            // indexing throws IndexOutOfRangeException.
            this.RefNameColumnWidth = panel1ColumnHeader[K_INDEX_COLUMNHEADERNAME].Width;
            this.RefPathColumnWidth = panel1ColumnHeader[K_INDEX_COLUMNHEADERPATH].Width;
            this.RefDataTypeColumnWidth = panel1ColumnHeader[K_INDEX_COLUMNHEADERDATATYPE].Width;
            this.RefSizeColumnWidth = panel1ColumnHeader[K_INDEX_COLUMNHEADERSIZE].Width;
            this.RefLinkedToColumnWidth = panel1ColumnHeader[K_INDEX_COLUMNHEADERLINKEDTO].Width;

            ColumnHeader[] panel2ColumnHeader = GetColumnHeader(splitContainer.Panel2);
            // Panel2 capture stops at index 3, matching its four stored widths.
            this.NameColumnWidth = panel2ColumnHeader[K_INDEX_COLUMNHEADERNAME].Width;
            this.PathColumnWidth = panel2ColumnHeader[K_INDEX_COLUMNHEADERPATH].Width;
            this.DataTypeColumnWidth = panel2ColumnHeader[K_INDEX_COLUMNHEADERDATATYPE].Width;
            this.SizeColumnWidth = panel2ColumnHeader[K_INDEX_COLUMNHEADERSIZE].Width;
        }

        /// <summary>
        /// form情報の設定
        /// </summary>
        internal void SetPropertyTo(TabPage tabPage)
        {
            // Restores only recorded values: with _SplitterDistance 250 the splitter moves to 250,
            // while -1 leaves the current position; zero counts as recorded because the test is >
            // -1.
            SplitContainer splitContainer = GetSplitContainer(tabPage);

            if (_SplitterDistance > -1) splitContainer.SplitterDistance = _SplitterDistance;

            ColumnHeader[] panel1ColumnHeader = GetColumnHeader(splitContainer.Panel1);
            // Width is set on the live ColumnHeader objects returned by GetColumnHeader, so the
            // list view changes directly.
            if (_RefNameColumnWidth > -1) panel1ColumnHeader[K_INDEX_COLUMNHEADERNAME].Width = _RefNameColumnWidth;
            if (_RefPathColumnWidth > -1) panel1ColumnHeader[K_INDEX_COLUMNHEADERPATH].Width = _RefPathColumnWidth;
            if (_RefDataTypeColumnWidth > -1) panel1ColumnHeader[K_INDEX_COLUMNHEADERDATATYPE].Width = _RefDataTypeColumnWidth;
            if (_RefSizeColumnWidth > -1) panel1ColumnHeader[K_INDEX_COLUMNHEADERSIZE].Width = _RefSizeColumnWidth;
            if (_RefLinkedToColumnWidth > -1) panel1ColumnHeader[K_INDEX_COLUMNHEADERLINKEDTO].Width = _RefLinkedToColumnWidth;

            ColumnHeader[] panel2ColumnHeader = GetColumnHeader(splitContainer.Panel2);
            // Panel2 restores four widths; the linked-to column applies only to Panel1.
            if (_NameColumnWidth > -1) panel2ColumnHeader[K_INDEX_COLUMNHEADERNAME].Width = _NameColumnWidth;
            if (_PathColumnWidth > -1) panel2ColumnHeader[K_INDEX_COLUMNHEADERPATH].Width = _PathColumnWidth;
            if (_DataTypeColumnWidth > -1) panel2ColumnHeader[K_INDEX_COLUMNHEADERDATATYPE].Width = _DataTypeColumnWidth;
            if (_SizeColumnWidth > -1) panel2ColumnHeader[K_INDEX_COLUMNHEADERSIZE].Width = _SizeColumnWidth;
        }

        /// <summary>
        /// 画面のテーブルページ内のスプリッタコンテナを取得する
        /// </summary>
        /// <param name="tabPage">テーブルページ</param>
        /// <returns>スプリットコンテナ</returns>
        SplitContainer GetSplitContainer(TabPage tabPage)
        {
            // Positional lookup: if control 0 is not a SplitContainer, the as cast yields null and
            // the caller fails on first use.
            return tabPage.Controls[K_INDEX_SPLITCONTAINER] as SplitContainer;
        }

        /// <summary>
        /// 画面のスプリッタパネルから列ヘッダを取得する
        /// </summary>
        /// <param name="splitterPanel">スプリッタパネル</param>
        /// <returns>列ヘッダ</returns>
        ColumnHeader[] GetColumnHeader(SplitterPanel splitterPanel)
        {
            // Copies the list view's columns into an array in column order so callers can index
            // them by the K_INDEX_COLUMNHEADER constants; the headers themselves are the live
            // objects.
            ListView listView = GetListView(splitterPanel);
            List<ColumnHeader> columnHeaders = new List<ColumnHeader>();

            foreach (ColumnHeader columnHeader in listView.Columns)
            {
                columnHeaders.Add(columnHeader);
            }
            return columnHeaders.ToArray();
        }

        /// <summary>
        /// ListViewの取得
        /// </summary>
        /// <param name="splitterPanel">スプリッタパネル</param>
        /// <returns>ListView</returns>
        ListView GetListView(SplitterPanel splitterPanel)
        {
            // Same positional rule: control 0 of the panel must be the ListView, otherwise null is
            // returned.
            return splitterPanel.Controls[K_INDEX_LISTVIEW] as ListView;
        }
    }
}

/*
 * Edits the signal and parameter definitions of a model on a working copy and writes them back
 * only when OK succeeds. ShowDialog copies the caller's ModelDefinition into _WorkMD, applies the
 * saved setting, merges interval parameters, builds the per-model counts and draws the tree, list
 * and count panes. Terminate releases this state once the modal loop ends. The selected tree
 * node's key filters the active tab's list, and selected list items feed the property grid. Grid
 * edits and check-box toggles shift the per-model counts by new cost minus old cost.
 */
namespace NordaTec.Components.ModelDef {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    using NordaTec.Components.ModelDef.Properties;

    /// <summary>
    /// 信号/パラメータ定義情報の設定画面 クラス
    /// </summary>
    internal class DefinitionEditing
        : Form
    {
        #region 【内部定数定義：判定用】
        /// <summary>
        /// Text of the single root node of the tree. The root's key comes from CreateNodeKey(0),
        /// not from this text.
        /// </summary>
        private const string K_MODELNAME = "Model";                             //!< モデル名
        /// <summary>
        /// Suffix of every model node key built by CreateNodeKey, giving "m0.System" for the root
        /// and "m3.System" for model 3. UpdateCountingView and ValidateCounting read the model
        /// index back with the pattern ^m([0-9]+)\., so the "m&lt;number&gt;." prefix must stay if
        /// this changes.
        /// </summary>
        private const string K_MODELKEY = "System";                             //!< モデル用キー
        /// <summary>
        /// UpdateTreeView records in _PrmOnlyVisibleList each subsystem whose IDInSource is "m",
        /// digits, a dot and this name. UpdateTreeNodeVisible shows their nodes only while the
        /// parameter tab is active.
        /// </summary>
        private const string K_SIMULINKGLOBAL = "SimulinkGlobal";               //!< 2重定義部品名

        /// <summary>
        /// Values of _DisplayNameType. Both GetDisplayName overloads map 0, 1 and 2 to NameOnModel,
        /// Name and Label, and any other value to an empty string, which then shows as blank tree
        /// and list text.
        /// </summary>
        private const int K_DISPLAYNAMETYPE_NAMEINMODEL = 0;                    //!< 表示種類：モデル名
        private const int K_DISPLAYNAMETYPE_NAME = 1;                           //!< 表示種類：非表示ラベル
        private const int K_DISPLAYNAMETYPE_LABEL = 2;                          //!< 表示種類：表示ラベル

        private const string K_NOMODEL = "(None)";                              //!< 選択値「なし」
        #endregion

        #region 【内部定数定義：表示変更用】
        /// <summary>
        /// When a model has no limit (a limit of zero or less), the upper-limit column shows a run
        /// of this character. UpdateCountingView widens the run to the column width, which is never
        /// below four, so the shortest form is "----".
        /// </summary>
        private const char K_UNSETCHAR = '-';
        private const int K_UNSETDEFAULTFIGURE = 4;
        private const string K_INVALIDTEXT = "---";
        #endregion

        #region 【内部定数定義：値変更対象プロパティ名】
        /// <summary>
        /// UpdateViewByChangedProperty compares the changed grid item's PropertyDescriptor.Name
        /// against these strings, so each must equal the definition class's property name exactly.
        /// A name that does not match falls through the switch with no view or count update.
        /// </summary>
        private const string K_PROPERTYNAME_IDINSOURCE = "IDInSource";                 //!< ブロックパス名
        private const string K_PROPERTYNAME_NAMEONMODEL = "NameOnModel";               //!< モデル名
        private const string K_PROPERTYNAME_NAME = "Name";                             //!< 非表示ラベル
        private const string K_PROPERTYNAME_LABEL = "Label";                           //!< 表示ラベル
        private const string K_PROPERTYNAME_ENABLED2D = "Enabled2D";                   //!< 2Dモニタ有効
        private const string K_PROPERTYNAME_UNIT = "Unit";                             //!< 単位
        private const string K_PROPERTYNAME_DATATYPE = "DataType";                     //!< データ型
        private const string K_PROPERTYNAME_MODELDATATYPE = "ModelDataType";           //!< モデル上のデータ型
        private const string K_PROPERTYNAME_SELECTSTRING = "SelectString";             //!< 数値表示形式
        private const string K_PROPERTYNAME_NUMDIGITS = "NumDigitsAfterDecimal";       //!< 小数点以下桁数
        private const string K_PROPERTYNAME_UPPERLIMIT = "UpperLimit";                 //!< 上限値
        private const string K_PROPERTYNAME_LOWERLIMIT = "LowerLimit";                 //!< 下限値
        private const string K_PROPERTYNAME_ISARRAY = "IsArray";                       //!< 配列フラグ
        private const string K_PROPERTYNAME_ROWSIZE = "RowSize";                       //!< 配列行数
        private const string K_PROPERTYNAME_COLUMNSIZE = "ColumnSize";                 //!< 配列列数
        private const string K_PROPERTYNAME_STEP = "Step";                             //!< 増減分
        private const string K_PROPERTYNAME_PERSIST = "Persist";                       //!< 継続設定可否
        private const string K_PROPERTYNAME_SETUPTYPE = "SetupType";                   //!< 保存設定種別
        private const string K_PROPERTYNAME_DEFAULTVALUE = "DefaultValue";             //!< 工場出荷値
        #endregion

        #region 【内部変数定義：親ダイアログ指定値】
        /// <summary>
        /// The caller's definition, passed to ShowDialog. It is written only by CopyFrom when OK
        /// succeeds, and AdjustRowSizePropertyChanged reads the original array size from it.
        /// </summary>
        private ModelDefinition _TargetMD = null;                            //!< 対象モデル定義情報
        /// <summary>
        /// Working copy built in ShowDialog, which every list, grid and count operates on. The
        /// SysDM, SubDM, SigDM, PrmDM and FpDM properties dereference it, so they work only between
        /// ShowDialog and Terminate.
        /// </summary>
        private ModelDefinition _WorkMD = null;                              //!< 作業対象モデル定義情報
        /// <summary>
        /// Selects which name every tree node and list item shows. It is 0 by default, which gives
        /// the name on the model.
        /// </summary>
        private int _DisplayNameType = 0;                                           //!< 表示種別（モデル上名称／非表示ラベル／表示ラベル）
        /// <summary>
        /// Read from Configuration in the constructor. When true, AdjustComponent collapses the
        /// count pane and removes the list check boxes.
        /// </summary>
        private bool _VSATestingMode = false;                                       //!< VSATestingモード
        /// <summary>
        /// Dialog setting passed to ShowDialog. SetPropertyTo applies it to this form before the
        /// first draw, the FormClosing handler passes the form to GetPropertyFrom, and Terminate
        /// drops the reference afterwards.
        /// </summary>
        private DefinitionEditingSetting _Setting = null;                           //!< 設定情報
        #endregion

        #region 【内部変数定義：コンポーネント】
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainerBase;             //!< （分割コンテナ）ベース
        private System.Windows.Forms.SplitContainer splitContainerTreeView;         //!< （分割コンテナ）ツリー
        private System.Windows.Forms.TreeView treeView1;                            //!< （ツリービュー）モデル構造表示
        private System.Windows.Forms.RichTextBox richTextBoxItemCount;              //!< （リッチテキスト）各項目数表示
        private System.Windows.Forms.TabControl tabControl1;                        //!< （タブコントロール）切替用
        private System.Windows.Forms.TabPage tabPageSig;                            //!< （タブページ）信号定義用
        private System.Windows.Forms.TabPage tabPagePrm;                            //!< （タブページ）パラメータ定義用
        private System.Windows.Forms.SplitContainer splitContainerSig;              //!< （分割コンテナ）信号
        private System.Windows.Forms.ListView listViewSig;                          //!< （リストビュー）信号定義一覧表示
        private System.Windows.Forms.PropertyGrid propertyGridSig;                  //!< （プロパティグリッド）信号定義詳細表示
        private System.Windows.Forms.SplitContainer splitContainerPrm;              //!< （分割コンテナ）パラメータ
        private System.Windows.Forms.ListView listViewPrm;                          //!< （リストビュー）パラメータ定義一覧表示
        private System.Windows.Forms.PropertyGrid propertyGridPrm;                  //!< （プロパティグリッド）パラメータ定義詳細表示
        private System.Windows.Forms.Button buttonOK;                               //!< （ボタン）OK
        private System.Windows.Forms.Button buttonCancel;                           //!< （ボタン）キャンセル
        #endregion

        #region 【内部変数定義：データ保持】
        /// <summary>
        /// Per-model counts keyed by model index. ShowDialog rebuilds it from the working copy, and
        /// after that the handlers adjust entries by deltas instead of rebuilding. Any new edit
        /// path that changes Enabled, Enabled2D or array layout must apply its own delta here, or
        /// the count pane and ValidateCounting drift from the data.
        /// </summary>
        private CountingDictionary _CountingDictionary = new CountingDictionary();  //!< 各項目数
        /// <summary>
        /// Dashes printed for an unset upper limit. UpdateCountingView recreates the string at the
        /// current column width so it lines up with numeric limits.
        /// </summary>
        private string _UnsetStr = new string(K_UNSETCHAR, K_UNSETDEFAULTFIGURE);   //!< 上限がセットされていない場合に指定する文字列
        /// <summary>
        /// Pairs of a subsystem definition and the position its node first took among its siblings,
        /// filled by UpdateTreeView. UpdateTreeNodeVisible uses them to remove those nodes on the
        /// signal tab and put them back at the same position on the parameter tab.
        /// </summary>
        private List<SubsystemDefinitonNodeIndexPair> _PrmOnlyVisibleList
            = new List<SubsystemDefinitonNodeIndexPair>();                          //!< パラメータレコード一覧表示時に非表示とするレコードのリスト※モードによりツリーノードの入れ替えを行うため
        /// <summary>
        /// Name of the selected tree node: either a model key such as "m2.System" or a subsystem's
        /// IDInSource. GetList keeps only definitions whose SubsystemIDInSource equals it, and
        /// while it is empty UpdateCountingView draws nothing.
        /// </summary>
        private string _TreeViewSelectedNodeKey = string.Empty;                     //!< 選択されたノードのキー
        /// <summary>
        /// Signal definitions currently shown in the signal grid, replaced on each selection
        /// change. GetSelectedDefinitions uses it to reselect the same records after a list
        /// rebuild, and AdjustIsArrayPropertyChanged swaps its first entry for the array's base
        /// element.
        /// </summary>
        private List<SignalDefinition> _SelectedSigDs
            = new List<SignalDefinition>();                                         //!< 選択された信号定義情報（プロパティ編集時に使用するために保持）
        /// <summary>
        /// Parameter counterpart of _SelectedSigDs, filled by listViewPrm_ItemSelectionChanged and
        /// used the same way.
        /// </summary>
        private List<ParameterDefinition> _SelectedPrmDs
            = new List<ParameterDefinition>();                                      //!< 選択されたパラメータ定義情報（プロパティ編集時に使用するために保持）
        #endregion

        #region 【コンストラクタ】
        /// <summary>
        /// NordaTec.Components.ModelDef.DefinitionEditing クラスの新しいインスタンスを初期化します。
        /// </summary>
        public DefinitionEditing()
        {
            // The controls must exist before AdjustComponent changes them and before the title and
            // minimum size are set.
            InitializeComponent();

            // Read once here, so a later change to the configuration does not affect an open
            // dialog.
            this._VSATestingMode = Configuration.VSATestingMode;

            // 初期化
            this.AdjustComponent();

            // The title comes from a resource format string with the solution name in its first
            // placeholder.
            this.Text = string.Format(Resources.DefinitionEditing_TitleText, Configuration.SolutionName);
            // Makes the designer size the minimum, so the window can grow but never shrink below
            // its initial layout.
            this.MinimumSize = base.Size;
        }
        #endregion

        #region 【編集用コントロールプロパティ】
        /// <summary>
        /// 編集用コントロール プロパティ（分割コンテナ）ベース
        /// </summary>
        /// <value>
        /// SplitContainerBase.
        /// </value>
        /// <returns>
        /// （分割コンテナ）ベース
        /// </returns>
        public System.Windows.Forms.SplitContainer SplitContainerBase {
            get {
                return this.splitContainerBase;
            }
        }

        /// <summary>
        /// 編集用コントロール プロパティ（分割コンテナ）ツリー
        /// </summary>
        /// <value>
        /// SplitContainerTreeView.
        /// </value>
        /// <returns>
        /// （分割コンテナ）ツリー
        /// </returns>
        public System.Windows.Forms.SplitContainer SplitContainerTreeView {
            get {
                return this.splitContainerTreeView;
            }
        }

        /// <summary>
        /// 編集用コントロール プロパティ（分割コンテナ）信号
        /// </summary>
        /// <value>
        /// SplitContainerSig.
        /// </value>
        /// <returns>
        /// （分割コンテナ）信号
        /// </returns>
        public System.Windows.Forms.SplitContainer SplitContainerSig {
            get {
                return this.splitContainerSig;
            }
        }

        /// <summary>
        /// 編集用コントロール プロパティ（分割コンテナ）パラメータ
        /// </summary>
        /// <value>
        /// SplitContainerPrm.
        /// </value>
        /// <returns>
        /// （分割コンテナ）パラメータ
        /// </returns>
        public System.Windows.Forms.SplitContainer SplitContainerPrm {
            get {
                return this.splitContainerPrm;
            }
        }
        #endregion

        #region 【内部プロパティ】
        /// <summary>
        /// プロパティ 対象モデル定義情報
        /// </summary>
        /// <value>
        /// TargetMD.
        /// </value>
        /// <returns>
        /// 対象モデル定義情報
        /// </returns>
        protected ModelDefinition TargetMD {
            get {
                return this._TargetMD;
            }
        }

        /// <summary>
        /// プロパティ 作業対象モデル定義情報
        /// </summary>
        /// <value>
        /// WorkMD.
        /// </value>
        /// <returns>
        /// 作業対象モデル定義情報
        /// </returns>
        protected ModelDefinition WorkMD {
            get {
                return this._WorkMD;
            }
        }

        /// <summary>
        /// プロパティ システム定義情報の管理エンティティ
        /// </summary>
        /// <value>
        /// SysDM.
        /// </value>
        /// <returns>
        /// システム定義情報の管理エンティティ
        /// </returns>
        protected SystemDefManager SysDM {
            get {
                // Throws NullReferenceException while _WorkMD is null, that is before ShowDialog
                // or after Terminate. SubDM, SigDM, PrmDM and FpDM behave the same way.
                return this._WorkMD.SysDM;
            }
        }

        /// <summary>
        /// プロパティ 要素（サブシステム）定義情報の管理エンティティ
        /// </summary>
        /// <value>
        /// SubDM.
        /// </value>
        /// <returns>
        /// 要素（サブシステム）定義情報の管理エンティティ
        /// </returns>
        protected SubsystemDefManager SubDM {
            get {
                return this._WorkMD.SubDM;
            }
        }

        /// <summary>
        /// プロパティ 信号定義情報の管理エンティティ
        /// </summary>
        /// <value>
        /// SigDM.
        /// </value>
        /// <returns>
        /// 信号定義情報の管理エンティティ
        /// </returns>
        protected SignalDefManager SigDM{
            get {
                return this._WorkMD.SigDM;
            }
        }

        /// <summary>
        /// プロパティ パラメータ定義情報の管理エンティティ
        /// </summary>
        /// <value>
        /// PrmDM.
        /// </value>
        /// <returns>
        /// パラメータ定義情報の管理エンティティ
        /// </returns>
        protected ParameterDefManager PrmDM {
            get {
                return this._WorkMD.PrmDM;
            }
        }

        /// <summary>
        /// プロパティ 固定小数定義情報の管理エンティティ
        /// </summary>
        /// <value>
        /// FpDM.
        /// </value>
        /// <returns>
        /// 固定小数定義情報の管理エンティティ
        /// </returns>
        protected FixedPointDefManager FpDM {
            get {
                return this._WorkMD.FpDM;
            }
        }

        /// <summary>
        /// プロパティ パラメータレコード一覧表示時に非表示とするレコードのリスト
        /// </summary>
        /// <value>
        /// PrmOnlyVisibleList.
        /// </value>
        /// <returns>
        /// パラメータレコード一覧表示時に非表示とするレコードのリスト
        /// </returns>
        protected List<SubsystemDefinitonNodeIndexPair> PrmOnlyVisibleList {
            get {
                return this._PrmOnlyVisibleList;
            }
        }

        /// <summary>
        /// プロパティ 表示種別
        /// </summary>
        /// <value>
        /// DisplayNameType.
        /// </value>
        /// <returns>
        /// 表示種別
        /// </returns>
        protected int DisplayNameType {
            get {
                return this._DisplayNameType;
            }
        }

        /// <summary>
        /// プロパティ 選択されたノードのキー
        /// </summary>
        /// <value>
        /// TreeViewSelectedNodeKey.
        /// </value>
        /// <returns>
        /// 選択されたノードのキー
        /// </returns>
        protected string TreeViewSelectedNodeKey {
            get {
                return this._TreeViewSelectedNodeKey;
            }
        }

        /// <summary>
        /// プロパティ ルートノードのキー
        /// </summary>
        /// <value>
        /// RootNodeKey.
        /// </value>
        /// <returns>
        /// ルートノードのキー
        /// </returns>
        protected string RootNodeKey {
            get {
                // Always "m0.System". Model index 0 stands for the root in UpdateCountingView and
                // ValidateCounting.
                return this.CreateNodeKey(0);
            }
        }

        /// <summary>
        /// プロパティ ルートノード
        /// </summary>
        /// <value>
        /// RootNode.
        /// </value>
        /// <returns>
        /// ルートノード
        /// </returns>
        protected TreeNode RootNode {
            get {
                // TreeNodeCollection's string indexer returns null when no node has the key, so
                // this is null until UpdateTreeView has run. UpdateTreeNodeVisible checks for
                // that.
                return this.treeView1.Nodes[this.RootNodeKey];
            }
        }

        /// <summary>
        /// プロパティ 信号定義情報のタブが選択されているか否か
        /// </summary>
        /// <value>
        /// IsSelectedSignalTabPage.
        /// </value>
        /// <returns>
        /// 信号定義情報のタブが選択されているか否か（true:信号定義情報のタブが選択されている／false:パラメータ定義情報のタブが選択されている）
        /// </returns>
        protected bool IsSelectedSignalTabPage {
            get {
                // The tab control holds only the signal and parameter pages, so
                // IsSelectedParameterTabPage and CurrentListView both derive from this one test.
                return (this.tabControl1.SelectedTab == this.tabPageSig) ? true : false;
            }
        }

        /// <summary>
        /// プロパティ パラメータ定報のタブが選択されているか否か
        /// </summary>
        /// <value>
        /// IsSelectedParameterTabPage.
        /// </value>
        /// <returns>
        /// パラメータ定義情報のタブが選択されているか否か（true:パラメータ定義情報のタブが選択されている／false:信号定義情報のタブが選択されている）
        /// </returns>
        protected bool IsSelectedParameterTabPage {
            get {
                return (!this.IsSelectedSignalTabPage) ? true : false;
            }
        }

        /// <summary>
        /// プロパティ 選択された信号定義情報
        /// </summary>
        /// <value>
        /// SelectedSigDs.
        /// </value>
        /// <returns>
        /// 選択された信号定義情報
        /// </returns>
        protected List<SignalDefinition> SelectedSigDs {
            get {
                return this._SelectedSigDs;
            }
        }

        /// <summary>
        /// プロパティ 選択されたパラメータ定義情報
        /// </summary>
        /// <value>
        /// SelectedPrmDs.
        /// </value>
        /// <returns>
        /// 選択されたパラメータ定義情報
        /// </returns>
        protected List<ParameterDefinition> SelectedPrmDs {
            get {
                return this._SelectedPrmDs;
            }
        }

        /// <summary>
        /// プロパティ 現在選択されているタブで使用しているリストビュー
        /// </summary>
        /// <value>
        /// CurrentListView.
        /// </value>
        /// <returns>
        /// 現在選択されているタブで使用しているリストビュー
        /// </returns>
        protected ListView CurrentListView {
            get {
                // The list view of the active tab. AdjustNamePropertyChanged edits its focused
                // item.
                return (!this.IsSelectedSignalTabPage) ? this.listViewPrm : this.listViewSig;
            }
        }

        /// <summary>
        /// プロパティ VSATestingモード
        /// </summary>
        /// <value>
        /// VSATestingMode.
        /// </value>
        /// <returns>
        /// VSATestingモード
        /// </returns>
        protected bool VSATestingMode {
            get { return this._VSATestingMode; }
        }

        /// <summary>
        /// プロパティ 設定情報
        /// </summary>
        /// <value>
        /// Setting.
        /// </value>
        /// <returns>
        /// 設定情報
        /// </returns>
        protected DefinitionEditingSetting Setting {
            get { return this._Setting; }
        }
        #endregion

        #region 【初期化・終了処理】
        /// <summary>
        /// モデル定義情報の部品定義編集ダイアログを表示する
        /// </summary>
        /// <param name="modelDefinition">モデル定義情報</param>
        /// <param name="setting">部品定義編集ダイアログ設定値</param>
        /// <returns>
        /// DialogResultの値
        /// </returns>
        public DialogResult ShowDialog(ModelDefinition modelDefinition, DefinitionEditingSetting setting)
        {
            // モデル定義情報の保存
            this._TargetMD = modelDefinition;

            // 専用の作業用モデル定義情報を作成
            this._WorkMD = new ModelDefinition(this._TargetMD);

            // 設定を保存
            this._Setting = setting;

            // パラメータのプロパティを設定
            this._Setting.SetPropertyTo(this);

            // 区間値パラメータを統合する
            this.PrmDM.IntegrateIntervalParameter();

            // Dirtyフラグを落とす
            this.PrmDM.IsDirty = false;

            // 各項目数の構築
            this._CountingDictionary.Rebuild(this._WorkMD);

            // 画面を更新する
            this.UpdateView();

            // モーダル表示する
            base.ShowDialog();

            // 終了処理
            this.Terminate();

            // ユーザが押下したボタンを戻り値とする
            return this.DialogResult;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        protected void Terminate()
        {

            // Runs after base.ShowDialog returns, by which time DialogResult is set and the
            // FormClosing handler has already used _Setting. The counting dictionary and working
            // copy are disposed here whichever button closed the dialog.
            if (this._CountingDictionary != null) {
                this._CountingDictionary.Dispose();
                this._CountingDictionary = null;
            }

            // 親ダイアログから受け取った値
            this._Setting = null;

            // Disposing the working copy ends the validity of the manager properties that read
            // through it.
            if (this._WorkMD != null) {
                this._WorkMD.Dispose();
                this._WorkMD = null;
            }
            // The caller's definition is only dereferenced here, not disposed.
            this._TargetMD = null;

            // The list fields are emptied and set to null too, so the form holds no definitions
            // after Terminate.
            if (this._PrmOnlyVisibleList != null) {
                this._PrmOnlyVisibleList.Clear();
                this._PrmOnlyVisibleList = null;
            }

            if (this._SelectedSigDs != null) {
                this._SelectedSigDs.Clear();
                this._SelectedSigDs = null;
            }

            if (this._SelectedPrmDs != null) {
                this._SelectedPrmDs.Clear();
                this._SelectedPrmDs = null;
            }
        }
        #endregion

        #region 【内部メソッド：画面制御系】
        /// <summary>
        /// 画面表示を更新する
        /// </summary>
        protected void UpdateView()
        {
            // The order matters. UpdateTreeView refills _PrmOnlyVisibleList and the root that
            // UpdateTreeNodeVisible needs, and the list and count panes then read the selected
            // key, which the tree may have restored.
            this.UpdateTreeView();                                      // ツリービュー再構築
            this.UpdateTreeNodeVisible();                               // ツリーノードの表示状態を再構築
            this.UpdateListView();                                      // リストビュー再構築
            this.UpdateCountingView();                                  // 各項目数ビュー再構築
        }

        /// <summary>
        /// ツリービュー再構築
        /// </summary>
        protected void UpdateTreeView()
        {
            // Suppresses redraw while the tree is cleared and rebuilt. It is paired with EndUpdate
            // at the end of the method.
            this.treeView1.BeginUpdate();

            // 親モデル情報の追加
            TreeNodeCollection nodes = this.treeView1.Nodes;
            // Clearing drops every node along with its expansion and selection. The selection is
            // matched again by key further down.
            nodes.Clear();

            // Positions are recorded afresh below, and old pairs would refer to nodes that no
            // longer exist.
            this._PrmOnlyVisibleList.Clear();

            // key stays the root key for the rest of the method, so every model node added below
            // goes under the root.
            string key = this.RootNodeKey;
            string text = K_MODELNAME;

            TreeNode node = nodes.Add(key, text);

            // サブシステムを持つ子モデル情報のノードを作る
            List<int> modelIndexList = new List<int>();
            // Gathers one node per model that owns a subsystem. modelIndexList skips repeated
            // model indexes, which also keeps dict.Add from throwing on a duplicate key. The
            // SortedDictionary orders the nodes by string key, so "m10.System" comes before
            // "m2.System".
            SortedDictionary<string, string> dict = new SortedDictionary<string, string>();

            foreach (SubsystemDefinition definition in this.SubDM.Values) {
                if (!modelIndexList.Contains(definition.ModelIndex)) {
                    // The model node's text is the Name of the system definition for that model
                    // index.
                    SystemDefinition sysD = this.SysDM.GetSystemDefinition(definition.ModelIndex);
                    string nodeKey = this.CreateNodeKey(definition.ModelIndex);
                    string nodeText = sysD.Name;

                    // Nodeの登録を行う際、２重処理を避けるため、
                    // ここで一旦、配列へ登録しておき、キーでソートしてから処理をする
                    dict.Add(nodeKey, nodeText);
                    modelIndexList.Add(definition.ModelIndex);
                }
            }

            foreach (KeyValuePair<string, string> pair in dict) {
                // Find on the root key returns the root as its first match, so each model becomes
                // a direct child of the root, in key order.
                node = nodes.Find(key, true)[0].Nodes.Add(pair.Key, pair.Value);
            }

            // サブシステムが持つレコードのノードを作る
            Regex regex = new Regex(string.Format(@"^m[0-9]+\.{0}$", K_SIMULINKGLOBAL));
            // Each subsystem goes under the node GetParentNode finds. A parent subsystem must
            // therefore already have been added by an earlier pass of this loop, or be a model
            // node; otherwise Find there returns no node and the indexing throws.
            foreach (SubsystemDefinition definition in this.SubDM.Values) {
                string nodeKey = definition.IDInSource;
                string nodeText = this.GetDisplayName(definition, this._DisplayNameType);
                node = this.GetParentNode(definition).Nodes.Add(nodeKey, nodeText);
                // The pattern is anchored at both ends, so only IDs made of "m", digits, a dot and
                // K_SIMULINKGLOBAL, with nothing before or after, are recorded.
                if (regex.IsMatch(nodeKey)) {
                    // node.Index is the new node's position among its siblings at this moment.
                    // Later siblings go after it, so the stored value is the position the node
                    // must regain when UpdateTreeNodeVisible reinserts it.
                    this._PrmOnlyVisibleList.Add(new SubsystemDefinitonNodeIndexPair(definition, node.Index));
                }
            }

            // 最上位のノードの展開状態を設定する
            foreach (TreeNode n in nodes) {
                // nodes is the top-level collection, which holds only the root. This expands the
                // root to show the model nodes and leaves every deeper node collapsed as it was
                // added.
                if (n.Parent == null) {
                    n.Expand();     // ルートは展開する
                } else {
                    n.Collapse();   // それ以外は折り畳む
                }
            }

            // 選択されていたノードを反映する
            foreach (TreeNode n in nodes) {
                // Only top-level names are compared. Setting SelectedNode raises AfterSelect,
                // which stores the key again and rebuilds the list and count panes.
                if (n.Name == this._TreeViewSelectedNodeKey) {
                    this.treeView1.SelectedNode = n;
                    break;
                }
            }

            this.treeView1.EndUpdate();
        }

        /// <summary>
        /// 表示名を取得する
        /// </summary>
        /// <param name="subsystemDefinition">要素（サブシステム）定義情報</param>
        /// <param name="type">表示種別</param>
        /// <returns>
        /// 表示名
        /// </returns>
        protected string GetDisplayName(SubsystemDefinition subsystemDefinition, int type)
        {
            // For example, type 2 returns the Label, and any type outside 0 to 2 gives an empty
            // string.
            switch (type) {
                case K_DISPLAYNAMETYPE_NAMEINMODEL:         // モデル上名称
                    return subsystemDefinition.NameOnModel;
                case K_DISPLAYNAMETYPE_NAME:                // 非表示ラベル
                    return subsystemDefinition.Name;
                case K_DISPLAYNAMETYPE_LABEL:               // 表示ラベル
                    return subsystemDefinition.Label;
            }
            return string.Empty;
        }

        /// <summary>
        /// 表示名を取得する
        /// </summary>
        /// <param name="commonDefinition">共通定義情報</param>
        /// <param name="type">表示種別</param>
        /// <returns>
        /// 表示名
        /// </returns>
        protected string GetDisplayName(CommonDefinition commonDefinition, int type)
        {
            // Same mapping as the subsystem overload, applied to the signal and parameter records
            // shown in the list views.
            switch (type) {
                case K_DISPLAYNAMETYPE_NAMEINMODEL:         // モデル上名称
                    return commonDefinition.NameOnModel;
                case K_DISPLAYNAMETYPE_NAME:                // 非表示ラベル
                    return commonDefinition.Name;
                case K_DISPLAYNAMETYPE_LABEL:               // 表示ラベル
                    return commonDefinition.Label;
            }
            return string.Empty;
        }

        /// <summary>
        /// ツリーノードの表示状態を再構築
        /// </summary>
        protected void UpdateTreeNodeVisible()
        {
            // When UpdateTreeView found no matching subsystem there is nothing to toggle, and the
            // redraw suppression is skipped as well.
            if (this._PrmOnlyVisibleList.Count < 1) {
                return;
            }

            // The finally block pairs EndUpdate with BeginUpdate, including on the early return
            // for a missing root. Any exception is discarded, and the tree keeps whatever state it
            // had reached.
            try {
                // TreebView再描画を抑止
                this.treeView1.BeginUpdate();

                // ルートノード
                if (this.RootNode == null) {
                    return;
                }

                // On the signal tab the recorded nodes are removed. ContainsKey makes repeat calls
                // harmless, for example when the user switches tabs several times.
                if (this.IsSelectedSignalTabPage) {
                    foreach (SubsystemDefinitonNodeIndexPair pair in this._PrmOnlyVisibleList.Reverse<SubsystemDefinitonNodeIndexPair>()) { // Setupの非表示ラベルをview上から消すため逆順にする
                        TreeNode parentNode = this.GetParentNode(pair.SubD);
                        if (parentNode != null) {
                            string nodeKey = pair.SubD.IDInSource;
                            // 表示されている状態の場合、ノードを削除する
                            if (parentNode.Nodes.ContainsKey(nodeKey)) {
                                parentNode.Nodes.RemoveByKey(nodeKey);
                            }
                        }
                    }
                } else {
                    // On the parameter tab, missing nodes are reinserted at their recorded
                    // positions in forward order. Example: after B (position 1) and D (position 3)
                    // were removed, A and C remain. Inserting B at 1 gives A, B, C, and then D at
                    // 3 gives A, B, C, D, the original order.
                    foreach (SubsystemDefinitonNodeIndexPair pair in this._PrmOnlyVisibleList) {
                        TreeNode parentNode = this.GetParentNode(pair.SubD);
                        if (parentNode != null) {
                            string nodeKey = pair.SubD.IDInSource;
                            // 表示されていない状態の場合、ノードを追加する
                            // ノードは初期タオーダー順で追加する
                            if (!parentNode.Nodes.ContainsKey(nodeKey)) {
                                string nodeText = this.GetDisplayName(pair.SubD, this._DisplayNameType);
                                // Uses the display name type now in effect, so a reinserted node
                                // shows the same kind of name as the rest of the tree.
                                parentNode.Nodes.Insert(pair.NodeIndex, nodeKey, nodeText);
                            }
                        }
                    }
                }
            } catch (Exception) {
                // 握りつぶし
            } finally {
                // TreebView再描画再開
                this.treeView1.EndUpdate();
            }
        }

        /// <summary>
        /// 指定インデックスから取得できるキー値を作成する
        /// </summary>
        /// <param name="modelIndex">モデル情報のインデックス</param>
        /// <returns>
        /// ノードのキー
        /// </returns>
        protected string CreateNodeKey(int modelIndex)
        {
            // Example: 3 gives "m3.System". The count pane and ValidateCounting parse the number
            // back with ^m([0-9]+)\., so this format and those patterns must change together.
            return string.Format(@"m{0}.{1}", modelIndex, K_MODELKEY);
        }

        /// <summary>
        /// 指定された要素（サブシステム）定義情報から親ノードを取得する
        /// </summary>
        /// <param name="subsystemDefinition">要素（サブシステム）定義情報</param>
        /// <returns>
        /// 親ノード
        /// </returns>
        protected TreeNode GetParentNode(SubsystemDefinition subsystemDefinition)
        {
            // サブシステム（モデル）が格納する信号・パラメータとも親IDが設定されていないことがある。
            // （現行こその辺の保証がなされない。特にサブシステムの場合は不整合率が高い）
            // パラメータ定義情報は常にサブシステムの定義部に格納される。
            // 親IDが空の場合はサブシステム定義部なので親モデルに出すように変更する。
            string key = subsystemDefinition.ParentIDInSource;
            // A subsystem with no parent ID is placed under its model node, whose key is rebuilt
            // from ModelIndex.
            if (string.IsNullOrEmpty(key)) {
                key = this.CreateNodeKey(subsystemDefinition.ModelIndex);
            }
            // Find searches recursively below the root, not the root itself. When nothing matches
            // it returns an empty array and indexing throws IndexOutOfRangeException, so callers
            // depend on the parent node already existing.
            return this.RootNode.Nodes.Find(key, true)[0];
        }

        /// <summary>
        /// リストビュー再構築
        /// </summary>
        protected void UpdateListView()
        {
            // backup stays null when the wait cursor is already showing, so an outer caller that
            // set it keeps control of restoring it.
            Cursor backup = null;
            this.SetWaitCursor(out backup);

            try {
                // Only the active tab's list is rebuilt. The other list is refreshed when its tab
                // is chosen, through tabControl1_SelectedIndexChanged.
                if (this.IsSelectedSignalTabPage) {
                    List<CommonDefinition> list = this.GetList(this.SigDM.Values);
                    this.UpdateListView(this.listViewSig, list);
                } else {
                    List<CommonDefinition> list = this.GetList(this.PrmDM.Values);
                    this.UpdateListView(this.listViewPrm, list);
                }
            }
            catch (Exception) {
                // 握りつぶし
            } finally {
                this.SetCursor(backup);
            }
        }

        /// <summary>
        /// 選択中のノードで指定されたリストを取得する
        /// </summary>
        /// <param name="definitions">共通定義情報</param>
        /// <returns>
        /// 選択中のノードで指定されたリスト
        /// </returns>
        private List<CommonDefinition> GetList(IEnumerable<Definition> definitions)
        {
            // Keeps definitions whose SubsystemIDInSource equals the selected node key, using
            // ordinal string equality; with an empty key, only records whose SubsystemIDInSource
            // is also empty match. The foreach casts every element to CommonDefinition, so any
            // other type throws InvalidCastException, which UpdateListView catches.
            List<CommonDefinition> list = new List<CommonDefinition>();

            foreach (CommonDefinition definition in definitions) {
                if (definition.SubsystemIDInSource == this._TreeViewSelectedNodeKey) {
                    list.Add(definition);
                }
            }

            return list;
        }

        /// <summary>
        /// リストビュー再構築
        /// </summary>
        /// <param name="listView">リストビュー</param>
        /// <param name="list">共通定義情報</param>
        protected void UpdateListView(ListView listView, List<CommonDefinition> list)
        {
            // Redraw is suppressed while the items are rebuilt. EndUpdate comes before the
            // selection is restored, so the selection events fire on a complete list.
            listView.BeginUpdate();

            ListView.ListViewItemCollection items = listView.Items;
            // ListView.Clear removes the columns as well as the items, so the single column is
            // created again. A width of -1 sizes it to the widest item text.
            listView.Clear();                                           // マスタのColumnHeaderによってstringの切れ幅変わるし

            // リスト欄の構築
            ColumnHeader columnHeader = new ColumnHeader();
            columnHeader.Name = @"List";
            columnHeader.Text = @"List";
            columnHeader.Width = -1;
            listView.Columns.Add(columnHeader);

            // 更新前に選択されていたレコードを記録しておく
            List<string> keys = this.GetSelectedItemKeys(list);
            // The keys above were taken from the definitions still held in _SelectedSigDs or
            // _SelectedPrmDs. After a tree node change those lists have been cleared, so nothing
            // is carried over.
            List<ListViewItem> selectedItems = new List<ListViewItem>();

            // 指定されたリストのレコード（定義情報）に紐づくリストアイテムを作る
            foreach (CommonDefinition definition in list) {
                // 配列の場合、先頭要素（ArrayIndex 1）より後は表示しない
                if (!definition.IsArray || definition.ArrayIndex <= 1) {
                    // 表示名
                    string text = this.GetDisplayName(definition, this._DisplayNameType);

                    // 各要素（定義情報に紐づく情報）
                    ListViewItem item = items.Add(definition.IDInSource, text, string.Empty);
                    // The filter above lists every non-array record, and each array only through
                    // its element with ArrayIndex 1 or less; for example, an array with elements 1
                    // to 4 shows element 1 alone. The item key is IDInSource, which the handlers
                    // use to look the definition up again. Checked mirrors Enabled, and the
                    // ItemCheck handlers return early when the state already equals Enabled, so
                    // counts stay unchanged.
                    item.Checked = definition.Enabled;

                    // 選択記録候補
                    if (keys.Contains(definition.IDInSource)) {
                        selectedItems.Add(item);
                    }
                }
            }

            // EndUpdate runs before the selection is restored, so the selection events below fire
            // on the finished list.
            listView.EndUpdate();

            // レコード切り替え時の選択レコードの引継ぎ
            if (selectedItems.Count > 0) {
                // Each Selected assignment raises ItemSelectionChanged, which clears and refills
                // the grid from all currently selected items. The focus ends on the last restored
                // item.
                foreach (ListViewItem item in selectedItems) {
                    item.Selected = true;
                    listView.FocusedItem = item;
                }

                // 後始末
                selectedItems.Clear();
            } else if (items.Count > 0) {
                // 引き継ぐ選択レコードがない場合
                items[0].Selected = true;   // 先頭は選択済み状態にする
                // With no selection to carry over, the first record is selected, which fills the
                // grid through ItemSelectionChanged.
                listView.FocusedItem = items[0];
            }

            // 後始末
            keys.Clear();
        }

        /// <summary>
        /// 更新前に選択されていたレコードを取得する
        /// </summary>
        /// <param name="list">共通定義情報</param>
        /// <returns>
        /// 更新前に選択されていたレコードのキーリスト（IDInSource）
        /// </returns>
        protected List<string> GetSelectedItemKeys(List<CommonDefinition> list)
        {
            // Turns the previously selected definitions that are still in the list into their
            // IDInSource keys, which is how list items are matched.
            List<string> keys = new List<string>();

            // 指定されたリストのレコード（定義情報）に紐づくもののうち、選択状態のもの
            foreach(CommonDefinition commonDefinition in this.GetSelectedDefinitions(list)) {
                keys.Add(commonDefinition.IDInSource);
            }

            return keys;
        }

        /// <summary>
        /// 更新前に選択されていたレコードを取得する
        /// </summary>
        /// <param name="list">共通定義情報</param>
        /// <returns>
        /// 更新前に選択されていたレコード [IDInSource]配列
        /// </returns>
        protected List<CommonDefinition> GetSelectedDefinitions(List<CommonDefinition> list)
        {
            // Signals are checked first and returned alone if any match. Parameters are checked
            // only when no selected signal is in the list. list.Contains compares with the
            // definitions' Equals.
            List<CommonDefinition> selected = new List<CommonDefinition>();

            // 信号定義情報
            foreach (SignalDefinition definition in this._SelectedSigDs) {
                if (list.Contains(definition)) {
                    selected.Add(definition);
                }
            }

            if (selected.Count > 0) {
                return selected;
            }

            // パラメータ定義情報
            foreach (ParameterDefinition definition in this._SelectedPrmDs) {
                if (list.Contains(definition)) {
                    selected.Add(definition);
                }
            }

            return selected;
        }

        /// <summary>
        /// 各項目数ビュー再構築
        /// </summary>
        protected void UpdateCountingView()
        {
            // SuspendLayout and the ResumeLayout in the finally block bracket the whole redraw,
            // including the early return when nothing is selected and any discarded exception.
            try {
                this.richTextBoxItemCount.SuspendLayout();
                this.richTextBoxItemCount.Clear();

                // Widths are measured in Shift-JIS bytes, so a full-width character counts as two
                // and a half-width one as one. The three labels are padded to the longest.
                int nameFigure = this.GetItemNameLength();
                string monitorDataText = this.GetItemName(Resources.DefinitionEditing_NumOfMonitorDataText, nameFigure);
                string monitorData2DText = this.GetItemName(Resources.DefinitionEditing_NumOf2DMonitorDataText, nameFigure);
                string paramText = this.GetItemName(Resources.DefinitionEditing_NumOfModelParameterText, nameFigure);

                #region 選択中ノードの数値を表示する
                // A model key "m3.System" and a subsystem ID starting with "m3." both give model
                // 3. The root "m0.System", or a key without that prefix, gives 0, which lists
                // every model.
                int modelIndex = 0;
                if (!string.IsNullOrEmpty(this._TreeViewSelectedNodeKey)) {
                    Match match = Regex.Match(this._TreeViewSelectedNodeKey, @"^m([0-9]+)\.");
                    if (match.Success) {
                        modelIndex = Convert.ToInt32(match.Groups[1].Value);
                    }
                } else {
                    // With no tree selection the pane is left cleared.
                    return;
                }

                int usedCntFig = 0;     // monitorDataUsedCount監視対象モニタで利用した数の桁数
                int totalCntFig = 0;    // monitorDataTotalCountモデル全体での監視対象モニタで利用した数の桁数
                int upperCntFig = 0;    // monitorDataUpperCountモデル全体での監視対象モニタで利用した数の上限値の桁数

                // Despite their names, these three hold the largest counts, not digit counts;
                // GetCountFigure turns them into widths below.
                usedCntFig = 0;
                totalCntFig = 0;
                upperCntFig = 0;
                // A single model uses its own largest counts. The root uses the largest across all
                // models, so every block in its list lines up.
                if (modelIndex > 0) {
                    Counting counting = this._CountingDictionary[modelIndex];
                    usedCntFig = counting.MaxUsedCount;
                    totalCntFig = counting.MaxTotalCount;
                    upperCntFig = counting.MaxUpperLimitCount;
                } else {
                    usedCntFig = this._CountingDictionary.GetMaxUsedCount();
                    totalCntFig = this._CountingDictionary.GetMaxTotalCount();
                    upperCntFig = this._CountingDictionary.GetMaxUpperLimitCount();
                }

                // Example: a largest used count of 123, total of 40 and limit of 8 give widths 3,
                // 2 and 1, and the limit width is then raised to 4.
                int usedMonitorDataCountFig = this.GetCountFigure(usedCntFig);      // 整数値部分の桁数を取得
                int totalMonitorDataCountFig = this.GetCountFigure(totalCntFig);    // 整数値部分の桁数を取得
                int upperMonitorDataCountFig = this.GetCountFigure(upperCntFig);    // 整数値部分の桁数を取得
                if (upperMonitorDataCountFig < K_UNSETDEFAULTFIGURE) {              // 未入力状態をデフォルトの桁数で表示できるか確認
                    upperMonitorDataCountFig = K_UNSETDEFAULTFIGURE;
                }

                // Example: a limit width of 5 gives "-----", so an unset limit takes the same
                // space as a five-digit one.
                this._UnsetStr = new string(K_UNSETCHAR, upperMonitorDataCountFig);    // 桁数に合わせて作り直す
                // Doubled braces are literal braces, so widths 3, 2 and 4 give "{0,3}", "/{0,2}"
                // and " [{0,4}]". Used 12, total 40 and limit 100 then print as " 12/40 [ 100]".
                string usedCountFormat = string.Format("{{0,{0}}}", usedMonitorDataCountFig);
                string totalCountFormat = string.Format("/{{0,{0}}}", totalMonitorDataCountFig);
                string upperCountFormat = string.Format(" [{{0,{0}}}]", upperMonitorDataCountFig);

                // The model's name heads its block, followed by the monitor, 2D monitor and
                // parameter lines.
                if (modelIndex > 0) {
                    Counting counting = this._CountingDictionary[modelIndex];
                    this.richTextBoxItemCount.AppendText(counting.Name + "\r\n");
                    this.RtxAppendTextLine(monitorDataText, counting.HasModel, counting.UsedMonitorDataCount, usedCountFormat, counting.TotalMonitorDataCount, totalCountFormat, counting.UpperLimitMonitorDataCount, upperCountFormat);
                    this.RtxAppendTextLine(monitorData2DText, counting.HasModel, counting.Used2DMonitorDataCount, usedCountFormat, counting.Total2DMonitorDataCount, totalCountFormat, counting.UpperLimit2DMonitorDataCount, upperCountFormat);
                    // The parameter line passes -1 and a null format, so it has no limit column
                    // and is never shown in red.
                    this.RtxAppendTextLine(paramText, counting.HasModel, counting.UsedModelParameterCount, usedCountFormat, counting.TotalModelParameterCount, totalCountFormat, -1, null);
                } else {
                    // モデル一覧（ボード一覧）
                    foreach (Counting counting in this._CountingDictionary.Values) {
                        this.richTextBoxItemCount.AppendText(counting.Name + "\r\n");
                        this.RtxAppendTextLine(monitorDataText, counting.HasModel, counting.UsedMonitorDataCount, usedCountFormat, counting.TotalMonitorDataCount, totalCountFormat, counting.UpperLimitMonitorDataCount, upperCountFormat);
                        this.RtxAppendTextLine(monitorData2DText, counting.HasModel, counting.Used2DMonitorDataCount, usedCountFormat, counting.Total2DMonitorDataCount, totalCountFormat, counting.UpperLimit2DMonitorDataCount, upperCountFormat);
                        this.RtxAppendTextLine(paramText, counting.HasModel, counting.UsedModelParameterCount, usedCountFormat, counting.TotalModelParameterCount, totalCountFormat, -1, null);
                    }
                }
                // Moves the caret back to the start of the text.
                this.richTextBoxItemCount.Select(0, 0);
                #endregion
            }
            catch (Exception) {
                // 握りつぶす
            }

            finally {
                this.richTextBoxItemCount.ResumeLayout();
            }
        }

        /// <summary>
        /// 項目名の幅を取得する
        /// </summary>
        /// <returns>
        /// 項目名の最大バイト数
        /// </returns>
        protected int GetItemNameLength()
        {
            // Returns the largest Shift-JIS byte count among the three label resources.
            // GetItemName pads each label to this length.
            Encoding encoding = Encoding.GetEncoding("Shift-JIS");

            int stringFigure = 0;
            int getStringFigure = 0;
            getStringFigure = encoding.GetByteCount(Resources.DefinitionEditing_NumOfMonitorDataText);
            if (getStringFigure > stringFigure) {
                stringFigure = getStringFigure;
            }
            getStringFigure = encoding.GetByteCount(Resources.DefinitionEditing_NumOf2DMonitorDataText);
            if (getStringFigure > stringFigure) {
                stringFigure = getStringFigure;
            }
            getStringFigure = encoding.GetByteCount(Resources.DefinitionEditing_NumOfModelParameterText);
            if (getStringFigure > stringFigure) {
                stringFigure = getStringFigure;
            }

            return stringFigure;
        }

        /// <summary>
        /// 指定長に項目名の幅を合わせる
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="length">長さ</param>
        /// <returns>
        /// 指定長にSpaceで埋めた項目名
        /// </returns>
        protected string GetItemName(string itemName, int length)
        {
            // 長さが足りない場合、後ろを埋める
            string ret = itemName;
            Encoding encoding = Encoding.GetEncoding("Shift-JIS");
            // Example: a length of 12 and a label of four full-width characters (8 bytes) give
            // fillSize 4, so four spaces are added. A label already at or over the length is
            // returned unchanged. A space is one byte, so padding by characters matches the byte
            // shortfall.
            int fillSize = length - encoding.GetByteCount(itemName);
            if (fillSize > 0) {
                ret = itemName.PadRight(itemName.Length + fillSize);
            }
            return ret;
        }

        /// <summary>
        /// 桁数がバラバラななので、パディングを調整してからRtxに一行追加する
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="hasModel">モデルありなしの判定</param>
        /// <param name="usedCount">利用している数</param>
        /// <param name="usedCountFormat">利用している数のデータ部フォーマット</param>
        /// <param name="totalCount">モデル内全体の項目数</param>
        /// <param name="totalCountFormat">モデル内全体の項目数のデータ部フォーマット</param>
        /// <param name="upperLimitCount">制限上限数</param>
        /// <param name="upperLimitCountFormat">制限上限数のデータ部フォーマット</param>
        protected void RtxAppendTextLine(string itemName, bool hasModel, int usedCount, string usedCountFormat, int totalCount, string totalCountFormat, int upperLimitCount, string upperLimitCountFormat)
        {
            // Each line starts with two spaces, then the padded label and " : ".
            this.richTextBoxItemCount.AppendText(string.Format("  {0} : ", itemName));

            // ボードが持つモデル情報がある場合
            if (hasModel) {
                // 上限を超えている場合は赤文字で表示する
                if (upperLimitCount > 0 && usedCount > upperLimitCount) {
                    // The used count is red only when a limit is set and exceeded: used 130 with
                    // limit 128 is red, used 128 is not, and a limit of 0 never turns red.
                    // SelectionColor applies to the text appended next, and the finally block
                    // restores the previous color so the rest of the line is drawn normally.
                    Color oldColor = this.richTextBoxItemCount.SelectionColor;
                    try {
                        this.richTextBoxItemCount.SelectionColor = Color.Red;
                        this.richTextBoxItemCount.AppendText(string.Format(usedCountFormat, usedCount));
                    } finally {
                        this.richTextBoxItemCount.SelectionColor = oldColor;
                    }
                } else {
                    this.richTextBoxItemCount.AppendText(string.Format(usedCountFormat, usedCount));
                }

                // 全体の項目数
                this.richTextBoxItemCount.AppendText(string.Format(totalCountFormat, totalCount));

                // 制限上限値
                if (!string.IsNullOrEmpty(upperLimitCountFormat)) {
                    // A null or empty format, as on the parameter line, omits the limit column. A
                    // limit of zero or less prints _UnsetStr in its place at the same width.
                    if (upperLimitCount > 0) {
                        this.richTextBoxItemCount.AppendText(string.Format(upperLimitCountFormat, upperLimitCount));
                    } else {
                        this.richTextBoxItemCount.AppendText(string.Format(upperLimitCountFormat, this._UnsetStr));
                    }
                }
                this.richTextBoxItemCount.AppendText("\r\n");
            } else {
                // A model without model data shows "(None)" in place of all three numbers.
                this.richTextBoxItemCount.AppendText(@"(None)" + "\r\n");
            }
        }

        /// <summary>
        /// 数値がバラバラなので、桁数調整を行う
        /// </summary>
        /// <param name="count">数</param>
        /// <returns>
        /// 作成した桁数
        /// </returns>
        protected int GetCountFigure(int count)
        {
            int ret = 0;
            // The digit count of a positive number is floor(log10(count)) + 1: 9 gives 1, 10 gives
            // 2 and 999 gives 3. Zero or a negative number gives 0, and a width of 0 in "{0,0}"
            // means no padding.
            if (count > 0) {
                ret = Convert.ToInt32(Math.Floor(Math.Log10(Math.Abs(count)))) + 1;
            }
            return ret;
        }

        /// <summary>
        /// プロパティ編集用コントロールのオブジェクトを解除する
        /// </summary>
        protected void ClearSelectedObjects()
        {
            // Clears both grids and both selection lists, so the next list rebuild has nothing to
            // carry over and selects its first item.
            this.ClearSelectedSignalDefinitions();
            this.ClearSelectedParameterDefinitions();
        }

        /// <summary>
        /// プロパティ編集用コントロールのオブジェクトを解除する（信号定義）
        /// </summary>
        protected void ClearSelectedSignalDefinitions()
        {
            // Resets both SelectedObject and SelectedObjects, then the list that
            // GetSelectedDefinitions reads.
            this.propertyGridSig.SelectedObject = null;
            this.propertyGridSig.SelectedObjects = null;
            this._SelectedSigDs.Clear();
        }

        /// <summary>
        /// プロパティ編集用コントロールのオブジェクトを解除する（パラメータ定義）
        /// </summary>
        protected void ClearSelectedParameterDefinitions()
        {
            // Parameter counterpart, run when the parameter list selection changes or the tree
            // selection moves.
            this.propertyGridPrm.SelectedObject = null;
            this.propertyGridPrm.SelectedObjects = null;
            this._SelectedPrmDs.Clear();
        }

        /// <summary>
        /// プロパティ編集用コントロールのオブジェクトをコピーしてから解除／再設定する
        /// </summary>
        /// <param name="propertyGrid">プロパティグリッド</param>
        protected void RefreshSelectedObjects(PropertyGrid propertyGrid)
        {
            // Nothing to refresh when the grid shows no objects.
            if (propertyGrid.SelectedObjects == null) {
                return;
            }

            // Giving the grid the same objects again after clearing it makes it re-read their
            // property values, for example Enabled after a list check box changed it.
            object[] objects = propertyGrid.SelectedObjects;
            propertyGrid.SelectedObjects = null;        // 解除
            propertyGrid.SelectedObject = null;         // 単一選択も解除
            propertyGrid.SelectedObjects = objects;     // 再設定
        }

        /// <summary>
        /// 変更対象プロパティの値変化に基づく変更への対応
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="selectedObjects">選択されているオブジェクト</param>
        protected void UpdateViewByChangedProperty(string propertyName, object[] selectedObjects)
        {
            // backup stays null unless a case sets the wait cursor, and the finally block restores
            // the cursor only in that case.
            Cursor backup = null;
            try {
                switch (propertyName) {
                    case K_PROPERTYNAME_NAME:                  // 非表示ラベル
                    case K_PROPERTYNAME_LABEL:                 // 表示ラベル
                        // Renames the focused list item using the first selected object. With
                        // several records selected, only that record's name is applied.
                        this.AdjustNamePropertyChanged((CommonDefinition)selectedObjects[0]);
                        break;

                    case K_PROPERTYNAME_ENABLED2D:             // 2Dモニタ有効
                        // Enabled2D is changed on every selected signal, so each one's count delta
                        // is applied before the pane is redrawn.
                        this.AdjustEnabled2DPropertyChanged(selectedObjects);
                        this.UpdateCountingView();
                        break;

                    // Only the first selected object is processed, and the active tab decides
                    // whether it is a signal or a parameter. The list is rebuilt afterwards
                    // because the array's element records change and arrays are listed only
                    // through their first element.
                    case K_PROPERTYNAME_ISARRAY:               // 配列フラグ
                        this.SetWaitCursor(out backup);
                        if (this.IsSelectedSignalTabPage) {
                            this.AdjustIsArrayPropertyChanged((SignalDefinition)selectedObjects[0]);
                        } else {
                            this.AdjustIsArrayPropertyChanged((ParameterDefinition)selectedObjects[0]);
                        }
                        this.UpdateListView();
                        this.UpdateCountingView();
                        break;

                    // Row size exists only on parameters. After the column count is recalculated,
                    // the list and count panes are refreshed.
                    case K_PROPERTYNAME_ROWSIZE:                       // 配列行数
                        this.SetWaitCursor(out backup);
                        this.AdjustRowSizePropertyChanged((ParameterDefinition)selectedObjects[0]);
                        this.UpdateListView();
                        this.UpdateCountingView();
                        break;

                    // These properties need no view or count update. Any name not listed falls
                    // through the switch in the same way.
                    case K_PROPERTYNAME_UNIT:                          // 単位
                    case K_PROPERTYNAME_DATATYPE:                      // データ型
                    case K_PROPERTYNAME_SELECTSTRING:                  // 数値表示形式
                    case K_PROPERTYNAME_NUMDIGITS:                     // 小数点以下桁数
                    case K_PROPERTYNAME_UPPERLIMIT:                    // 上限値
                    case K_PROPERTYNAME_LOWERLIMIT:                    // 下限値
                    case K_PROPERTYNAME_STEP:                          // 増減分
                    case K_PROPERTYNAME_PERSIST:                       // 継続設定可否
                    case K_PROPERTYNAME_SETUPTYPE:                     // 保存設定種別
                    case K_PROPERTYNAME_DEFAULTVALUE:                  // 工場出荷値
                        break;
                }
            } catch (Exception) {
                // 握りつぶし
            } finally {
                if (backup != null) {
                    this.SetCursor(backup);
                }
            }
        }

        /// <summary>
        /// 変更対象プロパティの名称ラベル変化に基づくリストビュー再構築
        /// </summary>
        /// <param name="commonDefinition">共通定義情報</param>
        protected void AdjustNamePropertyChanged(CommonDefinition commonDefinition)
        {
            // The focused item is removed and inserted again at the same position with its new
            // text, then given the focus back.
            try {
                ListView listView = this.CurrentListView;

                ListViewItem item = listView.FocusedItem;
                int focusedIndex = listView.Items.IndexOf(item);

                listView.BeginUpdate();
                listView.Items.Remove(item);
                item.Text = this.GetDisplayName(commonDefinition, this._DisplayNameType);
                listView.Items.Insert(focusedIndex, item);
                listView.FocusedItem = item;
                listView.EndUpdate();
            } catch (Exception) {
                // 握りつぶし
            }
        }

        /// <summary>
        /// 変更対象プロパティの2Dモニタ有効変化に基づく各種数一覧再集計
        /// </summary>
        /// <param name="selectedObjects">選択されているオブジェクト</param>
        protected void AdjustEnabled2DPropertyChanged(object[] selectedObjects)
        {
            try {
                // The grid has already stored the new Enabled2D, so each signal's value is flipped
                // back to take the old costs, then restored. The difference between new and old
                // cost is added to its model's counts; for example, an old 2D cost of 0 and a new
                // one of 1 add 1 to Used2DMonitorDataCount. Every selected object is cast to
                // SignalDefinition.
                foreach (SignalDefinition def in selectedObjects) {
                    // 変更後の値を保持する
                    bool backup = def.Enabled2D;

                    // 変更前の値に一時的に戻す
                    def.Enabled2D = !backup;

                    // 変更前のコストを計算する
                    int usedOverheadCost = 0;
                    if (CountingDictionary.IsUsedAsMonitorData(def)) {
                        usedOverheadCost = CountingDictionary.GetUsedMonitorDataCost(def);
                    }

                    int usedOverheadCost2D = 0;
                    if (CountingDictionary.IsUsedAs2DMonitorData(def)) {
                        usedOverheadCost2D = CountingDictionary.GetUsed2DMonitorDataCost(def);
                    }

                    // 変更後の値に戻す
                    def.Enabled2D = backup;

                    // 変更対象の更新
                    if (this._CountingDictionary.ContainsKey(def.ModelIndex)) {
                        Counting baseCounting = this._CountingDictionary[def.ModelIndex];

                        int cost = 0;
                        if (CountingDictionary.IsUsedAsMonitorData(def)) {
                            cost = CountingDictionary.GetUsedMonitorDataCost(def);
                        }
                        baseCounting.UsedMonitorDataCount += cost - usedOverheadCost;

                        int cost2D = 0;
                        if (CountingDictionary.IsUsedAs2DMonitorData(def)) {
                            cost2D = CountingDictionary.GetUsed2DMonitorDataCost(def);
                        }
                        baseCounting.Used2DMonitorDataCount += cost2D - usedOverheadCost2D;
                    }
                }
            } catch (Exception) {
                // 握りつぶす
            }
        }

        /// <summary>
        /// 信号定義情報の変更対象プロパティの配列フラグ変化に基づく信号定義情報の管理エンティティ一覧再集計
        /// （スケーリング定義情報・固定小数定義情報については一覧再集計未考慮）
        /// </summary>
        /// <param name="signalDefinition">信号定義情報</param>
        protected void AdjustIsArrayPropertyChanged(SignalDefinition signalDefinition)
        {
            // The grid has already written the new IsArray. GetArrayElements returns the array's
            // element records keyed by index, and isReleasing is true when there is exactly one.
            // The edited record is flipped back to take the old costs, the base (element 1, which
            // must be present) gets the new value, SigDM.AdjustIsArrayPropertyChanged reworks the
            // elements, and new minus old cost is added to the model's counts.
            try {
                // 配列の全要素を取得する
                SortedDictionary<int, SignalDefinition> definitions = this.SigDM.GetArrayElements(signalDefinition);

                // 対象値（true:解除／false:設定）
                bool isReleasing = (definitions.Count == 1);

                // index:1を配列処理の基準値に使う
                SignalDefinition baseDefinition = definitions[1];
                // ArraySize is read from the base before the manager reworks the elements.
                int totalArraySize = baseDefinition.ArraySize;

                // 同一設定の場合、何もしない
                if (signalDefinition.IsArray == isReleasing) {
                    // Example: one element record with a new IsArray of true means nothing
                    // changed, so the counts stay as they are.
                    return;
                }

                // 計算用変数
                int usedOverheadCost = 0;
                // These hold the old monitor cost, the old 2D monitor cost and the old number of
                // entries.
                int usedOverheadCost2D = 0;
                int totalOverheadCost = 0;

                // 反映対象
                bool backup = signalDefinition.IsArray;

                // 値の更新
                signalDefinition.IsArray = isReleasing;

                // 変更前のコストの計算
                if (isReleasing) {
                    // With a single record, the old costs are those of the base alone, and it
                    // counted as one entry.
                    if (CountingDictionary.IsUsedAsMonitorData(baseDefinition)) {
                        usedOverheadCost = CountingDictionary.GetUsedMonitorDataCost(baseDefinition);
                    }
                    if (CountingDictionary.IsUsedAs2DMonitorData(baseDefinition)) {
                        usedOverheadCost2D = CountingDictionary.GetUsed2DMonitorDataCost(baseDefinition);
                    }
                    totalOverheadCost = 1;
                } else {
                    // 配列の各要素に対する処理は複数回実行になる
                    // オーバーヘッドの計算
                    foreach (SignalDefinition definition in definitions.Values) {
                        // With several records, the old costs are summed over every element and
                        // the entry count was ArraySize. For example, four elements costing 1 each
                        // give 4.
                        if (CountingDictionary.IsUsedAsMonitorData(definition)) {
                            usedOverheadCost += CountingDictionary.GetUsedMonitorDataCost(definition);
                        }
                        if (CountingDictionary.IsUsedAs2DMonitorData(definition)) {
                            usedOverheadCost2D += CountingDictionary.GetUsed2DMonitorDataCost(definition);
                        }
                    }
                    totalOverheadCost = totalArraySize;
                }

                // 基準値に反映方法を設定し、反映する
                baseDefinition.IsArray = backup;
                // The base receives the new IsArray value before the manager call.
                this.SigDM.AdjustIsArrayPropertyChanged(baseDefinition);

                // カウンティングの反映
                if (this._CountingDictionary.ContainsKey(signalDefinition.ModelIndex)) {
                    Counting baseCounting = this._CountingDictionary[signalDefinition.ModelIndex];

                    int cost = 0;
                    int cost2D = 0;
                    int totalCost = 0;

                    // 全体コストの計算
                    if (signalDefinition.IsArray) {
                        // After the change, a record still marked as an array costs the same as
                        // the base alone and counts as one entry.
                        if (CountingDictionary.IsUsedAsMonitorData(baseDefinition)) {
                            cost = CountingDictionary.GetUsedMonitorDataCost(baseDefinition);
                        }

                        if (CountingDictionary.IsUsedAs2DMonitorData(baseDefinition)) {
                            cost2D = CountingDictionary.GetUsed2DMonitorDataCost(baseDefinition);
                        }

                        totalCost = 1;
                    } else {
                        // When fewer records were fetched than ArraySize, the cost is ArraySize
                        // for each kind of use the base has; otherwise it is the sum over the
                        // fetched elements. Example: one record with ArraySize 4 that is used as
                        // monitor data gives cost 4.
                        if (definitions.Count != totalArraySize) {
                            // 配列の縮退時
                            if (CountingDictionary.IsUsedAsMonitorData(baseDefinition)) {
                                cost = totalArraySize;
                            }

                            if (CountingDictionary.IsUsedAs2DMonitorData(baseDefinition)) {
                                cost2D = totalArraySize;
                            }
                        } else {
                            // 縮退ではない
                            foreach (SignalDefinition definition in definitions.Values) {
                                if (CountingDictionary.IsUsedAsMonitorData(definition)) {
                                    cost += CountingDictionary.GetUsedMonitorDataCost(definition);
                                }

                                if (CountingDictionary.IsUsedAs2DMonitorData(definition)) {
                                    cost2D += CountingDictionary.GetUsed2DMonitorDataCost(definition);
                                }
                            }
                        }

                        // The number of entries becomes ArraySize.
                        totalCost = totalArraySize;
                    }

                    // 変更対象の更新
                    baseCounting.UsedMonitorDataCount += cost - usedOverheadCost;
                    // Example: a base cost of 1 before and 4 after adds 3, and the reverse change
                    // subtracts 3. Total2DMonitorDataCount moves by totalCost minus
                    // totalOverheadCost, from 1 to ArraySize or back.
                    baseCounting.Used2DMonitorDataCount += cost2D - usedOverheadCost2D;
                    baseCounting.Total2DMonitorDataCount += totalCost - totalOverheadCost;
                }

                // 選択値の基準値を変更する
                if (!object.ReferenceEquals(this._SelectedSigDs[0], baseDefinition)) {
                    // The first selected entry is pointed at the base, so the list rebuild that
                    // follows reselects element 1, the element the list shows for an array.
                    this._SelectedSigDs[0] = baseDefinition;
                }

            } catch (Exception) {
                // 握りつぶし
            }
        }

        /// <summary>
        /// パラメータ定義情報の変更対象プロパティの配列フラグ変化に基づくパラメータ定義情報の管理エンティティ一覧再集計
        /// </summary>
        /// <param name="parameterDefinition">パラメータ定義情報</param>
        protected void AdjustIsArrayPropertyChanged(ParameterDefinition parameterDefinition)
        {
            // Same flow as the signal overload, but only the model-parameter cost is adjusted, and
            // no total count is updated.
            try {
                // 配列の全要素を取得する
                SortedDictionary<int, ParameterDefinition> definitions = this.PrmDM.GetArrayElements(parameterDefinition);

                // 対象値（true:解除／false:設定）
                bool isReleasing = (definitions.Count == 1);

                // index:1を配列処理の基準値に使う
                ParameterDefinition baseDefinition = definitions[1];
                int totalArraySize = baseDefinition.ArraySize;

                // 同一設定の場合、何もしない
                if (parameterDefinition.IsArray == isReleasing) {
                    return;
                }

                // 計算用変数
                int usedOverheadCost = 0;

                // 反映対象
                bool backup = parameterDefinition.IsArray;

                // 値の更新
                parameterDefinition.IsArray = isReleasing;

                // 変更前のコストの計算
                if (isReleasing) {
                    // With a single record, the old cost is that of the base alone.
                    if (CountingDictionary.IsUsedAsModelParameter(baseDefinition)) {
                        usedOverheadCost = CountingDictionary.GetUsedModelParameterCost(baseDefinition);
                    }
                } else {
                    // 配列の各要素に対する処理は複数回実行になる
                    // オーバーヘッドの計算
                    foreach (ParameterDefinition definition in definitions.Values) {
                        // With several records, the old cost is summed over every element.
                        if (CountingDictionary.IsUsedAsModelParameter(definition)) {
                            usedOverheadCost += CountingDictionary.GetUsedModelParameterCost(definition);
                        }
                    }
                }

                // 基準値に反映方法を設定し、反映する
                baseDefinition.IsArray = backup;
                // The base receives the new IsArray value before the manager reworks the elements.
                this.PrmDM.AdjustIsArrayPropertyChanged(baseDefinition);

                // カウンティングの反映
                if (this._CountingDictionary.ContainsKey(parameterDefinition.ModelIndex)) {
                    Counting baseCounting = this._CountingDictionary[parameterDefinition.ModelIndex];

                    int cost = 0;

                    // 全体コストの計算
                    if (parameterDefinition.IsArray) {
                        if (CountingDictionary.IsUsedAsModelParameter(baseDefinition)) {
                            cost = CountingDictionary.GetUsedModelParameterCost(baseDefinition);
                        }
                    } else {
                        // As for signals, fewer fetched records than ArraySize make the cost
                        // ArraySize when the base is used as a model parameter.
                        if (definitions.Count != totalArraySize) {
                            // 配列の縮退時
                            if (CountingDictionary.IsUsedAsModelParameter(baseDefinition)) {
                                cost = totalArraySize;
                            }
                        } else {
                            // 縮退ではない
                            foreach (ParameterDefinition definition in definitions.Values) {
                                if (CountingDictionary.IsUsedAsModelParameter(definition)) {
                                    cost += CountingDictionary.GetUsedModelParameterCost(definition);
                                }
                            }
                        }
                    }

                    // 変更対象の更新
                    baseCounting.UsedModelParameterCount += cost - usedOverheadCost;
                }

                // 選択値の基準値を変更する
                if (!object.ReferenceEquals(this._SelectedPrmDs[0], baseDefinition)) {
                    // Points the first selected entry at element 1 so the following list rebuild
                    // reselects it.
                    this._SelectedPrmDs[0] = baseDefinition;
                }
            } catch (Exception) {
                // 握りつぶし
            }
        }

        /// <summary>
        /// 変更対象プロパティの配列行数変化に基づく配列管理エンティティ、整合性集計調整
        /// </summary>
        /// <param name="parameterDefinition">パラメータ定義情報</param>
        protected void AdjustRowSizePropertyChanged(ParameterDefinition parameterDefinition)
        {
            try {
                // The array size comes from the caller's original definition, looked up by
                // IDInSource, not from the working copy. ColumnSize is ArraySize divided by
                // RowSize with integer division: 12 with 3 rows gives 4 columns, and 12 with 5
                // rows gives 2. A RowSize of 0 throws DivideByZeroException, which the catch
                // discards, leaving ColumnSize unchanged.
                int arraySize = this._TargetMD.PrmDM[parameterDefinition.IDInSource].ArraySize;
                int clumnSize = arraySize / parameterDefinition.RowSize;
                parameterDefinition.ColumnSize = clumnSize;

                // 配列データ要素整合化調整
                this.PrmDM.AdjustArrayPropertyChanged(parameterDefinition);
            } catch (Exception) {
                // 握りつぶし
            }
        }

        /// <summary>
        /// 各項目数整合性チェック確認
        /// </summary>
        /// <returns>
        /// true:上限以内／false:上限超過あり
        /// </returns>
        protected bool ValidateCounting()
        {
            // -1 means no model is over its limit, a model index means exactly one is, and 0 means
            // two or more, which selects the root. Only the monitor and 2D monitor limits are
            // checked, and a limit of zero or less counts as unset.
            int errorModelIndex = -1;

            foreach (Counting counting in this._CountingDictionary.Values) {
                if ((counting.UpperLimitMonitorDataCount > 0 && counting.UsedMonitorDataCount > counting.UpperLimitMonitorDataCount)
                ||  (counting.UpperLimit2DMonitorDataCount > 0 && counting.Used2DMonitorDataCount > counting.UpperLimit2DMonitorDataCount)) {
                    // 登録エラーがまだない場合
                    if (errorModelIndex == -1) {
                        // エラーが発生しているModelIndexを記録しておく
                        errorModelIndex = counting.ModelIndex;
                    } else {
                        // 複数のモデルでエラーが発生している場合はルートを対象とする
                        errorModelIndex = 0;
                    }
                }
            }

            // Example: models 2 and 5 over their limits give 0. While model 3 is shown, the tree
            // moves to the root; while the root is shown, it stays.
            if (errorModelIndex != -1) {
                // エラーダイアログの表示
                MessageBox.Show(Resources.DefinitionEditing_ExceedMaxNumErrorMsg, Configuration.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // 現在表示しているノードのindexを取得する
                int pathModelIndex = -1;
                // The current node's model index, parsed as in UpdateCountingView. It stays -1
                // with no selection, which also leads to the error node being selected.
                if (!String.IsNullOrEmpty(this._TreeViewSelectedNodeKey)) {
                    // 現在表示しているノードのmodelIndexを利用して各項目数を取得する
                    Match match = Regex.Match(this._TreeViewSelectedNodeKey, @"^m([0-9]+)\.");
                    if (match.Success) {
                        pathModelIndex = Convert.ToInt32(match.Groups[1].Value);
                    }
                }

                // 現在表示しているのがルートの場合、ツリービューを変更しない
                // 現在表示しているノードとエラーのモデルが違う場合はエラーのノードを選択しなおす
                if (pathModelIndex != 0 && pathModelIndex != errorModelIndex) {
                    // Nodes.Find from the top level includes the root, so index 0 finds it. The
                    // new selection raises AfterSelect, which rebuilds the list and count panes.
                    this.treeView1.SelectedNode = this.treeView1.Nodes.Find(this.CreateNodeKey(errorModelIndex), true)[0];
                }

                // 現在表示しているタブがシグナルタブでない場合、シグナルタブを選択状態にする
                if (this.tabControl1.SelectedTab != this.tabPageSig) {
                    // Changing the tab raises SelectedIndexChanged, which hides the parameter-only
                    // nodes and rebuilds the signal list.
                    this.tabControl1.SelectedTab = this.tabPageSig;
                }

                // Moves the focus to the count pane, where an exceeded count is shown in red.
                this.richTextBoxItemCount.Select();

                // Returning false keeps the dialog open, and buttonOK_Click returns before copying
                // anything.
                return false;
            }

            return true;
        }

        /// <summary>
        /// プロパティ編集用コントロールの値変更制御
        /// </summary>
        /// <param name="s">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        protected void HandlePropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Shared by both grids. The changed property's name picks the update in
            // UpdateViewByChangedProperty, and the changed item is then selected again so the grid
            // keeps its place after any refresh.
            try {
                // 制御対象のプロパティ名
                PropertyGrid pg = (PropertyGrid)s;
                // The property name that is compared against the K_PROPERTYNAME constants.
                string propertyName = e.ChangedItem.PropertyDescriptor.Name;

                // プロパティ値の変更に応じて、各種管理を更新する
                this.UpdateViewByChangedProperty(propertyName, pg.SelectedObjects);

                // 選択中プロパティを維持するために指定する
                pg.SelectedGridItem = e.ChangedItem;
            } catch (Exception) {
                // 握りつぶし
            }
        }

        /// <summary>
        /// コンポーネント調整
        /// </summary>
        protected void AdjustComponent()
        {
            // In VSATesting mode the count pane is collapsed and the lists show no check boxes, so
            // Enabled cannot be toggled from the lists.
            if (this._VSATestingMode) {
                // 各項目数表示欄を非表示にし、チェックボックスを使わない
                this.splitContainerTreeView.Panel2Collapsed = true;
                this.listViewSig.CheckBoxes = false;
                this.listViewPrm.CheckBoxes = false;
            }
        }

        /// <summary>
        /// WaitCursorへの切り替え
        /// </summary>
        /// <param name="backup">戻すべきCursor</param>
        protected void SetWaitCursor(out Cursor backup)
        {
            // backup is null when the wait cursor is already current, so nested callers do not
            // restore it too early. Example: UpdateViewByChangedProperty sets the wait cursor, the
            // inner UpdateListView gets null and leaves it, and the outer finally block restores
            // the original.
            backup = null;

            // Cursor状態制御
            if (Cursor.Current != Cursors.WaitCursor) {
                backup = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// SetCursor
        /// </summary>
        /// <param name="cursor">元に戻すカーソル</param>
        protected void SetCursor(Cursor cursor)
        {
            // A null cursor means the matching SetWaitCursor call changed nothing, so the current
            // cursor is left alone.
            if (cursor != null) {
                Cursor.Current = cursor;
            }
        }
        #endregion
        #region 【ハンドラ関数】
        /// <summary>
        /// ファイル情報一覧の選択コントロールのノード選択後処理
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Stores the new key and empties both grids and selection lists, so the rebuilt list
            // starts at its first item. It then redraws the list and count panes, and any
            // exception is discarded.
            try {
                // 選択されているノード
                TreeNode node = e.Node;

                // 選択されているノードの情報を記録しておく
                this._TreeViewSelectedNodeKey = node.Name;

                // 信号定義情報／パラメータ定義情報のGridViewを解除する
                this.ClearSelectedObjects();

                // リストビュー再構築
                this.UpdateListView();

                // 各項目数ビュー再構築
                this.UpdateCountingView();
            } catch (Exception) {
                // 握りつぶし
            }
        }

        /// <summary>
        /// ファイル情報一覧の選択コントロールのノードマウスダウン後処理（ノードの右クリック時対処に使用）
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
            // 右クリックの場合に選択ノードを指定する
            if (e.Button == MouseButtons.Right) {
                // A right click first makes the node under the pointer the selected one, which
                // raises AfterSelect just as a left click does.
                this.treeView1.SelectedNode = this.treeView1.GetNodeAt(e.X, e.Y);
            }
        }

        /// <summary>
        /// 信号定義情報の一覧選択コントロールのアイテム選択後処理
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void listViewSig_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the item's check state changes, so e.NewValue is the
            // requested state and def.Enabled still holds the old one. The item's Name is the
            // IDInSource used to look up SigDM.
            try {
                // リストアイテムから信号定義情報を取得する
                ListViewItem item = ((ListView)sender).Items[e.Index];
                SignalDefinition def = this.SigDM[item.Name];

                // 読み取り専用プロパティの場合（HW以外では、何もしない）
                if (def.IsEnabledReadOnly) {
                    // For a read-only record, NewValue is forced back to the current Enabled,
                    // which cancels the toggle.
                    e.NewValue = (def.Enabled) ? CheckState.Checked : CheckState.Unchecked;
                    return;
                }

                // チェック状態
                bool newValue = (e.NewValue == CheckState.Checked);

                // 変更されるかどうか
                if (def.Enabled == newValue) {
                    // The states are equal when UpdateListView mirrors Enabled into the item.
                    // Returning here keeps the counts unchanged.
                    return;
                }

                // 変更前のコストを計算する
                int usedOverheadCost = 0;

                // The old cost is taken while Enabled still has its old value, and the new cost
                // after the assignment. Example: enabling a signal whose monitor cost is 1 adds 1
                // to UsedMonitorDataCount, and disabling it subtracts 1.
                if (CountingDictionary.IsUsedAsMonitorData(def)) {
                    usedOverheadCost = CountingDictionary.GetUsedMonitorDataCost(def);
                }

                int usedOverheadCost2D = 0;

                if (CountingDictionary.IsUsedAs2DMonitorData(def)) {
                    usedOverheadCost2D = CountingDictionary.GetUsed2DMonitorDataCost(def);
                }

                // 信号定義情報の更新
                def.Enabled = newValue;

                // 変更対象の更新
                if (this._CountingDictionary.ContainsKey(def.ModelIndex)) {
                    Counting baseCounting = this._CountingDictionary[def.ModelIndex];

                    int cost = 0;
                    if (CountingDictionary.IsUsedAsMonitorData(def)) {
                        cost = CountingDictionary.GetUsedMonitorDataCost(def);
                    }
                    baseCounting.UsedMonitorDataCount += cost - usedOverheadCost;

                    int cost2D = 0;
                    if (CountingDictionary.IsUsedAs2DMonitorData(def)) {
                        cost2D = CountingDictionary.GetUsed2DMonitorDataCost(def);
                    }
                    baseCounting.Used2DMonitorDataCount += cost2D - usedOverheadCost2D;
                }

                // プロパティグリッドの表示を更新する
                this.RefreshSelectedObjects(this.propertyGridSig);

                // 各項目数ビュー再構築
                this.UpdateCountingView();
            } catch (Exception) {
                // 握りつぶし
            }
        }

        /// <summary>
        /// 信号定義情報の一覧選択コントロールのアイテム変更後処理
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void listViewSig_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // プロパティ編集用コントロールのオブジェクトを解除する
            this.ClearSelectedSignalDefinitions();

            // ItemSelectionChanged fires once for each item whose state changes. Each call
            // rebuilds the grid from all selected items, so the last call leaves the full set.
            if (this.listViewSig.SelectedItems.Count < 1) {
                return;
            }

            // リストアイテムから信号定義情報を取得し、プロパティ編集用コントロールに各オブジェクトをセットする
            List<SignalDefinition> defs = new List<SignalDefinition>();
            foreach (ListViewItem item in this.listViewSig.SelectedItems) {
                // Item names are IDInSource values, the key SigDM is indexed by.
                defs.Add(this.SigDM[item.Name]);
            }
            this.propertyGridSig.SelectedObjects = defs.ToArray();
            // Kept alongside the grid so that GetSelectedDefinitions can reselect these records
            // after a list rebuild.
            this._SelectedSigDs.AddRange(defs);
            defs.Clear();
        }

        /// <summary>
        /// 信号定義情報のプロパティグリッドの値変更後処理
        /// </summary>
        /// <param name="s">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void propertyGridSig_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Both grids share HandlePropertyValueChanged.
            this.HandlePropertyValueChanged(s, e);
        }

        /// <summary>
        /// パラメータ定義情報の一覧選択コントロールのアイテム選択後処理
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void listViewPrm_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Same flow as the signal handler, with only the model-parameter cost counted.
            try {
                // リストアイテムからパラメータ定義情報を取得する
                ListViewItem item = ((ListView)sender).Items[e.Index];
                ParameterDefinition def = this.PrmDM[item.Name];

                // 読み取り専用プロパティの場合（HW以外では、何もしない）
                if (def.IsEnabledReadOnly) {
                    e.NewValue = (def.Enabled) ? CheckState.Checked : CheckState.Unchecked;
                    return;
                }

                // チェック状態
                bool newValue = (e.NewValue == CheckState.Checked);

                // 変更されるかどうか
                if (def.Enabled == newValue) {
                    return;
                }

                // 変更前のコストを計算する
                int usedOverheadCost = 0;

                // Example: enabling a parameter whose model-parameter cost is 1 adds 1 to
                // UsedModelParameterCount.
                if (CountingDictionary.IsUsedAsModelParameter(def)) {
                    usedOverheadCost = CountingDictionary.GetUsedModelParameterCost(def);
                }

                // パラメータ定義情報の更新
                def.Enabled = newValue;

                // 変更対象の更新
                if (this._CountingDictionary.ContainsKey(def.ModelIndex)) {
                    Counting baseCounting = this._CountingDictionary[def.ModelIndex];

                    int cost = 0;
                    if (CountingDictionary.IsUsedAsModelParameter(def)) {
                        cost = CountingDictionary.GetUsedModelParameterCost(def);
                    }
                    baseCounting.UsedModelParameterCount += cost - usedOverheadCost;
                }

                // プロパティグリッドの表示を更新する
                this.RefreshSelectedObjects(this.propertyGridPrm);

                // 各項目数ビュー再構築
                this.UpdateCountingView();
            } catch (Exception) {
                // 握りつぶし
            }
        }

        /// <summary>
        /// パラメータ定義情報の一覧選択コントロールのアイテム変更後処理
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void listViewPrm_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // プロパティ編集用コントロールのオブジェクトを解除する
            this.ClearSelectedParameterDefinitions();

            // As with the signal list, each call rebuilds the parameter grid from every selected
            // item.
            if (this.listViewPrm.SelectedItems.Count < 1) {
                return;
            }

            // リストアイテムからパラメータ定義情報を取得し、プロパティ編集用コントロールに各オブジェクトをセットする
            List<ParameterDefinition> defs = new List<ParameterDefinition>();
            foreach (ListViewItem item in this.listViewPrm.SelectedItems) {
                defs.Add(this.PrmDM[item.Name]);
            }
            this.propertyGridPrm.SelectedObjects = defs.ToArray();
            this._SelectedPrmDs.AddRange(defs);
            defs.Clear();
        }

        /// <summary>
        /// パラメータ定義情報のプロパティグリッドの値変更後処理
        /// </summary>
        /// <param name="s">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void propertyGridPrm_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            this.HandlePropertyValueChanged(s, e);
        }

        /// <summary>
        /// 定義切替タブの選択状態の変更後処理
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ツリーノードの表示状態を再構築
            this.UpdateTreeNodeVisible();

            // リストビュー再構築
            this.UpdateListView();
        }

        /// <summary>
        /// ダイアログのOKボタン押下後処理
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // 各項目数整合性チェック確認
            if (!this.ValidateCounting()) {
                // A failed check leaves the dialog open, and nothing is copied.
                return;
            }

            // 変更されたデータを反映します
            DMs dms = DMs.None;

            // The working copy's dirty flags decide which managers are passed to CopyFrom.
            // ShowDialog resets PrmDM.IsDirty right after merging the interval parameters.
            if (this._WorkMD.IsSigDMDirty) {
                dms |= DMs.SigDM;
            }

            // Splits the interval parameters that ShowDialog merged, before the copy. This runs
            // only when the parameter manager is dirty.
            if (this._WorkMD.IsPrmDMDirty) {
                dms |= DMs.PrmDM;
                // 区間値パラメータを分割する
                this.PrmDM.DisintegrateIntervalParameter();
            }

            // With no dirty manager, the caller's definition is left untouched even though the
            // result is OK.
            if (dms != DMs.None) {
                this._TargetMD.CopyFrom(this._WorkMD, dms);
            }

            // ダイアログを閉じる
            this.DialogResult = DialogResult.OK;
            // Close raises FormClosing, which saves the dialog state. ShowDialog then returns and
            // runs Terminate.
            this.Close();
        }

        /// <summary>
        /// ダイアログのキャンセルボタン押下後処理
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // ダイアログを閉じる
            this.DialogResult = DialogResult.Cancel;
            // The working copy is discarded by Terminate, and the caller's definition is not
            // touched.
            this.Close();
        }

        /// <summary>
        /// ダイアログのクローズ処理（Dispose前）
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">イベント情報</param>
        private void DefinitionEditing_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every way of closing, including the title bar button, and before Terminate
            // clears _Setting, so the dialog state is written back to the setting each time.
            this._Setting.GetPropertyFrom(this);
        }

        #endregion

        #region 【デザイナによる自動生成コード】
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's component container. The working copy and the counts
            // are released by Terminate.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DefinitionEditing));
            this.splitContainerBase = new System.Windows.Forms.SplitContainer();
            this.splitContainerTreeView = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.richTextBoxItemCount = new System.Windows.Forms.RichTextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageSig = new System.Windows.Forms.TabPage();
            this.splitContainerSig = new System.Windows.Forms.SplitContainer();
            this.listViewSig = new System.Windows.Forms.ListView();
            this.propertyGridSig = new System.Windows.Forms.PropertyGrid();
            this.tabPagePrm = new System.Windows.Forms.TabPage();
            this.splitContainerPrm = new System.Windows.Forms.SplitContainer();
            this.listViewPrm = new System.Windows.Forms.ListView();
            this.propertyGridPrm = new System.Windows.Forms.PropertyGrid();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerBase)).BeginInit();
            this.splitContainerBase.Panel1.SuspendLayout();
            this.splitContainerBase.Panel2.SuspendLayout();
            this.splitContainerBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeView)).BeginInit();
            this.splitContainerTreeView.Panel1.SuspendLayout();
            this.splitContainerTreeView.Panel2.SuspendLayout();
            this.splitContainerTreeView.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageSig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSig)).BeginInit();
            this.splitContainerSig.Panel1.SuspendLayout();
            this.splitContainerSig.Panel2.SuspendLayout();
            this.splitContainerSig.SuspendLayout();
            this.tabPagePrm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPrm)).BeginInit();
            this.splitContainerPrm.Panel1.SuspendLayout();
            this.splitContainerPrm.Panel2.SuspendLayout();
            this.splitContainerPrm.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.splitContainerBase, "splitContainerBase");
            this.splitContainerBase.Name = "splitContainerBase";
            this.splitContainerBase.Panel1.Controls.Add(this.splitContainerTreeView);
            this.splitContainerBase.Panel2.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.splitContainerTreeView, "splitContainerTreeView");
            this.splitContainerTreeView.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerTreeView.Name = "splitContainerTreeView";
            this.splitContainerTreeView.Panel1.Controls.Add(this.treeView1);
            this.splitContainerTreeView.Panel2.Controls.Add(this.richTextBoxItemCount);
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.HideSelection = false;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            resources.ApplyResources(this.richTextBoxItemCount, "richTextBoxItemCount");
            this.richTextBoxItemCount.Name = "richTextBoxItemCount";
            this.richTextBoxItemCount.ReadOnly = true;
            this.richTextBoxItemCount.TabStop = false;
            this.tabControl1.Controls.Add(this.tabPageSig);
            this.tabControl1.Controls.Add(this.tabPagePrm);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabPageSig.Controls.Add(this.splitContainerSig);
            resources.ApplyResources(this.tabPageSig, "tabPageSig");
            this.tabPageSig.Name = "tabPageSig";
            this.tabPageSig.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.splitContainerSig, "splitContainerSig");
            this.splitContainerSig.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerSig.Name = "splitContainerSig";
            this.splitContainerSig.Panel1.Controls.Add(this.listViewSig);
            this.splitContainerSig.Panel2.Controls.Add(this.propertyGridSig);
            this.listViewSig.CheckBoxes = true;
            resources.ApplyResources(this.listViewSig, "listViewSig");
            this.listViewSig.HideSelection = false;
            this.listViewSig.Name = "listViewSig";
            this.listViewSig.UseCompatibleStateImageBehavior = false;
            this.listViewSig.View = System.Windows.Forms.View.List;
            this.listViewSig.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewSig_ItemCheck);
            this.listViewSig.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewSig_ItemSelectionChanged);
            resources.ApplyResources(this.propertyGridSig, "propertyGridSig");
            this.propertyGridSig.Name = "propertyGridSig";
            this.propertyGridSig.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGridSig.ToolbarVisible = false;
            this.propertyGridSig.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridSig_PropertyValueChanged);
            this.tabPagePrm.Controls.Add(this.splitContainerPrm);
            resources.ApplyResources(this.tabPagePrm, "tabPagePrm");
            this.tabPagePrm.Name = "tabPagePrm";
            this.tabPagePrm.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.splitContainerPrm, "splitContainerPrm");
            this.splitContainerPrm.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerPrm.Name = "splitContainerPrm";
            this.splitContainerPrm.Panel1.Controls.Add(this.listViewPrm);
            this.splitContainerPrm.Panel2.Controls.Add(this.propertyGridPrm);
            this.listViewPrm.CheckBoxes = true;
            resources.ApplyResources(this.listViewPrm, "listViewPrm");
            this.listViewPrm.HideSelection = false;
            this.listViewPrm.Name = "listViewPrm";
            this.listViewPrm.UseCompatibleStateImageBehavior = false;
            this.listViewPrm.View = System.Windows.Forms.View.List;
            this.listViewPrm.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewPrm_ItemCheck);
            this.listViewPrm.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewPrm_ItemSelectionChanged);
            resources.ApplyResources(this.propertyGridPrm, "propertyGridPrm");
            this.propertyGridPrm.Name = "propertyGridPrm";
            this.propertyGridPrm.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGridPrm.ToolbarVisible = false;
            this.propertyGridPrm.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridPrm_PropertyValueChanged);
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.splitContainerBase);
            this.KeyPreview = true;
            this.Name = "DefinitionEditing";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DefinitionEditing_FormClosing);
            this.splitContainerBase.Panel1.ResumeLayout(false);
            this.splitContainerBase.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerBase)).EndInit();
            this.splitContainerBase.ResumeLayout(false);
            this.splitContainerTreeView.Panel1.ResumeLayout(false);
            this.splitContainerTreeView.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeView)).EndInit();
            this.splitContainerTreeView.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageSig.ResumeLayout(false);
            this.splitContainerSig.Panel1.ResumeLayout(false);
            this.splitContainerSig.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSig)).EndInit();
            this.splitContainerSig.ResumeLayout(false);
            this.tabPagePrm.ResumeLayout(false);
            this.splitContainerPrm.Panel1.ResumeLayout(false);
            this.splitContainerPrm.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPrm)).EndInit();
            this.splitContainerPrm.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region 【内部クラス定義：ペア情報】
        /// <summary>
        /// 要素（サブシステム）定義情報とノードの格納先Indexを対として保持するクラス
        /// </summary>
        protected class SubsystemDefinitonNodeIndexPair {
            #region 【プロパティ】
            /// <summary>
            /// 要素（サブシステム）定義情報
            /// </summary>
            private SubsystemDefinition _SubD;
            /// <summary>
            /// ノードの格納先Index
            /// </summary>
            private int _NodeIndex;
            #endregion

            #region 【コンストラクタ】
            /// <summary>
            /// 要素（サブシステム）定義情報とノードの格納先Indexを対として保持する
            /// </summary>
            /// <param name="subsystemDefinition">要素（サブシステム）定義情報</param>
            /// <param name="nodeIndex">ノードの格納先Index</param>
            public SubsystemDefinitonNodeIndexPair(SubsystemDefinition subsystemDefinition, int nodeIndex) {
                // nodeIndex is the node's position among its siblings when UpdateTreeView added
                // it, which UpdateTreeNodeVisible uses to put the node back.
                this._SubD = subsystemDefinition;
                this._NodeIndex = nodeIndex;
            }
            #endregion

            #region 【外部プロパティ】
            /// <summary>
            /// 要素（サブシステム）定義情報
            /// </summary>
            /// <value>
            /// SubD.
            /// </value>
            /// <returns>
            /// 要素（サブシステム）定義情報
            /// </returns>
            public SubsystemDefinition SubD {
                get { return this._SubD; }
                set { this._SubD = value; }
            }
            /// <summary>
            /// ノードの格納先Index
            /// </summary>
            /// <value>
            /// NodeIndex.
            /// </value>
            /// <returns>
            /// ノードの格納先Index
            /// </returns>
            public int NodeIndex {
                get { return this._NodeIndex; }
                set { this._NodeIndex = value; }
            }
            #endregion
        }
        #endregion
    }
}
